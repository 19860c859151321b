/*
 * Extends IStrategy with OnLoad and ClearState, so implementers supply four members.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy
{
    public interface IStrategyOnLoadAndClearable : IStrategy
    {
        void OnLoad();

        void ClearState();
    }
}
