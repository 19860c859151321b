using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using log4net;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.DefaultValues;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.Interfaces;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Lib;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Utils;

using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Lib;
using Velneto.RISr2.UI.Utils;
using Velneto.RISr2.r2Common.Scanning;
using Velneto.RISr2.r2Common.Scanning.NewScanDocViewer.View;
using Infragistics.Win.Misc;
using DrawingControlFinal;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace Velneto.RISr2.DataWindow.DataWindowBase {
    public partial class DataWindow : UserControl, IValidate, ILoadData, IComponents, Velneto.RISr2.r2Common.Utils.INotMirrorable {

        public bool mBlnLoadingDataFromParentControl {
            get { return mBlnLoadingDataFromParentControl1;  }
            set { mBlnLoadingDataFromParentControl1 = value; }
        }

        /// <summary>
        /// pps_id = '34' and bla = null and bla2 = 'valid'
        /// </summary>
        /// <param name="ctr"></param>
        public string SaveControlToDataset(Control ctr, bool JustReturnFilter) {
	        string sql = "";
            if(!ctr.Enabled && !JustReturnFilter)
                return "";
            // Walk up to the owning DataWindow. Any Panel or UltraGroupBox on the way that is not
            // in mHashOfControlsThatHaveBeenLoaded is loaded first, so that the target control
            // holds its real state before it is read.
            for (Control parent = ctr.Parent; parent != null && !(parent is DataWindow); parent = parent.Parent)
            {//find group that wasnt loaded and load it!
                if ( (parent is Panel || parent is UltraGroupBox)) {
					if(mHashOfControlsThatHaveBeenLoaded==null || mHashOfControlsThatHaveBeenLoaded[parent] == null) {
						LoadControl(parent);
						// Loading the parent group can disable this control, so Enabled is checked
						// again after each load.
						if (!ctr.Enabled && !JustReturnFilter) {
							return "";
						}
					}
                }
           }
		   // A control linked to a data grid row writes through mLinkedDataTable and never gets a
		   // filter string, so the return is empty even when only the filter is asked for.
		   if (fieldInfoProvider.GetLinkedToDataGridRow(ctr) != null &&
			   fieldInfoProvider.GetLinkedToDataGridRow(ctr).Trim().Length > 0) {
			   //this object has sepecial mappings based on a datagridview
			   //this requires special import handling
			   // DataSet.DataTable Name id dynamically chosen form PPS_VERSION
				if(!JustReturnFilter)
					mLinkedDataTable.SaveControlToDataRow(ctr);
				return "";
			}                
			string lDataSetName = fieldInfoProvider.GetDataSet(ctr);
			string lDataTableName = fieldInfoProvider.GetDataTable(ctr);
			string lDataFieldName = fieldInfoProvider.GetField(ctr);
			// Saving can be switched off per control. The filter-only call (JustReturnFilter)
			// still goes on, so callers can get the row filter for fields that are never written.
			if (!fieldInfoProvider.GetDataSavingEnabled(ctr) && !JustReturnFilter)
				return "";
                       
			// On the save pass only, a drawing control writes its image field and not its normal
			// field.
			if (mAboutToSave && ctr is DrawingToolControl)
				//we intercept the dirty state for he purpose of THIS save, 
				//we will therefore set the destination field differently, handling the hybride
				//drawing control concept
				lDataFieldName = fieldInfoProvider.GetImageField(ctr as DrawingToolControl);

			String filter = fieldInfoProvider.GetFilterField(ctr);
			string filterValue = fieldInfoProvider.GetFilterValue(ctr);
                       
			// With no dataset, table or field mapping, or with no datasets loaded, there is
			// nothing to write or filter.
			if (TypeHelper.IsNullOrEmpty(lDataSetName, lDataTableName, lDataFieldName) || mHashDataSets.Count == 0)
				return "";
			///if we made it this far then we have a field that should be saved in the form 'PPS_TB' , pps_ct', 'pps_ID = '12' and pps_tp='S', ""
			object ctrData = ControlHelper.GetValueFromControl(ctr,mAboutToSave);
			// A null control value becomes DBNull so that the field is cleared. A Skip value
			// leaves the field as it is.
			if (ctrData == null && !JustReturnFilter)
				ctrData = DBNull.Value;
			if ((ctrData is Skip || ctrData == null) && !JustReturnFilter)
				return "";
                       
			DataSet dataSet = DataTableHelper.GetDataSet(lDataSetName, lDataTableName, mHashDataSets);
			if (dataSet == null)
				return "";

			DataTable dt = null;
            // A "SiteSpecificLookup" dataset is always read from its first table, whatever table
            // name the control holds.
            if(lDataSetName == "SiteSpecificLookup")
                dt = dataSet.Tables[0];
            else
                dt = dataSet.Tables[lDataTableName];
			DataColumn datacol = dt.Columns[lDataFieldName];
			// A mapped column that does not exist is shown to the user as a designer error. Under
			// an entry assembly whose name contains "TestApp", the message appears only when
			// FireReloadDataRequired returns false.
			if (datacol == null) {
                if(System.Reflection.Assembly.GetEntryAssembly().FullName.Contains("TestApp")) {
                    if(!FireReloadDataRequired())
                        using (Form topForm = new Form { TopMost = true }) MessageBox.Show(topForm, "Error: the field '" + lDataFieldName + "', does not exist on the data table '" + lDataTableName + "'.","Form Designer Error!");
                } else
                    using (Form topForm = new Form { TopMost = true }) MessageBox.Show(topForm, "Error: the field '" + lDataFieldName + "', does not exist on the data table '" + lDataTableName + "'.","Form Designer Error!");
                
                return "";
            } else if (datacol.ReadOnly)
				return "";
                       
			DataRow dataRow = null;

			string clinicalDataLookupKey = fieldInfoProvider.GetFilterValueLookupTable(ctr);
			// When a lookup table is set, the code-style filter value is swapped for the primary
			// key of the first row whose CODE matches. Indexing [0] throws if no row matches.
			if (clinicalDataLookupKey.Length > 0 && filter.Length > 0) {
				DataSet clinicalData = (DataSet)mHashDataSets[clinicalDataLookupKey];
				filterValue = clinicalData.Tables[0].Select("CODE = '" + UtilsLib.EscapeChars(filterValue.ToString()) + "'")[0][clinicalData.Tables[0].PrimaryKey[0]].ToString();
			}
			filterValue = ResolveFilterValue(filterValue);
			string dataRowFilter = TypeHelper.GetFilterString(filter, filterValue, dt, CurrentPPSKey, CurrentSpsID);

			// A multi-select list saves one row per selected item. Missing rows are added first.
			// Then rows whose value is no longer selected are deleted. A multi-select list never
			// returns a filter.
			if (ctrData is object[]) {
				string lookupIdField = fieldInfoProvider.GetLookupID((ComboBox)ctr);
				HandleMultiRowAddition((object[])ctrData, dt, datacol, dataRowFilter, filter, filterValue, lookupIdField);
				HandleMultiRowDeletion((object[])ctrData, dt, datacol, lookupIdField, dataRowFilter);
				return "";
			}
			else {
				if (JustReturnFilter)
					return dataRowFilter;

				//we account for the odd possibility that multiple rows with the same filter exists on a data table.  we
				//will choose the first row in such a case.
				DataRow[] rows = dt.Select(dataRowFilter);
				if (rows.Length > 0)
					dataRow = rows[0];
				bool newRowJustCreated = false;
				//edge case test:
				//run ppsprov2, set rad main's duration =0, enter a 10minute duration on the procedure code tab.
				// when you run this edge case, you will get several new pps id popping up because we are not
				// gettings enough information on the PPS tables not to create a new record!
				if (dataRow == null && filter.StartsWith("<")) {
					Velneto.RISr2.r2Lib.util.VSDebug.WriteLine(String.Format("New row for data can not be created with a dynamic free form filter type.  Unable to perist control {0} on dw {1}", ctr.Name, Name));
					return "";
				}
				if (dataRow == null) {
					bool isThereALoadedGridWithAutoRowGeneration = false;
					// The key is dataset.table.filter.filterValue, so every control that maps to
					// the same logical row shares one pending detached row in mNewRowLookup until
					// the next LoadData clears it.
					sql = dataSet.DataSetName + "." + lDataTableName + "." + filter + "." + filterValue;
					if (!mNewRowLookup.Contains(sql)) {
						List<DataGridTable> grids = ControlHelper.GetDataGridsByMapping(this, lDataSetName, lDataTableName);
						foreach (DataGridTable dataGridTable in grids) {
							// A loaded grid on the same table that already has an automatic new
							// row supplies the target row: the last row of the default view. No
							// detached row is made in that case.
							if (ControlHelper.IsAutoRowGenerationEnabled(dataGridTable) && dataGridTable.HasAutomaticNewRow) {
								isThereALoadedGridWithAutoRowGeneration = true;
								break;
							}
						}
						if(!isThereALoadedGridWithAutoRowGeneration) {
							mNewRowLookup[sql] = dt.NewRow();
							// A new detached row starts with every column flagged as still needing
							// a default value. Each column the code writes then has its flag
							// cleared.
							DataTableHelper.SetDefaultValueFlag((DataRow)mNewRowLookup[sql], null, true);
							newRowJustCreated = true;
						}
					}

					if(isThereALoadedGridWithAutoRowGeneration)
						dataRow = dt.DefaultView[dt.DefaultView.Count - 1].Row;
					else
						dataRow = (DataRow)mNewRowLookup[sql];//must do all datarow work after this line!

					DataTableHelper.SetDefaultValueFlag(dataRow, datacol.ColumnName, false);

					if (filter.Length > 0 && dataRow.Table.Columns.Contains(filter)) {
						DataColumn filtercol = dataRow.Table.Columns[filter];
						// The filter column of a new row takes the filter value, so the row
						// matches the same filter on later lookups.
						dataRow[filtercol] = TypeHelper.ConvertToProperType(filterValue, filtercol.DataType);
						DataTableHelper.SetDefaultValueFlag(dataRow, filtercol.ColumnName, false);
					}
				}
				if (datacol.DataType.Equals(typeof(DateTime))) {
					DataWindow	parentDataWindow = ControlHelper.FindParentDataWindow(ctr);
					// Date columns can take a number typed as an age (years, months, weeks or
					// days). This is skipped when the parent window's conversion type is "NONE".
					if(parentDataWindow != null && !parentDataWindow.fieldInfoProvider.GetDateToNumConversionType(ctr).ToUpper().Trim().Equals("NONE"))
						ctrData = ConvertNumToDateTime(ctrData, ctr, parentDataWindow);
				}
				object value = TypeHelper.ConvertToProperType(ctrData, datacol.DataType);
				object origCellValue = dataRow[datacol.Ordinal]; //gives dbnull.Value or actual value
				// An empty value on a row created in this call is dropped, together with the
				// pending row, when the field is not required and the column does not allow nulls.
				// This keeps blank rows out of the table.
				if (newRowJustCreated && value == DBNull.Value && (!validationiProvider1.GetIsRequired(ctr) && !IsDCOrigAllowDBNull(datacol)))
					//no value - we will have to emulate "set row to null"
				{
					//do nothing - indeed allow for datarow to remain detached null state and that the datatabble.datasetstore is not polluted with a line full of []-s
					mNewRowLookup.Remove(sql);
					return "";
				}

				bool isDBNull = false;
				// In a detached row an unset cell reads as DBNull. Such a cell always goes to the
				// write branch, even when the new value is also empty.
				if (dataRow.RowState == DataRowState.Detached && origCellValue == DBNull.Value)
					//fix for saveas BUG on "CurrentXXXx is invalid": a detached row has a value of both dbnull.value and null
					isDBNull = true;
				// Nothing is written when the value is unchanged, or when both the old and new
				// values are empty (null, DBNull or an empty string).
				if (!isDBNull && (origCellValue.Equals(value) || ((origCellValue == null || origCellValue == DBNull.Value) && ((value == null || value == DBNull.Value) || value.ToString().Length == 0))))
				{
					//do nothing - no change in value - both DB and form have same value
				}
				else
				{
					// An empty value in a column that does not allow nulls: a required field makes
					// the column nullable and stores the null, so validation can flag it.
					// Otherwise the whole row is deleted.
					if (!IsDCOrigAllowDBNull(datacol) && (value == null || value == DBNull.Value))
					{
						//Force to null-able but only if required
						if (validationiProvider1.GetIsRequired(ctr))
						{
							Statics.SetDataColumnNullable(datacol);
							dataRow[datacol.Ordinal] = value;
							FireChangesMadeEvent(ctr);
						}
						else //just delete the record
						{
							dataRow.Delete();
							FireChangesMadeEvent(ctr);
						}
					}
					else
					{
						//set value - either a valid value (overwrite DB) - or null-able which deletes
						//the value from the DB (CANNOT have DBNull value here!)
						if (value != null && !value.Equals(dataRow[datacol.Ordinal]))
						{
							dataRow[datacol.Ordinal] = value;
							FireChangesMadeEvent(ctr);
						}
						//do not want to leave a new record dettached
						if (dataRow.RowState == DataRowState.Detached && mAboutToSave)
						{
							if (!IsDCOrigAllowDBNull(datacol))
							{
								//remove the record if value=db null and it cannot support dbNull
								if (dataRow.IsNull(datacol))
								{
									dataRow.Delete();

								}
							}
						}
					}
				}
				// The required-field tab markers are refreshed after every single-value write.
				validationiProvider1.SetRequiredFieldTabMarker();
                return "";
			}
		}

		/// <summary>
		/// Deletes current rows under the filter whose value in dc is not matched by the lookup id
		/// of any selected DataRowView. An empty selection deletes every row under the filter.
		/// </summary>
		private void HandleMultiRowDeletion(object[] p, DataTable dt, DataColumn dc, string lookupid, string filterstring)
		{
            foreach (DataRow dataRow in dt.Select(filterstring,"",DataViewRowState.CurrentRows))
			{
				object objectValue = dataRow[dc.ColumnName];
				bool found = false;
				foreach (object ctrData in p)
				{
					if (ctrData is DataRowView)
					{
						if ((ctrData as DataRowView)[lookupid].ToString() == objectValue.ToString())
						{
							found = true;
							break;
						}
					}
				}
				if (!found)
				{
					dataRow.Delete();
				}
			}
		}

		/// <summary>
		/// Adds a new row for each selected item that has no row yet under the filter plus its
		/// lookup id. Items that are not DataRowView are ignored.
		/// </summary>
		private void HandleMultiRowAddition(object[] dataRow, DataTable dt, DataColumn clinicalDataColumn, string filterString, string filterField, string filterValue, string lookupidField)
		{
			List<DataRowView> unmatchedRows = new List<DataRowView>();

			foreach (object dr in dataRow)
			{
				if (dr is DataRowView)
				{
					DataRowView row = (DataRowView)dr;
					string rowFilterString = filterString;
					// The lookup id is quoted into the Select expression and is not escaped.
					rowFilterString += " AND " + clinicalDataColumn.ColumnName + " = '" + row[lookupidField] + "'" ;
					DataRow[] test = dt.Select(rowFilterString);
					if (test.Length == 0)
						unmatchedRows.Add(row);
				}
			}
			foreach (DataRowView dwrow in unmatchedRows)
			{
				DataRow newRow = dt.NewRow();
				DataTableHelper.SetDefaultValueFlag(newRow, clinicalDataColumn.ColumnName, false);

				if (filterField.Length > 0 && newRow.Table.Columns.Contains(filterField))
				{
					DataColumn filtercol = newRow.Table.Columns[filterField];
					newRow[filtercol] = TypeHelper.ConvertToProperType(filterValue, filtercol.DataType);
					DataTableHelper.SetDefaultValueFlag(newRow, filtercol.ColumnName, false);
				}
				newRow[clinicalDataColumn.ColumnName] = dwrow[lookupidField];
				if (!(newRow.RowState == DataRowState.Deleted))
				{
					if (newRow.Table.Columns.Contains(DSDetails.PPSDetail.PPS.PPS_KEYColumn.ColumnName))
					{
						//attach list controls (like procedure code) to exclusively the first pps in the collection
						if (fieldInfoProvider.GetLimitToFirstPPS(this)
							&& CurrentPPSKey != -1M)
							newRow[DSDetails.PPSDetail.PPS.PPS_KEYColumn.ColumnName] = CurrentPPSKey;
					}
                }
				dt.Rows.Add(newRow);
			}
		}

		/// <summary>
		/// Caches each column's first-seen AllowDBNull value, keyed by dataset.table.column. The
		/// cache keeps this value even after SetDataColumnNullable later makes the column nullable.
		/// </summary>
		public bool IsDCOrigAllowDBNull(DataColumn dc)
		{
			string key = dc.Table.DataSet.DataSetName + "." + dc.Table.TableName + "." + dc.ColumnName;
			if (!DataSetDotDataTableDotDataColumnAllowsNullCache.ContainsKey(key))
				DataSetDotDataTableDotDataColumnAllowsNullCache[key] = dc.AllowDBNull;
			return DataSetDotDataTableDotDataColumnAllowsNullCache[key];
		}

        bool FireReloadDataRequired()
        {
            return dwc.FireReloadDataRequired();
        }

        /// <summary>
        /// Turns an age into a date counted back from dtOfLastLoad. Example: a value of 2 with
        /// "WEEKS" gives dtOfLastLoad minus 14 days. An empty value gives dtOfLastLoad itself. A
        /// non-numeric value throws from decimal.Parse.
        /// </summary>
        private DateTime ConvertNumToDateTime(Object ctrData, Control ctr, DataWindow dw) 
        {
            if (ctrData == null || ctrData.ToString().Trim().Length == 0)
                return dtOfLastLoad;

            String test = ctrData.ToString().Trim().ToUpper();

            try 
            {
                decimal preValue = decimal.Parse(test);

                String dateToNumConversionType = 
                    dw.fieldInfoProvider.GetDateToNumConversionType(ctr).ToUpper().Trim();

                DateTime currentDate = dtOfLastLoad;

                if (dateToNumConversionType.Equals("YEARS"))
                {
                    // Years drop any fraction: 2.9 years goes back 2 years. A 29 February base
                    // date with a non-leap target year throws.
                    return new DateTime(currentDate.Year - (int)preValue, currentDate.Month, currentDate.Day, 
                        currentDate.Hour, currentDate.Minute, currentDate.Second);
                }
                else if (dateToNumConversionType.Equals("MONTHS"))
                {
                    DateTime monthsBack = currentDate.AddMonths(-(int)preValue);
                    return new DateTime(monthsBack.Year, monthsBack.Month, monthsBack.Day, 
                        monthsBack.Hour, monthsBack.Minute, monthsBack.Second);
                }
                else if (dateToNumConversionType.Equals("WEEKS"))
                {
                    TimeSpan weeksValue = new TimeSpan(
                        (int)(preValue * (decimal)7), 0, 0, 0);

                    return currentDate.Subtract(weeksValue);
                }
                else if (dateToNumConversionType.Equals("DAYS"))
                {
                    TimeSpan daysValue = new TimeSpan((int)preValue, 0, 0, 0);
                    return currentDate.Subtract(daysValue);
                }
                else
                {
                    // there is no conversion to perform.
                    return currentDate;
                }
            } catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Called by the parent DW to clear this DWs state
        /// Sets the ControlsCleared flag to false. The next time LoadData is called, we will call
        /// the Clear state on all the cached controls
        /// </summary>
        public bool ResetControlsFlag {
            // Setting this to true makes the next LoadData clear the window state and every cached
            // control's state.
            set { mBlnCleared = !value; }
        }

        /// <summary>
		/// OK so when load data is called, we could possibly be loading data into a dw for a different key.  Several scenarios
		/// have been tested here. From a base dw, here are the states that the child dw can fall into.  
		/// (1) Same object as previous base dw - we have never been here before, so do a straight LoadData
		/// (2) Same object as previous base dw - we have been here before.  Because we have already been here we need to
		///		A. Call the ClearState method on all controls so that their prev state has been cleared.  Some controls like the
		///		drawing renderer control and the patient message control and the patient control retain their prev state
		///		information and therefore dont work well if the prev state information is not cleared
		///		B.  Also we need to reset the QueryController to phase 1 because we never want to call the Query required
		///			method the second time.
		///	(3) Same object as previous base dw with the "BlankOut" flag is true
		///		A.  Reset the single BlankOutKey data value so that its the only record the dw will reference
		///		B.  Call the ClearState method on all controls
		///		C.  Reset the QueryController to phase 1 because we never want to call the Query required
		///	(4) Same object as previous base dw and the pps/spskey has changed, but the dw is a dw that has
		///		QueriesResultData in it.  Right we need to to save the current QueriesResultData under the current
		///		key, and get the prev Queriesresultdata from the key that will be loaded, and then finally call the
		///		LoadData
		/// (5)  Different DW object
		///		A.  We never want to call the Query required method in this case so reset the Query controller to 
		///		phase 1
		///		B.  Because its a different XMl for the DW, we need to clear all the state on the object.  So call
		///		the clearstate on all the controls.
		/// </summary>
		/// <param name="arrDataSets">A list of DataSetDescriptors</param>
        public void LoadData(ICollection arrDataSets) // called from parents
        {

            // Pending detached rows made for the previous record must not be reused for the new
            // one.
            if (mNewRowLookup != null)
                mNewRowLookup.Clear();

            mBlnLoadingDataFromParentControl = true;

            try
            {
                dtOfLastLoad = DateTime.Now;

                // State is cleared when the window is emptied or has not yet been cleared. An
                // empty or null collection also clears the datasets and leaves the window empty.
                if (arrDataSets == null || arrDataSets.Count == 0 || !mBlnCleared)
                {
                    //clearDWstate deals with most of our caching of the data model here:
                    ClearDWState();
                    if (mControlsCached != null)
                    {
                        foreach (Control ctr in mControlsCached)
                        {
                            if (ctr is IStrategyOnLoadAndClearable)
                            {
                                ((IStrategyOnLoadAndClearable)ctr).ClearState();
                            }
                            else if (strategyProvider.IsStrategyOnLoadAndClearable(ctr))
                            {
                                strategyProvider.InvokeIStrategyOnLoadAndClearableClearState(ctr);
                            }
                            ApplyGroupStyleToControl(ctr);
                        }
                    }

                    if (arrDataSets == null || arrDataSets.Count == 0)
                    {
                        if (mHashDataSets != null)
                            mHashDataSets.Clear();
                        mBlnControlIsEmpty = true;
                        //clear out the dataset
                        return;
                    }
                }

                mBlnControlIsEmpty = false;
                bool foundUserDataset = false;
                foreach (DataSet maybeUserDataSet in arrDataSets)
                {
                    if (maybeUserDataSet != null && maybeUserDataSet.DataSetName.ToUpper() == ((DataSet)Velneto.RISr2.Datastore.DSDetails.applicationUser).DataSetName.ToUpper())
                    {
                        foundUserDataset = true;
                        break;
                    }
                }
                // The application-user dataset is always present. The collection is cast to
                // ArrayList to add it, so a caller passing any other ICollection type would fail
                // here.
                if (!foundUserDataset && !(arrDataSets is ArrayList))
                    arrDataSets = new ArrayList(arrDataSets);
                if (!foundUserDataset)
                    ((ArrayList)arrDataSets).Add(UserContext.getInstance().userDetail);

                /////////////////////////
                // Normalize default pps
                /////////////////////////
                mDataSets = arrDataSets; //this will allow us to know when the dw was reset.(!=null)

                // Rows already in the Added state are collected before LoadData, so defaults go
                // only to new rows and not to rows that loading creates.
                List<DataRow> newRows = new List<DataRow>();
                foreach (DataSet ds in arrDataSets)
                {
                    if (ds != null)
                    {
                        foreach (DataTable dt in ds.Tables)
                        {
                            foreach (DataRow row in dt.Rows)
                            {
                                if (row.RowState == DataRowState.Added)
                                    newRows.Add(row);
                            }
                        }
                    }
                }

                LoadData();
                foreach (DataRow row in newRows)
                {
                    ApplyDefaultValues(row);
                }

                // The window counts as inactive when its TabPage is not attached to a TabControl.
                // Such controls skip their OnLoad unless they are set to run on hidden windows.
                bool isInactiveDW = false;
                if (Parent != null)
                {
                    if (Parent.Parent != null)
                    {
                        TabControl pc = Parent.Parent as TabControl;
                        TabPage pp = Parent as TabPage;
                        if (pc == null || !pc.TabPages.Contains(pp))
                        {
                            isInactiveDW = true;
                        }
                    }
                    else
                    {
                        if ((Parent is TabPage))
                        {
                            isInactiveDW = true;
                        }

                    }

                }

                foreach (Control ctr in mControlsCachedExcludingLables)
                {
                    if (ctr is IStrategyOnLoadAndClearable)
                    {
                        if (isInactiveDW)
                        {
                            if (!strategyProvider.GetExecuteOnHiddenDataWindows(ctr))
                                continue;
                        }
                        ((IStrategyOnLoadAndClearable)ctr).OnLoad();
                    }
                    else if (strategyProvider.IsStrategyOnLoadAndClearable(ctr))
                    {
                        if (isInactiveDW)
                        {
                            if (!strategyProvider.GetExecuteOnHiddenDataWindows(ctr))
                                continue;
                        }
                        strategyProvider.InvokeIStrategyOnLoadAndClearableOnLoad(ctr);
                    }
                    if (ctr is LabelsAndFormsButton)
                    {
                        //Fire thread to create the report file and cache it
                        LabelsAndFormsButton labelAndFormButton = ctr as LabelsAndFormsButton;
                        if (labelAndFormButton.CachePdfReportViewer)
                        {
                            // Report files are built on a background thread, so the load is not
                            // blocked.
                            Thread managementReportThread = new Thread(labelAndFormButton.CreateMenagementReportFile);
                            managementReportThread.Start(null);
                        }
                    }
                }
            }
            finally
            {
                mBlnLoadingDataFromParentControl = false;
            }
        }

        void ApplyDefaultValues(DataRow dr)
        {
            bool wasSet = false;

            foreach (Control ctr in mControlsWithDefault)
            {
                string lDataSetName = fieldInfoProvider.GetDataSet(ctr);
                string lDataTableName = fieldInfoProvider.GetDataTable(ctr);
                string lDataFieldName = fieldInfoProvider.GetField(ctr);
                if (String.IsNullOrEmpty(lDataFieldName))
                    continue;
                if (lDataSetName.ToUpper().Equals(dr.Table.DataSet.DataSetName.ToUpper()) &&
                    lDataTableName.ToUpper().Equals(dr.Table.TableName.ToUpper()))
                {
                    // A default is applied only where the row still flags the column as needing
                    // one, so values the user or filter has written are never overwritten.
                    if (!DataTableHelper.IsDefaultValueNeeded(dr, lDataFieldName))
                        continue;
                    String test = DefaultValueHelper.FindDefaultValue(this, ctr).ToString();
                    if (ctr is ComboBox) {
                        //since we will be setting a default value, we need to make sure the combo box has its Items.Count > 0
                        ControlHelper.PopulateCombo((ComboBox)ctr);
                    }
                    ControlHelper.SetValue(ctr, test);
                    //now force a save so that the default value gets saved as well.
                    CommitChanges(ctr);
                    DataTableHelper.SetDefaultValueFlag(dr, lDataFieldName, false);
                    wasSet = true;
                }
            }
            //only accept the row and re-flag if we just set at least one default value...
            if (wasSet)
            {
                // AcceptChanges clears the state the defaults caused. The state is then set back:
                // an Added row stays Added, and an existing row becomes Modified so it is still
                // saved.
                DataRowState drs = dr.RowState;

                dr.AcceptChanges();
                if (drs == DataRowState.Added)
                {
                    dr.SetAdded();
                }
                else if (dr.RowState == DataRowState.Unchanged)
                {
                    dr.SetModified();
                }
            }
        }

        private void ClearDWState()
		{
            // Clearing is marked in progress so that control events fired by the resets can tell
            // they are part of a clear. The finally block always turns the flag off again.
            mControlsInitialState = new Dictionary<Control, string>();
            mPrevControl = null;
            mBlnClearing = true;

			try
			{
                RestoreControlsEnabledState();

				if (mControlsCachedExcludingLables != null)
				{
                    //Added to get around the infragistics validation issue
                    EventHelper.UnRegisterEvent("TableNewRow", this);
					EventHelper.UnRegisterEvent("RowChanged", this);
                    EventHelper.UnRegisterEvent("RowDeleted", this);
                    EventHelper.UnRegisterEvent("RowDeleted", this);
                    EventHelper.UnRegisterEvent("PositionChanged", mLinkedDataTable);

                    //this next line unregisters the RowChanged and RowDeleted events on all the 
                    //linkedTable datatables (if they exist???)
                    if (mLinkedDataTable != null)
                        mLinkedDataTable.ClearPreviousStateData();
                    mIsUpdatedFromBackgroundThread.Clear();
        
                    // restore groupBoxes to preDW-loading states
                    ExpandAllCollapsibleControls();
                    ReadOnly = false;

                    // rebuild the FieldProvider object and Clear any state data
					foreach (Control ctr in mControlsCachedExcludingLables)
					{
                        if (ctr is AppointmentCalendarCtr)
                        {
                            AppointmentCalendarCtr appCal = ctr as AppointmentCalendarCtr;
                            appCal.MyViewKey = null;
                            appCal.InitMultiResAvailabilityDictionary();
                            appCal.ClearTimeSlotCache();                            
                            appCal.ClearAvailabilityIndicatorsCaches();
                            appCal.SchedulingSettingsState = null;
                        }
						if (ctr is DataGrid)
						{
							// Step back after RemoveAt so that the next sibling is not skipped.
							for (int i = 0; i < ctr.Parent.Controls.Count; i++)
							{
								if (ctr.Parent.Controls[i] is BackgroundThreadPictureBox)
								{
									ctr.Parent.Controls.RemoveAt(i);
									i--;
								}
							}
							if (((DataGrid)ctr).DataSource is DataView)
							{
                                SystemConfiguration lConfig = GUIConfiguration.getInstance();
                                // The "NullifyGridDatasouce" setting, true by default, detaches
                                // the grid. Otherwise the grid is bound to an empty clone of the
                                // table with the same schema.
                                if (lConfig.getBoolean("NullifyGridDatasouce", true))
                                {
                                    ((DataGrid)ctr).DataSource = null;
                                }
                                else
                                {
                                    DataView ldv = (DataView)((DataGrid)ctr).DataSource;
                                    ((DataGrid)ctr).DataSource = new DataView(ldv.Table.Clone());
                                }
							}
						}
						if (ctr is GroupBox)
						{
							GroupBox groupBox = ctr as GroupBox;
							bool readOnly = fieldInfoProvider.GetReadOnlyGroup(groupBox);
							if (readOnly)
                            {
                                fieldInfoProvider.SetReadOnlyGroup(groupBox, readOnly);
                            }
						}

						if (ctr is UltraGroupBox)
						{
                            UltraGroupBox groupBox = ctr as UltraGroupBox;
                            bool readOnly = fieldInfoProvider.GetReadOnlyUltraGroup(groupBox);
                            if (readOnly)
                            {
                                fieldInfoProvider.SetReadOnlyUltraGroup(groupBox, readOnly);
                            }
                            else
                            {
                                GroupBox g2 = ctr.Tag as GroupBox;
                                if (g2 != null)
                                {
                                    readOnly = fieldInfoProvider.GetReadOnlyGroup(g2);
                                    if (readOnly)
                                    {
                                        fieldInfoProvider.SetReadOnlyUltraGroup(groupBox, readOnly);
                                    }
                                }
                            }                        
						}

						if (ctr is Panel)
						{
							Panel panelBox = ctr as Panel;
							bool readOnly = fieldInfoProvider.GetReadOnlyPanel(panelBox);
							if (readOnly)
                            {
                                fieldInfoProvider.SetReadOnlyPanel(panelBox, readOnly);
                            }
						}

                        if (ctr is LabelsAndFormsButton)
                        {
                            LabelsAndFormsButton ls = ctr as LabelsAndFormsButton;
                            ls.CachedFileName = null;
                        }
                        if (ctr is ProcedureCodeEdit)
                        {
                            ProcedureCodeEdit pce = ctr as ProcedureCodeEdit;
                            pce.SelectedInactiveSPSCodeKeys = new List<decimal>();
                        }
                        if (ctr is ElementHost && ((ElementHost)ctr).Child is NewScanDocViewerUC_WPF)
                        {
                            NewScanDocViewerUC_WPF docViewer = ((ElementHost)ctr).Child as NewScanDocViewerUC_WPF;
                            docViewer.DataContext = null;
                        }

                        // When dwc limits which items load, other controls keep their reset
                        // read-only and calendar state, but their values, errors and dependencies
                        // are left alone.
                        if (dwc != null && dwc.mLimitedItemsForLoad != null)
                        {
                            if (!dwc.mLimitedItemsForLoad.Contains(ctr.Name))
                                continue;
                        }

                        if (fieldInfoProvider.GetDataLoadingEnabled(ctr) || 
                            (fieldInfoProvider.GetLinkedToDataGridRow(ctr) != null && fieldInfoProvider.GetLinkedToDataGridRow(ctr).Length > 0))
                        {
                            ValidationiProvider.MySetError(errProvider, ctr, "");
                            if (mShowInfoTips)
                            {
                                string toolTipText = toolTip.GetToolTip(ctr).Trim();
                                // there is a tooltip for this control
                                if (toolTipText.Length > 0)
                                {
                                    if (!validationiProvider1.GetIsRequired(ctr))
                                    {
                                        ValidationiProvider.MySetError(infoProvider, ctr, toolTipText);
                                    }
                                }
                            }
                            ControlHelper.ResetControl(ctr);
                        }
						registerDirtinessChanges(ctr);

                        string[] deps = null;

                        if (ctr is MetadataTreeView)
                        {                            
                            deps = ((MetadataTreeView)ctr).getDirtyDependenciesList();
                        }
                        else
                        {                            
                            String isDirtyFieldNameList = fieldInfoProvider.GetIsDirtyControl(ctr);
                            if (isDirtyFieldNameList != String.Empty)
                            {                                
                                deps = isDirtyFieldNameList.Split(',');
                            }
                        }
                        if (ctr is LabelsAndFormsButton)
                        {
                            LabelsAndFormsButton ls = ctr as LabelsAndFormsButton;
                            ls.CachedFileName = null;
                        }
                        // Each dependency is recorded both ways. mDirtyCache maps a control to the
                        // controls it lists. mDirtyDependencies maps each listed control back to
                        // the controls that list it. Duplicates are skipped, and names that do not
                        // resolve are ignored.
                        if (deps != null && deps.Length > 0)
                        {
                            //we need to load the dictionaries here
                            foreach (string s in deps)
                            {
                                if (s == null || s == String.Empty)
                                    continue;
                                Control dependentControl = ControlHelper.FindControlByName(s, this);
                                if (dependentControl != null)
                                {
                                    if (mDirtyCache.ContainsKey(ctr))
                                    {
                                        if (!mDirtyCache[ctr].Contains(dependentControl))
                                            mDirtyCache[ctr].Add(dependentControl);
                                    }//creates records from top to bottom
                                    else
                                    {
                                        mDirtyCache[ctr] = new List<Control>() { dependentControl };
                                    }

                                    if (mDirtyDependencies.ContainsKey(dependentControl))
                                    {
                                        if (!mDirtyDependencies[dependentControl].Contains(ctr))
                                            mDirtyDependencies[dependentControl].Add(ctr);
                                    }//creates records from innermost to outermost 
                                    else
                                    {
                                        mDirtyDependencies[dependentControl] = new List<Control>() { ctr };
                                    }
                                }
                            }
                        }
                    }
				}
				mBlnCleared = true;
			}
			finally {
				mBlnClearing = false;
                mBlnInitalDataLoad = true;// this SHOULD be set after we are done clearing the controls, but since this only
                // affects the "testapp" application, it shouldnt matter.
                // "testapp" summary: 
                // when you focus on the im size control on the
                // draw control (while it is still in save mode) it is setting the cursor to "norecord" because in the ILoadData interface
                // we have not yet reset mBlnInitialLoad = true; while the the site_focusleave event is firing we want 
                // mBlnInitialDataLoad =  true because then the cursor will not get set.
                mHashOfControlsThatHaveBeenLoaded = new Hashtable();
			}
		}

        /// <summary>
        /// This method goes and ensures that all controls are restored back to their original state.
        /// Because groups are now made only collapsible and NOT invisibile on the form, any controls embedded inside a group
        /// that are NOT visible because the group is collapsed will not be restored back togit visible on the screen.
        /// Therefore those control wont be allowed to run as well.  This method ensures that all groups controls are restored
        /// back into the same visibility state as before the DW was ran through the LoadData method.
        /// </summary>
        public void ExpandAllCollapsibleControls()
        {
            // The keys are copied first because expandControl may change mSizeBeforeCollapse while
            // the loop runs.
            Control[] keys = new Control[mSizeBeforeCollapse.Count];
            mSizeBeforeCollapse.Keys.CopyTo(keys, 0);
            foreach (Control ctr in keys)
            {
                expandControl(ctr,false);
            }
        }
    }
}
