/*
 * The Nodes collection is the model, and the inner TreeView is only a view of it. BuildView
 * rebuilds the view whenever the search text changes, the control becomes visible, or
 * SelectedNodesKeys is set. Each view node's Tag points back to its model node, so checks,
 * expansions and collapses made in the view are written to the model and survive a rebuild. While
 * mBuilding is set, View_AfterCheck ignores check events, so the rebuild and the cascade to view
 * descendants are not written back again. Count, SelectedNodes and the key lists walk the model
 * depth-first, so they include nodes the search hides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;

namespace Velneto.RISr2.r2Common.Controls.SearchTreeView
{
    /// <summary>
    /// A tree of nodes (the Nodes model) with check boxes and a search box: typing in the box
    /// shows only the nodes whose text contains it, with their parents. Checking a node with
    /// CheckRecursively checks all its children too. SelectedNodes are the checked nodes.
    /// </summary>
    public class UltraSearchTree : UserControl
    {
        private readonly TextBox mSearch = new TextBox { Dock = DockStyle.Top };
        private readonly TreeView mView = new TreeView { Dock = DockStyle.Fill, ShowNodeToolTips = true, HideSelection = false };
        /// <summary>
        /// True while the view is filled or a check is cascaded through it.
        /// </summary>
        private bool mBuilding;

        public UltraSearchTree()
        {
            Nodes = new TreeNodesCollection(null);
            // The Fill view is added before the Top search box, so docking gives the box its strip
            // and the view the rest.
            Controls.Add(mView);
            Controls.Add(mSearch);
            mSearch.TextChanged += (s, e) => BuildView();
            mView.AfterCheck += View_AfterCheck;
            // The expansion is written to the model so a rebuild restores it.
            mView.AfterExpand += (s, e) => ((UltraTreeNode)e.Node.Tag).Expanded = true;
            mView.AfterCollapse += (s, e) => ((UltraTreeNode)e.Node.Tag).Expanded = false;
        }

        public TreeNodesCollection Nodes { get; private set; }
        /// <summary>
        /// Only CheckBox and CheckBoxTriState turn on the view's check boxes. The style is read at
        /// each rebuild.
        /// </summary>
        public NodeStyle NodeStyle { get; set; }
        public bool CheckRecursively { get; set; }
        public string TreeStyleSetName { get; set; }
        public IExternamToolTipsProvider ExternamToolTipsProvider { get; set; }

        public bool SearchBoxVisible
        {
            get { return mSearch.Visible; }
            set { mSearch.Visible = value; }
        }

        /// <summary>
        /// Pre-order: a node, then all of its descendants, before its next sibling. Hidden and
        /// filtered-out nodes are included.
        /// </summary>
        private IEnumerable<UltraTreeNode> All(IEnumerable<UltraTreeNode> nodes)
        {
            foreach (UltraTreeNode n in nodes)
            {
                yield return n;
                foreach (UltraTreeNode c in All(n.Nodes))
                    yield return c;
            }
        }

        /// <summary>The number of nodes at all levels.</summary>
        public int Count { get { return All(Nodes).Count(); } }

        /// <summary>
        /// Only fully checked nodes count, not indeterminate ones.
        /// </summary>
        public List<UltraTreeNode> SelectedNodes { get { return All(Nodes).Where(n => n.CheckedState == CheckState.Checked).ToList(); } }

        public List<string> SelectedNodesKeys
        {
            get { return SelectedNodes.Select(n => n.Key).ToList(); }
            set
            {
                // A null list unchecks every node. Keys that match no node are ignored, and every
                // node sharing a listed key is checked.
                HashSet<string> keys = new HashSet<string>(value ?? new List<string>());
                foreach (UltraTreeNode n in All(Nodes))
                    n.CheckedState = keys.Contains(n.Key) ? CheckState.Checked : CheckState.Unchecked;
                // Rebuilds so the view shows the new check states.
                BuildView();
            }
        }

        public List<string> ExpandedNodesKeys { get { return All(Nodes).Where(n => n.Expanded).Select(n => n.Key).ToList(); } }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Picks up changes made to Nodes while the control was hidden.
            if (Visible)
                BuildView();
        }

        private void BuildView()
        {
            // Set before filling, so any AfterCheck the view raises during the rebuild is not
            // written back to the model.
            mBuilding = true;
            mView.BeginUpdate();
            try
            {
                mView.CheckBoxes = NodeStyle == NodeStyle.CheckBox || NodeStyle == NodeStyle.CheckBoxTriState;
                mView.Nodes.Clear();
                // The search is trimmed, and an empty search shows every visible node.
                Add(mView.Nodes, Nodes, mSearch.Text.Trim());
            }
            finally
            {
                mView.EndUpdate();
                mBuilding = false;
            }
        }

        // Adds the nodes that match the search, or have a descendant that does; true when any was added.
        private bool Add(TreeNodeCollection target, IEnumerable<UltraTreeNode> nodes, string search)
        {
            bool any = false;
            // A node whose Visible is false is skipped together with its whole subtree.
            foreach (UltraTreeNode n in nodes.Where(n => n.Visible))
            {
                TreeNode view = new TreeNode(n.Text) { Tag = n, Name = n.Key, Checked = n.CheckedState == CheckState.Checked };
                if (!n.Override.NodeAppearance.BackColor.IsEmpty)
                    view.BackColor = n.Override.NodeAppearance.BackColor;
                if (ExternamToolTipsProvider != null)
                    view.ToolTipText = ExternamToolTipsProvider.GetTooltipForNode(n);
                // A case-insensitive substring match under the current culture. A null text
                // matches only the empty search.
                bool match = search.Length == 0 || (n.Text ?? "").IndexOf(search, StringComparison.CurrentCultureIgnoreCase) >= 0;
                // Once a node matches, its subtree is added with an empty search, so all its
                // visible descendants show. A non-matching node is kept only if a descendant
                // matches. For example, searching "ct" shows the parent "Radiology" because its
                // child "CT Head" matches, along with all of CT Head's children.
                if (Add(view.Nodes, n.Nodes, match ? "" : search) || match)
                {
                    target.Add(view);
                    // While searching, every shown node is expanded so the matches are visible.
                    // Otherwise the model's Expanded decides.
                    if (n.Expanded || search.Length > 0)
                        view.Expand();
                    any = true;
                }
            }
            return any;
        }

        private void View_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Check events raised during a rebuild or a cascade are ignored here.
            if (mBuilding)
                return;
            UltraTreeNode node = (UltraTreeNode)e.Node.Tag;
            CheckState state = e.Node.Checked ? CheckState.Checked : CheckState.Unchecked;
            node.CheckedState = state;
            // Without CheckRecursively only the clicked node changes.
            if (!CheckRecursively)
                return;
            // Model descendants are set too, including ones the search hides from the view.
            foreach (UltraTreeNode child in All(node.Nodes))
                child.CheckedState = state;
            // View descendants are set under mBuilding so their own AfterCheck events do not
            // cascade again.
            mBuilding = true;
            try
            {
                foreach (TreeNode v in Descendants(e.Node))
                    v.Checked = e.Node.Checked;
            }
            finally
            {
                mBuilding = false;
            }
        }

        private static IEnumerable<TreeNode> Descendants(TreeNode node)
        {
            foreach (TreeNode c in node.Nodes)
            {
                yield return c;
                foreach (TreeNode d in Descendants(c))
                    yield return d;
            }
        }
    }
}
