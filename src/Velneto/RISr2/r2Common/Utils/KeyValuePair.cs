using System;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>
    /// A mutable pair for lists and combo boxes: key/value (a decimal key and its text) or
    /// Key/Value (any item and its text). It shows its text, and pairs sort by text, then key.
    /// </summary>
    public class KeyValuePair : IComparable<KeyValuePair>, IComparable
    {
        public decimal key;
        public string value;

        public KeyValuePair() { }

        public KeyValuePair(object key, object value)
        {
            Key = key;
            Value = value;
            // a (decimal, text) pair is read through key/value too, as the availability overview's exam list does
            if (key is decimal) this.key = (decimal)key;
            this.value = value as string;
        }

        public object Key { get; set; }
        public object Value { get; set; }

        private string Text { get { return value ?? (Value == null ? null : Value.ToString()); } }

        public int CompareTo(KeyValuePair other)
        {
            if (other == null) return 1;
            int c = string.Compare(Text, other.Text, StringComparison.CurrentCulture);
            if (c != 0) return c;
            c = key.CompareTo(other.key);
            if (c != 0) return c;
            return string.Compare(Convert.ToString(Key), Convert.ToString(other.Key), StringComparison.Ordinal);
        }

        int IComparable.CompareTo(object obj)
        {
            return CompareTo(obj as KeyValuePair);
        }

        public override string ToString()
        {
            return Text ?? string.Empty;
        }
    }
}
