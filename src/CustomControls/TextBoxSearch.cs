using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Search;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// A text box that picks a row of a searchable data set: the text shows the row, SelectedKey
    /// holds its primary key. The rows come from the search set in mDataSearch, made from the
    /// lookup named by DataSetName ("DataSet" or "DataSet-TABLE") or by the search panel. Typing a text that matches one row's display
    /// text selects that row.
    /// </summary>
    public class TextBoxSearch : TextBox
    {
        /// <summary>A field of a search panel: its column, caption, and a fixed or control-given value.</summary>
        public class FieldEntry
        {
            public string FieldName = "";
            public string DisplayName = "";
            public string FixedValue = "";
            public string DynamicField = "";
            /// <summary>Width of the field's column in the search results.</summary>
            public int Width = 100;

            public FieldEntry()
            {
            }

            public FieldEntry(string fieldName, string displayName)
            {
                FieldName = fieldName;
                DisplayName = displayName;
            }
        }

        /// <summary>A search panel file: the data set it searches, its criteria and its result columns.</summary>
        public class SearchPanelInfo
        {
            public string Title = "";
            public string DataSetName = "";
            public FieldEntry[] SearchFields = new FieldEntry[0];
            public FieldEntry[] ResultFields = new FieldEntry[0];
        }

        /// <summary>When set, keys that are not found in the search set raise no warning.</summary>
        public static bool SupressWarning = false;

        private object mSelectedKey = null;
        private bool mBlnSettingText = false;
        private decimal mResourceTypeKey = decimal.MinValue;
        private List<decimal> mSpsCodeKeys = null;
        private List<decimal> mModalityKeys = null;

        public IDataSetSearch mDataSearch = null;
        public DataGridBrowserColumn mDgBrowserColumn = null;
        public bool SetValueResult = true;
        public bool DisableLostFocus = false;

        public event EventHandler SelectedKeyChanged;
        /// <summary>Raised when the user (not the code) changed the selection.</summary>
        public event EventHandler SelectionManuallyChanged;

        private string mDataSetName = "";
        private string mSearchPanel = "";
        private bool mBlnSearchMade = false;

        /// <summary>The searched data set, "DataSet" or "DataSet-TABLE"; without it, the search panel's.</summary>
        [DefaultValue("")]
        public string DataSetName
        {
            get { return mDataSetName; }
            set { mDataSetName = value; DropSearch(); }
        }

        /// <summary>The search panel: the configuration file SearchPanel + ".dws.xml" (a SearchPanelInfo).</summary>
        [DefaultValue("")]
        public string SearchPanel
        {
            get { return mSearchPanel; }
            set { mSearchPanel = value; DropSearch(); }
        }
        [DefaultValue(null)] public string SearchControl { get; set; }
        public Popup.ePlacement PopupPlacement { get; set; }
        [DefaultValue(false)] public bool TouchScreenEnhanced { get; set; }
        [DefaultValue(null)] public string SpecialKeyHandling { get; set; }
        /// <summary>Comma-separated columns whose values make up a row's display text.</summary>
        [DefaultValue("")] public string TypeAheadFields { get; set; } = "";
        [DefaultValue(true)] public bool TypeAheadEnabled { get; set; } = true;
        [DefaultValue(0)] public int AlternateWidth { get; set; }
        [DefaultValue(false)] public bool AllowDefaultsToAddInactiveItems { get; set; }
        [DefaultValue(null)] public string AuthorizationForAddition { get; set; }
        [DefaultValue(null)] public string DataWindowContainerForAddition { get; set; }
        [DefaultValue("")] public string CriteriaFilter { get; set; } = "";
        [DefaultValue(false)] public bool DisableSearch { get; set; }
        [DefaultValue("{0}")] public string DisplayFormat { get; set; } = "{0}";
        /// <summary>In a grid of person references, limits the search to the row's reference type.</summary>
        [DefaultValue(false)] public bool FilterByPersonReferenceTypeKey { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedKey
        {
            get { return mSelectedKey; }
            set
            {
                if (Equals(mSelectedKey, value))
                    return;
                mSelectedKey = value;
                if (SelectedKeyChanged != null)
                    SelectedKeyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The key of the selected row; without a selection, the key of the one row whose
        /// display text is the text typed. Setting it selects that row and shows its text.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedKeyResolved
        {
            get
            {
                if (mSelectedKey != null || Text.Trim().Length == 0)
                    return mSelectedKey;
                DataRow row = FindRowByText(Text.Trim());
                return row == null ? null : row[KeyColumn(row.Table)];
            }
            set
            {
                object key = value == DBNull.Value || value is Skip ? null : value;
                DataRow row = key == null ? null : FindRowByKey(key);
                // The key is in place before the text changes, so TextChanged handlers (the
                // controls linked to this box) read the new selection.
                bool changed = !Equals(mSelectedKey, key);
                mSelectedKey = key;
                mBlnSettingText = true;
                try
                {
                    Text = row != null ? DisplayText(row) : key == null ? "" : key.ToString();
                }
                finally
                {
                    mBlnSettingText = false;
                }
                SetValueResult = key == null || row != null || SearchTable() == null;
                if (changed && SelectedKeyChanged != null)
                    SelectedKeyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>The selected row of the search set, or null.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataRow SelectedDataView
        {
            get { return mSelectedKey == null ? null : FindRowByKey(mSelectedKey); }
        }

        /// <summary>Starts the next search afresh: drops the search set's cached filter.</summary>
        public void ResetSearchPage()
        {
            if (mDataSearch != null)
                mDataSearch.ResetData();
        }

        /// <summary>Limits the search to resources of a type, optionally for procedures and modalities.</summary>
        public void SetResourceTypeFilter(decimal resourceTypeKey, List<decimal> spsCodeKeys, List<decimal> modalityKeys = null)
        {
            mResourceTypeKey = resourceTypeKey;
            mSpsCodeKeys = spsCodeKeys;
            mModalityKeys = modalityKeys;
            if (mDataSearch != null)
                mDataSearch.ModifyFilter(resourceTypeKey, spsCodeKeys, modalityKeys);
        }

        public void SetResourceTypeFilter(decimal resourceTypeKey)
        {
            mResourceTypeKey = resourceTypeKey;
            if (mDataSearch != null)
                mDataSearch.ModifyFilter(resourceTypeKey);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (mBlnSettingText || !TypeAheadEnabled || DisableSearch)
                return;
            DataRow row = Text.Trim().Length == 0 ? null : FindRowByText(Text.Trim());
            object key = row == null ? null : row[KeyColumn(row.Table)];
            if (!Equals(key, mSelectedKey))
            {
                SelectedKey = key;
                if (SelectionManuallyChanged != null)
                    SelectionManuallyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Opens the search popup (oth1) on the search set with the search panel's criteria and
        /// result columns, at the PopupPlacement corner of the box; the row selected there becomes
        /// the selection. F2 in the box opens it too. Returns null when there is nothing to search.
        /// </summary>
        public oth1 ShowSearch()
        {
            if (DisableSearch || SearchTable() == null)
                return null;
            SearchPanelInfo panel = GetSearchPanelInfo() ?? new SearchPanelInfo();
            oth1 search = new oth1();
            PopupForm popup = new PopupForm { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.Manual, ShowInTaskbar = false };
            popup.Controls.Add(search);
            search.Init(panel.Title, mDataSearch, panel.SearchFields, panel.ResultFields, TouchScreenEnhanced, DataWindowContainerForAddition, AuthorizationForAddition);
            if (AlternateWidth > 0)
                search.Width = AlternateWidth;
            popup.ClientSize = search.Size;
            Rectangle box = RectangleToScreen(ClientRectangle);
            bool above = PopupPlacement == Popup.ePlacement.TopLeft || PopupPlacement == Popup.ePlacement.TopRight;
            bool right = PopupPlacement == Popup.ePlacement.BottomRight || PopupPlacement == Popup.ePlacement.TopRight;
            popup.Location = new Point(right ? box.Right - popup.Width : box.Left, above ? box.Top - popup.Height : box.Bottom);
            search.RowSelected += Search_RowSelected;
            popup.Show(FindForm());
            return search;
        }

        private void Search_RowSelected(object sender, EventArgs e)
        {
            DataGrid grid = (DataGrid)sender;
            DataRowView row = ((CurrencyManager)grid.BindingContext[grid.DataSource]).Current as DataRowView;
            if (row == null)
                return;
            SelectedKeyResolved = row[KeyColumn(row.Row.Table)];
            if (SelectionManuallyChanged != null)
                SelectionManuallyChanged(this, EventArgs.Empty);
            ((PopupForm)grid.FindForm()).DoClose();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.F2 && !e.Handled)
            {
                e.Handled = ShowSearch() != null;
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            if (!DisableLostFocus)
                base.OnLostFocus(e);
        }

        private void DropSearch()
        {
            mDataSearch = null;
            mBlnSearchMade = false;
        }

        /// <summary>The search panel's definition, or null when it has none.</summary>
        public SearchPanelInfo GetSearchPanelInfo()
        {
            if (string.IsNullOrEmpty(SearchPanel))
                return null;
            byte[] file = RISDataStore.getInstance().getConfigurationFile(SearchPanel + ".dws.xml", -1);
            if (file == null)
                return null;
            using (MemoryStream stream = new MemoryStream(file))
                return (SearchPanelInfo)new XmlSerializer(typeof(SearchPanelInfo)).Deserialize(stream);
        }

        /// <summary>
        /// Makes the search set once, when first needed (the box's handle made, a key or text
        /// resolved): the lookup named by DataSetName or the search panel, joined on its primary
        /// table (the named table, else the set's first primary table).
        /// </summary>
        private void MakeSearch()
        {
            mBlnSearchMade = true;
            string name = DataSetName;
            if (string.IsNullOrEmpty(name))
            {
                SearchPanelInfo panel = GetSearchPanelInfo();
                name = panel == null ? "" : panel.DataSetName;
            }
            string table = null;
            int dash = name.IndexOf('-');
            if (dash > -1)
            {
                table = name.Substring(dash + 1).Trim();
                name = name.Substring(0, dash).Trim();
            }
            if (name.Length == 0 || !RISDataStore.getInstance().IsLookupTable(name))
                return;
            DataSet ds = RISDataStore.getInstance().getLookupTable(name);
            DataTable primary = table != null && ds.Tables.Contains(table) ? ds.Tables[table] : BaseDataSetSearch.GetPrimaryTables(ds)[0];
            mDataSearch = BaseDataSetSearch.GetInstance(ds, primary);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (!DesignMode && !mBlnSearchMade)
                MakeSearch();
        }

        private DataTable SearchTable()
        {
            if (mDataSearch == null && !mBlnSearchMade)
                MakeSearch();
            DataSet ds = mDataSearch == null ? null : mDataSearch.GetOrigDataSet();
            return ds == null || ds.Tables.Count == 0 ? null : ds.Tables[0];
        }

        private static string KeyColumn(DataTable dt)
        {
            return dt.PrimaryKey.Length > 0 ? dt.PrimaryKey[0].ColumnName : dt.Columns[0].ColumnName;
        }

        private string DisplayText(DataRow row)
        {
            List<object> values = new List<object>();
            foreach (string field in (TypeAheadFields ?? "").Split(','))
            {
                if (field.Trim().Length > 0 && row.Table.Columns.Contains(field.Trim()))
                    values.Add(row[field.Trim()]);
            }
            if (values.Count == 0)
            {
                foreach (string col in new[] { "DESCRIPTION", "DISPLAY_NAME", "NAME", "CODE" })
                {
                    if (row.Table.Columns.Contains(col))
                    {
                        values.Add(row[col]);
                        break;
                    }
                }
            }
            if (values.Count == 0)
                values.Add(row[KeyColumn(row.Table)]);
            try
            {
                return string.Format(string.IsNullOrEmpty(DisplayFormat) ? "{0}" : DisplayFormat, values.ToArray());
            }
            catch (FormatException)
            {
                return string.Join(" ", values);
            }
        }

        private DataRow FindRowByKey(object key)
        {
            DataTable dt = SearchTable();
            if (dt == null)
                return null;
            string keyText = key.ToString();
            string keyColumn = KeyColumn(dt);
            foreach (DataRow row in dt.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row[keyColumn].ToString() == keyText)
                    return row;
            }
            return null;
        }

        private DataRow FindRowByText(string text)
        {
            DataTable dt = SearchTable();
            if (dt == null)
                return null;
            DataRow found = null;
            foreach (DataRow row in dt.Rows)
            {
                if (row.RowState == DataRowState.Deleted || !string.Equals(DisplayText(row), text, StringComparison.OrdinalIgnoreCase))
                    continue;
                if (found != null)
                    return null;
                found = row;
            }
            return found;
        }
    }
}
