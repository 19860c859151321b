/*
 * Works out how busy each visible, checked modality is over a chosen date range, and runs
 * appointment validation on a background thread whose results are painted back onto the calendar.
 * The utilization path starts at btnApply_Click. loadUtilizationPercents loads per-day booking
 * signatures, sums the booked minutes that fall inside each checked weekday's working hours
 * (GetDayUsage), and turns them into percentages (GeneratePercentages). displayPercentages then
 * fills the grid, and ApplyThresholdColours colours its rows. The utilization-tab handlers keep
 * the shared date-range fields and each weekday item's Tag array {start, end} in step with the
 * editors. TriggerValidate allows one validation thread at a time and parks the newest request,
 * and AfterDoValidationCallBack re-triggers that parked request and then colours appointments and
 * booking-status images by error level.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.Properties;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.Lib.util;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinExplorerBar;
using System.Threading;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using SchedulingDataModel.DataModel;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    /// <summary>
    /// This class deals with display and schedule of appointments on calendar control
    /// </summary>
    public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
    {
        /// <summary>
        /// <param name="day">value of DayofWeek enumeration struct</param>
        /// <returns>The Index of the day, based upon culture setting. In the US
        /// DayofWeek.Sunday is the first day of the week whereas many parts of Europe, 
        /// Monday is the first day</returns>
        private int DayIndexFromListOfDays(DayOfWeek day)
        {
            // Stays -1 only when the value is none of the seven named DayOfWeek members, for
            // example an out-of-range integer cast to DayOfWeek.
            int rtn = -1;

            // Only a Monday-first culture gets Monday at index 0; every other first day, Saturday
            // included, falls through to the Sunday-first order.
            if (DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek == DayOfWeek.Monday)
            {
                switch (day)
                {
                    case DayOfWeek.Monday:      rtn = 0; break;
                    case DayOfWeek.Tuesday:     rtn = 1; break;
                    case DayOfWeek.Wednesday:   rtn = 2; break;
                    case DayOfWeek.Thursday:    rtn = 3; break;
                    case DayOfWeek.Friday:      rtn = 4; break;
                    case DayOfWeek.Saturday:    rtn = 5; break;
                    case DayOfWeek.Sunday:      rtn = 6; break;
                }
            }
            else
            {
                switch (day)
                {
                    case DayOfWeek.Sunday:      rtn = 0; break;
                    case DayOfWeek.Monday:      rtn = 1; break;
                    case DayOfWeek.Tuesday:     rtn = 2; break;
                    case DayOfWeek.Wednesday:   rtn = 3; break;
                    case DayOfWeek.Thursday:    rtn = 4; break;
                    case DayOfWeek.Friday:      rtn = 5; break;
                    case DayOfWeek.Saturday:    rtn = 6; break;
                }
            }
            
            return rtn;
        }
        public void loadUtilizationPercents()
        {
            // StartDateRange and nDays come from Utilization_Daterange_ValueChanged, so that
            // handler must have run for the range to be current.
            DateTime current = StartDateRange;
            Dictionary<decimal, List<DateSpan>> s = new Dictionary<decimal, List<DateSpan>>();
            List<DateSpan> ds = new List<DateSpan>();
            List<decimal> modalities = Modalities_getListOfValidModalityDecimals();

            //Load all the data between the start and end range - 
            ModalitySignatureSummary =  
                RISDataStore.getInstance().LoadSPSBookingSummary(current, nDays, modalities);

            // Resets the shared ModalityUsage field to zero for each modality that is shown on the
            // calendar and checked in the tree; only those keys collect minutes below, and the
            // return value is not needed here.
            DictionaryofModality_Usage(modalities);
            
            SPSLIST.Clear();
            int TotalMinutesAccessable = 0;
            // Walks every calendar day in the inclusive range; nDays = 7 starting on a Monday
            // visits Monday through Sunday once each.
            for (int i = 0; i < nDays; i++)
            {
                DateTime c = current.AddDays(i);
                // The weekday list is indexed in culture order, so the day's checkbox decides
                // whether that day counts at all; its Tag holds the {start, end} working hours
                // edited on the utilization tab.
                ListViewItem lvi = lstViewUsageDayOfWeek.Items[DayIndexFromListOfDays(c.DayOfWeek)];
                if (lvi.Checked)
                {
                    object[] Starttime_availability = (object[])lvi.Tag;
                    DateTime StartofDay = ((DateTime)Starttime_availability[0]);
                    DateTime EndofDay = ((DateTime)Starttime_availability[1]);
                    TimeSpan diff = EndofDay - StartofDay;
                    // Working minutes are counted only for checked days and use only the hour and
                    // minute parts; 08:00–16:30 adds 30 + 60 × 8 = 510 minutes.
                    TotalMinutesAccessable += diff.Minutes + (60 * diff.Hours);
                    // Each modality's signature for the day is a string of two-digit slot values,
                    // where a nonzero pair marks a booked slot.
                    foreach (decimal modality_key in ModalitySignatureSummary[c].Keys)
                    {
                        string signeture = ModalitySignatureSummary[c][modality_key];
                        // Removing every '0' character leaves an empty string only when the
                        // signature has no booked slot at all, so idle modalities skip the slot
                        // scan.
                        string testsig = signeture.Replace("0", "");
                        if (testsig.Length > 0)
                        {
                            for (int j = 0; j < signeture.Length; j += 2)
                            {
                                // j always steps by two, so each Substring reads exactly one
                                // two-digit slot.
                                decimal activebits = decimal.Parse(signeture.Substring(j, 2));
                                if (activebits > 0)
                                {
                                    // Extends the run while the following slots are also booked;
                                    // for "00010100", j = 2 starts a run, index 4 is still booked,
                                    // and the run stops at end = 6.
                                    int end = j + 2;
                                    while ((end < signeture.Length) && (decimal.Parse(signeture.Substring(end, 2)) > 0))
                                    { end += 2; }
                                    if (ModalityUsage.ContainsKey(modality_key))
                                    {
                                        // The whole contiguous run is converted to a start and end
                                        // time and clipped to the working hours in a single call,
                                        // so adjacent booked slots count as one interval.
                                        ModalityUsage[modality_key] = GetDayUsage(ConvertIndexToTime(j, c), ConvertIndexToTime(end, c), ModalityUsage[modality_key], StartofDay, EndofDay);
                                    }
                                    // Jumping to end, followed by the loop's += 2, skips the slot
                                    // that ended the run, which is known to be zero or past the
                                    // end of the string.
                                    j = end;
                                }
                            }
                        }
                    }
                }
            }
            // Divides the booked minutes by the working minutes of all checked days; two checked
            // 08:00–16:00 days give 960 minutes, so 240 booked minutes is 25%.
            Dictionary<decimal, decimal[]> ModalityUsagePercentage = GeneratePercentages(ModalityUsage, TotalMinutesAccessable);
            displayPercentages(ModalityUsagePercentage);
        }

        /// <summary>
        /// Fills the sorted dictionary with modality/there value set to 0
        /// </summary>
        /// <param name="lstModKeys"></param>
        /// <returns></returns>
        private Dictionary<decimal, decimal> DictionaryofModality_Usage(List<decimal> lstModKeys)
        {
            // Clearing first means modalities that were unchecked or hidden since the last run
            // drop out of the result.
            ModalityUsage.Clear();
            foreach (decimal m in lstModKeys)
            {
                bool IsChecked = false;
                // filter out not currently visible/valid modalities
                if (OneToN)
                {
                    if(modalityToOwner.ContainsKey(m.ToString()))
                    {
                        IsChecked = true;
                    }
                }
                else
                {
                    if (ultraCalendarInfo1.Owners.IndexOf(m.ToString()) > -1)
                    {
                        IsChecked = true;
                    }
                }
                if (IsChecked && modalityTree2.IsModalityChecked(m.ToString()))
                {
                    // The guard keeps a key that appears twice in the input list from throwing on
                    // Add.
                    if (!ModalityUsage.ContainsKey(m))
                    {
                        ModalityUsage.Add(m, 0);
                    }
                }
            }
            return ModalityUsage;
        }
        /// <summary>
        /// Calculates the percentages 
        /// </summary>
        /// <param name="ModalityUsage"></param>
        /// <param name="TotalMininDateRange"></param>
        /// <returns></returns>
        private Dictionary<decimal, decimal[]> GeneratePercentages(Dictionary<decimal, decimal> ModalityUsage, int TotalMininDateRange)
        {
            // Each value array holds [total working minutes, used minutes, percent].
            Dictionary<decimal, decimal[]> pmodaliity = new Dictionary<decimal, decimal[]>();
            foreach (decimal m in ModalityUsage.Keys)
            {
                if (ModalityUsage.ContainsKey(m))
                {
                    pmodaliity.Add(m, new decimal[3]);
                }
                decimal[] percent_used = new decimal[3];
                percent_used[0] = TotalMininDateRange;
                percent_used[1] = ModalityUsage[m];
                // A range with no checked days has zero working minutes, and the percentage is
                // then set to 0 so there is no division by zero.
                if (percent_used[0] > 0)
                {
                    percent_used[2] = (percent_used[1] / percent_used[0]) * 100;
                }
                else
                {
                    percent_used[2] = 0;
                }
                pmodaliity[m] = percent_used;
            }
            return pmodaliity;
        }
        /// <summary>
        /// Adds the minutes of a booked interval that fall within the working day to the running usage
        /// </summary>
        /// <param name="StudyStart"></param>
        /// <param name="StudyEnd"></param>
        /// <param name="TimeandUse"></param>
        /// <param name="StartofDay"></param>
        /// <param name="EndofDay"></param>
        /// <returns></returns>
        private decimal GetDayUsage(DateTime StudyStart, DateTime StudyEnd, decimal TimeandUse, DateTime StartofDay, DateTime EndofDay)
        {
            decimal returnvalue = 0;
            // Only the time of day is compared, so the calendar dates of the booking and of the
            // working-hours values do not matter.
            TimeSpan scheduledStart = StudyStart.TimeOfDay;
            TimeSpan scheduledEnd = StudyEnd.TimeOfDay;
            // A booking that ends before the day opens or starts after it closes leaves the
            // running total unchanged.
            if (scheduledEnd < StartofDay.TimeOfDay
               || scheduledStart > EndofDay.TimeOfDay)
            {
                return TimeandUse;
            }
            // Clipping example: working hours 08:00–16:00 and a booking 07:30–09:00 become
            // 08:00–09:00, which adds 60 minutes.
            if (scheduledStart < StartofDay.TimeOfDay)
            {
                scheduledStart = StartofDay.TimeOfDay;
            }
            if (scheduledEnd > EndofDay.TimeOfDay)
            {
                scheduledEnd = EndofDay.TimeOfDay;
            }

            TimeSpan diff = scheduledEnd - scheduledStart;
            // Minutes plus sixty times hours gives the clipped length and drops any seconds; the
            // result is added to the total passed in, which the caller stores back.
            returnvalue = diff.Minutes + (60 * diff.Hours);
            TimeandUse += returnvalue;
            return TimeandUse;
        }
        /// <summary>
        /// Updates grid with percentages
        /// </summary>
        /// <param name="ModalityPercentages"></param>
        private void displayPercentages(Dictionary<decimal, decimal[]> ModalityPercentages)
        {
            // The grid table is refilled from scratch on every calculation.
            UsageLIST.Clear();
            if (ModalityPercentages.Count > 0)
            {
                foreach (decimal m in ModalityPercentages.Keys)
                {
                    decimal[] percents = ModalityPercentages[m];

                    // The raw modality key is used as the display name when no MODALITY row
                    // matches it.
                    string name = m.ToString();
                    DataRow[] rows = ((DataTable)this.m.MODALITY).Select(this.m.MODALITY.MODALITY_KEYColumn.ColumnName + " = " + m);
                    if (rows.Length > 0)
                    {
                        name = rows[0][this.m.MODALITY.DESCRIPTIONColumn.ColumnName].ToString().Trim();
                        OrganizationStructure.ORG_STRUCTURERow[] modalityLocations = Velneto.RISr2.r2Common.Utils.DataSet.ModalityLocation.GetOrgDataRows(decimal.Parse(rows[0][this.m.MODALITY.ORG_STRUCTURE_KEYColumn.ColumnName].ToString()));
                        // Splits the modality's organisation codes into two halves joined by " -
                        // ", and the first half gets the extra code; five codes A–E give ceil(2.5)
                        // = 3 and "A, B, C - D, E", and one code gives "A - ".
                        int halfWayIndex = (int)Math.Ceiling(((double)modalityLocations.Length) / 2);
                        int i = 0;
                        string locations = "";
                        for (i = 0; i < halfWayIndex; i++)
                        {
                            if (i != 0)
                            {
                                locations += ", ";
                            }

                            locations += modalityLocations[i].CODE.Trim();
                        }
                        locations += " - ";
                        for (i = halfWayIndex; i < modalityLocations.Length; i++)
                        {
                            if (i != halfWayIndex)
                            {
                                locations += ", ";
                            }
                            locations += modalityLocations[i].CODE.Trim();
                        }

                        name += ": " + locations;
                    }

                    int displayPercentage = 0;
                    // Any usage above 0 and below 1 percent shows as 1, so a lightly used modality
                    // never looks idle; other values round half up, so 24.5 gives 25 and 24.4
                    // gives 24.
                    if (percents[2] > 0 && percents[2] < 1)
                    {
                        displayPercentage = 1;
                    }
                    else
                    {
                        displayPercentage = (int)(percents[2] + 0.5m);
                    }
                    decimal p = (decimal)displayPercentage;
                    // The rounded value is stored as a decimal because ApplyThresholdColours casts
                    // the usage cell straight to decimal.
                    UsageLIST.Rows.Add(new object[] { name, p });
                }
            }

            ugModalityUsage.DataSource = UsageLIST;
            // The grid is rebound before the width and colours are set, so those settings apply to
            // the new rows.
            ugModalityUsage.DisplayLayout.Bands[0].Columns[Modality_column_name].Width = 300;
            //Apply colors based upon usage criteria
            ApplyThresholdColours();
        }

        /// <summary>
        /// Applies Colours to grid rows based on thresholds
        /// </summary>
        private void ApplyThresholdColours()
        {
            decimal highThreshold = (decimal)GUIConfiguration.getInstance().HighModalityUsageThresholdPercent;
            decimal medThreshold = (decimal)GUIConfiguration.getInstance().MediumModalityUsageThresholdPercent;
            decimal lowThreshold = (decimal)GUIConfiguration.getInstance().LowModalityUsageThresholdPercent;

            // The checks run from the highest threshold down and the first match wins; rows under
            // the low threshold keep their default appearance.
            foreach (UltraGridRow row in ugModalityUsage.Rows)
            {
                decimal usage = (decimal)row.Cells[Usage_column_name].Value;
                if (usage >= highThreshold)
                {
                    row.Appearance.BackColor = Color.Red;
                    row.Appearance.ForeColor = Color.White;
                }
                else if (usage >= medThreshold)
                {
                    row.Appearance.BackColor = Color.Yellow;
                    row.Appearance.ForeColor = Color.Black;
                }
                else if (usage >= lowThreshold)
                {
                    row.Appearance.BackColor = Color.Green;
                    row.Appearance.ForeColor = Color.White;
                }
            }

        }
        #region utilization tab
        private void Utilization_Daterange_ValueChanged(object sender, EventArgs e)
        {
            // Every change to either date editor recomputes the shared range that
            // loadUtilizationPercents reads.
            StartDateRange = udtUsageFrom.DateTime;
            EndDateRange = udtUsageTo.DateTime;
            TimeSpan ts = EndDateRange - StartDateRange;
            // Adding one makes the count inclusive of both end dates; the 1st to the 7th gives 6 +
            // 1 = 7 days.
            nDays = ts.Days + 1;
        }

        private void Utilization_Timerange_ValueChanged(object sender, EventArgs e)
        {

        }
         
        private void Utilization_ModalityCheckChanged(string modalityKey, bool checkState)
        {

        }

        private void Utilization_lstViewUsageDayOfWeek_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // A newly checked day becomes the selected item, which moves the time editors onto
            // that day.
            if (lstViewUsageDayOfWeek.Items[e.Item.Index].Checked)
            {
                lstViewUsageDayOfWeek.Items[e.Item.Index].Selected = true;
                lstViewUsageDayOfWeek.Items[e.Item.Index].Focused = true;
            }
            else
            {
                lstViewUsageDayOfWeek.SuspendLayout();
                try
                {
                    lstViewUsageDayOfWeek.Items[e.Item.Index].Selected = false;
                    // When a day is unchecked, selection moves from the day shown in the label to
                    // the nearest checked day, looking one step either side, then two, and so on,
                    // and taking the earlier day on a tie.
                    if (lblUsageDaySelected.Tag is ListViewItem)
                    {
                        ListViewItem currSelectLvi = (ListViewItem)lblUsageDaySelected.Tag;
                        ListViewItem FocusItem = currSelectLvi;
                        ListViewItem prev = null;
                        ListViewItem next = null;
                        for (int i = 1; i < 7; i++)
                        {
                            if (currSelectLvi.Index - i >= 0)
                            {
                                prev = lstViewUsageDayOfWeek.Items[currSelectLvi.Index - i];
                            }
                            if (currSelectLvi.Index + i < lstViewUsageDayOfWeek.Items.Count)
                            {
                                next = lstViewUsageDayOfWeek.Items[currSelectLvi.Index + i];
                            }
                            if (prev != null && prev.Checked)
                            {
                                FocusItem = prev;
                                break;
                            }
                            else if (next != null && next.Checked)
                            {
                                FocusItem = next;
                                break;
                            }
                        }
                        // If no other day is checked, FocusItem is still the day shown in the
                        // label, so that day stays focused.
                        FocusItem.Focused = true;
                        FocusItem.Selected = true;
                    }
                }
                finally
                {
                    // Layout is resumed in finally so an exception during the search cannot leave
                    // the list suspended.
                    lstViewUsageDayOfWeek.ResumeLayout();
                }
            } 
        }

        private void Utilization_lstViewUsageDayOfWeek_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstViewUsageDayOfWeek.SelectedItems.Count == 0)
            {
                return;
            }
            else if (lblUsageDaySelected.Text.Contains("{0}"))
            {
                lblUsageDaySelected.Text = "";
                // Uses DayIndexFromListOfDays, so the index follows the culture's first day.
                int todayIndex = DayIndexFromListOfDays(DateTime.Today.DayOfWeek);
                if (todayIndex == -1)
                {   // means an undefined day value
                    // Falls back to the last day in the list when today's index cannot be
                    // resolved.
                    todayIndex = lstViewUsageDayOfWeek.Items.Count - 1;
                }
                lstViewUsageDayOfWeek.Items[todayIndex].Focused = true;
                lstViewUsageDayOfWeek.Items[todayIndex].Selected = true;
                return;
            }
            else if (lstViewUsageDayOfWeek.SelectedItems.Count > 0)
            {
                // Loads the selected day's stored working hours into the time editors so the user
                // edits that day.
                object[] timeSpanAvailibleForModality = (object[])lstViewUsageDayOfWeek.SelectedItems[0].Tag;
                udtUsageStartTime.Value = ((DateTime)timeSpanAvailibleForModality[0]); 
                udtUsageEndTime.Value = ((DateTime)timeSpanAvailibleForModality[1]); 
                // On the first pass the label's Tag is the template string; it is translated and
                // kept in AccessibleDescription, and the Tag is then replaced by the selected
                // item, so later passes only reformat the kept template.
                if (lblUsageDaySelected.Tag is String)
                {
                    lblUsageDaySelected.AccessibleDescription = lblUsageDaySelected.Tag as String;
                    lblUsageDaySelected.AccessibleDescription = GUIIntercept.ApplyTranslation(lblUsageDaySelected.AccessibleDescription, "DayPostfix");
                }

                lblUsageDaySelected.Tag = lstViewUsageDayOfWeek.SelectedItems[0];
                lblUsageDaySelected.Text = string.Format(lblUsageDaySelected.AccessibleDescription, lstViewUsageDayOfWeek.SelectedItems[0].Text);
            }
        }

        private void Utilization_udtUsageFrom_ValueChanged(object sender, EventArgs e)
        {
            // The end date is kept at least one day after the start date and is pushed forward
            // when it falls short.
            udtUsageTo.MinDate = udtUsageFrom.DateTime.AddDays(1);
            if (udtUsageTo.DateTime < udtUsageTo.MinDate)
            {
                udtUsageTo.DateTime = udtUsageTo.MinDate;
            }
        }

        private void Utilization_udtUsageStart_ValueChanged(object sender, EventArgs e)
        {
            if (lstViewUsageDayOfWeek.SelectedItems.Count > 0)
            {
                object[] timeSpanAvailibleForModality = (object[])lstViewUsageDayOfWeek.SelectedItems[0].Tag;
                // Writes into the selected item's Tag array itself, so the new start time stays
                // with that weekday and is what loadUtilizationPercents reads.
                timeSpanAvailibleForModality[0] = udtUsageStartTime.Value;
            }
        }

        private void Utilization_udtUsageEndTime_ValueChanged(object sender, EventArgs e)
        {
            if (lstViewUsageDayOfWeek.SelectedItems.Count > 0)
            {
                object[] timeSpanAvailibleForModality = (object[])lstViewUsageDayOfWeek.SelectedItems[0].Tag;
                // The end-time counterpart of the handler above; it also edits the shared Tag
                // array in place.
                timeSpanAvailibleForModality[1] = udtUsageEndTime.Value;
            }
        }
         
        private void btnApplyToUsageWeek_Click(object sender, EventArgs e)
        {
            // Empty editors are filled from the configured default working day before the cast to
            // DateTime, which needs a value.
            if (udtUsageStartTime.Value == null)
            {
                udtUsageStartTime.Value = DateTimeUtil.ConvertToLocalTime(GUIConfiguration.getInstance().DefaultStartOfWorkDayTime.ToString());
            }
            if (udtUsageEndTime.Value == null)
            {
                udtUsageEndTime.Value = DateTimeUtil.ConvertToLocalTime(GUIConfiguration.getInstance().DefaultEndOfWorkDayTime.ToString());
            }
            DateTime start = (DateTime)udtUsageStartTime.Value;
            DateTime end = (DateTime)udtUsageEndTime.Value;
            // Needs at least one selected day, and that index is remembered so the selection can
            // be restored after every item has been selected in turn.
            int indexOfLVI = lstViewUsageDayOfWeek.SelectedIndices[0];
            // Each day is selected and the same times are assigned again, so the time editors'
            // change handlers can copy the times into that day's Tag while it is selected.
            foreach (ListViewItem lvi in lstViewUsageDayOfWeek.Items)
            {
                lvi.Selected = true;
                object[] timeSpanAvailibleForModality = (object[])lvi.Tag;
                if (timeSpanAvailibleForModality != null)
                {
                    udtUsageStartTime.Value = start; 
                    udtUsageEndTime.Value = end;
                }
            }
            lstViewUsageDayOfWeek.Items[indexOfLVI].Focused = true;
            lstViewUsageDayOfWeek.Items[indexOfLVI].Selected = true;
        }

        private void Utilization_morningUsageMenuItem_Click(object sender, EventArgs e)
        {
            // Only the time of day matters to the utilization calculation, so the fixed date is
            // just a carrier; this preset covers 08:00–12:00.
            DateTime tempStart = new DateTime(2000, 1, 1, 8, 0, 0),
                    tempEnd = new DateTime(2000, 1, 1, 12, 0, 0);
            udtUsageStartTime.Value = tempStart;
            udtUsageEndTime.Value = tempEnd;
        }

        private void Utilization_afternoonUsageMenuItem_Click(object sender, EventArgs e)
        {
            // Afternoon preset, 12:00–16:30, which starts where the morning preset ends.
            DateTime tempStart = new DateTime(2000, 1, 1, 12, 0, 0),
                    tempEnd = new DateTime(2000, 1, 1, 16, 30, 0);
            udtUsageStartTime.Value = tempStart;
            udtUsageEndTime.Value = tempEnd;
        }

        private void Utilization_eveningUsageMenuItem_Click(object sender, EventArgs e)
        {
            // Evening preset, 16:30–22:00, which starts where the afternoon preset ends.
            DateTime tempStart = new DateTime(2000, 1, 1, 16, 30, 0),
                    tempEnd = new DateTime(2000, 1, 1, 22, 0, 0);
            udtUsageStartTime.Value = tempStart;
            udtUsageEndTime.Value = tempEnd;
        }
        private void btnApply_Click(object sender, EventArgs e)
        {
            loadUtilizationPercents();
        }
        #endregion
        #region validation threads
        public event EventHandler OnValidationThreadStarted;
        public event EventHandler OnValidationThreadsEnded;

        public int ThreadCounter
        {
            get
            {
                return _threadCounter;
            }
        }

        public void IncrementThreadCounter()
        {
            // Interlocked keeps increments and decrements from different threads from losing
            // updates to the shared count.
            Interlocked.Increment(ref _threadCounter);
        }

        public void DecrementThreadCounter()
        {
            Interlocked.Decrement(ref _threadCounter);
        }

        private void ValidateWhatWeHaveAsync()
        {
            /* make a copy to main SPS detail and call validation on it */
            SPSDetail validationSpsDetail = new Datastore.WebReference.SPSDetail();
            // Merging into a fresh SPSDetail gives the worker its own snapshot, so later edits to
            // mSpsDetail on the UI side are not seen mid-validation.
            validationSpsDetail.Merge(mSpsDetail);
            TriggerValidate(validationSpsDetail);
        }
        private void TriggerValidate(SPSDetail aSpsDetail)
        {
            // The lock makes the check of mValidationThread and the choice between starting a
            // thread and parking the request a single step, so two callers cannot both start a
            // worker.
            lock (mThreadCheckLock)
            {
                //in the case of no main form window..
                if (!IsHandleCreated)
                {
                    Log4Logger.Debug(string.Format("AppointmentCalendarCtr.TriggerValidate IsHandleCreated"));
                    return;
                }

                /* retrieve availability indicators */
                /* These calls would be slow, but they actually are looking at already loaded DataTables */
                /* this should only get called once per set of modalities, work scopes or selected time change' */
                UnAvailIndicator = ProcedureCodePickerCtr.mAvailabilityIndicator.AVAILABILITY_INDICATOR.FindByAVAILABILITY_INDICATOR_KEY(mUnAvailIndKey);
                HolidayIndicator = ProcedureCodePickerCtr.mAvailabilityIndicator.AVAILABILITY_INDICATOR.FindByAVAILABILITY_INDICATOR_KEY(GUIConfiguration.getInstance().DefHolidayIndKey);
                ClosedIndicator = ProcedureCodePickerCtr.mAvailabilityIndicator.AVAILABILITY_INDICATOR.FindByAVAILABILITY_INDICATOR_KEY(GUIConfiguration.getInstance().DefClosedIndKey);

                /* if validation thread is shutdown / does not exist, make a new thread with the data passed in */
                if (mValidationThread == null)
                {
                    Thread validationThread = new Thread(new ParameterizedThreadStart(DoValidation));
                    mValidationThread = validationThread;

                    if (mValidateMultiResourceResult)
                    {
                        // The thread id is recorded in the multi-resource sets before the thread
                        // starts, so the sets already hold the id while that thread runs.
                        threadsValidateMultiRes.Add(validationThread.ManagedThreadId);
                        if (mIsInsertMultiResource)
                        {
                            threadsInsertMultiRes.Add(validationThread.ManagedThreadId);
                        }
                    }
                    // Lowest priority keeps the validation work from competing with the UI thread.
                    validationThread.Priority = ThreadPriority.Lowest;
                    if (OnValidationThreadStarted != null)
                    {
                        // Listeners are told before Start, so they hear of the thread before it
                        // can finish.
                        OnValidationThreadStarted(this, null);
                    }
                    validationThread.Start(aSpsDetail);
                }
                else /* if thread is active, this is the next set of data we should validate */
                {
                    // Only the newest pending request is kept; a second request made while a
                    // thread is running replaces the first.
                    mNextListToValidate = aSpsDetail;
                }
            }
        }
        #endregion

        /// <summary>
        /// this is an asynchornous callback occurring when finished
        /// </summary>
        /// <param name="lstValidationResults">List of validation results one for each appointment/study found</param>
        private void AfterDoValidationCallBack(List<ValidationResult> lstValidationResults)
        {
            if (Log4Logger.IsDebugEnabled)
            {
                Log4Logger.Debug(string.Format("AfterDoValidationCallBack lstValidationResults.Count = {0}", lstValidationResults.Count));

                foreach (ValidationResult vrrr in lstValidationResults)
                {
                    Log4Logger.Debug(string.Format("{0} = {1}, vrrr.aptStartTime = {2}", vrrr.modality, vrrr.modality, vrrr.aptStartTime));
                }
            }

            if (Log4Logger.IsDebugEnabled) Log4Logger.Debug(string.Format("AfterDoValidationCallBack"));

            // The parked request is taken and cleared before it is handed back to TriggerValidate,
            // which starts a thread for it when none is running or parks it again.
            if (mNextListToValidate != null)
            {
                SPSDetail rspsDetail = mNextListToValidate;
                mNextListToValidate = null;
                TriggerValidate(rspsDetail);
            }

            List<Appointment> activeApts = new List<Appointment>();

            // First pass: every active appointment is reset to the good bar colour and its
            // description is cleared, so earlier warnings do not carry over.
            using (AppointmentEnumerator ae = ultraCalendarInfo1.Appointments.GetEnumerator())  
            { 
                while (ae.MoveNext())
                { 
                    Appointment a = ae.Current; 
                    if (Util_isActiveApt(a)) 
                    {
                        a.BarColor = mActiveItemGoodBarColor; 
                        // A clean appointment with a subject keeps that subject in
                        // prevDescBeforeError, so it can be put back after a warning has
                        // overwritten it.
                        if (a.ErrorLevel==0 && (a.Subject.Length > 0))
                        {a.prevDescBeforeError=a.Subject;                                                                    
                          Console.WriteLine(a.prevDescBeforeError);
                        }
                        else
                        {   
                            // if appointment not validated. (happens spliting a existing apt) then by default schedule it
                            if (AllowBookingInCloseTimeForWalkin && lstValidationResults.Count == 0)
                            { 
                                foreach (decimal studyKey in a.StudyKeys)
                                {
                                    var studyActRows = mSpsDetail.Tables[TableSPSSummary.TableName].Select(mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + studyKey);
                                    if (studyActRows != null && studyActRows.Length > 0)
                                    {
                                        foreach (DataRow rr in studyActRows)
                                        {
                                            rr[TableSPSSummary.ColName_BOOKINGStatus_Image] = DWHelpers.TypeHelper.ImageToBytes (Resources.green);
                                        }
                                    } 
                                }
                                a.ErrorLevel = 0; 

                            }
                        }
                        activeApts.Add(a); 
                        a.Description="";
                    }
                }
            }
            // Sorting by ascending error level means that when several results hit the same
            // appointment, the most severe is applied last and stays.
            var lstOrdered = lstValidationResults.OrderBy(o => o.errorLevel).ToList();
            foreach (ValidationResult vr in lstOrdered) 
            { 
                Appointment tapp = null;
                // A result whose start time has no appointment gives -1; the loop still runs, but
                // nothing is assigned and tapp stays null.
                int startindex = Util_findAptIndex(vr.aptStartTime);
                for (int i = startindex; i < ultraCalendarInfo1.Appointments.Count; i++ )
                {
                    // The scan starts at the first appointment at that time and stops at the first
                    // active one with the same owner and start; if none matches, tapp is null.
                    if (startindex > -1)
                    { 
                        tapp = ultraCalendarInfo1.Appointments[i];
                        if (!Util_isActiveApt(tapp))
                        {
                            tapp = null;
                            continue;
                        }
                        /* In some cases (GreenLight resources) the owner key may not be the modality that
                         * caused the validation error and yet the sps would pass the validation as it has
                         * different constraints than the modality owner */
                        if ((decimal.Parse(tapp.OwnerKey) == vr.modality)
                            && tapp.StartDateTime.Equals(vr.aptStartTime))
                        {
                            break;
                        }
                        tapp = null;
                    }
                }
                if (tapp != null)
                {
                    tapp.ErrorLevel = vr.errorLevel;
                    if (tapp.ErrorLevel > 0)
                    {
                        if (tapp.StudyKeys != null)
                        foreach (decimal studyKey in tapp.StudyKeys)
                        {
                            var studyActRows = mSpsDetail.Tables[TableSPSSummary.TableName].Select(mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + studyKey);
                            if (studyActRows != null && studyActRows.Length > 0)
                            {
                                foreach (DataRow rr in studyActRows)
                                {
                                    // Level 1 puts a yellow flag on each matching booking-status
                                    // cell and higher levels put a red image there, so the grid
                                    // shows the same severity as the calendar.
                                    if (vr.errorLevel == 1)
                                    {
                                        rr[TableSPSSummary.ColName_BOOKINGStatus_Image] = DWHelpers.TypeHelper.ImageToBytes(Resources.YellowFlag);
                                    }
                                    else if (vr.errorLevel > 1)
                                    {
                                        rr[TableSPSSummary.ColName_BOOKINGStatus_Image] = DWHelpers.TypeHelper.ImageToBytes(Resources.red);
                                    }
                                }
                            } 
                        }
                        if (vr.errorLevel == 1)
                        {
                            // On a warning or error the subject becomes the start time and the
                            // description gets the translated label and the result text, which the
                            // final pass uses to spot replaced subjects.
                            tapp.Subject = tapp.StartDateTime.ToString(DateTimeUtil.GetSystemTimeFormatString());
                            tapp.Description =  " " +  GUIIntercept.ApplyTranslation("Warning");
                            tapp.BarColor = mActiveItemWarningBarColor;

                            tapp.Description = tapp.Description + ": " + vr.description + " ";
                        }
                        else if (vr.errorLevel > 1)
                        {
                            tapp.Subject = tapp.StartDateTime.ToString(DateTimeUtil.GetSystemTimeFormatString());
                            tapp.Description =  " " + GUIIntercept.ApplyTranslation("Error");
                                
                            tapp.BarColor = mActiveItemErrorBarColor;

                            if (Log4Logger.IsDebugEnabled) Log4Logger.Debug(string.Format("a with a.StartDateTime {0} bar color changed to red", tapp.StartDateTime)); 
                          

                            tapp.Description = tapp.Description + ": " + vr.description + " ";
                        }
                        if (vr.errorLevel >= 1)
                        {
                            string procedureDesc = "";
                            // No study keys gives a count of the modality's studies, several keys
                            // give a study count, and a single key gives that procedure's
                            // description.
                            if (tapp.StudyKeys == null)
                            {
                                procedureDesc = GetStudiesForModality(decimal.Parse(tapp.Owner.Key.ToString())).Count.ToString() + " " + GUIIntercept.ApplyTranslation("procedures");
                            }
                            else if (tapp.StudyKeys.Count > 1)
                            {
                                procedureDesc = tapp.StudyKeys.Count + " " + GUIIntercept.ApplyTranslation("Studies");
                            }
                            else
                            {
                                SPSCodes.SPS_CODERow s = ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(tapp.StudyKeys[0]);
                                procedureDesc = s.DESCRIPTION;
                            }

                            tapp.Description = tapp.Description + "(" + procedureDesc + ")";
                        }
                    }
                    else
                    { 
                        // A result at level 0 marks the appointment's studies green in the
                        // booking-status column.
                        if (tapp.ErrorLevel == 0)
                        {
                            if (tapp.StudyKeys != null)
                            foreach (decimal studyKey in tapp.StudyKeys)
                            {
                                var studyActRows = mSpsDetail.Tables[TableSPSSummary.TableName].Select(mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + studyKey);
                                if (studyActRows != null && studyActRows.Length > 0)
                                {
                                    foreach (DataRow rr in studyActRows)
                                    {
                                        rr[TableSPSSummary.ColName_BOOKINGStatus_Image] = DWHelpers.TypeHelper.ImageToBytes(Resources.green);
                                    }
                                }
                            } 
                        }
                    }
                }
            }
    
            IsValid();

            // An appointment that ends clean but whose subject is no longer than a formatted start
            // time had its subject replaced by an earlier warning, so the saved subject is put
            // back.
            foreach (Appointment a in activeApts)
            {
                string temp = a.StartDateTime.ToString(DateTimeUtil.GetSystemTimeFormatString()); ;

                if (a.ErrorLevel == 0 && a.Subject.Length <= temp.Length)
                {
                    a.Subject = a.prevDescBeforeError;
                }
            }

            DoValidationFinished();
            if (Log4Logger.IsDebugEnabled) Log4Logger.Debug(string.Format("AfterDoValidationCallBack finished"));
        }
    }
}
