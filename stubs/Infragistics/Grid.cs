// Stand-in for Infragistics.Win.UltraWinGrid (Infragistics WinForms suite): a grid over a DataGridView
// that shows its DataSource's rows and columns, with the rows, selection, column settings and events
// the code uses; the many layout settings are kept as plain values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Layout;

namespace Infragistics.Win.UltraWinGrid
{
    public enum AllowAddNew { Default, No, Yes, TemplateOnBottom }
    public enum AllowColMoving { Default, NotAllowed, WithinBand, WithinGroup }
    public enum AllowColSizing { Default, None, Free, Synchronized }
    public enum AllowColSwapping { Default, NotAllowed, WithinBand, WithinGroup }
    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
    public enum CellClickAction { Default, Edit, RowSelect, CellSelect, EditAndSelectText }
    public enum FilterClearButtonLocation { Default, Row, Cell, RowAndCell, Hidden }
    public enum FilterUIType { Default, HeaderIcons, FilterRow }
    public enum GroupByBoxStyle { Full, Compact }
    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti, ExternalSortSingle, ExternalSortMulti }
    public enum HeaderPlacement { Default, RepeatOnBreak, FixedOnTop, OncePerGroupedRowIsland, OncePerRowIsland }
    public enum RowLayoutSizing { Default, None, Horizontal, Vertical, Both }
    public enum RowSizing { Default, Fixed, Free, Sychronized, AutoFixed, AutoFree }
    public enum RowSizingArea { Default, RowSelectorsOnly, RowBordersOnly, EntireRow }
    public enum ScrollBounds { Default, ScrollToLastItem, ScrollToFill }
    public enum ScrollStyle { Default, Deferred, Immediate }
    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
    public enum ShowExpansionIndicator { Default, Always, Never, CheckOnExpand, CheckOnDisplay }
    public enum SortIndicator { Default, None, Ascending, Descending, Disabled }
    public enum SupportDataErrorInfo { Default, None, RowsOnly, CellsOnly, RowsAndCells }

    public class ColumnHeader
    {
        private readonly UltraGridColumn column;
        private string caption;
        internal ColumnHeader(UltraGridColumn column) { this.column = column; }
        public string Caption { get => caption ?? column.Key; set { caption = value; column.Apply(); } }
        internal bool HasCaption => caption != null;
    }

    /// <summary>A column of a band, applied to the grid's column of the same key.</summary>
    public class UltraGridColumn
    {
        private readonly UltraGridBand band;
        private bool hidden;
        private int width;
        private SortIndicator sortIndicator;
        internal UltraGridColumn(UltraGridBand band, string key) { this.band = band; Key = key; Header = new ColumnHeader(this); }
        public string Key { get; }
        public ColumnHeader Header { get; }
        public bool Hidden { get => hidden; set { hidden = value; Apply(); } }
        public int Width { get => width; set { width = value; Apply(); } }
        public SortIndicator SortIndicator { get => sortIndicator; set { sortIndicator = value; Apply(); } }

        internal void Apply()
        {
            DataGridViewColumn c = band.GridColumn(Key);
            if (c == null) return;
            c.Visible = !hidden;
            if (width > 0) c.Width = width;
            if (Header.HasCaption) c.HeaderText = Header.Caption;
            if (sortIndicator == SortIndicator.Ascending || sortIndicator == SortIndicator.Descending)
                band.Sort(c, sortIndicator == SortIndicator.Ascending);
        }
    }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly UltraGridBand band;
        private readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();
        internal ColumnsCollection(UltraGridBand band) { this.band = band; }
        public int Count { get { band.SyncColumns(); return columns.Count; } }
        public UltraGridColumn this[int index] { get { band.SyncColumns(); return columns[index]; } }
        public UltraGridColumn this[string key]
        {
            get
            {
                band.SyncColumns();
                UltraGridColumn c = columns.Find(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase));
                // An unknown key adds a new column here instead of failing as the real grid's
                // column lookup does, so a misspelt key gives a column that matches no grid column
                // and has no effect.
                if (c == null) { c = new UltraGridColumn(band, key); columns.Add(c); }
                return c;
            }
        }
        /// <summary>Puts the columns in the order of the keys (settings of earlier columns kept), others after.</summary>
        internal void Sync(IEnumerable<string> keys)
        {
            var ordered = new List<UltraGridColumn>();
            foreach (string k in keys)
                ordered.Add(columns.Find(x => string.Equals(x.Key, k, StringComparison.OrdinalIgnoreCase)) ?? new UltraGridColumn(band, k));
            ordered.AddRange(columns.Where(c => !ordered.Contains(c)));
            columns.Clear();
            columns.AddRange(ordered);
            foreach (var c in columns) c.Apply();
        }
        public IEnumerator<UltraGridColumn> GetEnumerator() { band.SyncColumns(); return columns.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Of these settings, the stub reads only SelectTypeRow, AllowUpdate and CellClickAction, and
    /// only from the layout's own Override in ApplyLayout; a band's Override is never read, while
    /// the real grid applies all of them.
    /// </summary>
    public class UltraGridOverride
    {
        public DefaultableBoolean AllowDelete { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public AllowAddNew AllowAddNew { get; set; }
        public AllowColMoving AllowColMoving { get; set; }
        public AllowColSizing AllowColSizing { get; set; }
        public AllowColSwapping AllowColSwapping { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public SelectType SelectTypeCell { get; set; }
        public SelectType SelectTypeCol { get; set; }
        public SelectType SelectTypeRow { get; set; }
        public SelectType SelectTypeGroupByRow { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public FilterUIType FilterUIType { get; set; }
        public FilterClearButtonLocation FilterClearButtonLocation { get; set; }
        public HeaderPlacement HeaderPlacement { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public ShowExpansionIndicator ExpansionIndicator { get; set; }
        public RowSizing RowSizing { get; set; }
        public RowSizingArea RowSizingArea { get; set; }
        public SupportDataErrorInfo SupportDataErrorInfo { get; set; }
        public RowLayoutSizing AllowRowLayoutCellSizing { get; set; }
        public RowLayoutSizing AllowRowLayoutLabelSizing { get; set; }
        public GridBagLayoutAllowSpanSizing AllowRowLayoutCellSpanSizing { get; set; }
        public GridBagLayoutAllowSpanSizing AllowRowLayoutLabelSpanSizing { get; set; }
        public GridBagLayoutAllowMoving AllowRowLayoutColMoving { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public int CellPadding { get; set; }
        public Appearance ActiveCellAppearance { get; set; } = new Appearance();
        public Appearance ActiveRowAppearance { get; set; } = new Appearance();
        public Appearance CardAreaAppearance { get; set; } = new Appearance();
        public Appearance CellAppearance { get; set; } = new Appearance();
        public Appearance GroupByRowAppearance { get; set; } = new Appearance();
        public Appearance HeaderAppearance { get; set; } = new Appearance();
        public Appearance RowAppearance { get; set; } = new Appearance();
        public Appearance SelectedRowAppearance { get; set; } = new Appearance();
        public Appearance TemplateAddRowAppearance { get; set; } = new Appearance();
    }

    /// <summary>A band: band 0 is the data source's table; further bands (child relations) hold settings only.</summary>
    public class UltraGridBand
    {
        private readonly UltraGrid grid;
        private readonly int index;
        internal UltraGridBand(UltraGrid grid, int index) { this.grid = grid; this.index = index; Columns = new ColumnsCollection(this); }
        public ColumnsCollection Columns { get; }
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public bool Hidden { get; set; }

        internal DataGridViewColumn GridColumn(string key)
        {
            if (index != 0) return null;
            foreach (DataGridViewColumn c in grid.View.Columns)
                if (string.Equals(c.DataPropertyName, key, StringComparison.OrdinalIgnoreCase) || string.Equals(c.Name, key, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }
        internal void SyncColumns()
        {
            if (index != 0 || syncing) return;
            syncing = true;
            try
            {
                // The columns of the bound table, also before the view has made its own columns.
                var keys = new List<string>();
                System.Data.DataTable table = grid.View.DataSource is System.Data.DataView dv ? dv.Table : grid.View.DataSource as System.Data.DataTable;
                if (table != null) foreach (System.Data.DataColumn c in table.Columns) keys.Add(c.ColumnName);
                else foreach (DataGridViewColumn c in grid.View.Columns) keys.Add(string.IsNullOrEmpty(c.DataPropertyName) ? c.Name : c.DataPropertyName);
                Columns.Sync(keys);
            }
            finally { syncing = false; }
        }
        private bool syncing;
        internal void Sort(DataGridViewColumn c, bool ascending)
        {
            if (grid.View.DataSource != null && c.SortMode != DataGridViewColumnSortMode.NotSortable)
                grid.View.Sort(c, ascending ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
        }
    }

    public class BandsCollection
    {
        private readonly UltraGrid grid;
        private readonly List<UltraGridBand> bands = new List<UltraGridBand>();
        internal BandsCollection(UltraGrid grid) { this.grid = grid; }
        public int Count => bands.Count;
        public UltraGridBand this[int index]
        {
            get
            {
                while (bands.Count <= index) bands.Add(new UltraGridBand(grid, bands.Count));
                return bands[index];
            }
        }
    }

    public class GroupByBox
    {
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance BandLabelAppearance { get; set; } = new Appearance();
        public Appearance PromptAppearance { get; set; } = new Appearance();
        public UIElementBorderStyle BorderStyle { get; set; }
        public GroupByBoxStyle Style { get; set; }
        /// <summary>
        /// Hidden starts true in this stub, unlike the real grid, which shows the group-by box
        /// unless it is hidden; the box is never drawn here either way.
        /// </summary>
        public bool Hidden { get; set; } = true;
    }

    public class UltraGridLayout
    {
        internal UltraGridLayout(UltraGrid grid) { Bands = new BandsCollection(grid); }
        public BandsCollection Bands { get; }
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public GroupByBox GroupByBox { get; } = new GroupByBox();
        public Appearance Appearance { get; set; } = new Appearance();
        public AutoFitStyle AutoFitStyle { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
    }

    public class UltraGridCell
    {
        private readonly DataGridViewCell cell;
        internal UltraGridCell(UltraGridRow row, DataGridViewCell cell) { Row = row; this.cell = cell; }
        public UltraGridRow Row { get; }
        public object Value { get => cell.Value; set => cell.Value = value; }
        public string Text => cell.FormattedValue?.ToString();
    }

    public class CellsCollection
    {
        private readonly UltraGridRow row;
        internal CellsCollection(UltraGridRow row) { this.row = row; }
        public UltraGridCell this[int index] => new UltraGridCell(row, row.GridRow.Cells[index]);
        public UltraGridCell this[string key]
        {
            get
            {
                DataGridViewColumn c = row.Grid.DisplayLayout.Bands[0].GridColumn(key);
                if (c == null) throw new ArgumentException("Key not found: " + key, nameof(key));
                return new UltraGridCell(row, row.GridRow.Cells[c.Index]);
            }
        }
    }

    /// <summary>A row of the grid; its Appearance colours the row.</summary>
    public class UltraGridRow
    {
        internal UltraGridRow(UltraGrid grid, DataGridViewRow row) { Grid = grid; GridRow = row; Cells = new CellsCollection(this); }
        internal UltraGrid Grid { get; }
        internal DataGridViewRow GridRow { get; }
        public CellsCollection Cells { get; }
        public Appearance Appearance { get; } = new Appearance();
        public object ListObject => GridRow.DataBoundItem;
        public int Index => GridRow.Index;
        public bool Selected { get => GridRow.Selected; set => GridRow.Selected = value; }
    }

    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGrid grid;
        internal RowsCollection(UltraGrid grid) { this.grid = grid; }
        public int Count => grid.View.Rows.Count;
        public UltraGridRow this[int index] => grid.RowOf(grid.View.Rows[index]);
        public IEnumerator<UltraGridRow> GetEnumerator()
        {
            foreach (DataGridViewRow r in grid.View.Rows) if (!r.IsNewRow) yield return grid.RowOf(r);
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SelectedRowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGrid grid;
        internal SelectedRowsCollection(UltraGrid grid) { this.grid = grid; }
        private List<UltraGridRow> Rows()
        {
            var l = new List<UltraGridRow>();
            foreach (DataGridViewRow r in grid.View.SelectedRows) if (!r.IsNewRow) l.Add(grid.RowOf(r));
            l.Sort((a, b) => a.Index.CompareTo(b.Index));
            return l;
        }
        public int Count => Rows().Count;
        public UltraGridRow this[int index] => Rows()[index];
        public IEnumerator<UltraGridRow> GetEnumerator() => Rows().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Selected
    {
        internal Selected(UltraGrid grid) { Rows = new SelectedRowsCollection(grid); }
        public SelectedRowsCollection Rows { get; }
    }

    /// <summary>Filter conditions of a column filter: disposable items in a list.</summary>
    public class FilterConditionsCollection : CollectionBase
    {
        public int Add(IDisposable condition) => List.Add(condition);
    }

    public class ClickCellEventArgs : EventArgs
    {
        public ClickCellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }
    public delegate void ClickCellEventHandler(object sender, ClickCellEventArgs e);

    public class AfterSelectChangeEventArgs : EventArgs
    {
        public AfterSelectChangeEventArgs(Type type) { Type = type; }
        public Type Type { get; }
    }
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);

    /// <summary>A grid showing the rows and columns of its DataSource (a DataTable or DataView).</summary>
    public class UltraGrid : Control, System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        private readonly Dictionary<DataGridViewRow, UltraGridRow> rows = new Dictionary<DataGridViewRow, UltraGridRow>();

        public UltraGrid()
        {
            View = new DataGridView
            {
                Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersVisible = false,
                AutoGenerateColumns = true, BackgroundColor = SystemColors.Window
            };
            DisplayLayout = new UltraGridLayout(this);
            Selected = new Selected(this);
            Rows = new RowsCollection(this);
            Controls.Add(View);
            View.DataBindingComplete += (s, e) => { rows.Clear(); DisplayLayout.Bands[0].SyncColumns(); ApplyLayout(); View.ClearSelection(); };
            // Rows start unselected, also once the view is shown and makes its first cell current.
            View.HandleCreated += (s, e) => View.BeginInvoke((Action)(() => { if (!View.IsDisposed) { View.ClearSelection(); } }));
            View.CellClick += (s, e) =>
            {
                if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
                var row = RowOf(View.Rows[e.RowIndex]);
                ClickCell?.Invoke(this, new ClickCellEventArgs(new UltraGridCell(row, View.Rows[e.RowIndex].Cells[e.ColumnIndex])));
            };
            // A rebuilt row list (a reset of the bound list, as AcceptChanges after a row moved out) leaves no row selected:
            // the view's selecting of the row it makes current right after is undone.
            bool rebuilt = false;
            View.Rows.CollectionChanged += (s, e) =>
            {
                if (e.Action != System.ComponentModel.CollectionChangeAction.Refresh) return;
                rebuilt = true;
                if (View.IsHandleCreated) View.BeginInvoke((Action)(() => rebuilt = false));
            };
            View.SelectionChanged += (s, e) => { if (rebuilt) { rebuilt = false; View.ClearSelection(); } };
            View.SelectionChanged += (s, e) => AfterSelectChange?.Invoke(this, new AfterSelectChangeEventArgs(typeof(UltraGridRow)));
            View.CellFormatting += (s, e) =>
            {
                if (e.RowIndex < 0 || !rows.TryGetValue(View.Rows[e.RowIndex], out var r)) return;
                if (!r.Appearance.BackColor.IsEmpty) e.CellStyle.BackColor = r.Appearance.BackColor;
                if (!r.Appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = r.Appearance.ForeColor;
                if (r.Appearance.FontData.Strikeout == DefaultableBoolean.True || r.Appearance.FontData.Bold == DefaultableBoolean.True)
                    e.CellStyle.Font = r.Appearance.FontData.Apply(e.CellStyle.Font ?? View.Font);
            };
            View.KeyDown += (s, e) => OnKeyDown(e);
            View.LostFocus += (s, e) => OnLostFocus(e);
            View.DoubleClick += (s, e) => OnDoubleClick(e);
            View.MouseDown += (s, e) => OnMouseDown(e);
        }

        internal DataGridView View { get; }
        public UltraGridLayout DisplayLayout { get; }
        public Selected Selected { get; }
        public RowsCollection Rows { get; }
        private object dataSource;
        /// <summary>A DataTable, DataView or DataSet; of a DataSet the first table that is no relation's child is band 0.</summary>
        public object DataSource
        {
            get => dataSource;
            set
            {
                rows.Clear();
                dataSource = value;
                if (value is System.Data.DataSet ds)
                {
                    System.Data.DataTable top = null;
                    foreach (System.Data.DataTable t in ds.Tables)
                        if (t.ParentRelations.Count == 0) { top = t; break; }
                    View.DataSource = top ?? (ds.Tables.Count > 0 ? ds.Tables[0] : null);
                }
                else View.DataSource = value;
            }
        }

        public UltraGridRow ActiveRow
        {
            get => View.CurrentRow == null ? null : RowOf(View.CurrentRow);
            set
            {
                if (value == null) { View.CurrentCell = null; View.ClearSelection(); }
                else View.CurrentCell = value.GridRow.Cells[0];
            }
        }

        public event ClickCellEventHandler ClickCell;
        public event AfterSelectChangeEventHandler AfterSelectChange;

        internal UltraGridRow RowOf(DataGridViewRow r)
        {
            if (!rows.TryGetValue(r, out var u)) rows[r] = u = new UltraGridRow(this, r);
            return u;
        }

        private void ApplyLayout()
        {
            var o = DisplayLayout.Override;
            View.MultiSelect = o.SelectTypeRow == SelectType.Extended || o.SelectTypeRow == SelectType.ExtendedAutoDrag || o.SelectTypeRow == SelectType.Default;
            View.ReadOnly = o.AllowUpdate == DefaultableBoolean.False || o.CellClickAction == CellClickAction.RowSelect || View.ReadOnly;
            View.AutoSizeColumnsMode = DisplayLayout.AutoFitStyle == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            if (DisplayLayout.AutoFitStyle == AutoFitStyle.ExtendLastColumn && View.Columns.Count > 0)
            {
                DataGridViewColumn last = View.Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None);
                if (last != null) last.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x7) { View.Focus(); return; }
            base.WndProc(ref m);
        }
    }
}
