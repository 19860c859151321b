using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    /// <summary>
    /// This button control will populate data from patient folder history. 
    /// </summary>
    [RequiredParameter("isFirstTimeLoad", typeof(Control))]
    [RequiredParameter("ContainingControl", typeof(Control))]
    [RequiredParameter("isMarkAsExecutedEnabled", typeof(TextBox))]
    public class ImportDataButton : StrategyControl, IStrategyOnLoadWithConditionalDWSupport, IStrategyOnLoadAndClearable
    {
        #region members

        private string _columnSelectStringValue = null;
        private string _sortString = null;
        private string _columnSelectString = null;
        private bool _wasButtonPressed = false;
        private bool _activateImportOnLoad = true;

        protected Dictionary<string, Control> _mParametersByParamName = null;
        protected Dictionary<Control, string> _mParametersByControl = null;
        #endregion

        #region public members and properties

        /// <summary>
        /// It will tell ,if the import data button has activated manually
        /// </summary>
        public bool WasButtonPressed
        {
            get
            {
                return _wasButtonPressed;
            }

        }

        /// <summary>
        /// property that represents the column select string.
        /// </summary>
        [TypeConverter(typeof(SelectStringConveter))]
        [Category("_MainConfig")]
        [Description("The desc.")]
        public string ColumnSelectString
        {
            get { return _columnSelectString; }
            set { _columnSelectString = value; }
        }
        
        /// <summary>
        /// Property that represents the select value.
        /// </summary>
        [Category("_MainConfig")]
        [Description("The select statement value.")]
        public string ColumnSelectStringValue
        {
            get { return _columnSelectStringValue; }
            set { _columnSelectStringValue = value; }
        }

        /// <summary>
        /// true will activate import on load of dw
        /// </summary>
        [Category("_MainConfig")]
        [Description("true will activate import on load of dw")]
        public bool ActivateImportOnLoad
        {
            get { return _activateImportOnLoad; }
            set { _activateImportOnLoad = value; }
        }

        /// <summary>
        /// Property that represents the sort value.
        /// </summary>
        [TypeConverter(typeof(SortStringConverter))]
        [Category("_MainConfig")]
        [Description("The sort statement value.")]
        public string SortString
        {
            get { return _sortString; }
            set { _sortString = value; }
        }
        #endregion

        #region Constructor

        public ImportDataButton()
        {

        }
        #endregion

        #region public methods

        protected override void OnClick(EventArgs e)
        {
            try
            {
                // The flag is set only for the span of the strategy call, so PerformStrategy can
                // tell a click from an on-load run and import even after the first-time marker is
                // set.
                _wasButtonPressed = true;
                ExceuteMyStrategy();
            }
            finally
            {
                _wasButtonPressed = false;
            }
        }


        /// <summary>
        /// auto execute strategy if activat on load is true
        /// </summary>
        public void OnLoad()
        {
            if (_activateImportOnLoad)
            {
                ExceuteMyStrategy();
            }
        }

        /// <summary>
        /// executes the strategy of this button if it was loaded by the DataWindow's strategy provider.
        /// </summary>
        private void ExceuteMyStrategy()
        {
            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            Control strategyControl = ControlHelper.FindControlByName(this.Name, dw);
            // The strategy runs only if the DataWindow's provider loaded it for the control of
            // this name.
            if (dw.strategyProvider.StrategyLoaded(strategyControl))
            {
                dw.strategyProvider.ExecuteStrategy(this, this);
            }
        }
       
        /// <summary>
        /// clear the state.
        /// </summary>
        public void ClearState()
        {
        }

        /// <summary>
        /// Loads the parameters which was mapped.
        /// </summary>
        /// <param name="parameters"></param>
        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            // The reverse map needs distinct controls; mapping two parameter names to the same
            // control throws on Add.
            _mParametersByParamName = parameters;
            _mParametersByControl = new Dictionary<Control, string>();
            foreach (string key in _mParametersByParamName.Keys)
            {
                _mParametersByControl.Add(_mParametersByParamName[key], key);
            }
        }

        /// <summary>
        /// firstime load is respected here,setting values from group box to corresponding controls.
        /// </summary>
        /// <param name="dw"></param>
        /// <param name="sender"></param>
        public virtual void PerformStrategy(DataWindow dw, Control sender)
        {
            if (_mParametersByControl != null && _mParametersByParamName != null)
            {
                Control containingControl = null;

                if (_mParametersByParamName.ContainsKey("ContainingControl"))
                {
                    containingControl = _mParametersByParamName["ContainingControl"];
                    // The mapped control is swapped for the same-named control found in the live
                    // DataWindow, which is the one actually filled.
                    containingControl = ControlHelper.FindControlByName(containingControl.Name, dw);                   
                }
                
                if (containingControl != null && _mParametersByParamName.ContainsKey("isFirstTimeLoad"))
                {
                    Control firstTimeLoad = _mParametersByParamName["isFirstTimeLoad"];
                    // Import runs when the first-time marker is still empty, or always when the
                    // user pressed the button.
                    if (((firstTimeLoad is TextBox && ((TextBox)firstTimeLoad).Text == string.Empty) || (sender is ImportDataButton && ((ImportDataButton)sender).WasButtonPressed))) // Firsttime load
                    {
                        //parse and construct the where clause
                        string columnSelectString = null;
                        string columnSelectValueString = null;
                        string sortString = null;
                        string whereClause = null;
                        ImportDataButton importDataButton = null;

                        // Only a call made by an ImportDataButton reaches the import; the button's
                        // own settings build the query.
                        if (sender is ImportDataButton)
                            importDataButton = ((ImportDataButton)sender);

                        if (importDataButton != null)
                        {
                            try
                            {
                                columnSelectString = importDataButton.ColumnSelectString;
                                columnSelectValueString = importDataButton.ColumnSelectStringValue;
                                sortString = importDataButton.SortString;

                                if (columnSelectString == "<FreeForm>")
                                {
                                    // "<FreeForm>" uses the value text as the entire where clause.
                                    whereClause = columnSelectValueString;
                                }
                                else if (columnSelectString != null && columnSelectString.Length > 0)
                                {
                                    // The value is appended without quoting, e.g. "STATUS = 'A'"
                                    // needs the quotes in ColumnSelectStringValue.
                                    whereClause = columnSelectString + " = " + columnSelectValueString;
                                }

                                // The PATIENTDETAIL dataset must be loaded with a PATIENT row; its
                                // person key picks whose history is searched.
                                PatientDetail oldDSC = (PatientDetail)dw.mHashDataSets["PATIENTDETAIL"];
                                if (whereClause == null)
                                {
                                    whereClause = string.Empty;
                                }
                                if (sortString == null)
                                {
                                    sortString = string.Empty;
                                }
                                else if (!(sortString.EndsWith(" ASC") || sortString.EndsWith(" DESC")))
                                {
                                    //by default, sort in descending order.
                                    sortString = sortString + " DESC";
                                }

                                DataSetContainer newDSC = ((ServiceWse)RISDataStore.getInstance()).DecideAndGetDSCFromPatientHistoryBasedOnCriteria(oldDSC.PATIENT[0].PATIENT_PERSON_KEY, whereClause, sortString);

                                if (newDSC != null && containingControl != null)
                                {
                                    if (containingControl.Controls.Count > 0)
                                    {
                                        SetValuesInCurrentDSC(containingControl, newDSC, dw);
                                        if (GUIConfiguration.getInstance().ExtendAuditingForMU)
                                        {
                                            string auditInfo = "Import Data Button {0} has copied data successfully on {1} DataWindow.";
                                            (RISDataStore.getInstance() as ServiceWse).importDataButtonAudit(oldDSC.PATIENT[0].PATIENT_PERSON_KEY,auditInfo, new string[] { this.Name, dw.Name });
                                        }
                                    }                                  
                                }
                            }
                            finally
                            {
                                // The marker is set even when no history was found or an exception
                                // escapes, so a one-time import is never retried on load.
                                MarkAsExecuted(dw);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// this method is used to mark as executed property for one time import.
        /// </summary>
        /// <param name="dw"></param>
        private void MarkAsExecuted(DataWindow dw)
        {
            // Marking happens only when the mapped flag control reads exactly "Y"; it also needs
            // the isFirstTimeLoad parameter to be mapped.
            if (_mParametersByParamName.ContainsKey("isMarkAsExecutedEnabled") && _mParametersByParamName["isMarkAsExecutedEnabled"].Text == "Y")
            {
                ControlHelper.SetValue(_mParametersByParamName["isFirstTimeLoad"], "Y");
                dw.SaveControlToDataset(_mParametersByParamName["isFirstTimeLoad"]);
            }
        }
        #endregion

        /// <summary>
        /// This methods sets the current DSC with the new (previously captured) DSC
        /// given a certain criterio.
        /// </summary>
        /// <param name="containerCtr">UI contaner for the controls that will be used as the criteria to locate and retrieve a DSC.</param>
        /// <param name="fromDSC">The DSC where the values will be copied from (captured previously).</param>
        /// <param name="dw">The current DataWindow that is active.</param>
        private void SetValuesInCurrentDSC(Control containerCtr, DataSetContainer fromDSC, DataWindow dw)
        {
            string dataSet = null;
            string dataTable = null;
            string dataColumn = null;
            DataTable dt = null;

            ArrayList dscArray = fromDSC.toDataSetArrayList();
            object newValue = null;

            bool skipImport = false;

            // Every child is visited; panels and group boxes recurse, and each bound field takes
            // its value from row 0 of its table in the history.
            foreach (Control subCtr in containerCtr.Controls)
            {
                newValue = null;
                dataSet = dw.fieldInfoProvider.GetDataSet(subCtr);
                dataTable = dw.fieldInfoProvider.GetDataTable(subCtr);
                dataColumn = dw.fieldInfoProvider.GetField(subCtr);
                skipImport = dw.fieldInfoProvider.GetSkipImport(subCtr);

                //NOTE: this first implementation requires the DataWindow to call the StrategyProvider's LoadData() method prior to executing this method.
                //      In the current implementation the StrategyProvider calls the StrategyProvider.ExecuteStrategies() method which calls the LoadData() method.
                //      Some of the activites in LoadData() are re-populating the controls from the In Core DSC (which is what we don't want in this case because it
                //      basically cancel/undo what we are trying to do per the requirement: "to find and populate controls given certain criteria"). 

                if (subCtr is Panel)
                {
                    //Get the relevant DataTable from the pased DataSetContainer from row 0
                    dt = getRelevantDataTable(dataSet, dataTable, dscArray);
                    // A panel is set even when nothing was found, so it is cleared to null.
                    if (dt != null)
                    {
                        if (dt.Rows.Count > 0)
                        {
                            if (dt.Rows[0].Table.Columns.IndexOf(dataColumn) > -1)
                                newValue = dt.Rows[0][dataColumn];
                        }
                    }

                    // set and save panel control with new value
                    ControlHelper.SetValue(subCtr, newValue);
                    dw.SaveControlToDataset(subCtr);
                    dw.CommitChanges(subCtr);

                    // setup for exception condition with no value
                    newValue = null;
                }

                // check if processing for UltraGroupBox or a GroupBox, the recurse
                if (skipImport == false && (subCtr is Infragistics.Win.Misc.UltraGroupBox || subCtr is Panel || subCtr is GroupBox))
                {
                    SetValuesInCurrentDSC(subCtr, fromDSC, dw);
                }

                // REGULAR FIELDS
                if (skipImport == false && (subCtr is ComboBox || subCtr is TextBox || subCtr is CheckBox || subCtr is RadioButton || subCtr is DataGrid || subCtr is VelnetoDateTimePicker || subCtr is NumericUpDown) && dw.fieldInfoProvider.GetLinkedToDataGridRow(subCtr).Length == 0)
                {
                    dt = getRelevantDataTable(dataSet, dataTable, dscArray);

                    if (dt != null)
                    {
                        if (dt.Rows.Count > 0)
                        {
                            if (dt.Rows[0].Table.Columns.IndexOf(dataColumn) > -1)
                                newValue = dt.Rows[0][dataColumn];
                        }

                        //SPECIAL CASE FOR DATAGRIDS.
                        if (subCtr is DataGrid)
                        {
                            //Get the DataView from the DataGrid being transfered from.
                            DataView dataView = ((DataGrid)subCtr).DataSource as DataView;
                            DataGrid cdatagrid = (subCtr as DataGrid);
                            CurrencyManager cm = null;
                            if (cdatagrid != null && cdatagrid.DataSource != null)
                            {
                                cm = cdatagrid.BindingContext[cdatagrid.DataSource] as CurrencyManager;
                            }
                            
                            if (dataView != null)
                            {
                                if (dataView.Table != null)
                                {
                                    DataGridTable dgcTable = subCtr as DataGridTable;

                                    if (dgcTable != null && ControlHelper.IsAutoRowGenerationEnabled(dgcTable))
                                    {
                                        // Flagging the automatic row addition keeps the grid from
                                        // adding blank rows while it is being cleared and
                                        // refilled.
                                        dgcTable.IsDuringAutomaticRowAddition = true;
                                    }

                                    //Delete all the non-deleted rows the in the grid.
                                    int rowIx = 0;
                                    int rowCt = dataView.Table.Rows.Count;
                                    object[] objs;
                                    while (rowCt > rowIx)
                                    {
                                        DataRow row = dataView.Table.Rows[rowIx];
                                        rowIx++;
                                        if (row.RowState != DataRowState.Deleted)
                                        {
                                            // Deleting an Added row removes it from the table, so
                                            // the index stays put and the count shrinks; other
                                            // rows stay as Deleted and the loop steps over them.
                                            if (row.RowState == DataRowState.Added)
                                            {
                                                //New rows actually get REMOVED from the DataTable.
                                                rowIx--;
                                                rowCt--; //we need to decrement the total rows count in the table by one (-1) because a row is actually getting removed
                                            }
                                            row.Delete();
                                        }
                                    }

                                    Dictionary<string, decimal> dynamicValues = new Dictionary<string, decimal>();

                                    //Transfer new values
                                    foreach (DataRow row in dt.Rows)
                                    {
                                        // Each history row first gets a fresh grid row through the
                                        // add button, and empty cells are then filled from the
                                        // source by column position, so both tables need the same
                                        // column order.
                                        AddButton.DoAdd(null, subCtr as DataGrid, dynamicValues);
                                        objs = row.ItemArray;
                                        DataRowView cRowView = (DataRowView)cm.Current;
                                        DataRow cRow = cRowView.Row;
                                        for (int i = 0; i < cRow.ItemArray.Length; i++)
                                        {
                                            //specifically do not transfer the SITE_PROT_x_KEY field value from copy to new dataset, we want it to be unique.
                                            if (cRowView.Row.Table.TableName.StartsWith("SITE_PROT") && cRowView.Row.Table.Columns[i].ColumnName == cRowView.Row.Table.TableName + "_KEY")
                                            {
                                                continue;
                                            }
                                            // Values the add button has already defaulted are
                                            // kept; only null or empty cells are overwritten.
                                            if (cRow[i] == DBNull.Value || string.Empty.Equals(cRow[i]))
                                            {
                                                cRow[i] = objs[i];
                                            }
                                        }
                                    }

                                    //The new AddButton will clear all rows in the grid to 
                                    //prevent extra rows from being added during the WS call.
                                    //Since the last row, added by the user, will need to be still present
                                    //this block of code will re-add a row to represent that.
                                    if(dgcTable != null && ControlHelper.IsAutoRowGenerationEnabled(dgcTable))
                                    {
                                        AddButton ab = ControlHelper.FindDataGridAddButton(dgcTable);
                                        if (ab != null)
                                        {
                                            ab.DoAddNewRowIfAutoRowEnabled(true);
                                        }

                                        dgcTable.IsDuringAutomaticRowAddition = false;
                                    }
                                }
                            }
                        }
                    }

                    // A value of null leaves the field untouched, unlike panels, which are
                    // cleared.
                    if (newValue != null)
                    {
                        //make the copied value the current value.
                        ControlHelper.SetValue(subCtr, newValue);
                        dw.SaveControlToDataset(subCtr);
                        dw.CommitChanges(subCtr);
                    }
                }
            }
        }

        /// <summary>
        /// Helper method to return a DataTable from a given DataSetContainer's DataSet ArrayList 
        /// given a known DataSetName and DataTableName. 
        /// </summary>
        /// <param name="dataSet">Name of the DataSet.</param>
        /// <param name="dataTable">Name of the DataTable in the DataSet.</param>
        /// <param name="dscArray">DataSetContainer DataSet ArrayList.</param>
        /// <returns>Desired DataTable else null if not found.</returns>
        private static DataTable getRelevantDataTable(string dataSet, string dataTable, ArrayList dscArray)
        {
            // The index in this name list must match the order of toDataSetArrayList; the lookup
            // is case-sensitive, so "patientDetail" must be spelled the same way in the field
            // mapping.
            int i = dataSetMapping.IndexOf(dataSet);
            if (i > -1)
            {
                DataSet ds = (DataSet)dscArray[i];
                return ds.Tables[dataTable];
            }
            return null;
        }
        #region DataSetMapping Info

        /// <summary>
        /// This order must stay aligned with the positions in the DataSetContainer's array list.
        /// </summary>
        private static string[] str = {   "patientDetail",
                                      "patientFolderDetail",
                                      "OrderDetail",
                                      "VisitDetail",
                                      "SPSDetail",
                                      "PPSDetail",
                                      "ReportDetail",
                                      "FindingDetail",
                                      "PathologyDetail",
                                      "DictationDetail",
                                      "ScanDocumentDetail",
                                      "ScanDocumentList",
                                      "OrderRules"}; 
        private static ArrayList dataSetMapping = new ArrayList (str);

        #endregion
    }
}
