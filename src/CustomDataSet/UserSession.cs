/*
 * Mirrors the application's session values between the RisState singleton and a two-column
 * "UserSession" table of string names and values. Refresh empties the table and reloads it from
 * RisState. Sync does the opposite: it empties RisState and refills it from the table's rows.
 * Because both sides are cleared first, each direction replaces the whole set rather than merging.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Datastore;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet
{
    public class UserSession: DSCustomView
    {
        public override string GetDataSetName()
        {
            return DSDetails.applicationUser.DataSetName;
        }

        public override DataTable GetEmptyTable()
        {
            DataTable myTable = new DataTable();
            myTable.TableName = GetTableName();

            DataColumn column;
            column = myTable.Columns.Add("SessionParameterName", typeof(System.String));
            column = myTable.Columns.Add("SessionParameterValue", typeof(System.String));
            
            return myTable;
        }

        public override string GetTableName()
        {
            return "UserSession";
        }

        public override void Refresh(DataSet ds)
        {
            RisState risState = RisState.GetInstance();
            DataTable userSessionTable = ds.Tables[GetTableName()];
            // AcceptChanges right after Clear leaves the emptied table with no pending deletions,
            // so only the reloaded rows are seen as new.
            userSessionTable.Clear();
            userSessionTable.AcceptChanges();


            foreach (KeyValuePair<string, object> dictKVP in risState)
            {
                // LoadDataRow with false adds the rows as pending, and the AcceptChanges below
                // marks them unchanged. Keys and values are stored through ToString, so non-string
                // session values come back from Sync as strings.
                userSessionTable.LoadDataRow(new object[] { dictKVP.Key.ToString(), dictKVP.Value.ToString() }, false);
            }

            userSessionTable.AcceptChanges();
        }

        public override void Sync(DataSet ds)
        {
            RisState risDictionary = RisState.GetInstance();
            risDictionary.Clear();
            foreach (DataRow row in ds.Tables[GetTableName()].Rows)
            {
                risDictionary.Add((string)row["SessionParameterName"], (string)row["SessionParameterValue"]);
            }
        }
    }

}
