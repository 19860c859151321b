// Stand-in for Infragistics.Win.UltraWinTree (Infragistics WinForms suite): tree nodes with keys,
// check state, images and a per-node appearance, as the scheduling settings tree builds them, and a
// tree control that shows them through a WinForms TreeView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public enum NodeStyle { Default, Standard, CheckBox, CheckBoxTriState, OptionButton }

    public class Override
    {
        public Appearance NodeAppearance { get; set; } = new Appearance();
        public NodeStyle NodeStyle { get; set; }
    }

    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly UltraTreeNode parent;
        private readonly List<UltraTreeNode> nodes = new List<UltraTreeNode>();
        public TreeNodesCollection(UltraTreeNode parent) { this.parent = parent; }
        internal UltraTree Tree { get; set; }
        internal UltraTree OwnerTree => parent != null ? parent.Tree : Tree;
        public int Count => nodes.Count;
        public UltraTreeNode this[int index] => nodes[index];
        public UltraTreeNode this[string key] => nodes.Find(n => n.Key == key);
        public void Add(UltraTreeNode node) { node.Parent = parent; node.RootCollection = this; nodes.Add(node); OwnerTree?.Changed(); }
        public UltraTreeNode Add(string key, string text) { var n = new UltraTreeNode(key, text); Add(n); return n; }
        public UltraTreeNode Add(string key) => Add(key, key);
        public void AddRange(UltraTreeNode[] range) { foreach (var n in range) Add(n); }
        public void Remove(UltraTreeNode node) { if (nodes.Remove(node)) { node.Parent = null; node.RootCollection = null; OwnerTree?.Changed(); } }
        public void Clear() { foreach (var n in nodes) { n.Parent = null; n.RootCollection = null; } nodes.Clear(); OwnerTree?.Changed(); }
        public IEnumerator<UltraTreeNode> GetEnumerator() => nodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => nodes.GetEnumerator();
    }

    public class UltraTreeNode
    {
        private string text;
        private bool expanded;
        private CheckState checkedState;
        public UltraTreeNode() { Nodes = new TreeNodesCollection(this); }
        public UltraTreeNode(string key, string text) : this() { Key = key; this.text = text; }
        public string Key { get; set; }
        public string Text { get => text; set { text = value; Tree?.Changed(); } }
        public object Tag { get; set; }
        public UltraTreeNode Parent { get; internal set; }
        internal TreeNodesCollection RootCollection { get; set; }
        internal UltraTree Tree => Parent != null ? Parent.Tree : RootCollection?.Tree;
        public TreeNodesCollection Nodes { get; }
        public bool Expanded { get => expanded; set { expanded = value; Tree?.Changed(); } }
        public bool Visible { get; set; } = true;
        public CheckState CheckedState { get => checkedState; set { checkedState = value; Tree?.Changed(); } }
        public Override Override { get; } = new Override();
        public List<object> LeftImages { get; } = new List<object>();
        public int Level => Parent == null ? 0 : Parent.Level + 1;
        public override string ToString() => Text;
    }

    public class SelectedNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly List<UltraTreeNode> nodes = new List<UltraTreeNode>();
        public int Count => nodes.Count;
        public UltraTreeNode this[int index] => nodes[index];
        public void Add(UltraTreeNode node) { if (!nodes.Contains(node)) nodes.Add(node); }
        public void Remove(UltraTreeNode node) => nodes.Remove(node);
        public void Clear() => nodes.Clear();
        public IEnumerator<UltraTreeNode> GetEnumerator() => nodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => nodes.GetEnumerator();
    }

    /// <summary>A tree of UltraTreeNodes shown through a WinForms TreeView (check boxes when NodeStyle is CheckBox).</summary>
    public class UltraTree : Control
    {
        private readonly TreeView view = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private NodeStyle nodeStyle;
        private bool dirty, syncing;

        public UltraTree()
        {
            Nodes = new TreeNodesCollection(null) { Tree = this };
            Controls.Add(view);
            view.AfterCheck += (s, e) => { if (!syncing && e.Node.Tag is UltraTreeNode n) { n.CheckedState = e.Node.Checked ? CheckState.Checked : CheckState.Unchecked; AfterCheck?.Invoke(this, new NodeEventArgs(n)); } };
            view.AfterExpand += (s, e) => { if (!syncing && e.Node.Tag is UltraTreeNode n) n.Expanded = true; };
            view.AfterCollapse += (s, e) => { if (!syncing && e.Node.Tag is UltraTreeNode n) n.Expanded = false; };
            view.AfterSelect += (s, e) =>
            {
                if (syncing || !(e.Node.Tag is UltraTreeNode n)) return;
                SelectedNodes.Clear();
                SelectedNodes.Add(n);
                AfterSelect?.Invoke(this, EventArgs.Empty);
            };
            view.HandleCreated += (s, e) => Rebuild();
        }

        public TreeNodesCollection Nodes { get; }
        public SelectedNodesCollection SelectedNodes { get; } = new SelectedNodesCollection();
        public NodeStyle NodeStyle { get => nodeStyle; set { nodeStyle = value; Changed(); } }
        public Override Override { get; } = new Override();
        public event EventHandler<NodeEventArgs> AfterCheck;
        public event EventHandler AfterSelect;

        /// <summary>The view is rebuilt from the nodes once the current changes are done.</summary>
        internal void Changed()
        {
            if (dirty || syncing) return;
            dirty = true;
            if (view.IsHandleCreated) view.BeginInvoke((Action)Rebuild);
        }

        public override void Refresh() { Rebuild(); base.Refresh(); }

        private void Rebuild()
        {
            dirty = false;
            syncing = true;
            try
            {
                view.BeginUpdate();
                view.CheckBoxes = nodeStyle == NodeStyle.CheckBox || nodeStyle == NodeStyle.CheckBoxTriState;
                view.Nodes.Clear();
                Add(view.Nodes, Nodes);
                view.EndUpdate();
            }
            finally { syncing = false; }
        }

        private static void Add(TreeNodeCollection target, TreeNodesCollection nodes)
        {
            foreach (UltraTreeNode n in nodes)
            {
                if (!n.Visible) continue;
                var t = new TreeNode(n.Text ?? n.Key ?? "") { Tag = n, Checked = n.CheckedState == CheckState.Checked, Name = n.Key ?? "" };
                if (!n.Override.NodeAppearance.BackColor.IsEmpty) t.BackColor = n.Override.NodeAppearance.BackColor;
                target.Add(t);
                Add(t.Nodes, n.Nodes);
                if (n.Expanded) t.Expand();
            }
        }
    }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(UltraTreeNode node) { TreeNode = node; }
        public UltraTreeNode TreeNode { get; }
    }
}
