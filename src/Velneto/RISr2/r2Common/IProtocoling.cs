namespace Velneto.RISr2.r2Common
{
    /// <summary>A host form that knows the organisation structure its section protocols for.</summary>
    public interface IProtocoling
    {
        decimal GetOrgKeyFromSectionManager();
    }
}
