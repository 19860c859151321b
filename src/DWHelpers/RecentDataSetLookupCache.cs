/*
 * Keeps a process-wide, three-level cache of lookup results keyed by data set and table, then by
 * field, filter and row, then by the looked-up value. PutValue and GetValue share the static
 * dictionaries, which Init restores from SimpleCache on first use. Both first call
 * CleanIfOutOfDate, so all entries for a table are dropped once its last-updated time in the data
 * store changes. PutValue records that time and, every so often, hands both dictionaries back to
 * SimpleCache through WriteChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CacheImplementation;

namespace Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers
{
    public class RecentDataSetLookupCache
    {
        private static SimpleCache sc = null;

        /// <summary>
        /// The outer key is "set.table", the middle key is "field.lookup.filter.row", the inner key
        /// is the looked-up value, and the innermost object is the stored result.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Dictionary<string, object>>> ValueBySetTableByFieldByFilter = new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();
        /// <summary>
        /// Holds the last-updated time seen for each "set.table" key; CleanIfOutOfDate only checks
        /// keys that have an entry here.
        /// </summary>
        private static Dictionary<string, DateTime> lastUpdatedForLookup = new Dictionary<string, DateTime>();

        private static int count = 0;

        internal static void PutValue(object ret, string dataSet, string dataTable, string field, string filter, string value, string strFilterValueLookup, int rowIndex)
        {
            if (sc == null)
                Init();

            // Skip.Value is the miss marker that GetValue returns, so it is never stored as a
            // result.
            if (ret == Skip.Value)
                return;

            // Null values and values containing "{" are never cached; GetValue also refuses them,
            // so both sides agree.
            if (value == null || value.Contains("{"))
                return;

            CleanIfOutOfDate(dataSet, dataTable);

            string k1 = dataSet + "." + dataTable;
            // For example, field "F", lookup "L", filter "X" and row 3 give "F.L.X.3", so each
            // row's lookups are kept apart.
            string k2 = field + "." + strFilterValueLookup + "." + filter + "." + rowIndex.ToString();

            if (!ValueBySetTableByFieldByFilter.ContainsKey(k1))
                ValueBySetTableByFieldByFilter[k1] = new Dictionary<string, Dictionary<string, object>>();

            Dictionary<string, Dictionary<string, object>> cacheBySetTable = ValueBySetTableByFieldByFilter[k1];

            if (!cacheBySetTable.ContainsKey(k2))
                cacheBySetTable[k2] = new Dictionary<string, object>();

            Dictionary<string, object> filterValuesCache = cacheBySetTable[k2];

            // Caps each inner dictionary: once it holds 151 values it is emptied, and the new
            // value becomes its only entry.
            if (filterValuesCache.Count > 150)
                filterValuesCache.Clear();

            filterValuesCache[value] = ret;

            // Counting from zero, the 32nd put finds count at 31 and writes; the value is already
            // stored by then, so it is included.
            if (count > 30)
            {
                WriteChanges();
                count = 0;
            }

            count++;
            // This runs after storing, so the set.table key gets a date and later calls can detect
            // staleness.
            UpdateDate(dataSet, dataTable);
        }

        internal static object GetValue(string dataSet, string dataTable, string field, string filter, string value, string strFilterValueLookup, int rowIndex)
        {
            if (value == null)
                return Skip.Value;

            if (value.Contains("{"))
                return Skip.Value;

            if (sc == null)
                Init();

            CleanIfOutOfDate(dataSet, dataTable);

            string k1 = dataSet + "." + dataTable;
            string k2 = field + "." + strFilterValueLookup + "." + filter + "." + rowIndex.ToString();

            if (ValueBySetTableByFieldByFilter.ContainsKey(k1))
            {
                Dictionary<string, Dictionary<string, object>> cacheBySetTable = ValueBySetTableByFieldByFilter[k1];
                if (cacheBySetTable.ContainsKey(k2))
                {
                    Dictionary<string, object> filterValuesCache = cacheBySetTable[k2];
                    if (filterValuesCache.ContainsKey(value))
                    {
                        object a = filterValuesCache[value];
                        return a;
                    }
                }
            }
            // Skip.Value signals a miss at any of the three levels.
            return Skip.Value;
        }

        private static void CleanIfOutOfDate(string strSetName, string strTableName)
        {
            // The cache key is built from the names as passed in, before the remapping below.
            string k1 = strSetName + "." + strTableName;

            if (!lastUpdatedForLookup.ContainsKey(k1))
                return;

            if (strSetName.ToUpper().Equals(TablesAndFields.SITE_SPECIFIC_LOOKUP_DATASET_NAME.ToUpper()))
            {
                strSetName = strTableName;
                strTableName = "LOCAL_LOOKUPTABLE";
            }
            else if (strSetName.StartsWith("SITE"))
            {
                // For example, "SITEORDERS" is looked up in the data store as "ORDERS"; this
                // prefix check is case-sensitive, unlike the comparison above.
                strSetName = strSetName.Substring(4);
            }

            DateTime dt = Velneto.RISr2.Datastore.RISDataStore.getInstance().getLookupTableLastUpdated(strSetName);

            // Any difference, earlier or later, discards all cached values and the date for this
            // set.table, then persists the removal.
            if (!lastUpdatedForLookup[k1].Equals(dt))
            {
                lastUpdatedForLookup.Remove(k1);
                ValueBySetTableByFieldByFilter.Remove(k1);
                WriteChanges();
            }
        }
        private static void UpdateDate(string strSetName, string strTableName)
        {
            string k1 = strSetName + "." + strTableName;

            if (strSetName.ToUpper().Equals(TablesAndFields.SITE_SPECIFIC_LOOKUP_DATASET_NAME.ToUpper()))
            {
                strSetName = strTableName;
                strTableName = "LOCAL_LOOKUPTABLE";
            }
            else if (strSetName.StartsWith("SITE"))
            {
                strSetName = strSetName.Substring(4);
            }

            DateTime dt = Velneto.RISr2.Datastore.RISDataStore.getInstance().getLookupTableLastUpdated(strSetName, false);

            lastUpdatedForLookup[k1] = dt;
        }

        public static void WriteChanges()
        {
            if (sc != null && count > 0)
            {
                // Stores the dictionaries under the two keys that Init reads back.
                sc["RecentDSLookupCacheData"] = ValueBySetTableByFieldByFilter;
                sc["RecentDSLookupCacheUpdatedDates"] = lastUpdatedForLookup;
                count = 0;
            }
        }

        private static void Init()
        {
            if (sc == null)
            {
                sc = SimpleCache.getInstance();
                // Both keys must be present, or the empty static dictionaries stay in use; a
                // stored null is replaced by an empty dictionary.
                if (sc.Contains("RecentDSLookupCacheData") && sc.Contains("RecentDSLookupCacheUpdatedDates"))
                {
                    ValueBySetTableByFieldByFilter = (Dictionary<string, Dictionary<string, Dictionary<string, object>>>)sc["RecentDSLookupCacheData"];
                    lastUpdatedForLookup = (Dictionary<string, DateTime>)sc["RecentDSLookupCacheUpdatedDates"];
                    if (lastUpdatedForLookup == null)
                        lastUpdatedForLookup = new Dictionary<string, DateTime>();
                    if (ValueBySetTableByFieldByFilter == null)
                        ValueBySetTableByFieldByFilter = new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();
                }
            }
        }
    }
}
