namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Search
{
    /// <summary>
    /// An filter used with the records search
    /// </summary>
    public class SearchFilter
    {
        /// <summary>
        /// Defines the various types of operators that filters can have
        /// </summary>
        public enum OperationType
        {
            /// <summary>
            /// Equals is the first member and so has the value zero, which is what
            /// default(OperationType) gives; moving it would change the meaning of an unset
            /// operation, although the Operation field also initializes to it explicitly.
            /// </summary>
            Equals,
            Like,
            StartsWith,
            Contain,
            LikeOneOfCommaSeperated
        }

        /// <summary>
        /// The operation to apply with this filter
        /// </summary>
        public OperationType Operation = OperationType.Equals;

        /// <summary>
        /// The column to compare
        /// </summary>
        public string ColumnName;

        /// <summary>
        /// The value to compare
        /// </summary>
        public object Value;
    }
}
