/*
 * Flags imported study rows bound to a DataGridTable that lack a study code or a performed date,
 * returning a Hashtable from grid row index to a translated message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;
using System.Data;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.Datastore;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Validation
{
    public class ImportedStudyGridValidator : AbstractGridRowsValidator
    {
        public override Object Validate(Control ctr, Object value, List<DataSet> dataItems)
        {
            Hashtable result = new Hashtable();
            DataGridTable dg = (DataGridTable)ctr;
            // The grid must already be bound: its binding context and data source are used
            // directly.
            CurrencyManager cm = (CurrencyManager)dg.BindingContext[dg.DataSource];
            for (int i = 0; i < cm.Count; i++)
            {
                OrderDetail.IMPORTED_STUDYRow imported_StudyRow =
                    (OrderDetail.IMPORTED_STUDYRow)((DataRowView)cm.List[i]).Row;

                // One missing value is enough: a row with a study code but no date is still
                // flagged, and each index gets at most one message.
                if (imported_StudyRow.IsSPS_CODE_KEYNull() ||
                    imported_StudyRow.IsPERFORMED_DATENull())
                {
                    if (!result.ContainsKey(i))
                    {
                        result.Add(i,
                            GUIIntercept.ApplyTranslation(
                               "A value is required for the Date/Time field and for the Study field."));
                    }
                }
            }

            return result;
        }
    }
}
