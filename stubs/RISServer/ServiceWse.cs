// Stand-in for the RIS server and its web-service client proxy (WebReference.ServiceWse). The real proxy calls
// the RIS server over the network; this one answers every call the library makes from an in-memory store that
// is seeded from stubs/data (lookups/*.xml and records/*.xml: typed data sets written with WriteXml;
// config/: configuration files listed in ConfigurationFileList.xml; schema/: the site list schemas). Queries
// filter the store by their arguments, saves change it, and later reads return what was saved.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;

namespace Velneto.RISr2.Datastore.WebReference
{
    public class ServiceWse
    {
        public delegate void WSCall(string name, object[] args);

        /// <summary>Raised before every call to the server.</summary>
        public static event WSCall BeforeWSCall;

        /// <summary>The thread that created the first proxy (the GUI thread).</summary>
        public static Thread mMainThread;

        /// <summary>The folder of the seed data; a setting, by default data/ beside the program.</summary>
        public static string DataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        /// <summary>Patient IDs the server accepts.</summary>
        public static string PatientIdPattern = "^[A-Za-z0-9-]+$";

        /// <summary>Base address of the prescribing portal's pages; points at this machine.</summary>
        public static string PortalBaseUrl = "http://localhost:8080/portal/";

        /// <summary>
        /// Credentials is only stored here and no call reads it, while a web-service client proxy
        /// sends the credentials set on it with each request to the server.
        /// </summary>
        public ICredentials Credentials { get; set; }

        static readonly object Sync = new object();
        static Dictionary<string, DataSet> mLookups;
        static Dictionary<string, DateTime> mUpdated;
        static Dictionary<string, DataSet> mRecords;
        static ConfigurationFileList mFiles;
        static Dictionary<decimal, byte[]> mPictures;
        static List<string> mAudit;

        /// <summary>What the server recorded: audits, documents sent to the prescribing engine.</summary>
        public static IList<string> AuditLog { get { Load(); return mAudit; } }

        public ServiceWse()
        {
            if (mMainThread == null) mMainThread = Thread.CurrentThread;
        }

        /// <summary>The server is in process, so it is never down.</summary>
        public static bool IsWSConnectionDown() => false;

        /// <summary>Asks whether to retry a call while the server is down; it never is, so no retry.</summary>
        public static bool PromptWSIsDown_MustRetry() => false;

        protected static void Call(string name, params object[] args)
        {
            BeforeWSCall?.Invoke(name, args);
            Load();
        }

        #region store
        /// <summary>Drops the store; the next call seeds it again from DataFolder.</summary>
        public static void ResetStore() { lock (Sync) mLookups = null; }

        static void Load()
        {
            lock (Sync)
            {
                if (mLookups != null) return;
                var lookups = new Dictionary<string, DataSet>(StringComparer.OrdinalIgnoreCase);
                var updated = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
                var records = new Dictionary<string, DataSet>(StringComparer.OrdinalIgnoreCase);
                foreach (string f in Files("lookups", "*.xml")) { DataSet d = ReadSet(f); lookups[d.DataSetName] = d; updated[d.DataSetName] = File.GetLastWriteTime(f); }
                foreach (string f in Files("records", "*.xml")) { DataSet d = ReadSet(f); records[d.DataSetName] = d; }
                // every other typed set that is not a record set is a lookup too, empty until something is saved in it
                foreach (Type t in typeof(DataSetContainer).Assembly.GetTypes().Where(x => x.BaseType == typeof(DataSet) && x.Namespace == typeof(DataSetContainer).Namespace))
                    if (!lookups.ContainsKey(t.Name) && !records.ContainsKey(t.Name) && !Regex.IsMatch(t.Name, "((?<!Configuration)Detail|List|DS|Dose|LookupTableControl)$"))
                    { lookups[t.Name] = (DataSet)Activator.CreateInstance(t); updated[t.Name] = DateTime.MinValue; }
                mFiles = new ConfigurationFileList();
                string list = Path.Combine(DataFolder, "ConfigurationFileList.xml");
                if (File.Exists(list)) mFiles.ReadXml(list, XmlReadMode.IgnoreSchema);
                mFiles.AcceptChanges();
                mPictures = new Dictionary<decimal, byte[]>();
                foreach (string f in Files("pictures", "*.png")) mPictures[decimal.Parse(Path.GetFileNameWithoutExtension(f))] = File.ReadAllBytes(f);
                mAudit = new List<string>();
                mUpdated = updated; mRecords = records; mLookups = lookups;
            }
        }

        static IEnumerable<string> Files(string folder, string pattern)
        {
            string dir = Path.Combine(DataFolder, folder);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, pattern).OrderBy(f => f) : Enumerable.Empty<string>();
        }

        static DataSet ReadSet(string file)
        {
            DataSet d = NewDataSet(Path.GetFileNameWithoutExtension(file));
            d.ReadXml(file, d.Tables.Count > 0 ? XmlReadMode.IgnoreSchema : XmlReadMode.Auto);
            d.AcceptChanges();
            return d;
        }

