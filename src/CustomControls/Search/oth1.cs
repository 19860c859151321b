/*
 * Provides a search panel that turns up to six field entries into labelled filter editors, runs an
 * AND search through an IDataSetSearch, and shows the matches in a read-only DataGrid. Init must
 * run first: it lays out the panels, builds each editor through SetFilter, and sets up the grid
 * columns. Each editor's Tag holds a SearchFilter in mFilterValues, and its change handler writes
 * that filter's Value. btnSearch_Click gathers those filters, plus the hidden fixed and dynamic
 * fields, and binds the returned view. A double click or OK raises RowSelected. The optional New
 * button lays an add form over the grid, and OK then saves it to the lookup store and reloads the
 * grid before raising RowSelected.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.Misc;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Utils.QuickKeys;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using System.IO;
using Velneto.RISr2.r2Common.Login;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Search.DynamicFilters;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Search
{
    /// <summary>
    /// Summary description for oth1.
    /// </summary>
    public class oth1 : DataWindow

    {


        #region Enhancement Code
        /// <summary>
        /// Raised with the grid as sender and null event args, from a left double click on a row or
        /// cell and from OK when the currency position is not negative; handlers read the chosen
        /// row from the grid's current position.
        /// </summary>
        public event EventHandler RowSelected;

        /// <summary>
        /// Control used to change page up function
        /// </summary>
        private System.Windows.Forms.Button btnPageUp;

        /// <summary>
        /// Control used to change page down function
        /// </summary>
        private System.Windows.Forms.Button btnPageDown;
        /// <summary>
        /// Shown only when Init received a non-empty dwcForAdd, hidden while the add form covers
        /// the grid, and shown again whenever that form is removed.
        /// </summary>
        private System.Windows.Forms.Button btnNew;
        /// <summary>
        /// Only its file name without the extension is used; buttonNew_Click appends it to
        /// "DataWindow.dwc." to look up the cached container.
        /// </summary>
        private string mDWCForAdd;
        /// <summary>
        /// Copied into btnNew.AccessibleName before AuthorizationManager.ApplySecurity runs on the
        /// button.
        /// </summary>
        private string mAuthForAdd;

        #endregion
        /// <summary>
        /// Holds the result grid and, while an entry is being added, the add form on top of it;
        /// AdjustToPanel moves it under the criteria group box.
        /// </summary>
        private System.Windows.Forms.Panel pnlGridDw;
        /// <summary>
        /// The add form counts as open only while its Parent is non-null; Reset, Cancel and OK all
        /// test Parent before touching it.
        /// </summary>
        private DWContainer _dataWindowForAdd;
        public System.Windows.Forms.GroupBox gbxSearchCriteria;
        public System.Windows.Forms.Button btnReset;
        public System.Windows.Forms.Button btnSearch;
        public System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Panel pnl1;
        private System.Windows.Forms.Panel pnl3;
        private System.Windows.Forms.Panel pnl2;
        private System.Windows.Forms.Panel pnl4;
        private System.Windows.Forms.Panel pnl6;
        private System.Windows.Forms.Panel pnl5;

        /// <summary>
        /// Has one table style, created in the constructor; Init, btnSearch_Click and
        /// SearchBase_RowHeaderWidthChanged all work with TableStyles[0].
        /// </summary>
        public System.Windows.Forms.DataGrid grdResults;
        /// <summary>
        /// A DataSet.Clone of the lookup data set behind the grid, so it has the structure and no
        /// rows; OK saves only the add-form data set whose name matches this one.
        /// </summary>
        public System.Data.DataSet lookupForChanges;

        /// <summary>
        /// Nothing happens when Init removed the table style because no result fields were given,
        /// or when no search source was supplied.
        /// </summary>
        private void btnSearch_Click(object sender, System.EventArgs e)
        {
            if(grdResults.TableStyles.Count == 0)
                return;

            if(mDataSetSearch == null)
                return;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                List<SearchFilter> lstSearch = new List<SearchFilter>();
                DataView dView = null;
                // Slots that SetFilter never filled stay null and are skipped; the rest are
                // searched as prefix matches only when their value has non-blank text.
                foreach (SearchFilter sf in mFilterValues)
                {
                    if(sf != null && sf.Value.ToString().Trim().Length > 0)
                    {
                        sf.Operation = SearchFilter.OperationType.StartsWith;
                        lstSearch.Add(sf);
                    }
                }
                // A non-blank FixedValue takes priority over DynamicField; either becomes a
                // comma-separated "like one of" filter the user never sees.
                foreach (TextBoxSearch.FieldEntry field in mFixedValueFields)
                {
                    if (field == null)
                        continue;
                    if (field.FixedValue != null && field.FixedValue.Trim() != "")
                    {
                        lstSearch.Add(new SearchFilter() { Operation = SearchFilter.OperationType.LikeOneOfCommaSeperated, Value = field.FixedValue, ColumnName = field.FieldName });
                    }
                    else if (!string.IsNullOrEmpty(field.DynamicField))
                    {
                        //handle dynamic fields
                        DynamicFilter dynamicFilter = DynamicFilterFactory.GetFilter(field.DynamicField);
                        // A dynamic field name the factory cannot resolve adds no filter.
                        if (dynamicFilter == null)
                            continue;
                        SearchFilter sf = new SearchFilter()
                        {
                            ColumnName = field.FieldName,
                            Operation = SearchFilter.OperationType.LikeOneOfCommaSeperated,
                            Value = dynamicFilter.StringDelimted(",")
                        };
                        lstSearch.Add(sf);
                    }
                }
                // All filters are combined in one call; binding the returned view raises
                // grdResults_DataSourceChanged, which hooks the position handler for the new
                // source.
                dView = mDataSetSearch.DoAndSearchActive(lstSearch.ToArray());
                grdResults.DataSource = dView;

                // Selecting and focusing the first match makes OK the accept button through
                // grdResults_Enter, so Enter then picks that row.
                if (((DataView)grdResults.DataSource).Count > 0)
                {
                    grdResults.Select(0);
                    grdResults.Focus();
                }

            }
            finally
            {
                // Runs even when the search throws, so the wait cursor is always cleared.
                Cursor.Current = Cursors.Default;
            }
            
        }

        /// <summary>
        /// Layout changes here are relative to the current sizes and positions (heights and tops
        /// are increased, not assigned), and the search source, filter slots, fixed fields, grid
        /// columns and New button are all set up from the arguments.
        /// </summary>
        public void Init(string strSearchName, IDataSetSearch search, TextBoxSearch.FieldEntry[] searchFields, TextBoxSearch.FieldEntry[] resultFields, bool blnTouchScreenEnhanced, string dwcForAdd, string authForAdd)
        {

            // In touch mode each of the six panels grows by 5 and panel n (counting from 0) moves
            // down 5*n, so they stay stacked without overlap; for example pnl2 becomes 53 to 80
            // and pnl3 starts at 70+10=80 with height 27.
            if (blnTouchScreenEnhanced)
            {
                btnSearch.Location = new System.Drawing.Point(291, 12);
                btnReset.Location = new System.Drawing.Point(291, 51);
                btnSearch.Height = 33;
                btnReset.Height = 33;
                btnClose.Height = 40;
                btnSelect.Height = 40;
                grdResults.PreferredRowHeight = 40;
                int intIncrease = 5;
                pnl1.Height += intIncrease;
                pnl2.Height += intIncrease;
                pnl3.Height += intIncrease;
                pnl4.Height += intIncrease;
                pnl5.Height += intIncrease;
                pnl6.Height += intIncrease;
                pnl2.Top += intIncrease;
                pnl3.Top += intIncrease * 2;
                pnl4.Top += intIncrease * 3;
                pnl5.Top += intIncrease * 4;
                pnl6.Top += intIncrease * 5;
                btnPageDown.Visible = true;
                btnPageUp.Visible = true;
            }
            else
            {
                // In normal mode Cancel and OK move down 20 and the grid grows 20 taller instead.
                btnClose.Location = new System.Drawing.Point(btnClose.Location.X, btnClose.Location.Y + 20);
                btnSelect.Location = new System.Drawing.Point(btnSelect.Location.X, btnSelect.Location.Y + 20);
                grdResults.Height += 20;
            }

            // With no search source only the layout above is applied; filters, columns, data
            // binding and the New button stay as designed.
            if(search == null)
                return;

            mDataSetSearch = search;
            
            //Find the maximum desired column width for this searchbox
            int max = 0;
            // Measures the labels of the same first six visible fields that the second pass
            // places, skipping fixed and dynamic ones; max becomes the widest width truncated plus
            // 1, for example 73.4 gives 74.
            int i=0;
            foreach (TextBoxSearch.FieldEntry field in searchFields)
            {
                if((field.FixedValue != null && field.FixedValue.Trim().Length > 0) || !string.IsNullOrEmpty(field.DynamicField))
                    continue;
                if(i < 6)
                {
                    SizeF size;
                    using (Graphics g = Graphics.FromHwnd(this.Handle))
                        size = g.MeasureString(field.DisplayName, this.pnl1.Font);
                    if(size.Width >= max)
                        max = (int)size.Width + 1;
                    i++;
                }
            }

            // Fixed and dynamic fields are all kept for the search however many there are, while
            // visible fields fill slots 0 to 5 in order and any beyond six get no editor.
            List<TextBoxSearch.FieldEntry> fixedPutIn = new List<TextBoxSearch.FieldEntry>();
            i = 0;
            foreach (TextBoxSearch.FieldEntry field in searchFields)
            {
                if ((field.FixedValue != null && field.FixedValue.Trim() != "") || !string.IsNullOrEmpty(field.DynamicField))
                {
                    fixedPutIn.Add(field);
                }
                else if (i < 6)
                {
                    SetFilter(i, field.DisplayName, field.FieldName, max);
                    i++;
                }
            }

            // The group box and grid are resized only when three or more slots are used; for
            // example with four, pnl4 ends at 92+22=114, so the box becomes 122 high.
            if (i > 2)
                //Adjust panel positions
                AdjustToPanel(GetPanelAt(i - 1));

            // The header text and its colours are changed only for a non-blank search name;
            // otherwise the designer caption stays.
            if(strSearchName.Trim().Length > 0)
            {
                this.gbxSearchCriteria.Text = strSearchName;
                this.groupBoxEnhancements1.SetBorderColor(this.gbxSearchCriteria, Color.DarkGray);
                this.groupBoxEnhancements1.SetHeaderFontColor(this.gbxSearchCriteria, Color.MidnightBlue);
                this.fieldInfoProvider.SetRuntimeEnhance(this.gbxSearchCriteria, true);
            }

            // Unused slots are hidden by passing a null label, and their mFilterValues entries
            // stay null.
            while (i < 6)
            {
                SetFilter(i, null, null, 0);
                i++;
            }

            // Kept for btnSearch_Click, which turns these into hidden filters on every search.
            mFixedValueFields = fixedPutIn.ToArray();

            // The style applies only when its mapping name equals the bound table's name, so it is
            // taken from the search source's original table.
            this.grdResults.TableStyles[0].MappingName = search.GetOrigDataSet().Tables[0].TableName;
            // The control width is rebuilt from 50 plus each column width but never made narrower;
            // for example columns of 100 and 150 give 300, so an old width of 463 is kept.
            if (resultFields.Length > 0)
            {
                int oldWidth = this.Width;
                this.Width = 50;
                foreach (TextBoxSearch.FieldEntry result in resultFields)
                {
                    // Setup columns
                    int index = grdResults.TableStyles[0].GridColumnStyles.Add(new DataGridTextBoxColumn());
                    this.grdResults.TableStyles[0].GridColumnStyles[index].HeaderText = result.DisplayName;
                    this.grdResults.TableStyles[0].GridColumnStyles[index].MappingName = result.FieldName;
                    this.grdResults.TableStyles[0].GridColumnStyles[index].Width = result.Width;
                    this.Width += result.Width;
                    // required to get the value of a column withod getting an exception
                    this.grdResults.TableStyles[0].GridColumnStyles[index].NullText = "";

                }
                if (this.Width < oldWidth) this.Width = oldWidth;
            }
            else
            {
                // Without result columns the style is removed, which makes btnSearch_Click return
                // at once and leaves the grid unbound here.
                this.grdResults.TableStyles.Clear();
            }
            if (blnTouchScreenEnhanced && grdResults.TableStyles.Count > 0)
            {
                this.grdResults.TableStyles[0].PreferredRowHeight = 40;
            }
            if (grdResults.TableStyles.Count > 0)
            {
                // Binding the empty set shows the column headers before any search and raises
                // grdResults_DataSourceChanged.
                grdResults.DataSource = search.GetEmptyDataSet();
            }
            grdResults.Tag = "NA";
            grdResults.AllowNavigation = false;

            RuntimeConfigurableControlEnhancement.DoEnhancement(this, this);
            mDWCForAdd = dwcForAdd;
            mAuthForAdd = authForAdd;
            // The New button depends only on an add form being named; the authorization name is
            // applied only when both values are present.
            btnNew.Visible = !String.IsNullOrEmpty(this.mDWCForAdd);
            if (!String.IsNullOrEmpty(authForAdd) && btnNew.Visible)
            {
                btnNew.AccessibleName = mAuthForAdd;
                AuthorizationManager.ApplySecurity(btnNew);
            }
        }

        /// <summary>
        /// Picks the first entry with the strictly greatest Width, so ties keep the earliest and
        /// entries of 0 or less are never chosen, then adds inc; for example widths 80, 120, 120
        /// widen the second. Only the FieldEntry changes, so it affects the grid only if Init reads
        /// the array afterwards.
        /// </summary>
        public void WidenLargestColumn(int inc, TextBoxSearch.FieldEntry[] resultFields)
        {
            int max = 0;
            TextBoxSearch.FieldEntry maxField = null;
            foreach (TextBoxSearch.FieldEntry r in resultFields)
            {
                if (r.Width > max)
                {
                    maxField = r;
                    max = r.Width;
                }
            }
            if (maxField != null)
                maxField.Width += inc;
        }

        #region Dynamic Search Code
        /// <summary>
        /// Current dataset for searching, set by call to InitSeach
        /// </summary>
        private IDataSetSearch mDataSetSearch = null;
        /// <summary>
        /// Fields from the FieldEntry array passed in which have a fixed value passed in - assumes, system administered only, key fields not visible
        /// </summary>
        private TextBoxSearch.FieldEntry[] mFixedValueFields = null;
        /// <summary>
        /// Array of search filters which are used for building filters for search.
        /// </summary>
        private SearchFilter[] mFilterValues = new SearchFilter[6];

        #region Controls
        /// <summary>
        /// Adjusts control to align under panel parent
        /// </summary>
        /// <param name="panel">Panel to reference for new location</param>
        private void AdjustToPanel(Panel panel)
        {
            //adjust groupbox
            this.gbxSearchCriteria.Size = new Size(this.gbxSearchCriteria.Size.Width, panel.Location.Y + panel.Height + 8);

            // The group box now ends 8 below the given panel, and the grid panel is moved to 5
            // below the box and shortened by the same amount so its bottom stays put; for example
            // a box of height 122 moves it from 109 to 127 and its height from 235 to 217.
            int intOldTop = pnlGridDw.Location.Y;
            pnlGridDw.Location = new Point(pnlGridDw.Location.X, this.gbxSearchCriteria.Height + this.gbxSearchCriteria.Location.Y + 5);
            pnlGridDw.Height = pnlGridDw.Height - (pnlGridDw.Location.Y - intOldTop);
            // The grid is docked to fill, but its height is set to match as well.
            grdResults.Height = pnlGridDw.Height;
            
        }

        /// <summary>
        /// Returns quietly without a search source or for an index outside 0 to 5. A string column
        /// with MaxLength 1 gets a check box, a decimal column ending in "_KEY" that has a lookup
        /// description gets a drop-down list, and any other column gets a text box.
        /// </summary>
        private void SetFilter(int index, string displayLable, string columnName, int labelWidth)
        {
            try
            {
                if(mDataSetSearch == null)
                    return;
                Panel p = GetPanelAt(index);  
                if(p == null)
                {
                    return;
                }
                if(displayLable == null)
                {
                    p.Visible = false;
                    return;
                }
                p.Visible = true;

                // The filter exists before the column is checked, so a slot for an unknown column
                // is shown with no editor and keeps an empty value that searches skip.
                mFilterValues[index] = new SearchFilter();
                mFilterValues[index].ColumnName = columnName;
                mFilterValues[index].Value = "";

                Control v = null;

                Label l = new Label();
                l.Text = displayLable;
                l.AutoSize = true;
                l.Location = new System.Drawing.Point(0, 3);

                // A PERSON_ID field missing from the table is searched through RESOURCE_ID
                // instead, in both the filter and the editor setup.
                if (!mDataSetSearch.GetOrigDataSet().Tables[0].Columns.Contains(columnName))
                {
                    if (columnName.ToUpper().Equals("PERSON_ID"))
                    {
                        columnName = "RESOURCE_ID";
                        mFilterValues[index].ColumnName = columnName;
                    }
                }

                DataTable dt = mDataSetSearch.GetOrigDataSet().Tables[0];
                if (!dt.Columns.Contains(columnName))
                    return;
                Type colType = dt.Columns[columnName].DataType;
                // DataColumn.MaxLength is -1 when no limit is set, so only columns explicitly
                // limited to 1 become check boxes.
                int colLen = mDataSetSearch.GetOrigDataSet().Tables[0].Columns[columnName].MaxLength;

                // trim length of 1 means checkbox
                if (colType.Equals(typeof(System.String)) && colLen == 1)
                {
                    v = new CheckBox();
                    ((CheckBox)v).CheckAlign = ContentAlignment.MiddleLeft;
                    EventHelper.RegisterEvent(v, "CheckedChanged", new EventHandler(this.DynamicSearchForm_CheckedChanged));

                }
                else if (colType.Equals(typeof(decimal)) && columnName.EndsWith("_KEY"))
                {
                    Combobox c = new Combobox();
                    c.Tag = "InDesigner";
                    this.fieldInfoProvider.SetDataLoadingEnabled(c, false);
                    this.fieldInfoProvider.SetDataSavingEnabled(c, false);
                    this.fieldInfoProvider.SetDataSet(c, mDataSetSearch.GetOrigDataSet().DataSetName);
                    this.fieldInfoProvider.SetDataTable(c, mDataSetSearch.GetOrigDataSet().Tables[0].TableName);
                    this.fieldInfoProvider.SetField(c, columnName);

                    string lookupTableName = this.fieldInfoProvider.GetLookupDesc(c);

                    c.DropDownStyle = ComboBoxStyle.DropDownList;
                    // Without a lookup description the combo box is dropped and the column falls
                    // through to a text box.
                    if (lookupTableName != null && lookupTableName.Length > 0)
                    {
                        v = c;
                        EventHelper.RegisterEvent(c, "SelectionChangeCommitted", new EventHandler(this.cbx_SelectionChangeCommitted));
                        ControlHelper.DoPopulateCombo(c, null, true, this);
                    }
                    c.Tag = "";
                }

                if (v == null)
                {
                    v = new System.Windows.Forms.TextBox();
                    EventHelper.RegisterEvent(v, "TextChanged", new EventHandler(this.valueCtr_TextChanged));

                    // Init makes the page buttons visible before it calls SetFilter, so their
                    // visibility marks touch mode here and turns on the on-screen keyboard type.
                    if (this.btnPageDown.Visible)
                    {
                        this.fieldInfoProvider.SetOnScreenKeyboardType(v, "TEXT");
                    }
                    v.Name = "valCtr"+p.Name;
                }


                // Centres the editor vertically with integer division; for example a 27-high panel
                // and a 20-high editor give a top of 3.
                int top = (int)((p.Height - v.Height) / 2);

                // All editors start 5 past the shared label width and end 5 from the panel edge;
                // for example a 258-wide panel with a label width of 74 gives X 79 and width 174.
                v.Location = new System.Drawing.Point(labelWidth + 5, top);

                v.Width = p.Width - v.Location.X - 5;
                v.Tag = mFilterValues[index];
                p.Controls.Add(l);
                p.Controls.Add(v);
                // The label is then docked to fill and sent behind the editor, so its text stays
                // at the left, centred vertically, while the editor sits on top.
                l.AutoSize = false;
                l.Name = "lbl"+p.Name;
                l.SendToBack();
                l.Dock = DockStyle.Fill;

                l.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

                this.fieldInfoProvider.SetLinkedTo(v, l.Name);

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Stores whatever ControlHelper reads from the combo box as the filter value.
        /// </summary>
        private void cbx_SelectionChangeCommitted(object sender, EventArgs e)
        {
            SearchFilter sf = ((Control)sender).Tag as SearchFilter;
            if(sf != null)
            {
                sf.Value = ControlHelper.GetValueFromControl((Control)sender);
            }
        }

        /// <summary>
        /// Either state is non-blank, so once the box has been toggled an unchecked box still
        /// filters for "N".
        /// </summary>
        private void DynamicSearchForm_CheckedChanged(object sender, EventArgs e)
        {
            SearchFilter sf = ((Control)sender).Tag as SearchFilter;
            if (sf != null)
            {
                if (((CheckBox)sender).Checked)
                {
                    sf.Value = "Y";
                }
                else
                {
                    sf.Value = "N";
                }
            }
        }

        /// <summary>
        /// Returns null for any index outside 0 to 5; SetFilter checks for that.
        /// </summary>
        private Panel GetPanelAt(int index)
        {
            Panel p = null;
            switch (index)
            {
                case 0:
                    p = this.pnl1;
                    break;
                case 1:
                    p = this.pnl2;
                    break;
                case 2:
                    p = this.pnl3;
                    break; 
                case 3:
                    p = this.pnl4;
                    break;
                case 4:
                    p = this.pnl5;
                    break;
                case 5:
                    p = this.pnl6;
                    break;
            }
            return p;
        }

        /// <summary>
        /// Stores the raw text; the search trims it only to decide whether the slot is empty.
        /// </summary>
        private void valueCtr_TextChanged(object sender, EventArgs e)
        {
            SearchFilter sf = ((Control)sender).Tag as SearchFilter;
            if (sf != null)
            {
                sf.Value = ((Control)sender).Text;
            }
        }
        #endregion Controls

        #endregion Dyamic Search Code

        /// <summary>
        /// Sets up the shared key hook, a read-only table style with a 20-pixel row header, and the
        /// focus, mouse and layout handlers; MouseDown and MouseUp both go to grdResults_MouseUp.
        /// </summary>
        public oth1()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.SetStyle(ControlStyles.FixedWidth | ControlStyles.AllPaintingInWmPaint | ControlStyles.CacheText | ControlStyles.OptimizedDoubleBuffer, true);
            //*****************************
            //* For the 'Enter Key Pressed 
            //* in any control' Functional
            //*****************************
            InterceptKeys.InitHook();

            // The key event is registered on the InterceptKeys type rather than on a control, so
            // it fires for key presses anywhere the hook reports them.
            EventHelper.RegisterEvent(typeof(InterceptKeys), "GlobalKeyPress", new KeyEventHandler(this.InterceptKeys_GlobalKeyPress));
            //***************************** 

            grdResults.ReadOnly = true;
            grdResults.TableStyles.Add(new DataGridTableStyle());
            grdResults.TableStyles[0].RowHeaderWidth = 20;
            grdResults.TableStyles[0].ReadOnly = true;

            // SearchBase_RowHeaderWidthChanged puts the row header back to 20 whenever it changes.
            EventHelper.RegisterEvent(grdResults.TableStyles[0], "RowHeaderWidthChanged", new EventHandler(SearchBase_RowHeaderWidthChanged));
            EventHelper.RegisterEvent(grdResults, "DataSourceChanged", new EventHandler(grdResults_DataSourceChanged));
            EventHelper.RegisterEvent(this, "Enter", new EventHandler(SearchBase_Enter));

            EventHelper.RegisterEvent(grdResults, "MouseDown", new MouseEventHandler(grdResults_MouseUp));
            EventHelper.RegisterEvent(grdResults, "MouseUp", new MouseEventHandler(grdResults_MouseUp));
            EventHelper.RegisterEvent(grdResults, "MouseDoubleClick", new MouseEventHandler(grdResults_MouseDoubleClick));
            EventHelper.RegisterEvent(grdResults, "Enter", new EventHandler(grdResults_Enter));
            EventHelper.RegisterEvent(grdResults, "Leave", new EventHandler(grdResults_Leave));

            //accept and cancel button naughtyness since this is in a tab system
            EventHelper.RegisterEvent(this, "ParentChanged", new EventHandler(SearchBase_ParentChanged));

            //no auto enhancements - causes issues with sizing
            this.AutoScroll = false;
            // Keeps AutoScroll off on every layout pass, because it can be switched back on after
            // the constructor.
            EventHelper.RegisterEvent(this, "Layout", new LayoutEventHandler(DynamicSearchForm_Layout));
            EventHelper.RegisterEvent(this, "Load", new EventHandler(oth1_Load));
        }

        /// <summary>
        /// Each pass pins any direct UltraGroupBox child to top 1 with a transparent background;
        /// gbxSearchCriteria is a plain GroupBox and is not touched.
        /// </summary>
        private void DynamicSearchForm_Layout(object sender, LayoutEventArgs e)
        {
            if(this.AutoScroll)
                this.AutoScroll = false;
            foreach(Control c in this.Controls)
            {
                if(c is Infragistics.Win.Misc.UltraGroupBox)
                {
                    Infragistics.Win.Misc.UltraGroupBox ctl = (Infragistics.Win.Misc.UltraGroupBox)c;
                    ctl.Location = new Point(ctl.Location.X, 1);
                    ctl.Appearance.BackColor = Color.Transparent;
                    ctl.Appearance.BackColor2 = Color.Transparent;
                    ctl.Invalidate();
                }
            }
        }

        /// <summary>
        /// Enter clicks OK only when this control sits directly on a Form whose accept button is
        /// currently OK, which is true while the grid has focus.
        /// </summary>
        private void InterceptKeys_GlobalKeyPress(object sender, KeyEventArgs e)
        {

            if(this.Parent != null)
            {
                if(this.Parent is Form)
                {
                    //***********************
                    //* For enter key press
                    //***********************
                    if(e.KeyData == Keys.Return)
                    {
                        if(((Form)this.Parent).AcceptButton == btnSelect)
                        {
                            btnSelect.PerformClick();
                            e.Handled = true;	// to avoid passing the control data to another control
                        }
                    }
                }
            }
        }

        #region initialzation code
        /// <summary>
        /// Leaving the grid makes Enter run a search again.
        /// </summary>
        private void grdResults_Leave(object sender, EventArgs e)
        {
            if(this.Parent != null)
            {
                if(this.Parent is Form)
                {
                    ((Form)this.Parent).AcceptButton = btnSearch;
                }
            }
        }

        /// <summary>
        /// Inside the grid Enter means OK instead of Search.
        /// </summary>
        private void grdResults_Enter(object sender, EventArgs e)
        {
            if(this.Parent != null)
            {
                if(this.Parent is Form)
                {
                    ((Form)this.Parent).AcceptButton = btnSelect;
                }
            }
        }
        
        /// <summary>
        /// Only a left double click on a row header or cell counts; any pending edit is cancelled,
        /// and a position of -1 (no rows) raises nothing.
        /// </summary>
        private void grdResults_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            DataGrid grid = (DataGrid)sender;
            if (e.Button == MouseButtons.Left)
            {
                DataGrid.HitTestInfo hti = this.grdResults.HitTest(e.Location); 
                if(hti.Type == DataGrid.HitTestType.RowHeader || hti.Type == DataGrid.HitTestType.Cell)
                {	
                    CurrencyManager cm = grid.BindingContext[grid.DataSource] as CurrencyManager;

                    cm.CancelCurrentEdit();

                    if(cm.Position == -1)
                    {
                        return;
                    }

                    grid.Select(cm.Position);

                    if (RowSelected != null)
                    {
                        RowSelected(this.grdResults, null);
                    }
                }
            }
        }
        /// <summary>
        /// Any change away from 20 is set back to 20; that assignment raises this event again, but
        /// the check then finds 20 and stops.
        /// </summary>
        private void SearchBase_RowHeaderWidthChanged(object sender, EventArgs e)
        {
            if (grdResults.TableStyles[0].RowHeaderWidth != 20)
            {
                grdResults.TableStyles[0].ReadOnly = false;
                grdResults.TableStyles[0].RowHeaderWidth = 20;
                grdResults.TableStyles[0].ReadOnly = true;
            }
        }

        /// <summary>
        /// Selects the whole row of the current cell; the index error on a grid with no rows is
        /// ignored.
        /// </summary>
        private void grdResults_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                grdResults.Select(grdResults.CurrentCell.RowNumber);
            }
            catch(IndexOutOfRangeException)
            {
            }
        }

        /// <summary>
        /// When placed directly on a Form, Enter starts a search and Escape clicks Cancel.
        /// </summary>
        private void SearchBase_ParentChanged(object sender, EventArgs e)
        {
            if(this.Parent != null)
            {
                if(this.Parent is Form)
                {
                    ((Form)this.Parent).AcceptButton = this.btnSearch;
                    ((Form)this.Parent).CancelButton = this.btnClose;
                }
            }
        }
        private void SearchBase_Enter(object sender, EventArgs e)
        {
            // This registers on every Enter; EventHelper hooks the handler once only, so the
            // Activated handler is not attached more than once.
            EventHelper.RegisterEvent(this.FindForm(), "Activated", new EventHandler(this.SearchBase_Activated));
            
        }

        /// <summary>
        /// Runs a search automatically only when the grid has no rows and the source table has
        /// fewer than 300 rows; for example 250 rows triggers it each time the form is activated
        /// while empty. The cell tooltip is then recreated inactive with a 600 ms delay, and focus
        /// moves on from pnl1.
        /// </summary>
        private void SearchBase_Activated(object sender, EventArgs e)
        {
            if(mDataSetSearch == null)
                return;

            if((grdResults.DataSource == null || ((DataView)grdResults.DataSource).Count < 1) && (mDataSetSearch.GetOrigDataSet().Tables[0].Rows.Count < 300))
            {
                this.btnSearch.PerformClick();
            }
            this.toolTipForDataGridCells.Dispose();
            this.toolTipForDataGridCells = new ToolTip();
            this.toolTipForDataGridCells.InitialDelay = 600;
            this.toolTipForDataGridCells.Active = false;
            pnl1.SelectNextControl(pnl1, true, false, true, true);
        }

        /// <summary>
        /// Each new data source gets its own CurrencyManager, so the position handler is hooked
        /// again here; a non-empty view moves to row 0 and calls the handler directly so OK is
        /// enabled at once.
        /// </summary>
        private void grdResults_DataSourceChanged(object sender, EventArgs e)
        {
            if(grdResults.DataSource == null)
                return;
            CurrencyManager cm = grdResults.BindingContext[grdResults.DataSource] as CurrencyManager;
            EventHelper.RegisterEvent(cm, "PositionChanged", new EventHandler(this.cm_PositionChanged));
            if(((DataView)grdResults.DataSource).Count > 0)
            {
                cm.Position = 0;
                cm_PositionChanged(cm, null);
            }
            grdResults.BackgroundColor = Color.WhiteSmoke;
        }

        /// <summary>
        /// OK is enabled exactly when the grid has a current row.
        /// </summary>
        private void cm_PositionChanged(object sender, EventArgs e)
        {
            if(((CurrencyManager)sender).Position == -1)
            {
                btnSelect.Enabled = false;
            }
            else
            {
                btnSelect.Enabled = true;
            }
        }
        /// <summary>
        /// Returns null for a null table, a missing key, or a key whose stored value is null.
        /// </summary>
        public object GetArgValue(Hashtable hash, string str)
        {
            if (hash == null)
                return null;
            else if (hash.Contains(str))
            {
                return hash[str];
            }
            else return null;
        }
        #endregion initialzation code

        #region stuff
        /// <summary>
        /// Sets the designer layout: six 22-high filter panels 18 from the left with tab order 20
        /// to 70, Search and Reset at the right, OK and Cancel at the bottom, and both page buttons
        /// hidden until touch mode.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Search.oth1));
            this.grdResults = new System.Windows.Forms.DataGrid();
            this.gbxSearchCriteria = new System.Windows.Forms.GroupBox();
            this.btnNew = new System.Windows.Forms.Button();
            this.pnl6 = new System.Windows.Forms.Panel();
            this.pnl5 = new System.Windows.Forms.Panel();
            this.pnl4 = new System.Windows.Forms.Panel();
            this.pnl3 = new System.Windows.Forms.Panel();
            this.pnl2 = new System.Windows.Forms.Panel();
            this.pnl1 = new System.Windows.Forms.Panel();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnSearch = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnPageUp = new System.Windows.Forms.Button();
            this.btnPageDown = new System.Windows.Forms.Button();
            this.pnlGridDw = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProviderLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alertProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdResults)).BeginInit();
            this.gbxSearchCriteria.SuspendLayout();
            this.pnlGridDw.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdResults
            // 
            this.grdResults.CaptionVisible = false;
            this.grdResults.DataMember = "";
            this.fieldInfoProvider.SetDataSet(this.grdResults, "");
            this.fieldInfoProvider.SetDirty(this.grdResults, false);
            this.grdResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdResults.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.grdResults.Location = new System.Drawing.Point(0, 0);
            this.grdResults.Name = "grdResults";
            this.grdResults.RowHeaderWidth = 20;
            this.grdResults.Size = new System.Drawing.Size(447, 235);
            this.grdResults.TabIndex = 1;
            // 
            // gbxSearchCriteria
            // 
            this.gbxSearchCriteria.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxEnhancements1.SetBorderColor(this.gbxSearchCriteria, System.Drawing.Color.Black);
            this.gbxSearchCriteria.Controls.Add(this.btnNew);
            this.gbxSearchCriteria.Controls.Add(this.pnl6);
            this.gbxSearchCriteria.Controls.Add(this.pnl5);
            this.gbxSearchCriteria.Controls.Add(this.pnl4);
            this.gbxSearchCriteria.Controls.Add(this.pnl3);
            this.gbxSearchCriteria.Controls.Add(this.pnl2);
            this.gbxSearchCriteria.Controls.Add(this.pnl1);
            this.gbxSearchCriteria.Controls.Add(this.btnReset);
            this.gbxSearchCriteria.Controls.Add(this.btnSearch);
            this.fieldInfoProvider.SetDataSet(this.gbxSearchCriteria, "");
            this.fieldInfoProvider.SetDirty(this.gbxSearchCriteria, false);
            this.groupBoxEnhancements1.SetHeaderFontColor(this.gbxSearchCriteria, System.Drawing.Color.Black);
            this.groupBoxEnhancements1.SetHeaderIcon(this.gbxSearchCriteria, ((string)(resources.GetObject("gbxSearchCriteria.HeaderIcon"))));
            this.groupBoxEnhancements1.SetHeaderLocation(this.gbxSearchCriteria, Infragistics.Win.HeaderLocation.Document);
            this.gbxSearchCriteria.Location = new System.Drawing.Point(8, 0);
            this.gbxSearchCriteria.Name = "gbxSearchCriteria";
            this.gbxSearchCriteria.Size = new System.Drawing.Size(378, 103);
            this.gbxSearchCriteria.TabIndex = 0;
            this.gbxSearchCriteria.TabStop = false;
            this.gbxSearchCriteria.Text = "Search Criteria";
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(291, 74);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(75, 23);
            this.btnNew.TabIndex = 100;
            this.btnNew.Text = "New";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // pnl6
            // 
            this.fieldInfoProvider.SetDataSet(this.pnl6, "");
            this.fieldInfoProvider.SetDirty(this.pnl6, false);
            this.pnl6.Location = new System.Drawing.Point(18, 137);
            this.pnl6.Name = "pnl6";
            this.pnl6.Size = new System.Drawing.Size(258, 22);
            this.pnl6.TabIndex = 70;
            this.pnl6.TabStop = true;
            // 
            // pnl5
            // 
            this.fieldInfoProvider.SetDataSet(this.pnl5, "");
            this.fieldInfoProvider.SetDirty(this.pnl5, false);
            this.pnl5.Location = new System.Drawing.Point(18, 115);
            this.pnl5.Name = "pnl5";
            this.pnl5.Size = new System.Drawing.Size(258, 22);
            this.pnl5.TabIndex = 60;
            this.pnl5.TabStop = true;
            // 
            // pnl4
            // 
            this.fieldInfoProvider.SetDataSet(this.pnl4, "");
            this.fieldInfoProvider.SetDirty(this.pnl4, false);
            this.pnl4.Location = new System.Drawing.Point(18, 92);
            this.pnl4.Name = "pnl4";
            this.pnl4.Size = new System.Drawing.Size(258, 22);
            this.pnl4.TabIndex = 50;
            this.pnl4.TabStop = true;
            // 
            // pnl3
            // 
            this.fieldInfoProvider.SetDataSet(this.pnl3, "");
            this.fieldInfoProvider.SetDirty(this.pnl3, false);
            this.pnl3.Location = new System.Drawing.Point(18, 70);
            this.pnl3.Name = "pnl3";
            this.pnl3.Size = new System.Drawing.Size(258, 22);
            this.pnl3.TabIndex = 40;
            this.pnl3.TabStop = true;
            // 
            // pnl2
            // 
            this.fieldInfoProvider.SetDataSet(this.pnl2, "");
            this.fieldInfoProvider.SetDirty(this.pnl2, false);
            this.pnl2.Location = new System.Drawing.Point(18, 48);
            this.pnl2.Name = "pnl2";
            this.pnl2.Size = new System.Drawing.Size(258, 22);
            this.pnl2.TabIndex = 30;
            this.pnl2.TabStop = true;
            // 
            // pnl1
            // 
            this.fieldInfoProvider.SetDataSet(this.pnl1, "");
            this.fieldInfoProvider.SetDirty(this.pnl1, false);
            this.pnl1.Location = new System.Drawing.Point(18, 26);
            this.pnl1.Name = "pnl1";
            this.pnl1.Size = new System.Drawing.Size(258, 22);
            this.pnl1.TabIndex = 20;
            this.pnl1.TabStop = true;
            // 
            // btnReset
            // 
            this.btnReset.AccessibleName = "UI";
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.btnReset.Location = new System.Drawing.Point(291, 49);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 23);
            this.btnReset.TabIndex = 90;
            this.btnReset.Text = "Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.AccessibleName = "UI";
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.btnSearch.Location = new System.Drawing.Point(291, 24);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 80;
            this.btnSearch.Text = "Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnClose
            // 
            this.btnClose.AccessibleName = "UI";
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(379, 350);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.AccessibleName = "UI";
            this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelect.Enabled = false;
            this.btnSelect.Location = new System.Drawing.Point(298, 350);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 5;
            this.btnSelect.Text = "OK";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnPageUp
            // 
            this.btnPageUp.AccessibleName = "UI";
            this.btnPageUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPageUp.Image = ((System.Drawing.Image)(resources.GetObject("btnPageUp.Image")));
            this.btnPageUp.Location = new System.Drawing.Point(8, 350);
            this.btnPageUp.Name = "btnPageUp";
            this.btnPageUp.Size = new System.Drawing.Size(64, 40);
            this.btnPageUp.TabIndex = 3;
            this.btnPageUp.Text = "Page";
            this.btnPageUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnPageUp.UseVisualStyleBackColor = true;
            this.btnPageUp.Visible = false;
            this.btnPageUp.Click += new System.EventHandler(this.btnPageUp_Click);
            // 
            // btnPageDown
            // 
            this.btnPageDown.AccessibleName = "UI";
            this.btnPageDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPageDown.Image = ((System.Drawing.Image)(resources.GetObject("btnPageDown.Image")));
            this.btnPageDown.Location = new System.Drawing.Point(81, 350);
            this.btnPageDown.Name = "btnPageDown";
            this.btnPageDown.Size = new System.Drawing.Size(67, 40);
            this.btnPageDown.TabIndex = 4;
            this.btnPageDown.Text = "Page";
            this.btnPageDown.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
            this.btnPageDown.UseVisualStyleBackColor = true;
            this.btnPageDown.Visible = false;
            this.btnPageDown.Click += new System.EventHandler(this.btnPageDown_Click);
            // 
            // pnlGridDw
            // 
            this.pnlGridDw.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlGridDw.Controls.Add(this.grdResults);
            this.fieldInfoProvider.SetDataSet(this.pnlGridDw, "");
            this.fieldInfoProvider.SetDirty(this.pnlGridDw, false);
            this.pnlGridDw.Location = new System.Drawing.Point(8, 109);
            this.pnlGridDw.Name = "pnlGridDw";
            this.pnlGridDw.Size = new System.Drawing.Size(447, 235);
            this.pnlGridDw.TabIndex = 7;
            // 
            // oth1
            // 
            this.AccessibleName = "UI";
            this.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.pnlGridDw);
            this.Controls.Add(this.btnPageDown);
            this.Controls.Add(this.btnPageUp);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.gbxSearchCriteria);
            this.fieldInfoProvider.SetDataSet(this, "");
            this.fieldInfoProvider.SetDirty(this, false);
            this.Name = "oth1";
            this.Size = new System.Drawing.Size(463, 404);
            ((System.ComponentModel.ISupportInitialize)(this.infoProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errProviderLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alertProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdResults)).EndInit();
            this.gbxSearchCriteria.ResumeLayout(false);
            this.pnlGridDw.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// An open add form is closed first, OK is disabled if the current results are empty, and
        /// New returns.
        /// </summary>
        private void btnReset_Click(object sender, System.EventArgs e)
        {
            if(_dataWindowForAdd != null && _dataWindowForAdd.Parent != null)
            {
				_dataWindowForAdd.Parent.Controls.Remove(_dataWindowForAdd);
                if(((DataView)grdResults.DataSource).Count == 0)
                    btnSelect.Enabled = false;
                btnNew.Visible = true;
            }
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (grdResults.DataSource != null)
                {
                    // Rebinding the empty set clears the results only when something is bound.
                    grdResults.DataSource = mDataSetSearch.GetEmptyDataSet();
                }

                // Every nested control except labels, group boxes, buttons and grids has its text
                // reset; text boxes then raise TextChanged, which empties their filters, while
                // check boxes keep their Checked state because only their text is reset.
                foreach (Control c in ControlHelper.GetControls(this))
                {
                    if (!(c is Label) &&
                        !(c is GroupBox) &&
                        !(c is Button) &&
                        !(c is UltraGroupBox) &&
                        !(c is DataGrid))
                    {
                        c.ResetText();
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// With the add form open, Cancel only closes that form and keeps the search open;
        /// otherwise it closes the parent only when that parent is a PopupForm.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (_dataWindowForAdd != null && _dataWindowForAdd.Parent != null)
            {
                _dataWindowForAdd.Parent.Controls.Remove(_dataWindowForAdd);
                if (((DataView)grdResults.DataSource).Count == 0)
                    btnSelect.Enabled = false;
                btnNew.Visible = true;
            }
            else if (this.ParentForm != null)
            {
                if (this.ParentForm is PopupForm)
                {
                    PopupForm popp = (PopupForm)this.ParentForm;
                    popp.DoClose();
                }
            }
        }        
        
        /// <summary>
        /// With the add form open, OK validates it and stops with a message if validation fails.
        /// For each data set the form reports, one named like lookupForChanges is saved, then the
        /// lookup data is reloaded by name, placed under the grid's view, and the current row moves
        /// to its last row (for example 12 rows gives index 11).
        /// </summary>
        private void btnSelect_Click(object sender, System.EventArgs e)
        {
            if(_dataWindowForAdd != null && _dataWindowForAdd.Parent != null)
            {
                if(!_dataWindowForAdd.DoValidation())
                {
                    Velneto.RISr2.r2Common.Controls.MessageBoxCS.Show(null, "Errors must be fixed before changes can be accepted.", "Errors Exist", MessageBoxButtons.OK);
                    return;
                }

                foreach(System.Data.DataSet ds in _dataWindowForAdd.HasDataSets())
                {
                    bool saved = false;
                    try
                    {
                        if (ds.DataSetName == lookupForChanges.DataSetName)
                        {
                            RISDataStore.getInstance().updateLookupTable(ds);
                        }

                        String tableName = ((DataView)grdResults.DataSource).Table.TableName;
                        String dataSetName = ((DataView)grdResults.DataSource).Table.DataSet.DataSetName;

                        System.Data.DataSet newLookupTable = RISDataStore.getInstance().getLookupTable(dataSetName);


                        ((DataView)grdResults.DataSource).Table = newLookupTable.Tables[tableName];
                        grdResults.CurrentRowIndex = newLookupTable.Tables[tableName].Rows.Count - 1;
                        saved = true;
                    }
                    catch (Exception ex)
                    {
                        // Any failure while saving or reloading is shown and ends the click without
                        // raising RowSelected; the embedded form stays with the entry, so that OK
                        // can be pressed again.
                        Velneto.RISr2.r2Common.Controls.MessageBoxCS.ShowException(null, ex, "Update Error", "Error saving the new entry.");
                        return;
                    }
                    finally
                    {
                        // The add form is removed only after a successful save and reload.
                        if (saved && _dataWindowForAdd.Parent != null)
                        {
                            _dataWindowForAdd.Parent.Controls.Remove(_dataWindowForAdd);
                            btnNew.Visible = true;
                        }
                    }
                }

            }

            // RowSelected is raised only when the grid has a current row; this also runs after an
            // add was saved.
            DataGrid cd = grdResults;

            CurrencyManager cm = cd.BindingContext[cd.DataSource] as CurrencyManager;

            if(!(cm.Position < 0))
            {
                if (RowSelected != null)
                {
                    RowSelected(this.grdResults, null);
                }
            }
        }
        
        /// <summary>
        /// Moves the selection back one screen of rows and stops at 0; for example row 25 with 10
        /// visible goes to 15, and row 4 goes to 0. With no current row it starts from 0, and grid
        /// errors are ignored.
        /// </summary>
        private void btnPageUp_Click(object sender, EventArgs e)
        {
            int currentRow = grdResults.CurrentRowIndex;
            int visibleRows = grdResults.VisibleRowCount;
            
            if(currentRow != -1)
                grdResults.UnSelect(currentRow);
            else
                currentRow = 0;

            try
            {
                if(currentRow - visibleRows < 0)
                {
                    grdResults.Select(0);
                    grdResults.CurrentRowIndex = 0;
                }
                else
                {
                    grdResults.Select(currentRow - visibleRows);
                    grdResults.CurrentRowIndex = currentRow - visibleRows;
                }
            }
            catch{}
        }

        /// <summary>
        /// Moves forward one screen of rows; if that row does not exist it tries the next row
        /// instead, for example row 95 of 100 with 10 visible ends on 96, and any further error is
        /// ignored.
        /// </summary>
        private void btnPageDown_Click(object sender, EventArgs e)
        {
            int currentRow = grdResults.CurrentRowIndex;
            int visibleRows = grdResults.VisibleRowCount;

            if(currentRow != -1)
                grdResults.UnSelect(currentRow);

            try
            {
                grdResults.Select(currentRow + visibleRows);
                grdResults.CurrentRowIndex = currentRow + visibleRows;
            }
            catch(Exception)
            {
                try
                {
                    grdResults.Select(currentRow + 1);
                    grdResults.CurrentRowIndex = currentRow + 1;
                }
                catch{}
            }
        }
        #endregion stuff

        /// <summary>
        /// GUIIntercept runs on this control and then on every child control, depth first, before
        /// the panel is shown.
        /// </summary>
        private void oth1_Load(object sender, EventArgs e)
        {
            GUIIntercept.BeforeGUIObjectDisplayed(this);
            ApplyLocalizationToControls(this.Controls);
        }

        /// <summary>
        /// Recurses into each control that has children, so controls nested inside panels and group
        /// boxes are included.
        /// </summary>
        private void ApplyLocalizationToControls(Control.ControlCollection aControls)
        {
            foreach (Control ctl in aControls)
            {
                GUIIntercept.BeforeGUIObjectDisplayed(ctl);

                if (ctl.Controls.Count > 0) ApplyLocalizationToControls(ctl.Controls);
            }
        }

        /// <summary>
        /// The cached container is looked up from "DataWindow.dll" by "DataWindow.dwc." plus the
        /// file name without extension, for example "Editor.dwc" gives "DataWindow.dwc.Editor".
        /// Nothing happens if the container is missing or its first child is not a DWContainer.
        /// </summary>
        private void buttonNew_Click(object sender, EventArgs e)
        {
            CachableDWContainer containerForCache = CachableDWContainer.GetInstance("DataWindow.dll", "DataWindow.dwc." + Path.GetFileNameWithoutExtension(mDWCForAdd));
            if (containerForCache == null) return;
            _dataWindowForAdd = containerForCache.Controls[0] as DWContainer;

            if (_dataWindowForAdd == null)
                return;

            // OK is enabled even with no result rows, because while the form is open it saves the
            // new entry.
            btnSelect.Enabled = true;
            
			// The add form is placed over the result grid inside the same panel. Reset, Cancel and
			// a successful OK each remove it again.
			this.pnlGridDw.Controls.Add(_dataWindowForAdd);
            _dataWindowForAdd.BringToFront();
            _dataWindowForAdd.SetBounds(0, 0, _dataWindowForAdd.Width, _dataWindowForAdd.Height);

            // The add form gets a row-less copy of the lookup data set behind the grid, found by
            // the bound view's data set name; OK later uses that name to pick which data set to
            // save.
            lookupForChanges = RISDataStore.getInstance().getLookupTable(((DataView)grdResults.DataSource).Table.DataSet.DataSetName).Clone();
            System.Collections.ArrayList dataSetArray = new System.Collections.ArrayList();
            dataSetArray.Add(lookupForChanges);
            _dataWindowForAdd.LoadData(dataSetArray);
            btnNew.Visible = false;

        }
    }
}
