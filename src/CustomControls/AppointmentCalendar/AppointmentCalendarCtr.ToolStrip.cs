/*
 * Event handlers for the appointment calendar control's toolstrip, side panel and context menu,
 * plus a few helpers they share. Previous, Next and the date picker do not change the calendar's
 * active day at once: they store a pending date, or start a fresh timer, and the timer's tick
 * applies the date. Repeated clicks therefore add up to a single move. Zoom handlers store the
 * chosen level in _zoomInLevel so the zoom button can toggle back to it. Resetting a study's
 * duration recomputes it from the SPS rows of the same room in start order. Two static events pass
 * edit and schedule-change notices to whatever has subscribed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Data.OleDb;
using System.Windows.Forms;

using Velneto.RISr2.Datastore.WebReference;
using static Velneto.RISr2.Datastore.WebReference.SPSDetail;

using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Utils;

using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinSchedule;
using Day = Infragistics.Win.UltraWinSchedule.Day;

using Velneto.RISr2.Configuration;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.Helpers;

#pragma warning disable 108,114

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
    {


        #region Resize together event
        /// <summary>
        /// Centres the date label on the toolstrip. It sums the widths of the items before the
        /// label to find where the label starts, then makes the label twice as wide as the gap from
        /// that point to the strip's centre. Example: strip 800 wide with 250 of items before the
        /// label gives (400 - 250) * 2 = 300, so the label spans 250 to 550 and is centred at 400.
        /// The filler takes the width that is left over.
        /// </summary>
        private void toolStrip1_SizeChanged(object sender, EventArgs e)
        {
            int totalWidth = toolStrip1.Size.Width;
            int widthSoFar = 0;
            int indexBeforeMiddle = 0;

            // Both widths are zeroed first so the loop's total counts only the other items and
            // does not depend on the previous layout.
            toolStripLblDateCentered.Width = 0;
            toolStripFiller.Width = 0;

            foreach (ToolStripItem item in toolStrip1.Items)
            {
                // If no item has this name, indexBeforeMiddle stays 0 and the label is sized as if
                // it started at the left edge.
                if (item.Name == "toolStripLblDateCentered")
                    indexBeforeMiddle = widthSoFar;

                widthSoFar += item.Width;
            }
            toolStripLblDateCentered.Width = ((totalWidth / 2) - indexBeforeMiddle) * 2;
            // widthSoFar counts the label at zero width, so its new width is added back here.
            // Example: 800 wide, other items totalling 400, label 300 gives a filler of 800 - 700
            // - 5 = 95.
            toolStripFiller.Width = totalWidth - (widthSoFar + toolStripLblDateCentered.Width) - 5; // this the the -5 is a hack to not get the item to wrap
        }

        #endregion


        #region Event handlers for calendar side panel
        /// <summary>
        /// This event is called to apply which ever data you have in the rooms start/times to all dates
        /// of the week.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApplyToWeek_Click(object sender, EventArgs e)
        {
            // Empty time pickers are filled with the configured start and end of the working day,
            // converted to local time.
            if (udtStartTime.Value == null)
            {
                udtStartTime.Value = DateTimeUtil.ConvertToLocalTime(GUIConfiguration.getInstance().DefaultStartOfWorkDayTime.ToString());
            }
            if (udtEndTime.Value == null)
            {
                udtEndTime.Value = DateTimeUtil.ConvertToLocalTime(GUIConfiguration.getInstance().DefaultEndOfWorkDayTime.ToString());
            }

            // The times in effect when the button was pressed are captured here and written back
            // for each day inside the loop.
            DateTime newStartTime = (DateTime)udtStartTime.Value;
            DateTime newEndTime = (DateTime)udtEndTime.Value;

            // At least one day must be selected; with none selected, SelectedIndices[0] throws.
            int currentPosition = lstViewDayOfWeek.SelectedIndices[0];

            // Each day is selected in turn, and the captured times are written into the pickers
            // while it is selected. Items whose Tag is null are selected but get no times written.
            foreach (ListViewItem t in lstViewDayOfWeek.Items)
            { 
                t.Selected = true;
                Object[] days = (Object[])t.Tag;
                if (days != null)
                {

                    udtStartTime.Value = newStartTime;
                    udtEndTime.Value = newEndTime;
                }
            }
            // Puts focus and selection back on the day that was selected when the button was
            // pressed.
            lstViewDayOfWeek.Items[currentPosition].Focused = true;
            lstViewDayOfWeek.Items[currentPosition].Selected = true;
        }
        #endregion

        #region Event handlers for toolstrip buttons
        /// <summary>
        /// This event button will
        /// toggle the calendar between compact mode and complete mode.
        /// Complete: shows scheduled times on left side of calendar
        /// Compact:  shows scheduled times on appointment rectangle.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripbtnDetails_Click(object sender, EventArgs e)
        {
            // The loading flag stays set while appointments are removed, and the finally block
            // clears it even if removal throws.
            LoadApts_mBlnLoading = true;
            try
            {
                ArrayList aptsToBeRemoved = new ArrayList();

                // Every appointment for which Util_isActiveApt returns false is collected for
                // removal.
                foreach (Appointment appointment in ultraCalendarInfo1.Appointments)
                {
                    if (!Util_isActiveApt(appointment))
                        aptsToBeRemoved.Add(appointment);
                }

                //We need to put these objects in a temporary array since the collection will change if we use the object
                //directly through the calendar's collection
                foreach (Appointment appointment in aptsToBeRemoved)
                {
                    ultraCalendarInfo1.Appointments.Remove(appointment);
                    appointment.Dispose();
                }

                // Nothing is left recorded as loaded, and the cached SPS data is dropped, before
                // the active-day handler runs again below.
                LoadApts_mLstDatesLoaded.Clear();
                LoadAptsOverview_mLstDatesLoaded.Clear();
                LoadApts_CurrentLoadedSPSAppointmentData = null;
            }
            finally
            {
                LoadApts_mBlnLoading = false;
            }

            // The details flag is flipped before the active-day handler is called, so the handler
            // works in the new mode.
            AfterActiveDayChangedEventArgs args = new AfterActiveDayChangedEventArgs(ultraCalendarInfo1.ActiveDay);

            mBlnShowDetails = !mBlnShowDetails;
            CalendarEvents_ultraCalendarInfo1_AfterActiveDayChanged(null, args);

            // The button text names the action the next click will take.
            if (mBlnShowDetails)
            {
                toolStripbtnDetails.Text = GUIIntercept.ApplyTranslation("Hide Details");
            }
            else
            {
                toolStripbtnDetails.Text = GUIIntercept.ApplyTranslation("Show Details");
            }

            toolStrip1_SizeChanged(null, null);//this calls a resize event not captured by an resize event

            loadAvailabilityOwners();
        }

        /// <summary>
        /// Starts from the first day shown in month view, or from the pending delayed date if a
        /// navigation is waiting. It then steps forward one day at a time until it reaches the 1st.
        /// Example: a view starting on 28 January returns 1 February; a start that is already the
        /// 1st is returned unchanged.
        /// </summary>
        private DateTime getFirstDayOfMonth()
        {
            DateTime lastVisableDay = ultraMonthViewSingle1.FirstVisibleDay.Date;

            if (delayedDate != DateTime.MinValue)
                lastVisableDay = delayedDate;

            while (lastVisableDay.Day != 1)
                lastVisableDay = lastVisableDay.AddDays(1);

            return lastVisableDay;
        }

        private void OurMounthViewScroll(DateTime month)
        {
            ultraMonthViewSingle1.ScrollDayIntoView(month);
        }

        /// <summary>
        /// DateTime.MinValue in delayedDate means no navigation is pending, and the getter then
        /// returns the active day. Previous and Next read this getter and add to it, so two Next
        /// clicks before the timer fires move from the 10th to the 12th.
        /// </summary>
        private DateTime DelayedDate
        {
            get
            {
                if (delayedDate == DateTime.MinValue)
                    return ultraCalendarInfo1.ActiveDay.Date;
                return delayedDate;
            }
            set
            {
                // The toolstrip label is refreshed at once, so it shows the target date before the
                // timer applies it.
                delayedDate = value;
                RefreshToolStripLableDate();
            }
        }

        /// <summary>
        /// Applies the pending date when the navigation timer fires. The timer is disabled first so
        /// it acts only once. The pending date is cleared before use, so DelayedDate falls back to
        /// the active day afterwards.
        /// </summary>
        private void tmrDelatedNextPervDaySet_Tick(object sender, EventArgs e)
        {
            tmrDelatedNextPervDaySet.Enabled = false;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                DateTime activeDay = delayedDate;
                delayedDate = DateTime.MinValue;
                // In month view the month is scrolled into view and the active-day handler is
                // called directly. Other views set ActiveDay and may scroll to the start of the
                // working day.
                if (mBlnView == "Month")
                {
                    ultraMonthViewSingle1.ScrollDayIntoView(activeDay);
                    CalendarEvents_ultraCalendarInfo1_AfterActiveDayChanged(null, null);
                }
                else

                {
                    Day day = ultraCalendarInfo1.GetDay(activeDay, true);
                    ultraCalendarInfo1.ActiveDay = day;
                    if (GUIConfiguration.getInstance().CalendarScrollToStartWorkDayStartTime)
                        ScrollToDefaultWorkdayStartTime(day);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// For today the view scrolls to the current time. For any other day it scrolls to the
        /// configured start of the working day.
        /// </summary>
        private void ScrollToDefaultWorkdayStartTime(Day d)
        {
            DateTime day = d.Date;
            if (day.Equals(System.DateTime.Now.Date))
            {
                ScrollToTimeSlot(System.DateTime.Now);
                return;
            }

            string time = DateTimeUtil.ConvertToLocalTime(GUIConfiguration.getInstance().DefaultStartOfWorkDayTime.ToString());
            day = d.Date;
            // The date and time text is parsed with the culture's short date pattern followed by
            // the system time format. A configured time in any other format makes ParseExact throw
            // a FormatException.
            System.DateTime startOfDay = System.DateTime.ParseExact(day.ToShortDateString() + " " + time, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + DateTimeUtil.GetSystemTimeFormatString(), null);

            ScrollToTimeSlot(startOfDay);
        }

        /// <summary>
        /// Compares each slot's start with the same date at the target hour and minute, with
        /// seconds at zero. Only a slot starting on exactly that minute is scrolled into view.
        /// Example: with 15-minute slots, a target of 08:10 matches no slot and nothing scrolls.
        /// </summary>
        private void ScrollToTimeSlot(DateTime startOfDay)
        {
            
            foreach (TimeSlot timeSlot in calTimeSlots.TimeSlots)
            {
                DateTime slotStart = timeSlot.StartTime;
                if (slotStart.Equals(new DateTime(timeSlot.StartTime.Year, timeSlot.StartTime.Month, timeSlot.StartTime.Day,
                    startOfDay.Hour, startOfDay.Minute, 0)))
                {
                    timeSlot.EnsureVisible(true);
                    
                }
            }
        }

        /// <summary>
        /// Scroll back one day and fiter out modalities not available on that
        /// day.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripbtnPrevious_Click(object sender, EventArgs e)
        {
            // The pending timer is disposed and a new one created. This drops any tick left from
            // an earlier click and restarts the delay, and the new timer has only the one Tick
            // handler attached below.
            tmrDelatedNextPervDaySet.Dispose();
            tmrDelatedNextPervDaySet = new Timer();

            if (mBlnView == "Month")
            {
                // Month view moves to the 1st of the previous month.
                DelayedDate = getFirstDayOfMonth().AddMonths(-1);
            }
            else
            {
                
                // The date moves back one day, and rooms are filtered for the new date now, ahead
                // of the timer that changes the active day.
                DelayedDate = DelayedDate.AddDays(-1);
                List<string> lstValidModalities = Modalities_getListOfValidModalities();

                if (!chkShowUnavailable.Checked)
                    HideUnAvaiableModalities((List<string>)lstValidModalities, DelayedDate);
                else
                    ShowUnAvaiableModalities((List<string>)lstValidModalities, DelayedDate);

            }
            // Previous waits 500 ms before the tick; Next uses 300 ms.
            tmrDelatedNextPervDaySet.Interval = 500;
            tmrDelatedNextPervDaySet.Tick += new EventHandler(tmrDelatedNextPervDaySet_Tick);
            tmrDelatedNextPervDaySet.Enabled = true;
            tmrDelatedNextPervDaySet.Start();
        }


        /// <summary>
        /// Scroll fowards one day and fiter out modalities not available on that
        /// day.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripbtnNext_Click(object sender, EventArgs e)
        {
            // Same restart of the timer as in Previous, so rapid clicks collapse into one date
            // change.
            tmrDelatedNextPervDaySet.Dispose();
            tmrDelatedNextPervDaySet = new Timer();

            if (mBlnView == "Month")
            {
                // Month view moves to the 1st of the next month.
                DelayedDate = getFirstDayOfMonth().AddMonths(1);                
            }
            else
            {
                // The date moves forward one day, and rooms are filtered for that date before the
                // timer applies it.
                DelayedDate = DelayedDate.AddDays(1);
                List<string> lstValidModalities = Modalities_getListOfValidModalities();

                if (!chkShowUnavailable.Checked)
                    HideUnAvaiableModalities((List<string>)lstValidModalities, DelayedDate);
                else
                    ShowUnAvaiableModalities((List<string>)lstValidModalities, DelayedDate);
            }

            tmrDelatedNextPervDaySet.Interval = 300;
            tmrDelatedNextPervDaySet.Tick += new EventHandler(tmrDelatedNextPervDaySet_Tick);
            tmrDelatedNextPervDaySet.Enabled = true;
            tmrDelatedNextPervDaySet.Start();
        }      

        private void ToolStripMnubtnZoomLvl1_Click(object sender, EventArgs e)
        {
            // The level is kept in _zoomInLevel so the zoom button can return to it; the other
            // level handlers work the same way.
            _zoomInLevel = 1;
            ZoomCalander(1);
        }

        private void ToolStripMnubtnZoomLvl2_Click(object sender, EventArgs e)
        {
            _zoomInLevel = 2;
            ZoomCalander(_zoomInLevel);
            
        }

        private void ToolStripMnubtnZoomLvl3_Click(object sender, EventArgs e)
        {
            _zoomInLevel = 3;
            ZoomCalander(_zoomInLevel);
        }

        private void ToolStripMnubtnZoomLvl4_Click(object sender, EventArgs e)
        {
            _zoomInLevel = 4;
            ZoomCalander(_zoomInLevel);
        }

        private void ToolStripMnubtnZoomLvl5_Click(object sender, EventArgs e)
        {
            _zoomInLevel = 5;
            ZoomCalander(_zoomInLevel);
        }

        /// <summary>
        /// Button zommed in and zommed out the calender.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripmnuZoom_ButtonClick(object sender, EventArgs e)
        {
            // When OneMinuteZoom reads 1, the button restores the last chosen level and shows the
            // zoom-out image. Otherwise it zooms to level 1 and shows the zoom-in image.
            if (calTimeSlots.OneMinuteZoom == 1)
            {
                toolStripmnuZoom.Image = Properties.Resources.ZoomOut;
                ZoomCalander(_zoomInLevel);
            }
            else
            {
                toolStripmnuZoom.Image = Properties.Resources.ZoomIn;
                ZoomCalander(1);
            }
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Checked means the advanced panel is open, so this branch closes it: panel2 takes the
            // parent's full width. In right-to-left layouts panel2 also moves to x = 0.
            if (toolStripbtnAdvanced.Checked)
            {
                toolStripbtnAdvanced.Text = GUIIntercept.ApplyTranslation("Expand");
                toolStripbtnAdvanced.ToolTipText = GUIIntercept.ApplyTranslation("Show Advanced Settings");

                panel2.Width = panel2.Parent.Width;
                if (UserPreferenceContainer.getInstance().RightToLeftSetting)
                {
                    panel2.Location = new Point(0, panel2.Location.Y);
                }

                
            }
            else
            {
                toolStripbtnAdvanced.Text = GUIIntercept.ApplyTranslation("Collapse");
                toolStripbtnAdvanced.ToolTipText = GUIIntercept.ApplyTranslation("Hide Advanced Settings");
                // Opening the panel narrows panel2 by 285 pixels. In right-to-left layouts panel2
                // moves 285 to the right and the side panel sits at x = 3; otherwise the side
                // panel sits 3 pixels past panel2's right edge.
                panel2.Width = panel2.Parent.Width - 285;

                if (UserPreferenceContainer.getInstance().RightToLeftSetting)
                {
                    panel2.Location = new Point(285, panel2.Location.Y);
                    uebHideShowModalities.Location = new Point(3, panel2.Location.Y);                    
                }
                else
                {
                    uebHideShowModalities.Location = new Point(panel2.Width + 3, panel2.Location.Y);
                }

                // While rooms are being hidden, the show-unavailable checkbox is visible only when
                // the user preference HideUnavailableModalites is set.
                if (HideUnavailableRooms)
                {
                    if (!UserPreferenceContainer.getInstance().HideUnavailableModalites)
                    {
                        chkShowUnavailable.Visible = false;                        
                    }else
                    {
                        if (!chkShowUnavailable.Visible)
                            chkShowUnavailable.Visible = true;
                    }
                }                
            }
            // The checked state is flipped last, so the branch above tests the state from before
            // the click.
            toolStripbtnAdvanced.Checked = !toolStripbtnAdvanced.Checked;
        }

        private void chkA0_CheckedChanged(object sender, EventArgs e)
        {
            // Each chkA handler below calls this one, so a change to any of those boxes clears the
            // month view data.
            ClearMonthViewData();
        }

        private void chkA1_CheckedChanged(object sender, EventArgs e)
        {
            chkA0_CheckedChanged(sender, e);
        }

        private void chkA2_CheckedChanged(object sender, EventArgs e)
        {
            chkA0_CheckedChanged(sender, e);
        }

        private void chkA3_CheckedChanged(object sender, EventArgs e)
        {
            chkA0_CheckedChanged(sender, e);
        }

        private void chkA4_CheckedChanged(object sender, EventArgs e)
        {
            chkA0_CheckedChanged(sender, e);
        }

        private void chkA5_CheckedChanged(object sender, EventArgs e)
        {
            chkA0_CheckedChanged(sender, e);
        }

        private void chkA6_CheckedChanged(object sender, EventArgs e)
        {
            chkA0_CheckedChanged(sender, e);
        }

        private void chkA7_CheckedChanged(object sender, EventArgs e)
        {
            chkA0_CheckedChanged(sender, e);
        }

        private void chkA8_CheckedChanged(object sender, EventArgs e)
        {
            chkA0_CheckedChanged(sender, e);
        }

        private void chkA9_CheckedChanged(object sender, EventArgs e)
        {
            chkA0_CheckedChanged(sender, e);
        }

        private void chkA10_CheckedChanged(object sender, EventArgs e)
        {
            chkA0_CheckedChanged(sender, e);
        }

        private void chkA11_CheckedChanged(object sender, EventArgs e)
        {
            chkA0_CheckedChanged(sender, e);
        }

        private void chkA12_CheckedChanged(object sender, EventArgs e)
        {
            chkA0_CheckedChanged(sender, e);
        }

        private void chkA13_CheckedChanged(object sender, EventArgs e)
        {
            chkA0_CheckedChanged(sender, e);
        }

        private void chkA14_CheckedChanged(object sender, EventArgs e)
        {
            chkA0_CheckedChanged(sender, e);
        }

        private void chkA15_CheckedChanged(object sender, EventArgs e)
        {
            chkA0_CheckedChanged(sender, e);
        }

        private void toolStripbtnCalendar_Click(object sender, System.EventArgs e)
        {            
            // The hidden date picker opens near the mouse, aligned with the top of the toolstrip.
            Point p = panel2.PointToClient(Control.MousePosition);
            // Value is set before the ValueChanged handler is attached below, so this assignment
            // does not count as a choice of date.
            dtPickerHiden.Value = (DateTime)ultraCalendarInfo1.ActiveDay.Date;
            dtPickerHiden.Location = new System.Drawing.Point(p.X + 70, toolStrip1.Top);

            DateTime timestampHolder = DateTime.MinValue;

            // Tag holds the time of the picker's last close, set in dtPickerHiden_AfterCloseUp.
            if (dtPickerHiden.Tag is DateTime)
            {
                timestampHolder = (DateTime)dtPickerHiden.Tag;
            }

            dtPickerHiden.TabStop = false;
            TimeSpan diffInMS = DateTime.Now.Subtract(timestampHolder);
            // The picker opens only if more than 100 ms have passed since it last closed, which
            // keeps the click that closed it from opening it again. Each handler is removed before
            // it is added, so repeated openings leave a single subscription.
            if (diffInMS.TotalMilliseconds > 100)
            {
                dtPickerHiden.DropDown();
                dtPickerHiden.ValueChanged -= dtPickerHiden_ValueChanged;
                dtPickerHiden.ValueChanged += dtPickerHiden_ValueChanged;

                dtPickerHiden.AfterCloseUp -= dtPickerHiden_AfterCloseUp;
                dtPickerHiden.AfterCloseUp += dtPickerHiden_AfterCloseUp;
            }
        }

        private void dtPickerHiden_ValueChanged(object sender, System.EventArgs e)
        {
            // Rooms are filtered for the new date at once. The active day changes only when the
            // 300 ms timer fires, and each new value restarts that timer.
            List<string> lstValidModalities = Modalities_getListOfValidModalities();
            DateTime newDate = (DateTime)((VelnetoDateTimePicker)sender).Value;
            if(!chkShowUnavailable.Checked)
                HideUnAvaiableModalities((List<string>)lstValidModalities, newDate);
            else               
                ShowUnAvaiableModalities((List<string>)lstValidModalities, newDate);

            if (tmrDelayMonthViewSummaryInfo != null)
            {
                // The month summary timer is stopped so it does not run while the date is
                // changing.
                tmrDelayMonthViewSummaryInfo.Enabled = false;
            }
            tmrDelayValueChangeEvent.Dispose();

            tmrDelayValueChangeEvent = new Timer();
            tmrDelayValueChangeEvent.Interval = 300;
            tmrDelayValueChangeEvent.Tick += new EventHandler(tmrDelayValueChangeEvent_Tick);
            tmrDelayValueChangeEvent.Enabled = true;
            tmrDelayValueChangeEvent.Start();

        }

        private void tmrDelayValueChangeEvent_Tick(object sender, EventArgs e)
        {
            // The timer is switched off so it fires once. The date is read from the picker, so the
            // last value chosen wins.
            tmrDelayValueChangeEvent.Enabled = false;
            Day day = ultraCalendarInfo1.GetDay((DateTime)dtPickerHiden.Value, true);

            ultraCalendarInfo1.ActiveDay = day;

            if (GUIConfiguration.getInstance().CalendarScrollToStartWorkDayStartTime)
                ScrollToDefaultWorkdayStartTime(day);
        }

        private void dtPickerHiden_AfterCloseUp(object sender, System.EventArgs e)
        {
            // If the left button is still down when the picker closes, a 50 ms timer calls this
            // method again with itself as sender. That timer keeps ticking while the button is
            // held and is disposed on the first tick after release. Every call, whether from the
            // picker or the timer, detaches the handlers, stamps Tag for the 100 ms check and
            // applies the date.
            if (Control.MouseButtons == MouseButtons.Left && !(sender is Timer))
            {
                Timer tmr = new Timer();
                tmr.Interval = 50;
                tmr.Tick += new EventHandler(dtPickerHiden_AfterCloseUp);
                tmr.Enabled = true;
                tmr.Start();
            }else if (Control.MouseButtons != MouseButtons.Left && sender is Timer)
            {
                ((Timer)sender).Dispose();
            }

            dtPickerHiden.AfterCloseUp -= dtPickerHiden_AfterCloseUp;
            dtPickerHiden.ValueChanged -= dtPickerHiden_ValueChanged;
            dtPickerHiden.Tag = DateTime.Now;

            tmrDelayValueChangeEvent_Tick(sender, e);
        }

        private void toolStripLblDateCentered_Click(object sender, EventArgs e)
        {
            // Clicking the date label opens the same picker as the calendar button.
            toolStripbtnCalendar_Click(null, null);
        }
        #endregion

        #region Context menu event handlers
        private void cmsZoomLvl1_Click(object sender, EventArgs e)
        {
            // Context-menu zoom works like the toolstrip zoom. Levels 3 and 5 also pass
            // ContextTimeSlot; levels 1, 2 and 4 do not.
            _zoomInLevel = 1;
            ZoomCalander(1);
        }

        private void cmsZoomLvl2_Click(object sender, EventArgs e)
        {
            _zoomInLevel = 2;
            ZoomCalander(_zoomInLevel);
        }

        private void cmsZoomLvl3_Click(object sender, EventArgs e)
        {
            _zoomInLevel = 3;
            ZoomCalander(_zoomInLevel, ContextTimeSlot);
        }

        private void cmsZoomLvl4_Click(object sender, EventArgs e)
        {
            _zoomInLevel = 4;
            ZoomCalander(_zoomInLevel);
        }

        private void cmsZoomLvl5_Click(object sender, EventArgs e)
        {
            _zoomInLevel = 5;
            ZoomCalander(_zoomInLevel, ContextTimeSlot);
        }

        /// <summary>
        /// Sets the duration modifier of the right-clicked study back to zero, then recomputes its
        /// duration. Sync is off while the row changes. The finally block restores the original
        /// sync setting and reloads the parent data window, even if an earlier step throws.
        /// </summary>
        private void cmsResetStudyDurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool origSyncSetting = DSCustomView.EnableSync;
            try
            {
                DSCustomView.EnableSync = false;

                // The filter uses the appointment's first study key. If no SPS row matches, the
                // array is empty and sps[0] throws, and the finally block still runs.
                SPSRow[] sps =
                (SPSRow[])mSpsDetail.SPS.Select(
                mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + this.ContextAppointment.StudyKeys[0]);
                if (sps != null)
                {
                    sps[0].DURATION_MODIFIER = 0;
                }

                DSCustomView.EnableSync = true;

                // prepTime starts at 0 and is passed by ref on every pass, so preparation time
                // carries over from one row to the next in start order.
                int prepTime = 0;

                String seqID = "";
                SPSCodes spsCodes = new SPSCodes();
                int modalityDuration = 0;
                // Only rows for this appointment's room that are not deleted and have both a start
                // time and a room are walked, ordered by start time.
                decimal modalityKey = this.GetModalityByOwner(this.ContextAppointment.Owner);
                IEnumerable<SPSRow> spsByModalityKeyOrderedByStartTime = (from SPSRow s in this.mSpsDetail.SPS
                                                                          where
                                                                              s.RowState != DataRowState.Deleted &&
                                                                              s.RowState != DataRowState.Deleted &&
                                                                              !(s.IsSTART_DATETIMENull()) &&
                                                                              !(s.IsMODALITY_KEYNull()) &&
                                                                              s.MODALITY_KEY == modalityKey
                                                                          orderby s.START_DATETIME
                                                                          select s).ToArray();

                Boolean isConsecutive = false;
                for (Int32 i = 0; i < spsByModalityKeyOrderedByStartTime.Count(); i++)
                {
                    var sps1 = spsByModalityKeyOrderedByStartTime.ElementAt(i);

                    seqID = (sps1.IsSERIES_SEQUENCE_IDNull() ? "" : sps1.SERIES_SEQUENCE_ID.ToString());
                    modalityDuration = this.GetDurationForStudyByModality(sps1.SPS_CODE_KEY, seqID, sps1.MODALITY_KEY);
                    
                    // A row counts as consecutive when it starts exactly at the previous row's
                    // start plus its DURATION in minutes. Example: a previous row at 09:00 with
                    // DURATION 30 makes a row at 09:30 consecutive and one at 09:45 not. The first
                    // row is never consecutive.
                    isConsecutive = i > 0 && sps1.START_DATETIME.Equals(spsByModalityKeyOrderedByStartTime.ElementAt(i - 1).START_DATETIME.AddMinutes((int)spsByModalityKeyOrderedByStartTime.ElementAt(i - 1).DURATION));

                    ProcedureCodePickerCtr.UpdateDurationAndPreparationTime(ref modalityDuration, ref prepTime, sps1.SPS_CODE_KEY, isConsecutive);
                    
                    // The loop stops after the target study, so modalityDuration holds that
                    // study's value. If the target is not among the walked rows, the value of the
                    // last row is kept.
                    if (sps1.SPS_ID == sps[0].SPS_ID)
                    {
                        break;
                    }

                }

                ContextAppointment.duration = modalityDuration;
                // mOnlyChangeDurationModifier is set only while the end time and description are
                // updated, and cleared straight after.
                mOnlyChangeDurationModifier = true;
                ContextAppointment.EndDateTime = ContextAppointment.StartDateTime.AddMinutes(ContextAppointment.duration);
                UpdateAptDescription(ContextAppointment);
                mOnlyChangeDurationModifier = false;
                AdjustDurations();


                ValidateWhatWeHaveAsync();
            }
            finally
            {
                DSCustomView.EnableSync = origSyncSetting;

                ControlHelper.FindParentDataWindow(this).LoadData();
            }
            
        }        

        #endregion

        #region Events handlers relayed from the parent form
        public delegate void EditAppointmentClickHandler(decimal spsID);

        /// <summary>
        /// The event is static, so subscribers receive edit clicks from every calendar instance.
        /// </summary>
        public static event EditAppointmentClickHandler EditAppointmentClick;

        private void editAppointmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The appointment comes from the Tag of the remove menu item. The event is raised only
            // when there is a subscriber and that Tag holds an Appointment.
            Appointment currApt = (cmsRemoveAppointmentToolStripMenuItem.Tag as Appointment);
            if (EditAppointmentClick != null && currApt != null)
                EditAppointmentClick(currApt.SPS_ID);
        }

        public static event EventHandler AfterScheduleChanged;


        public static void FireScheduleChanged()
        {
            // The datastore caches are cleared before the event is raised, so handlers that reload
            // read fresh data. Sender and arguments are null.
            RISDataStore.getInstance().clearSPSListCache();
            RISDataStore.getInstance().clearSignatureSummaryCache();
            if (AfterScheduleChanged != null)
                AfterScheduleChanged(null, null);
        }

        #endregion

        private void ultraExplorerBarContainerControl5_Resize(object sender, EventArgs e)
        {
            // The legend is kept 2 pixels wider than its container.
            legendCtr1.Size = new Size(this.ultraExplorerBarContainerControl5.Size.Width + 2, legendCtr1.Size.Height);
        }

        #region Sort resources
        private void sortByModalityTypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both sort items share one handler, which checks whichever item was clicked.
            sortByLocationRoomToolStripMenuItem_Click(sender, null);
        }

        private void sortByLocationRoomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Every item on the owning strip is unchecked and then the sender is checked, so
            // exactly one sort option stays checked. The sender must be a ToolStripMenuItem.
            foreach (ToolStripMenuItem item in sortByLocationRoomToolStripMenuItem.Owner.Items)
            {
                item.Checked = false;
            }
            ((ToolStripMenuItem)sender).Checked = true;

            DoFinalSort();
        }

        /// <summary>
        /// Get a list of modalities soted by the option selected in toolstrip.
        /// Two Options: Sort By Room location or Sort by Modality Type
        /// Sort By modality type uses the order of the modalities displayed in preferences window
        /// </summary>
        /// <returns></returns>
        private ArrayList GetSortedArrayOfModalities()
        {
            ArrayList modalitiesSortedByPriority = null;            
            // Priority order is used when the configuration enables study priorities and no
            // override is set. A null result falls back to sorting by room type.
            if (GUIConfiguration.getInstance().UseStudyModalityPriorities && !mOverrideSchedulingPriority)
            {
                modalitiesSortedByPriority = Modalities_GetModalitiesSortedByPriority();
            }
            if (modalitiesSortedByPriority == null)
            {
                Hashtable modTypes = Modalities_GetModalitesIndexedByType();
                ArrayList sortedModsList = Modalites_GetSortedByModalityType(modTypes);

                if (sortByLocationRoomToolStripMenuItem.Checked)
                {
                    List<KeyValuePair> ownerValues = new List<KeyValuePair>();
                    foreach (Owner o in sortedModsList)
                    {
                        // Each owner key must parse as a decimal, or decimal.Parse throws. The
                        // resulting order follows the KeyValuePair type's own comparison.
                        KeyValuePair kvp = new KeyValuePair(o, Velneto.RISr2.r2Common.Utils.DataSet.ModalityLocation.GetModalityLocationString(decimal.Parse(o.Key)));

                        ownerValues.Add(kvp);
                    }

                    ownerValues.Sort();

                    sortedModsList = new ArrayList();

                    foreach (KeyValuePair o in ownerValues)
                    {
                        sortedModsList.Add(o.Key);
                    }
                }

                return sortedModsList;
            }
            return modalitiesSortedByPriority;
            
        }

        /// <summary>
        /// Sorting of resources in calendar
        /// </summary>
        private void DoFinalSort()
        {
            ArrayList sortedModsList = GetSortedArrayOfModalities();            
            SortOwners(sortedModsList);
        }
        #endregion

        private void chkShowUnavailable_CheckedChanged(object sender, EventArgs e)
        {
            // The room list is rebuilt only while unavailable rooms are being hidden.
            if(HideUnavailableRooms)
                RefreshModalities();
        }

        /// <summary>
        /// Reset the scheduler to a state where pre selected modalities are visable
        /// if a modality is not in use it will be hidden if the show hidden modalities
        /// checkbox is not selected.
        /// </summary>
        private void RefreshModalities()
        {
            // Both branches refresh for the active day, then rebuild the list of visible
            // availability indicators.
            List<string> lstValidModalities = Modalities_getListOfValidModalities();
            if (chkShowUnavailable.Checked)
            {
                // Showing unavailable rooms rebuilds the room list and reloads the appointments
                // for the active day.
                CalledByStep1_LimitListOfModalitiesShown();
                LoadApts_mBlnLoading = true;
                CalledByStep1_LoadPrevApts(this.mSpsDetail);
                LoadApts_LoadDay(ultraCalendarInfo1.ActiveDay.Date);
                ShowUnAvaiableModalities((List<string>)lstValidModalities, ultraCalendarInfo1.ActiveDay.Date);
                LoadApts_mBlnLoading = false;
            }
            else
            {
                
                HideUnAvaiableModalities((List<string>)lstValidModalities, ultraCalendarInfo1.ActiveDay.Date);
            }
            PopulateListOfVisibleAvailabilityIndicators();
        }

        private decimal getSPSIDFromAppointment(Appointment appointment)
        {
            // Setting each 32-bit part to -1 fills all 96 bits; with the sign flag this is
            // decimal.MinValue, which is returned when no row matches.
            decimal spsKey = new decimal(-1, -1, -1, true, 0);
            decimal SPS_CODE_KEY = appointment.StudyKeys[0];

            String seqID = appointment.seriesSequenceID;
            String sequenceStr = "";
            // An empty sequence id matches rows whose sequence column IS NULL; any other value is
            // compared with =. Example: key 42 and sequence "" gives a filter of the form code-key
            // column = 42 AND sequence column IS NULL. The first matching row's SPS_ID is
            // returned.
            if (seqID == "")
            {
                sequenceStr = " IS NULL";
            }
            else
            {
                sequenceStr = " = " + seqID;
            }

            DataRow[] rows = mSpsDetail.Tables[TableSPSSummary.TableName].Select(
                 mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + SPS_CODE_KEY + " AND " + mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + sequenceStr);

            if (rows.Count<DataRow>() > 0)
                spsKey = (decimal)rows[0][TableSPSSummary.ColName_SPS_ID];

            return spsKey;
        }

        #region Keep the first visible time slot on resize
        private void calTimeSlots_Resize(object sender, EventArgs e)
        {
            // The first visible slot is recorded only while changed is true.
            if (changed == true)
            {
                mFirstTimeSlotBeforeResize = calTimeSlots.FirstVisibleTimeSlotIndexUnverified;
            }
        }


        private void calTimeSlots_SizeChanged(object sender, EventArgs e)
        {
            // int.MinValue means no index has been saved. If the view has scrolled above the saved
            // slot, changed is cleared and the saved slot is restored, so resize events during the
            // restore do not overwrite it. Once the saved index is showing again, changed is set
            // and later resizes record a new index.
            if (mFirstTimeSlotBeforeResize != int.MinValue)
            {
                if (calTimeSlots.FirstVisibleTimeSlot.Index < mFirstTimeSlotBeforeResize)
                {
                    changed = false;
                    calTimeSlots.FirstVisibleTimeSlot = calTimeSlots.TimeSlots[mFirstTimeSlotBeforeResize];
                }

                if (calTimeSlots.FirstVisibleTimeSlotIndexUnverified == mFirstTimeSlotBeforeResize)
                    changed = true;

            }
        }
        #endregion
    }
}
