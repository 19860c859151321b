/*
 * Validates a patient's scheduled procedure steps on a background thread and hands the collected
 * results back to the control's UI thread. DoValidation counts itself among the running threads
 * and clears the current validation thread under mThreadCheckLock. It calls DoValidate to fill a
 * result list, then invokes AfterDoValidationCallBack on the control's thread; after a failure it
 * starts validation of any queued data. DoValidate checks each step in start-time order for
 * walk-in exemptions, overbooking, per-minute calendar cell state, series rules, overlaps with the
 * patient's other steps, past start times, mixed facilities and multi-resource fit. In 1-to-N
 * layouts, CalculateModalityKeyForOneToN turns a step's modality into the calendar column index
 * used for the cell lookups and for the modality recorded on results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Logging;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Login;
using Velneto.RISr2.r2Common.Reporting;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common.Utils.DataSet;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using SchedulingClientAdapter;
using SchedulingDataModel;
using SchedulingDataModel.DataModel;
using log4net;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinListView;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
    {
        /// <summary>
        /// Worker-thread entry point; arg is cast to SPSDetail inside the try, so a wrong type ends
        /// up in the catch. Every path out lowers the thread counter exactly once to balance the
        /// raise at the start: the null-arg return, the success path before Invoke, or the check
        /// after the finally block.
        /// </summary>
        private void DoValidation(Object arg)
        {
            // Set once the success path has already decremented the counter, so the check after
            // the finally block does not decrement a second time.
            Boolean lReportThreadsEnded = false;            	
            
            if (Log4Logger.IsDebugEnabled)
                Log4Logger.Debug(string.Format("DoValidation started"));
            
            // Raised before the try, so DoValidationFinished sees this run as active until one of
            // the decrements below.
            IncrementThreadCounter();            

            try
            {
                // A return inside the try still runs the finally block but skips the decrement
                // after it, hence the explicit decrement here.
                if (arg == null)
                {
                    DecrementThreadCounter();
                    return;
                }
                
                SPSDetail aSpsDetail = (SPSDetail)arg;
                // The list belongs to this run alone; DoValidate appends to it and it is then
                // passed whole to the UI-thread callback.
                List<ValidationResult> results = new List<ValidationResult>();
                
                DoValidate(aSpsDetail, results);
                // Clearing mValidationThread under mThreadCheckLock marks that no validation is
                // running before the results are handed on.
                lock (mThreadCheckLock)
                {
                    mValidationThread = null;
                }
                DecrementThreadCounter();
                lReportThreadsEnded= true;
                // Invoke runs AfterDoValidationCallBack on the control's UI thread and blocks this
                // worker until it returns; an exception thrown there reaches the catch below with
                // the counter already decremented.
                this.Invoke(new AfterDoValidationCallBackDel(AfterDoValidationCallBack), results);
            }
            catch (Exception exc)
            {
                Logger.Log(100528, "R2UI - Validation: DoValidation - Message:" + exc.Message);
                Logger.Log(101566, "R2UI - Validation: DoValidation - Stack Trace:" + exc.StackTrace);
                // A failed run gives way to the data queued meanwhile, as a finished one does.
                SPSDetail next = null;
                lock (mThreadCheckLock)
                {
                    // Only the thread still registered as current clears the slot and takes the
                    // queued data, so a failure in a run that has already been replaced leaves the
                    // newer run's state alone.
                    if (mValidationThread == Thread.CurrentThread)
                    {
                        mValidationThread = null;
                        next = mNextListToValidate;
                        mNextListToValidate = null;
                    }
                }
                // TriggerValidate is called after the lock is released, so it can take
                // mThreadCheckLock itself.
                if (next != null)
                    TriggerValidate(next);
            }
            finally
            {
                // Runs on every path, the null-arg return included. DoValidate takes its
                // multi-resource branch by looking up this thread's ID in threadsValidateMultiRes,
                // so the ID is dropped once the run ends; the insert set is cleared only when the
                // validate set held the ID.
                lock (threadsValidateMultiRes)
                {
                    if (threadsValidateMultiRes.Contains(Thread.CurrentThread.ManagedThreadId))
                    {
                        threadsValidateMultiRes.Remove(Thread.CurrentThread.ManagedThreadId);
                        //remove from insert threads if present.
                        if (threadsInsertMultiRes.Contains(Thread.CurrentThread.ManagedThreadId))
                        {
                            threadsInsertMultiRes.Remove(Thread.CurrentThread.ManagedThreadId);
                        }
                    }
                }
            }
            // Reached when an exception was raised before the success-path decrement.
            if (lReportThreadsEnded == false)
            {
                DecrementThreadCounter();
            }
            if (Log4Logger.IsDebugEnabled)
                Log4Logger.Debug(string.Format("DoValidation finished"));
        }

        /// <summary>
        /// Raises OnValidationThreadsEnded, with null event args, only when ThreadCounter is zero;
        /// while any run is still counted it does nothing.
        /// </summary>
        private void DoValidationFinished()
        {
            if (Log4Logger.IsDebugEnabled)
                Log4Logger.Debug(string.Format("DoValidationFinished"));
            if (ThreadCounter == 0)
            {
                if (OnValidationThreadsEnded != null)
                {
                    OnValidationThreadsEnded(this, null);
                }
            }
        }
        
        /// <summary>
        /// Appends one or more results per start-time row. Level 3 is used for overbooking, closed,
        /// already-booked, holiday and unavailable cells. Level 1 is used for series rules,
        /// overlaps, past times and mixed facilities. Level 0 marks a row with no findings, and the
        /// multi-resource check can give 3 or 1.
        /// </summary>
        private void DoValidate(SPSDetail aSpsDetail, List<ValidationResult> results)
        {
            if (Log4Logger.IsDebugEnabled)
                Log4Logger.Debug(string.Format("DoValidate started"));

            DateTime now = DateTime.Now;
            // Seconds are dropped: at 10:37:45 this is 10:37:00, so an appointment at 10:37 does
            // not count as past until 10:38.
            DateTime timenow = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0);

            DataTable mSPSTable = aSpsDetail.SPS;
            //AddEndDate
            mSPSTable = AddEndDate(mSPSTable);
            // Set when two rows resolve to different parent facilities; every row that reaches the
            // end of the checks then gets a warning.
            bool foundMultipleFacition = false;
            // The -1 sentinel means no facility has been seen yet.
            decimal tempFacilityKey, firstFacilityKey = new decimal(-1);

            if (aSpsDetail.SPS.Select("", "", DataViewRowState.CurrentRows).Length > 0)
            {
                foreach (SPSDetail.SPSRow row in aSpsDetail.SPS)
                {
                    if (row.RowState == DataRowState.Deleted || row.IsSTART_DATETIMENull())
                        continue;

                    // Rows without a modality key take no part. The first key found is recorded,
                    // and the first differing one sets the flag and ends the scan: for parent
                    // facilities 5, 5, 7 the flag is set at the third row.
                    if (!row.IsMODALITY_KEYNull())
                    {
                        tempFacilityKey = ModalityLocation.GetParentFacilityKey(row.MODALITY_KEY);

                        if (firstFacilityKey == new decimal(-1))
                            firstFacilityKey = tempFacilityKey;
                        else if (firstFacilityKey != tempFacilityKey)
                        {
                            foundMultipleFacition = true;
                            break;
                        }
                    }
                }
            }

            // Spans are built once for the pairwise overlap check below. Each is tagged with its
            // row, so a row can recognise and skip its own span. A step at 9:00 lasting 30 minutes
            // gives 9:00 to 9:30, with the duration cut to whole minutes.
            List<DateSpan> spsSpans = new List<DateSpan>();
            foreach (SPSDetail.SPSRow aptRow in aSpsDetail.SPS)
            {
                if (aptRow.RowState == DataRowState.Deleted || aptRow.IsSTART_DATETIMENull())
                    continue;
                spsSpans.Add(new DateSpan(aptRow.START_DATETIME, aptRow.START_DATETIME.AddMinutes((int)aptRow.DURATION)));
                spsSpans[spsSpans.Count - 1].Tag = aptRow;
            }

            bool isOverbooked = false;
            // Rows with a start time, in ascending start order; the walk-in rule compares each row
            // with the one before it in this order.
            DataRow[] sortedSPSRows = aSpsDetail.SPS.Select(aSpsDetail.SPS.START_DATETIMEColumn.ColumnName + " IS NOT NULL",
                aSpsDetail.SPS.START_DATETIMEColumn.ColumnName);

            ValidationResult result;

            for (int spsRowIndex = 0; spsRowIndex < sortedSPSRows.Length; spsRowIndex++)
            {
                SPSDetail.SPSRow spsRow = (SPSDetail.SPSRow)sortedSPSRows[spsRowIndex];
                if (spsRow.RowState == DataRowState.Deleted || spsRow.IsSTART_DATETIMENull())
                    continue;

                //UI.Scheduling.AllowBookingInClosedTimeforWalkInAppointments
                if (AllowBookingInCloseTimeForWalkin)
                {
                    // The first row in start order skips every check when it starts within
                    // LegalTimeSpanForWalkInScheduleInMinutes of now, before or after. With a
                    // window of 15 and now at 10:00, a start at 10:10 gives 10 ≤ 15, so no result
                    // at all is produced for that row.
                    if (spsRowIndex == 0)
                    {

                        int minPeriod = GUIConfiguration.getInstance().LegalTimeSpanForWalkInScheduleInMinutes;
                        if (!spsRow.IsSTART_DATETIMENull() && Math.Abs(spsRow.START_DATETIME.Subtract(DateTime.Now).TotalMinutes) <= minPeriod)
                            continue;

                    }
                    else
                    {
                        //we have already inserted validation result for modality closed for apointment at index.
                        ValidationResult existingVAlidationResult = results.Find(delegate(ValidationResult vResult)
                        {
                            return ((SPSDetail.SPSRow)sortedSPSRows[spsRowIndex - 1]).IsSTART_DATETIMENull() == false && vResult.aptStartTime == ((SPSDetail.SPSRow)sortedSPSRows[spsRowIndex - 1]).START_DATETIME;
                        });

                        // A later row is exempt too when it starts exactly where the previous row
                        // ends and no result exists yet for the previous start time. A previous
                        // row at 10:10 lasting 20 minutes ends at 10:30, so a row at 10:30 is
                        // skipped. Any result already recorded at the previous start, even a level
                        // 0 one, ends the exemption.
                        if (existingVAlidationResult == null && ((SPSDetail.SPSRow)sortedSPSRows[spsRowIndex - 1]).IsSTART_DATETIMENull() == false
                            && ((SPSDetail.SPSRow)sortedSPSRows[spsRowIndex - 1]).IsDURATIONNull() == false)
                        {
                            if (spsRow.START_DATETIME == ((SPSDetail.SPSRow)sortedSPSRows[spsRowIndex - 1]).START_DATETIME.AddMinutes(double.Parse(((SPSDetail.SPSRow)sortedSPSRows[spsRowIndex - 1]).DURATION.ToString())))
                                continue;
                            

                        }


                    }
                }
                // A fresh result per row; if no check below replaces it, it becomes this row's
                // level 0 or past-time entry.
                result = new ValidationResult();
                isOverbooked = false;

                // Overbooking
                if (Velneto.RISr2.r2Common.Login.AuthorizationManager.GetAuthLevelCurrentUser("UI.Scheduling.AllowOverbooking") !=
                    AuthLevelEnum.DenyAccess && !ForceScheduled)
                {
                    // Runs only when the user is not denied AllowOverbooking and ForceScheduled is
                    // off; a false answer from Util_SearchOverForBooked for this start, duration,
                    // code and modality flags the row as overbooked.
                    if (!Util_SearchOverForBooked(spsRow.START_DATETIME,
                                                spsRow.DURATION,
                                                spsRow.SPS_CODE_KEY,
                                                spsRow.MODALITY_KEY))
                    {
                        // The limit is added to the text only when the modality's
                        // MAX_STUDIES_TIMESLOT is set and nonzero; 2 gives "Overbooked Modality.
                        // Maximum of (2) bookings." after translation.
                        decimal maxModStudies = decimal.Zero;
                        Modality.MODALITYRow modRow = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(spsRow.MODALITY_KEY);
                        if (!modRow.IsMAX_STUDIES_TIMESLOTNull())
                        {
                            maxModStudies = modRow.MAX_STUDIES_TIMESLOT;
                        }
                        result = new ValidationResult();
                        result.aptStartTime = spsRow.START_DATETIME;
                        result.description = GUIIntercept.ApplyTranslation("Overbooked Modality") + ".";
                        if (maxModStudies != decimal.Zero)
                        {
                            result.description += " " + string.Format(GUIIntercept.ApplyTranslation("Maximum of ({0}) bookings."), maxModStudies);
                        }
                        result.errorLevel = 3;
                        // Skips the overlap check below. Every later result built for this row has
                        // level 3 or 1, so the row then also skips the past-time, facility and
                        // multi-resource checks.
                        isOverbooked = true;
                        result.modality = spsRow.MODALITY_KEY;
                        results.Add(result);
                    }
                }
                string modalityOneToN = string.Empty;
                //Validate every minute of the span
                if (!spsRow.IsSTART_DATETIMENull())
                {
                    modalityOneToN = string.Empty;
                    // In 1-to-N layouts the calendar column is keyed by template index rather than
                    // by modality key.
                    if (OneToN)
                    {
                        modalityOneToN = CalculateModalityKeyForOneToN(spsRow);
                    }
                    else
                    {
                        modalityOneToN = spsRow.MODALITY_KEY.ToString();
                    }

                    // Checks each minute from the start up to, but not including, the end: 9:00
                    // for 30 minutes covers 9:00 through 9:29. The cell colour is the signal, and
                    // the first state that yields a result stops the loop.
                    for (int i = 0; i < spsRow.DURATION; i++)
                    {
                        
                        DateTime timeSlot = spsRow.START_DATETIME;
                        DateTime currentTimeSlot = timeSlot.AddMinutes(i);
                        //this will set the background color to the passed time cell and where applicable checks the appointments for booking status
                        Color timeCellColor = calTimeSlots_SetupBackgroundColor(null, modalityOneToN, currentTimeSlot);
                        if (timeCellColor == GetColor(ClosedIndicator))
                        {
                            result = new ValidationResult();
                            result.aptStartTime = spsRow.START_DATETIME;
                            result.description = GUIIntercept.ApplyTranslation("You are unable to schedule in this time, the modality is closed.");
                            result.errorLevel = 3;
                            result.modality = spsRow.MODALITY_KEY;
                            results.Add(result);
                            break;
                        }
                        else if (timeCellColor == SchColors.GetInstance().SchedulePatientAlreadyBooked)
                        {
                            result = new ValidationResult();
                            isOverbooked = true;
                            result.aptStartTime = spsRow.START_DATETIME;
                            result.description = GUIIntercept.ApplyTranslation("This patient is already scheduled within the selected time span.");
                            result.errorLevel = 3;
                            result.modality = spsRow.MODALITY_KEY;
                            results.Add(result);
                            break;
                        }
                        else if (timeCellColor == GetColor(HolidayIndicator))
                        {
                            // Holiday and unavailable cells are reported only when the user is not
                            // denied the matching permission; otherwise the loop goes on to the
                            // next minute.
                            if (Velneto.RISr2.r2Common.Login.AuthorizationManager.GetAuthLevelCurrentUser("UI.Scheduling.AllowHolidayBooking") != AuthLevelEnum.DenyAccess)
                            {
                                result = new ValidationResult();
                                result.aptStartTime = spsRow.START_DATETIME;
                                result.description = GUIIntercept.ApplyTranslation("This time span occurs on a holiday.");
                                result.errorLevel = 3;
                                result.modality = spsRow.MODALITY_KEY;
                                results.Add(result);
                                break;
                            }

                        }
                        else if (timeCellColor == GetColor(UnAvailIndicator))
                        {
                            if (Velneto.RISr2.r2Common.Login.AuthorizationManager.GetAuthLevelCurrentUser("UI.Scheduling.AllowUnavailableBooking") != AuthLevelEnum.DenyAccess)
                            {
                                result = new ValidationResult();
                                result.aptStartTime = spsRow.START_DATETIME;
                                result.description = GUIIntercept.ApplyTranslation("This time span contains an unavailable block of time.");
                                result.errorLevel = 3;
                                result.modality = spsRow.MODALITY_KEY;
                                results.Add(result);
                                break;
                            }

                        }

                    }

                    // Applies only to procedures in a study series whose step has a positive
                    // sequence id; a non-empty message from SeriesRulesValidation becomes a level
                    // 1 result.
                    if (!spsRow.REQUESTED_PROCEDURERow.IsSTUDY_SERIES_KEYNull())
                    {
                        if (!spsRow.IsSERIES_SEQUENCE_IDNull())
                        {
                            if (spsRow.SERIES_SEQUENCE_ID > decimal.Zero)
                            {
                                string seriesRuleValidation = SeriesRulesValidation(spsRow);
                                if (seriesRuleValidation != "")
                                {
                                    result = new ValidationResult();
                                    result.aptStartTime = spsRow.START_DATETIME;
                                    result.description = seriesRuleValidation;
                                    result.errorLevel = 1;
                                    result.modality = spsRow.MODALITY_KEY;
                                    results.Add(result);
                                }
                            }
                        }
                    }
                    

                    // The pairwise overlap check is skipped when this row has been flagged as
                    // overbooked.
                    if (!isOverbooked)
                    {
                        // Spans that only touch at a boundary give a zero-length intersection and
                        // are ignored: 9:00 to 9:30 and 9:30 to 10:00 meet only at 9:30. The first
                        // real overlap adds one level 1 result and stops the scan.
                        DateSpan thisSpan = new DateSpan(spsRow.START_DATETIME, spsRow.START_DATETIME.AddMinutes((int)spsRow.DURATION));
                        foreach (DateSpan testSpan in spsSpans)
                        {
                            if (testSpan.Tag == spsRow)
                            {
                                continue;
                            }
                            else if (testSpan.Intersect(thisSpan) != DateSpan.NoValueDateSpan)
                            {
                                DateSpan intersect = testSpan.Intersect(thisSpan);
                                if (intersect.Start == intersect.End)
                                {
                                    continue;
                                }
                                if (OneToN)
                                {
                                    // In 1-to-N mode an overlap with a step of the same SPS code
                                    // is accepted; only differing codes are reported.
                                    if (spsRow.SPS_CODE_KEY != ((SPSDetail.SPSRow)testSpan.Tag).SPS_CODE_KEY)
                                    {
                                        result = new ValidationResult();
                                        result.aptStartTime = spsRow.START_DATETIME;
                                        result.description = GUIIntercept.ApplyTranslation("This patient is already scheduled within the selected time span.");
                                        result.errorLevel = 1;
                                        result.modality = spsRow.MODALITY_KEY;
                                        results.Add(result);
                                        break;
                                    }
                                }
                                else
                                {
                                    result = new ValidationResult();
                                    result.aptStartTime = spsRow.START_DATETIME;
                                    result.description = GUIIntercept.ApplyTranslation("This patient is already scheduled within the selected time span.");
                                    result.errorLevel = 1;
                                    result.modality = spsRow.MODALITY_KEY;
                                    results.Add(result);
                                    break;
                                }
                            }
                        }
                    }

                    // This is the last result built for the row. A level 3 or 1 finding ends the
                    // row's checks, with its modality rewritten to the 1-to-N column index where
                    // that mode is on.
                    if (result.errorLevel == 3 || result.errorLevel == 1)
                    {
                        if (OneToN)
                        {
                            result.modality = decimal.Parse(modalityOneToN);
                        }
                        continue;
                    }

                    // Compared with the minute-truncated time: at 10:00:30 a start of 9:59 is past
                    // and gets its own level 1 result, while otherwise the row's result is filled
                    // as level 0 with an empty description.
                    if (spsRow.START_DATETIME.CompareTo(timenow) < 0)
                    {
                        result = new ValidationResult();
                        result.aptStartTime = spsRow.START_DATETIME;
                        result.description = GUIIntercept.ApplyTranslation("Appointment is in the past.");
                        result.errorLevel = 1;
                        result.modality = spsRow.MODALITY_KEY;
                        results.Add(result);
                    }
                    else
                    {
                        result.aptStartTime = spsRow.START_DATETIME;
                        result.description = "";
                        result.errorLevel = 0;
                        result.modality = spsRow.MODALITY_KEY;
                        results.Add(result);
                    }

                    // The mixed-facility warning is added on each row that gets this far, not once
                    // for the whole detail.
                    if (foundMultipleFacition)
                    {
                        result = new ValidationResult();
                        result.aptStartTime = spsRow.START_DATETIME;
                        result.description = GUIIntercept.ApplyTranslation("Appointments are not all at the same facility.");
                        result.errorLevel = 1;
                        result.modality = spsRow.MODALITY_KEY;
                        results.Add(result);
                    }

                    // Only the most recent result gets the column index: the facility warning when
                    // one was added, else the past-time or level 0 entry.
                    if (OneToN)
                    {
                        result.modality = decimal.Parse(modalityOneToN);
                    }

                    //PSI01407637 Start
                    if ((threadsValidateMultiRes.Contains(Thread.CurrentThread.ManagedThreadId)) && (mSpsDetail.Tables[TableMultiResourceAssignments.TableName].Select(TableMultiResourceAssignments.ColName_SPS_ID + "=" + spsRow.SPS_ID).Count() > 0))
                    {
                        
                        // Taken only when this thread is registered in threadsValidateMultiRes and
                        // the multi-resource assignment table of mSpsDetail has rows for this
                        // SPS_ID. The lock makes the searches one at a time across validation
                        // threads, and the row is looked up in mSpsDetail.SPS by SPS_ID rather
                        // than in the aSpsDetail passed in.
                        lock (lockObjectForMultiResValidation)
                        {
                            DataRow[] MultiResources = mSpsDetail.SPS.Select(mSpsDetail.SPS.SPS_IDColumn.ColumnName + '=' + spsRow.SPS_ID);
                            if (MultiResources.Count() > 0)
                            {
                                // Three searches widen step by step: at the original modality
                                // time, then with filtering, then without. A match in any of them
                                // ends the check with no result.
                                List<List<ScheduleAptItem>> validAppointmentsForOrigModalityTime = SearchForValidAppointments((SPSDetail.SPSRow)MultiResources[0], ValidAppointments.WITH_ORIG_TIME);

                                if (!isAppointmentFound(validAppointmentsForOrigModalityTime, (SPSDetail.SPSRow)MultiResources[0]))
                                {
                                    List<List<ScheduleAptItem>> validAppointmentsWithFiltration = SearchForValidAppointments((SPSDetail.SPSRow)MultiResources[0], ValidAppointments.WITHFILTRATION);
                                    if (!isAppointmentFound(validAppointmentsWithFiltration, (SPSDetail.SPSRow)MultiResources[0]))
                                    {
                                        List<List<ScheduleAptItem>> validAppointmentsWithoutFiltration = SearchForValidAppointments((SPSDetail.SPSRow)MultiResources[0], ValidAppointments.WITHOUT_FILTRATION);
                                        if (!isAppointmentFound(validAppointmentsWithoutFiltration, (SPSDetail.SPSRow)MultiResources[0]))
                                        {
                                            // The suggested start comes from the filtered list
                                            // first and falls back to the unfiltered one; when
                                            // both give nothing the message has no time.
                                            ScheduleAptItem closesValidAPPint = GetClosestValidApt(validAppointmentsWithFiltration, (SPSDetail.SPSRow)MultiResources[0]);
                                            if (closesValidAPPint == null)
                                                closesValidAPPint = GetClosestValidApt(validAppointmentsWithoutFiltration, (SPSDetail.SPSRow)MultiResources[0]);
                                            result = new ValidationResult();
                                            result.aptStartTime = ((SPSDetail.SPSRow)MultiResources[0]).START_DATETIME;
                                            result.description = closesValidAPPint != null ? string.Format(GUIIntercept.ApplyTranslation("Appointment isn't a valid one. Please try an appointment that starts on {0}"), closesValidAPPint.StartTime) :
                                                                                       GUIIntercept.ApplyTranslation("Appointment isn't a valid one.");
                                            // Level 3 when the user is not denied
                                            // AllowUnavailableBooking, else level 1.
                                            if (Velneto.RISr2.r2Common.Login.AuthorizationManager.GetAuthLevelCurrentUser("UI.Scheduling.AllowUnavailableBooking") != AuthLevelEnum.DenyAccess)
                                            {
                                                result.errorLevel = 3;
                                            }
                                            else
                                            {
                                                result.errorLevel = 1;
                                            }
                                            if (OneToN)
                                            {
                                                modalityOneToN = CalculateModalityKeyForOneToN(((SPSDetail.SPSRow)MultiResources[0]));
                                                result.modality = decimal.Parse(modalityOneToN);
                                            }
                                            else
                                            {
                                                result.modality = ((SPSDetail.SPSRow)MultiResources[0]).MODALITY_KEY;
                                            }
                                            results.Add(result);

                                        }
                                    }
                                }
                            }
                        }
                    }
                    //PSI01407637 End
                }
            }
            if (Log4Logger.IsDebugEnabled)
                Log4Logger.Debug(string.Format("DoValidate finished"));
        }

        /// <summary>
        /// Looks up the mapping strings listed for the row's SPS code key in
        /// SPSToModalityTemplateDict and returns, as text, the position of the matching mapping
        /// string in KeyModalityTemplateMap; it returns an empty string when none match.
        /// </summary>
        private string CalculateModalityKeyForOneToN(SPSDetail.SPSRow spsRow)
        {
            string modalityOneToN = string.Empty;
            foreach (string spsToModalityTemplateMaping in SPSToModalityTemplateDict[spsRow.SPS_CODE_KEY.ToString()])
            {
                // The first ';'-separated field of a mapping holds a modality key, compared as
                // text with the row's key.
                string icitModalityKey = spsToModalityTemplateMaping.Split(';')[0];
                string urModalityKey = spsRow.MODALITY_KEY.ToString();
                if (icitModalityKey.Equals(urModalityKey))
                {
                    // The position of the whole mapping string is used: a mapping starting "12;"
                    // for modality 12 that sits at position 3 of KeyModalityTemplateMap yields
                    // "3".
                    modalityOneToN = KeyModalityTemplateMap.IndexOf(spsToModalityTemplateMaping).ToString();
                    break;
                }
            }
            return modalityOneToN;
        }
    }
}
