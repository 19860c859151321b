namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors
{
    partial class ValidationPopup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidationPopup));
            this.chkIsRequired = new System.Windows.Forms.CheckBox();
            this.nudRangeFrom = new System.Windows.Forms.NumericUpDown();
            this.nudRangeTo = new System.Windows.Forms.NumericUpDown();
            this.cbxMasks = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
            this.cbxRegExpr = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.pnlText = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.cbxRegExprMessages = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
            this.pnlNumeric = new System.Windows.Forms.Panel();
            this.pnlMasked = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.cbxOtherValueFormula = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkIgnoreCase = new System.Windows.Forms.CheckBox();
            this.txtErrorMsg = new System.Windows.Forms.TextBox();
            this.cbxComparator = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
            this.label10 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.cbxOption = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
            this.label8 = new System.Windows.Forms.Label();
            this.pnlDateTime = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.cbxMaxDateFormula = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
            this.cbxMinDateFormula = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
            this.label4 = new System.Windows.Forms.Label();
            this.infoProvider = new Velneto.RISr2.r2Common.Controls.ErrorProviderFixed(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nudRangeFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRangeTo)).BeginInit();
            this.pnlText.SuspendLayout();
            this.pnlNumeric.SuspendLayout();
            this.pnlMasked.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.pnlDateTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // chkIsRequired
            // 
            this.chkIsRequired.AutoSize = true;
            this.chkIsRequired.Location = new System.Drawing.Point(14, 162);
            this.chkIsRequired.Name = "chkIsRequired";
            this.chkIsRequired.Size = new System.Drawing.Size(80, 17);
            this.chkIsRequired.TabIndex = 0;
            this.chkIsRequired.Text = "Is Required";
            this.chkIsRequired.UseVisualStyleBackColor = true;
            // 
            // nudRangeFrom
            // 
            this.nudRangeFrom.Location = new System.Drawing.Point(47, 3);
            this.nudRangeFrom.Name = "nudRangeFrom";
            this.nudRangeFrom.Size = new System.Drawing.Size(81, 20);
            this.nudRangeFrom.TabIndex = 2;
            // 
            // nudRangeTo
            // 
            this.nudRangeTo.Location = new System.Drawing.Point(149, 3);
            this.nudRangeTo.Name = "nudRangeTo";
            this.nudRangeTo.Size = new System.Drawing.Size(94, 20);
            this.nudRangeTo.TabIndex = 3;
            // 
            // cbxMasks
            // 
            this.cbxMasks.AllowDefaultsToAddInactiveItems = true;
            this.cbxMasks.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxMasks.FormattingEnabled = true;
            this.cbxMasks.Location = new System.Drawing.Point(47, 3);
            this.cbxMasks.Name = "cbxMasks";
            this.cbxMasks.Size = new System.Drawing.Size(197, 21);
            this.cbxMasks.TabIndex = 5;
            // 
            // cbxRegExpr
            // 
            this.cbxRegExpr.AllowDefaultsToAddInactiveItems = true;
            this.cbxRegExpr.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxRegExpr.FormattingEnabled = true;
            this.cbxRegExpr.Location = new System.Drawing.Point(7, 19);
            this.cbxRegExpr.Name = "cbxRegExpr";
            this.cbxRegExpr.Size = new System.Drawing.Size(244, 21);
            this.cbxRegExpr.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Mask";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(-1, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Range";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(131, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(10, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "-";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 3);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(98, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Regular Expression";
            // 
            // pnlText
            // 
            this.pnlText.Controls.Add(this.label5);
            this.pnlText.Controls.Add(this.cbxRegExpr);
            this.pnlText.Controls.Add(this.label6);
            this.pnlText.Controls.Add(this.cbxRegExprMessages);
            this.pnlText.Location = new System.Drawing.Point(8, 12);
            this.pnlText.Name = "pnlText";
            this.pnlText.Size = new System.Drawing.Size(523, 48);
            this.pnlText.TabIndex = 13;
            this.pnlText.Visible = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(269, 3);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(175, 13);
            this.label6.TabIndex = 15;
            this.label6.Text = "Regular Expression - Error Message";
            // 
            // cbxRegExprMessages
            // 
            this.cbxRegExprMessages.AllowDefaultsToAddInactiveItems = true;
            this.cbxRegExprMessages.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxRegExprMessages.FormattingEnabled = true;
            this.cbxRegExprMessages.Location = new System.Drawing.Point(272, 18);
            this.cbxRegExprMessages.Name = "cbxRegExprMessages";
            this.cbxRegExprMessages.Size = new System.Drawing.Size(233, 21);
            this.cbxRegExprMessages.TabIndex = 17;
            // 
            // pnlNumeric
            // 
            this.pnlNumeric.Controls.Add(this.nudRangeFrom);
            this.pnlNumeric.Controls.Add(this.nudRangeTo);
            this.pnlNumeric.Controls.Add(this.label2);
            this.pnlNumeric.Controls.Add(this.label3);
            this.pnlNumeric.Location = new System.Drawing.Point(8, 12);
            this.pnlNumeric.Name = "pnlNumeric";
            this.pnlNumeric.Size = new System.Drawing.Size(272, 30);
            this.pnlNumeric.TabIndex = 14;
            this.pnlNumeric.Visible = false;
            // 
            // pnlMasked
            // 
            this.pnlMasked.Controls.Add(this.cbxMasks);
            this.pnlMasked.Controls.Add(this.label1);
            this.pnlMasked.Location = new System.Drawing.Point(8, 11);
            this.pnlMasked.Name = "pnlMasked";
            this.pnlMasked.Size = new System.Drawing.Size(259, 30);
            this.pnlMasked.TabIndex = 14;
            this.pnlMasked.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(446, 166);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 18;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(358, 166);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 19;
            this.btnOK.Text = "Accept";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cbxOtherValueFormula
            // 
            this.cbxOtherValueFormula.AllowDefaultsToAddInactiveItems = true;
            this.cbxOtherValueFormula.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxOtherValueFormula.FormattingEnabled = true;
            this.cbxOtherValueFormula.Items.AddRange(new object[] {
            "",
            "{today_start}",
            "{today_end}",
            "{now}",
            "{now} + 1d",
            "{now} + 1h"});
            this.cbxOtherValueFormula.Location = new System.Drawing.Point(343, 14);
            this.cbxOtherValueFormula.Name = "cbxOtherValueFormula";
            this.cbxOtherValueFormula.Size = new System.Drawing.Size(161, 21);
            this.cbxOtherValueFormula.TabIndex = 20;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkIgnoreCase);
            this.groupBox2.Controls.Add(this.txtErrorMsg);
            this.groupBox2.Controls.Add(this.cbxComparator);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.cbxOtherValueFormula);
            this.groupBox2.Location = new System.Drawing.Point(8, 66);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(513, 90);
            this.groupBox2.TabIndex = 23;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Compare To:";
            // 
            // chkIgnoreCase
            // 
            this.chkIgnoreCase.AutoSize = true;
            this.chkIgnoreCase.Location = new System.Drawing.Point(425, 66);
            this.chkIgnoreCase.Name = "chkIgnoreCase";
            this.chkIgnoreCase.Size = new System.Drawing.Size(83, 17);
            this.chkIgnoreCase.TabIndex = 34;
            this.chkIgnoreCase.Text = "Ignore Case";
            this.chkIgnoreCase.UseVisualStyleBackColor = true;
            // 
            // txtErrorMsg
            // 
            this.txtErrorMsg.Location = new System.Drawing.Point(84, 40);
            this.txtErrorMsg.Name = "txtErrorMsg";
            this.txtErrorMsg.Size = new System.Drawing.Size(420, 20);
            this.txtErrorMsg.TabIndex = 31;
            // 
            // cbxComparator
            // 
            this.cbxComparator.AllowDefaultsToAddInactiveItems = true;
            this.cbxComparator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxComparator.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxComparator.FormattingEnabled = true;
            this.cbxComparator.Items.AddRange(new object[] {
            "",
            "!=",
            "==",
            ">=",
            "<=",
            ">",
            "<",
            "its.Length >",
            "its.Length <",
            "StartsWith",
            "Does Not StartsWith",
            "EndsWith",
            "Does Not EndsWith",
            "Contains",
            "Does Not Contain"});
            this.cbxComparator.Location = new System.Drawing.Point(84, 14);
            this.cbxComparator.Name = "cbxComparator";
            this.cbxComparator.Size = new System.Drawing.Size(162, 21);
            this.cbxComparator.TabIndex = 30;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(4, 17);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(61, 13);
            this.label10.TabIndex = 29;
            this.label10.Text = "Comparator";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(9, 43);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(52, 13);
            this.label12.TabIndex = 28;
            this.label12.Text = "Error Msg";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(263, 17);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(63, 13);
            this.label7.TabIndex = 23;
            this.label7.Text = "Other Value";
            // 
            // cbxOption
            // 
            this.cbxOption.AllowDefaultsToAddInactiveItems = true;
            this.cbxOption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxOption.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxOption.FormattingEnabled = true;
            this.cbxOption.Items.AddRange(new object[] {
            "",
            "Ignore Case",
            "Ignore Leading/Trailing Spaces"});
            this.cbxOption.Location = new System.Drawing.Point(234, 188);
            this.cbxOption.Name = "cbxOption";
            this.cbxOption.Size = new System.Drawing.Size(162, 21);
            this.cbxOption.TabIndex = 33;
            this.cbxOption.Visible = false;
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(159, 191);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(38, 13);
            this.label8.TabIndex = 32;
            this.label8.Text = "Option";
            this.label8.Visible = false;
            // 
            // pnlDateTime
            // 
            this.pnlDateTime.Controls.Add(this.label9);
            this.pnlDateTime.Controls.Add(this.cbxMaxDateFormula);
            this.pnlDateTime.Controls.Add(this.cbxMinDateFormula);
            this.pnlDateTime.Controls.Add(this.label4);
            this.pnlDateTime.Location = new System.Drawing.Point(8, 12);
            this.pnlDateTime.Name = "pnlDateTime";
            this.pnlDateTime.Size = new System.Drawing.Size(524, 30);
            this.pnlDateTime.TabIndex = 15;
            this.pnlDateTime.Visible = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(268, 6);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(56, 13);
            this.label9.TabIndex = 12;
            this.label9.Text = "Max Date:";
            // 
            // cbxMaxDateFormula
            // 
            this.cbxMaxDateFormula.AllowDefaultsToAddInactiveItems = true;
            this.infoProvider.SetError(this.cbxMaxDateFormula, "Pick a formula from the list or enter a static date in the form yyyy/mm/dd.");
            this.cbxMaxDateFormula.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxMaxDateFormula.FormattingEnabled = true;
            this.cbxMaxDateFormula.Items.AddRange(new object[] {
            "",
            "{today_start}",
            "{today_end}",
            "{now}",
            "{now} + 1d",
            "{now} - 1d"});
            this.cbxMaxDateFormula.Location = new System.Drawing.Point(343, 3);
            this.cbxMaxDateFormula.Name = "cbxMaxDateFormula";
            this.cbxMaxDateFormula.Size = new System.Drawing.Size(162, 21);
            this.cbxMaxDateFormula.TabIndex = 11;
            // 
            // cbxMinDateFormula
            // 
            this.cbxMinDateFormula.AllowDefaultsToAddInactiveItems = true;
            this.infoProvider.SetError(this.cbxMinDateFormula, "Pick a formula from the list or enter a static date in the form yyyy/mm/dd.");
            this.cbxMinDateFormula.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxMinDateFormula.FormattingEnabled = true;
            this.cbxMinDateFormula.Items.AddRange(new object[] {
            "",
            "{today_start}",
            "{today_end}",
            "{now}",
            "{now} + 1d",
            "{now} - 1d"});
            this.cbxMinDateFormula.Location = new System.Drawing.Point(84, 3);
            this.cbxMinDateFormula.Name = "cbxMinDateFormula";
            this.cbxMinDateFormula.Size = new System.Drawing.Size(162, 21);
            this.cbxMinDateFormula.TabIndex = 10;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(4, 6);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Min Date:";
            // 
            // infoProvider
            // 
            this.infoProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.infoProvider.ContainerControl = this;
            this.infoProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("infoProvider.Icon")));
            // 
            // ValidationPopup
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(534, 197);
            this.Controls.Add(this.cbxOption);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pnlDateTime);
            this.Controls.Add(this.pnlMasked);
            this.Controls.Add(this.pnlNumeric);
            this.Controls.Add(this.chkIsRequired);
            this.Controls.Add(this.pnlText);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(426, 220);
            this.Name = "ValidationPopup";
            this.Text = "Validation Editor";
            ((System.ComponentModel.ISupportInitialize)(this.nudRangeFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRangeTo)).EndInit();
            this.pnlText.ResumeLayout(false);
            this.pnlText.PerformLayout();
            this.pnlNumeric.ResumeLayout(false);
            this.pnlNumeric.PerformLayout();
            this.pnlMasked.ResumeLayout(false);
            this.pnlMasked.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.pnlDateTime.ResumeLayout(false);
            this.pnlDateTime.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkIsRequired;
        private System.Windows.Forms.NumericUpDown nudRangeFrom;
        private System.Windows.Forms.NumericUpDown nudRangeTo;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxMasks;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxRegExpr;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel pnlText;
        private System.Windows.Forms.Panel pnlNumeric;
        private System.Windows.Forms.Panel pnlMasked;
        private System.Windows.Forms.Label label6;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxRegExprMessages;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxOtherValueFormula;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtErrorMsg;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxComparator;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxOption;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel pnlDateTime;
        private System.Windows.Forms.Label label4;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxMinDateFormula;
        private Velneto.RISr2.r2Common.Controls.ErrorProviderFixed infoProvider;
        private System.Windows.Forms.Label label9;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxMaxDateFormula;
        private System.Windows.Forms.CheckBox chkIgnoreCase;
    }
}
