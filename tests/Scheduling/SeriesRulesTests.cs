/*
 * Checks the calendar's private series rule against a two-item series: a helper builds the series
 * item rows, puts them into the calendar's private series field by reflection, then asks the rule
 * whether the second bar fits after the first. The test tries one placement the rule should accept
 * and four it should reject, each on a fresh calendar that is disposed after the call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Infragistics.Win.UltraWinSchedule;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Xunit;

namespace Tests.Scheduling
{
    [Collection("UI state")]
    public class SeriesRulesTests
    {
        // A two-item series: the second exam 60 to 120 minutes after the first, on normal work days only.
        static bool Valid(DateTime first, DateTime second)
        {
            using (var calendar = new AppointmentCalendarCtr())
            {
            var items = new StudySeries.STUDY_SERIES_ITEMDataTable();
            // Item 1 has no bounds; item 2 carries the 60 to 120 minute bounds, and both are
            // limited to work days.
            foreach (var (seq, min, max) in new[] { (1m, 0m, 0m), (2m, 60m, 120m) })
            {
                var row = items.NewRow();
                row["STUDY_SERIES_KEY"] = 1m; row["SEQUENCE_ID"] = seq; row["SPS_CODE_KEY"] = seq; row["STUDY_SERIES_ITEM_KEY"] = seq;
                row["MINIMUM_MINUTES_BEFORE"] = min; row["MAXIMUM_MINUTES_AFTER"] = max; row["ONLY_ON_NORMAL_WORK_DAY"] = "Y";
                items.Rows.Add(row);
            }
            // The rule is handed only a bar and the map of bars, so the series must be in this
            // field before the call.
            typeof(AppointmentCalendarCtr).GetField("mSeriesSearch", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(calendar, items);
            // The keys and each bar's seriesSequenceID match the rows' SEQUENCE_ID values.
            var apts = new Dictionary<string, Appointment>
            {
                { "1", new Appointment(first, first.AddMinutes(15)) { seriesSequenceID = "1" } },
                { "2", new Appointment(second, second.AddMinutes(15)) { seriesSequenceID = "2" } },
            };
            // The overload is chosen by its parameter types; the bar under test goes in together
            // with the whole map.
            var rule = typeof(AppointmentCalendarCtr).GetMethod("SeriesRulesValidation", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Appointment), typeof(Dictionary<string, Appointment>) }, null);
            return (bool)rule.Invoke(calendar, new object[] { apts["2"], apts });
            }
        }

        [Fact]
        public void TheSecondExamOfASeriesKeepsToItsIntervalAfterTheFirstOnWorkDays()
        {
            var monday = new DateTime(2026, 12, 21, 9, 0, 0);
            Assert.True(Valid(monday, monday.AddMinutes(90)));
            Assert.False(Valid(monday, monday.AddMinutes(30)));     // too soon
            Assert.False(Valid(monday, monday.AddMinutes(180)));    // too late
            Assert.False(Valid(monday, monday.AddMinutes(-60)));    // before the first
            var saturday = new DateTime(2026, 12, 26, 9, 0, 0);
            // This is the same 90-minute gap that passes on the Monday, so only the day differs.
            Assert.False(Valid(saturday, saturday.AddMinutes(90))); // not a work day
        }
    }
}
