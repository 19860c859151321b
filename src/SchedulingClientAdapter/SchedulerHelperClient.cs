using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SchedulingClientAdapter
{
    /// <summary>
    /// Client-side cache of schedule template versions: which version of a template is in force on a date.
    /// A version row may carry EFFECTIVE_DATE; the latest version effective on the date wins, and without
    /// that column the highest version key does.
    /// </summary>
    public static class SchedulerHelperClient
    {
        static readonly object sLock = new object();
        static DataSet sCachedSet;
        static Dictionary<decimal, List<KeyValuePair<DateTime, decimal>>> sVersionsByTemplate;

        public static void InitAvailabilityCache(DataSet scheduleTemplate)
        {
            lock (sLock)
            {
                sCachedSet = scheduleTemplate;
                sVersionsByTemplate = new Dictionary<decimal, List<KeyValuePair<DateTime, decimal>>>();
                DataTable versions = scheduleTemplate == null ? null : scheduleTemplate.Tables["SCHEDULE_TEMPLATE_VERSION"];
                if (versions == null) return;
                bool hasDate = versions.Columns.Contains("EFFECTIVE_DATE");
                foreach (DataRow row in versions.Rows)
                {
                    if (row.RowState == DataRowState.Deleted) continue;
                    decimal templateKey = Convert.ToDecimal(row["SCHEDULE_TEMPLATE_KEY"]);
                    DateTime effective = hasDate && !row.IsNull("EFFECTIVE_DATE") ? ((DateTime)row["EFFECTIVE_DATE"]).Date : DateTime.MinValue;
                    if (!sVersionsByTemplate.ContainsKey(templateKey)) sVersionsByTemplate[templateKey] = new List<KeyValuePair<DateTime, decimal>>();
                    sVersionsByTemplate[templateKey].Add(new KeyValuePair<DateTime, decimal>(effective, Convert.ToDecimal(row["SCHEDULE_TEMPLATE_VERSION_KEY"])));
                }
                foreach (var list in sVersionsByTemplate.Values)
                    list.Sort((a, b) => a.Key != b.Key ? a.Key.CompareTo(b.Key) : a.Value.CompareTo(b.Value));
            }
        }

        public static void UpdateAvailabilityCache(DataSet scheduleTemplate)
        {
            InitAvailabilityCache(scheduleTemplate);
        }

        /// <summary>The version key of the template in force on the date, or -1 when none is.</summary>
        public static decimal FindTemplateVersion(decimal templateKey, DateTime date, DataSet scheduleTemplate)
        {
            lock (sLock)
            {
                if (sVersionsByTemplate == null || !ReferenceEquals(sCachedSet, scheduleTemplate))
                    InitAvailabilityCache(scheduleTemplate);
                List<KeyValuePair<DateTime, decimal>> versions;
                if (!sVersionsByTemplate.TryGetValue(templateKey, out versions)) return -1;
                var inForce = versions.Where(v => v.Key <= date.Date).ToList();
                return inForce.Count == 0 ? -1 : inForce[inForce.Count - 1].Value;
            }
        }
    }
}
