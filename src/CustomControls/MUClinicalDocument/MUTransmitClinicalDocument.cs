/*
 * Sends a clinical document (or, with key -1, a message without one) to a recipient's direct
 * address through the mail gateway (stand-in: stubs/Mail/MailGateway.cs); OK means it was handed on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Controls;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MUClinicalDocument
{
    /// <summary>
    /// Key -1 sends the message with no document attached.
    /// </summary>
    public class MUTransmitClinicalDocument : Form
    {
        private readonly decimal mDocumentKey;
        private readonly TextBox mTo = new TextBox() { Dock = DockStyle.Top };
        private readonly TextBox mSubject = new TextBox() { Dock = DockStyle.Top, Text = "Clinical document" };
        /// <summary>
        /// Added first, so the Top-docked controls added after it are laid out before it and it
        /// fills whatever space is left; each label is added after its box so it docks above it.
        /// </summary>
        private readonly TextBox mMessage = new TextBox() { Dock = DockStyle.Fill, Multiline = true, AcceptsReturn = true };

        public MUTransmitClinicalDocument(decimal documentKey)
        {
            mDocumentKey = documentKey;
            Text = "Transmit Clinical Document";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            Controls.Add(mMessage);
            Controls.Add(mSubject);
            Controls.Add(new Label() { Text = "Subject", Dock = DockStyle.Top, Height = 16 });
            Controls.Add(mTo);
            Controls.Add(new Label() { Text = "To (direct address)", Dock = DockStyle.Top, Height = 16 });
            Controls.Add(Buttons.PopupForms.DialogButtons.OkCancel(this, "Send"));
            ((Button)AcceptButton).Click += Send_Click;
            ClientSize = new Size(400, 260);
        }

        private void Send_Click(object sender, EventArgs e)
        {
            // The address must be non-blank and contain an @ after its first character: "a@b"
            // passes, while "@b" and "ab" are rejected.
            if (mTo.Text.Trim().Length == 0 || mTo.Text.IndexOf('@') < 1)
            {
                MessageBoxCS.Show("Enter the recipient's direct address.");
                return;
            }
            // Key -1 skips the fetch, and a key with no stored row leaves the document null; in
            // both cases only the message is sent.
            MUClinicalDocumentDS ds = mDocumentKey == decimal.MinusOne ? null : ((ServiceWse)RISDataStore.getInstance()).GetMUClinicalDocument(mDocumentKey, false);
            string document = ds != null && ds.MU_CLINICAL_DOCUMENT.Count > 0 ? ds.MU_CLINICAL_DOCUMENT[0].CLINICAL_DOCUMENT : null;
            // The address and subject are trimmed, but the message body is passed exactly as
            // typed.
            Stubs.Mail.MailGateway.Send(mTo.Text.Trim(), mSubject.Text.Trim(), mMessage.Text, mDocumentKey, document);
            // OK is set once Send returns; no delivery result is read here.
            DialogResult = DialogResult.OK;
        }
    }
}
