// Stand-in for Infragistics.Win.UltraWinListView (Infragistics WinForms suite): a details list view of
// keyed items with sub-item columns, over the WinForms ListView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListView
{
    public enum SelectionType { Default, None, Single, Extended }
    public enum Sorting { None, Ascending, Descending }
    public enum UltraListViewStyle { Details, List, Icons, Tiles, Thumbnails }

    public class UltraListViewItemSettings
    {
        internal UltraListView View { get; set; }
        public DefaultableBoolean AllowEdit { get; set; }
        public bool HideSelection { get => View.Inner.HideSelection; set => View.Inner.HideSelection = value; }
        /// <summary>
        /// Only Extended gives multiple selection here; None and Default both give single
        /// selection, unlike the real list view, where None turns selection off.
        /// </summary>
        public SelectionType SelectionType { get => View.Inner.MultiSelect ? SelectionType.Extended : SelectionType.Single; set => View.Inner.MultiSelect = value == SelectionType.Extended; }
    }

    public class UltraListViewDetailsViewSettings
    {
        public Size ColumnHeaderImageSize { get; set; }
    }

    public class UltraListViewColumnBase
    {
        internal ColumnHeader Header { get; } = new ColumnHeader();
        public string Key { get; set; }
        public string Text { get => Header.Text; set => Header.Text = value; }
        public int Width { get => Header.Width; set => Header.Width = value; }
        public DefaultableBoolean ShowSortIndicators { get; set; }
    }

    public class UltraListViewMainColumn : UltraListViewColumnBase
    {
        internal UltraListView View { get; set; }
        private Sorting sorting;
        public Sorting Sorting
        {
            get => sorting;
            set { sorting = value; View.Inner.Sorting = value == Sorting.Ascending ? SortOrder.Ascending : value == Sorting.Descending ? SortOrder.Descending : SortOrder.None; }
        }
    }

    public class UltraListViewSubItemColumn : UltraListViewColumnBase
    {
        public UltraListViewSubItemColumn() { }
        public UltraListViewSubItemColumn(string key) { Key = key; Text = key; }
    }

    public class UltraListViewSubItemColumnsCollection : IEnumerable<UltraListViewSubItemColumn>
    {
        private readonly UltraListView view;
        private readonly List<UltraListViewSubItemColumn> columns = new List<UltraListViewSubItemColumn>();
        internal UltraListViewSubItemColumnsCollection(UltraListView view) { this.view = view; }
        public int Count => columns.Count;
        public UltraListViewSubItemColumn this[int index] => columns[index];
        public void AddRange(UltraListViewSubItemColumn[] range) { foreach (var c in range) { columns.Add(c); view.Inner.Columns.Add(c.Header); } }
        internal int IndexOf(string key) => columns.FindIndex(c => c.Key == key);
        public IEnumerator<UltraListViewSubItemColumn> GetEnumerator() => columns.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => columns.GetEnumerator();
    }

    public class UltraListViewSubItem
    {
        private readonly ListViewItem.ListViewSubItem sub;
        private object value;
        internal UltraListViewSubItem(ListViewItem.ListViewSubItem sub) { this.sub = sub; }
        public object Value { get => value; set { this.value = value; sub.Text = value?.ToString() ?? ""; } }
    }

    public class UltraListViewSubItemsCollection
    {
        private readonly UltraListViewItem item;
        internal UltraListViewSubItemsCollection(UltraListViewItem item) { this.item = item; }
        public UltraListViewSubItem this[int index] => item.SubItem(index);
        public UltraListViewSubItem this[string key] => item.SubItem(item.View.SubItemColumns.IndexOf(key));
    }

    public class UltraListViewItem
    {
        private readonly Dictionary<int, UltraListViewSubItem> subItems = new Dictionary<int, UltraListViewSubItem>();
        internal UltraListViewItem(UltraListView view, ListViewItem item) { View = view; Item = item; item.Tag = this; SubItems = new UltraListViewSubItemsCollection(this); }
        internal UltraListView View { get; }
        internal ListViewItem Item { get; }
        public string Key { get => Item.Name; set => Item.Name = value; }
        public string Text { get => Item.Text; set => Item.Text = value; }
        public object Value { get => Item.Text; set => Item.Text = value?.ToString(); }
        public object Tag { get; set; }
        public UltraListViewSubItemsCollection SubItems { get; }
        internal UltraListViewSubItem SubItem(int index)
        {
            if (index < 0) throw new ArgumentOutOfRangeException(nameof(index));
            if (!subItems.TryGetValue(index, out var s))
            {
                while (Item.SubItems.Count <= index + 1) Item.SubItems.Add("");
                subItems[index] = s = new UltraListViewSubItem(Item.SubItems[index + 1]);
            }
            return s;
        }
    }

    public class UltraListViewItemsCollection : IEnumerable<UltraListViewItem>
    {
        private readonly UltraListView view;
        internal UltraListViewItemsCollection(UltraListView view) { this.view = view; }
        public int Count => view.Inner.Items.Count;
        public UltraListViewItem this[int index] => (UltraListViewItem)view.Inner.Items[index].Tag;
        public UltraListViewItem this[string key] => (UltraListViewItem)view.Inner.Items[key]?.Tag;
        public UltraListViewItem Add(string key, object value)
        {
            var li = new ListViewItem(value?.ToString() ?? "") { Name = key };
            var u = new UltraListViewItem(view, li);
            view.Inner.Items.Add(li);
            return u;
        }
        public void Clear() => view.Inner.Items.Clear();
        public IEnumerator<UltraListViewItem> GetEnumerator() { foreach (ListViewItem i in view.Inner.Items) yield return (UltraListViewItem)i.Tag; }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraListViewSelectedItemsCollection : IEnumerable<UltraListViewItem>
    {
        private readonly UltraListView view;
        internal UltraListViewSelectedItemsCollection(UltraListView view) { this.view = view; }
        // Read from the items' own flags: the WinForms selected collection is empty until the view has a handle.
        private List<UltraListViewItem> Selected()
        {
            var l = new List<UltraListViewItem>();
            foreach (ListViewItem i in view.Inner.Items) if (i.Selected) l.Add((UltraListViewItem)i.Tag);
            return l;
        }
        public int Count => Selected().Count;
        public UltraListViewItem this[int index] => Selected()[index];
        public void Add(UltraListViewItem item) { item.Item.Selected = true; }
        public void Clear() { foreach (ListViewItem i in view.Inner.Items) i.Selected = false; }
        public IEnumerator<UltraListViewItem> GetEnumerator() => Selected().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A list of keyed items shown in a WinForms ListView: the main column, then sub-item columns.</summary>
    public class UltraListView : Control, System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        internal ListView Inner { get; } = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true, MultiSelect = false };

        public UltraListView()
        {
            Controls.Add(Inner);
            MainColumn = new UltraListViewMainColumn { View = this };
            Inner.Columns.Add(MainColumn.Header);
            ItemSettings = new UltraListViewItemSettings { View = this };
            Items = new UltraListViewItemsCollection(this);
            SelectedItems = new UltraListViewSelectedItemsCollection(this);
            SubItemColumns = new UltraListViewSubItemColumnsCollection(this);
            Inner.DoubleClick += (s, e) => OnDoubleClick(e);
            Inner.SelectedIndexChanged += (s, e) => ItemSelectionChanged?.Invoke(this, EventArgs.Empty);
        }
        public UltraListViewMainColumn MainColumn { get; }
        public UltraListViewItemSettings ItemSettings { get; }
        public UltraListViewDetailsViewSettings ViewSettingsDetails { get; } = new UltraListViewDetailsViewSettings();
        public UltraListViewItemsCollection Items { get; }
        public UltraListViewSelectedItemsCollection SelectedItems { get; }
        public UltraListViewSubItemColumnsCollection SubItemColumns { get; }
        public event EventHandler ItemSelectionChanged;
        private UltraListViewStyle view;
        public UltraListViewStyle View
        {
            get => view;
            // Icons, Tiles and Thumbnails all become the WinForms large-icon view here, whereas
            // the real control draws each of these styles in its own way.
            set { view = value; Inner.View = value == UltraListViewStyle.Details ? System.Windows.Forms.View.Details : value == UltraListViewStyle.List ? System.Windows.Forms.View.List : System.Windows.Forms.View.LargeIcon; }
        }
    }
}
