/*
 * Supplies a one-row table named CurrentUserPreferences with the current user's default patient
 * class, modality schedule group key and server printer name. These values are read from the user
 * preference and user context singletons. Refresh needs a table of that name, laid out in
 * GetEmptyTable's column order, to be present already in the passed DataSet. Sync does nothing, so
 * edits are never written back.
 */
using System;
using System.Data;
using System.Windows.Forms;

using log4net;

using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Datastore;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet
{
    public class ApplicationUserPreferences : DSCustomView
    {
        #region DataSet Methods

        public override string GetDataSetName()
        {
            return DSDetails.applicationUser.DataSetName;
        }

        public override DataTable GetEmptyTable()
        {
            DataTable tbl = new DataTable();
            tbl.TableName = GetTableName();

            DataColumn colDefPatClass = tbl.Columns.Add("DefaultPatientClass", typeof(decimal));
            tbl.Columns.Add("ModalityScheduleGroup", typeof(decimal));
            tbl.Columns.Add("ServerPrinterName", typeof(string));

            colDefPatClass.ReadOnly = true;

            return tbl;
        }

        public override string GetTableName()
        {
            return "CurrentUserPreferences";
        }

        public override void Refresh(DataSet ds)
        {
            string serverPrinterName = UserPreferenceContainer.getInstance().ServerPrinterName;
            // Each backslash is doubled, so a printer share such as \\srv\lab is stored as
            // \\\\srv\\lab.
            serverPrinterName = serverPrinterName.Replace(@"\", @"\\");

            DataTable tbl = ds.Tables[GetTableName()];
            tbl.Clear();
            // Values go in by position, so their order must match the columns in GetEmptyTable.
            // Clearing first keeps the table at exactly one row, and AcceptChanges then marks it
            // unchanged.
            tbl.LoadDataRow(
                new object[] {
                    UserPreferenceContainer.getInstance().DefaultPatientClass,
                    UserContext.getInstance().ModalityScheduleGroupKey,
                    serverPrinterName
                },
                false);
            tbl.AcceptChanges();
        }

        public override void Sync(DataSet ds)
        {
            
        }

        #endregion DataSet Methods
    }
}
