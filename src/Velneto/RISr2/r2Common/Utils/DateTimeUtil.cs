using System;
using System.Globalization;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>
    /// The system's date and time formats: the time format string and input masks (24-hour when
    /// the culture's short time pattern is), and configured times of day turned into local time text.
    /// </summary>
    public static class DateTimeUtil
    {
        private static bool Is24Hour(string pattern)
        {
            return pattern.IndexOf('H') >= 0 || pattern.IndexOf('t') < 0;
        }

        /// <summary>Format string for a time of day: "HH:mm" on a 24-hour system, else "hh:mm tt".</summary>
        public static string GetSystemTimeFormatString()
        {
            return TimeMaskFormat(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);
        }

        /// <summary>The two-digit form of a time pattern: "HH:mm" for a 24-hour pattern, else "hh:mm tt".</summary>
        public static string TimeMaskFormat(string pattern)
        {
            return Is24Hour(pattern ?? "") ? "HH:mm" : "hh:mm tt";
        }

        /// <summary>The input mask of a time editor for the system's clock, whatever mask it had.</summary>
        public static string TimeInputMaskFormat(string mask)
        {
            return Is24Hour(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern) ? "hh:mm" : "hh:mm tt";
        }

        /// <summary>A configured time of day ("08:00", "8:00 AM" or a full date-time) as local time text in the system time format.</summary>
        public static string ConvertToLocalTime(string time)
        {
            DateTime dt;
            if (!DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal | DateTimeStyles.NoCurrentDateDefault, out dt)
                && !DateTime.TryParse(time, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal | DateTimeStyles.NoCurrentDateDefault, out dt))
                return time;
            return dt.ToString(GetSystemTimeFormatString(), CultureInfo.CurrentCulture);
        }

        /// <summary>The date with its day of the week, e.g. "Monday, 1/6/2025".</summary>
        public static string AddDayOfWeekToDateFormat(DateTime date)
        {
            return date.ToString("dddd, " + CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
        }
    }
}
