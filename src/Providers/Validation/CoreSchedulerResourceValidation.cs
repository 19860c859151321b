/*
 * Checks the multi-resource assignment rows of the parent DataWindow's SPSDETAIL data set. It
 * returns a Hashtable from row index to a translated error for each row that is not deleted and
 * has no resource key. Null is returned when the grid has no data source or binding context.
 */
using System;
using System.Collections.Generic;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using System.Collections;
using System.Data;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Validation {
    public class CoreSchedulerResourceValidation : AbstractGridRowsValidator {

        /// <summary>
        /// Static, and replaced on every call with the data set found on the parent data window.
        /// </summary>
        private static SPSDetail spsDetailDS = new SPSDetail();

        public override Object Validate(Control ctr, Object value, List<DataSet> dataItems)
        {
            Hashtable result = new Hashtable();
            DataGridTable dg = (DataGridTable)ctr;

            if (dg == null || dg.DataSource == null || dg.BindingContext == null)
            {
                return null;
            }

            DataWindow dw = ctr.FindParentDataWindow();
            spsDetailDS = dw.mHashDataSets["SPSDETAIL"] as SPSDetail;

            DataTable multiResourceTable = spsDetailDS.Tables["MultiResourceAssignments"];
            // Scans the table directly rather than the grid's bound view, so indexes count deleted
            // rows too; for example, rows [filled, deleted, empty key] give {2: message}.
            for (int i = 0; i < multiResourceTable.Rows.Count; i++)
            {
                DataRow row = multiResourceTable.Rows[i];

                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                // The column name comes from SPS_PERSON_REFERENCE and must also exist in
                // MultiResourceAssignments.
                if (row.IsNull(spsDetailDS.SPS_PERSON_REFERENCE.RESOURCE_ID_KEYColumn.ColumnName))
                {
                    if (!result.ContainsKey(i))
                    {
                        result.Add(i, GUIIntercept.ApplyTranslation("A value is required for the resource field."));
                    }
                }
            }

            return result;
        }
    }
}
