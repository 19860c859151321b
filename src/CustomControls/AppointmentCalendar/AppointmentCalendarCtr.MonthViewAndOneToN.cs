/*
 * Drives the month, utilization and availability views of an appointment calendar, and builds the
 * owner columns of its day view. For the month view, a day's sorted unavailable spans become free
 * spans. These are painted as a strip with one pixel per minute, cut into four 6-hour bands and
 * cached per day on ultraMonthViewSingle1, and a note holds the total free minutes. Helpers split
 * appointment time into chunks of the day, compute chunk capacity from the visible owners and
 * format percentages. The view menu handlers share mBlnView and the toolbar width; each acts only
 * while its own item is unchecked, then reorders panels, toggles buttons and reruns the active-day
 * and size handlers. For the day view, SPS rows are matched to modality schedule rows and schedule
 * exceptions; isOneToN reports whether any modality maps to more than one template, and
 * HandleOneToNTemplate rebuilds the calendar owners, one per modality and template key, before
 * loading the active day.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Day = Infragistics.Win.UltraWinSchedule.Day;
using MonthViewSingle = Infragistics.Win.UltraWinSchedule.MonthViewSingle;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Logging;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
    {
        /// <summary>
        /// Replaces the cached availability picture for one day and adds a note with that day's
        /// free minutes. lstOfUnavailable must be sorted by Start, because GetAvailalbe walks it in
        /// order. Spans shorter than 3 minutes have already been dropped from the free list, so
        /// they are neither drawn nor counted.
        /// </summary>
        private void SetSummaryTooltip( DateTime dateTimeSrc, List<DateSpan> lstOfUnavailable )
        {
            List<DateSpan> lstOfAvailable = GetAvailalbe( dateTimeSrc, lstOfUnavailable );

            // The old bitmap is disposed before its entry is removed; once removed, nothing here
            // refers to it any more.
            if( ultraMonthViewSingle1.mCacheOfAvailableImageByDay.ContainsKey(dateTimeSrc) )
            {
                ultraMonthViewSingle1.mCacheOfAvailableImageByDay[dateTimeSrc].Dispose();
                ultraMonthViewSingle1.mCacheOfAvailableImageByDay.Remove( dateTimeSrc );
            }

            // The strip is 1440 pixels wide, one pixel per minute from midnight, so a minute
            // offset can be used directly as an x coordinate.
            Bitmap _srcImg = new Bitmap( 24 * 60, 2*4 );
            Graphics _srcGraph = Graphics.FromImage(_srcImg);
            Brush _srcBrush = new SolidBrush(mColorUnavailable);

            // The whole strip starts in the unavailable color, so any minute not covered by a free
            // span stays that color.
            _srcGraph.FillRectangle(_srcBrush, new Rectangle(new Point(0,0), new Size(_srcImg.Width,_srcImg.Height)));
            _srcBrush.Dispose();

            int _totalTime=0;

            _srcBrush = new SolidBrush(ultraMonthViewSingle1.mAvailColor);
            DateTime _srcStartOfDayDT = DT_MakeStartOfDay( dateTimeSrc );
            foreach(var _item in lstOfAvailable )
            {
                // Offsets are measured from the same midnight as the strip. For example, a free
                // span from 08:30 to 09:15 gives x = 510 and a width of 555 - 510 = 45 pixels.
                TimeSpan _startSpan = _item.Start.Subtract( _srcStartOfDayDT );
                TimeSpan _endSpan = _item.End.Subtract( _srcStartOfDayDT );

                // Each offset is truncated to whole minutes before the width is taken, so partial
                // minutes at either end are dropped.
                _srcGraph.FillRectangle(_srcBrush, new Rectangle( (int)_startSpan.TotalMinutes, 0, (int)_endSpan.TotalMinutes - (int)_startSpan.TotalMinutes, 8 ) );

                // Totals use truncated minutes per span; free spans of 10:00–10:45:30 and
                // 12:00–12:30 add 45 + 30 = 75.
                TimeSpan _timeSpanTotal = _item.End.Subtract(_item.Start);
                _totalTime+=(int)_timeSpanTotal.TotalMinutes; 
            }

            _srcBrush.Dispose();

            // Target is 360 × 140: four bands of 360 minutes each, one pixel per minute across.
            Bitmap _img = new Bitmap( 24*15, 7*20 );
            _srcGraph.Dispose();
            _srcGraph = Graphics.FromImage(_img);
            // Nearest-neighbor scaling stretches the 2 source rows to 25 pixels without blending
            // the two colors at span edges.
            _srcGraph.InterpolationMode = InterpolationMode.NearestNeighbor;
            // The four draws copy minutes 0, 360, 720 and 1080 onward (00:00, 06:00, 12:00,
            // 18:00), each 360 wide, to y = 0, 35, 70 and 105, which leaves a 10-pixel gap between
            // bands.
            _srcGraph.DrawImage( (Image)_srcImg , new Rectangle(0, 0, 24 * 15,  25 ), 0, 0, 24*15,   2, GraphicsUnit.Pixel); 
            _srcGraph.DrawImage( (Image)_srcImg , new Rectangle(0, 35, 24 * 15, 25 ), 24*15+0, 0, 24*15,   2, GraphicsUnit.Pixel); 
            _srcGraph.DrawImage( (Image)_srcImg , new Rectangle(0, 70, 24 * 15, 25 ), 24*30+0, 0, 24*15,   2, GraphicsUnit.Pixel); 
            _srcGraph.DrawImage( (Image)_srcImg , new Rectangle(0, 105, 24 * 15, 25 ), 24*45+0, 0, 24*15,   2, GraphicsUnit.Pixel); 
        
            _srcGraph.Dispose();
            _srcImg.Dispose();

            // The cache now owns this bitmap; it is disposed when the same day is painted again.
            ultraMonthViewSingle1.mCacheOfAvailableImageByDay[ dateTimeSrc ] =  _img;

            string _totalStr = _totalTime.ToString() + " min";
            // The note's description is what PrevNoteExists(DayToolTipEventArgs) later copies into
            // the day's tooltip.
            ultraCalendarInfo1.Notes.Add(dateTimeSrc, _totalStr);

        }

        /// <summary>
        /// Returns the complement of the unavailable spans within one day, ending at 23:59:59. When
        /// the list is not empty, the day is taken from the first span's Start rather than from the
        /// dt argument. Example: unavailable spans 08:00–10:00, 09:00–09:30 and 10:01–12:00 give
        /// 00:00–08:00, 10:00–10:01 and 12:00–23:59:59; the 1-minute gap is then removed.
        /// </summary>
        private List<DateSpan> GetAvailalbe(DateTime dt, List<DateSpan> lstOfUnavailable)
        {
            List<DateSpan> lstOfAvailable = new List<DateSpan>();
            dt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);   
            // The first span fixes the day, so spans must all belong to that day for the result to
            // make sense.
            if (lstOfUnavailable.Count > 0)
            {
                dt = lstOfUnavailable[0].Start;
            }
            dt = DT_MakeStartOfDay( dt );
            DateTime dt2 = new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59);                                       

            // With nothing unavailable, the whole day from midnight to 23:59:59 is free.
            if (lstOfUnavailable.Count == 0)
            {
                lstOfAvailable.Add(new DateSpan(dt, new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59)));
                return lstOfAvailable;
            }

            // Spans must be sorted by Start. Each gap between the running end and the next start
            // becomes free time, and the running end then moves to that span's End if it is later.
            // Overlapping and nested spans are both handled.
            foreach (DateSpan _item in lstOfUnavailable)
            {
                // A strict comparison means a span that starts exactly at the cursor adds no
                // zero-length gap.
                if (_item.Start.CompareTo(dt) > 0)
                {
                    lstOfAvailable.Add(new DateSpan(dt, _item.Start));
                }

                // If a later span ends earlier than the current cursor, the cursor is kept, so
                // time that was already covered is not reopened.
                if (_item.End.CompareTo(dt) > 0)
                {
                    dt = _item.End;
                }
            }

            // Adds the trailing free time after the last unavailable span, unless that span
            // reaches 23:59:59 or later.
            if (dt2.CompareTo(dt) > 0)
            {
                lstOfAvailable.Add(new DateSpan(dt, dt2));
            }

            // Removes free spans shorter than 3 minutes. The index steps back after RemoveAt
            // because the following element shifts into the same slot and would otherwise be
            // skipped.
            for( int _ii=0; _ii < lstOfAvailable.Count; _ii++ )
            {
                if( lstOfAvailable[_ii].End.Subtract( lstOfAvailable[_ii].Start ).TotalMinutes < 3 )
                {
                    lstOfAvailable.RemoveAt( _ii );
                    _ii--;
                }
            }

            return lstOfAvailable;
        }

        /// <summary>
        /// Returns a string formatted in the form of percent% desc
        /// </summary>
        /// <param name="part">numerator</param>
        /// <param name="total">denominator</param>
        /// <param name="desc">The description of the modality</param>
        private string MonthView_PercentStrFor(int part, int total, string desc)
        {
            // A total of zero throws DivideByZeroException, because decimal division does not
            // yield infinity.
            decimal percent = ((decimal)part / (decimal)total * 100);
            // The cast to int truncates toward zero, so part 1 of total 3 gives 33.33…, then 33,
            // and the result is " 33% " followed by desc.
            percent = (int)(percent * decimal.One) / decimal.One;

            return " " + percent + "% " + desc;

        }

        /// <summary>
        /// Adds, for each chunk i between startTimes[i] and startTimes[i+1], the minutes the
        /// appointment overlaps it into durations[i]. startTimes needs at least durations.Length +
        /// 1 entries, all as offsets from dayStart. Example: chunks 08:00–12:00 and 12:00–16:00
        /// with an appointment 11:30–13:00 add 30 to the first chunk and 60 to the second.
        /// </summary>
        private void MounthView_PopulateDurations(DateTime start, DateTime end, DateTime dayStart, TimeSpan[] startTimes, int[] durations)
        {
            TimeSpan startApt = start.Subtract(dayStart);
            TimeSpan endApt = end.Subtract(dayStart);
            for (int i = 0; i < durations.Length; i++)
            {
                long startAptTicks = startApt.Ticks;
                long endAptTicks = endApt.Ticks;
                long startChunkTicks = startTimes[i].Ticks;
                long endChunkTicks = startTimes[i+1].Ticks;
                // Skips chunks with no overlap. An appointment that ends exactly at a chunk start
                // still passes this test, but it adds 0 minutes.
                if (startAptTicks > endChunkTicks || endAptTicks < startChunkTicks)
                {
                    continue;
                }
                // All values are shifted so that the chunk starts at 0; the chunk end becomes the
                // chunk length.
                startAptTicks -= startChunkTicks;
                endAptTicks -= startChunkTicks;
                endChunkTicks -= startChunkTicks;
                // The end is clamped to the chunk, so time past the chunk goes to the next one.
                if (endAptTicks > endChunkTicks)
                {
                    endAptTicks = endChunkTicks;
                }
                // If the appointment began before the chunk, the overlap runs from 0 to the
                // clamped end. Otherwise the start is subtracted to get the length.
                if (startAptTicks < 0)
                {
                    startAptTicks = 0;  
                }
                else
                {
                    endAptTicks -= startAptTicks;
                }
                TimeSpan timeSpan = new TimeSpan(endAptTicks);
                // Minutes are truncated per chunk, so seconds are lost and durations accumulate
                // across calls.
                durations[i] += (int)timeSpan.TotalMinutes;
            }
        }

        /// <summary>
        /// Reads a count from the text before the first space in the description. "3 exams" gives
        /// 3, while "abc def" or text with no space gives 1.
        /// </summary>
        private int MonthView_CountApointments(Appointment apt)
        {
            int count = 1;
            string desc = apt.Description;
            if (desc != null && desc.Length > 0 && desc.Contains(" "))
            {
                string entire = desc.Substring(0, desc.IndexOf(' '));
                // TryParse sets count to 0 on failure, so it is reset to 1 explicitly.
                if (!(int.TryParse(entire, out count)))
                {
                    count = 1;
                }
            }
            return count;
        }

        /// <summary>
        /// Can be used either with date or datetime date.
        /// </summary>
        private bool MonthView_AptIsSameDay(DateTime dayStart, Appointment apt)
        {
            // Only the date parts of the appointment's StartDateTime are compared, so the time of
            // dayStart and the appointment's end do not matter.
            if (apt.StartDateTime.Year != dayStart.Year ||
                apt.StartDateTime.Month != dayStart.Month ||
                apt.StartDateTime.Day != dayStart.Day)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// populates the MaxDurations of available minutes per modality.
        /// </summary>
        /// <returns>Boolean that determines if the data is useful or not</returns>
        private bool MonthView_PopulateMaxDurations(TimeSpan[] startTimes, int[] maxDurations)
        {
            // With no visible owners there is no capacity, and the arrays are left unchanged.
            int modalityCount = MonthView_GetVisableModalityCount();
            if (modalityCount == 0)
            {
                return false;
            }
            // Capacity per chunk is the chunk length in minutes times the number of visible
            // owners. A 4-hour chunk with 3 visible owners gives 240 × 3 = 720.
            for (int i = 0; i < maxDurations.Length; i++)
            {
                long chunkLength = startTimes[i + 1].Ticks - startTimes[i].Ticks;
                TimeSpan totalMinutes = new TimeSpan(chunkLength);
                maxDurations[i] = (int)(totalMinutes.TotalMinutes) * modalityCount;
            }
            return true;
        }

        /// <summary>
        /// HandleOneToNTemplate sets Owners[0] invisible, so that owner is not counted here after a
        /// rebuild.
        /// </summary>
        private int MonthView_GetVisableModalityCount()
        {
            int modalityCount = 0;
            foreach (Infragistics.Win.UltraWinSchedule.Owner _owner in ultraCalendarInfo1.Owners)
            {
                if (_owner.Visible == true)
                {
                    modalityCount++;
                }
            }
            return modalityCount;
        }

        /// <summary>
        /// The first note whose Day matches supplies the tooltip text; the return value says
        /// whether one was found.
        /// </summary>
        private bool PrevNoteExists(DayToolTipEventArgs e)
        {
            //This thing can be very expensive.
            foreach (Infragistics.Win.UltraWinSchedule.Note _src in ultraCalendarInfo1.Notes)
            {
                if (_src.Day == e.Day)
                {
                    e.ToolTip = _src.Description;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same linear search as above, but it does not touch any tooltip.
        /// </summary>
        private bool PrevNoteExists(Day day)
        {
            foreach (Infragistics.Win.UltraWinSchedule.Note _src in ultraCalendarInfo1.Notes)
            {
                if (_src.Day == day)
                {
                    return true;
                }
            }
            return false;
        }

        private bool PrevNoteExists(DateTime dt)
        {
            // The date is turned into the calendar's Day object, which is the type that note days
            // are compared against.
            Day _day = ultraCalendarInfo1.GetDay(dt, true);
            return PrevNoteExists( _day );
        }

        /// <summary>
        /// Double-clicking a day filters the modalities shown for that date, then switches to Day
        /// view.
        /// </summary>
        private void MonthView_ultraMonthViewSingle1_DoubleClick(object sender, EventArgs e) 
        {
            //First, determine which day the user is under
            Point location = new Point(Control.MousePosition.X, Control.MousePosition.Y);
            // Control.MousePosition is in screen coordinates, so it has to be converted before
            // hit-testing the month view.
            location = ultraMonthViewSingle1.PointToClient(location);
            object ourControl = ultraMonthViewSingle1.GetDayFromPoint(location);
            if (ourControl != null)
            {
                if (ourControl is Day)
                {
                    //Get a list of valid modalities here
                    List<string> _mod = Modalities_getListOfValidModalities();
                    DateTime dayClicked = ((Day)ourControl).Date;
                    // Whether unavailable modalities are hidden or shown for the clicked date
                    // follows the checkbox.
                    if ( !chkShowUnavailable.Checked )
                    {  //If they do not want to see unavailable appointments, hide inaccessible modalities
                        HideUnAvaiableModalities( _mod, dayClicked );
                    }
                    else
                    {
                        ShowUnAvaiableModalities(_mod, dayClicked);
                    }
                }

                // The switch happens for any non-null hit, not only for a Day. It does nothing if
                // Day view is already active.
                ToolStripMnubtnDay_Click(null, null);
            }
        }

        /// <summary>
        /// Switches to Day view. Every view handler keeps the same state in step: panel order,
        /// enabled buttons, the checked menu item, mBlnView and the 20-pixel toolbar width
        /// adjustment.
        /// </summary>
        private void ToolStripMnubtnDay_Click(object sender, EventArgs e)
        {
            if (!ToolStripMnubtnDay.Checked)
            {
                _tsMyViewToolStrip.Show();
                // Removing the handler before adding it keeps exactly one subscription, whichever
                // view was active before.
                toolStripLblDateCentered.Click -= new EventHandler(toolStripLblDateCentered_Click);
                toolStripLblDateCentered.Click += new EventHandler(toolStripLblDateCentered_Click);

                if (MonthViewSingle.DayUIElement.tt != null)
                {
                    MonthViewSingle.DayUIElement.tt.Hide();
                }

                // Sending the other three surfaces back leaves the day view on top.
                ultraMonthViewSingle1.SendToBack();
                pnlModalityUtilization.SendToBack();
                pnlAvailability.SendToBack();

                // Finds the first time slot that contains the last start block and makes the slot
                // 90 positions earlier visible, clamped at 0. A match at index 100 brings slot 10
                // into view; a match at index 40 brings slot 0.
                for (int _calTimeSlotIndex = 0; _calTimeSlotIndex < calTimeSlots.TimeSlots.Count; _calTimeSlotIndex++)
                {
                    TimeSlot _srcSlot = calTimeSlots.TimeSlots[_calTimeSlotIndex];
                    if (_srcSlot.StartTime <= MonthViewSingle.DayUIElement.lastDateTimeStartBlock &&
                        _srcSlot.EndTime >= MonthViewSingle.DayUIElement.lastDateTimeStartBlock)
                    {
                        int index = _calTimeSlotIndex - 90;
                        if (index < 0) index = 0;
                        calTimeSlots.TimeSlots[index].EnsureVisible(true);
                        break;
                    }
                }

                toolStripmnuZoom.Enabled = true;
                toolStripbtnDetails.Enabled = true;
                toolStripbtnCalendar.Enabled = true;
                toolStripbtnPrevious.Enabled = true;
                toolStripbtnNext.Enabled = true;
                toolStripbtnAdvanced.Enabled = true;

                // Day view is the only one that narrows the toolbar; the other handlers add the 20
                // pixels back only when mBlnView is still "Day".
                toolStrip1.Width -= 20;

                // The other handlers compare mBlnView against these exact strings.
                mBlnView = "Day";
                ToolStripMnubtnDay.Checked = true;
                ToolStripMnubtnMonth.Checked = false;
                ToolStripMnubtnUtilization.Checked = false;
                ToolStripMenuItemAvailability.Checked = false;
                ToolStripMnuView.Text = ToolStripMnubtnDay.Text;

                toolStripbtnNext.Text = GUIIntercept.ApplyTranslation("Next Day");
                toolStripbtnNext.ToolTipText = GUIIntercept.ApplyTranslation("Next Day");

                toolStripbtnPrevious.Text = GUIIntercept.ApplyTranslation("Previous Day");
                toolStripbtnPrevious.ToolTipText = GUIIntercept.ApplyTranslation("Previous Day");

                // These handlers are invoked directly with null sender and arguments to rerun the
                // active-day and layout handling for the new view.
                CalendarEvents_ultraCalendarInfo1_AfterActiveDayChanged(null, null);
                toolStrip1_SizeChanged(null, null);
            }
        }

        /// <summary>
        /// Switches to Month view; unlike the Utilization and Availability views, it keeps date
        /// navigation and re-attaches the date label click.
        /// </summary>
        private void ToolStripMnubtnMonth_Click(object sender, EventArgs e)
        {
            if (!ToolStripMnubtnMonth.Checked)
            {
                _tsMyViewToolStrip.Hide();
                toolStripLblDateCentered.Click -= new EventHandler(toolStripLblDateCentered_Click);
                toolStripLblDateCentered.Click += new EventHandler(toolStripLblDateCentered_Click);
                ultraMonthViewSingle1.ScrollbarVisible = false;
                // The month view is scrolled to the active day before it is brought to front, and
                // AfterScroll is then run by hand.
                OurMounthViewScroll(ultraCalendarInfo1.ActiveDay.Date);
                ultraMonthViewSingle1.BringToFront();
                pnlModalityUtilization.SendToBack();
                pnlAvailability.SendToBack();
                toolStrip1.BringToFront();
                MonthView_ultraMonthViewSingle1_AfterScroll(null, null);
                toolStripmnuZoom.Enabled = false;
                toolStripbtnDetails.Enabled = false;
                toolStripbtnCalendar.Enabled = true;
                toolStripbtnPrevious.Enabled = true;
                toolStripbtnNext.Enabled = true;
                toolStripbtnAdvanced.Enabled = true;

                if (mBlnView == "Day") // Only add 20 width to the toolstrip when coming from Day view.
                {
                    toolStrip1.Width += 20;
                }

                mBlnView = "Month";
                ToolStripMnubtnDay.Checked = false;
                ToolStripMnubtnMonth.Checked = true;
                ToolStripMnubtnUtilization.Checked = false;
                ToolStripMenuItemAvailability.Checked = false;
                ToolStripMnuView.Text = ToolStripMnubtnMonth.Text;

                toolStripbtnNext.Text = GUIIntercept.ApplyTranslation("Next Month");
                toolStripbtnNext.ToolTipText = GUIIntercept.ApplyTranslation("Next Month");

                toolStripbtnPrevious.Text = GUIIntercept.ApplyTranslation("Previous Month");
                toolStripbtnPrevious.ToolTipText = GUIIntercept.ApplyTranslation("Previous Month");

                CalendarEvents_ultraCalendarInfo1_AfterActiveDayChanged(null, null);
                toolStrip1_SizeChanged(null, null);
            }
        }

        /// <summary>
        /// Switches to the utilization panel and loads its figures. Date navigation is disabled
        /// because this view does not page by date.
        /// </summary>
        private void ToolStripMnubtnUtilization_Click(object sender, EventArgs e)
        {
            if (!ToolStripMnubtnUtilization.Checked)
            {
                _tsMyViewToolStrip.Hide();
                // The handler is only removed here, so the centered label stops reacting to clicks
                // in this view.
                toolStripLblDateCentered.Click -= new EventHandler(toolStripLblDateCentered_Click);

                pnlModalityUtilization.Visible = true;
                // Show the control and load the data
                loadUtilizationPercents();

                pnlModalityUtilization.BringToFront();
                ultraMonthViewSingle1.SendToBack();
                pnlAvailability.SendToBack();
                toolStripmnuZoom.Enabled = false;
                toolStripbtnDetails.Enabled = false;
                toolStripbtnCalendar.Enabled = false;
                toolStripbtnPrevious.Enabled = false;
                toolStripbtnNext.Enabled = false;
                toolStripbtnAdvanced.Enabled = false;
                // When the advanced button is checked, its click handler runs before the button
                // stays disabled.
                if (toolStripbtnAdvanced.Checked == true)
                {
                    toolStripButton1_Click(null, null);
                }

                if (mBlnView == "Day") // Only add 20 width to the toolstrip when coming from Day view.
                {
                    toolStrip1.Width += 20;
                }

                mBlnView = "Utilization";
                ToolStripMnubtnDay.Checked = false;
                ToolStripMnubtnMonth.Checked = false;
                ToolStripMnubtnUtilization.Checked = true;
                ToolStripMenuItemAvailability.Checked = false;
                // The centered label shows the view name in place of a date.
                toolStripLblDateCentered.Text = ToolStripMnubtnUtilization.Text;
                ToolStripMnuView.Text = ToolStripMnubtnUtilization.Text;

                CalendarEvents_ultraCalendarInfo1_AfterActiveDayChanged(null, null);
                toolStrip1_SizeChanged(null, null);
            }
        }

        /// <summary>
        /// Sizes the study list drop-down to its widest item text. Every item must be a
        /// KeyValuePair, or the typed foreach throws InvalidCastException.
        /// </summary>
        private void SetCBListWidth()
        {
            ComboBox cbList = AppointmentAvailibityCtrl.cbStudyList;
            // A Graphics created from the combo box measures text with the box's own font and
            // device, and it is disposed after measuring.
            Graphics g = cbList.CreateGraphics();
            Font f = cbList.Font;
            int maxWidth = 0;
            int itemWidth = 0;

            foreach (KeyValuePair item in cbList.Items)
            {
                itemWidth = (int)g.MeasureString(item.value.ToString(), f).Width;
                if (maxWidth < itemWidth)
                {
                    maxWidth = itemWidth;
                }
            }

            g.Dispose();
            cbList.DropDownWidth = maxWidth;
        }

        /// <summary>
        /// Switches to the modality availability panel and seeds its date range from the active
        /// day.
        /// </summary>
        private void ToolStripMenuItemAvailability_Click(object sender, EventArgs e)
        {
            if (!ToolStripMenuItemAvailability.Checked)
            {
                _tsMyViewToolStrip.Hide();
                toolStripLblDateCentered.Click -= new EventHandler(toolStripLblDateCentered_Click);

                pnlAvailability.Visible = true;
                // Show the control and load the data
                LoadStudyList();
                SetCBListWidth();

                pnlAvailability.BringToFront();
                pnlModalityUtilization.SendToBack();
                ultraMonthViewSingle1.SendToBack();
                AppointmentAvailibityCtrl.dtAvailabilityFrom.Value = ultraCalendarInfo1.ActiveDay.Date;
                // MaxDate is set before Value. The range may run 14 days, from the start date plus
                // 13 days; the default end is DefAvailabilityFutureDays − 1 days later, so 7 gives
                // the start date plus 6.
                AppointmentAvailibityCtrl.dtAvailabilityTo.MaxDate = AppointmentAvailibityCtrl.dtAvailabilityFrom.DateTime.AddDays(13);
                AppointmentAvailibityCtrl.dtAvailabilityTo.Value = AppointmentAvailibityCtrl.dtAvailabilityFrom.DateTime.AddDays(GUIConfiguration.getInstance().DefAvailabilityFutureDays-1);
                toolStripmnuZoom.Enabled = false;
                toolStripbtnDetails.Enabled = false;
                toolStripbtnCalendar.Enabled = false;
                toolStripbtnPrevious.Enabled = false;
                toolStripbtnNext.Enabled = false;
                toolStripbtnAdvanced.Enabled = false;
                if (toolStripbtnAdvanced.Checked == true)
                {
                    toolStripButton1_Click(null, null);
                }

                if (mBlnView == "Day") // Only add 20 width to the toolstrip when coming from Day view.
                {
                    toolStrip1.Width += 20;
                }

                mBlnView = "Modality Availability";
                ToolStripMnubtnDay.Checked = false;
                ToolStripMnubtnMonth.Checked = false;
                ToolStripMnubtnUtilization.Checked = false;
                ToolStripMenuItemAvailability.Checked = true;
                toolStripLblDateCentered.Text = ToolStripMenuItemAvailability.Text;
                ToolStripMnuView.Text = ToolStripMenuItemAvailability.Text;
                CalendarEvents_ultraCalendarInfo1_AfterActiveDayChanged(null, null);
                toolStrip1_SizeChanged(null, null);
            }
        }

        /// <summary>
        /// Returns true as soon as any valid modality is found with two different
        /// "template;exception" keys across the non-deleted SPS rows. Example: modality 5 with
        /// template 10 for one SPS and template 11 for another gives true; the same template with
        /// no exception for both gives false.
        /// </summary>
        private bool isOneToN(SPSDetail spsDS)
        {
            bool result = false;

            ScheduleException scheduleException = (ScheduleException)RISDataStore.getInstance().getLookupTable("ScheduleException");

            Dictionary<string, List<string>> ModalityTemplateMap = new Dictionary<string, List<string>>();

            decimal modalityScheduleGroupKey = SchedulingSettingsState.ModalityScheduleGroupKey;

            foreach (SPSDetail.SPSRow row in spsDS.SPS.Rows)
            {
                // Deleted rows are skipped because their column values cannot be read through the
                // current row version.
                if (row.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                // Get resource group key from ModalityScheduleGroup by sps code
                // UPDATE:2015-05-12 This from MODALITY_SCHEDULE, not from DB cache tables.
                DataRow[] modalityScheduleGroupRows = 
                        this.getGroupedModalityScheduleBySPSCode(row.SPS_CODE_KEY.ToString(), modalityScheduleGroupKey.ToString());

                foreach (DataRow modalityScheduleGroupRow in modalityScheduleGroupRows)
                {
                    var modalityKey = modalityScheduleGroupRow["MODALITY_KEY"].ToString();
                    var templateKey = modalityScheduleGroupRow["SCHEDULE_TEMPLATE_KEY"].ToString();

                    // The exception key is -1 when none matches, so a key with no exception reads
                    // like "10;-1" and differs from one with an exception.
                    var scheduleExceptionKey = GetScheduleExcpetionKey(modalityScheduleGroupKey, row.SPS_CODE_KEY, scheduleException, modalityKey);
                    templateKey = templateKey + ";" + scheduleExceptionKey;
                    // The exception lookup runs before the validity check, but invalid modalities
                    // are not recorded.
                    if (!this.IsModalityValid(modalityKey))
                        continue;

                    // first item, no need for check
                    if (!ModalityTemplateMap.ContainsKey(modalityKey))
                    {
                        ModalityTemplateMap[modalityKey] = new List<string>();
                        ModalityTemplateMap[modalityKey].Add(templateKey);
                    }
                    else if (!ModalityTemplateMap[modalityKey].Contains(templateKey))
                    {
                        ModalityTemplateMap[modalityKey].Add(templateKey);
                        result = true;
                        // break leaves only the inner loop; the outer loop keeps going, but result
                        // can no longer return to false.
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the key of the first schedule exception on the active day for this modality,
        /// scheme, SPS code and group, where a null group also matches, or -1 when there is none.
        /// All values are inlined as text into the DataTable.Select filter.
        /// </summary>
        private decimal GetScheduleExcpetionKey(decimal scheduleGroupKey, decimal SPS_CODE_KEY, ScheduleException scheduleException, string modalityKey)
        {
            var exceptionKey = scheduleException.SCHEDULE_EXCEPTION.Select($"modality = '{modalityKey}' and exception_date = '{ultraCalendarInfo1.ActiveDay.Date}' and schedule_scheme_key = '{mPatientScheduleSchemaKey}' and (schedule_group_key = '{scheduleGroupKey}' or schedule_group_key is null) and sps_code_key = {SPS_CODE_KEY}") as ScheduleException.SCHEDULE_EXCEPTIONRow[];
            if (exceptionKey.Length > 0) 
                return exceptionKey[0].SCHEDULE_EXCEPTION_KEY;
            
            return -1;
        }

        /// <summary>
        /// Rebuilds the day-view owners as one column per modality and template key for the SPS
        /// rows. Templates are replaced by their schedule exception where one exists. The two
        /// dictionaries map owner keys to SPS codes and SPS codes to owner keys. The columns are
        /// then recreated in sorted order, and the active day's appointments are loaded.
        /// </summary>
        private void HandleOneToNTemplate(SPSDetail spsDS)
        {
            ScheduleException scheduleException = (ScheduleException)RISDataStore.getInstance().getLookupTable("ScheduleException");
            List<Infragistics.Win.UltraWinSchedule.Owner> lstOwners = new List<Infragistics.Win.UltraWinSchedule.Owner>();

            // Note: Here changed, no more uniq templateModality in one day
            ModalityTemplateToSPSDict.Clear();
            SPSToModalityTemplateDict.Clear();

            // A concurrent load of ModalityScheduleGroup could change templates in between the loop,
            // so a local copy of the preferred schedule group key is taken.
            decimal scheduleGroupKey = SchedulingSettingsState.ModalityScheduleGroupKey;

            Dictionary<string, decimal> modalityToTemplateMap = new Dictionary<string, decimal>();

            foreach (DataRow spsRow in spsDS.SPS)
            {
                if (spsRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                // Get resource group key from ModalityScheduleGroup by sps code
                // UPDATE:2015-05-12 This from MODALITY_SCHEDULE, not from DB cache tables.
                DataRow[] modalityScheduleGroupRows = this.getGroupedModalityScheduleBySPSCode(spsRow["SPS_CODE_KEY"].ToString(), scheduleGroupKey.ToString());

                foreach (DataRow modalityScheduleGroupRow in modalityScheduleGroupRows)
                {

                    var modalityKey = modalityScheduleGroupRow["MODALITY_KEY"].ToString();
                    var templateKey = modalityScheduleGroupRow["SCHEDULE_TEMPLATE_KEY"].ToString();
                    var spsCodeKey = modalityScheduleGroupRow["SPS_CODE_KEY"].ToString();

                    var scheduleExceptionKey = GetScheduleExcpetionKey(scheduleGroupKey, decimal.Parse(spsCodeKey), scheduleException, modalityKey);

                    // With an exception, the template part becomes "sek:" plus the exception key,
                    // so that schedule gets its own owner key.
                    if(scheduleExceptionKey != -1)
                        templateKey = $"sek:{scheduleExceptionKey}";


                    var key = SchedulingUtilities.getOwnerKey(modalityKey, templateKey);

                    // The exception key is recorded before the validity filter and only for the
                    // first occurrence of each owner key; the header coloring below reads it.
                    if (!modalityToTemplateMap.ContainsKey(key))
                        modalityToTemplateMap.Add(key, scheduleExceptionKey);                    

                    // Rows are skipped when the settings state rejects the modality or
                    // IsModalityValid does.
                    if (!(this.SchedulingSettingsState.IsValidModality((decimal)modalityScheduleGroupRow["MODALITY_KEY"]) && this.IsModalityValid(modalityKey)))
                        continue;

                    if (!ModalityTemplateToSPSDict.ContainsKey(key))
                    {
                        ModalityTemplateToSPSDict[key] = new List<string>();
                    }
                    ModalityTemplateToSPSDict[key].Add(spsCodeKey);

                    if (!SPSToModalityTemplateDict.ContainsKey(spsCodeKey))
                    {
                        SPSToModalityTemplateDict.Add(spsCodeKey, new List<string>());
                    }
                    SPSToModalityTemplateDict[spsCodeKey].Add(key);
                }
            }
            
            List<string> orderedModalities = GetSortedModalities(ModalityTemplateToSPSDict);

            decimal lastModality = -1;
            foreach (string modTemplate in orderedModalities)
            {
                // Owner keys are "modality;template". The first part is parsed as the modality key
                // and looked up. A missing row is skipped and gets no owner column.
                string[] kvp = modTemplate.Split(';');
                // The assertion runs only in debug builds; otherwise the first part is still
                // parsed as the modality key.
                Debug.Assert(kvp.Length == 2);
                Velneto.RISr2.Datastore.WebReference.Modality.MODALITYRow modalityRow =
                    ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(decimal.Parse(kvp[0]));
                if (modalityRow == null)
                {
                    continue;
                }
                Infragistics.Win.UltraWinSchedule.Owner owner = new Infragistics.Win.UltraWinSchedule.Owner(modTemplate);
                string name = "";
                owner.ToolTip = GetModalityDisplayName(modalityRow, ModalityTemplateToSPSDict[modTemplate], out name);
                owner.Name = name;
                owner.Tag =  modalityRow.MODALITY_TYPE_CODE;
                // A separator style is set only when the modality changes from the previous owner,
                // and never on the first one. This depends on the sorted list keeping each
                // modality's owners together.
                if (lastModality != (decimal)modalityRow.MODALITY_KEY &&
                    lastModality != decimal.MinusOne)
                {
                    owner.OwnerSeperatorStyle = OwnerSeperatorStyle.Inherit;
                }
                lastModality = modalityRow.MODALITY_KEY;
                lstOwners.Add(owner);
            }
            // The month view data is cleared before the owners are replaced.
            ClearMonthViewData();
            // Reset day-view.
            try
            {
                // If disposing the old owners fails, the failure is logged and the calendar info
                // is reinitialized instead of being left half cleared.
                ControlHelper.ClearControlsWithDispose(ultraCalendarInfo1.Owners);
            }
            catch
            {
                Logger.Log(125167); // RIS4.0n:The owners have been disposed even though the associations have not yet been removed. 
                InitAptCalendarInfo();
            }

            calTimeSlots.AllowColumnResizing = DefaultableBoolean.True;
            calTimeSlots.ColumnScrolling = DayViewColumnScrolling.Manual;
            try
            {
                ultraCalendarInfo1.Owners.Clear();
            }
            catch
            {
                Logger.Log(125167); // RIS4.0n:The owners have been disposed even though the associations have not yet been removed. 
                InitAptCalendarInfo();
            }
            // Set the first null owner invisible.
            ultraCalendarInfo1.Owners[0].Visible = false;

            // Clear these dictionnary and queueu.
            KeyModalityTemplateMap.Clear();
            // KeyModalityTemplateMap and ModalityCount are rebuilt alongside the owners, so they
            // stay in the same order as the owner columns.
            ModalityCount.Clear();
            foreach (Infragistics.Win.UltraWinSchedule.Owner owner in lstOwners)
            {
                KeyModalityTemplateMap.Add(owner.Key);
                // The new owner's key is KeyModalityTemplateMap.Count − 1 just after adding, so
                // owners get "0", "1" and onward in the same order as their entries.
                Infragistics.Win.UltraWinSchedule.Owner newOwner = ultraCalendarInfo1.Owners.Add((KeyModalityTemplateMap.Count-1).ToString());
                newOwner.Name = owner.Name;
                newOwner.ToolTip = owner.ToolTip;
                newOwner.Tag = owner.Tag;
                newOwner.OwnerSeperatorStyle = owner.OwnerSeperatorStyle;

                // Owners whose schedule comes from an exception get a tinted header and border.
                if (modalityToTemplateMap[owner.Key] != -1)
                {
                    newOwner.HeaderAppearance.BackColor = Color.FromArgb(203, 169, 171);
                    newOwner.HeaderAppearance.BorderColor = Color.FromArgb(203, 169, 171);
                }

                addOwnerToCount(newOwner);
            }

            // These steps run only after every owner has been added to ultraCalendarInfo1.
            getOwnerByModality();
            LoadApts_LoadDay(ultraCalendarInfo1.ActiveDay.Date);

            limitListOfModalitiesShown();
        }

        /// <summary>
        /// Counts owners per modality; a modality with two template columns ends with a count of 2.
        /// </summary>
        private void addOwnerToCount(Infragistics.Win.UltraWinSchedule.Owner owner)
        {
            decimal modality = GetModalityByOwner(owner);
            if (ModalityCount.ContainsKey(modality))
                ModalityCount[modality]++;
            else
                ModalityCount[modality] = 1;
        }

        /// <summary>
        /// A modality is invalid if today is before its open date, if today is on or after its
        /// close date, or if ACTIVE or ALLOW_SCHEDULING is not "Y". Dates are compared at start of
        /// day.
        /// </summary>
        private bool IsModalityValid(string modalityKey)
        {
            DateTime now = DateTime.Now;
            try
            {
                Velneto.RISr2.Datastore.WebReference.Modality.MODALITYRow modalityRow =
                    ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(decimal.Parse(modalityKey));

                // A missing modality row counts as valid.
                if (modalityRow != null)  // modality contained in the procedure code list could have been deleted from Modality table
                {
                    if (!(modalityRow.IsOPEN_DATENull()))
                    {
                        DateTime mi = DT_MakeStartOfDay(now);
                        DateTime mo = DT_MakeStartOfDay(modalityRow.OPEN_DATE);
                        if (mi.CompareTo(mo) < 0)
                        {
                            return false;
                        }
                    }
                    if (!(modalityRow.IsCLOSE_DATENull()))
                    {
                        DateTime mi = DT_MakeStartOfDay(now);
                        DateTime mc = DT_MakeStartOfDay(modalityRow.CLOSE_DATE);

                        // This reads as "today is not before the close date", so a modality
                        // closing today is already invalid.
                        if (mi.CompareTo(mc) < 0 == false)
                        {
                            return false;
                        }
                    }
                    if ((modalityRow.ACTIVE != "Y") || (modalityRow.ALLOW_SCHEDULING != "Y"))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch
            {
                return true;
            }
        }



        /// <summary>
        /// Returns the MODALITY_SCHEDULE rows for one SPS code within one schedule group. Both keys
        /// are inlined unquoted, so they must be numeric text; an empty array means no match.
        /// </summary>
        private DataRow[] getGroupedModalityScheduleBySPSCode(string spsCodeKey, string scheduleGroupKey)
        {
            // Get resource group key from ModalityScheduleGroup by sps code
            Velneto.RISr2.Datastore.WebReference.ModalityScheduleGroup modalityScheduleGroup = ProcedureCodePickerCtr.mModalityScheduleGroup;
            DataRow[] rows = modalityScheduleGroup.MODALITY_SCHEDULE.Select(
                modalityScheduleGroup.MODALITY_SCHEDULE.SPS_CODE_KEYColumn.ColumnName + " = " + spsCodeKey + " and " +
                modalityScheduleGroup.MODALITY_SCHEDULE.MODALITY_SCHEDULE_GROUP_KEYColumn + " = " + scheduleGroupKey );

            return rows;
        }
    }
}
