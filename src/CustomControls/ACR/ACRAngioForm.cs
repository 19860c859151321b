/*
 * Dialog that shows the angio code tree from the lookup and reports the key of the picked code.
 * Each node carries its ACRNode in Tag and the key's string form as Name, and Name is what Select
 * searches. Selecting a node sets AngioCodeKey; a node without an ACRNode resets it to -1.
 * ACRPickerForm reuses Select for its own trees.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ACRCodesUCMockup;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR
{
    /// <summary>Picks an ACR angio code from the angio code tree; AngioCodeKey is -1 when none is picked.</summary>
    public class ACRAngioForm : Form
    {
        private readonly TreeView tvAngio = new TreeView { Dock = DockStyle.Fill, HideSelection = false };

        public ACRAngioForm()
        {
            Text = GUIIntercept.ApplyTranslation("ACR Angio Codes");
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 420);
            Controls.Add(tvAngio);
            Controls.Add(DialogButtons.OkCancel(this));
            AngioCodeKey = decimal.MinusOne;
            // The tree is filled only outside the designer, so the lookup is not read at design
            // time.
            if (!r2Common.Utils.DesignTime.Check)
                foreach (ACRNode node in ACRLookupLoader.LoadAngioFromLookup().RootLevel)
                    tvAngio.Nodes.Add(Node(node));
            tvAngio.AfterSelect += (s, e) => AngioCodeKey = e.Node.Tag is ACRNode ? ((ACRNode)e.Node.Tag).Key : decimal.MinusOne;
        }

        public decimal AngioCodeKey { get; private set; }

        public void SetSelection(decimal angioKey)
        {
            Select(tvAngio, angioKey);
        }

        /// <summary>
        /// Recurses, so every node arrives with its whole subtree already attached.
        /// </summary>
        private static TreeNode Node(ACRNode node)
        {
            TreeNode tn = new TreeNode(node.NodeDescription) { Tag = node, Name = node.Key.ToString() };
            foreach (ACRNode child in node.ACRChildrenNodes.Values)
                tn.Nodes.Add(Node(child));
            return tn;
        }

        // Selects the node named by the key, if the tree has it.
        internal static void Select(TreeView tree, decimal key)
        {
            // Find searches the whole tree, children included, by node Name, and the first match
            // wins; a null tree selects nothing.
            TreeNode node = tree == null ? null : tree.Nodes.Find(key.ToString(), true).FirstOrDefault();
            if (node != null)
                tree.SelectedNode = node;
        }
    }
}
