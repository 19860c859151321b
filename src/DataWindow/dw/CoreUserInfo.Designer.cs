namespace DataWindow.dw
{
    public class CoreUserInfo : Velneto.RISr2.DataWindow.DataWindowBase.DataWindow
    {
        
        private System.Windows.Forms.TextBox txtPersonKey2;
        private System.Windows.Forms.GroupBox GroupBox5;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxAddressUsageKey1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable dgADDRESS;
        private System.Windows.Forms.DataGridTableStyle dgTableStyle1;
        private Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn DataGridLinkedControlColumn1;
        private System.Windows.Forms.TextBox txtCountry1;
        private System.Windows.Forms.TextBox mtbPhoneNumber1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DeleteButton DeleteButton1;
        private System.Windows.Forms.TextBox txtPrimaryEmailAddress1;
        private System.Windows.Forms.CheckBox othPrimary1;
        private System.Windows.Forms.TextBox txtPostalCode1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AddButton AddButton1;
        private System.Windows.Forms.TextBox txtProvince1;
        private System.Windows.Forms.TextBox txtStreetAddress1;
        private System.Windows.Forms.TextBox txtCity1;
        private System.Windows.Forms.TextBox txtOtherDesignation1;
        private System.Windows.Forms.Label Label7;
        private System.Windows.Forms.Label Label8;
        private System.Windows.Forms.Label Label3;
        private System.Windows.Forms.Label Label5;
        private System.Windows.Forms.Label Label6;
        private System.Windows.Forms.Label Label4;
        private System.Windows.Forms.Label Label9;
        private System.Windows.Forms.Label Label2147483639;
        private System.Windows.Forms.Label lblPrimaryAddressChk;
        private System.Windows.Forms.GroupBox othBusinessPhoneNumber1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxGenderKey1;
        private System.Windows.Forms.TextBox txtFirstName1;
        private System.Windows.Forms.TextBox txtLastName1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataMappedLabel rtxtBirthDate1;
        private Velneto.RISr2.r2Common.Controls.DateTimeSlicker dtpBirthDate1;
        private System.Windows.Forms.TextBox txtMiddleName1;
        private System.Windows.Forms.Label lblMiddleName1;
        private System.Windows.Forms.Label lblLastName1;
        private System.Windows.Forms.Label Label11;
        private System.Windows.Forms.Label lblFirstName1;
        private System.Windows.Forms.Label lblBirthDate1;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.Label Label2;
        private System.Windows.Forms.TextBox txtPersonKey1;
        private System.Windows.Forms.GroupBox GroupBox1;
        private System.Windows.Forms.CheckBox othPasswordNeverExpire1;
        private System.Windows.Forms.TextBox txtUserid1;
        private System.Windows.Forms.TextBox txtPassword1;
        private System.Windows.Forms.CheckBox othEnabled1;
        private System.Windows.Forms.Label Label12;
        private System.Windows.Forms.Label Label10;
        private System.Windows.Forms.Label Label14;
        private System.Windows.Forms.Label Label13;
        private System.Windows.Forms.Label lblPersonKey1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataWindowChild pnlUnderUserInfo;
        private System.Windows.Forms.Panel panel1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataWindowChild pnlUnderContactInfo;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel6;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataWindowChild pnlUnderUserAccount;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox mtbMobilePhoneNumber1;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.MaskedTextBox mtbFaxNumber1;
        private System.Windows.Forms.Panel panel2;

        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        public CoreUserInfo()
        {
            // This call is required by the DataWindows Designer.
            InitializeComponent();
            LocalizeComponent();
        }

        private void LocalizeComponent() { }


        //NOTE: Don't add any code using InitializeComponent
        //----------------------------------------------------
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoreUserInfo));
            this.txtPersonKey2 = new System.Windows.Forms.TextBox();
            this.GroupBox5 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label15 = new System.Windows.Forms.Label();
            this.mtbMobilePhoneNumber1 = new System.Windows.Forms.TextBox();
            this.txtPrimaryEmailAddress1 = new System.Windows.Forms.TextBox();
            this.Label2147483639 = new System.Windows.Forms.Label();
            this.pnlUnderContactInfo = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataWindowChild();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label16 = new System.Windows.Forms.Label();
            this.mtbFaxNumber1 = new System.Windows.Forms.MaskedTextBox();
            this.dgADDRESS = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable();
            this.dgTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.DataGridLinkedControlColumn1 = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn();
            this.lblPrimaryAddressChk = new System.Windows.Forms.Label();
            this.cbxAddressUsageKey1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
            this.Label9 = new System.Windows.Forms.Label();
            this.Label4 = new System.Windows.Forms.Label();
            this.txtCountry1 = new System.Windows.Forms.TextBox();
            this.Label6 = new System.Windows.Forms.Label();
            this.mtbPhoneNumber1 = new System.Windows.Forms.TextBox();
            this.Label5 = new System.Windows.Forms.Label();
            this.DeleteButton1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DeleteButton();
            this.Label3 = new System.Windows.Forms.Label();
            this.othPrimary1 = new System.Windows.Forms.CheckBox();
            this.Label8 = new System.Windows.Forms.Label();
            this.txtPostalCode1 = new System.Windows.Forms.TextBox();
            this.Label7 = new System.Windows.Forms.Label();
            this.AddButton1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AddButton();
            this.txtOtherDesignation1 = new System.Windows.Forms.TextBox();
            this.txtProvince1 = new System.Windows.Forms.TextBox();
            this.txtCity1 = new System.Windows.Forms.TextBox();
            this.txtStreetAddress1 = new System.Windows.Forms.TextBox();
            this.othBusinessPhoneNumber1 = new System.Windows.Forms.GroupBox();
            this.pnlUnderUserInfo = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataWindowChild();
            this.panel1 = new System.Windows.Forms.Panel();
            this.Label2 = new System.Windows.Forms.Label();
            this.cbxGenderKey1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
            this.Label1 = new System.Windows.Forms.Label();
            this.txtFirstName1 = new System.Windows.Forms.TextBox();
            this.lblBirthDate1 = new System.Windows.Forms.Label();
            this.txtLastName1 = new System.Windows.Forms.TextBox();
            this.lblFirstName1 = new System.Windows.Forms.Label();
            this.rtxtBirthDate1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataMappedLabel();
            this.Label11 = new System.Windows.Forms.Label();
            this.dtpBirthDate1 = new Velneto.RISr2.r2Common.Controls.DateTimeSlicker();
            this.lblLastName1 = new System.Windows.Forms.Label();
            this.txtMiddleName1 = new System.Windows.Forms.TextBox();
            this.lblMiddleName1 = new System.Windows.Forms.Label();
            this.txtPersonKey1 = new System.Windows.Forms.TextBox();
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.pnlUnderUserAccount = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataWindowChild();
            this.panel3 = new System.Windows.Forms.Panel();
            this.Label10 = new System.Windows.Forms.Label();
            this.Label13 = new System.Windows.Forms.Label();
            this.othPasswordNeverExpire1 = new System.Windows.Forms.CheckBox();
            this.Label14 = new System.Windows.Forms.Label();
            this.txtUserid1 = new System.Windows.Forms.TextBox();
            this.Label12 = new System.Windows.Forms.Label();
            this.txtPassword1 = new System.Windows.Forms.TextBox();
            this.othEnabled1 = new System.Windows.Forms.CheckBox();
            this.lblPersonKey1 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProviderLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alertProvider)).BeginInit();
            this.GroupBox5.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgADDRESS)).BeginInit();
            this.othBusinessPhoneNumber1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.GroupBox1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            //txtPersonKey2
            //
            this.fieldInfoProvider.SetDataSet(this.txtPersonKey2, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.txtPersonKey2, "APPLICATION_USER");
            this.fieldInfoProvider.SetDirty(this.txtPersonKey2, false);
            this.fieldInfoProvider.SetField(this.txtPersonKey2, "PERSON_KEY");
            this.txtPersonKey2.Font = new System.Drawing.Font("Tahoma", 7.0F);
            this.validationiProvider1.SetIsRequired(this.txtPersonKey2, true);
            this.txtPersonKey2.Location = new System.Drawing.Point(6, 382);
            this.txtPersonKey2.Name = "txtPersonKey2";
            this.txtPersonKey2.Size = new System.Drawing.Size(81, 19);
            this.txtPersonKey2.TabIndex = 0;
            this.txtPersonKey2.Visible = false;
            //
            //GroupBox5
            //
            this.GroupBox5.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxEnhancements1.SetBorderColor(this.GroupBox5, System.Drawing.Color.DarkGray);
            this.GroupBox5.Controls.Add(this.panel2);
            this.fieldInfoProvider.SetDataSet(this.GroupBox5, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.GroupBox5, "APPLICATION_USER");
            this.fieldInfoProvider.SetDirty(this.GroupBox5, false);
            this.GroupBox5.Font = new System.Drawing.Font("Tahoma", 6.75F);
            this.groupBoxEnhancements1.SetHeaderFontColor(this.GroupBox5, System.Drawing.Color.MidnightBlue);
            this.groupBoxEnhancements1.SetHeaderIcon(this.GroupBox5, null);
            this.groupBoxEnhancements1.SetHeaderLocation(this.GroupBox5, null);
            this.GroupBox5.Location = new System.Drawing.Point(3, 203);
            this.GroupBox5.Name = "GroupBox5";
            this.fieldInfoProvider.SetRuntimeEnhance(this.GroupBox5, true);
            this.GroupBox5.Size = new System.Drawing.Size(518, 211);
            this.GroupBox5.TabIndex = 2;
            this.GroupBox5.TabStop = false;
            this.GroupBox5.Text = "Contact Information";
            //
            //panel2
            //
            this.panel2.Controls.Add(this.panel6);
            this.panel2.Controls.Add(this.pnlUnderContactInfo);
            this.panel2.Controls.Add(this.panel5);
            this.fieldInfoProvider.SetDataSet(this.panel2, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.panel2, "APPLICATION_USER");
            this.fieldInfoProvider.SetDirty(this.panel2, false);
            this.panel2.Location = new System.Drawing.Point(2, 19);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(515, 188);
            this.panel2.TabIndex = 131;
            //
            //panel6
            //
            this.panel6.Controls.Add(this.label15);
            this.panel6.Controls.Add(this.mtbMobilePhoneNumber1);
            this.panel6.Controls.Add(this.txtPrimaryEmailAddress1);
            this.panel6.Controls.Add(this.Label2147483639);
            this.fieldInfoProvider.SetDataSet(this.panel6, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.panel6, "RESOURCE_ID");
            this.fieldInfoProvider.SetDirty(this.panel6, false);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel6.Location = new System.Drawing.Point(0, 132);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(515, 48);
            this.panel6.TabIndex = 44;
            //
            //label15
            //
            this.label15.AccessibleName = "DW.EditAddress";
            this.label15.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.label15.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.label15, false);
            this.label15.BackColor = System.Drawing.Color.Transparent;
            this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.label15.Location = new System.Drawing.Point(165, 4);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(27, 13);
            this.label15.TabIndex = 0;
            this.label15.Text = "Cell:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //mtbMobilePhoneNumber1
            //
            this.mtbMobilePhoneNumber1.AccessibleName = "DW.EditAddress";
            this.mtbMobilePhoneNumber1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.fieldInfoProvider.SetApplyPhoneNumberMask(this.mtbMobilePhoneNumber1, true);
            this.fieldInfoProvider.SetDataSet(this.mtbMobilePhoneNumber1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.mtbMobilePhoneNumber1, "PERSON");
            this.fieldInfoProvider.SetDirty(this.mtbMobilePhoneNumber1, false);
            this.fieldInfoProvider.SetField(this.mtbMobilePhoneNumber1, "MOBILE_PHONE_NUMBER");
            this.mtbMobilePhoneNumber1.Font = new System.Drawing.Font("Tahoma", 7F);
            this.mtbMobilePhoneNumber1.Location = new System.Drawing.Point(231, 2);
            this.mtbMobilePhoneNumber1.Name = "mtbMobilePhoneNumber1";
            this.mtbMobilePhoneNumber1.Size = new System.Drawing.Size(85, 19);
            this.mtbMobilePhoneNumber1.TabIndex = 1;
            //
            //txtPrimaryEmailAddress1
            //
            this.fieldInfoProvider.SetDataSet(this.txtPrimaryEmailAddress1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.txtPrimaryEmailAddress1, "PERSON");
            this.fieldInfoProvider.SetDirty(this.txtPrimaryEmailAddress1, false);
            this.fieldInfoProvider.SetField(this.txtPrimaryEmailAddress1, "PRIMARY_EMAIL_ADDRESS");
            this.txtPrimaryEmailAddress1.Font = new System.Drawing.Font("Tahoma", 7F);
            this.txtPrimaryEmailAddress1.Location = new System.Drawing.Point(231, 22);
            this.txtPrimaryEmailAddress1.Name = "txtPrimaryEmailAddress1";
            this.txtPrimaryEmailAddress1.Size = new System.Drawing.Size(271, 19);
            this.txtPrimaryEmailAddress1.TabIndex = 3;
            this.validationiProvider1.SetValidationErrorText(this.txtPrimaryEmailAddress1, "Email address is invalid.");
            this.validationiProvider1.SetValidationRegEx(this.txtPrimaryEmailAddress1, "^[a-zA-Z0-9._%-]+@[a-zA-Z0-9.-]+\\.[a-zA-Z]+$");
            //
            //Label2147483639
            //
            this.Label2147483639.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.Label2147483639, false);
            this.Label2147483639.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.Label2147483639.Location = new System.Drawing.Point(165, 25);
            this.Label2147483639.Name = "Label2147483639";
            this.Label2147483639.Size = new System.Drawing.Size(35, 13);
            this.Label2147483639.TabIndex = 2;
            this.Label2147483639.Text = "Email:" ;
            this.Label2147483639.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //pnlUnderContactInfo
            //
            this.pnlUnderContactInfo.BackColor = System.Drawing.Color.Silver;
            this.pnlUnderContactInfo.ChildDW = "Site_CoreUserInfoUnderContactInfo";
            this.fieldInfoProvider.SetDataSet(this.pnlUnderContactInfo, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.pnlUnderContactInfo, "RESOURCE_ID");
            this.fieldInfoProvider.SetDirty(this.pnlUnderContactInfo, false);
            this.pnlUnderContactInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlUnderContactInfo.Location = new System.Drawing.Point(0, 127);
            this.pnlUnderContactInfo.Margin = new System.Windows.Forms.Padding(0);
            this.pnlUnderContactInfo.Name = "pnlUnderContactInfo";
            this.pnlUnderContactInfo.Size = new System.Drawing.Size(515, 5);
            this.pnlUnderContactInfo.TabIndex = 0;
            //
            //panel5
            //
            this.panel5.Controls.Add(this.label16);
            this.panel5.Controls.Add(this.mtbFaxNumber1);
            this.panel5.Controls.Add(this.dgADDRESS);
            this.panel5.Controls.Add(this.lblPrimaryAddressChk);
            this.panel5.Controls.Add(this.cbxAddressUsageKey1);
            this.panel5.Controls.Add(this.Label9);
            this.panel5.Controls.Add(this.Label4);
            this.panel5.Controls.Add(this.txtCountry1);
            this.panel5.Controls.Add(this.Label6);
            this.panel5.Controls.Add(this.mtbPhoneNumber1);
            this.panel5.Controls.Add(this.Label5);
            this.panel5.Controls.Add(this.DeleteButton1);
            this.panel5.Controls.Add(this.Label3);
            this.panel5.Controls.Add(this.othPrimary1);
            this.panel5.Controls.Add(this.Label8);
            this.panel5.Controls.Add(this.txtPostalCode1);
            this.panel5.Controls.Add(this.Label7);
            this.panel5.Controls.Add(this.AddButton1);
            this.panel5.Controls.Add(this.txtOtherDesignation1);
            this.panel5.Controls.Add(this.txtProvince1);
            this.panel5.Controls.Add(this.txtCity1);
            this.panel5.Controls.Add(this.txtStreetAddress1);
            this.fieldInfoProvider.SetDataSet(this.panel5, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.panel5, "RESOURCE_ID");
            this.fieldInfoProvider.SetDirty(this.panel5, false);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(0, 0);
            this.panel5.Margin = new System.Windows.Forms.Padding(0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(515, 127);
            this.panel5.TabIndex = 2;
            //
            //label16
            //
            this.label16.AccessibleName = "DW.EditAddress";
            this.label16.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.label16.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.label16, false);
            this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.label16.Location = new System.Drawing.Point(161, 106);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(52, 13);
            this.label16.TabIndex = 20;
            this.label16.Text = "Facsimile:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //mtbFaxNumber1
            //
            this.mtbFaxNumber1.AccessibleName = "DW.EditAddress";
            this.mtbFaxNumber1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.mtbFaxNumber1.Mask = Velneto.RISr2.r2Common.Utils.GUIConfiguration.getInstance().FaxNumberMask;
            this.fieldInfoProvider.SetDataLoadingEnabled(this.mtbFaxNumber1, false);
            this.fieldInfoProvider.SetDataSavingEnabled(this.mtbFaxNumber1, false);
            this.fieldInfoProvider.SetDataSet(this.mtbFaxNumber1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.mtbFaxNumber1, "ADDRESS");
            this.fieldInfoProvider.SetDirty(this.mtbFaxNumber1, false);
            this.fieldInfoProvider.SetField(this.mtbFaxNumber1, "FAX_NUMBER");
            this.mtbFaxNumber1.Font = new System.Drawing.Font("Tahoma", 7F);
            this.fieldInfoProvider.SetLinkedToDataGridRow(this.mtbFaxNumber1, "dgADDRESS");
            this.mtbFaxNumber1.Location = new System.Drawing.Point(227, 104);
            this.mtbFaxNumber1.Name = "mtbFaxNumber1";
            this.mtbFaxNumber1.Size = new System.Drawing.Size(112, 19);
            this.mtbFaxNumber1.TabIndex = 21;
            //
            //dgADDRESS
            //
            this.dgADDRESS.AllowDefaultSort = true;
            this.dgADDRESS.AlternatingBackColor = System.Drawing.Color.White;
            this.dgADDRESS.CaptionVisible = false;
            this.dgADDRESS.ColumnHeadersVisible = false;
            this.dgADDRESS.CurrentRowForAdditionIndex = 0;
            this.dgADDRESS.DataMember = "";
            this.fieldInfoProvider.SetDataSet(this.dgADDRESS, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.dgADDRESS, "ADDRESS");
            this.fieldInfoProvider.SetDirty(this.dgADDRESS, false);
            this.dgADDRESS.Font = new System.Drawing.Font("Tahoma", 7F);
            this.dgADDRESS.HasAutomaticNewRow = false;
            this.dgADDRESS.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgADDRESS.IsAutomaticRowAdditionSupported = false;
            this.dgADDRESS.IsDuringAutomaticRowAddition = false;
            this.dgADDRESS.Location = new System.Drawing.Point(3, 3);
            this.dgADDRESS.Name = "dgADDRESS";
            this.dgADDRESS.ReadOnly = true;
            this.dgADDRESS.RowHeadersVisible = false;
            this.dgADDRESS.RowHeaderWidth = 10;
            this.dgADDRESS.Size = new System.Drawing.Size(155, 78);
            this.dgADDRESS.TabIndex = 0;
            this.dgADDRESS.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dgTableStyle1});
            //
            //dgTableStyle1
            //
            this.dgTableStyle1.DataGrid = this.dgADDRESS;
            this.dgTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.DataGridLinkedControlColumn1});
            this.dgTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgTableStyle1.MappingName = "ADDRESS";
            this.dgTableStyle1.PreferredColumnWidth = 90;
            this.dgTableStyle1.RowHeaderWidth = 10;
            //
            //DataGridLinkedControlColumn1
            //
            this.DataGridLinkedControlColumn1.DefaultSortOrder = null;
            this.DataGridLinkedControlColumn1.Format = "";
            this.DataGridLinkedControlColumn1.FormatInfo = null;
            this.DataGridLinkedControlColumn1.HeaderText = "Address";
            this.DataGridLinkedControlColumn1.MappingName = "ADDRESS_USAGE_KEY";
            this.DataGridLinkedControlColumn1.Width = 90;
            //
            //lblPrimaryAddressChk
            //
            this.commonProvider.SetAutoTranslate(this.lblPrimaryAddressChk, false);
            this.lblPrimaryAddressChk.BackColor = System.Drawing.Color.Transparent;
            this.lblPrimaryAddressChk.Font = new System.Drawing.Font("Tahoma", 7F);
            this.lblPrimaryAddressChk.Location = new System.Drawing.Point(350, 82);
            this.lblPrimaryAddressChk.Name = "lblPrimaryAddressChk";
            this.lblPrimaryAddressChk.Size = new System.Drawing.Size(132, 21);
            this.lblPrimaryAddressChk.TabIndex = 18;
            this.lblPrimaryAddressChk.Text = "Primary Address?";
            this.lblPrimaryAddressChk.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //cbxAddressUsageKey1
            //
            this.cbxAddressUsageKey1.AllowDefaultsToAddInactiveItems = true;
            this.fieldInfoProvider.SetDataSet(this.cbxAddressUsageKey1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.cbxAddressUsageKey1, "ADDRESS");
            this.fieldInfoProvider.SetDirty(this.cbxAddressUsageKey1, false);
            this.cbxAddressUsageKey1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fieldInfoProvider.SetField(this.cbxAddressUsageKey1, "ADDRESS_USAGE_KEY");
            this.cbxAddressUsageKey1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxAddressUsageKey1.Font = new System.Drawing.Font("Tahoma", 8.75F);
            this.cbxAddressUsageKey1.FormattingEnabled = true;
            this.fieldInfoProvider.SetLinkedToDataGridRow(this.cbxAddressUsageKey1, "dgADDRESS");
            this.cbxAddressUsageKey1.Location = new System.Drawing.Point(9, 26);
            this.fieldInfoProvider.SetLookupDataSet(this.cbxAddressUsageKey1, "AddressUsage");
            this.fieldInfoProvider.SetLookupDataTable(this.cbxAddressUsageKey1, "ADDRESS_USAGE");
            this.fieldInfoProvider.SetLookupDesc(this.cbxAddressUsageKey1, "DESCRIPTION");
            this.fieldInfoProvider.SetLookupID(this.cbxAddressUsageKey1, "ADDRESS_USAGE_KEY");
            this.cbxAddressUsageKey1.Name = "cbxAddressUsageKey1";
            this.fieldInfoProvider.SetRunTimeHide(this.cbxAddressUsageKey1, true);
            this.cbxAddressUsageKey1.Size = new System.Drawing.Size(121, 22);
            this.cbxAddressUsageKey1.TabIndex = 1;
            //
            //Label9
            //
            this.Label9.AccessibleName = "DW.EditAddress";
            this.Label9.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.Label9.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.Label9, false);
            this.Label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.Label9.Location = new System.Drawing.Point(161, 85);
            this.Label9.Name = "Label9";
            this.Label9.Size = new System.Drawing.Size(41, 13);
            this.Label9.TabIndex = 16;
            this.Label9.Text = "Phone:";
            this.Label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //Label4
            //
            this.Label4.AccessibleName = "DW.EditAddress";
            this.Label4.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.Label4.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.Label4, false);
            this.Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Label4.Location = new System.Drawing.Point(340, 65);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(46, 13);
            this.Label4.TabIndex = 14;
            this.Label4.Text = "Country:";
            this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //txtCountry1
            //
            this.txtCountry1.AccessibleName = "DW.EditAddress";
            this.txtCountry1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.fieldInfoProvider.SetDataLoadingEnabled(this.txtCountry1, false);
            this.fieldInfoProvider.SetDataSavingEnabled(this.txtCountry1, false);
            this.fieldInfoProvider.SetDataSet(this.txtCountry1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.txtCountry1, "ADDRESS");
            this.fieldInfoProvider.SetDirty(this.txtCountry1, false);
            this.fieldInfoProvider.SetField(this.txtCountry1, "COUNTRY");
            this.txtCountry1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.fieldInfoProvider.SetLinkedTo(this.txtCountry1, "lblCountry1");
            this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtCountry1, "dgADDRESS");
            this.txtCountry1.Location = new System.Drawing.Point(411, 63);
            this.txtCountry1.Name = "txtCountry1";
            this.txtCountry1.Size = new System.Drawing.Size(89, 18);
            this.txtCountry1.TabIndex = 15;
            //
            //Label6
            //
            this.Label6.AccessibleName = "DW.EditAddress";
            this.Label6.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.Label6.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.Label6, false);
            this.Label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.Label6.Location = new System.Drawing.Point(161, 66);
            this.Label6.Name = "Label6";
            this.Label6.Size = new System.Drawing.Size(39, 13);
            this.Label6.TabIndex = 12;
            this.Label6.Text = "Postal:";
            this.Label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //mtbPhoneNumber1
            //
            this.mtbPhoneNumber1.AccessibleName = "DW.EditAddress";
            this.mtbPhoneNumber1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.fieldInfoProvider.SetApplyPhoneNumberMask(this.mtbPhoneNumber1, true);
            this.fieldInfoProvider.SetDataLoadingEnabled(this.mtbPhoneNumber1, false);
            this.fieldInfoProvider.SetDataSavingEnabled(this.mtbPhoneNumber1, false);
            this.fieldInfoProvider.SetDataSet(this.mtbPhoneNumber1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.mtbPhoneNumber1, "ADDRESS");
            this.fieldInfoProvider.SetDirty(this.mtbPhoneNumber1, false);
            this.fieldInfoProvider.SetField(this.mtbPhoneNumber1, "PHONE_NUMBER");
            this.mtbPhoneNumber1.Font = new System.Drawing.Font("Tahoma", 7F);
            this.fieldInfoProvider.SetLinkedToDataGridRow(this.mtbPhoneNumber1, "dgADDRESS");
            this.mtbPhoneNumber1.Location = new System.Drawing.Point(227, 84);
            this.mtbPhoneNumber1.Name = "mtbPhoneNumber1";
            this.mtbPhoneNumber1.Size = new System.Drawing.Size(112, 19);
            this.mtbPhoneNumber1.TabIndex = 17;
            //
            //Label5
            //
            this.Label5.AccessibleName = "DW.EditAddress";
            this.Label5.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.Label5.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.Label5, false);
            this.Label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.Label5.Location = new System.Drawing.Point(340, 46);
            this.Label5.Name = "Label5";
            this.Label5.Size = new System.Drawing.Size(32, 13);
            this.Label5.TabIndex = 10;
            this.Label5.Text = "Prov:";
            this.Label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //DeleteButton1
            //
            this.DeleteButton1.AccessibleDescription = "DW.RemoveAddresses";
            this.DeleteButton1.AccessibleName = "DW.RemoveAddresses";
            this.DeleteButton1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.DeleteButton1.AutoSize = true;
            this.DeleteButton1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.DeleteButton1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.DeleteButton1.ImageVisible = true;
            this.DeleteButton1.LinkedDataGrid = "dgADDRESS";
            this.DeleteButton1.Location = new System.Drawing.Point(96, 83);
            this.DeleteButton1.Name = "DeleteButton1";
            this.DeleteButton1.Size = new System.Drawing.Size(62, 23);
            this.DeleteButton1.TabIndex = 3;
            this.DeleteButton1.Text = "Remove";
            this.DeleteButton1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.DeleteButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.DeleteButton1.UseVisualStyleBackColor = true;
            //
            //Label3
            //
            this.Label3.AccessibleName = "DW.EditAddress";
            this.Label3.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.Label3.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.Label3, false);
            this.Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.Label3.Location = new System.Drawing.Point(161, 46);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(27, 13);
            this.Label3.TabIndex = 8;
            this.Label3.Text = "City:";
            this.Label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //othPrimary1
            //
            this.othPrimary1.AccessibleName = "DW.EditAddress";
            this.othPrimary1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.othPrimary1.AutoSize = true;
            this.othPrimary1.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.fieldInfoProvider.SetDataSet(this.othPrimary1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.othPrimary1, "ADDRESS");
            this.fieldInfoProvider.SetDefaultValueDS(this.othPrimary1, resources.GetString("othPrimary1.DefaultValueDS"));
            this.fieldInfoProvider.SetDefaultValuesEditor(this.othPrimary1, "Has Default");
            this.fieldInfoProvider.SetDirty(this.othPrimary1, false);
            this.fieldInfoProvider.SetField(this.othPrimary1, "PRIMARY");
            this.othPrimary1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.fieldInfoProvider.SetLinkedToDataGridRow(this.othPrimary1, "dgADDRESS");
            this.fieldInfoProvider.SetLinkedToDataGridSingleCheck(this.othPrimary1, true);
            this.othPrimary1.Location = new System.Drawing.Point(483, 85);
            this.othPrimary1.Name = "othPrimary1";
            this.othPrimary1.Size = new System.Drawing.Size(15, 14);
            this.othPrimary1.TabIndex = 19;
            this.othPrimary1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.othPrimary1.UseVisualStyleBackColor = true;
            //
            //Label8
            //
            this.Label8.AccessibleName = "DW.EditAddress";
            this.Label8.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.Label8.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.Label8, false);
            this.Label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.Label8.Location = new System.Drawing.Point(161, 26);
            this.Label8.Name = "Label8";
            this.Label8.Size = new System.Drawing.Size(39, 13);
            this.Label8.TabIndex = 6;
            this.Label8.Text = "Line 2:";
            this.Label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //txtPostalCode1
            //
            this.txtPostalCode1.AccessibleName = "DW.EditAddress";
            this.txtPostalCode1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.fieldInfoProvider.SetDataSet(this.txtPostalCode1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.txtPostalCode1, "ADDRESS");
            this.fieldInfoProvider.SetDirty(this.txtPostalCode1, false);
            this.fieldInfoProvider.SetField(this.txtPostalCode1, "POSTAL_CODE");
            this.txtPostalCode1.Font = new System.Drawing.Font("Tahoma", 7F);
            this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtPostalCode1, "dgADDRESS");
            this.txtPostalCode1.Location = new System.Drawing.Point(227, 64);
            this.txtPostalCode1.Name = "txtPostalCode1";
            this.txtPostalCode1.Size = new System.Drawing.Size(112, 19);
            this.txtPostalCode1.TabIndex = 13;
            //
            //Label7
            //
            this.Label7.AccessibleName = "DW.EditAddress";
            this.Label7.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.Label7.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.Label7, false);
            this.Label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.Label7.Location = new System.Drawing.Point(161, 6);
            this.Label7.Name = "Label7";
            this.Label7.Size = new System.Drawing.Size(39, 13);
            this.Label7.TabIndex = 4;
            this.Label7.Text = "Line 1:";
            this.Label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //AddButton1
            //
            this.AddButton1.AutoAddRowIfEmpty = false;
            this.AddButton1.AutoFocusOnFirstColumn = false;
            this.AddButton1.DefaultValues = null;
            this.AddButton1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.AddButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.AddButton1.ImageVisible = true;
            this.AddButton1.LinkedDataGrid = "dgADDRESS";
            this.AddButton1.Location = new System.Drawing.Point(28, 83);
            this.AddButton1.Lookups = "*ADDRESS_USAGE_KEY~AddressUsage~ADDRESS_USAGE~ADDRESS_USAGE_KEY~DESCRIPTION~Addre" +
                "ss Type";
            this.AddButton1.Name = "AddButton1";
            this.AddButton1.Size = new System.Drawing.Size(62, 23);
            this.AddButton1.TabIndex = 2;
            this.AddButton1.Text = "Add";
            this.AddButton1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.AddButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.AddButton1.UseVisualStyleBackColor = true;
            //
            //txtOtherDesignation1
            //
            this.txtOtherDesignation1.AccessibleName = "DW.EditAddress";
            this.txtOtherDesignation1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.fieldInfoProvider.SetDataLoadingEnabled(this.txtOtherDesignation1, false);
            this.fieldInfoProvider.SetDataSavingEnabled(this.txtOtherDesignation1, false);
            this.fieldInfoProvider.SetDataSet(this.txtOtherDesignation1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.txtOtherDesignation1, "ADDRESS");
            this.fieldInfoProvider.SetDirty(this.txtOtherDesignation1, false);
            this.fieldInfoProvider.SetField(this.txtOtherDesignation1, "OTHER_DESIGNATION");
            this.txtOtherDesignation1.Font = new System.Drawing.Font("Tahoma", 7F);
            this.fieldInfoProvider.SetLinkedTo(this.txtOtherDesignation1, "lblOtherDesignation1");
            this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtOtherDesignation1, "dgADDRESS");
            this.txtOtherDesignation1.Location = new System.Drawing.Point(227, 24);
            this.txtOtherDesignation1.Name = "txtOtherDesignation1";
            this.txtOtherDesignation1.Size = new System.Drawing.Size(273, 19);
            this.txtOtherDesignation1.TabIndex = 7;
            //
            //txtProvince1
            //
            this.txtProvince1.AccessibleName = "DW.EditAddress";
            this.txtProvince1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.fieldInfoProvider.SetDataLoadingEnabled(this.txtProvince1, false);
            this.fieldInfoProvider.SetDataSavingEnabled(this.txtProvince1, false);
            this.fieldInfoProvider.SetDataSet(this.txtProvince1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.txtProvince1, "ADDRESS");
            this.fieldInfoProvider.SetDirty(this.txtProvince1, false);
            this.fieldInfoProvider.SetField(this.txtProvince1, "PROVINCE");
            this.txtProvince1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.fieldInfoProvider.SetLinkedTo(this.txtProvince1, "lblProvince1");
            this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtProvince1, "dgADDRESS");
            this.txtProvince1.Location = new System.Drawing.Point(411, 44);
            this.txtProvince1.Name = "txtProvince1";
            this.txtProvince1.Size = new System.Drawing.Size(89, 18);
            this.txtProvince1.TabIndex = 11;
            //
            //txtCity1
            //
            this.txtCity1.AccessibleName = "DW.EditAddress";
            this.txtCity1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.fieldInfoProvider.SetDataLoadingEnabled(this.txtCity1, false);
            this.fieldInfoProvider.SetDataSavingEnabled(this.txtCity1, false);
            this.fieldInfoProvider.SetDataSet(this.txtCity1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.txtCity1, "ADDRESS");
            this.fieldInfoProvider.SetDirty(this.txtCity1, false);
            this.fieldInfoProvider.SetField(this.txtCity1, "CITY");
            this.txtCity1.Font = new System.Drawing.Font("Tahoma", 7F);
            this.fieldInfoProvider.SetLinkedTo(this.txtCity1, "lblCity1");
            this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtCity1, "dgADDRESS");
            this.txtCity1.Location = new System.Drawing.Point(227, 44);
            this.txtCity1.Name = "txtCity1";
            this.txtCity1.Size = new System.Drawing.Size(112, 19);
            this.txtCity1.TabIndex = 9;
            //
            //txtStreetAddress1
            //
            this.txtStreetAddress1.AccessibleName = "DW.EditAddress";
            this.txtStreetAddress1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.fieldInfoProvider.SetDataLoadingEnabled(this.txtStreetAddress1, false);
            this.fieldInfoProvider.SetDataSavingEnabled(this.txtStreetAddress1, false);
            this.fieldInfoProvider.SetDataSet(this.txtStreetAddress1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.txtStreetAddress1, "ADDRESS");
            this.fieldInfoProvider.SetDirty(this.txtStreetAddress1, false);
            this.fieldInfoProvider.SetField(this.txtStreetAddress1, "STREET_ADDRESS");
            this.txtStreetAddress1.Font = new System.Drawing.Font("Tahoma", 7F);
            this.fieldInfoProvider.SetLinkedTo(this.txtStreetAddress1, "lblStreetAddress1");
            this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtStreetAddress1, "dgADDRESS");
            this.txtStreetAddress1.Location = new System.Drawing.Point(227, 4);
            this.txtStreetAddress1.Name = "txtStreetAddress1";
            this.txtStreetAddress1.Size = new System.Drawing.Size(273, 19);
            this.txtStreetAddress1.TabIndex = 5;
            //
            //othBusinessPhoneNumber1
            //
            this.othBusinessPhoneNumber1.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxEnhancements1.SetBorderColor(this.othBusinessPhoneNumber1, System.Drawing.Color.Silver);
            this.othBusinessPhoneNumber1.Controls.Add(this.pnlUnderUserInfo);
            this.othBusinessPhoneNumber1.Controls.Add(this.panel1);
            this.fieldInfoProvider.SetDataSet(this.othBusinessPhoneNumber1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.othBusinessPhoneNumber1, "APPLICATION_USER");
            this.fieldInfoProvider.SetDirty(this.othBusinessPhoneNumber1, false);
            this.othBusinessPhoneNumber1.Font = new System.Drawing.Font("Tahoma", 6.75F);
            this.groupBoxEnhancements1.SetHeaderFontColor(this.othBusinessPhoneNumber1, System.Drawing.Color.RoyalBlue);
            this.groupBoxEnhancements1.SetHeaderIcon(this.othBusinessPhoneNumber1, null);
            this.groupBoxEnhancements1.SetHeaderLocation(this.othBusinessPhoneNumber1, null);
            this.othBusinessPhoneNumber1.Location = new System.Drawing.Point(0, 0);
            this.othBusinessPhoneNumber1.Margin = new System.Windows.Forms.Padding(0);
            this.othBusinessPhoneNumber1.Name = "othBusinessPhoneNumber1";
            this.fieldInfoProvider.SetRuntimeEnhance(this.othBusinessPhoneNumber1, true);
            this.othBusinessPhoneNumber1.Size = new System.Drawing.Size(521, 118);
            this.othBusinessPhoneNumber1.TabIndex = 0;
            this.othBusinessPhoneNumber1.TabStop = false;
            this.othBusinessPhoneNumber1.Text = "User Information";
            //
            //pnlUnderUserInfo
            //
            this.pnlUnderUserInfo.BackColor = System.Drawing.Color.Silver;
            this.pnlUnderUserInfo.ChildDW = "Site_CoreUserInfoUnderUserInfo";
            this.fieldInfoProvider.SetDataSet(this.pnlUnderUserInfo, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.pnlUnderUserInfo, "RESOURCE_ID");
            this.fieldInfoProvider.SetDirty(this.pnlUnderUserInfo, false);
            this.pnlUnderUserInfo.Location = new System.Drawing.Point(1, 107);
            this.pnlUnderUserInfo.Margin = new System.Windows.Forms.Padding(0);
            this.pnlUnderUserInfo.Name = "pnlUnderUserInfo";
            this.pnlUnderUserInfo.Size = new System.Drawing.Size(515, 5);
            this.pnlUnderUserInfo.TabIndex = 1;
            this.pnlUnderUserInfo.TabStop = true;
            //
            //panel1
            //
            this.panel1.Controls.Add(this.Label2);
            this.panel1.Controls.Add(this.cbxGenderKey1);
            this.panel1.Controls.Add(this.Label1);
            this.panel1.Controls.Add(this.txtFirstName1);
            this.panel1.Controls.Add(this.lblBirthDate1);
            this.panel1.Controls.Add(this.txtLastName1);
            this.panel1.Controls.Add(this.lblFirstName1);
            this.panel1.Controls.Add(this.rtxtBirthDate1);
            this.panel1.Controls.Add(this.Label11);
            this.panel1.Controls.Add(this.dtpBirthDate1);
            this.panel1.Controls.Add(this.lblLastName1);
            this.panel1.Controls.Add(this.txtMiddleName1);
            this.panel1.Controls.Add(this.lblMiddleName1);
            this.fieldInfoProvider.SetDataSet(this.panel1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.panel1, "RESOURCE_ID");
            this.fieldInfoProvider.SetDirty(this.panel1, false);
            this.panel1.Location = new System.Drawing.Point(1, 22);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(515, 84);
            this.panel1.TabIndex = 0;
            this.panel1.TabStop = true;
            //
            //Label2
            //
            this.Label2.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.Label2, false);
            this.Label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.Label2.Location = new System.Drawing.Point(3, 20);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(37, 13);
            this.Label2.TabIndex = 0;
            this.Label2.Text = "Name:";
            this.Label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            //cbxGenderKey1
            //
            this.cbxGenderKey1.AllowDefaultsToAddInactiveItems = true;
            this.fieldInfoProvider.SetDataSet(this.cbxGenderKey1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.cbxGenderKey1, "PERSON");
            this.fieldInfoProvider.SetDirty(this.cbxGenderKey1, false);
            this.fieldInfoProvider.SetField(this.cbxGenderKey1, "GENDER_KEY");
            this.cbxGenderKey1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxGenderKey1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.cbxGenderKey1.FormattingEnabled = true;
            this.validationiProvider1.SetIsRequired(this.cbxGenderKey1, true);
            this.cbxGenderKey1.Location = new System.Drawing.Point(83, 61);
            this.fieldInfoProvider.SetLookupDataSet(this.cbxGenderKey1, "Gender");
            this.fieldInfoProvider.SetLookupDataTable(this.cbxGenderKey1, "GENDER");
            this.fieldInfoProvider.SetLookupDesc(this.cbxGenderKey1, "DESCRIPTION");
            this.fieldInfoProvider.SetLookupID(this.cbxGenderKey1, "GENDER_KEY");
            this.cbxGenderKey1.Name = "cbxGenderKey1";
            this.cbxGenderKey1.Size = new System.Drawing.Size(108, 20);
            this.cbxGenderKey1.TabIndex = 12;
            this.cbxGenderKey1.Text = "{0}";
            //
            //Label1
            //
            this.Label1.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.Label1, false);
            this.Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.Label1.Location = new System.Drawing.Point(3, 64);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(45, 13);
            this.Label1.TabIndex = 11;
            this.Label1.Text = "Gender:";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            //txtFirstName1
            //
            this.txtFirstName1.AccessibleDescription = "DW.PersonInformation";
            this.txtFirstName1.AccessibleName = "DW.PersonInformation";
            this.txtFirstName1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.fieldInfoProvider.SetDataSet(this.txtFirstName1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.txtFirstName1, "PERSON");
            this.fieldInfoProvider.SetDirty(this.txtFirstName1, false);
            this.fieldInfoProvider.SetField(this.txtFirstName1, "FIRST_NAME");
            this.txtFirstName1.Font = new System.Drawing.Font("Tahoma", 7F);
            this.validationiProvider1.SetIsRequired(this.txtFirstName1, true);
            this.fieldInfoProvider.SetLinkedTo(this.txtFirstName1, "lblFirstName1");
            this.txtFirstName1.Location = new System.Drawing.Point(83, 18);
            this.txtFirstName1.Name = "txtFirstName1";
            this.txtFirstName1.Size = new System.Drawing.Size(108, 19);
            this.txtFirstName1.TabIndex = 2;
            //
            //lblBirthDate1
            //
            this.lblBirthDate1.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.lblBirthDate1, false);
            this.lblBirthDate1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.lblBirthDate1.Location = new System.Drawing.Point(3, 43);
            this.lblBirthDate1.Name = "lblBirthDate1";
            this.lblBirthDate1.Size = new System.Drawing.Size(52, 13);
            this.lblBirthDate1.TabIndex = 7;
            this.lblBirthDate1.Text = "Birth date";
            this.lblBirthDate1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            //txtLastName1
            //
            this.txtLastName1.AccessibleDescription = "DW.PersonInformation";
            this.txtLastName1.AccessibleName = "DW.PersonInformation";
            this.txtLastName1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.fieldInfoProvider.SetDataSet(this.txtLastName1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.txtLastName1, "PERSON");
            this.fieldInfoProvider.SetDirty(this.txtLastName1, false);
            this.fieldInfoProvider.SetField(this.txtLastName1, "LAST_NAME");
            this.txtLastName1.Font = new System.Drawing.Font("Tahoma", 7F);
            this.validationiProvider1.SetIsRequired(this.txtLastName1, true);
            this.fieldInfoProvider.SetLinkedTo(this.txtLastName1, "lblLastName1");
            this.txtLastName1.Location = new System.Drawing.Point(311, 18);
            this.txtLastName1.Name = "txtLastName1";
            this.txtLastName1.Size = new System.Drawing.Size(108, 19);
            this.txtLastName1.TabIndex = 6;
            //
            //lblFirstName1
            //
            this.lblFirstName1.AccessibleDescription = "DW.PersonInformation";
            this.lblFirstName1.AccessibleName = "DW.PersonInformation";
            this.lblFirstName1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.lblFirstName1.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.lblFirstName1, false);
            this.lblFirstName1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.lblFirstName1.Location = new System.Drawing.Point(83, 3);
            this.lblFirstName1.Name = "lblFirstName1";
            this.lblFirstName1.Size = new System.Drawing.Size(55, 13);
            this.lblFirstName1.TabIndex = 1;
            this.lblFirstName1.Text = "First name";
            //
            //rtxtBirthDate1
            //
            this.rtxtBirthDate1.AccessibleDescription = "DW.PersonInformation";
            this.rtxtBirthDate1.ArgsObj = null;
            this.rtxtBirthDate1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.fieldInfoProvider.SetDataSet(this.rtxtBirthDate1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.rtxtBirthDate1, "PERSON");
            this.fieldInfoProvider.SetDateToNumConversionType(this.rtxtBirthDate1, "Dynamic");
            this.fieldInfoProvider.SetDateToNumDynamicDayCutoff(this.rtxtBirthDate1, 12);
            this.fieldInfoProvider.SetDateToNumDynamicMonthCutoff(this.rtxtBirthDate1, 24);
            this.fieldInfoProvider.SetDateToNumDynamicWeekCutoff(this.rtxtBirthDate1, 6);
            this.fieldInfoProvider.SetDirty(this.rtxtBirthDate1, false);
            this.fieldInfoProvider.SetField(this.rtxtBirthDate1, "BIRTH_DATE");
            this.rtxtBirthDate1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.rtxtBirthDate1.Location = new System.Drawing.Point(252, 43);
            this.rtxtBirthDate1.Name = "rtxtBirthDate1";
            this.rtxtBirthDate1.ReadOnly = true;
            this.rtxtBirthDate1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.rtxtBirthDate1.Size = new System.Drawing.Size(23, 13);
            this.rtxtBirthDate1.TabIndex = 10;
            this.rtxtBirthDate1.TabStop = false;
            this.rtxtBirthDate1.Text = "{0}";
            //
            //Label11
            //
            this.commonProvider.SetAutoTranslate(this.Label11, false);
            this.Label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.Label11.Location = new System.Drawing.Point(197, 43);
            this.Label11.Name = "Label11";
            this.Label11.Size = new System.Drawing.Size(48, 13);
            this.Label11.TabIndex = 9;
            this.Label11.Text = "Age:";
            this.Label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            //dtpBirthDate1
            //
            this.dtpBirthDate1.AccessibleDescription = "DW.PersonInformation";
            this.dtpBirthDate1.BackDisabledColor = System.Drawing.Color.LightGray;
            this.dtpBirthDate1.CheckedEnabled = true;
            this.dtpBirthDate1.CustomFormat = "dd/MM/yyyy";
            this.fieldInfoProvider.SetDataSet(this.dtpBirthDate1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.dtpBirthDate1, "PERSON");
            this.fieldInfoProvider.SetDateFormat(this.dtpBirthDate1, "{DATE}");
            this.fieldInfoProvider.SetDirty(this.dtpBirthDate1, false);
            this.fieldInfoProvider.SetField(this.dtpBirthDate1, "BIRTH_DATE");
            this.dtpBirthDate1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.dtpBirthDate1.FontColor = System.Drawing.Color.Black;
            this.dtpBirthDate1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.fieldInfoProvider.SetLinkedTo(this.dtpBirthDate1, "lblBirthDate1");
            this.dtpBirthDate1.Location = new System.Drawing.Point(83, 40);
            this.dtpBirthDate1.Name = "dtpBirthDate1";
            this.dtpBirthDate1.Size = new System.Drawing.Size(108, 18);
            this.dtpBirthDate1.TabIndex = 8;
            this.validationiProvider1.SetValidationEditor(this.dtpBirthDate1, "\n\n\n\n1850/01/01\n{now}");
            this.dtpBirthDate1.Value = ((object)(new System.DateTime(2010, 6, 3, 13, 26, 20, 828)));
            //
            //lblLastName1
            //
            this.lblLastName1.AccessibleDescription = "DW.PersonInformation";
            this.lblLastName1.AccessibleName = "DW.PersonInformation";
            this.lblLastName1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.lblLastName1.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.lblLastName1, false);
            this.lblLastName1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.lblLastName1.Location = new System.Drawing.Point(311, 3);
            this.lblLastName1.Name = "lblLastName1";
            this.lblLastName1.Size = new System.Drawing.Size(56, 13);
            this.lblLastName1.TabIndex = 5;
            this.lblLastName1.Text = "Last name";
            //
            //txtMiddleName1
            //
            this.txtMiddleName1.AccessibleDescription = "DW.PersonInformation";
            this.txtMiddleName1.AccessibleName = "DW.PersonInformation";
            this.txtMiddleName1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.fieldInfoProvider.SetDataSet(this.txtMiddleName1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.txtMiddleName1, "PERSON");
            this.fieldInfoProvider.SetDirty(this.txtMiddleName1, false);
            this.fieldInfoProvider.SetField(this.txtMiddleName1, "MIDDLE_NAME");
            this.txtMiddleName1.Font = new System.Drawing.Font("Tahoma", 7F);
            this.fieldInfoProvider.SetLinkedTo(this.txtMiddleName1, "lblMiddleName1");
            this.txtMiddleName1.Location = new System.Drawing.Point(197, 18);
            this.txtMiddleName1.Name = "txtMiddleName1";
            this.txtMiddleName1.Size = new System.Drawing.Size(108, 19);
            this.txtMiddleName1.TabIndex = 4;
            //
            //lblMiddleName1
            //
            this.lblMiddleName1.AccessibleDescription = "DW.PersonInformation";
            this.lblMiddleName1.AccessibleName = "DW.PersonInformation";
            this.lblMiddleName1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.lblMiddleName1.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.lblMiddleName1, false);
            this.lblMiddleName1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.lblMiddleName1.Location = new System.Drawing.Point(197, 3);
            this.lblMiddleName1.Name = "lblMiddleName1";
            this.lblMiddleName1.Size = new System.Drawing.Size(67, 13);
            this.lblMiddleName1.TabIndex = 3;
            this.lblMiddleName1.Text = "Middle name";
            //
            //txtPersonKey1
            //
            this.fieldInfoProvider.SetDataLoadingEnabled(this.txtPersonKey1, false);
            this.fieldInfoProvider.SetDataSavingEnabled(this.txtPersonKey1, false);
            this.fieldInfoProvider.SetDataSet(this.txtPersonKey1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.txtPersonKey1, "ADDRESS");
            this.fieldInfoProvider.SetDefaultValueDS(this.txtPersonKey1, resources.GetString("txtPersonKey1.DefaultValueDS"));
            this.fieldInfoProvider.SetDefaultValuesEditor(this.txtPersonKey1, "Has Default");
            this.fieldInfoProvider.SetDirty(this.txtPersonKey1, false);
            this.fieldInfoProvider.SetField(this.txtPersonKey1, "PERSON_KEY");
            this.txtPersonKey1.Font = new System.Drawing.Font("Tahoma", 8.75F);
            this.fieldInfoProvider.SetLinkedTo(this.txtPersonKey1, "lblPersonKey1");
            this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtPersonKey1, "dgADDRESS");
            this.txtPersonKey1.Location = new System.Drawing.Point(397, 382);
            this.txtPersonKey1.Name = "txtPersonKey1";
            this.txtPersonKey1.Size = new System.Drawing.Size(84, 22);
            this.txtPersonKey1.TabIndex = 2;
            this.txtPersonKey1.Visible = false;
            //
            //GroupBox1
            //
            this.GroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxEnhancements1.SetBorderColor(this.GroupBox1, System.Drawing.Color.DarkGray);
            this.GroupBox1.Controls.Add(this.pnlUnderUserAccount);
            this.GroupBox1.Controls.Add(this.panel3);
            this.fieldInfoProvider.SetDataSet(this.GroupBox1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.GroupBox1, "APPLICATION_USER");
            this.fieldInfoProvider.SetDirty(this.GroupBox1, false);
            this.GroupBox1.Font = new System.Drawing.Font("Tahoma", 6.75F);
            this.groupBoxEnhancements1.SetHeaderFontColor(this.GroupBox1, System.Drawing.Color.MidnightBlue);
            this.groupBoxEnhancements1.SetHeaderIcon(this.GroupBox1, null);
            this.groupBoxEnhancements1.SetHeaderLocation(this.GroupBox1, null);
            this.GroupBox1.Location = new System.Drawing.Point(0, 118);
            this.GroupBox1.Margin = new System.Windows.Forms.Padding(0);
            this.GroupBox1.Name = "GroupBox1";
            this.fieldInfoProvider.SetRuntimeEnhance(this.GroupBox1, true);
            this.GroupBox1.Size = new System.Drawing.Size(521, 82);
            this.GroupBox1.TabIndex = 1;
            this.GroupBox1.TabStop = false;
            this.GroupBox1.Text = "User Account ";
            //
            //pnlUnderUserAccount
            //
            this.pnlUnderUserAccount.BackColor = System.Drawing.Color.Silver;
            this.pnlUnderUserAccount.ChildDW = "Site_CoreUserInfoUnderUserAccount";
            this.fieldInfoProvider.SetDataSet(this.pnlUnderUserAccount, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.pnlUnderUserAccount, "RESOURCE_ID");
            this.fieldInfoProvider.SetDirty(this.pnlUnderUserAccount, false);
            this.pnlUnderUserAccount.Location = new System.Drawing.Point(1, 72);
            this.pnlUnderUserAccount.Margin = new System.Windows.Forms.Padding(0);
            this.pnlUnderUserAccount.Name = "pnlUnderUserAccount";
            this.pnlUnderUserAccount.Size = new System.Drawing.Size(515, 5);
            this.pnlUnderUserAccount.TabIndex = 1;
            this.pnlUnderUserAccount.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlUnderUserAccount_Paint);
            //
            //panel3
            //
            this.panel3.Controls.Add(this.Label10);
            this.panel3.Controls.Add(this.Label13);
            this.panel3.Controls.Add(this.othPasswordNeverExpire1);
            this.panel3.Controls.Add(this.Label14);
            this.panel3.Controls.Add(this.txtUserid1);
            this.panel3.Controls.Add(this.Label12);
            this.panel3.Controls.Add(this.txtPassword1);
            this.panel3.Controls.Add(this.othEnabled1);
            this.fieldInfoProvider.SetDataSet(this.panel3, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.panel3, "RESOURCE_ID");
            this.fieldInfoProvider.SetDirty(this.panel3, false);
            this.panel3.Location = new System.Drawing.Point(1, 21);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(515, 50);
            this.panel3.TabIndex = 0;
            //
            //Label10
            //
            this.Label10.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.Label10, false);
            this.Label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.Label10.Location = new System.Drawing.Point(3, 8);
            this.Label10.Name = "Label10";
            this.Label10.Size = new System.Drawing.Size(45, 13);
            this.Label10.TabIndex = 0;
            this.Label10.Text = "User ID:";
            this.Label10.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            //Label13
            //
            this.commonProvider.SetAutoTranslate(this.Label13, false);
            this.Label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.Label13.Location = new System.Drawing.Point(228, 23);
            this.Label13.Name = "Label13";
            this.Label13.Size = new System.Drawing.Size(140, 23);
            this.Label13.TabIndex = 6;
            this.Label13.Text = "Password Never Expires:";
            this.Label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //othPasswordNeverExpire1
            //
            this.othPasswordNeverExpire1.AutoSize = true;
            this.fieldInfoProvider.SetDataSet(this.othPasswordNeverExpire1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.othPasswordNeverExpire1, "APPLICATION_USER");
            this.fieldInfoProvider.SetDirty(this.othPasswordNeverExpire1, false);
            this.fieldInfoProvider.SetField(this.othPasswordNeverExpire1, "PASSWORD_NEVER_EXPIRE");
            this.othPasswordNeverExpire1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.othPasswordNeverExpire1.Location = new System.Drawing.Point(375, 28);
            this.othPasswordNeverExpire1.Name = "othPasswordNeverExpire1";
            this.othPasswordNeverExpire1.Size = new System.Drawing.Size(15, 14);
            this.othPasswordNeverExpire1.TabIndex = 7;
            this.othPasswordNeverExpire1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.othPasswordNeverExpire1.UseVisualStyleBackColor = true;
            //
            //Label14
            //
            this.commonProvider.SetAutoTranslate(this.Label14, false);
            this.Label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.Label14.Location = new System.Drawing.Point(250, 2);
            this.Label14.Name = "Label14";
            this.Label14.Size = new System.Drawing.Size(118, 23);
            this.Label14.TabIndex = 2;
            this.Label14.Text = "Enabled:";
            this.Label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //txtUserid1
            //
            this.validationiProvider1.SetCustomValidator(this.txtUserid1, "MustBeUnique");
            this.fieldInfoProvider.SetDataSet(this.txtUserid1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.txtUserid1, "APPLICATION_USER");
            this.fieldInfoProvider.SetDirty(this.txtUserid1, false);
            this.fieldInfoProvider.SetField(this.txtUserid1, "USERID");
            this.txtUserid1.Font = new System.Drawing.Font("Tahoma", 7F);
            this.validationiProvider1.SetIsRequired(this.txtUserid1, true);
            this.fieldInfoProvider.SetLinkedTo(this.txtUserid1, "lblUserid1");
            this.txtUserid1.Location = new System.Drawing.Point(80, 5);
            this.txtUserid1.MaxLength = 60;
            this.txtUserid1.Name = "txtUserid1";
            this.txtUserid1.Size = new System.Drawing.Size(136, 19);
            this.txtUserid1.TabIndex = 1;
            //
            //Label12
            //
            this.Label12.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.Label12, false);
            this.Label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.Label12.Location = new System.Drawing.Point(3, 28);
            this.Label12.Name = "Label12";
            this.Label12.Size = new System.Drawing.Size(56, 13);
            this.Label12.TabIndex = 4;
            this.Label12.Text = "Password:";
            this.Label12.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            //txtPassword1
            //
            this.fieldInfoProvider.SetDataSet(this.txtPassword1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.txtPassword1, "APPLICATION_USER");
            this.fieldInfoProvider.SetDirty(this.txtPassword1, false);
            this.fieldInfoProvider.SetField(this.txtPassword1, "PASSWORD");
            this.txtPassword1.Font = new System.Drawing.Font("Tahoma", 7F);
            this.validationiProvider1.SetIsRequired(this.txtPassword1, true);
            this.fieldInfoProvider.SetLinkedTo(this.txtPassword1, "lblPassword1");
            this.txtPassword1.Location = new System.Drawing.Point(80, 26);
            this.txtPassword1.MaxLength = 60;
            this.txtPassword1.Name = "txtPassword1";
            this.txtPassword1.PasswordChar = '*';
            this.txtPassword1.Size = new System.Drawing.Size(136, 19);
            this.txtPassword1.TabIndex = 5;
            //
            //othEnabled1
            //
            this.othEnabled1.AutoSize = true;
            this.fieldInfoProvider.SetDataSet(this.othEnabled1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.othEnabled1, "APPLICATION_USER");
            this.fieldInfoProvider.SetDirty(this.othEnabled1, false);
            this.fieldInfoProvider.SetField(this.othEnabled1, "ENABLED");
            this.othEnabled1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.othEnabled1.Location = new System.Drawing.Point(375, 6);
            this.othEnabled1.Name = "othEnabled1";
            this.othEnabled1.Size = new System.Drawing.Size(15, 14);
            this.othEnabled1.TabIndex = 3;
            this.othEnabled1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.othEnabled1.UseVisualStyleBackColor = true;
            //
            //lblPersonKey1
            //
            this.lblPersonKey1.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.lblPersonKey1, false);
            this.lblPersonKey1.BackColor = System.Drawing.Color.Transparent;
            this.lblPersonKey1.Font = new System.Drawing.Font("Tahoma", 8.75F);
            this.lblPersonKey1.Location = new System.Drawing.Point(114, 386);
            this.lblPersonKey1.Name = "lblPersonKey1";
            this.lblPersonKey1.Size = new System.Drawing.Size(261, 14);
            this.lblPersonKey1.TabIndex = 1;
            this.lblPersonKey1.Text = "Person key (for the selected address) defaults";
            this.lblPersonKey1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblPersonKey1.Visible = false;
            //
            //flowLayoutPanel1
            //
            this.flowLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.Controls.Add(this.othBusinessPhoneNumber1);
            this.flowLayoutPanel1.Controls.Add(this.GroupBox1);
            this.flowLayoutPanel1.Controls.Add(this.GroupBox5);
            this.fieldInfoProvider.SetDataSet(this.flowLayoutPanel1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.flowLayoutPanel1, "RESOURCE_ID");
            this.fieldInfoProvider.SetDirty(this.flowLayoutPanel1, false);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 3);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(532, 423);
            this.flowLayoutPanel1.TabIndex = 51;
            //
            //CoreUserInfo
            //
            this.AutoScrollMinSize = new System.Drawing.Size(469, 309);
            this.AutoSize = true;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.txtPersonKey2);
            this.Controls.Add(this.txtPersonKey1);
            this.Controls.Add(this.lblPersonKey1);
            this.fieldInfoProvider.SetDataSet(this, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this, "APPLICATION_USER");
            this.fieldInfoProvider.SetDesignComment(this, "Version \'18\' updated by \'Pat Example\' on May 4, 2010 at 2:49:07 PM");
            this.fieldInfoProvider.SetDirty(this, false);
            this.Name = "CoreUserInfo";
            this.Size = new System.Drawing.Size(553, 436);
            this.VersionString = "Version \'18\' updated by \'Pat Example\' on May 4, 2010 at 2:49:07 PM";
            this.Load += new System.EventHandler(this.CoreUserInfo_Load);
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProviderLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alertProvider)).EndInit();
            this.GroupBox5.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgADDRESS)).EndInit();
            this.othBusinessPhoneNumber1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.GroupBox1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #region Component event generated code
        private void CoreUserInfo_Load(object sender, System.EventArgs e)
        {
        }
        private void pnlUnderUserAccount_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }
        #endregion
    }
}
