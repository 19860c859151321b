/*
 * Holds the state and event wiring of a user control for picking procedure, study, series and
 * protocol codes, and converts between a stored SPSDetail dataset and an InternalPickerData
 * selection model. SetSPSDetail converts the dataset into mData. The check handlers then add or
 * remove rows in mData as the user checks protocols. GetSPSDetail merges mData back into the same
 * dataset, deletes series rows whose selection is gone and collects study keys to delete.
 * SchedulingSettingsState is null from construction until Load takes it from the hosting form or
 * creates one, so members that use it expect Load to have run or the host to have assigned it.
 * Keyboard shortcuts come through a process-wide key hook and act only while the parent form is
 * the active form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.SchedulingSettings;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ProcedureCodePicker;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common.Utils.QuickKeys;

namespace Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker
{
    public partial class ProcedureCodePickerCtr : System.Windows.Forms.UserControl, r2Common.Utils.INotMirrorable
    {
        /// <summary>
        /// Public field, so the host can read or replace the RP code set directly; no member here
        /// assigns it.
        /// </summary>
        public Datastore.WebReference.RPCodes mRpCodesModalityFiltered = null;        
        public Datastore.WebReference.SPSCodes mSpCodesModalityFiltered = null;         
        /// <summary>
        /// When true, ListProtocols_ItemChecked returns at once, so protocol check changes leave
        /// mData untouched.
        /// </summary>
        private bool mBlnIgnoreChanges = false;
        private bool mBlnIgnoreUncheckProcEvents = false;
        private bool mBlnUseActiveStudyForProcedure = false;
        public bool mBlnAllStudiesForModality = false ;    
        public bool mIsChangeStudyMode = false;
        public bool mEnableMultiStudy = true;
        public bool mIsDiagnoseMode = false;
        public bool mIsPostExamMode = false;

        /// <summary>
        /// Starts at StudyLevel; the protocol handler and Load branch on this value, and
        /// SeriesLevel hides the procedure-code controls during Load.
        /// </summary>
        private Configuration.SystemConfiguration.ProcedureCodeLevel mProcedureLevel = Configuration.SystemConfiguration.ProcedureCodeLevel.StudyLevel;

        /// <summary>
        /// Both menu texts are passed through the translation intercept in the constructor, so
        /// these English values are only the translation keys.
        /// </summary>
        private string addProtocolToFavoritesMenuItemText = "Add to Favorites";
        private string removeProtocolFromFavoritesMenuItemText = "Remove from Favorites";

        /// <summary>
        /// Passed to PickerDataConverter.Populate in SetSPSDetail, so it must be assigned before a
        /// dataset is loaded if the conversion needs it.
        /// </summary>
        public Dictionary<string, decimal> ProtocolOrgStructure{ get; set; }

        /// <summary>
        /// Reads and writes go straight to SchedulingSettingsState, which the constructor sets to
        /// null, so this throws NullReferenceException until Load or the host has assigned a state.
        /// </summary>
        [Browsable(false)]
        public decimal SelectedProtocolingOrgStructure
        {
            get { return this.SchedulingSettingsState.ProtocolingOrgStructureKey; }
            set { this.SchedulingSettingsState.ProtocolingOrgStructureKey = value; }
        }

        /// <summary>
        /// Set to null by the constructor; Load then uses the hosting form's state if it implements
        /// ISchedulingSettingsStateContainer, or else creates a new one.
        /// </summary>
        public SchedulingSettingsState SchedulingSettingsState { get; set; }

        /// <summary>
        /// Filled by GetSPSDetail from the out value of UpdateModalityScheduleGroupKey; it is
        /// replaced, not appended to, on each call.
        /// </summary>
        public List<decimal> StudyKeysToDelete { get; set; }

        #region Event handlers

        /// <summary>
        /// Raised with mData as the sender and null event args, so subscribers read the current
        /// selection from the sender.
        /// </summary>
        public event System.EventHandler SelectionChanged;
        public event System.EventHandler SchedulingGroupChangedEvent;

        public Configuration.SystemConfiguration.ProcedureCodeLevel ProcedureLevel
        {
            get { return mProcedureLevel; }
            set
            {
                mProcedureLevel = value;
            }
        }

        public bool UseActiveStudyForProcedure
        {
            get { return this.mBlnUseActiveStudyForProcedure; }
            set
            {
                this.mBlnUseActiveStudyForProcedure = value;
            }
        }

        public bool HideSeriesButtons
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// All of the exported data pulled from the inner controls.
        /// Fields can be added from each of the contol fields as necessary.
        /// </summary>
        public Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ProcedureCodePicker.InternalPickerData InternalPickerData
        {
            // Returns the live model instance, so callers that change it change the picker's
            // selection directly.
            get
            {
                return mData;
            }
            // Replacing the model does not touch mSPSDetailInternal, so a later GetSPSDetail
            // merges this new model into the dataset last given to SetSPSDetail.
            set
            {
                mData = value;
            }
        }

        /// <summary>
        /// The aSPSDetail is converted into the InternalPickerData  
        /// </summary>
        /// <param name="aSPSDetail"></param>
        public void SetSPSDetail(Datastore.WebReference.SPSDetail aSPSDetail)
        {
            // The reference is kept so GetSPSDetail merges edits back into this same dataset
            // rather than into a copy.
            mSPSDetailInternal = aSPSDetail;
            // Replaces the whole selection model; any selection made before this call is
            // discarded.
            mData = PickerDataConverter.Populate(aSPSDetail, ProtocolOrgStructure);
        }

        /// <summary>
        /// The internal conversion to the aSPSDetail is performed  and returned.
        /// </summary>
        /// <returns></returns>
        public SPSDetail GetSPSDetail(bool blnSuspendListner)
        {
            // With no dataset set yet, an empty SPSDetail is created, so the merge below builds
            // all rows from mData alone.
            if (mSPSDetailInternal == null)
            {
                mSPSDetailInternal = new SPSDetail();
            }
            // Listeners and view sync stay off during the merge and row deletions, so views are
            // not refreshed for each row change; the finally block turns sync back on even if the
            // merge throws.
            CustomViewFactory.DisableListners(mSPSDetailInternal);
            DSCustomView.EnableSync = false;
            try
            {
                PickerDataConverter.MergeChanges(mSPSDetailInternal, mData);

                // Walks the SPS rows from last to first so deleting a row does not shift the ones
                // still to visit.
                for (int intI = mSPSDetailInternal.SPS.Rows.Count - 1; intI >= 0; intI--)
                {
                    SPSDetail.SPSRow aSPSrow = mSPSDetailInternal.SPS[intI];
                    // Rows already deleted are skipped, because reading fields of a deleted
                    // DataRow throws.
                    if (aSPSrow.RowState == DataRowState.Deleted)
                        continue;
                    // Only rows with a series sequence id are checked; study-level rows without
                    // one are never deleted by this loop.
                    if (!aSPSrow.IsSERIES_SEQUENCE_IDNull())
                    {
                        // Row filter such as "SPS_CODE_KEY = 12 AND SERIES_SEQ_ID = 3": it checks
                        // whether the selection still holds this code at this series position.
                        DataRow[] dataRows = mData.OrderSelection.Select(mData.OrderSelection.SPS_CODE_KEYColumn.ColumnName + " = " + aSPSrow.SPS_CODE_KEY + " AND "
                        + mData.OrderSelection.SERIES_SEQ_IDColumn.ColumnName + " = " + aSPSrow.SERIES_SEQUENCE_ID);

                        // No matching selection row means the user has dropped this series
                        // procedure, so the stored row and its items are removed.
                        if (dataRows.Length == 0)
                        {
                            // Every SPS_ITEM row linked by SPS_ID is deleted along with the SPS row.
                            SPSDetail.SPS_ITEMRow[] aSPS_ITEMrows = (SPSDetail.SPS_ITEMRow[])mSPSDetailInternal.SPS_ITEM.Select(mSPSDetailInternal.SPS_ITEM.SPS_IDColumn.ColumnName + " = " + aSPSrow.SPS_ID);

                            foreach (SPSDetail.SPS_ITEMRow aSPS_ITEMrow in aSPS_ITEMrows)
                            {
                                aSPS_ITEMrow.Delete();
                            }

                            aSPSrow.Delete();
                        }
                    }
                }

                List<decimal> studyKeysToDelete;
                // Recomputes the modality schedule group from the merged dataset; the study keys
                // it reports are stored in StudyKeysToDelete for the caller.
                SchedulingSettingsState.UpdateModalityScheduleGroupKey(SchedulingSettingsState, mSPSDetailInternal, out studyKeysToDelete);
                StudyKeysToDelete = studyKeysToDelete;
            }
            finally
            {
                DSCustomView.EnableSync = true;
                // Listeners are turned back on only when the flag is true; with false, the
                // returned dataset keeps its listeners disabled and the caller must enable them.
                if (blnSuspendListner)
                {
                    CustomViewFactory.EnableListners(mSPSDetailInternal);
                }                           
            }
            return mSPSDetailInternal;
        }
        #region Memeber Vars

        /// <summary>
        /// The dataset last passed to SetSPSDetail, or the one GetSPSDetail created; GetSPSDetail
        /// merges into it and returns this same instance.
        /// </summary>
        private SPSDetail mSPSDetailInternal = null;

        /// <summary>
        /// All the field controls are merged in to this general structure.
        /// </summary>
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ProcedureCodePicker.InternalPickerData mData = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ProcedureCodePicker.InternalPickerData();

        /// <summary>
        /// The constructor sets this to false outside the designer, so the true initializer holds
        /// only at design time.
        /// </summary>
        public bool ShowAllStudiesFlag = true;
        public bool mHideProcedure = false;
        public bool EnableLoad = true;
        public Datastore.WebReference.OrderDetail OriginalOrderDS = null;
        private bool mBlnInGroupKeyPress = false;
        private Datastore.WebReference.Modality mDSModality = new Datastore.WebReference.Modality();
        public decimal mLastRPCodeUsed = default(decimal);
        private bool m_Mirrored = false;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The group button used last; ActivateButton finds its index among its parent's controls
        /// to move up or down from it.
        /// </summary>
        private Button mBtnPrev = null;
        private int LastButtonIndex = 0;
        private Button btnSeries = new Button();
        private bool mBlnButtonsLoaded = false;
        private bool mBlnInDataLoad = false;

        #endregion

        #region item checked events

        /// <summary>
        /// Keeps the protocol list single-select when a selection mode is configured and records
        /// each check or uncheck in mData against the selected RP code or series. Only checks made
        /// while the list has focus change mData; other checks just select the item.
        /// </summary>
        private void ListProtocols_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (mBlnIgnoreChanges)
                return;
            // The checked item becomes the only selected and focused item even when the method
            // returns early at the focus test.
            e.Item.ListView.SelectedItems.Clear();
            e.Item.Focused = true;
            e.Item.Selected = true;
            if (!e.Item.ListView.Focused)
                return;
            // The wait cursor and mouse capture are set before the work and always reset in the
            // finally block.
            this.UseWaitCursor = true;
            this.Capture = true;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                ListViewItem aItm = e.Item;
                var protocolProperties = (ProtocolProperties)e.Item.Tag;
                // A series selection takes priority: with a series id other than -1 the RP key
                // becomes decimal.MinValue. Otherwise the series id becomes MinValue, so only one
                // of the two keys identifies the target row.
                decimal seriesSeqId = this.SelectedSeriesSeqId;
                decimal rpCodeKey = this.SelectedRPCodeKey;
                if (seriesSeqId != -1)
                    rpCodeKey = decimal.MinValue;
                else
                    seriesSeqId = decimal.MinValue;

                if (aItm.Checked)
                {
                    // For any mode other than "None", every other protocol is unchecked. The
                    // handler is detached around each change so the loop does not re-enter this
                    // method for each item.
                    if (GUIConfiguration.getInstance().ProtocolSelectionMode != "None")
                    {
                        // while checking the item others are automatically unchecked.
                        foreach (ListViewItem itm in listProtocols.Items)
                        {
                            if (itm != aItm)
                            {
                                EventHelper.UnRegisterEvent(listProtocols, "ItemChecked", new ItemCheckedEventHandler(ListProtocols_ItemChecked));
                                itm.Checked = false;
                                EventHelper.RegisterEvent(listProtocols, "ItemChecked", new ItemCheckedEventHandler(ListProtocols_ItemChecked));
                            }
                        }
                    }

                    bool addProtocol = true;
                    ListViewItem itmcurr = null;
                    // Finds the first selected study item; it is checked or unchecked below to
                    // match whether the protocol was accepted.
                    foreach (ListViewItem item in lstStudies.Items)
                    {
                        if (item.Selected)
                        {
                            itmcurr = item;
                            break;
                        }
                    }

                    // Looks for an existing selection row for the current RP or series and SPS
                    // code; decimal.MinValue is passed as a wildcard-like value for the procedure
                    // key.
                    DataRow dataRowSel = mData.FindBy(rpCodeKey, this.SelectedSPSCodeKey, decimal.MinValue, seriesSeqId);

                    // At StudyLevel a protocol is added only when a matching selection row exists.
                    // At other levels it is added in any case.
                    if (dataRowSel != null || ProcedureLevel != Configuration.SystemConfiguration.ProcedureCodeLevel.StudyLevel)
                    {
                        if (dataRowSel != null)
                        {
                            // Adds the protocol with the key and org structure from the item's
                            // ProtocolProperties tag and NoProcedure as the procedure key;
                            // AddUnique does not create a second row for the same keys.
                            mData.AddUnique(rpCodeKey, this.SelectedSPSCodeKey, InternalPickerData.NoProcedure, protocolProperties.ProtocolKey, protocolProperties.OrgStructure, seriesSeqId);
                        }
                        else
                        {
                            // Uses SelectedRPCodeKey as read, not rpCodeKey, so the RP key is
                            // passed even when a series is selected.
                            mData.AddUnique(SelectedRPCodeKey, this.SelectedSPSCodeKey, InternalPickerData.NoProcedure, protocolProperties.ProtocolKey, protocolProperties.OrgStructure, seriesSeqId);
                        }
                        if (itmcurr != null) itmcurr.Checked = true;
                    }
                    else if (ProcedureLevel == Configuration.SystemConfiguration.ProcedureCodeLevel.StudyLevel)
                    {
                        // At StudyLevel with no selection row yet, the protocol is not added
                        // directly. Instead each unchecked procedure in the first group is
                        // checked, from last to first. Checking raises the procedure list's
                        // ItemChecked event.
                        addProtocol = false;
                        if (lstViewProcedures.Groups[0].Items.Count > 0)
                        {
                            for (int i = lstViewProcedures.Groups[0].Items.Count - 1; i >= 0; i--)
                            {
                                ListViewItem itmP = lstViewProcedures.Groups[0].Items[i];
                                // With addProtocol false this skips items that are already
                                // checked. The next test never skips here because this branch runs
                                // only at StudyLevel, so every remaining item is set to checked.
                                if (itmP.Checked == !addProtocol)
                                    continue;

                                if (!itmP.Checked && ProcedureLevel != Configuration.SystemConfiguration.ProcedureCodeLevel.StudyLevel)
                                    continue;
                                itmP.Checked = !addProtocol;
                            }
                        }
                        else
                        {
                            // With no procedures to check, both the study item and the protocol
                            // are unchecked, so the protocol check is undone.
                            if (itmcurr != null) itmcurr.Checked = false;
                            e.Item.Checked = false;
                        }
                    }
                }
                else
                {
                    // Unchecking removes the protocol for the same RP or series key and SPS code
                    // that a check would have used.
                    mData.RemoveProtocol(rpCodeKey, this.SelectedSPSCodeKey, seriesSeqId);
                }
            }
            finally
            {
                // Raised from the finally block, so subscribers are told even when the work above
                // throws.
                if (SelectionChanged != null)
                    SelectionChanged(mData, null);
                this.UseWaitCursor = false;
                this.Capture = false;
                Cursor.Current = Cursors.Default;
                if (SelectionChanged != null)
                    SelectionChanged(mData, null);
            }
        }

        public bool blncbxRPCodesVoidChangeMsg = false;
        /// <summary>
        /// Picking the item whose key is decimal.MaxValue runs ShowAllStudies and reopens the list.
        /// Any other pick moves focus to the study list and selects its first item.
        /// </summary>
        private void cbxRPCodes_AfterCloseUp(object sender, System.EventArgs e)
        {
            if (cbxRPCodes.SelectedItem != null && cbxRPCodes.SelectedItem.DataValue is r2Common.Utils.KeyValuePair && ((r2Common.Utils.KeyValuePair)cbxRPCodes.SelectedItem.DataValue).key == decimal.MaxValue)
            {
                ShowAllStudies();

                cbxRPCodes.DropDown();
            }
            else
            {
                lstStudies.Focus();
                lstStudies.Select();
                // Guard for an empty study list, where Items[0] would throw.
                if (lstStudies.Items.Count > 0) //move to first item if at least one available
                {
                    lstStudies.Items[0].Selected = true;
                }
            }
        }

        /// <summary>
        /// The form's AcceptButton from before the search box took focus; it is restored on Leave.
        /// </summary>
        Button prevAccept = null;
        /// <summary>
        /// Polls the search box every 100 ms while it has focus; it is enabled on Enter and stopped
        /// on Leave.
        /// </summary>
        System.Windows.Forms.Timer tmrWaitForTextBoxSearchChange = new System.Windows.Forms.Timer();

        /// <summary>
        /// The add button is enabled only when the search box holds a decimal key other than
        /// decimal.MinValue. A null key, a key of another type or MinValue all disable it.
        /// </summary>
        private void tmrWaitForTextBoxSearchChange_Tick(object sender, System.EventArgs e)
        {
            if (textBoxSearch1.SelectedKey != null && textBoxSearch1.SelectedKey is decimal)
            {
                if (!((decimal)textBoxSearch1.SelectedKey).Equals(decimal.MinValue))
                {
                    this.btnAddPCode.Enabled = true;
                    return;
                }
            }
            this.btnAddPCode.Enabled = false;
        }

        /// <summary>
        /// On leaving event of the User Control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxSearch1_Leave(object sender, EventArgs e)
        {
            // Restores the previous AcceptButton and stops polling; with no parent form nothing is
            // changed and the timer keeps running.
            if (this.ParentForm != null)
            {
                this.ParentForm.AcceptButton = prevAccept;
                tmrWaitForTextBoxSearchChange.Enabled = false;
                tmrWaitForTextBoxSearchChange.Stop();
            }
        }

        /// <summary>
        /// On Entering event of the User Control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxSearch1_Enter(object sender, EventArgs e)
        {
            // The previous AcceptButton is saved only when it is not already the add button, so a
            // repeated Enter does not overwrite the saved button with the add button.
            if (this.ParentForm.AcceptButton != this.btnAddPCode)
            {
                prevAccept = (Button)this.ParentForm.AcceptButton;
                // While the search box has focus, pressing Enter on the form clicks the add
                // button.
                this.ParentForm.AcceptButton = btnAddPCode;
            }

            tmrWaitForTextBoxSearchChange.Enabled = true;
            tmrWaitForTextBoxSearchChange.Start();
        }

        private void InterceptKeys_GlobalKeyPress(object sender, KeyEventArgs e)
        {
            //make sure we are in MainForm, because the quick keys will capture keys on protocol window also, if it is opened
            if (this.ParentForm != null && this.ParentForm == System.Windows.Forms.Form.ActiveForm)
            {
                if (Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_CONTROL) && e.KeyCode == Keys.Down)
                {
                    this.ActivateButton(1);
                    return;
                }
                else if (Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_CONTROL) && e.KeyCode == Keys.Up)
                {
                    this.ActivateButton(-1);
                    return;
                }
                else if (Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_CONTROL) && e.KeyCode == Keys.Left)
                {
                    // The RP combo is opened when visible; otherwise focus falls back to the study
                    // list.
                    if (cbxRPCodes.Visible)
                    {
                        cbxRPCodes.Focus();
                        cbxRPCodes.Select();
                        cbxRPCodes.DropDown();
                    }
                    else
                    {
                        lstStudies.Focus();
                        lstStudies.Select();
                    }
                    return;
                }
                else if (Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_CONTROL) && e.KeyCode == Keys.Right)
                {
                    this.textBoxSearch1.Focus();
                    this.textBoxSearch1.SelectAll();
                    return;
                }
                else if (e.KeyData == Keys.I)
                {
                    if (this.mPreviousKeyHit)
                        return;
                    if (Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_CONTROL))
                    {

                        if (linkLableShow.Visible)
                            linkLableShow_LinkClicked(linkLableShow, null);
                        else
                            linkLableHide_LinkClicked(linkLableHide, null);
                        this.mPreviousKeyHit = true;
                        var aTmr = new Timer();
                        aTmr.Interval = 150;
                        aTmr.Tick += new EventHandler(tmr_Tick);
                        aTmr.Enabled = true;
                        aTmr.Start();
                        return;
                    }
                }
            }
            this.mPreviousKeyHit = false;
        }

        /// <summary>
        /// Moves p steps from the last used group button and clicks it. With no previous button the
        /// start index is -1, so Ctrl+Down gives index 0 and Ctrl+Up gives -2, which is clamped to
        /// 0.
        /// </summary>
        private void ActivateButton(int p)
        {
            int index = -1;
            if (mBtnPrev != null)
            {
                // The index is taken in the previous button's parent but used in
                // pnlRPGroupButtons, so the two orders match only when that parent is the panel.
                index = mBtnPrev.Parent.Controls.IndexOf(this.mBtnPrev);
            }
            index += p;
            // Clamps to the panel's range, so stepping past either end stays on the first or last
            // button.
            if (index < 0)
                index = 0;
            else if (index >= this.pnlRPGroupButtons.Controls.Count)
                index = this.pnlRPGroupButtons.Controls.Count - 1;
            Control currentControl = this.pnlRPGroupButtons.Controls[index];
            // A hidden button is neither focused nor clicked, so the key press has no effect
            // there.
            if (!currentControl.Visible)//do not fire event if the current control is hidden
                return;
            currentControl.Select();
            currentControl.Focus();

            // A Tag of "SERIES" marks the series button, which has its own click handler; every
            // other control goes to the group button handler with null event args.
            if ("SERIES".Equals(currentControl.Tag as string))
                this.RPGroupButtons_SeriesClick(currentControl, null);
            else
                this.RPGroupButtons_btn_Click(currentControl, null);
        }

        private bool mPreviousKeyHit = false;
        /// <summary>
        /// Disposes the one-shot debounce timer created in InterceptKeys_GlobalKeyPress and allows
        /// the next Ctrl+I.
        /// </summary>
        private void tmr_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Dispose();
            this.mPreviousKeyHit = false;
        }

        protected void MirrorSubContainers()
        {
            // Collects every Panel below this control, excluding types that implement
            // INotMirrorable, and mirrors them for right-to-left layout.
            ArrayList alControls = ControlHelper.GetControlsByType(this, typeof(System.Windows.Forms.Panel), new Type[] { typeof(r2Common.Utils.INotMirrorable) });
            MirrorHelper.MirrorContainerList(alControls);
        }
        #endregion

        public ProcedureCodePickerCtr()
        {
            // Controls are created first; the design-time check then skips event wiring and the
            // global key hook, so the designer gets only the plain layout.
            InitializeComponent();

            if (DesignTime.Check)
                return;
            
            ShowAllStudiesFlag = false;
            // On mirroring the picture for the RP code grouping does not display -- bug in mirroring software
            // Issue # 656
            textBoxSearch1.AlternateWidth = 500;
            // Layout set to None so the grouping picture keeps its position when the control is
            // mirrored.
            this.pnlPicForRPGrouping.BackgroundImageLayout = ImageLayout.None;

            // Register events
            EventHelper.RegisterEvent(this.cbxRPCodes, "Enter", new EventHandler(this.cbxRPCodes_Enter));
            // AfterCloseUp is attached directly, while the other handlers go through EventHelper;
            // the protocol handler is detached and reattached the same way in
            // ListProtocols_ItemChecked.
            this.cbxRPCodes.AfterCloseUp += new EventHandler(this.cbxRPCodes_AfterCloseUp);
            EventHelper.RegisterEvent(this.cbxRPCodes, "SelectionChanged", new EventHandler(this.cbxRPCodes_SelectionChangeCommitted));

            EventHelper.RegisterEvent(this.lstStudies, "SelectedIndexChanged", new EventHandler(this.lstStudies_SelectedIndexChanged));
            EventHelper.RegisterEvent(this.lstStudies, "ItemChecked", new ItemCheckedEventHandler(this.lstStudies_ItemChecked));

            EventHelper.RegisterEvent(this.linkLableHide, "LinkClicked", new LinkLabelLinkClickedEventHandler(this.linkLableHide_LinkClicked));
            EventHelper.RegisterEvent(this.linkLableShow, "LinkClicked", new LinkLabelLinkClickedEventHandler(this.linkLableShow_LinkClicked));

            EventHelper.RegisterEvent(this.lstViewProcedures, "ItemChecked", new ItemCheckedEventHandler(this.lstViewProcedures_ItemChecked));
            EventHelper.RegisterEvent(this.lstViewProcedures, "PreviewKeyDown", new PreviewKeyDownEventHandler(this.lstViewProcedures_PreviewKeyDown));

            // check event for protocols: check one=uncheck others and other way round
            EventHelper.RegisterEvent(this.listProtocols, "ItemChecked", new ItemCheckedEventHandler(this.ListProtocols_ItemChecked));

            EventHelper.RegisterEvent(this, "Load", new EventHandler(this.ProcedureCodePickerCtr_Load));

            // Set ToolTips
            this.toolTip1.SetToolTip(this.linkLableHide, "Hide Image <Ctrl+I>");
            this.toolTip1.SetToolTip(this.linkLableShow, "Show Image <Ctrl+I>");

            // Hook in to add the events that the parent needs to know about.
            Velneto.RISr2.r2Common.Utils.QuickKeys.InterceptKeys.InitHook();
            // The hook is process-wide, so InterceptKeys_GlobalKeyPress checks that the parent
            // form is active before acting.
            Velneto.RISr2.r2Common.Utils.QuickKeys.InterceptKeys.GlobalKeyPress += new KeyEventHandler(InterceptKeys_GlobalKeyPress);

            // Set key events on the textbox search control to change the Procedure Search Add Button
            textBoxSearch1.Enter += new EventHandler(this.textBoxSearch1_Enter);
            textBoxSearch1.Leave += new EventHandler(this.textBoxSearch1_Leave);

            // Runs the resize logic once so the search box layout is set before the first resize
            // event.
            this.textBoxSearch1_SizeChanged(null, null);
            this.btnAddPCode.Enabled = false;

            // The polling timer stays off until the search box gets focus.
            this.tmrWaitForTextBoxSearchChange.Enabled = false;
            this.tmrWaitForTextBoxSearchChange.Tick += new EventHandler(tmrWaitForTextBoxSearchChange_Tick);
            this.tmrWaitForTextBoxSearchChange.Interval = 100;
            this.mBlnAllStudiesForModality = false;

            // Menu texts are translated once here, so later language changes do not update them.
            this.showOnlyFavoritesToolStripMenuItem.Text = r2Common.ControlIntercept.GUIIntercept.ApplyTranslation(this.showOnlyFavoritesToolStripMenuItem.Text);
            this.addProtocolToFavoritesMenuItemText = r2Common.ControlIntercept.GUIIntercept.ApplyTranslation(this.addProtocolToFavoritesMenuItemText);
            this.removeProtocolFromFavoritesMenuItemText = r2Common.ControlIntercept.GUIIntercept.ApplyTranslation(this.removeProtocolFromFavoritesMenuItemText);
            
            this.HideSeriesButtons = false;                                 
            
            // Left null on purpose so Load can resolve the state from the hosting form.
            this.SchedulingSettingsState = null;
        }

        /// <summary>
        /// Returns a copy with only rows whose ACTIVE is "Y"; the input dataset is not changed.
        /// </summary>
        private Datastore.WebReference.RPCodes SelectActiveRpCodes(Datastore.WebReference.RPCodes rpCodes)
        {
            RPCodes activeRpCodes = (RPCodes)rpCodes.Copy();
            // Delete marks rows as Deleted without removing them from the collection, so the loop
            // can go on. AcceptChanges then removes them and leaves the rest Unchanged.
            foreach (RPCodes.RP_CODERow row in activeRpCodes.RP_CODE.Rows)
            {
                if (row.ACTIVE != "Y")
                    row.Delete();
            }

            activeRpCodes.AcceptChanges();
            return activeRpCodes;
        }

        /// <summary>
        /// Same filtering as SelectActiveRpCodes for SPS codes: a copy with only ACTIVE "Y" rows,
        /// with changes accepted.
        /// </summary>
        private static Datastore.WebReference.SPSCodes SelectActiveSpsCodes(Datastore.WebReference.SPSCodes spsCodes)
        {
            SPSCodes activeSpsCodes = (SPSCodes)spsCodes.Copy();
            foreach (SPSCodes.SPS_CODERow row in activeSpsCodes.SPS_CODE.Rows)
            {
                if (row.ACTIVE != "Y")
                    row.Delete();
            }

            activeSpsCodes.AcceptChanges();
            return activeSpsCodes;
        }

        #region Public Functions used outside

        public List<decimal> SelectedInactiveSPSCodeKeys = new List<decimal>();        

        #endregion

        /// <summary>
        /// Adjusts duration and preparation time for an SPS code using its PREPARATION_TIME (0 when
        /// null) and the configured minimum study duration.
        /// </summary>
        public static void UpdateDurationAndPreparationTime(ref int duration, ref int preparationTime, decimal spsCodeKey,  bool updateDuration)
        {
            SPSCodes spsCodes = mSpCodes;
            SPSCodes.SPS_CODERow aSPS_CODERow = spsCodes.SPS_CODE.FindBySPS_CODE_KEY(spsCodeKey);

            // A null preparation time counts as 0. With 0, updateDuration true leaves duration
            // unchanged apart from the minimum and keeps the current preparation time.
            int preparationTimeOfProc = aSPS_CODERow.IsPREPARATION_TIMENull() ? 0 : (int)aSPS_CODERow.PREPARATION_TIME;
            int minimumDuration = GUIConfiguration.getInstance().MinimumStudyDuration;
            int initDuration = duration;

            if (updateDuration)
            {
                // Example: duration 30, preparationTime 5, code time 10, minimum 15. Duration
                // becomes 30 - min(10, 5) = 25, then preparation becomes max(min(30, 10), 5) = 10.
                duration -= Math.Min(preparationTimeOfProc, preparationTime);

                // The minimum is enforced after the subtraction, so a small duration is raised
                // back, for example 12 to 15.
                if (duration < minimumDuration)
                {
                    duration = minimumDuration;
                }

                // Uses the duration from before the subtraction, so the code's time is capped by
                // the original duration, not the reduced one.
                preparationTime = Math.Max(Math.Min(initDuration, preparationTimeOfProc), preparationTime);
            }
            else
            {
                // Without updateDuration only the minimum is applied. Example: duration 10,
                // minimum 15, code time 20 gives duration 15 and preparation min(15, 20) = 15.
                if (duration < minimumDuration)
                {
                    duration = minimumDuration;
                }

                preparationTime = Math.Min(duration, preparationTimeOfProc);
            }
        }

        #region UI Event functions

        #region OnLoad Event

        /// <summary>
        /// Sets the state, layout, lookups, group buttons, mirroring, initial study selection and
        /// focus. The order matters: the state is resolved first because the next checks read it,
        /// and the lookups and buttons are loaded before the study list is searched for
        /// dSelectedStudyKey.
        /// </summary>
        public void ProcedureCodePickerCtr_Load(object sender, EventArgs e)
        {
            if (DesignTime.Check)
                return;
            
            if (logger.IsDebugEnabled)
                logger.DebugFormat("ProcedureCodePicker.ProcedureCodePickerCtr_Load ProcedureCodePickerCtr_Load started");

            // A state not assigned before Load is the hosting form's, as the calendar's is
            // (InitSchedulingSettingsState), or a new one.
            if (SchedulingSettingsState == null && ControlHelper.FindParentForm(this) is ISchedulingSettingsStateContainer container)
                SchedulingSettingsState = container.SchedulingSettingsState ?? (container.SchedulingSettingsState = new SchedulingSettingsState());
            // After the container lookup, a control with no container state still gets its own new
            // state, so the code below never sees null.
            SchedulingSettingsState = SchedulingSettingsState ?? new SchedulingSettingsState();
            // The settings button is hidden only when protocol controls are hidden and no filter
            // mode is set.
            if (SchedulingSettingsState.HideProtocolControls &&
                SchedulingSettingsState.FilterMode == FilterModeEnum.None)
            {
                if (logger.IsDebugEnabled)
                    logger.DebugFormat("ProcedureCodePicker.ProcedureCodePickerCtr_Load SchedulingSettingsState.HideProtocolControls && SchedulingSettingsState.FilterMode == FilterModeEnum.None is true");

                schedulingSettingsBtn.Visible = false;
            }

             if (ProcedureLevel == Configuration.SystemConfiguration.ProcedureCodeLevel.SeriesLevel)
             {
                 // In mirrored right-to-left layout only the positions are moved. Otherwise the
                 // study panel, list, combo and column are resized to fill pnlStudy2.
                 if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes && this.m_Mirrored)
                 {
                     pnlStudies.Location = new System.Drawing.Point(0, pnlStudies.Location.Y);
                     cbxRPCodes.Location = new System.Drawing.Point(5, cbxRPCodes.Location.Y);
                 }
                 else
                 {
                     pnlStudies.Size = new System.Drawing.Size(pnlStudy2.Size.Width - 5, pnlStudies.Size.Height);
                     lstStudies.Size = new System.Drawing.Size(pnlStudies.Size.Width - 10, lstStudies.Size.Height);
                     // Leaves room for two settings-button widths plus 5 pixels beside the combo.
                     cbxRPCodes.Size = new System.Drawing.Size(lstStudies.Size.Width - (2 * schedulingSettingsBtn.Width) - 5, cbxRPCodes.Size.Height);
                     this.lstStudiesColCode.Width = lstStudies.Size.Width - 5;
                 }
             }                

            // Protocol controls are hidden by moving the splitter to 5 pixels above the bottom,
            // not by removing them.
            if (SchedulingSettingsState.HideProtocolControls)
            {
                if (logger.IsDebugEnabled)
                    logger.DebugFormat("ProcedureCodePicker.ProcedureCodePickerCtr_Load SchedulingSettingsState.HideProtocolControls is true");
                //remove protocol related controls
                this.splitContainer1.SplitterDistance = this.splitContainer1.Height - 5;
            }
            else
            {
                if (logger.IsDebugEnabled)
                    logger.DebugFormat("ProcedureCodePicker.ProcedureCodePickerCtr_Load SchedulingSettingsState.HideProtocolControls is false");

                checkBoxShowOnlyFavorites.Checked = ProtocolHelper.IsShowFavoriteByDefault();
                
                // The handler is detached while the check state is set, so setting the default
                // does not trigger the handler; the user's later toggles do.
                showOnlyFavoritesToolStripMenuItem.CheckedChanged -= showFavoritesByDefaultToolStripMenuItem_CheckedChanged;
                showOnlyFavoritesToolStripMenuItem.CheckState = CheckState.Unchecked;
                if (ProtocolHelper.IsShowFavoriteByDefault())
                    showOnlyFavoritesToolStripMenuItem.CheckState = CheckState.Checked;
                showOnlyFavoritesToolStripMenuItem.CheckedChanged += showFavoritesByDefaultToolStripMenuItem_CheckedChanged;
            }

            if (!this.DesignMode)
            {
                LookupTables_Load();
                RPGroupButtons_Load();
                this.textBoxSearch1.SearchPanel = "Procedure_code_Search";
               
                if (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                {
                    MirrorSubContainers(this);
                }
            }

            // Zero means no preselected study. Otherwise the first study item whose KeyValuePair
            // tag has this key is selected and focused.
            if (this.dSelectedStudyKey != 0)
            {
                for (int i = 0; i < this.lstStudies.Items.Count; i++)
                {
                    r2Common.Utils.KeyValuePair pair = (r2Common.Utils.KeyValuePair)this.lstStudies.Items[i].Tag;
                    if (pair.key.Equals(this.dSelectedStudyKey))
                    {
                        this.lstStudies.Items[i].Selected = true;
                        this.lstStudies.Items[i].Focused = true;
                        break;
                    }
                }
            }

            // At series level the procedure list, the search box and the add button are hidden, so
            // procedures are chosen only through series.
            if (ProcedureLevel == Configuration.SystemConfiguration.ProcedureCodeLevel.SeriesLevel)
            {
                label4.Visible = false;
                lstViewProcedures.Visible = false;
                lblAddProcedureCode.Visible = false;
                textBoxSearch1.Visible = false;
                btnAddPCode.Visible = false;              
            }

            // Holding Ctrl while the control loads sends focus to the search box. Otherwise the RP
            // combo gets it, or the study list when the combo is hidden.
            if (Keyboard.IsKeyPressed(Keyboard.VirtualKeyStates.VK_CONTROL))
            {
                this.textBoxSearch1.Focus();
                this.textBoxSearch1.Select();
                this.textBoxSearch1.SelectAll();
            }
            else
            {
                if (cbxRPCodes.Visible)
                {
                    cbxRPCodes.Focus();
                    cbxRPCodes.Select();
                }
                else if (lstStudies.Visible)
                {
                    lstStudies.Focus();
                    lstStudies.Select();
                }
            }

            // Called after the visibility changes above, so the panel layout reflects the final
            // set of visible controls.
            this.pnlStudy2_Resize(null, null);
            SetSchedlingButtonImage();

            if (logger.IsDebugEnabled)
                logger.DebugFormat("ProcedureCodePicker.ProcedureCodePickerCtr_Load ProcedureCodePickerCtr_Load finished");
        }
        #endregion

        private void linkLableShow_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The expanded width is read from pnlStudy1.Tag, which must hold an integer string or
            // Int32.Parse throws.
            pnlStudy1.Size = new Size(Int32.Parse(pnlStudy1.Tag.ToString()), pnlStudy1.Size.Height);
            linkLableShow.Visible = false;
            pnlStudy2_Resize(null, null);
        }

        private void linkLableHide_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Collapses the image panel to zero width. The show link appears only when there is an
            // image to show again.
            pnlStudy1.Size = new Size(0, pnlStudy1.Size.Height);
            // Check for null.
            if (pnlPicForRPGrouping.BackgroundImage != null)
            {
                linkLableShow.Visible = true;
            }
            pnlStudy2_Resize(null, null);
        }

        /// <summary>
        /// Added as an event on the RP combo box to send F4 when the g key is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxRPCodes_Enter(object sender, EventArgs e)
        {
            // If G is held while the combo gets focus, F4 is sent to open its drop-down.
            if (Keyboard.IsKeyPressed(System.Windows.Forms.Keys.G))
            {
                SendKeys.Send("{F4}");
            }
        }

        /// <summary>
        /// Jumps the RP combo to the entry for a link's letter and runs the same steps as a
        /// committed pick and a close-up.
        /// </summary>
        private void ll_Click(object sender, EventArgs e)
        {
            LinkLabel ll = (LinkLabel)sender;
            // Removes "(" and spaces so a text such as "(C)" yields 'C'; an empty result would
            // throw IndexOutOfRangeException.
            char firstChar = ll.Text.Replace('(', ' ').Trim()[0];
            // 'A' is 65, so 'A' maps to index 1 and 'C' to index 3. Index 0 is not reachable from
            // a letter.
            int iFirstChar = ((int)firstChar) - 65 + 1;
            cbxRPCodes.SelectedIndex = iFirstChar;
            // Both handlers are called with null arguments, so the selection is processed and
            // focus moves to the study list just as after a user pick.
            this.cbxRPCodes_SelectionChangeCommitted(cbxRPCodes, null);
            this.cbxRPCodes_AfterCloseUp(null, null);
        }

        #endregion
    }
}
