/*
 * Finds ranked sets of appointment slots for the selected studies. SearchMulti stores its
 * arguments in the search fields and clears the booking cache, so every other member depends on a
 * SearchMulti call in progress. It then asks FindConsecutive or FindSequential for one set per
 * pass, moving the start forward each time. Both pick rooms through CandidateModalities and test
 * them with FindInRoom, which goes day by day over the spans that FreeTime builds with Union,
 * Subtract, Override and Intersect, steps start times, and checks people with AllocateResources.
 * Bookings keeps each room's day of bookings for the rest of the search.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SchedulingClientAdapter;
using SchedulingDataModel.DataModel;

namespace Scheduling.DataModel.SearchDM
{
    /// <summary>
    /// The scheduling engine's slot search. For the studies of the SPS detail it finds the earliest slots
    /// in the rooms of the schedule group: open time comes from the room's schedule template (version in
    /// force, weekday, patient scheme), is changed by schedule exceptions and room exceptions, closed on
    /// holidays and outside the room's open/close dates, cut to the per-weekday windows, and reduced by the
    /// room's existing bookings (up to MAX_STUDIES_TIMESLOT at once) and the patient's other exams.
    /// Resource requirements need one free person each. Consecutive search puts all studies back to back in
    /// one room; otherwise each study starts when the one before has ended.
    /// </summary>
    public class FullSearch
    {
        /// <summary>
        /// A time range used as [Start, End). Union drops ranges whose Start is not before End and
        /// merges touching ones, e.g. 9:00–9:30 and 9:30–10:00 become 9:00–10:00.
        /// </summary>
        struct Span
        {
            public DateTime Start, End;
            public Span(DateTime start, DateTime end) { Start = start; End = end; }
        }

        /// <summary>
        /// When empty, every SPS row that has a code takes part.
        /// </summary>
        readonly decimal[] mSpsCodes;
        /// <summary>
        /// The schedule group that FreeTime prefers when picking a room's MODALITY_SCHEDULE row.
        /// CandidateModalities uses the groupKey argument instead.
        /// </summary>
        readonly decimal mGroupKey;
        readonly DataSet mModalitySchedule;
        /// <summary>
        /// The rooms the search may use. They are also the rooms whose bookings are checked for the
        /// patient's own appointments.
        /// </summary>
        readonly decimal[] mModalities;
        /// <summary>
        /// The patient's exams elsewhere. Any whose SPS_ID is among the searched studies is
        /// ignored, so a study never blocks itself.
        /// </summary>
        readonly List<ScheduleAptItem> mFutureExams;
        /// <summary>
        /// Splits candidate rooms into PRIORITY groups and makes FindConsecutive stop at the first
        /// room that yields a set.
        /// </summary>
        readonly bool mUseModalityPriorities;

        /// <summary>
        /// The per-search state below is replaced by each SearchMulti call.
        /// </summary>
        SearchDataSets mData;
        HashSet<decimal> mValidIndicators;
        decimal mSchemeKey;
        decimal mPatientKey;
        /// <summary>
        /// Null means any weekday. Otherwise a day needs an entry, whose [0] and [1] give the open
        /// window's times of day.
        /// </summary>
        Dictionary<DayOfWeek, DateTime[]> mDayWindows;
        List<ResourceRequirement> mRequirements;
        HashSet<decimal> mStudyIds;
        /// <summary>
        /// Cache for Bookings, keyed by room and day. It is cleared at each SearchMulti so rows
        /// fetched for another search are not reused.
        /// </summary>
        readonly Dictionary<string, List<DataRow>> mBookings = new Dictionary<string, List<DataRow>>();

        public bool UseStudyResourcePriorities { get; set; }
        public bool IncludeManualOnlyModalities { get; set; }
        /// <summary>
        /// Used as a study's duration when neither an override nor its SPS code gives one. It is
        /// also the floor for a shortened follow-on study and the length of a booking without
        /// DURATION.
        /// </summary>
        public int MinimumDuration { get; set; } = 5;
        /// <summary>
        /// The step between tried start times in FindInRoom, and how far SearchMulti moves past
        /// each result's first start.
        /// </summary>
        public int StepMinutes { get; set; } = 5;
        /// <summary>The bookings of a room between two times (rows with SPS_ID, START_DATETIME, DURATION).</summary>
        public Func<decimal, DateTime, DateTime, DataTable> BookingsByModality { get; set; }

        /// <summary>
        /// Null arrays and lists become empty, so later Contains and Where calls need no null
        /// checks.
        /// </summary>
        public FullSearch(decimal[] spsCodes, decimal groupKey, DataSet modalityScheduleGroup, decimal[] modalities,
            List<ScheduleAptItem> futureExams, bool useModalityPriorities)
        {
            mSpsCodes = spsCodes ?? new decimal[0];
            mGroupKey = groupKey;
            mModalitySchedule = modalityScheduleGroup;
            mModalities = modalities ?? new decimal[0];
            mFutureExams = futureExams ?? new List<ScheduleAptItem>();
            mUseModalityPriorities = useModalityPriorities;
        }

        /// <summary>
        /// Returns up to maxResults sets (at least one is tried). Each set holds one item per
        /// study, in study order.
        /// </summary>
        public List<List<ScheduleAptItem>> SearchMulti(List<int> validIndicators, DateTime start, DateTime end, decimal schemeKey,
            decimal groupKey, int maxResults, SearchDataSets dataSets, Dictionary<DayOfWeek, DateTime[]> dayWindows,
            List<ResourceRequirement> requirements, decimal patientKey, bool consecutive, bool sameServer, bool validate = false)
        {
            mData = dataSets;
            mSchemeKey = schemeKey;
            mPatientKey = patientKey;
            mDayWindows = dayWindows;
            mRequirements = requirements ?? new List<ResourceRequirement>();
            mBookings.Clear();
            // Indicator keys arrive as ints but are compared as decimals. When none are given, the
            // indicators flagged DEFAULT_SEARCH = "Y" are used.
            mValidIndicators = new HashSet<decimal>((validIndicators ?? new List<int>()).Select(i => (decimal)i));
            if (mValidIndicators.Count == 0)
                foreach (DataRow row in Rows(mData.AvailabilityIndicatorSet, "AVAILABILITY_INDICATOR"))
                    if (Equals(row["DEFAULT_SEARCH"], "Y")) mValidIndicators.Add(Convert.ToDecimal(row["AVAILABILITY_INDICATOR_KEY"]));

            // Studies are SPS rows with a code, limited to mSpsCodes when given. They are ordered
            // by SERIES_SEQUENCE_ID, with rows lacking one last, then by SPS_ID, and this is the
            // order of the items in each set.
            List<DataRow> studies = Rows(mData.SPSDetailSet, "SPS")
                .Where(r => !r.IsNull("SPS_CODE_KEY") && (mSpsCodes.Length == 0 || mSpsCodes.Contains(Convert.ToDecimal(r["SPS_CODE_KEY"]))))
                .OrderBy(r => r.IsNull("SERIES_SEQUENCE_ID") ? decimal.MaxValue : Convert.ToDecimal(r["SERIES_SEQUENCE_ID"]))
                .ThenBy(r => Convert.ToDecimal(r["SPS_ID"])).ToList();
            // The IDs of the studies being placed, so Bookings and the patient check ignore their
            // current appointments.
            mStudyIds = new HashSet<decimal>(studies.Select(r => Convert.ToDecimal(r["SPS_ID"])));

            var results = new List<List<ScheduleAptItem>>();
            DateTime from = start;
            // The loop stops when no set is found, when enough sets are found, or when the start
            // reaches end.
            while (studies.Count > 0 && results.Count < Math.Max(1, maxResults) && from < end)
            {
                List<ScheduleAptItem> set = consecutive ? FindConsecutive(studies, from, end, groupKey) : FindSequential(studies, from, end, groupKey, sameServer);
                if (set == null) break;
                results.Add(set);
                // The next pass starts StepMinutes after this set's first start. E.g. a set at
                // 9:00 with a step of 5 makes the next pass begin at 9:05, so later sets may
                // overlap earlier ones.
                from = set[0].StartTime.AddMinutes(StepMinutes);
            }
            return results;
        }

        /// <summary>
        /// Places the studies one after another, each in its own best room. A study tries the
        /// priority groups in order and keeps the earliest slot from the first group that has any.
        /// Each following study starts no earlier than the previous item's end. Passing set as
        /// placed makes earlier items block the patient and their people. One study that can't be
        /// placed makes the whole set null.
        /// </summary>
        List<ScheduleAptItem> FindSequential(List<DataRow> studies, DateTime from, DateTime end, decimal groupKey, bool sameServer)
        {
            var set = new List<ScheduleAptItem>();
            DateTime earliest = from;
            object facility = null;
            foreach (DataRow study in studies)
            {
                ScheduleAptItem best = null;
                foreach (var group in CandidateModalities(study, groupKey))
                {
                    foreach (decimal modality in group)
                    {
                        // facility stays null until a room is chosen, so the first study may use
                        // any facility. After that, with sameServer, rooms of another
                        // ORG_STRUCTURE_KEY are skipped.
                        if (sameServer && facility != null && !Equals(Facility(modality), facility)) continue;
                        ScheduleAptItem found = FindInRoom(new List<DataRow> { study }, modality, earliest, end, set)?.FirstOrDefault();
                        if (found != null && (best == null || found.StartTime < best.StartTime)) best = found;
                    }
                    if (best != null) break;
                }
                if (best == null) return null;
                if (facility == null) facility = Facility(best.Modality);
                set.Add(best);
                earliest = best.EndTime;
            }
            return set;
        }

        List<ScheduleAptItem> FindConsecutive(List<DataRow> studies, DateTime from, DateTime end, decimal groupKey)
        {
            var candidateGroups = studies.Select(s => CandidateModalities(s, groupKey).SelectMany(g => g).ToList()).ToList();
            // Only rooms that every study may use can hold the whole chain, in the first study's
            // candidate order. SearchMulti calls this only with at least one study, which
            // Aggregate needs.
            List<decimal> shared = candidateGroups.Aggregate((a, b) => a.Intersect(b).ToList());
            List<ScheduleAptItem> best = null;
            foreach (decimal modality in shared)
            {
                // An empty placed list is passed, because the chain's own items are checked
                // against each other inside FindInRoom.
                List<ScheduleAptItem> found = FindInRoom(studies, modality, from, end, new List<ScheduleAptItem>());
                if (found != null && (best == null || found[0].StartTime < best[0].StartTime)) best = found;
                // With priorities, the first room that fits wins even if a later room could start
                // earlier.
                if (best != null && mUseModalityPriorities) break;
            }
            return best;
        }

        /// <summary>The rooms a study may go to, best priority group first (one group unless priorities are used).</summary>
        IEnumerable<List<decimal>> CandidateModalities(DataRow study, decimal groupKey)
        {
            decimal code = Convert.ToDecimal(study["SPS_CODE_KEY"]);
            // Keeps rows of this group, code and allowed room. Rows with PRIORITY -1 are left out
            // unless IncludeManualOnlyModalities is set.
            var rows = Rows(mModalitySchedule, "MODALITY_SCHEDULE").Where(r => Convert.ToDecimal(r["MODALITY_SCHEDULE_GROUP_KEY"]) == groupKey
                && Convert.ToDecimal(r["SPS_CODE_KEY"]) == code && mModalities.Contains(Convert.ToDecimal(r["MODALITY_KEY"]))
                && (IncludeManualOnlyModalities || r.IsNull("PRIORITY") || Convert.ToDecimal(r["PRIORITY"]) != -1)).ToList();
            if (!mUseModalityPriorities)
                return new[] { rows.Select(r => Convert.ToDecimal(r["MODALITY_KEY"])).Distinct().ToList() };
            // Rows without PRIORITY sort last. E.g. rows with priorities 1, 1 and 2 give two
            // groups: the rooms of priority 1, then the room of priority 2.
            return rows.GroupBy(r => r.IsNull("PRIORITY") ? decimal.MaxValue : Convert.ToDecimal(r["PRIORITY"])).OrderBy(g => g.Key)
                .Select(g => g.Select(r => Convert.ToDecimal(r["MODALITY_KEY"])).Distinct().ToList());
        }

        /// <summary>The earliest start in the room from which the studies fit back to back, or null.</summary>
        List<ScheduleAptItem> FindInRoom(List<DataRow> studies, decimal modality, DateTime from, DateTime end, List<ScheduleAptItem> placed)
        {
            // Durations depend on the room through its overrides, so they are computed per room.
            // total is the length of the whole back-to-back chain.
            var durations = Durations(studies, modality);
            int total = durations.Sum();
            // Days run from from's date up to end. Starts on the first day are clipped below to
            // from.
            for (DateTime day = from.Date; day < end; day = day.AddDays(1))
            {
                List<Span> free = FreeTime(modality, day, studies, placed);
                foreach (Span span in free)
                {
                    DateTime s = span.Start < from ? from : span.Start;
                    // Rounds the start up to a whole minute, e.g. 08:00:30 becomes 08:01 while
                    // 08:00:00 stays as it is.
                    s = s.AddTicks(-(s.Ticks % TimeSpan.TicksPerMinute)).AddMinutes(s.Ticks % TimeSpan.TicksPerMinute == 0 ? 0 : 1);
                    // The whole chain must fit inside a single free span and finish by end. E.g. a
                    // total of 45 in a 9:00–10:00 span with step 5 tries 9:00, 9:05, 9:10 and
                    // 9:15.
                    for (; s.AddMinutes(total) <= span.End && s.AddMinutes(total) <= end; s = s.AddMinutes(StepMinutes))
                    {
                        var items = new List<ScheduleAptItem>();
                        DateTime t = s;
                        bool ok = true;
                        // Items are chained end to start. Earlier items of the chain count as
                        // others, so no person is given to two overlapping items. A study without
                        // free people fails this start time.
                        for (int i = 0; i < studies.Count && ok; i++)
                        {
                            var item = NewItem(studies[i], modality, t, durations[i]);
                            ok = AllocateResources(studies[i], item, placed.Concat(items).ToList());
                            items.Add(item);
                            t = item.EndTime;
                        }
                        if (ok) return items;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the item for one study. Sequence_ID and Series_Key are set only when the series
        /// sequence, or the requested procedure's STUDY_SERIES_KEY, is present.
        /// </summary>
        ScheduleAptItem NewItem(DataRow study, decimal modality, DateTime start, int duration)
        {
            var item = new ScheduleAptItem
            {
                StartTime = start, EndTime = start.AddMinutes(duration), Modality = modality, Duration = duration,
                SPS_ID = Convert.ToDecimal(study["SPS_ID"]), SPS_Code_Key = Convert.ToDecimal(study["SPS_CODE_KEY"])
            };
            if (!study.IsNull("SERIES_SEQUENCE_ID")) item.Sequence_ID = Convert.ToDecimal(study["SERIES_SEQUENCE_ID"]);
            // Finds the study's requested procedure by REQUESTED_PROCEDURE_ID in the study's own
            // DataSet, when that table and column exist.
            DataRow rp = study.Table.DataSet.Tables.Contains("REQUESTED_PROCEDURE") && study.Table.Columns.Contains("REQUESTED_PROCEDURE_ID")
                ? Rows(study.Table.DataSet, "REQUESTED_PROCEDURE").FirstOrDefault(r => Equals(r["REQUESTED_PROCEDURE_ID"], study["REQUESTED_PROCEDURE_ID"])) : null;
            if (rp != null && rp.Table.Columns.Contains("STUDY_SERIES_KEY") && !rp.IsNull("STUDY_SERIES_KEY")) item.Series_Key = Convert.ToDecimal(rp["STUDY_SERIES_KEY"]);
            return item;
        }

        /// <summary>
        /// Durations in the room: the room's override or the study's duration (at least the minimum), plus the
        /// study's modifier; a study that follows another back to back saves the shared preparation time.
        /// </summary>
        List<int> Durations(List<DataRow> studies, decimal modality)
        {
            var result = new List<int>();
            int prevPreparation = 0;
            foreach (DataRow study in studies)
            {
                decimal code = Convert.ToDecimal(study["SPS_CODE_KEY"]);
                // The override for this room and code wins over the code's DURATION, which wins
                // over MinimumDuration.
                DataRow over = Rows(mData.ModalityDurationSet, "MODALITY_DURATION_OVERRIDE")
                    .FirstOrDefault(r => Convert.ToDecimal(r["MODALITY_KEY"]) == modality && Convert.ToDecimal(r["SPS_CODE_KEY"]) == code);
                DataRow codeRow = Rows(mData.SPSCodesSet, "SPS_CODE").FirstOrDefault(r => Convert.ToDecimal(r["SPS_CODE_KEY"]) == code);
                decimal duration = over != null ? Convert.ToDecimal(over["DURATION"])
                    : codeRow != null && !codeRow.IsNull("DURATION") ? Convert.ToDecimal(codeRow["DURATION"]) : MinimumDuration;
                if (study.Table.Columns.Contains("DURATION_MODIFIER") && !study.IsNull("DURATION_MODIFIER"))
                    duration += Convert.ToDecimal(study["DURATION_MODIFIER"]);
                // A modifier that brings the duration to zero or below throws
                // NegativeDurationException, which nothing here catches, so it leaves SearchMulti.
                if (duration <= 0) throw new NegativeDurationException(duration);
                int preparation = codeRow != null && codeRow.Table.Columns.Contains("PREPARATION_TIME") && !codeRow.IsNull("PREPARATION_TIME")
                    ? Convert.ToInt32(codeRow["PREPARATION_TIME"]) : 0;
                // The cast truncates any fraction, e.g. 22.5 becomes 22.
                int initial = (int)duration;
                // A later study saves the smaller of its own and the carried preparation time.
                // With MinimumDuration 5: study A takes 30 min with prep 10, gives 30 and carries
                // 10. Study B takes 20 min with prep 15, gives max(5, 20 − 10) = 10 and carries
                // max(15, 10) = 15.
                int d = result.Count == 0 ? initial : Math.Max(MinimumDuration, initial - Math.Min(preparation, prevPreparation));
                prevPreparation = result.Count == 0 ? Math.Min(initial, preparation) : Math.Max(Math.Min(initial, preparation), prevPreparation);
                result.Add(d);
            }
            return result;
        }

        /// <summary>The bookable spans of the room on the day, for the first study's code.</summary>
        List<Span> FreeTime(decimal modality, DateTime day, List<DataRow> studies, List<ScheduleAptItem> placed)
        {
            var none = new List<Span>();
            // Holidays, days before OPEN_DATE, days from CLOSE_DATE on, and weekdays missing from
            // mDayWindows give no time.
            if (IsHoliday(day)) return none;
            DataRow room = Rows(mData.ModalitySet, "MODALITY").FirstOrDefault(r => Convert.ToDecimal(r["MODALITY_KEY"]) == modality);
            if (room != null && room.Table.Columns.Contains("OPEN_DATE") && !room.IsNull("OPEN_DATE") && day < ((DateTime)room["OPEN_DATE"]).Date) return none;
            if (room != null && room.Table.Columns.Contains("CLOSE_DATE") && !room.IsNull("CLOSE_DATE") && day >= ((DateTime)room["CLOSE_DATE"]).Date) return none;
            if (mDayWindows != null && !mDayWindows.ContainsKey(day.DayOfWeek)) return none;

            // Only the first study's code picks the schedule and its exceptions, so later studies
            // in a chain use the first study's open time.
            decimal code = Convert.ToDecimal(studies[0]["SPS_CODE_KEY"]);
            // The row for the search's group is preferred. Any row for the room and code is the
            // fallback.
            DataRow schedule = Rows(mModalitySchedule, "MODALITY_SCHEDULE").FirstOrDefault(r => Convert.ToDecimal(r["MODALITY_KEY"]) == modality
                && Convert.ToDecimal(r["SPS_CODE_KEY"]) == code && Convert.ToDecimal(r["MODALITY_SCHEDULE_GROUP_KEY"]) == mGroupKey)
                ?? Rows(mModalitySchedule, "MODALITY_SCHEDULE").FirstOrDefault(r => Convert.ToDecimal(r["MODALITY_KEY"]) == modality && Convert.ToDecimal(r["SPS_CODE_KEY"]) == code);
            if (schedule == null) return none;
            // Template spans for the patient's scheme, keeping only those whose indicator is valid
            // on this day.
            List<Span> free = TemplateTime(Convert.ToDecimal(schedule["SCHEDULE_TEMPLATE_KEY"]), day, mSchemeKey, true);

            // schedule exceptions of the room, study and scheme on that day replace the template where they lie
            foreach (DataRow ex in Rows(mData.ScheduleExceptionSet, "SCHEDULE_EXCEPTION").Where(r => !r.IsNull("MODALITY") && Convert.ToDecimal(r["MODALITY"]) == modality
                && Convert.ToDecimal(r["SPS_CODE_KEY"]) == code && ((DateTime)r["EXCEPTION_DATE"]).Date == day
                && (mSchemeKey == decimal.MinValue || Convert.ToDecimal(r["SCHEDULE_SCHEME_KEY"]) == mSchemeKey)
                && (r.IsNull("SCHEDULE_GROUP_KEY") || Convert.ToDecimal(r["SCHEDULE_GROUP_KEY"]) == mGroupKey)))
                foreach (DataRow item in Rows(mData.ScheduleExceptionSet, "SCHEDULE_EXCEPTION_ITEM").Where(i => Convert.ToDecimal(i["SCHEDULE_EXCEPTION_KEY"]) == Convert.ToDecimal(ex["SCHEDULE_EXCEPTION_KEY"])))
                    free = Override(free, OnDay(day, (DateTime)item["FROM_TIME"], (DateTime)item["TO_TIME"]), IsValid(item["AVAILABILITY_INDICATOR_KEY"], day));

            // room exceptions (blackouts or extra time)
            foreach (DataRow ex in Rows(mData.ModalitySet, "MODALITY_AVAILABLE_EXCEPTION").Where(r => Convert.ToDecimal(r["MODALITY_KEY"]) == modality))
            {
                // Clips the room exception to this day. E.g. two days off from 14:00 give 14:00 to
                // midnight on the first day. An invalid indicator removes the span and a valid one
                // adds it.
                Span span = new Span((DateTime)ex["FROM_DATE"] < day ? day : (DateTime)ex["FROM_DATE"], (DateTime)ex["TO_DATE"] > day.AddDays(1) ? day.AddDays(1) : (DateTime)ex["TO_DATE"]);
                if (span.Start < span.End) free = Override(free, span, IsValid(ex["AVAILABILITY_INDICATOR_KEY"], day));
            }

            if (mDayWindows != null)
            {
                // Free time is cut to the weekday's window. The ContainsKey check above ensures
                // the entry exists.
                DateTime[] w = mDayWindows[day.DayOfWeek];
                free = Intersect(free, new List<Span> { OnDay(day, w[0], w[1]) });
            }

            // the room's bookings, where as many overlap as it takes at once
            int capacity = room != null && room.Table.Columns.Contains("MAX_STUDIES_TIMESLOT") && !room.IsNull("MAX_STUDIES_TIMESLOT")
                ? Math.Max(1, Convert.ToInt32(room["MAX_STUDIES_TIMESLOT"])) : 1;
            // Booked time blocks only where capacity bookings overlap. Without
            // MAX_STUDIES_TIMESLOT the room takes one booking at a time.
            var booked = Bookings(modality, day).Select(r => Booking(r)).ToList();
            free = Subtract(free, Saturated(booked, capacity));

            // the patient can't be in two places: own other bookings, future exams and this set's studies
            var patientBusy = mFutureExams.Where(e => !mStudyIds.Contains(e.SPS_ID)).Select(e => new Span(e.StartTime, e.EndTime))
                .Concat(placed.Select(p => new Span(p.StartTime, p.EndTime))).ToList();
            // The patient's bookings in any allowed room that day, found by PATIENT_PERSON_KEY,
            // also block the time.
            foreach (decimal other in mModalities)
                patientBusy.AddRange(Bookings(other, day).Where(r => r.Table.Columns.Contains("PATIENT_PERSON_KEY") && !r.IsNull("PATIENT_PERSON_KEY")
                    && Convert.ToDecimal(r["PATIENT_PERSON_KEY"]) == mPatientKey).Select(r => Booking(r)));
            return Subtract(free, patientBusy);
        }

        /// <summary>The spans of a template on the day whose indicator is bookable (or, when available is false, every span).</summary>
        List<Span> TemplateTime(decimal templateKey, DateTime day, decimal schemeKey, bool useScheme)
        {
            var result = new List<Span>();
            decimal version = SchedulerHelperClient.FindTemplateVersion(templateKey, day, mData.ScheduleTemplateSet);
            // A version of -1 gives no time for this day.
            if (version == -1) return result;
            var items = Rows(mData.ScheduleTemplateSet, "SCHEDULE_TEMPLATE_ITEM").Where(r => Convert.ToDecimal(r["SCHEDULE_TEMPLATE_VERSION_KEY"]) == version
                && Convert.ToInt32(r["DAY_OF_WEEK"]) == (int)day.DayOfWeek).ToList();
            if (useScheme)
            {
                var forScheme = items.Where(r => Convert.ToDecimal(r["SCHEDULE_SCHEME_KEY"]) == schemeKey).ToList();
                // without items for the patient's scheme the first scheme of the template is used
                items = forScheme.Count > 0 || items.Count == 0 ? forScheme
                    : items.Where(r => Convert.ToDecimal(r["SCHEDULE_SCHEME_KEY"]) == items.Min(i => Convert.ToDecimal(i["SCHEDULE_SCHEME_KEY"]))).ToList();
            }
            foreach (DataRow item in items)
                if (IsValid(item["AVAILABILITY_INDICATOR_KEY"], day))
                    result.Add(OnDay(day, (DateTime)item["FROM_TIME"], (DateTime)item["TO_TIME"]));
            // Overlapping items merge, e.g. 8:00–12:00 and 11:00–13:00 become 8:00–13:00.
            return Union(result);
        }

        /// <summary>Chooses a free person for each requirement of the study over the item's time.</summary>
        bool AllocateResources(DataRow study, ScheduleAptItem item, List<ScheduleAptItem> others)
        {
            // Takes the requirements of this SPS, and those of its code that have SPSID 0.
            foreach (ResourceRequirement req in mRequirements.Where(r => r.SPSID == item.SPS_ID || (r.SPSID == 0 && r.SPSCodeKey == item.SPS_Code_Key)))
            {
                // A Specific requirement, or one without a subset, allows only RequiredPersonKey.
                // Otherwise anyone in the subset may be chosen. Keys of -1 are dropped, and a
                // requirement left with no one is skipped.
                List<decimal> persons = req.ResourceSelectionType == ResourceSelectionType.Specific || (req.SubsetPersonKeys == null || req.SubsetPersonKeys.Count == 0)
                    ? new List<decimal> { req.RequiredPersonKey } : req.SubsetPersonKeys.ToList();
                persons.RemoveAll(p => p == -1);
                if (persons.Count == 0) continue;
                // Persons are sorted by their lowest PRIORITY in RESOURCE_SCHEDULE for the code.
                // Having no rows or a null priority counts as last.
                if (UseStudyResourcePriorities)
                    persons = persons.OrderBy(p => ResourceSchedules(p, item.SPS_Code_Key).Select(r => r.IsNull("PRIORITY") ? decimal.MaxValue : Convert.ToDecimal(r["PRIORITY"])).DefaultIfEmpty(decimal.MaxValue).Min()).ToList();
                // The first free person in this order is taken and stored under the requirement's
                // key. When no one is free, the item fails.
                decimal chosen = persons.FirstOrDefault(p => PersonFree(p, item, others));
                if (!persons.Contains(chosen) || !PersonFree(chosen, item, others)) return false;
                item.SelectedResourceAllocation[req.RequirementKey] = chosen;
            }
            return true;
        }

        bool PersonFree(decimal person, ScheduleAptItem item, List<ScheduleAptItem> others)
        {
            // A person already given to an overlapping item is busy. The overlap test is strict,
            // so an item ending at 9:30 does not clash with one starting at 9:30.
            if (others.Any(o => o.SelectedResourceAllocation.Values.Contains(person) && o.StartTime < item.EndTime && item.StartTime < o.EndTime)) return false;
            DateTime day = item.StartTime.Date;
            var free = new List<Span>();
            foreach (DataRow schedule in ResourceSchedules(person, item.SPS_Code_Key))
                free.AddRange(TemplateTime(Convert.ToDecimal(schedule["SCHEDULE_TEMPLATE_KEY"]), day, 0, false));
            free = Union(free);
            foreach (DataRow ex in Rows(mData.ResourceAvailableExceptionSet, "RESOURCE_AVAILABLE_EXCEPTION").Where(r => Convert.ToDecimal(r["PERSON_KEY"]) == person))
                free = Override(free, new Span((DateTime)ex["FROM_DATE"], (DateTime)ex["TO_DATE"]), IsValid(ex["AVAILABILITY_INDICATOR_KEY"], day));
            // The item must lie entirely within one free span.
            return free.Any(s => s.Start <= item.StartTime && item.EndTime <= s.End);
        }

        IEnumerable<DataRow> ResourceSchedules(decimal person, decimal code)
        {
            return Rows(mData.ResourceScheduleSet, "RESOURCE_SCHEDULE").Where(r => Convert.ToDecimal(r["RESOURCE_PERSON_KEY"]) == person && Convert.ToDecimal(r["SPS_CODE_KEY"]) == code);
        }

        bool IsValid(object indicatorKey, DateTime day)
        {
            // A missing indicator, or one outside the valid set, closes the time.
            if (indicatorKey == null || indicatorKey == DBNull.Value || !mValidIndicators.Contains(Convert.ToDecimal(indicatorKey))) return false;
            // E.g. with ALLOW_N_NEXT_DAYS set to 3, today and the next two days stay open and
            // later days close. An unknown indicator row, or a value of zero or less, sets no
            // limit.
            DataRow ind = Rows(mData.AvailabilityIndicatorSet, "AVAILABILITY_INDICATOR").FirstOrDefault(r => Convert.ToDecimal(r["AVAILABILITY_INDICATOR_KEY"]) == Convert.ToDecimal(indicatorKey));
            // an indicator open only for the next N days closes later days
            return ind == null || !ind.Table.Columns.Contains("ALLOW_N_NEXT_DAYS") || ind.IsNull("ALLOW_N_NEXT_DAYS")
                || Convert.ToDecimal(ind["ALLOW_N_NEXT_DAYS"]) <= 0 || (day.Date - DateTime.Today).TotalDays < (double)Convert.ToDecimal(ind["ALLOW_N_NEXT_DAYS"]);
        }

        bool IsHoliday(DateTime day)
        {
            // Only rows with ACTIVE = "Y" count, or every dated row when there is no ACTIVE
            // column.
            return Rows(mData.HolidaySet, "HOLIDAY").Any(r => !r.IsNull("HOLIDAY_DATE") && ((DateTime)r["HOLIDAY_DATE"]).Date == day.Date
                && (!r.Table.Columns.Contains("ACTIVE") || Equals(r["ACTIVE"], "Y")));
        }

        object Facility(decimal modality)
        {
            DataRow room = Rows(mData.ModalitySet, "MODALITY").FirstOrDefault(r => Convert.ToDecimal(r["MODALITY_KEY"]) == modality);
            // Null when the room or the column is missing. FindSequential compares the result with
            // Equals.
            return room == null || !room.Table.Columns.Contains("ORG_STRUCTURE_KEY") ? null : room["ORG_STRUCTURE_KEY"];
        }

        /// <summary>Bookings of the room on the day other than the studies being searched for.</summary>
        List<DataRow> Bookings(decimal modality, DateTime day)
        {
            // The key is the room and the day's ticks, so each room and day is fetched at most
            // once per search.
            string key = modality + "|" + day.Ticks;
            if (!mBookings.ContainsKey(key))
            {
                // Without BookingsByModality the room has no bookings.
                DataTable table = BookingsByModality == null ? null : BookingsByModality(modality, day, day.AddDays(1));
                // Keeps live rows that start on this day in this room (rows without a room count)
                // and drops the studies being placed.
                mBookings[key] = table == null ? new List<DataRow>() : table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted
                    && !r.IsNull("START_DATETIME") && ((DateTime)r["START_DATETIME"]).Date == day
                    && (!r.Table.Columns.Contains("MODALITY_KEY") || r.IsNull("MODALITY_KEY") || Convert.ToDecimal(r["MODALITY_KEY"]) == modality)
                    && !mStudyIds.Contains(Convert.ToDecimal(r["SPS_ID"]))).ToList();
            }
            return mBookings[key];
        }

        Span Booking(DataRow row)
        {
            DateTime start = (DateTime)row["START_DATETIME"];
            // A booking without DURATION lasts MinimumDuration.
            double minutes = row.Table.Columns.Contains("DURATION") && !row.IsNull("DURATION") ? Convert.ToDouble(row["DURATION"]) : MinimumDuration;
            return new Span(start, start.AddMinutes(minutes));
        }

        static IEnumerable<DataRow> Rows(DataSet set, string table)
        {
            // A missing set or table reads as empty and deleted rows are skipped, so lookups by
            // key simply find nothing.
            if (set == null || !set.Tables.Contains(table)) return Enumerable.Empty<DataRow>();
            return set.Tables[table].Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted);
        }

        static Span OnDay(DateTime day, DateTime from, DateTime to)
        {
            // Only the times of day of from and to count. An end at or before the start runs to
            // midnight, e.g. 22:00 to 00:00 gives 22:00 to the next midnight.
            DateTime s = day.Date.Add(from.TimeOfDay), e = day.Date.Add(to.TimeOfDay);
            return new Span(s, e <= s ? day.Date.AddDays(1) : e);
        }

        /// <summary>The times where at least capacity bookings overlap.</summary>
        static List<Span> Saturated(List<Span> booked, int capacity)
        {
            // E.g. with capacity 2 and bookings 9:00–9:30 and 9:15–9:45, the points are 9:00,
            // 9:15, 9:30 and 9:45. Only 9:15–9:30 is covered twice, so only it is full.
            var points = booked.SelectMany(b => new[] { b.Start, b.End }).Distinct().OrderBy(p => p).ToList();
            var full = new List<Span>();
            for (int i = 0; i + 1 < points.Count; i++)
                if (booked.Count(b => b.Start <= points[i] && points[i + 1] <= b.End) >= capacity) full.Add(new Span(points[i], points[i + 1]));
            return Union(full);
        }

        static List<Span> Override(List<Span> free, Span span, bool open)
        {
            // The span replaces whatever was there: it is removed, then added back whole when
            // open.
            var result = Subtract(free, new List<Span> { span });
            if (open) result.Add(span);
            return Union(result);
        }

        static List<Span> Union(List<Span> spans)
        {
            var result = new List<Span>();
            // Taken in start order, each span extends the last result when it starts at or before
            // that result's end.
            foreach (Span s in spans.Where(x => x.Start < x.End).OrderBy(x => x.Start))
            {
                if (result.Count > 0 && s.Start <= result[result.Count - 1].End)
                {
                    Span last = result[result.Count - 1];
                    if (s.End > last.End) result[result.Count - 1] = new Span(last.Start, s.End);
                }
                else result.Add(s);
            }
            return result;
        }

        static List<Span> Subtract(List<Span> free, List<Span> busy)
        {
            // Each busy span splits every free span it overlaps into the parts before and after
            // it. E.g. 9:00–12:00 minus 10:00–10:30 gives 9:00–10:00 and 10:30–12:00.
            var result = Union(free);
            foreach (Span b in busy)
            {
                var next = new List<Span>();
                foreach (Span f in result)
                {
                    if (b.End <= f.Start || f.End <= b.Start) { next.Add(f); continue; }
                    if (f.Start < b.Start) next.Add(new Span(f.Start, b.Start));
                    if (b.End < f.End) next.Add(new Span(b.End, f.End));
                }
                result = next;
            }
            return result;
        }

        static List<Span> Intersect(List<Span> a, List<Span> b)
        {
            var result = new List<Span>();
            foreach (Span x in a)
                foreach (Span y in b)
                {
                    // Each pair gives its overlap, from the later start to the earlier end, and is
                    // kept only when not empty.
                    DateTime s = x.Start > y.Start ? x.Start : y.Start, e = x.End < y.End ? x.End : y.End;
                    if (s < e) result.Add(new Span(s, e));
                }
            return Union(result);
        }
    }
}
