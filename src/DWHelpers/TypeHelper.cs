/*
 * Converts between the values controls hold and DataColumn types, and builds DataTable Select and
 * RowFilter expressions from a filter field, a filter value and two key limits.
 * ConvertToProperType and DateTimeParse report a failed conversion as DBNull.Value or false.
 * GetFilterString types each literal by its matched column through ValueTerm, which reuses both.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers
{
    /// <summary>
    /// Conversions between control values and DataColumn types, and the row filter strings the
    /// data windows select rows with.
    /// </summary>
    public static class TypeHelper
    {
        /// <summary>
        /// Tried only after both culture-based parses fail, and only on the trimmed text.
        /// </summary>
        private static readonly string[] DateFormats = { "yyyy,M,dd,HH,mm,ss", "yyyy,M,d,H,m,s", "yyyyMMdd", "yyyyMMddHHmmss", "yyyy-MM-ddTHH:mm:ss" };

        /// <summary>True when any of the values is null or gives an empty text.</summary>
        public static bool IsNullOrEmpty(params object[] values)
        {
            foreach (object v in values)
            {
                // A value whose ToString gives an empty text counts too, so DBNull.Value and an
                // empty string both make the result true.
                if (v == null || v.ToString().Length == 0)
                    return true;
            }
            return false;
        }

        public static bool DateTimeParse(string s, ref DateTime dt)
        {
            if (string.IsNullOrEmpty(s))
                return false;
            DateTime parsed;
            // The current culture is tried first, then the invariant culture, then the exact
            // formats; dt is written only on success, so a failed parse leaves it unchanged.
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed)
                || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed)
                || DateTime.TryParseExact(s.Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
            {
                dt = parsed;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Always encodes as PNG, whatever the image's own format; null gives null.
        /// </summary>
        public static byte[] ImageToBytes(Image img)
        {
            if (img == null)
                return null;
            using (MemoryStream ms = new MemoryStream())
            {
                img.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Converts a control value to the DataColumn type. Null, Skip, DBNull, blank text and
        /// values that do not convert give DBNull.Value.
        /// </summary>
        public static object ConvertToProperType(object value, Type type)
        {
            // Null-like inputs and Skip markers become DBNull.Value before any type is looked at,
            // as does whitespace-only text.
            if (value == null || value == DBNull.Value || value is Skip)
                return DBNull.Value;
            if (value is string && ((string)value).Trim().Length == 0)
                return DBNull.Value;
            // A value already of the target type, or any value when no type or object is asked
            // for, is returned as it is, untrimmed.
            if (type == null || type == typeof(object) || type.IsInstanceOfType(value))
                return value;
            if (type == typeof(string))
                return value.ToString();
            string s = value.ToString().Trim();
            if (s.Length == 0)
                return DBNull.Value;
            try
            {
                if (type == typeof(DateTime))
                {
                    DateTime dt = DateTime.MinValue;
                    return DateTimeParse(s, ref dt) ? (object)dt : DBNull.Value;
                }
                if (type == typeof(bool))
                {
                    string u = s.ToUpperInvariant();
                    return u == "Y" || u == "YES" || u == "TRUE" || u == "1" || u == "CHECKED";
                }
                if (type == typeof(Guid))
                    return new Guid(s);
                if (type == typeof(TimeSpan))
                    return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
                // Needed because a bool's text, True or False, does not parse as a number below;
                // true becomes 1 and false 0.
                if (value is bool && (type == typeof(decimal) || type == typeof(int) || type == typeof(short) || type == typeof(long)))
                    return Convert.ChangeType((bool)value ? 1 : 0, type);
                decimal d;
                // The parsed decimal is then cast, so " 12.6 " for an int column becomes 13, while
                // a value beyond the type's range throws and ends in DBNull.Value.
                if (decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out d)
                    || decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                    return Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
                return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return DBNull.Value;
            }
        }

        /// <summary>
        /// The Select expression for the rows of dt whose filterField equals filterValue, limited to
        /// the current PPS_KEY and SPS_ID when the window is limited to the first PPS (keys other
        /// than decimal.MinValue). A filter field in angle brackets names a column of the table
        /// (&lt;COLUMN&gt;), or else is a free-form filter whose value is the expression itself. No
        /// filter field gives the key limits alone.
        /// </summary>
        public static string GetFilterString(string filterField, string filterValue, DataTable dt, decimal ppsKey, decimal spsId)
        {
            string filter = "";
            if (!string.IsNullOrEmpty(filterField))
            {
                string named = filterField.Trim('<', '>');
                if (filterField.StartsWith("<") && (dt == null || !dt.Columns.Contains(named)))
                {
                    // A bracketed name that is not a column, or no table, makes the filter value
                    // itself the whole expression, used as written.
                    filter = filterValue ?? "";
                }
                else if (filterField.StartsWith("<"))
                {
                    filter = "[" + named + "]" + ValueTerm(filterValue, dt.Columns[named]);
                }
                else
                {
                    filter = "[" + filterField + "]" + ValueTerm(filterValue, dt != null ? dt.Columns[filterField] : null);
                }
            }
            // Example: field <STATUS> on a string column, value A, ppsKey 5 and spsId
            // decimal.MinValue give ([STATUS] = 'A') AND [PPS_KEY] = 5 when the table has PPS_KEY.
            filter = AddKeyLimit(filter, filterField, "PPS_KEY", ppsKey, dt);
            filter = AddKeyLimit(filter, filterField, "SPS_ID", spsId, dt);
            return filter;
        }

        private static string AddKeyLimit(string filter, string filterField, string column, decimal key, DataTable dt)
        {
            // No limit is added for the decimal.MinValue sentinel, a missing table or column, or
            // when filterField equals the column name, ignoring case.
            if (key == decimal.MinValue || dt == null || !dt.Columns.Contains(column) || column.Equals(filterField, StringComparison.OrdinalIgnoreCase))
                return filter;
            string term = "[" + column + "] = " + key.ToString(CultureInfo.InvariantCulture);
            // The existing filter is parenthesised so an OR inside a free-form expression cannot
            // escape the AND.
            return filter.Length == 0 ? term : "(" + filter + ") AND " + term;
        }

        private static string ValueTerm(string value, DataColumn dc)
        {
            if (value == null || value.Length == 0)
                return " IS NULL";
            Type t = dc == null ? typeof(string) : dc.DataType;
            if (t == typeof(string) || t == typeof(Guid) || t == typeof(char))
                return " = '" + value.Replace("'", "''") + "'";
            if (t == typeof(DateTime))
            {
                DateTime dt = DateTime.MinValue;
                if (DateTimeParse(value, ref dt))
                    return " = #" + dt.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
                return " = '" + value.Replace("'", "''") + "'";
            }
            if (t == typeof(bool))
                return " = " + ConvertToProperType(value, t).ToString().ToLowerInvariant();
            decimal d;
            // Numbers are read with the invariant culture only; a text that is not a number falls
            // back to a quoted comparison.
            if (decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
                return " = " + d.ToString(CultureInfo.InvariantCulture);
            return " = '" + value.Replace("'", "''") + "'";
        }
    }
}
