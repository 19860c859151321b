using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// A button that carries a strategy: the DataWindow's StrategyProvider extends it with the
    /// strategy name and its parameter controls, and runs the strategy when a parameter changes or
    /// is clicked (a StrategyControl named among its own parameters runs on its own click).
    /// </summary>
    public class StrategyControl : Button
    {
    }
}
