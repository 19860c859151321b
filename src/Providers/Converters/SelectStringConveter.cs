/*
 * Offers the display names of the columns in the worklist spec configured as
 * PatientHistoryWorklistSpec, plus a blank and a <FreeForm> entry, as a closed list. It loads the
 * WorklistSpec lookup dataset, finds the spec row by name, collects that spec's column keys from
 * WORKLIST_SPEC_X_COLUMN, and selects the matching WORKLIST_COLUMN rows with an IN filter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Xml.Schema;

using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters
{
    public sealed class SelectStringConveter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            WorklistSpec c = new WorklistSpec();
            // The new instance only supplies DataSetName for the lookup and is then replaced by
            // the loaded dataset.
            c = (WorklistSpec)RISDataStore.getInstance().getLookupTable(c.DataSetName);

            string specName = GUIConfiguration.getInstance().PatientHistoryWorklistSpec;

            // Single quotes in the spec name are doubled so the filter stays a valid string
            // literal, e.g. Dr's List becomes 'Dr''s List'.
            WorklistSpec.WORKLIST_SPECRow[] spec_rows = (WorklistSpec.WORKLIST_SPECRow[])c.WORKLIST_SPEC.Select(String.Format("{0} = '{1}'", c.WORKLIST_SPEC.WORKLIST_NAMEColumn.ColumnName, specName == null ? specName : specName.Replace("'", "''")));
            // When no spec row matches, key 0 is used in the next filter; only the first matching
            // row counts.
            int specKeyValue = 0;
            if (spec_rows.Length != 0)
                specKeyValue = (int)spec_rows[0].WORKLIST_SPEC_KEY;

            WorklistSpec.WORKLIST_SPEC_X_COLUMNRow[] rows = (WorklistSpec.WORKLIST_SPEC_X_COLUMNRow[])c.WORKLIST_SPEC_X_COLUMN.Select(String.Format("{0} = {1}", c.WORKLIST_SPEC_X_COLUMN.WORKLIST_SPEC_KEYColumn.ColumnName, specKeyValue));

            // Keys are joined with commas and the trailing comma removed, e.g. keys 3 and 7 give
            // 3,7 for the IN list.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (WorklistSpec.WORKLIST_SPEC_X_COLUMNRow wsxRow in rows)
            {
                sb.Append(wsxRow.WORKLIST_COLUMN_KEY).Append(",");
            }
            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);

            // With no keys, no filter is run, since IN with an empty list is not a valid
            // expression, and no column names are added.
            WorklistSpec.WORKLIST_COLUMNRow[] colRows = sb.Length == 0 ? new WorklistSpec.WORKLIST_COLUMNRow[0] : (WorklistSpec.WORKLIST_COLUMNRow[])c.WORKLIST_COLUMN.Select(String.Format("{0} IN ({1})", c.WORKLIST_COLUMN.WORKLIST_COLUMN_KEYColumn.ColumnName, sb.ToString()));
            ArrayList dropDown = new ArrayList();
            dropDown.Add("");
            // <FreeForm> always sits second, right after the blank.
            dropDown.Add("<FreeForm>");
            foreach (WorklistSpec.WORKLIST_COLUMNRow wcRow in colRows)
            {
                dropDown.Add(wcRow.GRID_DISPLAY_NAME);
            }
            return new StandardValuesCollection(dropDown);
        }
    }
}
