/*
 * Shows a list of modality keys as a check-box tree. Modality leaves are named "m" plus the key
 * and sorted by description; they sit under unit nodes, named "o" plus the key, only once the
 * loaded keys span more than one unit. DisplayModalities saves check and expand states by node
 * name, rebuilds the nodes through AddModality and GetNodeFor, and then reapplies those states. A
 * user's click goes through the AfterCheck handler, which pushes the new state down the subtree,
 * raises per-modality events and recomputes the ancestors. The bulk setters instead detach that
 * handler, set the leaves directly and then bring the unit nodes in line in one pass with
 * FixTreeChecking. Callers always see keys without the one-letter prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;


namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree
{
    public class ModalityTree : UserControl
    {
        /// <summary>
        /// Check states by node name. DisplayModalities fills this before rebuilding, and
        /// AddModality and GetNodeFor read it while the nodes are recreated. It is empty at other
        /// times, so nodes added then start checked.
        /// </summary>
        private readonly Dictionary<string, bool> _prevStates = new Dictionary<string, bool>();
        /// <summary>
        /// Holds only the names of nodes that were expanded, so every value is true. An empty map
        /// after the snapshot means no node was expanded.
        /// </summary>
        private readonly Dictionary<string, bool> _prevExpanded = new Dictionary<string, bool>();

        /// <summary>
        /// Set once two consecutive loaded modalities belong to different units. No code here sets
        /// it back to false, so every later load also builds unit nodes.
        /// </summary>
        private bool _multipleOrg = false;

        public delegate void ModalityCheckChangedHandler(string modalityKey, bool checkState);
        public event ModalityCheckChangedHandler ModalityCheckChanged;

        public delegate void MultipleChangesMadeChangeHandler();
        public event MultipleChangesMadeChangeHandler MultipleChangesMade;

        public delegate void BeforeModalityCheckChangeHandler();
        public event BeforeModalityCheckChangeHandler BeforeModalityCheckChange;

        public delegate void AfterModalityCheckChangeHandler();
        public event AfterModalityCheckChangeHandler AfterModalityCheckChange;

        public ModalityTree()
        {
            InitializeComponent();
            ModalityTreeView.AfterCheck += ModalityTreeViewAfterCheck;
        }

        /// <summary>
        /// Finds the leaf anywhere in the tree by its prefixed name, and ignores unknown keys and
        /// unchanged states. With invokeAfterCheck false the handler is detached for the
        /// assignment, so descendants, ancestors and events are not updated; the caller must fix
        /// the unit nodes afterwards.
        /// </summary>
        public void CheckModality(string modalityKey, bool checkState, bool invokeAfterCheck)
        {
            TreeNode[] treeNodes = ModalityTreeView.Nodes.Find("m" + modalityKey, true);
            if (treeNodes.Length == 0) return;
            TreeNode treeNode = treeNodes[0];
            if (treeNode.Checked == checkState) return;
            if (!invokeAfterCheck)
            {
                ModalityTreeView.AfterCheck -= ModalityTreeViewAfterCheck;
                treeNode.Checked = checkState;
                ModalityTreeView.AfterCheck += ModalityTreeViewAfterCheck;
            }
            else
            {
                treeNode.Checked = checkState;
            }
        }

        public void CheckModality(string modalityKey, bool checkState)
        {
            CheckModality(modalityKey, checkState, false);
        }

        /// <summary>
        /// Sets the leaves one by one, then FixTreeChecking brings the unit nodes in line, and a
        /// single MultipleChangesMade follows. With invokeAfterCheck true, each change also runs
        /// the AfterCheck handler and its events.
        /// </summary>
        public void CheckAllModalities(bool invokeAfterCheck)
        {
            List<string> modalityKeyList = GetAllModalities();
            foreach (string modalityKey in modalityKeyList)
            {
                CheckModality(modalityKey, true, invokeAfterCheck);
            }
            FixTreeChecking();

            if (MultipleChangesMade != null) MultipleChangesMade();
        }

        public void CheckAllModalities()
        {
            CheckAllModalities(false);
        }

        public void CheckAllModalitiesExceptInputList(string[] unCheckedModalities)
        {
            List<string> modalities = GetAllModalities();
            foreach (string modKey in modalities)
            {
                // A key is checked when it is absent from the list; for example, keys 3, 4 and 5
                // with the list {4} leave 3 and 5 checked.
                CheckModality(modKey, Array.IndexOf(unCheckedModalities, modKey) == -1);
            }
            FixTreeChecking();

            if (MultipleChangesMade != null) MultipleChangesMade();
        }

        public void CheckMultipleModalities(string[] checkedModalities)
        {
            List<string> modalityKeyList = GetAllModalities();
            foreach (string modalityKey in modalityKeyList)
            {
                CheckModality(modalityKey, Array.IndexOf(checkedModalities, modalityKey) > -1);
            }
            FixTreeChecking();

            if (MultipleChangesMade != null) MultipleChangesMade();
        }

        public bool IsModalityChecked(string modKey)
        {
            TreeNode[] treeNodes = ModalityTreeView.Nodes.Find("m" + modKey, true);
            // A key that is not in the tree counts as checked.
            if (treeNodes.Length == 0) return true;

            return treeNodes[0].Checked;
        }

        public void DisplayModalities(List<string> modalityKeyList)
        {
            _prevStates.Clear();
            _prevExpanded.Clear();
            // The snapshot must be taken before ResetData clears the nodes. Keying it by name lets
            // states carry over to the newly built node objects.
            foreach (TreeNode treeNode in GetAllNodes())
            {
                _prevStates[treeNode.Name] = treeNode.Checked;
                if (treeNode.IsExpanded)
                {
                    _prevExpanded[treeNode.Name] = treeNode.IsExpanded;
                }
            }
            ResetData();
            Modality modalities = ProcedureCodePickerCtr.mModality;
            List<Modality.MODALITYRow> mRows = new List<Modality.MODALITYRow>();
            decimal orgKey = 0;
            foreach (string key in modalityKeyList)
            {
                decimal modalityKey;
                // Keys that are not numeric are skipped silently.
                if (!decimal.TryParse(key, out modalityKey)) continue;
                Modality.MODALITYRow mRow = modalities.MODALITY.FindByMODALITY_KEY(modalityKey);
                mRows.Add(mRow);
                // orgKey starts at 0, so the first row only records its unit; with units 5, 5, 7
                // the flag is set at the third row. The flag must be settled before AddModality
                // runs, because GetNodeFor uses it to decide whether to create unit nodes.
                if (orgKey != 0 && orgKey != mRow.ORG_STRUCTURE_KEY && !_multipleOrg)
                {
                    _multipleOrg = true;
                }
                orgKey = mRow.ORG_STRUCTURE_KEY;
            }
            foreach (Modality.MODALITYRow mRow in mRows.OrderBy(x => x.DESCRIPTION))
            {
                AddModality(mRow);
            }
            foreach (TreeNode treeNode in GetAllNodes())
            {
                if (_prevExpanded.ContainsKey(treeNode.Name))
                {
                    treeNode.Expand();
                }
                // When no node was expanded before (the first load, or all collapsed), a node is
                // expanded if it is its parent's only child or the only root. A single chain of
                // units therefore opens all the way down to its modalities.
                if (_prevExpanded.Count == 0)
                {
                    if (treeNode.Parent != null && treeNode.Parent.Nodes.Count == 1)
                    {
                        treeNode.Expand();
                    }
                    else if (treeNode.Parent == null)
                    {
                        if (ModalityTreeView.Nodes.Count == 1)
                        {
                            treeNode.Expand();
                        }
                    }
                }

            }
            // Cleared so that AddModality calls outside a reload do not pick up stale states.
            _prevStates.Clear();
            _prevExpanded.Clear();
        }

        internal void ResetData()
        {
            ModalityTreeView.Nodes.Clear();
        }

        public List<string> GetAllInActiveModalities()
        {
            // Dropping the first character of each node name turns it back into the key.
            return GetAllNodes().Where(node => node.Checked == false && IsModality(node)).Select(node => node.Name.Remove(0, 1)).ToList();
        }
        public List<string> GetAllActiveModalities()
        {
            return GetAllNodes().Where(node => node.Checked && IsModality(node)).Select(node => node.Name.Remove(0, 1)).ToList();
        }
        public List<string> GetAllModalities()
        {
            return GetAllNodes().Where(node => IsModality(node)).Select(node => node.Name.Remove(0, 1)).ToList();
        }


        /// <summary>
        /// The handler detaches itself so that the checks it sets on other nodes do not re-enter
        /// it.
        /// </summary>
        private void ModalityTreeViewAfterCheck(object sender, TreeViewEventArgs e)
        {
            ModalityTreeView.AfterCheck -= ModalityTreeViewAfterCheck;
            try
            {
                List<TreeNode> children = new List<TreeNode>();
                // The list begins with e.Node itself, so a count above 1 means a node that has
                // children; BeforeModalityCheckChange is raised only in that case.
                GetAllNodes(e.Node, children);
                if (BeforeModalityCheckChange != null && children.Count > 1) BeforeModalityCheckChange();
                foreach (TreeNode child in children)
                {
                    // Events fire for every modality in the subtree, including e.Node when it is a
                    // leaf; unit nodes raise none.
                    child.Checked = e.Node.Checked;
                    if (child.Name[0] != 'm')
                        continue; // not modality -> no event
                    if (ModalityCheckChanged != null)
                    {
                        ModalityCheckChanged(child.Name.Substring(1), child.Checked);
                    }
                }
                TreeNode parent = e.Node.Parent;
                while (parent != null)
                {
                    bool allAreSame = true;
                    TreeNode treeNode = parent.Nodes[0];
                    for (int i = 1; i < parent.Nodes.Count; i++)
                    {
                        if (parent.Nodes[i].Checked != treeNode.Checked)
                            allAreSame = false;
                    }
                    // A parent is checked when any of its children is. Mixed children give true,
                    // and uniform children give their shared state: (checked, unchecked) gives
                    // checked, while (unchecked, unchecked) gives unchecked. This repeats up to
                    // the root.
                    parent.Checked = !allAreSame || treeNode.Checked;
                    parent = parent.Parent;
                }
            }
            finally
            {
                // Runs while the handler is still detached, so it does not re-enter.
                // AfterModalityCheckChange is raised even if the try block threw.
                ModalityTreeView.Nodes.Find(e.Node.Name, true)[0].Checked = e.Node.Checked;
                ModalityTreeView.AfterCheck += ModalityTreeViewAfterCheck;
                if (AfterModalityCheckChange != null) AfterModalityCheckChange();
            }
        }

        /// <summary>
        /// Detaching the handler keeps the recomputed unit checks from cascading down onto leaves
        /// and raising events.
        /// </summary>
        private void FixTreeChecking()
        {
            ModalityTreeView.AfterCheck -= ModalityTreeViewAfterCheck;
            foreach (TreeNode o in ModalityTreeView.Nodes)
            {
                FixCheckingRecursivly((TreeNode)o);
            }
            ModalityTreeView.AfterCheck += ModalityTreeViewAfterCheck;
        }

        /// <summary>
        /// A leaf reports its own state. A unit node becomes checked when at least one child is,
        /// and a node with no children becomes unchecked. Where followed by Count visits every
        /// child, so every subtree gets recomputed; a test that stopped at the first checked child
        /// would leave later subtrees untouched.
        /// </summary>
        private static bool FixCheckingRecursivly(TreeNode treeNode)
        {
            if (IsModality(treeNode)) return treeNode.Checked;
            treeNode.Checked = treeNode.Nodes
                .Cast<TreeNode>()
                .Where(FixCheckingRecursivly)
                .Count() > 0;
            return treeNode.Checked;
        }

        /// <summary>
        /// Unit nodes use the "o" prefix, so any name starting with "m" is a modality leaf.
        /// </summary>
        private static bool IsModality(TreeNode treeNode)
        {
            return treeNode.Name.StartsWith("m");
        }

        private void AddModality(Modality.MODALITYRow mRow)
        {
            // A new leaf is checked by default unless the snapshot holds a state for the same
            // name.
            TreeNode item = new TreeNode
            {
                Text = mRow.DESCRIPTION.Trim() + " - " + mRow.CODE,
                ToolTipText = mRow.DESCRIPTION,
                Name = "m" + mRow.MODALITY_KEY,
                Checked = true
            };
            if (_prevStates.ContainsKey(item.Name))
            {
                item.Checked = _prevStates[item.Name];
            }
            TreeNodeCollection parentNodes = GetNodeFor(mRow.ORG_STRUCTURE_KEY, null);
            parentNodes.Add(item);
        }


        /// <summary>
        /// Returns the collection that a child of unit orgKey belongs in. On first use it creates
        /// the unit's node and, through recursion, the nodes of its ancestors. The lookup table is
        /// fetched only once and passed down the recursion.
        /// </summary>
        private TreeNodeCollection GetNodeFor(decimal orgKey, OrganizationStructure organizationStructure)
        {
            TreeNode[] treeNodes = ModalityTreeView.Nodes.Find("o" + orgKey, true);
            if (treeNodes.Length != 0)
            {
                return treeNodes[0].Nodes;
            }
            if (organizationStructure == null)
            {
                organizationStructure = new OrganizationStructure();
                organizationStructure = (OrganizationStructure)RISDataStore.getInstance().getLookupTable(organizationStructure.DataSetName);
            }
            OrganizationStructure.ORG_STRUCTURERow os = organizationStructure.ORG_STRUCTURE.FindByORG_STRUCTURE_KEY(orgKey);
            TreeNodeCollection nodes = ModalityTreeView.Nodes;
            // The parent is resolved first, so nodes nest along the unit hierarchy. In single-unit
            // mode these calls also return the root collection and create nothing.
            if (!os.IsPARENT_ORG_STRUCTURE_KEYNull())
            {
                nodes = GetNodeFor(os.PARENT_ORG_STRUCTURE_KEY, organizationStructure);
            }
            // In single-unit mode, leaves go straight to the root.
            if (!_multipleOrg)
            {
                return ModalityTreeView.Nodes;
            }
            TreeNode item = new TreeNode
            {
                Text = os.CODE,
                ToolTipText = os.DESCRIPTION,
                Name = "o" + os.ORG_STRUCTURE_KEY,
                Checked = true
            };
            if (_prevStates.ContainsKey(item.Name))
            {
                item.Checked = _prevStates[item.Name];
            }
            nodes.Add(item);
            return item.Nodes;
        }
        /// <summary>
        /// Lists every node depth-first, each parent before its children.
        /// </summary>
        private IEnumerable<TreeNode> GetAllNodes()
        {
            List<TreeNode> children = new List<TreeNode>();
            foreach (TreeNode treeNode in ModalityTreeView.Nodes)
            {
                GetAllNodes(treeNode, children);
            }
            return children;
        }

        private static void GetAllNodes(TreeNode treeNode, ICollection<TreeNode> treeNodeList)
        {
            treeNodeList.Add(treeNode);
            foreach (TreeNode child in treeNode.Nodes)
            {
                GetAllNodes(child, treeNodeList);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a docked check-box tree whose tooltips show each node's full description.
        /// </summary>
        private void InitializeComponent()
        {
            ModalityTreeView = new Velneto.RISr2.r2Common.Controls.DoubleClickFixTreeView();
            SuspendLayout();
            ModalityTreeView.CheckBoxes = true;
            ModalityTreeView.Cursor = Cursors.Default;
            ModalityTreeView.Dock = DockStyle.Fill;
            ModalityTreeView.HotTracking = true;
            ModalityTreeView.Indent = 18;
            ModalityTreeView.Location = new System.Drawing.Point(0, 0);
            ModalityTreeView.Name = "ModalityTreeView";
            ModalityTreeView.ShowLines = false;
            ModalityTreeView.ShowNodeToolTips = true;
            ModalityTreeView.Size = new System.Drawing.Size(150, 150);
            ModalityTreeView.TabIndex = 0;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(this.ModalityTreeView);
            Name = "ModalityTree";
            ResumeLayout(false);
        }

        /// <summary>
        /// Container for designer components; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DoubleClickFixTreeView ModalityTreeView;
    }
}
