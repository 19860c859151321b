namespace Velneto.RISr2.r2Common.Utils.DataSet
{
    /// <summary>Reads paged lookup results: the server notes the number of rows matching in all pages in the page's TotalLookupRows property.</summary>
    public static class PartialLookupExt
    {
        public static uint TotalLookupRows(System.Data.DataTable page)
        {
            object total = page.ExtendedProperties["TotalLookupRows"];
            return total == null ? (uint)page.Rows.Count : System.Convert.ToUInt32(total);
        }
    }
}
