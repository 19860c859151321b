using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.Datastore
{
    /// <summary>
    /// The client's data store: the RIS server's proxy with a cache of the server's lookup tables, of the
    /// lookup table control and of the scheduling lists and booking summaries the calendars read.
    /// </summary>
    public class RISDataStore : ServiceWse
    {
        public delegate void LookupTableChangedHandler(List<string> lookups);

        /// <summary>Raised on the GUI thread with the upper-case names of lookup data sets that changed.</summary>
        public event LookupTableChangedHandler LookupTableChanged;

        /// <summary>Length of a booking-summary slot; a summary holds two digits a slot, 24 hours a day.</summary>
        public const int SlotMinutes = 1;

        static RISDataStore mInstance;
        static readonly object mInstanceLock = new object();

        readonly object mSync = new object();
        readonly Dictionary<string, DataSet> mLookups = new Dictionary<string, DataSet>(StringComparer.OrdinalIgnoreCase);
        LookupTableControl mLookupTableControl;
        readonly Dictionary<string, DataTable> mSPSLists = new Dictionary<string, DataTable>();
        readonly Dictionary<string, string> mSignatures = new Dictionary<string, string>();
        readonly SynchronizationContext mContext;

        public string UserName { get; set; } = "";

        public DateTime lastUpdatedForTableUsersModalityStudyMap { get; set; }

        protected RISDataStore()
        {
            mContext = SynchronizationContext.Current;
        }

        public static RISDataStore getInstance()
        {
            lock (mInstanceLock)
                return mInstance ?? (mInstance = new RISDataStore());
        }

        #region lookup tables
        /// <summary>The cached lookup data set of that name, loaded from the server the first time.</summary>
        public override DataSet getLookupTable(string name) => getLookupTable(name, false);

        /// <summary>The cached lookup data set; forceUpdate reloads it from the server.</summary>
        public DataSet getLookupTable(string name, bool forceUpdate)
        {
            lock (mSync)
            {
                if (!forceUpdate && mLookups.TryGetValue(name, out DataSet ds)) return ds;
                ds = base.getLookupTable(name);
                mLookups[name] = ds;
                return ds;
            }
        }

        /// <summary>Loads the row of the lookup whose key column holds key into the given table of target.</summary>
        public void getLookupTable(DataSet target, DataTable table, DataColumn keyColumn, int key)
        {
            DataTable source = getLookupTable(target.DataSetName).Tables[table.TableName];
            foreach (DataRow r in source.Select("[" + keyColumn.ColumnName + "] = " + key))
            {
                if (table.PrimaryKey.Length > 0 && table.Rows.Find(r[table.PrimaryKey[0].ColumnName]) != null) continue;
                table.ImportRow(r);
            }
        }

        /// <summary>Fills the given (typed) data set with the cached rows of the lookup of its name.</summary>
        public void loadLookupTable(DataSet ds)
        {
            DataSet source = getLookupTable(ds.DataSetName);
            if (ReferenceEquals(source, ds)) return;
            ds.Clear();
            ds.Merge(source);
        }

        /// <summary>When the lookup last changed, as the cached lookup table control tells; forceUpdate asks the server again.</summary>
        public override DateTime getLookupTableLastUpdated(string name) => getLookupTableLastUpdated(name, false);

        public DateTime getLookupTableLastUpdated(string name, bool forceUpdate)
        {
            LookupTableControl.LOOKUPTABLE_CONTROLRow row = getLookupTableControlEx(forceUpdate).LOOKUPTABLE_CONTROL
                .FirstOrDefault(r => string.Equals(r.DATA_SET_NAME, name, StringComparison.OrdinalIgnoreCase));
            return row == null || row.IsLAST_UPDATEDNull() ? DateTime.MinValue : row.LAST_UPDATED;
        }

        public override LookupTableControl getLookupTableControl() => getLookupTableControlEx(false);

        /// <summary>The lookup table control; when reloaded, the cached lookups that changed on the server are dropped and announced.</summary>
        public LookupTableControl getLookupTableControlEx(bool forceUpdate)
        {
            List<string> changed = new List<string>();
            lock (mSync)
            {
                if (mLookupTableControl != null && !forceUpdate) return mLookupTableControl;
                LookupTableControl fresh = base.getLookupTableControl();
                if (mLookupTableControl != null)
                    foreach (LookupTableControl.LOOKUPTABLE_CONTROLRow r in fresh.LOOKUPTABLE_CONTROL)
                    {
                        LookupTableControl.LOOKUPTABLE_CONTROLRow old = mLookupTableControl.LOOKUPTABLE_CONTROL.FirstOrDefault(o => o.DATA_SET_NAME == r.DATA_SET_NAME);
                        if (old == null || old.IsLAST_UPDATEDNull() || r.IsLAST_UPDATEDNull() || old.LAST_UPDATED != r.LAST_UPDATED)
                        {
                            mLookups.Remove(r.DATA_SET_NAME);
                            changed.Add(r.DATA_SET_NAME.ToUpper());
                        }
                    }
                mLookupTableControl = fresh;
            }
            if (changed.Count > 0) FireLookupTableChangedOnMainGUIThread(changed);
            return mLookupTableControl;
        }

        /// <summary>Drops the cached lookup table control; the next read asks the server.</summary>
        public void clearLookupTableControl()
        {
            lock (mSync) mLookupTableControl = null;
        }

        /// <summary>Drops the cached lookup table control and every cached lookup.</summary>
        public void ClearLookupTableControlFromCache()
        {
            lock (mSync) { mLookupTableControl = null; mLookups.Clear(); }
        }

        /// <summary>True when the lookup table control lists a data set of that name.</summary>
        public bool IsLookupTable(string name)
        {
            return getLookupTableControl().LOOKUPTABLE_CONTROL.Any(r => string.Equals(r.DATA_SET_NAME, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Saves the lookup on the server, drops its cached copy and announces the change.</summary>
        public override void updateLookupTable(DataSet ds)
        {
            base.updateLookupTable(ds);
            lock (mSync) { mLookups.Remove(ds.DataSetName); mLookupTableControl = null; }
            FireLookupTableChangedOnMainGUIThread(new List<string> { ds.DataSetName.ToUpper() });
        }

        /// <summary>Raises LookupTableChanged on the thread that created the store (the GUI thread).</summary>
        public void FireLookupTableChangedOnMainGUIThread(List<string> lookups)
        {
            if (mContext != null && mMainThread != null && Thread.CurrentThread != mMainThread)
                mContext.Send(_ => LookupTableChanged?.Invoke(lookups), null);
            else
                LookupTableChanged?.Invoke(lookups);
        }

        /// <summary>True when the ProtocolTable lookup lists the table.</summary>
        public bool IsProtocolTable(string table)
        {
            return getLookupTable("ProtocolTable").Tables[0].Rows.Cast<DataRow>()
                .Any(r => string.Equals(r["TABLE_NAME"] as string, table, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The column metadata of a site table (TablesExtensionsMetaData rows with SITE = 'Y').</summary>
        public DataRowView[] getSiteTableDetails(string table) => TableDetails(table, "Y");

        /// <summary>The column metadata of a RIS table.</summary>
        public DataRowView[] getTableDetails(string table) => TableDetails(table, "N");

        DataRowView[] TableDetails(string table, string site)
        {
            DataTable t = getLookupTable("TablesExtensionsMetaData").Tables["VWTABLES_EXTENSIONS_METADATA"];
            DataView v = new DataView(t, "TABLE_NAME = '" + table.Replace("'", "''") + "' AND " + (site == "Y" ? "SITE = 'Y'" : "(SITE IS NULL OR SITE <> 'Y')"), "", DataViewRowState.CurrentRows);
            return v.Cast<DataRowView>().ToArray();
        }
        #endregion

        /// <summary>Copies row into the same-named table of ds and, through the relations of its table, its parent rows.</summary>
        public DataSet getParentRelatedData(DataSet ds, DataRow row, ArrayList visited)
        {
            visited = visited ?? new ArrayList();
            if (row == null || visited.Contains(row)) return ds;
            visited.Add(row);
            DataTable target = ds.Tables[row.Table.TableName];
            if (target != null && !target.Rows.Cast<DataRow>().Any(r => r.ItemArray.SequenceEqual(row.ItemArray)))
                target.ImportRow(row);
            foreach (DataRelation rel in row.Table.ParentRelations)
                foreach (DataRow parent in row.GetParentRows(rel))
                    getParentRelatedData(ds, parent, visited);
            return ds;
        }

        #region scheduling lists and booking summaries
        /// <summary>The day's scheduled procedures of the given modalities (null: all), each modality's list cached until clearSPSListCache.</summary>
        public DataTable getSPSListFromCache(DateTime day, List<decimal> modalities)
        {
            DataTable result = new SPSList().VWSPSLIST;
            foreach (decimal m in modalities ?? AllModalities())
            {
                string key = day.Date.Ticks + "|" + m;
                DataTable list;
                lock (mSync)
                    if (!mSPSLists.TryGetValue(key, out list))
                        mSPSLists[key] = list = getModalitySPSListByDateRange(day.Date, day.Date.AddDays(1), m).VWSPSLIST;
                result.Merge(list);
            }
            return result;
        }

        List<decimal> AllModalities() => ((Modality)getLookupTable("Modality")).MODALITY.Select(m => m.MODALITY_KEY).ToList();

        public void clearSPSListCache()
        {
            lock (mSync) mSPSLists.Clear();
        }

        public void clearSignatureSummaryCache()
        {
            lock (mSync) mSignatures.Clear();
        }

        /// <summary>The position of the time's slot in a booking summary string (two digits a slot).</summary>
        public int ConvertTimeToSlot(DateTime time) => (int)(time.TimeOfDay.TotalMinutes / SlotMinutes) * 2;

        public Dictionary<DateTime, Dictionary<decimal, string>> LoadSPSBookingSummary(DateTime start) => LoadSPSBookingSummary(start, 1);

        public Dictionary<DateTime, Dictionary<decimal, string>> LoadSPSBookingSummary(DateTime start, List<decimal> modalities) => LoadSPSBookingSummary(start, 1, modalities);

        /// <summary>The booking summaries of every modality of the Modality lookup.</summary>
        public Dictionary<DateTime, Dictionary<decimal, string>> LoadSPSBookingSummary(DateTime start, double days)
        {
            return LoadSPSBookingSummary(start, days, AllModalities());
        }

        public Dictionary<DateTime, Dictionary<decimal, string>> LoadSPSBookingSummary(DateTime start, double days, decimal modality)
        {
            return LoadSPSBookingSummary(start, days, new List<decimal> { modality });
        }

        /// <summary>For each day from start (at least one) and each modality, the string of two-digit booking counts of its slots.</summary>
        public Dictionary<DateTime, Dictionary<decimal, string>> LoadSPSBookingSummary(DateTime start, double days, List<decimal> modalities)
        {
            return Summary("M", start, days, modalities, (from, to, k) => getModalitySPSListByDateRange(from, to, k));
        }

        public Dictionary<DateTime, Dictionary<decimal, string>> LoadResourceBookingSummary(DateTime start, double days, List<decimal> personKeys)
        {
            return Summary("R", start, days, personKeys, (from, to, k) => getResourceSPSListByDateRange(from, to, k));
        }

        /// <summary>Reloads the summaries of the days these procedures were and are booked on, for their modalities and the given resources (each less these stored procedures themselves; reloadResources adds nothing to that).</summary>
        public void LoadSPSBookingSummaryAndUpdateModalitySignature(List<SPSDetail.SPSRow> rows, List<decimal> personKeys, bool reloadResources)
        {
            var days = new HashSet<DateTime>();
            var modalities = new HashSet<decimal>();
            foreach (SPSDetail.SPSRow r in rows)
            {
                if (r.RowState == DataRowState.Deleted) continue; // the calendar hands in detached copies of its stored rows
                if (!r.IsSTART_DATETIMENull()) days.Add(r.START_DATETIME.Date);
                if (!r.IsSTART_DATETIME_ORIGINALNull()) days.Add(r.START_DATETIME_ORIGINAL.Date);
                if (!r.IsMODALITY_KEYNull()) modalities.Add(r.MODALITY_KEY);
            }
            // The given stored bookings are the caller's own: it shows and validates them itself, so they leave the counts
            // of their rooms and of the persons taking part in them.
            List<decimal> own = rows.Select(r => r.SPS_ID).ToList();
            foreach (DateTime d in days)
            {
                foreach (decimal m in modalities)
                {
                    string sig = Signature(d, getModalitySPSListByDateRange(d, d.AddDays(1), m), own);
                    lock (mSync) mSignatures["M|" + d.Ticks + "|" + m] = sig;
                }
                foreach (decimal p in personKeys ?? new List<decimal>())
                {
                    string sig = Signature(d, getResourceSPSListByDateRange(d, d.AddDays(1), p), own);
                    lock (mSync) mSignatures["R|" + d.Ticks + "|" + p] = sig;
                }
            }
        }

        Dictionary<DateTime, Dictionary<decimal, string>> Summary(string kind, DateTime start, double days, List<decimal> keys, Func<DateTime, DateTime, decimal, SPSList> load)
        {
            var result = new Dictionary<DateTime, Dictionary<decimal, string>>();
            int n = Math.Max(1, (int)Math.Ceiling(days));
            for (int i = 0; i < n; i++)
            {
                DateTime day = start.Date.AddDays(i);
                var perKey = result[day] = new Dictionary<decimal, string>();
                foreach (decimal k in keys ?? new List<decimal>())
                {
                    string cacheKey = kind + "|" + day.Ticks + "|" + k;
                    string sig;
                    lock (mSync) mSignatures.TryGetValue(cacheKey, out sig);
                    if (sig == null)
                    {
                        sig = Signature(day, load(day, day.AddDays(1), k));
                        lock (mSync) mSignatures[cacheKey] = sig;
                    }
                    perKey[k] = sig;
                }
            }
            return result;
        }

        static string Signature(DateTime day, SPSList list, List<decimal> skipSPS = null)
        {
            int[] counts = new int[24 * 60 / SlotMinutes];
            foreach (SPSList.VWSPSLISTRow r in list.VWSPSLIST)
            {
                if (r.IsSTART_DATETIMENull() || skipSPS != null && skipSPS.Contains((decimal)r["SPS_ID"])) continue;
                int first = (int)((r.START_DATETIME - day).TotalMinutes / SlotMinutes);
                int length = Math.Max(1, (int)Math.Ceiling((r.IsDURATIONNull() ? SlotMinutes : (double)r.DURATION) / SlotMinutes));
                for (int s = Math.Max(0, first); s < Math.Min(counts.Length, first + length); s++) counts[s]++;
            }
            return string.Concat(counts.Select(c => Math.Min(c, 99).ToString("00")));
        }
        #endregion
    }
}
