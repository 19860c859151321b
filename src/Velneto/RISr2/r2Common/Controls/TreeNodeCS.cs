using System.Windows.Forms;

namespace Velneto.RISr2.r2Common.Controls
{
    /// <summary>A tree node that carries a value (such as an organisation key) besides its text.</summary>
    public class TreeNodeCS : TreeNode
    {
        public object NodeValue { get; set; }

        /// <summary>The node's value (its NodeValue).</summary>
        public object Value { get { return NodeValue; } }
    }
}
