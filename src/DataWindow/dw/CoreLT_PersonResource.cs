/*
 * Builds a data-window screen for one person. It has three areas: a Person Information group bound
 * to the PERSON table, a roles grid over RESOURCE_ID rows, and a Contact Information group holding
 * an address grid plus the person's cell phone and email. Binding is declared rather than coded:
 * each control gets the PersonResource dataset, a table and a field through fieldInfoProvider.
 * Detail editors are tied by name to dgADDRESS or dgRESOURCE_ID, so they act on that grid's
 * current row. The providers used here (fieldInfoProvider, commonProvider, validationiProvider1,
 * groupBoxEnhancements1) are not declared in this class.
 */
using System;
using System.Data;
using System.Drawing;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
namespace DataWindow.dw
{
    /// <summary>
    /// A user control that derives from DataWindow and has no logic of its own beyond the designer
    /// setup.
    /// </summary>
    public class CoreLT_PersonResource : Velneto.RISr2.DataWindow.DataWindowBase.DataWindow
    {
        private System.Windows.Forms.GroupBox GroupBox5;
        /// <summary>
        /// The fax and phone boxes here, and several other address fields, have data loading and
        /// saving turned off, while txtPostalCode1 and the person-level mobile box do not.
        /// </summary>
        private System.Windows.Forms.TextBox mtbFaxNumber1;
        private System.Windows.Forms.TextBox mtbMobilePhoneNumber1;
        private System.Windows.Forms.TextBox txtPrimaryEmailAddress1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxAddressUsageKey1;
        private System.Windows.Forms.Panel Panel1;
        private System.Windows.Forms.TextBox txtDescription1;
        private System.Windows.Forms.Label lblDescription1;
        private System.Windows.Forms.TextBox txtPersonKey2;
        /// <summary>
        /// A read-only grid showing only ADDRESS_USAGE_KEY; the address text boxes beside it edit
        /// whichever ADDRESS row is current.
        /// </summary>
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable dgADDRESS;
        private System.Windows.Forms.DataGridTableStyle dgTableStyle1;
        private Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn DataGridLinkedControlColumn1;
        private System.Windows.Forms.TextBox txtCountry1;
        private System.Windows.Forms.TextBox mtbPhoneNumber1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DeleteButton DeleteButton1;
        private System.Windows.Forms.TextBox txtPersonKey1;
        /// <summary>
        /// Bound to ADDRESS.PRIMARY with a resource-held default, and set as a single-check link on
        /// dgADDRESS.
        /// </summary>
        private System.Windows.Forms.CheckBox othPrimary1;
        private System.Windows.Forms.TextBox txtPostalCode1;
        /// <summary>
        /// Its Lookups string names the same AddressUsage/ADDRESS_USAGE lookup that
        /// cbxAddressUsageKey1 uses.
        /// </summary>
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AddButton AddButton1;
        private System.Windows.Forms.TextBox txtProvince1;
        private System.Windows.Forms.TextBox txtStreetAddress1;
        private System.Windows.Forms.TextBox txtCity1;
        private System.Windows.Forms.TextBox txtOtherDesignation1;
        private System.Windows.Forms.Label Label6;
        private System.Windows.Forms.Label Label4;
        private System.Windows.Forms.Label Label5;
        private System.Windows.Forms.Label Label2147483639;
        private System.Windows.Forms.Label Label7;
        private System.Windows.Forms.Label Label8;
        private System.Windows.Forms.Label lblPersonKey1;
        private System.Windows.Forms.Label Label10;
        private System.Windows.Forms.Label lblPrimaryAddressChk;
        private System.Windows.Forms.Label Label3;
        private System.Windows.Forms.Label Label9;
        private System.Windows.Forms.Label Label12;
        /// <summary>
        /// Despite its name, this group box is the one captioned "Person Information" and holds the
        /// name, birth date, gender and roles areas.
        /// </summary>
        private System.Windows.Forms.GroupBox othBusinessPhoneNumber1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxAssigningAuthority1;
        private System.Windows.Forms.CheckBox othActive1;
        private System.Windows.Forms.TextBox txtPersonKey3;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxGenderKey1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxOrgStructureKey1;
        private System.Windows.Forms.TextBox txtFirstName1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox cbxResourceRoleKey1;
        private System.Windows.Forms.TextBox txtLastName1;
        private System.Windows.Forms.TextBox txtResourceId1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataMappedLabel rtxtBirthDate1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DeleteButton DeleteButton2;
        /// <summary>
        /// Edits PERSON.BIRTH_DATE, with a validation range from 1850/01/01 up to {now};
        /// rtxtBirthDate1 shows the same field read-only next to the Age label.
        /// </summary>
        private Velneto.RISr2.r2Common.Controls.DateTimeSlicker dtpBirthDate1;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AddButton AddButton2;
        private System.Windows.Forms.TextBox txtMiddleName1;
        /// <summary>
        /// Required, and checked by the custom validator ResourceIDRoleAndLocationMustBeUnique; the
        /// combos and text boxes in panel2 edit its current row.
        /// </summary>
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable dgRESOURCE_ID;
        private System.Windows.Forms.DataGridTableStyle dgTableStyle0;
        private Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn dgColRESOURCE_ID;
        private Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn dgColRESOURCE_ROLE_KEY0;
        private Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn dgColORG_STRUCTURE_KEY0;
        private Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn dgColASSIGNING_AUTHORITY;
        private Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn DataGridLinkedControlColumn2;
        private Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn DataGridLinkedControlColumn3;
        private System.Windows.Forms.Label lblBirthDate1;
        private System.Windows.Forms.Label Label2;
        private System.Windows.Forms.Label lblMiddleName1;
        private System.Windows.Forms.Label lblFirstName1;
        private System.Windows.Forms.Label Label11;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.Label lblLastName1;

        /// <summary>
        /// Required by Windows Forms Designer
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// A hidden ADDRESS.PERSON_KEY editor with a resource-held default, linked to dgADDRESS;
        /// txtPersonKey1 binds the same field but has loading and saving off.
        /// </summary>
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// One of three 5-pixel DataWindowChild slots, each naming a child data window through
        /// ChildDW, placed between the fixed panels of the flow layouts.
        /// </summary>
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataWindowChild pnlUnderRolesGrid;
        private System.Windows.Forms.Panel panel4;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataWindowChild pnlUnderContactInfo;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.Panel panel8;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataWindowChild pnlAboveRolesGrid;
        /// <summary>
        /// A zero-width RESOURCE_ID_KEY column with DefaultSortOrder "DESC", so the roles grid can
        /// sort by key without showing it.
        /// </summary>
        private Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn dataGridTextBoxColumn1;
        private System.Windows.Forms.ContextMenuStrip ContextMenuStrip1;

        /// <summary>
        /// InitializeComponent must run first so that every control exists before LocalizeComponent
        /// touches them.
        /// </summary>
        public CoreLT_PersonResource()
        {
            InitializeComponent();
            LocalizeComponent();
        }

        /// <summary>
        /// Called once from the constructor after all controls are built.
        /// </summary>
        private void LocalizeComponent()
        {
        }

        #region Windows Form Designer generated code

