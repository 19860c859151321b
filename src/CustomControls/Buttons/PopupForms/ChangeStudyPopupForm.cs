/*
 * The change-study dialog: the procedure code picker in change-study (or diagnose / post-exam)
 * mode on a one-study SPSDetail. ChangeStudyShowDialog opens it on the given requested procedure
 * and study; on OK the chosen study, its protocol and its procedure items are handed back in
 * DefaultSP, DefaultProtocol and NewSPS_ItemData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms
{
    public class ChangeStudyPopupForm : Form, ISchedulingSettingsStateContainer
    {
        public decimal modalityKey;
        public decimal DefaultRP;
        public decimal DefaultSP;
        public decimal? DefaultProtocol;
        public decimal SelectedProtocolingOrgStructure;
        /// <summary>
        /// The procedure items of the chosen study, set on OK.
        /// </summary>
        public List<SPSDetail.SPS_ITEMRow> NewSPS_ItemData = new List<SPSDetail.SPS_ITEMRow>();
        public SchedulingSettingsState SchedulingSettingsState { get; set; }

        private readonly ProcedureCodePickerCtr mPicker;
        private SPSDetail mSpsDetail;

        public ChangeStudyPopupForm()
        {
            mPicker = new ProcedureCodePickerCtr() { Dock = DockStyle.Fill };
            mPicker.mIsChangeStudyMode = true;
            Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel() { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(mPicker);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Text = "Change Study";
            Size = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// The study (one SPS with its items) the dialog starts from.
        /// </summary>
        public void SetSPSDetail(SPSDetail spsDetail)
        {
            mSpsDetail = spsDetail;
        }

        public void SetDiagnoseMode()
        {
            mPicker.mIsChangeStudyMode = false;
            mPicker.mIsDiagnoseMode = true;
        }

        public void SetPostExamMode()
        {
            mPicker.mIsChangeStudyMode = false;
            mPicker.mIsPostExamMode = true;
        }

        /// <summary>
        /// Shows the picker on requested procedure rp and study sp; on OK reads the choice back.
        /// </summary>
        public DialogResult ChangeStudyShowDialog(decimal rp, decimal sp)
        {
            DefaultRP = rp;
            DefaultSP = sp;
            if (SchedulingSettingsState == null)
            {
                SchedulingSettingsState = new SchedulingSettingsState();
            }
            mPicker.SchedulingSettingsState = SchedulingSettingsState;
            if (mSpsDetail == null)
            {
                mSpsDetail = new SPSDetail();
            }
            mPicker.SetSPSDetail(mSpsDetail);
            if (modalityKey != 0)
            {
                mPicker.LimitToModality(modalityKey);
            }
            DialogResult result = ShowDialog();
            if (result == DialogResult.OK)
            {
                ReadChoice(mPicker.GetSPSDetail(true));
            }
            return result;
        }

        /// <summary>
        /// Takes the first live SPS of the merged detail as the chosen study.
        /// </summary>
        internal void ReadChoice(SPSDetail result)
        {
            NewSPS_ItemData = new List<SPSDetail.SPS_ITEMRow>();
            foreach (SPSDetail.SPSRow sps in result.SPS.Rows)
            {
                if (sps.RowState == DataRowState.Deleted)
                    continue;
                DefaultSP = sps.SPS_CODE_KEY;
                if (!sps.IsPROTOCOL_KEYNull())
                    DefaultProtocol = sps.PROTOCOL_KEY;
                foreach (SPSDetail.SPS_ITEMRow item in result.SPS_ITEM.Rows)
                {
                    if (item.RowState != DataRowState.Deleted && item.SPS_ID == sps.SPS_ID)
                        NewSPS_ItemData.Add(item);
                }
                break;
            }
        }
    }
}
