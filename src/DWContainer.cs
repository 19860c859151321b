using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.Interfaces;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    /// <summary>
    /// Base of every data window container ("dwc"): hosts the DWTabs (dwTabs1, its first child)
    /// and routes load, validation, save, read-only and tab changes to it. The DataWindows of a
    /// container share one DataSetStore (mHashForDWs) for the data sets of the last load.
    /// </summary>
    public class DWContainer : UserControl, IValidate, ILoadData, IHasChanges, ICommitChanges, IActiveSets
    {
        public static Color BgColor1 = Color.FromArgb(240, 248, 253);
        public static Color BgColor2 = Color.WhiteSmoke;

        public DWTabs dwTabs1;
        public DataSetStore mHashForDWs = null;
        public ICollection mDataSetsUsedForHash = null;
        public List<string> mLimitedItemsForLoad = null;
        /// <summary>Rows of the data sets as loaded, kept to tell loaded rows from new ones.</summary>
        public List<DataRow> DataRows = new List<DataRow>();
        public bool wasValidatedBeforeSave = false;
        public decimal wasValidatedCurrentPPSKey = -1;
        public string mBackgroundThreadName = string.Empty;
        public bool DrFirstLoadFailed = false;
        public bool AutoFocus { get; set; } = true;

        private ArrayList mArrWorkingSets = null;
        private bool mHasChanges = false;

        public event EventHandler ChangesMade;
        public event EventHandler TabChanged;
        /// <summary>Raised when a window asks its host to reload the data of the current record.</summary>
        public event EventHandler ReloadDataRequired;

        public DWContainer()
        {
            dwTabs1 = new DWTabs();
            dwTabs1.Name = "dwTabs1";
            dwTabs1.Dock = DockStyle.Fill;
            Controls.Add(dwTabs1);
            EventHelper.RegisterEvent(dwTabs1, "ChangesMade", new EventHandler(dwTabs1_ChangesMade));
            EventHelper.RegisterEvent(dwTabs1, "TabChanged", new EventHandler(dwTabs1_TabChanged));
        }

        public static void SetBgColours(Color color, Color color2)
        {
            BgColor1 = color;
            BgColor2 = color2;
        }

        public string VersionString
        {
            get { return dwTabs1.VersionString; }
            set { dwTabs1.VersionString = value; }
        }

        /// <summary>When set, the windows show values but write nothing back into the data sets.</summary>
        public bool OverrideControlsDoNotSave
        {
            get { return dwTabs1.OverrideControlsDoNotSave; }
            set { dwTabs1.OverrideControlsDoNotSave = value; }
        }

        /// <summary>
        /// The controls of the windows named in fields (by name, or as "Tab.Control"; all when
        /// fields is null), keyed "Tab.Control" by the caption of the window's tab, as report fields name them.
        /// </summary>
        public Hashtable GetValues(List<string> fields)
        {
            Hashtable values = new Hashtable();
            foreach (DataWindow dw in dwTabs1.GetDataWindows())
            {
                foreach (Control ctr in DWHelpers.ControlHelper.GetControls(dw))
                {
                    string key = dwTabs1.GetDisplayText(dw) + "." + ctr.Name;
                    if (fields == null || fields.Contains(ctr.Name) || fields.Contains(key))
                        values[key] = ctr;
                }
            }
            return values;
        }

        public bool ReadOnly
        {
            get { return dwTabs1.ReadOnly; }
            set { dwTabs1.ReadOnly = value; }
        }

        /// <summary>PPS_KEY of the first PPS row of the loaded PPSDetail, or -1.</summary>
        public decimal CurrentPPSKey
        {
            get { return FirstKey("PPSDetail", "PPS", "PPS_KEY"); }
        }

        /// <summary>SPS_ID of the first SPS row of the loaded SPSDetail, or -1.</summary>
        public decimal CurrentSpsID
        {
            get { return FirstKey("SPSDetail", "SPS", "SPS_ID"); }
        }

        private decimal FirstKey(string dataSet, string table, string column)
        {
            if (mArrWorkingSets == null)
                return -1;
            foreach (DataSet ds in mArrWorkingSets)
            {
                if (ds == null || !ds.DataSetName.Trim().Equals(dataSet, StringComparison.OrdinalIgnoreCase))
                    continue;
                DataTable dt = ds.Tables[table];
                if (dt == null || !dt.Columns.Contains(column))
                    return -1;
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr.RowState != DataRowState.Deleted && !dr.IsNull(column))
                        return Convert.ToDecimal(dr[column]);
                }
            }
            return -1;
        }

        public void SetReadonly(List<string> dataSetNames)
        {
            dwTabs1.SetReadonly(dataSetNames ?? new List<string>());
        }

        public void LoadData(ICollection arrDataSets)
        {
            mArrWorkingSets = arrDataSets == null ? null : arrDataSets as ArrayList ?? new ArrayList(arrDataSets);
            DataRows.Clear();
            if (mArrWorkingSets != null)
            {
                foreach (DataSet ds in mArrWorkingSets)
                {
                    if (ds == null) continue;
                    foreach (DataTable dt in ds.Tables)
                        foreach (DataRow dr in dt.Rows)
                            DataRows.Add(dr);
                }
            }
            mHasChanges = false;
            wasValidatedBeforeSave = false;
            dwTabs1.LoadData(mArrWorkingSets);
        }

        /// <summary>Loads only the fields named, with the data sets of another container.</summary>
        public void LoadDataFromAnotherDWC(DWContainer other, List<string> aFieldsList)
        {
            mLimitedItemsForLoad = aFieldsList;
            try
            {
                LoadData(other.GetActiveSets());
            }
            finally
            {
                mLimitedItemsForLoad = null;
            }
        }

        public ICollection GetActiveSets()
        {
            return mArrWorkingSets;
        }

        /// <summary>The loaded data sets, or null when nothing is loaded.</summary>
        public ICollection HasDataSets()
        {
            return mArrWorkingSets != null && mArrWorkingSets.Count > 0 ? mArrWorkingSets : null;
        }

        public void saveInitialState()
        {
            dwTabs1.saveInitialState();
        }

        public void DoFieldSelection()
        {
            if (AutoFocus)
                dwTabs1.DoFieldSelection(false);
        }

        public bool DoValidation()
        {
            bool valid = dwTabs1.DoValidation();
            wasValidatedBeforeSave = true;
            wasValidatedCurrentPPSKey = CurrentPPSKey;
            return valid;
        }

        /// <summary>Commits the pending values of every window into the data sets before they are saved.</summary>
        public void CommitChanges()
        {
            dwTabs1.AboutToSave();
        }

        public bool HasChanges()
        {
            return mHasChanges;
        }

        public void SetHasChanges(bool hasChanges)
        {
            mHasChanges = hasChanges;
        }

        /// <summary>A text that changes whenever the data sets gain or lose a change.</summary>
        public string GetChangesAtThisPoint()
        {
            StringBuilder sb = new StringBuilder();
            if (mArrWorkingSets != null)
            {
                foreach (DataSet ds in mArrWorkingSets)
                {
                    DataSet changes = ds == null ? null : ds.GetChanges();
                    if (changes != null)
                        sb.Append(changes.GetXml());
                }
            }
            return sb.ToString();
        }

        public void RefreshData()
        {
            dwTabs1.RefreshData();
        }

        /// <summary>Marks the windows to be cleared on their next load and drops the shared store.</summary>
        public void SetClearFlag()
        {
            dwTabs1.SetClearFlag();
            mHashForDWs = null;
            mDataSetsUsedForHash = null;
        }

        public bool IsClear()
        {
            return mArrWorkingSets == null && mHashForDWs == null;
        }

        /// <summary>Empties every window and goes back to the default tab.</summary>
        public void ResetControl()
        {
            dwTabs1.LoadData(null);
            dwTabs1.ResetControl();
            mArrWorkingSets = null;
            mHashForDWs = null;
            mDataSetsUsedForHash = null;
            DataRows.Clear();
            mHasChanges = false;
        }

        public int GetCurrentTabIndex()
        {
            return dwTabs1.GetCurrentTabIndex();
        }

        public void ChangeTabIndex(int index)
        {
            dwTabs1.SetIndex(index);
        }

        public void ChangeTabIndex(string tabText)
        {
            dwTabs1.SelectTab(tabText);
        }

        public void UnRegisterDWTabs_Load()
        {
            dwTabs1.UnRegisterDWTabs_Load();
        }

        public void UpdateTabsErrorIcon()
        {
            foreach (DataWindow dw in dwTabs1.GetDataWindows())
                dw.validationiProvider1.UpdateTabPageErrorIcon();
        }

        /// <summary>Asks the host to reload; false when no host listens.</summary>
        public bool FireReloadDataRequired()
        {
            EventHandler handler = ReloadDataRequired;
            if (handler == null)
                return false;
            handler(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Rows of the given data sets that were loaded (listed in dataRows) but stand as Added are
        /// set back to loaded rows: unchanged, or modified when markModified is set.
        /// </summary>
        public static void UpdateRowStates(ArrayList dataSets, List<DataRow> dataRows, bool markModified)
        {
            HashSet<DataRow> loaded = new HashSet<DataRow>(dataRows);
            foreach (DataSet ds in dataSets)
            {
                foreach (DataTable dt in ds.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr.RowState == DataRowState.Added && loaded.Contains(dr))
                        {
                            dr.AcceptChanges();
                            if (markModified)
                                dr.SetModified();
                        }
                    }
                }
            }
        }

        public void dwTabs1_ChangesMade(object sender, EventArgs e)
        {
            mHasChanges = true;
            if (ChangesMade != null)
                ChangesMade(sender, e);
        }

        private void dwTabs1_TabChanged(object sender, EventArgs e)
        {
            if (TabChanged != null)
                TabChanged(sender, e);
        }
    }
}