		/// <summary>
		/// Nests the controls as flowLayoutPanel1 → the two group boxes → top-down flow panels →
		/// fixed panels and child slots, so the flow layout sets the vertical positions. For
		/// example, the person group is 231 high and the panels use the default 3-pixel margin, so
		/// GroupBox5 sits at y 234. BeginInit and SuspendLayout calls come before the property
		/// setup and are matched by EndInit and ResumeLayout at the end.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CoreLT_PersonResource));
			this.GroupBox5 = new System.Windows.Forms.GroupBox();
			this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.dgADDRESS = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable();
			this.dgTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.DataGridLinkedControlColumn1 = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn();
			this.AddButton1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AddButton();
			this.Label12 = new System.Windows.Forms.Label();
			this.Label9 = new System.Windows.Forms.Label();
			this.Label3 = new System.Windows.Forms.Label();
			this.Panel1 = new System.Windows.Forms.Panel();
			this.txtDescription1 = new System.Windows.Forms.TextBox();
			this.lblDescription1 = new System.Windows.Forms.Label();
			this.lblPrimaryAddressChk = new System.Windows.Forms.Label();
			this.mtbFaxNumber1 = new System.Windows.Forms.TextBox();
			this.lblPersonKey1 = new System.Windows.Forms.Label();
			this.Label8 = new System.Windows.Forms.Label();
			this.cbxAddressUsageKey1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
			this.Label7 = new System.Windows.Forms.Label();
			this.Label5 = new System.Windows.Forms.Label();
			this.Label4 = new System.Windows.Forms.Label();
			this.txtCountry1 = new System.Windows.Forms.TextBox();
			this.Label6 = new System.Windows.Forms.Label();
			this.mtbPhoneNumber1 = new System.Windows.Forms.TextBox();
			this.txtOtherDesignation1 = new System.Windows.Forms.TextBox();
			this.DeleteButton1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DeleteButton();
			this.txtCity1 = new System.Windows.Forms.TextBox();
			this.txtPersonKey1 = new System.Windows.Forms.TextBox();
			this.txtStreetAddress1 = new System.Windows.Forms.TextBox();
			this.othPrimary1 = new System.Windows.Forms.CheckBox();
			this.txtProvince1 = new System.Windows.Forms.TextBox();
			this.txtPostalCode1 = new System.Windows.Forms.TextBox();
			this.pnlUnderContactInfo = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataWindowChild();
			this.panel5 = new System.Windows.Forms.Panel();
			this.Label10 = new System.Windows.Forms.Label();
			this.txtPersonKey2 = new System.Windows.Forms.TextBox();
			this.Label2147483639 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.txtPrimaryEmailAddress1 = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.mtbMobilePhoneNumber1 = new System.Windows.Forms.TextBox();
			this.othBusinessPhoneNumber1 = new System.Windows.Forms.GroupBox();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.panel8 = new System.Windows.Forms.Panel();
			this.txtFirstName1 = new System.Windows.Forms.TextBox();
			this.Label2 = new System.Windows.Forms.Label();
			this.lblLastName1 = new System.Windows.Forms.Label();
			this.rtxtBirthDate1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataMappedLabel();
			this.dtpBirthDate1 = new Velneto.RISr2.r2Common.Controls.DateTimeSlicker();
			this.Label1 = new System.Windows.Forms.Label();
			this.txtMiddleName1 = new System.Windows.Forms.TextBox();
			this.txtLastName1 = new System.Windows.Forms.TextBox();
			this.Label11 = new System.Windows.Forms.Label();
			this.lblBirthDate1 = new System.Windows.Forms.Label();
			this.lblMiddleName1 = new System.Windows.Forms.Label();
			this.lblFirstName1 = new System.Windows.Forms.Label();
			this.cbxGenderKey1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
			this.pnlAboveRolesGrid = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataWindowChild();
			this.panel2 = new System.Windows.Forms.Panel();
			this.cbxAssigningAuthority1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
			this.othActive1 = new System.Windows.Forms.CheckBox();
			this.txtPersonKey3 = new System.Windows.Forms.TextBox();
			this.cbxOrgStructureKey1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
			this.cbxResourceRoleKey1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox();
			this.dgRESOURCE_ID = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable();
			this.dgTableStyle0 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn1 = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn();
			this.dgColRESOURCE_ID = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn();
			this.dgColRESOURCE_ROLE_KEY0 = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn();
			this.dgColORG_STRUCTURE_KEY0 = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn();
			this.dgColASSIGNING_AUTHORITY = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn();
			this.DataGridLinkedControlColumn2 = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn();
			this.DataGridLinkedControlColumn3 = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn();
			this.txtResourceId1 = new System.Windows.Forms.TextBox();
			this.pnlUnderRolesGrid = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataWindowChild();
			this.panel4 = new System.Windows.Forms.Panel();
			this.AddButton2 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AddButton();
			this.DeleteButton2 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DeleteButton();
			this.ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errProviderLeft)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.alertProvider)).BeginInit();
			this.GroupBox5.SuspendLayout();
			this.flowLayoutPanel3.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgADDRESS)).BeginInit();
			this.Panel1.SuspendLayout();
			this.panel5.SuspendLayout();
			this.othBusinessPhoneNumber1.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.panel8.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgRESOURCE_ID)).BeginInit();
			this.panel4.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// GroupBox5
			// 
			this.GroupBox5.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxEnhancements1.SetBorderColor(this.GroupBox5, System.Drawing.Color.DarkGray);
			this.GroupBox5.Controls.Add(this.flowLayoutPanel3);
			this.fieldInfoProvider.SetDataSet(this.GroupBox5, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.GroupBox5, "PERSON");
			this.fieldInfoProvider.SetDirty(this.GroupBox5, false);
			this.GroupBox5.Font = new System.Drawing.Font("Tahoma", 6.75F);
			this.groupBoxEnhancements1.SetHeaderFontColor(this.GroupBox5, System.Drawing.Color.MidnightBlue);
			this.groupBoxEnhancements1.SetHeaderIcon(this.GroupBox5, null);
			this.groupBoxEnhancements1.SetHeaderLocation(this.GroupBox5, null);
			this.GroupBox5.Location = new System.Drawing.Point(3, 234);
			this.GroupBox5.Name = "GroupBox5";
			this.fieldInfoProvider.SetRuntimeEnhance(this.GroupBox5, true);
			this.GroupBox5.Size = new System.Drawing.Size(546, 212);
			this.GroupBox5.TabIndex = 1;
			this.GroupBox5.TabStop = false;
			this.GroupBox5.Text = "Contact Information";
			// 
			// flowLayoutPanel3
			// 
			this.flowLayoutPanel3.Controls.Add(this.panel3);
			this.flowLayoutPanel3.Controls.Add(this.pnlUnderContactInfo);
			this.flowLayoutPanel3.Controls.Add(this.panel5);
			this.fieldInfoProvider.SetDataSet(this.flowLayoutPanel3, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.flowLayoutPanel3, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.flowLayoutPanel3, false);
			this.flowLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel3.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel3.Location = new System.Drawing.Point(3, 14);
			this.flowLayoutPanel3.Name = "flowLayoutPanel3";
			this.flowLayoutPanel3.Size = new System.Drawing.Size(540, 195);
			this.flowLayoutPanel3.TabIndex = 141;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.dgADDRESS);
			this.panel3.Controls.Add(this.AddButton1);
			this.panel3.Controls.Add(this.Label12);
			this.panel3.Controls.Add(this.Label9);
			this.panel3.Controls.Add(this.Label3);
			this.panel3.Controls.Add(this.Panel1);
			this.panel3.Controls.Add(this.lblPrimaryAddressChk);
			this.panel3.Controls.Add(this.mtbFaxNumber1);
			this.panel3.Controls.Add(this.lblPersonKey1);
			this.panel3.Controls.Add(this.Label8);
			this.panel3.Controls.Add(this.cbxAddressUsageKey1);
			this.panel3.Controls.Add(this.Label7);
			this.panel3.Controls.Add(this.Label5);
			this.panel3.Controls.Add(this.Label4);
			this.panel3.Controls.Add(this.txtCountry1);
			this.panel3.Controls.Add(this.Label6);
			this.panel3.Controls.Add(this.mtbPhoneNumber1);
			this.panel3.Controls.Add(this.txtOtherDesignation1);
			this.panel3.Controls.Add(this.DeleteButton1);
			this.panel3.Controls.Add(this.txtCity1);
			this.panel3.Controls.Add(this.txtPersonKey1);
			this.panel3.Controls.Add(this.txtStreetAddress1);
			this.panel3.Controls.Add(this.othPrimary1);
			this.panel3.Controls.Add(this.txtProvince1);
			this.panel3.Controls.Add(this.txtPostalCode1);
			this.fieldInfoProvider.SetDataSet(this.panel3, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.panel3, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.panel3, false);
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Margin = new System.Windows.Forms.Padding(0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(535, 130);
			this.panel3.TabIndex = 0;
			// 
			// dgADDRESS
			// 
			this.dgADDRESS.AllowDefaultSort = true;
			this.dgADDRESS.AlternatingBackColor = System.Drawing.Color.White;
			this.dgADDRESS.CaptionVisible = false;
			this.dgADDRESS.ColumnHeadersVisible = false;
			this.dgADDRESS.CurrentRowForAdditionIndex = 0;
			this.dgADDRESS.DataMember = "";
			this.fieldInfoProvider.SetDataSet(this.dgADDRESS, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.dgADDRESS, "ADDRESS");
			this.fieldInfoProvider.SetDirty(this.dgADDRESS, false);
			this.dgADDRESS.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.dgADDRESS.HasAutomaticNewRow = false;
			this.dgADDRESS.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgADDRESS.IsAutomaticRowAdditionSupported = false;
			this.dgADDRESS.IsDuringAutomaticRowAddition = false;
			this.dgADDRESS.Location = new System.Drawing.Point(4, 3);
			this.dgADDRESS.Name = "dgADDRESS";
			this.dgADDRESS.ReadOnly = true;
			this.dgADDRESS.RowHeadersVisible = false;
			this.dgADDRESS.RowHeaderWidth = 15;
			this.dgADDRESS.Size = new System.Drawing.Size(201, 95);
			this.dgADDRESS.TabIndex = 1;
			this.dgADDRESS.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dgTableStyle1});
			// 
			// dgTableStyle1
			// 
			this.dgTableStyle1.DataGrid = this.dgADDRESS;
			this.dgTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.DataGridLinkedControlColumn1});
			this.dgTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgTableStyle1.MappingName = "ADDRESS";
			this.dgTableStyle1.PreferredColumnWidth = 90;
			this.dgTableStyle1.RowHeaderWidth = 15;
			// 
			// DataGridLinkedControlColumn1
			// 
			this.DataGridLinkedControlColumn1.DefaultSortOrder = null;
			this.DataGridLinkedControlColumn1.Format = "";
			this.DataGridLinkedControlColumn1.FormatInfo = null;
			this.DataGridLinkedControlColumn1.MappingName = "ADDRESS_USAGE_KEY";
			this.DataGridLinkedControlColumn1.ReadOnly = true;
			this.DataGridLinkedControlColumn1.Width = 120;
			// 
			// AddButton1
			// 
			this.AddButton1.AutoAddRowIfEmpty = false;
			this.AddButton1.AutoFocusOnFirstColumn = false;
			this.AddButton1.DefaultValues = null;
			this.AddButton1.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.AddButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.AddButton1.ImageVisible = true;
			this.AddButton1.LinkedDataGrid = "dgADDRESS";
			this.AddButton1.Location = new System.Drawing.Point(71, 102);
			this.AddButton1.Lookups = "*ADDRESS_USAGE_KEY~AddressUsage~ADDRESS_USAGE~ADDRESS_USAGE_KEY~DESCRIPTION~Addr" +
    "ess Type";
			this.AddButton1.Name = "AddButton1";
			this.AddButton1.Size = new System.Drawing.Size(63, 23);
			this.AddButton1.TabIndex = 5;
			this.AddButton1.Text = "Add";
			this.AddButton1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.AddButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.AddButton1.UseVisualStyleBackColor = true;
			// 
			// Label12
			// 
			this.Label12.AccessibleName = "DW.EditAddress";
			this.Label12.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.Label12.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.Label12, false);
			this.Label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.Label12.Location = new System.Drawing.Point(213, 106);
			this.Label12.Name = "Label12";
			this.Label12.Size = new System.Drawing.Size(52, 13);
			this.Label12.TabIndex = 23;
			this.Label12.Text = "Facsimile:";
			this.Label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.Label12.Click += new System.EventHandler(this.Label12_Click);
			// 
			// Label9
			// 
			this.Label9.AccessibleName = "DW.EditAddress";
			this.Label9.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.Label9.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.Label9, false);
			this.Label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.Label9.Location = new System.Drawing.Point(213, 85);
			this.Label9.Name = "Label9";
			this.Label9.Size = new System.Drawing.Size(41, 13);
			this.Label9.TabIndex = 19;
			this.Label9.Text = "Phone:";
			this.Label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.Label9.Click += new System.EventHandler(this.Label9_Click);
			// 
			// Label3
			// 
			this.Label3.AccessibleName = "DW.EditAddress";
			this.Label3.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.Label3.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.Label3, false);
			this.Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.Label3.Location = new System.Drawing.Point(213, 46);
			this.Label3.Name = "Label3";
			this.Label3.Size = new System.Drawing.Size(27, 13);
			this.Label3.TabIndex = 11;
			this.Label3.Text = "City:";
			this.Label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.Label3.Click += new System.EventHandler(this.Label3_Click);
			// 
			// Panel1
			// 
			this.Panel1.BackColor = System.Drawing.Color.Transparent;
			this.Panel1.Controls.Add(this.txtDescription1);
			this.Panel1.Controls.Add(this.lblDescription1);
			this.fieldInfoProvider.SetDataSet(this.Panel1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.Panel1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.Panel1, false);
			this.Panel1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.Panel1.Location = new System.Drawing.Point(11, 93);
			this.Panel1.Name = "Panel1";
			this.fieldInfoProvider.SetRunTimeHide(this.Panel1, true);
			this.Panel1.Size = new System.Drawing.Size(108, 45);
			this.Panel1.TabIndex = 4;
			// 
			// txtDescription1
			// 
			this.fieldInfoProvider.SetDataSet(this.txtDescription1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.txtDescription1, "ADDRESS");
			this.fieldInfoProvider.SetDefaultValueDS(this.txtDescription1, null);
			this.fieldInfoProvider.SetDirty(this.txtDescription1, false);
			this.fieldInfoProvider.SetField(this.txtDescription1, "DESCRIPTION");
			this.txtDescription1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.fieldInfoProvider.SetLinkedTo(this.txtDescription1, "lblDescription1");
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtDescription1, "dgADDRESS");
			this.txtDescription1.Location = new System.Drawing.Point(5, 20);
			this.txtDescription1.Name = "txtDescription1";
			this.txtDescription1.Size = new System.Drawing.Size(100, 22);
			this.txtDescription1.TabIndex = 1;
			// 
			// lblDescription1
			// 
			this.lblDescription1.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.lblDescription1, false);
			this.lblDescription1.BackColor = System.Drawing.Color.Transparent;
			this.lblDescription1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.lblDescription1.Location = new System.Drawing.Point(5, 6);
			this.lblDescription1.Name = "lblDescription1";
			this.lblDescription1.Size = new System.Drawing.Size(67, 14);
			this.lblDescription1.TabIndex = 0;
			this.lblDescription1.Text = "Description";
			this.lblDescription1.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// lblPrimaryAddressChk
			// 
			this.commonProvider.SetAutoTranslate(this.lblPrimaryAddressChk, false);
			this.lblPrimaryAddressChk.BackColor = System.Drawing.Color.Transparent;
			this.lblPrimaryAddressChk.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
			this.lblPrimaryAddressChk.Location = new System.Drawing.Point(380, 83);
			this.lblPrimaryAddressChk.Name = "lblPrimaryAddressChk";
			this.lblPrimaryAddressChk.Size = new System.Drawing.Size(123, 21);
			this.lblPrimaryAddressChk.TabIndex = 21;
			this.lblPrimaryAddressChk.Text = "Primary Address?";
			this.lblPrimaryAddressChk.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// mtbFaxNumber1
			// 
			this.mtbFaxNumber1.AccessibleName = "DW.EditAddress";
			this.mtbFaxNumber1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.fieldInfoProvider.SetApplyPhoneNumberMask(this.mtbFaxNumber1, true);
			this.fieldInfoProvider.SetDataLoadingEnabled(this.mtbFaxNumber1, false);
			this.fieldInfoProvider.SetDataSavingEnabled(this.mtbFaxNumber1, false);
			this.fieldInfoProvider.SetDataSet(this.mtbFaxNumber1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.mtbFaxNumber1, "ADDRESS");
			this.fieldInfoProvider.SetDirty(this.mtbFaxNumber1, false);
			this.fieldInfoProvider.SetField(this.mtbFaxNumber1, "FAX_NUMBER");
			this.mtbFaxNumber1.Font = new System.Drawing.Font("Tahoma", 7F);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.mtbFaxNumber1, "dgADDRESS");
			this.mtbFaxNumber1.Location = new System.Drawing.Point(274, 104);
			this.mtbFaxNumber1.Name = "mtbFaxNumber1";
			this.mtbFaxNumber1.Size = new System.Drawing.Size(100, 19);
			this.mtbFaxNumber1.TabIndex = 24;
			this.mtbFaxNumber1.TextChanged += new System.EventHandler(this.mtbFaxNumber1_TextChanged);
			// 
			// lblPersonKey1
			// 
			this.lblPersonKey1.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.lblPersonKey1, false);
			this.lblPersonKey1.BackColor = System.Drawing.Color.Transparent;
			this.lblPersonKey1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
			this.lblPersonKey1.Location = new System.Drawing.Point(8, 67);
			this.lblPersonKey1.Name = "lblPersonKey1";
			this.lblPersonKey1.Size = new System.Drawing.Size(192, 12);
			this.lblPersonKey1.TabIndex = 3;
			this.lblPersonKey1.Text = "Person key (for the selected address) defaults";
			this.lblPersonKey1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblPersonKey1.Visible = false;
			// 
			// Label8
			// 
			this.Label8.AccessibleName = "DW.EditAddress";
			this.Label8.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.Label8.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.Label8, false);
			this.Label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.Label8.Location = new System.Drawing.Point(213, 25);
			this.Label8.Name = "Label8";
			this.Label8.Size = new System.Drawing.Size(39, 13);
			this.Label8.TabIndex = 9;
			this.Label8.Text = "Line 2:";
			this.Label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.Label8.Click += new System.EventHandler(this.Label8_Click);
			// 
			// cbxAddressUsageKey1
			// 
			this.cbxAddressUsageKey1.AllowDefaultsToAddInactiveItems = true;
			this.fieldInfoProvider.SetDataSet(this.cbxAddressUsageKey1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.cbxAddressUsageKey1, "ADDRESS");
			this.fieldInfoProvider.SetDirty(this.cbxAddressUsageKey1, false);
			this.cbxAddressUsageKey1.DisplayMember = "ADDRESS_USAGE_KEY";
			this.cbxAddressUsageKey1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fieldInfoProvider.SetField(this.cbxAddressUsageKey1, "ADDRESS_USAGE_KEY");
			this.cbxAddressUsageKey1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxAddressUsageKey1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.cbxAddressUsageKey1.FormattingEnabled = true;
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.cbxAddressUsageKey1, "dgADDRESS");
			this.cbxAddressUsageKey1.Location = new System.Drawing.Point(27, 17);
			this.fieldInfoProvider.SetLookupDataSet(this.cbxAddressUsageKey1, "AddressUsage");
			this.fieldInfoProvider.SetLookupDataTable(this.cbxAddressUsageKey1, "ADDRESS_USAGE");
			this.fieldInfoProvider.SetLookupDesc(this.cbxAddressUsageKey1, "DESCRIPTION");
			this.fieldInfoProvider.SetLookupID(this.cbxAddressUsageKey1, "ADDRESS_USAGE_KEY");
			this.cbxAddressUsageKey1.Name = "cbxAddressUsageKey1";
			this.fieldInfoProvider.SetRunTimeHide(this.cbxAddressUsageKey1, true);
			this.cbxAddressUsageKey1.Size = new System.Drawing.Size(121, 22);
			this.cbxAddressUsageKey1.TabIndex = 1;
			this.cbxAddressUsageKey1.ValueMember = "ADDRESS_USAGE_KEY";
			// 
			// Label7
			// 
			this.Label7.AccessibleName = "DW.EditAddress";
			this.Label7.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.Label7.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.Label7, false);
			this.Label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.Label7.Location = new System.Drawing.Point(213, 5);
			this.Label7.Name = "Label7";
			this.Label7.Size = new System.Drawing.Size(39, 13);
			this.Label7.TabIndex = 7;
			this.Label7.Text = "Line 1:";
			this.Label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Label5
			// 
			this.Label5.AccessibleName = "DW.EditAddress";
			this.Label5.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.Label5.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.Label5, false);
			this.Label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
			this.Label5.Location = new System.Drawing.Point(379, 46);
			this.Label5.Name = "Label5";
			this.Label5.Size = new System.Drawing.Size(28, 12);
			this.Label5.TabIndex = 13;
			this.Label5.Text = "Prov:";
			this.Label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.Label5.Click += new System.EventHandler(this.Label5_Click);
			// 
			// Label4
			// 
			this.Label4.AccessibleName = "DW.EditAddress";
			this.Label4.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.Label4.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.Label4, false);
			this.Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
			this.Label4.Location = new System.Drawing.Point(379, 63);
			this.Label4.Name = "Label4";
			this.Label4.Size = new System.Drawing.Size(41, 12);
			this.Label4.TabIndex = 17;
			this.Label4.Text = "Country:";
			this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtCountry1
			// 
			this.txtCountry1.AccessibleName = "DW.EditAddress";
			this.txtCountry1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.fieldInfoProvider.SetDataLoadingEnabled(this.txtCountry1, false);
			this.fieldInfoProvider.SetDataSavingEnabled(this.txtCountry1, false);
			this.fieldInfoProvider.SetDataSet(this.txtCountry1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.txtCountry1, "ADDRESS");
			this.fieldInfoProvider.SetDirty(this.txtCountry1, false);
			this.fieldInfoProvider.SetField(this.txtCountry1, "COUNTRY");
			this.txtCountry1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtCountry1, "dgADDRESS");
			this.txtCountry1.Location = new System.Drawing.Point(444, 62);
			this.txtCountry1.Name = "txtCountry1";
			this.txtCountry1.Size = new System.Drawing.Size(81, 18);
			this.txtCountry1.TabIndex = 18;
			// 
			// Label6
			// 
			this.Label6.AccessibleName = "DW.EditAddress";
			this.Label6.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.Label6.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.Label6, false);
			this.Label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.Label6.Location = new System.Drawing.Point(213, 65);
			this.Label6.Name = "Label6";
			this.Label6.Size = new System.Drawing.Size(39, 13);
			this.Label6.TabIndex = 15;
			this.Label6.Text = "Postal:";
			this.Label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.Label6.Click += new System.EventHandler(this.Label6_Click);
			// 
			// mtbPhoneNumber1
			// 
			this.mtbPhoneNumber1.AccessibleName = "DW.EditAddress";
			this.mtbPhoneNumber1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.fieldInfoProvider.SetApplyPhoneNumberMask(this.mtbPhoneNumber1, true);
			this.fieldInfoProvider.SetDataLoadingEnabled(this.mtbPhoneNumber1, false);
			this.fieldInfoProvider.SetDataSavingEnabled(this.mtbPhoneNumber1, false);
			this.fieldInfoProvider.SetDataSet(this.mtbPhoneNumber1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.mtbPhoneNumber1, "ADDRESS");
			this.fieldInfoProvider.SetDirty(this.mtbPhoneNumber1, false);
			this.fieldInfoProvider.SetField(this.mtbPhoneNumber1, "PHONE_NUMBER");
			this.mtbPhoneNumber1.Font = new System.Drawing.Font("Tahoma", 7F);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.mtbPhoneNumber1, "dgADDRESS");
			this.mtbPhoneNumber1.Location = new System.Drawing.Point(274, 83);
			this.mtbPhoneNumber1.Name = "mtbPhoneNumber1";
			this.mtbPhoneNumber1.Size = new System.Drawing.Size(100, 19);
			this.mtbPhoneNumber1.TabIndex = 20;
			this.mtbPhoneNumber1.TextChanged += new System.EventHandler(this.mtbPhoneNumber1_TextChanged);
			// 
			// txtOtherDesignation1
			// 
			this.txtOtherDesignation1.AccessibleName = "DW.EditAddress";
			this.txtOtherDesignation1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.fieldInfoProvider.SetDataLoadingEnabled(this.txtOtherDesignation1, false);
			this.fieldInfoProvider.SetDataSavingEnabled(this.txtOtherDesignation1, false);
			this.fieldInfoProvider.SetDataSet(this.txtOtherDesignation1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.txtOtherDesignation1, "ADDRESS");
			this.fieldInfoProvider.SetDirty(this.txtOtherDesignation1, false);
			this.fieldInfoProvider.SetField(this.txtOtherDesignation1, "OTHER_DESIGNATION");
			this.txtOtherDesignation1.Font = new System.Drawing.Font("Tahoma", 7F);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtOtherDesignation1, "dgADDRESS");
			this.txtOtherDesignation1.Location = new System.Drawing.Point(274, 23);
			this.txtOtherDesignation1.Name = "txtOtherDesignation1";
			this.txtOtherDesignation1.Size = new System.Drawing.Size(251, 19);
			this.txtOtherDesignation1.TabIndex = 10;
			this.txtOtherDesignation1.TextChanged += new System.EventHandler(this.txtOtherDesignation1_TextChanged);
			// 
			// DeleteButton1
			// 
			this.DeleteButton1.AccessibleDescription = "DW.RemoveAddresses";
			this.DeleteButton1.AccessibleName = "DW.RemoveAddresses";
			this.DeleteButton1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.DeleteButton1.AutoSize = true;
			this.DeleteButton1.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.DeleteButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.DeleteButton1.ImageVisible = true;
			this.DeleteButton1.LinkedDataGrid = "dgADDRESS";
			this.DeleteButton1.Location = new System.Drawing.Point(140, 102);
			this.DeleteButton1.Name = "DeleteButton1";
			this.DeleteButton1.Size = new System.Drawing.Size(63, 23);
			this.DeleteButton1.TabIndex = 6;
			this.DeleteButton1.Text = "Remove";
			this.DeleteButton1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.DeleteButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.DeleteButton1.UseVisualStyleBackColor = true;
			// 
			// txtCity1
			// 
			this.txtCity1.AccessibleName = "DW.EditAddress";
			this.txtCity1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.fieldInfoProvider.SetDataLoadingEnabled(this.txtCity1, false);
			this.fieldInfoProvider.SetDataSavingEnabled(this.txtCity1, false);
			this.fieldInfoProvider.SetDataSet(this.txtCity1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.txtCity1, "ADDRESS");
			this.fieldInfoProvider.SetDirty(this.txtCity1, false);
			this.fieldInfoProvider.SetField(this.txtCity1, "CITY");
			this.txtCity1.Font = new System.Drawing.Font("Tahoma", 7F);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtCity1, "dgADDRESS");
			this.txtCity1.Location = new System.Drawing.Point(274, 43);
			this.txtCity1.Name = "txtCity1";
			this.txtCity1.Size = new System.Drawing.Size(100, 19);
			this.txtCity1.TabIndex = 12;
			this.txtCity1.TextChanged += new System.EventHandler(this.txtCity1_TextChanged);
			// 
			// txtPersonKey1
			// 
			this.fieldInfoProvider.SetDataLoadingEnabled(this.txtPersonKey1, false);
			this.fieldInfoProvider.SetDataSavingEnabled(this.txtPersonKey1, false);
			this.fieldInfoProvider.SetDataSet(this.txtPersonKey1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.txtPersonKey1, "ADDRESS");
			this.fieldInfoProvider.SetDefaultValueDS(this.txtPersonKey1, null);
			this.fieldInfoProvider.SetDirty(this.txtPersonKey1, false);
			this.fieldInfoProvider.SetField(this.txtPersonKey1, "PERSON_KEY");
			this.txtPersonKey1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtPersonKey1, "dgADDRESS");
			this.txtPersonKey1.Location = new System.Drawing.Point(82, 62);
			this.txtPersonKey1.Name = "txtPersonKey1";
			this.txtPersonKey1.Size = new System.Drawing.Size(84, 22);
			this.txtPersonKey1.TabIndex = 2;
			this.txtPersonKey1.Visible = false;
			// 
			// txtStreetAddress1
			// 
			this.txtStreetAddress1.AccessibleName = "DW.EditAddress";
			this.txtStreetAddress1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.fieldInfoProvider.SetDataLoadingEnabled(this.txtStreetAddress1, false);
			this.fieldInfoProvider.SetDataSavingEnabled(this.txtStreetAddress1, false);
			this.fieldInfoProvider.SetDataSet(this.txtStreetAddress1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.txtStreetAddress1, "ADDRESS");
			this.fieldInfoProvider.SetDirty(this.txtStreetAddress1, false);
			this.fieldInfoProvider.SetField(this.txtStreetAddress1, "STREET_ADDRESS");
			this.txtStreetAddress1.Font = new System.Drawing.Font("Tahoma", 7F);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtStreetAddress1, "dgADDRESS");
			this.txtStreetAddress1.Location = new System.Drawing.Point(274, 3);
			this.txtStreetAddress1.Name = "txtStreetAddress1";
			this.txtStreetAddress1.Size = new System.Drawing.Size(251, 19);
			this.txtStreetAddress1.TabIndex = 8;
			this.txtStreetAddress1.TextChanged += new System.EventHandler(this.txtStreetAddress1_TextChanged);
			// 
			// othPrimary1
			// 
			this.othPrimary1.AccessibleName = "DW.EditAddress";
			this.othPrimary1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.othPrimary1.AutoSize = true;
			this.othPrimary1.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.fieldInfoProvider.SetDataSet(this.othPrimary1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.othPrimary1, "ADDRESS");
			this.fieldInfoProvider.SetDefaultValueDS(this.othPrimary1, resources.GetString("othPrimary1.DefaultValueDS"));
			this.fieldInfoProvider.SetDefaultValuesEditor(this.othPrimary1, "Has Default");
			this.fieldInfoProvider.SetDirty(this.othPrimary1, false);
			this.fieldInfoProvider.SetField(this.othPrimary1, "PRIMARY");
			this.othPrimary1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.othPrimary1, "dgADDRESS");
			this.fieldInfoProvider.SetLinkedToDataGridSingleCheck(this.othPrimary1, true);
			this.othPrimary1.Location = new System.Drawing.Point(509, 87);
			this.othPrimary1.Name = "othPrimary1";
			this.othPrimary1.Size = new System.Drawing.Size(15, 14);
			this.othPrimary1.TabIndex = 22;
			this.othPrimary1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.othPrimary1.UseVisualStyleBackColor = true;
			// 
			// txtProvince1
			// 
			this.txtProvince1.AccessibleName = "DW.EditAddress";
			this.txtProvince1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.fieldInfoProvider.SetDataLoadingEnabled(this.txtProvince1, false);
			this.fieldInfoProvider.SetDataSavingEnabled(this.txtProvince1, false);
			this.fieldInfoProvider.SetDataSet(this.txtProvince1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.txtProvince1, "ADDRESS");
			this.fieldInfoProvider.SetDirty(this.txtProvince1, false);
			this.fieldInfoProvider.SetField(this.txtProvince1, "PROVINCE");
			this.txtProvince1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtProvince1, "dgADDRESS");
			this.txtProvince1.Location = new System.Drawing.Point(444, 43);
			this.txtProvince1.Name = "txtProvince1";
			this.txtProvince1.Size = new System.Drawing.Size(81, 18);
			this.txtProvince1.TabIndex = 14;
			// 
			// txtPostalCode1
			// 
			this.txtPostalCode1.AccessibleName = "DW.EditAddress";
			this.txtPostalCode1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.fieldInfoProvider.SetDataSet(this.txtPostalCode1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.txtPostalCode1, "ADDRESS");
			this.fieldInfoProvider.SetDirty(this.txtPostalCode1, false);
			this.fieldInfoProvider.SetField(this.txtPostalCode1, "POSTAL_CODE");
			this.txtPostalCode1.Font = new System.Drawing.Font("Tahoma", 7F);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtPostalCode1, "dgADDRESS");
			this.txtPostalCode1.Location = new System.Drawing.Point(274, 63);
			this.txtPostalCode1.Name = "txtPostalCode1";
			this.txtPostalCode1.Size = new System.Drawing.Size(100, 19);
			this.txtPostalCode1.TabIndex = 16;
			this.txtPostalCode1.TextChanged += new System.EventHandler(this.txtPostalCode1_TextChanged);
			// 
			// pnlUnderContactInfo
			// 
			this.pnlUnderContactInfo.BackColor = System.Drawing.Color.DimGray;
			this.pnlUnderContactInfo.ChildDW = "Site_CoreLT_PersonResourceUnderContactInfo";
			this.fieldInfoProvider.SetDataSet(this.pnlUnderContactInfo, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.pnlUnderContactInfo, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.pnlUnderContactInfo, false);
			this.pnlUnderContactInfo.Location = new System.Drawing.Point(0, 130);
			this.pnlUnderContactInfo.Margin = new System.Windows.Forms.Padding(0);
			this.pnlUnderContactInfo.Name = "pnlUnderContactInfo";
			this.pnlUnderContactInfo.Size = new System.Drawing.Size(535, 5);
			this.pnlUnderContactInfo.TabIndex = 1;
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.Label10);
			this.panel5.Controls.Add(this.txtPersonKey2);
			this.panel5.Controls.Add(this.Label2147483639);
			this.panel5.Controls.Add(this.textBox1);
			this.panel5.Controls.Add(this.txtPrimaryEmailAddress1);
			this.panel5.Controls.Add(this.label13);
			this.panel5.Controls.Add(this.mtbMobilePhoneNumber1);
			this.fieldInfoProvider.SetDataSet(this.panel5, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.panel5, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.panel5, false);
			this.panel5.Location = new System.Drawing.Point(0, 135);
			this.panel5.Margin = new System.Windows.Forms.Padding(0);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(535, 47);
			this.panel5.TabIndex = 44;
			// 
			// Label10
			// 
			this.Label10.AccessibleName = "DW.EditAddress";
			this.Label10.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.Label10.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.Label10, false);
			this.Label10.BackColor = System.Drawing.Color.Transparent;
			this.Label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.Label10.Location = new System.Drawing.Point(213, 5);
			this.Label10.Name = "Label10";
			this.Label10.Size = new System.Drawing.Size(27, 13);
			this.Label10.TabIndex = 3;
			this.Label10.Text = "Cell:";
			this.Label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.Label10.Click += new System.EventHandler(this.Label10_Click);
			// 
			// txtPersonKey2
			// 
			this.fieldInfoProvider.SetDataSet(this.txtPersonKey2, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.txtPersonKey2, "PERSON");
			this.fieldInfoProvider.SetDirty(this.txtPersonKey2, false);
			this.fieldInfoProvider.SetField(this.txtPersonKey2, "PERSON_KEY");
			this.txtPersonKey2.Font = new System.Drawing.Font("Tahoma", 7F);
			this.validationiProvider1.SetIsRequired(this.txtPersonKey2, true);
			this.txtPersonKey2.Location = new System.Drawing.Point(5, 12);
			this.txtPersonKey2.Name = "txtPersonKey2";
			this.txtPersonKey2.Size = new System.Drawing.Size(81, 19);
			this.txtPersonKey2.TabIndex = 0;
			this.txtPersonKey2.Visible = false;
			// 
			// Label2147483639
			// 
			this.Label2147483639.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.Label2147483639, false);
			this.Label2147483639.BackColor = System.Drawing.Color.Transparent;
			this.Label2147483639.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
			this.Label2147483639.Location = new System.Drawing.Point(214, 26);
			this.Label2147483639.Name = "Label2147483639";
			this.Label2147483639.Size = new System.Drawing.Size(31, 12);
			this.Label2147483639.TabIndex = 5;
			this.Label2147483639.Text = "Email:";
			this.Label2147483639.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.Label2147483639.Click += new System.EventHandler(this.Label2147483639_Click);
			// 
			// textBox1
			// 
			this.fieldInfoProvider.SetDataLoadingEnabled(this.textBox1, false);
			this.fieldInfoProvider.SetDataSavingEnabled(this.textBox1, false);
			this.fieldInfoProvider.SetDataSet(this.textBox1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.textBox1, "ADDRESS");
			this.fieldInfoProvider.SetDefaultValueDS(this.textBox1, resources.GetString("textBox1.DefaultValueDS"));
			this.fieldInfoProvider.SetDefaultValuesEditor(this.textBox1, "Has Default");
			this.fieldInfoProvider.SetDirty(this.textBox1, false);
			this.fieldInfoProvider.SetField(this.textBox1, "PERSON_KEY");
			this.textBox1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.fieldInfoProvider.SetLinkedTo(this.textBox1, "lblPersonKey1");
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.textBox1, "dgADDRESS");
			this.textBox1.Location = new System.Drawing.Point(100, 9);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(84, 22);
			this.textBox1.TabIndex = 1;
			this.textBox1.Visible = false;
			// 
			// txtPrimaryEmailAddress1
			// 
			this.fieldInfoProvider.SetDataSet(this.txtPrimaryEmailAddress1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.txtPrimaryEmailAddress1, "PERSON");
			this.fieldInfoProvider.SetDirty(this.txtPrimaryEmailAddress1, false);
			this.fieldInfoProvider.SetField(this.txtPrimaryEmailAddress1, "PRIMARY_EMAIL_ADDRESS");
			this.txtPrimaryEmailAddress1.Font = new System.Drawing.Font("Tahoma", 6.75F);
			this.txtPrimaryEmailAddress1.Location = new System.Drawing.Point(274, 24);
			this.txtPrimaryEmailAddress1.Name = "txtPrimaryEmailAddress1";
			this.txtPrimaryEmailAddress1.Size = new System.Drawing.Size(251, 18);
			this.txtPrimaryEmailAddress1.TabIndex = 6;
			this.validationiProvider1.SetValidationErrorText(this.txtPrimaryEmailAddress1, "Email address is invalid.");
			this.validationiProvider1.SetValidationRegEx(this.txtPrimaryEmailAddress1, "^[a-zA-Z0-9._%-]+@[a-zA-Z0-9.-]+\\.[a-zA-Z]+$");
			this.txtPrimaryEmailAddress1.TextChanged += new System.EventHandler(this.txtPrimaryEmailAddress1_TextChanged);
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.label13, false);
			this.label13.BackColor = System.Drawing.Color.Transparent;
			this.label13.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.label13.Location = new System.Drawing.Point(1, 22);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(261, 14);
			this.label13.TabIndex = 2;
			this.label13.Text = "Person key (for the selected address) defaults";
			this.label13.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.label13.Visible = false;
			// 
			// mtbMobilePhoneNumber1
			// 
			this.mtbMobilePhoneNumber1.AccessibleName = "DW.EditAddress";
			this.mtbMobilePhoneNumber1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.fieldInfoProvider.SetApplyPhoneNumberMask(this.mtbMobilePhoneNumber1, true);
			this.fieldInfoProvider.SetDataSet(this.mtbMobilePhoneNumber1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.mtbMobilePhoneNumber1, "PERSON");
			this.fieldInfoProvider.SetDirty(this.mtbMobilePhoneNumber1, false);
			this.fieldInfoProvider.SetField(this.mtbMobilePhoneNumber1, "MOBILE_PHONE_NUMBER");
			this.mtbMobilePhoneNumber1.Font = new System.Drawing.Font("Tahoma", 7F);
			this.mtbMobilePhoneNumber1.Location = new System.Drawing.Point(274, 3);
			this.mtbMobilePhoneNumber1.Name = "mtbMobilePhoneNumber1";
			this.mtbMobilePhoneNumber1.Size = new System.Drawing.Size(100, 19);
			this.mtbMobilePhoneNumber1.TabIndex = 4;
			this.mtbMobilePhoneNumber1.TextChanged += new System.EventHandler(this.mtbMobilePhoneNumber1_TextChanged);
			// 
			// othBusinessPhoneNumber1
			// 
			this.othBusinessPhoneNumber1.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxEnhancements1.SetBorderColor(this.othBusinessPhoneNumber1, System.Drawing.Color.Silver);
			this.othBusinessPhoneNumber1.Controls.Add(this.flowLayoutPanel2);
			this.fieldInfoProvider.SetDataSet(this.othBusinessPhoneNumber1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.othBusinessPhoneNumber1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.othBusinessPhoneNumber1, false);
			this.othBusinessPhoneNumber1.Font = new System.Drawing.Font("Tahoma", 6.75F);
			this.groupBoxEnhancements1.SetHeaderFontColor(this.othBusinessPhoneNumber1, System.Drawing.Color.RoyalBlue);
			this.groupBoxEnhancements1.SetHeaderIcon(this.othBusinessPhoneNumber1, null);
			this.groupBoxEnhancements1.SetHeaderLocation(this.othBusinessPhoneNumber1, null);
			this.othBusinessPhoneNumber1.Location = new System.Drawing.Point(0, 0);
			this.othBusinessPhoneNumber1.Margin = new System.Windows.Forms.Padding(0);
			this.othBusinessPhoneNumber1.Name = "othBusinessPhoneNumber1";
			this.fieldInfoProvider.SetRuntimeEnhance(this.othBusinessPhoneNumber1, true);
			this.othBusinessPhoneNumber1.Size = new System.Drawing.Size(549, 231);
			this.othBusinessPhoneNumber1.TabIndex = 0;
			this.othBusinessPhoneNumber1.TabStop = false;
			this.othBusinessPhoneNumber1.Text = "Person Information";
			// 
			// flowLayoutPanel2
			// 
			this.flowLayoutPanel2.Controls.Add(this.panel8);
			this.flowLayoutPanel2.Controls.Add(this.pnlAboveRolesGrid);
			this.flowLayoutPanel2.Controls.Add(this.panel2);
			this.flowLayoutPanel2.Controls.Add(this.pnlUnderRolesGrid);
			this.flowLayoutPanel2.Controls.Add(this.panel4);
			this.fieldInfoProvider.SetDataSet(this.flowLayoutPanel2, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.flowLayoutPanel2, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.flowLayoutPanel2, false);
			this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 14);
			this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			this.flowLayoutPanel2.Size = new System.Drawing.Size(543, 214);
			this.flowLayoutPanel2.TabIndex = 0;
			// 
			// panel8
			// 
			this.panel8.Controls.Add(this.txtFirstName1);
			this.panel8.Controls.Add(this.Label2);
			this.panel8.Controls.Add(this.lblLastName1);
			this.panel8.Controls.Add(this.rtxtBirthDate1);
			this.panel8.Controls.Add(this.dtpBirthDate1);
			this.panel8.Controls.Add(this.Label1);
			this.panel8.Controls.Add(this.txtMiddleName1);
			this.panel8.Controls.Add(this.txtLastName1);
			this.panel8.Controls.Add(this.Label11);
			this.panel8.Controls.Add(this.lblBirthDate1);
			this.panel8.Controls.Add(this.lblMiddleName1);
			this.panel8.Controls.Add(this.lblFirstName1);
			this.panel8.Controls.Add(this.cbxGenderKey1);
			this.fieldInfoProvider.SetDataSet(this.panel8, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.panel8, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.panel8, false);
			this.panel8.Location = new System.Drawing.Point(0, 0);
			this.panel8.Margin = new System.Windows.Forms.Padding(0);
			this.panel8.Name = "panel8";
			this.panel8.Size = new System.Drawing.Size(543, 64);
			this.panel8.TabIndex = 0;
			// 
			// txtFirstName1
			// 
			this.txtFirstName1.AccessibleDescription = "DW.PersonInformation";
			this.txtFirstName1.AccessibleName = "DW.PersonInformation";
			this.txtFirstName1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.fieldInfoProvider.SetDataSet(this.txtFirstName1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.txtFirstName1, "PERSON");
			this.fieldInfoProvider.SetDirty(this.txtFirstName1, false);
			this.fieldInfoProvider.SetField(this.txtFirstName1, "FIRST_NAME");
			this.txtFirstName1.Font = new System.Drawing.Font("Tahoma", 7F);
			this.validationiProvider1.SetIsRequired(this.txtFirstName1, true);
			this.txtFirstName1.Location = new System.Drawing.Point(58, 20);
			this.txtFirstName1.Name = "txtFirstName1";
			this.txtFirstName1.Size = new System.Drawing.Size(108, 19);
			this.txtFirstName1.TabIndex = 2;
			// 
			// Label2
			// 
			this.Label2.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.Label2, false);
			this.Label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.Label2.Location = new System.Drawing.Point(4, 22);
			this.Label2.Name = "Label2";
			this.Label2.Size = new System.Drawing.Size(37, 13);
			this.Label2.TabIndex = 0;
			this.Label2.Text = "Name:";
			this.Label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblLastName1
			// 
			this.lblLastName1.AccessibleDescription = "DW.PersonInformation";
			this.lblLastName1.AccessibleName = "DW.PersonInformation";
			this.lblLastName1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.lblLastName1.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.lblLastName1, false);
			this.lblLastName1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.lblLastName1.Location = new System.Drawing.Point(274, 5);
			this.lblLastName1.Name = "lblLastName1";
			this.lblLastName1.Size = new System.Drawing.Size(56, 13);
			this.lblLastName1.TabIndex = 5;
			this.lblLastName1.Text = "Last name";
			// 
			// rtxtBirthDate1
			// 
			this.rtxtBirthDate1.AccessibleDescription = "DW.PersonInformation";
			this.rtxtBirthDate1.ArgsObj = null;
			this.rtxtBirthDate1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.fieldInfoProvider.SetDataSet(this.rtxtBirthDate1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.rtxtBirthDate1, "PERSON");
			this.fieldInfoProvider.SetDateToNumConversionType(this.rtxtBirthDate1, "Dynamic");
			this.fieldInfoProvider.SetDateToNumDynamicDayCutoff(this.rtxtBirthDate1, 12);
			this.fieldInfoProvider.SetDateToNumDynamicMonthCutoff(this.rtxtBirthDate1, 24);
			this.fieldInfoProvider.SetDateToNumDynamicWeekCutoff(this.rtxtBirthDate1, 6);
			this.fieldInfoProvider.SetDirty(this.rtxtBirthDate1, false);
			this.fieldInfoProvider.SetField(this.rtxtBirthDate1, "BIRTH_DATE");
			this.rtxtBirthDate1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.rtxtBirthDate1.Location = new System.Drawing.Point(227, 44);
			this.rtxtBirthDate1.Name = "rtxtBirthDate1";
			this.rtxtBirthDate1.ReadOnly = true;
			this.rtxtBirthDate1.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
			this.rtxtBirthDate1.Size = new System.Drawing.Size(44, 13);
			this.rtxtBirthDate1.TabIndex = 12;
			this.rtxtBirthDate1.TabStop = false;
			this.rtxtBirthDate1.Text = "{0}";
			// 
			// dtpBirthDate1
			// 
			this.dtpBirthDate1.AccessibleDescription = "DW.PersonInformation";
			this.dtpBirthDate1.BackDisabledColor = System.Drawing.Color.LightGray;
			this.dtpBirthDate1.CheckedEnabled = true;
			this.dtpBirthDate1.CustomFormat = "dd/MM/yyyy";
			this.fieldInfoProvider.SetDataSet(this.dtpBirthDate1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.dtpBirthDate1, "PERSON");
			this.fieldInfoProvider.SetDateFormat(this.dtpBirthDate1, "{DATE}");
			this.fieldInfoProvider.SetDirty(this.dtpBirthDate1, false);
			this.fieldInfoProvider.SetField(this.dtpBirthDate1, "BIRTH_DATE");
			this.dtpBirthDate1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
			this.dtpBirthDate1.FontColor = System.Drawing.Color.Black;
			this.dtpBirthDate1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpBirthDate1.Location = new System.Drawing.Point(58, 41);
			this.dtpBirthDate1.Name = "dtpBirthDate1";
			this.dtpBirthDate1.Size = new System.Drawing.Size(108, 18);
			this.dtpBirthDate1.TabIndex = 10;
			this.validationiProvider1.SetValidationEditor(this.dtpBirthDate1, "\n\n\n\n1850/01/01\n{now}");
			this.dtpBirthDate1.Value = new System.DateTime(2010, 6, 3, 8, 10, 2, 890);
			// 
			// Label1
			// 
			this.Label1.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.Label1, false);
			this.Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.Label1.Location = new System.Drawing.Point(422, 5);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(45, 13);
			this.Label1.TabIndex = 7;
			this.Label1.Text = "Gender:";
			this.Label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// txtMiddleName1
			// 
			this.txtMiddleName1.AccessibleDescription = "DW.PersonInformation";
			this.txtMiddleName1.AccessibleName = "DW.PersonInformation";
			this.txtMiddleName1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.fieldInfoProvider.SetDataSet(this.txtMiddleName1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.txtMiddleName1, "PERSON");
			this.fieldInfoProvider.SetDirty(this.txtMiddleName1, false);
			this.fieldInfoProvider.SetField(this.txtMiddleName1, "MIDDLE_NAME");
			this.txtMiddleName1.Font = new System.Drawing.Font("Tahoma", 7F);
			this.txtMiddleName1.Location = new System.Drawing.Point(172, 20);
			this.txtMiddleName1.Name = "txtMiddleName1";
			this.txtMiddleName1.Size = new System.Drawing.Size(96, 19);
			this.txtMiddleName1.TabIndex = 4;
			// 
			// txtLastName1
			// 
			this.txtLastName1.AccessibleDescription = "DW.PersonInformation";
			this.txtLastName1.AccessibleName = "DW.PersonInformation";
			this.txtLastName1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.fieldInfoProvider.SetDataSet(this.txtLastName1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.txtLastName1, "PERSON");
			this.fieldInfoProvider.SetDirty(this.txtLastName1, false);
			this.fieldInfoProvider.SetField(this.txtLastName1, "LAST_NAME");
			this.txtLastName1.Font = new System.Drawing.Font("Tahoma", 7F);
			this.validationiProvider1.SetIsRequired(this.txtLastName1, true);
			this.txtLastName1.Location = new System.Drawing.Point(274, 20);
			this.txtLastName1.Name = "txtLastName1";
			this.txtLastName1.Size = new System.Drawing.Size(143, 19);
			this.txtLastName1.TabIndex = 6;
			// 
			// Label11
			// 
			this.Label11.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.Label11, false);
			this.Label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.Label11.Location = new System.Drawing.Point(191, 44);
			this.Label11.Name = "Label11";
			this.Label11.Size = new System.Drawing.Size(29, 13);
			this.Label11.TabIndex = 11;
			this.Label11.Text = "Age:";
			this.Label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblBirthDate1
			// 
			this.lblBirthDate1.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.lblBirthDate1, false);
			this.lblBirthDate1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.lblBirthDate1.Location = new System.Drawing.Point(4, 44);
			this.lblBirthDate1.Name = "lblBirthDate1";
			this.lblBirthDate1.Size = new System.Drawing.Size(52, 13);
			this.lblBirthDate1.TabIndex = 9;
			this.lblBirthDate1.Text = "Birth date";
			this.lblBirthDate1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblMiddleName1
			// 
			this.lblMiddleName1.AccessibleDescription = "DW.PersonInformation";
			this.lblMiddleName1.AccessibleName = "DW.PersonInformation";
			this.lblMiddleName1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.lblMiddleName1.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.lblMiddleName1, false);
			this.lblMiddleName1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.lblMiddleName1.Location = new System.Drawing.Point(172, 5);
			this.lblMiddleName1.Name = "lblMiddleName1";
			this.lblMiddleName1.Size = new System.Drawing.Size(67, 13);
			this.lblMiddleName1.TabIndex = 3;
			this.lblMiddleName1.Text = "Middle name";
			// 
			// lblFirstName1
			// 
			this.lblFirstName1.AccessibleDescription = "DW.PersonInformation";
			this.lblFirstName1.AccessibleName = "DW.PersonInformation";
			this.lblFirstName1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.lblFirstName1.AutoSize = true;
			this.commonProvider.SetAutoTranslate(this.lblFirstName1, false);
			this.lblFirstName1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.lblFirstName1.Location = new System.Drawing.Point(58, 5);
			this.lblFirstName1.Name = "lblFirstName1";
			this.lblFirstName1.Size = new System.Drawing.Size(55, 13);
			this.lblFirstName1.TabIndex = 1;
			this.lblFirstName1.Text = "First name";
			// 
			// cbxGenderKey1
			// 
			this.cbxGenderKey1.AllowDefaultsToAddInactiveItems = true;
			this.fieldInfoProvider.SetDataSet(this.cbxGenderKey1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.cbxGenderKey1, "PERSON");
			this.fieldInfoProvider.SetDirty(this.cbxGenderKey1, false);
			this.fieldInfoProvider.SetField(this.cbxGenderKey1, "GENDER_KEY");
			this.cbxGenderKey1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxGenderKey1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.cbxGenderKey1.FormattingEnabled = true;
			this.validationiProvider1.SetIsRequired(this.cbxGenderKey1, true);
			this.cbxGenderKey1.Location = new System.Drawing.Point(423, 19);
			this.fieldInfoProvider.SetLookupDataSet(this.cbxGenderKey1, "Gender");
			this.fieldInfoProvider.SetLookupDataTable(this.cbxGenderKey1, "GENDER");
			this.fieldInfoProvider.SetLookupDesc(this.cbxGenderKey1, "DESCRIPTION");
			this.fieldInfoProvider.SetLookupID(this.cbxGenderKey1, "GENDER_KEY");
			this.cbxGenderKey1.Name = "cbxGenderKey1";
			this.cbxGenderKey1.Size = new System.Drawing.Size(106, 20);
			this.cbxGenderKey1.TabIndex = 8;
			this.cbxGenderKey1.Text = "{0}";
			// 
			// pnlAboveRolesGrid
			// 
			this.pnlAboveRolesGrid.BackColor = System.Drawing.Color.DimGray;
			this.pnlAboveRolesGrid.ChildDW = "Site_CoreLT_PersonResourceAboveRolesGrid";
			this.fieldInfoProvider.SetDataSet(this.pnlAboveRolesGrid, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.pnlAboveRolesGrid, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.pnlAboveRolesGrid, false);
			this.pnlAboveRolesGrid.Location = new System.Drawing.Point(0, 64);
			this.pnlAboveRolesGrid.Margin = new System.Windows.Forms.Padding(0);
			this.pnlAboveRolesGrid.Name = "pnlAboveRolesGrid";
			this.pnlAboveRolesGrid.Size = new System.Drawing.Size(543, 5);
			this.pnlAboveRolesGrid.TabIndex = 1;
			// 
			// panel2
			// 
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel2.Controls.Add(this.cbxAssigningAuthority1);
			this.panel2.Controls.Add(this.othActive1);
			this.panel2.Controls.Add(this.txtPersonKey3);
			this.panel2.Controls.Add(this.cbxOrgStructureKey1);
			this.panel2.Controls.Add(this.cbxResourceRoleKey1);
			this.panel2.Controls.Add(this.dgRESOURCE_ID);
			this.panel2.Controls.Add(this.txtResourceId1);
			this.fieldInfoProvider.SetDataSet(this.panel2, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.panel2, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.panel2, false);
			this.panel2.Location = new System.Drawing.Point(0, 69);
			this.panel2.Margin = new System.Windows.Forms.Padding(0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(549, 93);
			this.panel2.TabIndex = 4;
			// 
			// cbxAssigningAuthority1
			// 
			this.cbxAssigningAuthority1.AllowDefaultsToAddInactiveItems = true;
			this.fieldInfoProvider.SetDataSet(this.cbxAssigningAuthority1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.cbxAssigningAuthority1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.cbxAssigningAuthority1, false);
			this.cbxAssigningAuthority1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fieldInfoProvider.SetField(this.cbxAssigningAuthority1, "ASSIGNING_AUTHORITY");
			this.cbxAssigningAuthority1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxAssigningAuthority1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.cbxAssigningAuthority1.FormattingEnabled = true;
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.cbxAssigningAuthority1, "dgRESOURCE_ID");
			this.cbxAssigningAuthority1.Location = new System.Drawing.Point(257, 63);
			this.fieldInfoProvider.SetLookupDataSet(this.cbxAssigningAuthority1, "AssigningAuthority");
			this.fieldInfoProvider.SetLookupDataTable(this.cbxAssigningAuthority1, "ASSIGNING_AUTHORITY");
			this.fieldInfoProvider.SetLookupDesc(this.cbxAssigningAuthority1, "DISPLAY_NAME");
			this.fieldInfoProvider.SetLookupID(this.cbxAssigningAuthority1, "ASSIGNING_AUTHORITY_KEY");
			this.cbxAssigningAuthority1.Name = "cbxAssigningAuthority1";
			this.fieldInfoProvider.SetRunTimeHide(this.cbxAssigningAuthority1, true);
			this.cbxAssigningAuthority1.Size = new System.Drawing.Size(109, 22);
			this.cbxAssigningAuthority1.TabIndex = 5;
			// 
			// othActive1
			// 
			this.othActive1.BackColor = System.Drawing.Color.Transparent;
			this.fieldInfoProvider.SetDataSet(this.othActive1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.othActive1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDefaultValueDS(this.othActive1, resources.GetString("othActive1.DefaultValueDS"));
			this.fieldInfoProvider.SetDefaultValuesEditor(this.othActive1, "Has Default");
			this.fieldInfoProvider.SetDirty(this.othActive1, false);
			this.fieldInfoProvider.SetField(this.othActive1, "ACTIVE");
			this.othActive1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.othActive1, "dgRESOURCE_ID");
			this.othActive1.Location = new System.Drawing.Point(481, 44);
			this.othActive1.Name = "othActive1";
			this.fieldInfoProvider.SetRunTimeHide(this.othActive1, true);
			this.othActive1.Size = new System.Drawing.Size(21, 24);
			this.othActive1.TabIndex = 6;
			this.othActive1.UseVisualStyleBackColor = true;
			// 
			// txtPersonKey3
			// 
			this.fieldInfoProvider.SetDataSet(this.txtPersonKey3, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.txtPersonKey3, "RESOURCE_ID");
			this.fieldInfoProvider.SetDefaultValueDS(this.txtPersonKey3, resources.GetString("txtPersonKey3.DefaultValueDS"));
			this.fieldInfoProvider.SetDefaultValuesEditor(this.txtPersonKey3, "Has Default");
			this.fieldInfoProvider.SetDirty(this.txtPersonKey3, false);
			this.fieldInfoProvider.SetField(this.txtPersonKey3, "PERSON_KEY");
			this.txtPersonKey3.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtPersonKey3, "dgRESOURCE_ID");
			this.txtPersonKey3.Location = new System.Drawing.Point(125, 63);
			this.txtPersonKey3.Name = "txtPersonKey3";
			this.fieldInfoProvider.SetRunTimeHide(this.txtPersonKey3, true);
			this.txtPersonKey3.Size = new System.Drawing.Size(88, 22);
			this.txtPersonKey3.TabIndex = 3;
			// 
			// cbxOrgStructureKey1
			// 
			this.cbxOrgStructureKey1.AllowDefaultsToAddInactiveItems = true;
			this.fieldInfoProvider.SetDataSet(this.cbxOrgStructureKey1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.cbxOrgStructureKey1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.cbxOrgStructureKey1, false);
			this.cbxOrgStructureKey1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fieldInfoProvider.SetField(this.cbxOrgStructureKey1, "ORG_STRUCTURE_KEY");
			this.cbxOrgStructureKey1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxOrgStructureKey1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.cbxOrgStructureKey1.FormattingEnabled = true;
			this.validationiProvider1.SetIsRequired(this.cbxOrgStructureKey1, true);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.cbxOrgStructureKey1, "dgRESOURCE_ID");
			this.cbxOrgStructureKey1.Location = new System.Drawing.Point(257, 35);
			this.fieldInfoProvider.SetLookupDataSet(this.cbxOrgStructureKey1, "OrganizationStructure");
			this.fieldInfoProvider.SetLookupDataTable(this.cbxOrgStructureKey1, "ORG_STRUCTURE");
			this.fieldInfoProvider.SetLookupDesc(this.cbxOrgStructureKey1, "DESCRIPTION");
			this.fieldInfoProvider.SetLookupID(this.cbxOrgStructureKey1, "ORG_STRUCTURE_KEY");
			this.cbxOrgStructureKey1.Name = "cbxOrgStructureKey1";
			this.fieldInfoProvider.SetRunTimeHide(this.cbxOrgStructureKey1, true);
			this.cbxOrgStructureKey1.Size = new System.Drawing.Size(109, 22);
			this.cbxOrgStructureKey1.TabIndex = 4;
			// 
			// cbxResourceRoleKey1
			// 
			this.cbxResourceRoleKey1.AllowDefaultsToAddInactiveItems = true;
			this.fieldInfoProvider.SetDataSet(this.cbxResourceRoleKey1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.cbxResourceRoleKey1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.cbxResourceRoleKey1, false);
			this.cbxResourceRoleKey1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.fieldInfoProvider.SetField(this.cbxResourceRoleKey1, "RESOURCE_ROLE_KEY");
			this.cbxResourceRoleKey1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxResourceRoleKey1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.cbxResourceRoleKey1.FormattingEnabled = true;
			this.validationiProvider1.SetIsRequired(this.cbxResourceRoleKey1, true);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.cbxResourceRoleKey1, "dgRESOURCE_ID");
			this.cbxResourceRoleKey1.Location = new System.Drawing.Point(104, 35);
			this.fieldInfoProvider.SetLookupDataSet(this.cbxResourceRoleKey1, "ResourceRole");
			this.fieldInfoProvider.SetLookupDataTable(this.cbxResourceRoleKey1, "RESOURCE_ROLE");
			this.fieldInfoProvider.SetLookupDesc(this.cbxResourceRoleKey1, "DESCRIPTION");
			this.fieldInfoProvider.SetLookupID(this.cbxResourceRoleKey1, "RESOURCE_ROLE_KEY");
			this.cbxResourceRoleKey1.Name = "cbxResourceRoleKey1";
			this.fieldInfoProvider.SetRunTimeHide(this.cbxResourceRoleKey1, true);
			this.cbxResourceRoleKey1.Size = new System.Drawing.Size(109, 22);
			this.cbxResourceRoleKey1.TabIndex = 1;
			// 
			// dgRESOURCE_ID
			// 
			this.dgRESOURCE_ID.AllowDefaultSort = true;
			this.dgRESOURCE_ID.AlternatingBackColor = System.Drawing.Color.White;
			this.dgRESOURCE_ID.CaptionVisible = false;
			this.dgRESOURCE_ID.CurrentRowForAdditionIndex = 0;
			this.validationiProvider1.SetCustomValidator(this.dgRESOURCE_ID, "ResourceIDRoleAndLocationMustBeUnique");
			this.dgRESOURCE_ID.DataMember = "";
			this.fieldInfoProvider.SetDataSet(this.dgRESOURCE_ID, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.dgRESOURCE_ID, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.dgRESOURCE_ID, false);
			this.dgRESOURCE_ID.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.dgRESOURCE_ID.HasAutomaticNewRow = false;
			this.dgRESOURCE_ID.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgRESOURCE_ID.IsAutomaticRowAdditionSupported = false;
			this.dgRESOURCE_ID.IsDuringAutomaticRowAddition = false;
			this.validationiProvider1.SetIsRequired(this.dgRESOURCE_ID, true);
			this.dgRESOURCE_ID.Location = new System.Drawing.Point(7, 3);
			this.dgRESOURCE_ID.Name = "dgRESOURCE_ID";
			this.dgRESOURCE_ID.Size = new System.Drawing.Size(529, 85);
			this.dgRESOURCE_ID.TabIndex = 0;
			this.dgRESOURCE_ID.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.dgTableStyle0});
			// 
			// dgTableStyle0
			// 
			this.dgTableStyle0.AllowSorting = false;
			this.dgTableStyle0.DataGrid = this.dgRESOURCE_ID;
			this.dgTableStyle0.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.dataGridTextBoxColumn1,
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
			// dataGridTextBoxColumn1
			// 
			this.dataGridTextBoxColumn1.DefaultSortOrder = "DESC";
			this.dataGridTextBoxColumn1.Format = "";
			this.dataGridTextBoxColumn1.FormatInfo = null;
			this.dataGridTextBoxColumn1.MappingName = "RESOURCE_ID_KEY";
			this.dataGridTextBoxColumn1.ReadOnly = true;
			this.dataGridTextBoxColumn1.Width = 0;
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
			// txtResourceId1
			// 
			this.fieldInfoProvider.SetDataSet(this.txtResourceId1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.txtResourceId1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.txtResourceId1, false);
			this.fieldInfoProvider.SetField(this.txtResourceId1, "RESOURCE_ID");
			this.txtResourceId1.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.validationiProvider1.SetIsRequired(this.txtResourceId1, true);
			this.fieldInfoProvider.SetLinkedToDataGridRow(this.txtResourceId1, "dgRESOURCE_ID");
			this.txtResourceId1.Location = new System.Drawing.Point(9, 63);
			this.txtResourceId1.Name = "txtResourceId1";
			this.fieldInfoProvider.SetRunTimeHide(this.txtResourceId1, true);
			this.txtResourceId1.Size = new System.Drawing.Size(88, 22);
			this.txtResourceId1.TabIndex = 2;
			// 
			// pnlUnderRolesGrid
			// 
			this.pnlUnderRolesGrid.BackColor = System.Drawing.Color.DimGray;
			this.pnlUnderRolesGrid.ChildDW = "Site_CoreLT_PersonResourceUnderRolesGrid";
			this.fieldInfoProvider.SetDataSet(this.pnlUnderRolesGrid, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.pnlUnderRolesGrid, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.pnlUnderRolesGrid, false);
			this.pnlUnderRolesGrid.Location = new System.Drawing.Point(0, 162);
			this.pnlUnderRolesGrid.Margin = new System.Windows.Forms.Padding(0);
			this.pnlUnderRolesGrid.Name = "pnlUnderRolesGrid";
			this.pnlUnderRolesGrid.Size = new System.Drawing.Size(543, 5);
			this.pnlUnderRolesGrid.TabIndex = 2;
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.AddButton2);
			this.panel4.Controls.Add(this.DeleteButton2);
			this.fieldInfoProvider.SetDataSet(this.panel4, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.panel4, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.panel4, false);
			this.panel4.Location = new System.Drawing.Point(3, 170);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(543, 23);
			this.panel4.TabIndex = 3;
			// 
			// AddButton2
			// 
			this.AddButton2.AutoAddRowIfEmpty = false;
			this.AddButton2.AutoFocusOnFirstColumn = false;
			this.AddButton2.DefaultValues = null;
			this.AddButton2.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.AddButton2.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.AddButton2.ImageVisible = true;
			this.AddButton2.LinkedDataGrid = "dgRESOURCE_ID";
			this.AddButton2.Location = new System.Drawing.Point(394, 0);
			this.AddButton2.Lookups = null;
			this.AddButton2.Name = "AddButton2";
			this.AddButton2.Size = new System.Drawing.Size(63, 23);
			this.AddButton2.TabIndex = 0;
			this.AddButton2.Text = "Add";
			this.AddButton2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.AddButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.AddButton2.UseVisualStyleBackColor = true;
			// 
			// DeleteButton2
			// 
			this.DeleteButton2.Font = new System.Drawing.Font("Tahoma", 8.75F);
			this.DeleteButton2.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.DeleteButton2.ImageVisible = true;
			this.DeleteButton2.LinkedDataGrid = "dgRESOURCE_ID";
			this.DeleteButton2.Location = new System.Drawing.Point(463, 0);
			this.DeleteButton2.Name = "DeleteButton2";
			this.DeleteButton2.Size = new System.Drawing.Size(63, 23);
			this.DeleteButton2.TabIndex = 1;
			this.DeleteButton2.Text = "Remove";
			this.DeleteButton2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.DeleteButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.DeleteButton2.UseVisualStyleBackColor = true;
			// 
			// ContextMenuStrip1
			// 
			this.fieldInfoProvider.SetDataSet(this.ContextMenuStrip1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.ContextMenuStrip1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.ContextMenuStrip1, false);
			this.ContextMenuStrip1.Name = "ContextMenuStrip1";
			this.ContextMenuStrip1.Size = new System.Drawing.Size(61, 4);
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
			this.flowLayoutPanel1.Controls.Add(this.othBusinessPhoneNumber1);
			this.flowLayoutPanel1.Controls.Add(this.GroupBox5);
			this.fieldInfoProvider.SetDataSet(this.flowLayoutPanel1, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this.flowLayoutPanel1, "RESOURCE_ID");
			this.fieldInfoProvider.SetDirty(this.flowLayoutPanel1, false);
			this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(554, 468);
			this.flowLayoutPanel1.TabIndex = 2;
			// 
			// CoreLT_PersonResource
			// 
			this.Controls.Add(this.flowLayoutPanel1);
			this.fieldInfoProvider.SetDataSet(this, "PersonResource");
			this.fieldInfoProvider.SetDataTable(this, "RESOURCE_ID");
			this.fieldInfoProvider.SetDesignComment(this, "Version \'1\' updated by \'Jordan Sample\' on Thursday, June 03, 2010 at 08:09:54");
			this.fieldInfoProvider.SetDirty(this, false);
			this.Name = "CoreLT_PersonResource";
			this.Size = new System.Drawing.Size(581, 474);
			this.VersionString = "Version \'1\' updated by \'Jordan Sample\' on Thursday, June 03, 2010 at 08:09:54";
			((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errProviderLeft)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.alertProvider)).EndInit();
			this.GroupBox5.ResumeLayout(false);
			this.flowLayoutPanel3.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgADDRESS)).EndInit();
			this.Panel1.ResumeLayout(false);
			this.Panel1.PerformLayout();
			this.panel5.ResumeLayout(false);
			this.panel5.PerformLayout();
			this.othBusinessPhoneNumber1.ResumeLayout(false);
			this.flowLayoutPanel2.ResumeLayout(false);
			this.panel8.ResumeLayout(false);
			this.panel8.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgRESOURCE_ID)).EndInit();
			this.panel4.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        private void DataWindowChild1_SizeChanged(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// Wired to Label5.Click inside InitializeComponent; that subscription must be removed
        /// along with this method, or the form stops compiling.
        /// </summary>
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
        private void Label3_Click(object sender, System.EventArgs e)//Label3 is actually the label for City
        {

        }

        private void Label9_Click(object sender, System.EventArgs e)
        {

        }

        private void Label12_Click(object sender, System.EventArgs e)//Label12 is actually the lable for Fax
        {

        }

        /// <summary>
        /// Subscribed to TextChanged in InitializeComponent, as are the other TextChanged handlers
        /// below; each one must stay in step with its wiring.
        /// </summary>
        private void txtPrimaryEmailAddress1_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void mtbFaxNumber1_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void mtbPhoneNumber1_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void txtPostalCode1_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void txtCity1_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void txtOtherDesignation1_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void txtStreetAddress1_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void mtbMobilePhoneNumber1_TextChanged(object sender, System.EventArgs e)
        {

        }
    }

}
