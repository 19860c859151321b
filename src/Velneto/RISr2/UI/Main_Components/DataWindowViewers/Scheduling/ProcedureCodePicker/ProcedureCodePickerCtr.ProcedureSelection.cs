/*
 * Drives a two-level picker in the procedure code picker control. The cbxRPCodes combo holds
 * either a series (a decimal key) or a requested-procedure group (a KeyValuePair). Choosing an
 * entry fills lstStudies with SPS studies from the procedure plan. Selecting a study loads its
 * procedures into lstViewProcedures through btnAdd_Click and RecProcs_Load, and checking or
 * unchecking a procedure adds or removes rows in mData. The handlers share the flags
 * mBlnIgnoreChanges, mBlnInDataLoad and mBlnInGroupKeyPress, which stop programmatic check and
 * selection changes from being handled as user edits. Switching from one series to another asks
 * for confirmation and clears the old series' choices before the new studies are listed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ProcedureCodePicker;

namespace Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker
{
    partial class ProcedureCodePickerCtr
    {
        /// <summary>
        /// A SERIES_KEY of -1 means no series in both directions. The getter returns -1 for an
        /// empty mData.Series and otherwise the first row's key. The setter clears first and loads
        /// a row, accepted as unchanged, unless given -1, so it leaves at most one row: setting 42
        /// leaves one row keyed 42, and setting -1 leaves none.
        /// </summary>
        public decimal SeriesSelection
        {
            get
            {
                if (mData.Series.Count == 0)
                {
                    return -1;
                }
                else
                {
                    return mData.Series[0].SERIES_KEY;
                }
            }
            set
            {
                mData.Series.Clear();
                if (value != -1)
                {
                    mData.Series.LoadDataRow(new object[] { value }, true);
                }
            }
        }

        /// <summary>
        /// Fills lstStudies for the combo entry the user committed. A series entry can trigger the
        /// change-series confirmation and then auto-checks every study. A group entry lists its
        /// plan's studies, sorted and optionally letter-prefixed.
        /// </summary>
        private void cbxRPCodes_SelectionChangeCommitted(object sender, EventArgs e)
        {
            #region Cursor tratement
            // The old cursor is saved and restored in the finally block, together with
            // ResumeLayout, even if filling fails.
            Cursor defaultCursor = Cursor.Current;
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            cbxRPCodes.SuspendLayout();
            #endregion

            // changedSeries marks a user-made series pick, isToCheck is the initial checked state
            // of each new study item, and studiesNeedingChecked gathers the studies that stay
            // unchecked so the finally block can warn about them.
            Boolean changedSeries = false;
            List<KeyValuePair> studiesNeedingChecked = new List<KeyValuePair>();
            bool isToCheck = false;
            try
            {
                // The lists are cleared before any test, so an entry that is skipped below leaves
                // all three empty.
                this.lstViewProcedures.Items.Clear();
                this.listProtocols.Items.Clear();
                this.lstStudies.Items.Clear();
                if (this.cbxRPCodes.SelectedItem != null && this.cbxRPCodes.SelectedItem.DisplayText.Length > 0)
                {
                    // Skips a group entry whose key is -1; entries with empty display text were
                    // already excluded by the outer test.
                    if (this.cbxRPCodes.SelectedItem == null || this.cbxRPCodes.SelectedItem.DataValue is KeyValuePair == false || ((KeyValuePair)this.cbxRPCodes.SelectedItem.DataValue).key != -1)
                    {
                        DataRow[] rpPlanDrs = null;
                        if (this.cbxRPCodes.SelectedItem.DataValue is decimal)
                        {
							// Series picks made while mBlnInDataLoad is set are loaded without
							// confirmation and without auto-checking.
							if (! this.mBlnInDataLoad)
							{
								changedSeries = true;
								isToCheck = true;

							}
                            if (changedSeries)
                            {
                                // Confirmation is asked only when a different series was already
                                // chosen; a first pick (SeriesSelection is -1) or a re-pick of the
                                // same key goes straight on.
                                if (SeriesSelection > -1 && this.cbxRPCodes.SelectedItem.DataValue.Equals(SeriesSelection) == false)
                                {
                                    SeriesSelected();
                                    // On Cancel the combo is back on the old series, so this is no
                                    // longer a series change.
                                    if (this.cbxRPCodes.SelectedItem.DataValue.Equals(SeriesSelection))
                                    {
                                        changedSeries = false;
                                        isToCheck = false;
                                    }
								}
                            }
                            // Series items are ordered by SEQUENCE_ID because the position of each
                            // row becomes the plan index later used to read its SEQUENCE_ID back.
                            // After a Cancel the combo was reverted, so these rows and the
                            // assignment below refer to the old series.
                            rpPlanDrs = mStudySeries.STUDY_SERIES_ITEM.Select(string.Format("{0} = {1}", mStudySeries.STUDY_SERIES_ITEM.STUDY_SERIES_KEYColumn, cbxRPCodes.SelectedItem.DataValue), mStudySeries.STUDY_SERIES_ITEM.SEQUENCE_IDColumn.ColumnName);
                            this.SeriesSelection = (decimal)this.cbxRPCodes.SelectedItem.DataValue;
                        }
                        else if (this.cbxRPCodes.SelectedItem.DataValue is KeyValuePair)
                        {
                            decimal rpCodeKey = ((KeyValuePair)this.cbxRPCodes.SelectedItem.DataValue).key;
                            rpPlanDrs = GetProcedurePlan().Tables[GetProcedurePlan().RP_PLAN.TableName].Select(GetProcedurePlan().RP_PLAN.RP_CODE_KEYColumn.ColumnName + " = " + rpCodeKey);
                            // In all-studies mode the group's own rows come first, followed by one
                            // row for each SPS code key not yet seen among all RP_PLAN rows. If
                            // the group has keys 5 and 7 and the whole plan has 5, 9 and 9, the
                            // result is 5, 7, 9; the group's own rows are kept even if their keys
                            // repeat.
                            if (this.mBlnAllStudiesForModality)
                            {
                                this.lblGroup.Visible = false;
                                List<DataRow> addToChosenRowsList = new List<DataRow>();
                                DataRow[] allRpPlanDrs = GetProcedurePlan().Tables[GetProcedurePlan().RP_PLAN.TableName].Select();
                                List<decimal> chosenSpsCodeKeysList = new List<decimal>();
                                foreach (DataRow chosenRpPlanDr in rpPlanDrs)
                                {
                                    chosenSpsCodeKeysList.Add((decimal)chosenRpPlanDr["SPS_CODE_KEY"]);
                                    addToChosenRowsList.Add(chosenRpPlanDr);
                                }
                                foreach (DataRow otherRpPlanDr in allRpPlanDrs)
                                {
                                    decimal spsCodeKey = (decimal)otherRpPlanDr["SPS_CODE_KEY"];
                                    if (!chosenSpsCodeKeysList.Contains(spsCodeKey))
                                    {
                                        chosenSpsCodeKeysList.Add(spsCodeKey);
                                        addToChosenRowsList.Add(otherRpPlanDr);
                                    }
                                }
                                rpPlanDrs = addToChosenRowsList.ToArray();
                            }
                            else
                            {
                                rpPlanDrs = GetProcedurePlan().Tables[GetProcedurePlan().RP_PLAN.TableName].Select(GetProcedurePlan().RP_PLAN.RP_CODE_KEYColumn.ColumnName + " = " + rpCodeKey);
                            }
                            
                        }
                        // These are parallel lists: for each listed study, its description and the
                        // index of the plan row it came from.
                        List<RISr2.r2Common.Utils.KeyValuePair> kvpSpsCodeKeyDescriptions = new List<RISr2.r2Common.Utils.KeyValuePair>();
                        List<int> kvpPlanIndexes = new List<int>();
                        if (rpPlanDrs != null)
                        {
                            // The index starts at -1 and is incremented first, so the first plan
                            // row gets 0.
                            int planIndex = -1;
                            foreach (DataRow rpPlanDr in rpPlanDrs)
                            {
                                planIndex++;
                                SPSCodes dataSource = GetSPSCodesToDisplay();
                                // The SPS code row is read from mSpCodes; dataSource supplies the
                                // column names and, below, decides whether the code is currently
                                // shown.
                                foreach (DataRow dr in mSpCodes.SPS_CODE.Select(dataSource.SPS_CODE.SPS_CODE_KEYColumn.ColumnName + " = " + rpPlanDr[dataSource.SPS_CODE.SPS_CODE_KEYColumn.ColumnName]))
                                {
                                    // A code missing from the displayed set is listed only if it
                                    // is inactive and already has an OrderSelection row, which
                                    // also adds it to SelectedInactiveSPSCodeKeys, or if it is
                                    // already in that set. An inactive code 12 with an order row
                                    // is remembered and listed, and it stays listed on later
                                    // reloads even after its order row is gone; a filtered-out
                                    // active code is skipped unless it was remembered.
                                    if (dataSource.SPS_CODE.Select(dataSource.SPS_CODE.SPS_CODE_KEYColumn.ColumnName + " = " + rpPlanDr[dataSource.SPS_CODE.SPS_CODE_KEYColumn.ColumnName]).Length == 0)
                                    {
                                        if ((string)dr[dataSource.SPS_CODE.ACTIVEColumn.ColumnName] == "Y" ||
                                            mData.OrderSelection.Select(mData.OrderSelection.SPS_CODE_KEYColumn.ColumnName + " = " + rpPlanDr[dataSource.SPS_CODE.SPS_CODE_KEYColumn.ColumnName]).Length == 0)
                                        {
                                            if (!SelectedInactiveSPSCodeKeys.Contains(decimal.Parse(rpPlanDr[dataSource.SPS_CODE.SPS_CODE_KEYColumn.ColumnName].ToString())))
                                            {
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            SelectedInactiveSPSCodeKeys.Add(decimal.Parse(rpPlanDr[dataSource.SPS_CODE.SPS_CODE_KEYColumn.ColumnName].ToString()));
                                        }
                                    }

                                    KeyValuePair kvpSpsCodeKeyDescription = new KeyValuePair();
                                    kvpSpsCodeKeyDescription.key = (decimal)dr[dataSource.SPS_CODE.SPS_CODE_KEYColumn.ColumnName];
                                    kvpSpsCodeKeyDescription.value = dr[dataSource.SPS_CODE.DESCRIPTIONColumn.ColumnName].ToString();
                                    kvpSpsCodeKeyDescriptions.Add(kvpSpsCodeKeyDescription);
                                    kvpPlanIndexes.Add(planIndex);
                                }
                            }
                            // Only group lists are sorted. A series list keeps plan order, so
                            // entry i still matches kvpPlanIndexes[i], which the SEQUENCE_ID
                            // lookup below depends on.
                            if (this.cbxRPCodes.SelectedItem.DataValue is KeyValuePair)
                            {
                                kvpSpsCodeKeyDescriptions.Sort();
                            }

                            // While this flag is set, btnAdd_Click ignores held letter keys; the
                            // finally block clears it.
                            this.mBlnInGroupKeyPress = true;
                            try
                            {
                                this.lstStudies.Items.Clear();
                                this.listProtocols.Items.Clear();
                                // With prefixes enabled, three studies become "A) …", "B) …", "C)
                                // …". From the 27th study on, c has passed 'Z' and names stay
                                // bare. The prefix is written into the pair's value, so the item
                                // text and its Tag both carry it.
                                char c = 'A';
                                bool useNewCodes = true;
                                if (!GUIConfiguration.getInstance().IsScheduleProcedurePickerAbc123PrefixsEnabled)
                                {
                                    useNewCodes = false;
                                }
                                int i = 0;
                                foreach (KeyValuePair kvpSPSDescription in kvpSpsCodeKeyDescriptions)
                                {
                                    if ((c <= 'Z') && useNewCodes)
                                    {
                                        kvpSPSDescription.value = c++ + ") " + kvpSPSDescription.value;
                                    }
                                    else
                                    {
                                        kvpSPSDescription.value = kvpSPSDescription.value;
                                    }
                                    ListViewItem li = new ListViewItem();
                                    li.Text = kvpSPSDescription.value;
                                    // A study starts checked on a user series change; otherwise it
                                    // is checked only when the loop below finds one of its planned
                                    // procedures already in mData.
                                    li.Checked = isToCheck;
                                    li.Tag = kvpSPSDescription;

                                    // The first planned procedure that mData already holds checks
                                    // the study and ends the search.
                                    foreach (DataRow drSPSCODE in GetProcedurePlan().Tables[GetProcedurePlan().SPS_PLAN.TableName].Select(GetProcedurePlan().SPS_PLAN.SPS_CODE_KEYColumn.ColumnName + " = " + kvpSPSDescription.key))
                                    {
                                        KeyValuePair kvpCode = new KeyValuePair();
                                        // The procedure code key is read from the SPS_PLAN row
                                        // using mProcedureCodes' column name.
                                        kvpCode.key = (decimal)drSPSCODE[mProcedureCodes.PROCEDURE_CODE.PROCEDURE_CODE_KEYColumn.ColumnName];

                                        decimal seriesId = -1;
                                        KeyValuePair kvp = this.cbxRPCodes.Value as KeyValuePair;
                                        // A sequence id is used only for series; groups pass -1.
                                        // The plan index kept for each listed study matches the
                                        // SEQUENCE_ID order used when the rows were selected.
                                        if (mData.Series.Count > 0 && kvp == null)
                                        {
                                            DataRow[] dwStudySeriesVest = mStudySeries.STUDY_SERIES_ITEM.Select(mStudySeries.STUDY_SERIES_ITEM.STUDY_SERIES_KEYColumn.ColumnName + " = " + mData.Series[0].SERIES_KEY, mStudySeries.STUDY_SERIES_ITEM.SEQUENCE_IDColumn.ColumnName);
                                            if (i < kvpPlanIndexes.Count && kvpPlanIndexes[i] < dwStudySeriesVest.Length)
                                            {
                                                seriesId = ((StudySeries.STUDY_SERIES_ITEMRow)dwStudySeriesVest[kvpPlanIndexes[i]]).SEQUENCE_ID;
                                            }
                                        }
                                        // When no sequence id was found, the lookup uses the
                                        // selected RP code key with series -1; otherwise it uses
                                        // RP code -1 with the sequence id.
                                        decimal _rpCodeKey = (seriesId == -1) ? SelectedRPCodeKey : -1;
                                        if (mData.FindBy(_rpCodeKey, kvpSPSDescription.key, kvpCode.key, seriesId) != null)
                                        {
                                            li.Checked = true;
                                            break;
                                        }
                                    }
                                    // On a series change the item is added with ItemChecked still
                                    // wired. Any item that is unchecked after Add is recorded for
                                    // the warning.
                                    if (changedSeries)
                                    {
                                        this.lstStudies.Focus();
                                        this.lstStudies.Items.Add(li);
                                        if (this.lstStudies.Items[this.lstStudies.Items.Count - 1].Checked == false)
                                            studiesNeedingChecked.Add(kvpSPSDescription);
                                    }
                                    else
                                    {
                                        // Otherwise the handler is detached so that adding a
                                        // pre-checked item does not run lstStudies_ItemChecked;
                                        // finally reattaches it even if Add throws.
                                        Velneto.RISr2.Lib.util.EventHelper.UnRegisterEvent(this.lstStudies, "ItemChecked", new ItemCheckedEventHandler(this.lstStudies_ItemChecked));
                                        try
                                        {
                                            this.lstStudies.Items.Add(li);
                                        }
                                        finally
                                        {
                                            Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(this.lstStudies, "ItemChecked", new ItemCheckedEventHandler(this.lstStudies_ItemChecked));
                                        }
                                    }

                                    i++;
                                }
                                this.lstStudies.SelectedItems.Clear();
                                if (this.cbxRPCodes.SelectedItem.DataValue is KeyValuePair)
                                {
                                    // For a group text such as "B) Chest" with the B key still
                                    // held, focus jumps into lstStudies and its first item is
                                    // selected, acting as a keyboard shortcut.
                                    string sysabcChar = ((KeyValuePair)this.cbxRPCodes.SelectedItem.DataValue).value.ToString().ToUpper();
                                    if (sysabcChar.Length > 1 && sysabcChar[1] == ')')
                                    {
                                        c = sysabcChar[0];
                                        string charAlpabetTx = c.ToString();
                                        Keys currKey = (Keys)Enum.Parse(typeof(Keys), charAlpabetTx);
                                        if (RISr2.r2Common.Utils.Keyboard.IsKeyPressed(currKey))
                                        {
                                            this.lstStudies.Focus();
                                            this.lstStudies.Select();
                                            if (this.lstStudies.Items.Count > 0)
                                            {
                                                this.lstStudies.Items[0].Selected = true;
                                            }
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                this.mBlnInGroupKeyPress = false;
                            }
                        }
                        else
                        {
                            // Reached only when the entry is neither a series nor a group, since
                            // rpPlanDrs then stays null.
                            this.lstStudies.DataBindings.Clear();
                            if (this.pnlPicForRPGrouping.BackgroundImage != null)
                            {
                                // The study panel's width is restored from the number kept as text
                                // in its Tag.
                                this.pnlStudy1.Size = new Size(int.Parse(this.pnlStudy1.Tag.ToString()), this.pnlStudy1.Size.Height);
                            }
                        }
                    }
                    // Each study's Tag pair is passed as the sender, so
                    // lstStudies_SelectedIndexChanged and btnAdd_Click load that study's
                    // procedures and check the whole first group without needing a selection.
                    if (changedSeries)
                    {
                        foreach (object item in this.lstStudies.Items)
                        {
                            this.lstStudies_SelectedIndexChanged(((ListViewItem)item).Tag, null);
                        }
                        this.cbxRPCodes.CloseUp();
                    }

                    this.lstStudies.Focus();
                }
            }
            finally
            {
                Cursor.Current = defaultCursor;
                cbxRPCodes.ResumeLayout();
                #region Show skipped studies
                // The warning appears only after a series change. Each skipped study gets its own
                // " - " line; two studies give "\n - A) X\n - B) Y".
                if (studiesNeedingChecked.Count > 0 & changedSeries)
                {
                    string toDisplay = "";
                    foreach (KeyValuePair studyToDisplay in studiesNeedingChecked)
                    {
                        toDisplay = toDisplay + "\n - " + studyToDisplay.value;
                    }
                    toDisplay = string.Format(Velneto.RISr2.r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("The fallowing studies where not checked, there is no recomended procedures: {0}"), toDisplay);
                    r2Common.Controls.MessageBoxCS.Show(toDisplay, "Vue RIS", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, false);
                }
                #endregion
            }
        }

        /// <summary>
        /// Runs before a series switch, while SeriesSelection still holds the old key. Unless
        /// blncbxRPCodesVoidChangeMsg is set it asks OK/Cancel. Cancel puts the combo back on the
        /// old series and returns with nothing changed. OK unchecks and clears every choice made
        /// for the old series and empties mData.Series.
        /// </summary>
        private void SeriesSelected()
        {
            string seriesDesc = "";
            // If the series row is not found, the message shows an empty description.
            StudySeries.STUDY_SERIESRow dr = mStudySeries.STUDY_SERIES.FindBySTUDY_SERIES_KEY(SeriesSelection);
            if (dr != null)
            {
                seriesDesc = dr.DESCRIPTION;
            }
            if (!blncbxRPCodesVoidChangeMsg)
            {
			   string msg = string.Format(Velneto.RISr2.r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("Changing the series will remove the procedures selected for the series: {0}."), seriesDesc);
			
			   DialogResult choice = r2Common.Controls.MessageBoxCS.Show(this.ParentForm, msg, Velneto.RISr2.r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("Changing Series"), MessageBoxButtons.OKCancel, false);
			   if (choice == DialogResult.Cancel)
			   {
				   // mBlnInDataLoad stays on while the old entry is reselected, so a selection
				   // handler run meanwhile does not treat it as a user series change. The caller
				   // then notices the revert by comparing keys.
				   this.mBlnInDataLoad = true;
				   try
				   {
					   // Every item is checked, so if several items match, the last match ends up
					   // selected.
					   foreach (Infragistics.Win.ValueListItem valueListItem in this.cbxRPCodes.Items)
					   {
						   if (valueListItem.DataValue.Equals(this.SeriesSelection))
						   {
							   this.cbxRPCodes.SelectedItem = valueListItem;
						   }
					   }
				   }
				   finally
				   {
					   this.mBlnInDataLoad = false;
				   }
				
				   return;
			   }
            }
            mBlnIgnoreChanges = true;
            ArrayList studies = new ArrayList(this.lstStudies.Items);
            // Each checked study is selected, then its procedures and the study itself are
            // unchecked. The flag is set again before every change because handlers raised by the
            // selection, such as the else branch of lstStudies_SelectedIndexChanged, can reset it
            // to false.
            for (int i = 0; i <= this.lstStudies.Items.Count - 1; i++)
            {
                if (this.lstStudies.Items[i].Checked)
                {
                    this.lstStudies.Items[i].Selected = true;
                    for (int j = 0; j <= this.lstViewProcedures.Items.Count - 1; j++)
                    {
                        mBlnIgnoreChanges = true;
                        this.lstViewProcedures.Items[j].Checked = false;
                    }
                    mBlnIgnoreChanges = true;
                    this.lstStudies.Items[i].Checked = false;
                }
            }
            this.lstViewProcedures.Items.Clear();
            this.lstStudies.Items.Clear();
            this.listProtocols.Items.Clear();
            // For every hint row matched by the STUDY_SERIES_KEY filter, OrderSelection rows with
            // the same RP code key are deleted unless they are already marked deleted.
            SPSDetail.REQUESTED_PROCEDUREDataTable reqProcDtTbHint = GetSPSDetail(true).REQUESTED_PROCEDURE;
            foreach (DataRow orderHintDr in reqProcDtTbHint.Select(reqProcDtTbHint.STUDY_SERIES_KEYColumn.ColumnName + " Not is Null"))
            {
                foreach (DataRow codigoDeletDr in mData.OrderSelection.Select(mData.OrderSelection.RP_CODE_KEYColumn.ColumnName + " = " + orderHintDr[reqProcDtTbHint.RP_CODE_KEYColumn.ColumnName]))
                {
                    if (codigoDeletDr.RowState != DataRowState.Deleted)
                        codigoDeletDr.Delete();
                }
            }
            // After this, SeriesSelection reads -1 until the caller stores the new key.
            mData.Series.Clear();
            this.mBlnIgnoreChanges = false;
        }

        /// <summary>
        /// The modality-filtered set wins when present; otherwise the filtered set is used when
        /// ShowAllStudiesFlag is false, and the active set when it is true.
        /// </summary>
        private SPSCodes GetSPSCodesToDisplay()
        {
            //SSS = active - fliter 
            SPSCodes dataSource = mSpCodesActive;
            if (ShowAllStudiesFlag == false)
            {
                dataSource = mSpCodesFiltered;
            }
            if (mSpCodesModalityFiltered != null)
            {
                dataSource = mSpCodesModalityFiltered;
            }
            return dataSource;
        }

        private ProcedurePlan GetProcedurePlan()
        {
            ProcedurePlan dataSource = mProcedurePlanView;
            return dataSource;
        }

        /// <summary>
        /// Same priority as GetSPSCodesToDisplay: the modality-filtered codes, then the filtered
        /// codes when ShowAllStudiesFlag is false, then the full mRpCodes.
        /// </summary>
        private RPCodes GetRPCodesToDisplay()
        {
            //RRR = full - filtered - modality
            RPCodes dataSource = mRpCodes;
            if (this.ShowAllStudiesFlag == false)
            {
                dataSource = mRpCodesFiltered;
            }
            if (this.mRpCodesModalityFiltered != null)
            {
                dataSource = mRpCodesModalityFiltered;
            }
            return dataSource;
        }
		
        /// <summary>
        /// The sender may be a study KeyValuePair passed directly from the series-change loop
        /// instead of a real selection. Procedures and protocols are then loaded with the ignore
        /// flag held, and the caller's flag value is put back. With no selection, both lists are
        /// cleared and the flag ends false.
        /// </summary>
        private void lstStudies_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lstStudies.SelectedItems.Count > 0 || sender is KeyValuePair)
            {
                this.btnAdd_Click(sender, null);
                bool oldIgnoreChangesValue = this.mBlnIgnoreChanges;
                this.mBlnIgnoreChanges = true;
                this.LoadProtocolsList();
                this.mBlnIgnoreChanges = oldIgnoreChangesValue;
            }
            else
            {
                this.mBlnIgnoreChanges = true;
                try
                {
                    lstViewProcedures.Items.Clear();
                    listProtocols.Items.Clear();
                }
                finally
                {
                    this.mBlnIgnoreChanges = false;
                }
            }
        }

        /// <summary>
        /// The study is chosen with this priority: a KeyValuePair sender, then the first selected
        /// item, then the first item in the list. Its procedures are loaded with RecProcs_Load; a
        /// held prefix letter moves focus, and a series-driven call checks the first group.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            KeyValuePair kvpStudy;
            if (this.lstStudies.SelectedItems.Count > 0)
            {
                kvpStudy = this.lstStudies.SelectedItems[0].Tag as KeyValuePair;
            }
            else
            {
                kvpStudy = this.lstStudies.Items[0].Tag as KeyValuePair;
            }
            if (sender is KeyValuePair)
            {
                kvpStudy = sender as KeyValuePair;
            }
                
            decimal studyKey = kvpStudy.key;

            this.RecProcs_Load(studyKey, true);
            // A study text such as "C) …", with ')' as its second character, allows the held C key
            // to jump into the procedure list.
            string kvpValueUpper = kvpStudy.ToString().ToUpper();
            if (kvpValueUpper.Length > 1 && kvpValueUpper[1] == ')')
            {
                string charAlpabetTx = kvpValueUpper[0].ToString();
                Keys currKey = (Keys)Enum.Parse(typeof(Keys), charAlpabetTx);
                // The shortcut is off while cbxRPCodes_SelectionChangeCommitted is still filling
                // the study list.
                if (!this.mBlnInGroupKeyPress)
                {
                    if (RISr2.r2Common.Utils.Keyboard.IsKeyPressed(currKey))
                    {
                        lstViewProcedures.Focus();
                        lstViewProcedures.Select();
                        if (lstViewProcedures.Items.Count > 0)
                        {
                            lstViewProcedures.Items[0].Selected = true;
                            System.Windows.Forms.SendKeys.Send("{UP}");

                        }
                    }
                }
            }
            if (sender is KeyValuePair)
            {
                // Each Checked change raises lstViewProcedures_ItemChecked, which records the
                // procedure in mData unless mBlnIgnoreChanges is set.
                foreach (ListViewItem proc in this.lstViewProcedures.Groups[0].Items)
                {
                    proc.Checked = true;
                }
            }
        }

        /// <summary>
        /// Keeps mData and the study checkboxes in line with a procedure check. A check adds rows
        /// through AddItems. An uncheck removes the row and may add a NoProcedure row. The selected
        /// study is unchecked when no procedure remains checked, and checked when one is.
        /// </summary>
        private void lstViewProcedures_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("ProcedureCodePicker.lstViewProcedures_ItemChecked started");
            }
            // This early return also skips the finish log.
            if (this.mBlnIgnoreChanges)
                return;

            // The study is taken from the first selected index of lstStudies.
            ListViewItem liCurrStudy = this.lstStudies.Items[lstStudies.SelectedIndices[0]];
            // In change-study, diagnose or post-exam mode, checking a procedure of an unchecked
            // selected study is handed to HandleProcedureCheckInChangeStudy.
            if (( this.mIsChangeStudyMode || this.mIsDiagnoseMode||this.mIsPostExamMode) && e.Item.Checked && this.lstStudies.SelectedItems.Count > 0 && liCurrStudy.Checked == false)
            {
                HandleProcedureCheckInChangeStudy(e, liCurrStudy);
            }
            else
            {
                #region Cursor treatment
                // The wait cursor and mouse capture are undone in the finally block.
                this.UseWaitCursor = true;
                this.Capture = true;
                Cursor.Current = Cursors.WaitCursor;
                #endregion
                try
                {

                    ListViewItem li = e.Item;
                    // The Tag holds the study pair at [0], the ProcedureCodeProperties at [1] and
                    // the string for AddItems at [2]; args copies it with this control appended.
                    object[] data = (object[])li.Tag;
                    object[] args = new object[data.Length + 1];

                    for (int i = 0; i < data.Length; i++)
                        args[i] = data[i];

                    args[args.Length - 1] = this;

                    // This stays true unless a NoProcedure row is added, and a false value skips
                    // the study checkbox sync below.
                    bool hasNoProc = true;

                    KeyValuePair kvpStudy = (KeyValuePair)args[0];
                    ProcedureCodeProperties procedureCodeProperties = (ProcedureCodeProperties)args[1];

                    if (li.Checked == true)
                    {
                        AddItems(kvpStudy, procedureCodeProperties, (string)args[2], e);
                    }
                    else
                    {
                        // A checked protocol supplies both the protocol and org keys; otherwise
                        // the protocol is null and the org comes from
                        // SelectedProtocolingOrgStructure.
                        decimal? protKey = null;
                        decimal? orgKey = SelectedProtocolingOrgStructure;

                        if (CheckedProtocolKey.HasValue)
                        {
                            protKey = CheckedProtocolKey.Value.ProtocolKey;
                            orgKey = CheckedProtocolKey.Value.OrgStructure;
                        }
                        
                        #region RemoveItem
                        RemoveItem(SelectedRPCodeKey, kvpStudy, procedureCodeProperties, e);
                        #endregion

                        if (mBlnIgnoreUncheckProcEvents == false)
                        {
                            // If FindBy, given -1 for procedure and series, finds nothing for this
                            // study and the procedure level is not Study, a NoProcedure row is
                            // added with the protocol, org and current sequence id.
                            if (mData.FindBy(SelectedRPCodeKey, kvpStudy.key, -1, -1) == null && this.mProcedureLevel != RISr2.Configuration.SystemConfiguration.ProcedureCodeLevel.Study)
                            {
                                mData.AddUnique(SelectedRPCodeKey, kvpStudy.key, InternalPickerData.NoProcedure, protKey, orgKey, SelectedSeriesSeqId);
                                hasNoProc = false;
                            }
                        }
                    }
                    // The key pair starts with a move the list can make: UP then DOWN when the
                    // first item is not selected, DOWN then UP when it is. It is sent only when
                    // the list has a selection and the call came from an event sender.
                    if (lstViewProcedures.SelectedItems.Count > 0 && sender != null && this.lstViewProcedures.Items.Count > 0 && !this.lstViewProcedures.Items[0].Selected)
                    { 
                        System.Windows.Forms.SendKeys.Send("{UP}");
                        System.Windows.Forms.SendKeys.Send("{DOWN}");
                    }
                    else if (lstViewProcedures.SelectedItems.Count > 0 && sender != null && this.lstViewProcedures.Items.Count > 0)
                    {
                        System.Windows.Forms.SendKeys.Send("{DOWN}");
                        System.Windows.Forms.SendKeys.Send("{UP}");
                    }

                    // and update checkboxes in the Studies list box
                    if (!mBlnIgnoreUncheckProcEvents && hasNoProc)
                    {
                        if (e.Item.Checked == false)
                        {
                            // Procedure groups 0 and 1 are scanned for any checked item; items
                            // whose Index is -1 are ignored.
                            bool oneChecked = false;
                            foreach (ListViewItem item in lstViewProcedures.Groups[0].Items)
                            {
                                if ((item.Index > -1) && item.Checked)
                                {
                                    oneChecked = true;
                                    break; // Leave procedures loop
                                }
                            }
                            if (!oneChecked)
                            {
                                foreach (ListViewItem item in this.lstViewProcedures.Groups[1].Items)
                                {
                                    if ((item.Index > -1) && item.Checked)
                                    {
                                        oneChecked = true;
                                        break; // Leave procedures loop
                                    }
                                }
                            }
                            if (!oneChecked)
                            {
                                // No checked procedures, so make sure to uncheck the study in lstStudies
                                Lib.util.EventHelper.UnRegisterEvent(lstStudies, "ItemChecked", new ItemCheckedEventHandler(this.lstStudies_ItemChecked));
                                // With no procedure checked, the selected study and every protocol
                                // are unchecked while the study handler is detached.
                                if (lstStudies.SelectedItems.Count > 0)
                                {
                                    ListViewItem liStudy = lstStudies.Items[lstStudies.SelectedIndices[0]];
                                    liStudy.Checked = false;
                                    foreach (ListViewItem item in listProtocols.Items)
                                        item.Checked = false;
                                }
                                Lib.util.EventHelper.RegisterEvent(lstStudies, "ItemChecked", new ItemCheckedEventHandler(this.lstStudies_ItemChecked));
                            }
                        }
                        else
                        {
                            // A newly checked procedure checks its selected study, with the study
                            // handler detached so that the change is not handled again.
                            if (lstStudies.SelectedItems.Count > 0)
                            {
                                ListViewItem liStudy = lstStudies.Items[lstStudies.SelectedIndices[0]];
                                if (liStudy.Checked == false)
                                {
                                    Lib.util.EventHelper.UnRegisterEvent(lstStudies, "ItemChecked", new ItemCheckedEventHandler(this.lstStudies_ItemChecked));
                                    liStudy.Checked = true;
                                    Lib.util.EventHelper.RegisterEvent(lstStudies, "ItemChecked", new ItemCheckedEventHandler(this.lstStudies_ItemChecked));
                                }
                            }
                        }
                    }
                }
                finally
                {
                    #region Cursor treatment
                    this.UseWaitCursor = false;
                    this.Capture = false;
                    Cursor.Current = Cursors.Default;
                    #endregion
                }
            }
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("ProcedureCodePicker.lstViewProcedures_ItemChecked finished");
            }
        }

        /// <summary>
        /// Removes one procedure row from mData and raises SelectionChanged afterwards, even if no
        /// row matched or an exception escapes.
        /// </summary>
        private void RemoveItem(decimal rpCodeKey, KeyValuePair kvpStudy, ProcedureCodeProperties procedureCodeProperties, ItemCheckedEventArgs e)
        {
            try
            {
                if (e != null)
                {
                    try
                    {
                        // Update checkbox in the procedures list box
                        if (e.Item.Checked)
                        {
                            // The item is unchecked under the ignore flag so
                            // lstViewProcedures_ItemChecked returns at once. The flag is then
                            // reset to false whatever its earlier value was.
                            mBlnIgnoreChanges = true;
                            e.Item.Checked = false;
                        }
                    }
                    finally
                    {
                        mBlnIgnoreChanges = false;
                    }
                }

                // Rows are matched on RP code, study, procedure code, laterality and sequence id.
                // Only the first match is deleted, and mData.RemoveSeries is called after it.
                DataRow[] drs = mData.FindAllRowsBy(rpCodeKey, kvpStudy.key, procedureCodeProperties.ProcedureCodeKey, procedureCodeProperties.LateralityKey, SelectedSeriesSeqId);
                if (drs.Length != 0)
                {
                    drs[0].Delete();
                    #region if deleted the last one choose series it removes the series
                    mData.RemoveSeries();
                    #endregion
                }

                // A null e means the call came from outside the check event, so the display is
                // refreshed for this RP code, study key and sequence id.
                if (e == null)
                {
                    Refresh(new object[] { rpCodeKey, kvpStudy.key, SelectedSeriesSeqId }, null);
                }
            }
            finally
            {
                if (this.SelectionChanged != null)
                {
                    this.SelectionChanged(mData, null);
                }
            }
        }


    }
}
