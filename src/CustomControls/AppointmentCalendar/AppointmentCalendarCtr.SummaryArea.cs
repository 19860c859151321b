/*
 * Holds the appointment calendar control's search, summary-grid and appointment-update logic.
 * Search_getNextTimeBand narrows a search start to the allowed time band for that day, and the
 * menu presets fill the time editors that band can come from. SummaryArea_Init finds the SPS
 * summary grid and stores it in mAltDataGrid, then hooks its double-clicks. dg_DoubleClick reads
 * that grid, or a grid inside ccSummary, and calls SelectApt to switch day, scroll the time slots
 * and refresh the modality list. UpdateAptDescription writes an edited appointment back into the
 * rows of mSpsDetail, then runs validation and the waiting-room text refresh.
 * PopulateListOfScheduleExceptions caches the exception spans for each modality.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using System.Data;
using Combobox = Infragistics.Win.UltraWinEditors.UltraComboEditor;
using UCSchedTimeSlot = Infragistics.Win.UltraWinSchedule.TimeSlot;
using UCSchedHelpers = Infragistics.Win.UltraWinSchedule.UltraScheduleControlBase;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    /// <summary>
    /// UI for implementation of the Schedule web service.
    /// </summary>
    public partial class AppointmentCalendarCtr : System.Windows.Forms.UserControl, ILayoutDataMaintainer
    {
        #region Init

        /// <summary>
        /// search (button) - pressed for previous appt
        /// </summary>
        /// <param name="startSearchAt"></param>
        /// <param name="aOutStart"></param>
        /// <param name="aOutEnd"></param>
        /// <returns></returns>
        bool Search_getNextTimeBand(ref System.DateTime startSearchAt, out System.DateTime aOutStart, out System.DateTime aOutEnd)
        {
            // start/ stop bracket for search
            if (startSearchAt.CompareTo(DateTime.Now) < 0)
            {

                // jump up a minute if needed that no one can get in the appointment
                DateTime thetime = DateTime.Now;
                // Search_getNextTimeBand gives the usable window on the day of startSearchAt, or
                // returns false after moving startSearchAt to the next midnight, so calling it
                // again moves on to the next day. A start already in the past is replaced by now,
                // rounded up to a whole minute and then to the next multiple of the interval. For
                // example, 10:07:30 with a 15-minute interval becomes 10:08 and then 10:15.
                if (thetime.Second > 0)
                {
                    thetime = thetime.AddMinutes(1);
                }
                // set the seconds to zero
                startSearchAt = new DateTime(thetime.Year, thetime.Month, thetime.Day, thetime.Hour, thetime.Minute, 0);

                // update the starttime
                int duration = int.Parse(cbxTimeInterval.SelectedItem.ToString());
                // The selected interval must parse to a positive whole number, because zero would
                // divide by zero. The loop stops at the first minute of the hour that divides
                // evenly, so an interval of 50 at 10:51 steps to 11:00, which is minute 0.
                while (startSearchAt.Minute % duration != 0)
                {
                    startSearchAt = startSearchAt.AddMinutes(1);
                }
            }


            // The start moves past the previous appointment only when blnSearchNext is set, so a
            // "next" search cannot return a band that overlaps the appointment just found.
            if (mPrevApt != null && startSearchAt.CompareTo(mPrevApt.EndDateTime) < 0 && blnSearchNext)
            {
                startSearchAt = mPrevApt.EndDateTime;
            }

            #region Determine the day-of-the-week index
            System.DayOfWeek dayOfWeek = startSearchAt.DayOfWeek;

            // Every DayOfWeek value is handled in both switches, so the -1 is always replaced.
            int dayOfWeekIndex = -1;

            //System.DayOfWeek: Sunday... 
            //dayOfWeekIndex: is an index into the listview1 item, where item zero would be the first day of the week for a given culture. Some cultures have sunday as day 0, others have monday as day 0.
            if (System.Globalization.DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek == System.DayOfWeek.Monday)
            {
                // Monday-first cultures map Monday to 0 through Sunday to 6. Every other first
                // day, not only Sunday, falls to the Sunday-first order below. lstViewDayOfWeek
                // must hold seven items in the matching order.
                switch (dayOfWeek)
                {
                    case System.DayOfWeek.Monday: dayOfWeekIndex = 0; break;
                    case System.DayOfWeek.Tuesday: dayOfWeekIndex = 1; break;
                    case System.DayOfWeek.Wednesday: dayOfWeekIndex = 2; break;
                    case System.DayOfWeek.Thursday: dayOfWeekIndex = 3; break;
                    case System.DayOfWeek.Friday: dayOfWeekIndex = 4; break;
                    case System.DayOfWeek.Saturday: dayOfWeekIndex = 5; break;
                    case System.DayOfWeek.Sunday: dayOfWeekIndex = 6; break;
                }
            }
            else
            {
                switch (dayOfWeek)
                {
                    case System.DayOfWeek.Sunday: dayOfWeekIndex = 0; break;
                    case System.DayOfWeek.Monday: dayOfWeekIndex = 1; break;
                    case System.DayOfWeek.Tuesday: dayOfWeekIndex = 2; break;
                    case System.DayOfWeek.Wednesday: dayOfWeekIndex = 3; break;
                    case System.DayOfWeek.Thursday: dayOfWeekIndex = 4; break;
                    case System.DayOfWeek.Friday: dayOfWeekIndex = 5; break;
                    case System.DayOfWeek.Saturday: dayOfWeekIndex = 6; break;
                }
            }
            #endregion Determine the day-of-the-week index


            // This is midnight at the start of the following day, where the search resumes when
            // this weekday is switched off.
            DateTime newEndOfDayForDayOfWeek = new DateTime(startSearchAt.Year, startSearchAt.Month, startSearchAt.Day).AddDays(1);
            DateTime timeOfDayForStart;
            DateTime timeOfDayForEnd;

            // With advanced settings, each weekday item's Tag is an object[] whose first two
            // entries hold the allowed start and end times, and only their hour, minute and second
            // are used. Without advanced settings the whole day is open, because MinValue gives
            // 00:00:00 and MaxValue gives 23:59:59.
            if (chkAdvancedSettings.Checked)
            {
                if (!lstViewDayOfWeek.Items[dayOfWeekIndex].Checked)
                {
                    aOutStart = DateTime.MinValue;
                    aOutEnd = DateTime.MinValue;
                    startSearchAt = newEndOfDayForDayOfWeek;
                    return false;
                }
                object[] tag = (object[])lstViewDayOfWeek.Items[dayOfWeekIndex].Tag;
                timeOfDayForStart = (DateTime)tag[0];
                timeOfDayForEnd = (DateTime)tag[1];
            }
            else
            {
                timeOfDayForStart = DateTime.MinValue;
                timeOfDayForEnd = DateTime.MaxValue;
            }
            // for the valid date, set the time that was given
            timeOfDayForStart = new DateTime(startSearchAt.Year, startSearchAt.Month, startSearchAt.Day, timeOfDayForStart.Hour, timeOfDayForStart.Minute, timeOfDayForStart.Second);
            // Both bounds now sit on the date of startSearchAt and keep only the clock times from
            // the band.
            timeOfDayForEnd = new DateTime(startSearchAt.Year, startSearchAt.Month, startSearchAt.Day, timeOfDayForEnd.Hour, timeOfDayForEnd.Minute, timeOfDayForEnd.Second);

            // An end at or before the search start leaves nothing today. For example, searching
            // from 12:15 against a band ending at 12:00 returns false and moves the start to the
            // next midnight.
            if (!(timeOfDayForEnd.CompareTo(startSearchAt) > 0))
            {
                aOutStart = DateTime.MinValue;
                aOutEnd = DateTime.MinValue;
                startSearchAt = new DateTime(startSearchAt.Year, startSearchAt.Month, startSearchAt.Day).AddDays(1);
                return false;
            }

            // if allowable start is earlier than 'start search', set allowable start here (otherwise, earlier appt may be found before desired)
            if (timeOfDayForStart.CompareTo(startSearchAt) < 0)
            {
                // The band start is clamped to the search start. For example, a band of 08:00 to
                // 12:00 searched from 09:20 yields 09:20 to 12:00.
                timeOfDayForStart = startSearchAt;
            }

            // Both bounds lie on the same date, and the start is before the end.
            aOutStart = timeOfDayForStart;
            aOutEnd = timeOfDayForEnd;
            return true;
        } // Search_getNextTimeBand


        /// <summary>
        /// Each preset writes the start and end editors together, so a band chosen here replaces
        /// any band entered earlier. The fixed date only makes each value a valid DateTime.
        /// </summary>
        void Search_morningToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            // 8:00 - 12:00
            var start = new DateTime(2000, 1, 1, 8, 0, 0);
            var end = new DateTime(2000, 1, 1, 12, 0, 0);
            udtStartTime.Value = start;
            udtEndTime.Value = end;
        } // Search_morningToolStripMenuItem_Click


        void Search_afternoonToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            // noon - 16:30
            var start = new DateTime(2000, 1, 1, 12, 0, 0);
            var end = new DateTime(2000, 1, 1, 16, 30, 0);
            udtStartTime.Value = start;
            udtEndTime.Value = end;
        } // Search_afternoonToolStripMenuItem_Click


        void Search_eveningToolStripMenuItem_Click(Object sender, EventArgs e)
        {
            // 16:30 - 22:00
            var start = new DateTime(2000, 1, 1, 16, 30, 0);
            var end = new DateTime(2000, 1, 1, 22, 0, 0);
            udtStartTime.Value = start;
            udtEndTime.Value = end;
        } // Search_eveningToolStripMenuItem_Click

        #endregion


        private Int32 ScheduleDaysInAdvance
        {
            get
            {
                // Returns the value of the first NumericUpDown named daysInAdvance in the parent
                // DataWindow's cached controls, and skips a control with that name but another
                // type. The decimal Value is cast to Int32, which drops any fraction (7.9 becomes
                // 7). The result is 0 when no such control exists.
                NumericUpDown UpDown = null;
                DataWindow parenWindow = ControlHelper.FindParentDataWindow(this);
                foreach (Control control in parenWindow.mControlsCached)
                {
                    if (String.Equals(control.Name, "daysInAdvance") && (control as NumericUpDown) != null)
                    {
                        UpDown = control as NumericUpDown;
                        break;
                    }
                }
                if (UpDown != null)
                {
                    return (Int32)UpDown.Value;
                }
                return 0;
            }
        }  // ScheduleDaysInAdvance


        private bool IgnoreResourcePriorites
        {
            get
            {
                // The first CheckBox named ignorePriorityCheckbox in the parent DataWindow's
                // cached controls decides the result. Without one, priorities are not ignored and
                // the result is false.
                DataWindow parenWindow = ControlHelper.FindParentDataWindow(this);
                foreach (Control control in parenWindow.mControlsCached)
                {
                    System.Windows.Forms.CheckBox ignoreCheckBox = control as System.Windows.Forms.CheckBox;
                    if (String.Equals(control.Name, "ignorePriorityCheckbox") && ignoreCheckBox != null)
                    {
                        if (log4netLogger.IsDebugEnabled)
                        {
                            log4netLogger.Debug(string.Format("ignore priority is {0}", ignoreCheckBox.Checked));
                        }
                        return ignoreCheckBox.Checked;
                    }
                }
                return false;
            }
        }  // IgnoreResourcePriorites


        #region Summary area methods

        /// <summary>
        /// Initializes the summary area.
        /// </summary>
        private void SummaryArea_Init()
        {
            // The search starts from the grid already held in mAltDataGrid, which is kept when no
            // qualifying grid is found.
            DataGrid dg = mAltDataGrid;

            // look for the data grid in that appear on the control (not its children)....
            foreach (Control cntrl in ControlHelper.GetControls(ccSummary.Parent))
            {
                // A qualifying grid sits beside ccSummary under the same parent and is bound to a
                // DataView whose table has the SPS code key column. The break leaves only the
                // column loop, so when several grids qualify, the last one scanned wins. A
                // DataSource that is not a DataView throws at the cast.
                if (cntrl as DataGrid != null)
                {
                    DataGrid tmpDG = (DataGrid)cntrl;
                    if (tmpDG.DataSource != null)
                    {
                        DataTable Table = ((DataView)tmpDG.DataSource).Table;
                        foreach (DataColumn Column in Table.Columns)
                        {
                            if (Column.ColumnName == Velneto.RISr2.Datastore.DSDetails.SPSDetail.SPS.SPS_CODE_KEYColumn.ColumnName)
                            {
                                dg = tmpDG;
                                break;
                            }
                        }
                    }
                }
            }

            // dg_DoubleClick falls back to mAltDataGrid when it is called with a null sender.
            mAltDataGrid = dg;
            if (dg != null)
            {
                // add event 
                if (dg != null)
                {
                    // Both the mouse and the plain double-click events are hooked, and the mouse
                    // handler only forwards to dg_DoubleClick.
                    EventHelper.RegisterEvent(dg, "MouseDoubleClick", new MouseEventHandler(dg_MouseDoubleClick));
                    EventHelper.RegisterEvent(dg, "DoubleClick", new EventHandler(dg_DoubleClick));
                }
            }

        }  // SummaryArea_Init


        /// <summary>
        /// appointment is selected in the appt summary area
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dg_DoubleClick(object sender, EventArgs e)
        {
            // A null sender means the call comes from code: the method resolves a grid and calls
            // itself with that grid. A grid sender selects the appointment that holds the SPS code
            // key of the grid's current row.
            DataWindow parentDataWindowTemp;
            // called from outside DataGrid
            if (sender == null)
            {
                // search for datagrid in controls
                foreach (Control cntrl in ControlHelper.GetControls(ccSummary))
                {
                    // The first DataGrid found inside ccSummary takes precedence over
                    // mAltDataGrid.
                    if (cntrl as DataGrid != null)
                    {
                        DataGrid dg = (DataGrid)cntrl;
                        dg_DoubleClick(dg, null);
                        return;
                    }
                }
                if (mAltDataGrid != null)
                {
                    DataView dgView = mAltDataGrid.DataSource as DataView;
                    // This path applies when the first row carries a series key and LastSeriesDate
                    // has been set. It selects the first active appointment on that date instead
                    // of matching by SPS code key, and it returns before the fallback below.
                    if (dgView != null && dgView.Count > 0 && dgView[0].Row["STUDY_SERIES_KEY"] != null && dgView[0].Row["STUDY_SERIES_KEY"] != DBNull.Value && LastSeriesDate.CompareTo(DateTime.MinValue) != 0)
                    {
                        foreach (Appointment Apt in ultraCalendarInfo1.Appointments)
                        {
                            if (Util_isActiveApt(Apt))
                            {
                                if (Apt.Day.Date.CompareTo(LastSeriesDate.Date) == 0)
                                {
                                    ultraCalendarInfo1.ActiveDay = Apt.Day;
                                    SelectApt(Apt);
                                    return;
                                }
                            }
                        }
                    }
                    // The fallback re-enters the method with a non-null sender, so the current row
                    // of the alternate grid is used.
                    dg_DoubleClick(mAltDataGrid, null);
                }
            }
            else// called from within datagrid
            {
                parentDataWindowTemp = ControlHelper.FindParentDataWindow(this);
                // return if nothing is selected
                DataGrid dg = (System.Windows.Forms.DataGrid)sender;
                if (dg.DataSource != null)
                {
                    // The CurrencyManager supplies the row the grid treats as current. An empty
                    // list leaves the selection unchanged.
                    CurrencyManager cm = dg.BindingContext[dg.DataSource] as CurrencyManager;
                    if (cm.Count > 0)
                    {
                        DataRow drow = ((cm.Current as DataRowView).Row);
                        // The current item must be a DataRowView. When its row is null, the first
                        // item in the list is used instead.
                        if (drow == null && cm.List.Count > 0)
                        {
                            drow = (cm.List[0] as DataRowView).Row;
                        }

                        // find apt for selected sps
                        if (drow != null)
                        {
                            // The key is read as a decimal to match the values kept in each
                            // appointment's StudyKeys.
                            SelectApt((decimal)drow[Velneto.RISr2.Datastore.DSDetails.SPSDetail.SPS.SPS_CODE_KEYColumn.ColumnName]);
                        }
                    }
                }
            }
        }  // dg_DoubleClick

 
        private void dg_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            dg_DoubleClick(sender, e);
        }  // dg_MouseDoubleClick


        private void SelectApt(decimal spsCodeKey)
        {
            // activeDate starts as the calendar's current day. If no active appointment holds the
            // key, the method only refreshes the modality list for that day.
            System.DateTime activeDate = ultraCalendarInfo1.ActiveDay.Date;
            foreach (Appointment a in ultraCalendarInfo1.Appointments)
            {
                if (Util_isActiveApt(a))
                {
                    // The first active appointment that lists the key wins, and the outer break at
                    // the end stops the scan.
                    if (a.StudyKeys.Contains(spsCodeKey))
                    {
                        activeDate = a.Day.Date; ;
                        // The AfterActiveDayChanged handler is called directly, with a null sender
                        // and the appointment's day.
                        CalendarEvents_ultraCalendarInfo1_AfterActiveDayChanged(null, new Infragistics.Win.UltraWinSchedule.AfterActiveDayChangedEventArgs(a.Day));
                        // Building a DateTime from the ticks of a TimeSpan puts the clock time on
                        // 0001-01-01. This drops the appointment's own date, so only hours and
                        // minutes are compared with the slot start times.
                        var aptEndTime = new System.DateTime(new System.TimeSpan(a.EndDateTime.Hour, a.EndDateTime.Minute, 0).Ticks);

                        // The first scroll target is the first slot that starts more than 10
                        // minutes after the appointment ends. For example, an end of 10:30 with
                        // 15-minute slots picks the 10:45 slot.
                        foreach (TimeSlot timeslot in calTimeSlots.TimeSlots)
                        {
                            // time slots C# use in scrolling to a certain time is glitchy, does not scroll to the right hour so adding some extra adjustment
                            if (aptEndTime.Subtract(timeslot.StartTime).TotalMinutes < -10)
                            {
                                timeslot.EnsureVisible(false);
                                break;
                            }
                        }

                        var aptStartTime = new System.DateTime(new System.TimeSpan(a.StartDateTime.Hour, a.StartDateTime.Minute, 0).Ticks);
                        // The second target is the first slot that starts less than an hour before
                        // the appointment starts. For example, a start of 10:00 with 15-minute
                        // slots picks 09:15. This scroll runs after the end-time scroll.
                        foreach (TimeSlot timeslot in calTimeSlots.TimeSlots)
                        {
                            // time slots C# use in scrolling to a certain time is glitchy, does not scroll to the right hour so adding some extra adjustment
                            if (aptStartTime.Subtract(timeslot.StartTime).TotalMinutes < 60)
                            {
                                timeslot.EnsureVisible(false);
                                break;
                            }
                        }

                        break;
                    }
                }
            }
            try
            {
                //update modalities 
                List<string> modalityKeys = Modalities_getListOfValidModalities();

                // Unavailable modalities are hidden for activeDate unless chkShowUnavailable is
                // checked. Any exception here is caught and dropped, so the selection still
                // completes.
                if (!chkShowUnavailable.Checked)
                {
                    HideUnAvaiableModalities(modalityKeys, activeDate);
                }
                else
                {
                    ShowUnAvaiableModalities(modalityKeys, activeDate);
                }
            }
            catch
            {
            }
        }  // SelectApt


        private void SelectApt(Appointment a)
        {
            // This overload scrolls and refreshes in the same way for one given appointment. An
            // inactive appointment skips the day change and the scrolling, but still refreshes the
            // modalities for the current active day.
            System.DateTime activeDate = ultraCalendarInfo1.ActiveDay.Date;
            if (Util_isActiveApt(a))
            {
                activeDate = a.Day.Date; ;
                CalendarEvents_ultraCalendarInfo1_AfterActiveDayChanged(null, new Infragistics.Win.UltraWinSchedule.AfterActiveDayChangedEventArgs(a.Day));
                var aptEndTime = new System.DateTime(new System.TimeSpan(a.EndDateTime.Hour, a.EndDateTime.Minute, 0).Ticks);

                foreach (TimeSlot timeslot in calTimeSlots.TimeSlots)
                {
                    // time slots C# use in scrolling to a certain time is glitchy, does not scroll to the right hour so adding some extra adjustment
                    if (aptEndTime.Subtract(timeslot.StartTime).TotalMinutes < -10)
                    {
                        timeslot.EnsureVisible(false);
                        break;
                    }
                }

                var aptStartTime = new System.DateTime(new System.TimeSpan(a.StartDateTime.Hour, a.StartDateTime.Minute, 0).Ticks);
                foreach (TimeSlot timeslot in calTimeSlots.TimeSlots)
                {
                    // time slots C# use in scrolling to a certain time is glitchy, does not scroll to the right hour so adding some extra adjustment
                    if (aptStartTime.Subtract(timeslot.StartTime).TotalMinutes < 60)
                    {
                        timeslot.EnsureVisible(false);
                        break;
                    }
                }
            }
            // As in the key-based overload, failures in the modality refresh are ignored.
            try
            {
                //update modalities
                List<string> modalityKeys = Modalities_getListOfValidModalities();

                if (!chkShowUnavailable.Checked)
                {
                    HideUnAvaiableModalities(modalityKeys, activeDate);
                }
                else
                {
                    ShowUnAvaiableModalities(modalityKeys, activeDate);
                }
            }
            catch
            {
            }
        } // SelectApt

        #endregion Summary area methods


        #region UltraSchedule Appointment methods


        private String UpdateAptDescription(Appointment a)
        {
            // The method returns tooltip text and has side effects. It resets the appointment's
            // subject and colours, writes its time, duration and modality into matching SPS rows,
            // and reruns validation. It then refreshes the waiting-room text. Inactive or
            // unassigned appointments return an empty string, and none of this happens.
            if (!Util_isActiveApt(a) || a.Owner.IsUnassigned)
            {
                return "";
            }

            String title = "";
            String aptSubject = "";

            //  create title to show on mouse over tooltip
            string strDate = a.StartDateTime.ToString("ddd, dd MMM yyyy") + " at " + UCSchedHelpers.GetFormattedAppointmentTime(a, false);
            TimeSpan duration = a.EndDateTime.Subtract(a.StartDateTime);
            int minutes = (int)duration.TotalMinutes;
            if (OneToN == true)
            {
                // Double spaces are removed, and each line break becomes a closing quote followed
                // by " in ". An owner named CT1, then a line break, then Room A, therefore gives
                // 'CT1' in Room A for 30 min.
                strDate = strDate + " '" + a.Owner.Name.Replace("  ", "").Replace("\n", "' in ").Trim()
                         + " for " + minutes.ToString() + " min.";
            }
            else
            {
                // When OneToN is false, the text of the owner's Tag follows a run of spaces, so
                // Tag must be set.
                strDate = strDate + " '" + a.Owner.Name.Replace("  ", "").Replace("\n", "' in ").Trim()
                    + " for " + minutes.ToString() + " min.                                                                "
                                + a.Owner.Tag.ToString();
            }

            // With a null StudyKeys, the subject counts the studies for the owner's key parsed as
            // a decimal. More than one key gives a count. Exactly one key gives that SPS code's
            // description, so a non-null StudyKeys must hold at least one key.
            if (a.StudyKeys == null)
            {
                aptSubject = GetStudiesForModality((decimal.Parse(a.Owner.Key.ToString()))).Count + " " + Velneto.RISr2.r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("procedures");
            }
            else if (a.StudyKeys.Count > 1)
            {
                aptSubject = a.StudyKeys.Count + " " + Velneto.RISr2.r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("Studies");
            }
            else
            {
                SPSCodes.SPS_CODERow SPSrow = ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY((decimal)a.StudyKeys[0]);
                aptSubject = SPSrow.DESCRIPTION;
            }

            // The subject follows the translated pattern using the system time format, for example
            // 09:00 for 30 min (Chest X-ray).
            title = string.Format(Velneto.RISr2.r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("{0} for {1} min ({2})."), a.StartDateTime.ToString(Velneto.RISr2.r2Common.Utils.DateTimeUtil.GetSystemTimeFormatString()), minutes.ToString(), aptSubject);

            // The description and colours are reset on every call, which overwrites any earlier
            // styling.
            a.Subject = title;
            a.Description = "";
            a.BarColor = mActiveItemGoodBarColor;
            a.BGColor = Color.White;

            if (a.StudyKeys != null)
            {
                decimal spsCodeKey;
                for (int i = 0; i < a.StudyKeys.Count; i++)
                {
                    spsCodeKey = (decimal)a.StudyKeys[i];
                    String strSeriesID = "";
                    // An empty seriesSequenceID matches only rows with no series. Any other value
                    // matches rows with that series or with none.
                    if (a.seriesSequenceID == "")
                    {
                        strSeriesID = " IS NULL" ;
                    }
                    else
                    {
                        strSeriesID = " = " + a.seriesSequenceID;
                    }
                    DataRow[] rows = mSpsDetail.Tables[TableSPSSummary.TableName].Select(mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + spsCodeKey + " AND ("
                        + mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + strSeriesID + " OR " + mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + " IS NULL )");
                    if (rows == null || rows.Length == 0)
                    {
                        continue;
                    }
                    //rows is collection of rows associated with Locally, edited  appointment's SPSCodeKey 
                    foreach (DataRow row in rows)
                    {
                        String aptTimeStamp = Velneto.RISr2.r2Common.Utils.DateTimeUtil.GetSystemTimeFormatString();

                        var aptStartDate = new DateTimeObj(a.StartDateTime);

                        // Values are assigned only when they differ from what the row already
                        // holds.
                        if (!aptStartDate.Equals(row["START_DATETIME"]))
                        {
                            row["START_DATETIME"] = aptStartDate;
                        }

                        TimeSpan actualDuration = a.EndDateTime.Subtract(a.StartDateTime);
                        if (!((decimal)actualDuration.TotalMinutes).ToString().Equals(row["DURATION"]))
                        {
                            // In modifier mode, the change in length goes into DURATION_MODIFIER.
                            // For example, a stored DURATION of 30 and modifier of 0, stretched to
                            // 45 in the calendar, becomes modifier 15 and DURATION 45, with the
                            // end reset to start plus 45 minutes.
                            if (!mOnlyChangeDurationModifier)
                            {
                                row["DURATION"] = (decimal)actualDuration.TotalMinutes;
                            }
                            else
                            {
                                decimal currentDurationInCalendar = (decimal)actualDuration.TotalMinutes;
                                decimal DifferenceDurtion = ((decimal)actualDuration.TotalMinutes) - decimal.Parse(row["DURATION"].ToString());

                                decimal Duartion_Modifierborder = decimal.Parse(row["DURATION_MODIFIER"].ToString()) + DifferenceDurtion;
                                row["DURATION_MODIFIER"] = Duartion_Modifierborder;

                                row["DURATION"] = currentDurationInCalendar;
                                // int.Parse needs the stored duration to print as a whole number,
                                // so the end is rebuilt from whole minutes.
                                actualDuration = new System.TimeSpan(0, int.Parse(row["DURATION"].ToString()), 0);
                                a.EndDateTime = a.StartDateTime.Add(actualDuration);

                            }

                        }

                        // MODALITY_KEY follows the appointment's owner, so moving the appointment
                        // to another resource changes the row's modality.
                        if (!GetModalityByOwner(a.Owner).Equals(row["MODALITY_KEY"]))
                        {
                            row["MODALITY_KEY"] = decimal.Parse(GetModalityByOwner(a.Owner).ToString());
                        }

                        // Set the booking status
                        Byte[] curStatusColour = row[TableSPSSummary.ColName_BOOKINGStatus_Image] as Byte[];
                        Byte[] newStatusColour = TypeHelper.ImageToBytes(Properties.Resources.green);
                        // Only byte lengths are compared, so a different image with the same
                        // length is not replaced.
                        if (curStatusColour == null || curStatusColour.Length != newStatusColour.Length)
                        {
                            row[TableSPSSummary.ColName_BOOKINGStatus_Image] = newStatusColour;
                        }
                    }
                }
            }

            if (runValidation)
            {
                ValidateWhatWeHaveAsync();
            }

            DataWindow parenWindow = ControlHelper.FindParentDataWindow(this);

            parenWindow.FireChangesMadeEvent(this);

            // The order matters. The parent is first told about the changes, then IsValid runs,
            // and the parent's full validation reruns only if that changed whether the error label
            // is shown.
            bool wasShowingError = lblError.Visible;

            IsValid();

            if (wasShowingError != lblError.Visible)
            {
                DataWindow dw = ControlHelper.FindParentDataWindow(this);
                dw.DoValidation();
            }

            UpdateAppointmentWattingRoomDisplay();

            // The tooltip text is returned, not the Subject set above.
            return strDate;
        }  // UpdateAptDescription

        
        private void UpdateAppointmentWattingRoomDisplay()
        {
            //This method updates wattingroom display information

            if (HideCalendar)
            {
                // This runs only when HideCalendar is set. The waiting-room lookup is reloaded by
                // its DataSetName on every call, so dsWaitingRoom must already be assigned, and
                // the summary text is rebuilt from scratch.
                dsWaitingRoom = (WaitingRoom)RISDataStore.getInstance().getLookupTable(dsWaitingRoom.DataSetName);
                rtScheduleSummary.Text = "";
                // All SPS rows are taken, sorted by SCHEDULED_ON_DATE, and rows without a modality
                // key are skipped.
                DataRow[] drAptInSchedule = mSpsDetail.SPS.Select("", mSpsDetail.SPS.SCHEDULED_ON_DATEColumn.ColumnName);
                foreach (var aptInSchedule in drAptInSchedule)
                {
                    if (aptInSchedule[mSpsDetail.SPS.MODALITY_KEYColumn.ColumnName] != DBNull.Value && aptInSchedule[mSpsDetail.SPS.MODALITY_KEYColumn.ColumnName].ToString() != "")
                    {
                        Modality.MODALITYRow Mrow = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY((decimal)aptInSchedule[mSpsDetail.SPS.MODALITY_KEYColumn.ColumnName]);
                        string waitingRoom = "";

                        // The location defaults to the modality's AE_TITLE. It is replaced by the
                        // waiting-room name only when that room is found and its ACTIVE value is
                        // Y.
                        waitingRoom = Mrow.AE_TITLE;

                        if (!Mrow.IsWAITING_ROOM_KEYNull())
                        {
                            WaitingRoom.WAITING_ROOMRow wrow = dsWaitingRoom.WAITING_ROOM.FindByWAITING_ROOM_KEY(Mrow.WAITING_ROOM_KEY);
                            if (wrow != null && wrow.ACTIVE == "Y")
                            {
                                waitingRoom = wrow.NAME.ToString();
                            }
                        }

                        SPSCodes.SPS_CODERow Srow = ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY((decimal)aptInSchedule[mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName]);
                        string text = Velneto.RISr2.r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("Your study {0} has been scheduled at {1} in {2}");
                        // Each scheduled study adds one line ending in CRLF, with its start shown
                        // in the culture's short date pattern plus the system time format.
                        rtScheduleSummary.Text += string.Format(text, Srow.DESCRIPTION, ((DateTime)(aptInSchedule[mSpsDetail.SPS.START_DATETIMEColumn.ColumnName])).ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + Velneto.RISr2.r2Common.Utils.DateTimeUtil.GetSystemTimeFormatString()), waitingRoom) + "\r\n";
                    }
                }
            }
        }  // UpdateAppointmentWattingRoomDisplay

        #endregion UltraSchedule Appointment methods


        #region Utility methods

        /// <summary>
        /// Populate the ScheduleExceptionsByModality collection for the modality_key
        /// </summary>
        /// <param name="modalityKey"></param>
        protected void PopulateListOfScheduleExceptions(decimal modalityKey)
        {
            try
            {
                ScheduleException scheduleExceptionLookup = (ScheduleException)Velneto.RISr2.Datastore.RISDataStore.getInstance().getLookupTable("ScheduleException");
                // The method fills a three-level cache: modality key, then schedule scheme key,
                // then SPS code key, then a list of DateSpans. Existing levels and lists are
                // reused and appended to, and they are never cleared here.
                if (!ScheduleExceptionsByModality.ContainsKey(modalityKey))
                {
                    ScheduleExceptionsByModality.Add(modalityKey, new Dictionary<decimal, Dictionary<decimal, List<DateSpan>>>());

                }
                Dictionary<decimal, Dictionary<decimal, List<DateSpan>>> ScheduleExceptions2 = ScheduleExceptionsByModality[modalityKey]; // scheme key to SPS to list
                // Exceptions for this modality are taken when they have the current
                // ModalityScheduleGroupKey or no group at all.
                ScheduleException.SCHEDULE_EXCEPTIONRow[] ScheduleExceptions = (ScheduleException.SCHEDULE_EXCEPTIONRow[])scheduleExceptionLookup.SCHEDULE_EXCEPTION.Select(
                    string.Format("modality = '{0}' and (schedule_group_key = '{1}' or schedule_group_key is null)", modalityKey, SchedulingSettingsState.ModalityScheduleGroupKey));
                foreach (ScheduleException.SCHEDULE_EXCEPTIONRow se in ScheduleExceptions)
                {
                    if (!ScheduleExceptions2.ContainsKey(se.SCHEDULE_SCHEME_KEY)) ScheduleExceptions2.Add(se.SCHEDULE_SCHEME_KEY, new Dictionary<decimal, List<DateSpan>>());
                    Dictionary<decimal, List<DateSpan>> ScheduleExceptions3 = ScheduleExceptions2[se.SCHEDULE_SCHEME_KEY];
                    DateTime exceptionDate = se.EXCEPTION_DATE;
                    decimal SPSCodeKey = se.SPS_CODE_KEY;
                    if (!ScheduleExceptions3.ContainsKey(SPSCodeKey)) ScheduleExceptions3.Add(SPSCodeKey, new List<DateSpan>());
                    List<DateSpan> listDateSpan = ScheduleExceptions3[SPSCodeKey];
                    ScheduleException.SCHEDULE_EXCEPTION_ITEMRow[] items = (ScheduleException.SCHEDULE_EXCEPTION_ITEMRow[])scheduleExceptionLookup.SCHEDULE_EXCEPTION_ITEM.Select(String.Format("schedule_exception_key = '{0}'", se.SCHEDULE_EXCEPTION_KEY));
                    foreach (ScheduleException.SCHEDULE_EXCEPTION_ITEMRow item in items)
                    {
                        // Each item's from and to times are placed on the exception's date. The
                        // resulting span is tagged with the colour of its availability indicator,
                        // which readers of the cache take from Tag.
                        DateTime start = new DateTime(exceptionDate.Year, exceptionDate.Month, exceptionDate.Day, item.FROM_TIME.Hour, item.FROM_TIME.Minute, item.FROM_TIME.Second);
                        DateTime end = new DateTime(exceptionDate.Year, exceptionDate.Month, exceptionDate.Day, item.TO_TIME.Hour, item.TO_TIME.Minute, item.TO_TIME.Second);
                        DateSpan date = new DateSpan(start, end);
                        Color color = GetColorByIndicatorKey(item.AVAILABILITY_INDICATOR_KEY);
                        date.Tag = color;
                        listDateSpan.Add(date);
                    }
                }
            }
            catch
            {
                // On any failure, the modality key is written to debug output, and spans added
                // before the failure stay in the cache.
                Velneto.RISr2.r2Lib.util.VSDebug.WriteLine(modalityKey.ToString());
            }
        } // PopulateListOfScheduleExceptions


        private Color calTimeSlots_SetupBackgroundColor(object sender, string modalityKey, DateTime timeOfDay, out DateTime endOfColor)
        {
            // The three-argument overload supplies the colour. The out value is the endOfColor
            // field unless timeOfDay is past it, in which case it is 23:59:59 on the day of
            // timeOfDay. For example, a field of 12:00 and a time of 14:00 give 23:59:59 that day.
            Color result = calTimeSlots_SetupBackgroundColor(sender, modalityKey, timeOfDay);

            if (timeOfDay.CompareTo(this.endOfColor) > 0)
            {
                endOfColor = new DateTime(timeOfDay.Year, timeOfDay.Month, timeOfDay.Day, 23, 59, 59);
            }
            else
            {
                endOfColor = this.endOfColor;
            }
            return result;
        } // calTimeSlots_SetupBackgroundColor

        #endregion


        public string prevColourExcpetionString
        {
            get
            {
                return _prevColourExcpetionString;
            }
            set
            {
                _prevColourExcpetionString = value;
            }
        }
    }
}
