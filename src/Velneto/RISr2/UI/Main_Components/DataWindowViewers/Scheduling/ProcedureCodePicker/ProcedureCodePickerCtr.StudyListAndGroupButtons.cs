/*
 * Drives the procedure picker's study, requested-procedure and protocol lists and keeps the
 * selection data in mData in step with them. Checking a study adds the procedures of the procedure
 * list's first group, or a no-procedure row; unchecking a study deletes its rows for its series.
 * The group buttons refill cbxRPCodes either with active requested procedures or with the series
 * of one series group, with mBlnInDataLoad raised during the refill. mBlnIgnoreChanges is raised
 * around check changes made in code, so lstStudies_ItemChecked returns early for them. The study
 * and add handlers finish by raising SelectionChanged with mData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ProcedureCodePicker;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.DataSetItems.Scheduler;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker
{
    /// <summary>
    /// The picker's handlers: checking studies, the requested-procedure group and series buttons that fill the
    /// requested-procedure list, the protocol list, and the reset.
    /// </summary>
    public partial class ProcedureCodePickerCtr
    {
        /// <summary>
        /// Links each series button made by RPGroupButtons_Load to its series group key, for
        /// RPGroupButtons_SeriesClick to look up. The map is cleared and refilled on each load.
        /// </summary>
        private readonly Dictionary<Control, decimal> mSeriesGroupByButton = new Dictionary<Control, decimal>();

        /// <summary>A checked study is selected with its recommended procedures, or without a procedure; an unchecked one leaves the selection.</summary>
        private void lstStudies_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            KeyValuePair study = e.Item.Tag as KeyValuePair;
            // mBlnIgnoreChanges is raised while code changes checks itself, as in
            // HandleProcedureCheckInChangeStudy and ResetPicker, so those changes leave mData
            // alone. An item whose Tag is not a KeyValuePair is ignored.
            if (mBlnIgnoreChanges || study == null)
                return;
            if (e.Item.Checked)
            {
                // In single-study mode the other checked studies are unchecked first. Each of
                // those raises this handler again with Checked false, which deletes that study's
                // rows.
                if (!mEnableMultiStudy)
                    RemovePrevStudySelection(e.Item);
                e.Item.Selected = true;
                bool recommended = false;
                // Every item of the first group is checked. If that group has even one item, no
                // no-procedure row is added below.
                foreach (ListViewItem procedure in lstViewProcedures.Groups[0].Items)
                {
                    procedure.Checked = true;
                    recommended = true;
                }
                // A row with InternalPickerData.NoProcedure is added only when no row already
                // exists for this requested procedure, study and series, looked up with -1 as the
                // procedure. Without a checked protocol, the protocol key is null and the org
                // structure is SelectedProtocolingOrgStructure.
                if (!recommended && mData.FindBy(SelectedRPCodeKey, study.key, -1, SelectedSeriesSeqId) == null)
                {
                    ProtocolProperties? protocol = CheckedProtocolKey;
                    mData.AddUnique(SelectedRPCodeKey, study.key, InternalPickerData.NoProcedure, protocol?.ProtocolKey,
                        protocol.HasValue ? protocol.Value.OrgStructure : SelectedProtocolingOrgStructure, SelectedSeriesSeqId);
                }
            }
            else
            {
                // Rows are matched on both the study key and this row's series sequence, so the
                // same study under another series row keeps its rows. With no series selected the
                // sequence is -1.
                foreach (DataRow row in mData.OrderSelection.Select(string.Format("SPS_CODE_KEY = {0} AND SERIES_SEQ_ID = {1}", study.key, SeriesSeqIdOf(e.Item))))
                    row.Delete();
                mData.RemoveSeries();
                // Procedure and protocol check boxes are cleared only when the unchecked study is
                // the selected one. The flag is reset in finally, so an exception cannot leave it
                // raised.
                if (e.Item.Selected)
                {
                    mBlnIgnoreChanges = true;
                    try
                    {
                        foreach (ListViewItem item in lstViewProcedures.Items.Cast<ListViewItem>().Concat(listProtocols.Items.Cast<ListViewItem>()))
                            item.Checked = false;
                    }
                    finally
                    {
                        mBlnIgnoreChanges = false;
                    }
                }
            }
            SelectionChanged?.Invoke(mData, null);
        }

        /// <summary>In the change-study modes a procedure checked under an unchecked study checks that study and adds the procedure.</summary>
        private void HandleProcedureCheckInChangeStudy(ItemCheckedEventArgs e, ListViewItem study)
        {
            // Mirrors a manual study check. In single-study mode the other studies are unchecked,
            // and lstStudies_ItemChecked removes their rows.
            if (!mEnableMultiStudy)
                RemovePrevStudySelection(study);
            mBlnIgnoreChanges = true;
            try
            {
                // Because the flag is raised, lstStudies_ItemChecked returns early. Neither the
                // first group's procedures nor a no-procedure row is added; only the procedure
                // from the event is added below.
                study.Checked = true;
            }
            finally
            {
                mBlnIgnoreChanges = false;
            }
            // The procedure item's Tag must be an object array holding a KeyValuePair, a
            // ProcedureCodeProperties and a string, in that order. Any other shape throws an
            // invalid cast.
            object[] data = (object[])e.Item.Tag;
            AddItems((KeyValuePair)data[0], (ProcedureCodeProperties)data[1], (string)data[2], e);
        }

        /// <summary>
        /// Each uncheck raises ItemChecked for that item.
        /// </summary>
        private void RemovePrevStudySelection(ListViewItem keep)
        {
            foreach (ListViewItem other in lstStudies.Items)
                if (other != keep && other.Checked)
                    other.Checked = false;
        }

        /// <summary>The series sequence of a study row: its place in the selected series, or -1.</summary>
        private decimal SeriesSeqIdOf(ListViewItem study)
        {
            // A series key is taken only from a decimal combo value. Any other value gives -1.
            if (!(cbxRPCodes.Value is decimal))
                return -1;
            // The series items are sorted by SEQUENCE_ID, and the study's position in lstStudies
            // picks one. With sequences 10, 20 and 30, the study at Index 2 gets 30 and a study at
            // Index 3 gets -1. This relies on the study rows being listed in that order.
            DataRow[] items = mStudySeries.STUDY_SERIES_ITEM.Select(mStudySeries.STUDY_SERIES_ITEM.STUDY_SERIES_KEYColumn.ColumnName + " = " + cbxRPCodes.Value,
                mStudySeries.STUDY_SERIES_ITEM.SEQUENCE_IDColumn.ColumnName);
            return study.Index < items.Length ? ((StudySeries.STUDY_SERIES_ITEMRow)items[study.Index]).SEQUENCE_ID : -1;
        }

        /// <summary>"A" checks or unchecks the procedure listed as "A)".</summary>
        private void lstViewProcedures_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // KeyCode A gives "A)", two characters long. Keys with longer names, such as F1
            // ("F1)") or D1 ("D1)"), fail the length test, as do Alt and Ctrl combinations.
            string keystring = e.KeyCode.ToString().ToUpper() + ")";
            if (e.Alt || e.Control || keystring.Length != 2)
                return;
            foreach (ListViewItem procedure in lstViewProcedures.Items)
            {
                // Only the first procedure whose text starts with the prefix is affected: it
                // becomes the only selected item and its check is flipped.
                if (procedure.Text.StartsWith(keystring))
                {
                    e.IsInputKey = false;
                    lstViewProcedures.SelectedItems.Clear();
                    procedure.Selected = true;
                    procedure.Checked = !procedure.Checked;
                    return;
                }
            }
        }

        private void textBoxSearch1_SizeChanged(object sender, EventArgs e)
        {
            btnAddPCode.Left = textBoxSearch1.Right + 3;
        }

        private void pnlStudy2_Resize(object sender, EventArgs e)
        {
            // Each list's single column fills the client width minus 5 pixels, but never drops
            // below 20 pixels.
            lstStudiesColCode.Width = Math.Max(20, lstStudies.ClientSize.Width - 5);
            lstViewColCode.Width = Math.Max(20, lstViewProcedures.ClientSize.Width - 5);
            lstProtocolsColCode.Width = Math.Max(20, listProtocols.ClientSize.Width - 5);
        }

        private void showFavoritesByDefaultToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // The check box takes the state of showOnlyFavoritesToolStripMenuItem. Its own
            // CheckedChanged then reloads the protocol list.
            checkBoxShowOnlyFavorites.Checked = showOnlyFavoritesToolStripMenuItem.Checked;
        }

        private void checkBoxShowOnlyFavorites_CheckedChanged(object sender, EventArgs e)
        {
            LoadProtocolsList();
        }

        private void SetSchedlingButtonImage()
        {
            // The cog image is also shown when no settings state is set.
            if (SchedulingSettingsState != null && SchedulingSettingsState.FilterExists)
                schedulingSettingsBtn.SetFilterImage();
            else
                schedulingSettingsBtn.SetCogImage();
        }

        protected void MirrorSubContainers(Control container)
        {
            m_Mirrored = true;
            MirrorHelper.MirrorContainerList(ControlHelper.GetControlsByType(container, typeof(Panel), new Type[] { typeof(INotMirrorable) }));
        }

        /// <summary>One button for all requested procedures and one per series group of the screen design; the first fills the list.</summary>
        private void RPGroupButtons_Load()
        {
            // The buttons are built once; later calls return at once until mBlnButtonsLoaded is
            // cleared.
            if (mBlnButtonsLoaded)
                return;
            mBlnButtonsLoaded = true;
            // The configuration is loaded before ScreenDataSeries is read from it.
            SchedulerConfigurationData.LoadConfigData();
            pnlRPGroupButtons.Controls.Clear();
            mSeriesGroupByButton.Clear();
            var buttons = new List<Button>();
            var all = new Button { Text = GUIIntercept.ApplyTranslation("Procedures") };
            all.Click += RPGroupButtons_btn_Click;
            buttons.Add(all);
            ScreenDesignSeries series = HideSeriesButtons ? null : SchedulerConfigurationData.ScreenDataSeries;
            if (series != null)
            {
                // One button is made per distinct Series_Group_Key, in first-seen order. For
                // example, rows with keys 1, 1, 2 give "Series 1" and "Series 2".
                foreach (decimal groupKey in series.Series_Group_Items.Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["Series_Group_Key"])).Distinct())
                {
                    // The first series button reuses the designer's btnSeries and later ones are
                    // new. Because the panel was cleared, btnSeries stays out of it when series
                    // buttons are hidden or there are no series.
                    Button button = buttons.Count == 1 ? btnSeries : new Button();
                    button.Text = GUIIntercept.ApplyTranslation("Series") + " " + groupKey;
                    button.Tag = "SERIES";
                    button.Click += RPGroupButtons_SeriesClick;
                    mSeriesGroupByButton[button] = groupKey;
                    buttons.Add(button);
                }
            }
            for (int i = 0; i < buttons.Count; i++)
            {
                // Buttons are 24 pixels high and stacked 26 pixels apart from y = 2, so the third
                // button sits at 2 + 2 × 26 = 54.
                buttons[i].SetBounds(2, 2 + i * 26, pnlRPGroupButtons.Width - 4, 24);
                buttons[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                pnlRPGroupButtons.Controls.Add(buttons[i]);
            }
            // The Procedures button is clicked in code, so cbxRPCodes starts with the requested
            // procedures.
            RPGroupButtons_btn_Click(all, EventArgs.Empty);
        }

        private void RPGroupButtons_btn_Click(object sender, EventArgs e)
        {
            mBtnPrev = sender as Button;
            lblGroup.Visible = false;
            FillRPCodes(GetRPCodesToDisplay());
        }

        /// <summary>Lists the active series of the button's series group (all series for a button without one).</summary>
        private void RPGroupButtons_SeriesClick(object sender, EventArgs e)
        {
            mBtnPrev = sender as Button;
            decimal groupKey;
            // A button found in mSeriesGroupByButton lists its group's series. Any other sender
            // lists every row of mStudySeries.STUDY_SERIES.
            StudySeries.STUDY_SERIESRow[] rows = sender is Control && mSeriesGroupByButton.TryGetValue((Control)sender, out groupKey)
                ? GetSeriesRowsForGroup(groupKey) : mStudySeries.STUDY_SERIES.Cast<StudySeries.STUDY_SERIESRow>().ToArray();
            mBlnInDataLoad = true;
            try
            {
                cbxRPCodes.Items.Clear();
                // The empty entry (key -1) comes first. Each series then contributes its string
                // list: index 0 is parsed as the decimal key, and a non-number throws; index 1 is
                // the text shown.
                cbxRPCodes.Items.Add(new KeyValuePair { key = -1, value = "" }, "");
                foreach (List<string> properties in GetAvailableStudySeriesDic(rows).Values)
                    cbxRPCodes.Items.Add(decimal.Parse(properties[0]), properties[1]);
            }
            finally
            {
                mBlnInDataLoad = false;
            }
        }

        /// <summary>The requested procedures, lettered "A)" to "Z)" when configured, after an empty entry and before "show all" while filtered.</summary>
        private void FillRPCodes(RPCodes codes)
        {
            mBlnInDataLoad = true;
            try
            {
                cbxRPCodes.Items.Clear();
                cbxRPCodes.Items.Add(new KeyValuePair { key = -1, value = "" }, "");
                bool lettered = GUIConfiguration.getInstance().IsScheduleProcedurePickerAbc123PrefixsEnabled;
                char letter = 'A';
                // Only rows with ACTIVE = 'Y' are listed, sorted by DESCRIPTION.
                foreach (RPCodes.RP_CODERow row in codes.RP_CODE.Select("ACTIVE = 'Y'", "DESCRIPTION"))
                {
                    // The letter advances only after it is used and stops at Z. With 28 active
                    // rows, rows 27 and 28 get no prefix.
                    string text = (lettered && letter <= 'Z' ? letter++ + ") " : "") + row.DESCRIPTION;
                    cbxRPCodes.Items.Add(new KeyValuePair { key = row.RP_CODE_KEY, value = text }, text);
                }
                if (!ShowAllStudiesFlag)
                {
                    string all = GUIIntercept.ApplyTranslation("Show all studies...");
                    // While the list is filtered, the last entry is keyed decimal.MaxValue.
                    cbxRPCodes.Items.Add(new KeyValuePair { key = decimal.MaxValue, value = all }, all);
                }
            }
            finally
            {
                mBlnInDataLoad = false;
            }
        }

        private void ShowAllStudies()
        {
            // The flag is set before the refill, so FillRPCodes leaves out the show-all entry.
            ShowAllStudiesFlag = true;
            lblGroup.Visible = false;
            FillRPCodes(GetRPCodesToDisplay());
        }

        /// <summary>The protocols for the selected study at the protocoling organization, the chosen one checked.</summary>
        private void LoadProtocolsList()
        {
            listProtocols.Items.Clear();
            rTextBoxProtocolDetails.Clear();
            // The list stays empty when there is no settings state, protocoling is unsupported, or
            // no study is selected.
            if (SchedulingSettingsState == null || !SchedulingSettingsState.IsProtocolingSupported || lstStudies.SelectedItems.Count == 0)
                return;
            KeyValuePair study = (KeyValuePair)lstStudies.SelectedItems[0].Tag;
            // The current row for the selected requested procedure, study and series (procedure
            // -1) supplies the PROTOCOL_KEY that decides which item is checked.
            DataRow chosen = mData.FindBy(SelectedRPCodeKey, study.key, -1, SelectedSeriesSeqId);
            var orgParents = ProtocolHelper.GetProtocolChildAndParentOrgStructures(SelectedProtocolingOrgStructure);
            // Protocols are looked up for the one selected study across the org structures that
            // GetProtocolChildAndParentOrgStructures returns. The favourites check box limits them
            // to favourites.
            DataSet protocols = ProtocolHelper.GetProtocolsByStudiesAndLocation(new List<decimal> { study.key }, orgParents, checkBoxShowOnlyFavorites.Checked);
            foreach (DataRow protocol in protocols.Tables[0].Rows)
            {
                decimal protocolKey = (decimal)protocol["PROTOCOL_KEY"];
                var item = new ListViewItem(Convert.ToString(protocol["DESCRIPTION"]));
                // Every item's Tag records SelectedProtocolingOrgStructure, whichever related org
                // structure the protocol came from.
                item.Tag = new ProtocolProperties(study.key, protocolKey, SelectedProtocolingOrgStructure, this);
                // Equals on the boxed values compares both type and value, so the stored
                // PROTOCOL_KEY must be a decimal to match.
                item.Checked = chosen != null && Equals(chosen["PROTOCOL_KEY"], protocolKey);
                listProtocols.Items.Add(item);
            }
        }

        /// <summary>
        /// Adds the procedure found by the search to the selected study; without a selected study (or requested
        /// procedure) the selection forms ask for it.
        /// </summary>
        private void btnAddPCode_Click(object sender, EventArgs e)
        {
            // Nothing happens until the search box holds a decimal key.
            if (!(textBoxSearch1.SelectedKey is decimal))
                return;
            decimal procedureKey = (decimal)textBoxSearch1.SelectedKey;
            // spsKey is -1 when no study is selected.
            decimal rpKey = SelectedRPCodeKey, spsKey = lstStudies.SelectedItems.Count > 0 ? SelectedSPSCodeKey : -1;
            // With no requested procedure, one form asks for both the procedure and the study.
            // With only the study missing, a form offers the codes from GetSPSCodesToDisplay.
            // Cancelling either form adds nothing.
            if (rpKey == -1)
            {
                using (var form = new AddDefaultRPAndSPCodeSelectionForm { Filtered = !ShowAllStudiesFlag, rpCodesReducedByModality = mRpCodesModalityFiltered, spsCodesReducedByModality = mSpCodesModalityFiltered })
                {
                    if (form.ShowDialog(this) != DialogResult.OK)
                        return;
                    rpKey = form.DefaultRP;
                    spsKey = form.DefaultSP;
                }
            }
            else if (spsKey == -1)
            {
                using (var form = new AddDefaultSPSCodeSelectionForm { FilteredSPSCodes = GetSPSCodesToDisplay(), SelectedProcedure = procedureKey })
                {
                    if (form.ShowDialog(this) != DialogResult.OK)
                        return;
                    spsKey = form.SelectedSPS;
                }
            }
            ProtocolProperties? protocol = CheckedProtocolKey;
            // The procedure is put in the plan before its selection row is added. Without a
            // checked protocol, the key is null and the org structure is
            // SelectedProtocolingOrgStructure.
            mData.MakeSureItExistsInPlan(rpKey, spsKey, procedureKey, null);
            mData.AddUnique(rpKey, spsKey, procedureKey, null, SelectedSeriesSeqId, protocol?.ProtocolKey,
                protocol.HasValue ? protocol.Value.OrgStructure : SelectedProtocolingOrgStructure);
            SetDefault(rpKey);
            mBlnIgnoreChanges = true;
            try
            {
                // Study rows matching spsKey are checked and selected under the flag.
                // lstStudies_ItemChecked therefore adds no first-group procedures or no-procedure
                // row for them.
                foreach (ListViewItem study in lstStudies.Items)
                    if (study.Tag is KeyValuePair && ((KeyValuePair)study.Tag).key == spsKey)
                        study.Checked = study.Selected = true;
            }
            finally
            {
                mBlnIgnoreChanges = false;
            }
            lstStudies_SelectedIndexChanged(lstStudies, null);
            SelectionChanged?.Invoke(mData, null);
        }

        /// <summary>Clears the selection and the lists, as when the form is cleared.</summary>
        public void ResetPicker()
        {
            // A fresh, empty InternalPickerData replaces the selection; SelectionChanged is not
            // raised here.
            mData = new InternalPickerData();
            mSPSDetailInternal = null;
            dSelectedStudyKey = 0;
            mBlnIgnoreChanges = true;
            try
            {
                lstStudies.Items.Clear();
                lstViewProcedures.Items.Clear();
                listProtocols.Items.Clear();
                // The combo goes back to its first entry, or to -1 when it has no items.
                cbxRPCodes.SelectedIndex = cbxRPCodes.Items.Count > 0 ? 0 : -1;
            }
            finally
            {
                mBlnIgnoreChanges = false;
            }
        }
    }
}
