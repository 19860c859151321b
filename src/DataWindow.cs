/*
 * Hosts data-bound child controls on a user control: it maps incoming DataSets by name, tracks
 * focus and read-only state, and resizes children by stored width percentages. The constructor
 * hooks Load, Layout, ParentChanged, Scroll and Disposed through EventHelper and creates an idle
 * thread-pool timer. Layout runs the proportional resize, then finds the top form and hooks its
 * ResizeBegin and ResizeEnd, so resizing waits until a drag ends. Lost-focus work queued by
 * registerControlForNextTick is drained on the timer thread and marshalled back to each control's
 * thread. Per-control settings are read through fieldInfoProvider, and the DataSet store is shared
 * with the enclosing DWContainer so that windows given the same collection reuse one store.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Linq;
using System.Data;
using System.Drawing;

using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.UI.Utils;

using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Datastore;

using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments;
using Velneto.RISr2.Logging;


namespace Velneto.RISr2.DataWindow.DataWindowBase {
    [global::System.ComponentModel.Designer(typeof(ParentControlDesigner))]
    [global::System.ComponentModel.DesignTimeVisibleAttribute(true)]
    public partial class DataWindow : System.Windows.Forms.UserControl, DataWindowBase.IValidate, Velneto.RISr2.DataWindow.DataWindowBase.Interfaces.ILoadData, Velneto.RISr2.r2Common.Controls.IComponents, Velneto.RISr2.r2Common.Utils.INotMirrorable {
        #region " RTL Code"
        /// <summary>
        /// Extended window style bits. When the parent is right-to-left, both are ORed into ExStyle
        /// in CreateParams.
        /// </summary>
        private const int WS_EX_LAYOUTRTL = 0x400000;
        private const int WS_EX_NOINHERITLAYOUT = 0x100000;
        /// <summary>
        /// Read each time the window handle is created, so changes to the configured name lists
        /// only affect handles created afterwards. Nothing is added while the control has no
        /// parent.
        /// </summary>
        protected override System.Windows.Forms.CreateParams CreateParams {
            get {
                System.Windows.Forms.CreateParams oParams;
                oParams = base.CreateParams;

                if (this.Parent != null) {
                    // Adding double buffering for specified data windows         
                    if (!Velneto.RISr2.r2Common.Utils.DesignTime.Check &&Velneto.RISr2.r2Common.Utils.GUIConfiguration.getInstance().DataWindowsWithDoubleBuffer != string.Empty){
                        // Split on commas gives exact matches only, so a list such as "A, B"
                        // yields " B" and never matches a window named "B".
                        string[] dwList = Velneto.RISr2.r2Common.Utils.GUIConfiguration.getInstance().DataWindowsWithDoubleBuffer.Split(',');
                        if(dwList.Contains(this.Name)){
                            oParams.ExStyle |= 0x2000000; // WS_EX_COMPOSITED
                        }
                    }

                    // Windows listed here keep left-to-right layout even under a right-to-left
                    // parent. If the setting is empty, Split returns one empty entry, which
                    // matches no named window.
                    if (!Velneto.RISr2.r2Common.Utils.DesignTime.Check && !(Velneto.RISr2.r2Common.Utils.GUIConfiguration.getInstance().DataWindowsWithoutRTLLayout.Split(',').Contains(this.Name))) {
                        if (this.Parent.RightToLeft == RightToLeft.Yes) {
                            // WS_EX_NOINHERITLAYOUT stops child windows from inheriting the
                            // mirrored layout that WS_EX_LAYOUTRTL applies to this window.
                            oParams.ExStyle = (int)(oParams.ExStyle | WS_EX_LAYOUTRTL | WS_EX_NOINHERITLAYOUT);
                        }
                    }
                }
                return oParams;
            }
        }
        #endregion

        /// <summary>
        /// Accepts only version 1. Any other value, including 0 or 2, throws with a translated
        /// message.
        /// </summary>
        public static void CompatibilityCheck(int ver) {
            if (ver != 1) {
                throw new Exception(GUIIntercept.ApplyTranslation("Incorrect GUI Version.  You must upgrade to the latest RIS Application."));
            }
        }
        /// <summary>
        /// Creates the list for a table on its first registration. Duplicates are not checked, so
        /// registering the same control twice stores it twice.
        /// </summary>
        public void RegisterTableDependency(string table, Control control) {
            if (!mTableDependencies.ContainsKey(table)) {
                mTableDependencies[table] = new List<Control>();
            }
            mTableDependencies[table].Add(control);
        }

        /// <summary>
        /// Stays null until findDefaultedControls runs, so readers of ControlsWithDefault must
        /// handle null.
        /// </summary>
        private System.Collections.ArrayList mControlsWithDefault = null;
        internal System.Collections.ArrayList ControlsWithDefault {
            get { return mControlsWithDefault; }
        }

        /// <summary>
        /// Needs mControlsCached to be filled first, because the foreach would throw on null. The
        /// result replaces the previous list rather than being merged into it.
        /// </summary>
        private void findDefaultedControls() {
            ArrayList defaultedControls = new ArrayList();
            foreach (Control ctr in mControlsCached) {
                string strDefaultValueDS = fieldInfoProvider.GetDefaultValueDS(ctr);
                // A default-values XML counts as defined only if it is longer than the empty
                // self-closing root element. Null, the empty element itself, or anything shorter
                // is skipped.
                if (strDefaultValueDS != null && strDefaultValueDS.Length > "<DefaultValuesDS xmlns=\"http://tempuri.org/DefaultValuesDS.xsd\" />".Length) {
                    defaultedControls.Add(ctr);
                }
            }
            mControlsWithDefault = defaultedControls;
        }

        private List<Control> mPerformingStrategiesForControl = new List<Control>();
        private Control mFocusSourceControl {
            get; set;
        }
        public bool IsDuringTabChange {
            get; set;
        }
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipNormal = null;
        public bool OverrideControlsDoNotSave = false;
        private Hashtable mNewRowLookup = new Hashtable();
        public LinkedDataTable mLinkedDataTable = null;
        public Hashtable DefaultDependencies = new Hashtable();
        public Hashtable DefaultCtrPanelDependencies = new Hashtable();
        /// <summary>
        /// Keys are decimal fractions of the window width. Each value is an ArrayList that can hold
        /// Controls or DataGridColumnStyles, and DataWindow_Resize checks each item's type.
        /// </summary>
        private Hashtable mHashOfArrayOfControlsByPercentageWidth = new Hashtable(50);
        /// <summary>
        /// Keys are decimal fractions of the width used as an X position. Values are cast straight
        /// to Control in DataWindow_Resize, so only controls may be stored here.
        /// </summary>
        private Hashtable mHashOfArrayOfControlsByPercentageLocX = new Hashtable(50);
        private Dictionary<string, List<Control>> mTableDependencies = new Dictionary<string, List<Control>>();

        public ToolTip toolTipForDataGridCells = new ToolTip();

        public Dictionary<object, bool> mWasItReadOnly = new Dictionary<object, bool>();
        private Dictionary<Control, int> mSizeBeforeCollapse = new Dictionary<Control, int>();
        private Dictionary<Control, int> mBottomMarginsOfCollapsibleContainers = new Dictionary<Control, int>();
        private Dictionary<Control, string> mControlsInitialState = new Dictionary<Control, string>();
        private Dictionary<string, bool> _controlsEnabledState;

        public bool HasValidationRules = false;
        public List<DataTable> mCurrentlyRefreshDataTables = new List<DataTable>();
        public bool mPreventRecursiveRefreshes = true;
        private Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.DataSetStore internalHashDataSets = new Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.DataSetStore();

        public Dictionary<Control, bool> mIsUpdatedFromBackgroundThread = new Dictionary<Control, bool>();

        public Dictionary<Control, List<Control>> mDirtyDependencies = new Dictionary<Control, List<Control>>();
        public Dictionary<Control, List<Control>> mDirtyCache = new Dictionary<Control, List<Control>>();

        internal DWContainer dwc = null;

        private Control mOurActiveControl = null;
        private bool mReadOnly = false;
        private List<string> mReadonlyDataSetNames = new List<string>();

        /// <summary>
        /// Null until the child controls are collected. DataWindow_Resize returns early while it is
        /// null.
        /// </summary>
        internal ICollection mControlsCached = null;
        internal Dictionary<string, System.Windows.Forms.Control> mControlsHashed = null;
        public Hashtable mHashOfControlsThatHaveBeenLoaded = new Hashtable();
        /// <summary>
        /// Non-label subset of the cached controls. Layout does nothing while it is null, and
        /// ReadOnly and SetReadonly iterate it without a null check.
        /// </summary>
        public ArrayList mControlsCachedExcludingLables = null;

        private bool mBlnAutoResize = false;

        public Color BgColor1 = Color.FromArgb(240, 248, 253);
        public Color BgColor2 = Color.WhiteSmoke;

        public bool LoadingFromXML = false;
        private bool blnFirstSizeChange = true;
        private bool blnDisplayed = false;
        /// <summary>
        /// One-shot timer; its Tick handler disposes it and sets it back to null.
        /// </summary>
        private Timer TmrDelayScroll = null;
        public List<string> mFieldListLimiter = null;
        /// <summary>
        /// True while the parent form is being dragged to a new size, which suppresses
        /// DataWindow_Resize until ResizeEnd.
        /// </summary>
        private bool inResize = false;
        /// <summary>
        /// Last clamped width applied. Resize work is skipped when the new clamped width equals it.
        /// </summary>
        private int prevWidth = 0;
        public Form mParentForm = null;
        public int InitialTabIndex = -1;
        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread. It is created with an infinite due time
        /// and only starts when registerControlForNextTick changes it.
        /// </summary>
        private System.Threading.Timer TmrDelayLostFocus;
        /// <summary>
        /// Shared between the UI thread and the timer thread, so every add and drain happens under
        /// a lock on the list.
        /// </summary>
        private List<Control> mControlsToRefreshOnNextTick;
        private bool mBlnFirstLoad = true;
        private bool supressLostFocus = false;
        private Control currentlyFocused = null;
        private Control currentlyGettingFocused = null;
        private bool? fixDropdownFocusBug = null;
        private List<CustomControls.Combobox> forcedDropDowns = new List<CustomControls.Combobox>();

        public Dictionary<Control, Dictionary<Control, bool>> mEnableStatusForControlsWaitingForBGThread = new Dictionary<Control, Dictionary<Control, bool>>();
        public Dictionary<Control, bool> mControlVsEnableState = new Dictionary<Control, bool>();

        public bool isTabLoad = false;
        private WeakHash prevExpressionHandler = new WeakHash();
        private Hashtable mHtPrevParentByUltraChart = new Hashtable();
        private Hashtable mUltraChartTops = new Hashtable();
        private bool HasExternalShowCondition = false;
        private Dictionary<System.Windows.Forms.ComboBox, DateTime> mLastUpdated = new Dictionary<System.Windows.Forms.ComboBox, DateTime>();
        private bool mBlnControlIsEmpty = true;
        private Dictionary<Control, bool> mRadioButtonAutoCheckStatus = new Dictionary<Control, bool>();

        private int mIntDependencyCommitChangesCount = 0;
        private DateTime dtOfLastLoad = DateTime.Now;
        private bool mBlnFirstLoadData = true;
        public bool mBlnInitalDataLoad = false;
        private bool mBlnCleared = false;
        public bool mTabControlUsed = false;
        private bool mBlnLoadingDataFromParentControl1 = false;
        public bool mBlnClearing = false;
        #region " Dependecny, Dirty marking, and default Code"

        private bool blnInGotFocus = false;
        public bool mBlnInChange = false;
        private string mPrevValue = "";
        private Control mPrevControl = null;
        /// <summary>
        /// Alias for mPrevControl; reads and writes go straight to that field.
        /// </summary>
        public Control mFocusedControl {
            get { return mPrevControl; }
            set { mPrevControl = value; }
        }
        private bool mBlnInDefaultValueCode = false;

        #endregion

        /// <summary>
        /// Searches for the container only when three ancestor levels exist. If FindDWC returns
        /// null, no tab is activated.
        /// </summary>
        public void DoParentTabActivation() {
            if (Parent != null && Parent.Parent != null && Parent.Parent.Parent != null) {
                DWContainer dwc = null;
                dwc = DWHelpers.ControlHelper.FindDWC(this);
                if (dwc != null) {
                    DWTabs dwtab = dwc.dwTabs1;
                    dwtab.TabActivation();
                }
            }

        }

        /// <summary>
        /// Debounces lost-focus handling. Each call resets the timer to fire 500 ms later and then
        /// every 500 ms, so calls less than 500 ms apart keep pushing the first tick back. Senders
        /// that are not Controls are ignored.
        /// </summary>
        public void registerControlForNextTick(object sender, EventArgs e) {
            if (sender is Control) {
                lock (mControlsToRefreshOnNextTick) {
                    mControlsToRefreshOnNextTick.Add(sender as Control);
                }
                // Locks on the timer object so concurrent callers do not interleave their Change
                // calls.
                lock (TmrDelayLostFocus) {
                    TmrDelayLostFocus.Change(500, 500);
                }
            }
        }
        /// <summary>
        /// Runs on the timer thread every 500 ms once started and does nothing while the queue is
        /// empty. The count is read before taking the lock, so an item added just after the check
        /// waits for the next tick.
        /// </summary>
        private void TmrLostFocus_Tick(object sender) {
            if (mControlsToRefreshOnNextTick.Count > 0) {
                // Copies the queue into a de-duplicated list and clears it while holding the lock.
                // Handlers then run after the lock is released, so new registrations are not
                // blocked. For example, a queue of A, B, A produces one call each for A and B.
                List<Control> list = new List<Control>();
                lock (mControlsToRefreshOnNextTick) {
                    foreach (Control c in mControlsToRefreshOnNextTick) {
                        if (!list.Contains(c)) {
                            list.Add(c);
                        }
                    }
                    mControlsToRefreshOnNextTick.Clear();
                }
                foreach (Control c in list) {
                    // Invoke blocks until ctr_LostFocus has run on the control's own thread. Both
                    // paths pass null event arguments.
                    if (c.InvokeRequired) {
                        c.Invoke(new EventHandler(ctr_LostFocus), new object[] { c, null });
                    }
                    else {
                        ctr_LostFocus(c, null);
                    }
                }
            }
        }

        /// <summary>
        /// Registered directly on Load in the constructor, separately from the EventHelper Load
        /// registration, and marks that the window has been shown.
        /// </summary>
        private void DataWindow_LoadActuallyBeingDisplayed(object sender, EventArgs e) {
            blnDisplayed = true;
        }

        /// <summary>
        /// Acts only on the first size change. For a window with no parent that is not fill-docked,
        /// the scroll minimum becomes its size less 20 in each direction; for example, 800x600
        /// gives 780x580. The flag is cleared either way.
        /// </summary>
        private void DataWindow_SizeChanged(object sender, EventArgs e) {
            if (!blnFirstSizeChange) {
                return;
            }
            if (this.Parent == null && this.Dock != DockStyle.Fill) {
                this.AutoScrollMinSize = new Size(this.Size.Width - 20, this.Size.Height - 20);
            }
            blnFirstSizeChange = false;
        }

        private void DataWindow_Disposed(object sender, EventArgs e) {
        }

        /// <summary>
        /// Removing the window from its parent resets the cleared flag.
        /// </summary>
        private void DataWindow_ParentChanged(object sender, EventArgs e) {
            if (this.Parent == null) {
                mBlnCleared = false;
            }
        }

        /// <summary>
        /// Repaints the grandparent synchronously on each scroll event unless the window's provider
        /// setting turns this off.
        /// </summary>
        private void DataWindow_Scroll(object sender, ScrollEventArgs e) {
            if (this.Parent != null && this.Parent.Parent != null) {
                if (!fieldInfoProvider.GetDisableRefreshOnScroll(this)) {
                    this.Parent.Parent.Invalidate();
                    this.Parent.Parent.Refresh();
                }
            }
        }

        private void TmrDelayScroll_Tick(object sender, EventArgs e) {
            TmrDelayScroll.Dispose();
            TmrDelayScroll = null;
        }

        private void DataWindow_Click(object sender, EventArgs e) {
        }

        /// <summary>
        /// Clears the drag flag first, so the deferred DataWindow_Resize call is not skipped by the
        /// inResize check.
        /// </summary>
        private void ParentForm_ResizeEnd(object sender, EventArgs e) {
            inResize = false;
            DataWindow_Resize(this, e);
        }

        private void ParentForm_ResizeBegin(object sender, EventArgs e) {
            inResize = true;
        }

        /// <summary>
        /// Resizes proportionally only when auto-resize is enabled both on the property and in the
        /// provider. The provider check can switch DWAutoResize off, but nothing here switches it
        /// back on.
        /// </summary>
        private void DataWindow_Resize(object sender, EventArgs e) {
            if (inResize) {
                return;
            }
            if (!fieldInfoProvider.GetAutoResize(this)) {
                DWAutoResize = false;
            }
            if (!DWAutoResize) {
                return;
            }
            if (mControlsCached == null) {
                return;
            }
            r2lib.TimeDiffHelper.Mark(this.Name);
            int intWidth = this.Width;
            // Width is clamped to at least 705. For example, a 600-wide window sizes a 0.5 entry
            // as (int)(705 * 0.5) = 352, because the cast truncates.
            if (intWidth < 705) {
                intWidth = 705;
            }
            // Because of the clamp, any width at or below 705 yields the same value, so only the
            // first such pass does any work.
            if (intWidth == prevWidth) {
                return;
            }
            prevWidth = intWidth;
            // Layout is suspended on every cached control and resumed in the finally block, so an
            // exception part way through cannot leave layout suspended.
            foreach (Control ctr in mControlsCached) {
                ctr.SuspendLayout();
            }
            try {
                if (mHashOfArrayOfControlsByPercentageWidth.Keys != null) {
                    foreach (decimal percentage in mHashOfArrayOfControlsByPercentageWidth.Keys) {
                        int newWidth = (int)(intWidth * percentage);
                        foreach (object item in (ArrayList)mHashOfArrayOfControlsByPercentageWidth[percentage]) {
                            if (item is Control) {
                                if (fieldInfoProvider.GetAutoResize((Control)item)) {
                                    // A control shrunk to make room for an error icon is set 14
                                    // pixels narrower; for example, 352 becomes 338.
                                    // DataGridColumnStyle items are resized without the per-item
                                    // auto-resize check.
                                    if (ValidationiProvider.IsShrunkDueToError((Control)item)) {
                                        ((Control)item).Width = newWidth - 14;
                                    }
                                    else {
                                        ((Control)item).Width = newWidth;
                                    }
                                }
                            }
                            else if (item is DataGridColumnStyle) {
                                ((DataGridColumnStyle)item).Width = newWidth;
                            }
                        }
                    }
                    foreach (decimal percentage in mHashOfArrayOfControlsByPercentageLocX.Keys) {
                        int newLocX = (int)(intWidth * percentage);
                        foreach (Control ctr in (ArrayList)mHashOfArrayOfControlsByPercentageLocX[percentage]) {
                            // A control shifted for a left-side error icon is placed 14 pixels
                            // further right than its percentage position. Its Y coordinate is
                            // kept.
                            if (ValidationiProvider.IsShrunkDueToLeftError(ctr)) {
                                ctr.Location = new Point(newLocX + 14, ctr.Location.Y);
                            }
                            else {
                                ctr.Location = new Point(newLocX, ctr.Location.Y);
                            }
                        }
                    }
                }
            }
            finally {
                foreach (Control ctr in mControlsCached) {
                    ctr.ResumeLayout();
                }
                r2lib.TimeDiffHelper.Mark(this.Name);
            }
            // Grids are fixed only after layout has resumed and the new widths are in place.
            foreach (Control ctr in mControlsCachedExcludingLables) {
                if (ctr is DataGrid) {
                    EnhanceDataGrid.FixGrid((DataGrid)ctr);
                }
            }
        }

        /// <summary>
        /// Does nothing until the non-label control list exists. After that, every layout pass runs
        /// the resize, which returns early when the clamped width has not changed.
        /// </summary>
        private void DataWindow_Layout(object sender, LayoutEventArgs e) {
            if (mControlsCachedExcludingLables == null) {
                return;
            }
            DataWindow_Resize(this, null);
            if (this.ParentForm != null && mParentForm == null) {
                Control frm = this.ParentForm;
                // Walks up the parents until it finds a control whose immediate base type is Form.
                // Deeper subclasses of Form do not match this test. If none is found, it returns
                // without caching a parent form, and the search is tried again on the next layout.
                while (frm != null && !frm.GetType().BaseType.Equals(typeof(Form))) {
                    frm = frm.Parent;
                }
                if (frm == null) {
                    return;
                }
                if (mParentForm != frm) {
                    mParentForm = (Form)frm;
                    // Unregisters before registering so that repeated layout passes do not attach
                    // duplicate resize handlers to the form.
                    EventHelper.UnRegisterEvent("ResizeEnd", this);
                    EventHelper.UnRegisterEvent("ResizeBegin", this);
                    EventHelper.RegisterEvent(mParentForm, "ResizeEnd", new EventHandler(ParentForm_ResizeEnd));
                    EventHelper.RegisterEvent(mParentForm, "ResizeBegin", new EventHandler(ParentForm_ResizeBegin));
                }
            }
        }

        #region " Class Properties"

        public Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.DataSetStore mHashDataSets {
            get { return internalHashDataSets; }
            set { internalHashDataSets = value; }
        }
        /// <summary>
        /// The getter returns the store's values. The setter reuses the container's store when it
        /// is given the same collection instance that store was built from, which saves rebuilding
        /// the name map.
        /// </summary>
        internal System.Collections.ICollection mDataSets {
            get { return mHashDataSets.Values; }
            set {
                if (dwc != null) {
                    if (dwc.mHashForDWs != null && dwc.mDataSetsUsedForHash == value) {
                        mHashDataSets = dwc.mHashForDWs;
                        return;
                    }
                }

                if (mHashDataSets != null) {
                    // For the container with this specific name and no shared store yet, a new
                    // store is created instead of clearing the current one. The old object, which
                    // other references may still hold, is therefore left unchanged.
                    if (dwc != null && dwc.mHashForDWs == null && dwc.Name == "STND_REPORT_ITEMS") {
                        mHashDataSets = new Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.DataSetStore();
                    }
                    else {
                        mHashDataSets.Clear();
                    }
                    // Releases the linked table's previous DataSets before they are replaced.
                    if (mLinkedDataTable != null) {
                        if (mLinkedDataTable.prevDataSets != null) {
                            mLinkedDataTable.prevDataSets.Dispose();
                            mLinkedDataTable.prevDataSets = null;
                        }
                    }

                    // Entries are keyed by trimmed DataSetName, and a later DataSet with the same
                    // trimmed name overwrites an earlier one. Null DataSets and null names are
                    // skipped. A null collection leaves the store empty and does not update the
                    // container's shared store.
                    if (value != null) {
                        foreach (DataSet tds in value) {
                            if (tds == null || tds.DataSetName == null) {
                                continue;
                            }
                            string tdsName = tds.DataSetName.Trim();
                            mHashDataSets[tdsName] = tds;

                        }
                        // Publishes the store and its source collection so that sibling windows
                        // assigned the same collection take the early-return path above.
                        if (dwc != null) {
                            dwc.mHashForDWs = mHashDataSets;
                            dwc.mDataSetsUsedForHash = value;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// decimal.MinValue means no key, returned when first-PPS limiting is off or there is no
        /// container. CurrentSpsID follows the same rule.
        /// </summary>
        public decimal CurrentPPSKey {
            get {
                if (!mLimitToFirstPPS) {
                    return decimal.MinValue;
                }
                else if (dwc != null) {
                    return dwc.CurrentPPSKey;
                }
                return decimal.MinValue;
            }
        }
        public decimal CurrentSpsID {
            get {
                if (!mLimitToFirstPPS) {
                    return decimal.MinValue;
                }
                else if (dwc != null) {
                    return dwc.CurrentSpsID;
                }
                return decimal.MinValue;
            }
        }

        /// <summary>
        /// /' Purpose: This is our control (or one of our children - maybe infinite children
        /// 'grandchildren, etc.) that has focus (just before this DataWindow lost focus)
        /// </summary>
        /// <value></value>
        /// <returns>The OurActiveControl</returns>
        /// <remarks></remarks>
        public Control OurActiveControl {
            get { return mOurActiveControl; }
            set { mOurActiveControl = value; }
        }

        /// <summary>
        /// Pushes the new state to each non-label control only when the value actually changes.
        /// Setting the same value again changes nothing but the field.
        /// </summary>
        public bool ReadOnly {
            get { return mReadOnly; }
            set {
                if (mReadOnly != value) {
                    foreach (Control c in mControlsCachedExcludingLables) {
                        Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.SetReadOnly(c, value);
                    }
                }
                mReadOnly = value;
            }
        }

        /// <summary>
        /// Stores the given list reference even when it is empty. Matching mapped controls are only
        /// ever set read-only here; controls made read-only by an earlier call are not cleared.
        /// </summary>
        public void SetReadonly(List<string> dataSetNames) {
            mReadonlyDataSetNames = dataSetNames;
            if (dataSetNames.Count == 0) {
                return;
            }
            foreach (Control ctr in mControlsCachedExcludingLables) {
                if (IsMapped(ctr)) {
                    if (dataSetNames.Contains(fieldInfoProvider.GetDataSet(ctr))) {
                        Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.SetReadOnly(ctr, true);
                    }
                }
            }
        }
        /// <summary>
        /// A control counts as mapped when TypeHelper.IsNullOrEmpty reports false for its DataSet,
        /// DataTable and field names read from the provider.
        /// </summary>
        private bool IsMapped(Control ctr) {
            string strDataSetName = fieldInfoProvider.GetDataSet(ctr);
            string strDataTableName = fieldInfoProvider.GetDataTable(ctr);
            string strDataColumnName = fieldInfoProvider.GetField(ctr);

            if (!TypeHelper.IsNullOrEmpty(strDataSetName, strDataTableName, strDataColumnName)) {
                return true;
            }
            return false;
        }

        #endregion



        #region " Events"

        public event System.EventHandler AfterDoValidation;
        public event System.EventHandler ChangesMade;
        public event System.EventHandler AfterDataLoaded;
        public event System.EventHandler InternalControlSizeChanged;

        #endregion

        #region " Properties"

   
        public System.ComponentModel.IContainer Components {
            get { return components; }
        }

        #endregion

        #region " Exposed Class Properties"

        [Description("DWAutoResize"), Browsable(false)]
        public bool DWAutoResize {
            get { return mBlnAutoResize; }
            set { mBlnAutoResize = value; }
        }
        /// <summary>
        /// Kept in fieldInfoProvider rather than in a field, so the value follows whatever the
        /// provider stores for this window.
        /// </summary>
        [Description("If true only the first PPS can be mapped"), Browsable(false)]
        private bool mLimitToFirstPPS {
            get {

                return fieldInfoProvider.GetLimitToFirstPPS(this);

            }
            set {

                fieldInfoProvider.SetLimitToFirstPPS(this, value);

            }
        }


        [Description("If true only the first PPS can be mapped"), Browsable(false)]
        private bool RightToLeftTranslate {
            get {
                return fieldInfoProvider.GetRightToLeftTranslate(this);
            }
            set {
                fieldInfoProvider.SetRightToLeftTranslate(this, value);
            }
        }

        /// <summary>
        /// Also stored in fieldInfoProvider. It is visible in the property browser, unlike the
        /// neighbouring properties.
        /// </summary>
        [Description("If true, all child controls' default value will support backslash as string."), Browsable(true)]
        public bool SupportDefaultValueBackslash {
            get {
                return fieldInfoProvider.GetSupportDefaultValueBackslash(this);
            }
            set {
                fieldInfoProvider.SetSupportDefaultValueBackslash(this, value);
            }
        }

        [Description("VersionString"), Browsable(false)]
        public string VersionString {
            get {
                return fieldInfoProvider.GetDesignComment(this);

            }
            set {
                fieldInfoProvider.SetDesignComment(this, value);
            }
        }


        /// <summary>
        /// /' Purpose: Gets the Version number from the webby.  The Studio uses this
        /// 'So it can increment the version number when saving a new
        /// 'configuration
        /// </summary>
        /// <remarks></remarks>
        public void SetVersionString() {
            // The configuration key is built from the control name. For example, a window named
            // Orders queries "DataWindow.Orders.dw.xml"; a stored maximum of 7 then produces a
            // version string of "Version '8' updated by ...".
            int intMaxVersion = (int)((ServiceWse)RISDataStore.getInstance()).getConfigurationFileMaxVersion("DataWindow." + Name + ".dw.xml");

            //'We now add one to the version string so that we are ready for next time this XML is checked in.
            //'We dont check in the XML if the person here does not have Admin rights, but that is OK,  because
            //'even if they dont have Admin rights, they can also edit xml files so they will run into the
            //'same issue themselves as any other developer on the same window.

            intMaxVersion += 1;

            // Writes the escaped version number, the user's full name and the local date and time
            // into the design comment through VersionString.
            VersionString = "Version '" + UtilsLib.EscapeChars(intMaxVersion.ToString()) + "' updated by '" + UtilsLib.EscapeChars(UserContext.getInstance().FullName) + "' on " + DateTime.Now.ToLongDateString() +
                " at " + DateTime.Now.ToLongTimeString();
        }

        /// <summary>
        /// Checks are ordered. XML loading returns false first, then being hosted three levels
        /// under DWTabs returns false. Next, an open form whose type name contains MainShell, or an
        /// executable path containing studio.exe, returns true. Otherwise the control's DesignMode
        /// is used. The open-form scan runs before any of these checks.
        /// </summary>
        public bool IsDesignerMode {
            get {
                bool blnStudioShellOpen = false;
                foreach (Form frm in Application.OpenForms) {
                    if (frm.GetType().Name.Contains("MainShell")) {
                        blnStudioShellOpen = true;
                        break;
                    }
                }
                if (LoadingFromXML) {
                    return false;
                }
                if (this.Parent != null && this.Parent.Parent != null && this.Parent.Parent.Parent != null && this.Parent.Parent.Parent is DWTabs) {
                    return false;
                }
                if (blnStudioShellOpen || Application.ExecutablePath.ToLower().IndexOf("studio.exe") != -1) {
                    return true;
                }
                return this.DesignMode;
            }
        }

        #endregion

        #region " Exposed Class Functions"

        /// <summary>
        /// At design time only the control styles and InitializeComponent are applied, so none of
        /// the runtime handlers, timers or linked table exist there.
        /// </summary>
        public DataWindow() {
            if (!Velneto.RISr2.r2Common.Utils.DesignTime.Check) {
                Logger.Log(102103, "Load Start: " + DateTime.Now.TimeOfDay);
            }
            this.SetStyle(ControlStyles.FixedWidth | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.CacheText, true);
            InitializeComponent();
            if (Velneto.RISr2.r2Common.Utils.DesignTime.Check) {
                return;
            }
            // Must follow InitializeComponent, which creates both providers.
            commonProvider.fi = fieldInfoProvider;
            this.AutoScrollMinSize = new Size(this.Size.Width - 10, this.Size.Height - 10);
            this.SizeChanged += new EventHandler(DataWindow_SizeChanged);
            mLinkedDataTable = new LinkedDataTable(this);
            EventHelper.RegisterEvent(this, "Load", new EventHandler(DataWindow_Load));
            Load += new EventHandler(DataWindow_LoadActuallyBeingDisplayed);
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoScrollPosition = new Point(0, 0);
            EventHelper.RegisterEvent(this, "Layout", new LayoutEventHandler(DataWindow_Layout));
            // Reads the provider setting after InitializeComponent, so a window configured without
            // auto-resize starts with DWAutoResize off.
            if (!fieldInfoProvider.GetAutoResize(this)) {
                DWAutoResize = false;
            }
            EventHelper.RegisterEvent(this, "ParentChanged", new EventHandler(DataWindow_ParentChanged));
            EventHelper.RegisterEvent(this, "Click", new EventHandler(DataWindow_Click));
            EventHelper.RegisterEvent(this, "Scroll", new ScrollEventHandler(DataWindow_Scroll));
            EventHelper.RegisterEvent(this, "Disposed", new EventHandler(DataWindow_Disposed));
            toolTipForDataGridCells = new ToolTip();
            // Cell tooltips wait 600 ms and start inactive until something turns them on.
            toolTipForDataGridCells.InitialDelay = 600;
            toolTipForDataGridCells.Active = false;
            this.VerticalScroll.SmallChange = 25;
            mPreventRecursiveRefreshes = Velneto.RISr2.r2Common.Utils.GUIConfiguration.getInstance().PreventRecursivePositionChangedEvents;
            // An infinite due time with a 500 ms period means the timer stays idle until
            // registerControlForNextTick calls Change. The queue is created after the timer, and
            // both exist before any handler that uses them can run.
            TmrDelayLostFocus = new System.Threading.Timer(new System.Threading.TimerCallback(TmrLostFocus_Tick), null, System.Threading.Timeout.Infinite, 500);
            mControlsToRefreshOnNextTick = new List<Control>();
        }

        #endregion

        #region " Designer Generated Code"
        /// <summary>
        /// Providers and helper components are assigned in InitializeComponent. The runtime code
        /// above reads per-control settings, validation state and errors through them.
        /// </summary>
        public Velneto.RISr2.r2Common.Controls.ErrorProviderFixed alertProvider;
        public ToolTip toolTip;
        public ToolTip toolTip1;
        public HelpProvider helpProvider;
        public FieldInfoProvider fieldInfoProvider;
        public CommonProvider commonProvider;
        public ValidationiProvider validationiProvider1;
        public Velneto.RISr2.DataWindow.DataWindowBase.Providers.StrategyProvider strategyProvider;
        public Velneto.RISr2.r2Common.Controls.ErrorProviderFixed infoProvider;
        internal Velneto.RISr2.r2Common.Controls.ErrorProviderFixed requiredProvider;
        public GroupBoxEnhancements groupBoxEnhancements1;
        public Velneto.RISr2.r2Common.Controls.ErrorProviderFixed errProvider;
        public Velneto.RISr2.r2Common.Controls.ErrorProviderFixed errProviderLeft;
        private Skybound.AutoComplete.AutoCompleteManager autoCompleteManager1;
        private System.ComponentModel.IContainer components;
        #endregion

    }
}
