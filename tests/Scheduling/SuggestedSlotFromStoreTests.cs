/*
 * Runs the search engine through the client adapter on the store's lookup tables and checks the
 * first slot it offers from three starting points. A new SPSDetail holds one requested procedure
 * and one SPS row for code 1. The resource tables are empty, and each search spans the seven days
 * after its start.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Scheduling.DataModel.SearchDM;
using SchedulingClientAdapter;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Utils;
using Xunit;

namespace Tests.Scheduling
{
    [Collection("UI state")]
    public class SuggestedSlotFromStoreTests
    {
        static T Lookup<T>() where T : DataSet, new()
        {
            // Each typed lookup is fetched by its DataSetName, so the new instance serves only to
            // read that name.
            return (T)RISDataStore.getInstance().getLookupTable(new T().DataSetName);
        }

        // The seed: room 1 open Monday to Friday 08:00-17:00 for CT head (15 minutes), booked on Monday 21 December
        // at 09:00, closed by a schedule exception on Thursday 24 December from 12:00, Christmas a holiday.
        [Fact]
        public void SuggestionThroughTheAdapterKeepsToTheStoresBookingsExceptionAndHoliday()
        {
            var spsDetail = new SPSDetail();
            SPSDetail.REQUESTED_PROCEDURERow rp = spsDetail.REQUESTED_PROCEDURE.NewREQUESTED_PROCEDURERow();
            spsDetail.REQUESTED_PROCEDURE.AddREQUESTED_PROCEDURERow(rp);
            SPSDetail.SPSRow sps = spsDetail.SPS.NewSPSRow();
            sps.SPS_CODE_KEY = 1;
            sps.REQUESTED_PROCEDURE_ID = rp.REQUESTED_PROCEDURE_ID;
            spsDetail.SPS.AddSPSRow(sps);
            var groups = Lookup<ModalityScheduleGroup>();
            // Built once and reused by all three searches through the delegate below.
            FullSearch search = new FullSearchClientAdapter().GetFullSearch(new[] { 1m }, 1m, groups, new[] { 1m }, null, false, GUIConfiguration.getInstance());
            var data = new SearchDataSets(groups, Lookup<ScheduleTemplate>(), spsDetail, Lookup<SPSCodes>(), Lookup<ModalityDuration>(), Lookup<Modality>(),
                Lookup<Holiday>(), Lookup<AvailabilityIndicator>(), new ResourceSchedule(), new ResourceAvailableException(), Lookup<ScheduleException>(),
                new ResourceLocations(), null, null, null);
            // Reads the first slot of the first result list.
            Func<DateTime, DateTime> first = from => search.SearchMulti(new List<int>(), from, from.AddDays(7), 1m, 1m, 1, data, null, null, -1m, false, false)[0][0].StartTime;

            Assert.Equal(new DateTime(2026, 12, 21, 8, 0, 0), first(new DateTime(2026, 12, 21, 8, 0, 0)));
            // The 15-minute booking at 09:00 is taken, so the next free slot is at 09:15.
            Assert.Equal(new DateTime(2026, 12, 21, 9, 15, 0), first(new DateTime(2026, 12, 21, 9, 0, 0)));
            // The exception closes Thursday afternoon, Friday is the holiday and the weekend is
            // closed, so the next slot is Monday at 08:00.
            Assert.Equal(new DateTime(2026, 12, 28, 8, 0, 0), first(new DateTime(2026, 12, 24, 12, 0, 0)));
        }
    }
}
