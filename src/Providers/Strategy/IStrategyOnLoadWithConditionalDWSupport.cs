namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy
{
    /// <summary>
    /// A strategy that also runs when a DataWindow shown on a condition is loaded, and drops its
    /// state when that DataWindow is cleared.
    /// </summary>
    public interface IStrategyOnLoadWithConditionalDWSupport : IStrategy
    {
        void OnLoad();

        void ClearState();
    }
}