        /// <summary>An empty typed data set of the given DataSetName (any case), or a plain one of that name.</summary>
        public static DataSet NewDataSet(string name)
        {
            Type t = typeof(DataSetContainer).Assembly.GetTypes().FirstOrDefault(x => x.BaseType == typeof(DataSet)
                && x.Namespace == typeof(DataSetContainer).Namespace && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            return t != null ? (DataSet)Activator.CreateInstance(t) : new DataSet(name);
        }

        static T Record<T>() where T : DataSet, new()
        {
            string name = new T().DataSetName;
            if (!mRecords.TryGetValue(name, out DataSet d)) mRecords[name] = d = new T();
            return (T)d;
        }

        /// <summary>The key column of a table: its primary key, else its own numeric TABLE_KEY or TABLE_ID column; null when it has none.</summary>
        static DataColumn KeyOf(DataTable t)
        {
            if (t.PrimaryKey.Length > 0) return t.PrimaryKey[0];
            DataColumn c = t.Columns[t.TableName + "_KEY"] ?? t.Columns[t.TableName + "_ID"];
            return c != null && IsNumber(c.DataType) ? c : null;
        }

        /// <summary>The stored row that r (at the given version) stands for: the one with its key, or for a table without one the one with all its values.</summary>
        static DataRow Match(DataTable target, DataColumn key, DataRow r, DataRowVersion version)
        {
            var columns = r.Table.Columns.Cast<DataColumn>().Where(c => target.Columns.Contains(c.ColumnName) && (key == null || c.ColumnName == key.ColumnName)).ToList();
            return target.Rows.Cast<DataRow>().FirstOrDefault(x => x.RowState != DataRowState.Deleted && columns.All(c => Equals(x[c.ColumnName], r[c, version])));
        }

        /// <summary>Writes the changed rows of ds into the stored set: added rows get real keys (written back into ds), modified rows replace theirs, deleted rows go.</summary>
        static void Save(DataSet store, DataSet ds)
        {
            // parent tables first, so that child rows get their parents' real keys before they are saved
            foreach (DataTable t in ds.Tables.Cast<DataTable>().OrderBy(Depth))
            {
                DataTable target = store.Tables[t.TableName];
                if (target == null) store.Tables.Add(target = t.Clone());
                DataColumn key = KeyOf(target);
                foreach (DataRow r in t.Rows.Cast<DataRow>().ToList())
                {
                    if (r.RowState == DataRowState.Deleted) { Match(target, key, r, DataRowVersion.Original)?.Delete(); continue; }
                    if (r.RowState == DataRowState.Unchanged) continue;
                    if (target.Columns.Contains("LAST_UPDATED") && t.Columns.Contains("LAST_UPDATED")) r["LAST_UPDATED"] = DateTime.Now;
                    DataRow old = r.RowState == DataRowState.Modified ? Match(target, key, r, DataRowVersion.Original) : null;
                    if (old == null && key != null && t.Columns.Contains(key.ColumnName) && (r.IsNull(key.ColumnName) || Convert.ToDecimal(r[key.ColumnName]) <= 0))
                    {
                        // keys come from a sequence: a deleted row's key is not given again
                        DataRowVersion v(DataRow x) => x.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current;
                        decimal next = target.Rows.Cast<DataRow>().Where(x => !x.IsNull(key, v(x))).Select(x => Convert.ToDecimal(x[key, v(x)]))
                            .Concat(new[] { target.ExtendedProperties["sequence"] as decimal? ?? 0 }).Max() + 1;
                        target.ExtendedProperties["sequence"] = next;
                        // the real key goes back into the row and into its child rows in ds
                        var children = r.Table.ChildRelations.Cast<DataRelation>().Where(rel => rel.ParentColumns[0].ColumnName == key.ColumnName)
                            .SelectMany(rel => r.GetChildRows(rel).Select(c => new { c, col = rel.ChildColumns[0] })).ToList();
                        bool ro = r.Table.Columns[key.ColumnName].ReadOnly;
                        r.Table.Columns[key.ColumnName].ReadOnly = false;
                        r[key.ColumnName] = Convert.ChangeType(next, r.Table.Columns[key.ColumnName].DataType);
                        r.Table.Columns[key.ColumnName].ReadOnly = ro;
                        foreach (var x in children) x.c[x.col] = Convert.ChangeType(next, x.col.DataType);
                    }
                    if (old == null && key != null) old = Match(target, key, r, DataRowVersion.Current);
                    if (old == null) { old = target.NewRow(); target.Rows.Add(old); }
                    foreach (DataColumn c in t.Columns)
                        if (target.Columns.Contains(c.ColumnName)) old[c.ColumnName] = r[c];
                }
            }
            store.AcceptChanges();
        }

        static int Depth(DataTable t) => t.ParentRelations.Cast<DataRelation>().Where(r => r.ParentTable != t).Select(r => Depth(r.ParentTable) + 1).DefaultIfEmpty(0).Max();

        static bool IsNumber(Type t) => t == typeof(decimal) || t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(double);

        /// <summary>Copies the rows of source that match into the same-named table of target.</summary>
        static void CopyRows(DataTable source, DataSet target, Func<DataRow, bool> match)
        {
            DataTable t = target.Tables[source.TableName];
            foreach (DataRow r in source.Rows)
                if (r.RowState != DataRowState.Deleted && match(r)) t.ImportRow(r);
        }

        static bool In(DataRow r, string column, IEnumerable<decimal> keys)
        {
            return r.Table.Columns.Contains(column) && !r.IsNull(column) && keys.Contains(Convert.ToDecimal(r[column]));
        }

        static HashSet<decimal> Keys(DataTable t, string column, Func<DataRow, bool> match)
        {
            return new HashSet<decimal>(t.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && match(r) && !r.IsNull(column)).Select(r => Convert.ToDecimal(r[column])));
        }
        #endregion

        #region lookup tables
        public virtual DataSet getLookupTable(string name)
        {
            Call("getLookupTable", name);
            lock (Sync) return mLookups.TryGetValue(name, out DataSet d) ? d.Copy() : NewDataSet(name);
        }

        /// <summary>The rows changed since the given time (all rows of a set without LAST_UPDATED that changed since).</summary>
        public virtual DataSet getLookupTable(string name, DateTime since)
        {
            Call("getLookupTable", name, since);
            lock (Sync)
            {
                DataSet result = NewDataSet(name);
                if (!mLookups.TryGetValue(name, out DataSet d)) return result;
                result = d.Clone();
                foreach (DataTable t in d.Tables)
                {
                    if (t.Columns.Contains("LAST_UPDATED")) CopyRows(t, result, r => !r.IsNull("LAST_UPDATED") && (DateTime)r["LAST_UPDATED"] > since);
                    else if (mUpdated[name] > since) CopyRows(t, result, r => true);
                }
                return result;
            }
        }

        public virtual DateTime getLookupTableLastUpdated(string name)
        {
            Call("getLookupTableLastUpdated", name);
            lock (Sync) return mUpdated.TryGetValue(name, out DateTime d) ? d : DateTime.MinValue;
        }

