/*
 * Two modal pickers built on FormCS. The first narrows a caller-supplied SPS code table to active
 * codes that an active SPS_PLAN row links to SelectedProcedure, preselects DefaultSP and keeps the
 * picked key in SelectedSPS. The second lists active RP codes as groups and fills a study box with
 * either the SPS codes planned for that group (ending in "<show all>") or every active SPS code
 * (starting with "<show related>"). It then walks its default and fallback keys to preselect both
 * boxes. Callers set the public fields before showing either form, because the Load handlers read
 * them, and decimal.MinValue marks a key as unset throughout.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using Velneto.RISr2.Datastore;
using WebReference = Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.Login;
using Velneto.RISr2.r2Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ProcedureCodePicker
{
    public class AddDefaultSPSCodeSelectionForm : FormCS
    {
        private Label lblChooseAnSPS;
        private Label label2;
        private Combobox cbxStudies;
        private Button btnCancel;
        private Button btnOK;

        /// <summary>
        /// Must be set before Load; its SPS_CODE rows are both searched and bound as the combo
        /// items.
        /// </summary>
        public WebReference.SPSCodes FilteredSPSCodes { get; set; }
        public decimal DefaultSP = decimal.MinValue;
        /// <summary>
        /// Matched against PROCEDURE_CODE_KEY of SPS_PLAN rows in Load.
        /// </summary>
        public decimal SelectedProcedure = decimal.MinValue;
        public decimal ModalityKey = decimal.MinValue;
        /// <summary>
        /// Rewritten on every selection change, including changes made while Load binds and
        /// preselects.
        /// </summary>
        public decimal SelectedSPS = decimal.MinValue;

        private System.ComponentModel.IContainer components = null;

        public AddDefaultSPSCodeSelectionForm()
        {
            InitializeComponent();
            // The title is translated in InitializeComponent; the label text is translated here
            // after the controls exist.
            this.lblChooseAnSPS.Text = GUIIntercept.ApplyTranslation(this.lblChooseAnSPS.Text);
            this.Load += new EventHandler(AddDefaultSPSCodeSelectionForm_Load);
            this.cbxStudies.SelectedIndexChanged += new EventHandler(cbxStudies_SelectedIndexChanged);
            this.btnOK.Click += new EventHandler(btnOK_Click);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // SelectedSPS is already current from the selection handler, so only the result needs
            // setting.
            this.DialogResult = DialogResult.OK;
        }

        private void cbxStudies_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo is bound to a DataRow array, so SelectedItem is the typed SPS_CODE row
            // itself rather than a DataRowView.
            this.SelectedSPS = ((WebReference.SPSCodes.SPS_CODERow)this.cbxStudies.SelectedItem).SPS_CODE_KEY;
        }

        private void AddDefaultSPSCodeSelectionForm_Load(object sender, EventArgs e)
        {
            // get all the sps codes for this procedure code
            WebReference.ProcedurePlan procedurePlan = new ProcedurePlan();
            WebReference.SPSCodes spsCodes = this.FilteredSPSCodes;
            // The new ProcedurePlan only supplies its DataSetName; the cached lookup table of that
            // name replaces it.
            procedurePlan = (Velneto.RISr2.Datastore.WebReference.ProcedurePlan)Velneto.RISr2.Datastore.RISDataStore.getInstance().getLookupTable(procedurePlan.DataSetName);

            // Active plan rows for this procedure; the key is compared as a quoted string in the
            // filter.
            WebReference.ProcedurePlan.SPS_PLANRow[] spsPlans = (WebReference.ProcedurePlan.SPS_PLANRow[])procedurePlan.SPS_PLAN.Select
            (
                procedurePlan.SPS_PLAN.PROCEDURE_CODE_KEYColumn.ColumnName + " = '" + this.SelectedProcedure + "' and " +
                procedurePlan.SPS_PLAN.ACTIVEColumn.ColumnName + " = 'Y'"
            );

            // Builds an IN list from the plan keys, e.g. keys 12 and 15 give "(12, " then "(12,
            // 15, ", and trimming the last two characters yields "(12, 15)".
            StringBuilder sb = new StringBuilder();
            sb.Append("(");
            foreach (WebReference.ProcedurePlan.SPS_PLANRow sp in spsPlans)
            {
                sb.Append(sp.SPS_CODE_KEY);
                sb.Append(", ");
            }
            if (spsPlans.Length > 0)
                sb.Remove(sb.Length - 2, 2);
            sb.Append(")");

            // Keeps only active SPS codes whose key appears in that list.
            DataRow[] spss = spsPlans.Length == 0 ? new DataRow[0] : spsCodes.SPS_CODE.Select(spsCodes.SPS_CODE.SPS_CODE_KEYColumn.ColumnName + " IN " + sb.ToString() + " and "
                + spsCodes.SPS_CODE.ACTIVEColumn.ColumnName + " = 'Y'");

            cbxStudies.DisplayMember = spsCodes.SPS_CODE.DESCRIPTIONColumn.ColumnName;
            // DisplayMember is set first so the rows show DESCRIPTION as soon as they are bound.
            cbxStudies.DataSource = spss;


            // Selects the row whose key equals DefaultSP; when DefaultSP is unset or absent no row
            // matches and the selection made by binding stays.
            foreach (Object o in cbxStudies.Items)
            {
                if (o is WebReference.SPSCodes.SPS_CODERow)
                {
                    WebReference.SPSCodes.SPS_CODERow row = o as WebReference.SPSCodes.SPS_CODERow;
                    if (row.SPS_CODE_KEY == this.DefaultSP)
                    {
                        cbxStudies.SelectedItem = o;
                    }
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
            this.lblChooseAnSPS = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbxStudies = new Combobox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblChooseAnSPS
            // 
            this.lblChooseAnSPS.AccessibleName = "JustTranslate";
            this.lblChooseAnSPS.AutoSize = true;
            this.lblChooseAnSPS.Location = new System.Drawing.Point(4, 3);
            this.lblChooseAnSPS.Name = "lblChooseAnSPS";
            this.lblChooseAnSPS.Size = new System.Drawing.Size(297, 26);
            this.lblChooseAnSPS.TabIndex = 0;
            this.lblChooseAnSPS.Text = "The procedure you selected is not part of the choosen study, \r\nplease pick one of the available studies";
            // 
            // label2
            // 
            this.label2.AccessibleName = "UI";
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Study:";
            // 
            // cbxStudies
            // 
            this.cbxStudies.AllowDefaultsToAddInactiveItems = true;
            this.cbxStudies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxStudies.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxStudies.FormattingEnabled = true;
            this.cbxStudies.Location = new System.Drawing.Point(84, 33);
            this.cbxStudies.Name = "cbxStudies";
            this.cbxStudies.Size = new System.Drawing.Size(231, 21);
            this.cbxStudies.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleName = "UI";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(240, 60);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.AccessibleName = "UI";
            this.btnOK.Location = new System.Drawing.Point(159, 60);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // AddDefaultSPSCodeSelectionForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(336, 87);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbxStudies);
            this.Controls.Add(this.lblChooseAnSPS);
            this.Name = "AddDefaultSPSCodeSelectionForm";
            this.Text = GUIIntercept.ApplyTranslation("Change Study");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    public class AddDefaultRPAndSPCodeSelectionForm : FormCS
    {
        private Combobox cbxGroups;
        private Combobox cbxStudies;
        private Label label1;
        private Label label2;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// DefaultRP and DefaultSP are both inputs, as first preferences for preselection, and
        /// outputs, overwritten by btnOK_Click.
        /// </summary>
        public decimal DefaultRP = decimal.MinValue;
        public decimal DefaultSP = decimal.MinValue;
        /// <summary>
        /// Fallback keys, tried only after the matching primary key fails to select anything.
        /// </summary>
        public decimal AltDefaultRP = decimal.MinValue;
        public decimal AltDefaultSP = decimal.MinValue;

        /// <summary>
        /// When non-null, these tables take precedence over both the full and the Filtered static
        /// tables on ProcedureCodePickerCtr.
        /// </summary>
        public WebReference.RPCodes rpCodesReducedByModality = null;
        public WebReference.SPSCodes spsCodesReducedByModality = null;
        public bool Filtered = false;

        private System.ComponentModel.IContainer components = null;

        public AddDefaultRPAndSPCodeSelectionForm()
        {
            InitializeComponent();
            // The study box stays disabled until a group is selected.
            this.cbxStudies.Enabled = false;
            this.Load += new EventHandler(AddDefaultRPAndSPCodeSelectionForm_Load);
        }

        private void AddDefaultRPAndSPCodeSelectionForm_Load(object sender, EventArgs e)
        {
            // Source precedence is rpCodesReducedByModality, then the filtered table when Filtered
            // is true, then the full table.
            WebReference.RPCodes rpCodePlanView = ProcedureCodePickerCtr.mRpCodes;           
            if (Filtered == true) rpCodePlanView = ProcedureCodePickerCtr.mRpCodesFiltered;
            if (rpCodesReducedByModality != null) rpCodePlanView = rpCodesReducedByModality;

            WebReference.RPCodes rpCodes = new RPCodes();
            this.btnOK.Enabled = false;
            this.cbxStudies.Enabled = false;
            
            // Copies only active rows, sorted by DESCRIPTION, into a fresh RPCodes that the group
            // box is bound to.
            rpCodes.Merge(rpCodePlanView.RP_CODE.Select(rpCodePlanView.RP_CODE.ACTIVEColumn.ColumnName + " = 'Y'", rpCodePlanView.RP_CODE.DESCRIPTIONColumn.ColumnName));
            cbxGroups.DataSource = rpCodes.RP_CODE;

            cbxGroups.DisplayMember = rpCodes.RP_CODE.DESCRIPTIONColumn.ColumnName;
            cbxGroups.ValueMember = rpCodes.RP_CODE.RP_CODE_KEYColumn.ColumnName;
            // With DefaultRP unset the selection is cleared; either way an empty result falls
            // through to AltDefaultRP, which may also match nothing.
            if (this.DefaultRP != decimal.MinValue)
            {
                this.SelectCbItem(this.DefaultRP, this.cbxGroups);
            }
            else
                cbxGroups.SelectedItem = null;

            if (cbxGroups.SelectedItem == null)
            {
                this.SelectCbItem(this.AltDefaultRP, this.cbxGroups);
            }

            // Passing cbxGroups as sender loads the related study list for the selected group, or
            // disables the study box when no group is selected.
            cbxGroups_SelectionChangeCommitted(this.cbxGroups, null);

            // Study fallback order is DefaultSP in the related list, DefaultSP in the full list,
            // AltDefaultSP in the related list, then AltDefaultSP in the full list; with DefaultSP
            // unset none of these run.
            if (cbxGroups.SelectedItem != null && this.DefaultSP != decimal.MinValue)
            {
                this.SelectCbItem(this.DefaultSP, this.cbxStudies);

                if (cbxStudies.SelectedItem == null)
                {
                    this.cbxGroups_SelectionChangeCommitted(null, null); //show all
                    this.SelectCbItem(this.DefaultSP, this.cbxStudies);
                }

                if (cbxStudies.SelectedItem == null)
                {
                    this.cbxGroups_SelectionChangeCommitted(cbxGroups, null); //reload original
                    this.SelectCbItem(this.AltDefaultSP, this.cbxStudies);

                    if (cbxStudies.SelectedItem == null)
                    {
                        this.cbxGroups_SelectionChangeCommitted(null, null); //show all
                        this.SelectCbItem(this.AltDefaultSP, this.cbxStudies);
                    }
                }

                // OK becomes usable only if one of the attempts left a study selected.
                if (cbxStudies.SelectedItem != null)
                    this.btnOK.Enabled = true;
            }
        }

        /// <summary>
        /// Clears the selection, then compares each row's ValueMember column with the key using
        /// Equals, so a boxed value of another numeric type never matches; the last matching row
        /// wins and no match leaves nothing selected.
        /// </summary>
        private void SelectCbItem(decimal spToSel, System.Windows.Forms.ComboBox cbx)
        {
            cbx.SelectedItem = null;
            foreach (DataRowView v in cbx.Items)
            {
                VSDebug.WriteLine(spToSel + " " + v.Row[cbx.ValueMember]);
                if (v.Row[cbx.ValueMember].Equals(spToSel))
                    cbx.SelectedItem = v;
            }
        }

        /// <summary>
        /// A non-null sender means the related list for the selected group; a null sender means the
        /// list of every active study.
        /// </summary>
        private void cbxGroups_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.btnOK.Enabled = false;
            if (cbxGroups.SelectedItem == null)
            {
                this.cbxStudies.Enabled = false;
                return;
            }
            this.cbxStudies.Enabled = true;
            // Same precedence as the group table: reduced table, then filtered, then full.
            WebReference.ProcedurePlan procedurePlanView = ProcedureCodePickerCtr.mProcedurePlanView;
            WebReference.SPSCodes spCodePlanView = ProcedureCodePickerCtr.mSpCodes;
            if (Filtered == true) spCodePlanView = ProcedureCodePickerCtr.mSpCodesFiltered;
            if (spsCodesReducedByModality != null) spCodePlanView = spsCodesReducedByModality;

            // The key column is typed decimal so SelectCbItem's Equals against a decimal key can
            // succeed.
            DataTable studies = new DataTable();
            studies.Columns.Add(spCodePlanView.SPS_CODE.DESCRIPTIONColumn.ColumnName);
            studies.Columns.Add(spCodePlanView.SPS_CODE.SPS_CODE_KEYColumn.ColumnName, typeof(decimal));
            if (sender != null)
            {
                // Each active plan row for the group is resolved in the chosen SPS table; keys
                // absent from that table are skipped.
                foreach (DataRow row in ((DataTable)procedurePlanView.RP_PLAN).Select(procedurePlanView.RP_PLAN.ACTIVEColumn + " = 'Y' and " + 
                    procedurePlanView.RP_PLAN.RP_CODE_KEYColumn.ColumnName + " = " + cbxGroups.SelectedValue))
                {
                    ProcedurePlan.RP_PLANRow rpplanrow = (ProcedurePlan.RP_PLANRow)row;
                    
                    WebReference.SPSCodes.SPS_CODERow spcodepow = spCodePlanView.SPS_CODE.FindBySPS_CODE_KEY(rpplanrow.SPS_CODE_KEY);
                    if (spcodepow != null)
                        studies.LoadDataRow(new object[] { spcodepow.DESCRIPTION, rpplanrow.SPS_CODE_KEY }, false);
                }
            }
            else
            {
                foreach (WebReference.SPSCodes.SPS_CODERow row in ((DataTable)spCodePlanView.SPS_CODE).Select(spCodePlanView.SPS_CODE.ACTIVEColumn + " = 'Y'"))
                {
                    studies.LoadDataRow(new object[] { row.DESCRIPTION, row.SPS_CODE_KEY }, false);
                }
            }

            // Clone copies only the schema, so the sentinels and sorted rows can be added in
            // display order: "<show related>" with MinValue first in the full list, "<show all>"
            // with MaxValue last in the related list.
            DataTable orderedStudies = studies.Clone();
            if (sender == null)
                orderedStudies.LoadDataRow(new object[] { "<show related>", decimal.MinValue }, false);

            foreach (DataRow row in studies.Select("", spCodePlanView.SPS_CODE.DESCRIPTIONColumn.ColumnName))
            {
                orderedStudies.LoadDataRow(row.ItemArray, false);
            }

            if (sender != null)
                orderedStudies.LoadDataRow(new object[] { "<show all>", decimal.MaxValue }, false);

            // The selection is cleared so the user must choose, and OK stays disabled until then.
            cbxStudies.DataSource = orderedStudies;
            cbxStudies.DisplayMember = spCodePlanView.SPS_CODE.DESCRIPTIONColumn.ColumnName;
            cbxStudies.ValueMember = spCodePlanView.SPS_CODE.SPS_CODE_KEYColumn.ColumnName;
            cbxStudies.SelectedItem = null;            
        }

        private void cbxStudies_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // MaxValue switches to the full list and MinValue back to the related list; both
            // rebuild the box, leaving it unselected and OK disabled, while a real key enables OK.
            decimal selectedStudy = (decimal)cbxStudies.SelectedValue;
            if (this.cbxStudies.Enabled == false)
                this.btnOK.Enabled = false;
            else if (selectedStudy == decimal.MinValue || selectedStudy == decimal.MaxValue)
                this.btnOK.Enabled = false;
            if (selectedStudy == decimal.MaxValue)
                cbxGroups_SelectionChangeCommitted(null, null);
            else if (selectedStudy == decimal.MinValue)
                cbxGroups_SelectionChangeCommitted(cbxGroups, null);
            else this.btnOK.Enabled = true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            // Reads the bound key columns back into DefaultRP and DefaultSP for the caller.
            this.DefaultRP = (decimal)cbxGroups.SelectedValue;
            this.DefaultSP = (decimal)cbxStudies.SelectedValue;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void AddDefaultRPAndSPCodeSelectionForm_Layout(object sender, LayoutEventArgs e)
        {
            // Unsubscribes on the first layout pass, so the form is registered with
            // AuthorizationManager only once.
            Form frm = sender as Form;
            if (frm != null)
            {
                frm.Layout -= new System.Windows.Forms.LayoutEventHandler(AddDefaultRPAndSPCodeSelectionForm_Layout);
                AuthorizationManager.Register(frm);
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
            this.cbxGroups = new Combobox();
            this.cbxStudies = new Combobox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbxGroups
            // 
            this.cbxGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGroups.FormattingEnabled = true;
            this.cbxGroups.Location = new System.Drawing.Point(91, 9);
            this.cbxGroups.Name = "cbxGroups";
            this.cbxGroups.Size = new System.Drawing.Size(231, 21);
            this.cbxGroups.TabIndex = 0;
            this.cbxGroups.SelectionChangeCommitted += new System.EventHandler(this.cbxGroups_SelectionChangeCommitted);
            // 
            // cbxStudies
            // 
            this.cbxStudies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxStudies.FormattingEnabled = true;
            this.cbxStudies.Location = new System.Drawing.Point(91, 34);
            this.cbxStudies.Name = "cbxStudies";
            this.cbxStudies.Size = new System.Drawing.Size(231, 21);
            this.cbxStudies.TabIndex = 1;
            this.cbxStudies.SelectionChangeCommitted += new System.EventHandler(this.cbxStudies_SelectionChangeCommitted);
            // 
            // label1
            // 
            this.label1.AccessibleName = "UI";
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(28, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Group:";
            // 
            // label2
            // 
            this.label2.AccessibleName = "UI";
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(28, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Study:";
            // 
            // btnOK
            // 
            this.btnOK.AccessibleName = "UI";
            this.btnOK.Location = new System.Drawing.Point(166, 68);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleName = "UI";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(247, 68);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // AddDefaultRPAndSPCodeSelectionForm
            // 
            this.AcceptButton = this.btnOK;
            this.AccessibleName = "UI";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(346, 97);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbxStudies);
            this.Controls.Add(this.cbxGroups);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddDefaultRPAndSPCodeSelectionForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select a Group and Study for the Procedure";
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.AddDefaultRPAndSPCodeSelectionForm_Layout);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
