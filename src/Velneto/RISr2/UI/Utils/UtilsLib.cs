namespace Velneto.RISr2.UI.Utils
{
    /// <summary>Helpers of the user interface: DataTable filter escaping and availability-exception text.</summary>
    public static partial class UtilsLib
    {
        /// <summary>Escapes a value for a quoted literal of a DataTable filter (a quote is doubled).</summary>
        public static string EscapeChars(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
