using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Collections;
using System.Linq;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.r2Common.Controls.TypeConverter;
using Velneto.RISr2.r2Common.Utils.DataSet;
using Velneto.RISr2.DataWindow.DataWindowBase.Properties;
using Velneto.RISr2.UI.Utils;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.DataWindow.DataWindowBase;
using System.Text;
using System.Collections.Generic;

namespace Velneto.RISr2.r2Common.DataGrid
{
    using DataWindow = Velneto.RISr2.DataWindow.DataWindowBase.DataWindow;
    using CustomDataSet = Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;

    //once the textbox search control has been selected this column inits a primary textboxsearch
    //then on a gotfolus event it pulls the real control out and replaces it with the search one.
    // when lost focus it reverses the process
    public class DataGridLinkedControlColumn : DataGridTextBoxColumn
    {
        #region members
        private string mDefaultSortOrder = "";
        public Control linkedControl = null;
        System.Windows.Forms.Panel pnl = new System.Windows.Forms.Panel();
        bool initilized = false;
        int linkControlsRow = -1;
        private System.Collections.Generic.Dictionary<object, string> validStatusByRowNum = new System.Collections.Generic.Dictionary<object, string>();
        private TextBoxSearch hidenTextBoxBrowser = null;
        private NumericUpDown hidenNumeric = null;
        private MaskedTextBox hidenMaskTestbox = null;
        private Control prevLinkControlParent = null;
        private DataWindow mDw = null;
        private bool blnInEdit = false;
        #endregion

        #region Properties

        [Category("_Mapping")]
        [Browsable(true)]
        [TypeConverter(typeof(DynamicDropdownConverter))]
        [DropDownValuesAtr(new string[] { "", "ASC", "DESC" })]
        [System.ComponentModel.Description("Sort order asending or decending.  First column with sort order will be used.")]
        public string DefaultSortOrder
        {
            get { return mDefaultSortOrder; }
            set { mDefaultSortOrder = value; }
        }
        #endregion

        static private System.Drawing.Font unicode = new System.Drawing.Font("Arial Unicode MS", 1);
        static private System.Drawing.Bitmap checkBmp = null;
        System.Windows.Forms.CurrencyManager cm;
        int iCurrentRow;

        public DataGridLinkedControlColumn()
        {
            cm = null;
        }

        #region Functions

