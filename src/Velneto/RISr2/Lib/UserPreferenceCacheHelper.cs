/*
 * Stores string values in the shared user preference container under a prefix made from a data
 * column's name. getInstance hands out one helper per prefix, and Get and Set add that prefix to
 * each key.
 */
using System.Collections.Generic;
using System.Data;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.Lib
{
    /// <summary>A cache kept with the user's preferences (the data column named), so cached values last between sessions.</summary>
    public class UserPreferenceCacheHelper
    {
        private static readonly Dictionary<string, UserPreferenceCacheHelper> mInstances = new Dictionary<string, UserPreferenceCacheHelper>();
        private readonly string mPrefix;

        private UserPreferenceCacheHelper(string prefix)
        {
            mPrefix = prefix;
        }

        public static UserPreferenceCacheHelper getInstance(DataColumn preferencesColumn)
        {
            // For example, a column named "LAYOUT" gives "Cache.LAYOUT.", so Get("LookupTables")
            // reads "Cache.LAYOUT.LookupTables". Columns of the same name in different tables
            // share one helper.
            string prefix = "Cache." + preferencesColumn.ColumnName + ".";
            // The lock keeps concurrent first calls from creating two helpers for one prefix.
            lock (mInstances)
            {
                UserPreferenceCacheHelper h;
                if (!mInstances.TryGetValue(prefix, out h))
                    mInstances[prefix] = h = new UserPreferenceCacheHelper(prefix);
                return h;
            }
        }

        internal string Get(string key)
        {
            return UserPreferenceContainer.getInstance().GetValue(mPrefix + key, null);
        }

        internal void Set(string key, string value)
        {
            UserPreferenceContainer.getInstance().SetValue(mPrefix + key, value);
        }
    }
}
