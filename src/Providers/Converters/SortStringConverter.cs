/*
 * Suggests the display names of the columns in the worklist spec configured as
 * PatientHistoryWorklistSpec, after a blank entry, for a sort property. It loads the WorklistSpec
 * lookup dataset, finds the spec row by name, collects that spec's column keys from
 * WORKLIST_SPEC_X_COLUMN, and selects the matching WORKLIST_COLUMN rows with an IN filter. The
 * list is not exclusive, so typed values are accepted too.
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
    public sealed class SortStringConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // False lets the user type a value that is not in the drop-down.
            return false;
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

            // Keys are joined with commas, e.g. keys 3 and 7 give 3,7 once the trailing comma is
            // removed.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (WorklistSpec.WORKLIST_SPEC_X_COLUMNRow wsxRow in rows)
            {
                sb.Append(wsxRow.WORKLIST_COLUMN_KEY).Append(",");
            }
            // With no keys the method returns only a blank entry, so an empty IN list is never
            // built.
            if (sb.Length == 0)
                return new StandardValuesCollection(new string[] { "" });
            sb.Remove(sb.Length - 1, 1);

            WorklistSpec.WORKLIST_COLUMNRow[] colRows = (WorklistSpec.WORKLIST_COLUMNRow[])c.WORKLIST_COLUMN.Select(String.Format("{0} IN ({1})", c.WORKLIST_COLUMN.WORKLIST_COLUMN_KEYColumn.ColumnName, sb.ToString()));
            ArrayList dropDown = new ArrayList();
            dropDown.Add("");
            foreach (WorklistSpec.WORKLIST_COLUMNRow wcRow in colRows)
            {
                dropDown.Add(wcRow.GRID_DISPLAY_NAME);
            }
            return new StandardValuesCollection(dropDown);
        }
    }
}
