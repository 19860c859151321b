using System.Data;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms
{
    /// <summary>
    /// Lists one table's rows from all of the patient's visits, in the columns of the linked
    /// grid's table, and on OK hands the rows the user selected over in mDtToImport.
    /// </summary>
    public abstract class ImportVisitRowsDialog : Form
    {
        private readonly DataGrid mRowsGrid = new DataGrid { Dock = DockStyle.Fill, ReadOnly = true, CaptionVisible = false };
        private readonly decimal mPatientKey;
        private DataTable mRows;

        /// <summary>The grid the rows are imported into; its table gives the columns shown.</summary>
        public DataGrid mDataGrid;

        /// <summary>The rows chosen, once the dialog closed with OK.</summary>
        public DataTable mDtToImport;

        protected ImportVisitRowsDialog(decimal patientKey)
        {
            mPatientKey = patientKey;
            Height = 300;
            Controls.Add(mRowsGrid);
            Controls.Add(DialogButtons.OkCancel(this));
            ((Button)AcceptButton).Click += (s, e) => mDtToImport = Selected();
        }

        /// <summary>The table of the visit details whose rows are imported.</summary>
        protected abstract string TableName { get; }

        protected override void OnLoad(System.EventArgs e)
        {
            VisitDetail visits = RISDataStore.getInstance().getPatientDetails(mPatientKey).visitDetail;
            mRows = visits.Tables[TableName].Copy();
            mRowsGrid.DataSource = mRows;
            base.OnLoad(e);
        }

        private DataTable Selected()
        {
            DataTable visitTable = mDataGrid != null && mDataGrid.DataSource is DataView ? ((DataView)mDataGrid.DataSource).Table : null;
            DataTable target = visitTable != null ? visitTable.Clone() : mRows.Clone();
            // The rows become new rows of the grid's visit (the VISIT row of its data set): its VISIT_KEY and fresh negative keys.
            DataTable visits = visitTable == null ? null : visitTable.DataSet != null && visitTable.DataSet.Tables.Contains("VISIT") ? visitTable.DataSet.Tables["VISIT"] : visitTable;
            DataRow visitRow = visits == null ? null : visits.Select("", "", DataViewRowState.CurrentRows).FirstOrDefault();
            string keyColumn = TableName + "_KEY";
            decimal nextKey = -1;
            if (visitTable != null && visitTable.Columns.Contains(keyColumn))
                foreach (DataRow r in visitTable.Select("", "", DataViewRowState.CurrentRows))
                    if (r[keyColumn] is decimal && (decimal)r[keyColumn] <= nextKey)
                        nextKey = (decimal)r[keyColumn] - 1;
            foreach (int i in Enumerable.Range(0, mRows.Rows.Count).Where(mRowsGrid.IsSelected))
            {
                DataRow row = target.NewRow();
                foreach (DataColumn c in target.Columns)
                    if (mRows.Columns.Contains(c.ColumnName))
                        row[c.ColumnName] = mRows.Rows[i][c.ColumnName];
                if (target.Columns.Contains(keyColumn))
                    row[keyColumn] = nextKey--;
                if (visitRow != null && target.Columns.Contains("VISIT_KEY"))
                    row["VISIT_KEY"] = visitRow["VISIT_KEY"];
                target.Rows.Add(row);
            }
            return target;
        }
    }

    /// <summary>Imports guarantors from the patient's other visits.</summary>
    public class ImportGuarantorDialog : ImportVisitRowsDialog
    {
        public ImportGuarantorDialog(decimal patientKey) : base(patientKey) { }
        protected override string TableName { get { return "GUARANTOR"; } }
    }

    /// <summary>Imports insurers from the patient's other visits.</summary>
    public class ImportInsurerDialog : ImportVisitRowsDialog
    {
        public ImportInsurerDialog(decimal patientKey) : base(patientKey) { }
        protected override string TableName { get { return "INSURER"; } }
    }
}
