/*
 * Assembles a FullSearch for the calendar: the request arguments go to its constructor, the
 * minimum study duration comes from the configuration, and a booking lookup delegate is attached.
 * The validation overload works out the room-priority flag and then reuses the basic overload, so
 * both return searches set up the same way.
 */
using System.Collections.Generic;
using Scheduling.DataModel.SearchDM;
using SchedulingDataModel.DataModel;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;

namespace SchedulingClientAdapter
{
    /// <summary>Sets up the engine's search for the calendar: settings from the configuration, bookings from the data store.</summary>
    public class FullSearchClientAdapter
    {
        public FullSearch GetFullSearch(decimal[] spsCodes, decimal scheduleGroupKey, ModalityScheduleGroup modalityScheduleGroup, decimal[] modalities,
            List<ScheduleAptItem> futureExams, bool useModalityPriorities, SystemConfiguration configuration)
        {
            var search = new FullSearch(spsCodes, scheduleGroupKey, modalityScheduleGroup, modalities, futureExams, useModalityPriorities);
            search.MinimumDuration = configuration.MinimumStudyDuration;
            // The lambda body runs only when the search calls it, and each call queries the data
            // store singleton again; the delegate receives (room, from, to) and forwards them as
            // (from, to, room).
            search.BookingsByModality = (modality, from, to) => RISDataStore.getInstance().getModalitySPSListByDateRange(from, to, modality).VWSPSLIST;
            return search;
        }

        /// <summary>Form of the validation search: priorities apply unless overridden; manual-only rooms may be included.</summary>
        public FullSearch GetFullSearch(decimal[] spsCodes, decimal scheduleGroupKey, ModalityScheduleGroup modalityScheduleGroup, decimal[] modalities,
            List<ScheduleAptItem> futureExams, bool overrideModalityPriorities, bool includeManualOnlyModalities, SystemConfiguration configuration)
        {
            // Priorities apply only when the configuration enables them and the caller does not
            // override: configured true with override false gives true, and any other mix gives
            // false.
            FullSearch search = GetFullSearch(spsCodes, scheduleGroupKey, modalityScheduleGroup, modalities, futureExams,
                configuration.UseStudyModalityPriorities && !overrideModalityPriorities, configuration);
            search.IncludeManualOnlyModalities = includeManualOnlyModalities;
            return search;
        }
    }
}
