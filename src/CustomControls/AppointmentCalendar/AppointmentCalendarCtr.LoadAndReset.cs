using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule;
using SchedulingDataModel.DataModel;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.LogWriter;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    /// <summary>
    /// The calendar's members that its other parts use: loggers, bar colours, the first-load set-up that
    /// reads the host data window's SPS detail, the exception-change refresh and small helpers.
    /// </summary>
    public partial class AppointmentCalendarCtr
    {
        internal static readonly log4net.ILog logAppointmentCalendarlogger = LogManager.GetCachedLogger("r2DataWindow.DataWindowBase.CustomControls.AppointmentCalendar");
        private static readonly log4net.ILog log4netLogger = LogManager.GetCachedLogger("r2DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.Search");
        private static readonly log4net.ILog perfLogger = LogManager.GetCachedLogger("RISActions");
        private static readonly log4net.ILog Log4Logger = LogManager.GetCachedLogger("r2DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.Validation");

        /// <summary>Bar colours of valid, warning and error appointments; SchColors sets them.</summary>
        public static Color mActiveItemGoodBarColor, mActiveItemWarningBarColor, mActiveItemErrorBarColor;

        private const string sORDER_BY_ASCENDING_SUFFIX = " ASC";
        /// <summary>A room's booking signature for a day without bookings: a two-digit count per minute.</summary>
        private static readonly string BlankSignature = new string('0', 24 * 60 * 2);
        private static Dictionary<string, string> mPersonCacheByCodeAndLocation = new Dictionary<string, string>();

        private enum ValidAppointments { WITH_ORIG_TIME, WITHFILTRATION, WITHOUT_FILTRATION, NOT_ORIGINAL_ONLY }
        private delegate void AfterDoValidationCallBackDel(List<ValidationResult> results);
        private delegate void SetResourceDelegate(ScheduleAptItem apt);

        public static event EventHandler ScheduleExceptionChanged;

        private void AppointmentCalendarCtr_Load(object sender, EventArgs e)
        {
            if (DesignTime.Check)
                return;
            ScheduleExceptionChanged += AppointmentCalendarCtr_ScheduleExceptionsChanged;
            ModalityExceptionsChanged += AppointmentCalendarCtr_ModalityExceptionsChanged;
            EventHelper.RegisterEvent(calTimeSlots, "SetupBackgroundColor", new SetupBackgroundColorHandler(calTimeSlots_SetupBackgroundColor));
            EventHelper.RegisterEvent(ultraCalendarInfo1, "NewAppointmentOnDoubleClick", new UltraCalendarInfo.NewAppointmentOnDoubleClickDel(ultraCalendarInfo1_NewAppointmentOnDoubleClick));
            TransparentColor = GetColorByIndicatorKey(GUIConfiguration.getInstance().DefTransparentExceptionIndicatorKey);
            cmsChangeResource.Click += (s, args) => DisplayResourcesTable();
            cmsApptRightClick.Opening += cmsApptRightClick_Opening;
            modalityTree1.ContextMenuStrip = cmsApptSort;
            ColorIndicatorCheckboxes();
            FormatDateHeader();
            RefreshToolStripLableDate(); // the board's day (today), not the designer's 2009 text
            Search_Init();
            MonthView_Init();
            Utilization_Init();
            SummaryArea_Init();
            panel1.Visible = HideCalendar; // the summary stands in for the board only when the calendar is hidden
            LoadPatientData();
            blnFirstControlLoad = false;
            calTimeSlots.Focus();
        }

        /// <summary>The host window's LoadControl step: once the calendar has loaded, it reloads the SPS detail (rooms, bookings), as after new settings or resources.</summary>
        internal void ReloadPatientData()
        {
            if (!blnFirstControlLoad)
                LoadPatientData();
        }

        /// <summary>Loads the host data window's SPS detail: the patient, the rooms and bookings, the series rules and the studies' appointments.</summary>
        private void LoadPatientData()
        {
            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            SPSDetail spsDetail = dw == null ? null : dw.GetDataSet("SPSDetail") as SPSDetail;
            if (spsDetail == null)
                return;
            ProcedureCodePickerCtr.LookupTables_Load();
            mSpsDetail = spsDetail;
            foreach (DataRow rp in mSpsDetail.REQUESTED_PROCEDURE.Select("PATIENT_PERSON_KEY IS NOT NULL"))
                patientKey = (decimal)rp["PATIENT_PERSON_KEY"];
            spsPKs = mSpsDetail.SPS.Select().Select(s => (decimal)s["SPS_ID"]).ToList(); // the patient's own studies, taken out of the store's list of the day (LoadApts_OurGetSPSList)
            originalPersonKeys = mSpsDetail.SPS_PERSON_REFERENCE.Select("RESOURCE_ID_KEY IS NOT NULL").Select(r => (decimal)new ConvertResourceIDKeytoPersonKey().Convert((decimal)r["RESOURCE_ID_KEY"])).Distinct().ToList(); // their persons, whose booking summaries leave them out too
            mPatientScheduleSchemaKey = GetDefaultScheduleSchemaKey(); // the patient record carries no scheme of its own
            if (SchedulingSettingsState == null)
                InitSchedulingSettingsState(mSpsDetail);
            OneToN = OneToNModalityTemplateSupport && isOneToN(mSpsDetail);
            if (OneToN)
                HandleOneToNTemplate(mSpsDetail);
            else
                Modalities_LoadPatientData();
            MonthView_LoadPatientData();
            CalledByStep1_LoadSeriesData();
            // As RefreshModalities: the rooms shown, then the patient's bookings and the day's, loading flag set.
            CalledByStep1_LimitListOfModalitiesShown();
            LoadApts_mBlnLoading = true;
            try
            {
                RISDataStore.getInstance().LoadSPSBookingSummaryAndUpdateModalitySignature(OriginalScheduledStudies(mSpsDetail), originalPersonKeys, false);
                CalledByStep1_LoadPrevApts(mSpsDetail);
                LoadApts_LoadDay(ultraCalendarInfo1.ActiveDay.Date);
            }
            finally
            {
                LoadApts_mBlnLoading = false;
            }
        }

        /// <summary>Clears the studies, their appointments and the caches, as when the form is cleared.</summary>
        public void ResetData()
        {
            mSpsDetail = new SPSDetail();
            mSearchResults = null;
            ultraCalendarInfo1.Appointments.Clear();
            InitMultiResAvailabilityDictionary();
            ClearTimeSlotCache();
            ClearAvailabilityIndicatorsCaches();
        }

        private void AppointmentCalendarCtr_ScheduleExceptionsChanged(object sender, EventArgs e)
        {
            ScheduleExceptionsByModality.Clear();
            RepaintTimeSlots();
        }

        private void AppointmentCalendarCtr_ModalityExceptionsChanged(object sender, EventArgs e)
        {
            mAvailabilityExceptionsByModality.Clear();
            RepaintTimeSlots();
        }

        private void RepaintTimeSlots()
        {
            prevModalityKey = "";
            ultraCalendarInfo1.Owners.ClearTimeColourCache();
            calTimeSlots.Invalidate();
        }

        /// <summary>Notes the right-clicked slot and appointment for the menu's items: the patient's own appointment for reset and remove, any for edit.</summary>
        private void cmsApptRightClick_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Point pt = calTimeSlots.PointToClient(MousePosition);
            ContextTimeSlot = calTimeSlots.GetTimeSlotFromPoint(pt);
            Appointment app = calTimeSlots.GetAppointmentFromPoint(pt);
            cmsRemoveAppointmentToolStripMenuItem.Tag = app;
            ContextAppointment = app != null && Util_isActiveApt(app) ? app : null;
            cmsResetStudyDurationToolStripMenuItem.Enabled = cmsRemoveAppointmentToolStripMenuItem.Enabled = ContextAppointment != null && ContextAppointment.StudyKeys != null;
        }

        /// <summary>The SPS code of the study selected in the procedures grid, or -1.</summary>
        private decimal GetSelectedSpsCodeKey()
        {
            CurrencyManager info = mAltDataGrid == null || mAltDataGrid.DataSource == null ? null : mAltDataGrid.BindingContext[mAltDataGrid.DataSource] as CurrencyManager;
            if (info == null || info.Position < 0 || info.Position >= info.Count)
                return -1;
            DataRow row = ((DataRowView)info.Current).Row;
            return row.RowState == DataRowState.Deleted || row.IsNull("SPS_CODE_KEY") ? -1 : (decimal)row["SPS_CODE_KEY"];
        }

        private void ResetAdvancedSettings()
        {
            chkAdvancedSettings.Checked = false;
            chkKeepSameHospital.Checked = false;
            foreach (ListViewItem item in lstViewDayOfWeek.Items)
                item.Checked = true;
            Search_Init();
        }

        private void ResetAvailabilityIndicators()
        {
            foreach (CheckBox box in FlowLayoutIndicators.Controls)
                box.Checked = box.Name == "chkA0";
        }

        private static string ConvertMinToDayHrMin(decimal minutes)
        {
            TimeSpan span = TimeSpan.FromMinutes((double)minutes);
            return string.Format("{0}d {1}h {2}m", (int)span.TotalDays, span.Hours, span.Minutes);
        }

        /// <summary>How far and which way a study must move to fall between min and max.</summary>
        private static string MoveStudyBy(DateTime actual, DateTime min, DateTime max)
        {
            return actual < min
                ? string.Format(GUIIntercept.ApplyTranslation("Move the study later by {0}."), ConvertMinToDayHrMin((decimal)(min - actual).TotalMinutes))
                : string.Format(GUIIntercept.ApplyTranslation("Move the study earlier by {0}."), ConvertMinToDayHrMin((decimal)(actual - max).TotalMinutes));
        }

        /// <summary>The weekend days from one date up to another, when the series item is for normal work days only.</summary>
        private static int weekendcount(DateTime from, DateTime to, string onlyOnNormalWorkDay)
        {
            if (onlyOnNormalWorkDay != "Y")
                return 0;
            int count = 0;
            for (DateTime day = from.Date; day < to.Date; day = day.AddDays(1))
                if (GUIConfiguration.getInstance().WeekendIntValues.Contains(((int)day.DayOfWeek).ToString()))
                    count++;
            return count;
        }

        /// <summary>The series-interval message for a study of a series, or "" when its start keeps its series' rules.</summary>
        private string SeriesRulesValidation(SPSDetail.SPSRow spsRow)
        {
            if (mSeriesSearch == null)
                return "";
            var bySequence = new Dictionary<string, Appointment>();
            foreach (SPSDetail.SPSRow row in spsRow.Table.Rows)
                if (row.RowState != DataRowState.Deleted && !row.IsSERIES_SEQUENCE_IDNull() && !row.IsSTART_DATETIMENull())
                    bySequence[row.SERIES_SEQUENCE_ID.ToString()] = new Appointment(row.START_DATETIME,
                        row.START_DATETIME.AddMinutes(row.IsDURATIONNull() ? GUIConfiguration.getInstance().MinimumStudyDuration : (double)row.DURATION)) { seriesSequenceID = row.SERIES_SEQUENCE_ID.ToString() };
            return SeriesRulesValidation(bySequence[spsRow.SERIES_SEQUENCE_ID.ToString()], bySequence)
                ? "" : GUIIntercept.ApplyTranslation("The study is outside the time its series allows after the studies before it.");
        }

        /// <summary>Deletes the resources that are scheduled for the study at none of the rooms' locations; a room without a location keeps all.</summary>
        public static void FilterDataTableByModalityResourceLocation(List<decimal> modalityKeys, ConvertResourceIDKeytoPersonKey converter, decimal spsCodeKey, DataTable resources)
        {
            Modality modality = new Modality();
            modality = (Modality)RISDataStore.getInstance().getLookupTable(modality.DataSetName);
            var allowed = new HashSet<decimal>();
            foreach (decimal modalityKey in modalityKeys)
            {
                Modality.MODALITYRow room = modality.MODALITY.FindByMODALITY_KEY(modalityKey);
                if (room == null || room.IsRESOURCE_LOCATION_KEYNull())
                    return;
                foreach (string key in getPersonKeyListForSPSAndLocation(spsCodeKey, room.RESOURCE_LOCATION_KEY).Trim('(', ')').Split(','))
                    allowed.Add(decimal.Parse(key.Trim()));
            }
            foreach (DataRow row in resources.Select())
                if (!allowed.Contains(Convert.ToDecimal(converter.Convert((decimal)row["RESOURCE_ID_KEY"]))))
                    row.Delete();
            resources.AcceptChanges();
        }
    }
}
