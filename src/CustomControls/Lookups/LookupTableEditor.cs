using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Lookups
{
    /// <summary>
    /// Edits the rows of a lookup table from a combo box that shows it: adds, changes or removes
    /// the row behind the combo's selection and saves the lookup on the server. A row is edited
    /// in a dialog with one text box per column; the key column is left to the server.
    /// </summary>
    public static class LookupTableEditor
    {
        private static DataTable Table(DataWindow dw, ComboBox combo)
        {
            string dataSet = dw.fieldInfoProvider.GetLookupDataSet(combo);
            string table = dw.fieldInfoProvider.GetLookupDataTable(combo);
            if (string.IsNullOrEmpty(dataSet) || !RISDataStore.getInstance().IsLookupTable(dataSet))
                return null;
            DataSet ds = RISDataStore.getInstance().getLookupTable(dataSet);
            return ds == null || string.IsNullOrEmpty(table) ? null : ds.Tables[table];
        }

        private static DataRow SelectedRow(DataWindow dw, ComboBox combo)
        {
            DataTable table = Table(dw, combo);
            string key = dw.fieldInfoProvider.GetLookupID(combo);
            if (table == null || combo.SelectedValue == null || string.IsNullOrEmpty(key) || !table.Columns.Contains(key))
                return null;
            return table.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted && Equals(r[key], combo.SelectedValue));
        }

        /// <summary>Whether the lookup is one the server keeps, so its rows can be edited.</summary>
        public static bool Exists(string lookupDataSet, string lookupTable)
        {
            if (string.IsNullOrEmpty(lookupDataSet) || string.IsNullOrEmpty(lookupTable) || !RISDataStore.getInstance().IsLookupTable(lookupDataSet))
                return false;
            DataSet ds = RISDataStore.getInstance().getLookupTable(lookupDataSet);
            return ds != null && ds.Tables.Contains(lookupTable);
        }

        /// <summary>Whether the combo's selection is a row of an editable lookup.</summary>
        public static bool IsEditable(DataWindow dw, ComboBox combo)
        {
            return SelectedRow(dw, combo) != null;
        }

        /// <summary>Asks for a new row; returns its key (the combo's value) once saved, or null.</summary>
        public static object AddDataRow(DataWindow dw, ComboBox combo)
        {
            DataTable table = Table(dw, combo);
            if (table == null)
                return null;
            DataRow row = table.NewRow();
            if (!Edit(row, dw.fieldInfoProvider.GetLookupID(combo), false))
                return null;
            table.Rows.Add(row);
            RISDataStore.getInstance().updateLookupTable(table.DataSet);
            string key = dw.fieldInfoProvider.GetLookupID(combo);
            return string.IsNullOrEmpty(key) || !table.Columns.Contains(key) ? null : row[key];
        }

        /// <summary>Shows the selected row for change (read-only without write rights); true when a change was saved.</summary>
        public static bool EditDataRow(DataWindow dw, ComboBox combo)
        {
            DataRow row = SelectedRow(dw, combo);
            if (row == null)
                return false;
            bool readOnly = r2Common.Login.AuthorizationManager.GetAuthLevelCurrentUser("Studio.Menu.Data.Lookups." + row.Table.DataSet.DataSetName.ToUpper()) != r2Common.Login.AuthLevelEnum.WRITE;
            if (!Edit(row, dw.fieldInfoProvider.GetLookupID(combo), readOnly) || readOnly)
                return false;
            RISDataStore.getInstance().updateLookupTable(row.Table.DataSet);
            return true;
        }

        /// <summary>Removes the selected row from the lookup; true when it was removed.</summary>
        public static bool DeleteSelection(DataWindow dw, ComboBox combo)
        {
            DataRow row = SelectedRow(dw, combo);
            if (row == null)
                return false;
            DataSet ds = row.Table.DataSet;
            row.Delete();
            RISDataStore.getInstance().updateLookupTable(ds);
            return true;
        }

        /// <summary>Refreshes the other combo boxes of the same form that show the same lookup.</summary>
        public static void RefreshOthersOnThisScreen(Combobox combo, string lookupDataSet)
        {
            Form form = combo.FindForm();
            if (form == null)
                return;
            foreach (Combobox other in ControlHelper.GetControls(form).OfType<Combobox>())
            {
                if (other == combo)
                    continue;
                DataWindow dw = ControlHelper.FindParentDataWindow(other);
                string ds = dw == null ? null : dw.fieldInfoProvider.GetLookupDataSet(other);
                if (ds != null && ds.ToUpper() == lookupDataSet)
                    other.tsbRefresh_Click(null, null);
            }
        }

        // One text box per column but the key; true when OK was pressed.
        private static bool Edit(DataRow row, string keyColumn, bool readOnly)
        {
            using (Form dlg = new Form())
            {
                dlg.Text = GUIIntercept.ApplyTranslation(row.Table.TableName);
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.MinimizeBox = dlg.MaximizeBox = false;
                DataColumn[] columns = row.Table.Columns.Cast<DataColumn>().Where(c => c.ColumnName != keyColumn && !c.AutoIncrement).ToArray();
                TextBox[] boxes = new TextBox[columns.Length];
                for (int i = 0; i < columns.Length; i++)
                {
                    Label l = new Label { Text = GUIIntercept.ApplyTranslation(columns[i].Caption), Bounds = new Rectangle(10, 12 + i * 28, 140, 20) };
                    boxes[i] = new TextBox { Text = row[columns[i]].ToString(), ReadOnly = readOnly, Bounds = new Rectangle(150, 10 + i * 28, 220, 20) };
                    dlg.Controls.Add(l);
                    dlg.Controls.Add(boxes[i]);
                }
                Button ok = new Button { Text = GUIIntercept.ApplyTranslation("&OK"), DialogResult = DialogResult.OK, Bounds = new Rectangle(214, 16 + columns.Length * 28, 75, 25) };
                Button cancel = new Button { Text = GUIIntercept.ApplyTranslation("&Cancel"), DialogResult = DialogResult.Cancel, Bounds = new Rectangle(295, 16 + columns.Length * 28, 75, 25) };
                dlg.Controls.Add(ok);
                dlg.Controls.Add(cancel);
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;
                dlg.ClientSize = new Size(380, 50 + columns.Length * 28);
                if (dlg.ShowDialog() != DialogResult.OK)
                    return false;
                for (int i = 0; i < columns.Length && !readOnly; i++)
                    row[columns[i]] = boxes[i].Text.Length == 0 ? (object)System.DBNull.Value : System.Convert.ChangeType(boxes[i].Text, columns[i].DataType);
                return true;
            }
        }
    }
}
