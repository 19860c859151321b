/*
 * Drives the calendar control's appointment search panel. It manages a day-of-week list whose
 * items each carry their own start/end time pair, a From/To date range, and the handlers that
 * compute a search window and run the scheduling search. Search_Init must run first: it seeds
 * every list item's Tag with a time pair and wires the list and date events that the time editors
 * and the day label rely on. The jump buttons move the calendar's active day and set
 * StartSearchDate/EndSearchDate, then funnel into Search_btnSuggest_Click. That handler runs a
 * FullSearch, stores the answers in mSearchResults and shows one, which Next and Previous then
 * step through via mCurrentlyDisplayedSearchResult.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule;
using Day = Infragistics.Win.UltraWinSchedule.Day;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.DataWindow.DataWindowBase.Properties;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Lib.util;
using Scheduling.DataModel.SearchDM;
using SchedulingClientAdapter;
using SchedulingDataModel.DataModel;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    /// <summary>
    /// This Class describes a AppointmentCalendar Control
    /// </summary>
    /// <remarks>
    /// This Class describes a AppointmentCalendar Control. <br></br>
    /// Properties which can be set:<br></br>
    /// </remarks>	
    public partial class AppointmentCalendarCtr
    {
        /// <summary>
        /// Prepares the panel; the time editor handlers below read the per-item time arrays stored
        /// here, so this must run before they fire.
        /// </summary>
        private void Search_Init()
        {
            // The configured workday start and end come back as time strings that are joined to a
            // fixed placeholder date below, so only the time of day matters.
            var dayStart = DateTimeUtil.ConvertToLocalTime(GUIConfiguration.getInstance().DefaultStartOfWorkDayTime.ToString());

            var dayEnd = DateTimeUtil.ConvertToLocalTime(GUIConfiguration.getInstance().DefaultEndOfWorkDayTime.ToString());

            var asDayStart = new DateTime(2000, 1, 1).ToShortDateString();

            // ParseExact needs the joined string to match the culture's short date pattern
            // followed by the system time format exactly, otherwise it throws FormatException.
            var startTime = DateTime.ParseExact(asDayStart + " " + dayStart, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + DateTimeUtil.GetSystemTimeFormatString(), null);
            var endTime = DateTime.ParseExact(asDayStart + " " + dayEnd, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + DateTimeUtil.GetSystemTimeFormatString(), null);

            // With the calendar hidden and scheduling forced, every day instead defaults to 00:00
            // through 11:59 on the placeholder date.
            if (HideCalendar && ForceScheduled)
            {
                startTime = new DateTime(2000, 1, 1, 0, 0, 0);
                endTime = new DateTime(2000, 1, 1, 11, 59, 0);
            }

            // Each item gets its own new two-element array {start, end}; the start and end editors
            // write back into the selected item's array, so every weekday keeps its own times.
            foreach (ListViewItem item in lstViewDayOfWeek.Items)
            {
                item.Tag = new object[] { startTime, endTime };
            }

            lstViewDayOfWeek.Activation = ItemActivation.OneClick;
            EventHelper.RegisterEvent(lstViewDayOfWeek, "SelectedIndexChanged", new EventHandler(Search_lstViewDayOfWeek_SelectedIndexChanged));
            EventHelper.RegisterEvent(lstViewDayOfWeek, "ItemChecked", new ItemCheckedEventHandler(Search_lstViewDayOfWeek_ItemChecked));            
            lstViewDayOfWeek.FullRowSelect = true;            
            // Index 2 puts a selection in place, which needs at least three items; the direct call
            // afterwards runs the label setup even if no selection event fires, and on first run
            // that setup moves the selection to today.
            lstViewDayOfWeek.Items[2].Focused = true;
            lstViewDayOfWeek.Items[2].Selected = true;
            Search_lstViewDayOfWeek_SelectedIndexChanged(null, null);

            // From starts today and cannot go earlier; To must be at least a day ahead and
            // defaults to two weeks out.
            udtFrom.MinDate = DateTime.Today;
            udtFrom.DateTime = DateTime.Today; // as the utilization view's From: not the designer's 2008 date
            udtTo.MinDate = DateTime.Today.AddDays(1);
            udtTo.DateTime = DateTime.Today.AddDays(14);
            EventHelper.RegisterEvent(udtFrom, "ValueChanged", new EventHandler(Search_udtFrom_ValueChanged));

            EventHelper.RegisterEvent(contextMenuStrip1, "Opening", new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening));

            // No results are held until a search runs.
            mSearchResults = null;
        }

        /// <summary>
        /// The function cancels opening of the context menu if no item has been selected.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (lstViewDayOfWeek.SelectedItems.Count == 0)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Keeps selection following the check marks so the editors always show a checked day when
        /// there is one.
        /// </summary>
        private void Search_lstViewDayOfWeek_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // A checked item becomes the selected and focused one, so its times load into the
            // editors.
            if (lstViewDayOfWeek.Items[e.Item.Index].Checked)
            {
                lstViewDayOfWeek.Items[e.Item.Index].Selected = true;
                lstViewDayOfWeek.Items[e.Item.Index].Focused = true;
            }
            else
            {
                // Unchecking deselects the item, which can leave nothing selected; the code below
                // moves the selection to the nearest still-checked day around the item last shown
                // in the label.
                lstViewDayOfWeek.SuspendLayout();
                try
                {
                    lstViewDayOfWeek.Items[e.Item.Index].Selected = false;

                    if (lblDaySelected.Tag is ListViewItem)
                    {
                        ListViewItem item = (ListViewItem)lblDaySelected.Tag;
                        ListViewItem newsettingitem = item;
                        // Now determine where to give focus
                        ListViewItem before = null;
                        ListViewItem after = null;
                        // Searches outward up to six positions, testing the earlier neighbour
                        // before the later one at each distance; from index 3 it tests 2, 4, 1, 5,
                        // 0, 6. Past an end of the list, the last in-range neighbour on that side
                        // stays in before or after and is tested again.
                        for (int i = 1; i < 7; i++)
                        {
                            if (item.Index - i >= 0)
                            {
                                before = lstViewDayOfWeek.Items[item.Index - i];
                            }
                            if (item.Index + i < lstViewDayOfWeek.Items.Count)
                            {
                                after = lstViewDayOfWeek.Items[item.Index + i];
                            }

                            if (before != null && before.Checked)
                            {
                                newsettingitem = before;
                                break;
                            }

                            if (after != null && after.Checked)
                            {
                                newsettingitem = after;
                                break;
                            }
                        }

                        // If no other day is checked, the label's own item is reselected.
                        newsettingitem.Focused = true;
                        newsettingitem.Selected = true;
                    }
                }
                finally
                {
                    lstViewDayOfWeek.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Keeps the time editors and the day label in step with the selected weekday item.
        /// </summary>
        private void Search_lstViewDayOfWeek_SelectedIndexChanged(object sender, EventArgs e)
        {
            // this is only happen when the no-other-list-view is checked
            if (lstViewDayOfWeek.SelectedItems.Count == 0)
            {
                return;
            }

            // A label text still holding the {0} placeholder means no day has been shown yet, so
            // this branch runs only the first time.
            if (lblDaySelected.Text.Contains("{0}"))
            {

                lblDaySelected.Text = "";
                // The list starts with the culture's first day, as DayIndexFromListOfDays knows.
                int dayOfWeek = DayIndexFromListOfDays(DateTime.Today.DayOfWeek);
                // A -1 from DayIndexFromListOfDays falls back to the last item.
                if (dayOfWeek == -1)
                {
                    dayOfWeek = lstViewDayOfWeek.Items.Count - 1;
                }
                // Selecting today's item runs this handler again, and the now-empty text sends it
                // to the branch below.
                lstViewDayOfWeek.Items[dayOfWeek].Focused = true;
                lstViewDayOfWeek.Items[dayOfWeek].Selected = true;
            }
            else if (lstViewDayOfWeek.SelectedItems.Count > 0)
            {
                // Loads the selected day's stored time pair into the editors.
                object[] something = (object[])lstViewDayOfWeek.SelectedItems[0].Tag;
                udtStartTime.Value = (DateTime)something[0];
                udtEndTime.Value = (DateTime)something[1];

                // The first time through, the Tag still holds the untranslated label template. It
                // is translated once into AccessibleDescription, which then serves as the format
                // string, and the Tag is replaced by the selected item so this does not repeat.
                if (lblDaySelected.Tag is string)
                { // undo the translation             
                    lblDaySelected.AccessibleDescription = lblDaySelected.Tag as string;
                    lblDaySelected.AccessibleDescription = GUIIntercept.ApplyTranslation(lblDaySelected.AccessibleDescription, "DayPostfix");
                }

                lblDaySelected.Tag = lstViewDayOfWeek.SelectedItems[0];
                // The template's {0} receives the item text, so a template for the day plus Monday
                // gives that sentence with Monday in place.
                lblDaySelected.Text = String.Format(lblDaySelected.AccessibleDescription, lstViewDayOfWeek.SelectedItems[0].Text);
            }
        }

        private void Search_udtFrom_ValueChanged(object sender, EventArgs e)
        {
            // Keeps To at least one day after From: moving From to the 10th makes the 11th the
            // earliest To, and a To of the 9th is pushed up to the 11th.
            udtTo.MinDate = udtFrom.DateTime.AddDays(1);

            if (udtTo.DateTime < udtTo.MinDate)
            {
                udtTo.DateTime = udtTo.MinDate;
            }
        }

        private void Search_udtStart_ValueChanged(object sender, EventArgs e)
        {
            if (lstViewDayOfWeek.SelectedItems.Count > 0)
            {
                object[] something = (object[])lstViewDayOfWeek.SelectedItems[0].Tag;
                // Writes into the array held by the item's Tag, so the change stays with that day
                // when another day is selected.
                something[0] = udtStartTime.Value;
            }
        }

        private void udtStartTime_LostFocus(object sender, EventArgs e)
        {
            // An emptied editor falls back to the configured workday start when it loses focus.
            if (udtStartTime.Value == null)
            {
                udtStartTime.Value = DateTimeUtil.ConvertToLocalTime(GUIConfiguration.getInstance().DefaultStartOfWorkDayTime.ToString());
            }
        }

        private void Search_udtEndTime_ValueChanged(object sender, EventArgs e)
        {
            if (lstViewDayOfWeek.SelectedItems.Count > 0)
            {
                object[] something = (object[])lstViewDayOfWeek.SelectedItems[0].Tag;
                something[1] = udtEndTime.Value;
            }
        }

        private void udtEndTime_LostFocus(object sender, EventArgs e)
        {
            // An emptied editor falls back to the configured workday end when it loses focus.
            if (udtEndTime.Value == null)
            {
                udtEndTime.Value = DateTimeUtil.ConvertToLocalTime(GUIConfiguration.getInstance().DefaultEndOfWorkDayTime.ToString());
            }
        }

        private void Search_btnNext_Click(object sender, EventArgs e)
        {
            // Assumes a search has already filled mSearchResults; the index stops at the last
            // result, and Next is disabled once it gets there.
            PopulateAfterSearch = true;

            if (mCurrentlyDisplayedSearchResult < (mSearchResults.Count - 1))
                mCurrentlyDisplayedSearchResult++;

            if (mCurrentlyDisplayedSearchResult == mSearchResults.Count - 1)
            {
                btnNext.Enabled = false;
            }
            btnPrevious.Enabled = true;

            // Shows the result at the new index, then runs the finalization with no progress
            // thread to close.
            displaySearchResults();

            searchResultsUpdateFinalization(null);
        }

        private void Search_btnPrevious_Click(object sender, EventArgs e)
        {
            // Mirrors Next: the index stops at zero, Previous is disabled there, and Next is
            // re-enabled.
            PopulateAfterSearch = true;

            if (mCurrentlyDisplayedSearchResult > 0)
                mCurrentlyDisplayedSearchResult--;

            if (mCurrentlyDisplayedSearchResult == 0)
            {
                btnPrevious.Enabled = false;
            }

            btnNext.Enabled = true;

            displaySearchResults();

            searchResultsUpdateFinalization(null);
        }

        private void uddSuggest_Click(object sender, EventArgs e)
        {
            // Passing the sender on makes this count as a real button press, so the suggest
            // handler clears the found-result history and recomputes the window.
            Search_btnSuggest_Click(sender, null);
        }

        private void btnSearch_NextDay_Click(object sender, EventArgs e)
        {
            // Moves to the day after the active day, using the configured search length. Because
            // the sender is passed on, the suggest handler then recomputes the window from the
            // jumped-to active day through SetSearchStartAndEndTime.
            StartSearchDate = ultraCalendarInfo1.ActiveDay.Date.AddDays(1);
            EndSearchDate = StartSearchDate.AddDays(GUIConfiguration.getInstance().DefaultScheduleSearchLength);

            Day jumpDay = ultraCalendarInfo1.GetDay(StartSearchDate, true);
            ultraCalendarInfo1.ActiveDay = jumpDay;

            Search_btnSuggest_Click(sender, null);
        }

        private void btnSearch_NextWeek_Click(object sender, EventArgs e)
        {
            int daysFromSunday = ((int)ultraCalendarInfo1.ActiveDay.Date.DayOfWeek);
            // Seven minus the weekday number gives the days to the next Sunday: Wednesday (3)
            // moves 4 days, Saturday (6) moves 1, and Sunday (0) moves a full 7.
            int daysOffset = (daysFromSunday - 7) * -1;
            StartSearchDate = ultraCalendarInfo1.ActiveDay.Date.AddDays(daysOffset);
            EndSearchDate = StartSearchDate.AddDays(GUIConfiguration.getInstance().DefaultScheduleSearchLength);

            Day jumpDay = ultraCalendarInfo1.GetDay(StartSearchDate, true);
            ultraCalendarInfo1.ActiveDay = jumpDay;

            Search_btnSuggest_Click(sender, null);
        }

        private void btnSearch_NextMonth_Click(object sender, EventArgs e)
        {
            int minLengthInDays = 30;
            // Adding a month and then stepping back to day 1 gives the first of the next month
            // even at month ends: 31 January plus a month is 28 February, the offset is -27, so
            // the start is 1 February.
            DateTime firstDayOfNextMonth = ultraCalendarInfo1.ActiveDay.Date.AddMonths(1);
            int daysOffset = -(firstDayOfNextMonth.Day - 1);
            StartSearchDate = ultraCalendarInfo1.ActiveDay.Date.AddMonths(1).AddDays(daysOffset);
            // The window is 30 days, or the configured search length when that is longer.
            if (GUIConfiguration.getInstance().DefaultScheduleSearchLength > minLengthInDays)
            {
                minLengthInDays = GUIConfiguration.getInstance().DefaultScheduleSearchLength;
            }
            EndSearchDate = StartSearchDate.AddDays(minLengthInDays);

            Day jumpDay = ultraCalendarInfo1.GetDay(StartSearchDate, true);
            ultraCalendarInfo1.ActiveDay = jumpDay;

            // History is cleared here and no sender is passed, so the suggest handler keeps these
            // dates.
            mPreviouseFoundAppointmentResults.Clear();
            Search_btnSuggest_Click(null, null);
        }

        private void btnSearch_NextYear_Click(object sender, EventArgs e)
        {
            int minLengthInDays = 365;
            // Start is 365 days after the active day, and the end adds the configured search
            // length on top; a 14-day length gives days 365 to 379.
            StartSearchDate = ultraCalendarInfo1.ActiveDay.Date.AddDays(minLengthInDays);
            minLengthInDays += GUIConfiguration.getInstance().DefaultScheduleSearchLength;
            EndSearchDate = ultraCalendarInfo1.ActiveDay.Date.AddDays(minLengthInDays);

            Day jumpDay = ultraCalendarInfo1.GetDay(StartSearchDate, true);
            ultraCalendarInfo1.ActiveDay = jumpDay;

            mPreviouseFoundAppointmentResults.Clear();
            Search_btnSuggest_Click(null, null);
        }

        private void btnSearch_NextOneYear_Click(object sender, EventArgs e)
        {
	        int minLengthInDays = 365;
            // Covers the 365 days from the current moment, regardless of the active day.
            StartSearchDate = DateTime.Now;
            EndSearchDate = DateTime.Now.AddDays(minLengthInDays);

            var jumpDay = ultraCalendarInfo1.GetDay(StartSearchDate, true);
            ultraCalendarInfo1.ActiveDay = jumpDay;

            mPreviouseFoundAppointmentResults.Clear();
            Search_btnSuggest_Click(null, null);
        }

        private void Search_btnSuggest_Click(object sender, EventArgs e)
        {
            // Starting tick count for the elapsed milliseconds the performance logger writes in
            // the finally block.
            int t1 = Environment.TickCount;
            if (log4netLogger.IsDebugEnabled) log4netLogger.Debug("Search.cs Search_btnSuggest_Click");

            if (perfLogger.IsInfoEnabled) perfLogger.Info("Scheduling Search Started,0");
            // avoid cleared appointments validation
            mValidateMultiResourceResult = false;

            // PopulateAfterSearch and mValidateMultiResourceResult keep their search-time values
            // until the finally block restores them.
            PopulateAfterSearch = true;

            // Intialize searchResult

            mSearchResults = null; mCurrentlyDisplayedSearchResult = 0;

            // Per-search caches are emptied before the valid modality list is rebuilt.
            modalityAvaibleTemplate.Clear();
            howItWasShrunk.Clear();
            lstOfModalities.Clear();

            lstOfModalities = Modalities_getListOfValidModalityDecimals();
            AllowedBookingTimeSpanGap = GUIConfiguration.getInstance().AllowedBookingTimeSpanGap;

            Thread thrd;

            try
            {
                bool notInTree = false;
                // If any study's assigned modality is unchecked in the modality tree, all active
                // appointments are removed from the calendar and disposed. Every study row with a
                // modality is then reset to no start time, no modality and the red booking image.
                // Failures here are logged and the search goes on.
                var studyModalityKeyRows = mSpsDetail.Tables[TableSPSSummary.TableName].Select(mSpsDetail.SPS.MODALITY_KEYColumn.ColumnName + " IS NOT NULL ");
                foreach (var studyRow in studyModalityKeyRows)
                {
                    if (!modalityTree1.IsModalityChecked(studyRow[TableSPSSummary.ColName_ModalityKey].ToString()))
                    {
                        notInTree = true;
                        break;
                    }
                }
                List<Appointment> removeIfNotAvailable = new List<Appointment>();
                if (notInTree)
                {                    
                    foreach (Appointment app in ultraCalendarInfo1.Appointments)
                    {
                        //if appointment will not contined within the new ultraCalendarInfo1, it need to be remove
                        if (Util_isActiveApt(app))
                        {
                            removeIfNotAvailable.Add(app);
                        }
                    }

                    foreach (var app in removeIfNotAvailable)
                    {
                        ultraCalendarInfo1.Appointments.Remove(app);
                        app.Dispose();
                    }

                    foreach (var row in studyModalityKeyRows)
                    {
                        row[TableSPSSummary.ColName_START_DATETIME] = new DateTimeObj();
                        row[TableSPSSummary.ColName_ModalityKey] = DBNull.Value;
                        row[TableSPSSummary.ColName_BOOKINGStatus_Image] = DWHelpers.TypeHelper.ImageToBytes(Properties.Resources.red);
                    }

                }
            }
            catch (Exception ex)
            {
                log4netLogger.Error("Search.cs Search_btnSuggest_Click error when resetting studies for unchecked modalities", ex);
            }


            // Unless unavailable modalities are shown, the displayed modalities are narrowed and
            // the previous appointments are reloaded first; the active day is also reloaded except
            // in OneToN mode.
            if (!chkShowUnavailable.Checked)
            {
                mUserPreferenceHideModalites = UserPreferenceContainer.getInstance().HideUnavailableModalites;

                List<string> list = Modalities_getListOfValidModalities();

                CalledByStep1_LimitListOfModalitiesShown();

                LoadApts_mBlnLoading = true;

                CalledByStep1_LoadPrevApts(mSpsDetail);

                if (!this.OneToN)
                {
                    LoadApts_LoadDay(ultraCalendarInfo1.ActiveDay.Date);
                }

                ShowUnAvaiableModalities(list, ultraCalendarInfo1.ActiveDay.Date);
            }

            mKillSearch = false;
            // The progress display runs on its own thread from here; the finally block hands this
            // thread to searchResultsUpdateFinalization on every exit, including the early
            // returns.
            thrd = new Thread(Progress);
            mThisHandel = this.Handle.ToInt32();
            thrd.Priority = ThreadPriority.AboveNormal;
            thrd.Start();

            try
            {
                if (mBlnView != "Day")
                {
                    // Results are shown in the day view, so any other view is switched first.
                    ToolStripMnubtnDay_Click(null, null);
                }

                // Only a real button press resets the history of found results and recomputes the
                // window; the month and year jump handlers clear the history themselves and pass
                // no sender, so the dates they set are kept.
                if (sender != null)
                {// Initialize the Previouse SearchResults
                    if (mPreviouseFoundAppointmentResults.Count > 0)
                    {
                        mPreviouseFoundAppointmentResults.Clear();
                    }

                    SetSearchStartAndEndTime();
                }

                // However the window was set, the search never starts in the past.
                if (this.StartSearchDate < DateTime.Now)
                {
                    this.StartSearchDate = DateTime.Now;
                }

                InitListOfValidColours();

                FullSearchClientAdapter fullSearchCA = new FullSearchClientAdapter();
                var spsCodes = new List<decimal>();
                // Every study row contributes its SPS code, and the checked modalities are parsed
                // from string keys to decimals. With none checked, the user is asked to pick one
                // and no search runs.
                var spsRows = mSpsDetail.Tables[TableSPSSummary.TableName].Select();
                foreach (var spsRow in spsRows)
                    spsCodes.Add((decimal)spsRow[TableSPSSummary.ColName_SPS_CODE_KEY]);

                var modalitiesForSearch = modalityTree1.GetAllActiveModalities().Select(s => decimal.Parse(s)).ToArray();

                if (modalitiesForSearch.Length > 0)
                {
                    var modalitiesAvailability = buildAdvancedSettings();
                    var resourceRequirements = getResourceRequirements(mSpsDetail);

                    foreach (ResourceRequirement req in resourceRequirements)
                    {
                        // A Manual resource requirement without a chosen person stops the search
                        // with a message; the finally block still runs.
                        if (req.RequiredPersonKey == (-1) && req.ResourceSelectionType == ResourceSelectionType.Manual)
                        {
                            MessageBox.Show(GUIIntercept.ApplyTranslation("You must select a specific resource when specifying 'Manual' in the resource requirements."));
                            return;
                        }
                    }

                    bool useStudyModalityPriorities = GUIConfiguration.getInstance().UseStudyModalityPriorities;
                    // Logging is wrapped so that a failure while formatting debug text cannot stop
                    // the search.
                    try
                    {
                        if (log4netLogger.IsDebugEnabled) log4netLogger.Debug("Search.cs Search_btnSuggest_Click Creating the FullSearch instance");
                        string codes = String.Join(", ", spsCodes.ToArray());
                        if (log4netLogger.IsDebugEnabled) log4netLogger.Debug(string.Format("Search.cs Search_btnSuggest_Click, sps codes: = {0}", codes));
                        string modalities = String.Join(", ", modalitiesForSearch);
                        if (log4netLogger.IsDebugEnabled) log4netLogger.Debug(string.Format("Search.cs Search_btnSuggest_Click, modalitiesForSearch: = {0}", modalities));
                        if (log4netLogger.IsDebugEnabled) log4netLogger.Debug(String.Format("Search.cs Search_btnSuggest_Click, useStudyModalityPriorities = {0}, mOverrideSchedulingPriority = {1}", useStudyModalityPriorities, mOverrideSchedulingPriority));
                    }
                    catch (Exception ex)
                    {
                        log4netLogger.Error("Search.cs Search_btnSuggest_Click error when writing logs", ex);
                    }

                    if (perfLogger.IsInfoEnabled) perfLogger.InfoFormat("Search parameters are: Start_date = {0}; end_date = {1}; sps_codes = {2}; number of modalities = {3}; Using modality priorities = {4},0", new object[] { this.StartSearchDate, this.EndSearchDate, String.Join("-", spsCodes.Select(code => code.ToString()).ToArray()), modalitiesForSearch.Length, (useStudyModalityPriorities && !mOverrideSchedulingPriority) });
                    // Study modality priorities apply only when configured and not overridden by
                    // mOverrideSchedulingPriority.
                    FullSearch fullSearch = fullSearchCA.GetFullSearch(spsCodes.ToArray(), this.SchedulingSettingsState.ModalityScheduleGroupKey, mMsg, modalitiesForSearch, mPatientFutureExams,
                                                                         useStudyModalityPriorities && !mOverrideSchedulingPriority, GUIConfiguration.getInstance());
                    // Resource priorities need the configuration flag, IgnoreResourcePriorites
                    // off, and at least one resource requirement.
                    fullSearch.UseStudyResourcePriorities = GUIConfiguration.getInstance().UseStudyResourcePriorities && !IgnoreResourcePriorites && resourceRequirements != null && resourceRequirements.Count > 0;

                    var sharedModalities = getSharedModalities(this.SchedulingSettingsState.ModalityScheduleGroupKey, mMsg, modalitiesForSearch, spsCodes);
                    var sameServer = chkKeepSameHospital.Checked;
                    // A forced schedule asks for up to 99 candidate results, otherwise for one.
                    int maxListSize = ForceScheduled ? 99 : 1;

                    bool runSearchNoneConsec = true;
                    var dataSets = getSearchDataSets();
                    // add the time to the start time, since the time is not used so far
                    var sps = dataSets.SPSDetailSet as SPSDetail;

                    // Rebuilding from its parts keeps the date and time to the second and drops
                    // any fraction of a second.
                    StartSearchDate = new DateTime(StartSearchDate.Year, StartSearchDate.Month, StartSearchDate.Day, StartSearchDate.Hour, StartSearchDate.Minute, StartSearchDate.Second);

                    // A consecutive search is tried first only for several studies on shared
                    // modalities whose series require no minimum gap between them.
                    if (sharedModalities.Count > 0 && spsCodes.Count > 1 && isSeriesConsecutive(sps))
                    {
                        if (log4netLogger.IsDebugEnabled) log4netLogger.Debug("Search.cs Search_btnSuggest_Click search consecutive");

                        try
                        {
                            mSearchResults = fullSearch.SearchMulti(lstOfValidIndicators, this.StartSearchDate, this.EndSearchDate, mPatientScheduleSchemaKey,
                                                                        this.SchedulingSettingsState.ModalityScheduleGroupKey, maxListSize, dataSets, modalitiesAvailability,
                                                                        resourceRequirements, patientKey, true, sameServer);
                        }
                        catch (NegativeDurationException ex)
                        {
                            // A study with an invalid duration ends the search with a message
                            // naming that study.
                            closeProgressBar(thrd);
                            ShowWarning(sps, (decimal)ex.Duration);
                            return;
                        }

                        // With no consecutive slots, the separate search runs automatically when
                        // configured; otherwise the user chooses, and answering No leaves the
                        // results empty, so the no-solution message below appears.
                        if (mSearchResults.Count == 0)
                        {
                            if (log4netLogger.IsWarnEnabled) log4netLogger.Warn("Search.cs Search_btnSuggest_Click search consecutive did not return any results");
                            // Do we want to search for nonconsecutive times
                            if (!GUIConfiguration.getInstance().AutoSearchNonconsecutiveTime)
                            {
                                closeProgressBar(thrd);

                                DialogResult result = MessageBoxCS.Show(this, "Unable to find any consecutive timeslots available for the selected studies.  Do you want to schedule them separately?", "Vue RIS", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                                if (result == DialogResult.No)
                                    runSearchNoneConsec = false;
                            }
                        }
                        else
                            runSearchNoneConsec = false;
                    }

                    // Runs the same search with consecutive placement off, either as the only
                    // search or as the fallback.
                    if (runSearchNoneConsec)
                    {
                        if (log4netLogger.IsDebugEnabled) log4netLogger.Debug("Search.cs Search_btnSuggest_Click search none consecutive");
                        try
                        {
                            mSearchResults = fullSearch.SearchMulti(lstOfValidIndicators, this.StartSearchDate, this.EndSearchDate, mPatientScheduleSchemaKey,
                                                                             this.SchedulingSettingsState.ModalityScheduleGroupKey, maxListSize, dataSets, modalitiesAvailability,
                                                                             resourceRequirements, patientKey, false, sameServer);
                        }
                        catch (NegativeDurationException ex)
                        {
                            closeProgressBar(thrd);
                            ShowWarning(sps, (decimal)ex.Duration);
                            return;
                        }
                    }

                    if (mSearchResults.Count == 0)
                    {
                        if (log4netLogger.IsWarnEnabled) log4netLogger.Warn("Search.cs Search_btnSuggest_Click search none consecutive did not return any results");
                        closeProgressBar(thrd);
                        MessageBoxCS.Show(this, "Unable to find a solution.  Try changing the search criteria.", "Vue RIS", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // Shows the first result, since mCurrentlyDisplayedSearchResult was reset to
                    // zero above.
                    displaySearchResults();
                }
                else
                {
                    closeProgressBar(thrd);
                    MessageBoxCS.Show(this, "Please, select at least one modality.", "Vue RIS", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                // finializing after a search was killed or finished.
                searchResultsUpdateFinalization(thrd);

                // Both flags return to their normal values however the search ended.
                PopulateAfterSearch = false;

                mValidateMultiResourceResult = true;

                int t2 = Environment.TickCount;

                if (perfLogger.IsInfoEnabled) perfLogger.Info(String.Format("Scheduling Search Ended, {0}", t2 - t1));

                if (log4netLogger.IsDebugEnabled)
                {
                    if (mSearchResults != null)
                    {
                        if (log4netLogger.IsDebugEnabled) log4netLogger.Debug(string.Format("Search.cs Search_btnSuggest_Click {0} results found", mSearchResults.Count));
                        // The first result's studies are logged only when more than one result
                        // came back.
                        if (mSearchResults.Count > 1)
                        {
                            if (mSearchResults[0].Count > 0)
                            {
                                if (log4netLogger.IsDebugEnabled) log4netLogger.Debug("Search.cs Search_btnSuggest_Click. First result returned from search is:");
                                for (int i = 0; i < mSearchResults[0].Count; i++)
                                {
                                    if (log4netLogger.IsDebugEnabled) log4netLogger.Debug(String.Format("sps #{3} is scheduled on {0}, on modalitiy {1}, with duration {2}", mSearchResults[0][i].StartTime, mSearchResults[0][i].Modality, mSearchResults[0][i].Duration, i));
                                }
                            }
                        }
                    }
                    else
                    {
                        if (log4netLogger.IsDebugEnabled) log4netLogger.Debug("Search.cs Search_btnSuggest_Click mSearchResults is null");
                    }
                }
            }
        }

        private void ShowWarning(SPSDetail sps, decimal duration)
        {
            // Finds the first study whose duration equals the one the search rejected; if none
            // matches, no message is shown.
            var row = ((DataTable)sps.SPS).AsEnumerable().Where(s => s.Field<decimal>(TableSPSSummary.ColName_DURATION) == duration).OfType<SPSDetail.SPSRow>().FirstOrDefault();
            if (row != null)
            {
                var message = GUIIntercept.ApplyTranslation(string.Format("The duration for study '{0}' cannot be {1}.", row.DESCRIPTION, duration));
                MessageBoxCS.Show(this, message, "Vue RIS", MessageBoxButtons.OK,
                        MessageBoxIcon.Information, false);
            }
        }

        private void SetSearchStartAndEndTime()
        {
            // Advanced settings use the From and To editors, with To extended to 23:59:59 so its
            // whole day is searched.
            if (chkAdvancedSettings.Checked)
            {
                this.StartSearchDate = udtFrom.DateTime;
                this.EndSearchDate = udtTo.DateTime.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
            }
            else if (HideCalendar && ForceScheduled)
            {
                // With the calendar hidden and scheduling forced, only the active day is searched.
                StartSearchDate = ultraCalendarInfo1.ActiveDay.Date;
                EndSearchDate = StartSearchDate.AddDays(1);
            }
            else
            {
                this.StartSearchDate = ultraCalendarInfo1.ActiveDay.Date;

                // Otherwise the start is the active day, or now if that is already past, pushed
                // forward so it lands at least ScheduleDaysInAdvance days after today.
                int daysInAdvance = this.ScheduleDaysInAdvance;

                if (this.StartSearchDate < DateTime.Now)
                {
                    this.StartSearchDate = DateTime.Now;
                }

                // Re-calculate the start of the scheduling window
                int minSearchAdvanceDays = 0;                                // Earliest allowed
                // Latest allowed is limit - effect length of current day:
                int maxSearchAdvanceDays = daysInAdvance - (this.StartSearchDate.Date.Subtract(DateTime.Today)).Days;
                // The shift is clamped to 0..daysInAdvance. With 3 days in advance, an active day
                // of today gives 3, moving the start 3 days to midnight. An active day 2 days out
                // gives 1, also landing 3 days from today. An active day 5 days out gives -2,
                // clamped to 0, so the start stays.
                int searchAdvanceDays = Math.Max(minSearchAdvanceDays, maxSearchAdvanceDays);
                searchAdvanceDays = Math.Min(searchAdvanceDays, daysInAdvance);
                
                // Now adjust the search window if needed
                if (searchAdvanceDays > 0)
                {
                    this.StartSearchDate = this.StartSearchDate.AddDays(searchAdvanceDays);

                    // Lets clear the StartTime, since we are not going to use it from every day except
                    // the today's day
                    this.StartSearchDate = new DateTime(this.StartSearchDate.Year,
                        this.StartSearchDate.Month, this.StartSearchDate.Day,
                        0, 0, 0);
                }

                // The window runs the configured search length from the adjusted start.
                this.EndSearchDate = this.StartSearchDate.AddDays(GUIConfiguration.getInstance().DefaultScheduleSearchLength);
            }
        }

        /// <summary>
        /// Tells whether the studies' series may be scheduled back to back.
        /// </summary>
        private bool isSeriesConsecutive(SPSDetail spsDetail)
        {
            var studySeriesRows = getStudySeriesRows(spsDetail);
            // With no series rows, nothing forbids back-to-back placement.
            if (studySeriesRows == null)
                return true;

            decimal gap = 0;
            foreach (var row in studySeriesRows)
            {
                // Any row with a positive MINIMUM_MINUTES_BEFORE needs a gap, so the series cannot
                // be placed consecutively; null, DBNull and zero values are passed over.
                if (row["MINIMUM_MINUTES_BEFORE"] != null && row["MINIMUM_MINUTES_BEFORE"] != DBNull.Value)
                {
                    gap = (decimal) row["MINIMUM_MINUTES_BEFORE"];
                    if (gap > 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
