/*
 * Grid button that opens the change-study popup for the selected performed procedure step and
 * reloads data when the user confirms. The click handler reads the current PPS_ITEM row and
 * requires the grid's view to belong to a PPSDetail dataset. From the PPSDetail, SPSDetail and
 * ProtocolDetail datasets of the parent data window, it derives the popup's defaults: modality,
 * requested procedure, procedure code, protocol and organization structure. AdjustPicker is the
 * virtual hook that sets the popup's mode; here it selects diagnose mode. On OK, ReloadAfterChange
 * from the base class applies the change.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Utils;
using System.ComponentModel.Design;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    [ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    public class ProcedureCodeEditDiagnose : ChangeStudyButton
    {
        protected override void ButtonClick(object sender, System.EventArgs e)
        {
            //The initial PPS
            if (DataWindow.dwLogger.IsDebugEnabled) DataWindow.dwLogger.Debug("ProcedureCodeEditDiagnose.ButtonClick started");
            // The data source must be a DataView; any other source throws InvalidCastException
            // here.
            DataView WorstCaseView = (DataView)mLinkedDataGrid.DataSource;

            //Save the control info
            int cm_current = mLinkedDataGrid.CurrentRowIndex;
            // The binding is keyed by DataSource and DataMember, like the grid's own binding, so
            // Current is the grid's selected row.
            CurrencyManager cm = (CurrencyManager)mLinkedDataGrid.BindingContext[mLinkedDataGrid.DataSource, mLinkedDataGrid.DataMember];
            // An empty grid does nothing.
            if (cm.Count == 0)
                return;
            PPSDetail.PPS_ITEMRow currentPpsItemRow = (cm.Current as DataRowView).Row as PPSDetail.PPS_ITEMRow;
            if (DataWindow.dwLogger.IsDebugEnabled) DataWindow.dwLogger.Debug("ProcedureCodeEditDiagnose.ButtonClick currentPpsItemRow.PPS_ITEM_KEY is " + currentPpsItemRow.PPS_ITEM_KEY.ToString());
            //restore position
            DataSet ds = WorstCaseView.Table.DataSet;
            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            ProtocolDetail orgProtocolingGridDs = dw.GetDataSet("ProtocolDetail") as ProtocolDetail;
            SPSDetail orgSpsDetails = dw.GetDataSet("SPSDetail") as SPSDetail;
            
            // The dataset is reached through the view's table; only PPSDetail is handled, and
            // anything else just logs an error.
            if (ds is PPSDetail)
            {
                PPSDetail orgPPSDetail = (PPSDetail)ds;
    
                ChangeStudyPopupForm frm = new ChangeStudyPopupForm();
                SchedulingSettingsState.CopyOrCreateSchedulingSettingsState(ControlHelper.FindParentForm(this) as ISchedulingSettingsStateContainer, frm);
                AdjustPicker(frm);

                //Get the pps details
                //
                // Get the pps key
                decimal ppsKey = currentPpsItemRow.PPS_KEY;
                // Get the (default) sps_id
                decimal sps_id;
                // The default SPS is row 0 of the whole SPS_X_PPS table, not filtered by ppsKey.
                // If the table is empty, the form is disposed without being shown.
                if (orgPPSDetail.SPS_X_PPS.Count > 0)
                {
                    //Default is the first sps mapped to this pps
                    sps_id = orgPPSDetail.SPS_X_PPS[0].SPS_ID;
                }
                else
                {
                    if (DataWindow.dwLogger.IsErrorEnabled) DataWindow.dwLogger.Error("ProcedureCodeEditDiagnose.ButtonClick no SPS_X_PPS");
                    frm.Dispose();
                    return;
                }
                // retrieve the modality key from thier
                decimal modalityKey = GetModalityKey(orgPPSDetail, ppsKey, sps_id);
                frm.modalityKey = modalityKey;
                // Get  the datarow  in ppsDetails that relates to this pps key
                PPSDetail.PPSRow[] rows = (PPSDetail.PPSRow[])orgPPSDetail.PPS.Select(orgPPSDetail.PPS.PPS_KEYColumn.ColumnName + " = " + ppsKey.ToString());
                PPSDetail.PPSRow thisPPS = rows[0];
                // Get the datarow for the protocols SPS
                SPSDetail.SPSRow thisSPS = orgSpsDetails.SPS.Select(orgSpsDetails.SPS.SPS_IDColumn.ColumnName + " = " + sps_id)[0] as SPSDetail.SPSRow;
                // The requested procedure linked to this SPS supplies the default RP code.
                SPSDetail.REQUESTED_PROCEDURERow RPRow = ProtocolHelper.GetRequestedProcedureRow(thisSPS, orgSpsDetails);
                frm.DefaultRP = RPRow.RP_CODE_KEY;
                frm.DefaultSP = thisPPS.PPS_CODE_KEY;
                if (!thisPPS.IsPROTOCOL_KEYNull())
                {
                    frm.DefaultProtocol = thisPPS.PROTOCOL_KEY;
                }
                else
                {
                    // A null default protocol leaves the protocol choice to the popup.
                    frm.DefaultProtocol = null;//Default is maintain (or use org.default)
                }

                // Only thisPPS is converted into the SPSDetail handed to the popup.
                SPSDetail spsDetails = DataTableHelper.ConvertPPSDetailToSPSDetail(orgPPSDetail, orgSpsDetails, new PPSDetail.PPSRow[] { thisPPS }, true, null, null, -1);
                frm.SetSPSDetail(spsDetails);
                PPSDetail.PPSRow ppsRow = (PPSDetail.PPSRow)orgPPSDetail.PPS.Select(orgPPSDetail.PPS.PPS_KEYColumn.ColumnName + " = " + ppsKey)[0];
                // A zero modality key means GetModalityKey found none, so the org structure is
                // looked up from the protocol data by ppsKey instead.
                if (modalityKey == 0)
                {
                    if (DataWindow.dwLogger.IsDebugEnabled) DataWindow.dwLogger.Debug("ProcedureCodeEditDiagnose.ButtonClick modalityKey is 0");
                    frm.SelectedProtocolingOrgStructure = ProtocolHelper.GetOrgStructure(orgProtocolingGridDs, OrgStructureFromOrder, null, null, null, null, ppsKey, null, null, null, null);
                }
                else
                {
                    frm.SelectedProtocolingOrgStructure = OrganizationStructureHelper.GetOrgStructureByModalityKey(modalityKey);
                }
                if (DataWindow.dwLogger.IsDebugEnabled) DataWindow.dwLogger.Debug("ProcedureCodeEditDiagnose.ButtonClick changeFrm.SelectedProtocolingOrgStructure = " + frm.SelectedProtocolingOrgStructure);
                SchedulingSettingsState.CopyOrCreateSchedulingSettingsState(ControlHelper.FindParentForm(this) as ISchedulingSettingsStateContainer, frm);
                frm.SchedulingSettingsState.HideModalityOrganizationFilterTree = true;
                // The dialog receives the first requested procedure's code and the current PPS
                // code as its starting selection.
                DialogResult result = frm.ChangeStudyShowDialog(orgSpsDetails.REQUESTED_PROCEDURE[0].RP_CODE_KEY,//We only allow one RP
                    thisPPS.PPS_CODE_KEY);
    
                if (result == DialogResult.OK)
                {
                    // Only an OK result reloads data; the form is disposed either way.
                    ReloadAfterChange(frm, ppsKey, sps_id, thisPPS.PPS_CODE_KEY, thisPPS);
                }
                if (frm != null)
                {
                    frm.Dispose();
                }
            }
            else
            {
                if (DataWindow.dwLogger.IsErrorEnabled) DataWindow.dwLogger.Error("ProcedureCodeEditDiagnose.ButtonClick was not linked to a pps table");
            }
        }
        #region Private Methods
        /// <summary>
        /// Precedence: the current MODALITY_KEY if set. Otherwise, for an added row, the modality
        /// of the SPS fetched from the datastore by spsId. Otherwise, the row's original-version
        /// value if it is a decimal. Else 0. Example: an existing row whose modality was cleared
        /// but originally held 5 returns 5.
        /// </summary>
        private decimal GetModalityKey(PPSDetail dsOrigPPSDetail, decimal ppsKey, decimal spsId)
        {
            decimal modality = 0;
            PPSDetail.PPSRow[] rows = (PPSDetail.PPSRow[])dsOrigPPSDetail.PPS.Select(dsOrigPPSDetail.PPS.PPS_KEYColumn.ColumnName + " = " + ppsKey.ToString());
            PPSDetail.PPSRow thisPPS = rows[0];
            if (thisPPS.IsMODALITY_KEYNull())
            {
                //Get the modality from the SPS that it's mapped to
                if (thisPPS.RowState == DataRowState.Added)
                {
                    DataSetContainer spsDataSetContainer = Datastore.RISDataStore.getInstance().getSPSDetails(spsId);

                    modality = spsDataSetContainer.spsDetail.SPS[0].MODALITY_KEY;
                }
                else        //Existing PPS record.
                {
                    //Give priority to the database copy of the modality.  If the user has changed it within this instance of the
                    //Scheduling component, use that later.
                    object o = thisPPS[dsOrigPPSDetail.PPS.MODALITY_KEYColumn, DataRowVersion.Original];
                    if (o is decimal)
                    {
                        modality = (decimal)o;
                    }
                }
            }
            else
            {
                modality = thisPPS.MODALITY_KEY;
            }
            return modality;
        }
        #endregion
        /// <summary>
        /// Override point that puts the picker into the right mode before any defaults are set on
        /// it.
        /// </summary>
        protected virtual void AdjustPicker(ChangeStudyPopupForm procedueCodePickerForm)
        {
            procedueCodePickerForm.SetDiagnoseMode();
        }
    }
}
