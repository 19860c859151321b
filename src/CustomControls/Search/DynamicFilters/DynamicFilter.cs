using System.Collections.Generic;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Search.DynamicFilters
{
    /// <summary>The values a search field is filtered on that are only known when the search runs (such as the user's schedule groups).</summary>
    public class DynamicFilter
    {
        private readonly List<string> mValues;

        public DynamicFilter(IEnumerable<string> values)
        {
            mValues = new List<string>(values);
        }

        /// <summary>The values joined by the delimiter.</summary>
        public string StringDelimted(string delimiter)
        {
            return string.Join(delimiter, mValues);
        }
    }
}
