using System.Collections.Generic;
using System.Data;
using System.Linq;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.Lib
{
    /// <summary>
    /// Index of the lookup tables: which lookup data set holds a table of a given name. The
    /// index is built from the server's lookup list on first use and kept in the given cache
    /// (as "table=dataset;..."), and is rebuilt when the lookup list is newer than the cache.
    /// </summary>
    public class DataTableIndexManager
    {
        private static DataTableIndexManager mInstance;
        private readonly UserPreferenceCacheHelper mCache;
        private Dictionary<string, string> mIndex;

        private DataTableIndexManager(UserPreferenceCacheHelper cache)
        {
            mCache = cache;
        }

        public static DataTableIndexManager getInstance(UserPreferenceCacheHelper cache)
        {
            return mInstance ?? (mInstance = new DataTableIndexManager(cache));
        }

        /// <summary>The name of the lookup data set that holds the table, or null when the table is no lookup table.</summary>
        public string getRelated(string tableName)
        {
            string dataSet;
            return Index().TryGetValue(tableName, out dataSet) ? dataSet : null;
        }

        private Dictionary<string, string> Index()
        {
            if (mIndex != null)
                return mIndex;
            LookupTableControl control = RISDataStore.getInstance().getLookupTableControl();
            string stamp = control.LOOKUPTABLE_CONTROL.Rows.Count == 0 ? "" : control.LOOKUPTABLE_CONTROL.Max(r => r.IsLAST_UPDATEDNull() ? System.DateTime.MinValue : r.LAST_UPDATED).Ticks.ToString();
            Dictionary<string, string> index = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
            string cached = mCache.Get("LookupTables");
            if (cached != null && cached.StartsWith(stamp + "|"))
            {
                foreach (string pair in cached.Substring(stamp.Length + 1).Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
                    index[pair.Substring(0, pair.IndexOf('='))] = pair.Substring(pair.IndexOf('=') + 1);
                return mIndex = index;
            }
            foreach (LookupTableControl.LOOKUPTABLE_CONTROLRow row in control.LOOKUPTABLE_CONTROL)
            {
                DataSet ds = RISDataStore.getInstance().getLookupTable(row.DATA_SET_NAME);
                if (ds == null)
                    continue;
                foreach (DataTable t in ds.Tables)
                    if (!index.ContainsKey(t.TableName))
                        index[t.TableName] = row.DATA_SET_NAME;
            }
            mCache.Set("LookupTables", stamp + "|" + string.Join(";", index.Select(p => p.Key + "=" + p.Value)));
            return mIndex = index;
        }
    }
}
