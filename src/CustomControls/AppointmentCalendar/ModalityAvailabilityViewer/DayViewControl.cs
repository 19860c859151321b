/*
 * Shows one day of bookings for each imaging device in an UltraDayView, with one owner column per
 * active modality taken from the parent container's modality tree. Every filter change (date
 * picker, previous/next buttons, study search box, patient scheme, schedule group or tree check)
 * ends in LoadAvailabilityOwners. That method rebuilds the owners, tints the headers of modalities
 * with schedule exceptions on the chosen day, and then calls LoadDayAppointments. Appointment rows
 * come from the datastore's SPS list cache and are kept in fields keyed by day and modality list.
 * They are shown either one row per booking or merged per owner into overlapping blocks, depending
 * on the parent's ShowDetails. Moves, resizes, deletes and the built-in appointment dialog are all
 * cancelled, and the right-click menu passes exception add, edit and delete to the parent
 * container once the user's rights are checked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Infragistics;
using Infragistics.Win;
using Infragistics.Win.Peek;
using Infragistics.Win.UltraWinSchedule;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.Properties;
using Velneto.RISr2.Lib.LogWriter;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Logging;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Login;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common.Utils.DataSet;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using Velneto.RISr2.UI.Utils;
using log4net;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using DWHelpers = Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using LogManager = Velneto.RISr2.Lib.LogWriter.LogManager;
using Modality = Velneto.RISr2.Datastore.WebReference.Modality;
using ToolTip = System.Windows.Forms.ToolTip;


namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalityAvailabilityViewer
{
    /// <summary>
    /// CalendarView subclass whose overrides give the shared calendar base and its parent container
    /// access to this control's day view, calendar info and current filter values (study, scheme,
    /// schedule group, clicked modality).
    /// </summary>
    public class DayViewControl : CalendarView
    {
        /// <summary>
        /// Static, so every instance of this control writes to the same named logger.
        /// </summary>
        public static readonly ILog availabilityViewControlLogger = LogManager.GetCachedLogger("DataWindowBase.AppointmentCalendar.ModalityAvailabilityViewer");
        /// <summary>
        /// Created on first use by CalTooltipItem; read it through that property rather than this
        /// field.
        /// </summary>
        private CalendarTooltipItem tooltipItemControl;
        /// <summary>
        /// Last table returned by GetAllAppointmentData. It is reused when the same day is asked
        /// for again, and LoadAvailabilityOwners sets it to null so the next load fetches fresh
        /// rows.
        /// </summary>
        private DataTable _currentLoadedSPSAppointmentData;
        /// <summary>
        /// Source table that the per-modality cache below was built from; the cache is trusted only
        /// while the incoming table is this same reference.
        /// </summary>
        private DataTable _prevAppointmentDataForMergedAptByOwner;
        /// <summary>
        /// Per-modality copies of the appointment table, keyed by modality key string;
        /// GetApptsByModality replaces the whole dictionary when a different source table arrives.
        /// </summary>
        private Dictionary<string, DataTable> _aptDataByModalityForMergedAptByOwner;
        /// <summary>
        /// First visible time slot index recorded in CalTimeSlotsResize, so CalTimeSlotsSizeChanged
        /// can scroll back to it after the control grows or shrinks.
        /// </summary>
        private int _firstTimeSlotBeforeResize;
        private Label _errorsLabel;
        /// <summary>
        /// Set in CmsApptRightClickOpening from the owner under the mouse and exposed through
        /// ClickedModalityKey for the parent's exception menu actions.
        /// </summary>
        private decimal _clickedModalityKey;
        /// <summary>
        /// Selected schedule group key; any nonzero value wins over the combobox in
        /// GetModalityScheduleGroupKeySelected.
        /// </summary>
        public decimal lastModSchedUsedForCaching;
        private VelnetoDateTimePicker dtAvailabilityFrom;
        private Button btnApplyRange;
        private Button btnNextRange;
        private Button btnPreviousRange;
        private Combobox cbxSchema;
        private Combobox cbxModalityScheduleGroup;
        private UltraCalendarInfo calendarInfo;
        private UltraCalendarLook availabilityCalendarLook;
        private TextBoxSearch txtSearchSpsCode;
        private Label lblSearchSpsCode;
        private Label lblDateFrom;
        private Label lblSchema;
        private Label lblModalityScheduleGroup;
        private Panel pnlFilterConditions;
        private ToolStrip toolStrip;
        private Panel pnlCalendar;
        private ToolStripMenuItem addModalityExceptionMenuItem;
        private ToolStripMenuItem editModalityExceptionMenuItem;
        private ToolStripMenuItem addEditScheduleExceptionMenuItem;
        private ToolStripMenuItem removeModalityExceptionMenuItem;
        private UltraDayView calTimeSlots;
        private ToolStripLabel tslModality;
        private GroupBox gbxRange;
        private Label lblStudy;
        private ToolTip ttAvailability;
        private ContextMenuStrip cmsApptRightClick;
        private Skybound.AutoComplete.AutoCompleteManager autoCompleteManager1;
        private PeekPopupControl ultraPeekPopup1;
        /// <summary>
        /// Description text per SPS ID, built and cached only when this control sits inside a
        /// ModalityScheduleViewer form.
        /// </summary>
        private Dictionary<decimal, String> mAppointmentDescForSchedulerView = new Dictionary<decimal, string>();
        /// <summary>
        /// Details for every SPS ID of the loaded day, fetched once by
        /// GetAllAppointmentsDescription while empty and read by GetAppointmentDescription.
        /// </summary>
        private DataSet mdsAllSPSDetailsForDayView = new DataSet();
        /// <summary>
        /// Modality keys whose rows are assumed to be in _currentLoadedSPSAppointmentData for
        /// _dateofCurrentLoadedSpsData.
        /// </summary>
        private readonly List<decimal> _listofModalitiesofCurrentLoadedSpsData = new List<decimal>();
        private DateTime _dateofCurrentLoadedSpsData = DateTime.Today;
        /// <summary>
        /// Entries are the day's Ticks followed by the modality key string, so each modality is
        /// filled at most once per day until LoadAvailabilityOwners clears the list.
        /// </summary>
        private readonly List<string> _datesLoaded = new List<string>();
        private readonly List<DataRow[]> _mergedAppointmentsByOwner = new List<DataRow[]>();
        /// <summary>
        /// Disposed and recreated each time the mouse enters a time slot element.
        /// </summary>
        private ToolTip _ttCalendarToolTip = new ToolTip();
        /// <summary>
        /// True while a resize may record a new first visible slot; false while
        /// CalTimeSlotsSizeChanged is scrolling back, so that scroll isn't recorded as the new
        /// position.
        /// </summary>
        private bool _changed = true;
        /// <summary>
        /// SPS IDs of loaded bookings that start the day before the shown day or end the day after
        /// it.
        /// </summary>
        private readonly List<decimal> _listOfAptsThatStartedYesterday = new List<decimal>();
        /// <summary>
        /// Loaded in the constructor outside design time and loaded again in ResetData.
        /// </summary>
        private readonly ScheduleException _scheduleExceptionLookup = new ScheduleException();
        /// <summary>
        /// When true, LoadAvailabilityOwners keeps the datastore's SPS list cache instead of
        /// clearing it first.
        /// </summary>
        public bool mSupressClearSPSListCache = false;
        private IContainer components = null;

        /// <summary>
        /// Creates the tooltip item lazily and installs it as the peek popup's content in the same
        /// step, so the popup always shows the instance that SetTooltipInfo fills.
        /// </summary>
        private CalendarTooltipItem CalTooltipItem
        {
            get
            {
                if (this.tooltipItemControl == null)
                {
                    this.tooltipItemControl = new CalendarTooltipItem();
                    this.ultraPeekPopup1.Content = this.tooltipItemControl;
                }

                return this.tooltipItemControl;
            }
        }

        /// <summary>
        /// Occurs when the modality schedule group combobox is changed. 
        /// Used internally to signal the parent form to change the header data and the StudyPickerControl data.
        /// </summary>
        public event EventHandler SelectionChangeCommitted
        {
            // Subscribers attach directly to the combobox event.
            // cbxModalityScheduleGroup_SelectionChangeCommitted is attached earlier, in
            // InitializeComponent, so it runs before them and has already reloaded the view when
            // they run.
            add
            {
                this.cbxModalityScheduleGroup.SelectionChangeCommitted += value;
            }

            remove
            {
                this.cbxModalityScheduleGroup.SelectionChangeCommitted -= value;
            }
        }
        
        /// <summary>
        /// Builds the controls, applies GUI configuration and translations, loads lookup tables
        /// outside design time, binds the scheme and schedule group comboboxes, and preselects the
        /// default scheme and the user's default group.
        /// </summary>
        public DayViewControl()
        {
            this.InitializeComponent();
            // The tool strip sits over the top of the day view, so the day header is made one
            // pixel shorter than the strip.
            this.DayView.DayHeaderHeight = this.toolStrip.Height - 1;
            this.calTimeSlots.CalendarIncrementBarInterval = GUIConfiguration.getInstance().CalendarIncrementBarInterval;
            this.calTimeSlots.MinimumColumnWidth = GUIConfiguration.getInstance().ScheduleMinimumModalityWidth;
            this.calTimeSlots.MouseLeave += new EventHandler(CalTimeSlotsMouseLeave);
            // At run time the DataSetName of the property's current value names the cached lookup
            // to fetch; at design time an empty instance is used.
            this.OrganizationStructureLookup = DesignTime.Check ? new OrganizationStructure() :
                    (OrganizationStructure)RISDataStore.getInstance().getLookupTable(this.OrganizationStructureLookup.DataSetName);
            if (!DesignTime.Check)
            {
                RISDataStore.getInstance().loadLookupTable(this._scheduleExceptionLookup);
            }

            // Designer texts are passed through the translation layer once at construction.
            this.btnApplyRange.Text = GUIIntercept.ApplyTranslation(this.btnApplyRange.Text);
            this.lblDateFrom.Text = GUIIntercept.ApplyTranslation(this.lblDateFrom.Text);
            this.lblSchema.Text = GUIIntercept.ApplyTranslation(this.lblSchema.Text);
            this.lblSearchSpsCode.Text = GUIIntercept.ApplyTranslation(this.lblSearchSpsCode.Text);
            this.lblModalityScheduleGroup.Text = GUIIntercept.ApplyTranslation(this.lblModalityScheduleGroup.Text);

            // This instance only supplies DataSetName for the lookup call and is then replaced by
            // the cached table.
            ScheduleScheme scheduleScheme = new ScheduleScheme();
            scheduleScheme = DesignTime.Check ? new ScheduleScheme() :
                (ScheduleScheme)RISDataStore.getInstance().getLookupTable(scheduleScheme.DataSetName);
            // No row filter, sorted by description, so the scheme list shows every current row
            // alphabetically.
            cbxSchema.DataSource =new DataView(scheduleScheme.SCHEDULE_SCHEME, "",
                scheduleScheme.SCHEDULE_SCHEME.DESCRIPTIONColumn.ColumnName, DataViewRowState.CurrentRows);
            cbxSchema.ValueMember = scheduleScheme.SCHEDULE_SCHEME.SCHEDULE_SCHEME_KEYColumn.ColumnName;
            cbxSchema.DisplayMember = scheduleScheme.SCHEDULE_SCHEME.DESCRIPTIONColumn.ColumnName;
            // Selects the scheme whose DEFAULT_FLAG is "Y". If several rows are flagged the last
            // one wins; if none is, the selection stays as data binding left it.
            foreach (ScheduleScheme.SCHEDULE_SCHEMERow row in scheduleScheme.SCHEDULE_SCHEME)
            {
                if (!row.IsDEFAULT_FLAGNull() && row.DEFAULT_FLAG == "Y")
                {
                    this.cbxSchema.SelectedValue = row.SCHEDULE_SCHEME_KEY;
                }
            }


            // put the cbxSchema on the right side
            if (!DesignTime.Check && UserPreferenceContainer.getInstance().RightToLeftSetting)
            {
                this.RightToLeft = RightToLeft.Yes;
            }

            // The scheme stays disabled until a study is picked:
            // TxtSearchSpsCodeSelectedKeyChanged enables it, and clearing the search text disables
            // it again.
            cbxSchema.Enabled = false;

            decimal userPersonKey = UserContext.getInstance().userPersonKey;
            ApplicationUser userDetail = UserContext.getInstance().userDetail;
            ApplicationUser.USER_X_MOD_SCHED_GROUPDataTable userModSchedGrpTable =
                userDetail.USER_X_MOD_SCHED_GROUP;
            // Lazy LINQ query over the user's group rows; it is enumerated again each time it is
            // used below.
            IEnumerable<decimal> userModalitySchedGroupKeyEnum =
                userModSchedGrpTable.Cast<ApplicationUser.USER_X_MOD_SCHED_GROUPRow>()
                    .Select(row => row.MODALITY_SCHEDULE_GROUP_KEY);
            
            if (userModSchedGrpTable.Rows.Count > 0)
            {
                // Comma-joined keys for the IN filter; keys 3 and 7 give "3,7" and the filter
                // MODALITY_SCHEDULE_GROUP_KEY IN (3,7).
                string listOfModalitySchdGroupKeys = string.Join(",",userModalitySchedGroupKeyEnum);
                // -1 means "use the flagged default"; it is replaced only when no row is flagged.
                decimal modalitySchedGroupKeyToUse = -1;
                
                IEnumerable<decimal> defaultModalitySchedGroupKeyEnum =
                    userModSchedGrpTable
                        .Cast<ApplicationUser.USER_X_MOD_SCHED_GROUPRow>()
                        .Where(userModSchedGrpRow => !userModSchedGrpRow.IsIS_DEFAULTNull() &&
                                                     userModSchedGrpRow.IS_DEFAULT == "Y")
                                                    .Select(userModSchedGrpRow => userModSchedGrpRow.MODALITY_SCHEDULE_GROUP_KEY);
                // With no IS_DEFAULT = "Y" row, the first group row assigned to the user is used
                // and the choice is logged.
                if (defaultModalitySchedGroupKeyEnum.Count() == 0)
                {
                    modalitySchedGroupKeyToUse = userModSchedGrpTable[0].MODALITY_SCHEDULE_GROUP_KEY;
                    if ( availabilityViewControlLogger.IsDebugEnabled ) availabilityViewControlLogger.Debug(
                        String.Format(
                            "NO DEFAULT MODALITY GROUP KEY!!! We will take the first in the list! Modality Schecule Group Key: {0}",
                            modalitySchedGroupKeyToUse));
                }

                ModalityScheduleGroup modalityScheduleGroup = new ModalityScheduleGroup();
                modalityScheduleGroup =
                    (ModalityScheduleGroup) RISDataStore.getInstance().getLookupTable(modalityScheduleGroup.DataSetName);

                // The combobox only offers groups assigned to the user, sorted by key.
                cbxModalityScheduleGroup.DataSource = new DataView(modalityScheduleGroup.MODALITY_SCHEDULE_GROUP, 
                    $"MODALITY_SCHEDULE_GROUP_KEY IN ({listOfModalitySchdGroupKeys})",
                    modalityScheduleGroup.MODALITY_SCHEDULE_GROUP.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName, 
                    DataViewRowState.CurrentRows);
                this.cbxModalityScheduleGroup.ValueMember = modalityScheduleGroup.MODALITY_SCHEDULE_GROUP.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName;
                this.cbxModalityScheduleGroup.DisplayMember = modalityScheduleGroup.MODALITY_SCHEDULE_GROUP.NAMEColumn.ColumnName;

                // With a default present, the first flagged row in table order is selected.
                this.cbxModalityScheduleGroup.SelectedValue =  modalitySchedGroupKeyToUse == -1 ? 
                    defaultModalitySchedGroupKeyEnum.First() : modalitySchedGroupKeyToUse;

                // Stored so later loads use this group even when the combobox changes without a
                // committed selection.
                this.lastModSchedUsedForCaching = (decimal) this.cbxModalityScheduleGroup.SelectedValue;
                if(availabilityViewControlLogger.IsDebugEnabled) availabilityViewControlLogger.Debug($"Modality Schedule Group Key selected is: {(decimal)this.cbxModalityScheduleGroup.SelectedValue}");
            }
            else
            {
                // With no groups, the combobox stays unbound and lastModSchedUsedForCaching stays
                // 0, so GetModalityScheduleGroupKeySelected falls back to the combobox value or
                // -1.
                if (availabilityViewControlLogger.IsErrorEnabled) availabilityViewControlLogger.Error($"NO modality schedule groups assigned to user with person key: {userPersonKey}");
            }

            // The peek popup opens below and to the right of the hovered appointment and hides
            // itself after 2000 ms.
            this.ultraPeekPopup1.PeekLocation = PeekLocation.BelowRight;
            this.ultraPeekPopup1.AutoHideDelay = 2000;
            this.ultraPeekPopup1.CaptionMargin = null;
        }
        
        /// <summary>
        /// With a study chosen, only modalities matching its code are valid. Key 42 gives the
        /// filter SPS_CODE_KEY = '42'; with no study (-1) the base is asked with no filter.
        /// </summary>
        public override List<string> GetListOfValidModalities()
        {
            return GetSelectedSpsCodeKey() == -1
            ? base.GetListOfValidModalities(null)
            : base.GetListOfValidModalities("SPS_CODE_KEY = '" + GetSelectedSpsCodeKey() + "'");
        }

        public override decimal ClickedModalityKey
        {
            get { return _clickedModalityKey; }
        }

        /// <summary>
        /// Main refresh path. It clears caches, rebuilds the owner columns from the modality tree,
        /// tints the headers of modalities with exceptions on the picked date, and reloads the
        /// day's appointments.
        /// </summary>
        public override void LoadAvailabilityOwners()
        {
            // While the base's suppression flag is set, nothing is rebuilt, and the caches and
            // owners stay as they are.
            if (this.mSuppressLoadAvailabilityOwners) return;
            if (!this.mSupressClearSPSListCache)
            {
                RISDataStore.getInstance().clearSPSListCache();
            }

            // Any earlier "no modalities" label is removed and disposed first, so at most one is
            // ever shown.
            if (_errorsLabel != null)
            {
                _errorsLabel.Parent.Controls.Remove(_errorsLabel);
                _errorsLabel.Dispose();
                _errorsLabel = null;
            }

            // With no active modalities, a label fills the calendar area. Loading still continues,
            // but no owners are added and LoadDayAppointments finds nothing to load.
            if (ParentContainer.ModalityTree.GetAllActiveModalities().Count <= 0)
            {
                _errorsLabel = new Label
                {
                    BackColor = Color.Transparent,
                    Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0),
                    Text =
                        GUIIntercept.ApplyTranslation(
                            "There are no modalities to display under your current section selection."),
                    TextAlign = ContentAlignment.MiddleCenter,
                    Visible = true,
                    Size = calTimeSlots.Size,
                    Location = calTimeSlots.Location,
                    Dock = DockStyle.Fill
                };
                calTimeSlots.Parent.Controls.Add(_errorsLabel);
                _errorsLabel.BringToFront();
            }

            // GetDay is called with true so the day object exists for any picked date. The handler
            // is called directly so the view repaints even when ActiveDay doesn't change.
            var day = calendarInfo.GetDay(dtAvailabilityFrom.DateTime, true);
            calendarInfo.ActiveDay = day;
            this.CalTimeSlotsAfterActiveDayChanged(null, new AfterActiveDayChangedEventArgs(day));
            // The owners' cached time colours are cleared so backgrounds are worked out again for
            // the new date and filters.
            this.DayView.CalendarInfo.Owners.ClearTimeColourCache();
            this.DayView.Invalidate();
            // Clearing these three makes LoadDayAppointmentsForModalities treat every modality as
            // unloaded and makes GetAllAppointmentData fetch again.
            _datesLoaded.Clear();
            _mergedAppointmentsByOwner.Clear();
            _currentLoadedSPSAppointmentData = null;
            DWHelpers.ControlHelper.ClearControlsWithDispose(calendarInfo.Owners);

            calTimeSlots.AllowColumnResizing = DefaultableBoolean.True;
            calTimeSlots.ColumnScrolling = DayViewColumnScrolling.ScrollColumnToColumn;
            calendarInfo.Owners[0].Visible = false;
            // Only Key, Name, Tag and ToolTip are copied to the calendar owners; the Visible value
            // set in GetModalityOwners isn't copied.
            var _Owners = GetModalityOwners();
            foreach (var owner in _Owners)
            {
                var newOwner = calendarInfo.Owners.Add(owner.Key, owner.Name);
                newOwner.Tag = owner.Tag;
                newOwner.ToolTip = owner.ToolTip;
                // Exceptions are filled lazily per modality. The lookup is nested as modality key,
                // then scheme key, then study code key (-1 when none), giving entries with a Start
                // time.
                decimal ownerKey = decimal.Parse(owner.Key);
                if (!ScheduleExceptionsByModality.ContainsKey(ownerKey))
                    PopulateListOfScheduleExceptions(ownerKey);
                decimal scheduleScheme = GetScheduleScheme();
                if (ScheduleExceptionsByModality[ownerKey].ContainsKey(scheduleScheme))
                {
                    if (ScheduleExceptionsByModality[ownerKey][scheduleScheme].ContainsKey(GetSelectedSpsCodeKey()))
                    {
                        // Compares only the day. An exception starting at 14:00 on the picked date
                        // and a picker value of 09:30 that day both reduce to the start of that
                        // day, so the header is tinted.
                        if (ScheduleExceptionsByModality[ownerKey][scheduleScheme][GetSelectedSpsCodeKey()]
                                .Where(
                                    t =>
                                    {
                                        var day1 = t.Start;
                                        day1 = StartOfDay(day1.Date);
                                        return day1.Equals(StartOfDay(dtAvailabilityFrom.DateTime));
                                    })
                                .Count() > 0)
                        {
                            newOwner.HeaderAppearance.BackColor = Color.FromArgb(203, 169, 171);
                            newOwner.HeaderAppearance.BorderColor = Color.FromArgb(203, 169, 171);
                        }
                    }
                }
            }

            // Appointments load only after the owners exist, because
            // GetModalityKeysInAppointmentData and GetAppointmentRowsByModality look the owners up
            // by key.
            LoadDayAppointments(calendarInfo.ActiveDay.Date);
        }

        public override void ModalityTreeModalityCheckChanged(String modalityKey, bool checkState)
        {
            // Any check change rebuilds everything; the key and state passed in are not used.
            this.LoadAvailabilityOwners();
        }

        public override UltraDayView DayView
        {
            get { return calTimeSlots; }
        }

        public override UltraCalendarInfo CalendarInfo
        {
            get { return calendarInfo; }
        }

        public override decimal GetSelectedSpsCodeKey()
        {
            // -1 is the "no study selected" value that GetListOfValidModalities and the exception
            // lookup key on.
            if (this.txtSearchSpsCode.SelectedKey == null) return -1;
            return (decimal) this.txtSearchSpsCode.SelectedKey;
        }       

        public override decimal GetModalityScheduleGroupKeySelected()
        {
            // Order of precedence: a nonzero cached group key, then the combobox value, then -1
            // when nothing is selected.
            return this.lastModSchedUsedForCaching != 0 ? this.lastModSchedUsedForCaching :
                (this.cbxModalityScheduleGroup.SelectedValue == null) ? -1 : (decimal) this.cbxModalityScheduleGroup.SelectedValue;
        }

        public override void ResetData()
        {
            // After the base reset, the exception lookup is read from the datastore again so new
            // exceptions show up.
            base.ResetData();
            RISDataStore.getInstance().loadLookupTable(this._scheduleExceptionLookup);
        }
        public override void SetScheduleScheme(decimal scheduleScheme)
        {
            // Setting SelectedValue from code doesn't raise SelectionChangeCommitted, so this
            // doesn't reload the view by itself.
            this.cbxSchema.SelectedValue = scheduleScheme;
        }

        /// <summary>
        /// Does nothing until a parent container is set. Otherwise it fills the modality tree,
        /// registers SetupBackgroundColor as the day view's background hook and writes the date
        /// caption. The schedule group handler runs it again.
        /// </summary>
        private void DayViewControlLoad(object sender, EventArgs e)
        {
            if (ParentContainer != null)
            {
                ParentContainer.PopulateModalityTree();
                InitTransparantColor();
                this.tslModality.Size = new Size(toolStrip.Size.Width - 10, tslModality.Size.Height);
                EventHelper.RegisterEvent(calTimeSlots, "SetupBackgroundColor",
                                          (SetupBackgroundColorHandler)this.SetupBackgroundColor);
                // The caption here includes the day of the week; DtAvailabilityFromValueChanged
                // writes it with ToLongDateString instead.
                this.gbxRange.Text = String.Format(GUIIntercept.ApplyTranslation("Date: {0}"),
                    DateTimeUtil.AddDayOfWeekToDateFormat(dtAvailabilityFrom.DateTime));
            }
        }
        /// <summary>
        /// Picking a study limits the modality tree to modalities valid for it, reloads the view
        /// and lets the user change the patient scheme.
        /// </summary>
        private void TxtSearchSpsCodeSelectedKeyChanged(object sender, EventArgs e)
        {
            var validModalities = GetListOfValidModalities();
            ParentContainer.ModalityTree.DisplayModalities(validModalities);

            this.LoadAvailabilityOwners();
            cbxSchema.Enabled = true; 
        }

        private void BtnApplyRangeClick(object sender, EventArgs e)
        {
            LoadAvailabilityOwners();
        }

        private void BtnPreviousRangeClick(object sender, EventArgs e)
        {
            // Steps back exactly one calendar day, dropping the time part before the view reloads.
            dtAvailabilityFrom.Value = dtAvailabilityFrom.DateTime.Date.AddDays(-1);
            LoadAvailabilityOwners();
        }

        private void BtnNextRangeClick(object sender, EventArgs e)
        {
            // Same as the previous button, but one day forward.
            dtAvailabilityFrom.Value = dtAvailabilityFrom.DateTime.Date.AddDays(1);
            LoadAvailabilityOwners();
        }

        private void DtAvailabilityFromValueChanged(object sender, EventArgs e)
        {
            // Keeps the caption in step with the picker, then reloads for the new day.
            this.gbxRange.Text = String.Format(GUIIntercept.ApplyTranslation("Date: {0}"), dtAvailabilityFrom.DateTime.ToLongDateString());
            LoadAvailabilityOwners();
        }

        /// <summary>
        /// In right-to-left layouts the previous and next buttons swap their arrow images so each
        /// arrow still points the way its button moves.
        /// </summary>
        private void PnlFilterConditionsRightToLeftChanged(object sender, EventArgs e)
        {
            //Need to rearrange the images in the buttons for the culture
            if (UserPreferenceContainer.getInstance().RightToLeftSetting)
            {
                Image prevImg = btnNextRange.Image;
                btnNextRange.Image = btnPreviousRange.Image;
                btnPreviousRange.Image = prevImg;
            }

        }

        private void TslModalitySizeChanged(object sender, EventArgs e)
        {
            // Keeps the modality label 10 pixels narrower than the strip whenever the strip is
            // resized.
            tslModality.Size = new Size(toolStrip.Size.Width - 10, tslModality.Size.Height);
        }

        public override void SetSpsCodeKey(decimal spsCodeKey)
        {
            this.txtSearchSpsCode.SelectedKey = spsCodeKey;
        }

        public override decimal GetScheduleScheme()
        {
            // Scheme key used as the second level of the schedule exception lookup in
            // LoadAvailabilityOwners.
            return (decimal)cbxSchema.SelectedValue;
        }

        private void CalTimeSlotsAfterActiveDayChanged(object sender, AfterActiveDayChangedEventArgs e)
        {
            // A null argument is ignored; otherwise the day becomes active, the time slots
            // repaint and the container's toolbar names the day.
            if (e != null)
            {
                this.calendarInfo.ActiveDay = e.Day;
                this.calTimeSlots.Invalidate();
                ParentContainer.toolStripTitle.Text = DateTimeUtil.AddDayOfWeekToDateFormat(e.Day.Date);
            }
        }

        /// <summary>
        /// Handles three cases. A time slot or image gets a plain tooltip listing availability
        /// exceptions at that time. Appointment text gets a peek popup with study details, but only
        /// for users allowed to see them. Anything else removes the plain tooltip.
        /// </summary>
        private void CalTimeSlotsMouseEnterElement(object sender, UIElementEventArgs e)
        {
            if (e != null && e.Element != null)
            {
                if (sender != null)
                {
                    if (e.Element is Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement || e.Element is ImageUIElement)
                    {
                        // The tooltip is rebuilt on every entry with fixed delays: 5 s shown, 1 s
                        // before first showing, 0.5 s between reshows.
                        this._ttCalendarToolTip.Dispose();
                        this._ttCalendarToolTip = new ToolTip
                        {
                            AutoPopDelay = 5000,
                            InitialDelay = 1000,
                            ReshowDelay = 500
                        };

                        string szText = string.Empty;
                        // PrevColourExcpetionString comes from the base; when it is empty the last
                        // availability indicator description is shown instead.
                        if (this.PrevColourExcpetionString != string.Empty)
                        {
                            Point point = this.calTimeSlots.PointToClient(Control.MousePosition);
                            var owner = this.calTimeSlots.GetOwnerFromPoint(point);
                            var timeSlot = this.calTimeSlots.GetTimeSlotFromPoint(point);
                            var visibleDay = this.calTimeSlots.GetVisibleDayFromPoint(point);
                            if (owner != null && visibleDay != null && timeSlot != null)
                            {
                                StringBuilder sb = new StringBuilder();
                                // Joins the visible day's date with the slot's time of day, so the
                                // slot is compared against full exception date ranges.
                                var timeDateOfTimeslot = visibleDay.Date.Add(timeSlot.StartTime.TimeOfDay);
                                var ModalityKey = owner.Key;
                                if (ModalityKey != "")
                                {
                                    // Selects this modality's exceptions newest key first. Every
                                    // exception whose range covers the slot, both ends included,
                                    // adds one line: an 08:00–12:00 exception covers the 12:00
                                    // slot.
                                    var dr = ProcedureCodePickerCtr.mModality.MODALITY_AVAILABLE_EXCEPTION.Select(
                                        ProcedureCodePickerCtr.mModality.MODALITY_AVAILABLE_EXCEPTION.MODALITY_KEYColumn.ColumnName +
                                        " = " + ModalityKey,
                                        ProcedureCodePickerCtr.mModality.MODALITY_AVAILABLE_EXCEPTION.MODALITY_AVAIL_EXCEPTION_KEYColumn.ColumnName +
                                        " DESC");
                                    foreach (DataRow row in dr)
                                    {
                                        var mar =
                                            (Modality.MODALITY_AVAILABLE_EXCEPTIONRow)
                                            row;

                                        if (mar.FROM_DATE <= timeDateOfTimeslot && mar.TO_DATE >= timeDateOfTimeslot)
                                        {
                                            sb.AppendLine(
                                                UtilsLib.GetModalityAvailabilityExceptionString(mar, ProcedureCodePickerCtr.mModality,
                                                                                                ProcedureCodePickerCtr.mPersonResource,
                                                                                                ProcedureCodePickerCtr.mAvailabilityIndicator));
                                        }
                                    }

                                    // When no exception covers the slot an empty string is stored,
                                    // so the next entry shows LastIndicatorDesc until the string
                                    // is set again.
                                    this.PrevColourExcpetionString = sb.ToString();
                                    szText = sb.ToString();
                                }
                                else
                                {
                                    szText = PrevColourExcpetionString;
                                }
                            }
                            else
                            {
                                szText = PrevColourExcpetionString;
                            }
                        }
                        else
                        {
                            szText = LastIndicatorDesc;
                        }

                        this._ttCalendarToolTip.SetToolTip(this.calTimeSlots,
                                                            szText);
                    }
                    else if (e.Element is EditorWithTextDisplayTextUIElement)
                    {
                        // Peek details are shown only when the ShowFullStudyDetails permission is
                        // granted.
                        if (
                            AuthorizationManager.GetAuthLevel("UI.Scheduling.ModalityAvailabilityViewer.ShowFullStudyDetails",
                                                              UserContext.getInstance().userPersonKey) ==
                            AuthLevelEnum.Granted)
                        {
                            EditorWithTextDisplayTextUIElement ui = e.Element as EditorWithTextDisplayTextUIElement;
                            Appointment appointment = ui.SelectableItem as Appointment;
                            if (appointment != null)
                            {
                                // The caption comes from SetTooltipInfo. The caption colour
                                // matches the appointment bar, and its text colour is picked to
                                // contrast with it.
                                this.ultraPeekPopup1.Caption = this.SetTooltipInfo(appointment, ui);
                                this.CalTooltipItem.RefreshContent();
                                this.ultraPeekPopup1.CaptionAppearance.BackColor = appointment.barColor;
                                this.ultraPeekPopup1.CaptionAppearance.ForeColor =
                                    PeekPopupControl.ContrastColor(appointment.barColor);

                                this.ultraPeekPopup1.Show(e.Element, PeekLocation.BelowRight);
                            }
                        }
                    }
                    else
                    {
                        this._ttCalendarToolTip.RemoveAll();
                        this._ttCalendarToolTip.Dispose();
                    }
                }
            }
        }

        private void CalTimeSlots_MouseLeaveElement(object sender, UIElementEventArgs e)
        {
            // Only appointment text elements hide the peek popup; leaving time slots leaves it to
            // its auto-hide delay.
            if (e.Element is EditorWithTextDisplayTextUIElement)
            {
                this.ultraPeekPopup1.Hide();
            }
        }

        /// <summary>
        /// Fills the tooltip item's start and end times and returns the caption. Error-free
        /// appointments use SPS detail text and the element's own text. Otherwise the caption is
        /// the description of the first study key's procedure code, with the appointment's
        /// description below it.
        /// </summary>
        private string SetTooltipInfo(Appointment appointment, EditorWithTextDisplayTextUIElement ui)
        {
            string toReturn = string.Empty;
            this.CalTooltipItem.StartTime = UltraScheduleControlBase.GetFormattedAppointmentTime(appointment, false);
            this.CalTooltipItem.EndTime = UltraScheduleControlBase.GetFormattedAppointmentTime(appointment, true);
            if (appointment.ErrorLevel == 0)
            {
                CalTooltipItem.Description = AppointmentCalendarCtr.CalendarEvents_calTimeSlots_ToolTipRequested(appointment.SPS_ID);
                toReturn = ui.Text;
            }
            else
            {
                toReturn =
                    ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(appointment.StudyKeys[0]).DESCRIPTION;
                this.CalTooltipItem.Description = appointment.Description;
            }
            return toReturn;
        }

        private void CalTimeSlotsResize(object sender, EventArgs e)
        {
            // While a restore is in progress (_changed false), the position is not recorded again.
            if (this._changed)
                this._firstTimeSlotBeforeResize = this.calTimeSlots.FirstVisibleTimeSlotIndexUnverified;
        }
        private void CalTimeSlotsSizeChanged(object sender, EventArgs e)
        {
            // If the resize moved the view to an earlier slot, for example from 480 to 300, it
            // scrolls back to the recorded slot 480. The _changed flag re-enables recording once
            // the recorded index is reached.
            if (this.calTimeSlots.FirstVisibleTimeSlot.Index < this._firstTimeSlotBeforeResize)
            {
                this._changed = false;
                this.calTimeSlots.FirstVisibleTimeSlot = this.calTimeSlots.TimeSlots[this._firstTimeSlotBeforeResize];

            }

            if (this.calTimeSlots.FirstVisibleTimeSlotIndexUnverified == this._firstTimeSlotBeforeResize)
                this._changed = true;
        }
        private void CalTimeSlotsMouseMove(object sender, MouseEventArgs e)
        {
            // Resizing is switched on only while Ctrl is held and the user may change durations.
            // Even then, CalTimeSlotsBeforeAppointmentResized cancels every resize.
            if (AuthorizationManager.GetAuthLevelCurrentUser("UI.Scheduling.AllowModifyDuration") == AuthLevelEnum.Granted
                && (Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                this.calTimeSlots.AllowAppointmentResizing = true;
            }
            else
            {
                this.calTimeSlots.AllowAppointmentResizing = false;
            }

            Point point = this.calTimeSlots.PointToClient(Control.MousePosition);
            var owner = this.calTimeSlots.GetOwnerFromPoint(point);
            var timeSlot = this.calTimeSlots.GetTimeSlotFromPoint(point);
            if (timeSlot != null && owner != null)
            {
                var activeDay = this.calendarInfo.ActiveDay.Date;
                // Builds the hovered slot's full date and time on the active day and updates the
                // background colour and exception text for that owner.
                this.SetupBackgroundColor(null, owner.Key, new DateTime(activeDay.Year, activeDay.Month, activeDay.Day, timeSlot.StartTime.Hour, timeSlot.StartTime.Minute,timeSlot.StartTime.Second));
            }
        }
        private static void CalTimeSlotsBeforeAppointmentsDeleted(object sender, BeforeAppointmentsDeletedEventArgs e)
        {
            // Bookings can't be deleted from this view.
            e.Cancel = true;
        }
        private void CalTimeSlotsBeforeAppointmentsMoved(object sender, CancelableAppointmentsEventArgs e)
        {
            // Moves are cancelled and the selection cleared, so the dragged appointment isn't left
            // selected.
            e.Cancel = true;
            this.calendarInfo.SelectedAppointments.Clear();
        }
        private static void CalTimeSlotsBeforeAppointmentResized(object sender, BeforeAppointmentResizedEventArgs e)
        { 
            // Cancels every resize, including those allowed by the Ctrl check in
            // CalTimeSlotsMouseMove.
            e.Cancel = true;
        }
        private void CmsApptRightClickOpening(object sender, CancelEventArgs e)
        {
            // No menu inside a ModalityScheduleViewer form or outside an owner time slot.
            // Otherwise it records the clicked modality and time and enables the items the user
            // may use.
            if (DWHelpers.ControlHelper.FindParent(this, typeof(Form)).GetType().Name== "ModalityScheduleViewer")
            {
                e.Cancel = true;
            }
            else
            {
                Point point = this.calTimeSlots.PointToClient(Control.MousePosition);
                var owner = this.calTimeSlots.GetOwnerFromPoint(point);
                var timeSlot = this.calTimeSlots.GetTimeSlotFromPoint(point);
                if (owner == null || timeSlot == null)
                {
                    e.Cancel = true;
                }
                else
                {
                    _clickedModalityKey = decimal.Parse(owner.Key);
                    var timeOfDayOfTimeSlot = timeSlot.StartTime;
                    // Rounds the slot time to the nearest increment. With 15 minutes, 10:08 has
                    // remainder 8 > 7 and becomes 10:15, while 10:07 becomes 10:00. With 10
                    // minutes, 10:05 is not > 5 and becomes 10:00.
                    int remainder = timeOfDayOfTimeSlot.Minute%DayView.CalendarIncrementBarInterval;
                    timeOfDayOfTimeSlot = remainder > (DayView.CalendarIncrementBarInterval/2)
                                              ?
                                                  timeOfDayOfTimeSlot.AddMinutes(DayView.CalendarIncrementBarInterval -
                                                                                 remainder)
                                              :
                                                  timeOfDayOfTimeSlot.AddMinutes(-1*remainder);
                    // The clicked time takes its date from the picker, not the view, and is read
                    // by the parent's exception actions.
                    CalandarClickedTime = new DateTime(dtAvailabilityFrom.DateTime.Year,
                                                       dtAvailabilityFrom.DateTime.Month,
                                                       dtAvailabilityFrom.DateTime.Day,
                                                       timeOfDayOfTimeSlot.Hour,
                                                       timeOfDayOfTimeSlot.Minute,
                                                       timeOfDayOfTimeSlot.Second);
                    DataRow[] dr = GetAvailabltyExceptionForSelectedDate();

                    // Edit and delete apply to a single exception, so they stay disabled when zero
                    // or several exceptions match the clicked date.
                    if (dr.Length == 0 || dr.Length > 1)
                    {
                        removeModalityExceptionMenuItem.Enabled = false;
                        editModalityExceptionMenuItem.Enabled = false;
                    }
                    else
                    {
                        removeModalityExceptionMenuItem.Enabled = true;
                        // Each item's AccessibleName holds its permission name, and any level
                        // other than 0 disables the item. All four items share one permission name
                        // in the designer.
                        if (AuthorizationManager.GetAuthLevelCurrentUser(removeModalityExceptionMenuItem.AccessibleName) !=0)
                            removeModalityExceptionMenuItem.Enabled = false;

                        editModalityExceptionMenuItem.Enabled = true;
                        if (AuthorizationManager.GetAuthLevelCurrentUser(editModalityExceptionMenuItem.AccessibleName) != 0)
                            editModalityExceptionMenuItem.Enabled = false;

                    }
                    addModalityExceptionMenuItem.Enabled = true;
                    if (AuthorizationManager.GetAuthLevelCurrentUser(addModalityExceptionMenuItem.AccessibleName) != 0)
                        addModalityExceptionMenuItem.Enabled = false;

                    addEditScheduleExceptionMenuItem.Enabled = true;
                    if (AuthorizationManager.GetAuthLevelCurrentUser(addEditScheduleExceptionMenuItem.AccessibleName) != 0)
                        addEditScheduleExceptionMenuItem.Enabled = false;
                }
            }
        }

        private void CalendarInfoBeforeDisplayAppointmentDialog(object sender, DisplayAppointmentDialogEventArgs e)
        {
            // The built-in dialog never opens. The first selected appointment's SPS_ID goes to the
            // parent instead, and nothing happens with no selection.
            e.Cancel = true;
            UltraCalendarInfo cal = (UltraCalendarInfo)sender;
            if (cal.SelectedAppointments.Count == 0) return;
            ParentContainer.CallBeforeDisplayAppointmentDialog(cal.SelectedAppointments[0].SPS_ID);
        }

        /// <summary>
        /// Joins every column of the first detail row except sps_id, one value per line. It returns
        /// null when there is no dataset or no row.
        /// </summary>
        private static String CalTimeSlotsToolTipRequested(decimal spsId)
        {
            var ds = RISDataStore.getInstance().getExtendedSPSDetails(spsId);
            String sToolTip = null;
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i <= ds.Tables[0].Columns.Count - 1; i++)
                {
                    if (ds.Tables[0].Columns[i].ToString() != "sps_id")
                    {
                        sToolTip += ds.Tables[0].Rows[0][i] + "\r\n";
                    }
                } 
            }
            return sToolTip;
        }

        private static void CalTimeSlotsMouseLeave(object sender, EventArgs e)
        {

        }

        // Load fresh data from DB or store
        private void LoadDayAppointments(DateTime dateTime)
        {
            // Clears the owners' time colour cache before appointments are added, so backgrounds
            // are worked out again.
            DayView.CalendarInfo.Owners.ClearTimeColourCache();

            IEnumerable<decimal> modalities =
                    ParentContainer.ModalityTree.GetAllActiveModalities().Select(p => decimal.Parse(p));
           
            // With no active modalities nothing is loaded, and appointments already in the
            // calendar stay.
            if(modalities.Count() >0)
                LoadDayAppointmentsForModalities(dateTime, modalities.ToList());
        }
        // This is called when the dateTime selected is changed, or the filters are changed
        private void LoadDayAppointmentsForModalities(DateTime dateTime, List<decimal> modalityList)
        {
            Cursor cc = Cursor.Current;
            // The wait cursor is restored in the finally block even when loading throws.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                DataTable dt;
                ArrayList modalityKeysInSchedule;
                // A null list loads the booking summary and data for all modalities.
                // LoadDayAppointments always passes a list.
                if (null == modalityList)
                {
                    RISDataStore.getInstance().LoadSPSBookingSummary(dateTime);
                    dt = this.GetAllAppointmentData(dateTime, null);
                    modalityKeysInSchedule = this.GetModalityKeysInAppointmentData(dt);
                    
                   
                }
                else
                {
                    RISDataStore.getInstance().LoadSPSBookingSummary(dateTime, modalityList);
                    dt = this.GetAllAppointmentData(dateTime, modalityList);
                    modalityKeysInSchedule = this.GetModalityKeysInAppointmentData(dt);
                    
                }

                if (dt != null)
                    Logger.Log(101585,
                               @"LoadApts_LoadDayImp - after LoadApts_GetAllAppointmentData() table row count: " +
                               dt.Rows.Count);
                else
                    Logger.Log(101585, @"LoadApts_LoadDayImp - after LoadApts_GetAllAppointmentData() table is null");

                SPSList ds = new SPSList();
                SPSList dsBooked = new SPSList();


                string scheduledStudyDesc =
                   ConvertFromStringtoIndexForStringFormat(GUIConfiguration.getInstance().ScheduledStudyDescription);

                // SPS IDs of live rows only; the cast expects the table's rows to be VWSPSLIST
                // rows.
                decimal[] draSpsIds = dt.AsEnumerable()
                    .Where(s => s.RowState != DataRowState.Deleted && s.RowState != DataRowState.Detached)
                    .Cast<SPSList.VWSPSLISTRow>().Select(s => s.SPS_ID).ToArray();

                GetAllAppointmentsDescription(draSpsIds);
           
                if (modalityKeysInSchedule != null)
                    Logger.Log(101585,
                               "LoadApts_LoadDayImp() - Before modality foreach loop. Modality Count = " +
                               modalityKeysInSchedule.Count);
                else
                {
                    Logger.Log(101585, "LoadApts_LoadDayImp() - Before modality foreach loop. Modality Count is null");
                    return;
                }
                foreach (string mod in modalityKeysInSchedule)
                {
                    Logger.Log(101585,
                               "LoadApts_LoadDayImp() - Adding appointments for modality: " + mod);

                    // Modalities already filled for this day are skipped, so repeated loads don't
                    // add duplicates.
                    if (_datesLoaded.Contains(dateTime.Ticks.ToString() + mod))
                    {
                        Logger.Log(101585,
                                   "LoadApts_LoadDayImp() - already loaded the day information for that dateTime");
                    }
                    else
                    {
                        var rows = GetAppointmentRowsByModality(dt, mod);
                        if (rows != null)
                        {
                            Logger.Log(101585,
                                       "LoadApts_LoadDayImp() - rows count: " + rows.Length);
                            foreach (DataRow row in rows)
                            {
                                Logger.Log(101585,
                                           "LoadApts_LoadDayImp() - in foreach on datarows (not OneToN)");
                                DateTime startTime = (DateTime)row[DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName];
                                // Keeps rows starting on the shown day or the day before. For the
                                // 5th, a row starting on the 4th at 23:30 is kept and a row from
                                // the 3rd is skipped.
                                if (!(startTime.Date == dateTime.Date ||
                                      startTime.Date == dateTime.Date.AddDays(-1)))
                                {
                                    Logger.Log(101585,
                                               "LoadApts_LoadDayImp() - tested the start day vs the datetime, calling continue...");
                                    continue;
                                }

                                // The end time is worked out from the start time and the row's
                                // duration value by the base's CalculateEndTime.
                                DateTime endTime = CalculateEndTime(startTime,
                                                                    row[DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName]);

                                decimal reqId = (decimal)row[DSDetails.SPSDetail.REQUESTED_PROCEDURE.REQUESTED_PROCEDURE_IDColumn.ColumnName];

                                string Description = GetAppointmentDescription(startTime, endTime, row);
                                // The bar colour is chosen from the description text, so merged
                                // and single bookings can differ in colour.
                                Color color = GetAppointmentColorBasedOnDesc(Description);
                                decimal spsID = (decimal)row[ds.VWSPSLIST.SPS_IDColumn.ColumnName];
                                // A booking loaded through another path is not added a second
                                // time.
                                if (!SearchSPSIDInCalendar(spsID))
                                {
                                    AddAppointment(startTime, endTime,row[DSDetails.Modality.MODALITY.MODALITY_KEYColumn.ColumnName].ToString(), color,
                                                   Description, "", reqId,spsID);

                                    // Remembers bookings that cross midnight into or out of the
                                    // shown day.
                                    if (startTime.Date == dateTime.Date.AddDays(-1) || endTime.Date == dateTime.Date.AddDays(1))
                                    {
                                        this._listOfAptsThatStartedYesterday.Add(spsID);
                                    }
                                }
                            }
                            // The day is marked only when rows were returned. A modality with no
                            // rows (null in merged mode) is tried again on the next load.
                            _datesLoaded.Add(dateTime.Ticks.ToString() + mod);
                        }
                    }
                }

            }
            finally
            {
                Cursor.Current = cc;
            }
        }

        private void AddAppointment(DateTime start, DateTime end, string ownerKey, Color color, string desc,
                                    string subj, decimal reqId, decimal spsId)
        {
            try
            {
                // Sorting is suspended while adding and always resumed in finally, even if the add
                // throws.
                this.calendarInfo.Appointments.SuspendSort();
                Appointment appointment = new Appointment(start, end)
                {
                    OwnerKey = ownerKey,
                    BarColor = color,
                    Description = GetAppointmentDescription(desc, spsId),
                    Subject = subj,
                    Tag = reqId
                };

                // SPS_ID is set only in detail mode and for a real ID; merged blocks keep the
                // appointment's default SPS_ID.
                if (this.ParentContainer.ShowDetails)
                {
                    if (spsId != -1)
                    {
                        appointment.SPS_ID = spsId;
                    }
                }

                if (!this.calendarInfo.Appointments.Contains(appointment))
                {
                    this.calendarInfo.Appointments.Add(appointment);
                }
            }
            finally
            {
                this.calendarInfo.Appointments.ResumeSort();
            }
        }

        /// <summary>
        /// In merged mode the modality must already be an owner, and rows are merged over the full
        /// date range; it returns null when the owner is missing or no rows match. In detail mode
        /// every row for the modality is returned as it is.
        /// </summary>
        private DataRow[] GetAppointmentRowsByModality(DataTable dt, String strModalityKey)
        {
            DataRow[] dataRows = null;
            if (!ParentContainer.ShowDetails)
            {
                String modalityKey = (this.calendarInfo.Owners.IndexOf(strModalityKey) != -1)
                    ? strModalityKey
                    : string.Empty;
                if (modalityKey != String.Empty)
                {
                    dataRows = GetMergedAppointmentsByOwner(dt, strModalityKey, DateTime.MinValue, DateTime.MaxValue);
                }
            }
            else
            {
                List<DataRow> rows = new List<DataRow>();
                foreach (DataRow row in dt.Select(DSDetails.Modality.MODALITY.MODALITY_KEYColumn.ColumnName + " = " + strModalityKey))
                {
                    rows.Add(row);
                }

                dataRows = rows.ToArray();

            }
            return dataRows;
        }

        /// <summary>
        /// Sorts a modality's rows by start and folds overlapping bookings into blocks. Block 09:00
        /// for 30 min, then 09:20 for 20 min, ends at 09:40, so the block's duration becomes 40 and
        /// it reads "2 appointments.". A row at 09:45 starts a new block. Rows whose description
        /// starts with "NA" never merge.
        /// </summary>
        private DataRow[] GetMergedAppointmentsByOwner(DataTable dt, String modalityKey, DateTime start,
                                                               DateTime end)
        {
            dt = GetApptsByModality(dt, modalityKey);

            // The dates are written in invariant format and the table locale is switched to
            // invariant, so the date literals in Select parse the same way in every culture. The
            // original locale is restored in finally.
            string startTimeString = start.ToString(CultureInfo.InvariantCulture);
            string endTimeString = end.ToString(CultureInfo.InvariantCulture);

            CultureInfo orgLocale = dt.Locale;
            bool changeLocale = true;
            if (dt.Locale.Equals(CultureInfo.InvariantCulture))
            {
                changeLocale = false;
            }

            DataRow[] foundRows;
            try
            {
                if (changeLocale)
                {
                    dt.Locale = CultureInfo.InvariantCulture;
                }

                string expression = $"start_datetime >= '{startTimeString}' and start_datetime <= '{endTimeString}'";
                foundRows = dt.Select(expression, "start_datetime");
            }
            finally
            {
                if (changeLocale)
                {
                    dt.Locale = orgLocale;
                }
            }

            if (foundRows.Length == 0)
            {
                return null;
            }


            // Matches are copied into a cloned table, so the description and duration edits below
            // don't change the cached per-modality table.
            DataTable createNewTable = dt.Clone();
           
            foreach (DataRow foundRow in foundRows)
            {
                createNewTable.LoadDataRow(foundRow.ItemArray, false);
            }


            foundRows = createNewTable.Select();

            List<DataRow> draMergedAptsByOwner = new List<DataRow>();


            // The first block is labelled "1 appointment." unless its description starts with
            // "NA".
            var descString = foundRows[0][DSDetails.SPSDetail.SPS.DESCRIPTIONColumn.ColumnName].ToString();
            if (!descString.StartsWith("NA"))
                foundRows[0][DSDetails.SPSDetail.SPS.DESCRIPTIONColumn.ColumnName] = GUIIntercept.ApplyTranslation("1 appointment.");

            draMergedAptsByOwner.Add(foundRows[0]);

            for (var i = 1; i < foundRows.Length; i++)
            {
                DateTime startTime = (DateTime)draMergedAptsByOwner[draMergedAptsByOwner.Count - 1][DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName];

                // When the current block has no duration, its end is unknown, so the row starts a
                // new block without merging.
                if (draMergedAptsByOwner[draMergedAptsByOwner.Count - 1][DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName] == DBNull.Value)
                {
                    draMergedAptsByOwner.Add(foundRows[i]);
                    continue;
                }

                Double duration =
                    (Double)(decimal)draMergedAptsByOwner[draMergedAptsByOwner.Count - 1][DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName];
                DateTime endTime =
                    ((DateTime)draMergedAptsByOwner[draMergedAptsByOwner.Count - 1][DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName]).AddMinutes(duration);

                // When this row's duration is null, the current block's duration is used to work
                // out the row's end.
                if (foundRows[i][DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName] != DBNull.Value)
                    duration = (Double)(decimal) foundRows[i][DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName];

                DateTime endTimeForNextRow =  
                    ((DateTime)foundRows[i][DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName]).AddMinutes(duration);

                DateTime newStartTime = (DateTime)foundRows[i][DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName];

                var dbDescriptionOfPreviousRow = draMergedAptsByOwner[draMergedAptsByOwner.Count - 1]["DESCRIPTION"].ToString();
                var dbDescriptionOfRowToCheck = foundRows[i]["DESCRIPTION"].ToString();

                // Touching bookings merge: a row starting at 09:30 joins a block ending at 09:30,
                // because only a start after the end breaks the block.
                if (!dbDescriptionOfPreviousRow.StartsWith("NA") && 
                    !dbDescriptionOfRowToCheck.StartsWith("NA") &&
                    !(newStartTime.CompareTo(endTime) > 0))
                {
                    // The duration grows only when the new row ends later, and it is measured from
                    // the block's start, so a row lying inside the block leaves it unchanged.
                    if (endTimeForNextRow.CompareTo(endTime) > 0)
                        draMergedAptsByOwner[draMergedAptsByOwner.Count - 1][DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName] =
                            endTimeForNextRow.Subtract(startTime).TotalMinutes;

                    string[] arr = dbDescriptionOfPreviousRow.Split(' ');
                    int numApts;
                    // The count is read from the first word of the block's description: "3
                    // appointments." gives 3 and becomes 4. If the first word is not a number, the
                    // count becomes 2.
                    if (arr.Length > 0 && int.TryParse(arr[0], out numApts))
                    {
                        if (!foundRows[i]["DESCRIPTION"].ToString().StartsWith("NA"))
                        {
                            numApts++;
                        }
                    }
                    else
                    {
                        numApts = 2;
                    }
                    var appt = GUIIntercept.ApplyTranslation("{0} appointments.");
                    dbDescriptionOfPreviousRow = String.Format(appt, numApts);

                    draMergedAptsByOwner[draMergedAptsByOwner.Count - 1]["DESCRIPTION"] = dbDescriptionOfPreviousRow;

                }
                else
                {
                    var dbDescriptionOfOptToAdd = foundRows[i]["DESCRIPTION"].ToString();
                    // A new block is relabelled "1 appointment." unless its description starts
                    // with "NA" or "Booked", which are kept as they are.
                    if (!dbDescriptionOfOptToAdd.StartsWith("NA") && !dbDescriptionOfOptToAdd.StartsWith("Booked"))
                    {
                        foundRows[i]["DESCRIPTION"] = GUIIntercept.ApplyTranslation("1 appointment.");
                    }

                    draMergedAptsByOwner.Add(foundRows[i]);
                }
            }

            return draMergedAptsByOwner.ToArray();
        }

        private DataTable GetApptsByModality(DataTable dt, String modality)
        {
            // Returns the cached copy for this modality when the source table is the same
            // reference as last time.
            if (_prevAppointmentDataForMergedAptByOwner == dt &&
                _aptDataByModalityForMergedAptByOwner != null &&
                _aptDataByModalityForMergedAptByOwner.ContainsKey(modality))
            {
                return _aptDataByModalityForMergedAptByOwner[modality];
            }

            if (_prevAppointmentDataForMergedAptByOwner != dt)
            {
                _aptDataByModalityForMergedAptByOwner = new Dictionary<string, DataTable>();
                _prevAppointmentDataForMergedAptByOwner = dt;
            }

            // Copies the modality's rows into a clone, so merging never edits the shared source
            // table.
            DataTable newTable = dt.Clone();
            foreach (DataRow dataRow in dt.Select("MODALITY_KEY = " + modality))
            {
                newTable.LoadDataRow(dataRow.ItemArray, false);
            }

            dt = newTable;
            if (_aptDataByModalityForMergedAptByOwner != null)
                _aptDataByModalityForMergedAptByOwner[modality] = dt;

            return dt;
        }

        /// <summary>
        /// Same day with a modality list not yet covered: the cached table is reused only when its
        /// ExtendedProperties "ModalityList" entry is this exact list object; otherwise it fetches
        /// and adds the keys. A new day, or a list already covered, clears the known keys, records
        /// the day and fetches. The result's locale is set to invariant.
        /// </summary>
        private DataTable GetAllAppointmentData(DateTime dateTime, List<decimal> modalityList)
        {
            DataTable toReturn;
            bool containsAllModalityKeyInList = true;
            // A null or empty list counts as "not covered", so it never reuses data on the
            // strength of the stored keys.
            if (modalityList == null || modalityList.Count == 0)
            {
                containsAllModalityKeyInList = false;
            }
            else
            {
                foreach (decimal modality in modalityList)
                {
                    if (!this._listofModalitiesofCurrentLoadedSpsData.Contains(modality))
                    {
                        containsAllModalityKeyInList = false;
                        break;
                    }
                }
            }
            if (CalendarView.StartOfDay(dateTime).CompareTo(_dateofCurrentLoadedSpsData) == 0 &&
                !containsAllModalityKeyInList)
            {
                if (this._currentLoadedSPSAppointmentData == null ||
                    !(this._currentLoadedSPSAppointmentData.ExtendedProperties["ModalityList"] == modalityList))
                {
                    // We do not have it cached, we need to pull it down
                    if (modalityList == null || modalityList.Count == 0)
                    {
                        toReturn = GetSPSListsThreaded(dateTime);

                    }
                    else
                    {
                        // Adds only keys not already known; order doesn't matter because the list
                        // is used only through Contains.
                        for (int i = modalityList.Count - 1; i >= 0; i--)
                        {
                            if (!this._listofModalitiesofCurrentLoadedSpsData.Contains(modalityList[i]))
                            {
                                this._listofModalitiesofCurrentLoadedSpsData.Add(modalityList[i]);
                            }
                        }
                        toReturn = GetSPSListsThreaded(dateTime, modalityList);
                    }
                    this._currentLoadedSPSAppointmentData = toReturn;
                }
                else
                {
                    // The data we were trying to pull is already chached, so use it
                    toReturn = this._currentLoadedSPSAppointmentData;
                }
            }
            else // We are pulling a new date so we need to clear the SPS cache
            {
                this._listofModalitiesofCurrentLoadedSpsData.Clear();
                if (modalityList != null && modalityList.Count > 0)
                {
                    for (int i = modalityList.Count - 1; i >= 0; i--)
                    {
                        if (!this._listofModalitiesofCurrentLoadedSpsData.Contains(modalityList[i]))
                        {
                            this._listofModalitiesofCurrentLoadedSpsData.Add(modalityList[i]);
                        }
                    }
                }

                this._dateofCurrentLoadedSpsData = CalendarView.StartOfDay(dateTime);
                if (modalityList == null || modalityList.Count == 0)
                {
                    toReturn = GetSPSListsThreaded(dateTime);
                }
                else
                {
                    toReturn = GetSPSListsThreaded(dateTime, modalityList);
                }

                this._currentLoadedSPSAppointmentData = toReturn;
            }

            toReturn.Locale = CultureInfo.InvariantCulture;
            return toReturn;
        }

        private static DataTable GetSPSListsThreaded(DateTime dateTime)
        {
            return GetSPSListsThreaded(dateTime, null);
        }

        /// <summary>
        /// Wraps GetOurSPSList with logging of the list size and the row count.
        /// </summary>
        private static DataTable GetSPSListsThreaded(DateTime dateTime, List<decimal> modalityList)
        {
            if(modalityList !=null)
                Logger.Log(101585,
                       String.Format("GetSPSListsThreaded({0}, ModalityList[{1}])", dateTime, modalityList.Count));

            DataTable dataTable = GetOurSPSList(dateTime, modalityList);
            if (dataTable != null)
            {
                string info = "GetSPSListsThreaded() - After the call to LoadApts_OurGetSPSList()." + Environment.NewLine +
                              "number of results: " + dataTable.Rows.Count;
                Logger.Log(101585, info);
            }
            return dataTable;
        }

        /// <summary>
        /// You must reference the result by its column names throughout, e.g.,
        /// don't do something like dataRow[12] as the structure of this dataset
        /// is subject to change.
        /// </summary>
        private static DataTable GetOurSPSList(DateTime dateTime, List<decimal> modalityList)
        {
            // Passes the day and the list straight to the datastore's SPS list cache; a null list
            // is passed on as null.
            Logger.Log(101585,
                       "LoadApts_OurGetSPSList(" + dateTime + ", ...)");
            DataTable dataTable = RISDataStore.getInstance().getSPSListFromCache(dateTime, modalityList);
            if (dataTable != null)
            {
                string info = "LoadApts_OurGetSPSList() - After the call to getSPSListFromCache()." + Environment.NewLine +
                              "number of results: " + dataTable.Rows.Count;
                Logger.Log(101585, info);
            }
            return dataTable;
        }

        /// <summary>
        /// Collects the distinct modality keys, as strings, of live rows whose owner exists and is
        /// visible, in order of first appearance. It returns an empty list, never null.
        /// </summary>
        private ArrayList GetModalityKeysInAppointmentData(DataTable dataTable)
        {
            ArrayList modalityKeyArrayList = new ArrayList();

            if (dataTable != null)
                Logger.Log(101585,
                           "LoadApts_GetModalityKeysInAptData - row count: " + dataTable.Rows.Count);
            else
                Logger.Log(101585, "LoadApts_GetModalityKeysInAptData - dt is null");

            if (dataTable != null)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    if (row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted)
                    {
                        Logger.Log(101585,
                                   "LoadApts_GetModalityKeysInAptData - Detached or deleted row, continue...");
                        continue;
                    }

                    String modalityKey = row[DSDetails.Modality.MODALITY.MODALITY_KEYColumn.ColumnName].ToString();
                    int ownerIndex = this.calendarInfo.Owners.IndexOf(modalityKey);
                    if (ownerIndex > -1)
                    {
                        if (this.calendarInfo.Owners[ownerIndex].Visible)
                        {
                            string infoString;
                            if (ownerIndex == -1)
                            {
                                infoString = String.Format("LoadApts_GetModalityKeysInAptData() - The owner {0} does not exist in the owner collection", modalityKey);
                            }
                            else
                            {
                                infoString = String.Format("LoadApts_GetModalityKeysInAptData() - The owner {0} is not visible", modalityKey);
                            }

                            Logger.Log(101585, infoString);
                            if (modalityKeyArrayList.IndexOf(modalityKey) == -1)
                            {
                                modalityKeyArrayList.Add(
                              row[DSDetails.Modality.MODALITY.MODALITY_KEYColumn.ColumnName].ToString());
                            }
                        }

                    }
                }
            }
            Logger.Log(101585,
                       "LoadApts_GetModalityKeysInAptData - modality count: " + modalityKeyArrayList.Count);
            return modalityKeyArrayList;
        }

        // If it is in the calendar, we don't want to load it twice.
        // This can happen because we will load all spsids up to the day before, and the current day.
        // So if the appointment starts the day before and ends the current day, it will be loaded once in the set and once in the loop
        private bool SearchSPSIDInCalendar(decimal spsId)
        {
            try
            {
                // Linear scan over every appointment, with sorting suspended during the walk and
                // resumed in finally.
                this.calendarInfo.Appointments.SuspendSort();
                foreach (Appointment a in this.calendarInfo.Appointments.All) 
                    if (a.SPS_ID == spsId) 
                        return true;

                return false;
            }
            finally
            {
                this.calendarInfo.Appointments.ResumeSort();
            }
        }

        private void AddModalityExceptionMenuItemClick(object sender, EventArgs e)
        {
            // The parent reads ClickedModalityKey and CalandarClickedTime, both set when the menu
            // opened.
            ParentContainer.CallAddModalityExceptionMenuItem();
        }

        private void RemoveModalityExceptionMenuItemClick(object sender, EventArgs e)
        {
            ParentContainer.CallRemoveModalityExceptionMenuItem();
        }

        private void EditModalityExceptionMenuItemClick(object sender, EventArgs e)
        {
            ParentContainer.CallEditModalityExceptionMenuItem();
        }

        /// <summary>
        /// Builds an owner for each active tree modality whose lookup row is both ACTIVE and
        /// ALLOW_SCHEDULING "Y". Name and tooltip come from GetModalityDisplayName, and the tag
        /// holds the modality type code.
        /// </summary>
        private IEnumerable<Owner> GetModalityOwners()
        {
            List<Owner> list = new List<Owner>();
            Modality mDs = new Modality();
            mDs = (Modality)RISDataStore.getInstance().getLookupTable(mDs.DataSetName);
            foreach (string modKeyStr in ParentContainer.ModalityTree.GetAllActiveModalities())
            {
                Modality.MODALITYRow mDr = mDs.MODALITY.FindByMODALITY_KEY(decimal.Parse(
                    modKeyStr));
                if (mDr.ACTIVE == "Y" && mDr.ALLOW_SCHEDULING == "Y")
                {
                    var owner = new Owner(mDr.MODALITY_KEY.ToString())
                    {
                        ToolTip = GetModalityDisplayName(mDr, out string dispName),
                        Name = dispName,
                        Tag = mDr.MODALITY_TYPE_CODE,
                        Visible = false
                    };
                    list.Add(owner);
                }
            }
            return list;
        }

        /// <summary>
        /// The display name has three lines: "CODE - TYPE", then the first half of the location
        /// codes, then the rest. Three locations A, B, C give a middle index of 2, so the lines
        /// read "A, B" and "C". With no locations both lines are empty.
        /// </summary>
        private static string GetModalityDisplayName(Modality.MODALITYRow mDr, out String dispName)
        {
            OrganizationStructure.ORG_STRUCTURERow[] locationRows = ModalityLocation.GetOrgDataRows(mDr.ORG_STRUCTURE_KEY);

            // Assign to two lines for now.
            var middleIndex = (int)Math.Ceiling(locationRows.Length / 2d);

            dispName = mDr.CODE.Trim() + " - " + mDr.MODALITY_TYPE_CODE + "\n";

            for (int i = 0; i < middleIndex; i++)
            {
                if (i != 0)
                {
                    dispName += ", ";
                }
                dispName += locationRows[i].CODE.Trim();
            }

            dispName += "\n";

            for (int i = middleIndex; i < locationRows.Length; i++)
            {
                if (i != middleIndex)
                {
                    dispName += ", ";
                }
                dispName += locationRows[i].CODE.Trim();
            }


            string toolTip = "Modality: {0}, Type: {1}\nLocation:";
            toolTip = GUIIntercept.ApplyTranslation(toolTip);
            // The tooltip follows the same halves as the name, but uses location descriptions and
            // the translated prefix with the modality description and type.
            toolTip = String.Format(toolTip, mDr.DESCRIPTION.Trim(), mDr.MODALITY_TYPE_CODE) + " ";


            for (int i = 0; i < middleIndex; i++)
            {
                if (i != 0)
                {
                    toolTip += ", ";
                }
                toolTip += locationRows[i].DESCRIPTION.Trim();
            }

            // The newline plus spaces indents the second half of the locations under the first.
            toolTip += "\n               ";


            for (int i = middleIndex; i < locationRows.Length; i++)
            {
                if (i != middleIndex)
                {
                    toolTip += ", ";
                }
                toolTip += locationRows[i].DESCRIPTION.Trim();
            }


            return toolTip;
        }


        private void TxtSearchSpsCodeTextChanged(object sender, EventArgs e)
        {
            // Only an emptied box resets: the scheme is disabled, the study key cleared, the full
            // modality tree restored and the view reloaded.
            if (string.IsNullOrEmpty(this.txtSearchSpsCode.Text))
            {
                this.cbxSchema.Enabled = false;
                this.txtSearchSpsCode.SelectedKey = null;
                ParentContainer.PopulateModalityTree();
                GetListOfValidModalities();

                this.LoadAvailabilityOwners();
            }
        }

        private void AddEditScheduleExceptionMenuItemClick(object sender, EventArgs e)
        {
            ParentContainer.CallAddEditScheduleExceptionMenuItem();
        }

        private void cbxSchema_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // A new patient scheme changes which exceptions tint the headers, so the owners are
            // rebuilt.
            LoadAvailabilityOwners();
        }

        public void cbxModalityScheduleGroup_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (availabilityViewControlLogger.IsDebugEnabled) availabilityViewControlLogger.Debug($"User changed value in comboBox: Modality Schecule Group Key selected is: {(decimal)this.cbxModalityScheduleGroup.SelectedValue}");

            // Caches the new group first, because the tree reset and reload read it through
            // GetModalityScheduleGroupKeySelected.
            this.lastModSchedUsedForCaching = (decimal) this.cbxModalityScheduleGroup.SelectedValue;

            ParentContainer.resetModalityTree();
            // Reruns the load handler so the tree is filled again for the new group before the
            // owners are rebuilt.
            DayViewControlLoad(sender, e);

            this.LoadAvailabilityOwners();
        }

        public void ResetAppointmentDescriptionForScheduleViewer()
        {

            // Clears both description caches, so the next load fetches SPS details for the
            // schedule viewer again.
            this.mAppointmentDescForSchedulerView.Clear();
            this.mdsAllSPSDetailsForDayView.Clear();
           
        }

        private string GetAppointmentDescription(string sDesc, decimal spsId)
        {
            string description = sDesc;
            // Used only inside a ModalityScheduleViewer form. It returns the cached text per SPS
            // ID, or else joins all of the detail row's values with spaces. The result is cached
            // even when empty because no row matched.
            if (DWHelpers.ControlHelper.FindParent(this, typeof(Form)).GetType().Name == "ModalityScheduleViewer")
            {
                if (this.mAppointmentDescForSchedulerView.ContainsKey(spsId))
                {
                    description = this.mAppointmentDescForSchedulerView[spsId];
                }
                else
                {

                    string desc = string.Empty;

                    DataRow[] draSpsDetails = this.mdsAllSPSDetailsForDayView.Tables[0].Select("SPS_ID = " + spsId.ToString());

                    if (draSpsDetails != null && draSpsDetails.Length != 0)
                    {
                        for (int i = 0; i <= this.mdsAllSPSDetailsForDayView.Tables[0].Columns.Count - 1; i++)
                        {
                            if (!string.Equals(this.mdsAllSPSDetailsForDayView.Tables[0].Columns[i].ColumnName, "SPS_ID", StringComparison.OrdinalIgnoreCase))
                            {
                                desc += draSpsDetails[0][i] + " ";
                            }
                        }
                    }
                    description = desc;
                    this.mAppointmentDescForSchedulerView.Add(spsId, description);
                }
            }
            return description;
        }

        private void GetAllAppointmentsDescription(decimal[] spsIds)
        {
            if (DWHelpers.ControlHelper.FindParent(this, typeof(Form)).GetType().Name == "ModalityScheduleViewer")
            {
                // Fetches only while the details table is missing or empty, so after the first day
                // it isn't fetched again until ResetAppointmentDescriptionForScheduleViewer clears
                // it.
                if (this.mdsAllSPSDetailsForDayView.Tables.Count == 0 || this.mdsAllSPSDetailsForDayView.Tables[0].Rows.Count == 0)
                {
                    this.mdsAllSPSDetailsForDayView = RISDataStore.getInstance().getAllSPSDetailsForDayView(spsIds);
                }
            }
        }

        /// <summary>
        /// Event handler that the CalTimeSlots object triggers for the BeforeAppointmentToolTipDisplayed event.  Cancels the event, so none of the listeners run; otherwise, the existing appointment tool tip stuff can run and cause errors within this datawindow.
        /// </summary>
        private void CalTimeSlots_BeforeAppointmentToolTipDisplayed(object sender, BeforeAppointmentToolTipDisplayedEventArgs e)
        {
            e.Cancel = true;
        }

        #region IrisControlTemplate.DayViewControl

        /// <summary>
        /// FOR INTERNAL USE ONLY.
        /// Change the schedule modality schedule group parameter from outside of the context of this class.  
        /// Note that this will change the combobox display selection, but will not force its event to fire.
        /// </summary>
        public override void ChangeCbxModSchedGroup(decimal modalitySchedGroup)
        {
            this.cbxModalityScheduleGroup.SelectedValue = modalitySchedGroup;
            // Also updates the cached key, because a nonzero cached value wins over the combobox
            // in GetModalityScheduleGroupKeySelected.
            this.lastModSchedUsedForCaching = modalitySchedGroup;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Disposes the components container, and with it the context menu, calendar info,
            // calendar look, tooltip and autocomplete manager created with it.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a filter group box above a calendar panel, a day view with one-minute
        /// slots grouped as owner within date, the exception context menu whose items all share one
        /// permission name, and the event wiring used by the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.pnlCalendar = new Panel();
            this.toolStrip = new ToolStrip();
            this.cmsApptRightClick = new ContextMenuStrip(this.components);
            this.tslModality = new ToolStripLabel();
            this.calTimeSlots = new UltraDayView();
            this.calendarInfo = new UltraCalendarInfo(this.components);
            this.availabilityCalendarLook = new UltraCalendarLook(this.components);
            this.dtAvailabilityFrom = new VelnetoDateTimePicker();
            this.btnApplyRange = new Button();
            this.btnNextRange = new Button();
            this.txtSearchSpsCode = new TextBoxSearch();
            this.lblSearchSpsCode = new Label();
            this.lblDateFrom = new Label();
            this.lblSchema = new Label();
            this.lblModalityScheduleGroup = new Label();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.ultraPeekPopup1 = new PeekPopupControl(this);
            this.btnPreviousRange = new Button();
            this.cbxSchema = new Combobox();
            this.cbxModalityScheduleGroup = new Combobox();
            this.pnlFilterConditions = new Panel();
            this.gbxRange = new GroupBox();
            this.lblStudy = new Label();
            this.ttAvailability = new ToolTip(this.components);
            this.autoCompleteManager1 = new Skybound.AutoComplete.AutoCompleteManager(this.components);
            this.pnlCalendar.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.cmsApptRightClick.SuspendLayout();
            this.addModalityExceptionMenuItem = new ToolStripMenuItem();
            this.editModalityExceptionMenuItem = new ToolStripMenuItem();
            this.addEditScheduleExceptionMenuItem = new ToolStripMenuItem();
            this.removeModalityExceptionMenuItem = new ToolStripMenuItem();
            ((ISupportInitialize)(this.calTimeSlots)).BeginInit();
            this.pnlFilterConditions.SuspendLayout();
            this.gbxRange.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlCalendar
            // 
            this.pnlCalendar.Controls.Add(this.toolStrip);
            this.pnlCalendar.Controls.Add(this.calTimeSlots);
            this.pnlCalendar.Dock = DockStyle.Fill;
            this.pnlCalendar.Location = new Point(3, 3);
            this.pnlCalendar.Name = "pnlCalendar";
            this.pnlCalendar.Size = new Size(851, 484);
            this.pnlCalendar.TabIndex = 2;
            // 
            // toolStrip
            // 
            this.toolStrip.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.toolStrip.AutoSize = false;
            this.toolStrip.CanOverflow = false;
            this.toolStrip.Dock = DockStyle.None;
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] { this.tslModality });
            this.toolStrip.Location = new Point(52, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(781, 16);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "Modality";
            this.toolStrip.SizeChanged += new EventHandler(this.TslModalitySizeChanged);
            // 
            // ultraPeekPopup1
            // 
            this.ultraPeekPopup1.Caption = null;
            appearance4.BackColor = Color.DimGray;
            appearance4.FontData.SizeInPoints = 12F;
            appearance4.ForeColor = Color.White;
            this.ultraPeekPopup1.CaptionAppearance = appearance4;
            this.ultraPeekPopup1.UseAppStyling = false;
            // 
            // tslModality
            // 
            this.tslModality.AutoSize = false;
            this.tslModality.Name = "tslModality";
            this.tslModality.Size = new Size(780, 13);
            // 
            // cmsApptRightClick
            // 
            this.cmsApptRightClick.Items.AddRange(new ToolStripItem[] {
                this.addEditScheduleExceptionMenuItem,
                this.addModalityExceptionMenuItem,
                this.removeModalityExceptionMenuItem,
                this.editModalityExceptionMenuItem});
            this.cmsApptRightClick.Name = "contextMenuStrip1";
            this.cmsApptRightClick.Size = new Size(189, 136);
            this.cmsApptRightClick.Opening += new CancelEventHandler(this.CmsApptRightClickOpening);
            // 
            // addEditScheduleExceptionMenuItem
            // 
            this.addEditScheduleExceptionMenuItem.AccessibleName = "UI.Misc.AvailabilityExceptions.Modify";
            this.addEditScheduleExceptionMenuItem.Name = "addEditScheduleExceptionMenuItem";
            this.addEditScheduleExceptionMenuItem.Size = new Size(188, 22);
            this.addEditScheduleExceptionMenuItem.Text = "Add/Edit Daily Availability Exception";
            this.addEditScheduleExceptionMenuItem.Click += new EventHandler(this.AddEditScheduleExceptionMenuItemClick);
            // 
            // addModalityExceptionMenuItem
            // 
            this.addModalityExceptionMenuItem.AccessibleName = "UI.Misc.AvailabilityExceptions.Modify";
            this.addModalityExceptionMenuItem.Name = "addModalityExceptionMenuItem";
            this.addModalityExceptionMenuItem.Size = new Size(188, 22);
            this.addModalityExceptionMenuItem.Text = "Add Modality Exception";
            this.addModalityExceptionMenuItem.Click += new EventHandler(this.AddModalityExceptionMenuItemClick);
            // 
            // removeModalityExceptionMenuItem
            // 
            this.removeModalityExceptionMenuItem.AccessibleName = "UI.Misc.AvailabilityExceptions.Modify";
            this.removeModalityExceptionMenuItem.Name = "removeModalityExceptionMenuItem";
            this.removeModalityExceptionMenuItem.Size = new Size(188, 22);
            this.removeModalityExceptionMenuItem.Text = "Delete Modality Exception";
            this.removeModalityExceptionMenuItem.Click += new EventHandler(this.RemoveModalityExceptionMenuItemClick);
            // 
            // editModalityExceptionMenuItem
            // 
            this.editModalityExceptionMenuItem.AccessibleName = "UI.Misc.AvailabilityExceptions.Modify";
            this.editModalityExceptionMenuItem.Name = "editModalityExceptionMenuItem";
            this.editModalityExceptionMenuItem.Size = new Size(188, 22);
            this.editModalityExceptionMenuItem.Text = "Edit Modality Exception";
            this.editModalityExceptionMenuItem.Click += new EventHandler(this.EditModalityExceptionMenuItemClick);
            // 
            // calTimeSlots
            // 
            this.calTimeSlots.AllowAppointmentResizing = true;
            appearance1.BackColor = Color.WhiteSmoke;
            appearance1.BackColor2 = Color.LightSteelBlue;
            appearance1.BackGradientAlignment = GradientAlignment.Client;
            appearance1.BackGradientStyle = GradientStyle.Vertical;
            this.calTimeSlots.Appearance = appearance1;
            this.calTimeSlots.AppointmentShadowVisible = DefaultableBoolean.False;
            this.calTimeSlots.AutoAppointmentCreate = true;
            this.calTimeSlots.AutoSizeTimeSlotHeigth = false;
            this.calTimeSlots.CalendarInfo = this.calendarInfo;
            this.calTimeSlots.CalendarLook = this.availabilityCalendarLook;
            this.calTimeSlots.Dock = DockStyle.Fill;
            this.calTimeSlots.GroupingStyle = DayViewGroupingStyle.OwnerWithinDate;
            this.calTimeSlots.Location = new Point(0, 0);
            this.calTimeSlots.Name = "calTimeSlots";
            this.calTimeSlots.PreferredColumnWidth = 33;
            this.calTimeSlots.ShowOwnerHeader = DefaultableBoolean.True;
            this.calTimeSlots.Size = new Size(664, 410);
            this.calTimeSlots.TabIndex = 1;
            this.calTimeSlots.Text = "ultraDayView1";
            appearance2.FontData.Name = "Tahoma";
            this.calTimeSlots.TimeSlotDescriptorAppearance = appearance2;
            this.calTimeSlots.TimeSlotDescriptorLabelStyle = TimeSlotDescriptorLabelStyle.Normal;
            this.calTimeSlots.TimeSlotInterval = TimeSlotInterval.OneMinute;
            this.calTimeSlots.MouseMove += new MouseEventHandler(this.CalTimeSlotsMouseMove);
            this.calTimeSlots.MouseEnterElement += new UIElementEventHandler(this.CalTimeSlotsMouseEnterElement);
            this.calTimeSlots.MouseLeaveElement += new UIElementEventHandler(this.CalTimeSlots_MouseLeaveElement);
            this.calTimeSlots.ToolTipRequested += new ToolTipRequest(CalTimeSlotsToolTipRequested);
            this.calTimeSlots.Resize += new EventHandler(this.CalTimeSlotsResize);
            this.calTimeSlots.SizeChanged += new EventHandler(this.CalTimeSlotsSizeChanged);
            this.calTimeSlots.BeforeAppointmentsMoved += new BeforeAppointmentsMovedEventHandler(this.CalTimeSlotsBeforeAppointmentsMoved);
            this.calTimeSlots.BeforeAppointmentResized += new BeforeAppointmentResizedEventHandler(CalTimeSlotsBeforeAppointmentResized);
            this.calTimeSlots.BeforeAppointmentsDeleted += new BeforeAppointmentsDeletedEventHandler(CalTimeSlotsBeforeAppointmentsDeleted);
            this.calTimeSlots.ContextMenuStrip = this.cmsApptRightClick;
            this.calTimeSlots.BeforeAppointmentToolTipDisplayed += new BeforeAppointmentToolTipDisplayedEventHandler(this.CalTimeSlots_BeforeAppointmentToolTipDisplayed);
            // 
            // calendarInfo
            // 
            this.calendarInfo.AllowAllDayEvents = false;
            this.calendarInfo.DataBindingsForAppointments.BindingContextControl = this;
            this.calendarInfo.DataBindingsForOwners.BindingContextControl = this;
            this.calendarInfo.SelectTypeDay = SelectType.Single;
            this.calendarInfo.AfterActiveDayChanged += new AfterActiveDayChangedEventHandler(this.CalTimeSlotsAfterActiveDayChanged);
            this.calendarInfo.BeforeDisplayAppointmentDialog += new DisplayAppointmentDialogEventHandler(this.CalendarInfoBeforeDisplayAppointmentDialog);
            // 
            // availabilityCalendarLook
            // 
            this.availabilityCalendarLook.ViewStyle = ViewStyle.Office2007;
            // 
            // dtAvailabilityFrom
            // 
            this.dtAvailabilityFrom.Location = new Point(320, 22);
            this.dtAvailabilityFrom.Name = "dtAvailabilityFrom";
            this.dtAvailabilityFrom.Size = new Size(104, 20);
            this.dtAvailabilityFrom.RightToLeft = RightToLeft.No;
            this.dtAvailabilityFrom.TabIndex = 2;
            this.dtAvailabilityFrom.ValueChanged += new EventHandler(this.DtAvailabilityFromValueChanged);
            // 
            // lblSearchSpsCode
            // 
            this.lblSearchSpsCode.Text = "Study:";
            this.lblSearchSpsCode.Location = new Point(10, 25);
            this.lblSearchSpsCode.AutoSize = true;
            // 
            // lblDateFrom
            // 
            this.lblDateFrom.Text = "Date:";
            this.lblDateFrom.Location = new Point(275, 25);
            this.lblDateFrom.AutoSize = true;
            // 
            // lblSchema
            // 
            this.lblSchema.Text = "Patient Schema:";
            this.lblSchema.Location = new Point(1080, 25);
            this.lblSchema.AutoSize = true;
            // 
            // lblModalityScheduleGroup
            // 
            this.lblModalityScheduleGroup.Text = "Modality Schedule Group:";
            this.lblModalityScheduleGroup.Location = new Point(690, 25);
            this.lblModalityScheduleGroup.AutoSize = true;
            // 
            // txtSearchSpsCode
            // 
            this.txtSearchSpsCode.AllowDefaultsToAddInactiveItems = true;
            this.txtSearchSpsCode.AlternateWidth = 0;
            this.txtSearchSpsCode.AuthorizationForAddition = null;
            this.txtSearchSpsCode.CriteriaFilter = "txtLastName";
            this.txtSearchSpsCode.DataSetName = "";
            this.txtSearchSpsCode.DataWindowContainerForAddition = null;
            this.txtSearchSpsCode.DisableSearch = false;
            this.txtSearchSpsCode.DisplayFormat = "{0}";
            this.txtSearchSpsCode.Font = new Font("Tahoma", 8.75F);
            this.txtSearchSpsCode.Location = new Point(80, 22);
            this.txtSearchSpsCode.Name = "txtSearchSpsCode";
            this.txtSearchSpsCode.PopupPlacement = Popup.ePlacement.TopLeft;
            this.txtSearchSpsCode.SearchControl = null;
            this.txtSearchSpsCode.SearchPanel = "SPSCodeSearch";
            this.txtSearchSpsCode.Size = new Size(180, 18);
            this.txtSearchSpsCode.SpecialKeyHandling = null;
            this.txtSearchSpsCode.TabIndex = 40;
            this.txtSearchSpsCode.TouchScreenEnhanced = false;
            this.txtSearchSpsCode.TypeAheadEnabled = true;
            this.txtSearchSpsCode.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.txtSearchSpsCode.SelectedKeyChanged += new EventHandler(this.TxtSearchSpsCodeSelectedKeyChanged);
            this.txtSearchSpsCode.TextChanged += new EventHandler(this.TxtSearchSpsCodeTextChanged);
            // 
            // btnApplyRange
            // 
            this.btnApplyRange.Location = new Point(430, 20);
            this.btnApplyRange.Name = "btnApplyRange";
            this.btnApplyRange.Size = new Size(95, 20);
            this.btnApplyRange.TabIndex = 4;
            this.btnApplyRange.Text = "View";
            this.btnApplyRange.UseVisualStyleBackColor = true;
            this.btnApplyRange.Click += new EventHandler(this.BtnApplyRangeClick);
            // 
            // btnNextRange
            // 
            this.btnNextRange.AccessibleName = "UI";
            this.btnNextRange.Image = Resources.right;
            this.btnNextRange.Location = new Point(602, 20);
            this.btnNextRange.Name = "btnNextRange";
            this.btnNextRange.Size = new Size(33, 20);
            this.btnNextRange.TabIndex = 5;
            this.btnNextRange.UseVisualStyleBackColor = true;
            this.btnNextRange.Click += new EventHandler(this.BtnNextRangeClick);
            // 
            // btnPreviousRange
            // 
            this.btnPreviousRange.AccessibleName = "UI";
            this.btnPreviousRange.Image = Resources.left;
            this.btnPreviousRange.Location = new Point(560, 20);
            this.btnPreviousRange.Name = "btnPreviousRange";
            this.btnPreviousRange.Size = new Size(33, 20);
            this.btnPreviousRange.TabIndex = 6;
            this.btnPreviousRange.UseVisualStyleBackColor = true;
            this.btnPreviousRange.Click += new EventHandler(this.BtnPreviousRangeClick);
            // 
            // cbxSchema
            // 
            this.cbxSchema.AccessibleName = "UI.Misc.AvailabilityExceptions.ScheduleScheme";
            this.cbxSchema.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxSchema.FlatStyle = FlatStyle.Flat;
            this.cbxSchema.FormattingEnabled = true;
            this.cbxSchema.Location = new Point(1200, 20);
            this.cbxSchema.Name = "cbxSchema";
            this.cbxSchema.Size = new Size(157, 21);
            this.cbxSchema.TabIndex = 3;
            this.cbxSchema.SelectionChangeCommitted += new EventHandler(this.cbxSchema_SelectionChangeCommitted);
            // 
            // cbxModalityScheduleGroup
            // 
            this.cbxModalityScheduleGroup.AccessibleName = "UI";
            this.cbxModalityScheduleGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxModalityScheduleGroup.FlatStyle = FlatStyle.Flat;
            this.cbxModalityScheduleGroup.FormattingEnabled = true;
            this.cbxModalityScheduleGroup.Location = new Point(840, 20);
            this.cbxModalityScheduleGroup.Name = "cbxModalityScheduleGroup";
            this.cbxModalityScheduleGroup.Size = new Size(157, 21);
            this.cbxModalityScheduleGroup.TabIndex = 3;
            this.cbxModalityScheduleGroup.SelectionChangeCommitted += new EventHandler(this.cbxModalityScheduleGroup_SelectionChangeCommitted);
            // 
            // pnlFilterConditions
            // 
            this.pnlFilterConditions.Controls.Add(this.gbxRange);
            this.pnlFilterConditions.Dock = DockStyle.Top;
            this.pnlFilterConditions.Location = new Point(0, 0);
            this.pnlFilterConditions.Name = "pnlFilterConditions";
            this.pnlFilterConditions.Size = new Size(900, 77);
            this.pnlFilterConditions.TabIndex = 7;
            this.pnlFilterConditions.RightToLeftChanged += new EventHandler(this.PnlFilterConditionsRightToLeftChanged);
            // 
            // gbxRange
            // 
            this.gbxRange.Controls.Add(this.txtSearchSpsCode);
            this.gbxRange.Controls.Add(this.dtAvailabilityFrom);
            this.gbxRange.Controls.Add(this.btnApplyRange);
            this.gbxRange.Controls.Add(this.btnPreviousRange);
            this.gbxRange.Controls.Add(this.btnNextRange);
            this.gbxRange.Controls.Add(this.cbxSchema);
            this.gbxRange.Controls.Add(this.cbxModalityScheduleGroup);
            this.gbxRange.Controls.Add(this.lblSearchSpsCode);
            this.gbxRange.Controls.Add(this.lblDateFrom);
            this.gbxRange.Controls.Add(this.lblSchema);
            this.gbxRange.Controls.Add(this.lblModalityScheduleGroup);
            this.gbxRange.Location = new Point(10, 25);
            this.gbxRange.Name = "gbxRange";
            this.gbxRange.Size = new Size(1400, 49);
            this.gbxRange.TabIndex = 10;
            this.gbxRange.TabStop = false;
            this.gbxRange.Text = "Date: {0}";
            // 
            // DayViewControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlCalendar);
            this.Controls.Add(this.pnlFilterConditions);
            this.Name = "AvailabilityViewControl";
            this.Size = new Size(865, 579);
            this.Load += new EventHandler(this.DayViewControlLoad);
            this.pnlCalendar.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.cmsApptRightClick.ResumeLayout(false);
            ((ISupportInitialize)(this.calTimeSlots)).EndInit();
            this.pnlFilterConditions.ResumeLayout(false);
            this.gbxRange.ResumeLayout(false);
            ((ISupportInitialize)(this.ultraPeekPopup1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
