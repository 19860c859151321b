namespace Velneto.RISr2.UI.Utils
{
    /// <summary>One suggestion of an auto-complete search: the text shown (StrEntry) and the key of the row it stands for.</summary>
    public class AutoCompleteEntry
    {
        public string StrEntry { get; set; }
        public object Key { get; set; }

        public override string ToString()
        {
            return StrEntry;
        }
    }
}
