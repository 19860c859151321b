using System.Data;
using System.Drawing.Drawing2D;

namespace Velneto.RISr2.Lib.util
{
    /// <summary>Process-wide display flags and a small DataColumn helper.</summary>
    public static class Statics
    {
        /// <summary>True when the user interface runs right to left.</summary>
        public static bool RightToLeft { get; set; }

        /// <summary>Smoothing used when the product draws its own tabs and borders.</summary>
        public static SmoothingMode Smothing { get; set; } = SmoothingMode.AntiAlias;

        private const string NotNullKey = "Statics.SchemaNotNull";

        /// <summary>
        /// Lets the column take nulls while data is bound, remembering that its schema did not,
        /// so IsDataColumnNullable still reports the column as required.
        /// </summary>
        public static void SetDataColumnNullable(DataColumn column)
        {
            if (!column.AllowDBNull)
                column.ExtendedProperties[NotNullKey] = true;
            column.AllowDBNull = true;
        }

        /// <summary>Whether the column's schema takes nulls (a column only relaxed by SetDataColumnNullable does not).</summary>
        public static bool IsDataColumnNullable(DataColumn column)
        {
            return column.AllowDBNull && !column.ExtendedProperties.ContainsKey(NotNullKey);
        }
    }
}