        protected override void Dispose(bool disposing)
        {
            ValidationiProvider.AfterErrorTextSet -= ValidationiProvider_AfterErrorTextSet;
            if (hidenTextBoxBrowser != null)
            { hidenTextBoxBrowser.Dispose(); }
            if (hidenNumeric != null)
            { hidenNumeric.Dispose(); }
            if (hidenMaskTestbox != null)
            { hidenMaskTestbox.Dispose(); }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Finds, once only, the data window control whose linked grid name and field match this
        /// column's grid and MappingName. Until the table style is attached, this does nothing and
        /// can be tried again later.
        /// </summary>
        private void Init()
        {
            if (!initilized)
            {
                if (this.DataGridTableStyle != null)
                {
                    // Removing before adding keeps a single subscription on the static event even
                    // if Init runs more than once.
                    ValidationiProvider.AfterErrorTextSet -= ValidationiProvider_AfterErrorTextSet;
                    ValidationiProvider.AfterErrorTextSet += ValidationiProvider_AfterErrorTextSet;

                    DataWindow dw = ResolveDW(this.DataGridTableStyle.DataGrid);
                    if (dw != null)
                    {
                        System.Collections.ICollection controls = dw.mControlsCachedExcludingLables;

                        // If the data window has no cached control list yet, a new one is built.
                        if (controls == null)
                        {
                            controls = ControlHelper.GetControls(dw);
                        }

                        foreach (Control control in controls)
                        {
                            string linkedToRow = dw.fieldInfoProvider.GetLinkedToDataGridRow(control);
                            if (linkedToRow != "")
                            {
                                if (linkedToRow == this.DataGridTableStyle.DataGrid.Name)
                                {
                                    string field = dw.fieldInfoProvider.GetField(control);
                                    // Field names are compared without regard to case.
                                    if (field.ToUpper() == this.MappingName.ToUpper())
                                    {
                                        linkedControl = control;
                                        prevLinkControlParent = linkedControl.Parent;
                                        initilized = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private DataWindow ResolveDW(Control dataGrid)
        {
            if (mDw == null)
            {
                mDw = ControlHelper.FindParentDataWindow(dataGrid);
            }
            return mDw;
        }

        void ValidationiProvider_AfterErrorTextSet(object sender, EventArgs e)
        {

            if (sender == linkedControl)
            {
                UpdateValidationStatusForCurrentRow(sender, e);
            }
        }

        /// <summary>
        /// Stores or clears the error text for the current row, keyed by primary-key values rather
        /// than position, so the entry still matches after sorting or row insertion.
        /// </summary>
        private void UpdateValidationStatusForCurrentRow(object sender, EventArgs e)
        {
            DataWindow dw = ResolveDW(this.DataGridTableStyle.DataGrid);
            if (this.DataGridTableStyle.DataGrid.DataSource == null)
                return;

            CurrencyManager cm = this.DataGridTableStyle.DataGrid.BindingContext[this.DataGridTableStyle.DataGrid.DataSource] as CurrencyManager;
            // No position or an empty list means there is no current row to record against.
            if (cm.Position > -1 && cm.Count > 0)
            {
                DataRow currentRow = (cm.Current as DataRowView).Row;

                //if in validation to (ValidationiProvider) and error with ths control is non empty
                if (dw != null)
                {
                    object o = getKeyObject(currentRow);
                    string error = dw.errProvider.GetError((Control)sender);
                    if (error == null || error.Length == 0)
                    {
                        if (validStatusByRowNum.ContainsKey(o))
                        {
                            validStatusByRowNum.Remove(o);
                        }
                    }
                    else
                    {
                        validStatusByRowNum[o] = error;
                    }
                }
            }
        }

        //this is a function which gets a unique value based on primary key for a row. it will be used to track 
        // if error exists for this control on the particular row in the DW
        public object getKeyObject(DataRow currentRow)
        {
            string keyStr = "";

            foreach (DataColumn column in currentRow.Table.PrimaryKey)
            {
                keyStr += currentRow[column].ToString() + ",";
            }

            return keyStr;
        }

        //Validation: is the entire data grid valid
        //this function goes through the list of known errors on this control and rebuilds a sql query that should fetch the row
        // if the row w with the particular key columns and values is not in the data source then no error
        public bool IsValid()
        {
            List<object> objectToDelete = new List<object>();
            foreach (object entry in validStatusByRowNum.Keys)
            {
                string strRow = entry.ToString();
                // Drops the trailing comma that getKeyObject adds: "12," becomes "12".
                if (strRow.EndsWith(","))
                    strRow = strRow.Substring(0, strRow.Length - 1);

                DataView dv = this.DataGridTableStyle.DataGrid.DataSource as DataView;
                if (dv != null)
                {
                    DataRow[] rows = null;

                    // A single string key is quoted with apostrophes doubled; a single key of
                    // another type is matched with "= value".
                    if (dv.Table.PrimaryKey.Length.Equals(1))
                    {
                        if (dv.Table.PrimaryKey[0].DataType.Equals(typeof(string)))
                        {
                            rows = dv.Table.Select(dv.Table.PrimaryKey[0].ColumnName +
                                  " = '" + strRow.Replace("'", "''") + "'", "", DataViewRowState.CurrentRows);
                        }
                        else
                        {
                            if (strRow.Contains(",") && !strRow.StartsWith("("))
                            {
                                strRow = " in (" + strRow + ")";
                            }
                            else
                            {
                                strRow = " = " + strRow;
                            }
                            rows = dv.Table.Select(dv.Table.PrimaryKey[0].ColumnName + strRow, "", DataViewRowState.CurrentRows);
                        }
                    }
                    else if (dv.Table.PrimaryKey.Length != 0)
                    {
                        // With a composite key, each value is matched to the key column in the
                        // same position and the parts are joined with AND, e.g. "ID = 12 AND CODE
                        // = 'A'".
                        string[] comaSeperatedKeys = strRow.Split(',');

                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                        string format = "";
                        for (int x = 0; x < comaSeperatedKeys.Length; x++)
                        {
                            string keyValue = comaSeperatedKeys[x];
                            if (dv.Table.PrimaryKey[x].DataType.Equals(typeof(string)))
                            {
                                format = "{0} = '{1}'";
                                keyValue = keyValue.Replace("'", "''");
                            }
                            else
                            {
                                format = "{0} = {1}";

                            }
                            sb.AppendFormat(format, dv.Table.PrimaryKey[x].ColumnName, keyValue);
                            if (!x.Equals(comaSeperatedKeys.Length - 1))
                            {
                                sb.Append(" AND ");
                            }
                        }

                        rows = dv.Table.Select(sb.ToString(), "", DataViewRowState.CurrentRows);
                    }

                    // No row matching the key means the row was deleted or its key changed, so its
                    // error no longer counts.
                    if (rows == null || rows.Length == 0)
                    {
                        objectToDelete.Add(entry);
                    }
                }
            }

            // Removed after the loop, because a dictionary cannot change while its keys are being
            // enumerated.
            foreach (object key in objectToDelete)
            {
                validStatusByRowNum.Remove(key);
            }

            return (validStatusByRowNum.Keys.Count == 0);
        }




        /// <summary>
        /// This function is called whenever we start editing a cell in DataGrid
        /// It will create the components required for editing a cell, and position them properly.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <param name="bounds"></param>
        /// <param name="readOnly"></param>
        /// <param name="instantText"></param>
        /// <param name="cellIsVisible"></param>
        protected override void Edit(CurrencyManager source,
                                          int rowNum,
                                          Rectangle bounds,
                                          bool readOnly,
                                          string instantText,
                                          bool cellIsVisible)
        {
            // Editing stops at once when the table style or the grid is read-only; no linked
            // control is ever moved for such a grid.
            if (this.DataGridTableStyle.ReadOnly || this.DataGridTableStyle.DataGrid.ReadOnly)
            {
                return;
            }
            // A linked control with no parent is already over a cell or is being restored, so the
            // edit request is ignored.
            if (linkedControl != null && linkedControl.Parent == null)
            {
                return;
            }
            // Guards against re-entry: focus and layout changes below can call Edit again before
            // this call returns.
            if (blnInEdit)
            {
                return;
            }
            blnInEdit = true;

            DataWindow dw = ResolveDW(this.DataGridTableStyle.DataGrid);
            // Stays set during the edit so the data window can treat value changes caused by
            // moving the control as loads rather than user edits. The finally block always clears
            // it.
            dw.mBlnLoadingDataFromParentControl = true;

            try
            {
                // With no linked control the grid takes focus first, so the plain TextBox edit
                // below starts from the grid.
                if (linkedControl == null)
                {
                    this.DataGridTableStyle.DataGrid.Focus();
                }
                Init();

                blnInEdit = true;
                base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
                // Columns with no linked control use only the base text box editing.
                if (linkedControl == null)
                {
                    return;
                }

                int VarInt = this.DataGridTableStyle.DataGrid.CurrentCell.ColumnNumber;

                // The read-only setting of the column at the current cell is checked, which can be
                // a different column from this one.
                if ((!readOnly) && cellIsVisible && !this.DataGridTableStyle.GridColumnStyles[VarInt].ReadOnly)
                {
                    iCurrentRow = rowNum;
                    cm = source;
                    PositionLinkedControlOverCel(source, rowNum);

                    // The combobox is loaded with the row's raw value only when rowNum is inside
                    // the source.
                    if (linkedControl is Combobox)
                    {
                        if (source.Count >= rowNum + 1)
                        {
                            object obj = base.GetColumnValueAtRow(source, rowNum);
                            ControlHelper.SetValue(linkedControl, obj);
                        }
                    }
                }

                if (readOnly || this.DataGridTableStyle.GridColumnStyles[VarInt].ReadOnly)
                {
                    TextBox.ReadOnly = true;
                }
            }
            finally
            {
                blnInEdit = false;
                dw.mBlnLoadingDataFromParentControl = false;
            }
        }

        /// <summary>
        /// This function maps the linked control (eg KCombobox) that will be shown on the datagrid
        /// on top of the cell being editted.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        private void PositionLinkedControlOverCel(CurrencyManager source, int rowNum)
        {
            //this is the currency manager for the DataGridTable

            if (source.Count < rowNum + 1)
                return;

            DataWindow dw = ResolveDW(this.DataGridTableStyle.DataGrid);

            //if linked control is a combo and value is empty then reload it
            if (linkedControl is Combobox)
            {
                object value = GetColumnValueAtRow(source, rowNum);
                if (value == null || value.ToString() == "")
                {
                    if (linkedControl is Combobox)
                    {
                        // An empty value on the new row at the end of an auto-adding grid is
                        // copied into the combobox, so the combobox does not keep a value from the
                        // previous row.
                        if (((DataGridTable)this.DataGridTableStyle.DataGrid).IsAutomaticRowAdditionSupported && source.Count == rowNum + 1)
                            ControlHelper.SetValue(linkedControl, value);
                    }

                    //the combo is being loaded with a value here. For some reason the value is 
                    // being set to -1 in the linked control somewhere below when called from annotate
                    // but only after clicking on the cell more than once. the source.currency value is 
                    // correct at all times it seems so the cell editing will be correct, it must be detetched after this row
                    dw.SaveControlToDataset(linkedControl);
                }
            }

            if (linkedControl != null)
            {
                ValidationiProvider.MySetError(dw.errProvider, linkedControl, "");
                if (GetColumnValueAtRow(source, rowNum).ToString().Equals("")) { }
            }

            //get error text for facade
            string errorText = dw.errProvider.GetError(linkedControl);

            //if linked control is not in place then active it
            if (linkedControl.Parent != TextBox.Parent && linkedControl.Parent != null)
            {
                // The error is cleared so the snapshot is taken without the error icon, and it is
                // set again once the panel is set up.
                if (errorText.Length > 0)
                {
                    ValidationiProvider.MySetError(dw.errProvider, linkedControl, "");
                }

                // The old snapshot is disposed before a new one is taken, so one bitmap is not
                // left behind on every edit.
                if (pnl.BackgroundImage != null)
                {
                    System.Drawing.Image bmpOld = pnl.BackgroundImage;
                    //Wrapped with if else as in ACE 3.10 this is null and exception occurs
                    if (pnl.BackgroundImage != null)
                        pnl.BackgroundImage = null;
                    bmpOld.Dispose();
                }

                try
                {
                    pnl.BackgroundImage = GetImageForControl(linkedControl);
                }
                catch
                {
                    //capturing the image of the control can throw an ArgumentException on some lesser capable systems
                    //when the control has a 0 size. Best to skip this step rather than blow up.
                }

                // The control's anchor is moved to the panel and the control is pinned Top|Left
                // while inside the grid; DataGrid_Scroll reads the anchor back from the panel.
                pnl.Anchor = linkedControl.Anchor;
                linkedControl.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                pnl.Size = new Size(linkedControl.Width, linkedControl.Height);

                // Hidden first so the panel, showing the snapshot image, can take its place
                // without flicker.
                linkedControl.Visible = false;
                pnl.Location = new System.Drawing.Point(linkedControl.Location.X, linkedControl.Location.Y);
                pnl.Font = linkedControl.Font;
                pnl.MouseDown -= pnl_MouseDown;
                pnl.MouseDown += pnl_MouseDown;

                //if the control is run time hide then set the masking panel to run time hide also.
                if (((DataWindow)dw).fieldInfoProvider.GetRunTimeHide(linkedControl))
                {
                    dw.fieldInfoProvider.SetRunTimeHide(pnl, true);
                    pnl.Location = new System.Drawing.Point(-3000, 3000);
                }

                if (errorText.Length > 0)
                {
                    ValidationiProvider.MySetError(dw.errProvider, linkedControl, errorText);
                }

                //for checkbox we have to do a special behavior since the text of a checkbox is the enw edge of the parent.
                //this cahnges it so the text will not be visible in the paint routines. when the control losses focus we put the 
                //text back to it original value
                if (linkedControl is CheckBox)
                {
                    pnl.Tag = linkedControl.Text;
                    linkedControl.Text = "";
                }

                // The panel is added before the control is removed, so the form never shows an
                // empty area where the control was.
                prevLinkControlParent.Controls.Add(pnl);
                prevLinkControlParent.Controls.Remove(linkedControl);
                // Sized to the grid's edit TextBox, so the control covers exactly the cell it
                // replaces.
                linkedControl.Size = new System.Drawing.Size(TextBox.Size.Width, TextBox.Size.Height);
            }

            linkControlsRow = rowNum;

            // Placement comes from the grid's current cell bounds, not from the bounds argument
            // given to Edit.
            Rectangle r = ((DataGridTable)this.DataGridTableStyle.DataGrid).GetCurrentCellBounds();

            linkedControl.Visible = false;
            linkedControl.Font = TextBox.Font;
            linkedControl.Size = new System.Drawing.Size(TextBox.Size.Width, TextBox.Size.Height);

            // Moved down by 1 pixel so the control sits inside the cell border line.
            linkedControl.Location = new System.Drawing.Point(r.Location.X, r.Location.Y + 1);

            if (errorText.Length > 0)
            {
                // Narrowed by 15 pixels so the error icon is still visible next to the control.
                linkedControl.Size = new System.Drawing.Size(linkedControl.Size.Width - 15, linkedControl.Size.Height);
            }

            // The spin buttons are hidden while the control moves and shown again after, to avoid
            // painting them at the old location.
            if (linkedControl is NumericUpDown)
            {
                linkedControl.Controls[0].Visible = false;
            }

            //call lost focus when the calender closes up
            if (linkedControl is VelnetoDateTimePicker)
            {
                ((VelnetoDateTimePicker)linkedControl).AfterCloseUp += linkedControl_LostFocus;
            }

            linkedControl.Visible = true;
            linkedControl.Parent = TextBox.Parent;
            linkedControl.Show();

            //bring z order to front of the textbox just replaced for safety
            linkedControl.BringToFront();

            if (linkedControl is NumericUpDown)
            {
                linkedControl.Controls[0].Visible = true;
            }
            // The search control's own lost-focus handling is turned off while it takes focus and
            // then set back to its earlier state in finally.
            bool supressLostFocus = false;
            if (linkedControl is TextBoxSearch)
            {
                supressLostFocus = ((TextBoxSearch)linkedControl).DisableLostFocus;
                ((TextBoxSearch)linkedControl).DisableLostFocus = true;
            }
            try
            {
                linkedControl.Focus();
            }
            finally
            {
                if (linkedControl is TextBoxSearch)
                {
                    ((TextBoxSearch)linkedControl).DisableLostFocus = supressLostFocus;
                }
            }
            // The filter is applied after the control has focus and the row is current, because it
            // reads source.Current.
            SetFilter(source);


            //un register instances from prior board overs
            EventHelper.RegisterEvent(this.DataGridTableStyle.DataGrid, "Scroll", new EventHandler(DataGrid_Scroll));
            EventHelper.RegisterEvent(linkedControl, "GotFocus", new EventHandler(linkedControl_GotFocus));
            EventHelper.RegisterEvent(linkedControl, "LostFocus", new EventHandler(linkedControl_LostFocus));
            ControlHelper.SelectAllText(linkedControl);
        }

        /// <summary>
        /// This method sets the filter on the control based on the various filter parameters
        /// and should be agnostic of the grid.
        /// </summary>
        public void SetFilter(CurrencyManager source)
        {
            // to set the ResTypeKey filter on the ResourceName TextboxSearch 
            // to filter the data according to the row selected in grid.
            if (linkedControl is TextBoxSearch)
            {
                // Search results are narrowed only for the resource-key column of the two
                // person-reference tables handled here.
                if (this.MappingName == Datastore.DSDetails.SPSDetail.SPS_PERSON_REFERENCE.RESOURCE_ID_KEYColumn.ColumnName)
                {
                    if (((DataView)this.DataGridTableStyle.DataGrid.DataSource).Table.TableName == CustomDataSet.TableMultiResourceAssignments.TableName) //case 33513 and 33471
                    {
                        DataRowView currentRow = source.Current as DataRowView;
                        // The decimal with all bits set stands for "no current row" (or a row with
                        // no SPS yet, as a row just begun); all SPS rows are then used.
                        decimal sps_id = new decimal(-1, -1, -1, true, 0);
                        if (currentRow != null && currentRow.Row[CustomDataSet.TableMultiResourceAssignments.ColName_SPS_ID] != DBNull.Value)
                        {
                            sps_id = (decimal)currentRow.Row[CustomDataSet.TableMultiResourceAssignments.ColName_SPS_ID];
                        }
                        Velneto.RISr2.Datastore.WebReference.SPSDetail spsDetail = (Velneto.RISr2.Datastore.WebReference.SPSDetail)((DataView)this.DataGridTableStyle.DataGrid.DataSource).Table.DataSet;

                        DataRow[] spsDetailRows = (sps_id == new decimal(-1, -1, -1, true, 0)) ? spsDetail.SPS.Select() : spsDetail.SPS.Select(spsDetail.SPS.SPS_IDColumn.ColumnName + "=" + sps_id);
                        List<decimal> codes = new List<decimal>();
                        List<decimal> modalityList = new List<decimal>();

                        foreach (Velneto.RISr2.Datastore.WebReference.SPSDetail.SPSRow row in spsDetailRows)
                        {
                            if (!codes.Contains(row.SPS_CODE_KEY))
                            {
                                codes.Add(row.SPS_CODE_KEY);

                                //Modalities.
                                var dw = ResolveDW(this.DataGridTableStyle.DataGrid);
                                // When the SPS row has no modality, the active modalities of the
                                // first appointment calendar on the window are used instead.
                                if (row.IsMODALITY_KEYNull())
                                {
                                    ArrayList al = ControlHelper.GetControlsByType(dw, typeof(AppointmentCalendarCtr));

                                    if ((al != null) && (al.Count > 0))//There should only be one
                                    {
                                        AppointmentCalendarCtr acCtr = al[0] as AppointmentCalendarCtr;
                                        if (acCtr != null)
                                        {
                                            modalityList = acCtr.GetAllActiveModalitiesFromModalityTree();
                                        }
                                    }
                                }
                                else
                                {
                                    modalityList.Add(row.MODALITY_KEY);
                                }
                            }
                        }

                        string columnName = Datastore.DSDetails.SPSDetail.SPS_PERSON_REFERENCE.PERSON_REFERENCE_TYPE_KEYColumn.ColumnName;
                        int currentRowResTypeKeyColIndex = ((DataView)this.DataGridTableStyle.DataGrid.DataSource).Table.Columns[columnName].Ordinal;

                        //To set the checkboxes correctly. A row with no type gives -1: no role filter, the codes and modalities still filter.
                        object resTypeKey = ((DataRowView)source.Current)[currentRowResTypeKeyColIndex];
                        ((TextBoxSearch)linkedControl).SetResourceTypeFilter(resTypeKey == DBNull.Value ? -1 : (decimal)resTypeKey, codes, modalityList);

                        //If the value in the current grid cell is not available in the result set of the dataset filtered,
                        //then only we need to set the value to Empty. Now if the value is not returned in the filtered set
                        //of data. We will go and set the value to Empty.
                        object current1 = ((DataRowView)source.Current)[this.MappingName];
                        TextBoxSearch.SupressWarning = true;
                        try
                        {
                            // If the cell's value is outside the filtered results, the cell is set
                            // to DBNull. Warnings are suppressed during this and always turned
                            // back on in finally.
                            if (!ControlHelper.SetValue(linkedControl, current1))
                            {
                                if (current1 != DBNull.Value)
                                {
                                    ((DataRowView)source.Current)[this.MappingName] = DBNull.Value;
                                    ControlHelper.SetValue(linkedControl, DBNull.Value);
                                }
                            }
                        }
                        finally
                        {
                            TextBoxSearch.SupressWarning = false;
                        }
                    }
                    else if (((DataView)this.DataGridTableStyle.DataGrid.DataSource).Table.TableName == Datastore.DSDetails.PPSDetail.PPS_PERSON_REFERENCE.TableName)//case 33513 and 33471
                    {
                        if (((TextBoxSearch)linkedControl).FilterByPersonReferenceTypeKey)
                        {
                            string columnName1 = Datastore.DSDetails.PPSDetail.PPS_PERSON_REFERENCE.PERSON_REFERENCE_TYPE_KEYColumn.ColumnName;
                            int currentRowResTypeKeyColIndex = ((DataView)this.DataGridTableStyle.DataGrid.DataSource).Table.Columns[columnName1].Ordinal;

                            //If the current grid does not have the column for ResTypeKey, the index will be returned as -1.
                            if (!(currentRowResTypeKeyColIndex == -1))
                            {
                                object o = ((DataRowView)source.Current)[currentRowResTypeKeyColIndex];//"RFRL_DR_TYP_KEY" will be the column name

                                //If the column exists, but the value is Empty, then do not set the filter.
                                if (!String.IsNullOrEmpty(o.ToString()))
                                {
                                    ((TextBoxSearch)linkedControl).SetResourceTypeFilter((decimal)o);

                                    //If the value in the current grid cell is not available in the result set of the dataset filtered,
                                    //then only we need to set the value to Empty. Now if the value is not returned in the filtered set
                                    //of data. We will go and set the value to Empty.
                                    object current = ((DataRowView)source.Current)[this.MappingName];
                                    TextBoxSearch.SupressWarning = true;
                                    try
                                    {
                                        if (!ControlHelper.SetValue(linkedControl, current))
                                        {
                                            if (current != DBNull.Value)
                                            {
                                                ((DataRowView)source.Current)[this.MappingName] = DBNull.Value;
                                                ControlHelper.SetValue(linkedControl, DBNull.Value);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        TextBoxSearch.SupressWarning = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This event is triggered only when linkedControl is hidden by mouse click on the table grid row
        /// then reconstructed in its original location (temporary replacement with a panel).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void pnl_MouseDown(object sender, MouseEventArgs e)
        {
            // A click on the placeholder panel restores the control first, then gives it focus.
            linkedControl_LostFocus(linkedControl, null);
            linkedControl.Select();
            linkedControl.Focus();
        }

        /// <summary>
        /// This function copies the linkedControl from screen into a bitmap
        /// which will be used on the DataGrid table for editing
        /// </summary>
        /// <param name="linkedControl"></param>
        /// <returns></returns>
        private System.Drawing.Image GetImageForControl(Control linkedControl)
        {
            // The selection is cleared and pending messages run first, so the snapshot does not
            // show highlighted text.
            if (linkedControl is System.Windows.Forms.TextBox)
            {
                ((System.Windows.Forms.TextBox)linkedControl).SelectionLength = 0;
                ((System.Windows.Forms.TextBox)linkedControl).SelectionStart = 0;
                System.Windows.Forms.Application.DoEvents();
            }

            else if (linkedControl is System.Windows.Forms.MaskedTextBox)
            {
                ((System.Windows.Forms.MaskedTextBox)linkedControl).SelectionLength = 0;
                ((System.Windows.Forms.MaskedTextBox)linkedControl).SelectionStart = 0;
                System.Windows.Forms.Application.DoEvents();
            }

            System.Drawing.Bitmap bmp = new Bitmap(linkedControl.Width, linkedControl.Height);
            Graphics gfx = Graphics.FromImage(bmp);

            Point pt = linkedControl.PointToScreen(new Point(0, 0));
            gfx.CopyFromScreen(pt.X, pt.Y, 0, 0, linkedControl.Size, CopyPixelOperation.SourceCopy);

            return bmp;
        }

        /// <summary>
        /// This function repaints the datagrid table cell
        /// </summary>
        /// <param name="g"></param>
        /// <param name="bounds"></param>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <param name="backBrush"></param>
        /// <param name="foreBrush"></param>
        /// <param name="alignToRight"></param>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum,
                                      Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            try
            {
                //call base paint first so its all drawn
                DataWindow dw = null;

                if (linkedControl != null)
                {
                    dw = ResolveDW(this.DataGridTableStyle.DataGrid);
                    var validator = dw.validationiProvider1;
                    // Empty is judged on the display value, so a lookup with no description also
                    // counts as empty.
                    if (validator.GetIsRequired(linkedControl) && GetColumnValueAtRow(source, rowNum).ToString().Length == 0)
                    {
                        backBrush = new SolidBrush(StyleManager.RequiredBackColor);
                        base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
                        backBrush.Dispose();
                    }
                    else
                    {
                        base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
                    }
                }
                else
                {
                    base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
                }
                //if the unicode font is no the same as the grid then update it
                if (unicode.SizeInPoints != this.DataGridTableStyle.DataGrid.Font.SizeInPoints)
                {
                    unicode = new System.Drawing.Font("Arial Unicode MS", (float)this.DataGridTableStyle.DataGrid.Font.SizeInPoints);
                }
                //paint the checkbox if we are  a checkbox
                if (linkedControl is CheckBox)
                {
                    // The row being edited is skipped because the checkbox control itself is shown
                    // there.
                    if (linkControlsRow != rowNum)
                    {
                        if (base.GetColumnValueAtRow(source, rowNum) as string == "Y")
                        {
                            // The check image is placed 17 pixels in from the cell's right edge.
                            int xch = (bounds.X + bounds.Width) - 17;
                            if (checkBmp == null)
                            {
                                checkBmp = Resources.checkBMP;
                            }
                            g.DrawImage(checkBmp, xch, bounds.Y);
                        }
                    }

                }

                //get the errptr icon
                string strErr = this.getErrorTextAt(rowNum);
                if (strErr != null && strErr.Length > 0)
                {
                    // The icon is placed 3 pixels in from the cell's right edge.
                    System.Drawing.Rectangle recIcon = new Rectangle(bounds.Right - dw.errProvider.Icon.Width - 3,
                                                                 bounds.Top + 1, dw.errProvider.Icon.Width, dw.errProvider.Icon.Height);
                    //32860 if active row being edited then do not display error icons
                    if (rowNum != linkControlsRow)
                    {
                        g.DrawIcon(((ErrorProvider)dw.errProvider).Icon, recIcon);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This function returns the error for the specific tow of the grid column
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public string getErrorTextAt(int row)
        {
            if (linkedControl != null)
            {
                DataWindow dw = ResolveDW(this.DataGridTableStyle.DataGrid);
                if (dw != null)
                {
                    CurrencyManager cm = this.DataGridTableStyle.DataGrid.BindingContext[this.DataGridTableStyle.DataGrid.DataSource] as CurrencyManager;
                    DataRow currentRow = (cm.List[row] as DataRowView).Row;

                    object key = getKeyObject(currentRow);
                    if (validStatusByRowNum.ContainsKey(key))
                    {
                        return validStatusByRowNum[key];
                    }
                }
            }
            return "";
        }

        // this made public for the canapply events
        public object GetColumnValueAtRowPublic(CurrencyManager source, int rowNum)
        {
            return GetColumnValueAtRow(source, rowNum);
        }

        /// <summary>
        /// This function is used in case linkedControl is a Combobox, a textboxsearch, a numericUpDown
        /// </summary>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <returns></returns>
        protected override object GetColumnValueAtRow(CurrencyManager source, int rowNum)
        {
            Init();
            if (linkedControl is CheckBox)
            {
                return "";
            }

            if (linkedControl != null)
            {
                object objVal = null;

                if (linkedControl is Combobox)
                {
                    objVal = GetColumnValueAtRow((Combobox)linkedControl, source, rowNum);
                }
                else if (linkedControl is TextBoxSearch)
                {
                    objVal = GetColumnValueAtRow((TextBoxSearch)linkedControl, source, rowNum);
                }
                else if (linkedControl is NumericUpDown)
                {
                    objVal = GetColumnValueAtRow((NumericUpDown)linkedControl, source, rowNum);
                }
                else if (linkedControl is MaskedTextBox)
                {
                    objVal = GetColumnValueAtRow((MaskedTextBox)linkedControl, source, rowNum);
                }

                if (objVal != null)
                {
                    return objVal;
                }
            }

            object baseValue = base.GetColumnValueAtRow(source, rowNum);
            // The stored value 999999999 is shown as an empty cell.
            if (baseValue.ToString() == "999999999")
            {
                return "";
            }
            else
                return baseValue;
        }

        public void InitTextBoxSearch()
        {
            if (hidenTextBoxBrowser == null)
            {
                hidenTextBoxBrowser = new TextBoxSearch();
            }
        }

        /// <summary>
        /// The hidden copy takes the mask from the first control passed in, and later calls do not
        /// change it.
        /// </summary>
        public void InitMask(MaskedTextBox src)
        {
            if (hidenMaskTestbox == null)
            {
                hidenMaskTestbox = new MaskedTextBox();
                hidenMaskTestbox.Mask = src.Mask;
            }
        }

        public void InitNumeric(NumericUpDown src)
        {
            // The hidden copy takes range, decimals and format from the first control passed in,
            // so the display matches that control.
            if (hidenNumeric == null)
            {
                hidenNumeric = new NumericUpDown();
                hidenNumeric.Minimum = src.Minimum;
                hidenNumeric.Maximum = src.Maximum;
                hidenNumeric.DecimalPlaces = src.DecimalPlaces;
                hidenNumeric.Hexadecimal = src.Hexadecimal;
                hidenNumeric.ThousandsSeparator = src.ThousandsSeparator;
            }
        }

        /// <summary>
        /// The hidden search control is given the same search source as the linked one, so it turns
        /// the stored key into the same display text.
        /// </summary>
        private object GetColumnValueAtRow(TextBoxSearch tbSearch, CurrencyManager source, int rowNum)
        {
            InitTextBoxSearch();
            if (tbSearch.SearchControl != hidenTextBoxBrowser.SearchControl)
            {
                hidenTextBoxBrowser.SearchControl = tbSearch.SearchControl;
            }
            if (tbSearch.SearchPanel != hidenTextBoxBrowser.SearchPanel)
            {
                hidenTextBoxBrowser.SearchPanel = tbSearch.SearchPanel;
            }
            hidenTextBoxBrowser.Tag = tbSearch;

            object rowValue = base.GetColumnValueAtRow(source, rowNum);
            if (rowValue is System.DBNull)
            {
                return "";
            }
            hidenTextBoxBrowser.SpecialKeyHandling = ((TextBoxSearch)linkedControl).SpecialKeyHandling;
            ControlHelper.SetValue(hidenTextBoxBrowser, rowValue);
            return hidenTextBoxBrowser.Text;
        }

        private object GetColumnValueAtRow(NumericUpDown numCtr, CurrencyManager source, int rowNum)
        {
            InitNumeric(numCtr);
            object rowValue = base.GetColumnValueAtRow(source, rowNum);
            if (rowValue is System.DBNull)
            {
                return "";
            }
            ControlHelper.SetValue(hidenNumeric, rowValue);
            return hidenNumeric.Text;
        }
        private object GetColumnValueAtRow(MaskedTextBox numCtr, CurrencyManager source, int rowNum)
        {
            InitMask(numCtr);
            object rowValue = base.GetColumnValueAtRow(source, rowNum);
            if (rowValue is System.DBNull)
            {
                return "";
            }
            ControlHelper.SetValue(hidenMaskTestbox, rowValue);
            return hidenMaskTestbox.Text;
        }
        /// <summary>
        /// This function is used in case linkedControl is a Combobox
        /// </summary>
        /// <param name="combobox"></param>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <returns></returns>
        private object GetColumnValueAtRow(Combobox combobox, CurrencyManager source, int rowNum)
        {
            // A detached painted row means a new row is still being added, so there is no stored
            // value to look up yet.
            if ((source.Count == 0 || source.Count < rowNum + 1)
                || (((DataRowView)source.List[rowNum]).Row.RowState == DataRowState.Detached))
            {
                return DBNull.Value;
            }

            object value = base.GetColumnValueAtRow(source, rowNum);
            if (value != null && value.ToString().Length > 0)
            {
                var dw = ResolveDW(combobox);
                string lookupDataset = dw.fieldInfoProvider.GetLookupDataSet(combobox);
                string lookupDataTable = dw.fieldInfoProvider.GetLookupDataTable(combobox);
                string lookupDesc = dw.fieldInfoProvider.GetLookupDesc(combobox);
                string lookupId = dw.fieldInfoProvider.GetLookupID(combobox);


                if (!TypeHelper.IsNullOrEmpty(lookupDataset, lookupDataTable, lookupDesc, lookupId))
                {
                    DataSet ds = DataTableHelper.GetDataSet(lookupDataset, lookupDataTable, dw.mHashDataSets);
                    if (ds != null)
                    {
                        // Modality and org-structure descriptions come from ModalityLocation
                        // rather than from the lookup table; these paths expect value to parse as
                        // a decimal.
                        if (lookupDataTable.ToUpper() == Datastore.DSDetails.Modality.MODALITY.TableName.ToUpper())
                        {
                            if (lookupId.ToUpper() == Datastore.DSDetails.Modality.MODALITY.MODALITY_KEYColumn.ColumnName.ToUpper())
                            {
                                if (lookupDesc.ToUpper() == Datastore.DSDetails.Modality.MODALITY.DESCRIPTIONColumn.ColumnName.ToUpper())
                                {
                                    return ModalityLocation.GetModalityLocationString(decimal.Parse(value.ToString()));
                                }
                            }
                        }
                        if (lookupDataTable.ToUpper() == Datastore.DSDetails.OrgStructure.ORG_STRUCTURE.TableName.ToUpper())
                        {
                            if (lookupId.ToUpper() == Datastore.DSDetails.OrgStructure.ORG_STRUCTURE.ORG_STRUCTURE_KEYColumn.ColumnName.ToUpper())
                            {
                                if (lookupDesc.ToUpper() == Datastore.DSDetails.OrgStructure.ORG_STRUCTURE.DESCRIPTIONColumn.ColumnName.ToUpper())
                                {
                                    return ModalityLocation.GetStringForOrg(decimal.Parse(value.ToString()));
                                }
                            }
                        }

                        //Site Specific lookups
                        if (lookupDataset.ToUpper().Equals(TablesAndFields.SITE_SPECIFIC_LOOKUP_DATASET_NAME.ToUpper()))
                        {
                            lookupDataTable = "LOCAL_LOOKUPTABLE";
                        }

                        if (ds.Tables[lookupDataTable].Columns.Contains(lookupId) && ds.Tables[lookupDataTable].Columns.Contains(lookupDesc))
                        {
                            DataRow[] lookupRows = null;
                            // Text keys are quoted and escaped; other key types go into the filter
                            // as written.
                            if (ds.Tables[lookupDataTable].Columns[lookupId].DataType == typeof(string))
                            {
                                lookupRows = ds.Tables[lookupDataTable].Select(lookupId + " = '" + UtilsLib.EscapeChars(value.ToString()) + "'");
                            }
                            else
                            {
                                lookupRows = ds.Tables[lookupDataTable].Select(lookupId + " = " + value);
                            }


                            if (lookupRows != null && lookupRows.Length > 0)
                            {
                                return lookupRows[0][lookupDesc].ToString();
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This overwritten function checks whether datagrid table has been connected to any linkedControl
        /// </summary>
        /// <param name="source"></param>
        /// <param name="rowNum"></param>
        /// <param name="value"></param>
        protected override void SetColumnValueAtRow(CurrencyManager source, int rowNum, object value)
        {
            Init();
            // A label column never writes back to the row.
            if (linkedControl is DataMappedLabel)
            {
                return;
            }
            base.SetColumnValueAtRow(source, rowNum, value);
        }

        /// <summary>
        /// On GotFocus event on linkedControl - this function re-queries the database for this specific record
        /// and replaces the values on appropriate control on the screen before allowing the linkedControl to gain
        /// focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkedControl_GotFocus(object sender, EventArgs e)
        {
            // Reloads the control from its data source only when the field has save-on-lose-focus
            // set.
            if (mDw.fieldInfoProvider.GetOnSaveLoseFocus(linkedControl))
            {
                mDw.LoadControl(linkedControl);
            }
        }

        /// <summary>
        /// On LostFocus of the linkedControl - this function hides the linkedControl and places another
        /// control on top of the grid to overlay the linkedControl.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void linkedControl_LostFocus(object sender, EventArgs e)
        {
            // MaskedTextBox had to be flagged since the wrong control was being erased and lost focus was not working right,.
            if (sender is MaskedTextBox) return;

            DataGrid_Scroll(null, null);
        }

        /// <summary>
        /// This fuction moves the linkedControl to back and places back the TextBox column of the DataGridTableStyle.
        /// This function is also called when mouse is clicked out of the grid. It basically becomes invisible.
        /// It is called when the user beings to scroll the data grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DataGrid_Scroll(object sender, EventArgs e)
        {
            // A null parent means the control has already been restored or detached, so a second
            // scroll or lost-focus event does nothing.
            if (linkedControl.Parent == null)
            {
                return;
            }

            if (linkedControl is TextBoxSearch)
            {
                // Returns while the inner child of the search control still has focus, so that a
                // focus change inside the composite control does not tear the overlay down.
                Control ctr = linkedControl.Controls[0];
                if (ctr.Focused)
                {
                    return;
                }
            }
            if (linkedControl is NumericUpDown)
            {
                // While the spin button holds mouse capture the user is still clicking it, so the
                // control stays over the cell.
                if (linkedControl.Controls[0].Capture)
                {
                    return;
                }
            }
            if (linkedControl is VelnetoDateTimePicker)
            {
                // An open calendar drop-down steals focus, and hiding the picker at that point
                // would close it under the user's mouse.
                if (((VelnetoDateTimePicker)linkedControl).IsDropDownOpen)
                {
                    return;
                }
            }
            if ((!(linkedControl is DataMappedLabel)) && (!(linkedControl is Button)))
            {
                //change here to fix all the searches not writing to control
                mDw.SaveControlToDataset(linkedControl);
                if (mDw.fieldInfoProvider.GetOnSaveLoseFocus(linkedControl))
                {
                    mDw.CommitChanges(linkedControl);
                }

                string sLinkedRow = mDw.fieldInfoProvider.GetLinkedToDataGridRow(linkedControl);
                if (sLinkedRow != "" && mDw.fieldInfoProvider.GetOnSaveLoseFocus(linkedControl))
                {
                    DataGridTable dgTable = (DataGridTable)ControlHelper.FindControlByName(sLinkedRow, mDw);
                    dgTable.Focus();
                }
            }

            HideEditBox();
            if (linkedControl is VelnetoDateTimePicker)
            {
                ((VelnetoDateTimePicker)linkedControl).AfterCloseUp -= linkedControl_LostFocus;
            }

            EventHelper.UnRegisterEvent(this.DataGridTableStyle.DataGrid, "Scroll", new EventHandler(DataGrid_Scroll));
            EventHelper.UnRegisterEvent(linkedControl, "LostFocus", new EventHandler(linkedControl_LostFocus));

            // The restore steps below run only while the control still sits in the grid's edit
            // area, which is where PositionLinkedControlOverCel put it.
            if (linkedControl.Parent == TextBox.Parent)
            {
                DataWindow dw = ResolveDW(this.DataGridTableStyle.DataGrid);
                // Focus is moved on only when this is not the last column style, so leaving the
                // last column does not jump to the next control.
                if (this.DataGridTableStyle.GridColumnStyles[DataGridTableStyle.GridColumnStyles.Count - 1] != this)
                {
                    this.DataGridTableStyle.DataGrid.SelectNextControl(dw, true, true, true, true);
                }
                string err = dw.errProvider.GetError(linkedControl);
                if (err.Length > 0)
                {
                    // A leftover error indicator is cleared only when no tracked row with an error
                    // remains in the data source.
                    if (IsValid())
                    {
                        ValidationiProvider.MySetError(dw.errProvider, linkedControl, "");
                    }
                }

                linkedControl.Font = pnl.Font;
                linkedControl.Anchor = pnl.Anchor;
                linkedControl.Size = new System.Drawing.Size(pnl.Width, pnl.Height);
   
                // Hiding a focused search control raises LostFocus; DisableLostFocus is held for
                // that moment and cleared in finally, so its own lost-focus handling does not run
                // partway through the restore.
                if (linkedControl is TextBoxSearch)
                {
                    ((TextBoxSearch)linkedControl).DisableLostFocus = true;
                    try
                    {
                        linkedControl.Visible = false;
                    }
                    finally
                    {
                        ((TextBoxSearch)linkedControl).DisableLostFocus = false;
                    }
                }
                else
                {
                    linkedControl.Visible = false;
                }

                linkedControl.Location = new System.Drawing.Point(pnl.Location.X, pnl.Location.Y);
                // The panel has a parent only when PositionLinkedControlOverCel swapped it in, so
                // only then does the control go back into the place the panel held.
                if (pnl.Parent != null)
                {
                    TextBox.Visible = true;
                    TextBox.Focus();

                    // The control must be detached from the grid before it is added to the panel's
                    // parent; a control can belong to only one Controls collection.
                    linkedControl.Parent = null;
                    if (pnl.Parent == null)
                    {
                        prevLinkControlParent.Controls.Add(pnl);
                    }
                    if (pnl.Parent != null)
                    {
                        pnl.Parent.Controls.Add(linkedControl);
                        linkedControl.Anchor = pnl.Anchor;
                        // When an error is shown the control is 14 pixels narrower than the panel,
                        // which leaves room for the error icon beside it.
                        if (err.Length > 0)
                        {
                            linkedControl.Size = new System.Drawing.Size(pnl.Width - 14, pnl.Height);
                        }
                        else
                        {
                            linkedControl.Size = new System.Drawing.Size(pnl.Width, pnl.Height);
                        }
                        linkedControl.Location = new System.Drawing.Point(pnl.Location.X, pnl.Location.Y);
                        linkedControl.Visible = true;
                        // The panel is removed only after the control is back at the same location
                        // and size, so there is no frame where the screen area is empty.
                        pnl.Parent.Controls.Remove(pnl);
                        if (linkedControl is Combobox)
                        {
                            if (dw.validationiProvider1.GetIsRequired(linkedControl))
                            {
                                dw.LoadControl(linkedControl);
                            }
                        }
                    }
                }
                linkedControl.Visible = true;
                if (linkedControl is NumericUpDown)
                {
                    linkedControl.Controls[0].Visible = true;
                }
                // Puts back the checkbox caption that was stored in the panel Tag and blanked
                // while the control sat over a cell.
                if (linkedControl is CheckBox)
                {
                    linkedControl.Text = pnl.Tag as string;
                }
                // The error text read before the move is set again and the per-row record is
                // refreshed, so the row that failed still shows its icon.
                if (err.Length > 0)
                {
                    ValidationiProvider.MySetError(dw.errProvider, linkedControl, err);
                    UpdateValidationStatusForCurrentRow(linkedControl, null);
                }
            }
            // -1 means no row is being edited; Paint then draws the check image and error icon for
            // every row again.
            linkControlsRow = -1;
            linkedControl.Visible = true;
        }
        #endregion
    }
}
