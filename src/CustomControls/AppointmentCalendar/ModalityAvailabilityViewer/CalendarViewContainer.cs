/*
 * Hosts two interchangeable calendar views, an availability view and a day view, in one panel
 * beside a collapsible side bar holding a modality tree and a legend. Every toolbar action is
 * routed to whichever view is current. CurrentCalendarView is the shared reference most members
 * act on, and SetViewType swaps it, reloads owners and repopulates the tree. Check changes in the
 * modality tree are forwarded to the current view, and owner reloading is held back until the last
 * modality so that a batch reloads only once. The zoom, details and collapse buttons adjust the
 * current view and re-lay the toolbar. The Call methods raise the exception events with null
 * arguments for the hosting screen to handle.
 */
#region Using...

using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinSchedule;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;
using Utils = Velneto.RISr2.r2Common.Utils;

#endregion

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalityAvailabilityViewer
{
    /// <summary>
    /// Container and general manager/controller for all various functionality
    /// related the schedule viewer.
    /// </summary>
    public class CalendarViewContainer : UserControl
    {
        #region Public fields...

        public DateTime SelectedStartDate;
        public string SelectedOwnerKey;
        /// <summary>
        /// Modality keys passed in by the mass-scheduling constructor; while IsMassSchedulingState
        /// is set, PopulateModalityTree shows this list instead of asking the current view for its
        /// valid modalities.
        /// </summary>
        public List<string> lstMassSchedulingModalityList = new List<string>();

        /// <summary>
        /// This value will be keeped up to date with you commit changes
        /// to the modality schedule groups and allows you to `check against`
        /// to make sure the content in local memory isn't out of sync with the DB
        /// </summary>
        public decimal lastModSchedUsedForCaching;
        #endregion

        #region Private fields...

        /// <summary>
        /// Reference to the last table passed to GetAppointmentsByModality; the per-modality cache
        /// below belongs to this table only and is thrown away when a different table instance
        /// arrives.
        /// </summary>
        private DataTable _prevAppointmentDataForMergedAptByOwner;
        /// <summary>
        /// Filtered copies of _prevAppointmentDataForMergedAptByOwner keyed by modality string;
        /// callers get the cached instance itself, so two calls for the same table and modality
        /// return the same DataTable object.
        /// </summary>
        private Dictionary<string, DataTable> _appointmentDataByModalityForMergedAptByOwner;
        /// <summary>
        /// Zoom level that the zoom split button returns to when leaving 100%; it is read from the
        /// GUI configuration at run time, and ZoomCalander only finds a menu item for levels 1 to
        /// 5.
        /// </summary>
        private int _zoomInLevel = DesignTime.Check ? 100 : GUIConfiguration.getInstance().DefaultScheduleZoomLevel;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel pnlModalityTree;
        private System.Windows.Forms.Panel pnlAvailabilityView;
        private AvailabilityViewControl availabilityViewControl;
        private DayViewControl dayViewControl;
        private ModalityTree modalityTree;
        private System.Windows.Forms.Label lblInvalidConfiguration;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripSplitButton toolStripmnuZoom;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenubtnZoomLvl1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenubtnZoomLvl2;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenubtnZoomLvl3;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenubtnZoomLvl4;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenubtnZoomLvl5;
        private System.Windows.Forms.ToolStripButton toolStripBtnAdvanced;
        private System.Windows.Forms.ToolStripLabel toolStripFiller;
        private System.Windows.Forms.ToolStripButton toolStripBtnDayView;
        private System.Windows.Forms.ToolStripButton toolStripBtnDetails;
        internal System.Windows.Forms.ToolStripLabel toolStripTitle;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl2;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar uebHideShowModalities;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl5;
        private System.Windows.Forms.Label label6;
        private LegendCtr legendCtr1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup uebHideShowModalitiesGroupBox;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup uebLegendBarGroup;

        #endregion            

        #region Constructors...

        /// <summary>
        /// This is the main implementation that all other constructors
        /// end up calling.
        /// </summary>
        public CalendarViewContainer()
        {
            // Child controls must exist before the lines below touch availabilityViewControl and
            // the toolbar items.
            InitializeComponent();

            // Starts true to agree with the designer text "Hide Details" on the details button.
            ShowDetails = true;

            // The type and the view reference are set as a pair here and in SetViewType; other
            // members branch on the type but act on the reference, so the two must not drift
            // apart.
            CurrentCalendarViewType = CalendarViewType.AvailabilityView;
            CurrentCalendarView = availabilityViewControl;

            // Seeds the cache marker from the group key currently selected in the availability
            // view.
            this.lastModSchedUsedForCaching = availabilityViewControl.GetModalityScheduleGroupKeySelected();

            this.uebLegendBarGroup.Text = GUIIntercept.ApplyTranslation(this.uebLegendBarGroup.Text);
            this.uebHideShowModalitiesGroupBox.Text = GUIIntercept.ApplyTranslation(this.uebHideShowModalitiesGroupBox.Text);
            this.toolStripBtnDetails.Text = GUIIntercept.ApplyTranslation(this.toolStripBtnDetails.Text);
            this.toolStripmnuZoom.Text = GUIIntercept.ApplyTranslation(this.toolStripmnuZoom.Text);
            this.toolStripBtnDayView.Text = GUIIntercept.ApplyTranslation(this.toolStripBtnDayView.Text);
        }

        /// <summary>
        /// This constructor sets the Modality Tree to the one sent to the screen by the Schedule Manager
        /// </summary>
        /// <param name="lsdModalities">List of Modalities sent to the screen by the Schedule Manager</param>
        /// <param name="spsCodeKey">CPT code value sent to the screen by the Schedule Manager</param>
        /// <param name="dScreenGroupTypeKey"></param>
        /// <param name="durarion"></param>
        public CalendarViewContainer(List<string> lsdModalities, decimal durarion, decimal spsCodeKey, decimal dScreenGroupTypeKey)
            : this()
        {
            // The caller's list is kept by reference rather than copied, so later changes the
            // caller makes to it show up in the next PopulateModalityTree.
            lstMassSchedulingModalityList = lsdModalities;

            IsMassSchedulingState = true;
            MassSchedulingDuration = durarion;
            MassSchedulingSpsCodeKey = spsCodeKey;
            MassSchedulingScreenGroupTypeKey = dScreenGroupTypeKey;

            // Runs after the base constructor has already made the availability view current, so
            // the mass-scheduling hooks go on the view this mode keeps.
            availabilityViewControl.RegisterMassSchedulingEvents();

            // we don't need the tool strip to switch to dayview
            toolStrip.Items.Remove(toolStripBtnDayView);
            // With the day-view button and its separator gone, SetViewType can no longer be
            // reached from the toolbar. These items also drop out of the width sum in
            // ToolStripSizeChanged.
            toolStrip.Items.Remove(toolStripSeparator6);
        }
        #endregion                    

        #region Events...

        #region Event Handlers

        private void CalendarViewContainerLoad(object sender, EventArgs e)
        {

        }
        #endregion            

        #region Events

        // Event Listeners
        public delegate void AddEditSchedulingExceptionEventDelegate(object sender, EventArgs eventArgs);
        public delegate void AddModalityExceptionDelegate(object sender, EventArgs eventArgs);
        /// <summary>
        /// Receives only the SPS id; CallBeforeDisplayAppointmentDialog raises it for positive ids
        /// alone.
        /// </summary>
        public delegate void BeforeDisplayAppointmentDialogDelegate(decimal spsId);
        public delegate void EditModalityExceptionDelegate(object sender, EventArgs eventArgs);
        public delegate void RemoveModalityExceptionDelegate(object sender, EventArgs eventArgs);

        // Event Handlers
        public event AddModalityExceptionDelegate AddModalityExceptionEvent;
        public event RemoveModalityExceptionDelegate RemoveModalityExceptionEvent;
        public event EditModalityExceptionDelegate EditModalityExceptionEvent;
        public event BeforeDisplayAppointmentDialogDelegate BeforeDisplayAppointmentDialogEvent;
        /// <summary>
        /// Raised by CallAddEditScheduleExceptionMenuItem with null sender and arguments.
        /// </summary>
        public event AddEditSchedulingExceptionEventDelegate AddEditSchedulingExceptionEvent;

        #endregion

        #endregion            

        #region Properties...

        #region Exported Accessors
        /// <summary>
        /// Read by SetShowDetails to pick the button text; the flag itself is only stored here, so
        /// views that read it see the change once LoadAvailabilityOwners runs.
        /// </summary>
        public bool ShowDetails { get; set; }
        public enum CalendarViewType
        {
            DayView = 0,
            AvailabilityView = 1
        };

        public CalendarViewType CurrentCalendarViewType { get; set; }

        /// <summary>
        /// The view that LoadAvailabilityOwners, zoom, ResetData, ScheduleScheme and the SPS code
        /// members act on; it is always one of the two child controls.
        /// </summary>
        public CalendarView CurrentCalendarView { get; set; }

        /// <summary>
        /// Set only by the mass-scheduling constructor; it selects the modality source in
        /// PopulateModalityTree and skips RecreateModalityTabs when returning to the availability
        /// view.
        /// </summary>
        public bool IsMassSchedulingState { get; set; }

        public decimal MassSchedulingDuration { get; set; }
        public decimal MassSchedulingSpsCodeKey { get; set; }
        public decimal MassSchedulingScreenGroupTypeKey { get; set; }

        public ModalityTree ModalityTree
        {
            get { return modalityTree; }
        }
        #endregion            

        #region Exported Events
        /// <summary>
        /// Subscribers are attached straight to the availability view's event, so they keep firing
        /// for that view even while the day view is current.
        /// </summary>
        public event EventHandler SelectionChangeCommitted
        {
            add { availabilityViewControl.SelectionChangeCommitted += value; }
            remove { availabilityViewControl.SelectionChangeCommitted -= value; }
        }

        /// <summary>
        /// Same pass-through as above, but for the day view's selection event.
        /// </summary>
        public event EventHandler SelectionChangeCommitted1
        {
            add { dayViewControl.SelectionChangeCommitted += value; }
            remove { dayViewControl.SelectionChangeCommitted -= value; }
        }

        /// <summary>
        /// Attaches to the day-view button's Click; the designer handler ToolStripBtnDayViewClick
        /// was added first, so it runs, and the view switches, before any handler added through
        /// this event.
        /// </summary>
        public event EventHandler SelectionDayViewCommitted
        {
            add { toolStripBtnDayView.Click += value; }
            remove { toolStripBtnDayView.Click -= value; }
        }
        #endregion
        #region Private Helper Methods

        #endregion            

        /// <summary>
        /// Reloads owners on whichever view is current at call time; the other view is left
        /// untouched.
        /// </summary>
        public void LoadAvailabilityOwners()
        {
            CurrentCalendarView.LoadAvailabilityOwners();
        }

        /// <summary>
        /// Returns the rows of dt whose MODALITY_KEY equals modality, built once per table instance
        /// and modality and then served from cache. For example, a first call with table A and "5"
        /// builds a copy filtered by "MODALITY_KEY = 5" and stores it. A second call with A and "5"
        /// returns that stored copy. A call with table B discards every cached copy of A.
        /// </summary>
        public DataTable GetAppointmentsByModality(DataTable dt, string modality)
        {
            // Table identity is compared by reference, so rows changed inside the same table
            // instance are not noticed and the old filtered copy is returned.
            if (_prevAppointmentDataForMergedAptByOwner == dt && _appointmentDataByModalityForMergedAptByOwner != null 
                && _appointmentDataByModalityForMergedAptByOwner.ContainsKey(modality))
            {
                dt = _appointmentDataByModalityForMergedAptByOwner[modality];
            }
            else
            {
                if (_prevAppointmentDataForMergedAptByOwner != dt)
                {
                    // A new table invalidates all cached modalities at once rather than one at a
                    // time.
                    _appointmentDataByModalityForMergedAptByOwner = new Dictionary<string, DataTable>();
                    _prevAppointmentDataForMergedAptByOwner = dt;
                }
                
                // Clone copies only the schema, giving an empty table with the same columns to
                // load the matching rows into.
                DataTable dtAppointmentsByModality = dt.Clone();
                // The modality is placed into the filter expression unquoted, so it is read as a
                // number or column expression, not as a string literal.
                DataRow[] dataRows = dt.Select("MODALITY_KEY = " + modality);
                foreach (var dataRow in dataRows)
                {
                    // Passing false leaves the copied rows unaccepted; the values are copied by
                    // item array, so the source rows are not shared.
                    dtAppointmentsByModality.LoadDataRow(dataRow.ItemArray, false);
                }

                dt = dtAppointmentsByModality;


                if (_appointmentDataByModalityForMergedAptByOwner != null) _appointmentDataByModalityForMergedAptByOwner[modality] = dt;
            }

            return dt;
        }

        #region Modality Tree event handlers...
        /// <summary>
        /// Forwards a single check change from the tree to the current view only.
        /// </summary>
        private void ModalityTreeModalityCheckChanged(string modalityKey, bool checkState)
        {
            CurrentCalendarView.ModalityTreeModalityCheckChanged(modalityKey, checkState);
        }

        private void BeforeModalityTreeModalityCheckChanged()
        {
            // Paired with AfterModalityTreeModalityCheckChanged; the tree raises the two around a
            // check change so the panel is covered while the view reloads.
            GuiHelper.HideWithLoadingScreen(this);
        }

        private void AfterModalityTreeModalityCheckChanged()
        {
            GuiHelper.RemoveLoadingScreen(this);
        }

        /// <summary>
        /// Replays the check state of every modality in the tree to the current view, so a view
        /// that was just swapped in or refilled matches the tree. Each modality is passed as
        /// checked when it appears in the active list.
        /// </summary>
        private void ModalityTreeMultipleChangesMade()
        {
            // The active list is taken before the loop, so state changes made by the view during
            // the replay do not alter which modalities are treated as checked.
            var originalActiveModalities = modalityTree.GetAllActiveModalities();
            var allModalities = modalityTree.GetAllModalities();

            try
            {
                // We don't want to clear the spsCodes list every time because we need them for our checks at the end ...
                dayViewControl.mSupressClearSPSListCache = true;
                // With this flag set, each per-modality change skips its own owner reload; without
                // it a tree of n modalities would reload n times.
                CurrentCalendarView.mSuppressLoadAvailabilityOwners = true;

                for (int i = 0; i < allModalities.Count; i++)
                {
                    // The last time, we want it to clear the mSupressLoadAvailabilityOwners and call LoadAvailabilityOwners()
                    if (i == allModalities.Count - 1)
                    {
                        // Lifting the flag just before the last modality lets that final change do
                        // the single reload, covering all earlier changes. For 4 modalities, only
                        // the call at i = 3 reloads. An empty tree never enters the loop, so
                        // nothing is reloaded.
                        CurrentCalendarView.mSuppressLoadAvailabilityOwners = false;
                    }

                    ModalityTreeModalityCheckChanged(allModalities[i], originalActiveModalities.IndexOf(allModalities[i]) != -1);
                }
            }
            finally
            {
                // Restores both flags even when a view throws partway through, so later single
                // check changes reload again.
                CurrentCalendarView.mSuppressLoadAvailabilityOwners = false;
                dayViewControl.mSupressClearSPSListCache = false;
            }
        }
        #endregion            

        /// <summary>
        /// Populate the Modality Tree.
        /// </summary>
        public void PopulateModalityTree()
        {
            // The modality source depends on the mode: the caller's list in mass scheduling,
            // otherwise whatever the current view reports as valid.
            List<string> modalities = new List<string>();

            if (IsMassSchedulingState)
            {
                modalities = lstMassSchedulingModalityList;
            }
            else
            {
                modalities = CurrentCalendarView.GetListOfValidModalities();
            }

            // Hides the configuration warning every time the tree is refilled.
            lblInvalidConfiguration.Visible = false;
            modalityTree.DisplayModalities(modalities);

            // Pushes the freshly displayed check states to the current view; this replay is what
            // triggers the owner reload after a view switch.
            ModalityTreeMultipleChangesMade();
        }


        public void resetModalityTree()
        {
            // Resets only the tree's own data; the calendar views are not reloaded here.
            modalityTree.ResetData();
        }

        #region Button event handlers...
        /// <summary>
        /// Sizes the Toolstrip accordingly
        /// </summary>
        private void ToolStripSizeChanged(object sender, EventArgs e)
        {
            // Centres the title label across the whole toolbar and gives the leftover width to the
            // filler. For example, with a width of 645 and 227 pixels of items before the title,
            // the title gets (322 - 227) * 2 = 190. Its midpoint then falls at 227 + 95 = 322.
            var totalWidth = toolStrip.Size.Width;
            var currentOffset = 0;
            var toolStripTitleOffset = 0;

            //Reset size so that it does not mess up with the remaining space calculation
            toolStripTitle.Width = 0;
            // Both flexible items are zeroed first so that currentOffset sums only the fixed-width
            // items; stale widths from the previous resize would otherwise be counted against
            // themselves.
            toolStripFiller.Width = 0;

            foreach (ToolStripItem toolItem in toolStrip.Items)
            {
                // Records how far from the left the title starts, which depends on item order and
                // on which items the mass-scheduling constructor removed.
                if (toolItem == toolStripTitle) toolStripTitleOffset = currentOffset;
                currentOffset = currentOffset + toolItem.Width;
            }

            // Integer division is used, so an odd toolbar width loses one pixel. The width is
            // twice the distance from the title's start to the toolbar midpoint.
            toolStripTitle.Width = ((totalWidth / 2 - toolStripTitleOffset) * 2);

            // The filler takes what remains after the fixed items and the title, minus a 5-pixel
            // margin. With the example above and 260 pixels of fixed items, it gets 645 - 450 - 5
            // = 190.
            toolStripFiller.Width = totalWidth - (currentOffset + toolStripTitle.Width) - 5;
        }

        /// <summary>
        /// Given an in range zoom level,
        /// it will zoom the calendar to:
        /// level 1-5    -> 100% - 500%
        /// level 1      -> 100%
        /// level 2      -> 200%
        /// level 3      -> 300%
        /// level 4      -> 400%
        /// level 5      -> 500%
        /// </summary>
        /// <param name="level">The zoom level</param>
        private void ZoomCalander(int level)
        {
            // Keeps the slot that is currently first on screen, so the same time stays in view
            // after the zoom changes.
            ZoomCalander(level, CurrentCalendarView.DayView.FirstVisibleTimeSlot);
        }

        private void ToolStripMenuZoomButtonClick(object sender, EventArgs e)
        {
            // Acts as a toggle: at level 1 it zooms in to the remembered _zoomInLevel, and at any
            // other level it returns to 1. ZoomCalander sets the image again afterwards.
            if (CurrentCalendarView.DayView.OneMinuteZoom == 1)
            {
                toolStripmnuZoom.Image = Properties.Resources.ZoomOut;
                ZoomCalander(_zoomInLevel, CurrentCalendarView.DayView.FirstVisibleTimeSlot);
            }
            else
            {
                toolStripmnuZoom.Image = Properties.Resources.ZoomIn;
                ZoomCalander(1);
            }
        }

        /// <summary>
        /// Given an in range zoom level, and current visual dimensions
        /// it sets the calendar zoom to the given level and applies the new timescale
        /// so that it doesn't screw up users current view.
        /// 
        /// The user is in view when it's setup to 100 -> 1 zoom.
        /// The user is in percentage view when its setup zoom 200 -> 5 zoom.
        /// 
        /// level 1-5    -> 100% - 500%
        /// level 1      -> 100%
        /// level 2      -> 200%
        /// level 3      -> 300%
        /// level 4      -> 400%
        /// level 5      -> 500%
        /// </summary>
        /// <param name="level">Current level zoomed in (1 - 5)</param>
        /// <param name="timeSlot">time slot usually representing the
        /// first visble time slot in view</param>
        private void ZoomCalander(int level, TimeSlot timeSlot)
        {
            // Callers may pass null; the slot is then taken from the current day view just before
            // zooming.
            if (timeSlot == null)
            {
                timeSlot = CurrentCalendarView.DayView.FirstVisibleTimeSlot;
            }
            
            toolStripmnuZoom.Image = (level == 1) 
                ? Properties.Resources.ZoomIn 
                : Properties.Resources.ZoomOut;

            // All levels are unchecked first so that exactly one item ends up checked.
            foreach (ToolStripMenuItem item in toolStripmnuZoom.DropDownItems)
            {
                item.Checked = false;
            }

            // The split button image shows zoom-in only at level 1, matching the toggle in
            // ToolStripMenuZoomButtonClick.
            CurrentCalendarView.DayView.OneMinuteZoom = level;

            // Looks the item up by its Name, "ToolStripMnubtnZoomLvl" plus the level, as set in
            // InitializeComponent; a level with no matching item leaves Find empty, and indexing
            // [0] throws.
            var subMenu = (ToolStripMenuItem) toolStripmnuZoom.DropDownItems
                .Find("ToolStripMnubtnZoomLvl" + level, false)[0];
            subMenu.Checked = true;
            // The owners' cached time colours are dropped before the redraw is requested at the
            // new zoom.
            CurrentCalendarView.CalendarInfo.Owners.ClearTimeColourCache();
            // The redraw happens before EnsureVisible on the saved slot, so scrolling is computed
            // against the new slot sizes.
            CurrentCalendarView.DayView.PerformAction(UltraDayViewAction.RedrawCalendarView);

            // don't break user's current view
            timeSlot.EnsureVisible(true);
        }

        /// <summary>
        /// Click event responsbile for validating
        /// state of checked box and setting results appropriately
        /// </summary>
        private void ToolStripMenuBtnZoomLvl1Click(object sender, EventArgs e)
        {
            // Level 1 does not overwrite _zoomInLevel, so the split button can still zoom back to
            // the last level above 100%.
            ZoomCalander(1);
        }

        /// <summary>
        /// Click event responsbile for validating
        /// state of checked box and setting results appropriately
        /// </summary>
        private void ToolStripMenuBtnZoomLvl2Click(object sender, EventArgs e)
        {
            // Levels 2 to 5 are remembered as the target of the split button toggle before
            // zooming.
            _zoomInLevel = 2;
            ZoomCalander(_zoomInLevel);
        }

        /// <summary>
        /// Click event responsbile for validating
        /// state of checked box and setting results appropriately
        /// </summary>
        private void ToolStripMenuBtnZoomLvl3Click(object sender, EventArgs e)
        {
            _zoomInLevel = 3;
            ZoomCalander(_zoomInLevel);
        }

        /// <summary>
        /// Click event responsbile for validating
        /// state of checked box and setting results appropriately
        /// </summary>
        private void ToolStripMenuBtnZoomLvl4Click(object sender, EventArgs e)
        {
            _zoomInLevel = 4;
            ZoomCalander(_zoomInLevel);
        }

        /// <summary>
        /// Click event responsbile for validating
        /// state of checked box and setting results appropriately
        /// </summary>
        private void ToolStripMenuBtnZoomLvl5Click(object sender, EventArgs e)
        {
            _zoomInLevel = 5;
            ZoomCalander(_zoomInLevel);
        }

        /// <summary>
        /// Click event responsbile for validating
        /// state of checked box and setting results appropriately
        /// </summary>
        private void ToolStripBtnAdvancedClick(object sender, EventArgs e)
        {
            // Checked means the side panel is currently shown, as the designer starts it; a click
            // therefore hides it when checked and shows it when unchecked.
            if (toolStripBtnAdvanced.Checked)
            {
                toolStripBtnAdvanced.Text = GUIIntercept.ApplyTranslation("Expand");
                toolStripBtnAdvanced.ToolTipText = GUIIntercept.ApplyTranslation("Show Advanced Settings");
                pnlModalityTree.Visible = false;
                // Only in right-to-left layout is the availability panel moved by hand, to x 0
                // when the side panel hides and back to x 285 when it shows.
                if (UserPreferenceContainer.getInstance().RightToLeftSetting)
                {
                    pnlAvailabilityView.Location = new System.Drawing.Point(0, pnlAvailabilityView.Location.Y);
                }
            }
            else
            {
                toolStripBtnAdvanced.Text = GUIIntercept.ApplyTranslation("Collapse");
                toolStripBtnAdvanced.ToolTipText = GUIIntercept.ApplyTranslation("Hide Advanced Settings");
                pnlModalityTree.Visible = true;
                if (UserPreferenceContainer.getInstance().RightToLeftSetting)
                {
                    pnlAvailabilityView.Location = new System.Drawing.Point(285, pnlAvailabilityView.Location.Y);
                }
            }
            // The check state is flipped manually at the end because the button does not toggle
            // itself on click; the branch above relies on reading the state from before the click.
            toolStripBtnAdvanced.Checked = !toolStripBtnAdvanced.Checked;
        }

        /// <summary>
        /// Event to toggle whether or not to show modality availability details.
        /// </summary>
        private void ToolStripBtnDetailsClick(object sender, EventArgs e)
        {
            // Relies on SetShowDetails to clear appointments and reload, not just to flip the
            // flag.
            SetShowDetails(!ShowDetails);
        }

        /// <summary>
        /// Click event responsbile for validating
        /// state of checked box and setting results appropriately
        /// </summary>
        private void ToolStripBtnDayViewClick(object sender, EventArgs e)
        {
            // The loading screen covers the whole switch, including the owner reload and the tree
            // replay inside SetViewType.
            GuiHelper.HideWithLoadingScreen(this);
            if (CurrentCalendarViewType == CalendarViewType.DayView)
            {
                SetViewType(CalendarViewType.AvailabilityView);
            }
            else
            {
                SetViewType(CalendarViewType.DayView);
            }
            GuiHelper.RemoveLoadingScreen(this);
        }
        #endregion                                    

        /// <summary>
        /// Remove all inactive appointments in case of setting a breaking change.
        /// </summary>
        private void ClearAppointments()
        {
            // Inactive appointments are collected first and removed in a second pass, because
            // removing from the collection while enumerating it would invalidate the enumerator.
            var removedAppointments = new List<Appointment>();
            foreach (var item in CurrentCalendarView.CalendarInfo.Appointments)
            {
                if (!CurrentCalendarView.IsActiveAppointment(item))
                {
                    removedAppointments.Add(item);
                }
            }
            foreach (var item in removedAppointments)
            {
                CurrentCalendarView.CalendarInfo.Appointments.Remove(item);
                // Each removed appointment is disposed, so it must not be held or re-added
                // elsewhere afterwards.
                item.Dispose();
            }
        }

        /// <summary>
        /// A function which wraps around the child to expose the ability for them to be reloaded.
        /// </summary>
        public void ResetData()
        {
            // The current view resets its data, but the day view's appointment description is
            // reset whichever view is current.
            CurrentCalendarView.ResetData();
            dayViewControl.ResetAppointmentDescriptionForScheduleViewer();
        }

        #region Visual Modality Exception Add/Edit/Remove

        public void CallAddModalityExceptionMenuItem()
        {
            // Raised with null sender and arguments, so handlers cannot rely on either.
            AddModalityExceptionEvent(null, null);
        }

        public void CallRemoveModalityExceptionMenuItem()
        {
            RemoveModalityExceptionEvent(null, null);
        }

        public void CallEditModalityExceptionMenuItem()
        {
            EditModalityExceptionEvent(null, null);
        }

        public void CallBeforeDisplayAppointmentDialog(decimal spsId)
        {
            // Ids of zero or below are ignored and the event is not raised.
            if(spsId > 0) BeforeDisplayAppointmentDialogEvent(spsId);
        }

        /// <summary>
        /// Reads from and writes to whichever view is current; a value of -1 is ignored by the
        /// setter, leaving the scheme unchanged.
        /// </summary>
        public decimal ScheduleScheme
        {
            get { return CurrentCalendarView.GetScheduleScheme(); }
            set { if (value != -1) CurrentCalendarView.SetScheduleScheme(value); }
        }
        #endregion            

        #region Set Appointment properties...
        /// <summary>
        /// Set the 'ShowDetails' flag and adjust the settings for appointments accordingly
        /// </summary>
        /// <param name="showDetails">Bool value for whether to show details or not.</param>
        public void SetShowDetails(bool showDetails)
        {
            try
            {
                // Inactive appointments are removed before the flag changes, so none created under
                // the old setting remain when the owners reload.
                ClearAppointments(); // remove existing appointments that are still being processed...
                ShowDetails = showDetails;

                toolStripBtnDetails.Text = ShowDetails ? GUIIntercept.ApplyTranslation("Hide Details") : GUIIntercept.ApplyTranslation("Show Details");
                // The details button text changes length, so the title and filler widths are
                // recomputed.
                ToolStripSizeChanged(null, null);
                // The SPS list cache is kept through the reload and released in finally, even when
                // loading throws.
                dayViewControl.mSupressClearSPSListCache = true;
                LoadAvailabilityOwners();
            } finally
            {
                dayViewControl.mSupressClearSPSListCache = false;
            }
        }

        /// <summary>
        /// Sets the calendar view mode.
        /// </summary>
        /// <param name="viewType">The desired calendar view type.</param>
        public void SetViewType(CalendarViewType viewType)
        {
            // Switching swaps which child control sits in pnlAvailabilityView and which one
            // CurrentCalendarView points to. Then owners are reloaded, the tree is refilled and
            // the toolbar is re-laid.
            if (viewType == CalendarViewType.AvailabilityView)
            {
                // Suppression is set on the outgoing view and cleared on the incoming one, so the
                // outgoing view is left with its flag on until it becomes current again.
                CurrentCalendarView.mSuppressLoadAvailabilityOwners = true;
                pnlAvailabilityView.Controls.Remove(dayViewControl);
                CurrentCalendarView = availabilityViewControl;
                pnlAvailabilityView.Controls.Add(availabilityViewControl);
                CurrentCalendarView.mSuppressLoadAvailabilityOwners = false;

                toolStripBtnDayView.Text = GUIIntercept.ApplyTranslation("Day View");
                CurrentCalendarViewType = CalendarViewType.AvailabilityView;
                // Outside mass scheduling, the modality tabs are rebuilt each time the
                // availability view returns.
                if (!IsMassSchedulingState)
                {
                    ((AvailabilityViewControl)CurrentCalendarView).RecreateModalityTabs();
                }
            }
            else
            {
                // Here the current view is still the availability view, so it is the one left with
                // suppression on.
                CurrentCalendarView.mSuppressLoadAvailabilityOwners = true;
                pnlAvailabilityView.Controls.Remove(availabilityViewControl);

                // in case of newly instantiated dayview, `FirstVisibleTimeSlot`
                // will throw a `NullReferenceException` which must be avoided
                dayViewControl.Visible = true; 

                CurrentCalendarView = dayViewControl;
                CurrentCalendarView.mSuppressLoadAvailabilityOwners = false;

                pnlAvailabilityView.Controls.Add(dayViewControl);
                toolStripBtnDayView.Text = GUIIntercept.ApplyTranslation("Modality Availability");
                CurrentCalendarViewType = CalendarViewType.DayView;
            }

            // This reload runs before PopulateModalityTree, whose replay reloads the owners again
            // once it reaches its last modality.
            LoadAvailabilityOwners();
            PopulateModalityTree();
            // The day-view button text changes between "Day View" and "Modality Availability", so
            // the toolbar widths are recomputed last.
            ToolStripSizeChanged(null, null);
        }

        public void SetSpsCodeKey(decimal spsCodeKey)
        {
            // Sets the key on the current view only; after a view switch the other view still
            // holds its own key.
            CurrentCalendarView.SetSpsCodeKey(spsCodeKey);
        }

        /// <summary>
        /// Returns selected Sps Code key.
        /// Method is being used outside.
        /// </summary>
        public decimal SpsCodeKey
        {
            // Read from whichever view is current at call time.
            get { return CurrentCalendarView.GetSelectedSpsCodeKey(); }
        }

        #endregion

        /// <summary>
        /// Modification made to add new scheduling rule to the schedule kiosk
        /// </summary>
        public void CallAddEditScheduleExceptionMenuItem()
        {
            // Raised with null sender and arguments for the hosting screen to open its add or edit
            // dialog.
            AddEditSchedulingExceptionEvent(null, null);
        }

        /// <summary>
        /// Copies the schedule group last used by the current view into the other view's selector,
        /// so both show the same group after a switch.
        /// </summary>
        public void changeModSchedGroupInBoth()
        {
            if (CurrentCalendarViewType == CalendarViewType.DayView)
            {
                availabilityViewControl.ChangeCbxModSchedGroup(dayViewControl.lastModSchedUsedForCaching);
            }
            else
            {
                dayViewControl.ChangeCbxModSchedGroup(availabilityViewControl.lastModSchedUsedForCaching);
            }
        }

        /// <summary>
        /// Setting the level zooms at once through ZoomCalander, so only values 1 to 5 are accepted
        /// without throwing.
        /// </summary>
        public int ZoomInLevel { get { return _zoomInLevel; } set { _zoomInLevel = value; ZoomCalander(_zoomInLevel); } }

        #endregion Properties

        #region CalendarViewType enum

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes all of the unmanaged resources used by this form.
        /// </summary>
        /// <param name="disposing">Whether we are explicitly disposing this object.</param>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit dispose; child controls are disposed by
            // the base class through the Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Both calendar views are added to pnlAvailabilityView here with the day view hidden. The
        /// zoom items' Name values must keep the "ToolStripMnubtnZoomLvl" prefix that ZoomCalander
        /// searches for. The toolbar item order sets the title offset used in ToolStripSizeChanged.
        /// The legend container starts off screen and hidden because its group starts collapsed.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlModalityTree = new System.Windows.Forms.Panel();
            this.pnlAvailabilityView = new System.Windows.Forms.Panel();
            this.availabilityViewControl = new AvailabilityViewControl();
            this.dayViewControl = new DayViewControl();
            this.modalityTree = new ModalityTree();
            this.lblInvalidConfiguration = new System.Windows.Forms.Label();
            this.ultraExplorerBarContainerControl2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.uebHideShowModalities = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar();
            this.uebHideShowModalitiesGroupBox = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            this.uebLegendBarGroup = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            this.ultraExplorerBarContainerControl5 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.label6 = new System.Windows.Forms.Label();
            this.legendCtr1 = new LegendCtr();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripmnuZoom = new System.Windows.Forms.ToolStripSplitButton();
            this.ToolStripMenubtnZoomLvl1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenubtnZoomLvl2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenubtnZoomLvl3 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenubtnZoomLvl4 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenubtnZoomLvl5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripBtnDetails = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnDayView = new System.Windows.Forms.ToolStripButton();
            this.toolStripTitle = new System.Windows.Forms.ToolStripLabel();
            this.toolStripFiller = new System.Windows.Forms.ToolStripLabel();
            this.toolStripBtnAdvanced = new System.Windows.Forms.ToolStripButton();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppointmentCalendarCtr));
            this.pnlModalityTree.SuspendLayout();
            this.pnlAvailabilityView.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.ultraExplorerBarContainerControl2.SuspendLayout();
            this.ultraExplorerBarContainerControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uebHideShowModalities)).BeginInit();
            this.uebHideShowModalities.SuspendLayout();
            this.SuspendLayout();
            // 
            // availabilityViewControl
            // 
            this.availabilityViewControl.Location = new System.Drawing.Point(0, 0);
            this.availabilityViewControl.Name = "availabilityViewControl";
            this.availabilityViewControl.Size = new System.Drawing.Size(1000, 600);
            this.availabilityViewControl.TabIndex = 0;
            this.availabilityViewControl.Text = "availabilityViewerControl";
            this.availabilityViewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // dayViewControl
            // 
            this.dayViewControl.Location = new System.Drawing.Point(0, 0);
            this.dayViewControl.Name = "dayViewControl";
            this.dayViewControl.Size = new System.Drawing.Size(1000, 600);
            this.dayViewControl.TabIndex = 0;
            this.dayViewControl.Text = "dayViewControl";
            this.dayViewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dayViewControl.Visible = false;
            // 
            // modalityTree
            // 
            this.modalityTree.Location = new System.Drawing.Point(0, 0);
            this.modalityTree.Name = "modalityTree";
            this.modalityTree.Size = new System.Drawing.Size(1000, 600);
            this.modalityTree.TabIndex = 0;
            this.modalityTree.Text = "modalityTree";
            this.modalityTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modalityTree.ModalityCheckChanged += new ModalityTree.ModalityCheckChangedHandler(this.ModalityTreeModalityCheckChanged);
            this.modalityTree.BeforeModalityCheckChange += new ModalityTree.BeforeModalityCheckChangeHandler(this.BeforeModalityTreeModalityCheckChanged);
            this.modalityTree.AfterModalityCheckChange += new ModalityTree.AfterModalityCheckChangeHandler(this.AfterModalityTreeModalityCheckChanged);
            this.modalityTree.MultipleChangesMade += new ModalityTree.MultipleChangesMadeChangeHandler(this.ModalityTreeMultipleChangesMade);
            // 
            // lblInvalidConfiguration
            // 
            this.lblInvalidConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInvalidConfiguration.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInvalidConfiguration.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblInvalidConfiguration.Location = new System.Drawing.Point(54, 23);
            this.lblInvalidConfiguration.Name = "lblInvalidConfiguration";
            this.lblInvalidConfiguration.Size = new System.Drawing.Size(592, 124);
            this.lblInvalidConfiguration.TabIndex = 25;
            this.lblInvalidConfiguration.Text = "     Your Users Modality Schedule Group ...";
            this.lblInvalidConfiguration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblInvalidConfiguration.Visible = false;
            // 
            // toolStrip
            // 
            this.toolStrip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.toolStrip.AutoSize = false;
            this.toolStrip.CanOverflow = false;
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripmnuZoom,
            this.toolStripSeparator1,
            this.toolStripBtnDetails,
            this.toolStripSeparator2,
            this.toolStripBtnDayView,
            this.toolStripSeparator6,
            this.toolStripTitle,
            this.toolStripFiller,
            this.toolStripSeparator5,
            this.toolStripBtnAdvanced});
            this.toolStrip.Location = new System.Drawing.Point(1, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(645, 20);
            this.toolStrip.TabIndex = 43;
            this.toolStrip.Text = "Modality Availablity";
            this.toolStrip.SizeChanged += new System.EventHandler(this.ToolStripSizeChanged);
            // 
            // toolStripmnuZoom
            // 
            this.toolStripmnuZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenubtnZoomLvl1,
            this.ToolStripMenubtnZoomLvl2,
            this.ToolStripMenubtnZoomLvl3,
            this.ToolStripMenubtnZoomLvl4,
            this.ToolStripMenubtnZoomLvl5});
            this.toolStripmnuZoom.Image = Properties.Resources.ZoomIn;
            this.toolStripmnuZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripmnuZoom.Name = "toolStripmnuZoom";
            this.toolStripmnuZoom.Size = new System.Drawing.Size(65, 17);
            this.toolStripmnuZoom.Text = "Zoom";
            this.toolStripmnuZoom.ButtonClick += new System.EventHandler(this.ToolStripMenuZoomButtonClick);
            // 
            // ToolStripMenubtnZoomLvl1
            // 
            this.ToolStripMenubtnZoomLvl1.Checked = true;
            this.ToolStripMenubtnZoomLvl1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ToolStripMenubtnZoomLvl1.Name = "ToolStripMnubtnZoomLvl1";
            this.ToolStripMenubtnZoomLvl1.Size = new System.Drawing.Size(114, 22);
            this.ToolStripMenubtnZoomLvl1.Text = "100%";
            this.ToolStripMenubtnZoomLvl1.Click += new System.EventHandler(this.ToolStripMenuBtnZoomLvl1Click);
            // 
            // ToolStripMenubtnZoomLvl2
            // 
            this.ToolStripMenubtnZoomLvl2.Name = "ToolStripMnubtnZoomLvl2";
            this.ToolStripMenubtnZoomLvl2.Size = new System.Drawing.Size(114, 22);
            this.ToolStripMenubtnZoomLvl2.Text = "200%";
            this.ToolStripMenubtnZoomLvl2.Click += new System.EventHandler(this.ToolStripMenuBtnZoomLvl2Click);
            // 
            // ToolStripMenubtnZoomLvl3
            // 
            this.ToolStripMenubtnZoomLvl3.Name = "ToolStripMnubtnZoomLvl3";
            this.ToolStripMenubtnZoomLvl3.Size = new System.Drawing.Size(114, 22);
            this.ToolStripMenubtnZoomLvl3.Text = "300%";
            this.ToolStripMenubtnZoomLvl3.Click += new System.EventHandler(this.ToolStripMenuBtnZoomLvl3Click);
            // 
            // ToolStripMenubtnZoomLvl4
            // 
            this.ToolStripMenubtnZoomLvl4.Name = "ToolStripMnubtnZoomLvl4";
            this.ToolStripMenubtnZoomLvl4.Size = new System.Drawing.Size(114, 22);
            this.ToolStripMenubtnZoomLvl4.Text = "400%";
            this.ToolStripMenubtnZoomLvl4.Click += new System.EventHandler(this.ToolStripMenuBtnZoomLvl4Click);
            // 
            // ToolStripMenubtnZoomLvl5
            // 
            this.ToolStripMenubtnZoomLvl5.Name = "ToolStripMnubtnZoomLvl5";
            this.ToolStripMenubtnZoomLvl5.Size = new System.Drawing.Size(114, 22);
            this.ToolStripMenubtnZoomLvl5.Text = "500%";
            this.ToolStripMenubtnZoomLvl5.Click += new System.EventHandler(this.ToolStripMenuBtnZoomLvl5Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 20);
            // 
            // toolStripTitle
            // 
            this.toolStripTitle.AutoSize = false;
            this.toolStripTitle.Name = "toolStripLblDateCentered";
            this.toolStripTitle.Size = new System.Drawing.Size(120, 16);
            this.toolStripTitle.Text = "Wednesday, February 18, 2009";
            // 
            // toolStripFiller
            // 
            this.toolStripFiller.AutoSize = false;
            this.toolStripFiller.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.None;
            this.toolStripFiller.Name = "toolStripFiller";
            this.toolStripFiller.Size = new System.Drawing.Size(15, 17);
            // 
            // toolStripBtnAdvanced
            // 
            this.toolStripBtnAdvanced.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.Buttons.Advanced";
            this.toolStripBtnAdvanced.Checked = true;
            this.toolStripBtnAdvanced.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripBtnAdvanced.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnAdvanced.Image = ((System.Drawing.Image)(resources.GetObject("toolStripbtnAdvanced.Image")));
            this.toolStripBtnAdvanced.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnAdvanced.Name = "toolStripbtnAdvanced";
            this.toolStripBtnAdvanced.Size = new System.Drawing.Size(23, 17);
            this.toolStripBtnAdvanced.Text = "collapse";
            this.toolStripBtnAdvanced.Click += new System.EventHandler(this.ToolStripBtnAdvancedClick);
            // 
            // toolStripBtnDetails
            // 
            this.toolStripBtnDetails.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.Buttons.Details";
            this.toolStripBtnDetails.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripBtnDetails.Image = ((System.Drawing.Image)(resources.GetObject("toolStripbtnDetails.Image")));
            this.toolStripBtnDetails.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnDetails.Name = "toolStripbtnDetails";
            this.toolStripBtnDetails.Size = new System.Drawing.Size(72, 17);
            this.toolStripBtnDetails.Text = "Hide Details";
            this.toolStripBtnDetails.Click += new System.EventHandler(this.ToolStripBtnDetailsClick);
            // 
            // toolStripBtnDayView
            // 
            this.toolStripBtnDayView.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.Buttons.DayView";
            this.toolStripBtnDayView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripBtnDayView.Image = ((System.Drawing.Image)(resources.GetObject("toolStripbtnDetails.Image")));
            this.toolStripBtnDayView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripBtnDayView.Name = "toolStripBtnDayView";
            this.toolStripBtnDayView.Size = new System.Drawing.Size(72, 17);
            this.toolStripBtnDayView.Text = "Day View";
            this.toolStripBtnDayView.Click += new System.EventHandler(this.ToolStripBtnDayViewClick);
            // 
            // toolStripFiller
            // 
            this.toolStripFiller.AutoSize = false;
            this.toolStripFiller.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.None;
            this.toolStripFiller.Name = "toolStripFiller";
            this.toolStripFiller.Size = new System.Drawing.Size(15, 17);
            // 
            // uebHideShowModalities
            // 
            this.uebHideShowModalities.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.uebHideShowModalities.Controls.Add(this.ultraExplorerBarContainerControl5);
            this.uebHideShowModalities.Controls.Add(this.ultraExplorerBarContainerControl2);
            // 
            // uebHideShowModalitiesGroupBox
            // 
            this.uebHideShowModalitiesGroupBox.Container = this.ultraExplorerBarContainerControl2;
            this.uebHideShowModalitiesGroupBox.Expanded = true;
            this.uebHideShowModalitiesGroupBox.Key = "ModalitiesGroup";
            this.uebHideShowModalitiesGroupBox.Settings.ContainerHeight = 241;
            this.uebHideShowModalitiesGroupBox.Text = "Hide/Show Modalities";
            this.uebHideShowModalitiesGroupBox.Visible = true;
            // 
            // uebLegendBarGroup
            // 
            this.uebLegendBarGroup.Container = this.ultraExplorerBarContainerControl5;
            this.uebLegendBarGroup.Expanded = false;
            this.uebLegendBarGroup.Key = "LegendGroup";
            this.uebLegendBarGroup.Settings.ContainerHeight = 184;
            this.uebLegendBarGroup.Text = "Legend";
            this.uebHideShowModalities.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            this.uebHideShowModalitiesGroupBox,
            this.uebLegendBarGroup});
            this.uebHideShowModalities.GroupSettings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            this.uebHideShowModalities.ItemSettings.UseMnemonics = Infragistics.Win.DefaultableBoolean.True;
            this.uebHideShowModalities.Location = new System.Drawing.Point(0, 0);
            this.uebHideShowModalities.Name = "uebHideShowModalities";
            this.uebHideShowModalities.ShowDefaultContextMenu = false;
            this.uebHideShowModalities.Size = new System.Drawing.Size(274, 372);
            this.uebHideShowModalities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uebHideShowModalities.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.VisualStudio2005Toolbox;
            this.uebHideShowModalities.TabIndex = 23;
            this.uebHideShowModalities.Visible = true;
            // 
            // ultraExplorerBarContainerControl2
            // 
            this.ultraExplorerBarContainerControl2.Controls.Add(this.modalityTree);
            this.ultraExplorerBarContainerControl2.Location = new System.Drawing.Point(4, 116);
            this.ultraExplorerBarContainerControl2.Name = "ultraExplorerBarContainerControl2";
            this.ultraExplorerBarContainerControl2.Size = new System.Drawing.Size(249, 241);
            this.ultraExplorerBarContainerControl2.TabIndex = 5;
            // 
            // ultraExplorerBarContainerControl5
            // 
            this.ultraExplorerBarContainerControl5.Visible = true;
            this.ultraExplorerBarContainerControl5.Controls.Add(this.label6);
            this.ultraExplorerBarContainerControl5.Controls.Add(this.label8);
            this.ultraExplorerBarContainerControl5.Controls.Add(this.label7);
            this.ultraExplorerBarContainerControl5.Controls.Add(this.label5);
            this.ultraExplorerBarContainerControl5.Controls.Add(this.legendCtr1);
            this.ultraExplorerBarContainerControl5.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraExplorerBarContainerControl5.Name = "ultraExplorerBarContainerControl5";
            this.ultraExplorerBarContainerControl5.Size = new System.Drawing.Size(249, 234);
            this.ultraExplorerBarContainerControl5.TabIndex = 4;
            this.ultraExplorerBarContainerControl5.Visible = false;
            // 
            // label6
            // 
            this.label6.Image = ((System.Drawing.Image)(resources.GetObject("label6.Image")));
            this.label6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label6.Location = new System.Drawing.Point(108, 215);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(94, 17);
            this.label6.TabIndex = 8;
            this.label6.Text = "      Previous Apt.";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // legendCtr1
            // 
            this.legendCtr1.Location = new System.Drawing.Point(0, 0);
            this.legendCtr1.Name = "legendCtr1";
            this.legendCtr1.Size = new System.Drawing.Size(220, 124);
            this.legendCtr1.TabIndex = 0;
            this.legendCtr1.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // label8
            // 
            this.label8.Image = ((System.Drawing.Image)(resources.GetObject("label8.Image")));
            this.label8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label8.Location = new System.Drawing.Point(108, 195);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(78, 17);
            this.label8.TabIndex = 7;
            this.label8.Text = "      Warning";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.Image = ((System.Drawing.Image)(resources.GetObject("label7.Image")));
            this.label7.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label7.Location = new System.Drawing.Point(22, 195);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(80, 17);
            this.label7.TabIndex = 6;
            this.label7.Text = "      Valid Apt.";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Image = ((System.Drawing.Image)(resources.GetObject("label5.Image")));
            this.label5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label5.Location = new System.Drawing.Point(22, 215);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 17);
            this.label5.TabIndex = 7;
            this.label5.Text = "      Error";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlModalityTree
            // 
            this.pnlModalityTree.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlModalityTree.Location = new System.Drawing.Point(798, 0);
            this.pnlModalityTree.Name = "pnlModalityTree";
            this.pnlModalityTree.Size = new System.Drawing.Size(250, 439);
            this.pnlModalityTree.TabIndex = 0;
            this.pnlModalityTree.Controls.Add(this.uebHideShowModalities);
            // 
            // pnlAvailabilityView
            // 
            this.pnlAvailabilityView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAvailabilityView.Location = new System.Drawing.Point(0, 0);
            this.pnlAvailabilityView.Name = "pnlAvailabilityView";
            this.pnlAvailabilityView.Size = new System.Drawing.Size(798, 439);
            this.pnlAvailabilityView.TabIndex = 1;
            this.pnlAvailabilityView.Controls.Add(this.toolStrip);
            this.pnlAvailabilityView.Controls.Add(this.availabilityViewControl);
            this.pnlAvailabilityView.Controls.Add(this.dayViewControl);
            this.pnlAvailabilityView.Controls.Add(this.lblInvalidConfiguration);
            // 
            // CalendarViewContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(998, 439);
            this.Controls.Add(this.pnlAvailabilityView);
            this.Controls.Add(this.pnlModalityTree);
            this.Name = "ModalityAvailabilityViewer";
            this.Text = "Modality Availability Viewer";
            this.Load += new System.EventHandler(this.CalendarViewContainerLoad);
            this.pnlModalityTree.ResumeLayout(false);
            this.pnlModalityTree.PerformLayout();
            this.pnlAvailabilityView.ResumeLayout(false);
            this.pnlAvailabilityView.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ultraExplorerBarContainerControl2.ResumeLayout(false);
            this.ultraExplorerBarContainerControl5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uebHideShowModalities)).EndInit();
            this.uebHideShowModalities.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
