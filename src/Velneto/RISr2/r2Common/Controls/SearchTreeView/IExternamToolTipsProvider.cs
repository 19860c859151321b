using Infragistics.Win.UltraWinTree;

namespace Velneto.RISr2.r2Common.Controls.SearchTreeView
{
    /// <summary>Gives the tooltip of a node of an UltraSearchTree (empty for none).</summary>
    public interface IExternamToolTipsProvider
    {
        string GetTooltipForNode(UltraTreeNode node);
    }
}
