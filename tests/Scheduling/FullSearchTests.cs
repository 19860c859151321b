/*
 * Tests the FullSearch slot search against small in-memory DataSets rather than a database. Data
 * builds one room, one study code and one template, and hands back the holiday, exception and
 * booking tables through out parameters. Tests add rows to those same objects, so later searches
 * see the changes. First runs a five-day search and reduces the result to the start and room of
 * the first suggested item.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Scheduling.DataModel.SearchDM;
using Xunit;

namespace Tests.Scheduling
{
    public class FullSearchTests
    {
        // Room 7 opens 08:00-12:00 (indicator 1 = available) on every weekday; a study of code 3 lasts 30 minutes.
        static DataSet Set(string table, params string[] columns)
        {
            var ds = new DataSet();
            var t = ds.Tables.Add(table);
            // A trailing '@' marks a DateTime column and is trimmed from the name; other columns
            // are typed object. For example, "FROM_TIME@" becomes a DateTime column named
            // FROM_TIME.
            foreach (string c in columns) t.Columns.Add(c.TrimEnd('@'), c.EndsWith("@") ? typeof(DateTime) : typeof(object));
            return ds;
        }

        static SearchDataSets Data(DateTime day, out DataSet holidays, out DataSet exceptions, out DataTable bookings)
        {
            var msg = Set("MODALITY_SCHEDULE", "MODALITY_SCHEDULE_GROUP_KEY", "SPS_CODE_KEY", "MODALITY_KEY", "SCHEDULE_TEMPLATE_KEY", "PRIORITY");
            // Values follow the column order: group 1 books code 3 in room 7 with template 50 at
            // priority 1.
            msg.Tables[0].Rows.Add(1m, 3m, 7m, 50m, 1m);
            var st = Set("SCHEDULE_TEMPLATE_ITEM", "SCHEDULE_TEMPLATE_VERSION_KEY", "DAY_OF_WEEK", "SCHEDULE_SCHEME_KEY", "FROM_TIME@", "TO_TIME@", "AVAILABILITY_INDICATOR_KEY");
            st.Tables.Add("SCHEDULE_TEMPLATE_VERSION").Columns.AddRange(new[] { new DataColumn("SCHEDULE_TEMPLATE_KEY"), new DataColumn("SCHEDULE_TEMPLATE_VERSION_KEY") });
            st.Tables[1].Rows.Add(50m, 500m);
            // DAY_OF_WEEK is stored as the strings "0" to "6", so the template has one 08:00-12:00
            // item for each of the seven day numbers, all with indicator 1.
            for (int d = 0; d < 7; d++) st.Tables[0].Rows.Add(500m, d.ToString(), 0m, day.AddHours(8), day.AddHours(12), 1m);
            var sps = Set("SPS", "SPS_ID", "SPS_CODE_KEY", "SERIES_SEQUENCE_ID", "DURATION_MODIFIER");
            // SPS 11 is of code 3 and has no series step and no duration modifier.
            sps.Tables[0].Rows.Add(11m, 3m, DBNull.Value, DBNull.Value);
            var codes = Set("SPS_CODE", "SPS_CODE_KEY", "DURATION", "PREPARATION_TIME");
            codes.Tables[0].Rows.Add(3m, 30m, DBNull.Value);
            var rooms = Set("MODALITY", "MODALITY_KEY", "ORG_STRUCTURE_KEY");
            rooms.Tables[0].Rows.Add(7m, 1m);
            rooms.Tables.Add("MODALITY_AVAILABLE_EXCEPTION").Columns.AddRange(new[] { new DataColumn("MODALITY_KEY"), new DataColumn("FROM_DATE", typeof(DateTime)), new DataColumn("TO_DATE", typeof(DateTime)), new DataColumn("AVAILABILITY_INDICATOR_KEY") });
            holidays = Set("HOLIDAY", "HOLIDAY_DATE@", "ACTIVE");
            exceptions = Set("SCHEDULE_EXCEPTION", "SCHEDULE_EXCEPTION_KEY", "SCHEDULE_SCHEME_KEY", "EXCEPTION_DATE@", "SPS_CODE_KEY", "MODALITY", "SCHEDULE_GROUP_KEY");
            exceptions.Tables.Add("SCHEDULE_EXCEPTION_ITEM").Columns.AddRange(new[] { new DataColumn("SCHEDULE_EXCEPTION_KEY"), new DataColumn("FROM_TIME", typeof(DateTime)), new DataColumn("TO_TIME", typeof(DateTime)), new DataColumn("AVAILABILITY_INDICATOR_KEY") });
            bookings = new DataTable();
            bookings.Columns.Add("SPS_ID"); bookings.Columns.Add("START_DATETIME", typeof(DateTime)); bookings.Columns.Add("DURATION");
            var indicators = Set("AVAILABILITY_INDICATOR", "AVAILABILITY_INDICATOR_KEY", "DEFAULT_SEARCH");
            // Indicator 1 is searched by default ("Y"); indicator 2 is not ("N").
            indicators.Tables[0].Rows.Add(1m, "Y"); indicators.Tables[0].Rows.Add(2m, "N");
            return new SearchDataSets(msg, st, sps, codes, new DataSet(), rooms, holidays, indicators, new DataSet(), new DataSet(), exceptions, new DataSet(), null, null, null);
        }

        static ScheduleFirst First(SearchDataSets data, DataTable bookings, DateTime from)
        {
            // The booking lookup ignores room and range and always returns this one table, so rows
            // a test adds later are seen by the next search.
            var search = new FullSearch(new[] { 3m }, 1m, data.ModalityScheduleGroupSet, new[] { 7m }, null, false) { BookingsByModality = (m, f, t) => bookings };
            var result = search.SearchMulti(new List<int>(), from, from.AddDays(5), 0m, 1m, 1, data, null, null, 99m, false, false);
            // Only the first item of the first result set is kept; null is returned when the
            // search yields no sets.
            return result.Count == 0 ? null : new ScheduleFirst { Start = result[0][0].StartTime, Modality = result[0][0].Modality };
        }

        class ScheduleFirst { public DateTime Start; public decimal Modality; }

        /// <summary>
        /// Midnight ten days from today; every fixture time is an hour offset from it.
        /// </summary>
        static readonly DateTime Day = DateTime.Today.AddDays(10);

        [Fact]
        public void SuggestedSlotIsTheFirstOpenTemplateTimeAfterBookingsAndSkipsAHoliday()
        {
            DataSet holidays, exceptions; DataTable bookings;
            var data = Data(Day, out holidays, out exceptions, out bookings);
            // With no bookings, the earliest template time wins: 08:00.
            Assert.Equal(Day.AddHours(8), First(data, bookings, Day).Start);

            bookings.Rows.Add(99m, Day.AddHours(8), 45m);
            // A 45-minute booking at 08:00 occupies 08:00-08:45, so the 30-minute study starts at
            // 08:45.
            Assert.Equal(Day.AddHours(8).AddMinutes(45), First(data, bookings, Day).Start);

            holidays.Tables[0].Rows.Add(Day, "Y");
            // An active holiday on Day moves the first slot to 08:00 of the following day.
            Assert.Equal(Day.AddDays(1).AddHours(8), First(data, bookings, Day).Start);
        }

        [Fact]
        public void ScheduleExceptionClosesTemplateTimeAndOpensItsOwn()
        {
            DataSet holidays, exceptions; DataTable bookings;
            var data = Data(Day, out holidays, out exceptions, out bookings);
            // The exception applies on Day to scheme 0, code 3 and modality "7", with no schedule
            // group.
            exceptions.Tables[0].Rows.Add(1m, 0m, Day, 3m, "7", DBNull.Value);
            exceptions.Tables[1].Rows.Add(1m, Day.AddHours(6), Day.AddHours(10), 2m);  // 06-10 unavailable
            exceptions.Tables[1].Rows.Add(1m, Day.AddHours(13), Day.AddHours(14), 1m); // 13-14 available
            var first = First(data, bookings, Day);
            // 06-10 is closed, which leaves 10-12 of the template as the earliest open time.
            Assert.Equal(Day.AddHours(10), first.Start);
            bookings.Rows.Add(99m, Day.AddHours(10), 120m);
            // A 120-minute booking at 10:00 fills the room until 12:00, so the exception's own
            // 13-14 window is next.
            Assert.Equal(Day.AddHours(13), First(data, bookings, Day).Start);
        }

        [Fact]
        public void NegativeDurationIsRefused()
        {
            DataSet holidays, exceptions; DataTable bookings;
            var data = Data(Day, out holidays, out exceptions, out bookings);
            data.SPSDetailSet.Tables[0].Rows[0]["DURATION_MODIFIER"] = -40m;
            // The modifier is added to the code's 30 minutes: 30 + (-40) = -10, and the exception
            // carries that -10.
            Assert.Equal(-10m, Assert.Throws<NegativeDurationException>(() => First(data, bookings, Day)).Duration);
        }

        [Fact]
        public void ConsecutiveStudiesShareTheRoomAndSaveTheCommonPreparationTime()
        {
            DataSet holidays, exceptions; DataTable bookings;
            var data = Data(Day, out holidays, out exceptions, out bookings);
            data.SPSCodesSet.Tables[0].Rows[0]["PREPARATION_TIME"] = 10m;
            // Code 4 lasts 20 minutes with 10 minutes of preparation; code 3 is given the same 10
            // minutes of preparation.
            data.SPSCodesSet.Tables[0].Rows.Add(4m, 20m, 10m);
            data.ModalityScheduleGroupSet.Tables[0].Rows.Add(1m, 4m, 7m, 50m, 1m);
            data.SPSDetailSet.Tables[0].Rows.Add(12m, 4m, DBNull.Value, DBNull.Value);
            var search = new FullSearch(new[] { 3m, 4m }, 1m, data.ModalityScheduleGroupSet, new[] { 7m }, null, false) { BookingsByModality = (m, f, t) => bookings };
            // This call passes true in the first of the two trailing flags, unlike the other
            // searches, and takes the first result set.
            var set = search.SearchMulti(new List<int>(), Day, Day.AddDays(2), 0m, 1m, 1, data, null, null, 99m, true, false)[0];
            Assert.Equal(new[] { Day.AddHours(8), Day.AddHours(8).AddMinutes(30) }, set.Select(i => i.StartTime));
            // The second study follows the first at 08:30, and its 20 minutes less the shared 10
            // of preparation leave 10.
            Assert.Equal(new[] { 30d, 10d }, set.Select(i => i.Duration));
        }

        [Fact]
        public void ResourceRequirementWaitsForTheRequiredPersonsScheduledTime()
        {
            DataSet holidays, exceptions; DataTable bookings;
            var data = Data(Day, out holidays, out exceptions, out bookings);
            var schedule = Set("RESOURCE_SCHEDULE", "RESOURCE_PERSON_KEY", "SPS_CODE_KEY", "SCHEDULE_TEMPLATE_KEY", "PRIORITY");
            // Person 5 does code 3 under template 60, whose version 600 opens only 10:00-11:00 on
            // Day's weekday.
            schedule.Tables[0].Rows.Add(5m, 3m, 60m, 1m);
            data.ResourceScheduleSet = schedule;
            data.ScheduleTemplateSet.Tables[1].Rows.Add(60m, 600m);
            data.ScheduleTemplateSet.Tables[0].Rows.Add(600m, ((int)Day.DayOfWeek).ToString(), 0m, Day.AddHours(10), Day.AddHours(11), 1m);
            var requirement = new ResourceRequirement { SPSID = 11m, SPSCodeKey = 3m, RequirementKey = 70m, RequiredPersonKey = 5m, ResourceSelectionType = ResourceSelectionType.Specific };
            var search = new FullSearch(new[] { 3m }, 1m, data.ModalityScheduleGroupSet, new[] { 7m }, null, false) { BookingsByModality = (m, f, t) => bookings };
            var item = search.SearchMulti(new List<int>(), Day, Day.AddDays(1), 0m, 1m, 1, data, null, new List<ResourceRequirement> { requirement }, 99m, false, false)[0][0];
            // The room opens at 08:00, but the required person is only scheduled from 10:00, so
            // the slot starts then.
            Assert.Equal(Day.AddHours(10), item.StartTime);
            // The allocation maps requirement key 70 to the chosen person, 5.
            Assert.Equal(5m, item.SelectedResourceAllocation[70m]);
        }
    }
}
