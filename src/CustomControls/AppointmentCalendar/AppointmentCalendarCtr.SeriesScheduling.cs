/*
 * Schedules study series on the calendar. It creates appointments for the selected procedure
 * steps, checks the timing rules between series items, and moves series appointments back into
 * line after one of them changes. After the appointment dialog closes, the handler folds the new
 * length into the step's duration modifier. It then decides through IsTimedSeries and
 * SeriesIntervalsAreKept whether to prompt, may call ReScheduleSeries, and finishes with
 * AdjustDurations. Every bulk edit saves runValidation, switches it off, and in a finally block
 * switches it back on and calls ValidateWhatWeHaveAsync once, but only if it was on before. Series
 * items come from the StudySeries lookup table of RISDataStore, sorted by SEQUENCE_ID, and are
 * matched to appointments by comparing SEQUENCE_ID.ToString() with seriesSequenceID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using Velneto.RISr2.DataWindow;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Microsoft.ExceptionMessageBox;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.Utils;
using log4net;
using Velneto.RISr2.Configuration;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr : System.Windows.Forms.UserControl, ILayoutDataMaintainer
    {
        #region Attributes
        /// <summary>
        /// Returns true only when the user answers Cancel. If promptUser is false, no dialog is
        /// shown, nothing is moved and the result is false. Yes re-times the whole series around
        /// the pivot. No leaves all times as they are and only refreshes the descriptions of the
        /// given appointments.
        /// </summary>
        private bool ReScheduleSeries(Appointment pivotAppointment, List<Appointment> selectedAppointments, bool promptUser, bool allowCancel)
        {
            if (logAppointmentCalendarlogger.IsDebugEnabled)
                logAppointmentCalendarlogger.Debug(
                    $"ReScheduleSeries started pivot app start time = {pivotAppointment.StartDateTime}");

            var cancelMove = false;
            // Cancel is offered only when allowCancel is true, so a YesNo prompt cannot set
            // cancelMove.
            var buttonType = allowCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo;
            if (promptUser)
            {
                var answer =
                    MessageBoxCS.Show("MoveSeriesString", "Appointments Moved", buttonType);
                if (answer == DialogResult.Yes)
                {
                    ReScheduleSeries(pivotAppointment, selectedAppointments);
                }
                else if (answer == DialogResult.No)
                {
                    UpdateMultipleAppstDescription(selectedAppointments);
                }
                else if (answer == DialogResult.Cancel)
                {
                    if (logAppointmentCalendarlogger.IsDebugEnabled)
                        logAppointmentCalendarlogger.Debug("MoveSeriesStudies user selected to not adjust series appointments");
                    cancelMove = true;
                }
            }
            if (logAppointmentCalendarlogger.IsDebugEnabled)
                logAppointmentCalendarlogger.Debug($"ReScheduleSeries finished cancelMove = {cancelMove}");
            return cancelMove;
        }
        /// <summary>
        /// Moves the other series appointments so they keep their offsets around the pivot. The
        /// pivot's own start is kept unless it would overlap the item before it. Offsets are
        /// measured from a series start time, which is derived from the pivot and then pulled
        /// earlier if needed so the earlier items fit. Only the first matching appointment for each
        /// series item is moved.
        /// </summary>
        private void ReScheduleSeries(Appointment pivotAppointment, List<Appointment> selectedAppointments)
        {
            if (logAppointmentCalendarlogger.IsDebugEnabled)
                logAppointmentCalendarlogger.Debug("ReScheduleSeries started");
            // An appointment whose series is an empty string is not part of a series and is left
            // untouched.
            if (pivotAppointment.series == "")
            {
                if (logAppointmentCalendarlogger.IsDebugEnabled)
                    logAppointmentCalendarlogger.Debug("ReScheduleSeries called with a none series study");
                return;
            }
            string seriesKey = pivotAppointment.series;

            StudySeries studySeries = new StudySeries();
            // The new StudySeries instance is used only for its DataSetName; the shared lookup
            // table replaces it.
            studySeries = (StudySeries)RISDataStore.getInstance().getLookupTable(studySeries.DataSetName);

            // The rows are sorted by SEQUENCE_ID, so every loop below walks the series items in
            // order. The series key is inserted into the filter as it is, without quotes.
            StudySeries.STUDY_SERIES_ITEMRow[] studySeriesRows = (StudySeries.STUDY_SERIES_ITEMRow[])studySeries.STUDY_SERIES_ITEM.Select(
                string.Format("{0} = {1}", studySeries.STUDY_SERIES_ITEM.STUDY_SERIES_KEYColumn.ColumnName, seriesKey), studySeries.STUDY_SERIES_ITEM.SEQUENCE_IDColumn.ColumnName);
            int withinMinutes = 0;

            foreach (StudySeries.STUDY_SERIES_ITEMRow sRow in studySeriesRows)
            {
                // If the pivot's sequence ID matches no row, withinMinutes stays 0 and the series
                // start equals the pivot start.
                if (sRow.SEQUENCE_ID.ToString() == pivotAppointment.seriesSequenceID)
                {
                    withinMinutes = (int)sRow.MINIMUM_MINUTES_BEFORE;
                    break;
                }
            }
            // Series start implied by the pivot. For example, a pivot at 10:00 whose item has
            // MINIMUM_MINUTES_BEFORE 30 gives 9:30.
            var startTime = pivotAppointment.StartDateTime.AddMinutes(withinMinutes * -1);
            var withinExtra = 0;
            // Adds up the lengths of the selected appointments for items that come before the
            // pivot's item. The loop stops at the pivot's row, and each row adds at most one
            // appointment.
            foreach (StudySeries.STUDY_SERIES_ITEMRow sRow in studySeriesRows)
            {
                if (pivotAppointment.seriesSequenceID == sRow.SEQUENCE_ID.ToString())
                {
                    break;
                }
                foreach (Appointment app in selectedAppointments)
                {
                    if (app.seriesSequenceID == sRow.SEQUENCE_ID.ToString())
                    {
                        withinExtra += (int)(app.EndDateTime - app.StartDateTime).TotalMinutes;
                        break;
                    }
                }
            }
            var earliestThatCanBeBeforePivot = pivotAppointment.StartDateTime.AddMinutes(withinExtra * -1);

            // Continuing the example: earlier items lasting 20 and 25 minutes give withinExtra 45
            // and 9:15. Because 9:15 is earlier than 9:30, the series start moves back to 9:15 so
            // both fit before the pivot.
            if (earliestThatCanBeBeforePivot < startTime)
            {
                startTime = earliestThatCanBeBeforePivot;
            }
            var lastStudyEndDateTime = DateTime.MinValue;

            // Validation is off while the appointments move. The finally block restores it and
            // runs validation once, only if it was on at entry.
            var oldRunValidsion = runValidation;
            runValidation = false;
            try
            {
                var duration = 0;
                var cycleTimeDuration = 0;
                var prevStartTime = DateTime.MinValue;
                // Last modality handled. Together with lastStudyEndDateTime, it sets
                // DoradusDefinitely only when an appointment follows one on the same modality and
                // starts exactly at its end.
                decimal prevModalityKey = -1;
                foreach (StudySeries.STUDY_SERIES_ITEMRow drStudySeries in studySeriesRows)
                {
                    foreach (var appointment in selectedAppointments)
                    {						
                        if (appointment.seriesSequenceID == drStudySeries.SEQUENCE_ID.ToString())
                        { //find appointment through series sequence id and date, move it so that it fits the study series rules
							var modalityKeyOfSeriesStudyToMove = GetModalityByOwner(appointment.Owner);
                            // The base duration comes from GetDurationForStudyByModality.
                            // UpdateDurationAndPreparationTime then adjusts it through ref, and it
                            // also updates the shared duration value that carries over from one
                            // item to the next.
                            cycleTimeDuration = GetDurationForStudyByModality(appointment.StudyKeys[0], appointment.seriesSequenceID, modalityKeyOfSeriesStudyToMove);
                            if (pivotAppointment.seriesSequenceID != appointment.seriesSequenceID)
                            {
                                // Non-pivot items are placed at the series start plus their own
                                // minimum offset, for example 9:15 + 60 = 10:15.
                                appointment.StartDateTime = startTime.AddMinutes((int)drStudySeries.MINIMUM_MINUTES_BEFORE);
                            }

                            // An item is never allowed to start before the previous item ends.
                            // This also applies to the pivot, which can be pushed later.
                            if (lastStudyEndDateTime != DateTime.MinValue && appointment.StartDateTime < lastStudyEndDateTime)
                            {
                                appointment.StartDateTime = lastStudyEndDateTime;
                            }

                            var DoradusDefinitely = prevModalityKey == modalityKeyOfSeriesStudyToMove && appointment.StartDateTime.Equals(lastStudyEndDateTime);

                            ProcedureCodePickerCtr.UpdateDurationAndPreparationTime(ref cycleTimeDuration, ref duration, appointment.StudyKeys[0], DoradusDefinitely);
                            // The end time uses the adjusted cycle time, and lastStudyEndDateTime
                            // then becomes the lower bound for the next item.
                            appointment.EndDateTime = appointment.StartDateTime.AddMinutes(cycleTimeDuration);
                            lastStudyEndDateTime = appointment.EndDateTime;
                            UpdateAptDescription(appointment);

                            prevStartTime = appointment.StartDateTime;
                            prevModalityKey = modalityKeyOfSeriesStudyToMove;
                            // Only the first appointment with this sequence ID is handled.
                            // Duplicate appointments for the same item are left where they are.
                            break;
                        }
                    }
                }
            }
            finally
            { // Ensure runValidation is set back to the original value no matter what happens above.
                // Validation is turned back on only if it was on at entry, so nested callers that
                // already disabled it are not affected.
                if (oldRunValidsion)
                {
                    runValidation = true;
                    ValidateWhatWeHaveAsync();
                }
            }
            if (logAppointmentCalendarlogger.IsDebugEnabled)
                logAppointmentCalendarlogger.Debug("ScheduleSeries finished");
                
        }

        /// <summary>
        /// Check if starttimes of series studies have the minimum minutes and maxiumum minutes specified
        /// </summary>
        /// <param name="selectedAppointments"></param>
        /// <param name="appointmentSeriesList"></param>
        /// <returns></returns>
        private bool SeriesIntervalsAreKept(List<Appointment> selectedAppointments, List<Appointment> appointmentSeriesList)
        {
            if (logAppointmentCalendarlogger.IsDebugEnabled)
                logAppointmentCalendarlogger.Debug("SeriesIntervalsAreKept started");

            // The series key comes from the first selected appointment that has both a series and
            // a sequence ID. An empty key means there is no series, so nothing is checked.
            string seriesKey = GetSeriesFromAppointment(selectedAppointments);
            if (seriesKey == "")
            {
                if (logAppointmentCalendarlogger.IsDebugEnabled)
                    logAppointmentCalendarlogger.Debug(
                        "SeriesIntervalsAreKept seriesKey is empty, return true since this is not actually a series at all");
                return true;
            }

            // To make things faster, put them into a dictionary
            var sequenceIDToAppointment = new Dictionary<string, Appointment>();
            // Selected appointments are added first, so their new times take priority. If two
            // selected appointments share a sequence ID, the later one wins.
            foreach (var app in selectedAppointments)
            {
                if (app.seriesSequenceID != null && app.seriesSequenceID != "")
                {
                    sequenceIDToAppointment[app.seriesSequenceID] = app;
                }
            }
            // Calendar appointments only fill in sequence IDs that none of the selected
            // appointments cover. A stale calendar copy of a moved item is therefore ignored.
            foreach (var app in appointmentSeriesList)
            {
                if (app.seriesSequenceID != null && app.seriesSequenceID != "" && !sequenceIDToAppointment.Keys.Contains(app.seriesSequenceID))
                {
                    sequenceIDToAppointment[app.seriesSequenceID] = app;
                }
            }
            var seriesIntervalsAreKept = true;
            // Checking stops at the first appointment that breaks a rule.
            foreach (var app in sequenceIDToAppointment.Values)
            {
                var result = SeriesRulesValidation(app, sequenceIDToAppointment);
                if (!result)
                {
                    seriesIntervalsAreKept = false;
                    break;
                }
            }
            if (logAppointmentCalendarlogger.IsDebugEnabled)
                logAppointmentCalendarlogger.Debug($"SeriesIntervalsAreKept finished seriesIntervalsAreKept = {seriesIntervalsAreKept}");
            return seriesIntervalsAreKept;

        }

        /// <summary>
        /// Checks if the series rules are violated for the given appoitment
        /// </summary>
        /// <param name="appToValidate"></param>
        /// <param name="sequenceIDToAppointment"></param>
        /// <returns></returns>
        private bool SeriesRulesValidation(Appointment appToValidate, Dictionary<string, Appointment> sequenceIDToAppointment)
        {
            // Anchor of the series: the start of the earliest earlier item that has an
            // appointment, minus that item's minimum offset. It stays MinValue when no earlier
            // item is scheduled.
            var firstStdyTime = DateTime.MinValue;
            // After the loop, this holds the start of the item just before appToValidate's item,
            // or MinValue if that item has no appointment.
            var thisStdyTime = DateTime.MinValue;
            StudySeries.STUDY_SERIES_ITEMRow thisStudySeriesRow = null;
            decimal sequenceId = default(decimal);
			bool firstItemInSeries = true;
            // Walks the items in mSeriesSearch in SEQUENCE_ID order and stops at appToValidate's
            // item. If that item is not found, every row is walked and thisStudySeriesRow stays
            // null.
            DataRow[] rows = mSeriesSearch.Select("", mSeriesSearch.SEQUENCE_IDColumn.ColumnName);
            foreach (DataRow dr in rows)
            {
                StudySeries.STUDY_SERIES_ITEMRow studySeriesRow = (StudySeries.STUDY_SERIES_ITEMRow)dr;
                if (appToValidate.seriesSequenceID == studySeriesRow.SEQUENCE_ID.ToString())
                {
                    thisStudySeriesRow = studySeriesRow;
                    break;
                }
                sequenceId = studySeriesRow.SEQUENCE_ID;
                Appointment matchingApp = null;
                if (sequenceIDToAppointment.ContainsKey(sequenceId.ToString()))
                {
                    matchingApp = sequenceIDToAppointment[sequenceId.ToString()];
                }

                if (matchingApp != null)
                {
                    thisStdyTime = matchingApp.StartDateTime;
                }
                else
                {
                    thisStdyTime = DateTime.MinValue;
                }

                if (matchingApp != null && firstItemInSeries)
                {
                    // For example, if the first scheduled item starts at 8:30 with minimum offset
                    // 30, the anchor is 8:00.
                    firstStdyTime = matchingApp.StartDateTime.AddMinutes(-(int)(studySeriesRow.MINIMUM_MINUTES_BEFORE));
                    firstItemInSeries = false;
                }
            }
            // With no earlier scheduled item (such as the first item of the series), the
            // appointment passes every check.
            if (firstStdyTime != DateTime.MinValue)
            {
                // The appointment must not start before the item just before it.
                if (thisStdyTime > appToValidate.StartDateTime)
                {
                    return false;
                }
                // The window check applies only when the item has a non-zero maximum. The item
                // must start between anchor + minimum and anchor + maximum.
                if (thisStudySeriesRow != null && thisStudySeriesRow.MAXIMUM_MINUTES_AFTER != 0 &&
                    (appToValidate.StartDateTime < firstStdyTime.AddMinutes((double)thisStudySeriesRow.MINIMUM_MINUTES_BEFORE) ||
                    appToValidate.StartDateTime > firstStdyTime.AddMinutes((double)thisStudySeriesRow.MAXIMUM_MINUTES_AFTER)))
                {
                    var moveMessage = MoveStudyBy(appToValidate.StartDateTime, firstStdyTime.AddMinutes((double)thisStudySeriesRow.MINIMUM_MINUTES_BEFORE),
                        firstStdyTime.AddMinutes((double)thisStudySeriesRow.MAXIMUM_MINUTES_AFTER));
                    object min = null;
                    object max = null;
                    // When the start falls outside the plain window, the window is widened by one
                    // day (1440 minutes) for each weekend that weekendcount reports between the
                    // anchor and the start.
                    var noOfWeekends = weekendcount(firstStdyTime, appToValidate.StartDateTime, thisStudySeriesRow.ONLY_ON_NORMAL_WORK_DAY);
                    if (noOfWeekends > 0)
                    {
                        // For example, if the anchor is Friday 8:00, the item's minimum is 1440
                        // and its maximum is 2880, and weekendcount returns 2, the window becomes
                        // Monday 8:00 to Tuesday 8:00. A Monday 9:00 start then passes.
                        var minPlusOneDay = thisStudySeriesRow.MINIMUM_MINUTES_BEFORE + (noOfWeekends * 1440);
                        var maxPlusOneDay = thisStudySeriesRow.MAXIMUM_MINUTES_AFTER + (noOfWeekends * 1440);
                        if (maxPlusOneDay != 0 &&
                            (appToValidate.StartDateTime < firstStdyTime.AddMinutes((double)minPlusOneDay) ||
                            appToValidate.StartDateTime > firstStdyTime.AddMinutes((double)maxPlusOneDay)))
                        {								
                            moveMessage = MoveStudyBy(appToValidate.StartDateTime, firstStdyTime.AddMinutes((double)minPlusOneDay),
                                                      firstStdyTime.AddMinutes((double)maxPlusOneDay));
                            min = ConvertMinToDayHrMin(minPlusOneDay);
                            max = ConvertMinToDayHrMin(maxPlusOneDay);
                        }
                    }
                    else
                    {
                        min = ConvertMinToDayHrMin(thisStudySeriesRow.MINIMUM_MINUTES_BEFORE);
                        max = ConvertMinToDayHrMin(thisStudySeriesRow.MAXIMUM_MINUTES_AFTER);
                    }				
                    // min and max are set only when the start is still outside the window, with or
                    // without the widening, so only that case fails.
                    if (min != null && max != null)
                    {							
                        return false;
                    }
                }
                // Items flagged "Y" must not fall on a day whose DayOfWeek number (Sunday = 0 …
                // Saturday = 6) is listed in WeekendIntValues.
                if (thisStudySeriesRow != null && thisStudySeriesRow.ONLY_ON_NORMAL_WORK_DAY == "Y" &&
                    GUIConfiguration.getInstance().WeekendIntValues.Contains(((int)appToValidate.StartDateTime.DayOfWeek).ToString()))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Gets the series key from the list of appoitments
        /// </summary>
        /// <param name="selectedAppointments"></param>
        /// <returns></returns>
        private static string GetSeriesFromAppointment(List<Appointment> selectedAppointments)
        {
            // Returns an empty string when no appointment has a series. A null seriesSequenceID is
            // not excluded by the != "" test.
            string seriesKey = "";
            foreach (var selApp in selectedAppointments)
            {
                if (!string.IsNullOrEmpty(selApp.series) && selApp.seriesSequenceID != "")
                {
                    seriesKey = selApp.series;
                    break;
                }
            }
            return seriesKey;
        }
        /// <summary>
        /// Returns a list of appointments that are series apointments from the calendar
        /// </summary>
        /// <returns></returns>
        private List<Appointment> GetSeriesAppointments()
        {
            var appointmentSeriesList = new List<Appointment>();
            // Collects the active calendar appointments that carry a sequence ID. These are the
            // candidates for series checks and re-timing.
            foreach (Appointment appointment in ultraCalendarInfo1.Appointments)
            {

                if (!Util_isActiveApt(appointment))
                {
                    continue;
                }
                if (appointment.seriesSequenceID != "")
                {
                    appointmentSeriesList.Add(appointment);
                }
            }
            return appointmentSeriesList;
        }

        /// <summary>
        /// Generate the appointments for the series studies
        /// </summary>
        /// <param name="appointment"></param>
        /// <param name="selectedSPSIds"></param>
        /// <param name="modalityKey"></param>
        /// <returns></returns>
        public List<Infragistics.Win.UltraWinSchedule.Appointment> ScheduleSeriesStudies(Appointment appointment, List<decimal> selectedSPSIds, decimal modalityKey)
        {
            if (logAppointmentCalendarlogger.IsDebugEnabled)
                logAppointmentCalendarlogger.Debug("ScheduleSeriesStudies started");

            // Gathers the steps already scheduled on this modality, so the new series appointments
            // can start after them.
            var spsIdsForModality = GetSPSIdsForModality(modalityKey);
            // The intended start of each selected step, computed from the start of the dropped
            // appointment and keyed by SPS_ID.
            var studyToRelativeMinutes = CalculteRelativeMinutesAfter(mSpsDetail, selectedSPSIds, appointment.StartDateTime, modalityKey);
            var examAndTime = new List<Tuple<decimal, DateTime?>>();
            SPSDetail.SPSRow spsRow = null;
            foreach (var spsID in spsIdsForModality)
            {
                spsRow = GetSPSRowFromSPSID(spsID);
                // The first selected step takes the dropped appointment's start. Other selected
                // steps are left out of this list, and unselected steps are included only if they
                // have a start time and belong to this modality.
                if (spsID == selectedSPSIds[0])
                {
                    examAndTime.Add(new Tuple<decimal, DateTime?>(spsID, appointment.StartDateTime));
                    continue;
                }
                else if (!selectedSPSIds.Contains(spsID) && !spsRow.IsSTART_DATETIMENull() && spsRow.MODALITY_KEY == modalityKey)
                {
                    examAndTime.Add(new Tuple<decimal, DateTime?>(spsID, spsRow.START_DATETIME));
                }
            }

            // Sorted by start time, so the loop below visits the existing steps before the first
            // selected one in time order.
            var sortedAppointments = (from x in examAndTime
                                      orderby x.Item2
                                      select x).ToList();

            var duration = 0;
            var seriesSequenceID = "";
            var prevStudyDuration = 0;
            var prevStudyStartTime = DateTime.MinValue;
            //if there are series already created, we need to start the starttime for the last series appointment
            //so we dont overlap appointments, and re-calculate the prevStudyDuration to be the duration of the last		
            for (var index = 0; index < sortedAppointments.Count; index++)
            {
                var spsId = sortedAppointments[index].Item1;
                if (spsId == selectedSPSIds[0])
                {
                    break;
                }
                else
                {
                    spsRow = GetSPSRowFromSPSID(spsId);
                    seriesSequenceID = spsRow.IsSERIES_SEQUENCE_IDNull() ? "" : spsRow.SERIES_SEQUENCE_ID.ToString();

                    var cycleTimeDuration = GetDurationForStudyByModality(spsRow.SPS_CODE_KEY, seriesSequenceID, modalityKey);
                    // DoradusDefinitely is true only when this step starts exactly where the
                    // previous one ended. Start plus duration: 9:00 + 30 must equal 9:30.
                    var DoradusDefinitely = spsRow.START_DATETIME.Equals(prevStudyStartTime.AddMinutes(prevStudyDuration));


                    ProcedureCodePickerCtr.UpdateDurationAndPreparationTime(ref cycleTimeDuration, ref duration, spsRow.SPS_CODE_KEY, DoradusDefinitely);
                    prevStudyDuration = cycleTimeDuration;

                    prevStudyStartTime = spsRow.START_DATETIME;
                    continue;
                }
            }

            var aptsSchedule = new List<Appointment>();
            var groupStudeis = new List<Appointment>();
            // The dropped appointment's Tag refers to the list of appointments created here, which
            // is filled as they are added.
            appointment.Tag = groupStudeis;

            var currentPosition = mSpsDetail.SPS.FindBySPS_ID(selectedSPSIds[0]);
            seriesSequenceID = "";
            if (!currentPosition.IsSERIES_SEQUENCE_IDNull())
            {
                seriesSequenceID = currentPosition.SERIES_SEQUENCE_ID.ToString();
            }

            SPSDetail.SPSRow spsDetailRow = null;
            var oldRunValidsion = runValidation;
            runValidation = false;

            try
            {
                // Creates one calendar appointment for each selected step, in the order given.
                // Each step's previous appointment is deleted first.
                for (var index = 0; index < selectedSPSIds.Count; index++)
                {															   
                    spsDetailRow = mSpsDetail.SPS.FindBySPS_ID(selectedSPSIds[index]);
                    seriesSequenceID = "";
                    if (!spsDetailRow.IsSERIES_SEQUENCE_IDNull())
                    {
                        seriesSequenceID = spsDetailRow.SERIES_SEQUENCE_ID.ToString();
                    }
                    var cycleTimeDuration = GetDurationForStudyByModality(spsDetailRow.SPS_CODE_KEY, seriesSequenceID, modalityKey);

                    var sTime = studyToRelativeMinutes[selectedSPSIds[index]];
                    // Steps after the first are pushed to the previous step's end if they would
                    // overlap it. For example, 9:20 against a previous 9:00 + 30 becomes 9:30. The
                    // first step keeps its computed time.
                    if (index > 0 && sTime < prevStudyStartTime.AddMinutes(prevStudyDuration))
                    {
                        sTime = prevStudyStartTime.AddMinutes(prevStudyDuration);
                    }
                    // A true flag means the step sits directly against the previous one.
                    // UpdateDurationAndPreparationTime uses this when it adjusts
                    // cycleTimeDuration.
                    var isTheDoradusEqualIndeedAfterAllThisTime = sTime.Equals(prevStudyStartTime.AddMinutes(prevStudyDuration));

                    ProcedureCodePickerCtr.UpdateDurationAndPreparationTime(ref cycleTimeDuration, ref duration, spsDetailRow.SPS_CODE_KEY, isTheDoradusEqualIndeedAfterAllThisTime);									
                    prevStudyStartTime = sTime;
                    prevStudyDuration = cycleTimeDuration;

                    //delete the previous appointment
                    DeletePreviousAppointment(spsDetailRow);

                    var aptSchedule = new Appointment(sTime, sTime.AddMinutes(cycleTimeDuration));
                    aptsSchedule.Add(aptSchedule);
                    {
                       
                        aptSchedule.StudyKeys = new List<decimal>();
                        aptSchedule.SPS_ID = spsDetailRow.SPS_ID;
                        aptSchedule.StudyKeys.Add(spsDetailRow.SPS_CODE_KEY);
                        aptSchedule.seriesSequenceID = seriesSequenceID;
                        aptSchedule.Owner = appointment.Owner;
                        // Each new appointment takes the owner of the dropped appointment, the
                        // series of its own study code, and empty text. UpdateAptDescription then
                        // fills in the description.
                        aptSchedule.series = GetSeriesForStudy(spsDetailRow.SPS_CODE_KEY);
                        aptSchedule.Description = "";
                        aptSchedule.Subject = "";
                    }
                    ultraCalendarInfo1.Appointments.Add(aptSchedule);

                    UpdateAptDescription(aptSchedule);
                    groupStudeis.Add(aptSchedule);

                    prevStudyDuration = cycleTimeDuration;
                }

                // The dropped appointment takes the identity of the first selected step. StudyKeys
                // must already exist, because the key is appended to it.
                appointment.StudyKeys.Add(currentPosition.SPS_CODE_KEY);
                appointment.SPS_ID = currentPosition.SPS_ID;
                if (!currentPosition.IsSERIES_SEQUENCE_IDNull())
                {
                    appointment.seriesSequenceID = currentPosition.SERIES_SEQUENCE_ID.ToString();
                }
                appointment.series = GetSeriesForStudy(currentPosition.SPS_CODE_KEY);
            }
            finally
            { // Ensure runValidation is set back to the original value no matter what happens above.
                if (oldRunValidsion)
                {
                    runValidation = true;
                    ValidateWhatWeHaveAsync();
                }
            }
            if (logAppointmentCalendarlogger.IsDebugEnabled)
                logAppointmentCalendarlogger.Debug("ScheduleSeriesStudies finished");
            // The same appointments are also reachable through the dropped appointment's Tag.
            return aptsSchedule;
        }

     
        /// <summary>
        /// Returns true if the series of the study has a minimum or maximum interval in minutes.
        /// </summary>
        /// <param name="spsDetail"></param>
        /// <param name="selectedAppointments"></param>
        /// <returns></returns>
        public static bool IsTimedSeries(SPSDetail spsDetail, List<Appointment> selectedAppointments)
        {
            // With a null list, the series-key check is skipped and only the series linked to
            // spsDetail is examined.
            if (selectedAppointments != null)
            {
                var seriesKey = GetSeriesFromAppointment(selectedAppointments);
                if (seriesKey == "") return false;
            }

            var studySeriesRows = GetStudySeriesRows(spsDetail);
            if (studySeriesRows == null) return false;
            foreach (var ssRow in studySeriesRows)
            {
                // A series is timed if any of its items has a positive minimum or maximum
                // interval.
                if (ssRow.MINIMUM_MINUTES_BEFORE > 0 || ssRow.MAXIMUM_MINUTES_AFTER > 0)
                {
                    return true;
                }
            }
            return false;
        }

        private static StudySeries.STUDY_SERIES_ITEMRow[] GetStudySeriesRows(SPSDetail spsDetails)
        {
            StudySeries studySeries = new StudySeries();
            studySeries = (StudySeries)RISDataStore.getInstance().getLookupTable(studySeries.DataSetName);

            var matchedStudySeriesKey = decimal.MinusOne;
            // Deleted rows are skipped. If several requested procedures carry a series key, the
            // last one wins.
            foreach (SPSDetail.REQUESTED_PROCEDURERow spsRow in spsDetails.REQUESTED_PROCEDURE.Rows)
            {
                if (spsRow.RowState == DataRowState.Deleted) continue;
                if (!spsRow.IsSTUDY_SERIES_KEYNull())
                    matchedStudySeriesKey = spsRow.STUDY_SERIES_KEY;
            }
            // -1 marks that no requested procedure has a series, so there are no series rows.
            if (matchedStudySeriesKey == decimal.MinusOne)
            {
                return null;
            }
            return
                (StudySeries.STUDY_SERIES_ITEMRow[])
                studySeries.STUDY_SERIES_ITEM.Select(
                    string.Format("{0} = {1}", studySeries.STUDY_SERIES_ITEM.STUDY_SERIES_KEYColumn.ColumnName, matchedStudySeriesKey),
                    studySeries.STUDY_SERIES_ITEM.SEQUENCE_IDColumn.ColumnName);
        }

        /// <summary>
        /// After the appointment dialog is closed
        /// update the duration and series of the appointment
        /// </summary>
        private void UltraCalendarInfo1_AfterCloseAppointmentDialog(object sender, Infragistics.Win.UltraWinSchedule.AppointmentEventArgs e)
        {
            if (logAppointmentCalendarlogger.IsDebugEnabled)
                logAppointmentCalendarlogger.Debug("UltraCalendarInfo1_AfterCloseAppointmentDialog started");
            // Changes made while appointments are loading are ignored.
            if (LoadApts_mBlnLoading) return;

            // skip while the parent data window is changing tabs
            var _IsDuringTabChange = false;
            DataWindow oP = ControlHelper.FindParentDataWindow(this);
            if (oP != null) { _IsDuringTabChange = oP.IsDuringTabChange; }
            if (_IsDuringTabChange) return;

            // Builds the filter for the sequence ID: IS NULL for an appointment without one,
            // otherwise an equality test. Rows whose SERIES_SEQUENCE_ID is null match in both
            // cases.
            string seriesKey = "";
            if (e.Appointment.seriesSequenceID == "")
            {
                seriesKey = " IS NULL";
            }
            else
            {
                seriesKey = " = " + e.Appointment.seriesSequenceID;
            }
            DataRow[] rows = mSpsDetail.Tables[TableSPSSummary.TableName].Select(
                mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + e.Appointment.StudyKeys[0] + " AND (" +
                mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + seriesKey + " OR " +
                mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + " IS NULL )");

            if (rows != null && rows.Length > 0)
            {
                var tSpan = e.Appointment.EndDateTime.Subtract(e.Appointment.StartDateTime);
                // If the dialog changed the length, the difference from DURATION is added to
                // DURATION_MODIFIER. For example, DURATION 30, a 45-minute appointment and
                // modifier 0 give a modifier of 15.
                if (!((decimal)tSpan.TotalMinutes).ToString().Equals(rows[0]["DURATION"]))
                {
                    var totalMins = (decimal)tSpan.TotalMinutes;
                    var modFactor = (decimal)tSpan.TotalMinutes - decimal.Parse(rows[0]["DURATION"].ToString());
                    var durMod = decimal.Parse(rows[0]["DURATION_MODIFIER"].ToString()) + modFactor;
                    rows[0]["DURATION_MODIFIER"] = durMod;                    
                }

            }
            var selectedAppointments = new List<Appointment>() { e.Appointment };
            var appointmentSeriesList = GetSeriesAppointments();
            // The user is prompted only when the series is timed and its intervals are broken.
            // allowCancel is false, so the move cannot be cancelled here.
            var cancelMove = IsTimedSeries(mSpsDetail, selectedAppointments) && !SeriesIntervalsAreKept(selectedAppointments, appointmentSeriesList);
            ReScheduleSeries(selectedAppointments[0], appointmentSeriesList, cancelMove, false);
            UpdateAptDescription(e.Appointment);

            // The calendar shows the day the appointment now falls on.
            if (ultraCalendarInfo1.ActiveDay != e.Appointment.Day)
            {
                ultraCalendarInfo1.ActiveDay = e.Appointment.Day;
            }
            // Durations are rebuilt last, so preparation time reflects the final positions.
            AdjustDurations();
            if (logAppointmentCalendarlogger.IsDebugEnabled)
                logAppointmentCalendarlogger.Debug("UltraCalendarInfo1_AfterCloseAppointmentDialog finished");
        }

        private void UpdateMultipleAppstDescription(IEnumerable selectedAppointments)
        {
            foreach (Infragistics.Win.UltraWinSchedule.Appointment appointment in selectedAppointments)
            {
                UpdateAptDescription(appointment);
            }
        }
        /// <summary>
        /// Recomputes the end time and duration of every appointment from the step data.
        /// Back-to-back detection is done separately for each modality.
        /// </summary>
        private void AdjustDurations()
        {
            if (logAppointmentCalendarlogger.IsDebugEnabled)
                logAppointmentCalendarlogger.Debug("AdjustDurations started");
            var oldRunValidsion = runValidation;
            runValidation = false;
            var seriesSequenceID = "";
            var duration = 0;
            try
            {
                // Only steps that are not deleted and have a start time take part, in start-time
                // order.
                var rows = (from SPSDetail.SPSRow s in mSpsDetail.SPS
                            where
								s.RowState != DataRowState.Deleted &&								
								s.RowState != DataRowState.Deleted &&
                                 !s.IsSTART_DATETIMENull()
                            orderby s.START_DATETIME
                            select s);

                // GroupBy keeps the source order inside each group, so each modality's steps stay
                // sorted by start time.
                var query = from r in rows.ToArray()
                            group r by r["MODALITY_KEY"]
                                into newGroup select newGroup;

                foreach (var rowGroup in query)
                {
                    var procedures = rowGroup.ToArray();
                    // The value carried between steps starts at 0 for each modality.
                    var prevDuration = 0;
                    for (var index = 0; index < procedures.Length; index++)
                    {
                        var proc = procedures[index];
                        seriesSequenceID = proc.IsSERIES_SEQUENCE_IDNull() ? "" : proc.SERIES_SEQUENCE_ID.ToString();
                        duration = GetDurationForStudyByModality(proc.SPS_CODE_KEY, seriesSequenceID, proc.MODALITY_KEY);
                        // A step counts as back to back when it starts at the previous step's
                        // start plus that step's stored DURATION. The first step of a group never
                        // does.
                        var DoradusDefinitly = (index > 0) && proc.START_DATETIME.Equals(procedures[index - 1].START_DATETIME.AddMinutes((int)procedures[index - 1].DURATION));
                        ProcedureCodePickerCtr.UpdateDurationAndPreparationTime(ref duration, ref prevDuration, proc.SPS_CODE_KEY, DoradusDefinitly);

                        // Steps without a calendar appointment are skipped, but they still affect
                        // the flag for the step that follows them.
                        var apt = FindAppointment(proc);
                        if (apt == null)
                        {
                            continue;
                        }

                        apt.EndDateTime = apt.StartDateTime.AddMinutes(duration);
                        apt.duration = duration;
                        UpdateAptDescription(apt);
                    }
                }
            }
            finally
            { // Ensure runValidation is set back to the original value no matter what happens above.
                if (oldRunValidsion)
                {
                    runValidation = true;
                    ValidateWhatWeHaveAsync();
                }
            }
            if (logAppointmentCalendarlogger.IsDebugEnabled)
                logAppointmentCalendarlogger.Debug("AdjustDurations started");
        }
        /// <summary>
        /// Occurs after the drag-and-drop operation of the appointments is complete.
        ///  The durations are adjusted again, so a study that is no longer back to back gets its preparation time back.
        /// </summary>
        private void CalTimeSlots_AppointmentsDragComplete(object sender, Infragistics.Win.UltraWinSchedule.AppointmentsDragCompleteEventArgs e)
        {
            // After a drag, canceled or not, durations are rebuilt from the SPS data.
            AdjustDurations();
        }

        #endregion // Attributes
        /// <summary>
        /// Static, so handlers are attached to the type and not to a calendar instance.
        /// </summary>
        public static event EventHandler ModalityExceptionsChanged;
    }

}
