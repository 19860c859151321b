// Stand-in for Infragistics.Win.UltraWinTree (Infragistics WinForms suite): tree nodes with keys,
// check state, images and a per-node appearance, as the scheduling settings tree builds them.
using System;
using System.Collections;
using System.Collections.Generic;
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
        public int Count => nodes.Count;
        public UltraTreeNode this[int index] => nodes[index];
        public UltraTreeNode this[string key] => nodes.Find(n => n.Key == key);
        public void Add(UltraTreeNode node) { node.Parent = parent; nodes.Add(node); }
        public UltraTreeNode Add(string key, string text) { var n = new UltraTreeNode(key, text); Add(n); return n; }
        public void AddRange(UltraTreeNode[] range) { foreach (var n in range) Add(n); }
        public void Remove(UltraTreeNode node) { if (nodes.Remove(node)) node.Parent = null; }
        public void Clear() { foreach (var n in nodes) n.Parent = null; nodes.Clear(); }
        public IEnumerator<UltraTreeNode> GetEnumerator() => nodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => nodes.GetEnumerator();
    }

    public class UltraTreeNode
    {
        public UltraTreeNode() { Nodes = new TreeNodesCollection(this); }
        public UltraTreeNode(string key, string text) : this() { Key = key; Text = text; }
        public string Key { get; set; }
        public string Text { get; set; }
        public object Tag { get; set; }
        public UltraTreeNode Parent { get; internal set; }
        public TreeNodesCollection Nodes { get; }
        public bool Expanded { get; set; }
        public bool Visible { get; set; } = true;
        public CheckState CheckedState { get; set; }
        public Override Override { get; } = new Override();
        public List<object> LeftImages { get; } = new List<object>();
        public int Level => Parent == null ? 0 : Parent.Level + 1;
        public override string ToString() => Text;
    }
}
