/*
 * Builds the appointment calendar user control. Field initializers run first: they create empty
 * caches, dataset objects and timers, and read configuration values a single time. The constructor
 * then runs designer initialization and adds one hidden checkbox per availability indicator to
 * FlowLayoutIndicators. After that it sets time masks, visibility and layout, wires event handlers
 * and builds the shortcut map. All indicator checkboxes share one CheckedChanged handler, and the
 * select-all handler checks them in bulk with that handler detached, then calls it once.
 * InitializeComponent must come before any designer control is touched, and the shortcut map is
 * built last, when every control it stores exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.Peek;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Common;
using Velneto.RISr2.Lib;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Utils;
using ExceptionMessageBox;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    /// <summary>
    /// This class should control the gui bits and call out the business analysi stuff and shit
    /// </summary>
    public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
    {
        /// <summary>
        /// Created eagerly by the field initializer, so every instance of the control allocates its
        /// own empty dataset before the constructor body runs; the same holds for the other
        /// WebReference objects created with new below.
        /// </summary>
        private Datastore.WebReference.OrganizationStructure mdsOrgs = new Datastore.WebReference.OrganizationStructure();
        private List<string> LoadAptsOverview_mLstDatesLoaded = new List<string>();
        /// <summary>
        /// Starts at decimal.MinValue rather than zero, like several other decimal keys here, so an
        /// unset value cannot match a real zero key.
        /// </summary>
        private decimal preSPSID = decimal.MinValue;
        private List<string> LoadedModalities = new List<string>();
        private int preSelectedTabIndex = 0;
        private List<Appointment> TmpselectAppsthatchangedOwners = new List<Appointment>();
        private bool mOnlyChangeDurationModifier = false;
        private List<decimal> mStudyKeysToDelete = null;
        private System.Windows.Forms.ToolTip ttCalendarToolTip = new System.Windows.Forms.ToolTip();
        private System.Windows.Forms.Timer timeSlotTooltipTimer = new System.Windows.Forms.Timer();
        private List<decimal> lstForLastModalityQueried = null;
        private decimal decLastModalityQuick = decimal.MinValue;
        private Cursor prevAptMoveCursor = Cursors.Default;
        private bool mAppointmentResized = false;
        private Appointment mResizedAppointment = null;
        private decimal OriginalOwner = decimal.MinValue;
        private bool adjustDuration = true;
        private bool mValidateMultiResourceResult = true;
        private decimal patientKey;
        private decimal mPatientScheduleSchemaKey = decimal.MinValue;
        private bool mOverrideSchedulingPriority = false;
        private string mStrFirstName = "";
        private string mStrLastName = "";
        private Datastore.WebReference.SPSDetail mSpsDetail = new Datastore.WebReference.SPSDetail();
        private string mLastDataCheckPoint = "";
        private List<SchedulingDataModel.DataModel.ScheduleAptItem> mPatientFutureExams = new List<SchedulingDataModel.DataModel.ScheduleAptItem>();
        private List<decimal> spsPKs = new List<decimal>();
        private int mCalendarIncrementBarInterval = 0;
        /// <summary>
        /// Read once from the configuration singleton when the field is initialized, so a later
        /// configuration change does not reach an existing control; the same applies to every field
        /// initialized from GUIConfiguration.
        /// </summary>
        private int mUnAvailIndKey = GUIConfiguration.getInstance().DefUnAvailIndKey;
        /// <summary>
        /// Besides being stored, this value decides in the constructor whether chkShowUnavailable
        /// is shown to the user at all.
        /// </summary>
        private bool HideUnavailableRooms = GUIConfiguration.getInstance().HideUnavailableRooms;
        private decimal spsItemsCount;
        private Datastore.WebReference.StudySeries.STUDY_SERIES_ITEMDataTable mSeriesSearch = null;
        private List<string> LoadApts_mLstDatesLoaded = new List<string>();
        private List<DataRow[]> MergedAppointmentsByOwner = new List<DataRow[]>();
        private List<decimal> ListOfAptsThatStartedYesterday = new List<decimal>();
        private DateTime DateofCurrentLoadedSPSData = DateTime.Today;
        private List<decimal> ListofModalitiesofCurrentLoadedSPSData = new List<decimal>();
        private bool LoadApts_mBlnLoading = false;
        private DataTable LoadApts_CurrentLoadedSPSAppointmentData = null;
        private DataTable LoadApts_withEndDate = null;
        /// <summary>
        /// Keyed by string, so callers must build keys in one consistent text form; a key built
        /// differently misses the existing entry and creates a separate list.
        /// </summary>
        private Dictionary<string, List<string>> modalityToOwner = new Dictionary<string, List<string>>();
        private Dictionary<DateTime, List<DateSpan>> mThisPatientsAptsByDate = new Dictionary<DateTime, List<DateSpan>>();
        private System.Collections.Hashtable mModalityTypeByIndex = new System.Collections.Hashtable();
        private object MonthViewGetDataLock = new object();
        private Datastore.WebReference.ModalityScheduleGroup mMsg = new Datastore.WebReference.ModalityScheduleGroup();
        private string mStrSPSCodeDescMissingModalityConfiguration = "";
        private List<decimal> availabilityIndicators = new List<decimal>();
        /// <summary>
        /// Per-key caches of indicator lists; they start empty and are only filled outside the
        /// constructor.
        /// </summary>
        private Dictionary<string, List<decimal>> availabilityIndicatorsPerScheduleTemplateAndSchemeKeyCache = new Dictionary<string, List<decimal>>();
        private Dictionary<string, List<decimal>> availabilityIndicatorsPerModalityAvailabilityExceptionCache = new Dictionary<string, List<decimal>>();
        private Dictionary<string, List<decimal>> availabilityIndicatorsPerScheduleExceptionCache = new Dictionary<string, List<decimal>>();
        private bool blnFirstLoad = true;
        /// <summary>
        /// Created here but not given an interval or Tick handler in the constructor, unlike
        /// timeSlotTooltipTimer.
        /// </summary>
        private System.Windows.Forms.Timer tmrDelayMonthViewSummaryInfo = new System.Windows.Forms.Timer();
        private Dictionary<DateTime, List<DateSpan>> mCacheOfUnavailableSlotsByDayForAllVisibleModalities = new Dictionary<DateTime, List<DateSpan>>();
        private Dictionary<DateTime, Dictionary<decimal, string>> ModalitySignatureSummary = new Dictionary<DateTime, Dictionary<decimal, string>>();
        private Dictionary<DateTime, Dictionary<decimal, string>> ResourceSignatureSummary = new Dictionary<DateTime, Dictionary<decimal, string>>();
        /// <summary>
        /// Holds the view mode as text and starts as "Day".
        /// </summary>
        private string mBlnView = "Day";
        private bool OneToNModalityTemplateSupport = GUIConfiguration.getInstance().OneToNModalityTemplateSupport;
        private bool OneToN = false;
        private List<string> KeyModalityTemplateMap = new List<string>();
        private Dictionary<decimal, int> ModalityCount = new Dictionary<decimal, int>();
        private Dictionary<string, List<string>> ModalityTemplateToSPSDict = new Dictionary<string, List<string>>();
        private Dictionary<string, List<string>> SPSToModalityTemplateDict = new Dictionary<string, List<string>>();
        private string mPrevOwnerKey = "";
        /// <summary>
        /// The initial zoom level comes from configuration rather than a fixed number.
        /// </summary>
        private int _zoomInLevel = GUIConfiguration.getInstance().DefaultScheduleZoomLevel;
        private Datastore.WebReference.WaitingRoom dsWaitingRoom = new Datastore.WebReference.WaitingRoom();
        private Dictionary<string, DataRow[]> ModalitiesForStudy = new Dictionary<string, DataRow[]>();
        private Dictionary<string, DataRow[]> OwnersForStudy = new Dictionary<string, DataRow[]>();
        /// <summary>
        /// Public and writable, so hosting code can change it directly without going through a
        /// property.
        /// </summary>
        public bool PopulateAfterSearch = false;
        public bool PopulateModalityTree = true;
        private object lockObjModalitiesForStudy = new object();
        private bool mHasSPSRptView = false;
        /// <summary>
        /// Public map from shortcut action to the control that serves it; it is filled by
        /// BuildShortcutsDictionary at the end of the constructor.
        /// </summary>
        public Dictionary<ShortcutsEnums.ShortcutAction, object> calendarShorcutsDictionary = new Dictionary<ShortcutsEnums.ShortcutAction, object>();
        private bool isInExceptionImage = false;
        private List<decimal> originalPersonKeys = null;
        private List<Control> mExternalButtons = new List<Control>();
        private Color mColorUnavailable = Color.WhiteSmoke;
        private DataGrid mAltDataGrid = null;
        private Appointment ContextAppointment = null;
        private TimeSlot ContextTimeSlot = null;
        private int OriganlStudyDuration = 0;
        private bool blnFirst = true;
        private bool blnFirstControlLoad = true;
        private bool mBlnShowDetails = false;
        private bool indicatorCheckboxesColored = false;
        private bool mMoveTogether = true;
        private DateTime delayedDate = DateTime.MinValue;
        private System.Windows.Forms.Timer tmrDelatedNextPervDaySet = new System.Windows.Forms.Timer();
        private System.Windows.Forms.Timer tmrDelayValueChangeEvent = new System.Windows.Forms.Timer();
        private int mFirstTimeSlotBeforeResize = 0;
        private bool changed = true;
        private System.ComponentModel.IContainer components = null;
        private List<List<SchedulingDataModel.DataModel.ScheduleAptItem>> mSearchResults = null;
        private int mCurrentlyDisplayedSearchResult = 0;
        private int SearchInterval = GUIConfiguration.getInstance().CalendarSearchInterval;
        private bool FullStudyinValidColor = GUIConfiguration.getInstance().FullStudyinValidColor;
        private Appointment mPrevApt = null;
        private bool blnSearchNext = false;
        private bool mKillSearch = false;
        private List<Color> lstOfValidColours = new List<Color>();
        private List<Color> lstOfInvalidColours = new List<Color>();
        private List<int> lstOfValidIndicators = new List<int>();
        private List<decimal> lstOfModalities = new List<decimal>();
        private Dictionary<decimal, int> mModifiedDurationForSearchTogether = new Dictionary<decimal, int>();
        private Dictionary<decimal, List<AppointmentStructure>> mPreviouseFoundAppointmentResults = new Dictionary<decimal, List<AppointmentStructure>>();
        private bool mUserPreferenceHideModalites = false;
        /// <summary>
        /// Starts at -1 and not zero, so zero stays free to mean a real gap of zero.
        /// </summary>
        private int AllowedBookingTimeSpanGap = -1;
        private List<DateTime> DaysSkipped = new List<DateTime>();
        /// <summary>
        /// Uses decimal.MinusOne as its starting value, unlike the decimal.MinValue used by the
        /// other key fields, so checks against an unset value must compare with -1 here.
        /// </summary>
        private decimal forcedModality = decimal.MinusOne;
        private List<Appointment> mMissedAppointments = new List<Appointment>();
        private Dictionary<string, Dictionary<DateTime, Color>> modalityAvaibleTemplate = new Dictionary<string, Dictionary<DateTime, Color>>();
        private int mFacilitySearchCount = 1;
        public int mIntCurrentProgressFacility = 0;
        private string mStrFacilitySearch = "";
        private int mThisHandel = 0;
        private bool includeManualOnlyModalities = true;
        private Dictionary<decimal, List<decimal>> howItWasShrunk = new Dictionary<decimal, List<decimal>>();
        private object lockObjResourceID = new object();
        private bool runValidation = true;
        private DateTime LastSeriesDate = DateTime.MinValue;
        private string prevModalityKey = "";
        private DateTime prevTimeOfDay = DateTime.MinValue;
        private DateTime endOfColor = DateTime.MinValue;
        private Color prevColor = Color.WhiteSmoke;
        private Datastore.WebReference.ScheduleScheme mScheduleSchemes = null;
        private Dictionary<string, List<DateSpan>> mAvailabilityExceptionsByModality = new Dictionary<string, List<DateSpan>>();
        private Dictionary<decimal, List<DateSpan>> mAvailabilityExceptionsByResource = new Dictionary<decimal, List<DateSpan>>();
        private Dictionary<decimal, Dictionary<decimal, Dictionary<decimal, List<DateSpan>>>> ScheduleExceptionsByModality = new Dictionary<decimal, Dictionary<decimal, Dictionary<decimal, List<DateSpan>>>>();
        /// <summary>
        /// Reads the same configuration value as mUnAvailIndKey, but stores it as a decimal rather
        /// than an int.
        /// </summary>
        private decimal mUnavailableIndicatorKey = GUIConfiguration.getInstance().DefUnAvailIndKey;
        private decimal mAvailableIndicatorKey = GUIConfiguration.getInstance().DefAvailIndKey;
        private decimal mScheduleTemplateDefaultScheme = GUIConfiguration.getInstance().scheduleTemplateDefaultScheme;
        private Dictionary<string, string> mColorDescriptionMap = new Dictionary<string, string>();
        private object lockObject = new object();
        private object lockObjPersonsForSPSAndLocation = new object();
        private string _prevColourExcpetionString = "";
        private Dictionary<string, List<DateSpan>> mResourcesIntersectionAvailabilities = new Dictionary<string, List<DateSpan>>();
        private Dictionary<string, string> mPersonsForSPSAndLocation = new Dictionary<string, string>();
        private Dictionary<string, List<DateSpan>> cacheResourceAvailablity = new Dictionary<string, List<DateSpan>>();
        private Dictionary<string, Dictionary<decimal, Color>> IndicatorColors = new Dictionary<string, Dictionary<decimal, Color>>();
        private DataTable mPrevAppointmentDataForMergedAptByOwner = null;
        private Dictionary<string, DataTable> mAptDataByModalityForMergedAptByOwner = null;
        /// <summary>
        /// The translation runs during field initialization, so the column captions follow the
        /// language active when the control is constructed.
        /// </summary>
        private string Modality_column_name = GUIIntercept.ApplyTranslation("Modality");
        private string Usage_column_name = GUIIntercept.ApplyTranslation("Usage %");
        private DateTime StartDateRange = DateTime.MinValue;
        private DateTime EndDateRange = DateTime.MinValue;
        /// <summary>
        /// Both tables start with no columns; any schema has to be added before rows can be stored
        /// in them.
        /// </summary>
        private DataTable UsageLIST = new DataTable();
        private DataTable SPSLIST = new DataTable();
        private Datastore.WebReference.Modality m = new Datastore.WebReference.Modality();
        private int nDays = 0;
        private Dictionary<decimal, decimal> ModalityUsage = new Dictionary<decimal, decimal>();
        private DataView dvTemplateVersionItemForModalities = null;
        private DataView dvTemplateVersionItemForResources = null;
        private DataView dvResourceScheduleForResourcesToDelete = null;
        private int _threadCounter = 0;
        private object lockObjectForMultiResValidation = new object();
        private Thread mValidationThread = null;
        private object mThreadCheckLock = new object();
        private Datastore.WebReference.SPSDetail mNextListToValidate = null;
        private Datastore.WebReference.AvailabilityIndicator.AVAILABILITY_INDICATORRow UnAvailIndicator = null;
        private Datastore.WebReference.AvailabilityIndicator.AVAILABILITY_INDICATORRow HolidayIndicator = null;
        private Datastore.WebReference.AvailabilityIndicator.AVAILABILITY_INDICATORRow ClosedIndicator = null;
        private List<int> threadsValidateMultiRes = new List<int>();
        private List<int> threadsInsertMultiRes = new List<int>();
        private List<SchedulingDataModel.DataModel.ScheduleAptItem> validatedItems = new List<SchedulingDataModel.DataModel.ScheduleAptItem>();
        private List<decimal> mInsertedStudyList = new List<decimal>();
        private bool mIsInsertMultiResource = false;

        public AppointmentCalendarCtr()
        {
            // Assigned through the type name, so the value is shared by every Appointment rather
            // than set per instance; each new calendar control sets it again from the current
            // scheduling colours before designer setup.
            Appointment.barColorDefault = SchColors.GetInstance().ScheduleAptValid;

            InitializeComponent();

            selectAllToolStripMenuItem.Text = GUIIntercept.ApplyTranslation("Select All");
            deselectAllToolStripMenuItem.Text = GUIIntercept.ApplyTranslation("Deselect All");
            Datastore.WebReference.AvailabilityIndicator dsAvailInd = new Datastore.WebReference.AvailabilityIndicator();
            // The loop below reads dsAvailInd.AVAILABILITY_INDICATOR once this lookup load has
            // run, so it must come first.
            RISDataStore.getInstance().loadLookupTable(dsAvailInd);

            int iCtrlCount = 0;

            // Builds one checkbox per indicator row. Names come from iCtrlCount, which only
            // advances when a checkbox is actually added. For example, if the first row is the
            // transparent indicator and is skipped, the second row still gets the name chkA0.
            foreach (Datastore.WebReference.AvailabilityIndicator.AVAILABILITY_INDICATORRow arTemp in dsAvailInd.AVAILABILITY_INDICATOR)
            {
                // Skip only the transparent indicator.
                if (arTemp.AVAILABILITY_INDICATOR_KEY == GUIConfiguration.getInstance().DefTransparentExceptionIndicatorKey)
                    continue;

                // Create the checkbox which represents the particular availability indicator
                CheckBox chbTempIndicatorSelector = new CheckBox();
                // The name is reused as the key in FlowLayoutIndicators.Controls, so the
                // ContainsKey check below compares against it.
                chbTempIndicatorSelector.Name = string.Format("chkA{0}", iCtrlCount);

                // Skip indicators whose checkbox already exists
                if (FlowLayoutIndicators.Controls.ContainsKey(chbTempIndicatorSelector.Name))
                    continue;

                // Create the indicator
                chbTempIndicatorSelector.AutoSize = true;
                // A single space as text and the 21 by 12 maximum size keep the box small; the
                // tiny font below keeps that space from widening it.
                chbTempIndicatorSelector.Text = " ";
                chbTempIndicatorSelector.FlatStyle = FlatStyle.Popup;
                chbTempIndicatorSelector.Margin = new Padding(3);
                chbTempIndicatorSelector.Size = new Size(21, 12);
                chbTempIndicatorSelector.MaximumSize = new Size(21, 12);
                chbTempIndicatorSelector.UseVisualStyleBackColor = false;
                // Only the first checkbox added, chkA0, starts checked; every other indicator
                // starts unchecked.
                chbTempIndicatorSelector.Checked = chbTempIndicatorSelector.Name == "chkA0";
                // Invisible
                chbTempIndicatorSelector.Visible = false;

                // Set the font of the indicators
                chbTempIndicatorSelector.Font = new Font("Microsoft Sans Serif", 3.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

                // The counter is incremented before the control is added, so the next indicator
                // gets the next free suffix.
                iCtrlCount++;

                // Register for changes
                chbTempIndicatorSelector.CheckedChanged += new EventHandler(chkA0_CheckedChanged);

                // Add the control to the controls
                FlowLayoutIndicators.Controls.Add(chbTempIndicatorSelector);
            }

            // Get the Day Header height, frighching and awful, but it works, best way of removing it, just set it to something small..oh sweet hacks
            calTimeSlots.DayHeaderHeight = toolStrip1.Height - 1;


            // The view toolbar is initialized with a fixed key string and this control. That key
            // stays fixed no matter which form hosts the control.
            _tsMyViewToolStrip.Initialize("AppointmentCalendarCtr", this);

            // A configured minimum column width keeps modality columns from shrinking below that
            // size when many owners are visible.
            calTimeSlots.MinimumColumnWidth = GUIConfiguration.getInstance().ScheduleMinimumModalityWidth;

            // Force the filtering for multi context mask edit controls time portion mask
            udtStartTime.MaskInput = DateTimeUtil.TimeInputMaskFormat(udtStartTime.MaskInput);
            // Each mask is rewritten from its own current value, so whatever the designer set is
            // the input to the time-mask filter.
            udtEndTime.MaskInput = DateTimeUtil.TimeInputMaskFormat(udtEndTime.MaskInput);
            // The usage start and end pickers are filtered the same way as the appointment start
            // and end pickers above.
            udtUsageStartTime.MaskInput = DateTimeUtil.TimeInputMaskFormat(udtUsageStartTime.MaskInput);
            udtUsageEndTime.MaskInput = DateTimeUtil.TimeInputMaskFormat(udtUsageEndTime.MaskInput);

            // When details are shown by default, the flag is set first and then the toolbar resize
            // handler runs, so that handler sees the new flag.
            if (GUIConfiguration.getInstance().ShowAppointmentDetailsByDefault)
            {
                mBlnShowDetails = true;
                // The handler is called directly with null sender and arguments, so it must not
                // depend on either parameter.
                toolStrip1_SizeChanged(null, null);
            }

            // Modality tree check changes are routed to this control's handler from construction
            // onward.
            modalityTree1.ModalityCheckChanged += new ModalityTree.ModalityCheckChangedHandler(modalityTree1_ModalityCheckChanged);

            // The configured interval is written to the calendar and then read back from the
            // control, so mCalendarIncrementBarInterval holds the value the control actually kept.
            calTimeSlots.CalendarIncrementBarInterval = GUIConfiguration.getInstance().CalendarIncrementBarInterval;
            mCalendarIncrementBarInterval = calTimeSlots.CalendarIncrementBarInterval;

            // Both the panel's parent and the panel itself are hidden, so no empty container space
            // stays on screen.
            this.ccStudiesToBeScheduled.Parent.Visible = false;
            this.ccStudiesToBeScheduled.Visible = false;

            this.ccSummary.Parent.Visible = false;
            this.ccSummary.Visible = false;

            // The modality hide/show button is always made visible here, whatever the designer
            // set.
            this.uebHideShowModalities.Visible = (true);

            // The search-suggest grid is wrapped in a popup container and set as the drop-down's
            // popup item, so opening uddSuggest shows that grid.
            UltraPopupControlContainer containerOriginal = new UltraPopupControlContainer();
            containerOriginal.PopupControl = this.ugpSearchSuggest;
            this.uddSuggest.PopupItem = containerOriginal;

            // The relevant-modalities drop-down gets a handler for its DroppingDown event, which
            // can be cancelled.
            this.uddRelevantModalities.DroppingDown += new System.ComponentModel.CancelEventHandler(this.uddRelevantModalities_DroppingDown);
            // The first owner's non-working-hour slots take the same appearance object as its
            // working-hour slots, so those hours are not shaded differently. This needs at least
            // one owner to exist in ultraCalendarInfo1.
            this.ultraCalendarInfo1.Owners[0].NonWorkingHourTimeSlotAppearance = this.ultraCalendarInfo1.Owners[0].WorkingHourTimeSlotAppearance;
            // The handler is attached to a singleton's event, so the singleton keeps a reference
            // to this control through the delegate for as long as the subscription lasts.
            SchColors.GetInstance().SchColorsChanged += new EventHandler(AppointmentCalendarCtr_SchColorsChanged);
            // Drag-end handling is attached before any appointment can be dragged.
            calTimeSlots.BeforeAppointmentDragEnd += new UltraDayView.AppointmentDragEnd(calTimeSlots_BeforeAppointmentDragEnd);

            // Register for the event so that we can set focus to the calendar
            EventHelper.RegisterEvent(this, "Load", new EventHandler(AppointmentCalendarCtr_Load));
            // This registration passes the control's type, not an instance, unlike the Load and
            // drag-complete registrations around it.
            EventHelper.RegisterEvent(typeof(AppointmentCalendarCtr), "AfterScheduleChanged", new EventHandler(AppointmentCalendarCtr_AfterScheduleChanged));
            EventHelper.RegisterEvent(this.calTimeSlots, "AppointmentsDragComplete", new AppointmentsDragCompleteEventHandler(CalTimeSlots_AppointmentsDragComplete));
            
            // Leaving the time-slot grid with the mouse is reported to its own handler.
            this.calTimeSlots.MouseLeave += new System.EventHandler(this.calTimeSlots_MouseLeave);

            // The four legend labels show swatches in the error, previously booked, valid and
            // warning appointment colours, matching the colours used for appointment bars.
            label5.Image = CreateAptColoredImage(SchColors.GetInstance().ScheduleAptError, this);
            label6.Image = CreateAptColoredImage(SchColors.GetInstance().ScheduleAptPreviouslyBooked, this);
            label7.Image = CreateAptColoredImage(SchColors.GetInstance().ScheduleAptValid, this);
            label8.Image = CreateAptColoredImage(SchColors.GetInstance().ScheduleAptWarning, this);


            // If hiding unavailable rooms is turned off in configuration, the checkbox is hidden
            // and forced on, so unavailable rooms stay shown and the user cannot turn them off.
            if (!HideUnavailableRooms)
            {
                // Hidden here instead of removed, so later code can still read its Checked value.
                chkShowUnavailable.Visible = false;
                chkShowUnavailable.Checked = true;
            }

            // When hiding is allowed but the user's preference is to show unavailable modalities,
            // the box is checked with its handler detached, so no change logic runs during
            // construction.
            if (HideUnavailableRooms == true && UserPreferenceContainer.getInstance().HideUnavailableModalites == false)
            {
                // Removing a new EventHandler delegate works because delegates compare equal by
                // target and method, so this removes the one attached by the designer.
                this.chkShowUnavailable.CheckedChanged -= new System.EventHandler(this.chkShowUnavailable_CheckedChanged);
                chkShowUnavailable.Checked = true;
                // Register again the event
                this.chkShowUnavailable.CheckedChanged += new System.EventHandler(this.chkShowUnavailable_CheckedChanged);
            }

            // Start time and end time share one handler, so a change to either bound runs the same
            // code.
            udtStartTime.ValueChanged += new EventHandler(udtFrom_ValueChanged);
            udtEndTime.ValueChanged += new EventHandler(udtFrom_ValueChanged);

            // The owner width handler is attached only when one-to-N modality template support is
            // on in configuration; otherwise width changes are not handled here.
            if (OneToNModalityTemplateSupport)
            {
                this.calTimeSlots.OwnerWidthChanged += new OwnerWidthChangedHandler(calTimeSlots_OwnerWidthChanged);
            }

            // The availability view shares the calendar's right-click menu, so menu handlers may
            // be reached from either view.
            this.AppointmentAvailibityCtrl.udvAvailability.ContextMenuStrip = this.cmsApptRightClick;
            this.AppointmentAvailibityCtrl.udvAvailability.MouseEnterElement += new UIElementEventHandler(udvAvailability_MouseEnterElement);
            // Prior to this change, OutPatient & Inpatient TA/TP times were not visible on the right side.
            // Reason: Since width of "uddSuggest" was greater than "Search" Control Width, the Search Control was getting pusheced to the left by that extra width/gap
            // To fix that, decreasing width "uddSuggest" from 34 px to 18 (width of "Search.png")
            if (UserPreferenceContainer.getInstance().RightToLeftSetting)
            {
                // In right-to-left layout the drop-down is narrowed to 18 pixels and moved right
                // by the width it lost, so its right edge does not move. For example, a width of
                // 34 at X gives a new X of X+16, and the right edge stays at X+34.
                int iCtrlWidth = this.uddSuggest.Width;
                this.uddSuggest.Width = 18;
                this.uddSuggest.Location = new Point(this.uddSuggest.Location.X + (iCtrlWidth - 18), this.uddSuggest.Location.Y);
            }

            // Peek popups open below their element and hide 2000 milliseconds after they are
            // shown.
            ultraPeekPopup1.PeekLocation = Infragistics.Win.Peek.PeekLocation.Bottom;
            ultraPeekPopup1.AutoHideDelay = 2000;
            ultraPeekPopup1.CaptionMargin = null;
            // The tooltip timer's interval and Tick handler are set here, but the timer is not
            // started in the constructor.
            timeSlotTooltipTimer.Interval = 100;// ms
            timeSlotTooltipTimer.Tick += TimeSlotTooltipTimer_Tick;

            // Built last, after InitializeComponent, so every control stored in the dictionary
            // already exists.
            BuildShortcutsDictionary();
        }

        /// <summary>
        /// Maps each shortcut action to the control that serves it. Some controls serve two
        /// actions: the zoom menu serves both week and day view, and the calendar serves both next
        /// and previous tab. A consumer therefore has to tell those cases apart by the action key.
        /// Indexer assignment replaces any existing entry, so calling this again does not throw.
        /// </summary>
        private void BuildShortcutsDictionary()
        {
            calendarShorcutsDictionary[ShortcutsEnums.ShortcutAction.WeekView] = toolStripmnuZoom;
            calendarShorcutsDictionary[ShortcutsEnums.ShortcutAction.DayView] = toolStripmnuZoom;
            calendarShorcutsDictionary[ShortcutsEnums.ShortcutAction.DecreaseDate] = toolStripbtnPrevious;
            calendarShorcutsDictionary[ShortcutsEnums.ShortcutAction.IncreaseDate] = toolStripbtnNext;
            calendarShorcutsDictionary[ShortcutsEnums.ShortcutAction.PreviousAppointment] = btnPrevious;
            calendarShorcutsDictionary[ShortcutsEnums.ShortcutAction.NextAppointment] = btnNext;
            calendarShorcutsDictionary[ShortcutsEnums.ShortcutAction.NextSpsCategoryTab] = calTimeSlots;
            calendarShorcutsDictionary[ShortcutsEnums.ShortcutAction.PrevSpsCategoryTab] = calTimeSlots;
            calendarShorcutsDictionary[ShortcutsEnums.ShortcutAction.ShowAppointmentDetails] = toolStripbtnAdvanced;
            calendarShorcutsDictionary[ShortcutsEnums.ShortcutAction.GetSuggestions] = btnSuggest;
            calendarShorcutsDictionary[ShortcutsEnums.ShortcutAction.ExportAvailability] = btnSchedulingSettings;
        }

        /// <summary>
        /// Checks every indicator box without running the shared handler for each one, then runs it
        /// once at the end. With five indicators, the handler runs once instead of up to five
        /// times.
        /// </summary>
        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Control c in FlowLayoutIndicators.Controls)
            {
                // A direct cast, so every child of FlowLayoutIndicators must be a CheckBox.
                CheckBox onlyCheckBox = (CheckBox)c;
                // The handler is removed before Checked changes and attached again after it, so
                // each box keeps exactly one subscription.
                onlyCheckBox.CheckedChanged -= new EventHandler(chkA0_CheckedChanged);
                onlyCheckBox.Checked = true;
                onlyCheckBox.CheckedChanged += new EventHandler(chkA0_CheckedChanged);
            }
            // A single call with this control as sender and empty arguments applies the combined
            // new selection.
            chkA0_CheckedChanged(this, System.EventArgs.Empty);
        }
    }
}
