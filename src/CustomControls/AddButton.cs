/*
 * Adds a row to the linked grid. The new row takes the grid's filter value, the current PPS key,
 * a fresh negative temporary key for each empty numeric primary-key column, the DefaultValues
 * pairs ("COLUMN~VALUE,COLUMN~VALUE"), a value picked from the Lookups list and the keyValues a
 * subclass (CloneButton) fills in, then the grid moves to it and the data window is told of the
 * change. Grids with automatic row generation get a blank row through DoAddNewRowIfAutoRowEnabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// Button that adds a row to the grid it is linked to.
    /// </summary>
    [ToolboxBitmap(typeof(Button))]
    public class AddButton : GridButtonBase
    {
        /// <summary>
        /// Values a subclass puts into the next added row, by column name.
        /// </summary>
        protected Dictionary<string, object> keyValues = null;

        /// <summary>
        /// Temporary keys handed out so far, by column name, so rows added one after another get
        /// distinct keys.
        /// </summary>
        private Dictionary<string, decimal> mDynamicValues = new Dictionary<string, decimal>();

        [Category("_MainConfig")]
        [Description("Adds a blank row to the linked grid when it has no rows (grids with automatic row addition).")]
        public bool AutoAddRowIfEmpty { get; set; }

        [Category("_MainConfig")]
        [Description("Moves the focus to the first column of the new row.")]
        public bool AutoFocusOnFirstColumn { get; set; }

        [Category("_MainConfig")]
        [Description("Values given to the new row: COLUMN~VALUE pairs separated by commas.")]
        public string DefaultValues { get; set; }

        [Category("_MainConfig")]
        [Description("A value picked by the user for the new row: [*]COLUMN~DataSet~Table~ValueMember~DisplayMember~Title; with * the pick is required.")]
        public string Lookups { get; set; }

        [Category("_MainConfig")]
        [Description("The new row joins the current row's Document Together group (DOCUMENT_TOGETHER column).")]
        public bool DocumentTogetherAddButton { get; set; }

        [Category("_MainConfig")]
        [Description("Leaves the PPS key of the new row empty when the window shows several PPS.")]
        public bool AllowDefaultMultiplePPSKeys { get; set; }

        public AddButton()
        {
            // The click handler is registered in the constructor, so every instance, subclasses
            // included, adds a row when clicked.
            EventHelper.RegisterEvent(this, "Click", new EventHandler(AddButton_Click));
        }

        /// <summary>
        /// Adds the row; subclasses fill keyValues first.
        /// </summary>
        protected virtual void AddButton_Click(object sender, EventArgs e)
        {
            // Without a linked grid that has a data source, nothing happens, and keyValues is kept
            // for the next click.
            if (mLinkedDataGrid == null || mLinkedDataGrid.DataSource == null)
            {
                return;
            }
            // keyValues is taken and cleared before the lookup pick, so a subclass's values apply
            // to one click only, even when the pick cancels the add.
            Dictionary<string, object> values = keyValues ?? new Dictionary<string, object>();
            keyValues = null;
            if (!string.IsNullOrEmpty(Lookups) && !PickLookupValue(values))
            {
                return;
            }
            // The new row copies DOCUMENT_TOGETHER from the current row, when there is one and the
            // table has that column.
            if (DocumentTogetherAddButton)
            {
                DataRowView current = CurrentRowView(mLinkedDataGrid);
                if (current != null && current.Row.Table.Columns.Contains("DOCUMENT_TOGETHER"))
                {
                    values["DOCUMENT_TOGETHER"] = current["DOCUMENT_TOGETHER"];
                }
            }
            // DoAdd returns null when the grid's source is not a DataView; the window is then not
            // notified and the focus is not moved.
            DataRow row = DoAdd(this, mLinkedDataGrid, mDynamicValues, values);
            if (row == null)
            {
                return;
            }
            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            if (dw != null)
            {
                dw.FireChangesMadeEvent(mLinkedDataGrid);
                dw.LoadFilterDependentControls(mLinkedDataGrid);
            }
            if (AutoFocusOnFirstColumn)
            {
                mLinkedDataGrid.Focus();
                // Column 0 of the current position is the new row only if DoAdd found it in the
                // view and moved there.
                CurrencyManager cm = (CurrencyManager)mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource];
                mLinkedDataGrid.CurrentCell = new DataGridCell(cm.Position, 0);
            }
        }

        /// <summary>
        /// Adds a row to the grid's view, fills it and makes it current. The button (may be null)
        /// gives its DefaultValues; dynamicValues keeps the temporary keys handed out.
        /// </summary>
        public static DataRow DoAdd(AddButton button, DataGrid grid, Dictionary<string, decimal> dynamicValues)
        {
            // Entry point without extra values; DoAddNewRowIfAutoRowEnabled uses it.
            return DoAdd(button, grid, dynamicValues, null);
        }

        private static DataRow DoAdd(AddButton button, DataGrid grid, Dictionary<string, decimal> dynamicValues, Dictionary<string, object> values)
        {
            if (grid == null || grid.DataSource == null)
            {
                return null;
            }
            // The table comes from the DataView behind the grid's CurrencyManager, and the row is
            // added to that table rather than to the view.
            CurrencyManager cm = (CurrencyManager)grid.BindingContext[grid.DataSource];
            DataView view = cm.List as DataView;
            if (view == null)
            {
                return null;
            }
            // Commits any pending edit of the current row before the new row is created.
            cm.EndCurrentEdit();
            DataTable table = view.Table;
            DataRow row = table.NewRow();
            // Marks the whole row (null column) with the default-value flag set to true. Set
            // clears the flag for each column it writes, so flags stay only on columns nothing
            // assigned.
            DataTableHelper.SetDefaultValueFlag(row, null, true);

            DataWindow dw = ControlHelper.FindParentDataWindow(grid);
            if (dw != null)
            {
                // The filter value is resolved by the window and written to the filter column,
                // converted to that column's type, only when both field and value are set and the
                // column exists.
                string filterField = dw.fieldInfoProvider.GetFilterField(grid);
                string filterValue = dw.ResolveFilterValue(dw.fieldInfoProvider.GetFilterValue(grid));
                if (!string.IsNullOrEmpty(filterField) && table.Columns.Contains(filterField) && !string.IsNullOrEmpty(filterValue))
                {
                    Set(row, filterField, TypeHelper.ConvertToProperType(filterValue, table.Columns[filterField].DataType));
                }
                string ppsKey = DSDetails.PPSDetail.PPS.PPS_KEYColumn.ColumnName;
                // The PPS key is filled only when the column is still empty, the window's
                // CurrentPPSKey is not -1, and the button does not set
                // AllowDefaultMultiplePPSKeys.
                if (table.Columns.Contains(ppsKey) && row[ppsKey] == DBNull.Value && dw.CurrentPPSKey != -1M
                    && !(button != null && button.AllowDefaultMultiplePPSKeys))
                {
                    Set(row, ppsKey, dw.CurrentPPSKey);
                }
            }

            if (dynamicValues != null)
            {
                // Only empty, non-auto-increment decimal primary-key columns get a temporary key.
                foreach (DataColumn key in table.PrimaryKey)
                {
                    if (row[key] != DBNull.Value || key.AutoIncrement || key.DataType != typeof(decimal))
                    {
                        continue;
                    }
                    // Starts at -1 and drops below each existing key at or under it. With row keys
                    // 5, -1 and -3 in that order: 5 is skipped, -1 gives -2, and -3 gives -4.
                    // Deleted rows are skipped because their values cannot be read.
                    decimal next = -1;
                    foreach (DataRow r in table.Rows)
                    {
                        if (r.RowState != DataRowState.Deleted && r[key] != DBNull.Value && (decimal)r[key] <= next)
                        {
                            next = (decimal)r[key] - 1;
                        }
                    }
                    // The last key handed out for this column also counts: with next = -4 and a
                    // stored -6, next becomes -7. The result is stored for the following add.
                    if (dynamicValues.ContainsKey(key.ColumnName) && dynamicValues[key.ColumnName] <= next)
                    {
                        next = dynamicValues[key.ColumnName] - 1;
                    }
                    dynamicValues[key.ColumnName] = next;
                    Set(row, key.ColumnName, next);
                }
            }

            // Pairs are split on commas, trimmed, then split on ~. A pair that does not split into
            // exactly two parts, or names an unknown column, is skipped; "STATUS~A, PRIORITY~2"
            // sets both columns.
            if (button != null && !string.IsNullOrEmpty(button.DefaultValues))
            {
                foreach (string pair in button.DefaultValues.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = pair.Trim().Split('~');
                    if (parts.Length == 2 && table.Columns.Contains(parts[0]))
                    {
                        Set(row, parts[0], TypeHelper.ConvertToProperType(parts[1], table.Columns[parts[0]].DataType));
                    }
                }
            }
            // These values are applied last, so they override the filter, PPS, key and default
            // values. Read-only columns are skipped, and null is stored as DBNull.Value.
            if (values != null)
            {
                foreach (KeyValuePair<string, object> kv in values)
                {
                    if (table.Columns.Contains(kv.Key) && !table.Columns[kv.Key].ReadOnly)
                    {
                        Set(row, kv.Key, kv.Value ?? DBNull.Value);
                    }
                }
            }

            // Where the row appears depends on the view's sort and filter. If the view hides the
            // row, the loop finds nothing and the position stays where it was.
            table.Rows.Add(row);
            for (int i = 0; i < view.Count; i++)
            {
                if (view[i].Row == row)
                {
                    cm.Position = i;
                    break;
                }
            }
            return row;
        }

        /// <summary>
        /// Every write goes through here so that column's default-value flag is cleared.
        /// </summary>
        private static void Set(DataRow row, string column, object value)
        {
            row[column] = value;
            DataTableHelper.SetDefaultValueFlag(row, column, false);
        }

        private static DataRowView CurrentRowView(DataGrid grid)
        {
            CurrencyManager cm = (CurrencyManager)grid.BindingContext[grid.DataSource];
            // Returns null when the position lies outside the list, as on an empty grid.
            return cm.Position < 0 || cm.Position >= cm.Count ? null : cm.Current as DataRowView;
        }

        /// <summary>
        /// On a grid with automatic row addition and AutoAddRowIfEmpty, adds a blank row when the
        /// grid has none (or always, when forced) and marks it as the automatic new row.
        /// </summary>
        public void DoAddNewRowIfAutoRowEnabled(bool force = false)
        {
            // An unlinked button first runs its base layout handler; if no grid is linked
            // afterwards, the check below returns.
            if (mLinkedDataGrid == null)
            {
                GridButtonBase_Layout(this, null);
            }
            DataGridTable grid = mLinkedDataGrid as DataGridTable;
            if (grid == null || grid.DataSource == null || !ControlHelper.IsAutoRowGenerationEnabled(grid))
            {
                return;
            }
            DataView view = ((CurrencyManager)grid.BindingContext[grid.DataSource]).List as DataView;
            // Without force, a grid that already shows rows gets no new row; with force, a blank
            // row is added anyway.
            if (view == null || (!force && view.Count > 0))
            {
                return;
            }
            // The flag stays set only while DoAdd runs and is reset in finally, even if DoAdd
            // throws.
            grid.IsDuringAutomaticRowAddition = true;
            try
            {
                if (DoAdd(this, grid, mDynamicValues) != null)
                {
                    grid.HasAutomaticNewRow = true;
                    // The automatic row is taken to be the last row of the view.
                    grid.CurrentRowForAdditionIndex = view.Count - 1;
                }
            }
            finally
            {
                grid.IsDuringAutomaticRowAddition = false;
            }
        }

        /// <summary>
        /// Lets the user pick the Lookups value for the new row. Returns false when a required
        /// pick is cancelled.
        /// </summary>
        private bool PickLookupValue(Dictionary<string, object> values)
        {
            // For example, in "*STATUS~Codes~STATUS_LIST~CODE~TEXT~Status" the leading * makes the
            // pick required. The parts are target column, lookup set, table, value member, display
            // member and an optional title.
            string spec = Lookups.Trim();
            bool required = spec.StartsWith("*");
            string[] parts = spec.TrimStart('*').Split('~');
            // A spec with fewer than five parts is ignored and the add goes on.
            if (parts.Length < 5)
            {
                return true;
            }
            DataSet ds = RISDataStore.getInstance().getLookupTable(parts[1]);
            if (ds == null || !ds.Tables.Contains(parts[2]))
            {
                // A missing lookup set or table stops the add only when the pick is required.
                return !required;
            }
            using (Form frm = new Form())
            using (ListBox list = new ListBox())
            {
                // The title is the sixth part when given, otherwise the target column name.
                frm.Text = parts.Length > 5 ? parts[5] : parts[0];
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.FormBorderStyle = FormBorderStyle.FixedDialog;
                frm.MinimizeBox = frm.MaximizeBox = false;
                list.Dock = DockStyle.Fill;
                list.DataSource = new DataView(ds.Tables[parts[2]]);
                list.DisplayMember = parts[4];
                list.ValueMember = parts[3];
                // Double-click or Enter accepts the selected item; closing the dialog any other
                // way cancels.
                list.DoubleClick += delegate { frm.DialogResult = DialogResult.OK; };
                list.KeyDown += delegate (object s, KeyEventArgs k) { if (k.KeyCode == Keys.Enter) frm.DialogResult = DialogResult.OK; };
                frm.Controls.Add(list);
                // Cancelling, or accepting with nothing selected, blocks the add only for a
                // required pick; otherwise the row is added without the value.
                if (frm.ShowDialog(this) != DialogResult.OK || list.SelectedValue == null)
                {
                    return !required;
                }
                // The picked value is stored under the target column and applied last in DoAdd.
                values[parts[0]] = list.SelectedValue;
            }
            return true;
        }
    }
}
