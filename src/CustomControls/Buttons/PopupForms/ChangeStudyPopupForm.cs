using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms
{
    /// <summary>
    /// Changes the study of a procedure step in the procedure code picker: the picker opens on
    /// the step's requested procedure and study, limited to its modality; after OK, DefaultRP,
    /// DefaultSP, DefaultProtocol and NewSPS_ItemData hold the choice. Diagnose and post-exam
    /// modes restrict the picker as it does for those steps.
    /// </summary>
    public class ChangeStudyPopupForm : Form, ISchedulingSettingsStateContainer
    {
        private readonly ProcedureCodePickerCtr mPicker = new ProcedureCodePickerCtr { Dock = DockStyle.Fill };

        public decimal modalityKey { get; set; }
        public decimal DefaultRP { get; set; }
        public decimal DefaultSP { get; set; }
        public decimal? DefaultProtocol { get; set; }
        public decimal SelectedProtocolingOrgStructure { get; set; }
        public SchedulingSettingsState SchedulingSettingsState { get; set; }

        /// <summary>The procedure items of the study chosen.</summary>
        public List<SPSDetail.SPS_ITEMRow> NewSPS_ItemData { get; private set; }

        public ChangeStudyPopupForm()
        {
            Text = GUIIntercept.ApplyTranslation("Change Study");
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(760, 520);
            NewSPS_ItemData = new List<SPSDetail.SPS_ITEMRow>();
            mPicker.mIsChangeStudyMode = true;
            mPicker.mEnableMultiStudy = false;
            Controls.Add(mPicker);
            Controls.Add(DialogButtons.OkCancel(this));
        }

        public void SetSPSDetail(SPSDetail spsDetail)
        {
            mPicker.SetSPSDetail(spsDetail);
        }

        public void SetDiagnoseMode()
        {
            mPicker.mIsDiagnoseMode = true;
        }

        public void SetPostExamMode()
        {
            mPicker.mIsPostExamMode = true;
        }

        /// <summary>Shows the picker on the requested procedure and study; on OK takes over the study chosen.</summary>
        public DialogResult ChangeStudyShowDialog(decimal rpCodeKey, decimal spsCodeKey)
        {
            if (SchedulingSettingsState == null)
                SchedulingSettingsState = new SchedulingSettingsState();
            mPicker.SchedulingSettingsState = SchedulingSettingsState;
            mPicker.SelectedProtocolingOrgStructure = SelectedProtocolingOrgStructure;
            if (modalityKey > 0)
                mPicker.LimitToModality(modalityKey);
            // The picker fills its study list once it is on screen.
            Shown += (s, e) => mPicker.SelectRPAndSPSCode(rpCodeKey, spsCodeKey, -1);
            DialogResult result = ShowDialog();
            if (result != DialogResult.OK)
                return result;
            SPSDetail chosen = mPicker.GetSPSDetail(true);
            SPSDetail.SPSRow sps = chosen.SPS.Rows.Cast<SPSDetail.SPSRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted);
            if (sps != null)
            {
                DefaultSP = sps.SPS_CODE_KEY;
                if (!sps.IsPROTOCOL_KEYNull())
                    DefaultProtocol = sps.PROTOCOL_KEY;
                NewSPS_ItemData = chosen.SPS_ITEM.Rows.Cast<SPSDetail.SPS_ITEMRow>().Where(i => i.RowState != DataRowState.Deleted && i.SPS_ID == sps.SPS_ID).ToList();
            }
            SPSDetail.REQUESTED_PROCEDURERow rp = chosen.REQUESTED_PROCEDURE.Rows.Cast<SPSDetail.REQUESTED_PROCEDURERow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted);
            if (rp != null)
                DefaultRP = rp.RP_CODE_KEY;
            SelectedProtocolingOrgStructure = mPicker.SelectedProtocolingOrgStructure;
            return result;
        }
    }
}
