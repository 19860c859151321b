/*
 * Loads name/value settings from an XML file into a case-insensitive map once, at construction,
 * and exposes each setting as a typed property that reparses the stored text on every read. All
 * properties go through the same lookup: a key absent from the map, or text that will not convert,
 * yields the default the property passes in, so none of the properties throws on a missing or
 * malformed entry. The parameterless constructor looks for the file in the directory of the
 * assembly holding this class; if the file is absent, the map stays empty and every property
 * returns its default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Velneto.RISr2.Configuration
{
    /// <summary>
    /// The client's system settings, read from SystemConfiguration.xml beside the assembly
    /// (&lt;setting name="..." value="..."/&gt; entries). A setting missing from the file, or one
    /// whose value does not parse, takes the default written beside its property.
    /// </summary>
    public class SystemConfiguration
    {
        /// <summary>Level at which procedure codes are picked and scheduled.</summary>
        public enum ProcedureCodeLevel { SPS_CODE, ORDER_ITEM, Requested_Procedures, Study, StudyLevel, SeriesLevel }

        public const string FileName = "SystemConfiguration.xml";

        /// <summary>
        /// Keys compare case-insensitively, so an entry named defaultschedulesearchlength still
        /// feeds DefaultScheduleSearchLength; the map is filled only in the constructor, so values
        /// stay fixed for the object's life.
        /// </summary>
        private readonly Dictionary<string, string> mValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Uses the assembly's Location, so the file is looked up next to the assembly and not in
        /// the current working directory.
        /// </summary>
        public SystemConfiguration() : this(Path.Combine(Path.GetDirectoryName(typeof(SystemConfiguration).Assembly.Location), FileName)) { }

        internal SystemConfiguration(string file)
        {
            // A missing file is not an error: the map stays empty and every getter returns its
            // default.
            if (!File.Exists(file))
                return;
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            // Every setting element anywhere in the document counts; a name met twice keeps its
            // last value, and a value attribute wins over inner text, so a present but empty value
            // attribute stores an empty string.
            foreach (XmlElement e in doc.GetElementsByTagName("setting"))
                mValues[e.GetAttribute("name")] = e.HasAttribute("value") ? e.GetAttribute("value") : e.InnerText;
        }

        public string getString(string key)
        {
            // A missing key gives an empty string rather than null.
            return getString(key, string.Empty);
        }

        public string getString(string key, string defaultValue)
        {
            string value;
            // Returns the stored text as written, untrimmed; the typed getters pass null as the
            // default so that a missing key fails their parse and falls back to their own default.
            return mValues.TryGetValue(key, out value) ? value : defaultValue;
        }

        public bool getBoolean(string key, bool defaultValue)
        {
            string value;
            if (!mValues.TryGetValue(key, out value))
                return defaultValue;
            // Trimming first lets padded text such as " yes " match; the Y/Yes and N/No checks
            // ignore case.
            value = value.Trim();
            if (value.Equals("Y", StringComparison.OrdinalIgnoreCase) || value.Equals("Yes", StringComparison.OrdinalIgnoreCase) || value == "1")
                return true;
            if (value.Equals("N", StringComparison.OrdinalIgnoreCase) || value.Equals("No", StringComparison.OrdinalIgnoreCase) || value == "0")
                return false;
            bool b;
            // Anything else goes to bool.TryParse, which takes True or False in any case; text
            // such as "maybe" returns the default.
            return bool.TryParse(value, out b) ? b : defaultValue;
        }

        public char getChar(string key, char defaultValue)
        {
            string value = getString(key, null);
            // Takes the first character of the trimmed value, upper-cased by invariant rules, so
            // "yes" yields 'Y'; a missing key or an empty value gives the default.
            return string.IsNullOrEmpty(value) ? defaultValue : char.ToUpperInvariant(value.Trim()[0]);
        }

        private int getInt(string key, int defaultValue)
        {
            int i;
            // Parses with invariant culture and integer style, which allows surrounding whitespace
            // and a leading sign but no group separators or decimals, so "15" gives 15 while
            // "1,000" or "7.5" gives the default.
            return int.TryParse(getString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
        }

        private decimal getDecimal(string key, decimal defaultValue)
        {
            decimal d;
            // Number style with invariant culture takes '.' as the decimal point and ',' only as a
            // group separator, so "12.5" gives 12.5 and a comma is never read as a decimal point.
            return decimal.TryParse(getString(key, null), NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d : defaultValue;
        }

        private List<string> getList(string key, string defaultValue)
        {
            // Splits on commas and semicolons and drops empty pieces before trimming, so "0, 6;"
            // gives "0" and "6", while a piece made only of spaces survives as an empty string.
            return getString(key, defaultValue).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
        }

        // Scheduling: search, calendar and work day
        public int DefaultScheduleSearchLength { get { return getInt("DefaultScheduleSearchLength", 30); } }
        /// <summary>
        /// Times come back as text, for example "08:00"; this class neither parses nor checks them.
        /// </summary>
        public string DefaultStartOfWorkDayTime { get { return getString("DefaultStartOfWorkDayTime", "08:00"); } }
        public string DefaultEndOfWorkDayTime { get { return getString("DefaultEndOfWorkDayTime", "17:00"); } }
        public bool CalendarScrollToStartWorkDayStartTime { get { return getBoolean("CalendarScrollToStartWorkDayStartTime", true); } }
        public int CalendarIncrementBarInterval { get { return getInt("CalendarIncrementBarInterval", 15); } }
        public int CalendarSearchInterval { get { return getInt("CalendarSearchInterval", 15); } }
        public int DefaultScheduleZoomLevel { get { return getInt("DefaultScheduleZoomLevel", 1); } }
        public int ScheduleMinimumModalityWidth { get { return getInt("ScheduleMinimumModalityWidth", 100); } }
        public int DefAvailabilityFutureDays { get { return getInt("DefAvailabilityFutureDays", 7); } }
        public int AllowedBookingTimeSpanGap { get { return getInt("AllowedBookingTimeSpanGap", -1); } }
        public bool AutoSearchNonconsecutiveTime { get { return getBoolean("AutoSearchNonconsecutiveTime", false); } }
        public int MultiResValidAptSearchThreshold { get { return getInt("MultiResValidAptSearchThreshold", 24); } }
        public int LegalTimeSpanForWalkInScheduleInMinutes { get { return getInt("LegalTimeSpanForWalkInScheduleInMinutes", 30); } }
        /// <summary>
        /// This is the value the client adapter copies onto each FullSearch as its minimum
        /// duration; it is 5 when unset or not an integer.
        /// </summary>
        public int MinimumStudyDuration { get { return getInt("MinimumStudyDuration", 5); } }
        /// <summary>
        /// A decimal percentage, 0 when unset; text such as "12.5" parses under the invariant rules
        /// of getDecimal.
        /// </summary>
        public decimal StudyDurationPercentModifier { get { return getDecimal("StudyDurationPercentModifier", 0m); } }
        /// <summary>
        /// The validation form of the full search reads this setting, and a caller override there
        /// can still switch room priorities off.
        /// </summary>
        public bool UseStudyModalityPriorities { get { return getBoolean("UseStudyModalityPriorities", false); } }
        public bool UseStudyResourcePriorities { get { return getBoolean("UseStudyResourcePriorities", false); } }
        public bool FilterAvailabilityIndicators { get { return getBoolean("FilterAvailabilityIndicators", false); } }
        public bool FullStudyinValidColor { get { return getBoolean("FullStudyinValidColor", false); } }
        public bool HideUnavailableRooms { get { return getBoolean("HideUnavailableRooms", false); } }
        public bool OneToNModalityTemplateSupport { get { return getBoolean("OneToNModalityTemplateSupport", false); } }
        public bool ShowAppointmentDetailsByDefault { get { return getBoolean("ShowAppointmentDetailsByDefault", false); } }
        public bool UseWeekNumbersInCalendars { get { return getBoolean("UseWeekNumbersInCalendars", false); } }
        public bool UpdateSPSOnChangeStudy { get { return getBoolean("UpdateSPSOnChangeStudy", false); } }
        public bool IsScheduleProcedurePickerAbc123PrefixsEnabled { get { return getBoolean("IsScheduleProcedurePickerAbc123PrefixsEnabled", false); } }
        public bool HideProtocolsInProcedureCodePicker { get { return getBoolean("HideProtocolsInProcedureCodePicker", false); } }
        public string ProtocolSelectionMode { get { return getString("ProtocolSelectionMode", "None"); } }
        public string DisplayedModalityColumnValue { get { return getString("DisplayedModalityColumnValue", "DESCRIPTION"); } }
        public string ModalityDisplayNameForWalkIn { get { return getString("ModalityDisplayNameForWalkIn", "description"); } }
        /// <summary>
        /// Returned as raw text, braces included for the default "{DESCRIPTION}"; this class
        /// performs no substitution on it.
        /// </summary>
        public string ScheduledStudyDescription { get { return getString("ScheduledStudyDescription", "{DESCRIPTION}"); } }
        public decimal scheduleTemplateDefaultScheme { get { return getDecimal("scheduleTemplateDefaultScheme", 1m); } }
        /// <summary>
        /// Each usage threshold is read on its own with no ordering check between them, so the file
        /// can set medium above high.
        /// </summary>
        public int HighModalityUsageThresholdPercent { get { return getInt("HighModalityUsageThresholdPercent", 80); } }
        public int MediumModalityUsageThresholdPercent { get { return getInt("MediumModalityUsageThresholdPercent", 50); } }
        public int LowModalityUsageThresholdPercent { get { return getInt("LowModalityUsageThresholdPercent", 20); } }

        /// <summary>Day-of-week numbers (Sunday = 0) that count as the weekend.</summary>
        public List<string> WeekendIntValues { get { return getList("WeekendIntValues", "0,6"); } }

        public ProcedureCodeLevel ProcedureCodeLevelAtSchedule
        {
            get
            {
                ProcedureCodeLevel level;
                // Enum.TryParse ignores case and also accepts numeric text, so "study" gives Study
                // and "3" gives the member at position 3, also Study; a missing or unknown name
                // gives SPS_CODE.
                return Enum.TryParse(getString("ProcedureCodeLevelAtSchedule", null), true, out level) ? level : ProcedureCodeLevel.SPS_CODE;
            }
        }

        // Availability indicator keys
        public int DefAvailIndKey { get { return getInt("DefAvailIndKey", 1); } }
        public int DefUnAvailIndKey { get { return getInt("DefUnAvailIndKey", 2); } }
        /// <summary>
        /// The unavailable and closed indicators share the default key 2, so without file entries
        /// the two cannot be told apart by key.
        /// </summary>
        public int DefClosedIndKey { get { return getInt("DefClosedIndKey", 2); } }
        public int DefHolidayIndKey { get { return getInt("DefHolidayIndKey", 3); } }
        public int DefTransparentExceptionIndicatorKey { get { return getInt("DefTransparentExceptionIndicatorKey", -1); } }

        // Scheduling colours, "R,G,B"
        public string ScheduleAptValidColor { get { return getString("ScheduleAptValidColor", "0,128,0"); } }
        /// <summary>
        /// Colour settings stay as "R,G,B" text such as "0,128,0"; they are not parsed here, so a
        /// malformed entry reaches the caller unchanged.
        /// </summary>
        public string ScheduleAptValidAlternate_Color { get { return getString("ScheduleAptValidAlternate_Color", "0,0,255"); } }
        public string ScheduleAptWarningColor { get { return getString("ScheduleAptWarningColor", "255,255,0"); } }
        public string ScheduleAptWarningAlternate_Color { get { return getString("ScheduleAptWarningAlternate_Color", "255,165,0"); } }
        public string ScheduleAptErrorColor { get { return getString("ScheduleAptErrorColor", "255,0,0"); } }
        public string ScheduleAptErrorAlternate_Color { get { return getString("ScheduleAptErrorAlternate_Color", "128,0,128"); } }
        public string ScheduleAptPreviouslyBookedColor { get { return getString("ScheduleAptPreviouslyBookedColor", "255,215,0"); } }
        public string ScheduleAptPreviouslyBookedAlternate_Color { get { return getString("ScheduleAptPreviouslyBookedAlternate_Color", "210,180,140"); } }
        public string SchedulePatientAlreadyBookedColor { get { return getString("SchedulePatientAlreadyBookedColor", "0,0,0"); } }
        public string SchedulePatientAlreadyBookedAlternate_Color { get { return getString("SchedulePatientAlreadyBookedAlternate_Color", "128,128,128"); } }
        public string SchedulingSettingsWarningColor { get { return getString("SchedulingSettingsWarningColor", "255,218,185"); } }
        public string SchedulingSettingsWarningAlternateColor { get { return getString("SchedulingSettingsWarningAlternateColor", "255,192,203"); } }
        public string ScheduleDateHeaderColor { get { return getString("ScheduleDateHeaderColor", "0,0,0"); } }
        /// <summary>
        /// The font size is kept as text, "8" by default, not as a number.
        /// </summary>
        public string ScheduleDateHeaderFontSize { get { return getString("ScheduleDateHeaderFontSize", "8"); } }
        public bool ScheduleDateHeaderIsBold { get { return getBoolean("ScheduleDateHeaderIsBold", false); } }

        // Mammography and findings
        public decimal LateralityLeftKey { get { return getDecimal("LateralityLeftKey", 1m); } }
        /// <summary>
        /// Laterality keys are decimals read through getDecimal, defaulting to 1, 2 and 3 for left,
        /// right and both sides.
        /// </summary>
        public decimal LateralityRightKey { get { return getDecimal("LateralityRightKey", 2m); } }
        public decimal LateralityBiLateralKey { get { return getDecimal("LateralityBiLateralKey", 3m); } }
        public bool AutoCopyPriorFindings { get { return getBoolean("AutoCopyPriorFindings", false); } }
        public decimal MinimumBiradsSeverityForCopyPriorFindings { get { return getDecimal("MinimumBiradsSeverityForCopyPriorFindings", 0m); } }
        public int MergeFindingRecommendationsInDaysRange { get { return getInt("MergeFindingRecommendationsInDaysRange", 0); } }
        public bool MergeFindingRecommendationsWithDifferentLaterality { get { return getBoolean("MergeFindingRecommendationsWithDifferentLaterality", false); } }
        public bool ShowImpressionCopyMsgForExistingData { get { return getBoolean("ShowImpressionCopyMsgForExistingData", true); } }
        public bool ValidateLateralityAndModifierEnteredWhenRequired { get { return getBoolean("ValidateLateralityAndModifierEnteredWhenRequired", false); } }

        // Reports and delivery
        public string ReportDataWindowTabName { get { return getString("ReportDataWindowTabName", "Report"); } }
        /// <summary>
        /// An interval in milliseconds, 60000 by default, which is one minute.
        /// </summary>
        public int ReportRefreshIntervalMilliSeconds { get { return getInt("ReportRefreshIntervalMilliSeconds", 60000); } }
        public string PreliminaryReportWarning { get { return getString("PreliminaryReportWarning", "PRELIMINARY REPORT"); } }
        public string CRNDefaultDeliveryMethodRuleSetName { get { return getString("CRNDefaultDeliveryMethodRuleSetName", ""); } }
        /// <summary>
        /// Each delivery method key defaults to -1 when missing or unparseable.
        /// </summary>
        public decimal EmailDeliveryMethodKey { get { return getDecimal("EmailDeliveryMethodKey", -1m); } }
        public decimal FaxDeliveryMethodKey { get { return getDecimal("FaxDeliveryMethodKey", -1m); } }
        public decimal EDIDeliveryMethodKey { get { return getDecimal("EDIDeliveryMethodKey", -1m); } }
        public decimal SmsDeliveryMethodKey { get { return getDecimal("SmsDeliveryMethodKey", -1m); } }
        public bool UsePersonViaAddressForCarbonCopyPopulate { get { return getBoolean("UsePersonViaAddressForCarbonCopyPopulate", false); } }
        public bool UseNonBlindReadFlow { get { return getBoolean("UseNonBlindReadFlow", false); } }
        /// <summary>
        /// Read as an int, unlike the decimal keys around it, so a value such as "5.0" falls back
        /// to -1.
        /// </summary>
        public int OrderJustificationRequiredStatusKey { get { return getInt("OrderJustificationRequiredStatusKey", -1); } }
        public decimal ICDSearchDefaultCodingSchemeKey { get { return getDecimal("ICDSearchDefaultCodingSchemeKey", -1m); } }
        public string PatientHistoryWorklistSpec { get { return getString("PatientHistoryWorklistSpec", ""); } }

        // e-prescribing weight lookup
        public string WeightTableNameForRcopia { get { return getString("WeightTableNameForRcopia", "VITAL_SIGNS"); } }
        /// <summary>
        /// The weight lookup names a table, a value column, an ordering column and a sort
        /// direction, all returned as text with no validation here.
        /// </summary>
        public string WeightColumnNameForRcopia { get { return getString("WeightColumnNameForRcopia", "WEIGHT"); } }
        public string WeightColumnOrderForRcopia { get { return getString("WeightColumnOrderForRcopia", "MEASURE_DATE"); } }
        public string WeightSortOrderForRcopia { get { return getString("WeightSortOrderForRcopia", "DESC"); } }

        // DataWindow behaviour
        public string DataWindowsWithDoubleBuffer { get { return getString("DataWindowsWithDoubleBuffer", string.Empty); } }
        public string DataWindowsWithoutRTLLayout { get { return getString("DataWindowsWithoutRTLLayout", string.Empty); } }
        public bool DataWindowNameTranslationEnabled { get { return getBoolean("DataWindowNameTranslationEnabled", true); } }
        /// <summary>
        /// The default is empty, so getList returns an empty list rather than null.
        /// </summary>
        public List<string> NotTranslatedDWs { get { return getList("NotTranslatedDWs", ""); } }
        public bool HideDWFloatingControls { get { return getBoolean("HideDWFloatingControls", false); } }
        public bool ReloadGridAfterDefaultRowAdded { get { return getBoolean("ReloadGridAfterDefaultRowAdded", false); } }
        public bool RegisterTableDependencyChangeActive { get { return getBoolean("RegisterTableDependencyChangeActive", false); } }
        public bool PreventRecursivePositionChangedEvents { get { return getBoolean("PreventRecursivePositionChangedEvents", false); } }
        public bool DateShortcutEnabledForAllSlickers { get { return getBoolean("DateShortcutEnabledForAllSlickers", false); } }
        /// <summary>
        /// The key name is kept as text, "F8" by default.
        /// </summary>
        public string NextMandatoryDWFieldShortcutKey { get { return getString("NextMandatoryDWFieldShortcutKey", "F8"); } }
        public int PatientPictureBoxThreadWaitTime { get { return getInt("PatientPictureBoxThreadWaitTime", 100); } }
        /// <summary>
        /// The mask text passes through unchanged; the default is "(999) 000-0000".
        /// </summary>
        public string FaxNumberMask { get { return getString("FaxNumberMask", "(999) 000-0000"); } }
        public bool WorklistOrganizationsPerUser { get { return getBoolean("WorklistOrganizationsPerUser", false); } }
        public bool ExtendAuditingForMU { get { return getBoolean("ExtendAuditingForMU", false); } }
        /// <summary>
        /// Like every property here, this reparses on each read, so a caller that reads it in a
        /// loop repeats the dictionary lookup and parse every time.
        /// </summary>
        public bool VueMotionRemoveDomain { get { return getBoolean("VueMotionRemoveDomain", false); } }
    }
}
