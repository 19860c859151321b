/*
 * Sends a clinical document (or, with key -1, a message without one) to a recipient's direct
 * address. The mail server is a host: the document is handed to it by writing it, with its
 * addressing, to the outgoing folder (setting MUOutgoingFolder, default a folder under the temp
 * directory) that the mail gateway collects; OK means it was handed on.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Controls;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MUClinicalDocument
{
    public class MUTransmitClinicalDocument : Form
    {
        private readonly decimal mDocumentKey;
        private readonly TextBox mTo = new TextBox() { Dock = DockStyle.Top };
        private readonly TextBox mSubject = new TextBox() { Dock = DockStyle.Top, Text = "Clinical document" };
        private readonly TextBox mMessage = new TextBox() { Dock = DockStyle.Fill, Multiline = true };

        public MUTransmitClinicalDocument(decimal documentKey)
        {
            mDocumentKey = documentKey;
            Text = "Transmit Clinical Document";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            Button send = new Button() { Text = "Send", Dock = DockStyle.Right };
            Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel() { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(send);
            buttons.Controls.Add(cancel);
            Controls.Add(mMessage);
            Controls.Add(mSubject);
            Controls.Add(new Label() { Text = "Subject", Dock = DockStyle.Top, Height = 16 });
            Controls.Add(mTo);
            Controls.Add(new Label() { Text = "To (direct address)", Dock = DockStyle.Top, Height = 16 });
            Controls.Add(buttons);
            send.Click += Send_Click;
            CancelButton = cancel;
            ClientSize = new Size(400, 260);
        }

        private void Send_Click(object sender, EventArgs e)
        {
            if (mTo.Text.Trim().Length == 0 || mTo.Text.IndexOf('@') < 1)
            {
                MessageBoxCS.Show("Enter the recipient's direct address.");
                return;
            }
            string folder = ConfigurationManager.AppSettings["MUOutgoingFolder"];
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Path.GetTempPath(), "MUOutgoing");
            Directory.CreateDirectory(folder);
            string name = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + mDocumentKey;
            StringBuilder mail = new StringBuilder();
            mail.AppendLine("To: " + mTo.Text.Trim());
            mail.AppendLine("Subject: " + mSubject.Text.Trim());
            mail.AppendLine();
            mail.AppendLine(mMessage.Text);
            File.WriteAllText(Path.Combine(folder, name + ".txt"), mail.ToString());
            if (mDocumentKey != decimal.MinusOne)
            {
                MUClinicalDocumentDS ds = ((ServiceWse)RISDataStore.getInstance()).GetMUClinicalDocument(mDocumentKey, false);
                if (ds != null && ds.MU_CLINICAL_DOCUMENT.Count > 0)
                    File.WriteAllText(Path.Combine(folder, name + ".xml"), ds.MU_CLINICAL_DOCUMENT[0].CLINICAL_DOCUMENT);
            }
            DialogResult = DialogResult.OK;
        }
    }
}
