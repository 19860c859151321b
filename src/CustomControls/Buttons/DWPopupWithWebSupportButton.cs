/*
 * Opens a modal data-window dialog whose web browser controls are sent to a URL. The URL can be
 * built by the data store for the selected patient once the patient record passes required-field
 * checks and optional warnings. The constructor waits for the linked grid to load, then ties grid
 * double-clicks to the button's click and the grid's currency position to the button's enabled
 * state. On click, either a filtered copy of the selected grid row's dataset or the data window's
 * core datasets become the dialog's data, and the dialog is shown. After it closes, data windows
 * are reloaded, a background-thread job may run, temporary copies and browsers are released, and
 * the grid row positions saved before the popup are put back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Logging;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    /// <summary>
    /// Button that opens a data window popup holding a web control.
    /// </summary>
    /// 
    public class DWPopupWithWebSupportButton : GridButtonBase
    {
        /// <summary>
        /// Used as the browser address; replaced by a generated portal URL on clicks where
        /// WebMethodName is set and a patient key is found.
        /// </summary>
        private string mURL = "";
        private string mDrFirstUpdatePatientDetailsDWName = "";
        private string mWebMethod = "";
        /// <summary>
        /// Popup size passed to PrepareDataWindowDialogForDrFirst; both this and the height are
        /// overwritten by any saved user preference size when a click runs.
        /// </summary>
        private int mDWSizeWidth = 0;
        private int mDWSizeHeight = 0;
        private string mDataWindowName = "";
        private string mPopupTitle = "";
        /// <summary>
        /// Currency manager of the linked grid's current data source; it is replaced each time the
        /// data source changes, and PositionChanged on it drives the enabled state.
        /// </summary>
        private CurrencyManager mCm = null;
        /// <summary>
        /// Raised with the click's sender and arguments before any dialog is built, so subscribers
        /// can prepare data first.
        /// </summary>
        public event EventHandler BeforePopup;

        /// <summary>
        /// Popup URL
        /// </summary>
        [Category("_MainConfig"), Description("The URL to be opened in the web control in the popup DW")]
        public string URLName
        {
            // The value read here is the URL sent to every WebBrowser in the popup; a click with
            // WebMethodName set may overwrite it, and the new value stays for later clicks.
            get
            {
                return mURL;
            }
            set
            {
                mURL = value;
            }
        }

        /// <summary>
        /// Popup DW Name for updating missing patient data for Dr. First
        /// </summary>
        [Category("_MainConfig"), TypeConverter(typeof(DataWindowListConverter)), Description("Name of the data window to display in the popup for updating missing patient detail for Dr. First")]

        public string DrFirstUpdatePatientDetailsDWName
        {
            get
            {
                return mDrFirstUpdatePatientDetailsDWName;
            }
            set
            {
                mDrFirstUpdatePatientDetailsDWName = value;
            }
        }


        /// <summary>
        /// Name of a web method that generates the URL for the web control in the popup DW.  It must be available as a method call from the Datastore WebReference.ServiceWse service
        /// </summary>
        [Category("_MainConfig"),  Description("A web method to bring the URL to be used")]
        public string WebMethodName
        {
            get
            {
                return mWebMethod;
            }
            set
            {
                mWebMethod = value;
            }
        }

        /// <summary>
        /// Width for Popup DW
        /// </summary>
        [Category("_MainConfig"), Description("the popup DW width size")]
        public int DWSizeWidth
        {
            // A non-empty saved preference size replaces this value during a click, so the
            // configured width only applies until a preference exists.
            get
            {
                return mDWSizeWidth;
            }
            set
            {
                mDWSizeWidth = value;
            }
        }

        /// <summary>
        /// Height for Popup DW
        /// </summary>
        [Category("_MainConfig"), Description("the popup DW Height size")]
        public int DWSizeHeight
        {
            get
            {
                return mDWSizeHeight;
            }
            set
            {
                mDWSizeHeight = value;
            }
        }

        /// <summary>
        /// DW Name for Popup DW
        /// </summary>
        [Category("_MainConfig"), TypeConverter(typeof(DataWindowListConverter)), 
         Description("Name of the data window to display in the popup")]
        public string DataWindowName
        {
            get
            {
                return mDataWindowName;
            }
            set
            {
                mDataWindowName = value;
            }
        }

        /// <summary>
        /// Title for Popup DW
        /// </summary>
        [Category("_MainConfig"), Description("Display title for the popup dialog box")]
        public string PopupTitle
        {
            get
            {
                return mPopupTitle;
            }
            set
            {
                mPopupTitle = value;
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public DWPopupWithWebSupportButton()
        {	
            // Both the button's Click and grid double-clicks (through PerformClick) reach
            // PopupDataWindow_Click.
            Click+=new EventHandler(PopupDataWindow_Click);
            // The grid hooks are registered by event name and wired only when LinkedDataGridLoaded
            // fires, because mLinkedDataGrid is not usable before then.
            EventHelper.RegisterEvent(this, "LinkedDataGridLoaded", new EventHandler(grd_LinkedDataGridLoaded));
        }

        private void grd_LinkedDataGridLoaded(object sender, EventArgs e)
        {
            // A double-click on a grid row acts like pressing the button.
            mLinkedDataGrid.DoubleClick += new EventHandler(mLinkedDataGrid_DoubleClick);
            EventHelper.RegisterEvent(mLinkedDataGrid, "DataSourceChanged", new EventHandler(mLinkedDataGrid_DataSourceChanged));
            // If the grid already had a data source before this handler ran, DataSourceChanged has
            // already passed, so the handler is called directly to set up mCm and the enabled
            // state.
            if (mLinkedDataGrid.DataSource != null)
            {
                mLinkedDataGrid_DataSourceChanged(null, null);
            }
        }

        private void mLinkedDataGrid_DataSourceChanged(object sender, EventArgs e)
        {

            // With no data source there is no currency manager to follow, so the button's state is
            // left as is.
            if (mLinkedDataGrid.DataSource == null)
                return;

            // Get the BindingContext time
            CurrencyManager cm = mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource] as CurrencyManager;
            // The earlier PositionChanged registration is removed before mCm is replaced and the
            // new one added, so position changes follow only the current data source.
            EventHelper.UnRegisterEvent("PositionChanged", this);
            mCm = cm;
            // The button starts disabled when the bound list has no rows, e.g. Count 0 gives
            // Enabled false.
            this.Enabled = (mCm.Count > 0);
            EventHelper.RegisterEvent(mCm, "PositionChanged", new EventHandler(cm_PositionChanged));
        }

        private void cm_PositionChanged(object sender, EventArgs e)
        {
            CurrencyManager cm = sender as CurrencyManager;
            DataWindow dataWindow = ControlHelper.FindParentDataWindow(this);
            // Position is -1 when the list has no current row; the button and its toolstrip item
            // are then both disabled, and any valid position enables both.
            if (cm.Position < 0)
            {
                // Added 'mtoolStripItem.Enabled=false' into this if condition for Bug#65221. 
                this.Enabled = false;
                mToolStripItem.Enabled = false;
            }
            else
            {
                this.Enabled = true;
                // Added 'mtoolStripItem.Enabled=false' into this else condition for Bug#65221. 
                mToolStripItem.Enabled = true;
            }
        }

        /// <summary>
        /// Handles the double-click event on the data grid.
        /// </summary>
        /// <param name="sender">The grid.</param>
        /// <param name="e">The event arguments.</param>
        private void mLinkedDataGrid_DoubleClick(object sender, EventArgs e)
        {
            this.PerformClick();
        }

        /// <summary>
        /// Brings up the data window with a URL string as a parameter.  The popup window has an empty Web control
        /// </summary>
        /// <param name="sender">Toolstrip item or button</param>
        /// <param name="e">.NET Event args</param>
        public void PopupDataWindow_Click(object sender, System.EventArgs e)
        {
            // BeforePopup runs before the dialog is created, so handlers can change the data read
            // below.
            if (BeforePopup != null) BeforePopup(sender, e);
            // Create an instance of a DataWindow Dialog box.
            DataWindowDialog dataWindowDialog = new DataWindowDialog();
            dataWindowDialog.Text = this.PopupTitle;
            dataWindowDialog.StartPosition = FormStartPosition.CenterParent;
            // The dialog's data window is named by DataWindowName; its data is supplied through
            // mData before InitDW.
            dataWindowDialog.DataWindowName = DataWindowName;

            DataWindow dataWindow = ControlHelper.FindParentDataWindow(this);
            Dictionary<DataGrid, int> dgToCurPositionMap = new Dictionary<DataGrid, int>();
            List<DataSet> dataSetList = new List<DataSet>();

            DataSet filteredDataSetBySelectedRow = null;
            // With a linked grid the popup gets a detached copy limited to the selected row;
            // without one it gets the data window's own core datasets.
            if (mLinkedDataGrid != null)
            {
                // Every DataGrid's current row index in the parent data window is saved so the
                // selections can be restored once the popup closes and the data reloads.
                foreach (Control ctrl in ControlHelper.GetControls(dataWindow))
                {
                    if (ctrl is DataGrid)
                    {
                        DataGrid aGrid = (DataGrid)ctrl;
                        if (aGrid.CurrentRowIndex >= -1)
                            dgToCurPositionMap[aGrid] = aGrid.CurrentRowIndex;
                    }
                }

                CurrencyManager cm = mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource] as CurrencyManager;
                // With no current row in the linked grid the click ends before any dialog is
                // shown.
                if (cm == null || cm.Position
                    == -1)
                    return;
                // The current item is read as a DataRowView, so the linked grid must be bound to a
                // DataTable or DataView.
                DataRow dataRow = (cm.Current as DataRowView).Row;
                // keep a copy to send to data window
                DataSet linkedDataSetInternal = GetCopyOfDataSetFilteredBySelRow(dataWindow, dataRow); ;
                // A null copy means no row in the data window's dataset matched the selected row,
                // and the click ends.
                if (linkedDataSetInternal == null)
                    return;
                // Marking the copy's rows as unchanged makes the popup start with no pending edits
                // from the copy operation.
                linkedDataSetInternal.AcceptChanges();

                //TI##172780: CustomDataSet -- added this line.
                CustomViewFactory.PopulateCustomViews(linkedDataSetInternal);
                // Kept so the copy can have its listeners removed and be disposed after the dialog
                // closes.
                filteredDataSetBySelectedRow = linkedDataSetInternal;
                dataSetList.Add(linkedDataSetInternal);
            }
            else
            {
                // Only core datasets are passed; these are the data window's own instances rather
                // than copies, so edits in the popup act on them directly.
                foreach (DataSet ds in dataWindow.mHashDataSets.Values)
                {
                    if (dataWindow.mHashDataSets.IsCoreDS(ds.DataSetName, ds.Tables[0].TableName))
                    {
                        dataSetList.Add(ds);
                    }
                }
                dataWindowDialog.LinkedToGrid = false;
            }
            // mData must be set before InitDW so the dialog initialises with this list.
            dataWindowDialog.mData = dataSetList;
            dataWindowDialog.InitDW();

            // Patient checks and URL generation run only when a web method is configured;
            // otherwise the popup opens URLName as configured.
            if (WebMethodName != string.Empty && WebMethodName != null)
            {
                //flag to note whether a patient detail is found or note
                decimal personKey = -1;
                // Only the first PatientDetail in the list is handled; the break at the end also
                // stops the enumeration after the update dialog may have changed the list.
                foreach (DataSet ds in dataSetList)
                {
                    if (ds is PatientDetail)
                    {
                        //flag to indicate is a pd should be updated or not
                        bool dataUpdated = false;
                        PatientDetail pd = ds as PatientDetail;
                        StringBuilder sb = new StringBuilder(string.Empty);
                        // A PatientDetail with no PATIENT row is reported as an error instead of
                        // being checked field by field.
                        if (pd.PATIENT.Count == 0)
                        {
                            sb.Append("\n Missing patient information");
                        }
                        else
                        {
                            PatientDetail.PATIENTRow pr = pd.PATIENT[0];
                            // The returned builder holds one line per missing required field; an
                            // empty builder means no errors.
                            sb = ControlHelper.chkErrorsForDrFirst(pr);
                        }
                        DWContainer container1 = ControlHelper.FindDWC(this);
                        //bring up the the patient detail data window for update or there will be
                        //validation erros when the efor
                        if (sb.Length > 0)
                        {
                            //if there are error information 
                            string messageErr1 = "Dr First functionality requires a minimum set of information about the patient";
                            string messageErr2 = "Please fill in the missing information and try again.";
                            string messageErr3 = "Choose OK to update patient detail now or choose CANCEL to abort operation";
                            DialogResult answer = MessageBox.Show(this.FindForm(),
                                        GUIIntercept.ApplyTranslation(messageErr1) + sb.ToString() +
                                        "\n" + GUIIntercept.ApplyTranslation(messageErr2) + "\n" + GUIIntercept.ApplyTranslation(messageErr3),
                                        "error message",
                                        MessageBoxButtons.OKCancel
                                        );
                            if (answer == DialogResult.OK)
                            {
                                DialogResult dResult = LoadDialogForDrFirstPatientDetail(dataSetList, container1);
                                // The click ends if the update dialog was cancelled or the dataset
                                // still has no patient row, so PATIENT[0] below is only read when
                                // a row exists.
                                if (dResult == DialogResult.Cancel || pd.PATIENT.Count == 0)
                                {
                                    return;
                                }
                                // After a successful update the warning check is skipped and the
                                // flow goes straight to the patient key.
                                dataUpdated = true;
                            }
                            //cancel operation
                            else
                            {
                                return;
                            }
                        }

                        //chech for warning informaion
                        if (!dataUpdated)
                        {
                            //Two aspects where if there is no sufficient data to link the patient to a patient
                            //in the drFirst Portal
                            StringBuilder sWarning = chkWarningsForDrFirst(ds, pd);
                            if (sWarning.Length > 0)
                            {
                                string messageWarn1 = "Not all the functionality in Dr First will be available as the following fields are missing:";
                                string messageWarn2 = "Would you like to continue?";
                                string messageWarn3 = "Choose YES to update patient detail now before proceeding, choose NO to continue to Dr. First or choose CANCEL to abort operation";
                                DialogResult answer = MessageBox.Show(this.FindForm(),
                                        GUIIntercept.ApplyTranslation(messageWarn1) + sWarning.ToString() +
                                        "\n" + GUIIntercept.ApplyTranslation(messageWarn2) + "\n" + GUIIntercept.ApplyTranslation(messageWarn3),
                                        "warning message",
                                        MessageBoxButtons.YesNoCancel
                                        );
                                // Cancel ends the click, Yes opens the update dialog (its result
                                // is not checked), and No continues to the portal unchanged.
                                if (answer == DialogResult.Cancel)
                                {
                                    return;
                                }
                                else if (answer == DialogResult.Yes)
                                {
                                    LoadDialogForDrFirstPatientDetail(dataSetList, container1);
                                }
                            }
                        }
                        // PATIENT[0] is there: a patient still missing after the update dialog
                        // ends the click above.
                        personKey = pd.PATIENT[0].PATIENT_PERSON_KEY;
                        // When the key is -1, the first PatientDetail now in the list is used
                        // instead; after an update dialog this is the replacement dataset it
                        // swapped in.
                        if (personKey == -1)
                        {
                            foreach (DataSet ds1 in dataSetList)
                            {
                                if (ds1 is PatientDetail)
                                {
                                    personKey = (ds1 as PatientDetail).PATIENT[0].PATIENT_PERSON_KEY;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
                // Without a person key, URLName keeps its earlier value and the popup still opens.
                if (personKey != -1)
                {
                    //validate the patient detail that each patient has the elements required to insert it into the dr. first portal
                    PortalWebPageTypes webpagetype;
                    // Maps the configured method name to a portal page type; any unrecognised name
                    // falls back to Prescribe, e.g. "ManageAllergies" gives ManageAllergies but
                    // "Other" gives Prescribe.
                    switch (WebMethodName)
                    {
                        case "Prescribe":
                            webpagetype = PortalWebPageTypes.Prescribe;
                            break;
                        case "ManageMedications":
                            webpagetype = PortalWebPageTypes.ManageMedications;
                            break;
                        case "ManageAllergies":
                            webpagetype = PortalWebPageTypes.ManageAllergies;
                            break;
                        default:
                            webpagetype = PortalWebPageTypes.Prescribe;
                            break;
                    }
                    //grab the user id for a dashboard system user id
                    string sysID = UserContext.getInstance().userID;
                    // An empty user ID stops the click with a message, before any URL is
                    // requested.
                    if (sysID == string.Empty)
                    {
                        MessageBox.Show(this.FindForm(), "You don't have permissions to open RCOPIA.");
                        return;
                    }
                    sysID = sysID.ToLower();
                    Logger.Log(124839m);
                    // The generated URL is stored in URLName, so it is both used for this popup
                    // and kept in the property afterwards.
                    URLName = RISDataStore.getInstance().GetDrFirstPatientPortalWebPage(webpagetype,  sysID, personKey);
                    Logger.Log(124840m);
                }
            }
            // Browsers from an earlier click are dropped from the list so only this dialog's
            // browsers are blanked at the end.
            wbToDispose.Clear();
            InsertURLtoWebControl(dataWindowDialog);
            Size size = Size.Empty;
            Point location = Point.Empty;
            // Saved size and location are looked up by the parent data window's name and this
            // button's name; empty values mean no preference.
            UserPreferenceContainer.getInstance().DWPopupCustomSize(dataWindow.Name, this.Name, ref size, ref location);
            if (size != Size.Empty)
            {
                mDWSizeHeight = size.Height;
                mDWSizeWidth = size.Width;
            }
            // Height is passed before width here.
            dataWindowDialog.PrepareDataWindowDialogForDrFirst(mDWSizeHeight, mDWSizeWidth);

            // A saved location overrides the centred start position, which requires switching
            // StartPosition to Manual.
            if (location != Point.Empty)
            {
                dataWindowDialog.Location = location;
                dataWindowDialog.StartPosition = FormStartPosition.Manual;
            }

            // Runs modally; everything below executes only after the user closes the popup.
            dataWindowDialog.ShowDialog();
            DWContainer dwContainer = ControlHelper.FindDWC(this);


            Form mainForm = this.FindForm();
            ArrayList mainDWCControls = ControlHelper.GetControls(mainForm);
            foreach (Control ctrl in mainDWCControls)
            {
                // Only controls whose direct base type is DataWindow match; types derived further
                // down are not reloaded here.
                if (ctrl.GetType().BaseType == typeof(DataWindow))
                {
                    DataWindow localDW = ctrl as DataWindow;
                    // The keys are copied to a list first so the loop can write to the dictionary
                    // while it iterates.
                    List<Control> locList = new List<Control>(localDW.mIsUpdatedFromBackgroundThread.Keys);
                    foreach (Control key in locList)
                    {
                        localDW.mIsUpdatedFromBackgroundThread[key] = false;
                        // Each flag is cleared and the control reloaded.
                        localDW.LoadControl(key);
                    }
                }
                //this is here to make sure the buttons are not enabled before async call returns
                else if (ctrl is DWPopupWithWebSupportButton)
                {
                    ctrl.Enabled = false;
                }
            }

            // When the container names a background thread, the popup's data is packed into a
            // container and handed to that thread once pending edits are prepared for saving.
            if (dwContainer.mBackgroundThreadName != string.Empty)
            {
                DataSetContainer b = DataSetContainer.fromArrayList(dataSetList);
                BackgroundThreadAdapter.HandleUpdateDataAfterAsync handleDelegate = null;
                dwContainer.dwTabs1.AboutToSave();

                ArrayList aList = new ArrayList();
                // Only the first PatientDetail's row states are updated against the container's
                // data rows.
                foreach (DataSet ds in dataSetList)
                {
                    if (ds is PatientDetail)
                    {
                        aList.Add((PatientDetail)ds);
                        break;
                    }
                }
                DWContainer.UpdateRowStates(aList, dwContainer.DataRows, true);
                handleDelegate = BackgroundThreadAdapter.getInstance().
                    CallBackgroundThread(dwContainer.mBackgroundThreadName, b,
                    new BackgroundThreadDelegate(ControlHelper.BackgroundThreadHandlerForDrFirst), mainForm);
                // CallBackgroundThread may return a delegate to apply the results; it is invoked
                // here only when one came back.
                if (handleDelegate != null)
                {
                    handleDelegate();
                }
            }
            // Listeners are told of changes and the data window reloads before the temporary data
            // is released below.
            dataWindow.FireChangesMadeEvent(this);
            dataWindow.LoadData();
            // Browsers are sent to about:blank rather than disposed, and the tracking list is
            // emptied.
            DisposeAllWebControls();
            if (dataWindowDialog != null)
                dataWindowDialog.Dispose();
            //TI##172780: CustomDataSet -- added this function call.
            if (filteredDataSetBySelectedRow != null)
            {
                // Only the filtered copy made for a linked grid is released; core datasets passed
                // without a linked grid belong to the data window and are left alone.
                CustomViewFactory.RemoveListners(filteredDataSetBySelectedRow);
                filteredDataSetBySelectedRow.Dispose();
            }
            // Restore the dw grid position after popup dialog disposed
            for (int index = 0; index < dgToCurPositionMap.Count; index++)
            {
                foreach (DataGrid dg in dgToCurPositionMap.Keys)
                {
                    // The current selection is cleared first so only the saved row ends up
                    // selected.
                    if (dg.CurrentRowIndex > -1)
                    {
                        dg.UnSelect(dg.CurrentRowIndex);
                    };
                    try
                    {
                        // Selection, currency position and the linked table's detail view are
                        // restored from the saved index; any exception, such as a saved index no
                        // longer valid after the reload, is ignored so the remaining grids are
                        // still restored.
                        dg.Select(dgToCurPositionMap[dg]);
                        CurrencyManager cmInDg = dg.BindingContext[dg.DataSource] as CurrencyManager;
                        cmInDg.Position = dgToCurPositionMap[dg];
                        // restore the detail view after callback
                        dataWindow.mLinkedDataTable.bmb_PositionChanged(cmInDg, null);
                    }
                    catch { };//nothing to do
                }
            }
        }
        /// <summary>
        /// This function actually displays the DataWindowDialog to have the user alter
        /// the patient details that are used for dr. firsts validation and
        /// updates the information in rsr2 via a call to the rsr2 webservice
        /// </summary>
        /// <param name="data"></param>
        /// <param name="dwc"></param>
        /// <returns></returns>
        private DialogResult LoadDialogForDrFirstPatientDetail(List<DataSet> data, DWContainer dwc)
        {
            // The update dialog uses DrFirstUpdatePatientDetailsDWName and is initialised before
            // mData is set, unlike the main popup.
            DataWindowDialog addPatDetDlg = new DataWindowDialog();
            addPatDetDlg.Text = "Update Patient Detail";
            addPatDetDlg.StartPosition = FormStartPosition.CenterParent;
            addPatDetDlg.DataWindowName = this.DrFirstUpdatePatientDetailsDWName;
            addPatDetDlg.InitDW();
            addPatDetDlg.mData = data;
            // The container is built from the caller's list so the dialog edits the same datasets
            // and can see the container's data rows.
            DataSetContainer dscChanged = DataSetContainer.fromArrayList(data);
            addPatDetDlg.PrepareDataWindowDialogForDrFirstUpdatePatient(dscChanged, dwc.DataRows);
            DialogResult res = addPatDetDlg.ShowDialog();

            //retreive the results and update the database via the RISDataStore
            if (addPatDetDlg._dscForNewPatientCreation != null)
            {
                dscChanged = addPatDetDlg._dscForNewPatientCreation;
                ArrayList alist = dscChanged.toDataSetArrayList();
                PatientDetail pd = null;
                // Each PatientDetail or VisitDetail in the result replaces the first dataset of
                // the same type in the caller's list; e.g. [Patient A, Visit B, X] with new P and
                // V becomes [X, P, V]. If none of that type existed, Remove(null) does nothing and
                // the new one is simply added.
                foreach (DataSet ds in alist)
                {
                    //spit out one patient detail
                    if (ds != null)
                    {
                        if (ds is PatientDetail)
                        {
                            DataSet removalDS1 = null;
                            foreach (DataSet tds in data)
                            {
                                if (tds is PatientDetail)
                                {
                                    removalDS1 = tds;
                                    break;
                                }
                            }
                            data.Remove(removalDS1);
                            data.Add(ds);
                            pd = ds as PatientDetail;
                        }
                        if (ds is VisitDetail)
                        {
                            DataSet removalDS2 = null;
                            foreach (DataSet tds in data)
                            {
                                if (tds is VisitDetail)
                                {
                                    removalDS2 = tds;
                                    break;
                                }
                            }
                            data.Remove(removalDS2);
                            data.Add(ds);
                        }
                    }
                }
                // The patient is only sent to the data store when a replacement PatientDetail
                // exists and the dialog was not cancelled.
                if (pd != null && res != DialogResult.Cancel)
                {
                    dwc.dwTabs1.AboutToSave();
                    RISDataStore.getInstance().UpdateDrFirstEngine(pd);
                  
                }
            }
            // The container's rows are synced with the patient data, and with visit data only when
            // present, whether or not the dialog produced replacements.
            ControlHelper.SyncDWCDataRows(dwc, dscChanged.patientDetail);
            if (dscChanged.visitDetail != null)
            {
                ControlHelper.SyncDWCDataRows(dwc, dscChanged.visitDetail);
            }
            // The selected tab is saved and set again because ResetControl and LoadData would
            // otherwise leave a different tab showing.
            var oldPage = dwc.dwTabs1.tabControl1.SelectedTab;
            dwc.ResetControl();
            dwc.LoadData(data); //#41459:User will loss the data in record that selected.
            dwc.dwTabs1.tabControl1.SelectedTab = oldPage;
            addPatDetDlg.Dispose();
            // The caller uses Cancel to end its click; any other result lets it continue.
            return res;
        }

        /// <summary>
        /// This is where we actually check for warning information
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="pd"></param>
        /// <returns></returns>
        static public StringBuilder chkWarningsForDrFirst(DataSet ds, PatientDetail pd)
        {
            // Builds one line per recommended field that is missing; an empty result means no
            // warnings. Callers pass the same dataset as both ds and pd.
            StringBuilder sb = new StringBuilder(string.Empty);
            DataRow[] deletedRows = pd.ADDRESS.Select("",
                "", DataViewRowState.Deleted);
            // ADDRESS.Count includes rows marked deleted, so a table with 2 rows that are both
            // deleted counts as having no address.
            if (pd.ADDRESS.Count == 0 || (deletedRows != null && deletedRows.Count() == pd.ADDRESS.Count))
            {
                sb.Append("\n");
                sb.Append(GUIIntercept.ApplyTranslation("Address"));
            }
            else
            {
                //select a match of patient detail
                //look up primary address by "Primary" in $.Address
                int indexMatch = -1;

                // The first non-deleted address flagged PRIMARY "Y" is chosen; if none is flagged,
                // only a missing Primary Address line is added.
                if (pd.ADDRESS.Count > 0)
                {
                    for (int i = 0; i < pd.ADDRESS.Count; i++)
                    {
                        if ((pd.ADDRESS[i] as DataRow).RowState != DataRowState.Deleted &&
                            pd.ADDRESS[i].PRIMARY == "Y")
                        {
                            indexMatch = i;
                            break;
                        }
                    }
                }
                if (indexMatch > -1)
                {
                    //find phone number warinings
                    PatientDetail.ADDRESSRow localRow = (ds as PatientDetail).ADDRESS[indexMatch];
                    // The phone is treated as missing when null, empty or equal to the placeholder
                    // literal.
                    if ((localRow.IsPHONE_NUMBERNull() || localRow.PHONE_NUMBER == "(   )    -") || localRow.PHONE_NUMBER == string.Empty)
                    {
                        sb.Append("\n"); sb.Append(GUIIntercept.ApplyTranslation("Phone number"));
                    }
                    //find out what is the remaining warnings
                    if (localRow.IsSTREET_ADDRESSNull() || localRow.STREET_ADDRESS == string.Empty)
                    {
                        sb.Append("\n"); sb.Append(GUIIntercept.ApplyTranslation("Address"));
                    }
                    if (localRow.IsCITYNull() || localRow.CITY == string.Empty)
                    {
                        sb.Append("\n"); sb.Append(GUIIntercept.ApplyTranslation("City"));
                    }
                    if (localRow.IsCOUNTRYNull() || localRow.COUNTRY == string.Empty)
                    {
                        sb.Append("\n"); sb.Append(GUIIntercept.ApplyTranslation("Country"));
                    }
                    if (localRow.IsPOSTAL_CODENull() || localRow.POSTAL_CODE == string.Empty)
                    {
                        sb.Append("\n"); sb.Append(GUIIntercept.ApplyTranslation("Postal code"));
                    }
                   
                    DataRow drLatestWeight = null;
                    // The weight row is the first row after sorting the configured table on the
                    // configured order column, ascending or descending per configuration; any
                    // other sort setting leaves it null, which reports Weight as missing.
                    if (GUIConfiguration.getInstance().WeightSortOrderForRcopia.Equals("ASC"))
                    {
                        drLatestWeight = ds.Tables[GUIConfiguration.getInstance().WeightTableNameForRcopia].Select().OrderBy
                            (drCurrWeight => drCurrWeight[GUIConfiguration.getInstance().WeightColumnOrderForRcopia]).
                            FirstOrDefault();
                    }
                    else if (GUIConfiguration.getInstance().WeightSortOrderForRcopia.Equals("DESC"))
                    {
                        drLatestWeight = ds.Tables[GUIConfiguration.getInstance().WeightTableNameForRcopia].Select().OrderByDescending
                            (drCurrWeight => drCurrWeight[GUIConfiguration.getInstance().WeightColumnOrderForRcopia]).
                            FirstOrDefault();
                    }
                    // Weight is also reported missing when the chosen row exists but its
                    // configured value column is null.
                    if (drLatestWeight == null || drLatestWeight.IsNull(GUIConfiguration.getInstance().WeightColumnNameForRcopia))
                    {
                        sb.Append("\n"); sb.Append(GUIIntercept.ApplyTranslation("Weight"));
                    }
                }
                else
                {
                    sb.Append("\n"); sb.Append(GUIIntercept.ApplyTranslation("Primary Address"));
                }
            }
            return sb;
        }

        /// <summary>
        /// Browsers navigated during the current click; filled by InsertURLtoWebControl and blanked
        /// and emptied by DisposeAllWebControls.
        /// </summary>
        List<WebBrowser> wbToDispose = new List<WebBrowser>();
        /// <summary>
        /// Inserts the URL into any webcontrol. This non-static procedure 
        /// is ok as it does not affect application level state.
        /// </summary>
        /// <param name="dlg"></param>
        private void InsertURLtoWebControl(Control dlg)
        {
            // Searches the control tree depth first, visiting a control's children before the
            // control itself, so browsers nested at any depth are found.
            foreach (Control ctrl in dlg.Controls)
            {
                if (ctrl.Controls.Count > 0)
                {
                    InsertURLtoWebControl(ctrl);
                }
                if (ctrl is WebBrowser)
                {
                    WebBrowser wb = ctrl as WebBrowser;
                    // Each browser is sent to the current URLName and recorded so it can be
                    // blanked after the dialog closes.
                    wb.Navigate(URLName);
                    wbToDispose.Add(wb);
                }
            }
        }
        private void DisposeAllWebControls()
        {
            foreach (WebBrowser ctrl in wbToDispose)
            {
                ctrl.Navigate("about:blank");
            }
            wbToDispose.Clear();
        }

        /// <summary>
        /// Square nested relation to include only data related to drow
        /// selected on the grid
        /// </summary>
        /// <param name="drSel"></param>
        private DataSet GetCopyOfDataSetFilteredBySelRow(DataWindow dw, DataRow drSel)
        {
            // The lookup uses the data window's own dataset with the same name as the selected
            // row's dataset, which may be a different instance from the grid's source.
            DataSet dsOrg = dw.GetDataSet(drSel.Table.DataSet.DataSetName);

            DataRow drHit = null;
            // Clone copies only the schema, so the result starts empty and is filled only with
            // data related to the matched row.
            DataSet ds = dsOrg.Clone();
            DataColumn[] drCols = dsOrg.Tables[drSel.Table.TableName].PrimaryKey;
            // Without a primary key every column is compared, so the row must equal the selected
            // row in all values to match.
            if (drCols == null || drCols.Length == 0)
            {
                List<DataColumn> aList = new List<DataColumn>();
                foreach (DataColumn dc in dsOrg.Tables[drSel.Table.TableName].Columns)
                {
                    aList.Add(dc);
                }
                drCols = aList.ToArray();
            }

            foreach (DataRow dr in dsOrg.Tables[drSel.Table.TableName].Rows)
            {
                // Deleted and detached rows are skipped because their current values cannot be
                // read for comparison.
                if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                {
                    bool match = true;
                    foreach (DataColumn dc in drCols)
                    {
                        // Values are compared with Equals, e.g. a key column ID of 7 in the
                        // selected row matches only rows whose ID is also 7.
                        if (!dr[dc.ColumnName].Equals(drSel[dc.ColumnName]))
                        {
                            match = false; break;
                        }
                    }
                    if (match)
                    {
                        drHit = dr; break;
                    }
                }
            }
            // Returning null tells the click handler to stop without opening the popup.
            if (drHit == null) return null;
            // The data store fills the empty clone with the matched row and its related data.
            RISDataStore.getInstance().getParentRelatedData(ds, drHit, null);
            return ds;
        }
    }
}
