using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Qualerex.RulesEngine;
using Qualerex.RulesEngine.Client;
using CacheImplementation;
using DrawingControlFinal;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Interface;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ReportViewer;
using Velneto.RISr2.DataWindow.DataWindowBase.DefaultValues;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Interfaces;
using Velneto.RISr2.r2Common.Reporting;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Lib.util;
using Velneto.RISr2.Lib.util;
using GUIIntercept = Velneto.RISr2.r2Common.ControlIntercept.GUIIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers
{
    /// <summary>
    /// DataWindow Helper class.
    /// Provides low level utilities for DW handling.
    /// DW helper component interacts with control and DataSets
    /// </summary>
    public sealed class ControlHelper
    {
        private static string LastDataGridColumn = "";
        public static Dictionary<string, System.Data.DataTable> memLookupOfDtResultsForCbxsWithFilters = null;
        public static Graphics GraphicsObjectForMainWindow = null;
        public static List<Control> controlsInDoPopulateCombo = new List<Control>();

        #region Background for drFirst Handlers
        /// <summary>
        /// This is a callback delegate used to resolve FormController and DataSetContainer when a background thread is done
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="dsc"></param>
        public static void BackgroundThreadHandlerForDrFirst(object sender, EventArgs e, DataSetContainer dsc, System.Windows.Forms.Form form)
        {
            RISDataStore.getInstance().ClearLookupTableControlFromCache();
            Medication lkmMed = new Medication();
            RISDataStore.getInstance().getLookupTable(lkmMed.DataSetName);
            AllergyCodes lkmAC = new AllergyCodes();
            RISDataStore.getInstance().getLookupTable(lkmAC.DataSetName);
            AllergyStatus lkmAS = new AllergyStatus();
            RISDataStore.getInstance().getLookupTable(lkmAS.DataSetName);


            //Remove Constraint on the datatable "SITE_PROTOCOL_HISTORY" (for work-around - RIS sites)
            foreach (System.Data.DataTable dt in dsc.patientDetail.Tables)
            {
                if (dt.TableName.ToUpper().StartsWith("SITE_PROT"))
                {
                    dt.Constraints.Clear();
                }
            }

            ArrayList controlsInForm = GetControls(form);

            //Resolve The DW Data container from our new backgroundProcessing result.
            foreach (Control ctr in controlsInForm)
            {
                if (ctr.GetType().BaseType == typeof(DWContainer))
                {
                    DWContainer dwcFromForm = ctr as DWContainer;
                    ControlHelper.SyncDWCDataRows(dwcFromForm, dsc.patientDetail);

                    if (dwcFromForm.mHashForDWs != null)
                    {
                        dwcFromForm.mHashForDWs["PATIENTDETAIL"] = dsc.patientDetail;
                    }
                }

                if (ctr.GetType() == typeof(DWTabs))
                {
                    DWTabs dwtabs = ctr as DWTabs;
                    int indx = 0;
                    bool flag = false;

                    if (dwtabs != null && dwtabs.MDataSetCached != null)
                    {
                        foreach (DataSet setIn in dwtabs.MDataSetCached)
                        {
                            if (setIn is PatientDetail)
                            {
                                flag = true;
                                break;
                            }
                            indx++;
                        }
                    }

                    if (flag)
                    {
                        (dwtabs.MDataSetCached as ArrayList)[indx] = dsc.patientDetail;
                    }
                }
            }

            // Enable the DW popup buttons again
            ControlHelper.EnableDisableDWPopupWithWebSupportButtonsForForm(form, true);
            //Populate the controls in the new Data Container.
            foreach (Control ctr in controlsInForm)
            {
                if (ctr.GetType().BaseType == typeof(DataWindow))
                {

                    DataWindow dwFromForm = ctr as DataWindow;

                    ArrayList dataSets = dsc.toDataSetArrayList();
                    for (int i = dataSets.Count - 1; i >= 0; i--)
                    {
                        if (dataSets[i] == null)
                        {
                            dataSets.RemoveAt(i);
                        }
                    }

               
                    foreach (DataSet dsFromDW in dwFromForm.mDataSets)
                    {
                        bool blnContains = false;
                        foreach (DataSet dsFromDSC in dataSets)
                        {
                            if (dsFromDSC.DataSetName == dsFromDW.DataSetName)
                            {
                                blnContains = true;
                                break;
                            }
                        }
                        if (!blnContains)
                        {
                            dataSets.Add(dsFromDW);
                        }
                    }

                    dwFromForm.mDataSets = dataSets;

                    //enable any disabled controls from this DW
                    List<Control> tmpL = new List<Control>(dwFromForm.mIsUpdatedFromBackgroundThread.Keys);
                    foreach (Control ctrb in tmpL)
                    {
                        if (dwFromForm.mControlVsEnableState.ContainsKey(ctrb))
                        {
                            ctrb.Enabled = dwFromForm.mControlVsEnableState[ctrb];
                            //Check if it is a Datagrid, if so clear the progress bar as well
                            if (ctrb is System.Windows.Forms.DataGrid)
                            {
                                Control pbctrl = null;
                                foreach (Control cont in ctrb.Parent.Controls)
                                {
                                    if (cont.Name == ctrb.Name + "Pb" && cont.Location.X == ctrb.Location.X && cont.Location.Y == ctrb.Location.Y)
                                    {
                                        pbctrl = cont;
                                        break;
                                    }
                                }

                                if (pbctrl != null)
                                {
                                    ctrb.Parent.Controls.Remove(pbctrl);
                                }
                            }
                        }

                        dwFromForm.EnableControlAndDepenedentAccordingToSavedStates(ctrb);
                        dwFromForm.mIsUpdatedFromBackgroundThread[ctrb] = true;
                        dwFromForm.LoadControl(ctrb);
                        //If a DataGrid, do the validation on the dependent controls
                        if (ctrb is System.Windows.Forms.DataGrid)
                        {
                            System.Collections.ArrayList lst = dwFromForm.mLinkedDataTable.GetLinkedFormItems(ctrb.Name);
                            if (lst != null)
                            {
                                foreach (Control dependantControl in lst)
                                {
                                    dwFromForm.validationiProvider1.DoValidation(dependantControl);
                                }

                            }
                        }



                    }

                    dwFromForm.validationiProvider1.SetRequiredFieldTabMarker();
                    dwFromForm.validationiProvider1.UpdateTabPageErrorIcon();


                }
            }
        }

        public static void SyncDWCDataRows(DWContainer dwcFromForm, PatientDetail patientDetail)
        {
                List<DataRow> removeRows = new List<DataRow>();
                //Clear all existing parent datarows from the form
                foreach (DataRow dr in dwcFromForm.DataRows)
                {
                    if (dr.Table.DataSet is PatientDetail)
                    {
                        removeRows.Add(dr);
                    }
                }
                foreach (DataRow dr in removeRows)
                {
                    dwcFromForm.DataRows.Remove(dr);
                }
                //Arrange the new PatientDetail on the datawindowcontainer.
                foreach (DataTable dt in patientDetail.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        //Async handler seems to delete the duplicate rows so no checker  required.
                        dwcFromForm.DataRows.Add(dr);
                    }
                }
        }

        public static void SyncDWCDataRows(DWContainer dwcFromForm, VisitDetail visitDetail)
        {
            List<DataRow> removeRows = new List<DataRow>();
            //Clear all existing parent datarows from the form
            foreach (DataRow dr in dwcFromForm.DataRows)
            {
                if (dr.Table.DataSet is VisitDetail)
                {
                    removeRows.Add(dr);
                }
            }
            foreach (DataRow dr in removeRows)
            {
                dwcFromForm.DataRows.Remove(dr);
            }
            //Arrange the new VisitDetail on the datawindowcontainer.
            foreach (DataTable dt in visitDetail.Tables)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    //Async handler seems to delete the duplicate rows so no checker  required.
                    dwcFromForm.DataRows.Add(dr);
                }
            }
        }

        /// <summary>
        /// This can be the handly here for kicking off all the background threads
        /// </summary>
        /// <param name="currentForm"></param>
        /// <param name="dsc"></param>
        /// <param name="mBackgroundThreadName"></param>
        /// <returns></returns>
        public static BackgroundThreadAdapter.HandleUpdateDataAfterAsync checkErrorsAndInokeBgThread(System.Windows.Forms.Form currentForm, DataSetContainer dsc, string mBackgroundThreadName)
        {
            //Do the error handling and show alert messages
            System.Text.StringBuilder sb = new System.Text.StringBuilder(string.Empty);
            Velneto.RISr2.Datastore.WebReference.PatientDetail pd = null;

            //If the patient is new, then No need to check for the Visit Detail properties. 
            //Check patient and look for the missing data

            pd = dsc.patientDetail;

            if (pd.PATIENT.Count == 0)
            {
                sb.Append("\n Missing patient information");
            }
            else
            {

                Velneto.RISr2.Datastore.WebReference.PatientDetail.PATIENTRow pdPatient = pd.PATIENT[0];
                sb = chkErrorsForDrFirst(pdPatient);

            }


            //display if any missing input fields
            if (sb.Length > 0)
            {
                string strHeader = "Medications, allergies and prescriptions information could not be retrieved from Dr First, due to the following reasons:";
                string strFooter = "Please fill in the missing information.";

                //Set the graying out picture box icon as error.
                SetBackgroundThreadPictureBoxControlsInFormToError(currentForm);
                // Set DrFirstLoadFialed property to true.
                DWContainer dwc = FindDWC(currentForm);
                if (dwc != null)
                   dwc.DrFirstLoadFailed = true;
                MessageBox.Show(GUIIntercept.ApplyTranslation(strHeader) + sb.ToString() + "\n" + GUIIntercept.ApplyTranslation(strFooter));
                return null;
            }

            // Disable DW pop up button from around right top corner - race defect 72387
            ControlHelper.EnableDisableDWPopupWithWebSupportButtonsForForm(currentForm, false);
            BackgroundThreadAdapter.HandleUpdateDataAfterAsync cb = BackgroundThreadAdapter.getInstance().
                                CallBackgroundThread(mBackgroundThreadName, dsc, new BackgroundThreadDelegate(ControlHelper.BackgroundThreadHandlerForDrFirst), currentForm);
            return cb;
        }

        public static void SetBackgroundThreadPictureBoxControlsInFormToError(Form form)
        {
            ArrayList controls = GetControls(form);


            foreach (Control ctrb in controls)
            {
                if (ctrb is BackgroundThreadPictureBox)
                {
                    ((BackgroundThreadPictureBox)ctrb).Image = Properties.Resources.redgif;
                }
            }

        }
        #endregion Background handlers for RIS server

        public static StringBuilder chkErrorsForDrFirst(PatientDetail.PATIENTRow pdPatient)
        {
            return chkErrorsForDrFirst(pdPatient, false);
        }

        public static StringBuilder chkErrorsForDrFirst(PatientDetail.PATIENTRow pdPatient, bool ignoreNewPatientErr)
        {
            //New Patient Error message
            StringBuilder errMessage = new StringBuilder(string.Empty);

            if (pdPatient.PATIENT_PERSON_KEY == -1 && !ignoreNewPatientErr)
            {
                errMessage.Append("\n");
                errMessage.Append(GUIIntercept.ApplyTranslation("This is a new patient."));
                return errMessage;
            }
            StringBuilder sb = new StringBuilder(string.Empty);
            //Check for the patient information available
            if (pdPatient.PERSONRow.IsFIRST_NAMENull() || pdPatient.PERSONRow.FIRST_NAME == string.Empty)
            {
                errMessage.Append("\n");
                errMessage.Append(GUIIntercept.ApplyTranslation("First name"));
            }

            if (pdPatient.PERSONRow.IsLAST_NAMENull() || pdPatient.PERSONRow.LAST_NAME == string.Empty)
            {
                errMessage.Append("\n");
                errMessage.Append(GUIIntercept.ApplyTranslation("Last name"));
            }
            if (pdPatient.PERSONRow.IsBIRTH_DATENull())
            {
                errMessage.Append("\n");
                errMessage.Append(GUIIntercept.ApplyTranslation("Birth date"));
            }
            if (pdPatient.PERSONRow.IsGENDER_KEYNull())
            {
                errMessage.Append("\n");
                errMessage.Append(GUIIntercept.ApplyTranslation("Gender"));
            }

            if (errMessage.Length > 0)
            {
                sb.Append("\n");
                sb = sb.Append(GUIIntercept.ApplyTranslation("The following fields are missing:"));
                sb.Append(errMessage.ToString());
            }

            return sb;
        }


        /// <summary>
        /// Gets the value from (by reference)
        /// </summary>
        /// <param name="ctr">The CTR.</param>
        /// <returns>value extracted</returns>
        public static object GetValueFromControl(Control ctr)
        {
            return GetValueFromControl(ctr, false);
        }

        public static void DisposeEvent(ref EventHandler OnBusy)
        {
            if (OnBusy != null && OnBusy.GetInvocationList() != null)
            {
                foreach (EventHandler d in OnBusy.GetInvocationList())
                {
                    OnBusy -= d;
                }
            }
        }

        public static object GetValueFromControl(Control ctr, bool finalSave, bool toTrim)
        {
            if (ctr is GroupBox || ctr is Panel || ctr is UltraGroupBox) // UltraExpandableGroupBox inherits from UltraGroupBox
            {
                return new Skip();
            }
            else if (ctr is IDWControl)
            {
                IDWControl ctrInst = ctr as IDWControl;
                return ctrInst.GetValueFromControl();
            }
            else if (ctr is DrawingToolControl)
            {
                DrawingToolControl ctrInst = ctr as DrawingToolControl;
                if (finalSave)
                {
                    return ctrInst.SerializeImage();
                }
                else
                {
                    return ctrInst.SerializeShapes();
                }
            }
            else if (ctr is UltraDateTimeEditor)
            {
                VelnetoDateTimePicker ctrInst = (VelnetoDateTimePicker)ctr;
                return ctrInst.Value;
            }
            else if (ctr is ReportViewerCtr)
            {
                ReportViewerCtr ctrInst = ctr as Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ReportViewer.ReportViewerCtr;
                return ctrInst.GetData();
            }
            else if (ctr is CheckBox)
            {
                if (((CheckBox)ctr).Checked)
                {
                    return "Y";
                }
                else
                {
                    return "N";
                }
            }
            else if (ctr is TextBoxSearch)
            {
                if (ctr.Text.Length > 0)
                {
                    return ((TextBoxSearch)ctr).SelectedKeyResolved;
                }
                else
                    return "";
            }
            else if (ctr is MetadataTreeView)
            {
                string metadata = ((MetadataTreeView)ctr).SelectedValue;
                if (metadata == null)
                {
                    return "";
                }
                else
                    return metadata;
            }
            else if (ctr is System.Windows.Forms.RadioButton)
            {
                ctr.TabStop = false;
                ctr.TabStop = true;
                if (((System.Windows.Forms.RadioButton)ctr).Checked == true)
                {
                    DataWindow dw = FindParentDataWindow(ctr);
                    if (dw == null)
                    { return new Skip(); }
                    ResolveLookupValue((System.Windows.Forms.RadioButton)ctr, dw);
                    string value = dw.fieldInfoProvider.GetItemValue((System.Windows.Forms.RadioButton)ctr);
                    if (value.Trim().Length > 0)
                    {
                        value = value.Split(new char[] { ',' })[0];
                    }
                    return value;

                }
                else
                {
                    return new Skip();
                }
            }
            else if (ctr is MultiSelectDropDown)
            {
                MultiSelectDropDown cmb = ctr as MultiSelectDropDown;
                return cmb.GetCheckedRows();
            }
            else if (ctr is System.Windows.Forms.ComboBox)
            {
                ComboBox cmb = (ComboBox)ctr;
                if (cmb.SelectedItem != null)
                {
                    if (cmb.SelectedItem is KeyValuePair)
                    {
                        //The structure is holding the KeyValue pair where the key maps
                        //to the backend value and value is used for displaying.
                        return ((KeyValuePair)cmb.SelectedItem).Key;
                    }
                    else if (cmb.SelectedItem is System.Data.DataRowView)
                    {
                        System.Data.DataRowView dr = (DataRowView)((ComboBox)ctr).SelectedItem;

                        if (dr != null)
                        {
                            DataWindow dw = FindParentDataWindow(ctr);
                            if (dw == null)
                            {
                                return null;
                            }
                            object retValue =
                                dr.Row[dw.fieldInfoProvider.GetLookupID((ComboBox)ctr)];
                            if (retValue.Equals(decimal.MinusOne))
                            {
                                return System.DBNull.Value;
                            }
                            if (cmb.Text.Length == 0)
                            {
                                string cmbTextDesc = dr.Row[dw.fieldInfoProvider.GetLookupDesc((ComboBox)ctr)].ToString();
                                if (cmbTextDesc.Length > 0)
                                {
                                    //We don't want to update the text as this causes a race when the user has typed more than one character 
                                }
                            }
                            return retValue;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return ((ComboBox)ctr).SelectedItem;
                    }
                }
                else
                {
                    if (((ComboBox)ctr).Text != string.Empty)
                    {
                        return ((ComboBox)ctr).Text;
                    }
                    return null;
                }
            }
            else if (ctr is System.Windows.Forms.NumericUpDown)
            {
                return ((System.Windows.Forms.NumericUpDown)ctr).Value.ToString();
            }
            else if (ctr is System.Windows.Forms.DataGrid)
            {
                System.Windows.Forms.DataGrid dataGridControl = (System.Windows.Forms.DataGrid)ctr;
                if (dataGridControl.DataSource != null)
                {
                    DataWindow dw = FindParentDataWindow(ctr);
                    DataView dataView = (System.Data.DataView)dataGridControl.DataSource;

                    //select primary key of data view table
                    if (LastDataGridColumn.Length == 0 || !dataView.Table.Columns.Contains(LastDataGridColumn))
                    {
                        if (dataView.Table.PrimaryKey.Length != 0)
                            LastDataGridColumn = dataView.Table.PrimaryKey[0].ColumnName;

                        //if no primary key defined for datagrid table, then select first column
                        else if (dataView.Table.Columns.Count > 0)
                        {
                            LastDataGridColumn = dataView.Table.Columns[0].ColumnName;
                        }
                    }

                    CurrencyManager cm = ((System.Windows.Forms.DataGrid)ctr).BindingContext[((System.Windows.Forms.DataGrid)ctr).DataSource] as CurrencyManager;

                    if (cm != null && cm.Position > -1 && cm.Count > 0) //if Datagrid contains rows
                    {
                        try
                        {
                            //get row selected in datagrid
                            System.Data.DataRow dr = (cm.Current as System.Data.DataRowView).Row;

                            if (dr != null && dr.Table.Columns.Contains(LastDataGridColumn))
                            {
                                return dr[LastDataGridColumn];
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
                return -99999;
            }
            if (ctr is Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr)
            {
                return null;
            }
            //race: 75611
            else
            {
                if (ctr == null)
                {
                    return "";
                }
                else
                    if (toTrim) return ctr.Text.Trim();
                    else
                        return ctr.Text;

            }
        }

        public static object GetValueFromControl(Control ctr, bool finalSave)
        {
            return GetValueFromControl(ctr, finalSave, true);
        }

        /// <summary>
        /// Resolve lookup value into first entery id available
        /// </summary>
        /// <param name="radioButton"></param>
        /// <param name="dw"></param>
        private static void ResolveLookupValue(System.Windows.Forms.RadioButton radioButton, DataWindow dw)
        {
            string lookupValueDataSet = dw.fieldInfoProvider.GetItemValueLookupTable(radioButton);
            string rbValue = dw.fieldInfoProvider.GetItemValue(radioButton);

            if (lookupValueDataSet != null && lookupValueDataSet.Length > 0)
            {
                DataSet dsLookupTable = RISDataStore.getInstance().getLookupTable(lookupValueDataSet);
                DataRow[] findRows = null;

                if (dsLookupTable.Tables[0].Columns[Velneto.RISr2.Datastore.DSDetails.Gender.GENDER.CODEColumn.ColumnName].DataType == typeof(string))
                {
                    findRows = dsLookupTable.Tables[0].Select(Velneto.RISr2.Datastore.DSDetails.Gender.GENDER.CODEColumn.ColumnName + " = '" + Velneto.RISr2.UI.Utils.UtilsLib.EscapeChars(rbValue.ToString()) + "'");
                }
                else
                {
                    findRows = dsLookupTable.Tables[0].Select(Velneto.RISr2.Datastore.DSDetails.Gender.GENDER.CODEColumn.ColumnName + " = " + rbValue);
                }

                if (findRows != null && findRows.Length != 0)
                {
                    dw.fieldInfoProvider.SetItemValue(radioButton,
                        findRows[0][dsLookupTable.Tables[0].PrimaryKey[0]].ToString());
                    dw.fieldInfoProvider.SetItemValueLookupTable(radioButton, "");
                }
            }
        }

        /// <summary>
        /// Finds the control by name.
        /// </summary>
        /// <param name="strControlName">Name
        /// of the STR control.</param>
        /// <param name="containerControl">The container control.</param>
        /// <returns></returns>
        public static Control FindControlByName(string strControlName, Control containerControl)
        {
            ICollection lstControls = null;
            if (strControlName.StartsWith("{c:"))
            {
                strControlName = strControlName.Substring(3, strControlName.Length - 4); //remove {c: }
            }
            if (strControlName.LastIndexOf(":") > 4)
            {
                string[] tmp = strControlName.Split(':');
                LastDataGridColumn = tmp[1];
                strControlName = tmp[0];
            }
            if (strControlName.IndexOf('.') > 0)
            {
                strControlName = strControlName.Substring(0, strControlName.IndexOf('.'));
            }

            if (containerControl is DataWindow)
            {
                DataWindow dw = (DataWindow)containerControl;
                if (dw.mControlsHashed != null)
                {
                    if (dw.mControlsHashed.ContainsKey(strControlName.ToUpper()))
                    {
                        return dw.mControlsHashed[strControlName.ToUpper()];
                    }

                }
            }

            //find recursively given control
            if (lstControls == null)
            {
                if (containerControl is DataWindow &&
                    ((DataWindow)containerControl).mControlsCachedExcludingLables != null)
                {
                    //Perf changes - Cache the Dw Controls
                    lstControls = ((DataWindow)containerControl).mControlsCachedExcludingLables;
                }
                else
                {
                    lstControls = GetControls(containerControl);
                }
            }
            foreach (Control control in lstControls)
            {
                if (control.Name.ToUpper().Trim().Equals(strControlName.ToUpper().Trim()))
                {
                    return control;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the first control by type.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="type">The type.</param>
        /// <param name="recursive">if set to <c>true</c> [recursive].</param>
        /// <returns></returns>
        public static Control GetFirstControlByType(Control root, Type type, bool recursive)
        {
            foreach (Control child in root.Controls)
            {
                if (child.GetType() == type)
                    return child;
                else
                {
                    if (recursive && child.HasChildren)
                    {
                        Control tmpRc = GetFirstControlByType(child, type, true);
                        if (tmpRc != null)
                            return tmpRc;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the controls by type.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="aType">A type.</param>
        /// <returns></returns>
        public static ArrayList GetControlsByType(Control root, Type aType)
        {
            ArrayList lst = new ArrayList();
            GetControlsByType(root, aType, lst, null);
            return lst;
        }

        public static AddButton FindDataGridAddButton(DataGridTable dg)
        {
            AddButton ret = null;
            
            DataWindow dw = FindParentDataWindow(dg);
            ArrayList allbtns = GetControlsByType(dw, typeof(AddButton));
            foreach (AddButton btn in allbtns)
            {
                if (btn.LinkedDataGrid == dg.Name)
                {
                    ret = btn;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets the controls by type.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="aType">A type.</param>
        /// <param name="excludeType">excludes these controls from the search with their children</param>
        /// <returns>List of controls</returns>
        public static ArrayList GetControlsByType(Control root, Type aType, Type excludeType)
        {
            ArrayList lst = new ArrayList();
            GetControlsByType(root, aType, lst, excludeType);
            return lst;
        }

        /// <summary>
        /// Gets the controls by type.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="aType">A type.</param>
        /// <param name="excludeType">excludes these controls from the search with their children</param>
        /// <returns>List of controls</returns>
        public static ArrayList GetControlsByType(Control root, Type aType, Type[] excludeType)
        {
            ArrayList lst = new ArrayList();
            GetControlsByTypes(root, aType, lst, excludeType);
            return lst;
        }

        private static void GetControlsByType(Control root, Type aType, ArrayList lst, Type excludeType)
        {
            if (root == null || root.Controls.Count == 0)
                return;
            foreach (Control control in root.Controls)
            {
                if ((excludeType != null && ((excludeType.IsAssignableFrom(control.GetType())))))
                    continue;
                if (control.GetType().Name == aType.Name)
                    lst.Add(control);
                GetControlsByType(control, aType, lst, excludeType);
            }
        }
        private static void GetControlsByTypes(Control root, Type aType, ArrayList lst, Type[] excludeType)
        {
            if (root == null || root.Controls.Count == 0)
                return;
            foreach (Control control in root.Controls)
            {
                bool match = false;
                foreach(Type t in excludeType)
                {
                    if (t.IsAssignableFrom(control.GetType()))
                    {
                        match = true;
                    }
                }

                if (match)
                    continue;
                if (control.GetType().Name == aType.Name)
                    lst.Add(control);
                GetControlsByTypes(control, aType, lst, excludeType);
            }
        }

        /// <summary>
        /// Gets the controls.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <returns></returns>
        public static ArrayList GetControls(Control root)
        {
            ArrayList lst = new ArrayList();
            GetControls(root, lst);
            return lst;
        }

        /// <summary>
        /// Gets the controls without DW.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <returns></returns>
        public static ArrayList GetControlsWithoutDW(Control root)
        {
            ArrayList lst = new ArrayList();
            GetControlsWithoutDW(root, lst);
            return lst;
        }

        /// <summary>
        /// Whether the object is in Designer or Runtime - Dependent on the backing datasource being assigned to.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public static bool isDesigner(Control control)
        {
            if (control.Tag != null && control.Tag.ToString() == "InDesigner")
            {
                return true;
            }

            bool chkInDesigner = false;
            Control dwc = control;
            while (!(dwc is DataWindow))
            {
                // Go to the parent if we can search more
                dwc = dwc.Parent;
                // Break out if we can't go to the parent anymore
                if (dwc == null)
                {
                    break;
                }
            }
            if (dwc != null)
            {
                chkInDesigner = ((DataWindow)dwc).IsDesignerMode;
            }

            return chkInDesigner;
        }

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="ctr">The CTR.</param>
		/// <param name="value">The value.</param>
		/// <returns>the result from setting the value to the control</returns>
		public static bool SetValue(Control ctr, object value)
        {
            string strValue = "";
            if (value != System.DBNull.Value)
            {
                strValue = value.ToString();
            }

            // race 66058 Some fields that were marked as skip were not skipping.
            try
            {
                DataWindow dw;
                if (strValue == Skip.Value.ToString())
                {
                }
                else if (ctr is DrawingToolControl)
                {
                    if (value is byte[])
                    {
                        ((DrawingToolControl)ctr).DeserializeShapes((byte[])value);
                    }
                    else
                    {
                        ((DrawingToolControl)ctr).Clear();
                    }
                }
                else if (ctr is IDWControl)
                {
                    IDWControl ctrInst = ctr as IDWControl;
                    ctrInst.SetValue(value);
                }
                else if (ctr is Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ReportViewer.ReportViewerCtr)
                {
                    if (value is string)
                    {
                        if (!string.IsNullOrEmpty(value as string))
                            ((Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ReportViewer.ReportViewerCtr)ctr).SetData(value);
                    }
                    else if (value is System.Byte[])
                    {
                        if ((value as System.Byte[]).Length > 0)
                            ((Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ReportViewer.ReportViewerCtr)ctr).SetData(value);
                    }
                }
                else if (ctr is DataWindowBase.CustomControls.LegacyReportViewerCtr.LegacyReportViewerCtr)
                {
                    if (value != null)
                    {
                        ((DataWindowBase.CustomControls.LegacyReportViewerCtr.LegacyReportViewerCtr)ctr).SetData(value);
                        
                    }
                    else
                        ((DataWindowBase.CustomControls.LegacyReportViewerCtr.LegacyReportViewerCtr)ctr).ClearControl();
                }
                else if (ctr is System.Windows.Forms.NumericUpDown)
                {
                    NumericUpDown nud = (NumericUpDown)ctr;
                    if (!ctr.Text.Equals(strValue) && (!(ctr.Text == "") || (value != System.DBNull.Value && value != null)))
                    {
                        dw = FindParentDataWindow(ctr);

                        bool blnUpdateFlag = false;
                        if (dw != null)
                        {
                            blnUpdateFlag = dw.mBlnLoadingDataFromParentControl;
                            dw.mBlnLoadingDataFromParentControl = true;
                        }
                        try
                        {
                            //Clear any numeric box null setups
                            nud_ValueChangedFromNullToValue(nud, null);

                            if ((value != System.DBNull.Value && value != null) && value.ToString().Length > 0)
                            {
                                decimal result = 0;
                                if (!decimal.TryParse(strValue, out result))
                                {
                                    double r = 0;
                                    double.TryParse(strValue, out r);
                                    result = new decimal(r);
                                }
                                if (result < ((System.Windows.Forms.NumericUpDown)ctr).Minimum)
                                {
                                    ((System.Windows.Forms.NumericUpDown)ctr).Value = ((System.Windows.Forms.NumericUpDown)ctr).Minimum;
                                }
                                else if (result > ((System.Windows.Forms.NumericUpDown)ctr).Maximum)
                                {
                                    ((System.Windows.Forms.NumericUpDown)ctr).Value = ((System.Windows.Forms.NumericUpDown)ctr).Maximum;
                                }
                                else
                                {
                                    ((System.Windows.Forms.NumericUpDown)ctr).Value = result;
                                }
                                ctr.Text = strValue;
                            }
                            else
                            {
                                if (nud.Controls[0].Tag == null)
                                {
                                    nud.Minimum = nud.Minimum - nud.Increment;
                                    nud.Controls[0].Tag = "set";
                                }
                                nud.Value = nud.Minimum;
                                ctr.Text = "";
                                nud.ValueChanged -= nud_ValueChangedFromNullToValue;
                                nud.ValueChanged += nud_ValueChangedFromNullToValue;
                            }
                        }
                        finally
                        {
                            if (dw != null)
                            {
                                dw.mBlnLoadingDataFromParentControl = blnUpdateFlag;
                            }
                        }
                    }
                }
                else if (ctr is TextBoxSearch)
                {

                    ((TextBoxSearch)ctr).SetValueResult = true;

                    //change NORESULT to blank .. this isnt necessary but some ppl dont like NORESULT (or ResultNone) being shown ... so will intercept before it shows
                    if (value is string && ((string)value) == "")
                    {
                        value = null;
                    }

                    if (((TextBoxSearch)ctr).SelectedKey == null || !(((TextBoxSearch)ctr).SelectedKeyResolved == value))
                    {
                        if ((value is Skip || value == System.DBNull.Value) && ((TextBoxSearch)ctr).SelectedKey == null)
                        {
                            //it is trying to set to clear the value, but there is no value to clear - skips processig -  Race 31256
                        }
                        else
                        {
                            //this causes refresh of the search data to see if it is in the list of selectable options
                            ((TextBoxSearch)ctr).SelectedKeyResolved = value;
                        }
                    }

                    return ((TextBoxSearch)ctr).SetValueResult;
                }
                else if (ctr is UltraDateTimeEditor)
                {

                    VelnetoDateTimePicker dtp = (VelnetoDateTimePicker)ctr;

                    if (value is string && value.ToString().ToLower() == "{now}")
                        value = DateTime.Now;
                    else if (value is string && value.ToString().ToLower() == "null")
                        value = "";
                    else if (value == System.DBNull.Value)
                        value = "";

                    if (value is DateTime || value == null)
                        dtp.Value = value;
                    else if (value is string && ((string)value).Length == 0)
                        dtp.Value = System.DBNull.Value;
                    else
                    {

                        if (strValue.Contains("UTC"))
                        {
                            //Calendar resource time format:Wed Feb 28 02:00:00 UTC 2007
                            //Append Timezone so that it will be displayed correctly on Browser's Timezone.

                            int FixUTCtimezone = strValue.IndexOf("UTC");
                            int FixUTCtimezoneTrailingPart = strValue.IndexOf(' ', FixUTCtimezone);

                            // get UTC and the trailing space
                            string utcPart = strValue.Substring(FixUTCtimezone, (FixUTCtimezoneTrailingPart - FixUTCtimezone + 1));
                            strValue = strValue.Replace(utcPart, string.Empty);

                            dtp.Value = DateTime.ParseExact(strValue, "ddd MMM d HH:mm:ss yyyy", 
                                DefaultValueHelper.USFormatProvider);
                        }
                        else
                            dtp.Value = DateTime.Parse(strValue);

                    }
                }
                else if (ctr is Infragistics.Win.Misc.UltraExpandableGroupBox)
                {
                    dw = FindParentDataWindow(ctr);
                    Infragistics.Win.Misc.UltraExpandableGroupBox ueg = ctr as Infragistics.Win.Misc.UltraExpandableGroupBox;

                    if (ueg != null)
                    {
                        DoCollapseProcessing(dw, ueg, dw.fieldInfoProvider.GetCollapsedValues(ueg).Split(new char[] { ',' }), value);
                        DoReadOnlyProcessing(dw, ueg, dw.fieldInfoProvider.GetReadOnlyUltraGroupValues(ueg).Split(new char[] { ',' }), value);
                        DoHideOrDisableProcessing(dw, ctr, dw.fieldInfoProvider.GetDisableValuesExp(ueg).Split(new char[] { ',' }), true, value);
                    }
                        
                }
                else if (ctr is System.Windows.Forms.GroupBox || ctr is Infragistics.Win.Misc.UltraGroupBox && !(ctr is Infragistics.Win.Misc.UltraExpandableGroupBox))
                {
                    dw = FindParentDataWindow(ctr);
                    System.Windows.Forms.GroupBox gb = ctr as System.Windows.Forms.GroupBox;
                    if (gb != null)
                    {
                        DoReadOnlyProcessing(dw, gb, dw.fieldInfoProvider.GetReadOnlyGroupValues(gb).Split(new char[] { ',' }), value);
                    }
                    else
                    {
                        Infragistics.Win.Misc.UltraGroupBox ug = ctr as Infragistics.Win.Misc.UltraGroupBox;
                        gb = ctr.Tag as System.Windows.Forms.GroupBox;
                        DoReadOnlyProcessing(dw, ug, dw.fieldInfoProvider.GetReadOnlyGroupValues(gb).Split(new char[] { ',' }), value);
                    }

                    DoHideOrDisableProcessing(dw, ctr, dw.fieldInfoProvider.GetDisableValues(gb).Split(new char[] { ',' }), true, value);
                    DoHideOrDisableProcessing(dw, ctr, dw.fieldInfoProvider.GetHideValues(gb).Split(new char[] { ',' }), false, value);
                }
                else if (ctr is System.Windows.Forms.Panel)
                {
                    dw = FindParentDataWindow(ctr);
                    System.Windows.Forms.Panel pnl = ctr as System.Windows.Forms.Panel;

                    DoReadOnlyProcessing(dw, pnl, dw.fieldInfoProvider.GetReadOnlyPanelValues(pnl).Split(new char[] { ',' }), value);
                    ProcessPanelVisibility(dw, ctr, value);
                }
                else if (ctr is CheckBox)
                {
                    if (strValue.Equals("Y"))
                    {
                        ((CheckBox)ctr).Checked = true;

                    }
                    else
                    {
                        ((CheckBox)ctr).Checked = false;
                    }

                }
                else if (ctr is System.Windows.Forms.RadioButton)
                {
                    //strValue = based on rb value. value from the data base dataset

                    dw = FindParentDataWindow(ctr);
                    if (dw == null)
                    {
                        return false;
                    }
                    ResolveLookupValue((System.Windows.Forms.RadioButton)ctr, dw);

                    //People oftenn have duplicate values listed for radio buttons. Split these values
                    //appropriately (by ",") to allow for different possibilities from the back-end store
                    //Will resolve Race 26603
                    List<string> values = new List<string>(dw.fieldInfoProvider.GetItemValue((System.Windows.Forms.RadioButton)ctr).Split(new char[] { ',' }));

                    if (values.Contains(strValue))
                    {
                        ((System.Windows.Forms.RadioButton)ctr).Checked = true;
                    }
                    else
                    {
                        ((System.Windows.Forms.RadioButton)ctr).Checked = false;
                    }
                    dw.validationiProvider1.RadioButtonInit((System.Windows.Forms.RadioButton)ctr);
                }
                else if (ctr is Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataMappedLabel)
                {
                    DataMappedLabel dml = (DataMappedLabel)ctr;

                    DataWindow dw1 = FindParentDataWindow(ctr);
                    string label = dw1.fieldInfoProvider.GetDisplayFormat(dml);

                    if (label != null && label.Length > 0)
                    {
                        ((DataMappedLabel)ctr).DisplayFormat = label;

                        if (value is string)
                        {
                            if (((DataMappedLabel)ctr).ArgsObj != null && ((DataMappedLabel)ctr).ArgsObj.Length > 0)
                            {
                                // mismatch in format and the value - some problem with the back end mapping
                                // dont want to throw errors - create an array big enough to fill the slots
                                string[] sValues = value.ToString().Split(new char[] { ',' });
                                value = new string[((DataMappedLabel)ctr).ArgsObj.Length];
                                for (int i = 0; i < ((string[])value).Length; i++)
                                {
                                    if (i < sValues.Length)
                                    {
                                        ((string[])value)[i] = sValues[i];
                                    }
                                    else
                                    {
                                        ((string[])value)[i] = "";
                                    }
                                }
                            }
                            else
                            {
                                value = new string[] { value as string };
                            }
                        }
                        if (value is object[])
                        {
                            ((DataMappedLabel)ctr).ArgsObj = (object[])value;
                        }
                    }
                }
                else if (ctr is MultiSelectDropDown)
                {
                    MultiSelectDropDown cmb = ctr as MultiSelectDropDown;
                    if (!(value is Skip) && (value == null
                        || value.ToString() != decimal.MinValue.ToString()))
                    {
                        DataWindow dw1 = FindParentDataWindow(ctr);
                        // 20607: This does the populate based on the DSC
                        DoPopulateMultiDropDown(cmb, dw1.mHashDataSets, true, dw1, null);
                    }
                }
                else if (ctr is ComboBox)
                {
                    Combobox wComboBox = ctr as Combobox;
                    if (!(value is Skip) && (value == null
                        || value.ToString() != decimal.MinValue.ToString()))
                    {
                        SetComboBoxSelection(wComboBox, value);
                        if (wComboBox.SelectedItem == null && value != System.DBNull.Value && value != null && value != (object)"")
                        {
                            DataWindow dw1 = FindParentDataWindow(ctr);
                            VSDebug.WriteLine(string.Format("fyi (perf): the value {0}, does not exist in combo box data for the control {1} in the dw {2}", value, ctr.Name, dw1.Name));
                            dw1.InvalidateComboBoxData(wComboBox);
                            DoPopulateCombo(wComboBox, dw1.mHashDataSets, true, dw1, value);
                            SetComboBoxSelection(wComboBox, value);
                        }
                    }
                    else
                    {
                        wComboBox.SelectedItem = null;
                    }

                    if (wComboBox.SelectedItem == null)
                    {
                        wComboBox.SelectedText = "";
                        wComboBox.Text = "";
                    }
                }
                else if (ctr is Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr)
                {
                    // nothing to set for the procedure code picker
                }
                else if (ctr is PatientPictureBox)
                {
                    //Raceid:: 38821 Populate the patioent pic in the patient webbrow
                    // hack: To force the rendering of the image in the picturebox
                    ctr.Invalidate();

                    return (true);
                }
                else if (ctr is Button)
                {
                    // RaceId 59299: Do not set button text for generic buttons
                    ctr.Invalidate();

                    return true;
                }
                else
                {
                    if (!ctr.Text.Equals(strValue))
                    {
                        ctr.Text = strValue;
                    }
                }
                dw = FindParentDataWindow(ctr);
                if (dw != null && dw.validationiProvider1 != null)
                    dw.validationiProvider1.DoAlertValidation(ctr);
            }
            catch (Exception ex)
            {
                //Catch the exceptions, Mostly from setting a research value that is not part of the data.
                DataWindow dw1 = FindParentDataWindow(ctr);
                string ds1 = "";
                if (dw1 != null)
                {
                    ds1 = dw1.Name;
                }
                string msg1 = "Possible mapping error.  Unable to set key value of {0} in the control named {1} in the dw named {2}.";
                value = value == null ? "Null_" : value;
                if (ctr == null)
                    return false;
                if (dw1 == null)
                    return false;
                msg1 = string.Format(msg1, value, ctr.Name, dw1.Name);
                VSDebug.DisplayErrorToVSDeveloperOrTestInRis(msg1, ex);
                VSDebug.WriteLine(ex.Message + ": " + msg1);
                return (false);
            }
            return true;
        }

        /// <summary>
        /// Sets the value of the ComboBox control, combo Box manages the 
        /// display value using a structure KeyValuePair
        /// </summary>
        /// <param name="wComboBox">ComboBox</param>
        /// <param name="value">Value of control</param>
        private static void SetComboBoxSelection(Combobox wComboBox, object value)
        {
            if (wComboBox.Items.Count > 0 && wComboBox.DataSource == null)
            {
                //The elements in the combo box are KeyValuePair structures whos 
                //items collection needs to updated fo values to be reflected.
                foreach (object obj in wComboBox.Items)
                {
                    if (obj is KeyValuePair)
                    {
                        KeyValuePair kv = obj as KeyValuePair;
                        if (kv.Key.ToString().Equals(value.ToString()))
                        {
                            wComboBox.SelectedItem = kv;
                        }
                    }
                    else
                    {
                        try
                        {
                            wComboBox.SelectedValue = value;
                        }
                        catch (FormatException)
                        {
                            wComboBox.SelectedItem = null;
                        }
                    }
                }//endforeach
            }
            else
            {
                try
                {
                    if (value == null || value.ToString().Length == 0)
                    {
                        // case where "" was returned
                        if (wComboBox.SelectedItem != null)
                        {
                            wComboBox.SelectedItem = null;
                        }
                    }
                    else
                    {
                        try
                        {
                            if (value is Skip)
                            {
                                wComboBox.SelectedItem = null;
                            }
                            else
                            {
                                if (wComboBox.DataSource == null)
                                {
                                    /* it is set manually as list without databinding */
                                    return;
                                }
                                if (wComboBox.SelectedValue != value)
                                {
                                    //when we change wComboBox.DataSource to something new above, the SelectedValue doesn't change
                                    wComboBox.SelectedValue = value;
                                }
                                if (value != null && wComboBox.SelectedValue == null)
                                {
                                    //Option B - the fix here: Loop each row, to see if you can find a match based on the two underlaying values
                                    TryToSelectByDesc(wComboBox, value);
                                }
                            }
                        }
                        catch //if it crashed - that is because this is not numeric data
                        {
                            TryToSelectByDesc(wComboBox, value);
                        }
                    }
                }
                catch (FormatException)
                {
                    // the value was valid at injection - but now the data has changed.
                    // pick the blank value
                    wComboBox.SelectedValue = null;
                }
            }
        }

        private static void TryToSelectByDesc(Combobox wComboBox, object value)
        {

            // this case occurs only if they sent the "description" rather than the "key" as the value... 
            // TryToSelectByDesc is here in case someone forgot to wire things up.

            //Option b)
            DataView dv = (DataView)wComboBox.DataSource;
            DataRow[] oRows = dv.Table.Select(wComboBox.DisplayMember + " = '" + Velneto.RISr2.UI.Utils.UtilsLib.EscapeChars(value.ToString()) + "'");
            if (oRows.Length > 0)
            {
                object selVal = oRows[0][wComboBox.ValueMember];
                wComboBox.SelectedValue = selVal;
            }

        }

        private static void nud_ValueChangedFromNullToValue(object sender, EventArgs e)
        {

            NumericUpDown nud = (NumericUpDown)sender;
            nud.ValueChanged -= nud_ValueChangedFromNullToValue;
            if (nud.Controls[0].Tag == (object)"set")
            {
                nud.Controls[0].Tag = null;
                if (nud.Value < (nud.Minimum + nud.Increment))
                    nud.Value = nud.Minimum + nud.Increment;
                nud.Minimum = nud.Minimum + nud.Increment;
            }
        }

        private static void wComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Processes the panel visibility.
        /// </summary>
        /// <param name="ctr">The CTR.</param>
        /// <param name="value">The value.</param>
        private static void ProcessPanelVisibility(DataWindow dw, Control ctr, object value)
        {
            bool hiddenBefore = false;
            string strDisableValues = dw.fieldInfoProvider.GetDisableValuesPnl((System.Windows.Forms.Panel)ctr);
            string[] disableValues = strDisableValues == "" ? new string[0] : dw.fieldInfoProvider.GetDisableValuesPnl((System.Windows.Forms.Panel)ctr).Split(new char[] { ',' });
            string strHideValues = dw.fieldInfoProvider.GetHideValuesPnl((System.Windows.Forms.Panel)ctr);
            string[] hideValues = strHideValues == "-" ? new string[0] : dw.fieldInfoProvider.GetHideValuesPnl((System.Windows.Forms.Panel)ctr).Split(new char[] { ',' });
            string strShowValues = dw.fieldInfoProvider.GetShowValuesPnl((System.Windows.Forms.Panel)ctr);
            string[] showValues = strShowValues == "-" ? new string[0] : dw.fieldInfoProvider.GetShowValuesPnl((System.Windows.Forms.Panel)ctr).Split(new char[] { ',' });
            string strEnableValues = dw.fieldInfoProvider.GetEnableValuesPnl((System.Windows.Forms.Panel)ctr);
            string[] enableValues = strEnableValues == "" ? new string[0] : dw.fieldInfoProvider.GetEnableValuesPnl((System.Windows.Forms.Panel)ctr).Split(new char[] { ',' });

            if (CheckValues(dw, ctr, value, hideValues)) //if strValue is one of the hidenValues, hide the control
            {
                ctr.Visible = false;
                ctr.Enabled = false;
            }
            else
            {
                if ((showValues.Length == 0) || CheckValues(dw, ctr, value, showValues))
                {
                    ctr.Visible = true;
                    if (!ctr.Visible)
                        hiddenBefore = true;
                }
                else
                {
                    ctr.Visible = false;
                    ctr.Enabled = false;
                }

                if (CheckValues(dw, ctr, value, disableValues)) // if strValue is one of the disableValues, disable the control
                {
                    ctr.Enabled = false;
                    foreach (Control control in ControlHelper.GetControls(ctr))
                    {
                        ValidationiProvider.MySetError(dw.errProvider, control, "");

                    }
                }
                else
                {
                    if ((enableValues.Length == 0) || CheckValues(dw, ctr, value, enableValues))
                    {
                        ctr.Enabled = true;
                        HandleChildEnable(dw, ctr);
                    }
                    else
                    {
                        ctr.Enabled = false;
                        foreach (Control control in ControlHelper.GetControls(ctr))
                        {
                            ValidationiProvider.MySetError(dw.errProvider, control, "");

                        }
                    }

                }
            }

            dw.CheckCollapsibility(ctr, hiddenBefore);
        }

        /// <summary>
        /// Handle Enabling of sub-panel controls 
        /// </summary>
        /// <param name="dw"></param>
        /// <param name="ctr"></param>
        private static void HandleChildEnable(DataWindow dw, Control ctr)
        {
            // If we are enabling a panel, enabling all of its child controls as well
            System.Windows.Forms.Panel panel = ctr as System.Windows.Forms.Panel;
            if (panel != null && dw.fieldInfoProvider.GetMakeControlsEnabledIfPnlIsEnabled(panel))
            {
                foreach (Control childControl in panel.Controls)
                {
                    childControl.Enabled = true;
                    if (childControl is System.Windows.Forms.Panel)
                    {
                        HandleChildEnable(dw, childControl);
                    }
                }
            }
        }

        /// <summary>
        /// Does the collapse processing.
        /// </summary>
        /// <param name="dw">The dw.</param>
        /// <param name="uegb">The ueg.</param>
        /// <param name="values">The values.</param>
        /// <param name="value">The value.</param>
        public static void DoCollapseProcessing(DataWindow dw, Infragistics.Win.Misc.UltraExpandableGroupBox uegb, string[] values, object value)
        {
            if (CheckValues(dw, uegb, value, values))
            {
                uegb.Expanded = false;
            }
            else
            {
                uegb.Expanded = true;
            }
        }


        /// <summary>
        /// Checks the values.
        /// </summary>
        /// <param name="dw">The dw.</param>
        /// <param name="ctr">The CTR.</param>
        /// <param name="value">The value.</param>
        /// <param name="values">The values.</param>
        /// <returns></returns>       
        private static bool CheckValues(DataWindow dw, Control ctr, object value, string[] values)
        {
            //Support for the case where the result comes as an array rather than a single item.
            //Note that this will return true for any given value contained in any single item in the array of values
            if (value is object[])
            {
                foreach (object v in ((object[])value))
                {
                    if (CheckValues(dw, ctr, v, values))
                        return true;
                }
                return false;
            }

            foreach (string s in values)
            {
                string sValue = s;
                // Strip white space and move to upper character
                if (sValue.Trim().ToUpper() == "{BLANK}")
                {
                    sValue = "{BLANK}";
                }

                decimal v1 = 0;
                decimal v2 = 0;
                //Just copying the first 
                if ((sValue.StartsWith(">") || sValue.StartsWith("<"))
                    && ((sValue.Length > 1) && decimal.TryParse(value.ToString(), out v1))
                    && decimal.TryParse(s.Substring(1), out v2))
                {
                    // For '>' set the value to hide/disable only when the value is less than the specified value. 
                    if ((sValue.StartsWith(">")))
                    {
                        if (v1 > v2)
                        {
                            sValue = value.ToString();
                        }
                    }

                    //For '<' set the value to hide/disable only when the value is more than the specified value. 
                    if (sValue.StartsWith("<"))
                    {
                        if (v1 < v2)
                        {
                            sValue = value.ToString();
                        }
                    }
                }
                // Trimming spaces from mapping and value to disable args.
                // Spaces were resulting in validation exces. 
                if (sValue.Trim().ToUpper().Equals(value.ToString().ToUpper().Trim())
                    || (sValue == "{BLANK}" 
                    && (value != null && value != System.DBNull.Value && !(value is Skip) && value.ToString() != ""))
                        || (sValue == "null" && value.ToString() == "-99999"))
                {
                    return (true);
                }
            }

            return (false);
        }

        /// <summary>
        /// Groupbox - Does the read only processing.
        /// </summary>
        /// <param name="dw">The dw.</param>
        /// <param name="ctr">The CTR.</param>
        /// <param name="values">The values.</param>
        /// <param name="value">The value.</param>
        public static void DoReadOnlyProcessing(DataWindow dw, System.Windows.Forms.GroupBox ctr, string[] values, object value)
        {
            if (CheckValues(dw, ctr, value, values))
            {
                dw.fieldInfoProvider.SetReadOnlyGroup(ctr, true);

                foreach (Control control in ControlHelper.GetControls(ctr))
                {
                    ValidationiProvider.MySetError(dw.errProvider, control, "");
                }
            }
            else
            {
                dw.fieldInfoProvider.SetReadOnlyGroup(ctr, false);
            }
        }

        /// <summary>
        /// Ctrs the keep disabled.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The EventArgs instance containing the event data.</param>
        private static void ctrKeepDisabled(object sender, EventArgs e)
        {
            ((Control)sender).Enabled = false;
        }

        /// <summary>
        /// UltraGroupBox - Does the read only processing.
        /// </summary>
        /// <param name="dw">The dw.</param>
        /// <param name="ctr">The CTR.</param>
        /// <param name="values">The values.</param>
        /// <param name="value">The value.</param>
        public static void DoReadOnlyProcessing(DataWindow dw, UltraGroupBox ctr, string[] values, object value)
        {
            if(values.Length == 0 || values[0] == "") return;

            if (CheckValues(dw, ctr, value, values))
            {
                dw.fieldInfoProvider.SetReadOnlyUltraGroup(ctr, true);

                foreach (Control control in ControlHelper.GetControls(ctr))
                {
                    ValidationiProvider.MySetError(dw.errProvider, control, "");
                }
            }
            else
            {
                dw.fieldInfoProvider.SetReadOnlyUltraGroup(ctr, false);
            }
        }

        /// <summary>
        /// Panel - Does the read only processing.
        /// </summary>
        /// <param name="dw">The dw.</param>
        /// <param name="ctr">The CTR.</param>
        /// <param name="values">The values.</param>
        /// <param name="value">The value.</param>
        public static void DoReadOnlyProcessing(DataWindow dw, System.Windows.Forms.Panel ctr, string[] values, object value)
        {
            if (values.Length == 0 || values[0] == "") return;

            if (CheckValues(dw, ctr, value, values))
            {
                dw.fieldInfoProvider.SetReadOnlyPanel(ctr, true);

                foreach (Control control in ControlHelper.GetControls(ctr))
                {
                    ValidationiProvider.MySetError(dw.errProvider, control, "");
                }
            }
            else
            {
                dw.fieldInfoProvider.SetReadOnlyPanel(ctr, false);
            }
        }




        /// <summary>
        /// Does the hide or disable processing.
        /// </summary>
        /// <param name="dw">The dw.</param>
        /// <param name="ctr">The CTR.</param>
        /// <param name="values">The values.</param>
        /// <param name="blnJustDisable">if set to <c>true</c> [BLN just disable].</param>
        /// <param name="value">The value.</param>
        private static void DoHideOrDisableProcessing(DataWindow dw, Control ctr, string[] values, bool blnJustDisable, object value)
        {
            bool blnExec = true;
            foreach (string s in values)
            {

                string sValue = s;
                // Trimming spaces from mapping and blank to set up enable/disable args.
                if (sValue.Trim().ToUpper() == "{BLANK}")
                {
                    sValue = "{BLANK}";
                }

                decimal v1 = 0;
                decimal v2 = 0;
                //Just copying the first 
                if ((sValue.StartsWith(">") || sValue.StartsWith("<"))
                    && ((sValue.Length > 1) && decimal.TryParse(value.ToString(), out v1))
                    && decimal.TryParse(s.Substring(1), out v2))
                {
                    // For '>' set the value to hide/disable only when the value is less than the specified value. 
                    if ((sValue.StartsWith(">")))
                    {
                        if (v1 > v2)
                        {
                            sValue = value.ToString();
                        }
                    }

                    //For '<' set the value to hide/disable only when the value is more than the specified value. 
                    if (sValue.StartsWith("<"))
                    {
                        if (v1 < v2)
                        {
                            sValue = value.ToString();
                        }
                    }
                }

                if (sValue.Trim().ToUpper().Equals(value.ToString().ToUpper().Trim()) || (sValue == "{BLANK}" && (value != null && value != System.DBNull.Value && !(value is Skip) && value.ToString() != "")) || (sValue == "null" && value.ToString() == "-99999"))
                {
                    blnExec = false;

                    // There is no need to do anything to the controls, events were firing and clearing DW*'s that 
                    // had just been laid in. Clearing the value may fire validation which we dont want because we 
                    // want to save invalid data. Otherwise we would simply clear and then set an error provider error.
                    if (blnJustDisable) // we are disabling the control
                    {
                        if (ctr.Enabled || dw.mBlnLoadingDataFromParentControl)
                        {
                            ctr.Enabled = false;
                            foreach (Control control in ControlHelper.GetControls(ctr))
                            {
                                ValidationiProvider.MySetError(dw.errProvider, control, "");
                            }
                        }
                    }
                    else
                    {
                        if (ctr.Visible || dw.mBlnLoadingDataFromParentControl)
                            ctr.Visible = false;
                    }

                    // Exit from the loop bcz we want to either hide or disable no need to move furthur.
                    break;
                }
            }

            if (blnExec)
            {
                if (blnJustDisable)
                {
                    if (!ctr.Enabled || dw.mBlnLoadingDataFromParentControl)
                        ctr.Enabled = true;
                }
                else
                {
                    if (!ctr.Visible || dw.mBlnLoadingDataFromParentControl)
                        ctr.Visible = true;
                }
            }


        }

        /// <summary>
        /// Resets the control.
        /// </summary>
        /// <param name="ctr">The CTR.</param>
        public static void ResetControl(Control ctr)
        {
            
            if (ctr is TextBoxSearch)
            {
                // after filling in a default value, the value disappeared and a search result was wanted.
                if (((TextBoxSearch)ctr).SelectedKey != null)
                    ((TextBoxSearch)ctr).SelectedKey = null;
                ((TextBoxSearch)ctr).Text = "";
                ((TextBoxSearch)ctr).ResetSearchPage();
            }
            else if (ctr is DrawingToolControl)
            {
                // don't reset this control - Cant destory on a parent's unloading. User Based Events only.
                return;
            }
            else if (ctr is IDWControl)
            {
                if (ctr is HybridRepeatingView)
                {
                    ((HybridRepeatingView)ctr).LinkedDataGridDataGrid = null;
                }
                IDWControl ctrInst = ctr as IDWControl;
                ctrInst.ResetDisplayValue();
            }
            else if (ctr is Infragistics.Win.UltraWinChart.UltraChart)
            {
                if (ctr.Dock == System.Windows.Forms.DockStyle.Fill)//chart form
                {
                    DataWindow dw = FindParentDataWindow(ctr);
                    //resize chart
                    dw.ultraChart_MouseDoubleClick(ctr, null);
                }
                ctr.Visible = false;
            }
            else if (ctr is System.Windows.Forms.NumericUpDown)
            {
                ((System.Windows.Forms.NumericUpDown)ctr).Value = ((System.Windows.Forms.NumericUpDown)ctr).Minimum;
            }
            else if (ctr is Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker.MultiSelectDropDown)
            {
                // 51968 - nothing to reset here
            }
            else if (ctr is ComboBox)
            {
                if (((ComboBox)ctr).Items.Count == 0 || FindParentDataWindow(ctr).IsComboBoxOutOfDate(ctr as ComboBox))
                {
                    DataWindow dw = FindParentDataWindow(ctr);
                    dw.mHashDataSets.ClearLookupStore();

                    //If the combo box is not populated, then PopulateCombo was not called. call it now.
                    PopulateCombo((ComboBox)ctr);
                }
                if (((ComboBox)ctr).Text != "")
                {
                    ((ComboBox)ctr).SelectedItem = null;
                    ((ComboBox)ctr).Text = "";
                }
                MarkComboAsUnloaded((ComboBox)ctr);
            }
            else if (ctr is MetadataTreeView)
            {

                //We will never have an empty value. Instead we will populate the General node in the tree.
                DataWindow dw = FindParentDataWindow(ctr);
                string metadata;
                metadata = dw.fieldInfoProvider.GetNodesMetadata(ctr);
                ((MetadataTreeView)ctr).DeserializeMetadata(metadata);

                if (((MetadataTreeView)ctr).Nodes.Count > 0)
                {
                    ((MetadataTreeView)ctr).SelectedNode = ((MetadataTreeView)ctr).Nodes[0];
                }

                ((MetadataTreeView)ctr).CollapseAll();

                //Race 9181- give the control focus only if its the main DW
                if (dw.fieldInfoProvider.GetMainDWTree(ctr))
                {
                    dw.SwitchFocus(ctr, ctr);
                }
            }
            else if (ctr is ReportViewerCtr)
            {
                //reset the RTF viewer - so next time it shows the new one
                ((Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ReportViewer.ReportViewerCtr)ctr).ClearControl();
            }
            else if (ctr is System.Windows.Forms.GroupBox || ctr is UltraGroupBox)
            {
                // do nothing. Actually we shouldnt get here.
                return;
            }
            else if (ctr is System.Windows.Forms.RadioButton)
            {
                ((System.Windows.Forms.RadioButton)ctr).Checked = false;
            }
            else if (ctr is CheckBox)
            {
                ((CheckBox)ctr).Checked = false;
            }
            else if (ctr is UltraDateTimeEditor)
            {
                ((UltraDateTimeEditor)ctr).Value = (object)null;
            }
            else if (ctr is System.Windows.Forms.DataGrid)
            {
                if (((DataGrid)ctr).TableStyles.Count > 0)
                {
                    foreach (object dgColumn in ((DataGrid)ctr).TableStyles[0].GridColumnStyles)
                    {
                        if (dgColumn is DataGridBrowserColumn)
                        {//clear the linked SearchGOTOControl
                            DataGridBrowserColumn dgbc = (DataGridBrowserColumn)dgColumn;
                            //reset any linked search controls
                            dgbc.ResetSearch();
                        }
                    }
                }
            }
            else if (ctr is Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr)
            {
                Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr pcp =
                    (Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr)ctr;

                //RaceID: 59008 populate by Procedure Mapping setting
                pcp.ResetPicker();
            }
            else if (ctr is AppointmentCalendarCtr)
            {
                AppointmentCalendarCtr acc = (AppointmentCalendarCtr)ctr;
                acc.ResetData();
            }
            // May need more of these in the future
            else if (ctr is CheckBox || ctr is Button || ctr is System.Windows.Forms.Label || ctr is System.Windows.Forms.Panel || ctr is System.Windows.Forms.WebBrowser||ctr is ChromiumWebBrowserControl)
            {
            }
            else
            {
                ctr.ResetText();
            }
        }

        /// <summary>
        /// If the combobox is already populated. Clear it first
        /// </summary>
        ///<param name="cbxSrc"></param>
        public static void DoPopulateMultiDropDown(MultiSelectDropDown cbxSrc, DataSetStore dataSets, bool blnRealFlag, DataWindow dw, object keyToInclude)
        {
            string lookupDataSet = dw.fieldInfoProvider.GetLookupDataSet(cbxSrc);
            string lookupDataTable = dw.fieldInfoProvider.GetLookupDataTable(cbxSrc);
            string lookupDesc = dw.fieldInfoProvider.GetLookupDesc(cbxSrc);
            string lookupID = dw.fieldInfoProvider.GetLookupID(cbxSrc);
            string lookupSortField = dw.fieldInfoProvider.GetLookupSortField(cbxSrc);

            dw.LoadFilterDependentControls(cbxSrc);
          
            //See if you need to filter the combo
            string lookupFilterField = dw.fieldInfoProvider.GetLookupFilterField(cbxSrc);
            string lookupFilterValue = dw.fieldInfoProvider.GetLookupFilterValue(cbxSrc);
            //see if it has moreMappings
            string strMoreMappings = dw.fieldInfoProvider.GetMoreMappingsCb(cbxSrc);
            string strDispFormat = dw.fieldInfoProvider.GetDisplayFormatCb(cbxSrc);


            if (TypeHelper.IsNullOrEmpty(lookupDataSet, lookupDataTable, lookupDesc, lookupID))
            {
                if (!blnRealFlag)
                {
                    throw new Exception("Lookup table fields are not mapped");
                }
                return;
            }

            DataTable comboDS = null;

            if (memLookupOfDtResultsForCbxsWithFilters == null)
            {
                memLookupOfDtResultsForCbxsWithFilters = new Dictionary<string, DataTable>();
                RISDataStore.getInstance().LookupTableChanged += new RISDataStore.LookupTableChangedHandler(ControlHelper_LookupTableChanged);
            }
            string key = "";//this is the key for all combos with the same data to be reused in multiple dws on the same 
            //form. eg 2 search windows on a single form on a single dlog or tab
            if (lookupFilterField != null && lookupFilterValue != null && lookupFilterField.Length > 0 && lookupFilterValue.Length > 0)
            {
                object isRequiredObj = dw.validationiProvider1.GetIsRequired(cbxSrc);
                if (isRequiredObj == null) isRequiredObj = "";

                key = getKey(lookupDataSet, lookupDataTable, lookupDesc, lookupID, lookupSortField, isRequiredObj.ToString(), GetLookupFilterValue(dw, cbxSrc, lookupFilterValue), lookupFilterField);
                if (keyToInclude != null)
                    key += keyToInclude;
                if (memLookupOfDtResultsForCbxsWithFilters.ContainsKey(key))
                {
                    comboDS = memLookupOfDtResultsForCbxsWithFilters[key];
                    if (lookupDesc == lookupID && comboDS.Columns.Contains(lookupDesc + "_tmp"))
                    {
                        lookupDesc = lookupDesc + "_tmp";
                    }
                }
            }

            if (comboDS == null || comboDS.Rows.Count == 0)
            {
                comboDS = GetDenormilizedComboBoxDS(dw, cbxSrc, cbxSrc, dataSets, keyToInclude, ref lookupSortField, ref lookupDesc);

                if (comboDS.Rows.Count > 0 && comboDS.Rows[0][0].ToString().Equals(string.Empty))
                    comboDS.Rows.RemoveAt(0);
                if (key.Length > 0)
                {
                    memLookupOfDtResultsForCbxsWithFilters[key] = comboDS;
                }
            }
            bool blnIsAlreadyTheSame = false;
            if (comboDS != null)
            {
                // Perf - just because the DataSource is the same does not mean we need to update at all. If the resulting dt is the same
                // then we dont need to re-layout / re-referesh

                if (cbxSrc.DataSource != null)
                {
                    if (((System.Data.DataView)cbxSrc.DataSource).Table == comboDS)
                    {
                        SetSelectedItems(cbxSrc, dataSets, blnRealFlag, dw, keyToInclude, dw.fieldInfoProvider.GetDataSet(cbxSrc), dw.fieldInfoProvider.GetDataTable(cbxSrc), dw.fieldInfoProvider.GetField(cbxSrc), lookupID, lookupDesc);
                        return;
                    }
                }

                cbxSrc.SuspendLayout();

                if (cbxSrc.DataSource != null)
                {
                    DataTable origDS = ((DataView)(cbxSrc.DataSource)).Table;
                    blnIsAlreadyTheSame = AreTablesTheSame(origDS, comboDS);
                }

                if (!blnIsAlreadyTheSame)
                {
                    cbxSrc.DataSource = new DataView(comboDS);
                }
                try
                {
                    cbxSrc.DisplayMember = lookupDesc;
                }
                catch (Exception ex)
                {
                    //cover up deficiencies in vs2008 designer - it does not allow us to lock down the 
                    //underlaying dt without having the designer crash the file... agh
                    throw new Exception("The column '" + lookupDataSet + "." + lookupDataTable + "." + lookupID + "' no longer exists.", ex);
                }
                try
                {
                    cbxSrc.ValueMember = lookupID;
                }
                catch (Exception ex)
                {
                    //cover up deficiencies in vs2008 designer - it does not allow us to lock down the 
                    //underlaying dt without having the designer crash the file... agh
                    throw new Exception("The column '" + lookupDataSet + "." + lookupDataTable + "." + lookupID + "' no longer exists.", ex);
                }
                if (comboDS.Rows.Count > 1000)
                {
                    VSDebug.WriteLine(string.Format("*** Warning performance combo box with {0} rows (too many). In DW {1}, combobox {2}", comboDS.Rows.Count, dw.Name, cbxSrc.Name));
                }
                cbxSrc.ResumeLayout();
            }
            string dataSet = dw.fieldInfoProvider.GetDataSet(cbxSrc);
            string dataTable = dw.fieldInfoProvider.GetDataTable(cbxSrc);
            string dataField = dw.fieldInfoProvider.GetField(cbxSrc);


            SetSelectedItems(cbxSrc, dataSets, blnRealFlag, dw, keyToInclude, dataSet, dataTable, dataField, lookupID, lookupDesc);
        }

        private static void SetSelectedItems(MultiSelectDropDown cbxSrc, DataSetStore dataSets, bool blnRealFlag, DataWindow dw, object keyToInclude, string dataSet, string dataTable, string dataField, string ValueMember, string DisplayMember)
        {
            cbxSrc.ClearSelection();
            DataTable dt = null;
            DataSet ds = DataTableHelper.GetDataSet(dataSet, dataTable, dataSets);
            if (dataSet.Equals("SiteSpecificLookup"))
            {
                dt = ds.Tables[0];
            }
            else
            {
                dt = ds.Tables[dataTable];
            }
            dt.DefaultView.AllowNew = false;

            string filterField = dw.fieldInfoProvider.GetFilterField(cbxSrc);
            string filterValue = dw.fieldInfoProvider.GetFilterValue(cbxSrc);

            // This fixes filtering of labs based on the visit number
            filterValue = dw.ResolveFilterValue(filterValue);

            string filterString = "";
            if (!TypeHelper.IsNullOrEmpty(filterValue, filterField))
            {

                if (dw.fieldInfoProvider.GetFilterValueLookupTable(cbxSrc).Length > 0)
                {
                    DataSet ds1 = (DataSet)dataSets[dw.fieldInfoProvider.GetFilterValueLookupTable(cbxSrc)];
                    DataRow[] codeRows = ds1.Tables[0].Select("CODE = '" + Velneto.RISr2.UI.Utils.UtilsLib.EscapeChars(filterValue.ToString()) + "'");
                    if (codeRows.Length > 0)
                        filterValue = codeRows[0][ds1.Tables[0].PrimaryKey[0]].ToString();
                }

                filterString = TypeHelper.GetFilterString(filterField, filterValue, dt, dw.CurrentPPSKey, dw.CurrentSpsID);
            }
            else
            {
                filterString = TypeHelper.GetFilterString(filterField, filterValue, dt, dw.CurrentPPSKey, dw.CurrentSpsID);
            }

            // 88641 If the combo box already shows this data table with the same RowFilter, there is no need to check the items again.
            if (cbxSrc.DataSource == null
                || ((System.Data.DataView)cbxSrc.DataSource).Table != dt
                || ((System.Data.DataView)cbxSrc.DataSource).RowFilter != filterString)
            {
                DataView dv = null;
                if (filterString.Length > 0)
                {
                    dv = new System.Data.DataView(dt, filterString, "", System.Data.DataViewRowState.CurrentRows);
                }
                else
                {
                    dv = dt.DefaultView;
                }

                foreach (DataRow dr in dv.ToTable().Rows)
                {
                    object itemValue = dr[dataField];
                    if (itemValue != System.DBNull.Value)
                    {
                        string itemDisplay = String.Empty;
                        if (cbxSrc.DataSource is DataView)
                        {
                            DataView masterDv = cbxSrc.DataSource as DataView;
                            DataRow[] oRows = masterDv.ToTable().Select(ValueMember + " = '" + dr[dataField] + "'");
                            // race 66880: this happens sometimes but its not a terrible error - just pass if it is not found...
                            if (oRows.Length > 0)
                            {
                                itemDisplay = oRows[0][DisplayMember].ToString();
                            }

                            int itemIndex = cbxSrc.GetItemIndexByValueAndDisplay(itemDisplay, itemValue);
                            if (itemIndex >= 0)
                            {
                                cbxSrc.SetItemChecked(itemIndex, true);
                            }
                        }
                    }
                }
            }
            cbxSrc.UpdateText();
        }

        public static void DoPopulateCombo(ComboBox cbxSrc, DataSetStore dataSets, bool blnRealFlag)
        {
            DataWindow dw = FindParentDataWindow(cbxSrc);
            if (dw == null)
                return;
            DoPopulateCombo(cbxSrc, dataSets, blnRealFlag, dw);
        }
        public static void DoPopulateCombo(ComboBox cbxSrc, DataSetStore dataSets, bool blnRealFlag, DataWindow dw)
        {
            DoPopulateCombo(cbxSrc, dataSets, blnRealFlag, dw, null);
        }
        /// <summary>
        /// If the combobox is already populated. Clear it first
        /// </summary>
        /// <param name="cbxSrc"></param>
        /// <param name="blnRealFlag"></param>
        public static void DoPopulateCombo(ComboBox cbxSrc, DataSetStore dataSets, bool blnRealFlag, DataWindow dw, object keyToInclude)
        {
            if(controlsInDoPopulateCombo.Contains(cbxSrc))
            {
                return;
            }
            controlsInDoPopulateCombo.Add(cbxSrc);
            try
            {
                int outIndex;
                bool outIsActive = false;
                
                if (!((Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Combobox)cbxSrc).AllowDefaultsToAddInactiveItems)
                {
                    if (dw != null)
                    {
                        DataTableHelper.GetValueFromDataSetImp(cbxSrc, dw, dw.mHashDataSets, 0, out outIndex, /* getIsActive   */ true, out outIsActive);
                    }
                    if (outIsActive)
                        keyToInclude = null;
                }

                if (dataSets == null || dataSets.Count == 0)
                {
                    dataSets = dw.mHashDataSets;
                }

                // Conditionally normalize the combo-box when we detect
                // that the lookup table links specifies a data table that
                // actually lives in a separate data-set
                string lookupDataSet = dw.fieldInfoProvider.GetLookupDataSet(cbxSrc);
                string lookupDataTable = dw.fieldInfoProvider.GetLookupDataTable(cbxSrc);
                string lookupDesc = dw.fieldInfoProvider.GetLookupDesc(cbxSrc);
                string lookupID = dw.fieldInfoProvider.GetLookupID(cbxSrc);
                string lookupSortField = dw.fieldInfoProvider.GetLookupSortField(cbxSrc);

                dw.LoadFilterDependentControls(cbxSrc); //lookupFilterField='<SITE_PROCEDURE_CATEGORY_NAME_FILTER>'   lookupFilterValue='{c:cbxProcedureCatName}'

                //See if you need to filter the combo
                string lookupFilterField = dw.fieldInfoProvider.GetLookupFilterField(cbxSrc);
                string lookupFilterValue = dw.fieldInfoProvider.GetLookupFilterValue(cbxSrc);
                //see if it has moreMappings
                string strMoreMappings = dw.fieldInfoProvider.GetMoreMappingsCb(cbxSrc);
                string strDispFormat = dw.fieldInfoProvider.GetDisplayFormatCb(cbxSrc);
                bool isRequired = dw.validationiProvider1.GetIsRequired(cbxSrc);

                //Added RealFlag purely to facilitate unit testing. Disabling to control during error checking.
                ComboBox realCombo = cbxSrc;
                if (!blnRealFlag)
                {
                    realCombo = new System.Windows.Forms.ComboBox();
                }

                if (TypeHelper.IsNullOrEmpty(lookupDataSet, lookupDataTable, lookupDesc, lookupID))
                {
                    if (!blnRealFlag)
                    {
                        throw new Exception("Lookup table fields are not mapped");
                    }
                    return;
                }

                DataTable comboDS = null;

                //performance tweak: many combos with the same data and same filtering can use the result from the lookup
                //instead of re-computing the data from scratch
                if (memLookupOfDtResultsForCbxsWithFilters == null)
                {
                    memLookupOfDtResultsForCbxsWithFilters = new Dictionary<string, DataTable>();
                    RISDataStore.getInstance().LookupTableChanged += new RISDataStore.LookupTableChangedHandler(ControlHelper_LookupTableChanged);
                }
                string key = "";//this is the key for all combos with the same data to be reused in multiple dws on the same 
                //form. eg 2 search windows on a single form on a single dlog or tab
                if (lookupFilterField != null && lookupFilterValue != null && lookupFilterField.Length > 0 && lookupFilterValue.Length > 0)
                {
                    //look for the comboSet - is it here already?
                    object isRequiredObj = dw.validationiProvider1.GetIsRequired(cbxSrc);
                    if (isRequiredObj == null) isRequiredObj = "";

                    key = getKey(lookupDataSet, lookupDataTable, lookupDesc, lookupID, lookupSortField, isRequiredObj.ToString(), GetLookupFilterValue(dw, cbxSrc, lookupFilterValue), lookupFilterField);//use all the stuff as keys in a key to get a lookup table of the right datasets.
                    //if there's a currently selected value in the DataSet, add it to the key
                    if (keyToInclude != null)
                        key += keyToInclude;
                    if (memLookupOfDtResultsForCbxsWithFilters.ContainsKey(key))
                    {
                        comboDS = memLookupOfDtResultsForCbxsWithFilters[key];
                        if (lookupDesc == lookupID && comboDS.Columns.Contains(lookupDesc + "_tmp"))
                        {
                            lookupDesc = lookupDesc + "_tmp";
                        }
                    }
                }
                if (comboDS == null || comboDS.Rows.Count == 0)
                {
                    comboDS = GetDenormilizedComboBoxDS(dw, cbxSrc, realCombo, dataSets, keyToInclude, ref lookupSortField, ref lookupDesc);
                    if (key.Length > 0)
                    {
                        memLookupOfDtResultsForCbxsWithFilters[key] = comboDS;
                    }
                }
                bool blnIsAlreadyTheSame = false;
                if (comboDS != null)
                {
                    // Perf - just because the DataSource is the same does not mean we need to update at all. If the resulting dt is the same
                    // then we dont need to re-layout / re-referesh

                    if (realCombo.DataSource != null)
                    {
                        if (((System.Data.DataView)realCombo.DataSource).Table == comboDS)
                        {
                            return;
                        }
                    }

                    realCombo.SuspendLayout();
                    try
                    {
                        realCombo.DisplayMember = lookupDesc;
                    }
                    catch (Exception ex)
                    {
                        //cover up deficiencies in vs2008 designer - it does not allow us to lock down the 
                        //underlaying dt without having the designer crash the file... agh
                        throw new Exception("The column '" + lookupDataSet + "." + lookupDataTable + "." + lookupID + "' no longer exists.", ex);
                    }
                    try
                    {
                        realCombo.ValueMember = lookupID;
                    }
                    catch (Exception ex)
                    {
                        //cover up deficiencies in vs2008 designer - it does not allow us to lock down the 
                        //underlaying dt without having the designer crash the file... agh
                        throw new Exception("The column '" + lookupDataSet + "." + lookupDataTable + "." + lookupID + "' no longer exists.", ex);
                    }


                    if (realCombo.DataSource != null)
                    {
                        DataTable origDS = ((DataView)(realCombo.DataSource)).Table;
                        blnIsAlreadyTheSame = AreTablesTheSame(origDS, comboDS);
                    }

                    if (!blnIsAlreadyTheSame)
                    {
                        realCombo.DataSource = new DataView(comboDS);
                    }
                    if (comboDS.Rows.Count > 1000)
                    {
                        VSDebug.WriteLine(string.Format("*** Warning performance combo box with {0} rows (too many). In DW {1}, combobox {2}", comboDS.Rows.Count, dw.Name, cbxSrc.Name));
                    }
                    realCombo.ResumeLayout();
                }

                bool allowAutoSizeDropDownOnLargeDataSets = false;
                if (dw.dwc != null)
                {
                    if (dw.dwc.mLimitedItemsForLoad != null)
                        allowAutoSizeDropDownOnLargeDataSets = true;
                }

                if (!blnIsAlreadyTheSame && !allowAutoSizeDropDownOnLargeDataSets)
                {
                    bool hasitems = false;
                    hasitems = cbxSrc.DataSource != null && cbxSrc.DisplayMember != null && cbxSrc.DisplayMember != "";

                    int maxWidthFound = 0; // (Fix)
                    int instWidth;
                    int scrollBarOffset = 0;
                    if (cbxSrc.Items.Count > cbxSrc.MaxDropDownItems)
                    {
                        scrollBarOffset += System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
                    }

                    string itmString = "";
                    if (GraphicsObjectForMainWindow != null) // happens in the designer because doing the populate and not the insert flag.. thats just a fast lightweight fix, not worth engineering effort
                    {
                        //AutoSize DropDownWidth
                        int minCharCount = 3;
                        try
                        {
                            int xWidth = (int)GraphicsObjectForMainWindow.MeasureString("X", cbxSrc.Font).Width;
                            minCharCount = cbxSrc.DropDownWidth / xWidth;
                        }
                        catch { }

                        for (int i = 0; i < cbxSrc.Items.Count; i++)
                        {
                            itmString = "";
                            if (comboDS != null)
                            {
                                // Else we can get the data more directly.. and more performantly
                                if (comboDS.Rows[i].IsNull(cbxSrc.DisplayMember))
                                {
                                    itmString = "";
                                }
                                else
                                {
                                    if (comboDS.Rows[i][cbxSrc.DisplayMember] is string)
                                    {
                                        itmString = (string)comboDS.Rows[i][cbxSrc.DisplayMember];
                                    }
                                    else
                                    {
                                        itmString = comboDS.Rows[i][cbxSrc.DisplayMember].ToString();
                                    }
                                }
                            }
                            else if (cbxSrc.Items[i] is System.Data.DataRowView)
                            {
                                System.Data.DataRow rowItem = ((System.Data.DataRowView)cbxSrc.Items[i]).Row;
                                if (rowItem.Table.Columns.Contains(cbxSrc.DisplayMember))
                                {
                                    if (rowItem[cbxSrc.DisplayMember] is string)
                                    {
                                        itmString = (string)rowItem[cbxSrc.DisplayMember];
                                    }
                                    else
                                    {
                                        itmString = rowItem[cbxSrc.DisplayMember].ToString();
                                    }
                                }
                            }
                            else
                            {
                                if (cbxSrc.Items[i] != null) itmString = cbxSrc.Items[i].ToString();
                            }

                            if (itmString.Length > minCharCount)
                            {
                                instWidth = (int)GraphicsObjectForMainWindow.MeasureString(itmString,
                                    cbxSrc.Font).Width + 3;
                                if (instWidth > maxWidthFound)
                                    maxWidthFound = instWidth;
                            }
                        }

                        maxWidthFound += scrollBarOffset;
                        cbxSrc.DropDownWidth = (maxWidthFound < cbxSrc.Width) ? cbxSrc.Width : maxWidthFound;  //Fix Defect #10893
                    }
                }
            }
            finally
            {
                controlsInDoPopulateCombo.Remove(cbxSrc);
            }
        }

        private static bool AreTablesTheSame(DataTable prev, DataTable dt)
        {
            bool areEqual = true; //assume they are equal because of short-circuit
            if (prev != dt)
            {
                if (prev.Rows.Count == dt.Rows.Count)
                {
                    for (int r = 0; r < dt.Rows.Count; r++)
                    {
                        DataRow rNew = dt.Rows[r];
                        DataRow rOld = prev.Rows[r];
                        if (rNew.RowState != rOld.RowState)
                        {
                            areEqual = false;
                            break;
                        }
                        if (rNew.RowState == DataRowState.Deleted)
                            continue; //both deleted state - move on
                        if (r == 0)
                        {//ulimately you dont need to do this every time if the lengths on first are the same
                            if (rNew.ItemArray.Length != rOld.ItemArray.Length)
                            {
                                areEqual = false;
                                break;
                            }
                        }
                        for (int c = 0; c < rNew.ItemArray.Length; c++)
                        {
                            if (!rNew.ItemArray[c].Equals(rOld.ItemArray[c]))
                            {
                                areEqual = false;
                                break;
                            }
                        }
                        if (!areEqual) break;
                    }
                }
                else
                {
                    areEqual = false;
                }
            }
            return areEqual;
        }

        static void ControlHelper_LookupTableChanged(List<string> lookups)
        {
            memLookupOfDtResultsForCbxsWithFilters = new Dictionary<string, DataTable>();
        }

        static DataTable ReduceDataSetBasedOnActiveAndFilters(Control srcControl, DataWindow dw, DataSet dSet, string dataTable, string fieldValue, string lookupFilterField, string lookupFilterValue, DataSetStore dataSets, object keyToInclude, string[] columnsToInclude)
        {
            DataTable dt = null;
            string addExtraConstraint = ""; // if we decrease the set because there is a keyToInlclude, we may have to add the idx back

            if (keyToInclude != null)
            {
                if (keyToInclude.ToString().Length > 0)
                {

                    if (dSet.Tables[dataTable].Columns.Contains(fieldValue))
                    {
                        addExtraConstraint = fieldValue + " = ";
                        // quotes for strings, no quotes for none
                        if (dSet.Tables[dataTable].Columns[fieldValue].DataType == typeof(string)
                            || dSet.Tables[dataTable].Columns[fieldValue].DataType == typeof(DateTime))
                        {
                            addExtraConstraint += "'{0}'";
                        }
                        else
                        {
                            addExtraConstraint += "{0}";
                        }
                        addExtraConstraint = string.Format(addExtraConstraint, keyToInclude.ToString());
                    }
                }
            }

            if (dSet.Tables[dataTable].Columns.Contains("ACTIVE"))
            {
                dt = dSet.Clone().Tables[dataTable];
                DataSetStore.DataTableOnlyKeepColumns(dt, columnsToInclude);
                dt.ParentRelations.Clear();
                if (addExtraConstraint.Length == 0)
                {
                    dt.DataSet.Merge(dSet.Tables[dataTable].Select("ACTIVE = 'Y'"), false, MissingSchemaAction.Ignore);
                }
                else
                {
                    dt.DataSet.Merge(dSet.Tables[dataTable].Select(addExtraConstraint + " OR ACTIVE = 'Y'"), false, MissingSchemaAction.Ignore);
                }

            }
            else
            {
           
                dt = DataSetStore.DTCopyWithoutRel(dSet.Tables[dataTable], columnsToInclude);
            }

            // At certain points, we need to have linked lists of objects where there is filter dependance on another control. Ei In a 
            // Case, once we select the Absite Category, then the SubSite list may change. 

            if (lookupFilterField != null && lookupFilterField.Length > 0)
            {
                string finalLookupFilterValue = GetLookupFilterValue(dw, srcControl, lookupFilterValue);
                DataTable resultDt = dt.Clone();
                string filterString = TypeHelper.GetFilterString(lookupFilterField, finalLookupFilterValue, dt, dw.CurrentPPSKey, dw.CurrentSpsID);
  
                resultDt.BeginLoadData();
                if (finalLookupFilterValue != null && finalLookupFilterValue.Length > 0)
                {
                    try
                    {
                    foreach (DataRow dr in dt.Select(filterString))
                    {
                        resultDt.LoadDataRow(dr.ItemArray, true);
                    }
                    }
                    catch
                    {
                        VSDebug.WriteLine("Error During perfoming Select statement : " + filterString);
                    }
                }
                resultDt.EndLoadData();
                dt = resultDt;
            }
            return dt;
        }

        private static string GetLookupFilterValue(DataWindow dw, Control srcControl, string lookupFilterValue)
        {
            string tmpLookupFilterValue = lookupFilterValue;
            string resolveValue = string.Empty;

            while (tmpLookupFilterValue != null && tmpLookupFilterValue.ToString().Contains("{c:"))
            {
                string lookupFilterFieldCtrName = tmpLookupFilterValue.ToString().Substring(tmpLookupFilterValue.ToString().IndexOf("{c:") + 3,
                    tmpLookupFilterValue.ToString().IndexOf('}') - tmpLookupFilterValue.ToString().IndexOf("{c:") - 3);
                System.Windows.Forms.Control lookupFilterFieldCtr = FindControlByName(lookupFilterFieldCtrName, dw);
                resolveValue += tmpLookupFilterValue.Substring(0, tmpLookupFilterValue.ToString().IndexOf("{c:"));
                if (tmpLookupFilterValue.ToString().Length == tmpLookupFilterValue.ToString().IndexOf('}') + 1)
                {
                    tmpLookupFilterValue = tmpLookupFilterValue.ToString()
                        .Substring(tmpLookupFilterValue.ToString().IndexOf('}'), tmpLookupFilterValue.ToString().Length - tmpLookupFilterValue.ToString().IndexOf('}') - 1);
                }
                else
                {
                    tmpLookupFilterValue = tmpLookupFilterValue.ToString()
                        .Substring(tmpLookupFilterValue.ToString().IndexOf('}') + 1, tmpLookupFilterValue.ToString().Length - tmpLookupFilterValue.ToString().IndexOf('}') - 1);
                }
                if (lookupFilterFieldCtr == null)
                {
                    MessageBoxCS.Show(string.Format("Unable to find control for lookup filter field value\r\n" +
                        "DW:{0}\r\nError in the control: {1}\r\nFilterFieldValue:{2}", dw.Name, srcControl.Name, tmpLookupFilterValue), "DataWindow Designer Error");
                    tmpLookupFilterValue = null;
                }
                else
                {
                    object value = GetValueFromControl(lookupFilterFieldCtr);
                    if (value != null)
                    {
                        // add special tweak to filter a person lookup based on a resource filter - called '.ToPersonKey}' at end of the setting
                        if (lookupFilterValue.ToUpper().EndsWith(".TOPERSONKEY}"))
                        {
                            decimal resourceRoleKey = 0;
                            if (decimal.TryParse(value.ToString(), out resourceRoleKey))
                            {
                                PersonResource pr = new PersonResource();
                                pr = (PersonResource)RISDataStore.getInstance().getLookupTable(pr.DataSetName);
                                resolveValue += pr.RESOURCE_ID.FindByRESOURCE_ID_KEY(resourceRoleKey).PERSON_KEY.ToString();
                            }
                            else
                            {
                                resolveValue += "null"; // no match will be found on the filter string 
                            }
                        }
                        else
                        {
                            resolveValue += value.ToString();
                        }
                    }
                    else
                    {
                        resolveValue += "null"; // no match will be found on the filter string 
                    }
                }
            }
            if (resolveValue != string.Empty)
            {
                resolveValue += tmpLookupFilterValue;
                tmpLookupFilterValue = resolveValue;
            }
            return tmpLookupFilterValue;
        }

        /// <summary>
        /// Gets the denormilized combo box DS. - Remove this Method and use Lookup Provider
        /// </summary>
        /// <param name="cbxSrc">The CBX SRC.</param>
        /// <param name="dataSets">The data sets.</param>
        /// <returns></returns>
        private static DataTable GetDenormilizedComboBoxDS(DataWindow dw, ComboBox cbxSrc, ComboBox cbxDst, DataSetStore dataSets, object keyToInclude, ref string sortField, ref string fieldDisplay)
        {
            //RADAR: The business rule here is to allow caching of values based on the 
            //RACE 987 cache on Lookup table
            string lookupDataSet = dw.fieldInfoProvider.GetLookupDataSet(cbxSrc);
            string lookupDataTable = dw.fieldInfoProvider.GetLookupDataTable(cbxSrc);
            string lookupID = dw.fieldInfoProvider.GetLookupID(cbxSrc);
            bool isRequired = dw.validationiProvider1.GetIsRequired(cbxSrc);
            bool bAddedRow = false;

            if (TypeHelper.IsNullOrEmpty(sortField))
            {
                sortField = "na";
            }

            string lookupFilterField = dw.fieldInfoProvider.GetLookupFilterField(cbxSrc);
            string lookupFilterValue = dw.fieldInfoProvider.GetLookupFilterValue(cbxSrc);
            string strMoreMappings = dw.fieldInfoProvider.GetMoreMappingsCb(cbxSrc);
            string strDispFormat = dw.fieldInfoProvider.GetDisplayFormatCb(cbxSrc);
            string lookupSortOrder = dw.fieldInfoProvider.GetLookupSortOrder(cbxSrc);

            const string keyPrefix = "cbx-"; // prefix for combo box cache keys

            string key = "";
            DateTime lookupUpdateTime = RISDataStore.getInstance().getLookupTableLastUpdated(lookupDataSet);

            if (lookupDataSet == "SiteSpecificLookup")
            {
                lookupUpdateTime = RISDataStore.getInstance().getLookupTableLastUpdated(lookupDataTable);
            }

            if ((lookupFilterField == null || (lookupFilterField.Length == 0 && strMoreMappings.Length < 1)))
            {
                key  = keyPrefix + getKey(lookupDataTable, lookupID, isRequired.ToString()[0].ToString(), fieldDisplay, sortField, lookupSortOrder);
                if (keyToInclude != null)
                    key += keyToInclude.ToString();
                if(CacheImplementation.SimpleCache.getInstance().Contains(key) &&
                       CacheImplementation.SimpleCache.getInstance().Contains((key + "_up")))
                {
                    if (lookupUpdateTime.Equals((DateTime)CacheImplementation.SimpleCache.getInstance()[(key + "_up")]) && lookupUpdateTime != DateTime.MinValue )
                    {                        
                        DataTable cache = (DataTable) CacheImplementation.SimpleCache.getInstance()[key];
                        if(cache.DataSet != null)
                        {
                            cache.DataSet.EnforceConstraints = false;
                        }
                        return cache.Copy();
                    }
                }
            }
            DataSet lookupTable = DataTableHelper.GetDataSet(lookupDataSet, lookupDataTable, dataSets);
            if (lookupDataSet.ToUpper().Equals(TablesAndFields.SITE_SPECIFIC_LOOKUP_DATASET_NAME.ToUpper()))
            {
                lookupDataSet = lookupDataTable;
                lookupDataTable = "LOCAL_LOOKUPTABLE";
            }
            if (lookupTable != null)
            {

                string[] columnsToInclude;
                if (lookupFilterField == "<FreeForm>") // This means we will copy everything in the data
                {
                    //need to get all columns
                    List<string> allColumns = new List<string>();
                    foreach (DataColumn col in lookupTable.Tables[lookupDataTable].Columns)
                    {
                        allColumns.Add(col.ToString());
                    }
                    columnsToInclude = allColumns.ToArray();

                }
                else
                {
                    columnsToInclude = new string[] { fieldDisplay, lookupID, sortField, lookupFilterField };
                }

                // Handle "ACTIVE" elements - none active come out at the top
                // Handle "lookup filtering" often one combo depends on the cascasding value of another.
                DataTable comboDS = ReduceDataSetBasedOnActiveAndFilters(cbxSrc, dw, lookupTable, lookupDataTable, lookupID, lookupFilterField, lookupFilterValue, dataSets, keyToInclude, columnsToInclude);

                if (strMoreMappings.Length > 0)
                {
                    // multiple fields
                    // recompose because there are multiple sortfields..
                    // A small set of data is necessary
                    string dispFormat = strDispFormat;
                    String[] mappings = (lookupDataSet + "." + lookupDataTable + "." + fieldDisplay + "..," + strMoreMappings).Split(new char[] { ',' });

                    DataTable dt = new DataTable();
                    dt.Columns.Add(lookupID);
                    if (sortField != "na" && sortField != fieldDisplay)
                    {
                        if (!dt.Columns.Contains(sortField))
                            dt.Columns.Add(sortField);
                    }

                    if (dt.Columns.Contains(fieldDisplay))
                    {
                        fieldDisplay = fieldDisplay + "_tmp";
                    }

                    dt.Columns.Add(fieldDisplay);

                    dt.BeginLoadData();
                    if (!isRequired)
                    {
                        if (dt.Columns.Count == 3)
                        {
                            dt.LoadDataRow(new object[] { System.DBNull.Value, "", "" }, true);
                        }
                        else
                        {
                            dt.LoadDataRow(new object[] { System.DBNull.Value, "" }, true);
                        }
                    }


                    foreach (DataRow ctrRow in comboDS.Rows)
                    {
                        List<string> mappingValues = new List<string>();
                        foreach (String mappingFields in mappings)
                        {
                            string[] mapField = mappingFields.Split(new char[] { '.' });
                            string eachMappedDataSet = mapField[0];
                            string eachMappedDataTable = mapField[1];
                            string eachMappedField = mapField[2];

                            string eachOrigIdName = ctrRow.Table.PrimaryKey[0].ColumnName;
                            string eachSrcIdValue = ctrRow[eachOrigIdName].ToString();

                            if (mapField[3].Length > 0)
                            {
                                //try overriding.. this is a special case where we look up not by value, but by "Code"..
                                eachOrigIdName = mapField[3];
                                eachSrcIdValue = mapField[4];
                                if (eachSrcIdValue.Contains("{") && eachSrcIdValue.Contains("}"))
                                {
                                    for (int ii = 0; ii < mappingValues.Count; ii++)
                                    {
                                        string tmp = "{" + ii + "}";
                                        if (eachSrcIdValue.Contains(tmp))
                                        {
                                            eachSrcIdValue = eachSrcIdValue.Replace(tmp, mappingValues[ii]);
                                        }
                                    }
                                }
                            }

                            int ix = 0;
                            object mappingValue = DataTableHelper.GetValueFromDataSet(cbxDst, dataSets, eachMappedDataSet, eachMappedDataTable, eachMappedField, eachOrigIdName, eachSrcIdValue, "", 0, out ix, true);
                            // there is no spec support for this, but, any active = n will cause it to be hidden - since prior releases may have put these string masks in the settings.. we need to keep this
                            if (eachMappedField.Trim().ToUpper().Equals("ACTIVE"))
                            {
                                if (mappingValue.Equals("N"))
                                {
                                    mappingValues = null;
                                    break;
                                }
                            }
                            mappingValues.Add(mappingValue.ToString());

                        }
                        if (mappingValues != null)
                        {
                            string val = string.Format(dispFormat, mappingValues.ToArray());
                            if (dt.Columns.Count == 2)
                            {
                                dt.LoadDataRow(new object[] { ctrRow[lookupID], val }, true);
                            }
                            else
                            {
                                dt.LoadDataRow(new object[] { ctrRow[lookupID], ctrRow[sortField], val }, true);
                            }
                        }

                    }
                    comboDS = dt;

                }
                else
                {
                    //not required for double nulling later
                    if (!isRequired)
                    {
                        bAddedRow = true;
                        //--Add null entry
                        DataRow drNull = comboDS.NewRow();
                        // Added to fix validation
                        for (int i = comboDS.Constraints.Count - 1; i >= 0; i--)
                        {
                            Constraint ct = comboDS.Constraints[i];
                            if (!(ct is UniqueConstraint))
                            {
                                comboDS.Constraints.Remove(ct);
                            }
                        }

                        foreach (DataColumn col in comboDS.Columns)
                        {
                            Statics.SetDataColumnNullable(col);
                            if (col.DataType.Equals(typeof(decimal)))
                            {
                                drNull[col] = System.DBNull.Value;
                            }
                        }

                        comboDS.Rows.InsertAt(drNull, 0);
                    }



                    // if we have some cosmetic fixups - let's do that here:
                    // this is not very nice the combobox could know where it wants to get the field from
                    if (comboDS.TableName == DSDetails.Modality.MODALITY.TableName)//"MODALITY")
                    {

                        if (lookupID == DSDetails.Modality.MODALITY.MODALITY_KEYColumn.ColumnName)//"MODALITY_KEY")
                        {
                            if (fieldDisplay == DSDetails.Modality.MODALITY.DESCRIPTIONColumn.ColumnName)//"DESCRIPTION")
                            {
                                foreach (DataRow dr in comboDS.Rows)
                                {
                                    if (dr.RowState != DataRowState.Deleted)
                                    {
                                        if (!dr.IsNull(lookupID))
                                        {
                                            object dsrField = Velneto.RISr2.r2Common.Utils.DataSet.ModalityLocation.GetModalityLocationString((decimal)dr[lookupID]);
                                            dr[fieldDisplay] = dsrField;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (comboDS.TableName == DSDetails.OrgStructure.ORG_STRUCTURE.TableName)
                    {

                        if (lookupID == DSDetails.OrgStructure.ORG_STRUCTURE.ORG_STRUCTURE_KEYColumn.ColumnName)
                        {
                            if (fieldDisplay == DSDetails.OrgStructure.ORG_STRUCTURE.DESCRIPTIONColumn.ColumnName)
                            {
                                foreach (DataRow dr in comboDS.Rows)
                                {
                                    if (dr.RowState != DataRowState.Deleted)
                                    {
                                        if (!dr.IsNull(lookupID))
                                        {
                                            object dsrField = Velneto.RISr2.r2Common.Utils.DataSet.ModalityLocation.GetStringForOrg((decimal)dr[lookupID]);
                                            dr[fieldDisplay] = dsrField;
                                        }
                                    }
                                }
                            }
                        }
                    }



                }//endif strMoreMappings > 0
                if (sortField == "na") sortField = fieldDisplay;
                //guard against sortfield made of string which is either numeric or date (which should sort right)
                System.Type colType = typeof(string);
                if(comboDS.Columns[sortField].DataType == typeof(string))
                {
                    colType = GetTypeOfField(comboDS, sortField);
                }
                
                
                
                if (colType == typeof(decimal))
                {
                    comboDS.Columns.Add("NumSortField_tmp", typeof(decimal));
                    foreach (DataRow dr in comboDS.Rows)
                    {
                        if (dr.RowState == DataRowState.Deleted)
                            continue;

                        if (dr[sortField].ToString().Length == 0)
                            dr["NumSortField_tmp"] = decimal.MinValue;
                        else
                            dr["NumSortField_tmp"] = Decimal.Parse((string)dr[sortField]);
                    }
                    sortField = "NumSortField_tmp";
                }
                else if (colType == typeof(DateTime))
                {
                    comboDS.Columns.Add("DateSortField_tmp", typeof(DateTime));
                    foreach (DataRow dr in comboDS.Rows)
                    {
                        if (dr.RowState == DataRowState.Deleted)
                            continue;
                        if (dr[sortField].ToString().Length == 0)
                            dr["DateSortField_tmp"] = DateTime.MinValue;
                        else
                            dr["DateSortField_tmp"] = DateTime.Parse((string)dr[sortField]);
                    }
                    sortField = "DateSortField_tmp";
                }
                string sortOrderStr = sortField;
                if (lookupSortOrder == "Descending")
                {
                    sortOrderStr = sortOrderStr + " DESC";
                }
                DataTable ret = comboDS.Clone();
                if (bAddedRow)
                {
                    for (int i = ret.Constraints.Count - 1; i >= 0; i--)
                    {
                        Constraint ct = ret.Constraints[i];
                        if (!(ct is UniqueConstraint))
                        {
                            ret.Constraints.Remove(ct);
                        }
                    }

                    foreach (DataColumn col in ret.Columns)
                    {
                        Statics.SetDataColumnNullable(col);
                    }
                }

                DataRow[] origRows = comboDS.Select("", sortOrderStr);

                //RACE 13153 - added this because it was saving over whatever is selected in the combo box
                //All because the combo representation used "" instead of NULL for the value of the nill row

                List<DataRow> converter = new List<DataRow>(origRows);
                if (converter.Count > 0)
                {
                    if (converter[converter.Count - 1][fieldDisplay].ToString().Length == 0)
                    {
                        //races 26000+ : there was a super rare exception here - but we dont have repro steps. just storing/restoring the null rows 
                        //shouldnt be too hard...

                        DataRow last = converter[converter.Count - 1];
                        ret.LoadDataRow(last.ItemArray, false);
                        converter.RemoveAt(converter.Count - 1);
                    }
                    ret.BeginLoadData();
                    try
                    {
                        foreach (DataRow dr in converter)
                        {
                            ret.LoadDataRow(dr.ItemArray, false);
                        }
                    }
                    finally
                    {
                        ret.EndLoadData();
                    }
                }
                ret.AcceptChanges();
                ret.Constraints.Clear();
                if (ret.DataSet != null)
                {
                    ret.DataSet.EnforceConstraints = false;
                }
                List<DataColumn> colsToRemove = new List<DataColumn>();

                // remove any column that is not one of the key, sort, desc fields. This is purposely not a datatable helper call.
                foreach (DataColumn col in ret.Columns)
                {

                    if (col.ColumnName != fieldDisplay && col.ColumnName != lookupID && col.ColumnName != sortField)
                    {
                        colsToRemove.Add(col);
                    }
                }
                foreach (DataColumn col in colsToRemove)
                {
                    ret.Columns.Remove(col);
                }
                if (key.Length > 0)
                {
                    CacheImplementation.SimpleCache.getInstance()[key] = ret;
                    CacheImplementation.SimpleCache.getInstance()[key + "_up"] = lookupUpdateTime;                    
                }

                return ret;
            }
            return null;
        }

        /// <summary>
        /// build a PATH based on a starting set of columns and return a key to refresh and smaller DT for the search.
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        private static string getKey(params string[] items)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string s in items)
            {
                string key = "";
                if (s != null)
                {
                    key = s.ToUpper().Replace("KEY", "k").Replace("PERSON", "p").Replace("ADDRESS", "a");
                }
                if (key != items[0])
                {
                    // if it already exists in the key, we dont need to include it again
                    if (key.Contains(items[0]))
                    {
                        key = key.Replace(items[0], "");
                    }
                }
                if (key.Length == 0)
                {
                    continue;//remove empty strings from key
                }
                foreach (char c in key)
                {
                    if (char.IsLetterOrDigit(c))
                    {
                        sb.Append(c);
                    }
                }
                sb.Append("-");
            }
            sb.Replace("PATIENTCLASS", "PC");
            sb.Replace("DESCRIPTION", "DSC");
            sb.Replace("ACTIVE", "A");
            return sb.ToString();

        }

        /// <summary>
        /// Gets the type of the field. Utylizes reflection to determine if the data type to sort is considered numeric so that 
        /// it does not sort as a string. eg: "999" often comes first over "4". We want to not store the entire data set as meta info, 
        /// so this is used instead no have to bend over backwards and send a type or do something obful like convert to string and back.
        /// Prior versions did not need the numeric fields, prior versions just sorted on primary key with the number representation
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="sortField">The sort field.</param>
        /// <returns></returns>
        private static Type GetTypeOfField(DataTable dt, string sortField)
        {
            //is it numeric
            DataRow[] rows = dt.Select();
            if (rows.Length == 0)
                return dt.Columns[sortField].DataType;

            bool isNumeric = true;
            bool isDate = true;
            decimal n;
            DateTime d;
            bool firstNonBlank = true;
            foreach (DataRow dr in rows)
            {
                if (firstNonBlank)
                {
                    if (dr[sortField].ToString().Length == 0)
                        continue;
                    firstNonBlank = false;
                }
                if (isNumeric && !(decimal.TryParse(dr[sortField].ToString(), out n)))
                    isNumeric = false;
                if (isDate && !(DateTime.TryParse(dr[sortField].ToString(), out d)))
                    isDate = false;
                if (!isDate && !isNumeric)
                    break;
            }
            if (isNumeric)
                return typeof(decimal);
            if (isDate)
                return typeof(DateTime);
            return typeof(string);
        }

        /// <summary>
        /// Populates the combo box.
        /// </summary>
        /// <param name="cbx">The CBX.</param>
        public static void PopulateCombo(ComboBox cbx)
        {
            DoPopulateCombo(cbx, null, true);
            mControlInitilized[cbx] = "";
            cbx.Disposed += Cbx_Disposed;
        }

        static void Cbx_Disposed(object sender, EventArgs e)
        {
            // no longer loaded
            ComboBox cbx = sender as ComboBox;
            if (cbx != null)
            {
                MarkComboAsUnloaded(cbx);
            }

        }

        private static Hashtable mControlInitilized = new Hashtable();

        /// <summary>
        /// Determines whether [is combo loaded] [the specified CBX].
        /// </summary>
        /// <param name="cbx">The CBX.</param>
        /// <returns>
        /// 	<c>true</c> if [is combo loaded] [the specified CBX]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsComboLoaded(ComboBox cbx)
        {
            return mControlInitilized.ContainsKey(cbx);
        }

        /// <summary>
        /// Marks the combo as unloaded.
        /// </summary>
        /// <param name="cbx">The CBX.</param>
        public static void MarkComboAsUnloaded(ComboBox cbx)
        {
            if (IsComboLoaded(cbx))
                mControlInitilized.Remove(cbx);
        }

        /// <summary>
        /// Finds the parent DW.
        /// </summary>
        /// <param name="ctr">The CTR.</param>
        /// <returns></returns>
        public static DataWindow FindParentDataWindow(Control ctr)
        {
            if (ctr is IParentDW)
            {
                return ((IParentDW)ctr).GetParentDW();
            }
            else
            {
                // Not always the case that we will use this value.
                return (DataWindow)FindParent(ctr, typeof(DataWindow));
            }
        }

        /// <summary>
        /// Finds the parent FORM.
        /// </summary>
        /// <param name="ctr">The CTR.</param>
        /// <returns></returns>
        public static Control FindParentForm(Control ctr)
        {
            if (ctr is Form) return ctr;
            Control parentCtr = ctr.Parent;
            if (parentCtr is Form || parentCtr == null)
            {
                return parentCtr;
            }
            else
            {
                return FindParentForm(parentCtr);
            }
        }

        /// <summary>
        /// race 33895, this doesnt provide any info if the form wasnt registered with an RSC 
        /// like most patient contexts are in so dpp's usually dont get rule sets fired.
        /// this design decision was made when other contexts were subscribed and thus avoided race 33895
        /// </summary>
        /// <param name="controlOnDataWindow"></param>
        /// <returns></returns>
        public static String LookupRuleSetContainerName(Control controlOnDataWindow)
        {
            IRisActionParams iform = FindParentForm(controlOnDataWindow) as IRisActionParams;
            if (iform != null)
            {
                if (iform.RisActionParams != null)
                {
                    string viewData;
                    if (iform.RisActionParams.TryGetValue("RSCName", out viewData))
                    {
                        return viewData;
                    }
                }
            }
            return null;
        }

		/// <summary>
		/// This Method is invoked by different events/clicks to DW.
		/// 1. Builds the DataSetContainer
		/// 2. Fires the appropriate ruleset
		/// </summary>
		/// <param name="controlOnDataWindow"></param>
		public static bool BuildDataSetContainerAndExecuteRuleSets(Control controlOnDataWindow, String containerName, String triggerName)
		{
            bool success = false;
            RuleSetExecutionWorker<DataSetContainer> ruleSetExecutionWorker = new RuleSetExecutionWorker<DataSetContainer>(
                _RuleSetMain.RuleSetRepositoryDefinitions["FullDataSetContainer"], new RuleSetSerializer());

			if (containerName != null)
            {
                string[] ruleSetNameList = Velneto.RISr2.r2Common.Utils.RuleSetConfiguration.GetRuleSetNamesForEvent(containerName, triggerName);
                DataSetContainer dsc = DataSetContainer.fromArrayList(FindParentDataWindow(controlOnDataWindow).mDataSets);
                success = ruleSetExecutionWorker.ExecuteRuleSets(ruleSetNameList, dsc);
            }
            return (success);
        }

        #region inhertied methods
        /// <summary>
        /// Gets the controls.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <returns></returns>
        private static void GetControls(Control root, ArrayList lst)
        {

            if (root == null || root.Controls == null)
                return;
            foreach (Control control in root.Controls)
            {
                lst.Add(control);

                // dont go looking for child controls in the NUD, if we find lower components, it screws up 
                // everything because the UP/Down start reordering themselves in the collection demanding a 
                // framework exit. They get moved up inside their parent and go last when I check for "NumberUpDown"


                //30228: We don't want to appends the subcontrols of search control, because we filter out the search control
                // in hndlAssignDataToControls

                // 29829: we don't want to append the sub-controls of ReportViewerCtr, which would cause error in hndlValidateIsRequired.
                if (!(control is NumericUpDown || control is TextBoxSearch || control is ReportViewerCtr || control is AppointmentCalendarCtr || control is DrawingToolControl || control is ACRCodeViewerControl || control is Infragistics.Win.UltraWinEditors.UltraComboEditor))
                    GetControls(control, lst);
                else if (control is AppointmentCalendarCtr)
                {
                    // the ordering in the code exp sect - 3/17/2007

                    foreach (Control cont in ((AppointmentCalendarCtr)control).ExplorerBar.Controls)
                    {
                        if (cont.Tag == (object)"DW")
                        {
                            GetControls(cont, lst);
                        }
                    }
                }
            }
        }

        private static void GetControlsWithoutDW(Control root, ArrayList lst)
        {

            if (root == null || root.Controls == null || root is DataWindow)
                return;
            foreach (Control control in root.Controls)
            {
                lst.Add(control);

                // dont go looking for child controls in the NUD, if we find lower components, it screws up 
                // everything because the UP/Down start reordering themselves in the collection demanding a 
                // framework exit. They get moved up inside their parent and go last when I check for "NumberUpDown"


                //30228: We don't want to appends the subcontrols of search control, because we filter out the search control
                // in hndlAssignDataToControls

                // 29829: we don't want to append the sub-controls of ReportViewerCtr, which would cause error in hndlValidateIsRequired.
                if (!(control is NumericUpDown || control is TextBoxSearch
                    || control is ReportViewerCtr || control is AppointmentCalendarCtr || control is DrawingToolControl || control is ACRCodeViewerControl))
                    GetControlsWithoutDW(control, lst);
                else if (control is AppointmentCalendarCtr)
                {
                    // the ordering in the code exp sect - 3/17/2007
                    foreach (Control cont in ((AppointmentCalendarCtr)control).ExplorerBar.Controls)
                    {
                        if (cont.Tag == (object)"DW")
                        {
                            GetControlsWithoutDW(cont, lst);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the combo box static items.
        /// </summary>
        /// <param name="cbx">The CBX.</param>
        internal static void InitComboBoxStaticItems(ComboBox cbx)
        {
            //Syn: Call this method in DesignMode only. Adding Items during Designtime would add them permanently.
            if (cbx != null)
            {
                if (cbx is Combobox)
                {
                    //20521: Assigning DropDownStyle if configured 
                    if (cbx.DropDownStyle != ComboBoxStyle.DropDownList)
                    {
                        cbx.DropDownStyle = ComboBoxStyle.DropDownList;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the parent.
        /// </summary>
        /// <param name="ctr">The CTR.</param>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        internal static Control FindParent(Control ctr, Type type)
        {
            Control parentControl = ctr;
            while (parentControl is Control && !(type.IsInstanceOfType(parentControl)))
            {
                parentControl = parentControl.Parent;
            }

            return parentControl;
        }

        /// <summary>
        /// ClearControls Dispose.
        /// </summary>
        /// <param name="lstControls">List contol.</param>
        public static void ClearControlsWithDispose(System.Collections.IList lstControls)
        {
            if (lstControls.Count == 0)
                return;

            System.Collections.ArrayList arrRemove = new System.Collections.ArrayList();
            foreach (IDisposable dis in lstControls)
            {
                arrRemove.Add(dis);
            }
            arrRemove.Reverse();
            lstControls.Clear();
            foreach (IDisposable dis in arrRemove)
            {
                dis.Dispose();
            }
        }

        /// <summary>
        /// Finds the DWC.
        /// </summary>
        /// <param name="ctr">The CTR.</param>
        /// <returns></returns>
        public static DWContainer FindDWC(Control ctr)
        {
            Control parentControl = ctr.Parent;

            while (!(parentControl is Form) && !(parentControl is DWContainer) && parentControl != null && parentControl.Parent != null)
            {
                parentControl = parentControl.Parent;
            }

            if (parentControl is DWContainer)
            {
                return parentControl as DWContainer;
            }
            else if (parentControl == null)
                return null;
            else
            {
                // find DWC container though the form
                if (parentControl != null)
                {
                    foreach (Control control in GetControls(parentControl))
                    {
                        if (control is DWContainer)
                        {
                            return (DWContainer)control;
                        }

                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Selects all text on focus on entering the control.
        /// </summary>
        /// <param name="ctr">The control</param>
        internal static void SelectAllText(Control ctr)
        {
            if (ctr is System.Windows.Forms.TextBox)
            {
                System.Windows.Forms.TextBox tb = (System.Windows.Forms.TextBox)ctr;
                tb.SelectAll();
            }
            else if (ctr is System.Windows.Forms.NumericUpDown)
            {
                System.Windows.Forms.NumericUpDown nud = (System.Windows.Forms.NumericUpDown)ctr;
                nud.Select(0, ctr.Text.Length);
            }
            else if (ctr is System.Windows.Forms.MaskedTextBox)
            {
                System.Windows.Forms.MaskedTextBox mtb = (System.Windows.Forms.MaskedTextBox)ctr;
                mtb.SelectAll();
                return;
            }
            else if (ctr is Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataMappedLabel)
            {
                DataMappedLabel tb = (DataMappedLabel)ctr;
                tb.SelectAll();
            }
            else if (ctr is UltraDateTimeEditor)
            {
                UltraDateTimeEditor tb = (UltraDateTimeEditor)ctr;
                tb.SelectAll();
            }
        }

        /// <summary>
        /// Sets the read only.
        /// </summary>
        /// <param name="ctr">The CTR.</param>
        /// <param name="blnReadOnly">if set to <c>true</c> [BLN read only].</param>
        internal static void SetReadOnly(Control ctr, bool blnReadOnly)
        {
            DataWindow dw = FindParentDataWindow(ctr);
            if (dw == null)
            { return; }
            if (ctr is Button && !(ctr is RadioButton) && !(ctr is CheckBox))
            {
                if (dw.commonProvider.GetIgnoreReadonly((Button)ctr))
                {
                    return;
                }
            }
            bool blnTag = blnReadOnly;
            if (WasItReadOnly(dw, ctr)) //if it was originally readOnly, we cant enable it again
            {
                blnReadOnly = true;
            }
            if (ctr is DataGrid)
            {
                DataGrid dg = (DataGrid)ctr;
                ((DataGrid)ctr).ReadOnly = blnReadOnly;
                foreach (DataGridColumnStyle dgc in dg.TableStyles[0].GridColumnStyles)
                {
                    bool blnRaceStuff = blnReadOnly;
                    if (WasItReadOnly(dw, dgc)) //if it was originally readOnly, we cant enable it again
                    {
                        blnRaceStuff = true;
                    }
                    dgc.ReadOnly = blnRaceStuff;
                }
            }
            else if (ctr is IDWControl)
            {
                IDWControl dwControl = (IDWControl)ctr;
                dwControl.SetReadOnly(blnReadOnly);

            }
            else
            {
                //Don't do anything for Panel controls 73673
                if (ctr is Panel)
                    return;
                if (ctr is UltraGroupBox)
                    return;
                if (ctr is RichTextBox)
                {
                    ((RichTextBox)ctr).ReadOnly = blnReadOnly;
                }
                //No need to disable DPP as we allow interaction with the internet to open any WEbBrowser pages.
                else if (ctr is WebBrowser || ctr is ChromiumWebBrowserControl)
                {
                    ctr.Enabled = true;
                }
                else if (
                    ctr is Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ReportViewer.ReportViewerCtr
                    || ctr is Velneto.RISr2.r2Common.Reporting.RTFViewer
                    || ctr is Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.LegacyReportViewerCtr.LegacyReportViewerCtr)
                {
                }
                else
                {
                    //Unable to make this a true setting that handles the rollback orderley. If they dont use a current mapping control, which is rare, 
                    //we will default to these standard items
                    if (ctr is Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.SelectVisitButton)
                    {
                        ctr.Enabled = !blnReadOnly;
                    }
                    else if (ctr.Parent is Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.SelectVisitButton)
                    {
                        return;
                    }
                    else if (ctr is GroupBox)
                    {
                        return;
                    }
                    else if (ctr is Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.LinkOrderToVisitButton)
                    {
                        ctr.Enabled = !blnReadOnly;
                    }
                    else if (ctr.Parent is Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.LinkOrderToVisitButton)
                    {
                        return;
                    }
                    else
                    {
                        FieldInfoProvider.ChangeReadOnly(ctr, blnReadOnly);
                    }
                }
            }
        }

        /// <summary>
        /// Race 39972 fix: Are we ReadOnly already
        /// </summary>
        /// <param name="ctr">The CTR.</param>
        private static bool IsReadonly(object ctr)
        {
            if (ctr is DataGrid)
            {
                return ((DataGrid)ctr).ReadOnly;
            }

            if (ctr is IDWControl)
            {
                return ((IDWControl)ctr).IsReadOnly();
            }

            if (ctr is RichTextBox)
            {
                return ((RichTextBox)ctr).ReadOnly;
            }

            if (ctr is DataGridColumnStyle)
            {
                return ((DataGridColumnStyle)ctr).ReadOnly;
            }

            if (ctr is System.Windows.Forms.TextBox)
            {
                return ((System.Windows.Forms.TextBox)ctr).ReadOnly;
            }

            if (ctr is NumericUpDown)
            {
                return ((NumericUpDown)ctr).ReadOnly;
            }

            if (ctr is Control)
            {
                return !((Control)ctr).Enabled;
            }

            return false;
        }

        /// <summary>
        /// Performs a DW cached look-up on if the control was disabled prior to RO setting
        /// Race 5967
        /// </summary>
        /// <param name="dw"></param>
        /// <param name="ctr"></param>
        /// <returns></returns>
        private static bool WasItReadOnly(DataWindow dw, object ctr)
        {
            if (dw == null || ctr == null)
            {
                return false;
            }

            //Set the wasItReadOnly value of the DW for the ctr. In this way we are caching it to reuse later in RO of DW
            if (!dw.mWasItReadOnly.ContainsKey(ctr))
            {
                dw.mWasItReadOnly[ctr] = IsReadonly(ctr);
            }

            return dw.mWasItReadOnly[ctr];
        }

        #endregion

        #region SchedulingHelper methods.
        /// <summary>
        /// Clears the controls with dispose.
        /// </summary>
        /// <param name="ownersCollection">The owners collection.</param>
        public static void ClearControlsWithDispose(OwnersCollection ownersCollection)
        {
            List<Owner> list = new List<Owner>();
            foreach (Owner ctr in ownersCollection)
            {
                list.Add(ctr);
            }
            ownersCollection.Clear();
            foreach (Owner ctr in list)
            {
                if (!ownersCollection.Contains(ctr))
                {
                    if (!ctr.Disposed)
                        ctr.Dispose();
                }
            }
        }

        /// <summary>
        /// Clears the controls with dispose.
        /// </summary>
        /// <param name="notesCollection">The notes collection.</param>
        internal static void ClearControlsWithDispose(NotesCollection notesCollection)
        {
            List<Note> list = new List<Note>();
            foreach (Note ctr in notesCollection)
            {
                list.Add(ctr);
            }
            notesCollection.Clear();
            foreach (Note ctr in list)
            {
                if (!ctr.Disposed)
                    ctr.Dispose();
            }
        }

       #endregion

        /// <summary>
        /// Resolves the string with control values.
        /// </summary>
        /// <param name="aStr">A STR.</param>
        /// <param name="dw">The dw.</param>
        /// <returns></returns>
        internal static string ResolveStringWithControlValues(string aStr, DataWindow dw)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;
            for (i = 0; i < aStr.Length; i++)
            {
                char aChar = aStr[i];
                if (aChar == '{')
                {
                    if (aStr.Substring(i).StartsWith("{u:") && aStr.Substring(i).Contains("}"))
                    {
                        string aToken = aStr.Substring(i);
                        aToken = aToken.Substring(0, (aToken.IndexOf("}") + 1));
                        i += (aToken.Length - 1);
                        if (aToken.ToUpper().Contains("{U:USERID}"))
                        {
                            sb.Append(UserContext.getInstance().userID);
                        }
                        else if (aToken.ToUpper().Contains("{U:USERPASSWORD}"))
                        {
                            sb.Append(UserContext.getInstance().PlainTextPassword);
                        }
                        else if (aToken.ToUpper().Contains("{U:ORGSTRUCT}"))
                        {
                            sb.Append(RISShellViewDataElements.SectionCode);
                        }
                        else if (aToken.ToUpper().Contains("{U:USERPASSWORDENC}"))
                        {
                            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                            byte[] hashBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(UserContext.getInstance().PlainTextPassword));
                            string s64 = Convert.ToBase64String(hashBytes);
                            sb.Append("V1" + s64);
                        }
                    }
                    else if (aStr.Substring(i).StartsWith("{c:") && aStr.Substring(i).Contains("}"))
                    {
                        string aToken = aStr.Substring(i);
                        aToken = aToken.Substring(0, (aToken.IndexOf("}") + 1));
                        i += (aToken.Length - 1);
                        bool blnUseText = false;
                        if (aToken.ToUpper().EndsWith(".TEXT}"))
                        {
                            blnUseText = true;
                            aToken = aToken.Substring(0, (aToken.Length - 6)) + "}"; // cut and replace close bracket
                        }
                        Control ctr = FindControlByName(aToken, dw);
                        if (ctr != null)
                        {

                            string dataVal = ctr.Text;
                            if (!blnUseText)
                            {
                                object objDataVal = GetValueFromControl(ctr);
                                if (objDataVal != null)
                                {
                                    dataVal = objDataVal.ToString();
                                }
                            }
                            sb.Append(dataVal);
                        }
                    }
                    else
                    {
                        sb.Append(aChar);
                    }
                }
                else
                {
                    sb.Append(aChar);
                }
            }
            return sb.ToString();
        }

        internal static string GetValueByControlString(DataWindow aDW, string ctrString)
        {
            if (ctrString.Contains(".NoTrim"))
            {
                ctrString = ctrString.Replace(".NoTrim", "");
                return GetValueByControlString(aDW, ctrString, false);
            }
            else
            {
                return GetValueByControlString(aDW, ctrString, true);
            }
        }
        /// <summary>
        /// Gets the value by control string as used by the RTF viewer and Properties. We dont want to pull from     
        /// dependency properties (PropertiesList) when this is in the DataSet construction phase. 
        /// </summary>
        /// <param name="aDW">A DW.</param>
        /// <param name="ctrString">The CTR string.</param>
        /// <returns></returns>
        internal static string GetValueByControlString(DataWindow aDW, string ctrString, bool toTrim)
        {
            object retObj = "";
            string ctrName = ctrString.Substring(3, (ctrString.Length - 4));

            Control ctr = FindControlByName(ctrName, aDW);

            if (ctr == null)
            {
                using (Form owner = new Form() { TopMost = true })
                {
                    MessageBox.Show(owner, string.Format("Unable to find source control named '{0}' on the data window '{1}'", ctrString, aDW.Name), "Vue RIS");
                }
                return "";
            }

            // Linked To data Grid represents fields that we updated independantly to the others. Always use their ".Text" value
            if (aDW.fieldInfoProvider.GetLinkedToDataGridRow(ctr) != null && aDW.fieldInfoProvider.GetLinkedToDataGridRow(ctr).Length > 0)
            {
                if (ctrString.ToUpper().EndsWith(".TEXT}"))
                {
                    return ctr.Text;
                }
                else
                {
                    object val = GetValueFromControl(ctr);
                    if (val == null) return "";
                    return val.ToString();
                }
            }

            if (ctr is DataGrid)
            {
                // For the _PPS_LIST multiple rows, we probably want to have the notion of point of entry multiple
                // values (ie. HAVE THE RTF VIEWER POP UP A LIST OF VALUES TO CHOOSE FROM - THIS IS SAVED INTO THE 
                // PROPERTIES ARRAYLIST - YOU CAN UPDATE THE PROPERTIES IN THE PROPERTIES PANE EDITOR -> EXAM CODES THINGY).

                DataGrid dg = (DataGrid)ctr;
                DataView dv = (DataView)dg.DataSource;
                if (ctrString.ToUpper().Contains(".DATA"))
                {
                    Dictionary<string, string[]> idToIdRow = GetColumnLinks(dg);

                    //We have a grid - but, we can filter down unless they have selected more than one row with ctrl
                    StringBuilder idList = new StringBuilder("new Array(");
                    // we dont want to abort just because the data breaks
                    // OR - no selected items - reduces NPE issues.
                    foreach (DataRow dr in dv.Table.Rows)
                    {
                        if (dr.RowState == DataRowState.Deleted)
                            continue;
                        idList.Append(" { ");
                        foreach (DataColumn c in dv.Table.Columns)
                        {
                            string[] theRow = idToIdRow[c.ColumnName];
                            idList.AppendFormat("\"{0}\":\"{1}\",", c.ColumnName, dr[c].ToString().Replace("\\", "\\\\").Replace("\"", "\\\""));
                            if (theRow != null)
                            {
                                string resolvedValue = ResolveColoumnValue(dr, c, theRow);
                                if (resolvedValue != null)
                                    idList.AppendFormat("\"{0}_RESOLVED\":\"{1}\",", c.ColumnName, resolvedValue.Replace("\\", "\\\\").Replace("\"", "\\\""));
                            }

                        }
                        idList.Remove(idList.Length - 1, 1);
                        idList.Append(" },");

                    }
                    if (idList.ToString() != "new Array(") idList.Remove(idList.Length - 1, 1);// get rid of the trailing , - only if we had a match, otherwise the array "looks empty"
                    idList.Append(")");
                    return idList.ToString();
                }
                CurrencyManager cm = dg.BindingContext[((System.Windows.Forms.DataGrid)dg).DataSource] as CurrencyManager;
                if (cm.Position != -1)
                {
                    DataRow dr = ((DataRowView)(cm.Current)).Row;
                    if (ctrString.Contains("."))
                    {
                        string columnName = ctrString.Substring(ctrString.IndexOf(".") + 1);
                        columnName = columnName.Substring(0, columnName.Length - 1);
                        return dr[columnName].ToString();
                    }
                    return dr[dr.Table.PrimaryKey[0].ColumnName].ToString();
                }
            }

            //fail
            {
                retObj = GetValueFromControl(ctr, /* finalSave = */ false, toTrim);
                if (retObj == null || retObj == System.DBNull.Value || (retObj is decimal && ((decimal)retObj).Equals(decimal.MinValue)))
                {
                    retObj = "";
                }
                return retObj.ToString();
            }

        }

        /// <summary>
        /// Resolve a lookup property back into a value, return it such that all values come across ei --
        /// <RadioGender value={g:RADIOGENDER[KEY]}{g:RADIOGENDER[CODE]}"><radioGender value="{g:RADIOGENDER[KEY]}{g:RADIOGENDER[CODE]}"/>
        /// where the g:RADIOGENDER[KEY] may map back into a number like g:LOOKUPTABLE[RADIOVALUE][VALUE] = {'{g:LOOKUPTABLE[KEYCOLUMN][ACTIVE]}{g:LOOKUPTABLE[KEYCOLUMN][KEY]}{g:LOOKUPTABLE[KEYCOLUMN][VALUE]}'}
        /// </summary>
        /// <param name="dataRow"></param>
        /// <param name="column"></param>
        /// <param name="columnLink"></param>
        /// <returns></returns>
        static string ResolveColoumnValue(DataRow dataRow, DataColumn column, string[] columnLink)
        {
            string lookupDataSetName = columnLink[0];
            string lookupDataTableName = columnLink[1];
            string valueToReturn = columnLink[2];
            string keyField = columnLink[3];
            DataSet lookupDs = RISDataStore.getInstance().getLookupTable(lookupDataSetName);//didnt find gender data
            DataTable lookupDt = (lookupDataTableName == null) ? lookupDs.Tables[0] : lookupDs.Tables[lookupDataTableName];//find the proper key's lookup table e.g. ModalityType lives in OU databse in table called LOOKUP_TABLE

            if (keyField == null)
                keyField = column.ColumnName;
            string key = dataRow[column].ToString(); //race 14767: the previous call to ColumnName.ToString() was redundant because column is of data
            if (string.IsNullOrEmpty(key))
                key = "-1";
            DataRow[] foundRows = lookupDt.Select(keyField + " = '" + key + "'");
            if (foundRows.Length > 0)
            {
                if (valueToReturn != null)
                {
                    if (valueToReturn.Contains(","))
                    {
                        string[] values = valueToReturn.Split(new char[] { ',' });
                        string[] resolvedValues = new string[values.Length];
                        for (int j = 0; j < values.Length; j++)
                        {
                            resolvedValues[j] = foundRows[0][values[j]].ToString();
                        }
                        return string.Join(",", resolvedValues);
                    }
                    else
                    {
                        return foundRows[0][valueToReturn].ToString();
                    }
                }
            }
            return null;
        }

        private static Dictionary<string, string[]> GetColumnLinks(DataGrid dg)
        {
            DataView dv = (DataView)(dg.DataSource);
            DataWindow dw = FindParentDataWindow(dg);
            //returns a row for each column with the {DataSetName, DataTableName, ValueColumn, KeyColumn}
            Dictionary<string, string[]> returnVal = new Dictionary<string, string[]>();
            foreach (DataColumn dc in dv.Table.Columns)
            {
                ArrayList aList = dw.mLinkedDataTable.GetLinkedFormItems(dg.Name);
                bool foundIt = false;
                string dataSetName = null, dataTable = null, keyField = null, valueField = null;
                if (aList != null)
                {
                    foreach (object linkedItem in aList)
                    {
                        string field = dw.fieldInfoProvider.GetField((Control)linkedItem);
                        if (field != dc.ColumnName)
                        {
                            continue;
                        }
                        if (linkedItem is Combobox)
                        {
                            foundIt = true;
                            ComboBox cbx = linkedItem as ComboBox;
                            string lookupDataSet = dw.fieldInfoProvider.GetLookupDataSet(cbx);
                            string lookupDataTable = dw.fieldInfoProvider.GetLookupDataTable(cbx);
                            dataSetName = (lookupDataSet == "SiteSpecificLookup") ? lookupDataTable : lookupDataSet;
                            dataTable = (lookupDataSet == "SiteSpecificLookup") ? "local_lookuptable" : lookupDataTable;

                            string lookUpDesc = dw.fieldInfoProvider.GetLookupDesc(cbx);
                            string lookUpId = dw.fieldInfoProvider.GetLookupID(cbx);
                            valueField = lookUpDesc;
                            keyField = lookUpId;
                            break;
                        }
                        else if (linkedItem is TextBoxSearch)
                        {
                            foundIt = true;
                            TextBoxSearch search = linkedItem as TextBoxSearch;
                            if (search.DataSetName.IndexOf("-") > -1)
                            {
                                string[] split = search.DataSetName.Split(new char[] { '-' });
                                dataSetName = split[0].Trim();
                                dataTable = split[1].Trim();
                            }
                            else
                                dataSetName = search.DataSetName;

                            if (search.SpecialKeyHandling == "SITE_LOOKUP_CODE")
                                keyField = "Code";
                            else
                                keyField = search.mDataSearch.GetOrigDataSet().Tables[0].PrimaryKey[0].ColumnName;
                            valueField = search.TypeAheadFields;
                            break;
                        }
                    }
                }
                if (!foundIt)
                    returnVal.Add(dc.ColumnName, null);
                else
                    returnVal.Add(dc.ColumnName, new string[] { dataSetName, dataTable, valueField, keyField });
            }
            return returnVal;

        }

        public static Color SetOutline(Control ctr, Color color)
        {
            Color oldBackColor = ctr.BackColor;
            if (ctr is DataGrid)
            {
                DataGrid dg = (DataGrid)ctr;
                oldBackColor = dg.BackgroundColor;
                dg.BackgroundColor = color;
            }
            else
            {
                ctr.BackColor = color;

            }
            return oldBackColor;
        }

        /// <summary>
        /// Gets the extended properties of the instance, cached per control.
        /// </summary>
        /// <param name="typeDescriptionProvider">The type description provider.</param>
        /// <param name="instance">The instance.</param>
        /// <param name="attribute">The attribute.</param>
        /// <returns></returns>
        internal static PropertyDescriptorCollection GetExtenedProps(TypeDescriptionProvider typeDescriptionProvider, object instance, Attribute[] attribute)
        {
            if (instance is Control)
            {
                Control ctr = (Control)instance;
                if (!PropCache.ContainsKey(ctr) || PropCache[ctr].Count == 0 || ctr.Parent is System.Windows.Forms.TableLayoutPanel)
                {
                    ctr.Disposed -= new EventHandler(ctr_Disposed);
                    ctr.Disposed += new EventHandler(ctr_Disposed);
                    PropCache[ctr] = typeDescriptionProvider.GetExtendedTypeDescriptor(instance).GetProperties(attribute);
                }
                return PropCache[ctr];
            }
            else
                return typeDescriptionProvider.GetExtendedTypeDescriptor(instance).GetProperties(attribute);
        }

        static void ctr_Disposed(object sender, EventArgs e)
        {
            Control ctr = (Control)sender;
            PropCache.Remove(ctr);
        }

        private static Dictionary<Control, PropertyDescriptorCollection> PropCache = new Dictionary<Control, PropertyDescriptorCollection>();

        /// <summary>
        /// ClearControls Dispose.
        /// </summary>
        /// <param name="lstControls">List contol.</param>
        public static void ClearControlsWithDispose(FilterConditionsCollection lstControls)
        {
            if (lstControls.Count == 0)
                return;

            System.Collections.ArrayList arrRemove = new System.Collections.ArrayList();
            foreach (IDisposable dis in lstControls)
            {
                arrRemove.Add(dis);
            }
            arrRemove.Reverse();
            lstControls.Clear();
            foreach (IDisposable dis in arrRemove)
            {
                dis.Dispose();
            }
        }

        /// <summary>
        /// ClearControls Dispose.
        /// </summary>
        /// <param name="lstControls">List contol.</param>
        public static void ClearControlsWithDispose(AppointmentsCollection lstControls)
        {
            if (lstControls.Count == 0)
                return;

            System.Collections.ArrayList arrRemove = new System.Collections.ArrayList();
            foreach (IDisposable dis in lstControls)
            {
                arrRemove.Add(dis);
            }
            arrRemove.Reverse();
            lstControls.Clear();
            foreach (IDisposable dis in arrRemove)
            {
                dis.Dispose();
            }
        }

        public static void EnableDisableDWPopupWithWebSupportButtonsForForm(System.Windows.Forms.Form form, bool enableValue)
        {
            ArrayList controls = GetControls(form);

            foreach (Control ctr in controls)
            {
                if (ctr.GetType().BaseType == typeof(DataWindow))
                {

                    DataWindow dwFromForm = ctr as DataWindow;

                    dwFromForm.EnableDWPopupWithWebSupportButtons(enableValue);


                }
            }
        }
		
        public static Control getFocusedChildControl(Control control)
        {

            if (control.Controls == null || control.Controls.Count == 0)  //it has no children
            {
                if (control.Focused)  //found the one with focus
                {
                    return control;
                }
                else   //not the one with focus
                {
                    return null;
                }
            }
            else   //it has children
            {
                foreach (Control childControl in control.Controls)
                {
                    Control retControl = getFocusedChildControl(childControl);
                    if (retControl != null)  //found something
                    {
                        return retControl;
                    }
                }
                return null;   //scanned all the children and found nothing; this control not itself focused
            }
        }

        /// <summary>
        /// Will resolve if the dpp should have automatic row generation in the grid based on their standard
        /// settings, nothing fancy running web scripts every timei row's change status.. support clicks and 
        /// cuts it off at the pass.
        /// </summary>
        /// <param name="dg">The dg.</param>
        /// <returns></returns>
        public static bool IsAutoRowGenerationEnabled(DataGridTable dg)
        {
            DataGridTable theDg = dg;
            DataWindow dw = FindParentDataWindow(theDg);
            ArrayList allbtns = GetControlsByType(dw, typeof(AddButton));
            bool foundOne = false;
            foreach (AddButton btn in allbtns)
            {
                if (btn.LinkedDataGrid == theDg.Name && btn.AutoAddRowIfEmpty)
                {
                    foundOne = true;
                    break;
                }
            }

            if (dg.IsAutomaticRowAdditionSupported & foundOne)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get all datagrids with the mapping
        /// </summary>
        /// <param name="dataWindow">dw in current tab</param>
        /// <param name="dataSet">dataset mapping for dg</param>
        /// <param name="dataTable">datatable mappign for dg</param>
        /// <returns>List of datagrids with thil dataset and datatable mapping for that(all) dw(s)</returns>
        public static List<DataGridTable> GetDataGridsByMapping(DataWindow dataWindow, String dataSet, String dataTable)
        {
            List<DataGridTable> list = new List<DataGridTable>();
            DWTabs dwTabs = FindDWTabs(dataWindow);
            if (dwTabs != null)
            {
                foreach (DataWindow dw in dwTabs.GetDataWindows())
                {
                    ArrayList grids = GetControlsByType(dw, typeof(DataGridTable));
                    foreach (DataGridTable grid in grids)
                    {
                        string currentDataTable = dw.fieldInfoProvider.GetDataTable(grid);
                        string currentDataSet = dw.fieldInfoProvider.GetDataSet(grid);
                        if (currentDataSet == dataSet && currentDataTable == dataTable)
                        {
                            list.Add(grid);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Find the DWTabs of current DW
        /// </summary>
        /// <param name="currentDW">DW</param>
        /// <returns>DWTabs of current DW</returns>
        public static DWTabs FindDWTabs(DataWindow currentDW)
        {
            Control con = currentDW;
            bool found = false;
            DWTabs dwTabs = null;
            while (con.Parent != null && !found)
            {
                if (con.Parent is DWTabs)
                {
                    dwTabs = (DWTabs)con.Parent;
                    found = true;
                }
                con = con.Parent;
            }
            return dwTabs;
        }
    }
}
