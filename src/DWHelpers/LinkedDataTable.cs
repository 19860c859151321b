using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using log4net;
using System.Diagnostics;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Infragistics.Win.UltraWinGrid;
using static Velneto.RISr2.Datastore.WebReference.SPSDetail;
using System.Linq;

namespace Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers
{
    public sealed class LinkedDataTable : IDisposable
    {
        // Used for DW.LinkedDataTable Log4Net Logger
        public static readonly ILog linkedDTLogger = Velneto.RISr2.Lib.LogWriter.LogManager.GetCachedLogger("DW.LinkedDataTable");


        //Form the name of the control, which is linked to the data table
        private Hashtable mDataGridLinks = new Hashtable();
        //Data grids, which are linked to the data table
        private List<DataGrid> mDataGrids = new List<DataGrid>();
        //Data grids, whoch are search based and should be cleard when we go to a new patient
        //Items should be tranfered to this hashtable if they want to be cleared
        private Hashtable mHashSearchBasedGrids = new Hashtable();

        private Hashtable mDrCurrent = new Hashtable();

        //Stores locks so that we don't have double saving going on
        private Hashtable mHashBlnSavingToDataRow = new Hashtable();
        // Controll to update when an oter controls value changes
        private Hashtable mControlsLinkedByFilter = new Hashtable();
        private DataWindow mDw = null;

        //the bool which keeps a linked table from getting in a infinit loop.
        private bool mRefreshing = false;

        // The last data table seen for each data grid
        private Hashtable mDataGridsByDataTable = new Hashtable();
        // Pool of cloned data sets, keyed by data set and table name
        private Hashtable mPrevRowTmpDataSet = new Hashtable();

        public DataSetStore prevDataSets = null;
        public DataSet prevDataSet = null;

        public LinkedDataTable(DataWindow dw)
        {
            mDw = dw;
        }

        public int CountOfItems()
        {
            return mDrCurrent.Count + mHashSearchBasedGrids.Count;
        }

        public void ClearPreviousStateData()
        {
            mDrCurrent = new Hashtable();
            mHashSearchBasedGrids = new Hashtable();
        }

        public void ClearRelationships()
        {
            foreach (DataGrid dg in mDataGrids)
            {
                if (dg.DataSource != null)
                {
                    // This could be a perforance hit
                    BindingManagerBase bmb = dg.BindingContext[dg.DataSource];
                    Lib.util.EventHelper.UnRegisterEvent(bmb, "PositionChanged", new EventHandler(bmb_PositionChanged));

                    Lib.util.EventHelper.UnRegisterEvent(((DataView)dg.DataSource).Table, "ColumnChanged", new DataColumnChangeEventHandler(this.DataWindow_ColumnChanged));

                    dg.DataSource = null;
                }
            }
        }

        //This methods looks for datagrids and it looks at the property myName and it's children will be attached to the datagrid
        public void InitRelationships()
        {
            // Grids are gathered first and their source-changed handler is run only after every
            // control is linked, so each grid fills all of its controls.
            ArrayList al = new ArrayList();

            // This is used so that we can unregester and remove events for Replace called on search based controls.
            // iterate through controls and look at fields, which are linked to datagrids
            foreach (Control ctr in mDw.mControlsCachedExcludingLables)
            {
                string strLinkedToDataGrid = mDw.fieldInfoProvider.GetLinkedToDataGridRow(ctr);
                // Check to see if we have a filter on the control
                // the filter drives what happens in the control box, when another control changes
                string filterValue = mDw.fieldInfoProvider.GetFilterValue(ctr);
                if (filterValue != null)
                {
                    if (filterValue.Length > 0)
                    {
                        // A filter of the form {c:name} that names a grid makes this control
                        // reload whenever that grid's current row changes.
                        if (filterValue.StartsWith("{c:"))
                        {
                            Control objparseControlControl = ControlHelper.FindControlByName(filterValue, mDw);

                            // this is a control that is need to be processed
                            // when stated control is updated.
                            // This code addes this control to the hastable with a datagrid as the key.
                            // Only the objparseControl should be passed in as the sender, not the 
                            // searching control.
                            if (objparseControlControl is DataGrid)
                            {
                                if (mControlsLinkedByFilter[objparseControlControl.Name] == null)
                                {
                                    mControlsLinkedByFilter[objparseControlControl.Name] = new ArrayList();
                                }
                                ((ArrayList)mControlsLinkedByFilter[objparseControlControl.Name]).Add(ctr);
                                DataGrid dg = (DataGrid)objparseControlControl;
                                Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(dg, "DataSourceChanged", new EventHandler(this.dg_DataSourceChanged));


                            }
                        }
                    }
                }


                //The control must have a LinkedToDataGrid value specifed to be included in the linked table

                if (strLinkedToDataGrid == null)
                {
                    continue;
                }
                else if (strLinkedToDataGrid.Length == 0)
                {
                    continue;
                }

                //Add it to the hashtable, we'll add the datagrid in a bit
                if (!mDataGridLinks.Contains(strLinkedToDataGrid))
                {
                    Control objparseControl = ControlHelper.FindControlByName(strLinkedToDataGrid, mDw);
                    DataGrid dg = objparseControl as DataGrid;

                    // A search text box can also drive linked controls, through its text-changed
                    // event instead of a grid position.
                    if (objparseControl is TextBoxSearch)
                    {
                        //We have a TextBox search that is important to the datatgrids
                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(objparseControl, "TextChanged", new EventHandler(ctr2_TextChanged));
                    }
                    else if (dg == null)
                    {
                        continue;
                    }

                    //Stored in the hashtable
                    ArrayList CtrCollection = new ArrayList();
                    CtrCollection.Add(ctr);//We need a new array list on each pass.
                    mDataGridLinks[strLinkedToDataGrid] = CtrCollection;

                    if (dg != null)
                    {
                        //Handle the event when the DataGrid's source changes
                        Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(dg, "DataSourceChanged", new EventHandler(this.dg_DataSourceChanged));

                        al.Add(dg);
                        //Add the datagrid to the array of Datagrids
                        mDataGrids.Add(dg);
                    }

                }
                else
                {
                    //The hashtable already includes the datagrid
                    ((ArrayList)mDataGridLinks[strLinkedToDataGrid]).Add(ctr);

                }

            }

            //Fire the Source Changed event for the datagrids which were linked above
            foreach (DataGrid dg in al)
            {
                dg_DataSourceChanged(dg, null);
            }
        }

