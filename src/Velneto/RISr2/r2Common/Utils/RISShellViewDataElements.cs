namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>What the RIS shell has selected: SectionCode is the organisation key of the current section, set by the host.</summary>
    public static class RISShellViewDataElements
    {
        public static decimal SectionCode { get; set; }
    }
}
