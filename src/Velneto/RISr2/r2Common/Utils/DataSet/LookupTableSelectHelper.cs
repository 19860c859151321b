using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;

namespace Velneto.RISr2.r2Common.Utils.DataSet
{
    /// <summary>
    /// DataTable.Select with a cache for lookup tables, which seldom change: the rows of a
    /// (table, filter, sort) are kept for the given number of minutes, or until ClearSelectCache.
    /// </summary>
    public static class LookupTableSelectHelper
    {
        private class Entry { public DataRow[] Rows; public DateTime Time; }

        private static ConditionalWeakTable<DataTable, Dictionary<string, Entry>> mCache = new ConditionalWeakTable<DataTable, Dictionary<string, Entry>>();
        private static readonly object mLock = new object();

        public static DataRow[] Select(DataTable table, string filter, string sort, int minutesToKeep)
        {
            string key = filter + "\u0001" + sort;
            lock (mLock)
            {
                Dictionary<string, Entry> byQuery = mCache.GetOrCreateValue(table);
                Entry e;
                if (byQuery.TryGetValue(key, out e) && DateTime.Now - e.Time < TimeSpan.FromMinutes(minutesToKeep))
                    return e.Rows;
                DataRow[] rows = table.Select(filter, sort);
                byQuery[key] = new Entry { Rows = rows, Time = DateTime.Now };
                return rows;
            }
        }

        public static void ClearSelectCache()
        {
            lock (mLock)
                mCache = new ConditionalWeakTable<DataTable, Dictionary<string, Entry>>();
        }
    }
}
