using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    /// <summary>
    /// This is a popup button that will incorporate a more specialized version of the DW load.
    /// The DW is initiated as per the DWPopupButton class, the difference is that an additional 
    /// grid is loaded into the dw. The grid is loaded dynamically based on a method and query
    /// that will be supplied to it.
    /// </summary>
    public class DWPopupWithGridWS : DWPopupButton
    {
        /// <summary>
        /// WebMethod property
        /// The webmethod that will be used to populate the datawindow's selected grid upon load
        /// </summary>
        [Category("_MainConfig")]
        [TypeConverter(typeof(WebMethodConverterForDWPopupWS))]
        [Description("The webmethod that will be used to populate the datawindow's selected grid upon load")]
        public string WebMethod
        {
            get { return mWebMethod; }
            set { mWebMethod = value; }
        }
        private string mWebMethod = "";
        
        /// <summary>
        /// DWGrid property
        /// The grid in the selected DataWindowName that will be loaded upon the DW load
        /// </summary>
        [Category("_MainConfig")]
        [TypeConverter(typeof(DataGridConverterForDWPopupWS))]
        [Description("The grid in the selected DataWindowName that will be loaded upon the DW load")]
        public string DWSelectedGrid
        {
            get { return mDWGrid; }
            set { mDWGrid = value; }
        }
        private string mDWGrid = "";

        /// <summary>
        /// QueryString property
        /// The Query string the will be used to filter out the DWSelectedGrid using the WebMethod
        /// </summary>
        [Category("_MainConfig")]
        [Description("The Query string the will be used to filter out the DWSelectedGrid using the WebMethod")]
        public string QueryString
        {
            get { return mQueryString; }
            set { mQueryString = value; }
        }
        private string mQueryString = "";

        /// <summary>
        /// AutoImport property
        /// When set to true, WS is called with the QueryString, and the result is imported into the DWSelectedGrid without opening a popup.
        /// </summary>
        [Category("_MainConfig")]
        [DefaultValue(false)]
        [Description("For Dosage Flow: When set to true instead of opening a popup window, button click will cause automatic import of the rows that would have populated the DWSelectedGrid")]
        public bool AutoImport
        {
            get { return mIsAutoImport; }
            set { mIsAutoImport = value; }
        }
        private bool mIsAutoImport = false;
        


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// constructor
        /// </summary>
        public DWPopupWithGridWS()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// this overriden method intercepts the generic popupwindow method and includes the 
        /// option of invoking a webmethod, returning a dataset, showing a grid and allowing
        /// for imported results.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void PopupDataWindow_Click(object sender, EventArgs e)
        {
            // AutoImport skips the dialog entirely: rows are fetched and written straight into the
            // patient's data, and none of the grid-position bookkeeping below runs.
            if (AutoImport)
            {
                AutoImportDSRows();
                return;
            }

            DataWindowDialog dialog = new DataWindowDialog();
            dialog.Text = PopupTitle;
            dialog.StartPosition = FormStartPosition.CenterParent;
            //set the DataWindowName so that the dialog text is shown in the correct language
            dialog.DataWindowName = DataWindowName;

            // Everything below assumes the button sits inside a DataWindow; the popup works on
            // copies or on the core datasets of this parent.
            DataWindow currentDW = ControlHelper.FindParentDataWindow(this);

            //save index of each datagrid in currentDW
            Dictionary<DataGrid, int> dictGridIndexes = new Dictionary<DataGrid, int>();

            List<DataSet> listOfCoreDS = new List<DataSet>();
            DataSet currentrow = null;

            // When the button is bound to a grid row, the dialog gets a filtered copy of the data
            // for that row, so edits reach the parent only through the merge after OK.
            if (this.mLinkedDataGrid != null) //called from grid
            {
                foreach (Control ctrl in ControlHelper.GetControls(currentDW))
                {
                    if (ctrl is DataGrid)
                    {
                        DataGrid grid = (DataGrid)ctrl;
                        // Grid positions are recorded here and restored after the dialog closes,
                        // because reloading or merging data can move each grid's current row.
                        if (grid.CurrentRowIndex < -1)
                        {
                            continue;
                        }
                        dictGridIndexes[grid] = grid.CurrentRowIndex;
                    }
                }

                CurrencyManager cm = this.mLinkedDataGrid.BindingContext[this.mLinkedDataGrid.DataSource] as CurrencyManager;
                // Position -1 means the linked grid has no current row, so there is nothing to
                // filter the copy by.
                if (cm == null || cm.Position == -1)
                {
                    //if cm is null of position is negative, something is wrong
                    return;
                }

                DataRow currentRow = (cm.Current as DataRowView).Row;

                DataSet copyFilteredDS = GetCopyOfDataSetFilteredBySelRow(currentDW, currentRow);
                if (copyFilteredDS == null)
                {
                    //if copyFilteredDS could not be created, something is wrong
                    return;
                }
                // AcceptChanges makes the copied rows Unchanged, so the later merge brings back
                // only what the user edited in the dialog.
                copyFilteredDS.AcceptChanges();

                CustomViewFactory.PopulateCustomViews(copyFilteredDS);

                currentrow = copyFilteredDS;

                listOfCoreDS.Add(copyFilteredDS);
            }
            else //only gets called from DW 
            {
                //bring only core datasets into dialog's DW
                foreach (DataSet ds in currentDW.mHashDataSets.Values)
                {
                    //if dataset is a core one
                    if (currentDW.mHashDataSets.IsCoreDS(ds.DataSetName, ds.Tables[0].TableName))
                    {
                        listOfCoreDS.Add(ds);
                    }
                }
                // Without a linked grid the dialog works on the parent's own core datasets, so
                // edits are already in place and only a reload is needed after OK.
                dialog.LinkedToGrid = false;
            }
            dialog.mData = listOfCoreDS;
            dialog.InitDW();

            // Now, run the web method, and bind the result with the requested grid in the dialog DW
            DataSet ws_data = this.ActivateWebMethod(currentDW);
            // A null result means the method was not found, the query could not be built or the
            // call failed; the user has already been shown a message, so the popup is not opened.
            if (ws_data == null)
            {
                dialog.Dispose();
                if (currentrow != null)
                {
                    CustomViewFactory.RemoveListners(currentrow);
                    currentrow.Dispose();
                }
                return;
            }

            if (!listOfCoreDS.Contains(ws_data))
            {
                listOfCoreDS.Add(ws_data);
                dialog.mData = listOfCoreDS;
                // The service result is registered under its trimmed DataSetName so the dialog's
                // DataWindow can resolve the grid's table by that name.
                dialog.mDw.mHashDataSets[ws_data.DataSetName.Trim()] = ws_data;
            }
            DataGrid grid_to_bind = ControlHelper.FindControlByName(DWSelectedGrid, dialog.mDw) as DataGrid;
            // The grid is bound only if it exists in the dialog and is mapped to a table;
            // otherwise the dialog opens with the grid unbound.
            if (grid_to_bind != null && dialog.mDw.fieldInfoProvider.GetDataTable(grid_to_bind) != "")
            {
                string table_to_bind = dialog.mDw.fieldInfoProvider.GetDataTable(grid_to_bind);
                grid_to_bind.DataSource = new DataView(ws_data.Tables[table_to_bind]);
            }
            // Dose results switch the dialog into dosage mode; choosing rows there comes back
            // through dialog.Value, handled below.
            if(ws_data != null && ws_data is ModalityRadiationDose) dialog.PrepareDWDialogForDosage(grid_to_bind);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                //Copy over result
                if (this.mLinkedDataGrid != null)
                {
                    foreach (DataSet ds in dialog.mData)
                    {
                        // Only datasets the parent already holds are merged back; the service
                        // result and any other extra datasets are dropped.
                        if (currentDW.mHashDataSets.Contains(ds.DataSetName))
                        {
                            //set tables to be updated directly
                            CustomViewFactory.RemoveListners(ds);

                            //remove all custom data tables before merging. prevents duplicate tables
                            foreach (DSCustomView customView in CustomViewFactory.GetCustomViews(ds))
                            {
                                if (ds.Tables.Contains(customView.GetTableName()))
                                {
                                    // Custom-view tables are rebuilt from the base tables, so
                                    // merging them as well would add duplicate tables to the
                                    // parent.
                                    ds.Tables.Remove(customView.GetTableName());
                                }
                            }

                            //do not update modvalues, unless rows are being saved to DB (below), to prevent duplicate values in DS
                            CustomViewFactory.DisableListners((DataSet)currentDW.mHashDataSets[ds.DataSetName]);
                            // Listeners are switched back on even if the merge throws, so the
                            // parent dataset does not stay silent to later changes.
                            try
                            {
                                ((DataSet)currentDW.mHashDataSets[ds.DataSetName]).Merge(ds);
                            }
                            finally
                            {
                                CustomViewFactory.EnableListners((DataSet)currentDW.mHashDataSets[ds.DataSetName]);
                            }
                        }
                    }
                }
                else
                {
                    currentDW.FireChangesMadeEvent(this);
                    currentDW.LoadData();
                }
                // Selected dose rows are copied into PatientDetail and the DataWindow is reloaded
                // so the new RADIATION_DOSE rows show up.
                if (dialog.Value != null && dialog.Value is List<ModalityRadiationDose.MODALITY_RADIATION_DOSERow>)
                {
                    CopyModRadDoseRows(currentDW, (List<ModalityRadiationDose.MODALITY_RADIATION_DOSERow>)dialog.Value);
                    currentDW.LoadData();
                }
            }

            if (dialog != null)
            {
                dialog.Dispose();
            }

            // The filtered copy belongs to this method; its listeners are detached before it is
            // disposed.
            if (currentrow != null)
            {
                CustomViewFactory.RemoveListners(currentrow);
                currentrow.Dispose();
            }

            // The outer loop repeats the full restore once per grid, so every grid is reselected
            // as many times as there are grids.
            for (int i = 0; i < dictGridIndexes.Count; i++)
            {
                foreach (DataGrid grid in dictGridIndexes.Keys)
                {
                    if (grid.CurrentRowIndex > -1)
                    {
                        grid.UnSelect(grid.CurrentRowIndex);
                    }

                    try
                    {
                        grid.Select(dictGridIndexes[grid]);
                        CurrencyManager position = grid.BindingContext[grid.DataSource] as CurrencyManager;
                        position.Position = dictGridIndexes[grid];

                        // The DataWindow is told about the position change by hand, so dependent
                        // controls follow the restored row.
                        currentDW.mLinkedDataTable.bmb_PositionChanged(position, null);
                    }
                    catch
                    {
                        //do not error if could not set position back correctly
                    }
                }
            }
        }

        /// <summary>
        /// Activates the WebMethod and returns the dataset it returns
        /// If there are any problems activating the webmethod or using 
        /// the webmethod (i.e. wrong queryString), the function returns
        /// null.
        /// </summary>
        /// <param name="dw"></param>
        /// <returns></returns>
        private DataSet ActivateWebMethod(DataWindow dw)
        {
            DataSet result = null;

            if (WebMethod != null &&
               !WebMethod.Equals(string.Empty))
            {
                // The name is looked up by reflection on RISDataStore, so the method must be
                // public and take exactly one string, the built query, and must return a DataSet.
                MethodInfo method = typeof(RISDataStore).GetMethod(WebMethod);
                if (method != null)
                {
                    try
                    {
                        // A null query means a message has already been shown, and result stays
                        // null.
                        string nqueryString = this.ConvertToSQLString(this.QueryString,dw);
                        if (nqueryString != null)
                        {
                            result = (DataSet)method.Invoke(RISDataStore.getInstance() as RISDataStore,
                            new object[] { nqueryString });
                        }
                    }
                    catch(Exception)
                    {
                        MessageBoxCS.Show("There was a problem calling the selected WebMethod with the selected QueryString.");
                        return null;
                    }
                }
                else
                {
                    MessageBoxCS.Show("Web method wasn't found.");
                }
            }
            else
            {
                MessageBoxCS.Show("Web method wasn't found.");
            }
            return result;
        }
        /// <summary>
        /// This method translates variables like: [c:control_name] OR [v:variable_text] into their actual
        /// representations in SQL language or returns the SQL query supplied (if there are no variables OR if 
        /// the variable is not found in the DataWindow controls
        /// </summary>
        /// <param name="QueryString"></param>
        /// <param name="dw"></param>
        /// <returns></returns>
        private string ConvertToSQLString(string QueryString,DataWindow dw)
        {
            StringBuilder sWork = new StringBuilder(QueryString);
            //look for control logic
            //i.e. '{c:REQUESTING_PHYSICIAN_PERSON_KEY}'
            //first, find the control
            while (sWork.ToString().Contains("{c:"))
            {
                int startControlNameIx = sWork.ToString().IndexOf("{c:");
                // The search looks for the first closing brace after the start of the token.
                int controlNameLength = sWork.ToString().IndexOf("}", startControlNameIx);

                if (startControlNameIx != -1 &&
                    controlNameLength != -1 &&
                    startControlNameIx < controlNameLength)
                {
                    // The name includes the braces and the prefix, e.g. "{c:NAME}", and the whole
                    // token is what gets replaced.
                    string controlName = sWork.ToString().Substring(startControlNameIx, controlNameLength - startControlNameIx + 1);
                    Control objectControl = ControlHelper.FindControlByName(controlName, dw);
                    if (objectControl != null)
                    {
                        string replaceText = objectControl.Text;
                        double temp = -1;
                        // Numeric text goes in as it is; any other text is quoted with single
                        // quotes doubled, e.g. O'Neil becomes 'O''Neil'.
                        replaceText = double.TryParse(objectControl.Text, out temp) ? objectControl.Text : "'" + objectControl.Text.Replace("'", "''") + "'";
                        // Every occurrence of the same token is replaced at once, so the while
                        // loop ends once no "{c:" remains.
                        sWork.Replace(controlName, replaceText);
                    }
                    else
                    {
                        string _sCtrlNotFound = GUIIntercept.ApplyTranslation("Control was not found {0}.");
                        MessageBoxCS.Show(String.Format( _sCtrlNotFound, controlName), false);
                        return null;
                    }
                }
                else
                {
                    MessageBoxCS.Show("Wrong QueryString was entered!");
                    return null;
                }
            }
            return sWork.ToString();
        }

        private void AutoImportDSRows()
        {
            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            DataSet autoImportDS = this.ActivateWebMethod(dw);
            if (autoImportDS == null) return;

            //a quick cast type check is not going to be enough for future scalability, but for now it's helps us
            //avoid having to add a new attribute to the button for which table to checking.. this is the only web service
            //method that should ever have to be supported for this autoimport feature.
            if (autoImportDS != null && autoImportDS.Tables[0].TableName == "MODALITY_RADIATION_DOSE" && autoImportDS.Tables[0].Rows.Count > 0)
            {
                // This cast assumes the typed dataset's own table class; a plain DataTable of that
                // name would throw.
                ModalityRadiationDose.MODALITY_RADIATION_DOSEDataTable mrdDT = (ModalityRadiationDose.MODALITY_RADIATION_DOSEDataTable)autoImportDS.Tables[0];
                this.AutoImportModRadDosage(mrdDT, dw);
            }
        }

        private void AutoImportModRadDosage(ModalityRadiationDose.MODALITY_RADIATION_DOSEDataTable mrdDT, DataWindow dwCurrent)
        {
            //can't merge MODALITY_RADIATION_DOSE DataRow[] from the modality dataset to PatientDetail MODALITY_RADIATION_DOSE datatable directly b/c they don't match.
            //moreover, dosage can be associated with a patient, a ppscompleted, an sps element, or a mod.. how to designate this?
            //So it is easier to do each need row copy by time.
            List<ModalityRadiationDose.MODALITY_RADIATION_DOSERow> mrdList = new List<ModalityRadiationDose.MODALITY_RADIATION_DOSERow>();
            foreach (ModalityRadiationDose.MODALITY_RADIATION_DOSERow mrdRow in mrdDT.Rows)
            {
                mrdList.Add(mrdRow);
            }
            // No configuration is asked for here; the rows go directly into the current
            // DataWindow's PatientDetail.
            CopyModRadDoseRows(dwCurrent, mrdList);// auto import without showing dialog, we use Current required for cfg is enough.
            dwCurrent.LoadData();
        }

        private void CopyModRadDoseRows(DataWindow dw, List<ModalityRadiationDose.MODALITY_RADIATION_DOSERow> mrdList)
        {
            // Without a PatientDetail dataset nothing is copied and no message is shown.
            if (dw.mHashDataSets.Contains("PatientDetail"))
            {
                foreach (ModalityRadiationDose.MODALITY_RADIATION_DOSERow mrdRow in mrdList)
                {
                    PatientDetail.RADIATION_DOSERow pdRDRow = ((PatientDetail)dw.mHashDataSets["PatientDetail"]).RADIATION_DOSE.NewRADIATION_DOSERow();
                    if(!mrdRow.IsABSORBED_DOSENull()) pdRDRow.ABSORBED_DOSE = mrdRow.ABSORBED_DOSE;
                    if(!mrdRow.IsACCESSION_NUMBERNull()) pdRDRow.ACCESSION_NUMBER = mrdRow.ACCESSION_NUMBER;
                    if(!mrdRow.IsCOMMENTSNull()) pdRDRow.COMMENTS = mrdRow.COMMENTS;
                    if(!mrdRow.IsCTDI1Null()) pdRDRow.CTDI1 = mrdRow.CTDI1;
                    if(!mrdRow.IsCTDI2Null()) pdRDRow.CTDI2 = mrdRow.CTDI2;
                    if(!mrdRow.IsCTDI3Null()) pdRDRow.CTDI3 = mrdRow.CTDI3;
                    // The time the row is added to the patient is stamped now, not taken from the
                    // source row.
                    pdRDRow.DATE_TIME_ADDED_TO_PATIENT = DateTime.Now;
                    if(!mrdRow.IsDISTANCE_SOURCE_TO_DETECTORNull()) pdRDRow.DISTANCE_SOURCE_TO_DETECTOR = mrdRow.DISTANCE_SOURCE_TO_DETECTOR;
                    if(!mrdRow.IsDISTANCE_SOURCE_TO_ENTRANCENull()) pdRDRow.DISTANCE_SOURCE_TO_ENTRANCE = mrdRow.DISTANCE_SOURCE_TO_ENTRANCE;
                    if(!mrdRow.IsDOSE_AREA_PRODUCTNull()) pdRDRow.DOSE_AREA_PRODUCT = mrdRow.DOSE_AREA_PRODUCT;
                    if(!mrdRow.IsDOSE_LENGTH_PRODUCTNull()) pdRDRow.DOSE_LENGTH_PRODUCT = mrdRow.DOSE_LENGTH_PRODUCT;
                    if(!mrdRow.IsEFFECTIVE_DOSENull()) pdRDRow.EFFECTIVE_DOSE = mrdRow.EFFECTIVE_DOSE;
                    if(!mrdRow.IsENTRANCE_DOSENull()) pdRDRow.ENTRANCE_DOSE = mrdRow.ENTRANCE_DOSE;
                    if(!mrdRow.IsEQUIVALENT_DOSENull()) pdRDRow.EQUIVALENT_DOSE = mrdRow.EQUIVALENT_DOSE;
                    if(!mrdRow.IsEXPOSED_AREANull()) pdRDRow.EXPOSED_AREA = mrdRow.EXPOSED_AREA;
                    if(!mrdRow.IsFLUOROSCOPY_TOTAL_TIMENull()) pdRDRow.FLUOROSCOPY_TOTAL_TIME = mrdRow.FLUOROSCOPY_TOTAL_TIME;
                    if(!mrdRow.IsKVNull()) pdRDRow.KV = mrdRow.KV;
                    if(!mrdRow.IsMANull()) pdRDRow.MA = mrdRow.MA;
                    if(!mrdRow.IsMODALITY_KEYNull()) pdRDRow.MODALITY_KEY = mrdRow.MODALITY_KEY;
                    // The source key is copied without a null check; it is the link back to the
                    // modality dose record.
                    pdRDRow.MODALITY_RADIATION_DOSE_KEY = mrdRow.MODALITY_RADIATION_DOSE_KEY;
                    if(!mrdRow.IsNUMBER_OF_PROJECTIONSNull()) pdRDRow.NUMBER_OF_PROJECTIONS = mrdRow.NUMBER_OF_PROJECTIONS;
                    if(!mrdRow.IsORGAN_DOSENull()) pdRDRow.ORGAN_DOSE = mrdRow.ORGAN_DOSE;
                    if(!mrdRow.IsPATIENT_PERSON_KEYNull()) pdRDRow.PATIENT_PERSON_KEY = mrdRow.PATIENT_PERSON_KEY;
                    // Every row is tied to the first PPS row of PPSDetail, so that dataset must be
                    // loaded with at least one row.
                    pdRDRow.PPS_KEY = ((PPSDetail)dw.mHashDataSets["PPSDetail"]).PPS[0].PPS_KEY;
                    if(!mrdRow.IsSKIN_DOSENull()) pdRDRow.SKIN_DOSE = mrdRow.SKIN_DOSE;
                    if(!mrdRow.IsTOTAL_NUMBER_OF_EXPOSURESNull()) pdRDRow.TOTAL_NUMBER_OF_EXPOSURES = mrdRow.TOTAL_NUMBER_OF_EXPOSURES;
                    ((PatientDetail)dw.mHashDataSets["PatientDetail"]).RADIATION_DOSE.AddRADIATION_DOSERow(pdRDRow);
                }
            }
        }

        ///--------------------------Initialize Components Region-----------------------------
        #region Initialize Components
        /// <summary>
        /// Clean up any resources being used by the control.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// The contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion Initialize Components
    }
}
