/*
 * Supplies a one-row table "CurrentUser" in the patient folder detail data set, holding the
 * logged-in person's key in a read-only decimal column. Sync does nothing, so edits are never
 * written back.
 */
using System.Data;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Datastore;


namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet
{
    public class TableLoanCurrentUser : DSCustomView
    {
        #region DSCustomView Members

        public override string GetDataSetName()
        {
            return DSDetails.PatientFolderDetail.DataSetName;
        }

        public override DataTable GetEmptyTable()
        {
            DataTable table = new DataTable();
            table.TableName = GetTableName();
           
            DataColumn dc;
            dc = table.Columns.Add("LoggedInPersonKey", typeof(decimal));
            dc.ReadOnly = true;

            return table;
        }

        public override string GetTableName()
        {
            return "CurrentUser";
        }

        /// <summary>
        /// Clears and reloads the single row, and AcceptChanges leaves it Unchanged. The table must
        /// already be in the DataSet, as PopulateTable arranges before calling this.
        /// </summary>
        public override void Refresh(DataSet ds)
        {            
            DataTable dt = ds.Tables[GetTableName()];
            
            dt.Clear();            
            dt.LoadDataRow(new object[] { UserContext.getInstance().userPersonKey }, true);
            
            dt.AcceptChanges();
        }

        public override void Sync(DataSet ds)
        {
            // Do Nothing
        }
        #endregion
    }
}
