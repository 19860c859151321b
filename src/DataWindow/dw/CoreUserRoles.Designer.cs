namespace DataWindow.dw
{
    using r2DW       = Velneto.RISr2.DataWindow;
    using r2DWBase   = Velneto.RISr2.DataWindow.DataWindowBase;
    using r2Util     = Velneto.RISr2.r2Common.Utils;
    using r2Ctls     = Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
    using r2COMMON   = Velneto.RISr2.r2Common.DataGrid;
    
    public class CoreUserRoles : r2DW.DataWindowBase.DataWindow
    {
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxAssigningAuthority1;
        private System.Windows.Forms.CheckBox othActive1;
        private System.Windows.Forms.TextBox txtPersonKey3;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxOrgStructureKey1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxResourceRoleKey1;
        private System.Windows.Forms.TextBox txtResourceId1;
        
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DeleteButton DeleteButton2;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AddButton AddButton2;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable dgRESOURCE_ID;
        private System.Windows.Forms.DataGridTableStyle dgTableStyle0;
        private Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn dgColRESOURCE_ID;
        private Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn dgColRESOURCE_ROLE_KEY0;
        private Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn dgColORG_STRUCTURE_KEY0;
        private Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn dgColASSIGNING_AUTHORITY;
        private Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn DataGridLinkedControlColumn2;
        private Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn DataGridLinkedControlColumn3;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox othBusinessPhoneNumber1;
        private System.Windows.Forms.TextBox txtPersonKey2;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataWindowChild pnlUnderRolesGrid;
		private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.WorklistOrganizations.WorklistOrganizationsButton worklistOrganizationsButton1;
		private System.Windows.Forms.Label lbWorklistOrganizations;
		private System.Windows.Forms.ContextMenuStrip ContextMenuStrip1;

        #region Constructor

        public CoreUserRoles()
        {
            InitializeComponent();
            LocalizeComponent();

            if (!r2Util.DesignTime.Check)
            {
                this.fieldInfoProvider.SetDontShrinkOnValidation(this.worklistOrganizationsButton1, true);

                if ((((Velneto.RISr2.Configuration.SystemConfiguration)(r2Util.GUIConfiguration.getInstance())).WorklistOrganizationsPerUser))
                {

                    this.dgColORG_STRUCTURE_KEY0.HeaderText = "Default work location";

                    this.lbWorklistOrganizations.Visible = true;
                }

            }

        }

        #endregion  Constructor

        #region LocalizeComponent

        private void LocalizeComponent()
        {
        }

        #endregion  // LocalizeComponent
		#region Windows Form Designer generated code

		private void InitializeComponent()
				{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoreUserRoles));
			this.cbxAssigningAuthority1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
			this.othActive1 = new System.Windows.Forms.CheckBox();
			this.txtPersonKey3 = new System.Windows.Forms.TextBox();
			this.cbxOrgStructureKey1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
			this.cbxResourceRoleKey1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
			this.txtResourceId1 = new System.Windows.Forms.TextBox();
			this.DeleteButton2 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DeleteButton();
			this.AddButton2 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AddButton();
			this.dgRESOURCE_ID = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable();
			this.dgTableStyle0 = new System.Windows.Forms.DataGridTableStyle();
			this.dgColRESOURCE_ID = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn();
			this.dgColRESOURCE_ROLE_KEY0 = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn();
			this.dgColORG_STRUCTURE_KEY0 = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn();
			this.dgColASSIGNING_AUTHORITY = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn();
			this.DataGridLinkedControlColumn2 = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn();
			this.DataGridLinkedControlColumn3 = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn();
			this.ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.othBusinessPhoneNumber1 = new System.Windows.Forms.GroupBox();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pnlUnderRolesGrid = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataWindowChild();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lbWorklistOrganizations = new System.Windows.Forms.Label();
			this.worklistOrganizationsButton1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.WorklistOrganizations.WorklistOrganizationsButton();
			this.txtPersonKey2 = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProviderLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alertProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgRESOURCE_ID)).BeginInit();
			this.othBusinessPhoneNumber1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// cbxAssigningAuthority1
			// 
			this.cbxAssigningAuthority1.AllowDefaultsToAddInactiveItems = true;
			this.fieldInfoProvider.SetDataSet(this.cbxAssigningAuthority1, "ApplicationUser");
			this.fieldInfoProvider.SetDataTable(this.cbxAssigningAuthority1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.cbxAssigningAuthority1, false);
			this.cbxAssigningAuthority1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fieldInfoProvider.SetField(this.cbxAssigningAuthority1, "ASSIGNING_AUTHORITY");
			this.cbxAssigningAuthority1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxAssigningAuthority1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.cbxAssigningAuthority1.FormattingEnabled = true;
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.cbxAssigningAuthority1, "dgRESOURCE_ID");
			this.cbxAssigningAuthority1.Location = new System.Drawing.Point(282, 256);
			this.fieldInfoProvider.SetLookupDataSet(this.cbxAssigningAuthority1, "AssigningAuthority");
			this.fieldInfoProvider.SetLookupDataTable(this.cbxAssigningAuthority1, "ASSIGNING_AUTHORITY");
			this.fieldInfoProvider.SetLookupDesc(this.cbxAssigningAuthority1, "DISPLAY_NAME");
			this.fieldInfoProvider.SetLookupID(this.cbxAssigningAuthority1, "ASSIGNING_AUTHORITY_KEY");
			this.cbxAssigningAuthority1.Name = "cbxAssigningAuthority1";
			this.fieldInfoProvider.SetRunTimeHide(this.cbxAssigningAuthority1, true);
			this.cbxAssigningAuthority1.Size = new System.Drawing.Size(109, 22);
			this.cbxAssigningAuthority1.TabIndex = 136;
			// 
			// othActive1
			// 
			this.othActive1.BackColor = System.Drawing.Color.Transparent;
			this.fieldInfoProvider.SetDataSet(this.othActive1, "ApplicationUser");
			this.fieldInfoProvider.SetDataTable(this.othActive1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDefaultValueDS(this.othActive1, resources.GetString("othActive1.DefaultValueDS"));
			this.fieldInfoProvider.SetDefaultValuesEditor(this.othActive1, "Has Default");
			this.fieldInfoProvider.SetDirty(this.othActive1, false);
			this.fieldInfoProvider.SetField(this.othActive1, "ACTIVE");
			this.othActive1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.othActive1, "dgRESOURCE_ID");
            this.othActive1.Location = new System.Drawing.Point(506, 237);
			this.othActive1.Name = "othActive1";
			this.fieldInfoProvider.SetRunTimeHide(this.othActive1, true);
            this.othActive1.Size = new System.Drawing.Size(21, 24);
			this.othActive1.TabIndex = 133;
			this.othActive1.UseVisualStyleBackColor = true;
			// 
			// txtPersonKey3
			// 
			this.fieldInfoProvider.SetDataSet(this.txtPersonKey3, "ApplicationUser");
			this.fieldInfoProvider.SetDataTable(this.txtPersonKey3, "RESOURCE_ID");
			this.fieldInfoProvider.SetDefaultValueDS(this.txtPersonKey3, resources.GetString("txtPersonKey3.DefaultValueDS"));
			this.fieldInfoProvider.SetDefaultValuesEditor(this.txtPersonKey3, "Has Default");
			this.fieldInfoProvider.SetDirty(this.txtPersonKey3, false);
			this.fieldInfoProvider.SetField(this.txtPersonKey3, "PERSON_KEY");
			this.txtPersonKey3.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtPersonKey3, "dgRESOURCE_ID");
			this.txtPersonKey3.Location = new System.Drawing.Point(150, 256);
			this.txtPersonKey3.Name = "txtPersonKey3";
			this.fieldInfoProvider.SetRunTimeHide(this.txtPersonKey3, true);
			this.txtPersonKey3.Size = new System.Drawing.Size(88, 22);
			this.txtPersonKey3.TabIndex = 44;
			// 
			// cbxOrgStructureKey1
			// 
			this.cbxOrgStructureKey1.AllowDefaultsToAddInactiveItems = true;
			this.fieldInfoProvider.SetDataSet(this.cbxOrgStructureKey1, "ApplicationUser");
			this.fieldInfoProvider.SetDataTable(this.cbxOrgStructureKey1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.cbxOrgStructureKey1, false);
			this.cbxOrgStructureKey1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fieldInfoProvider.SetField(this.cbxOrgStructureKey1, "ORG_STRUCTURE_KEY");
			this.cbxOrgStructureKey1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxOrgStructureKey1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.cbxOrgStructureKey1.FormattingEnabled = true;
			this.validationiProvider1.SetIsRequired(this.cbxOrgStructureKey1, true);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.cbxOrgStructureKey1, "dgRESOURCE_ID");
			this.cbxOrgStructureKey1.Location = new System.Drawing.Point(282, 228);
			this.fieldInfoProvider.SetLookupDataSet(this.cbxOrgStructureKey1, "OrganizationStructure");
			this.fieldInfoProvider.SetLookupDataTable(this.cbxOrgStructureKey1, "ORG_STRUCTURE");
			this.fieldInfoProvider.SetLookupDesc(this.cbxOrgStructureKey1, "DESCRIPTION");
			this.fieldInfoProvider.SetLookupID(this.cbxOrgStructureKey1, "ORG_STRUCTURE_KEY");
			this.cbxOrgStructureKey1.Name = "cbxOrgStructureKey1";
			this.fieldInfoProvider.SetRunTimeHide(this.cbxOrgStructureKey1, true);
			this.cbxOrgStructureKey1.Size = new System.Drawing.Size(109, 22);
			this.cbxOrgStructureKey1.TabIndex = 43;
			// 
			// cbxResourceRoleKey1
			// 
			this.cbxResourceRoleKey1.AllowDefaultsToAddInactiveItems = true;
			this.fieldInfoProvider.SetDataSet(this.cbxResourceRoleKey1, "ApplicationUser");
			this.fieldInfoProvider.SetDataTable(this.cbxResourceRoleKey1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.cbxResourceRoleKey1, false);
			this.cbxResourceRoleKey1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fieldInfoProvider.SetField(this.cbxResourceRoleKey1, "RESOURCE_ROLE_KEY");
			this.cbxResourceRoleKey1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxResourceRoleKey1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.cbxResourceRoleKey1.FormattingEnabled = true;
			this.validationiProvider1.SetIsRequired(this.cbxResourceRoleKey1, true);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.cbxResourceRoleKey1, "dgRESOURCE_ID");
			this.cbxResourceRoleKey1.Location = new System.Drawing.Point(129, 228);
			this.fieldInfoProvider.SetLookupDataSet(this.cbxResourceRoleKey1, "ResourceRole");
			this.fieldInfoProvider.SetLookupDataTable(this.cbxResourceRoleKey1, "RESOURCE_ROLE");
			this.fieldInfoProvider.SetLookupDesc(this.cbxResourceRoleKey1, "DESCRIPTION");
			this.fieldInfoProvider.SetLookupID(this.cbxResourceRoleKey1, "RESOURCE_ROLE_KEY");
			this.cbxResourceRoleKey1.Name = "cbxResourceRoleKey1";
			this.fieldInfoProvider.SetRunTimeHide(this.cbxResourceRoleKey1, true);
			this.cbxResourceRoleKey1.Size = new System.Drawing.Size(109, 22);
			this.cbxResourceRoleKey1.TabIndex = 42;
			// 
			// txtResourceId1
			// 
			this.fieldInfoProvider.SetDataSet(this.txtResourceId1, "ApplicationUser");
			this.fieldInfoProvider.SetDataTable(this.txtResourceId1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.txtResourceId1, false);
			this.fieldInfoProvider.SetField(this.txtResourceId1, "RESOURCE_ID");
			this.txtResourceId1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.validationiProvider1.SetIsRequired(this.txtResourceId1, true);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtResourceId1, "dgRESOURCE_ID");
			this.txtResourceId1.Location = new System.Drawing.Point(34, 256);
			this.txtResourceId1.Name = "txtResourceId1";
			this.fieldInfoProvider.SetRunTimeHide(this.txtResourceId1, true);
			this.txtResourceId1.Size = new System.Drawing.Size(88, 22);
			this.txtResourceId1.TabIndex = 41;
			// 
			// DeleteButton2
			// 
			this.DeleteButton2.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.DeleteButton2.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.DeleteButton2.ImageVisible = true;
			this.DeleteButton2.LinkedDataGrid = "dgRESOURCE_ID";
			this.DeleteButton2.Location = new System.Drawing.Point(510, 6);
			this.DeleteButton2.Name = "DeleteButton2";
			this.DeleteButton2.Size = new System.Drawing.Size(63, 23);
			this.DeleteButton2.TabIndex = 9;
			this.DeleteButton2.Text = "Remove";
			this.DeleteButton2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.DeleteButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.DeleteButton2.UseVisualStyleBackColor = true;
			// 
			// AddButton2
			// 
			this.AddButton2.AllowDefaultMultiplePPSKeys = false;
			this.AddButton2.AutoAddRowIfEmpty = false;
			this.AddButton2.AutoFocusOnFirstColumn = false;
			this.AddButton2.DefaultValues = null;
			this.AddButton2.DocumentTogetherAddButton = false;
			this.AddButton2.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.AddButton2.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.AddButton2.ImageVisible = true;
			this.AddButton2.LinkedDataGrid = "dgRESOURCE_ID";
			this.AddButton2.Location = new System.Drawing.Point(441, 6);
			this.AddButton2.Lookups = null;
			this.AddButton2.Name = "AddButton2";
			this.AddButton2.Size = new System.Drawing.Size(63, 23);
			this.AddButton2.TabIndex = 8;
			this.AddButton2.Text = "Add";
			this.AddButton2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.AddButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.AddButton2.UseVisualStyleBackColor = true;
			// 
			// dgRESOURCE_ID
			// 
			this.dgRESOURCE_ID.AllowDefaultSort = true;
			this.dgRESOURCE_ID.AlternatingBackColor = System.Drawing.Color.White;
			this.dgRESOURCE_ID.CaptionVisible = false;
			this.dgRESOURCE_ID.CurrentRowForAdditionIndex = 0;
			this.validationiProvider1.SetCustomValidator(this.dgRESOURCE_ID, "ResourceIDRoleAndLocationMustBeUnique");
			this.dgRESOURCE_ID.DataMember = "";
			this.fieldInfoProvider.SetDataSet(this.dgRESOURCE_ID, "ApplicationUser");
			this.fieldInfoProvider.SetDataTable(this.dgRESOURCE_ID, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.dgRESOURCE_ID, false);
			this.dgRESOURCE_ID.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.dgRESOURCE_ID.HasAutomaticNewRow = false;
			this.dgRESOURCE_ID.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgRESOURCE_ID.IsAutomaticRowAdditionSupported = false;
			this.dgRESOURCE_ID.IsDuringAutomaticRowAddition = false;
			this.validationiProvider1.SetIsRequired(this.dgRESOURCE_ID, true);
			this.dgRESOURCE_ID.Location = new System.Drawing.Point(5, 3);
			this.dgRESOURCE_ID.Name = "dgRESOURCE_ID";
			this.dgRESOURCE_ID.Size = new System.Drawing.Size(568, 143);
			this.dgRESOURCE_ID.TabIndex = 7;
			this.dgRESOURCE_ID.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dgTableStyle0});
			// 
			// dgTableStyle0
			// 
			this.dgTableStyle0.AllowSorting = false;
			this.dgTableStyle0.DataGrid = this.dgRESOURCE_ID;
			this.dgTableStyle0.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.dgColRESOURCE_ID,
            this.dgColRESOURCE_ROLE_KEY0,
            this.dgColORG_STRUCTURE_KEY0,
            this.dgColASSIGNING_AUTHORITY,
            this.DataGridLinkedControlColumn2,
            this.DataGridLinkedControlColumn3});
			this.dgTableStyle0.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgTableStyle0.MappingName = "RESOURCE_ID";
			this.dgTableStyle0.PreferredColumnWidth = 90;
			// 
			// dgColRESOURCE_ID
			// 
			this.dgColRESOURCE_ID.DefaultSortOrder = null;
			this.dgColRESOURCE_ID.Format = "";
			this.dgColRESOURCE_ID.FormatInfo = null;
			this.dgColRESOURCE_ID.HeaderText = "ID";
			this.validationiProvider1.SetIsRequired(this.dgColRESOURCE_ID, true);
			this.dgColRESOURCE_ID.MappingName = "RESOURCE_ID";
			this.dgColRESOURCE_ID.Width = 75;
			// 
			// dgColRESOURCE_ROLE_KEY0
			// 
			this.dgColRESOURCE_ROLE_KEY0.DefaultSortOrder = null;
			this.dgColRESOURCE_ROLE_KEY0.Format = "";
			this.dgColRESOURCE_ROLE_KEY0.FormatInfo = null;
			this.dgColRESOURCE_ROLE_KEY0.HeaderText = "Role";
			this.dgColRESOURCE_ROLE_KEY0.MappingName = "RESOURCE_ROLE_KEY";
			this.dgColRESOURCE_ROLE_KEY0.Width = 90;
			// 
			// dgColORG_STRUCTURE_KEY0
			// 
			this.dgColORG_STRUCTURE_KEY0.DefaultSortOrder = null;
			this.dgColORG_STRUCTURE_KEY0.Format = "";
			this.dgColORG_STRUCTURE_KEY0.FormatInfo = null;
			this.dgColORG_STRUCTURE_KEY0.HeaderText = "Work Location";
			this.dgColORG_STRUCTURE_KEY0.MappingName = "ORG_STRUCTURE_KEY";
			this.dgColORG_STRUCTURE_KEY0.Width = 140;
			// 
			// dgColASSIGNING_AUTHORITY
			// 
			this.dgColASSIGNING_AUTHORITY.DefaultSortOrder = null;
			this.dgColASSIGNING_AUTHORITY.Format = "";
			this.dgColASSIGNING_AUTHORITY.FormatInfo = null;
			this.dgColASSIGNING_AUTHORITY.HeaderText = "Assigning Authority";
			this.dgColASSIGNING_AUTHORITY.MappingName = "ASSIGNING_AUTHORITY";
			this.dgColASSIGNING_AUTHORITY.Width = 140;
			// 
			// DataGridLinkedControlColumn2
			// 
			this.DataGridLinkedControlColumn2.DefaultSortOrder = null;
			this.DataGridLinkedControlColumn2.Format = "";
			this.DataGridLinkedControlColumn2.FormatInfo = null;
			this.DataGridLinkedControlColumn2.MappingName = "PERSON_KEY";
			this.DataGridLinkedControlColumn2.Width = 0;
			// 
			// DataGridLinkedControlColumn3
			// 
			this.DataGridLinkedControlColumn3.DefaultSortOrder = null;
			this.DataGridLinkedControlColumn3.Format = "";
			this.DataGridLinkedControlColumn3.FormatInfo = null;
			this.DataGridLinkedControlColumn3.HeaderText = "Active";
			this.DataGridLinkedControlColumn3.MappingName = "ACTIVE";
			this.DataGridLinkedControlColumn3.Width = 40;
			// 
			// ContextMenuStrip1
			// 
            this.fieldInfoProvider.SetDataSet(this.ContextMenuStrip1, "ApplicationUser");
            this.fieldInfoProvider.SetDataTable(this.ContextMenuStrip1, "RESOURCE_ID");
            this.fieldInfoProvider.SetDirty(this.ContextMenuStrip1, false);
			this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.Size = new System.Drawing.Size(61, 4);
			// 
			// othBusinessPhoneNumber1
			// 
            this.othBusinessPhoneNumber1.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxEnhancements1.SetBorderColor(this.othBusinessPhoneNumber1, System.Drawing.Color.Silver);
			this.othBusinessPhoneNumber1.Controls.Add(this.flowLayoutPanel1);
			this.fieldInfoProvider.SetDataSet(this.othBusinessPhoneNumber1, "ApplicationUser");
			this.fieldInfoProvider.SetDataTable(this.othBusinessPhoneNumber1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.othBusinessPhoneNumber1, false);
			this.othBusinessPhoneNumber1.Font = new System.Drawing.Font("Tahoma", 6.75F);
			this.groupBoxEnhancements1.SetHeaderFontColor(this.othBusinessPhoneNumber1, System.Drawing.Color.RoyalBlue);
			this.groupBoxEnhancements1.SetHeaderIcon(this.othBusinessPhoneNumber1, null);
			this.groupBoxEnhancements1.SetHeaderLocation(this.othBusinessPhoneNumber1, null);
			this.othBusinessPhoneNumber1.Location = new System.Drawing.Point(6, 3);
			this.othBusinessPhoneNumber1.Margin = new System.Windows.Forms.Padding(0);
			this.othBusinessPhoneNumber1.Name = "othBusinessPhoneNumber1";
			this.fieldInfoProvider.SetRuntimeEnhance(this.othBusinessPhoneNumber1, true);
			this.othBusinessPhoneNumber1.Size = new System.Drawing.Size(596, 219);
			this.othBusinessPhoneNumber1.TabIndex = 0;
			this.othBusinessPhoneNumber1.TabStop = false;
			this.othBusinessPhoneNumber1.Text = "Resource Roles";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.panel1);
			this.flowLayoutPanel1.Controls.Add(this.pnlUnderRolesGrid);
			this.flowLayoutPanel1.Controls.Add(this.panel2);
			this.fieldInfoProvider.SetDataSet(this.flowLayoutPanel1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.flowLayoutPanel1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.flowLayoutPanel1, false);
			this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 19);
			this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(590, 197);
			this.flowLayoutPanel1.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Transparent;
			this.panel1.Controls.Add(this.dgRESOURCE_ID);
			this.fieldInfoProvider.SetDataSet(this.panel1, "ApplicationUser");
			this.fieldInfoProvider.SetDataTable(this.panel1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.panel1, false);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Margin = new System.Windows.Forms.Padding(0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(587, 149);
			this.panel1.TabIndex = 139;
			// 
			// pnlUnderRolesGrid
			// 
			this.pnlUnderRolesGrid.BackColor = System.Drawing.Color.Silver;
			this.pnlUnderRolesGrid.ChildDW = "Site_CoreUserRolesUnderGrid";
			this.fieldInfoProvider.SetDataSet(this.pnlUnderRolesGrid, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.pnlUnderRolesGrid, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.pnlUnderRolesGrid, false);
            this.pnlUnderRolesGrid.Location = new System.Drawing.Point(0, 149);
			this.pnlUnderRolesGrid.Margin = new System.Windows.Forms.Padding(0);
			this.pnlUnderRolesGrid.Name = "pnlUnderRolesGrid";
			this.pnlUnderRolesGrid.Size = new System.Drawing.Size(587, 5);
			this.pnlUnderRolesGrid.TabIndex = 141;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.Transparent;
			this.panel2.Controls.Add(this.lbWorklistOrganizations);
			this.panel2.Controls.Add(this.worklistOrganizationsButton1);
			this.panel2.Controls.Add(this.AddButton2);
			this.panel2.Controls.Add(this.DeleteButton2);
			this.fieldInfoProvider.SetDataSet(this.panel2, "ApplicationUser");
			this.fieldInfoProvider.SetDataTable(this.panel2, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.panel2, false);
			this.panel2.Location = new System.Drawing.Point(0, 154);
			this.panel2.Margin = new System.Windows.Forms.Padding(0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(587, 43);
			this.panel2.TabIndex = 140;
			// 
			// lbWorklistOrganizations
			// 
			this.lbWorklistOrganizations.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.lbWorklistOrganizations, false);
			this.lbWorklistOrganizations.CausesValidation = false;
			this.lbWorklistOrganizations.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.lbWorklistOrganizations.Location = new System.Drawing.Point(55, 15);
			this.lbWorklistOrganizations.Name = "lbWorklistOrganizations";
			this.lbWorklistOrganizations.Size = new System.Drawing.Size(211, 14);
			this.lbWorklistOrganizations.TabIndex = 11;
			this.lbWorklistOrganizations.Text = "View / Change worklist organizations.";
			this.lbWorklistOrganizations.Visible = false;
			// 
			// worklistOrganizationsButton1
			// 
			this.worklistOrganizationsButton1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.worklistOrganizationsButton1.BackgroundImage = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.OrgChart;
			this.worklistOrganizationsButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.worklistOrganizationsButton1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.worklistOrganizationsButton1.ImageVisible = true;
			this.worklistOrganizationsButton1.LinkedDataGrid = "dgRESOURCE_ID";
			this.worklistOrganizationsButton1.Location = new System.Drawing.Point(3, 5);
			this.worklistOrganizationsButton1.mOrgKeysCheckedInTreeView = null;
			this.worklistOrganizationsButton1.mOrgKeysPreviouslyCheckedInTreeView = null;
			this.worklistOrganizationsButton1.Name = "worklistOrganizationsButton1";
			this.worklistOrganizationsButton1.Size = new System.Drawing.Size(35, 35);
			this.worklistOrganizationsButton1.TabIndex = 10;
			this.worklistOrganizationsButton1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.worklistOrganizationsButton1.UseVisualStyleBackColor = true;
			this.worklistOrganizationsButton1.AddToGridContextMenu = false;
			// 
			// txtPersonKey2
			// 
			this.fieldInfoProvider.SetDataSet(this.txtPersonKey2, "ApplicationUser");
			this.fieldInfoProvider.SetDataTable(this.txtPersonKey2, "PERSON");
			this.fieldInfoProvider.SetDirty(this.txtPersonKey2, false);
            this.fieldInfoProvider.SetField(this.txtPersonKey2, "PERSON_KEY");
			this.txtPersonKey2.Font = new System.Drawing.Font("Tahoma", 7F);
			this.validationiProvider1.SetIsRequired(this.txtPersonKey2, true);
            this.txtPersonKey2.Location = new System.Drawing.Point(419, 256);
			this.txtPersonKey2.Name = "txtPersonKey2";
            this.txtPersonKey2.Size = new System.Drawing.Size(81, 19);
			this.txtPersonKey2.TabIndex = 137;
			this.txtPersonKey2.Visible = false;
			// 
			// label13
			// 
            this.label13.AutoSize = true;
            this.commonProvider.SetAutoTranslate(this.label13, false);
			this.label13.BackColor = System.Drawing.Color.Transparent;
			this.label13.Font = new System.Drawing.Font("Tahoma", 8.75F);
            this.label13.Location = new System.Drawing.Point(416, 239);
			this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(110, 14);
			this.label13.TabIndex = 138;
            this.label13.Text = "Person key Default";
			this.label13.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.label13.Visible = false;
			// 
			// CoreUserRoles
			// 
			this.Controls.Add(this.othBusinessPhoneNumber1);
            this.Controls.Add(this.label13);
			this.Controls.Add(this.cbxAssigningAuthority1);
			this.Controls.Add(this.txtPersonKey2);
			this.Controls.Add(this.txtResourceId1);
			this.Controls.Add(this.othActive1);
			this.Controls.Add(this.txtPersonKey3);
			this.Controls.Add(this.cbxOrgStructureKey1);
			this.Controls.Add(this.cbxResourceRoleKey1);
			this.fieldInfoProvider.SetDataSet(this, "ApplicationUser");
			this.fieldInfoProvider.SetDataTable(this, "RESOURCE_ID");
			this.fieldInfoProvider.SetDesignComment(this, "Version \'1\' updated by \'Dana Fielding\' on Thursday, June 03, 2010 at 08:09:54");
			this.fieldInfoProvider.SetDirty(this, false);
			this.fieldInfoProvider.SetDontShrinkOnValidation(this, true);
			this.Name = "CoreUserRoles";
            this.Size = new System.Drawing.Size(640, 304);
			this.VersionString = "Version \'1\' updated by \'Dana Fielding\' on Thursday, June 03, 2010 at 08:09:54";
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProviderLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alertProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgRESOURCE_ID)).EndInit();
			this.othBusinessPhoneNumber1.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
        private void DataWindowChild1_SizeChanged(object sender, System.EventArgs e)
        {

        }

        private void Label5_Click(object sender, System.EventArgs e)
        {

        }

        private void Label6_Click(object sender, System.EventArgs e)
        {

        }

        private void Label2147483639_Click(object sender, System.EventArgs e)
        {

        }

        private void Label8_Click(object sender, System.EventArgs e)
        {

        }

        private void Label10_Click(object sender, System.EventArgs e)
        {

        }

        private void Label3_Click(object sender, System.EventArgs e)
        {

        }

        private void Label9_Click(object sender, System.EventArgs e)
        {

        }

        private void Label12_Click(object sender, System.EventArgs e)
        {

        }


    }
}
