using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.SchedulerStrategy
{
    partial class ResourcePickerForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.mBtnOK = new System.Windows.Forms.Button();
            this.mBtnCancel = new System.Windows.Forms.Button();
            this.multiselectionPicker1 = new MultiselectionPicker();
            this.SuspendLayout();
            //
            // mBtnOK
            //
            this.mBtnOK.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.mBtnOK.Location = new System.Drawing.Point(531, 389);
            this.mBtnOK.Name = "mBtnOK";
            this.mBtnOK.Size = new System.Drawing.Size(75, 23);
            this.mBtnOK.TabIndex = 1;
            this.mBtnOK.Text = "OK";
            this.mBtnOK.UseVisualStyleBackColor = true;
            this.mBtnOK.Click += new System.EventHandler(this.mBtnOK_Click);
            //
            // mBtnCancel
            //
            this.mBtnCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.mBtnCancel.Location = new System.Drawing.Point(612, 389);
            this.mBtnCancel.Name = "mBtnCancel";
            this.mBtnCancel.Size = new System.Drawing.Size(75, 23);
            this.mBtnCancel.TabIndex = 2;
            this.mBtnCancel.Text = "Cancel";
            this.mBtnCancel.UseVisualStyleBackColor = true;
            this.mBtnCancel.Click += new System.EventHandler(this.mBtnCancel_Click);
            //
            // multiselectionPicker1
            //
            this.multiselectionPicker1.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.multiselectionPicker1.Location = new System.Drawing.Point(12, 12);
            this.multiselectionPicker1.Name = "multiselectionPicker1";
            this.multiselectionPicker1.Size = new System.Drawing.Size(675, 371);
            this.multiselectionPicker1.TabIndex = 0;
            //
            // ResourcePickerForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(699, 424);
            this.Controls.Add(this.mBtnCancel);
            this.Controls.Add(this.mBtnOK);
            this.Controls.Add(this.multiselectionPicker1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ResourcePickerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "ResourcePicker";
            this.ResumeLayout(false);
        }

        private MultiselectionPicker multiselectionPicker1;
        private System.Windows.Forms.Button mBtnOK;
        private System.Windows.Forms.Button mBtnCancel;
    }
}