        /// <summary>The list of lookup data sets with the time each last changed.</summary>
        public virtual LookupTableControl getLookupTableControl()
        {
            Call("getLookupTableControl");
            var ltc = new LookupTableControl();
            lock (Sync)
                foreach (var p in mLookups.OrderBy(p => p.Key))
                {
                    var r = ltc.LOOKUPTABLE_CONTROL.NewLOOKUPTABLE_CONTROLRow();
                    r.DATA_SET_NAME = p.Value.DataSetName;
                    r.LAST_UPDATED = mUpdated[p.Key];
                    ltc.LOOKUPTABLE_CONTROL.AddLOOKUPTABLE_CONTROLRow(r);
                }
            ltc.AcceptChanges();
            return ltc;
        }

        /// <summary>Saves the changed rows of a lookup data set.</summary>
        public virtual void updateLookupTable(DataSet ds)
        {
            Call("updateLookupTable", ds);
            lock (Sync)
            {
                if (!mLookups.TryGetValue(ds.DataSetName, out DataSet store)) mLookups[ds.DataSetName] = store = NewDataSet(ds.DataSetName);
                Save(store, ds);
                mUpdated[ds.DataSetName] = DateTime.Now;
            }
            // The server tells every connected client that the lookup changed.
            Stubs.Notifications.NotificationServer.PublishLookupTableChanged(ds.DataSetName);
        }

        /// <summary>A lookup table filtered, sorted and cut to the rows minRow..maxRow (1-based).</summary>
        public virtual DataTable GetProcessedLookup(string name, SortDeclaration sort, BaseBoolExpression filter, uint minRow, uint maxRow)
        {
            Call("GetProcessedLookup", name, sort, filter, minRow, maxRow);
            DataTable t;
            lock (Sync)
            {
                if (!mLookups.TryGetValue(name, out DataSet d) || d.Tables.Count == 0) return new DataTable(name);
                t = d.Tables[0];
                string order = sort?.Cols == null ? "" : string.Join(", ", sort.Cols.Select(c => "[" + c.ColumnName + "]" + (c.Order == SortOrder.Descending ? " DESC" : "")));
                DataRow[] rows = t.Select(filter == null ? "" : Filter(filter), order);
                DataTable result = t.Clone();
                for (long i = Math.Max(1, minRow); i <= Math.Min(maxRow, rows.Length); i++) result.ImportRow(rows[i - 1]);
                result.ExtendedProperties["TotalLookupRows"] = rows.Length;
                return result;
            }
        }

        static string Filter(BaseBoolExpression e)
        {
            switch (e)
            {
                case AndBoolExpression a: return "(" + string.Join(" AND ", a.Items.Select(Filter)) + ")";
                case OrBoolExpression o: return "(" + string.Join(" OR ", o.Items.Select(Filter)) + ")";
                case ColumnBoolExpression c:
                    string v = c.Value is string s ? "'" + s.Replace("'", "''").Replace("[", "[[]").Replace("*", "[*]") + "'"
                        : c.Value is DateTime dt ? "#" + dt.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "#"
                        : Convert.ToString(c.Value, System.Globalization.CultureInfo.InvariantCulture);
                    if (c.Value is string && c.Operator == "LIKE") v = v.Replace("%", "*");
                    return "[" + c.ColumnName + "] " + c.Operator + " " + v;
                default: return "true";
            }
        }

        public virtual ManagementReports getManagementReportListForSchema()
        {
            Call("getManagementReportListForSchema");
            lock (Sync) return mLookups.TryGetValue("ManagementReports", out DataSet d) ? (ManagementReports)d.Copy() : new ManagementReports();
        }
        #endregion

        #region configuration files
        ConfigurationFileList.CONFIGURATION_FILERow[] FileRows(string name)
        {
            return mFiles.CONFIGURATION_FILE.Where(r => string.Equals(r.NAME, name, StringComparison.OrdinalIgnoreCase)).OrderBy(r => r.IsVERSIONNull() ? 0 : r.VERSION).ToArray();
        }

