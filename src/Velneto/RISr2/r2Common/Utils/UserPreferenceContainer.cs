/*
 * Keeps one user's preferences in a DataSet of three tables: "preference" holds name/value
 * settings, and "view" and "groupview" hold worklist layouts. The whole set is read from and
 * written to XML without a schema. getInstance caches one container per user name and fills a new
 * one through LoadStored. Each change edits a row, then calls AcceptChanges and Save, so the
 * stored text follows every single edit. View queries filter rows by owner, worklist and schedule
 * group, sort them by name, and return their keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>
    /// The user's preferences, one container per user name: simple settings (name to value), the
    /// user's saved worklist views ("my views") and the group views of schedule and role groups.
    /// They are kept as one XML document (see ToXml), the user's PREFERENCES text; every change
    /// is written back through Save. A preference not set takes the default written beside it.
    /// Personal view keys are numbers, group view keys "G" and a number.
    /// </summary>
    public partial class UserPreferenceContainer
    {
        /// <summary>
        /// The cache ignores the case of user names, so "Smith" and "smith" share one container; a
        /// null name and an empty name share the "" entry.
        /// </summary>
        private static readonly Dictionary<string, UserPreferenceContainer> mInstances = new Dictionary<string, UserPreferenceContainer>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Each container gets its own tables with the fixed schema from NewStore; Load relies on
        /// these tables already existing.
        /// </summary>
        private readonly System.Data.DataSet mData = NewStore();
        private const string GroupPrefix = "G";

        public string UserName { get; private set; }

        private UserPreferenceContainer(string userName)
        {
            // A null name is stored as "", so code that reads UserName.Length never meets null.
            UserName = userName ?? string.Empty;
        }

        /// <summary>The preferences of the logged-in user.</summary>
        public static UserPreferenceContainer getInstance()
        {
            // Before anyone has logged in, userID is null, so this returns the shared container
            // for the empty name.
            return getInstance(UserContext.getInstance().userID);
        }

        public static UserPreferenceContainer getInstance(string userName)
        {
            // The lock stops two threads from building two containers for one name; LoadStored
            // runs inside the lock, so the first caller waits for the load.
            lock (mInstances)
            {
                UserPreferenceContainer c;
                if (!mInstances.TryGetValue(userName ?? string.Empty, out c))
                {
                    // The container is cached before LoadStored runs.
                    mInstances[userName ?? string.Empty] = c = new UserPreferenceContainer(userName);
                    c.LoadStored();
                }
                return c;
            }
        }

        partial void LoadStored();
        partial void Save();

        private static System.Data.DataSet NewStore()
        {
            // The DataSet name "preferences" becomes the root element of the XML text.
            System.Data.DataSet ds = new System.Data.DataSet("preferences");
            DataTable p = ds.Tables.Add("preference");
            p.Columns.Add("name", typeof(string));
            p.Columns.Add("value", typeof(string));
            // A primary key on "name" lets GetValue and SetValue look a setting up with Rows.Find.
            p.PrimaryKey = new[] { p.Columns["name"] };
            foreach (string name in new[] { "view", "groupview" })
            {
                DataTable v = ds.Tables.Add(name);
                v.Columns.Add("key", typeof(string));
                v.Columns.Add("owner", typeof(decimal));
                v.Columns.Add("worklist", typeof(string));
                v.Columns.Add("name", typeof(string));
                v.Columns.Add("schedgroup", typeof(string));
                v.Columns.Add("data", typeof(byte[]));
                // With a default of false, rows that lack these flags hold false rather than
                // DBNull, so the (bool) casts in the view filters can read them.
                v.Columns.Add("isdefault", typeof(bool)).DefaultValue = false;
                v.Columns.Add("alwaysshow", typeof(bool)).DefaultValue = false;
                v.PrimaryKey = new[] { v.Columns["key"] };
            }
            return ds;
        }

        /// <summary>Reads the preferences from their XML text, replacing those held.</summary>
        public void Load(string preferencesXml)
        {
            mData.Clear();
            // With IgnoreSchema, only elements that match the existing tables and columns are
            // read; null or empty text leaves every table empty, so every getter returns its
            // default.
            if (!string.IsNullOrEmpty(preferencesXml))
                mData.ReadXml(new StringReader(preferencesXml), XmlReadMode.IgnoreSchema);
        }

        /// <summary>The preferences as XML text.</summary>
        public string ToXml()
        {
            StringWriter sw = new StringWriter();
            // Each row becomes one element under the root, and the byte[] view data is written as
            // base64.
            mData.WriteXml(sw, XmlWriteMode.IgnoreSchema);
            return sw.ToString();
        }

        internal string GetValue(string name, string defaultValue)
        {
            DataRow r = mData.Tables["preference"].Rows.Find(name);
            return r == null ? defaultValue : (string)r["value"];
        }

        internal void SetValue(string name, string value)
        {
            DataTable t = mData.Tables["preference"];
            DataRow r = t.Rows.Find(name);
            // A null value removes the setting, so GetValue falls back to its default again.
            if (value == null)
                r?.Delete();
            else if (r == null)
                t.Rows.Add(name, value);
            else
                r["value"] = value;
            // AcceptChanges drops deleted rows from the table; otherwise Rows.Find could still
            // return a deleted row, and reading that row would throw.
            mData.AcceptChanges();
            Save();
        }

        private bool GetBool(string name, bool defaultValue)
        {
            // Example: InventoryItemsShowNotice is true when the setting is missing, but a stored
            // "N" makes it false.
            string v = GetValue(name, null);
            if (v == null) return defaultValue;
            // Only "Y", "1" or "true" in any case count as true; any other stored text is false,
            // even when the default is true.
            return v == "Y" || v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        private decimal GetDecimal(string name, decimal defaultValue)
        {
            decimal d;
            // A missing setting gives null, TryParse fails, and the default is used; "12.5" gives
            // 12.5 and "abc" gives -1 for the settings below.
            return decimal.TryParse(GetValue(name, null), NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d : defaultValue;
        }

        public bool RightToLeftSetting { get { return GetBool("RightToLeft", false); } }
        public bool ShowDebugMessages { get { return GetBool("ShowDebugMessages", false); } }
        public bool HideUnavailableModalites { get { return GetBool("HideUnavailableModalites", false); } }
        public bool SchedulingAlternateColor { get { return GetBool("SchedulingAlternateColor", false); } }
        public bool InventoryItemsShowNotice { get { return GetBool("InventoryItemsShowNotice", true); } }
        public decimal OverrideThemeUserGroupKey { get { return GetDecimal("OverrideThemeUserGroupKey", -1m); } }
        public decimal DefaultPatientClass { get { return GetDecimal("DefaultPatientClass", -1m); } }
        public string ServerPrinterName { get { return GetValue("ServerPrinterName", string.Empty); } }

        /// <summary>
        /// The size and location the user gave the popup of this button on this DataWindow
        /// ("w,h,x,y" under DWPopupSize.dataWindow.button); size and location are left as they are when none was saved.
        /// </summary>
        public void DWPopupCustomSize(string dataWindowName, string buttonName, ref Size size, ref Point location)
        {
            // Example: DataWindow "dwOrder" with button "btnNote" reads
            // "DWPopupSize.dwOrder.btnNote"; "400,300,10,20" gives size 400x300 at (10,20).
            string v = GetValue("DWPopupSize." + dataWindowName + "." + buttonName, null);
            if (v == null)
                return;
            string[] p = v.Split(',');
            int w, h, x, y;
            // The two pairs are applied on their own: "400,300" sets only the size, and a bad
            // width still lets a valid location apply.
            if (p.Length >= 2 && int.TryParse(p[0], out w) && int.TryParse(p[1], out h))
                size = new Size(w, h);
            if (p.Length >= 4 && int.TryParse(p[2], out x) && int.TryParse(p[3], out y))
                location = new Point(x, y);
        }

        #region views

        private DataTable Views { get { return mData.Tables["view"]; } }
        private DataTable GroupViews { get { return mData.Tables["groupview"]; } }

        /// <summary>
        /// Maps null to "", so a view saved with no worklist or schedule group matches a query for
        /// "" and the other way round.
        /// </summary>
        private static string Key(string s) { return s ?? string.Empty; }

        private IEnumerable<DataRow> Rows(DataTable t, Func<DataRow, bool> match)
        {
            // The sort sets which row the FirstOrDefault calls below pick: the view whose name
            // comes first alphabetically, ignoring case.
            return t.Rows.Cast<DataRow>().Where(match).OrderBy(r => (string)r["name"], StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        private static string[] Keys(IEnumerable<DataRow> rows)
        {
            return rows.Select(r => (string)r["key"]).ToArray();
        }

        /// <summary>
        /// Example: view keys "1", "3" and "7" give "8"; group keys "G2" and "G5" give "G6"; an
        /// empty table gives "1" or "G1". A suffix that is not a whole number is skipped.
        /// </summary>
        private string NextKey(DataTable t, string prefix)
        {
            int max = 0;
            foreach (DataRow r in t.Rows)
            {
                int n;
                if (int.TryParse(((string)r["key"]).Substring(prefix.Length), out n) && n > max)
                    max = n;
            }
            // Only the highest number counts, so after "7" is deleted the next new view gets "7"
            // again.
            return prefix + (max + 1);
        }

        private void Changed()
        {
            // This does the same two steps as SetValue: drop deleted rows, then persist.
            mData.AcceptChanges();
            Save();
        }

        private DataRow Find(DataTable t, string key)
        {
            // A null key finds no row, so the lookups below return null or do nothing.
            return key == null ? null : t.Rows.Find(key);
        }

        private bool SetFlag(DataTable t, string key, string flag, bool value)
        {
            // When no row has the key, false is returned and nothing is saved; the public flag
            // setters ignore this result.
            DataRow r = Find(t, key);
            if (r == null)
                return false;
            r[flag] = value;
            Changed();
            return true;
        }

        // The personal views of the user for the worklist and schedule group.
        private bool MyView(DataRow r, decimal personKey, string worklist, string schedGroup)
        {
            // schedgroup is read with as, so a view saved without a schedule group (DBNull) counts
            // as "".
            return (decimal)r["owner"] == personKey && Key((string)r["worklist"]) == Key(worklist) && Key(r["schedgroup"] as string) == Key(schedGroup);
        }

        private bool GroupView(DataRow r, string schedGroup, string worklist)
        {
            // No owner is checked here, so any owner's group view matches on schedule group and
            // worklist alone.
            return Key(r["schedgroup"] as string) == Key(schedGroup) && Key((string)r["worklist"]) == Key(worklist);
        }

        public string[] getWorkListViewsBasedOnModSchedGroup(decimal personKey, string worklistName, string modSchedGroup)
        {
            return Keys(Rows(Views, r => MyView(r, personKey, worklistName, modSchedGroup)));
        }

        public string[] getWorkListViewByLayoutName(decimal personKey, string worklistName, string layoutName, string modSchedGroup)
        {
            return Keys(Rows(Views, r => MyView(r, personKey, worklistName, modSchedGroup) && (string)r["name"] == layoutName));
        }

        public string getWorkListViewName(string key)
        {
            DataRow r = Find(Views, key);
            return r == null ? null : (string)r["name"];
        }

        public byte[] getWorkListViewData(string key)
        {
            DataRow r = Find(Views, key);
            return r == null ? null : r["data"] as byte[];
        }

        public void saveWorklistView(decimal personKey, string worklistName, string layoutName, byte[] data, string modSchedGroup)
        {
            // The values follow the column order of NewStore; a new view starts neither default
            // nor always-shown, and nothing checks for duplicate names.
            Views.Rows.Add(NextKey(Views, ""), personKey, worklistName, layoutName, modSchedGroup, data, false, false);
            Changed();
        }

        /// <summary>Gives new data to the user's view of the worklist named by key or, failing that, by name.</summary>
        public void updateWorklistView(decimal personKey, string worklistName, string layoutKeyOrName, byte[] data)
        {
            // layoutKeyOrName is tried as a key first, so "3" means view key 3 if one exists;
            // otherwise the user's first view of that worklist with that name is used, whatever
            // its schedule group.
            DataRow r = Find(Views, layoutKeyOrName) ?? Rows(Views, v => (decimal)v["owner"] == personKey && Key((string)v["worklist"]) == Key(worklistName) && (string)v["name"] == layoutKeyOrName).FirstOrDefault();
            if (r == null)
                return;
            r["data"] = data;
            Changed();
        }

        public bool renameWorklistView(decimal personKey, string newName, string key)
        {
            DataRow r = Find(Views, key);
            // Only the owner of a view can rename it; false means there is no such view or it
            // belongs to another person.
            if (r == null || (decimal)r["owner"] != personKey)
                return false;
            r["name"] = newName;
            Changed();
            return true;
        }

        public void deleteWorkListView(string key)
        {
            DataRow r = Find(Views, key);
            if (r == null)
                return;
            // The row is only marked deleted here; the AcceptChanges in Changed removes it.
            r.Delete();
            Changed();
        }

        /// <summary>The user's default view of the worklist and schedule group, or null.</summary>
        public string getDefaultWorklistView(decimal personKey, string worklistName, string modSchedGroup)
        {
            // Several views can be flagged default; the one whose name sorts first wins.
            return Keys(Rows(Views, r => MyView(r, personKey, worklistName, modSchedGroup) && (bool)r["isdefault"])).FirstOrDefault();
        }

        /// <summary>
        /// Marking a view default leaves the flag on the user's other views unchanged.
        /// </summary>
        public void setWorkListAsDefault(string key) { SetFlag(Views, key, "isdefault", true); }
        public void removeDefaultWorklist(string key) { SetFlag(Views, key, "isdefault", false); }

        public string[] getWorkListModalityScheduleGroup(decimal modSchedGroup, string worklistName)
        {
            // The decimal becomes invariant text and is compared with the stored text: 12m gives
            // "12", but 12.0m gives "12.0" and would not match "12".
            string group = modSchedGroup.ToString(CultureInfo.InvariantCulture);
            return Keys(Rows(GroupViews, r => GroupView(r, group, worklistName)));
        }

        public string[] getWorkListGroupViews(decimal roleGroupKey, string worklistName)
        {
            // Only the owner and worklist are checked here, so role-group views of every schedule
            // group are returned.
            return Keys(Rows(GroupViews, r => (decimal)r["owner"] == roleGroupKey && Key((string)r["worklist"]) == Key(worklistName)));
        }

        public string[] getWorkListGroupViewByLayoutName(decimal ownerKey, string worklistName, string layoutName, string modSchedGroup)
        {
            return Keys(Rows(GroupViews, r => (decimal)r["owner"] == ownerKey && GroupView(r, modSchedGroup, worklistName) && (string)r["name"] == layoutName));
        }

        public string getWorkListGroupViewName(string key)
        {
            DataRow r = Find(GroupViews, key);
            return r == null ? null : (string)r["name"];
        }

        public byte[] getWorkListGroupViewData(string key)
        {
            DataRow r = Find(GroupViews, key);
            return r == null ? null : r["data"] as byte[];
        }

        public void saveWorklistViewGroup(decimal ownerKey, string modSchedGroup, string worklistName, string layoutName, bool alwaysShow, byte[] data)
        {
            // Group view keys get the "G" prefix, so they can be told apart from personal view
            // keys.
            GroupViews.Rows.Add(NextKey(GroupViews, GroupPrefix), ownerKey, worklistName, layoutName, modSchedGroup, data, false, alwaysShow);
            Changed();
        }

        public bool UpdateGroupView(decimal modSchedGroup, string worklistName, string layoutKeyOrName, byte[] data)
        {
            string group = modSchedGroup.ToString(CultureInfo.InvariantCulture);
            // This uses the same key-then-name lookup as updateWorklistView, but checks no owner;
            // false means no view was found.
            DataRow r = Find(GroupViews, layoutKeyOrName) ?? Rows(GroupViews, v => GroupView(v, group, worklistName) && (string)v["name"] == layoutKeyOrName).FirstOrDefault();
            if (r == null)
                return false;
            r["data"] = data;
            Changed();
            return true;
        }

        public bool RenameWorklistViewGroup(string key, string newName)
        {
            DataRow r = Find(GroupViews, key);
            if (r == null)
                return false;
            r["name"] = newName;
            Changed();
            return true;
        }

        public void deleteWorkListGroupView(string key)
        {
            DataRow r = Find(GroupViews, key);
            if (r == null)
                return;
            r.Delete();
            Changed();
        }

        /// <summary>The default group view of the schedule group and worklist, or null.</summary>
        public string getDefaultGroupView(decimal modSchedGroup, string worklistName)
        {
            string group = modSchedGroup.ToString(CultureInfo.InvariantCulture);
            return Keys(Rows(GroupViews, r => GroupView(r, group, worklistName) && (bool)r["isdefault"])).FirstOrDefault();
        }

        /// <summary>The default group view of the schedule group and worklist when it has the given name, else null.</summary>
        public string getDefaultGroupView(decimal modSchedGroup, string worklistName, string layoutName)
        {
            string key = getDefaultGroupView(modSchedGroup, worklistName);
            // The name check is an exact, case-sensitive comparison.
            return key != null && getWorkListGroupViewName(key) == layoutName ? key : null;
        }

        public void setWorkListGroupAsDefault(string key) { SetFlag(GroupViews, key, "isdefault", true); }
        public void removeDefaultWorklistGroup(string key) { SetFlag(GroupViews, key, "isdefault", false); }

        public string[] getAlwaysShowGroupViews(decimal modSchedGroup, string worklistName)
        {
            string group = modSchedGroup.ToString(CultureInfo.InvariantCulture);
            // Views flagged always-show are returned whatever their default flag, sorted by name.
            return Keys(Rows(GroupViews, r => GroupView(r, group, worklistName) && (bool)r["alwaysshow"]));
        }

        public void setWorkListGroupAsAlwaysShow(string key) { SetFlag(GroupViews, key, "alwaysshow", true); }
        public void removeWorkListGroupAsAlwaysShow(string key) { SetFlag(GroupViews, key, "alwaysshow", false); }

        #endregion
    }
}
