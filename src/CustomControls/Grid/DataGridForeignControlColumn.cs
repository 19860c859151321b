/*
 * Lets a DataWindow input control stand in for the grid's own text box while a cell is edited, and
 * supplies display text for cells bound to multi-select drop-downs and mapped labels. On first
 * use, Init finds the control on the parent DataWindow by ForeignControlName, remembers its
 * original parent and hooks the grid's DataSourceChanged. Edit leaves a placeholder panel in the
 * control's original spot, holding its size, anchor, font and location, then moves the control
 * over the current cell and hooks Scroll and LostFocus. Any of these events runs DataGrid_Scroll,
 * which saves the control's value, puts the control back where the panel stood and reloads the
 * DataWindow.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.UI.Utils;

using Velneto.RISr2.Common;

using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker;

#endregion

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid
{
    public class DataGridForeignControlColumn : DataGridTextBoxColumn
    {
        /// <summary>
        /// Set once the linked control has been found; after that Init never searches again.
        /// </summary>
        private bool _initilized = false;
        private Control _linkedControl = null;
        /// <summary>
        /// The container the linked control came from; the placeholder panel is added here during
        /// editing and the control is put back afterwards.
        /// </summary>
        private Control prevLinkControlParent = null;
        /// <summary>
        /// Placeholder kept at the linked control's original position; its size, anchor, font and
        /// location are read back when the control is restored.
        /// </summary>
        private Panel _pnl = new Panel();
        /// <summary>
        /// Parent DataWindow, filled lazily by ResolveDW; Edit and DataGrid_Scroll use it without a
        /// null check.
        /// </summary>
        private DataWindow _mDw = null;
        /// <summary>
        /// Row currently covered by the linked control, or -1 when none is.
        /// </summary>
        private int _linkControlsRow = -1;
        private System.Windows.Forms.CurrencyManager _cm;
        private int _iCurrentRow;
        /// <summary>
        /// Reentry guard: a nested Edit call made while this is true returns at once.
        /// </summary>
        private bool blnInEdit = false;

        /// <summary>
        /// Gets or Sets the name of the control from data window this column will represent in the DG.
        /// </summary>
        public string ForeignControlName { get; set; }

        /// <summary>
        /// Identifies the Data Window that is the ultimate parent of the passed in control
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <returns></returns>
        private DataWindow ResolveDW(Control dataGrid)
        {
            // Only the first call walks up the parent chain; later calls return the cached window
            // whatever control is passed.
            if (this._mDw == null)
            {
                this._mDw = ControlHelper.FindParentDataWindow(dataGrid);
            }
            return this._mDw;
        }
        /// <summary>
        /// Locates the control, that this foreign control column will represent
        /// in the grid based on the name and the data window it sits on.
        /// </summary>
        private void Init()
        {
            // Runs on every call, even after initialization: a multi-select drop-down is resized
            // to the column width whenever they differ, e.g. a 120-wide column and a 100-wide
            // control give a 120-wide control of unchanged height.
            if (_linkedControl != null && this.Width != _linkedControl.Size.Width && _linkedControl is Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker.MultiSelectDropDown)
            {
                _linkedControl.Size = new Size(Width, _linkedControl.Size.Height);
                ((MultiSelectDropDown)_linkedControl).UpdateTxtBoxSize(_linkedControl.Size);

            }
            if (!_initilized )
            {
                // Before the column belongs to a table style there is no grid to search from, so
                // the lookup waits for a later call.
                if (this.DataGridTableStyle != null)                    
                {                       
                    DataWindow dw = ResolveDW(DataGridTableStyle.DataGrid);
                    if (dw != null)
                    {
                        // A data-source change on the grid closes any open editor through
                        // DataGrid_DataSourceChanged.
                        EventHelper.RegisterEvent(DataGridTableStyle.DataGrid, "DataSourceChanged", new EventHandler(DataGrid_DataSourceChanged));
                        string fcn = this.ForeignControlName;
                        // Uses the DataWindow's cached control list when present, otherwise
                        // collects the controls directly.
                        System.Collections.ICollection controls = dw.mControlsCachedExcludingLables;
                        if (controls == null)
                        {
                            controls = ControlHelper.GetControls(dw);
                        }
                        foreach (Control c in controls)
                        {
                            // The match is exact and case-sensitive and the first match wins; if
                            // no name matches, _initilized stays false and the search repeats on
                            // the next call.
                            if (c.Name.Equals(fcn))
                            {
                                this._linkedControl = c;
                                this.prevLinkControlParent = _linkedControl.Parent;                                
                                _initilized = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Positions the linked control over the cell that is being edited.
        /// </summary>
        private void PositionLinkedControlOverCel(System.Windows.Forms.CurrencyManager source, int rowNum)
        {
            // The panel takes over the control's anchor, size, location and font so
            // DataGrid_Scroll can restore them; the control is re-anchored to left-top so it does
            // not stretch inside the grid.
            _pnl.BackgroundImage = null;
            this._pnl.Anchor = this._linkedControl.Anchor;
            this._linkedControl.Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Top);
            this._pnl.Size = new Size(this._linkedControl.Width, this._linkedControl.Height);
            this._linkedControl.Visible = false;
            this._pnl.Location = new Point(this._linkedControl.Location.X, this._linkedControl.Location.Y);
            this._pnl.Font = this._linkedControl.Font;
            // Adding the panel and removing the control keeps a same-sized placeholder in the form
            // layout while the control sits in the grid.
            this.prevLinkControlParent.Controls.Add(this._pnl);
            this.prevLinkControlParent.Controls.Remove(this._linkedControl);
            this._linkedControl.Size = new Size(this.TextBox.Size.Width, this.TextBox.Size.Height);
            this._linkControlsRow = rowNum;
            Rectangle rect;
            // The current cell bounds are in grid coordinates; the control goes to the cell's
            // top-left corner, one pixel lower, at the size and font of the column's text box.
            rect = DataGridTableStyle.DataGrid.GetCurrentCellBounds();
            this._linkedControl.Visible = false;
            this._linkedControl.Font = this.TextBox.Font;
            this._linkedControl.Size = new Size(this.TextBox.Size.Width, this.TextBox.Size.Height);
            this._linkedControl.Location = new Point(rect.Location.X, rect.Location.Y + 1);
            this._linkedControl.Visible = true;
            // Re-parenting onto the text box's parent puts the control in the grid's coordinate
            // space, and BringToFront keeps it above the text box.
            this._linkedControl.Parent = this.TextBox.Parent;
            this._linkedControl.Show();
            _linkedControl.BringToFront();
            // Both handlers end editing through DataGrid_Scroll, which unregisters them again.
            EventHelper.RegisterEvent(DataGridTableStyle.DataGrid, "Scroll", new EventHandler(this.DataGrid_Scroll));
            EventHelper.RegisterEvent(_linkedControl, "LostFocus", new EventHandler(linkedControl_LostFocus));
        }

        /// <summary>
        /// Edits the cell at to populate the underlying .Net grid datasource.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <param name="bounds"></param>
        /// <param name="readOnly"></param>
        /// <param name="instantText"></param>
        /// <param name="cellIsVisible"></param>
        protected override void Edit(System.Windows.Forms.CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // Nothing is edited when either the table style or the whole grid is read-only.
            if (DataGridTableStyle.ReadOnly || DataGridTableStyle.DataGrid.ReadOnly)
            {
                return;
            }

            if (_linkedControl != null && _linkedControl.Parent == null)
            {
                //Control is disabled. Exit
                return;
            }
            if (blnInEdit)
            {
                return;
            }

            blnInEdit = true;
            ResolveDW(DataGridTableStyle.DataGrid);
            // The DataWindow flag stays raised for the whole edit and is cleared in the finally
            // block even when an exception leaves the method.
            _mDw.mBlnLoadingDataFromParentControl = true;

            try
            {
                if (_linkedControl == null)
                {
                    DataGridTableStyle.DataGrid.Focus();
                }
                // May still leave _linkedControl null when no control matches ForeignControlName.
                Init();

                blnInEdit = true;
                // The base text-box edit always runs first; the linked control is laid over it
                // afterwards.
                base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);

                // With no linked control the column behaves as a plain text-box column.
                if (_linkedControl == null)
                {
                    return;
                }

                // The column read-only check below uses the grid's current cell column.
                int currCol = DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber;
                // The overlay is shown only for a writable, visible cell in a writable column.
                if (!readOnly & cellIsVisible && !DataGridTableStyle.GridColumnStyles[currCol].ReadOnly)
                {

                    this._iCurrentRow = rowNum;
                    this._cm = source;

                    this.PositionLinkedControlOverCel(source, rowNum);

                    // Combo boxes get the raw stored value from the base column, while mapped
                    // labels get this column's formatted text from the override below.
                    if (this._linkedControl is Combobox)
                    {
                        object value = base.GetColumnValueAtRow(source, rowNum);

                        ControlHelper.SetValue(this._linkedControl, value);
                    }

                    if (this._linkedControl is DataMappedLabel)
                    {
                        object value = GetColumnValueAtRow(source, rowNum);
                        ControlHelper.SetValue(this._linkedControl, value);
                    }

                }

                // Read-only cells still get the base text box, locked against typing.
                if (readOnly ||
                    DataGridTableStyle.GridColumnStyles[currCol].ReadOnly)
                {
                    this.TextBox.ReadOnly = true;
                }
            }
            finally
            {
                blnInEdit = false;
                _mDw.mBlnLoadingDataFromParentControl = false;
            }
        }

        /// <summary>
        /// Retrieves the value stored at the position in the data grid / underlying dataset
        /// </summary>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <returns></returns>
        protected override object GetColumnValueAtRow(System.Windows.Forms.CurrencyManager source, int rowNum)
        {
            // Both branches need a linked control, which Init finds only after resolving _mDw, so
            // dw is set whenever it is used.
            this.Init();

            DataWindow dw = this._mDw;

            // A multi-select drop-down cell shows the display text of its selected lookup items.
            if (this._linkedControl is MultiSelectDropDown)
            {
                MultiSelectDropDown targetCkbx = (MultiSelectDropDown)this._linkedControl;

                return DataGridForeignControlColumn.GetSelectedItemsString(
                    targetCkbx,
                    dw.mHashDataSets,
                    dw,
                    dw.fieldInfoProvider.GetDataSet(targetCkbx),
                    dw.fieldInfoProvider.GetDataTable(targetCkbx),
                    dw.fieldInfoProvider.GetField(targetCkbx),
                    targetCkbx.ValueMember,
                    targetCkbx.DisplayMember,
                    rowNum);
            }

            if (this._linkedControl is DataMappedLabel)
            {
                // A label cell shows the field's display format filled with this row's values.
                string format = dw.fieldInfoProvider.GetDisplayFormat((DataMappedLabel)this._linkedControl);
                DataRowView ds = source.List[rowNum] as DataRowView;
                int MaxColsWithData;

                #region Get the full set of parent datasets (which is just this one atm (5/16))
                // Clones the row's dataset shape and imports only this row, so the lookup at row
                // index 0 reads this grid row alone.
                DataSet corrDS = dw.mLinkedDataTable.GetCloneDSRow(ds.Row);
                corrDS.Tables[ds.Row.Table.TableName].ImportRow(ds.Row);
                DataSetStore dss = new DataSetStore();
                dss[corrDS.DataSetName] = corrDS;
                #endregion

                bool dbIsNull;

                object[] values = (object[])DataTableHelper.GetValueFromDataSetImp(this._linkedControl, dw, dss, 0, out MaxColsWithData, false, out dbIsNull);

                //Ensure this string has some placeholders for formatting...
                if (values != null)
                {
                    // Short arrays get five empty strings appended so placeholders up to index 4
                    // have values; e.g. two values become seven, and "{0} {3}" yields the first
                    // value, a space and an empty string. Five or more values are used as they
                    // are, and a null array returns the raw format string.
                    if (values.Count<object>() < 5)
                    {
                        List<object> wv = new List<object>(values);
                        wv.AddRange(new string[] { "", "", "", "", "" });
                        values = wv.ToArray();
                    }
                    format = string.Format(format, values);
                }
                return format;
            }
            // Any other linked control type, or none, shows empty text.
            return string.Empty;

        }

        /// <summary>
        /// Gets the comma deliniated string of items chosen from the lookup table returned from the multiselect dropdown picker.
        /// </summary>
        /// <param name="cbxSrc">The source.</param>
        /// <param name="dataSets">The data sets.</param>
        /// <param name="dataSet">The data set.</param>
        /// <param name="dataTable">The data table.</param>
        /// <param name="dataField">The data field.</param>
        /// <param name="ValueMember">The value member.</param>
        /// <param name="DisplayMember">The display member.</param>
        /// <returns></returns>
        private static string GetSelectedItemsString(
            Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker.MultiSelectDropDown cbxSrc,
            DataSetStore dataSets, DataWindow dw, string dataSet, string dataTable, string dataField,
             string ValueMember, string DisplayMember, int rownum)
        {
            string ret = string.Empty;

            DataTable dt = null;
            // The "SiteSpecificLookup" dataset is read from its first table; any other dataset by
            // the given table name.
            DataSet ds = DataTableHelper.GetDataSet(dataSet, dataTable, dataSets);

            if (dataSet.Equals("SiteSpecificLookup"))
            {
                dt = ds.Tables[0];
            }
            else
            {
                dt = ds.Tables[dataTable];
            }

            //Disable ability to add new rows to filtered view.
            dt.DefaultView.AllowNew = false;

            // The filter value is resolved against the grid row, so each row can filter the lookup
            // differently.
            string onField = dw.fieldInfoProvider.GetFilterField(cbxSrc);
            string target = dw.fieldInfoProvider.GetFilterValue(cbxSrc);
            target = dw.ResolveFilterValueAtRow(target, rownum);
            string filterString = "";

            //added parameter into TypeHelper.GetFilterString to filter on ppskey
            if (!TypeHelper.IsNullOrEmpty(target, onField))
            {
                // With a filter-value lookup table configured, the target is taken as a CODE and
                // replaced by the primary key of the first matching row; the target is kept
                // when no row has that code.
                if (dw.fieldInfoProvider.GetFilterValueLookupTable(cbxSrc).Length > 0)
                {
                    DataSet lookupDs = (DataSet)dataSets[dw.fieldInfoProvider.GetFilterValueLookupTable(cbxSrc)];
                    DataRow[] codeRows = lookupDs.Tables[0].Select("CODE = '" + UtilsLib.EscapeChars(target.ToString()) + "'");
                    if (codeRows.Length > 0)
                    {
                        target = codeRows[0][lookupDs.Tables[0].PrimaryKey[0]].ToString();
                    }
                }
                filterString = TypeHelper.GetFilterString(onField, target, dt,dw.CurrentPPSKey,dw.CurrentSpsID);
            }
            else
            {
                filterString = TypeHelper.GetFilterString(onField, target, dt,dw.CurrentPPSKey, dw.CurrentSpsID);
            }

            // Text is built only when the drop-down does not already show this table with this
            // exact row filter; otherwise the empty string is returned. A non-null DataSource is
            // cast to DataView here.
            if (!(cbxSrc.DataSource != null &&
                    ((DataView)cbxSrc.DataSource).Table == dt &&
                    ((DataView)cbxSrc.DataSource).RowFilter == filterString)
            )
            {
                DataView view = null;
                // An empty filter falls back to the table's default view.
                if (filterString.Length > 0)
                {
                    view = new DataView(dt, filterString, "", DataViewRowState.CurrentRows);
                }
                else
                {
                    view = dt.DefaultView;
                }

                StringBuilder sb = new StringBuilder();
                // For each non-null dataField value, the DisplayMember of the first drop-down row
                // with an equal ValueMember is appended with ", "; an unmatched value adds only ",
                // ". E.g. values 3 and 7 mapping to "Left" and "Right" give "Left, Right, ".
                // Nothing is added when the drop-down source is not a DataView.
                foreach (DataRow dr in view.ToTable().Rows)
                {
                    object testVal = dr[dataField];
                    if (testVal != DBNull.Value)
                    {
                        string DBValue = string.Empty;
                        if (cbxSrc.DataSource is DataView)
                        {
                            DataView dv = cbxSrc.DataSource as DataView;
                            DataRow[] results = dv.ToTable().Select(ValueMember + " = '" + UtilsLib.EscapeChars(dr[dataField].ToString()) + "'");
                            if (results.Length > 0)
                            {
                                DBValue = results[0][DisplayMember].ToString();
                            }
                            sb.Append(DBValue);
                            sb.Append(", ");
                        }
                    }
                }
                ret = sb.ToString();
            }
            return ret;
        }

        private void DataGrid_DataSourceChanged(object sender, EventArgs e)
        {
            // A new data source ends any open edit the same way scrolling does.
            DataGrid_Scroll(null, null);
        }

        void linkedControl_LostFocus(object sender, EventArgs e)
        {
            // Losing focus ends the edit the same way.
            DataGrid_Scroll(null, null);
        }

        /// <summary>
        /// Handles the Scroll event of the DataGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void DataGrid_Scroll(object sender, EventArgs e)
        {
            // A control with no parent is not showing in the grid, so the call does nothing.
            if (_linkedControl == null || _linkedControl.Parent == null)
            {
                return;
            }

            if (_linkedControl is TextBoxSearch)
            {
                #region WI# 155617
                // The edit stays open while the search box's first child control has focus.
                Control controlToCheck = _linkedControl.Controls[0];
                if (controlToCheck.Focused)
                {
                    return;
                }
                #endregion
            }

            //Do not hide the edit box if the users clicked on the NumericUpnDown scrollbars
            if (_linkedControl is NumericUpDown)
            {
                // Returns while the spinner's first child holds mouse capture, so clicking its
                // buttons does not end the edit.
                Control controlToCheck = _linkedControl.Controls[0];
                if (controlToCheck.Capture)
                {
                    return;
                }
            }

            #region Do not leave the cell while the date picker is in dropdown state.
            if (_linkedControl is VelnetoDateTimePicker)
            {
                if ((_linkedControl as VelnetoDateTimePicker).IsDropDownOpen)
                {
                    return;
                }
            }
            #endregion

            // Labels are display-only; every other control writes its value back to the dataset
            // before being hidden.
            if (!(_linkedControl is DataMappedLabel))
            {
                _mDw.SaveControlToDataset(_linkedControl);
            }

            // Hides the column's own text box.
            HideEditBox();

            if (_linkedControl is VelnetoDateTimePicker)
            {
                (_linkedControl as VelnetoDateTimePicker).AfterCloseUp -= new EventHandler(linkedControl_LostFocus);
            }

            // Handlers are registered again on the next Edit.
            EventHelper.UnRegisterEvent(DataGridTableStyle.DataGrid, "Scroll", new EventHandler(this.DataGrid_Scroll));
            EventHelper.UnRegisterEvent(_linkedControl, "LostFocus", new EventHandler(linkedControl_LostFocus));

            // Restoration happens only while the control still sits on the grid.
            if (_linkedControl.Parent == TextBox.Parent)
            {
                DataWindow dw = ResolveDW(DataGridTableStyle.DataGrid);
                //if datagrid has focus, select next control...will go through tableLayout onto next foreign control column...
                if (DataGridTableStyle.GridColumnStyles[DataGridTableStyle.GridColumnStyles.Count - 1] != this)
                {
                    DataGridTableStyle.DataGrid.SelectNextControl(dw, true, true, true, true);
                }

                // The error text is read before the control moves so it can be reapplied
                // afterwards.
                string errMsg = dw.errProvider.GetError(_linkedControl);

                // Font, anchor and size come back from the panel that held them.
                _linkedControl.Font = _pnl.Font;

                _linkedControl.Anchor = _pnl.Anchor;
                _linkedControl.Size = new Size(_pnl.Width, _pnl.Height);

                // Prevent unnecessary error when clicking another combo during a combo error
                if (_linkedControl is TextBoxSearch)
                {
                    ((TextBoxSearch)_linkedControl).DisableLostFocus = true;

                    try
                    {
                        _linkedControl.Visible = false;
                    }
                    finally
                    {
                        ((TextBoxSearch)_linkedControl).DisableLostFocus = false;
                    }

                }
                else
                {
                    _linkedControl.Visible = false;
                }

                _linkedControl.Location = new Point(_pnl.Location.X, _pnl.Location.Y);

                // The control goes back to the panel's container only while the panel is still in
                // one.
                if (_pnl.Parent != null)
                {
                    TextBox.Visible = true;
                    this.TextBox.Focus();

                    _linkedControl.Parent = null;
                    if (_pnl.Parent == null)
                    {
                        this.prevLinkControlParent.Controls.Add(_pnl);
                    }

                    if (_pnl.Parent != null)
                    {
                        _pnl.Parent.Controls.Add(_linkedControl);
                        _linkedControl.Anchor = _pnl.Anchor;

                        // With an error present the control is 14 pixels narrower than the panel,
                        // e.g. 200 becomes 186.
                        if (errMsg.Length > 0)
                        {
                            _linkedControl.Size = new Size(_pnl.Width - 14, _pnl.Height);
                        }
                        else
                        {
                            _linkedControl.Size = new Size(_pnl.Width, _pnl.Height);
                        }

                        _linkedControl.Location = new Point(_pnl.Location.X, _pnl.Location.Y);

                        _linkedControl.Visible = true;

                        // The panel is removed once the control is back; the next Edit adds it
                        // again.
                        _pnl.Parent.Controls.Remove(_pnl);

                        // Required combo boxes are reloaded through the DataWindow after being
                        // moved back.
                        if (_linkedControl is Combobox && dw.validationiProvider1.GetIsRequired(this._linkedControl))
                        {
                            dw.LoadControl(_linkedControl);
                        }

                    }
                }


                _linkedControl.Visible = true;

                if (_linkedControl is NumericUpDown)
                {
                    Control controlToHide = _linkedControl.Controls[0];
                    controlToHide.Visible = true;
                }

                if (_linkedControl is CheckBox)
                {
                    _linkedControl.Text = _pnl.Tag as string;
                }

                if (errMsg.Length > 0)
                {
                    // Reapplies the error text read earlier.
                    ValidationiProvider.MySetError(dw.errProvider, _linkedControl, errMsg);
                }
            }


            // Runs whether or not the control was restored: the row marker resets, the control is
            // shown and the whole DataWindow reloads.
            _linkControlsRow = -1;

            _linkedControl.Visible = true;


            _mDw.LoadData();
        }
    }
}