        /// <summary>The bytes of a configuration file at a version (-1: the latest); files not listed are read from data/config or the program folder.</summary>
        public virtual byte[] getConfigurationFile(string name, int version)
        {
            Call("getConfigurationFile", name, version);
            lock (Sync)
            {
                var rows = FileRows(name);
                if (version >= 0 && rows.Length > 0 && !rows.Any(r => r.VERSION == version)) return null;
                foreach (string f in new[] { Path.Combine(DataFolder, "config", name), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name) })
                    if (File.Exists(f)) return File.ReadAllBytes(f);
                return null;
            }
        }

        int getMaxVersion(string name)
        {
            var rows = FileRows(name);
            return rows.Length == 0 ? 0 : (int)rows.Last().VERSION;
        }

        public virtual int getConfigurationFileMaxVersion(string name)
        {
            Call("getConfigurationFileMaxVersion", name);
            lock (Sync) return getMaxVersion(name);
        }

        public virtual ConfigurationFileList getConfigurationFileHistory(string name)
        {
            Call("getConfigurationFileHistory", name);
            return Files(r => string.Equals(r.NAME, name, StringComparison.OrdinalIgnoreCase));
        }

        public virtual ConfigurationFileList getConfigurationFileList(decimal fileSchema)
        {
            Call("getConfigurationFileList", fileSchema);
            return Files(r => r.IsFILE_SCHEMANull() || r.FILE_SCHEMA == fileSchema);
        }

        public virtual ConfigurationFileList getConfigurationFileListByType(string type, decimal fileSchema)
        {
            Call("getConfigurationFileListByType", type, fileSchema);
            return Files(r => string.Equals(r.TYPE, type, StringComparison.OrdinalIgnoreCase) && (r.IsFILE_SCHEMANull() || r.FILE_SCHEMA == fileSchema));
        }

        ConfigurationFileList Files(Func<ConfigurationFileList.CONFIGURATION_FILERow, bool> match)
        {
            var l = new ConfigurationFileList();
            lock (Sync) CopyRows(mFiles.CONFIGURATION_FILE, l, r => match((ConfigurationFileList.CONFIGURATION_FILERow)r));
            l.AcceptChanges();
            return l;
        }

        /// <summary>The parameters of a management report: those named in its MANAGEMENT_REPORTS rows' parameter list.</summary>
        public virtual MRParameter[] GetMRReportParameters(string file, decimal userPersonKey, decimal sectionCode)
        {
            Call("GetMRReportParameters", file, userPersonKey, sectionCode);
            byte[] b = getConfigurationFile(file, -1);
            if (b == null) return new MRParameter[0];
            // a report definition names its parameters as {?Name}
            return Regex.Matches(System.Text.Encoding.UTF8.GetString(b), @"\{\?(\w+)\}").Cast<Match>().Select(m => m.Groups[1].Value).Distinct()
                .Select(n => new MRParameter { Name = n, Values = new MRParameterValue[0] }).ToArray();
        }

        DataSet Schema(string name)
        {
            DataSet d = new DataSet(name);
            string f = Path.Combine(DataFolder, "schema", name + ".xsd");
            if (File.Exists(f)) d.ReadXmlSchema(f);
            return d;
        }

        public virtual DataSet getSiteWorklistSchema() { Call("getSiteWorklistSchema"); return Schema("SiteWorklist"); }
        public virtual DataSet getSiteOrderListSchema() { Call("getSiteOrderListSchema"); return Schema("SiteOrderList"); }
        public virtual DataSet getSitePatientListSchema() { Call("getSitePatientListSchema"); return Schema("SitePatientList"); }

        /// <summary>The foreign keys between the tables of the typed data sets: a column named like another table's key.</summary>
        public virtual FKMetaData[] getFKMetadata()
        {
            Call("getFKMetadata");
            var tables = AllTables();
            var keys = tables.Where(t => t.PrimaryKey.Length == 1).GroupBy(t => t.PrimaryKey[0].ColumnName).ToDictionary(g => g.Key, g => g.First());
            return tables.SelectMany(t => t.Columns.Cast<DataColumn>()
                .Where(c => keys.ContainsKey(c.ColumnName) && keys[c.ColumnName].TableName != t.TableName)
                .Select(c => new FKMetaData { SrcTable = t.TableName, SrcColumn = c.ColumnName, DstTable = keys[c.ColumnName].TableName, DstColumn = c.ColumnName }))
                .GroupBy(f => f.SrcTable + "." + f.SrcColumn).Select(g => g.First()).ToArray();
        }

        static List<DataTable> AllTables()
        {
            return typeof(DataSetContainer).Assembly.GetTypes().Where(x => x.BaseType == typeof(DataSet) && x.Namespace == typeof(DataSetContainer).Namespace)
                .SelectMany(x => ((DataSet)Activator.CreateInstance(x)).Tables.Cast<DataTable>()).ToList();
        }

        /// <summary>The tables of the search tree with, per level (SITE_WORKLIST, MESSAGE, DICTATION, REPORT, PPS, SPS,
        /// REQUESTED_PROCEDURE, ORDERS, VISIT, PATIENT), the tables that link to that level by its key.</summary>
        public virtual DynamicSearchTreeRelationsData createDynamicSearchTreeRelationsDS()
        {
            Call("createDynamicSearchTreeRelationsDS");
            string[] levels = { "SITE_WORKLIST", "MESSAGE", "DICTATION", "REPORT", "PPS", "SPS", "REQUESTED_PROCEDURE", "ORDERS", "VISIT", "PATIENT" };
            string[] links = { "SITE_WORKLIST_KEY", "MESSAGE_KEY", "DICTATION_KEY", "REPORT_KEY", "PPS_KEY", "SPS_ID", "REQUESTED_PROCEDURE_ID", "ORDER_KEY", "VISIT_KEY", "PATIENT_PERSON_KEY" };
            var ds = new DataSet("DynamicSearchTree");
            foreach (DataTable t in getSiteWorklistSchema().Tables) ds.Tables.Add(t.Clone());
            foreach (DataTable t in AllTables())
                if (!ds.Tables.Contains(t.TableName))
                {
                    DataTable c = t.Clone();
                    c.Constraints.Clear();
                    ds.Tables.Add(c);
                }
            var first = new string[levels.Length][];
            for (int i = 0; i < levels.Length; i++)
            {
                var list = new List<string>();
                foreach (DataTable t in ds.Tables)
                    if (i > 0 && t.TableName != levels[i] && t.Columns.Contains(links[i]))
                    {
                        list.Add(t.TableName);
                        // the path from the worklist as the tree writes it: LEVEL-SITE_WORKLIST.LEVEL (parent)(child).TABLE (parent)(child)
                        string link = levels[i] + "-SITE_WORKLIST." + levels[i] + " (" + links[i] + ")(" + links[i] + ")." + t.TableName + " (" + links[i] + ")(" + links[i] + ")";
                        if (t.ExtendedProperties["LinkToSITE_WORKLIST"] == null) t.ExtendedProperties["LinkToSITE_WORKLIST"] = link;
                        else t.ExtendedProperties[levels[i] + "LinkToSITE_WORKLIST"] = link;
                    }
                first[i] = list.ToArray();
            }
            return new DynamicSearchTreeRelationsData { ds = ds, firstLevel = first };
        }
        #endregion

        #region patient records
        /// <summary>The patient's person and patient rows with the sets that hang on them.</summary>
        void AddPatient(DataSetContainer c, decimal personKey)
        {
            var p = Record<PatientDetail>();
            var pd = new PatientDetail();
            foreach (DataTable t in p.Tables)
                CopyRows(t, pd, r => In(r, "PATIENT_PERSON_KEY", new[] { personKey }) || In(r, "PERSON_KEY", new[] { personKey }));
            pd.AcceptChanges();
            c.patientDetail = pd;
        }

        /// <summary>A container of the records that belong to the given requested procedures (their SPS, PPS, report, order and visit).</summary>
        DataSetContainer ForProcedures(HashSet<decimal> rpIds)
        {
            var c = new DataSetContainer();
            var spsStore = Record<SPSDetail>();
            var spsIds = Keys(spsStore.SPS, "SPS_ID", r => In(r, "REQUESTED_PROCEDURE_ID", rpIds));
            var sps = new SPSDetail();
            CopyRows(spsStore.REQUESTED_PROCEDURE, sps, r => In(r, "REQUESTED_PROCEDURE_ID", rpIds));
            foreach (DataTable t in spsStore.Tables)
                if (t.TableName != "REQUESTED_PROCEDURE") CopyRows(t, sps, r => In(r, "SPS_ID", spsIds));
            var itemKeys = Keys(sps.SPS_ITEM, "SPS_ITEM_KEY", r => true);
            CopyRows(spsStore.SPS_ITEM_EXTRA, sps, r => In(r, "SPS_ITEM_KEY", itemKeys));
            sps.AcceptChanges();
            c.spsDetail = sps;
            var ppsKeys = Keys(sps.SPS_X_PPS, "PPS_KEY", r => true);
            var ppsStore = Record<PPSDetail>();
            var pps = new PPSDetail();
            foreach (DataTable t in ppsStore.Tables) CopyRows(t, pps, r => In(r, "PPS_KEY", ppsKeys) || In(r, "SPS_ID", spsIds));
            pps.AcceptChanges();
            c.ppsDetail = pps;
            var rd = new ReportDetail();
            foreach (DataTable t in Record<ReportDetail>().Tables) CopyRows(t, rd, r => In(r, "PPS_KEY", ppsKeys));
            rd.AcceptChanges();
            c.reportDetail = rd;
            var orderKeys = Keys(sps.REQUESTED_PROCEDURE, "ORDER_KEY", r => true);
            c.orderDetail = Orders(orderKeys);
            var visitKeys = Keys(c.orderDetail.ORDERS, "VISIT_KEY", r => true);
            var vd = new VisitDetail();
            foreach (DataTable t in Record<VisitDetail>().Tables) CopyRows(t, vd, r => In(r, "VISIT_KEY", visitKeys));
            vd.AcceptChanges();
            c.visitDetail = vd;
            var persons = Keys(sps.REQUESTED_PROCEDURE, "PATIENT_PERSON_KEY", r => true);
            if (persons.Count > 0) AddPatient(c, persons.First());
            return c;
        }

        OrderDetail Orders(HashSet<decimal> orderKeys)
        {
            var od = new OrderDetail();
            foreach (DataTable t in Record<OrderDetail>().Tables) CopyRows(t, od, r => In(r, "ORDER_KEY", orderKeys));
            od.AcceptChanges();
            return od;
        }

        public virtual DataSetContainer getSPSDetails(decimal spsId)
        {
            Call("getSPSDetails", spsId);
            lock (Sync) return ForProcedures(Keys(Record<SPSDetail>().SPS, "REQUESTED_PROCEDURE_ID", r => In(r, "SPS_ID", new[] { spsId })));
        }

        public virtual DataSetContainer getRequestedProcedureDetails(decimal requestedProcedureId)
        {
            Call("getRequestedProcedureDetails", requestedProcedureId);
            lock (Sync) return ForProcedures(new HashSet<decimal> { requestedProcedureId });
        }

        public virtual DataSetContainer getPatientDetails(decimal patientPersonKey)
        {
            Call("getPatientDetails", patientPersonKey);
            lock (Sync)
            {
                var c = new DataSetContainer();
                AddPatient(c, patientPersonKey);
                var vd = new VisitDetail();
                // The visits of the patient, and the rows (guarantors, insurers) of those visits.
                var visits = Keys(Record<VisitDetail>().VISIT, "VISIT_KEY", r => In(r, "PATIENT_PERSON_KEY", new[] { patientPersonKey }));
                foreach (DataTable t in Record<VisitDetail>().Tables) CopyRows(t, vd, r => In(r, "PATIENT_PERSON_KEY", new[] { patientPersonKey }) || (!t.Columns.Contains("PATIENT_PERSON_KEY") && In(r, "VISIT_KEY", visits)));
                vd.AcceptChanges();
                c.visitDetail = vd;
                return c;
            }
        }

        public virtual DataSetContainer getVisitDetail(decimal visitKey)
        {
            Call("getVisitDetail", visitKey);
            lock (Sync)
            {
                var c = new DataSetContainer { visitDetail = new VisitDetail() };
                foreach (DataTable t in Record<VisitDetail>().Tables) CopyRows(t, c.visitDetail, r => In(r, "VISIT_KEY", new[] { visitKey }));
                c.visitDetail.AcceptChanges();
                var persons = Keys(c.visitDetail.VISIT, "PATIENT_PERSON_KEY", r => true);
                if (persons.Count > 0) AddPatient(c, persons.First());
                return c;
            }
        }

        /// <summary>The patient's most recent procedure that meets the criteria (a filter on the SPS table), sorted as asked.</summary>
        public virtual DataSetContainer DecideAndGetDSCFromPatientHistoryBasedOnCriteria(decimal patientPersonKey, string whereClause, string sortString)
        {
            Call("DecideAndGetDSCFromPatientHistoryBasedOnCriteria", patientPersonKey, whereClause, sortString);
            lock (Sync)
            {
                var store = Record<SPSDetail>();
                var rps = Keys(store.REQUESTED_PROCEDURE, "REQUESTED_PROCEDURE_ID", r => In(r, "PATIENT_PERSON_KEY", new[] { patientPersonKey }));
                DataRow hit = store.SPS.Select(whereClause ?? "", sortString ?? "").FirstOrDefault(r => In(r, "REQUESTED_PROCEDURE_ID", rps));
                return hit == null ? null : ForProcedures(new HashSet<decimal> { (decimal)hit["REQUESTED_PROCEDURE_ID"] });
            }
        }

        /// <summary>A new patient's container: empty sets with one new person and patient row.</summary>
        public virtual DataSetContainer generatePatientDSC()
        {
            Call("generatePatientDSC");
            var pd = new PatientDetail();
            var person = pd.PERSON.NewPERSONRow();
            person.PERSON_KEY = -1;
            pd.PERSON.AddPERSONRow(person);
            var patient = pd.PATIENT.NewPATIENTRow();
            patient.PATIENT_PERSON_KEY = person.PERSON_KEY;
            pd.PATIENT.AddPATIENTRow(patient);
            var id = pd.PATIENT_ID_LIST.NewPATIENT_ID_LISTRow();
            id.PATIENT_PERSON_KEY = person.PERSON_KEY;
            pd.PATIENT_ID_LIST.AddPATIENT_ID_LISTRow(id);
            var vd = new VisitDetail();
            var visit = vd.VISIT.NewVISITRow();
            visit.VISIT_KEY = -1;
            visit.PATIENT_PERSON_KEY = person.PERSON_KEY;
            visit.CREATED_ON_DATE = DateTime.Now;
            vd.VISIT.AddVISITRow(visit);
            return new DataSetContainer { patientDetail = pd, orderDetail = new OrderDetail(), visitDetail = vd, spsDetail = new SPSDetail(), ppsDetail = new PPSDetail() };
        }

        /// <summary>Saves the changed rows of every data set of the container into the patient records.</summary>
        public virtual void saveDataSetContainer(DataSetContainer dsc)
        {
            Call("saveDataSetContainer", dsc);
            lock (Sync)
                foreach (DataSet ds in dsc.toDataSetArrayList())
                {
                    if (ds == null) continue;
                    if (!mRecords.TryGetValue(ds.DataSetName, out DataSet store)) mRecords[ds.DataSetName] = store = NewDataSet(ds.DataSetName);
                    Save(store, ds);
                }
        }

        /// <summary>One row of display text about a scheduled procedure (its sps_id column aside), for tool tips.</summary>
        public virtual DataSet getExtendedSPSDetails(decimal spsId) { Call("getExtendedSPSDetails", spsId); return ExtendedDetails(new[] { spsId }); }

        public virtual DataSet getAllSPSDetailsForDayView(decimal[] spsIds) { Call("getAllSPSDetailsForDayView", spsIds); return ExtendedDetails(spsIds); }

        DataSet ExtendedDetails(decimal[] spsIds)
        {
            var ds = new DataSet("ExtendedSPSDetails");
            DataTable t = ds.Tables.Add("EXTENDED_SPS_DETAILS");
            t.Columns.Add("sps_id", typeof(decimal));
            foreach (string c in new[] { "Patient", "Patient ID", "Procedure", "Start", "Duration", "Room" }) t.Columns.Add(c, typeof(string));
            lock (Sync)
            {
                var patients = Record<PatientDetail>();
                mLookups.TryGetValue("Modality", out DataSet modalities);
                foreach (SPSDetail.SPSRow s in Record<SPSDetail>().SPS.Where(x => spsIds.Contains(x.SPS_ID)))
                {
                    var rp = s.REQUESTED_PROCEDURERow;
                    decimal person = rp == null || rp.IsPATIENT_PERSON_KEYNull() ? -1 : rp.PATIENT_PERSON_KEY;
                    var p = patients.PERSON.FirstOrDefault(x => x.PERSON_KEY == person);
                    var id = patients.PATIENT_ID_LIST.FirstOrDefault(x => x.PATIENT_PERSON_KEY == person);
                    var room = s.IsMODALITY_KEYNull() || modalities == null ? null : modalities.Tables["MODALITY"].Rows.Cast<DataRow>().FirstOrDefault(x => (decimal)x["MODALITY_KEY"] == s.MODALITY_KEY);
                    t.Rows.Add(s.SPS_ID, p == null ? "" : p["LAST_NAME"] + ", " + p["FIRST_NAME"], id?["PATIENT_ID"], s["DESCRIPTION"],
                        s.IsSTART_DATETIMENull() ? "" : s.START_DATETIME.ToString("g"), s["DURATION"] + " min", room?["DESCRIPTION"]);
                }
            }
            ds.AcceptChanges();
            return ds;
        }

        /// <summary>The scheduled procedures of a modality that start in [from, to).</summary>
        public virtual SPSList getModalitySPSListByDateRange(DateTime from, DateTime to, decimal modalityKey)
        {
            Call("getModalitySPSListByDateRange", from, to, modalityKey);
            lock (Sync) return SpsList(r => In(r, "MODALITY_KEY", new[] { modalityKey }), from, to);
        }

        /// <summary>The scheduled procedures that a person resource takes part in and that start in [from, to).</summary>
        public virtual SPSList getResourceSPSListByDateRange(DateTime from, DateTime to, decimal personKey)
        {
            Call("getResourceSPSListByDateRange", from, to, personKey);
            lock (Sync)
            {
                var resourceIds = new HashSet<decimal>();
                if (mLookups.TryGetValue("PersonResource", out DataSet pr))
                    resourceIds = Keys(pr.Tables["RESOURCE_ID"], "RESOURCE_ID_KEY", r => In(r, "PERSON_KEY", new[] { personKey }));
                var spsIds = Keys(Record<SPSDetail>().SPS_PERSON_REFERENCE, "SPS_ID", r => In(r, "RESOURCE_ID_KEY", resourceIds));
                return SpsList(r => In(r, "SPS_ID", spsIds), from, to);
            }
        }

        SPSList SpsList(Func<DataRow, bool> match, DateTime from, DateTime to)
        {
            var store = Record<SPSDetail>();
            var patients = Record<PatientDetail>();
            var list = new SPSList();
            foreach (SPSDetail.SPSRow s in store.SPS)
            {
                if (s.IsSTART_DATETIMENull() || s.START_DATETIME < from || s.START_DATETIME >= to || !match(s)) continue;
                var v = list.VWSPSLIST.NewVWSPSLISTRow();
                foreach (DataColumn c in list.VWSPSLIST.Columns)
                    if (store.SPS.Columns.Contains(c.ColumnName)) v[c] = s[c.ColumnName];
                var rp = s.REQUESTED_PROCEDURERow;
                if (rp != null && !rp.IsPATIENT_PERSON_KEYNull())
                {
                    v.PATIENT_PERSON_KEY = rp.PATIENT_PERSON_KEY;
                    var person = patients.PERSON.FirstOrDefault(p => p.PERSON_KEY == rp.PATIENT_PERSON_KEY);
                    if (person != null) { v["PATIENT_LAST_NAME"] = person["LAST_NAME"]; v["PATIENT_FIRST_NAME"] = person["FIRST_NAME"]; }
                    var id = patients.PATIENT_ID_LIST.FirstOrDefault(p => p.PATIENT_PERSON_KEY == rp.PATIENT_PERSON_KEY);
                    if (id != null) v["PATIENT_ID"] = id["PATIENT_ID"];
                }
                list.VWSPSLIST.AddVWSPSLISTRow(v);
            }
            list.AcceptChanges();
            return list;
        }

        public virtual OrderDetail getOrderDetailsByReportKey(decimal reportKey)
        {
            Call("getOrderDetailsByReportKey", reportKey);
            lock (Sync)
            {
                var pps = Keys(Record<ReportDetail>().REPORT, "PPS_KEY", r => In(r, "REPORT_KEY", new[] { reportKey }));
                return OrdersOfPps(pps);
            }
        }

        public virtual OrderDetail getOrdersDetailsByPPSKeys(decimal[] ppsKeys)
        {
            Call("getOrdersDetailsByPPSKeys", ppsKeys);
            lock (Sync) return OrdersOfPps(new HashSet<decimal>(ppsKeys));
        }

        OrderDetail OrdersOfPps(HashSet<decimal> ppsKeys)
        {
            var sps = Record<SPSDetail>();
            var spsIds = Keys(sps.SPS_X_PPS, "SPS_ID", r => In(r, "PPS_KEY", ppsKeys));
            var rps = Keys(sps.SPS, "REQUESTED_PROCEDURE_ID", r => In(r, "SPS_ID", spsIds));
            return Orders(Keys(sps.REQUESTED_PROCEDURE, "ORDER_KEY", r => In(r, "REQUESTED_PROCEDURE_ID", rps)));
        }

        public virtual PersonDetail getPersonDetails(decimal personKey)
        {
            Call("getPersonDetails", personKey);
            lock (Sync)
            {
                var pd = new PersonDetail();
                foreach (DataTable t in Record<PersonDetail>().Tables) CopyRows(t, pd, r => In(r, "PERSON_KEY", new[] { personKey }));
                pd.AcceptChanges();
                return pd;
            }
        }

        /// <summary>The patient's visits, for linking an order to one of them.</summary>
        public virtual DataSet getPatientLinkOrderToVisitDataSet(decimal patientPersonKey)
        {
            Call("getPatientLinkOrderToVisitDataSet", patientPersonKey);
            var ds = new DataSet("PatientVisits");
            lock (Sync)
            {
                DataTable visits = Record<VisitDetail>().VISIT;
                DataTable t = ds.Tables.Add(visits.TableName);
                foreach (DataColumn c in visits.Columns) t.Columns.Add(c.ColumnName, c.DataType);
                foreach (DataRow r in visits.Rows) if (In(r, "PATIENT_PERSON_KEY", new[] { patientPersonKey })) t.Rows.Add(r.ItemArray);
            }
            ds.AcceptChanges();
            return ds;
        }

        public virtual byte[] getPatientPictureByPersonKey(decimal personKey)
        {
            Call("getPatientPictureByPersonKey", personKey);
            lock (Sync) return mPictures.TryGetValue(personKey, out byte[] b) ? b : null;
        }

        /// <summary>The user's application user record, from the ApplicationUser lookup.</summary>
        public virtual ApplicationUser getUserDetailByUserID(string userId, bool includeResources)
        {
            Call("getUserDetailByUserID", userId, includeResources);
            lock (Sync)
            {
                var u = new ApplicationUser();
                if (!mLookups.TryGetValue(u.DataSetName, out DataSet store)) return u;
                var persons = Keys(store.Tables["APPLICATION_USER"], "PERSON_KEY", r => string.Equals(r["USERID"] as string, userId, StringComparison.OrdinalIgnoreCase));
                CopyRows(store.Tables["APPLICATION_USER"], u, r => string.Equals(r["USERID"] as string, userId, StringComparison.OrdinalIgnoreCase));
                foreach (DataTable t in store.Tables)
                    if (t.TableName != "APPLICATION_USER" && (includeResources || t.TableName != "RESOURCE_ID")) CopyRows(t, u, r => In(r, "PERSON_KEY", persons));
                u.AcceptChanges();
                return u;
            }
        }

        /// <summary>True when another patient holds the ID from the same issuer.</summary>
        public virtual bool isPatientIDInUse(string patientId, decimal issuerOfPidKey, decimal patientPersonKey)
        {
            Call("isPatientIDInUse", patientId, issuerOfPidKey, patientPersonKey);
            lock (Sync)
                return Record<PatientDetail>().PATIENT_ID_LIST.Any(r => !r.IsPATIENT_IDNull() && r.PATIENT_ID == patientId
                    && !r.IsISSUER_OF_PID_KEYNull() && r.ISSUER_OF_PID_KEY == issuerOfPidKey && r.PATIENT_PERSON_KEY != patientPersonKey);
        }

        public virtual bool IsPatientIDValid(string patientId)
        {
            Call("IsPatientIDValid", patientId);
            return patientId != null && Regex.IsMatch(patientId, PatientIdPattern);
        }

        public virtual void importDataButtonAudit(decimal patientPersonKey, string auditInfo) => importDataButtonAudit(patientPersonKey, auditInfo, new string[0]);

        public virtual void importDataButtonAudit(decimal patientPersonKey, string auditInfo, string[] source)
        {
            Call("importDataButtonAudit", patientPersonKey, auditInfo, source);
            lock (Sync) mAudit.Add("import " + patientPersonKey + ": " + auditInfo + " " + string.Join("/", source ?? new string[0]));
        }

        /// <summary>The patient's reports in the given states (';'-separated) that have a value in the impression field named by the filter.</summary>
        public virtual DataTable getImpressionData_IS_MM(decimal patientPersonKey, string impressionFieldFilter, string reportStates)
        {
            Call("getImpressionData_IS_MM", patientPersonKey, impressionFieldFilter, reportStates);
            lock (Sync)
            {
                DataTable reports = Record<ReportDetail>().REPORT;
                DataTable result = reports.Clone();
                var states = (reportStates ?? "").Split(new[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (DataRow r in reports.Select(string.IsNullOrEmpty(impressionFieldFilter) ? "" : impressionFieldFilter + " IS NOT NULL"))
                    if (In(r, "PATIENT_PERSON_KEY", new[] { patientPersonKey }) && (states.Length == 0 || states.Contains(Convert.ToString(r["STATUS_KEY"]))))
                        result.ImportRow(r);
                return result;
            }
        }

        /// <summary>Radiation dose records matching a filter expression (for example "ACCESSION_NUMBER = 1001").</summary>
        public virtual DataSet GetModalityRadDose(string query)
        {
            Call("GetModalityRadDose", query);
            lock (Sync)
            {
                var d = new ModalityRadiationDose();
                foreach (DataRow r in Record<ModalityRadiationDose>().MODALITY_RADIATION_DOSE.Select(query ?? "")) d.MODALITY_RADIATION_DOSE.ImportRow(r);
                d.AcceptChanges();
                return d;
            }
        }
        #endregion

        #region prescribing portal
        public virtual string GetDrFirstPatientPortalWebPage(PortalWebPageTypes page, string systemId, decimal patientPersonKey)
        {
            Call("GetDrFirstPatientPortalWebPage", page, systemId, patientPersonKey);
            return PortalBaseUrl + page + "?system=" + Uri.EscapeDataString(systemId ?? "") + "&patient=" + patientPersonKey;
        }

        /// <summary>Sends the patient to the prescribing engine (recorded in the audit log) and saves the changes.</summary>
        public virtual void UpdateDrFirstEngine(PatientDetail patient)
        {
            Call("UpdateDrFirstEngine", patient);
            lock (Sync)
            {
                Save(Record<PatientDetail>(), patient);
                foreach (PatientDetail.PATIENTRow r in patient.PATIENT) mAudit.Add("prescribing engine: patient " + r.PATIENT_PERSON_KEY);
            }
        }
        #endregion

        #region clinical documents
        public virtual MUClinicalDocumentDS GetPatientMUClinicalDocuments(decimal patientPersonKey)
        {
            Call("GetPatientMUClinicalDocuments", patientPersonKey);
            return Documents(r => r.PATIENT_PERSON_KEY == patientPersonKey);
        }

        /// <summary>One document; its transformed copy is made when missing or when asked to reload.</summary>
        public virtual MUClinicalDocumentDS GetMUClinicalDocument(decimal documentKey, bool reload)
        {
            Call("GetMUClinicalDocument", documentKey, reload);
            lock (Sync)
                foreach (var r in Record<MUClinicalDocumentDS>().MU_CLINICAL_DOCUMENT.Where(x => x.MU_CLINICAL_DOCUMENT_KEY == documentKey))
                    if ((reload || r.IsTRANSFORM_CLINICAL_DOCUMENTNull()) && !r.IsCLINICAL_DOCUMENTNull())
                        r.TRANSFORM_CLINICAL_DOCUMENT = System.Text.Encoding.UTF8.GetBytes(r.CLINICAL_DOCUMENT);
            return Documents(r => r.MU_CLINICAL_DOCUMENT_KEY == documentKey);
        }

        MUClinicalDocumentDS Documents(Func<MUClinicalDocumentDS.MU_CLINICAL_DOCUMENTRow, bool> match)
        {
            var d = new MUClinicalDocumentDS();
            lock (Sync) CopyRows(Record<MUClinicalDocumentDS>().MU_CLINICAL_DOCUMENT, d, r => match((MUClinicalDocumentDS.MU_CLINICAL_DOCUMENTRow)r));
            d.AcceptChanges();
            return d;
        }

        public virtual UploadMUClinicalDocumentResult UploadMUClinicalDocument(MUClinicalDocumentDS document)
        {
            Call("UploadMUClinicalDocument", document);
            foreach (var r in document.MU_CLINICAL_DOCUMENT)
                if (r.RowState != DataRowState.Deleted && (r.IsCLINICAL_DOCUMENTNull() || r.CLINICAL_DOCUMENT.Length == 0))
                    return new UploadMUClinicalDocumentResult { UploadProcessSuccessful = false, ErrorMessage = "The document is empty." };
            lock (Sync) Save(Record<MUClinicalDocumentDS>(), document);
            return new UploadMUClinicalDocumentResult { UploadProcessSuccessful = true, ErrorMessage = "" };
        }

        public virtual void DeleteMUClinicalDocument(decimal documentKey)
        {
            Call("DeleteMUClinicalDocument", documentKey);
            lock (Sync)
            {
                var t = Record<MUClinicalDocumentDS>().MU_CLINICAL_DOCUMENT;
                foreach (var r in t.Where(x => x.MU_CLINICAL_DOCUMENT_KEY == documentKey).ToList()) r.Delete();
                t.AcceptChanges();
            }
        }

        public virtual void UpdateMUClinicalDocumentDateViewed(decimal documentKey, DateTime when) => SetDocumentDate(documentKey, "DATE_VIEWED", when);
        public virtual void UpdateMUClinicalDocumentDateTransmitted(decimal documentKey, DateTime when) => SetDocumentDate(documentKey, "DATE_TRANSMITTED", when);

        void SetDocumentDate(decimal documentKey, string column, DateTime when)
        {
            Call("UpdateMUClinicalDocument" + column, documentKey, when);
            lock (Sync)
            {
                var t = Record<MUClinicalDocumentDS>().MU_CLINICAL_DOCUMENT;
                foreach (var r in t.Where(x => x.MU_CLINICAL_DOCUMENT_KEY == documentKey)) r[column] = when;
                t.AcceptChanges();
            }
        }
        #endregion
    }
}
