/*
 * Lists the rows of one VisitDetail table (guarantors or insurers) from all the patient's visits
 * and lets the user pick some. On OK mDtToImport holds copies of the picked rows, made new rows of
 * the visit shown in mDataGrid (its VISIT_KEY, fresh negative keys), ready to merge into it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms
{
    public abstract class ImportVisitRowsDialog : Form
    {
        /// <summary>
        /// The grid of the visit the rows go to.
        /// </summary>
        public System.Windows.Forms.DataGrid mDataGrid;
        /// <summary>
        /// The picked rows, set on OK.
        /// </summary>
        public DataTable mDtToImport;

        private readonly string mTableName;
        private readonly string mKeyColumn;
        private readonly DataTable mCandidates;
        private readonly System.Windows.Forms.DataGrid mList;

        protected ImportVisitRowsDialog(decimal patientKey, string tableName, string keyColumn)
        {
            mTableName = tableName;
            mKeyColumn = keyColumn;
            mCandidates = LoadCandidates(patientKey);
            mList = new System.Windows.Forms.DataGrid() { Dock = DockStyle.Fill, ReadOnly = true, CaptionVisible = false, DataSource = new DataView(mCandidates) { AllowNew = false } };
            Button ok = new Button() { Text = "Import", Dock = DockStyle.Right };
            Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel() { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(mList);
            Controls.Add(buttons);
            ok.Click += (s, e) => { TakeSelection(); DialogResult = DialogResult.OK; };
            mList.DoubleClick += (s, e) => { TakeSelection(); DialogResult = DialogResult.OK; };
            CancelButton = cancel;
            Size = new Size(500, 300);
        }

        /// <summary>
        /// The table's rows of every visit of the patient.
        /// </summary>
        private DataTable LoadCandidates(decimal patientKey)
        {
            DataTable all = new VisitDetail().Tables[mTableName].Clone();
            DataSet visits = RISDataStore.getInstance().getPatientLinkOrderToVisitDataSet(patientKey);
            if (visits == null || visits.Tables.Count == 0 || !visits.Tables[0].Columns.Contains("VISIT_KEY"))
                return all;
            foreach (DataRow v in visits.Tables[0].Rows)
            {
                VisitDetail vd = RISDataStore.getInstance().getVisitDetail((decimal)v["VISIT_KEY"]).visitDetail;
                if (vd == null)
                    continue;
                foreach (DataRow r in vd.Tables[mTableName].Rows)
                {
                    if (r.RowState != DataRowState.Deleted)
                        all.ImportRow(r);
                }
            }
            all.AcceptChanges();
            return all;
        }

        /// <summary>
        /// Copies the picked rows (the current row when none is selected) as new rows of the
        /// target visit.
        /// </summary>
        internal void TakeSelection()
        {
            mDtToImport = mCandidates.Clone();
            CurrencyManager cm = (CurrencyManager)BindingContext[mList.DataSource];
            List<DataRow> picked = new List<DataRow>();
            for (int i = 0; i < cm.Count; i++)
            {
                if (mList.IsSelected(i))
                    picked.Add(((DataRowView)cm.List[i]).Row);
            }
            if (picked.Count == 0 && cm.Position >= 0 && cm.Count > 0)
                picked.Add(((DataRowView)cm.Current).Row);

            object visitKey = DBNull.Value;
            decimal nextKey = -1;
            DataView target = mDataGrid == null ? null : mDataGrid.DataSource as DataView;
            if (target != null)
            {
                foreach (DataRow r in target.Table.Rows)
                {
                    if (r.RowState == DataRowState.Deleted)
                        continue;
                    if (visitKey == DBNull.Value)
                        visitKey = r["VISIT_KEY"];
                    if (r[mKeyColumn] is decimal && (decimal)r[mKeyColumn] <= nextKey)
                        nextKey = (decimal)r[mKeyColumn] - 1;
                }
            }
            foreach (DataRow r in picked)
            {
                DataRow copy = mDtToImport.NewRow();
                copy.ItemArray = r.ItemArray;
                copy[mKeyColumn] = nextKey--;
                if (visitKey != DBNull.Value)
                    copy["VISIT_KEY"] = visitKey;
                mDtToImport.Rows.Add(copy);
            }
        }
    }

    public class ImportGuarantorDialog : ImportVisitRowsDialog
    {
        public ImportGuarantorDialog(decimal patientKey)
            : base(patientKey, DSDetails.VisitDetail.GUARANTOR.TableName, DSDetails.VisitDetail.GUARANTOR.GUARANTOR_KEYColumn.ColumnName)
        {
        }
    }

    public class ImportInsurerDialog : ImportVisitRowsDialog
    {
        public ImportInsurerDialog(decimal patientKey)
            : base(patientKey, DSDetails.VisitDetail.INSURER.TableName, DSDetails.VisitDetail.INSURER.INSURER_KEYColumn.ColumnName)
        {
        }
    }
}
