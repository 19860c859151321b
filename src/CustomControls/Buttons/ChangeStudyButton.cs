/*
 * Lets the user replace the study of the performed procedure step behind the current row of the
 * linked grid, then runs the rule sets configured for the ChangeStudyInDocumentationTogether
 * event. A click, or a double-click on the grid routed through PerformClick, first goes through
 * ButtonClick. ButtonClick resolves the step's keys and modality, fills a ChangeStudyPopupForm
 * with defaults and shows it. On OK it checks whether the new study still fits the Document
 * Together group of the window's studies. If the user goes on, ReloadAfterChange rewrites the item
 * rows, updates the study code and protocol, and reloads the container.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms;
using Velneto.RISr2.Configuration;
using Qualerex.RulesEngine;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Controls;
using MessageBox = Velneto.RISr2.r2Common.Controls.MessageBoxCS;
using WebReference = Velneto.RISr2.Datastore.WebReference;
using System.Windows.Forms.Design;
using System.Data;
using log4net;
using System.Linq;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Qualerex.RulesEngine.Client;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    /// <summary>
    /// A button that changes the study of the selected performed procedure step.
    /// </summary>
    [ToolboxBitmap(typeof(Button))]
    public class ChangeStudyButton : GridButtonBase
    {
        /// <summary>
        /// Click runs ButtonClick and then the rule sets; the grid's double-click is wired later,
        /// from the LinkedDataGridLoaded handler.
        /// </summary>
        public ChangeStudyButton()
        {
            Text = "";
            EventHelper.RegisterEvent(this, "Click", new System.EventHandler(btnChangeStudy_OnAction_ExecuteRuleSets));
            EventHelper.RegisterEvent(this, "LinkedDataGridLoaded", new System.EventHandler(ChnageStudyButton_LinkedDataGridLoaded));            
        }

        /// <summary>
        /// Runs once, on the first LinkedDataGridLoaded, and then unregisters itself so later loads
        /// do nothing. It hooks the grid double-click to the button (once).
        /// </summary>
        void ChnageStudyButton_LinkedDataGridLoaded(object sender, EventArgs e)
        {
            EventHelper.UnRegisterEvent(this, "LinkedDataGridLoaded", new System.EventHandler(ChnageStudyButton_LinkedDataGridLoaded));
            EventHelper.UnRegisterEvent(mLinkedDataGrid, "MouseDoubleClick", new MouseEventHandler(mLinkedDataGrid_MouseDoubleClick));
            EventHelper.RegisterEvent(mLinkedDataGrid, "MouseDoubleClick", new MouseEventHandler(mLinkedDataGrid_MouseDoubleClick));
        }
        /// <summary>
        /// Sends a double-click on the grid through PerformClick, so it raises Click and takes the
        /// same path as a button click, rule-set run included.
        /// </summary>
        void mLinkedDataGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            PerformClick();
        }
        /// <summary>
        /// ButtonClick runs first, so the rule sets see the datasets after any change the user
        /// made. They run on every click whether the dialog was cancelled or not, provided a
        /// container name is found.
        /// </summary>
        private void btnChangeStudy_OnAction_ExecuteRuleSets(object sender, EventArgs e)
        {
            ButtonClick(sender, e);

            //Get the RuleSets
            string containerName = DWHelpers.ControlHelper.LookupRuleSetContainerName(this);
            // The worker is built from the FullDataSetContainer repository definition even when no
            // container name is found, in which case nothing is executed.
            RuleSetExecutionWorker<WebReference.DataSetContainer> worker = new RuleSetExecutionWorker<WebReference.DataSetContainer>(_RuleSetMain.RuleSetRepositoryDefinitions["FullDataSetContainer"], new RuleSetSerializer());            

            if (containerName != null)
            {
                string[] eventRuleSetNames = r2Common.Utils.RuleSetConfiguration.GetRuleSetNamesForEvent(containerName, "ChangeStudyInDocumentationTogether");
                // The container wraps all datasets of the parent data window (mDataSets), not only
                // the grid's PPSDetail.
                WebReference.DataSetContainer dataSetContainer = WebReference.DataSetContainer.fromArrayList(DWHelpers.ControlHelper.FindParentDataWindow(this).mDataSets);
                bool success = worker.ExecuteRuleSets(eventRuleSetNames, dataSetContainer);
            }         
        }
        /// <summary>
        /// gets called when the button is clicked. 
        /// This is a good spot to write code to handle the actions of the button instead of using the OnClick event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void ButtonClick(object sender, EventArgs e)
        {
            // -1 is the result of HaveTheSameDocumentTogetherGroup that triggers the conflict
            // prompt below.
            int error = -1;
            if (DataWindow.dwLogger.IsDebugEnabled) DataWindow.dwLogger.Debug("ChangeStudyButton.ButtonClick started");

            // The grid's data source must be a DataView; its table's DataSet decides below whether
            // the dialog is shown at all.
            var dv = (DataView)mLinkedDataGrid.DataSource;
            int idx = mLinkedDataGrid.CurrentRowIndex;
            CurrencyManager cm = (CurrencyManager)mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource, mLinkedDataGrid.DataMember];

            // An empty grid has no current row, so the click does nothing here.
            if (cm.Count == 0)
            {
                return;
            }
            // The current row comes from the CurrencyManager, which follows the grid's position;
            // it must be a PPS_ITEM row, whose PPS_KEY identifies the step.
            var currentPpsItemRow = ((cm.Current as DataRowView).Row) as PPSDetail.PPS_ITEMRow;

            if (DataWindow.dwLogger.IsDebugEnabled) DataWindow.dwLogger.Debug("ChangeStudyButton.ButtonClick currentPpsItemRow.PPS_ITEM_KEY is " + currentPpsItemRow.PPS_ITEM_KEY);

            DataSet linkedDataSet = dv.Table.DataSet;
            DataWindow currentDataWindow = ControlHelper.FindParentDataWindow(this);
            // Only read again when the modality key is 0, where it is handed to ProtocolHelper.
            WebReference.ProtocolDetail protocolDetail = currentDataWindow.GetDataSet("ProtocolDetail") as WebReference.ProtocolDetail;

            // Only a PPSDetail dataset behind the grid leads to the dialog; for any other dataset
            // this method does nothing more.
            if (linkedDataSet is PPSDetail)
            {

                // Created before the try so the finally block disposes it on every exit, including
                // the early return when no SPS link exists.
                ChangeStudyPopupForm changeFrm = new ChangeStudyPopupForm();
                try
                {

                //Copy any existent Calendar Settings
                ISchedulingSettingsStateContainer container = ControlHelper.FindParentForm(this) as ISchedulingSettingsStateContainer;
                // Hands the popup a scheduling settings state together with the parent form as
                // container (null when the form does not implement the interface); its Form.Reload
                // is read after the dialog.
                SchedulingSettingsState.CopyOrCreateSchedulingSettingsState(container, changeFrm);

                PPSDetail ppsDetail = (PPSDetail)linkedDataSet;

                decimal ppsKey = currentPpsItemRow.PPS_KEY;

                // Multi_SPS_PPS links the step to its scheduled step; only the first match is
                // used, for the SPS id and the requested procedure id. With no link the method
                // returns and the form is disposed unshown.
                PPSDetail.Multi_SPS_PPSRow[] spsPpsRowArr = (PPSDetail.Multi_SPS_PPSRow[])ppsDetail.Multi_SPS_PPS.Select(ppsDetail.Multi_SPS_PPS.PPS_KEYColumn.ColumnName + " = " + ppsKey);
                if (spsPpsRowArr.Length == 0)
                {
                    return;
                }
                decimal spsId = spsPpsRowArr[0].SPS_ID;

                decimal modKey = 0;
                // Expects at least one PPS row with the key of the current item row.
                PPSDetail.PPSRow[] ppsRowArr = (PPSDetail.PPSRow[])ppsDetail.PPS.Select(ppsDetail.PPS.PPS_KEYColumn.ColumnName + " = " + ppsKey);
                PPSDetail.PPSRow currentPPSRow = ppsRowArr[0];
                // Modality key: a set value wins. If it is null on a newly added step, the
                // modality of the first SPS fetched from the data store is used. If it is null on
                // an existing row, the Original version is used when it holds a decimal. Otherwise
                // modKey stays 0. Example: a loaded row with MODALITY_KEY 12 that was then cleared
                // yields 12 from its Original version.
                if (currentPPSRow.IsMODALITY_KEYNull())
                {
                    if (currentPPSRow.RowState == DataRowState.Added)
                    {
                        WebReference.DataSetContainer req = RISDataStore.getInstance().getSPSDetails(spsId);
                        modKey = req.spsDetail.SPS[0].MODALITY_KEY;
                    }
                    else
                    {
                        object obj = currentPPSRow[ppsDetail.PPS.MODALITY_KEYColumn, DataRowVersion.Original];
                        if (obj is decimal)
                        {
                            modKey = (decimal)obj;
                        }
                    }
                }
                else
                {
                    modKey = currentPPSRow.MODALITY_KEY;
                }

                changeFrm.modalityKey = modKey;

                // The requested procedure is fetched from the data store; its first row's
                // RP_CODE_KEY becomes the default requested procedure, and the step's PPS_CODE_KEY
                // the default study.
                WebReference.DataSetContainer rpDSC = RISDataStore.getInstance().getRequestedProcedureDetails(spsPpsRowArr[0].REQUESTED_PROCEDURE_ID);
                changeFrm.DefaultRP = rpDSC.spsDetail.REQUESTED_PROCEDURE[0].RP_CODE_KEY;
                changeFrm.DefaultSP = currentPPSRow.PPS_CODE_KEY;
                if (!currentPPSRow.IsPROTOCOL_KEYNull())
                {
                    changeFrm.DefaultProtocol = currentPPSRow.PROTOCOL_KEY;
                }
                else
                {
                    changeFrm.DefaultProtocol = null;
                }

                // Saved before the dialog because the dialog may change DefaultSP; the conflict
                // check and ReloadAfterChange compare the two.
                decimal originalStudy = changeFrm.DefaultSP;

                // The popup gets an SPS view built from this one PPS row and the requested
                // procedure details.
                changeFrm.SetSPSDetail(DataTableHelper.ConvertPPSDetailToSPSDetail(ppsDetail, rpDSC.spsDetail, new PPSDetail.PPSRow[] { currentPPSRow }, true, null, null, -1));

                PPSDetail.PPSRow ppsRow = (PPSDetail.PPSRow)ppsDetail.PPS.Select(string.Format("{0} = {1}", ppsDetail.PPS.PPS_KEYColumn.ColumnName, ppsKey))[0];
                
                // With no modality known, the protocoling org structure comes from ProtocolHelper,
                // fed with OrgStructureFromOrder and the step key; otherwise it is looked up by
                // modality.
                if (modKey == 0)
                {
                    if (DataWindow.dwLogger.IsDebugEnabled) DataWindow.dwLogger.Debug("ChangeStudyButton.ButtonClick modKey is 0");
                    changeFrm.SelectedProtocolingOrgStructure = ProtocolHelper.GetOrgStructure(protocolDetail, OrgStructureFromOrder, null, null, null, null, ppsKey, null, null, null, null);
                }
                else
                {
                    changeFrm.SelectedProtocolingOrgStructure = OrganizationStructureHelper.GetOrgStructureByModalityKey(modKey);                    
                }

                if (DataWindow.dwLogger.IsDebugEnabled) DataWindow.dwLogger.Debug(string.Format("ChangeStudyButton.ButtonClick changeFrm.SelectedProtocolingOrgStructure = {0}",changeFrm.SelectedProtocolingOrgStructure));

                // The dialog opens with the requested procedure code and the current study code as
                // starting values.
                DialogResult frmRes = changeFrm.ChangeStudyShowDialog(rpDSC.spsDetail.REQUESTED_PROCEDURE[0].RP_CODE_KEY, currentPPSRow.PPS_CODE_KEY);

                if (frmRes == DialogResult.OK)
                {
                    bool doChangeStudy = true;
                    DWContainer hyb = ControlHelper.FindDWC(this);
                    // The study list is read from the container's PPSDetail, which holds the steps
                    // of the whole window, not from the grid's own dataset.
                    WebReference.PPSDetail ppsDetail2 = hyb.mHashForDWs["PPSDetail"] as WebReference.PPSDetail;

                    // Check if new study can be document together with the studies already in the group
                    List<decimal> studiesIn = ppsDetail2.PPS.AsEnumerable().Select(s => s.Field<decimal>(ppsDetail2.PPS.PPS_CODE_KEYColumn.ColumnName)).ToList();
                    studiesIn.Remove(originalStudy);
                    studiesIn.Add(changeFrm.DefaultSP);
                    
                    // A result equal to error (-1) makes the code warn that the new study can't be
                    // documented with the others and ask whether to go on.
                    if (DocumentTogetherHelper.HaveTheSameDocumentTogetherGroup(studiesIn) == error)
                    {
                        // The wording depends on whether the changed study equals the first PPS
                        // row's study in the grid's dataset.
                        bool isInitialStudy = ppsDetail.PPS[0].PPS_CODE_KEY == originalStudy;
                        // With the new study removed, the list holds only the other studies, which
                        // are named in the message. Example: B, C, D minus D leaves B, C, and the
                        // descriptions of B and C are joined with commas.
                        studiesIn.Remove(changeFrm.DefaultSP);
                        string removedDescriptions = string.Empty;
                        foreach (decimal nextStudy in studiesIn)
                        {
                            removedDescriptions += ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(nextStudy).DESCRIPTION + ", ";
                        }
                        // Drops the trailing comma and space left by the loop.
                        removedDescriptions = removedDescriptions.TrimEnd(new char[] { ' ', ',' });

                        string message;
                        if (isInitialStudy)
                        {
                            // More than one remaining study selects the plural wording.
                            if (studiesIn.Count() > 1)
                            {
                                message = GUIIntercept.ApplyTranslation("The new study '{0}' can't be documented together with the other studies '{1}' in this window. \nIf you continue, the studies '{1}' will be removed and you will need to document them separately.");
                            }
                            else
                            {
                                message = GUIIntercept.ApplyTranslation("The new study '{0}' can't be documented together with the other study '{1}' in this window. \nIf you continue, the study '{1}' will be removed and you will need to document it separately.");
                            }
                            message += ("\n" + GUIIntercept.ApplyTranslation("Do you still want to change the study '{2}' to '{0}'?"));
                        }
                        else
                        {
                            if (studiesIn.Count() > 1)
                            {
                                message = GUIIntercept.ApplyTranslation("The new study '{0}' can't be documented together with the other studies '{1}' in this window.");
                            }
                            else
                            {
                                message = GUIIntercept.ApplyTranslation("The new study '{0}' can't be documented together with the other study '{1}' in this window.");
                            }
                            message += ("\n" + GUIIntercept.ApplyTranslation("The original study '{2}' will be removed from the Document Together group and must be documented separately. \nDo you wish to remove this study from the group?"));
                        }
                        // {0} is the new study's description, {1} the other studies, {2} the
                        // original study. All descriptions come from the procedure code picker's
                        // shared SPS code table, so every code is expected to be in it.
                        message = string.Format(message, ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(changeFrm.DefaultSP).DESCRIPTION, removedDescriptions, ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(originalStudy).DESCRIPTION);
                        DialogResult res = MessageBoxCS.Show(message, GUIIntercept.ApplyTranslation("Change Study"), MessageBoxButtons.YesNo, false);
                        // Only No cancels; Yes goes on to ReloadAfterChange exactly as when there
                        // is no conflict.
                        if (res == DialogResult.No)
                        {
                            doChangeStudy = false;
                        }
                    }

                    if (doChangeStudy)
                    {
                        ReloadAfterChange(changeFrm, ppsKey, spsId, originalStudy, currentPPSRow);
                    }
                }

                // Runs whatever the dialog result, if the scheduling settings form asked for a
                // reload. User views are refreshed, APPLICATION_USER listeners are notified on the
                // main GUI thread, and the data window is reloaded and reported as changed.
                if (changeFrm.SchedulingSettingsState.Form != null && changeFrm.SchedulingSettingsState.Form.Reload)
                {
                    DSCustomView.RefreshViews((DataSet)(currentDataWindow.mHashDataSets["APPLICATIONUSER"]));
                    RISDataStore.getInstance().FireLookupTableChangedOnMainGUIThread(new List<string>() { "APPLICATION_USER" });
                    currentDataWindow.LoadData();
                    currentDataWindow.FireChangesMadeEvent(this);
                }

                }
                finally
                {
                    if (changeFrm != null)
                        changeFrm.Dispose();
                }
            }
        }

        /// <summary>
        /// Applies the dialog's result to the container's datasets: replaces the step's item rows
        /// (and, if configured, the scheduled step's) with the dialog's new items, and updates the
        /// study code, description and protocol key of currentPPSRow. It also updates the protocol
        /// data row for the first order, then reloads the container and flags changes.
        /// </summary>
        protected void ReloadAfterChange(ChangeStudyPopupForm changeFrm, decimal ppsKey, decimal spsId, decimal prevStudy, PPSDetail.PPSRow currentPPSRow)
        {
            if (DataWindow.dwLogger.IsDebugEnabled) DataWindow.dwLogger.Debug("ReloadAfterChange started for prevStudy " + prevStudy);
            DWContainer hyb = ControlHelper.FindDWC(this);
            WebReference.PPSDetail ppsDetail = hyb.mHashForDWs["PPSDetail"] as WebReference.PPSDetail;
            WebReference.SPSDetail spsDetail = hyb.mHashForDWs["SPSDetail"] as WebReference.SPSDetail;
            WebReference.OrderDetail orderDetail = hyb.mHashForDWs["OrderDetail"] as WebReference.OrderDetail;
            WebReference.ProtocolDetail protocolDetail = hyb.mHashForDWs["ProtocolDetail"] as WebReference.ProtocolDetail;

            // The item rewrite needs both PPSDetail and SPSDetail; if either is missing, only the
            // study code and protocol updates below take place.
            if (ppsDetail != null && spsDetail != null)
            {
                Suppressor.getInstance().suppress();

                // Iterates backwards because deleting a row that was added and never accepted
                // removes it from Rows, shifting later indexes. Deleted rows are skipped, since
                // reading their fields throws.
                for (int i = ppsDetail.PPS_ITEM.Rows.Count - 1; i >= 0; i--)
                {
                    if (ppsDetail.PPS_ITEM[i].RowState != DataRowState.Deleted)
                    {
                        if (ppsDetail.PPS_ITEM[i].PPS_KEY == ppsKey)
                        {
                            // An item's extra rows are deleted before the item itself.
                            foreach (PPSDetail.PPS_ITEM_EXTRARow itemExtraRow in ppsDetail.PPS_ITEM[i].GetPPS_ITEM_EXTRARows())
                                itemExtraRow.Delete();

                            ppsDetail.PPS_ITEM[i].Delete();
                        }
                    }
                }

                // Numbering continues after the highest SEQUENCE_ID among the current rows of all
                // steps in the table, leaving out the rows just deleted. Example: remaining items
                // up to 4 give new items 5, 6, 7; with no rows left, numbering starts at 1.
                PPSDetail.PPS_ITEMRow[] pps_ItemRows = (PPSDetail.PPS_ITEMRow[])ppsDetail.PPS_ITEM.Select("", "SEQUENCE_ID desc", DataViewRowState.CurrentRows);
                decimal newPPSItemStart = pps_ItemRows.Length > 0 ? pps_ItemRows[0].SEQUENCE_ID + 1 : 1;

                // Refresh the PPSDetail with the new sps_items
                for (int i = 0; i < changeFrm.NewSPS_ItemData.Count; i++)
                {
                    if (changeFrm.NewSPS_ItemData[i].RowState != DataRowState.Deleted)
                    {
                        PPSDetail.PPS_ITEMRow ppsItemRow = ppsDetail.PPS_ITEM.NewPPS_ITEMRow();

                        ppsItemRow.PPS_KEY = ppsKey;
                        // The new PPS item takes the key of the dialog's SPS item row, so PPS and
                        // SPS items share keys.
                        ppsItemRow.PPS_ITEM_KEY = (decimal)changeFrm.NewSPS_ItemData[i].SPS_ITEM_KEY;
                        ppsItemRow.SEQUENCE_ID = newPPSItemStart++;
                        ppsItemRow.PROCEDURE_CODE_KEY = (decimal)changeFrm.NewSPS_ItemData[i].PROCEDURE_CODE_KEY;
                        // Laterality is copied only when the dialog row has one; otherwise the new
                        // row's column keeps its default.
                        if (!changeFrm.NewSPS_ItemData[i].IsLATERALITY_KEYNull())
                        {
                            ppsItemRow.LATERALITY_KEY = (decimal)changeFrm.NewSPS_ItemData[i].LATERALITY_KEY;
                        }
                        
                        ppsDetail.PPS_ITEM.AddPPS_ITEMRow(ppsItemRow);
                    }
                }

                Suppressor.getInstance().unSuppressAndLoadCtrs();              

                // Update the sps only if configured to
                if (GUIConfiguration.getInstance().UpdateSPSOnChangeStudy)
                {
                    // Same delete-then-append pattern as for PPS items, matched by SPS_ID and
                    // numbered after the highest current SEQUENCE_ID in SPS_ITEM.
                    for (int i = spsDetail.SPS_ITEM.Rows.Count - 1; i >= 0; i--)
                    {
                        if (spsDetail.SPS_ITEM[i].RowState != DataRowState.Deleted)
                        {
                            if (spsDetail.SPS_ITEM[i].SPS_ID == spsId)
                            {
                                foreach (WebReference.SPSDetail.SPS_ITEM_EXTRARow itemExtraRow in spsDetail.SPS_ITEM[i].GetSPS_ITEM_EXTRARows())
                                    itemExtraRow.Delete();

                                spsDetail.SPS_ITEM[i].Delete();
                            }
                        }
                    }

                    WebReference.SPSDetail.SPS_ITEMRow[] spsItemRows = (WebReference.SPSDetail.SPS_ITEMRow[])spsDetail.SPS_ITEM.Select("", "SEQUENCE_ID desc", DataViewRowState.CurrentRows);
                    decimal newSPSItemStart = spsItemRows.Length > 0 ? spsItemRows[0].SEQUENCE_ID + 1 : 1;

                    // Refresh the SPSDetail with the sps_items
                    for (int i = 0; i < changeFrm.NewSPS_ItemData.Count; i++)
                    {
                        if (changeFrm.NewSPS_ItemData[i].RowState != DataRowState.Deleted)
                        {
                            WebReference.SPSDetail.SPS_ITEMRow spsItemRow = spsDetail.SPS_ITEM.NewSPS_ITEMRow();

                            spsItemRow.SPS_ID = spsId;
                            spsItemRow.SPS_ITEM_KEY = (decimal)changeFrm.NewSPS_ItemData[i].SPS_ITEM_KEY;
                            spsItemRow.SEQUENCE_ID = newSPSItemStart++;

                            spsItemRow.PROCEDURE_CODE_KEY = (decimal)changeFrm.NewSPS_ItemData[i].PROCEDURE_CODE_KEY;
                            if (!changeFrm.NewSPS_ItemData[i].IsLATERALITY_KEYNull())
                            {                                
                                spsItemRow.LATERALITY_KEY = (decimal)changeFrm.NewSPS_ItemData[i].LATERALITY_KEY;                               
                            }

                            spsDetail.SPS_ITEM.AddSPS_ITEMRow(spsItemRow);
                        }
                    }
                }
            }

            // Study code and description change only if the dialog picked a different study; the
            // description comes from the shared SPS code table.
            if (prevStudy != changeFrm.DefaultSP)
            {
                currentPPSRow.PPS_CODE_KEY = changeFrm.DefaultSP;
                SPSCodes.SPS_CODERow changedSPRow = ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(changeFrm.DefaultSP);
                currentPPSRow.DESCRIPTION = changedSPRow.DESCRIPTION;
            }
            
            // The protocol key is always written, and set to null when the dialog has no protocol.
            if (changeFrm.DefaultProtocol != null)
            {
                currentPPSRow.PROTOCOL_KEY = changeFrm.DefaultProtocol.Value;
            }
            else
            {
                currentPPSRow.SetPROTOCOL_KEYNull();
            }
            
            // The protocol data row is updated against the first order's key; with no order, only
            // an error is logged.
            if (orderDetail != null && orderDetail.ORDERS.Rows.Count > 0)
            {
                ProtocolHelper.UpdateProtocolDataRow(protocolDetail, ppsDetail, spsDetail, currentPPSRow, spsId, orderDetail.ORDERS[0].ORDER_KEY, changeFrm.SelectedProtocolingOrgStructure, "Protocol was changed in Documentation Together");
            }
            else
            {
                if (DataWindow.dwLogger.IsErrorEnabled) DataWindow.dwLogger.Error("ReloadAfterChange - no order, cannot update protocol data");
            }

            // Reloads the container from the parent data window's datasets and flags it as
            // changed.
            hyb.LoadData(ControlHelper.FindParentDataWindow(this).mDataSets);
            hyb.SetHasChanges(true);
            if (DataWindow.dwLogger.IsDebugEnabled) DataWindow.dwLogger.Debug("ReloadAfterChange finished");
        }

        /// <summary>
        /// Returns the org key from the parent form when it implements IProtocoling, or -1.
        /// </summary>
        protected decimal GetOrgKeyFromSectionManager()
        {
            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            Control pForm = ControlHelper.FindParentForm(dw);
            if (pForm is IProtocoling)
            {
                return (pForm as IProtocoling).GetOrgKeyFromSectionManager();
            }
            return -1;
        }

        /// <summary>
        /// Uses the first order's ORG_STRUCTURE_KEY; with no order rows it falls back to
        /// GetOrgKeyFromSectionManager, so it can return -1. The data window must hold an
        /// OrderDetail dataset.
        /// </summary>
        protected decimal OrgStructureFromOrder
        {
            get
            {
                DataWindow dw = ControlHelper.FindParentDataWindow(this);
                Velneto.RISr2.Datastore.WebReference.OrderDetail currentOrderDetail = dw.GetDataSet("OrderDetail") as Velneto.RISr2.Datastore.WebReference.OrderDetail;

                decimal orgStructureKey = -1;
                if (currentOrderDetail.ORDERS.Rows.Count > 0)
                {
                    orgStructureKey = currentOrderDetail.ORDERS[0].ORG_STRUCTURE_KEY;
                }
                else //case of order scheduling
                {
                    orgStructureKey = GetOrgKeyFromSectionManager();
                }
                return orgStructureKey;
            }
        }
    }
}
