using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Lib.util;
using System.Data;
using Infragistics.Win.UltraWinTabControl;
using Velneto.RISr2.Logging;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using System.ComponentModel;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.IsraelMammoStrategy
{
    /// <summary>
    /// Transforms data from a smart data grid and posts it to a table in the dataset
    /// designated for posting the data when any change (update, insert, delete etc.)
    /// occurs in the grid as a result of user action. Any data modification will
    /// be persisted back to this grid.
    /// 
    /// Sample usage: FRYBCA102
    /// Technical Notes:
    /// SOURCE_GRID is the grid containing the data to be fed
    /// DESTINATION_DATA_SET is the dataset in which the workNote or destination table is to be found
    /// DESTINATION_DATA_TABLE is the table to which the grid will feed / persist its contents.
    /// SOURCE_RELATION_KEY_COLUMN is the field in the source's grid relation that contains the key to relate it to the target table
    /// DEST_RELATION_KEY_COLUMN is the field in the destination's table that contains the key to relate it to the source
    /// FIELD_MAPPINGS is the source to destination field mapping, separated by commas
    /// ex. <SOURCE_COLUMN_NAME>~<DESTINATION_COLUMN_NAME>,<SOURCE_COLUMN_NAME1>~<DESTINATION_COLUMN_NAME1>
    /// </summary>
    [RequiredParameter("SOURCE_GRID", typeof(DataGridTable))]
    [RequiredParameter("DESTINATION_DATA_SET", typeof(TextBox))]
    [RequiredParameter("DESTINATION_DATA_TABLE", typeof(TextBox))]
    [RequiredParameter("FIELD_MAPPINGS", typeof(TextBox))]
    [RequiredParameter("SOURCE_RELATION_KEY_COLUMN", typeof(TextBox))]
    [RequiredParameter("DEST_RELATION_KEY_COLUMN", typeof(TextBox))]
    internal class CopyGridToTableStrategy : IStrategy
    {
        #region Data
        private Dictionary<string, Control> mParameters;
        DataRow mDetachedRow;
        DataView mBoundView;
        #endregion

        #region Methods
        /// <summary>
        /// Loads the parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParameters = parameters;
            DataGridTable dt = (DataGridTable)mParameters["SOURCE_GRID"];
            EventHelper.RegisterEvent(dt, "DataSourceChanged", new EventHandler(dgDataSourceChanged));
        }
        /// <summary>
        /// Performs the strategy.
        /// </summary>
        public void PerformStrategy(DataWindow dw, Control sender)
        {
        }
        /// <summary>
        /// Handler for datagrid 'DataSourceChanged' events.
        /// </summary>
        /// <param name="sender">The  object raising the event</param>
        /// <param name="e">Event args.</param>
        private void dgDataSourceChanged(Object sender, EventArgs e)
        {
            DataGridTable dt = sender as DataGridTable;
            if (mBoundView != null)
            {
                EventHelper.UnRegisterEvent(mBoundView, "ListChanged", new ListChangedEventHandler(View_ListChanged));
                EventHelper.UnRegisterEvent(mBoundView.Table, "RowDeleting", new DataRowChangeEventHandler(Table_RowDeleting));
                mBoundView = null;
            }
            if (dt == null || dt.DataSource == null) return;
            // The cast assumes the grid is bound to a DataTable or DataView, so its currency
            // manager list is a DataView; any other source throws InvalidCastException here.
            CurrencyManager cm = (CurrencyManager)dt.BindingContext[dt.DataSource, dt.DataMember];
            DataView dv = (DataView)cm.List;
            // Unregistering first keeps a repeated DataSourceChanged on the same view from
            // attaching View_ListChanged twice and mirroring every change twice.
            EventHelper.UnRegisterEvent(dv, "ListChanged", new ListChangedEventHandler(View_ListChanged));
            EventHelper.RegisterEvent(dv, "ListChanged", new ListChangedEventHandler(View_ListChanged));
            // RowDeleting is also unregistered first, so each table holds a single delete handler.
            EventHelper.UnRegisterEvent(dv.Table, "RowDeleting", new DataRowChangeEventHandler(Table_RowDeleting));
            EventHelper.RegisterEvent(dv.Table, "RowDeleting", new DataRowChangeEventHandler(Table_RowDeleting));
            mBoundView = dv;
        }
        /// <summary>
        /// Handler for datatable 'ListChanged' events.
        /// </summary>
        /// <param name="sender">The Datatable object raising the event.</param>
        /// <param name="e">Event args.</param>
        private void View_ListChanged(Object sender, ListChangedEventArgs e)
        {
            DataView dv = sender as DataView;
            if (dv == null)
            {
                return;
            }
            // A negative NewIndex, as in a reset or pending add, has no row to map and is ignored.
            if (e.NewIndex < 0)
            {
                // new row added and not yet commited (in add new row mode)
                return;
            }
            UpdateRow(dv, e);
        }
        /// <summary>
        /// Updates the row.
        /// </summary>
        /// <param name="dv">The dv.</param>
        /// <param name="e">The event args.</param>        
        private void UpdateRow(DataView dv, ListChangedEventArgs e)
        {
            if (dv == null)
            {
                return;
            }

            DataTable dtDestination = DataTableHelper.GetRelevantDataTable((DataGrid)mParameters["SOURCE_GRID"], mParameters["DESTINATION_DATA_SET"].Text, mParameters["DESTINATION_DATA_TABLE"].Text);
            if (dtDestination == null)
            {
                return;
            }

            DataWindow dw = ControlHelper.FindParentDataWindow(mParameters["SOURCE_GRID"]);

            List<DataGridTable> dataGridTableArray = ControlHelper.GetDataGridsByMapping(dw, mParameters["DESTINATION_DATA_SET"].Text, mParameters["DESTINATION_DATA_TABLE"].Text);

            bool[] isAutomaticRowAdditionForDataGridSupported = new bool[dataGridTableArray.Count];
            bool hasDataGridTableAutoRowAddition = false;

            try
            {
                for (int dataGridArrayCounter = 0; dataGridArrayCounter < dataGridTableArray.Count; dataGridArrayCounter++)
                {
                    DataGridTable currentGrid = dataGridTableArray[dataGridArrayCounter];

                    // The source grid is skipped, so its slot in the array stays false and the
                    // finally block never repositions or resets it.
                    if (currentGrid == mParameters["SOURCE_GRID"])
                    {
                        continue;
                    }

                    if (ControlHelper.IsAutoRowGenerationEnabled(currentGrid) && !hasDataGridTableAutoRowAddition)
                    {
                        hasDataGridTableAutoRowAddition = true;
                    }
                    isAutomaticRowAdditionForDataGridSupported[dataGridArrayCounter] = currentGrid.IsAutomaticRowAdditionSupported;
                    // Every other grid bound to the destination table is flagged as being in
                    // automatic row addition while rows are written, so its own add-row handling
                    // does not react to the inserts made here. The finally block clears the flag
                    // again.
                    currentGrid.IsDuringAutomaticRowAddition = true;
                }

                // handle row events
                switch (e.ListChangedType)
                {
                    case ListChangedType.ItemAdded:

                        bool isAutoRowGenDW = ControlHelper.IsAutoRowGenerationEnabled((DataGridTable)mParameters["SOURCE_GRID"]);
                        if (isAutoRowGenDW)
                        {
                            // With auto row generation the grid keeps an empty add row as the last
                            // view entry. An ItemAdded at index Count - 1 is that row, e.g. Count
                            // 4 and NewIndex 3, and copying it would create an empty destination
                            // row every time the add row is re-created.
                            if (e.NewIndex == dv.Count - 1) //ignore the new phantom row that was added
                            {
                                break; //leave as we don't want to add a row to the destination table for each new phantom row
                            }
                        }

                        // Only rows that survive the phantom-row check reach the destination; the
                        // new row is inserted at index 0, so the destination holds the newest grid
                        // row first.
                        CopyNewRow(dv[e.NewIndex].Row, dtDestination, mParameters["SOURCE_RELATION_KEY_COLUMN"].Text, mParameters["DEST_RELATION_KEY_COLUMN"].Text);
                        break;

                    case ListChangedType.ItemChanged:

                        if (ControlHelper.IsAutoRowGenerationEnabled((DataGridTable)mParameters["SOURCE_GRID"]))
                        {
                            // The same add-row check as for ItemAdded: edits to the trailing empty
                            // row are not mirrored, so the destination only gets the row once it
                            // stops being the last one.
                            if (e.NewIndex == dv.Count - 1)
                            {
                                break; 
                            }
                        }

                        UpdateModifiedRow(dv[e.NewIndex].Row, dtDestination, mParameters["SOURCE_RELATION_KEY_COLUMN"].Text, mParameters["DEST_RELATION_KEY_COLUMN"].Text);
                        break;
                }
            }
            finally
            {
                // The flags are only reset when at least one other grid has auto row generation.
                // Otherwise IsDuringAutomaticRowAddition stays true on the other grids after this
                // call.
                if (hasDataGridTableAutoRowAddition)
                {
                    for (int dataGridArrayCounter = 0; dataGridArrayCounter < dataGridTableArray.Count; dataGridArrayCounter++)
                    {
                        if (isAutomaticRowAdditionForDataGridSupported[dataGridArrayCounter])
                        {
                            DataGridTable currentGrid = dataGridTableArray[dataGridArrayCounter];
                            CurrencyManager currencyManager = (CurrencyManager)currentGrid.BindingContext[currentGrid.DataSource, currentGrid.DataMember];
                            DataView currentDataView = (DataView)currencyManager.List;
                            // Selection, current row and add-row index are put on the last view
                            // row, which is the add row, so the user lands on it again after the
                            // destination table changed.
                            currentGrid.Select(currentDataView.Count - 1);
                            currentGrid.CurrentRowIndex = currentDataView.Count - 1;
                            currentGrid.CurrentRowForAdditionIndex = currentDataView.Count - 1;
                            currentGrid.IsDuringAutomaticRowAddition = false; //flip value that was set to true
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handles the RowDeleting event of the Table control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Data.DataRowChangeEventArgs"/> instance containing the event data.</param>
        private void Table_RowDeleting(Object sender, DataRowChangeEventArgs e)
        {
            DataTable dtScheduling = sender as DataTable;
            if (dtScheduling == null)
            {
                return;
            }
            DataTable dtDestination = DataTableHelper.GetRelevantDataTable((DataGrid)mParameters["SOURCE_GRID"], mParameters["DESTINATION_DATA_SET"].Text, mParameters["DESTINATION_DATA_TABLE"].Text);
            // A row still in the Added state has no Original version to look up, so its current
            // values are copied to a spare row and matched by the current key instead of by
            // DeleteRow's Original key.
            if (e.Row.RowState == DataRowState.Added)
            {
                // mDetachedRow only lives for this call and is cleared right after the delete, so
                // no state carries into the next event.
                mDetachedRow = dtScheduling.NewRow();
                mDetachedRow.ItemArray = e.Row.ItemArray.Clone() as Object[];
                DeleteDetachedRow(e.Row, dtDestination, mParameters["SOURCE_RELATION_KEY_COLUMN"].Text, mParameters["DEST_RELATION_KEY_COLUMN"].Text);
                mDetachedRow = null;
            }
            else
            {
                DeleteRow(e.Row, dtDestination, mParameters["SOURCE_RELATION_KEY_COLUMN"].Text, mParameters["DEST_RELATION_KEY_COLUMN"].Text);
            }
        }
        /// <summary>
        /// Copies the new row.
        /// </summary>
        /// <param name="srcRow">The SRC row.</param>
        /// <param name="dtDestination">The destination table.</param>
        /// <param name="srcKeyColumn">The SRC key column.</param>
        /// <param name="destKeyColumn">The destination key column.</param>
        private void CopyNewRow(DataRow srcRow, DataTable dtDestination, string srcKeyColumn, string destKeyColumn)
        {
            bool isAutoRowGenDW = ControlHelper.IsAutoRowGenerationEnabled((DataGridTable)mParameters["SOURCE_GRID"]);
            if (isAutoRowGenDW)
            {
                // Rows already marked Deleted are left out, because reading a column of a deleted
                // row throws. Equals compares boxed values, so the key columns must have the same
                // .NET type; a decimal 5 and an int 5 do not match.
                var destinationRows = from row in dtDestination.AsEnumerable()
                                      where row.RowState != DataRowState.Deleted &&
                                              row[destKeyColumn].Equals(srcRow[srcKeyColumn])
                                      select row;
                // With auto row generation a row for this key may already exist from an earlier
                // ItemChanged, so it is updated in place rather than duplicated.
                if (destinationRows.Count() == 0)
                {
                    DataRow destinationRow = dtDestination.NewRow();
                    UpdateDestinationRow(srcRow, destinationRow, mParameters["FIELD_MAPPINGS"].Text);
                    dtDestination.Rows.InsertAt(destinationRow, 0);
                }
                else
                {
                    DataRow destinationRow = destinationRows.ElementAt(0);

                    UpdateDestinationRow(srcRow, destinationRow, mParameters["FIELD_MAPPINGS"].Text);
                }
            }
            else
            {
                DataRow destinationRow = dtDestination.NewRow();
                UpdateDestinationRow(srcRow, destinationRow, mParameters["FIELD_MAPPINGS"].Text);
                dtDestination.Rows.InsertAt(destinationRow, 0);
            }
        }
        /// <summary>
        /// Updates the modified row.
        /// </summary>
        /// <param name="srcRow">The SRC row.</param>
        /// <param name="dtDest">The destination table.</param>
        /// <param name="srcKeyColumn">The SRC key column.</param>
        /// <param name="destKeyColumn">The destination key column.</param>
        private void UpdateModifiedRow(DataRow srcRow, DataTable dtDest, string srcKeyColumn, string destKeyColumn)
        {
            var destinationRows = from row in dtDest.AsEnumerable()
                                  where row.RowState != DataRowState.Deleted &&
                                         row[destKeyColumn].Equals(srcRow[srcKeyColumn])
                                  select row;

            // An edit whose key has no destination row yet is treated as an insert, but only under
            // auto row generation. Without it, a missing row falls to the logging branch below.
            if (destinationRows.Count() == 0 && ControlHelper.IsAutoRowGenerationEnabled((DataGridTable)mParameters["SOURCE_GRID"]))
            {
                CopyNewRow(srcRow, dtDest, srcKeyColumn, destKeyColumn);
            }
            else if (destinationRows.Count() == 1)
            {
                DataRow destinationRow = destinationRows.ElementAt(0);
                UpdateDestinationRow(srcRow, destinationRow, mParameters["FIELD_MAPPINGS"].Text);
            }
            else
            {
                string destKeyValues = "";
                foreach (DataRow row in dtDest.AsEnumerable().Where(row => row.RowState != DataRowState.Deleted))
                {
                    // The list of keys still present goes into the log, so a failed match can be
                    // traced. Values are joined with a trailing comma, e.g. "1,2,3,".
                    destKeyValues += row[destKeyColumn] + ",";
                }
                Logger.Log(125487, String.Format("Tried to update the following srcRow with {0} column = {1} from {2} table to the {3} destination table.{4}the destination table contained the following values in the {5} column: {6}"
                    , srcKeyColumn, srcRow[srcKeyColumn], srcRow.Table.TableName, dtDest.TableName, Environment.NewLine, destKeyColumn, destKeyValues));
            }
        }
        /// <summary>
        /// Updates the destination row.
        /// </summary>
        /// <param name="srcRow">The SRC row.</param>
        /// <param name="destRow">The destination row.</param>
        /// <param name="columnMappings">The column mappings.</param>
        public static void UpdateDestinationRow(DataRow srcRow, DataRow destRow, string columnMappings)
        {
            // The log is written before the mapping is checked, so the source values are logged
            // even when the mapping is empty or invalid.
            Logger.Log(125587, 
                String.Format("Updating the destination {0} table with the following source row values: {1} from the {2} table", destRow.Table.TableName,
                ConvertDataRowToString(srcRow), srcRow.Table.TableName));

            // An empty mapping copies nothing and is not an error.
            if (columnMappings == "" || columnMappings == string.Empty) return;
            // The mapping format is src~dest pairs joined by commas, e.g. "A~X,B~Y" copies A into
            // X and B into Y. Spaces are not trimmed, so "A~X, B~Y" looks for a column named " B".
            string[] fields = columnMappings.Split(',');
            foreach (string field in fields)
            {
                string[] tmpStr = field.Split('~');
                // A pair without exactly one '~' shows a message and then throws. Any pairs before
                // it have already been written into destRow.
                if (tmpStr.Length != 2)
                {
                    MessageBoxCS.Show("Incorrect field mappings format.");
                    throw new Exception("Incorrect field mappings format.");
                }
                string srcField = tmpStr[0];
                string destField = tmpStr[1];
                // A column missing on either side also shows a message and throws. This method is
                // shared with CopyImpressionsToRiskFactors, so the check applies to both.
                if (!(destRow.Table.Columns.Contains(destField) && srcRow.Table.Columns.Contains(srcField)))
                {
                    MessageBoxCS.Show("The required field didn't exist in their tables.");
                    throw new Exception("The required field didn't exist in their tables.");
                }
                destRow[destField] = srcRow[srcField];
            }
        }
        // <summary>
        /// Deletes the row.
        /// </summary>
        /// <param name="srcRow">The SRC row.</param>
        /// <param name="dtDest">The repeatBlockTable destination.</param>
        /// <param name="srcKeyColumn">The SRC key column.</param>
        /// <param name="destKeyColumn">The destination key column.</param>
        private void DeleteRow(DataRow srcRow, DataTable dtDest, string srcKeyColumn, string destKeyColumn)
        {
            Logger.Log(125588, 
                String.Format("Deleting a row from the destination {0} table with the following source row values: {1} from the {2} table", dtDest.TableName,
                ConvertDataRowToString(srcRow), srcRow.Table.TableName));

            var destinationRows = from row in dtDest.AsEnumerable()
                                  where row.RowState != DataRowState.Deleted &&
                                         row[destKeyColumn].Equals(srcRow[srcKeyColumn, DataRowVersion.Original])
                                  select row;

            if (destinationRows.Count() == 1)
            {
                DataRow destinationRow = destinationRows.ElementAt(0);
                // Delete marks the row Deleted, or removes it at once if it was never accepted.
                // Either way the Deleted filter above keeps it out of later matches.
                destinationRow.Delete();
            }
            else
            {
                string destKeyValues = "";
                foreach (DataRow row in dtDest.AsEnumerable().Where(row => row.RowState != DataRowState.Deleted))
                {
                    destKeyValues += row[destKeyColumn] + ",";
                }
                Logger.Log(125487, String.Format("Tried to delete the following srcRow with {0} column = {1} from {2} table to the {3} destination table.{4}the destination table contained the following values in the {5} column: {6}"
                    , srcKeyColumn, srcRow[srcKeyColumn, DataRowVersion.Original], srcRow.Table.TableName, dtDest.TableName, Environment.NewLine, destKeyColumn, destKeyValues));
            }
        }
        /// <summary>
        /// Converts the data row to string.
        /// </summary>
        /// <param name="srcRow">The SRC row.</param>
        /// <returns>empty string or a string containing the srcRow values sepeparated by commas or a null value</returns>
        private static string ConvertDataRowToString(DataRow srcRow)
        {
            string rowValues = string.Empty;
            // A detached row has no table values to list, so it is logged as an empty string.
            if (srcRow.RowState == DataRowState.Detached)
            {
                return "";
            }

            // Only the Original version of a deleted row can be read; reading ItemArray on it
            // would throw.
            if (srcRow.RowState == DataRowState.Deleted)
            {
                foreach (DataColumn column in srcRow.Table.Columns)
                {
                    object columnValue = srcRow[column, DataRowVersion.Original];
                    if (columnValue == DBNull.Value)
                    {
                        rowValues += ",";
                    }
                    else
                        rowValues = rowValues + columnValue.ToString() + ",";
                }
            }
            else
            {
                foreach (Object thisObj in srcRow.ItemArray)
                {
                    // DBNull adds an empty field, so the column positions stay aligned, e.g. 5,
                    // DBNull, "x" becomes "5,,x,".
                    if (thisObj == DBNull.Value)
                    {
                        rowValues += ",";
                    }
                    else
                        rowValues = rowValues + thisObj.ToString() + ",";
                }
            }
            return rowValues;
        }
        /// <summary>
        /// Deletes the detached row.
        /// </summary>
        /// <param name="detachedRow">The detached row.</param>
        /// <param name="dtDestination">The destination table.</param>
        /// <param name="srcKeyColumn">The SRC key column.</param>
        /// <param name="destKeyColumn">The destination key column.</param>
        private void DeleteDetachedRow(DataRow detachedRow, DataTable dtDestination, string srcKeyColumn, string destKeyColumn)
        {
            Logger.Log(125589, 
                String.Format("Deleting the detached row in the destination {0} table with the following source row values: {1} from the {2} table", dtDestination.TableName,
                ConvertDataRowToString(detachedRow), detachedRow.Table.TableName));

            var destinationRows = from row in dtDestination.AsEnumerable()
                                  where row.RowState != DataRowState.Deleted &&
                                         row[destKeyColumn].Equals(detachedRow[srcKeyColumn])
                                  select row;

            if (destinationRows.Count() == 1)
            {
                DataRow destinationRow = destinationRows.ElementAt(0);
                destinationRow.Delete();
            }
            else
            {
                string destKeyValues = "";
                foreach (DataRow row in dtDestination.AsEnumerable().Where(row => row.RowState != DataRowState.Deleted))
                {
                    destKeyValues += row[destKeyColumn] + ",";
                }
                Logger.Log(125487, String.Format("Tried to detach the following detachedRow with {0} column = {1} from {2} table to the {3} destination table.{4}the destination table contained the following values in the {5} column: {6}"
                    , srcKeyColumn, detachedRow[srcKeyColumn], detachedRow.Table.TableName, dtDestination.TableName, Environment.NewLine, destKeyColumn, destKeyValues));
            }
        }
        #endregion
    }

    /// <summary>
    /// Feeds previous relevant report data to the current report
    /// Sample Usage: FRYBCA102
    /// PATIENT_PERSON_KEY ~ A text box that has the online key
    /// IMPRESSION_FIELD_FILTER ~ A text box with the field name for FINDINGS 
    /// TABLEFIELD_MAPPINGS ~ table field mappings ex: FINDINGS~BREAST1_FINDING, INDICATION~BREAST1_INDICATION, REPORT_TIME~BREAST1_TIME
    /// DESTINATION_DATA_SET ~ data set of the destination table
    /// DESTINATION_DATA_TABLE ~ DESTINATION_TABLE_NAME
    /// DESTINATION_ROWFILTER_FIELD_AND_VALUE ~ could be empty, Finding Record1 field name is CATEGORY which should have the value 'R1'
    /// REPORT_STATUSES ~ Order Part States that are used for search previous data and are seperated by (;)
    /// </summary>
    [RequiredParameter("PATIENT_PERSON_KEY", typeof(TextBox))]
    [RequiredParameter("IMPRESSION_FIELD_FILTER", typeof(TextBox))]
    [RequiredParameter("TABLEFIELD_MAPPINGS", typeof(TextBox))]
    [RequiredParameter("DESTINATION_DATA_SET", typeof(TextBox))]
    [RequiredParameter("DESTINATION_DATA_TABLE", typeof(TextBox))]
    [RequiredParameter("DESTINATION_ROWFILTER_FIELD_AND_VALUE", typeof(TextBox))]
    [RequiredParameter("REPORT_STATUSES", typeof(TextBox))]
    [RequiredParameter("TXT_SYNC", typeof(TextBox))]
    internal class CopyImpressionsToRiskFactors : IStrategyOnLoadWithConditionalDWSupport, IStrategyOnLoadAndClearable, IStrategy
    {
        #region Members
        private Dictionary<string, Control> mParameters; 
        /// <summary>
        /// This flag makes the copy run at most once until ClearState resets it. It is set in
        /// finally, so a failed attempt is not retried either.
        /// </summary>
        private bool mStrategyAlreadyPerformed = false;
        #endregion

        #region Strategy Methods
        /// <summary>
        /// Loads the parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParameters = parameters;
        }
        /// <summary>
        /// Called the DW loads
        /// </summary>
        public void OnLoad()
        {
            DataWindow DW = ControlHelper.FindParentDataWindow(mParameters["PATIENT_PERSON_KEY"]);
            foreach (Control control in mParameters.Values)
            {
                // The parameter controls are loaded before the copy, so the key and filter text
                // boxes already hold their values when PerformStrategy reads them.
                DW.LoadControl(control);
            }

            PerformStrategy(null, null);
        }
        /// <summary>
        /// Clears the state.
        /// </summary>
        public void ClearState()
        {
            mStrategyAlreadyPerformed = false;
        }
        /// <summary>
        /// Performs the strategy.
        /// </summary>
        public void PerformStrategy(DataWindow DW, Control sender)
        {
            CopyImpression();
        }
        #endregion

        /// <summary>
        /// Copies the impression.
        /// </summary>
        private void CopyImpression()
        {
            try
            {
                if (mStrategyAlreadyPerformed)
                {
                    return;
                }

                // The order's IS_IMPORT_DONE flag limits the import to one per order across loads.
                // This call may also mark it done.
                if (!CheckIfNeedToRun(mParameters["TXT_SYNC"]))//scheduler
                {
                    return;
                }

                // Convert.ToDecimal throws on empty or non-numeric text; the catch below logs and
                // rethrows the error.
                decimal patientPersonKey = Convert.ToDecimal(mParameters["PATIENT_PERSON_KEY"].Text);
                string impressionFieldFilter = mParameters["IMPRESSION_FIELD_FILTER"].Text;
                string reportStates = mParameters["REPORT_STATUSES"].Text;
                DataTable dtImpressionData = ((Velneto.RISr2.Datastore.WebReference.ServiceWse)RISDataStore.getInstance()).getImpressionData_IS_MM(patientPersonKey, impressionFieldFilter, reportStates);
                DataTable dt = DataTableHelper.GetRelevantDataTable(mParameters["IMPRESSION_FIELD_FILTER"], mParameters["DESTINATION_DATA_SET"].Text, mParameters["DESTINATION_DATA_TABLE"].Text);
                DataWindow dw = ControlHelper.FindParentDataWindow(mParameters["PATIENT_PERSON_KEY"]);

                //update other grid tables auto addition to false
                List<DataGridTable> dataGridTableList = ControlHelper.GetDataGridsByMapping(dw, mParameters["DESTINATION_DATA_SET"].Text, mParameters["DESTINATION_DATA_TABLE"].Text);
                bool hasAutoRowGenTable = false;
                foreach (DataGridTable dataGridTable in dataGridTableList)
                {
                    if (ControlHelper.IsAutoRowGenerationEnabled(dataGridTable))
                    {
                        hasAutoRowGenTable = true;
                        break;
                    }
                }

                if (dt != null)
                {
                    DataRow[] dr = GetFilteredRows(dt);

                    if ((dr.Length == 0 && (this.mParameters["DESTINATION_ROWFILTER_FIELD_AND_VALUE"].Text != "" || dt.Rows.Count == 0)) || (hasAutoRowGenTable && dt.Rows.Count == 1)) //allow to copy only if there is no prior exisiting data
                    {
                        bool[] this_isAutomaticRowAdditionForDataGridSupported = new bool[dataGridTableList.Count];
                        // The flags are set before the insert so the grids don't treat the bulk
                        // insert as user additions.
                        if (hasAutoRowGenTable) //we need to remove the add row before inserting the data
                        {
                            for (int dataGridArrayCounter = 0; dataGridArrayCounter < dataGridTableList.Count; dataGridArrayCounter++)
                            {
                                DataGridTable dataGridTable = dataGridTableList[dataGridArrayCounter];
                                this_isAutomaticRowAdditionForDataGridSupported[dataGridArrayCounter] = dataGridTable.IsAutomaticRowAdditionSupported;
                                dataGridTable.IsDuringAutomaticRowAddition = true;
                            }
                        }
                        CopyPriorImpressionData(dtImpressionData, dt);

                        if (hasAutoRowGenTable) //we need to remove the add row before inserting the data
                        {//we inserted rows we need to remove add row tables
                            for (int dataGridArrayCounter = 0; dataGridArrayCounter < dataGridTableList.Count; dataGridArrayCounter++)
                            {
                                if (this_isAutomaticRowAdditionForDataGridSupported[dataGridArrayCounter])
                                {
                                    DataGridTable dataGridTable = dataGridTableList[dataGridArrayCounter];
                                    if (dt.Rows.Count > 0)
                                    {
                                        // The grids are pointed at the last row, where the add row
                                        // sits after the insert. This is skipped when nothing was
                                        // copied and the table is empty.
                                        dataGridTable.Select(dt.Rows.Count - 1);
                                        dataGridTable.CurrentRowIndex = dt.Rows.Count - 1;
                                        dataGridTable.CurrentRowForAdditionIndex = dt.Rows.Count - 1;
                                    }
                                    dataGridTable.IsDuringAutomaticRowAddition = false; //revert back to what we need
                                }
                            }
                        }
                    }
                    else
                    {
                        // When data already exists the copy is skipped. The message is shown only
                        // if configuration asks for it, but the skip is always logged.
                        if (((SystemConfiguration)r2Common.Utils.GUIConfiguration.getInstance()).ShowImpressionCopyMsgForExistingData)
                        {
                            MessageBoxCS.Show(string.Format("Data already exists for {0} column. Therefore, no prior report data will be copied for this column.", impressionFieldFilter));
                        }
                        Logger.Log(125527, String.Format(" Column Name: {0}, Date: {1}", impressionFieldFilter, DateTime.Now));
                        return;
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Log(125467, ex.ToString());
                throw;
            }
            finally
            {
                // Set even on the early returns and on errors, so a later PerformStrategy does
                // nothing until ClearState.
                mStrategyAlreadyPerformed = true;
            }
        }

        /// <summary>
        /// Checks whether the import should run, marking the order as imported on first run.
        /// </summary>
        /// <param name="sync">The sync.</param>
        private bool CheckIfNeedToRun(System.Windows.Forms.Control sync)
        {
            // Only the first ORDERS row is consulted. An order with no rows never runs the import.
            DataTable dt = DataTableHelper.GetRelevantDataTable(sync, "OrderDetail", "ORDERS");
            if (dt.Rows.Count > 0)
            {
                if (!dt.Columns.Contains("IS_IMPORT_DONE"))
                {
                    throw new Exception("Missing IS_IMPORT_DONE field.");
                }
                // On the first run the order is marked Y with a timestamp and TXT_SYNC is set to
                // "RUN". Later checks in the same session still pass while the text is "RUN",
                // until it is reset.
                if (dt.Rows[0]["IS_IMPORT_DONE"] == DBNull.Value)
                {
                    dt.Rows[0]["IS_IMPORT_DONE"] = 'Y';
                    dt.Rows[0]["IMPORT_DATE"] = DateTime.Now;
                    sync.Text = "RUN";
                    return true;
                }
                else
                {
                    if (sync.Text == "RUN")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the prior impression data.
        /// </summary>
        /// <param name="dtImpressionData">The impression data table</param>
        /// <param name="dt">destination table</param>
        private void CopyPriorImpressionData(DataTable dtImpressionData, DataTable dt)
        {
            foreach (DataRow dr in dtImpressionData.Rows)
            {
                DataRow drList = dt.NewRow();
                CopyGridToTableStrategy.UpdateDestinationRow(dr, drList, this.mParameters["TABLEFIELD_MAPPINGS"].Text);
                // Each prior row is inserted at index 0, so row 0 is always the one just inserted.
                // The category assignment below relies on that, and the prior rows end up in
                // reverse order.
                dt.Rows.InsertAt(drList, 0);
                // metadata for the items

                if (this.mParameters["DESTINATION_ROWFILTER_FIELD_AND_VALUE"].Text != "")
                {
                    string[] destCatFieldAndValue = GetFilterFields(this.mParameters["DESTINATION_ROWFILTER_FIELD_AND_VALUE"].Text);
                    string filterCol = destCatFieldAndValue[0];
                    string filterVal = destCatFieldAndValue[1];
                    // Every copied row is tagged with the filter value, e.g. CATEGORY~R1 sets
                    // CATEGORY to "R1", so GetFilteredRows recognises it as existing data on the
                    // next load.
                    dt.Rows[0][filterCol] = filterVal;
                }
            }
        }
        /// <summary>
        /// Gets the filtered rows.
        /// </summary>
        /// <param name="dt">The datatable to filter from.</param>
        /// <returns>Returns the data rows from the data table that are filtered by this.mParameters["DESTINATION_ROWFILTER_FIELD_AND_VALUE"].Text</returns>
        private DataRow[] GetFilteredRows(DataTable dt)
        {
            if (this.mParameters["DESTINATION_ROWFILTER_FIELD_AND_VALUE"].Text == "")
            {
                // With no filter configured, no rows count as matching, so the emptiness test
                // falls back to the table row count alone.
                return (new DataRow[0]);
            }

            string[] tmpStr = GetFilterFields(this.mParameters["DESTINATION_ROWFILTER_FIELD_AND_VALUE"].Text);
            string filterCol = tmpStr[0];
            string filterVal = tmpStr[1];

            //do the filteration of the data table and use filtered rows below.
            var filteredRows = (from dr in dt.AsEnumerable()
                                where dr[filterCol].ToString().Equals(filterVal)
                                select dr).ToArray<DataRow>();

            return (filteredRows);
        }

        /// <summary>
        /// Gets the filter fields.
        /// </summary>
        /// <param name="filterFieldAndValue">The filter field and value.</param>
        /// <returns></returns>
        private string[] GetFilterFields(string filterFieldAndValue)
        {
            string[] tmpStr = filterFieldAndValue.Split('~');
            // Exactly one '~' is required, as in "CATEGORY~R1". Anything else throws.
            if (tmpStr.Length != 2)
            {
                throw new Exception("DESTINATION_ROWFILTER_FIELD_AND_VALUE contain invalid amount of parameters");
            }
            return (tmpStr);
        }
    }
}
