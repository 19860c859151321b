/*
 * Works out the colour of each room's time slot for the availability calendar.
 * SetupBackgroundColor checks the layers in a fixed order: an active holiday, a room not yet open
 * or already closed, the room's availability exceptions, schedule exceptions for the selected
 * scheme and study, and finally the room's schedule template. Schedule exceptions are read into
 * ScheduleExceptionsByModality the first time a room is coloured, filtered by the schedule group
 * selected at that moment, and stay there until ResetData clears them. Each colour call also
 * leaves the tooltip text in LastIndicatorDesc and the covering room exception's text in
 * PrevColourExcpetionString.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule;
using SchedulingClientAdapter;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.UI.Utils;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalityAvailabilityViewer
{
    /// <summary>
    /// Base of the modality availability viewer's views: the room slot colouring (holidays, open and close dates,
    /// room exceptions, schedule exceptions, then the room's template for the chosen study and scheme), the
    /// exception lookups of the right-click menu, and the filter values each view supplies.
    /// </summary>
    public abstract class CalendarView : UserControl
    {
        public bool mSuppressLoadAvailabilityOwners;
        protected OrganizationStructure OrganizationStructureLookup { get; set; } = new OrganizationStructure();
        /// <summary>
        /// Cleared at the start of each SetupBackgroundColor call. It then holds the text of the
        /// last room exception that covered the slot, even one whose colour was transparent and so
        /// did not decide the result.
        /// </summary>
        public string PrevColourExcpetionString { get; set; } = string.Empty;
        /// <summary>
        /// Set only when the indicator key has a row, so an unknown key leaves the previous
        /// description in place.
        /// </summary>
        public string LastIndicatorDesc { get; set; } = string.Empty;
        /// <summary>Modality key to scheme key to SPS code key to the schedule exception spans.</summary>
        protected Dictionary<decimal, Dictionary<decimal, Dictionary<decimal, List<DateSpan>>>> ScheduleExceptionsByModality =
            new Dictionary<decimal, Dictionary<decimal, Dictionary<decimal, List<DateSpan>>>>();
        /// <summary>The slot the right-click menu was opened on.</summary>
        protected DateTime CalandarClickedTime { get; set; }
        /// <summary>
        /// Stays Color.Empty until InitTransparantColor runs. No indicator colour equals
        /// Color.Empty, so before that call every covering room exception decides the colour.
        /// </summary>
        private Color mTransparentColor = Color.Empty;

        public CalendarViewContainer ParentContainer
        {
            // The as cast gives null when the found control is not a CalendarViewContainer.
            get { return ControlHelper.FindParent(this, typeof(CalendarViewContainer)) as CalendarViewContainer; }
        }

        public abstract UltraDayView DayView { get; }
        public abstract UltraCalendarInfo CalendarInfo { get; }
        public abstract decimal ClickedModalityKey { get; }
        public abstract void LoadAvailabilityOwners();
        public abstract void ModalityTreeModalityCheckChanged(string modalityKey, bool checkState);
        public abstract decimal GetSelectedSpsCodeKey();
        public abstract decimal GetModalityScheduleGroupKeySelected();
        public abstract void SetScheduleScheme(decimal scheduleScheme);
        public abstract decimal GetScheduleScheme();
        public abstract void SetSpsCodeKey(decimal spsCodeKey);
        public abstract void ChangeCbxModSchedGroup(decimal modalitySchedGroup);
        public abstract List<string> GetListOfValidModalities();

        public virtual void ResetData()
        {
            // Dropping the cache makes the next SetupBackgroundColor call reload each room's
            // schedule exceptions for the schedule group selected then.
            ScheduleExceptionsByModality.Clear();
            if (CalendarInfo != null)
            {
                CalendarInfo.Appointments.Clear();
                CalendarInfo.Owners.ClearTimeColourCache();
            }
        }

        public static DateTime StartOfDay(DateTime dateTime)
        {
            return dateTime.Date;
        }

        protected static DateTime CalculateEndTime(DateTime start, object duration)
        {
            // A null or DBNull duration falls back to the configured minimum study duration.
            // Otherwise the value is converted to minutes, so 09:00 with 30 gives 09:30, and a
            // value Convert cannot read throws.
            return start.AddMinutes(duration == null || duration == DBNull.Value ? GUIConfiguration.getInstance().MinimumStudyDuration : Convert.ToDouble(duration));
        }

        /// <summary>The rooms of the selected schedule group with a study of the filter, as modality key strings.</summary>
        public List<string> GetListOfValidModalities(string filter)
        {
            ModalityScheduleGroup groups = (ModalityScheduleGroup)RISDataStore.getInstance().getLookupTable(new ModalityScheduleGroup().DataSetName);
            string groupFilter = "MODALITY_SCHEDULE_GROUP_KEY = " + GetModalityScheduleGroupKeySelected();
            // An empty filter keeps every room of the group; otherwise it is ANDed on. Distinct is
            // needed because a room can have several schedule rows, one per SPS code, and should
            // appear once.
            return groups.MODALITY_SCHEDULE.Select(string.IsNullOrEmpty(filter) ? groupFilter : groupFilter + " AND " + filter)
                .Select(r => r["MODALITY_KEY"].ToString()).Distinct().ToList();
        }

        public bool IsActiveAppointment(Appointment appointment)
        {
            // Only a positive SPS_ID counts as active, so zero or negative ids are placeholders.
            return appointment.SPS_ID > 0;
        }

        protected void InitTransparantColor()
        {
            mTransparentColor = IndicatorColor(GUIConfiguration.getInstance().DefTransparentExceptionIndicatorKey);
        }

        /// <summary>The description format with the SPS list fields replaced by their indexes, as for string.Format.</summary>
        protected string ConvertFromStringtoIndexForStringFormat(string format)
        {
            // The order must match the argument order in GetAppointmentDescription, so
            // "{PATIENT_LAST_NAME} {START_DATE:HH:mm}" becomes "{1} {4:HH:mm}". Both the plain
            // form and the form with a format specifier are replaced.
            string[] fields = { "DESCRIPTION", "PATIENT_LAST_NAME", "PATIENT_FIRST_NAME", "PATIENT_ID", "START_DATE", "END_DATE", "DURATION" };
            for (int i = 0; i < fields.Length; i++)
                format = format.Replace("{" + fields[i] + "}", "{" + i + "}").Replace("{" + fields[i] + ":", "{" + i + ":");
            return format;
        }

        protected string GetAppointmentDescription(DateTime start, DateTime end, DataRow row)
        {
            // Columns missing from the row give empty strings. Start and end are passed as
            // DateTime so date format specifiers apply to them.
            return string.Format(ConvertFromStringtoIndexForStringFormat(GUIConfiguration.getInstance().ScheduledStudyDescription),
                Field(row, "DESCRIPTION"), Field(row, "PATIENT_LAST_NAME"), Field(row, "PATIENT_FIRST_NAME"), Field(row, "PATIENT_ID"), start, end, Field(row, "DURATION"));
        }

        private static string Field(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) ? row[column].ToString().Trim() : string.Empty;
        }

        protected Color GetAppointmentColorBasedOnDesc(string description)
        {
            // The prefix checks are case-sensitive; any other description gets the
            // previously-booked colour.
            if (description.StartsWith("NA")) return Color.Black;
            if (description.StartsWith("Booked")) return Color.Gray;
            return SchColors.GetInstance().ScheduleAptPreviouslyBooked;
        }

        /// <summary>The room exceptions of the clicked room that cover the clicked time.</summary>
        protected DataRow[] GetAvailabltyExceptionForSelectedDate()
        {
            // Both ends are inclusive here. SetupBackgroundColor excludes TO_DATE, so an exception
            // ending exactly at the clicked time is listed but did not colour that slot.
            return ProcedureCodePickerCtr.mModality.MODALITY_AVAILABLE_EXCEPTION.Select("MODALITY_KEY = " + ClickedModalityKey)
                .Where(r => (DateTime)r["FROM_DATE"] <= CalandarClickedTime && (DateTime)r["TO_DATE"] >= CalandarClickedTime).ToArray();
        }

        protected void PopulateListOfScheduleExceptions(decimal modalityKey)
        {
            ScheduleException lookup = (ScheduleException)RISDataStore.getInstance().getLookupTable("ScheduleException");
            var byScheme = new Dictionary<decimal, Dictionary<decimal, List<DateSpan>>>();
            // The entry is registered before it is filled, so a room with no exceptions still gets
            // an empty entry and is not looked up again.
            ScheduleExceptionsByModality[modalityKey] = byScheme;
            foreach (ScheduleException.SCHEDULE_EXCEPTIONRow exception in lookup.SCHEDULE_EXCEPTION.Select(string.Format(
                "MODALITY = '{0}' and (SCHEDULE_GROUP_KEY = {1} or SCHEDULE_GROUP_KEY is null)", modalityKey, GetModalityScheduleGroupKeySelected())))
            {
                if (!byScheme.ContainsKey(exception.SCHEDULE_SCHEME_KEY)) byScheme[exception.SCHEDULE_SCHEME_KEY] = new Dictionary<decimal, List<DateSpan>>();
                if (!byScheme[exception.SCHEDULE_SCHEME_KEY].ContainsKey(exception.SPS_CODE_KEY)) byScheme[exception.SCHEDULE_SCHEME_KEY][exception.SPS_CODE_KEY] = new List<DateSpan>();
                foreach (ScheduleException.SCHEDULE_EXCEPTION_ITEMRow item in lookup.SCHEDULE_EXCEPTION_ITEM.Select("SCHEDULE_EXCEPTION_KEY = " + exception.SCHEDULE_EXCEPTION_KEY))
                {
                    // Each item's times of day are placed on the exception's date, so items 08:00
                    // and 12:00 give 08:00 to 12:00 on that day.
                    var span = new DateSpan(exception.EXCEPTION_DATE.Date.Add(item.FROM_TIME.TimeOfDay), exception.EXCEPTION_DATE.Date.Add(item.TO_TIME.TimeOfDay));
                    // The tag carries the colour itself; SetupBackgroundColor casts it back.
                    span.Tag = IndicatorColor(item.AVAILABILITY_INDICATOR_KEY);
                    byScheme[exception.SCHEDULE_SCHEME_KEY][exception.SPS_CODE_KEY].Add(span);
                }
            }
        }

        /// <summary>
        /// The colour of a room's slot: a holiday, a closed room, a room exception (unless transparent), a schedule
        /// exception for the chosen study and scheme, or the room's template; unavailable otherwise.
        /// </summary>
        public Color SetupBackgroundColor(object sender, string ownerKey, DateTime time)
        {
            decimal modalityKey;
            PrevColourExcpetionString = string.Empty;
            // An owner key that is not numeric can't name a room and is shown as unavailable.
            if (!decimal.TryParse(ownerKey, out modalityKey))
                return Unavailable();
            var configuration = GUIConfiguration.getInstance();
            // Only active holidays count, and only their date part is compared.
            if (ProcedureCodePickerCtr.mHolidayReadOnly.HOLIDAY.Select("ACTIVE = 'Y'").Any(r => ((DateTime)r["HOLIDAY_DATE"]).Date == time.Date))
                return Indicator(configuration.DefHolidayIndKey);
            Modality.MODALITYRow room = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(modalityKey);
            // The open date is the first open day and the close date is already closed. A room
            // missing from the lookup skips this check.
            if (room != null && ((!room.IsOPEN_DATENull() && time.Date < room.OPEN_DATE.Date) || (!room.IsCLOSE_DATENull() && time.Date >= room.CLOSE_DATE.Date)))
                return Indicator(configuration.DefClosedIndKey);
            // Newest key first, so when exceptions overlap the highest key wins. The end time is
            // exclusive.
            foreach (Modality.MODALITY_AVAILABLE_EXCEPTIONRow exception in ProcedureCodePickerCtr.mModality.MODALITY_AVAILABLE_EXCEPTION.Select("MODALITY_KEY = " + modalityKey, "MODALITY_AVAIL_EXCEPTION_KEY DESC"))
            {
                if (exception.FROM_DATE <= time && time < exception.TO_DATE)
                {
                    PrevColourExcpetionString = UtilsLib.GetModalityAvailabilityExceptionString(exception, ProcedureCodePickerCtr.mModality,
                        ProcedureCodePickerCtr.mPersonResource, ProcedureCodePickerCtr.mAvailabilityIndicator);
                    Color color = Indicator(exception.AVAILABILITY_INDICATOR_KEY);
                    // A transparent exception lets older exceptions and the lower layers show
                    // through.
                    if (color != mTransparentColor)
                        return color;
                }
            }
            decimal spsCodeKey = GetSelectedSpsCodeKey(), scheme = GetScheduleScheme();
            if (!ScheduleExceptionsByModality.ContainsKey(modalityKey))
                PopulateListOfScheduleExceptions(modalityKey);
            Dictionary<decimal, List<DateSpan>> byCode;
            List<DateSpan> spans;
            // Only the exact scheme and SPS code are used, with no fallback to other codes. The
            // tag's colour is returned without updating LastIndicatorDesc.
            if (ScheduleExceptionsByModality[modalityKey].TryGetValue(scheme, out byCode) && byCode.TryGetValue(spsCodeKey, out spans))
                foreach (DateSpan span in spans)
                    if (span.Start <= time && time < span.End)
                        return (Color)span.Tag;
            // A schedule row for the selected SPS code is preferred; otherwise the room's first
            // row in the group is used. OrderBy keeps Select order among ties.
            ModalityScheduleGroup.MODALITY_SCHEDULERow schedule = ProcedureCodePickerCtr.mModalityScheduleGroup.MODALITY_SCHEDULE
                .Select(string.Format("MODALITY_KEY = {0} AND MODALITY_SCHEDULE_GROUP_KEY = {1}", modalityKey, GetModalityScheduleGroupKeySelected()))
                .Cast<ModalityScheduleGroup.MODALITY_SCHEDULERow>().OrderBy(r => r.SPS_CODE_KEY == spsCodeKey ? 0 : 1).FirstOrDefault();
            // A room without a schedule in the selected group has no template to read.
            if (schedule == null)
                return Unavailable();
            decimal version = SchedulerHelperClient.FindTemplateVersion(schedule.SCHEDULE_TEMPLATE_KEY, time, ProcedureCodePickerCtr.mScheduleTemplate);
            // DAY_OF_WEEK is matched against the DayOfWeek number as text, from Sunday 0 to
            // Saturday 6.
            DataRow[] items = ProcedureCodePickerCtr.mScheduleTemplate.SCHEDULE_TEMPLATE_ITEM.Select(string.Format(
                "SCHEDULE_TEMPLATE_VERSION_KEY = {0} AND DAY_OF_WEEK = '{1}'", version, (int)time.DayOfWeek));
            // The selected scheme's items are tried first, then all of the day's items, taking the
            // first whose range covers the time with the end excluded. With a scheme item from
            // 08:00 to 12:00 and another scheme's item from 08:00 to 17:00, 13:00 falls through to
            // the second one.
            DataRow item = items.Where(r => (decimal)r["SCHEDULE_SCHEME_KEY"] == scheme).Concat(items)
                .FirstOrDefault(r => time.TimeOfDay >= ((DateTime)r["FROM_TIME"]).TimeOfDay && time.TimeOfDay < ((DateTime)r["TO_TIME"]).TimeOfDay);
            return item == null ? Unavailable() : Indicator((decimal)item["AVAILABILITY_INDICATOR_KEY"]);
        }

        private Color Unavailable()
        {
            return Indicator(GUIConfiguration.getInstance().DefUnAvailIndKey);
        }

        /// <summary>The indicator's colour in the user's colour scheme; its description becomes the slot's tooltip.</summary>
        private Color Indicator(decimal key)
        {
            // Unlike IndicatorColor, this also records the indicator's description for the
            // tooltip.
            AvailabilityIndicator.AVAILABILITY_INDICATORRow row = ProcedureCodePickerCtr.mAvailabilityIndicator.AVAILABILITY_INDICATOR.FindByAVAILABILITY_INDICATOR_KEY(key);
            if (row != null)
                LastIndicatorDesc = row.DESCRIPTION;
            return IndicatorColor(key);
        }

        private static Color IndicatorColor(decimal key)
        {
            AvailabilityIndicator.AVAILABILITY_INDICATORRow row = ProcedureCodePickerCtr.mAvailabilityIndicator.AVAILABILITY_INDICATOR.FindByAVAILABILITY_INDICATOR_KEY(key);
            // The colour column comes from the user's colour scheme and holds "r,g,b", with empty
            // parts dropped. Anything but three parts, or an unknown key, gives black, while a
            // non-numeric part makes int.Parse throw. For example, "255,0,0" is red.
            string[] rgb = row == null ? new string[0] : row[SchColors.GetInstance().IndicatorColorColumn].ToString().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            return rgb.Length == 3 ? Color.FromArgb(int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2])) : Color.Black;
        }
    }
}
