namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    partial class SchedulingSettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label protocolingOrgStructureDescriptonLabel;
        private Velneto.RISr2.r2Common.Controls.ProtocolingOrgStructurePicker.ProtocolingOrgStructurePickerButton protocolingOrgStructurePickerButton;
        private Combobox schedulingGroupsCombobox;
        private Velneto.RISr2.r2Common.Controls.SearchTreeView.UltraSearchTree modalitiesSearchTreeView;
        private System.Windows.Forms.Button setDefaultSchedulingGroupBtn;
        private System.Windows.Forms.CheckBox showAllCheckBox;
        private System.Windows.Forms.Button setOrganizationFilterDefault;
        private System.Windows.Forms.GroupBox organizationFiltersGroupBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel mainFlowLayoutPanel;
        private System.Windows.Forms.GroupBox protocolsGroupBox;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button saveTreeLayoutButton;
        private System.Windows.Forms.Panel panel1;
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager;
        private System.Windows.Forms.FlowLayoutPanel schedulingGroupsPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulingSettingsForm));
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.protocolingOrgStructureDescriptonLabel = new System.Windows.Forms.Label();
            this.mainFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.schedulingGroupsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.schedulingGroupsCombobox = new Combobox();
            this.setDefaultSchedulingGroupBtn = new System.Windows.Forms.Button();
            this.organizationFiltersGroupBox = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.showAllCheckBox = new System.Windows.Forms.CheckBox();
            this.modalitiesSearchTreeView = new Velneto.RISr2.r2Common.Controls.SearchTreeView.UltraSearchTree();
            this.panel2 = new System.Windows.Forms.Panel();
            this.saveTreeLayoutButton = new System.Windows.Forms.Button();
            this.setOrganizationFilterDefault = new System.Windows.Forms.Button();
            this.protocolsGroupBox = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.protocolingOrgStructurePickerButton = new Velneto.RISr2.r2Common.Controls.ProtocolingOrgStructurePicker.ProtocolingOrgStructurePickerButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.ultraToolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.mainFlowLayoutPanel.SuspendLayout();
            this.schedulingGroupsPanel.SuspendLayout();
            this.organizationFiltersGroupBox.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.protocolsGroupBox.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(415, 5);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(90, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(314, 5);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(90, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 24);
            this.label1.TabIndex = 1;
            this.label1.Text = "Scheduling Group:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label2.Location = new System.Drawing.Point(3, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(128, 21);
            this.label2.TabIndex = 5;
            this.label2.Text = "Protocol Organization:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // protocolingOrgStructureDescriptonLabel
            // 
            this.protocolingOrgStructureDescriptonLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.protocolingOrgStructureDescriptonLabel.AutoSize = true;
            this.protocolingOrgStructureDescriptonLabel.BackColor = System.Drawing.Color.Transparent;
            this.protocolingOrgStructureDescriptonLabel.Location = new System.Drawing.Point(3, 8);
            this.protocolingOrgStructureDescriptonLabel.Name = "protocolingOrgStructureDescriptonLabel";
            this.protocolingOrgStructureDescriptonLabel.Size = new System.Drawing.Size(111, 13);
            this.protocolingOrgStructureDescriptonLabel.TabIndex = 11;
            this.protocolingOrgStructureDescriptonLabel.Text = "Selected Protocol Org";
            // 
            // mainFlowLayoutPanel
            // 
            this.mainFlowLayoutPanel.AutoSize = true;
            this.mainFlowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mainFlowLayoutPanel.Controls.Add(this.schedulingGroupsPanel);
            this.mainFlowLayoutPanel.Controls.Add(this.organizationFiltersGroupBox);
            this.mainFlowLayoutPanel.Controls.Add(this.protocolsGroupBox);
            this.mainFlowLayoutPanel.Controls.Add(this.tableLayoutPanel1);
            this.mainFlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.mainFlowLayoutPanel.Location = new System.Drawing.Point(4, 7);
            this.mainFlowLayoutPanel.Name = "mainFlowLayoutPanel";
            this.mainFlowLayoutPanel.Size = new System.Drawing.Size(520, 658);
            this.mainFlowLayoutPanel.TabIndex = 0;
            // 
            // schedulingGroupsPanel
            // 
            this.schedulingGroupsPanel.Controls.Add(this.label1);
            this.schedulingGroupsPanel.Controls.Add(this.schedulingGroupsCombobox);
            this.schedulingGroupsPanel.Controls.Add(this.setDefaultSchedulingGroupBtn);
            this.schedulingGroupsPanel.Location = new System.Drawing.Point(3, 3);
            this.schedulingGroupsPanel.Name = "schedulingGroupsPanel";
            this.schedulingGroupsPanel.Size = new System.Drawing.Size(510, 32);
            this.schedulingGroupsPanel.TabIndex = 4;
            // 
            // schedulingGroupsCombobox
            // 
            this.schedulingGroupsCombobox.AllowDefaultsToAddInactiveItems = true;
            this.schedulingGroupsCombobox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.schedulingGroupsCombobox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.schedulingGroupsCombobox.FormattingEnabled = true;
            this.schedulingGroupsCombobox.Location = new System.Drawing.Point(104, 3);
            this.schedulingGroupsCombobox.Name = "schedulingGroupsCombobox";
            this.schedulingGroupsCombobox.Size = new System.Drawing.Size(281, 21);
            this.schedulingGroupsCombobox.TabIndex = 0;
            this.schedulingGroupsCombobox.SelectedIndexChanged += new System.EventHandler(this.schedulingGroupsCombobox_SelectedIndexChanged);
            this.schedulingGroupsCombobox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.schedulingGroupsCombobox_KeyDown);
            this.schedulingGroupsCombobox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.schedulingGroupsCombobox_KeyPress);
            this.schedulingGroupsCombobox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.schedulingGroupsCombobox_KeyUp);
            // 
            // setDefaultSchedulingGroupBtn
            // 
            this.setDefaultSchedulingGroupBtn.Location = new System.Drawing.Point(391, 3);
            this.setDefaultSchedulingGroupBtn.Name = "setDefaultSchedulingGroupBtn";
            this.setDefaultSchedulingGroupBtn.Size = new System.Drawing.Size(113, 23);
            this.setDefaultSchedulingGroupBtn.TabIndex = 1;
            this.setDefaultSchedulingGroupBtn.Text = "Set as Default";
            this.setDefaultSchedulingGroupBtn.UseVisualStyleBackColor = true;
            this.setDefaultSchedulingGroupBtn.Click += new System.EventHandler(this.setDefaultSchedulingGroupBtn_Click);
            // 
            // organizationFiltersGroupBox
            // 
            this.organizationFiltersGroupBox.Controls.Add(this.flowLayoutPanel1);
            this.organizationFiltersGroupBox.Location = new System.Drawing.Point(3, 41);
            this.organizationFiltersGroupBox.Name = "organizationFiltersGroupBox";
            this.organizationFiltersGroupBox.Size = new System.Drawing.Size(514, 513);
            this.organizationFiltersGroupBox.TabIndex = 1;
            this.organizationFiltersGroupBox.TabStop = false;
            this.organizationFiltersGroupBox.Text = "Organization Filters (Will filter Procedure Code Picker)";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.showAllCheckBox);
            this.flowLayoutPanel1.Controls.Add(this.modalitiesSearchTreeView);
            this.flowLayoutPanel1.Controls.Add(this.panel2);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(504, 494);
            this.flowLayoutPanel1.TabIndex = 3;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // showAllCheckBox
            // 
            this.showAllCheckBox.AutoSize = true;
            this.showAllCheckBox.Location = new System.Drawing.Point(3, 3);
            this.showAllCheckBox.Name = "showAllCheckBox";
            this.showAllCheckBox.Size = new System.Drawing.Size(67, 17);
            this.showAllCheckBox.TabIndex = 0;
            this.showAllCheckBox.Text = "Show All";
            this.showAllCheckBox.UseVisualStyleBackColor = true;
            this.showAllCheckBox.CheckedChanged += new System.EventHandler(this.showAllCheckBox_CheckedChanged);
            // 
            // modalitiesSearchTreeView
            // 
            this.modalitiesSearchTreeView.CheckRecursively = false;
            this.modalitiesSearchTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modalitiesSearchTreeView.ExternamToolTipsProvider = null;
            this.modalitiesSearchTreeView.Location = new System.Drawing.Point(3, 26);
            this.modalitiesSearchTreeView.Name = "modalitiesSearchTreeView";
            this.modalitiesSearchTreeView.NodeStyle = Infragistics.Win.UltraWinTree.NodeStyle.Standard;
            this.modalitiesSearchTreeView.SearchBoxVisible = true;
            this.modalitiesSearchTreeView.SelectedNodesKeys = ((System.Collections.Generic.List<string>)(resources.GetObject("modalitiesSearchTreeView.SelectedNodesKeys")));
            this.modalitiesSearchTreeView.Size = new System.Drawing.Size(495, 436);
            this.modalitiesSearchTreeView.TabIndex = 1;
            this.modalitiesSearchTreeView.TreeStyleSetName = "";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.saveTreeLayoutButton);
            this.panel2.Controls.Add(this.setOrganizationFilterDefault);
            this.panel2.Location = new System.Drawing.Point(3, 468);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(495, 23);
            this.panel2.TabIndex = 15;
            // 
            // saveTreeLayoutButton
            // 
            this.saveTreeLayoutButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.saveTreeLayoutButton.Location = new System.Drawing.Point(344, 0);
            this.saveTreeLayoutButton.Name = "saveTreeLayoutButton";
            this.saveTreeLayoutButton.Size = new System.Drawing.Size(151, 23);
            this.saveTreeLayoutButton.TabIndex = 1;
            this.saveTreeLayoutButton.Text = "Set as Default View of Tree";
            this.saveTreeLayoutButton.UseVisualStyleBackColor = true;
            this.saveTreeLayoutButton.Click += new System.EventHandler(this.saveTreeLayoutButton_Click);
            // 
            // setOrganizationFilterDefault
            // 
            this.setOrganizationFilterDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.setOrganizationFilterDefault.Location = new System.Drawing.Point(0, 0);
            this.setOrganizationFilterDefault.Name = "setOrganizationFilterDefault";
            this.setOrganizationFilterDefault.Size = new System.Drawing.Size(133, 23);
            this.setOrganizationFilterDefault.TabIndex = 0;
            this.setOrganizationFilterDefault.Text = "Set as Default Selection";
            this.setOrganizationFilterDefault.UseVisualStyleBackColor = true;
            this.setOrganizationFilterDefault.Click += new System.EventHandler(this.setOrganizationFilterDefault_Click);
            // 
            // protocolsGroupBox
            // 
            this.protocolsGroupBox.Controls.Add(this.flowLayoutPanel2);
            this.protocolsGroupBox.Location = new System.Drawing.Point(3, 560);
            this.protocolsGroupBox.Name = "protocolsGroupBox";
            this.protocolsGroupBox.Size = new System.Drawing.Size(514, 55);
            this.protocolsGroupBox.TabIndex = 2;
            this.protocolsGroupBox.TabStop = false;
            this.protocolsGroupBox.Text = "Protocols";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.label2);
            this.flowLayoutPanel2.Controls.Add(this.panel1);
            this.flowLayoutPanel2.Controls.Add(this.protocolingOrgStructurePickerButton);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(5, 12);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(498, 36);
            this.flowLayoutPanel2.TabIndex = 1;
            this.flowLayoutPanel2.WrapContents = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.panel1.Controls.Add(this.protocolingOrgStructureDescriptonLabel);
            this.panel1.Location = new System.Drawing.Point(137, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(316, 31);
            this.panel1.TabIndex = 6;
            // 
            // protocolingOrgStructurePickerButton
            // 
            this.protocolingOrgStructurePickerButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.protocolingOrgStructurePickerButton.Location = new System.Drawing.Point(459, 3);
            this.protocolingOrgStructurePickerButton.Name = "protocolingOrgStructurePickerButton";
            this.protocolingOrgStructurePickerButton.SelectedOrgStructureKey = ((decimal)(0));
            this.protocolingOrgStructurePickerButton.SetAsDefaultVisible = false;
            this.protocolingOrgStructurePickerButton.Size = new System.Drawing.Size(31, 31);
            this.protocolingOrgStructurePickerButton.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60.86106F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 19.37378F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 19.76517F));
            this.tableLayoutPanel1.Controls.Add(this.okButton, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.cancelButton, 2, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 621);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(511, 34);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // ultraToolTipManager
            // 
            this.ultraToolTipManager.ContainingControl = this;
            // 
            // SchedulingSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 742);
            this.Controls.Add(this.mainFlowLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SchedulingSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Study Filters";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SchedulingSettingsForm_FormClosing);
            this.Load += new System.EventHandler(this.SchedulingSettings_Load);
            this.mainFlowLayoutPanel.ResumeLayout(false);
            this.schedulingGroupsPanel.ResumeLayout(false);
            this.organizationFiltersGroupBox.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.protocolsGroupBox.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
