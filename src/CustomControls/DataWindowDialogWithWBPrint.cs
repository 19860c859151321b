/*
 * A DataWindowDialog with a Print button anchored bottom-right. When clicked, the button opens a
 * print preview for web browser controls in the dialog's DataWindow.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    public class DataWindowDialogWithWBPrint : DataWindowDialog
    {
        private System.Windows.Forms.Button btnPrint;
        private System.ComponentModel.IContainer components = null;

        public DataWindowDialogWithWBPrint()
            : base()
        {
            this.InitializeComponent();
        }

        public void btnPrint_Click(object sender, EventArgs e)
        {
            // Only direct children of mDw are checked, and each WebBrowser found opens its own
            // preview dialog.
            foreach (Control c in mDw.Controls)
            {
                if (c is WebBrowser)
                {
                    ((WebBrowser)c).ShowPrintPreviewDialog();
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.Text = "DataWindowDialogWithWBPrint";

            this.btnPrint = new System.Windows.Forms.Button();
            this.btnPrint.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnPrint.Location = new System.Drawing.Point(228, 203);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(75, 23);
            this.btnPrint.TabIndex = 0;
            this.btnPrint.Text = "Print";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            this.Controls.Add(this.btnPrint);

        }

    }
}
