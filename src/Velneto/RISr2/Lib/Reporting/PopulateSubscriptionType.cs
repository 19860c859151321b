namespace Velneto.RISr2.Lib.Reporting
{
    /// <summary>Which changes a populated report follows: those of the container's tabs only, or of both its tabs and DataWindows.</summary>
    public enum PopulateSubscriptionType
    {
        Both,
        Tabs,
    }
}
