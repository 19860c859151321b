/*
 * Checks the client data store against a server store that is shared by every test. Fresh() resets
 * that server store and then clears the client singleton's lookup, SPS-list and signature-summary
 * caches, so each test starts from the seeded data, and Dispose() does the same again afterwards.
 * The tests save a lookup through the store and read it back, list the typed datasets, show when a
 * cached lookup is replaced, and read the slot strings of a booking summary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Xunit;

namespace Tests.Data
{
    // The server's store is shared by every test: these tests, which change it, run alone and
    // leave it reseeded.
    [CollectionDefinition("RIS server store", DisableParallelization = true)]
    public class RISServerStoreCollection { }

    [Collection("RIS server store")]
    public class RISDataStoreTests : IDisposable
    {
        /// <summary>
        /// Runs after each test, so saves made here are not seen by the next test in the
        /// collection.
        /// </summary>
        public void Dispose() => Fresh();

        /// <summary>
        /// The server is reset before the client caches are cleared. If only the caches were
        /// cleared, the next read would just fetch whatever the previous test left on the server.
        /// </summary>
        static RISDataStore Fresh()
        {
            ServiceWse.ResetStore();
            RISDataStore store = RISDataStore.getInstance();
            store.ClearLookupTableControlFromCache();
            store.clearSPSListCache();
            store.clearSignatureSummaryCache();
            return store;
        }

        [Fact]
        public void ASavedLookupIsReadBackThroughTheStore()
        {
            RISDataStore store = Fresh();
            var lookups = new DataSetStore();
            var before = (Modality)lookups["MODALITY"];
            var ds = (Modality)before.Copy();
            // One change of each kind goes into the copy: an edited row, a deleted row (key 2) and
            // a new row.
            ds.MODALITY.FindByMODALITY_KEY(1).DESCRIPTION = "CT Room One";
            ds.MODALITY.FindByMODALITY_KEY(2).Delete();
            Modality.MODALITYRow added = ds.MODALITY.NewMODALITYRow();
            added.CODE = "US1";
            added.DESCRIPTION = "Ultrasound";
            ds.MODALITY.AddMODALITYRow(added);
            // A new row holds a negative temporary key until the server gives it a real one.
            Assert.True(added.MODALITY_KEY < 0);

            store.updateLookupTable(ds);

            var read = (Modality)lookups["MODALITY"];
            // The DataSetStore hands out a different object after the save, so the save replaced
            // its cached copy.
            Assert.NotSame(before, read);
            Assert.Equal("CT Room One", read.MODALITY.FindByMODALITY_KEY(1).DESCRIPTION);
            Assert.Null(read.MODALITY.FindByMODALITY_KEY(2));
            Modality.MODALITYRow us = read.MODALITY.Single(r => r.CODE == "US1");
            // The server gave the new row a key above the seeded keys 1 and 2, and wrote that key
            // back into the row of the saved copy.
            Assert.True(us.MODALITY_KEY > 2);
            Assert.Equal(us.MODALITY_KEY, added.MODALITY_KEY);
        }

        [Fact]
        public void TablesAndFieldsListsTheTypedDataSetsOfR2ds()
        {
            Fresh();
            string[] sets = TablesAndFields.GetDataSets();
            Assert.Contains("SPSDetail", sets);
            Assert.Contains("Modality", sets);
            // The control table is not one of the listed datasets, even though the store reads it.
            Assert.DoesNotContain("LookupTableControl", sets);
            Assert.Equal(typeof(SPSDetail), TablesAndFields.GetDataSetTypeFromName("SPSDetail"));
            Assert.Contains("SPS_ITEM", TablesAndFields.GetDataTablesBySet("SPSDetail"));
            Assert.Contains("SITE_CONTRAST", TablesAndFields.GetDataTablesBySet(TablesAndFields.SITE_SPECIFIC_LOOKUP_DATASET_NAME));
            // the field type of a site set the dropdown offers
            Assert.Equal(typeof(DateTime), TablesAndFields.GetFieldType("SiteWorklist", "SITE_WORKLIST", "START_DATETIME"));
            Assert.Equal(typeof(string), TablesAndFields.GetFieldType(TablesAndFields.SITE_SPECIFIC_LOOKUP_DATASET_NAME, "SITE_CONTRAST", "AGENT"));
        }

        [Fact]
        public void CachedLookupIsKeptUntilForcedAndTheControlTellsWhatChanged()
        {
            RISDataStore store = Fresh();
            var cached = (Holiday)store.getLookupTable("Holiday");
            Assert.Same(cached, store.getLookupTable("Holiday"));
            DateTime before = store.getLookupTableLastUpdated("Holiday");

            // another client saves through the server directly
            var other = (Holiday)((ServiceWse)store).getLookupTable("Holiday", DateTime.MinValue);
            other.HOLIDAY[0].DESCRIPTION = "Closed";
            other.HOLIDAY[0].AcceptChanges();
            // SetModified only works on an Unchanged row, which is why AcceptChanges comes first.
            // The row then goes to the update as modified.
            other.HOLIDAY[0].SetModified();
            new ServiceWse().updateLookupTable(other);

            // The server changed, but without a forced check the cached object is still returned.
            Assert.Same(cached, store.getLookupTable("Holiday"));
            Assert.True(store.getLookupTableLastUpdated("Holiday", true) > before);
            // After the forced last-updated check above, the next read returns a new copy that
            // holds the other client's edit.
            var fresh = (Holiday)store.getLookupTable("Holiday");
            Assert.NotSame(cached, fresh);
            Assert.Contains(fresh.HOLIDAY, r => r.DESCRIPTION == "Closed");
        }

        [Fact]
        public void BookingSummaryMarksTheBookedSlotsOfEachModality()
        {
            RISDataStore store = Fresh();
            DateTime day = new DateTime(2026, 12, 21);
            // The summary maps the day and a modality key to a string with one character per slot.
            // The modalities asked for are keys 1 and 2.
            var summary = store.LoadSPSBookingSummary(day, 1, new List<decimal> { 1, 2 });
            string ct = summary[day][1m];
            int nine = store.ConvertTimeToSlot(day.AddHours(9));
            Assert.Equal("0101", ct.Substring(nine, 4));       // the 15-minute CT head from 09:00
            Assert.Equal("0100", ct.Substring(nine + 28, 4));  // up to 09:15
            // Removing every "0" leaves nothing, so modality 2 has no booked slot that day.
            Assert.Equal("", summary[day][2m].Replace("0", ""));
            // Loading the summary also fills the SPS list cache for the same day and modalities,
            // and that cache holds one row.
            Assert.Single(store.getSPSListFromCache(day, new List<decimal> { 1, 2 }).Rows.Cast<DataRow>());
        }
    }
}