        private void ctr2_TextChanged(object sender, EventArgs e)
        {
            //When the textbox search control is changed
            TextBoxSearch oTextBoxSearch = (TextBoxSearch)sender;
            // Linked controls are reset before loading, so when no item is selected they stay
            // empty.
            ClearLinkedItems(null, oTextBoxSearch.Name);
            DataRow drItem = oTextBoxSearch.SelectedDataView;


            //Create a dataset with js one row
            DataSet currentSet = oTextBoxSearch.mDataSearch.GetOrigDataSet().Clone();
            if (drItem != null)
                currentSet.Tables[0].LoadDataRow(drItem.ItemArray, true);

            foreach (Control ctrLocal in (ICollection)mDataGridLinks[oTextBoxSearch.Name])
            {
                //Call the code, which is driven by the row being changed
                LoadControl(ctrLocal, currentSet);
            }

        }

        internal void SaveControlToDataRow(Control ctr)
        {
            string strCtrName = ctr.Name;
            string strLinkedToDataGridRow = mDw.fieldInfoProvider.GetLinkedToDataGridRow(ctr);
            if (strLinkedToDataGridRow.Length == 0)
            {
                return;
            }

            // The flag is set per grid name before anything is written, so a refresh caused by
            // this save skips this grid's controls instead of writing back over them.
            mHashBlnSavingToDataRow[strLinkedToDataGridRow] = true;
            try
            {
                string strField = mDw.fieldInfoProvider.GetField(ctr);
                if (strField == null || strField.Trim().Length == 0)
                {
                    return;
                }

                object objValue = ControlHelper.GetValueFromControl(ctr);

                // A null value from a date picker still goes on, so clearing the date can store
                // DBNull; any other null or a Skip value saves nothing.
                if (objValue is Skip || objValue == null)
                {
                    if ((objValue == null) && (ctr is VelnetoDateTimePicker))
                    {
                    }
                    else
                    {
                        return;
                    }
                }

                DataGrid dg = ControlHelper.FindControlByName(strLinkedToDataGridRow, mDw) as DataGrid;
                // The grid becomes the active control for this save, so RefreshDataGridRow picks
                // this grid when several grids share one table.
                mDw.OurActiveControl = dg;
                if (dg != null)
                {
                    if (dg.DataSource != null)
                    {
                        DataTable objDt = null;
                        if (dg.DataSource is DataView)
                        {
                            objDt = (dg.DataSource as DataView).Table;

                            // Changes made to handle Eprs defaults for isDefaultEPRC attribute
                            // When mulptiple check happens only one row should get checked
                            // Idea is to update other rows with unchecked and check the row on which
                            // value changed changed event happened.
                            if (ctr is CheckBox)
                            {
                                CheckBox chkBox = (CheckBox)ctr;
                                if (chkBox.Checked)
                                {
                                    if (mDw.fieldInfoProvider.GetLinkedToDataGridSingleCheck(chkBox))
                                    {
                                        DataView dv = (DataView)dg.DataSource;
                                        // When the filter already selects rows with this field =
                                        // 'N', every selected row is set to "N" and the current
                                        // row is not excluded.
                                        if (dv.RowFilter.Contains(mDw.fieldInfoProvider.GetField(ctr) + " = 'N'"))
                                        {
                                            // get all rows not equal to current row and set IsDefultEPSC = 'N'
                                            foreach (DataRow dr in dv.Table.Select(dv.RowFilter))
                                            {
                                                dr[mDw.fieldInfoProvider.GetField(ctr)] = "N";
                                            }

                                        }
                                        else
                                        {
                                            CurrencyManager cm = dg.BindingContext[dg.DataSource] as CurrencyManager;
                                            if (cm.Count > 0)
                                            {
                                                DataRow dr = (cm.Current as DataRowView).Row;
                                                foreach (DataRow dr2 in dv.Table.Select(dv.RowFilter))
                                                {
                                                    if (dr2 == dr)
                                                        continue;

                                                    dr2[mDw.fieldInfoProvider.GetField(ctr)] = "N";
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Saving goes ahead only once a row of this table has been displayed;
                        // objDt stays null when the source is not a DataView, so nothing is
                        // written then.
                        if (mDrCurrent.Contains(objDt))
                        {
                            CurrencyManager cm = dg.BindingContext[dg.DataSource] as CurrencyManager;
                            if (cm.Count == 0)
                            {
                                return;
                            }
                            DataRow row = (cm.Current as DataRowView).Row;

                            // changes done for maintenance defect #13865 (MC was not reflecting last added row after adding and without mouse leave)  

                            // start
                            if (row.RowState != DataRowState.Deleted && ((DataGridTable)dg).IsAutomaticRowAdditionSupported)
                            {
                                DataView dgdv = dg.DataSource as DataView;

                                // changes done to fix defect 14509
                                if (dg.CurrentRowIndex >
                                    ((DataGridTable)dg).CurrentRowForAdditionIndex &&
                                    ((DataGridTable)dg).IsDuringAutomaticRowAddition)
                                {
                                    return;
                                }
                            }


                            // end
                            // Changes made for DT 997368 ==
                            // Ignore the saving of any rows, which have been deleted
                            // == Begin
                            // Chnages made to handel the inserting values after a new row added in AddHoc Template

                            if (row.RowState != DataRowState.Deleted)
                            {
                                DataColumn dc = row.Table.Columns[strField];
                                if (dc == null)
                                {
                                    // A field name with no matching column is a setup error, so it
                                    // is thrown instead of ignored.
                                    throw new Exception(string.Format("SaveControlToDataRow failed because column {0} did not exist for dw: {1} on control {2}", strField, mDw.Name, ctr.Name));
                                }
                                if ((ctr is VelnetoDateTimePicker) && (objValue == null))
                                {
                                    // Clearing a date on a column that cannot be null is ignored
                                    // and leaves the old value in place.
                                    if (!dc.AllowDBNull)
                                        return;

                                    row[dc.Ordinal] = DBNull.Value;
                                    return;
                                }

                                object oNewValue = TypeHelper.ConvertToProperType(objValue, dc.DataType);


                                try
                                {
                                    // changes done for DT 965978==
                                    // when there is string in the column and the updated string is the same
                                    // as existing string it still raises a column changed event which
                                    // in turns ends up refreshing the grid losing current focus which not
                                    // a desired behaviour and is not consistant with Desktop
                                    // hence applied the below check before updating the rows and raising
                                    // the Column changed event to refresh the grid
                                    // == Begin
                                    // changes done for DT 979614==            
                                    // if value has not changed 

                                    // changes done for DT 1105490
                                    // For some reason if value in transcription row is null DBNull
                                    // it throws null pointer exception on coverting null string to DBNull
                                    if (row.IsNull(dc.Ordinal) ||
                                        !row[dc.Ordinal].ToString().Equals(oNewValue.ToString()))
                                    {
                                        bool blnMod = false;
                                        // Patch to allow save of auto-incrementing fields which would be set to ReadOnly = true in the schema
                                        if (dc.ReadOnly)
                                        {
                                            dc.ReadOnly = false;
                                            blnMod = true;
                                        }

                                        // Changes made for DT 975675==
                                        // DT 979614==
                                        // modified the if conditions to find if Add New Row button is clicked
                                        if (row.RowState != DataRowState.Deleted)
                                        {
                                            // Changes made for DT 981012 == to fix saving empty rows==
                                            // directly checking if SupportedNewRowButton is clicked or not
                                            // == begin
                                            // changes done for resolving DT 993404 ==
                                            // added conditional checks to check if AutomaticRowAdditionSupported is set
                                            if ((dg.CurrentRowIndex + 1 == ((DataView)dg.DataSource).Count) && (((DataGridTable)dg).IsAutomaticRowAdditionSupported))
                                            {
                                                if (ctr.Text == string.Empty)
                                                    return;
                                            }
                                        }
                                        row[dc.Ordinal] = oNewValue;
                                        if (blnMod)
                                        {
                                            // ReadOnly is not set back if the write throws, so the
                                            // column stays writable after a failure.
                                            dc.ReadOnly = true;
                                        }

                                    }
                                }
                                catch (NoNullAllowedException)
                                {
                                    if (dc.DataType.Equals(typeof(System.Decimal)))
                                    {
                                        // A decimal column that refuses null gets decimal.MinValue
                                        // for search boxes and the column default for others; any
                                        // other type rethrows.
                                        if (ctr is TextBoxSearch)
                                            row[dc.Ordinal] = decimal.MinValue;
                                        else
                                            row[dc.Ordinal] = dc.DefaultValue;
                                    }
                                    else
                                        throw;
                                }
                                catch
                                {
                                    throw;
                                }
                            }
                            // ==End
                        }

                    }
                }
            }
            finally
            {
                // The save flag is cleared before the refresh below, so that refresh can reload
                // this grid's controls again.
                mHashBlnSavingToDataRow[strLinkedToDataGridRow] = false;

                //Refresh the data grid to make sure that the current items value displays each time a save happens
                DataGrid dg = ControlHelper.FindControlByName(strLinkedToDataGridRow, mDw) as DataGrid;
                if (dg != null)
                {
                    // An extra refresh after each save runs only for grids marked for it, so the
                    // grid shows the value just saved.
                    if (mDw.fieldInfoProvider.GetOnSaveExtraRefreshRow(dg) && dg.BindingContext != null)
                    {
                        if (dg.DataSource != null)
                        {
                            mDw.OurActiveControl = dg;
                            bmb_PositionChanged(dg.BindingContext[dg.DataSource] as CurrencyManager, null);
                        }
                    }
                }
            }
        }


        //Clear out the group box and make the group bag disabled if there is no row in the data grid.
        private void dg_DataSourceChanged(object sender, EventArgs e)
        {
            DataGrid dg = (DataGrid)sender;

            if (dg.DataSource is System.Data.DataView)
            {
                DataTable dtCurrent = ((DataView)dg.DataSource).Table;
                // The grid's current table is recorded before any other step, so the later lookups
                // see the new source.
                DataTable oldTable = mDataGridsByDataTable[dg] as DataTable;
                mDataGridsByDataTable[dg] = dtCurrent;
            }

            string strDataGridName = dg.Name;

            if (dg.DataSource == null)
            {
                ClearLinkedItems(dg, strDataGridName);

            }
            else
            {
                DataTable dtOld = null;

                if (dg.DataSource is DataView)
                {
                    dtOld = (dg.DataSource as DataView).Table;
                }

                // This table's reference-type key column is made nullable each time it is bound.
                if (dtOld is SPS_PERSON_REFERENCEDataTable)
                {
                    DataColumn DC = ((SPS_PERSON_REFERENCEDataTable)dtOld).PERSON_REFERENCE_TYPE_KEYColumn;
                    Velneto.RISr2.Lib.util.Statics.SetDataColumnNullable(DC);
                }

                if (dg.DataSource is System.Data.DataView)
                {

                    // Search-based tables keep their control values when the source changes; any
                    // other table clears them first.
                    if (!mHashSearchBasedGrids.Contains(dtOld))
                    {
                        ClearLinkedItems(dg, strDataGridName);
                    }

                    // Increment the control refernce counter.
                    string strDataTableName = string.Empty;
                    // The list of grid names sharing this table is rebuilt: the old entry is taken
                    // out, this grid's name is added once, and it is stored again. For example
                    // "grdA" becomes "grdA,grdB".
                    if (((DataView)dg.DataSource).Table.ExtendedProperties.Contains("dataTableName" + mDw.Name))
                    {
                        object objDatatablename = ((DataView)dg.DataSource).Table.ExtendedProperties["dataTableName" + mDw.Name];
                        if (objDatatablename != null)
                        {
                            strDataTableName = (string)objDatatablename;
                        }
                        ((DataView)dg.DataSource).Table.ExtendedProperties.Remove("dataTableName" + mDw.Name);
                    }
                    // Contains matches substrings, so a grid whose name is part of a name already
                    // listed is not added.
                    if (strDataTableName.Length > 0 && !strDataTableName.Contains(strDataGridName))
                    {
                        strDataTableName += ",";
                        strDataTableName += strDataGridName;
                    }

                    if (strDataTableName.Length == 0)
                    {
                        strDataTableName = strDataGridName;
                    }

                    ((DataView)dg.DataSource).Table.ExtendedProperties.Add("dataTableName" + mDw.Name, strDataTableName);
                }
                // This could be a perforance hit
                BindingManagerBase bmb = dg.BindingContext[dg.DataSource];
                // Removing the handler before adding it keeps one handler on the binding manager
                // however often the source changes.
                Lib.util.EventHelper.UnRegisterEvent(bmb, "PositionChanged", new EventHandler(bmb_PositionChanged));
                Lib.util.EventHelper.RegisterEvent(bmb, "PositionChanged", new EventHandler(bmb_PositionChanged));
                // The first position is pushed at once, so the controls show the current row
                // without waiting for a move.
                bmb_PositionChanged(bmb, null);
            }
        }

        public ArrayList GetLinkedFormItems(String grdName)
        {
            return (ArrayList)mDataGridLinks[grdName];
        }

        //It will enable or disable the form items
        internal void SetLinkedItemsEnabled(DataGrid dg, string grdName, bool enabled)
        {
            if (mDataGridLinks.Contains(grdName))
            {

                foreach (Control ctr in (ArrayList)mDataGridLinks[grdName])
                {
                    bool ctrEnabled = enabled;
                    if (enabled)
                    {
                        // A control in a read-only group stays disabled; each control is judged
                        // on the value passed in.
                        DataWindow dw = ControlHelper.FindParentDataWindow(dg);
                        Control oParentGroupBox = ctr.Parent;
                        if (oParentGroupBox != null)
                            if (dw.fieldInfoProvider.GetReadOnlyGroupWraper(oParentGroupBox))
                            {
                                ctrEnabled = false;
                            }

                    }


                    // changes made for resolving DT 959273== 
                    string strText = mDw.fieldInfoProvider.GetLinkedTo(ctr);

                    if (strText.Length > 0)
                    {
                        Control oCtr = ControlHelper.FindControlByName(strText, mDw);
                        if (oCtr != null)
                        {
                            oCtr.Enabled = ctrEnabled;
                        }
                    }
                    // End DT 959273==
                    if (!ctrEnabled)
                        ValidationiProvider.MySetError(mDw.errProvider, ctr, "");

                    ctr.Enabled = ctrEnabled;
                }
            }
        }

        internal void ClearLinkedItems(DataGrid dg, String grdName)
        {
            if (mDataGridLinks.Contains(grdName))
            {

                foreach (Control ctr in (ArrayList)mDataGridLinks[grdName])
                {
                    ControlHelper.ResetControl(ctr);
                }
                if (dg != null)
                {
                    if (dg.DataSource != null)
                    {
                        // Removing then re-adding the handler keeps one ColumnChanged handler on
                        // the table.
                        Lib.util.EventHelper.UnRegisterEvent("ColumnChanged", this);
                        Lib.util.EventHelper.UnRegisterEvent(((DataView)dg.DataSource).Table, "ColumnChanged", new DataColumnChangeEventHandler(this.DataWindow_ColumnChanged));
                        Lib.util.EventHelper.RegisterEvent(((DataView)dg.DataSource).Table, "ColumnChanged", new DataColumnChangeEventHandler(this.DataWindow_ColumnChanged));

                    }
                }
            }
        }

        public void DataWindow_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (e != null)
            {
                // Changes on detached rows are ignored, because those rows are not shown in any
                // grid.
                if (e.Row.RowState == DataRowState.Detached) // deleted rows are detached, 
                    return;
            }


            if (mDrCurrent.Contains(sender))
            {

                if (sender is DataRow)
                {
                    RefreshDataGridRow(((DataRow)sender).Table.DataSet, (DataRow)sender);
                }
                else if (sender is DataTable)
                {
                    DataRow dr = (DataRow)mDrCurrent[sender];

                    // Only refresh when the changed row is the current row
                    if (e != null)
                        if (e.Row != null)
                            if (dr == e.Row)
                                RefreshDataGridRow(((DataTable)sender).DataSet, dr);
                }
            }
        }


        /// <summary>
        /// The clone of a data set and its parent data row contents is expensive,
        /// particularly when we do not need constraints in this context.
        /// By keeping a pool of clones, however, we can re-use them and avoid
        /// some overhead
        /// </summary>
        public DataSet GetCloneDSRow(DataRow row)
        {
            // Rows are cached per data set and table name, so two tables with the same name in
            // data sets of the same name share one pool.
            DataSet ds = null;
            string key = GetCloneDSRowKey(row);

            List<DataSet> lstDataset = mPrevRowTmpDataSet[key] as List<DataSet>;

            if (lstDataset != null && lstDataset.Count > 0)
            {
                // A pooled clone whose table has a different column count no longer matches the
                // schema, so the whole pool for this key is dropped and rebuilt.
                if (lstDataset[0].Tables[row.Table.TableName].Columns.Count != row.Table.Columns.Count)
                {
                    mPrevRowTmpDataSet[key] = null;
                    lstDataset = null;
                }
            }

            if (lstDataset == null)
            {
                lstDataset = new List<DataSet>();
                mPrevRowTmpDataSet[key] = lstDataset;
            }


            // An empty pool means every clone is checked out, so a new one is built; otherwise the
            // first pooled clone is taken and emptied before reuse.
            if (lstDataset.Count == 0)
            {
                ds = new DataSet(row.Table.DataSet.DataSetName);
                ds.Tables.Add(row.Table.Clone());
                // The clone carries a reference to its own pool so ReleaseCloneDSRow can return it
                // without knowing the key.
                ds.ExtendedProperties["cache"] = lstDataset;

                // Now cut the unnecessary overhead off that slows this all down
                // We don't know for sure that the cache remains separate from the rest of the
                // system, so there is some chance that we modify a newly obtained clone...
                foreach (DataTable table in ds.Tables)
                {
                    // Walking backwards keeps the remaining indexes valid while constraints are
                    // removed from the collection.
                    for (int d = table.Constraints.Count - 1; d >= 0; d--)
                    {
                        Constraint con = table.Constraints[d];
                        if (con is ForeignKeyConstraint)
                        {
                            table.Constraints.Remove(con);

                        }
                    }
                    // now force all non key fields to be nullable, so that empty searches
                    // still work, sorta, if this came from a search
                    foreach (DataColumn column in table.Columns)
                    {
                        // Only tables with a primary key are touched, and only the first key
                        // column keeps its null rule. For a composite key such as (A, B), column B
                        // is made nullable as well.
                        if (table.PrimaryKey.Length != 0 && (table.PrimaryKey[0] != column))
                        {
                            if (!column.AllowDBNull)
                            {
                                Lib.util.Statics.SetDataColumnNullable(column);

                            }
                        }
                    }
                }

            }
            else
            {
                // Removing the clone from the pool marks it as in use until ReleaseCloneDSRow adds
                // it back.
                ds = lstDataset[0];
                ds.Tables[row.Table.TableName].Clear();
                lstDataset.RemoveAt(0);
            }
            return ds;
        }

        private string GetCloneDSRowKey(DataRow row)
        {
            return row.Table.DataSet.DataSetName + "." + row.Table.TableName;
        }

        /// <summary>
        /// Returns a clone to its pool. A data set without the "cache" property, or null, makes the
        /// cast or the call throw, and that is swallowed, so such a set is simply not pooled.
        /// </summary>
        private void ReleaseCloneDSRow(DataSet ds)
        {
            try
            {
                ((List<DataSet>)ds.ExtendedProperties["cache"]).Add(ds);
            }
            catch
            {
            }
        }

        //The object is supposed to be linked to this datagrid
        // 1. Clear the objects
        // 2. Get the data from the datagrid and set it in the control
        public void RefreshDataGridRow(DataSet set, DataRow row)
        {
            // Control updates must run on the UI thread, so calls from other threads are re-posted
            // there and return at once without waiting.
            if (mDw.InvokeRequired)
            {
                mDw.BeginInvoke(new System.Action(() =>
                {
                    RefreshDataGridRow(set, row);
                }));
                return;
            }

            if (MoveUpButton.InMoveCode) // moving rows around can confuse this code. 
                return;

            // Remembering the row as current for its table lets DataWindow_ColumnChanged refresh
            // controls only when the edited row is the one on display.
            this.mDrCurrent[row.Table] = row;




            // The set passed in is replaced by a pooled clone holding only this row, so controls
            // load from a one-row copy rather than from the grid's own table.
            set = GetCloneDSRow(row);
            try
            {

                // opting for the simplest solution.
                // It may require more clean up, but this works and is less risky.
                try
                {
                    // A failed load is logged and not rethrown, so the controls below are still
                    // processed even with an empty clone.
                    set.Tables[row.Table.TableName].LoadDataRow(row.ItemArray, true);
                }
                catch (Exception ex)
                {
                    r2Lib.util.VSDebug.WriteLine(ex.ToString());
                    if (linkedDTLogger.IsErrorEnabled) linkedDTLogger.Error(string.Format("An error occured while trying to load the current grid row for table {0}", row.Table.TableName), ex);
                }

                // loop in case we have a comma separated list.
                string[] tableNamesForCurrentDataRow = new string[] { row.Table.TableName };

                // The extended property holds a comma-separated list of grid names bound to this
                // table, written by dg_DataSourceChanged. For example "grdA,grdB" fills the
                // controls of both grids.
                if (row.Table.ExtendedProperties.ContainsKey("dataTableName" + mDw.Name))
                {
                    object objValues = row.Table.ExtendedProperties["dataTableName" + mDw.Name];
                    if (objValues != null)
                    {

                        string strValues = objValues.ToString();

                        Control activeControl = null;
                        if (mDw.OurActiveControl != null)
                        {
                            activeControl = mDw.OurActiveControl;
                        }
                        else
                        {
                            activeControl = mDw.ActiveControl;
                        }

                        // When several grids share the table, only the grid tied to the active
                        // control is refreshed, tried in order by control name, parent name, then
                        // linked grid name. If none match, every listed grid is refreshed.
                        if (activeControl != null)
                        {
                            string strActiveControlName = activeControl.Name;
                            string strActiveControlParent = activeControl.Parent.Name;
                            string strActiveControlLinkedDataGrid = "";

                            if (activeControl is GridButtonBase)
                            {
                                strActiveControlLinkedDataGrid = ((GridButtonBase)activeControl).LinkedDataGrid;
                            }
                            if (activeControl is CustomControls.Buttons.GoToControlButton)
                            {
                                strActiveControlLinkedDataGrid = ((CustomControls.Buttons.GoToControlButton)activeControl).LinkedDataGridName;
                            }

                            if (mDw.fieldInfoProvider.GetLinkedToDataGridRow(activeControl) != string.Empty)
                                strActiveControlLinkedDataGrid = mDw.fieldInfoProvider.GetLinkedToDataGridRow(activeControl);

                            // Matching uses Contains on the joined string, so a name that is a
                            // substring of another listed name also matches.
                            if (strActiveControlName != String.Empty && strValues.Contains(strActiveControlName))
                            {
                                tableNamesForCurrentDataRow = new string[] { strActiveControlName };
                            }
                            else if (strActiveControlParent != String.Empty && strValues.Contains(strActiveControlParent))
                            {
                                tableNamesForCurrentDataRow = new string[] { strActiveControlParent };
                            }
                            else if (strActiveControlLinkedDataGrid != String.Empty && strValues.Contains(strActiveControlLinkedDataGrid))
                            {
                                tableNamesForCurrentDataRow = new string[] { strActiveControlLinkedDataGrid };
                            }
                            else
                                tableNamesForCurrentDataRow = strValues.Split(',');
                        }
                        else
                            tableNamesForCurrentDataRow = strValues.Split(',');

                    }
                }

                foreach (string strTableName in tableNamesForCurrentDataRow)
                {

                    bool blnExitFor = false;
                    // Start with linking controls with a filter
                    if (mControlsLinkedByFilter[strTableName] != null)
                    {
                        foreach (Control ctr in (ICollection)mControlsLinkedByFilter[strTableName])
                        {
                            mDw.LoadControl(ctr);
                        }
                    }
                    if (mDataGridLinks[strTableName] != null)
                    {

                        foreach (Control ctr in (ICollection)mDataGridLinks[strTableName])
                        {
                            if (ctr is Infragistics.Win.UltraWinChart.UltraChart)
                            {
                                mDw.LoadControl(ctr);

                            }
                            else
                            {
                                string strField = mDw.fieldInfoProvider.GetLinkedToDataGridRow(ctr);
                                // A control whose grid is being written by SaveControlToDataRow is
                                // skipped, so the value being saved is not overwritten by the
                                // refresh it causes.
                                if (mHashBlnSavingToDataRow.Contains(strField))
                                {
                                    if ((bool)mHashBlnSavingToDataRow[strField])
                                    {
                                        continue;
                                    }
                                }

                                // Handle Runtime Enhancement

                                if ((ctr is GroupBox || ctr is Infragistics.Win.Misc.UltraGroupBox) && mDw.fieldInfoProvider.GetRuntimeEnhance(ctr))
                                {

                                    foreach (Control ctr2 in ControlHelper.GetControls(mDw))
                                    {
                                        if (ctr2.Name.Equals(strField))
                                        {
                                            GroupBox gb = ctr as GroupBox;
                                            if (gb == null) gb = ctr.Tag as GroupBox;
                                            string strfilter = mDw.fieldInfoProvider.GetLinkedFormatString(gb);

                                            // assuming that we always have datagrid as linked table
                                            DataGrid grdSource = (DataGrid)ctr2;
                                            DataGridCell curPosition = grdSource.CurrentCell;
                                            // If the grid's current cell lies past the last row,
                                            // the rest of this grid's linked controls are skipped.
                                            if (((DataView)grdSource.DataSource).Table.Rows.Count <= curPosition.RowNumber)
                                            {
                                                blnExitFor = true;
                                                break;
                                            }

                                            if (strfilter.Trim().Length == 0)
                                                ctr.Text = grdSource[curPosition.RowNumber, curPosition.ColumnNumber].ToString();
                                            else
                                            {// one format parameter per visible column of the datagrid
                                                // A format item with no matching visible column is
                                                // left null, so an out-of-range cell does not stop
                                                // the text from being built.
                                                object[] param = new object[grdSource.VisibleColumnCount];
                                                for (int j = 0; j < param.Length; j++)
                                                {
                                                    try { param[j] = grdSource[curPosition.RowNumber, j]; }
                                                    catch (ArgumentOutOfRangeException) { continue; }
                                                    catch (IndexOutOfRangeException) { continue; }
                                                }
                                                ctr.Text = string.Format(strfilter, param);
                                            }
                                            break;
                                        }
                                    }
                                }

                                // end

                                if (blnExitFor)
                                {
                                    break;
                                }

                                try
                                {
                                    // when already refreshing, only controls
                                    // without forced push are loaded
                                    if (!mRefreshing ||
                                        !mDw.fieldInfoProvider.GetForcedPush(ctr))
                                    {
                                        mRefreshing = true;
                                        LoadControl(ctr, set);
                                        // on finish operation take other actions in pass
                                        mDw.ProcessControlDependencies(ctr);
                                        mRefreshing = false;
                                    }
                                }
                                catch
                                {
                                    // a failed load must not leave later refreshes blocked
                                    mRefreshing = false;
                                    throw;
                                }
                            }

                        }
                    }
                }

                // Validation is skipped while data is being pushed down from a parent control,
                // such as during the refresh started in bmb_PositionChanged.
                if (!mDw.mBlnLoadingDataFromParentControl)
                {
                    mDw.DoValidation();
                }
            }
            finally
            {
                // The clone goes back to its pool and the active-control override is cleared even
                // when a control load throws.
                ReleaseCloneDSRow(set);
                mDw.OurActiveControl = null;
            }
        }

        /// <summary>
        /// This set is static, so a control already being refreshed is skipped across all
        /// instances, not only this one.
        /// </summary>
        private static Hashtable ItemsThatAreBeingLoaded = new Hashtable();
        //Refresh the control
        public void Refresh(DataWindow dw, Control ctr)
        {
            if (ItemsThatAreBeingLoaded.Contains(ctr))
                return; // protects against an infinite call loop if the value can not be set
            // for whatever reason.

            // Keep a list of controls that are currently being updated, so that
            // during event processing, we don't update this control twice.  Twice it typically hits a read-only control
            // through control dependencies and then again 
            if (mRefreshing) return;
            ItemsThatAreBeingLoaded.Add(ctr, "");
            try
            {
                string strLinkDatagrid = dw.fieldInfoProvider.GetLinkedToDataGridRow(ctr);
                if (strLinkDatagrid.Length > 0)
                {
                    DataGrid dg = ControlHelper.FindControlByName(strLinkDatagrid, dw) as DataGrid;
                    if (dg != null)
                    {
                        if (dg.DataSource != null)
                        {
                            CurrencyManager cm = dg.BindingContext[dg.DataSource] as CurrencyManager;
                            bmb_PositionChanged(cm, null);
                        }
                    }
                }
            }
            finally
            {
                ItemsThatAreBeingLoaded.Remove(ctr);
            }
        }

        /// <summary>
        /// Returns a clone filled with the grid's current row, or null when the list is not a
        /// DataView, the row has no data set, or the grid has no rows.
        /// </summary>
        public DataSet GetCloneDSRow(DataWindow dw, Control ctr)
        {
            DataSet ds = null;
            string strLinkDatagrid = dw.fieldInfoProvider.GetLinkedToDataGridRow(ctr);
            if (strLinkDatagrid.Length > 0)
            {
                DataGrid dg = ControlHelper.FindControlByName(strLinkDatagrid, dw) as DataGrid;
                if (dg != null)
                {
                    if (dg.DataSource != null)
                    {
                        CurrencyManager cm = dg.BindingContext[dg.DataSource] as CurrencyManager;
                        if (cm != null)
                        {
                            DataTable dtMyTable = null;
                            if (cm.List is DataView)
                            {
                                dtMyTable = ((DataView)cm.List).Table;
                            }
                            else
                            {
                                Velneto.RISr2.Logging.Logger.Log(125569M, "CurrencyManager.List is " + cm.List.GetType().ToString() + " - expected DataView");
                                return null;
                            }

                            if (cm.Count > 0)
                            {
                                DataRowView drv = cm.Current as DataRowView;
                                if (drv == null || drv.Row.Table.DataSet == null)
                                {
                                    return null;
                                }
                                ds = GetCloneDSRow(drv.Row);
                                ds.Tables[drv.Row.Table.TableName].ImportRow(drv.Row);
                                // The clone goes back to the pool before it is returned, so a
                                // later GetCloneDSRow call can hand out and clear the same
                                // instance the caller still holds.
                                ReleaseCloneDSRow(ds);
                            }
                        }
                    }

                }

            }
            return ds;
        }

        public void bmb_PositionChanged(object sender, EventArgs e)
        {
            if (sender is TextBox)
                return; // This hits when someone blanks out the source datagrid source (datatable).

            CurrencyManager cm = sender as CurrencyManager;
            if (cm != null)
            {
                DataTable dtMyTable = null;
                if (cm.List is DataView)
                {
                    dtMyTable = ((DataView)cm.List).Table;
                }
                else
                {
                    Velneto.RISr2.Logging.Logger.Log(125569M, "CurrencyManager.List is " + cm.List.GetType().ToString() + " - expected DataView");
                    return;
                }

                // mCurrentlyRefreshDataTables marks tables whose refresh is already under way; a
                // nested position change on the same table returns when recursion prevention is
                // on.
                if (mDw.mCurrentlyRefreshDataTables.Contains(dtMyTable))
                {
                    if ((mDw.mPreventRecursiveRefreshes))
                    {
                        //  Technically, this could result in cached controls being out of sync, but without
                        //  the recursion prevention, I think it's safe.
                        return;
                    }
                }

                if (cm.Count > 0)
                {
                    DataRowView drv = cm.Current as DataRowView;
                    // Current is cast without a null check here, so a current item that is not a
                    // DataRowView throws before the null test below.
                    string tableName = ((DataRowView)((CurrencyManager)sender).Current).DataView.Table.TableName;

                    DataSet ds = null;
                    if (drv == null || drv.Row.Table.DataSet == null)
                    {
                        return;
                    }
                    // we will save from cache rather than from data grids.
                    // OK, this is a bit hard to follow, but I don't know how to allow for the uncertainty
                    // of Replace datagrids while still handling Search datagrids, except in this fashion.
                    DataGrid dg = (DataGrid)mHashSearchBasedGrids[drv.Row.Table];
                    if (dg == null)
                    {
                        // so here we go.
                        // we could trigger this event from one of the controls pushing out of date info,
                        // so we'll check first...
                        foreach (Control ctr in ControlHelper.GetControls(mDw as Control))
                        {
                            DataGrid dg2 = ctr as DataGrid;
                            // Grids inside an appointment calendar are searched one level down.
                            // The inner break leaves dg2 at the matching grid, or at the last grid
                            // found.
                            if (ctr is CustomControls.AppointmentCalendar.AppointmentCalendarCtr)
                            {
                                foreach (Control ctr3 in ControlHelper.GetControls(ctr))
                                {
                                    dg2 = ctr3 as DataGrid;
                                    if (dg2 != null)
                                    {
                                        if (dg2.DataSource != null)
                                        {
                                            if (((DataView)dg2.DataSource).Table == drv.Row.Table)
                                            {
                                                break;
                                            }
                                        }
                                    }

                                }
                            }
                            if (dg2 != null)
                            {
                                if (dg2.DataSource != null)
                                {
                                    if ((((DataView)dg2.DataSource).Table == drv.Row.Table))
                                    {
                                        if (dg2 != null)
                                            if (dg2.Tag as string != "InDelete")
                                            {
                                                // The filter on linked-control columns is reset to
                                                // this position, except for a grid tagged
                                                // "InDelete".
                                                foreach (DataGridColumnStyle dgs in dg2.TableStyles[0].GridColumnStyles)
                                                {
                                                    if (dgs is r2Common.DataGrid.DataGridLinkedControlColumn)
                                                    {
                                                        ((r2Common.DataGrid.DataGridLinkedControlColumn)dgs).SetFilter(cm);
                                                    }
                                                }
                                            }
                                        dg = dg2;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // A grid being deleted from is left alone, so its half-removed rows are not
                    // pushed into the controls.
                    if (dg != null)
                        if (dg.Tag as string == "InDelete")
                            return;

                    bool blnCreated = false;
                    try
                    {
                        // A clone is made only when a grid bound to the table was not found;
                        // otherwise ds stays null and RefreshDataGridRow takes its own clone
                        // anyway.
                        if (dg == null)
                        {
                            ds = GetCloneDSRow(drv.Row);
                            blnCreated = true;
                            ds.Tables[drv.Row.Table.TableName].ImportRow(drv.Row);
                        }
                        if (mHashSearchBasedGrids.Contains(drv.Row.Table))
                        {
                            // Search-based tables refresh only when their grid is no longer on a
                            // form.
                            if (((DataGrid)mHashSearchBasedGrids[drv.Row.Table]).FindForm() == null)
                            {
                                RefreshDataGridRow(ds, drv.Row);
                            }
                        }
                        else
                        {
                            // This is added to allow searches to not break up the Data sets.
                            // Yeah, that's really ugly, but here we are.

                            bool bPreviousLoadingDataFromParentControl = mDw.mBlnLoadingDataFromParentControl;
                            // Setting mBlnLoadingDataFromParentControl stops RefreshDataGridRow
                            // from validating while the refresh runs; the saved value lets nested
                            // calls leave it set for the outer call.
                            mDw.mBlnLoadingDataFromParentControl = true;
                            try
                            {
                                mDw.mCurrentlyRefreshDataTables.Add(dtMyTable);
                                RefreshDataGridRow(ds, drv.Row);


                                // After the row is pushed, controls whose filter or field
                                // expression refers to another control with "{c:" are reloaded,
                                // because their values depend on the controls just filled.
                                foreach (Control ctr in mDw.mControlsCachedExcludingLables)
                                {
                                    if (mDw.fieldInfoProvider.GetFilterValue(ctr).Contains("{c:") || mDw.fieldInfoProvider.GetFieldExpression(ctr).Contains("{c:"))
                                        mDw.LoadControl(ctr);
                                }
                            }
                            finally
                            {
                                // Only stop existing iteration if this was the first time through.
                                if (bPreviousLoadingDataFromParentControl == false)
                                {
                                    mDw.mBlnLoadingDataFromParentControl = false;
                                }
                                mDw.mCurrentlyRefreshDataTables.Remove(dtMyTable);
                            }
                        }
                    }
                    finally
                    {
                        // Only a clone taken here is released, so the pool is not given a data set
                        // this method does not own.
                        if (blnCreated)
                        {
                            ReleaseCloneDSRow(ds);
                        }
                    }
                }
            }
        }


        //Use the dataset to load the control
        private void LoadControl(Control ctr, DataSet set)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            try
            {
                try
                {
                    string strField = mDw.fieldInfoProvider.GetField(ctr);
                    string strTableName = mDw.fieldInfoProvider.GetDataTable(ctr);
                    if (strField == null || strField.Trim().Length == 0)
                    {
                        return;
                    }

                    // Extensive error checking.
                    if (strTableName.ToUpper() != set.Tables[0].TableName.ToUpper())
                    {
                        r2Lib.util.VSDebug.DisplayErrorToVSDeveloperOrTestInRis(
                            string.Format("Error in dw '{0}' on the control '{1}', which is linked to a datagrid that is for a different table.",
                            this.mDw.Name, ctr.Name), null);
                    }
                    if (strTableName.ToUpper() != set.Tables[0].TableName.ToUpper())
                    {
                        r2Lib.util.VSDebug.DisplayErrorToVSDeveloperOrTestInRis(
                            string.Format("Error in dw '{0}' on the control '{1}', which is linked to a datagrid that is for a different table.",
                            this.mDw.Name, ctr.Name), null);
                    }
                    DataSet dw_specific_set = DataTableHelper.GetDataSet(set.DataSetName, set.Tables[0].TableName, mDw.mHashDataSets);

                    if (!dw_specific_set.Tables[set.Tables[0].TableName].Columns.Contains(strField))
                        if (!dw_specific_set.Tables[set.Tables[0].TableName].Columns.Contains(strField))
                        {
                            r2Lib.util.VSDebug.DisplayErrorToVSDeveloperOrTestInRis(
                                string.Format("Error in dw '{0}' on the control '{1}', is mapped to a field, which doesn't exist in the linked datagrid.",
                                this.mDw.Name, ctr.Name), null);
                            return;
                        }
                    if (!dw_specific_set.Tables[set.Tables[0].TableName].Columns.Contains(strField))
                    {
                        r2Lib.util.VSDebug.DisplayErrorToVSDeveloperOrTestInRis(
                            string.Format("Error in dw '{0}' on the control '{1}', is mapped to a field, which doesn't exist in the linked datagrid.",
                            this.mDw.Name, ctr.Name), null);
                        return;
                    }


                    if (this.mDw.mBlnInitalDataLoad && !this.mDw.validationiProvider1.GetIsRequired(ctr))
                    {
                        // On the first load, a column that cannot be null is marked required,
                        // except one-character columns, which are often flags.
                        if (dw_specific_set.Tables[set.Tables[0].TableName].Columns[strField].MaxLength != 1)
                        {
                            if (!(Lib.util.Statics.IsDataColumnNullable(dw_specific_set.Tables[set.Tables[0].TableName].Columns[strField])))
                            {
                                //To when an inital data load occurs, don't force the controls to be required, but simply mark
                                //them required.  
                                this.mDw.validationiProvider1.SetIsRequired(ctr, true);
                            }
                        }
                    }


                    // The store is rebuilt whenever the set differs from prevDataSet, and the old
                    // one is disposed.
                    if (prevDataSets == null || prevDataSet != set)
                    {
                        if (prevDataSets != null)
                            prevDataSets.Dispose();
                        prevDataSets = new DataSetStore();
                        prevDataSets[set.DataSetName] = set;
                    }
                    int rowNumber = 0;
                    object objValueDB = DataTableHelper.GetValueFromDataSet(ctr, mDw, prevDataSets, 0, out rowNumber, true);
                    object ctrValue = objValueDB;

                    // When the control already holds the database value, nothing is set, so no
                    // change event or commit follows.
                    if (objValueDB.Equals(ControlHelper.GetValueFromControl(ctr)))
                    {
                        //Do not load and try to commit, it's already the same value
                        return;
                    }
                    if (objValueDB is Skip)
                    {
                        // A Skip value shows as pink with empty text.
                        ctr.BackColor = Color.Pink;
                        objValueDB = "";
                    }
                    else
                    {
                        if (ctr is RadioButton || ctr is CheckBox)
                        {
                            ctr.BackColor = Color.Transparent;
                            ctr.ForeColor = StyleManager.SE_Label_ForeColor;
                        }
                        else
                        {
                            ctr.BackColor = Color.White;
                            ctr.ForeColor = Color.Black;
                        }
                    }

                    // A control that fails forced validation gets the database value and stops
                    // here, so the forced push and filter reloads below do not run.
                    if (!this.mDw.validationiProvider1.DoValidation(ctr))
                    {
                        if (this.mDw.validationiProvider1.GetForceValidation(ctr))
                        {
                            ControlHelper.SetValue(ctr, ctrValue);
                            return;
                        }
                    }
                    // A value the control cannot take resets it instead of leaving the old value.
                    if (!ControlHelper.SetValue(ctr, objValueDB))
                    {
                        ControlHelper.ResetControl(ctr);
                    }

                    if (this.mDw.validationiProvider1.GetForceValidation(ctr))
                    {
                        if (!this.mDw.validationiProvider1.DoValidation(ctr))
                            ControlHelper.SetValue(ctr, ctrValue);
                    }

                    DataGrid dg = ControlHelper.FindControlByName(mDw.fieldInfoProvider.GetLinkedToDataGridRow(ctr), mDw) as DataGrid;
                    // Forced-push controls write straight back to the row, but only when the grid
                    // has a current row.
                    if (dg != null && dg.CurrentRowIndex != -1)
                        if (mDw.fieldInfoProvider.GetForcedPush(ctr))
                            mDw.CommitChanges(ctr);

                    foreach (Control ctr2 in mDw.mControlsCachedExcludingLables)
                    {
                        string filterValue = this.mDw.fieldInfoProvider.GetFilterValue(ctr2);
                        if (filterValue != null)
                        {
                            if (filterValue.Length > 0)
                            {
                                // Controls whose filter is exactly {c:this control}, in any case,
                                // reload after this control changes.
                                if (filterValue.ToUpper() == "{C:" + ctr.Name.ToUpper() + "}")
                                {
                                    this.mDw.LoadControl(ctr2);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The original error is wrapped with the control and form names so the failing
                    // field can be found.
                    throw new Exception(string.Format("Error loading dw control {0} in dw {1}", ctr.Name, mDw.Name), ex);
                }
            }
            finally
            {
                sw.Stop();
                StackTrace stackTrace = new StackTrace();           // get call stack
                GlobalVars.addcontrol(ctr.Name, stackTrace.FrameCount);

                // Loads over 3 ms are logged with the stack depth to find slow or deeply nested
                // loads.
                if (sw.ElapsedMilliseconds > 3 && Velneto.RISr2.Lib.PerformanceLogger.GUIPerformanceLogger.IsDebugEnabled)
                {
                    GlobalVars.logString.AppendLine(DateTime.Now.ToString() + "\tLinkedDataTable.LoadControl-Finished" + ctr.Name + "\tTime(ms):\t" + sw.ElapsedMilliseconds + "\tStackTrace FrameCount:\t" + stackTrace.FrameCount);
                }
            }
        }

        public void Dispose()
        {
            ClearRelationships();

            if (prevDataSets != null)
            {
                prevDataSets.Dispose();
            }
        }
    }
}
