/*
 * Shows the reviewed studies in a read-only grid and writes the current study's SPS_ID and a
 * "description date" text into the reviewed row the user picks. The constructor stores the
 * reviewed table and the current study row. Load builds a temporary grid table, fetches the SPS
 * code lookup into spsCodes and preselects a row. OK or a double-click maps the grid's current row
 * back to the reviewed table by SPS_ID and updates it. The update reads spsCodes, so it relies on
 * Load having run first.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using static Velneto.RISr2.Datastore.WebReference.OrderDetail;
using static Velneto.RISr2.Datastore.WebReference.SPSDetail;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    public class AssociateToCurrentStudyPopup : Form
    {
        /// <summary>
        /// Grid data source built in Load, one row per listed study; the click handler finds the
        /// selection through this same object's CurrencyManager, so it must stay the grid's
        /// DataSource.
        /// </summary>
        private DataTable reviewStudiesTempDataTable;
        /// <summary>
        /// The current study; the constructor guarantees a non-null SPS_ID, and the update branches
        /// on whether it is an IMPORTED_STUDYRow.
        /// </summary>
        private DataRow associatedStudyRow;
        /// <summary>
        /// Filled in Load and stays null if Load returns early because the reviewed table is null
        /// or empty.
        /// </summary>
        private SPSCodes spsCodes;
        /// <summary>
        /// Its MappingName is set to "ReviewStudies" in Load so that it matches the temporary
        /// table's name and the grid applies it.
        /// </summary>
        private DataGridTableStyle ts = new DataGridTableStyle();
        /// <summary>
        /// source studies
        /// </summary>
        public REVIEWED_STUDYDataTable ReviewedStudyDataTable
        {
            get; 
            set;
        }

        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button associateButton;
        private System.Windows.Forms.DataGrid dgReviewStudies;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Leaves ReviewedStudyDataTable null, so Load disables OK unless the property is set
        /// before the form is shown.
        /// </summary>
        public AssociateToCurrentStudyPopup()
        {
            if (AssociateToCurrentButton.Logger.IsDebugEnabled) AssociateToCurrentButton.Logger.Debug(string.Format("AssociateToCurrentStudyPopup c'tor"));
            InitializeComponent();
        }
        public AssociateToCurrentStudyPopup(REVIEWED_STUDYDataTable reviewedStudyDataTable,
            DataRow associatedStudyRow)
        {
            if (AssociateToCurrentButton.Logger.IsDebugEnabled) AssociateToCurrentButton.Logger.Debug(string.Format("AssociateToCurrentStudyPopup AssociateToCurrentStudyPopup"));
            InitializeComponent();
            ReviewedStudyDataTable = reviewedStudyDataTable;
            // ReviewedStudyDataTable is already assigned when this throws; a missing SPS_ID column
            // or a DBNull value both reject the row.
            if (!associatedStudyRow.Table.Columns.Contains("SPS_ID") ||
                associatedStudyRow.IsNull("SPS_ID"))
            {
                throw new ArgumentException("associatedStudyRow must contains a SPS_ID different from null");
            }
            this.associatedStudyRow = associatedStudyRow;
        }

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

        /// <summary>
        /// The 'associate' button event handler.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void associateButton_Click(object sender, EventArgs e)
        {
            if (AssociateToCurrentButton.Logger.IsDebugEnabled) AssociateToCurrentButton.Logger.Debug(string.Format("AssociateToCurrentStudyPopup associateButton_Click"));
            // Load sets the position to the preselected row, and user clicks move it, so Current
            // is the highlighted study.
            CurrencyManager cm = dgReviewStudies.BindingContext[reviewStudiesTempDataTable] as CurrencyManager;
            DataRowView drv = cm.Current as DataRowView;
            // With no current row nothing is updated, yet the OK button still closes the dialog
            // with OK because of its DialogResult.
            if (drv == null) return;
            DataRow selectedRow = drv.Row;
            // The cast holds because Load creates SPS_ID as a Decimal column.
            Decimal selectedSpsId = (Decimal)selectedRow["SPS_ID"];
            // The filter is built by concatenation, e.g. SPS_ID 1234 gives "SPS_ID = 1234"; only
            // the first match is updated.
            DataRow[] rws = ReviewedStudyDataTable.Select("SPS_ID = " + selectedSpsId);
            if (rws.Length > 0)
            {
                if (rws[0] is REVIEWED_STUDYRow)
                {
                    REVIEWED_STUDYRow rvRow = rws[0] as REVIEWED_STUDYRow;
                    UpdateReviewStudyWithAssociatedStudyDetails(rvRow);
                }
            }
        }

        /// <summary>
        /// Update review study details with the associated study details
        /// </summary>
        /// <param name="reviewStudyDataRow"></param>
        private void UpdateReviewStudyWithAssociatedStudyDetails(REVIEWED_STUDYRow reviewStudyDataRow)
        {
            if (AssociateToCurrentButton.Logger.IsDebugEnabled) AssociateToCurrentButton.Logger.Debug(string.Format("AssociateToCurrentStudyPopup UpdateReviewStudyWithAssociatedStudyDetails"));
            if (reviewStudyDataRow == null)
            {
                if (AssociateToCurrentButton.Logger.IsDebugEnabled) AssociateToCurrentButton.Logger.Debug(string.Format("AssociateToCurrentStudyPopup reviewStudyDataRow == nulls"));
                return;
            }
            // Repeats the constructor's check at use time; on failure the reviewed row is left
            // unchanged.
            if (!associatedStudyRow.Table.Columns.Contains("SPS_ID") ||
                associatedStudyRow.IsNull("SPS_ID"))
            {
                if (AssociateToCurrentButton.Logger.IsDebugEnabled) AssociateToCurrentButton.Logger.Debug(string.Format("AssociateToCurrentStudyPopup cannot associate study with no sps_id"));
                return;
            }

            // Defaults: if the datastore SPS row is null, spsCodeKey stays -1 and performedDate
            // stays empty, so the details text can end up as just a space.
            Decimal associatedSpsId = Decimal.MinValue;
            Decimal spsCodeKey = -1;
            string performedDate = string.Empty;

            // Imported studies carry their own code key and performed date, so no datastore call
            // is made.
            if (associatedStudyRow is IMPORTED_STUDYRow)
            {
                IMPORTED_STUDYRow importedStudyRow = associatedStudyRow as IMPORTED_STUDYRow;
                associatedSpsId = importedStudyRow.SPS_ID;
                spsCodeKey = importedStudyRow.SPS_CODE_KEY;
                performedDate = string.Empty;
                if (!importedStudyRow.IsNull("PERFORMED_DATE"))
                {
                    performedDate = importedStudyRow.PERFORMED_DATE.ToString();
                }
            }
            else
            {
                // Other rows are resolved through the datastore; the first SPS row's
                // START_DATETIME serves as the performed date.
                associatedSpsId = (Decimal)associatedStudyRow["SPS_ID"];
                DataSetContainer spsDetailDSC = RISDataStore.getInstance().getSPSDetails(associatedSpsId);
                SPSDetail.SPSRow spsDetailRow = spsDetailDSC.spsDetail.SPS.Count > 0 ? spsDetailDSC.spsDetail.SPS[0] : null;
                if (spsDetailRow != null)
                {
                    spsCodeKey = spsDetailRow.SPS_CODE_KEY;
                    performedDate = string.Empty;

                    if (!spsDetailRow.IsNull("START_DATETIME"))
                    {
                        performedDate = spsDetailRow.START_DATETIME.ToString();
                    }
                }
            }

            // E.g. description "CT HEAD" with no date gives "CT HEAD " with a trailing space.
            string studyDescription = GetSPSDescription(spsCodes, spsCodeKey);  
            // Writes into the caller's typed row, not into the grid table, so the grid's details
            // column is not refreshed while the dialog is open.
            reviewStudyDataRow.ASSOCIATED_SPS_ID = associatedSpsId;
            reviewStudyDataRow.ASSOCIATED_STUDY_DETAILS = studyDescription + " " + performedDate;  
              
        }

        private void AssociateToCurrentStudy_Load(object sender, System.EventArgs e)
        {
            if (AssociateToCurrentButton.Logger.IsDebugEnabled) AssociateToCurrentButton.Logger.Debug(string.Format("AssociateToCurrentStudyPopup AssociateToCurrentStudy_Load"));
            // The grid is left unbound and only Cancel stays usable.
            if (ReviewedStudyDataTable == null || ReviewedStudyDataTable.Count == 0)
            {
                this.associateButton.Enabled = false;
                return;
            }
           
            spsCodes = Datastore.RISDataStore.getInstance().getLookupTable("SPSCodes") as SPSCodes;
            reviewStudiesTempDataTable = new DataTable("ReviewStudies");

            // Column order here sets the grid's column order; SPS_ID is kept for the click lookup
            // and hidden further down.
            reviewStudiesTempDataTable.Columns.Add("STUDY_DESCRIPTION", Type.GetType("System.String"));
            reviewStudiesTempDataTable.Columns.Add("SPS_ID", Type.GetType("System.Decimal")); 
            reviewStudiesTempDataTable.Columns.Add("ASSOCIATED_STUDY_DETAILS", Type.GetType("System.String"));

            
            // i counts only rows added to the grid table, so selectedRow indexes the grid and not
            // ReviewedStudyDataTable; e.g. deleted A, associated B, unassociated C give B index 0,
            // C index 1, selectedRow 1.
            int i = 0;
            int selectedRow = -1;
            foreach (REVIEWED_STUDYRow rvw in ReviewedStudyDataTable)
            {
                // Deleted rows are skipped because ADO.NET throws when their current values are
                // read.
                if (rvw.RowState != DataRowState.Deleted)
                {
                    // Rows without a code key are left out and do not advance i.
                    if (rvw.IsNull("SPS_CODE_KEY"))
                    {
                        continue;
                    }
                    Decimal sps = rvw.SPS_ID;
                    Decimal sps_code = rvw.SPS_CODE_KEY;
                    bool alreadyAssociated = !rvw.IsNull("ASSOCIATED_SPS_ID");
                    if(!alreadyAssociated && selectedRow ==-1)
                    {
                        selectedRow = i;
                    }
                    i++;
                    String spsDescription = GetSPSDescription(spsCodes, sps_code);

                    DataRow dr = reviewStudiesTempDataTable.NewRow();
                    dr["SPS_ID"] = sps;
                    dr["STUDY_DESCRIPTION"] = spsDescription; 
                    // Details are copied only for rows that already have an associated SPS_ID.
                    if (!rvw.IsNull("ASSOCIATED_STUDY_DETAILS") && alreadyAssociated)
                    {
                        dr["ASSOCIATED_STUDY_DETAILS"] = rvw["ASSOCIATED_STUDY_DETAILS"];
                    }
                   
                    reviewStudiesTempDataTable.Rows.Add(dr);
                }
            }
            // When every listed study is already associated, the first row is preselected.
            if(selectedRow ==-1)
                selectedRow = 0;

            Text = GUIIntercept.ApplyTranslation(Text); 
            this.dgReviewStudies.CaptionText = GUIIntercept.ApplyTranslation(this.dgReviewStudies.CaptionText);
            this.associateButton.Text = GUIIntercept.ApplyTranslation(this.associateButton.Text);
            this.cancelButton.Text = GUIIntercept.ApplyTranslation(this.cancelButton.Text);

            // Binding comes before the table style is added; the loop below reads column styles by
            // name and returns from Load at the first missing one, which also skips hiding SPS_ID
            // and the preselection.
            this.dgReviewStudies.DataSource = reviewStudiesTempDataTable;
            this.ts.MappingName = "ReviewStudies";
            this.dgReviewStudies.TableStyles.Add(ts);
            this.dgReviewStudies.TableStyles[0].RowHeaderWidth = 20;
            this.dgReviewStudies.TableStyles[0].PreferredColumnWidth = 200;
            this.dgReviewStudies.TableStyles[0].AllowSorting = false;
            this.dgReviewStudies.TableStyles[0].HeaderBackColor = Color.White;
              

            foreach (DataColumn dc in reviewStudiesTempDataTable.Columns)
            {
                DataGridColumnStyle columnStyle = this.dgReviewStudies.TableStyles[0].GridColumnStyles[dc.ColumnName];
                if (columnStyle == null) return;
                columnStyle.HeaderText = GUIIntercept.ApplyTranslation(dc.ColumnName); 
                columnStyle.Width = 180;
            }
            // Width 0 hides SPS_ID while keeping it in each row for the click handler.
            this.dgReviewStudies.TableStyles[0].GridColumnStyles["SPS_ID"].Width = 0;    //hide the sps_id column
            // Every reviewed row was filtered out, so there is nothing to pick.
            if (reviewStudiesTempDataTable.Rows.Count == 0)
            {
                this.associateButton.Enabled = false;
            }
            CurrencyManager cmr = dgReviewStudies.BindingContext[reviewStudiesTempDataTable] as CurrencyManager;
            if (cmr.Count > 0)
            {
                // Setting CurrentRowIndex moves the CurrencyManager position that
                // associateButton_Click reads; Select only highlights the row.
                this.dgReviewStudies.CurrentRowIndex = selectedRow;
                this.dgReviewStudies.Select(dgReviewStudies.CurrentCell.RowNumber);
            }
        }

        /// <summary>
        /// Get the sps description
        /// </summary>
        /// <param name="dsSpsCodes"></param>
        /// <param name="sps"></param>
        /// <returns></returns>
        private string GetSPSDescription(SPSCodes dsSpsCodes, Decimal sps)
        {
            // For key 15 the filter is "<key column name>=15"; the first match's DESCRIPTION is
            // returned, or an empty string when there is none.
            SPSCodes.SPS_CODERow[] spsCodeRows = (SPSCodes.SPS_CODERow[])dsSpsCodes.SPS_CODE.Select(dsSpsCodes.SPS_CODE.SPS_CODE_KEYColumn.ColumnName + "=" + sps.ToString());
            if (spsCodeRows.Length > 0)
            {
                return spsCodeRows[0].DESCRIPTION;
            }
            return string.Empty;
        }

        /// <summary>
        /// When the user double clicks on a row in the data grid is like to press the OK button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgReviewStudies_DoubleClick(object sender, EventArgs e)
        {
            if (AssociateToCurrentButton.Logger.IsDebugEnabled) AssociateToCurrentButton.Logger.Debug(string.Format("AssociateToCurrentStudyPopup dgReviewStudies_DoubleClick"));
            if (!this.associateButton.Enabled) return;
            // Runs the same update as OK, then setting DialogResult closes the modal dialog with
            // OK.
            associateButton_Click(null, null);
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// The OK button's DialogResult is OK, so after its Click handler runs the dialog closes;
        /// Cancel returns Cancel without changing anything.
        /// </summary>
        private void InitializeComponent()
        {
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.cancelButton = new System.Windows.Forms.Button();
            this.associateButton = new System.Windows.Forms.Button();
            this.dgReviewStudies = new System.Windows.Forms.DataGrid();
            ((System.ComponentModel.ISupportInitialize)(this.dgReviewStudies)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(357, 209);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // associateButton
            // 
            this.associateButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.associateButton.Location = new System.Drawing.Point(276, 209);
            this.associateButton.Name = "associateButton";
            this.associateButton.Size = new System.Drawing.Size(75, 23);
            this.associateButton.TabIndex = 1;
            this.associateButton.Text = "OK";
            this.associateButton.UseVisualStyleBackColor = true;
            this.associateButton.Click += new System.EventHandler(this.associateButton_Click);
            // 
            // dgReviewStudies
            // 
            this.dgReviewStudies.CaptionText = "Review Studies";
            this.dgReviewStudies.DataMember = "";
            this.dgReviewStudies.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dgReviewStudies.Location = new System.Drawing.Point(12, 12);
            this.dgReviewStudies.Name = "dgReviewStudies";
            this.dgReviewStudies.ReadOnly = true;
            this.dgReviewStudies.Size = new System.Drawing.Size(420, 191);
            this.dgReviewStudies.TabIndex = 50;
            this.dgReviewStudies.DoubleClick += new System.EventHandler(this.dgReviewStudies_DoubleClick);
            // 
            // AssociateToCurrentStudyPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 237);
            this.Controls.Add(this.dgReviewStudies);
            this.Controls.Add(this.associateButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AssociateToCurrentStudyPopup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Associate to Current Study";
            this.Load += new System.EventHandler(this.AssociateToCurrentStudy_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgReviewStudies)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
