/*
 * Builds a lazily loaded TreeView of tables and columns from a relations DataSet that it fetches
 * from RISDataStore, with one root node per DynamicSearchLevel. BuildDynamicSearchTreeEmpty
 * replaces the DataSet, builds the level roots and first-level table nodes, and fills the
 * SITE_WORKLIST root with its columns straight away. Deeper nodes are created only on demand by
 * loadSubNodesDynamicSearchTree, which BeforeExpand and showExistsPath call; placeholder
 * "DummyNode" children make unexpanded nodes show an expand glyph. GetSelectedNodePath walks from
 * the selected node up to its root and joins the TableRelationPath of each table node into one
 * text path, and it sets the public One2NRelation field as it does so. BuildDynamicSearchTreePath
 * takes such a path back, rebuilds the tree and expands it down to the node the path names.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Lib;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore.WebReference;
using log4net;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors
{
    public partial class DynamicSearchTablesTreeControl : UserControl
    {
        #region members
        //Enum DynamicSearchLevels
        private enum DynamicSearchLevel
        {
            /// <summary>
            /// These values double as indexes into treeView1.Nodes. BuildDynamicSearchTreeEmpty
            /// adds one root per value in ascending order, so SITE_WORKLIST is root 0 and REPORT is
            /// root 3. buildFirstLevel, addReportAndSiteReportMaxVersion and the firstLevel array
            /// rely on that order, so renumbering or reordering the values breaks them.
            /// </summary>
            SITE_WORKLIST = 0,
            MESSAGE = 1,
            DICTATION = 2,
            REPORT = 3,
            PPS = 4,
            SPS = 5,
            REQUESTED_PROCEDURE = 6,
            ORDERS = 7,
            VISIT = 8,
            PATIENT = 9
        }

        //Enum DataItemType
        public enum DataItemType { Title, Table, Column, DummyNode }

        //Class DynamicSearchTreePathStepProperties
        public class DynamicSearchTreePathStepProperties
        {
            /// <summary>
            /// Every tree node's Tag holds one of these, and loadSubNodesDynamicSearchTree and
            /// GetSelectedNodePath cast Tag to this type without checking. The filter passed in is
            /// stored as given, which is either empty or wrapped in pipes, as in "|filter|".
            /// </summary>
            public DynamicSearchTreePathStepProperties(DataItemType type, bool one2NRelation, string filter = "")
            {
                mDataType = type;
                Filter = filter;
                One2NRelation = one2NRelation;
            }
            /// <summary>
            /// This decides how a node is expanded and how it contributes to the selected path:
            /// Title for level roots, Table and Column for alternating data levels, and DummyNode
            /// for placeholders.
            /// </summary>
            public DataItemType mDataType
            {
                get;
                private set;
            }
            /// <summary>
            /// For a Column node this is the table that owns the column, not a child table.
            /// loadSubNodesDynamicSearchTree uses it to look up the owning table's relations.
            /// </summary>
            public string TableName { get; set; }
            /// <summary>
            /// For a nested table this has the form ".NAME (parentCol)(childCol)". First-level
            /// tables take it from table extended properties. GetSelectedNodePath concatenates
            /// these strings and reads the text inside the last "(...)".
            /// </summary>
            public string TableRelationPath { get; set; }
            public string Filter { get; set; }
            public bool One2NRelation { get; set; }
        }
        //Class Relation
        private class Relation
        {
            /// <summary>
            /// Holds one DataRelation reduced to its first parent and child columns, as collected
            /// by addTableNodesToDynamicSearchTree.
            /// </summary>
            public string TableName;
            public string ParentColumn;
            public string ChildColumn;
            public Relation(string tableName, string parentColumn, string childColumn)
            {
                TableName = tableName;
                ParentColumn = parentColumn;
                ChildColumn = childColumn;
            }
        }
        public static log4net.ILog Logger = Velneto.RISr2.Lib.LogWriter.LogManager.GetCachedLogger("DynamicSearch.TablesTree");

        /// <summary>
        /// This is shared by every instance. addTableToTreeView uses only whether getRelated
        /// returns null for a table name.
        /// </summary>
        private static readonly Velneto.RISr2.Lib.DataTableIndexManager lookupIdentifier = Velneto.RISr2.Lib.DataTableIndexManager.getInstance(Velneto.RISr2.Lib.UserPreferenceCacheHelper.getInstance(Velneto.RISr2.Datastore.DSDetails.applicationUser.APPLICATION_USER.PREFERENCESColumn));

        /// <summary>
        /// Replaced on each BuildDynamicSearchTreeEmpty call. Every lazy expansion looks its tables
        /// up in this set by name, so nodes built from an earlier set resolve against the current
        /// one.
        /// </summary>
        private System.Data.DataSet mDynamicSearchTreeDS;
        /// <summary>
        /// Output of GetSelectedNodePath: it holds the relation flag of the node that was selected
        /// when that method last ran. Callers should read it only after that call.
        /// </summary>
        public bool One2NRelation = true;
        #endregion
        #region Constructors
        public DynamicSearchTablesTreeControl()
        {
            if (Logger.IsDebugEnabled)
                Logger.Debug("DynamicSearchTablesTreeControl constructor start.");

            InitializeComponent();
            // At design time the expand and draw handlers are not attached, so the designer never
            // triggers loads from mDynamicSearchTreeDS. The double-click handler is attached in
            // InitializeComponent either way.
            if (!DesignTime.Check)
            {
                treeView1.BeforeExpand += new TreeViewCancelEventHandler(treeview1_BeforeExpand);
                treeView1.DrawNode += new DrawTreeNodeEventHandler(treeView_DrawNode);
                treeView1.Scrollable = true;
            }
            if (Logger.IsDebugEnabled)
                Logger.Debug("DynamicSearchTablesTreeControl constructor end.");

        }
        #endregion
        #region Destructors

        protected override void Dispose(bool disposing)
        {
            // Removing uses new delegate instances; that works because delegates compare by target
            // and method. Removing a handler that was never added, as at design time, has no
            // effect.
            treeView1.BeforeExpand -= new TreeViewCancelEventHandler(treeview1_BeforeExpand);
            treeView1.DrawNode -= new DrawTreeNodeEventHandler(treeView_DrawNode);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Methods

        /// <summary>
        /// A new Font object is created on every call, derived from the tree's current font.
        /// </summary>
        private Font bold()
        {
            return new Font(treeView1.Font, FontStyle.Bold);
        }
        public void BuildDynamicSearchTreePath(string treePath)
        {
            if (Logger.IsDebugEnabled)
                Logger.Debug("BuildDynamicSearchTreePath function start.");
            // The tree is always rebuilt from a freshly fetched DataSet before any path is
            // restored, so earlier expansions and selections are lost.
            BuildDynamicSearchTreeEmpty();
            if (!string.IsNullOrEmpty(treePath))
            {
                showExistsPath(treePath);
            }

            if (Logger.IsDebugEnabled)
                Logger.Debug("BuildDynamicSearchTreePath function end.");

        }

        /// <summary>
        /// Searches only the direct children of node and returns the first child whose Text matches
        /// exactly. Filtered table nodes carry their "|filter|" suffix in Text, so the search text
        /// must include it.
        /// </summary>
        private TreeNode findNode(string sonNodeText, TreeNode node)
        {
            foreach (TreeNode sonNode in node.Nodes)
            {
                if (sonNode.Text == sonNodeText)
                {
                    if (Logger.IsDebugEnabled)
                        Logger.Debug(string.Format("The node {0} was found in {1} sons list.", sonNodeText, node.Text));
                    return sonNode;
                }
            }
            if (Logger.IsDebugEnabled)
                Logger.Debug(string.Format("The node {0} was not found in {1} sons list.", sonNodeText, node.Text));
            return null;
        }
        /// <summary>
        /// When no child matches, the tree selection is left unchanged and null is returned.
        /// Callers treat null as the end of the path.
        /// </summary>
        private TreeNode selectLevel(string columnSelectedText, TreeNode node)
        {
            TreeNode selectedNode = findNode(columnSelectedText, node);
            if (selectedNode != null)
            {
                if (Logger.IsDebugEnabled)
                    Logger.Debug(string.Format("The selected node is {0}.", columnSelectedText));
                treeView1.SelectedNode = selectedNode;
                return selectedNode;
            }
            else
            {
                return null;
            }

        }

        //Select the node as described in treeParhPath and nevigates to that node.
        private void showExistsPath(string treePath)
        {
            if (Logger.IsDebugEnabled)
                Logger.Debug(string.Format("showExistsPath function start. treePath {0}.", treePath));
            // The helper parses treePath into LevelName, SelectedColumn and an ordered list of
            // steps. The walk below reads its steps from index 1 on.
            DynamicSearchTreeHelper helper = new DynamicSearchTreeHelper(treePath);
            int helperIdx = helper.DynamicSearchTableStructure.Count;
            TreeNode currTreeNode;
            int idx;
            string tablSubtreeName;
            // A SITE_WORKLIST path only names a column directly under root 0. That root's columns
            // exist from the start, so no loading is needed.
            if (helper.LevelName == (Enum.GetName(typeof(DynamicSearchLevel), DynamicSearchLevel.SITE_WORKLIST)))
            {
                selectLevel(helper.SelectedColumn, treeView1.Nodes[0]);
                if (Logger.IsDebugEnabled)
                    Logger.Debug("The user chooses a SITE WORKLIST column.");
            }
            else
            {
                currTreeNode = null;
                idx = 1;
                tablSubtreeName = helper.DynamicSearchTableStructure[idx].TableName;
                foreach (TreeNode pathLevelNode in treeView1.Nodes)
                {
                    // The match is by substring, because level roots are titled "<LEVEL> Level",
                    // for example "PATIENT Level".
                    if (pathLevelNode.Text.Contains(helper.LevelName))
                    {
                        // Loading the level root gives its first-level tables their placeholder
                        // children. Each later load is needed because findNode only sees nodes
                        // that already exist.
                        loadSubNodesDynamicSearchTree(pathLevelNode);
                        // Steps marked Irrelevant are skipped to reach the first step that names a
                        // first-level table node.
                        while (helper.DynamicSearchTableStructure[idx].PartOfTheTree == DynamicSearchTreeHelper.PathRole.Irrelevant)
                        {
                            idx++;
                        }
                        currTreeNode = findNode(helper.DynamicSearchTableStructure[idx].NodeText, pathLevelNode);
                        // Loading the table replaces its placeholder with column nodes and adds
                        // related tables under those columns. The next iteration can then find
                        // them.
                        loadSubNodesDynamicSearchTree(currTreeNode);
                        treeView1.SelectedNode = currTreeNode;
                        break;
                    }
                }
		        // Moves past the first-level step, so the loop below starts at the first nested
		        // table.
		        idx++;
                while (idx < helperIdx)
                {
                    // If no level root matched, or the first-level table was not found, nothing
                    // can be walked. The method logs and stops.
                    if (currTreeNode == null)
                    {
                        Logger.Error("showExistsPath function error. The first level table node does not exist.");
                        return;
                    }
                    // Each step takes two tree levels: first the column in the current table that
                    // links to the next table, then the table node itself.
                    currTreeNode = selectLevel(helper.DynamicSearchTableStructure[idx].ParentTableColumn, currTreeNode);
                    if (currTreeNode != null)
                    {
                        loadSubNodesDynamicSearchTree(currTreeNode);

                    }
                    else
                    {
                        Logger.Error(string.Format("showExistsPath function error Selecting {0} node. Node does not exist.", helper.DynamicSearchTableStructure[idx].ParentTableColumn));
                        return;
                    }
                    currTreeNode = selectLevel(helper.DynamicSearchTableStructure[idx].TableName, currTreeNode);
                    if (currTreeNode != null)
                    {
                        loadSubNodesDynamicSearchTree(currTreeNode);
                    }
                    else
                    {
                        Logger.Error(string.Format("showExistsPath function error Selecting {0} node. Node does not exist.", helper.DynamicSearchTableStructure[idx].TableName));
                        return;
                    }
                    idx++;
                }
                // If the walk did not reach this point, no column is selected and the last node
                // found stays selected.
                if (currTreeNode != null)
                {
                    currTreeNode = selectLevel(helper.SelectedColumn, currTreeNode);
                    if (currTreeNode != null)
                    {
                        loadSubNodesDynamicSearchTree(currTreeNode);
                    }
                }


                if (Logger.IsDebugEnabled)
                    Logger.Debug("showExistsPath function end.");
            }
        }

        //Draw node if it was highlighted and not focused.
        private void treeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            if (Logger.IsDebugEnabled)
                Logger.Debug("treeView_DrawNode function start.");
            // Custom painting applies only to a selected node while the tree lacks focus. It fills
            // the bounds with the system highlight colors so the selection stays visible; every
            // other case falls back to default drawing.
            if (e.Node == null) return;
            var selected = (e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected;
            var unfocused = !e.Node.TreeView.Focused;
            if (selected && unfocused)
            {
                var font = e.Node.NodeFont ?? e.Node.TreeView.Font;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                TextRenderer.DrawText(e.Graphics, e.Node.Text, font, e.Bounds, SystemColors.HighlightText, TextFormatFlags.Default);
            }
            else
            {
                e.DrawDefault = true;
            }
            if (Logger.IsDebugEnabled)
                Logger.Debug("treeView_DrawNode function end.");
        }
        //Expand node.
        private void treeview1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (Logger.IsDebugEnabled)
                Logger.Debug("treeview1_BeforeExpand event start.");
            // Builds the node's children before it opens, so nodes appear only as the user drills
            // down.
            loadSubNodesDynamicSearchTree(e.Node);
            if (Logger.IsDebugEnabled)
                Logger.Debug("treeview1_BeforeExpand event end.");
        }
        private string getDestColumnName(string tableRelationPath)
        {
            // Returns the text inside the second parenthesis group. For example, ".ORDERS
            // (A_KEY)(B_KEY)" splits on '(' into ".ORDERS ", "A_KEY)" and "B_KEY)", and this gives
            // "B_KEY". A path with fewer than two groups throws IndexOutOfRangeException.
            return tableRelationPath.Split('(')[2].Split(')')[0];
        }

        //Expand Node and load sub nodes.
        private void loadSubNodesDynamicSearchTree(TreeNode node)
        {
            // The SITE_WORKLIST root is skipped because its columns are built eagerly and have no
            // deeper levels. A null node, which can come from a failed findNode, is ignored.
            if (node != null && node.Text != "SITE_WORKLIST")
            {
                if (Logger.IsDebugEnabled)
                    Logger.Debug(string.Format("loadSubNodesDynamicSearchTree function start. Node name {0}.", node.Text));

                DynamicSearchTreePathStepProperties data = (DynamicSearchTreePathStepProperties)node.Tag;
                // Expanding a level root only adds a placeholder to each first-level table that
                // has no children. The tables' real columns wait until each table is expanded
                // itself.
                if (data.mDataType == DataItemType.Title)
                {
                    if (Logger.IsDebugEnabled)
                        Logger.Debug(string.Format("The node {0} is a level node (represents Title).", node.Text));
                    //Add level1 node son's sons(level2) before user expand level1 node.
                    foreach (TreeNode titleNode in node.Nodes)
                    {
                        if (titleNode.Nodes.Count == 0)
                        {
                            TreeNode dummyNode = new TreeNode("DummyNode");
                            DynamicSearchTreePathStepProperties dummyNodeProperties = new DynamicSearchTreePathStepProperties(DataItemType.DummyNode, true);
                            dummyNode.Tag = dummyNodeProperties;
                            titleNode.Nodes.Add(dummyNode);
                        }
                    }
                }
                else
                {
                    // A leading placeholder means the table's columns were never loaded. Clearing
                    // it first keeps "DummyNode" out of the column list and out of
                    // GetSelectedNodePath's "#" list.
                    if (node.Nodes.Count > 0 && node.Nodes[0].Text == "DummyNode")
                    {
                        //Add level2 node son's sons(level3) and son's sons's sons(level4) etc.. before user expand level2 node son.
                        if (Logger.IsDebugEnabled)
                            Logger.Debug(string.Format("The node's {0} son represent dummy node.", node.Text));
                        node.Nodes.Clear();
                        addColumnNodesToDynamicSearchTree(node, mDynamicSearchTreeDS.Tables[data.TableName]);
                    }
                    // Tables and columns alternate. For a table node, each column that has no
                    // children yet gets its related child tables. For a column node, each child
                    // table that has no children yet gets its columns. So the tree always stays
                    // one level ahead of what is visible.
                    if (data.mDataType == DataItemType.Table)
                    {
                        if (Logger.IsDebugEnabled)
                            Logger.Debug(string.Format("The node {0} represent a table.", node.Text));
                        //Add node son's sons.
                        foreach (TreeNode column in node.Nodes)
                        {
                            if (column.Nodes.Count == 0)
                            {
                                DynamicSearchTreePathStepProperties props = (DynamicSearchTreePathStepProperties)column.Tag;
                                // props.TableName is the table owning this column.
                                // addTableNodesToDynamicSearchTree picks, from that table's
                                // relations, those whose parent column matches the column's text.
                                addTableNodesToDynamicSearchTree(column, mDynamicSearchTreeDS.Tables[props.TableName]);
                            }
                        }
                    }
                    else
                    {
                        if (Logger.IsDebugEnabled)
                            Logger.Debug(string.Format("The node {0} represent a column.", node.Text));
                        //Add node son's sons.
                        foreach (TreeNode table in node.Nodes)
                        {
                            if (table.Nodes.Count == 0)
                            {
                                DynamicSearchTreePathStepProperties propTable = (DynamicSearchTreePathStepProperties)table.Tag;
                                // Child table nodes built by addTableToTreeView have no
                                // placeholder, so their columns are added here, one level before
                                // the user expands them.
                                addColumnNodesToDynamicSearchTree(table, mDynamicSearchTreeDS.Tables[propTable.TableName]);
                            }
                        }
                    }
                }
            }
            if (Logger.IsDebugEnabled)
                Logger.Debug("loadSubNodesDynamicSearchTree function end.");
        }

        //Add DynamicSearchLevel Node.
        private void buildTreeLevels(int levelIndexs, string levelName)
        {
            if (Logger.IsDebugEnabled)
                Logger.Debug(string.Format(" buildTreeLevels function start. Level name {0}.", levelName));
            // The display text has a space, "PATIENT Level", while the Tag's TableName has none,
            // "PATIENTLevel". Title tags carry One2NRelation false and an empty relation path, so
            // they add nothing to GetSelectedNodePath.
            TreeNode titleNode = new TreeNode(levelName + " Level");
            titleNode.Tag = new DynamicSearchTreePathStepProperties(DataItemType.Title, false) { TableName = levelName + "Level", TableRelationPath = "" };
            treeView1.Nodes.Add(titleNode);
            // Each level root becomes the selection when it is added, so after a full build the
            // last root added (PATIENT Level) is selected.
            treeView1.SelectedNode = titleNode;
            if (Logger.IsDebugEnabled)
                Logger.Debug("buildTreeLevels function end.");
        }
        //Add first level tables sons, level2 nodes.
        private void buildFirstLevel(int levelIndexs, string levelName, string[][] firstLevel)
        {
            if (Logger.IsDebugEnabled)
                Logger.Debug(string.Format("buildFirstLevel function start. Level name {0}.", levelName));
            // firstLevel is indexed by level value, and each entry lists the table names placed
            // directly under that level's root. Every name must exist in mDynamicSearchTreeDS, or
            // dt is null and the next line throws.
            foreach (string safeName in firstLevel[levelIndexs])
            {
                DataTable dt = mDynamicSearchTreeDS.Tables[safeName];
                string filterString = dt.ExtendedProperties["Filter"] as string;
                // Every listed table needs this property. If it is null, Contains throws, and the
                // catch in BuildDynamicSearchTreeEmpty ends the build of the remaining levels.
                string TableRelationPath = dt.ExtendedProperties["LinkToSITE_WORKLIST"] as string;
                // If the shared link does not go through this level, a per-level property such as
                // "ORDERSLinkToSITE_WORKLIST" is used instead. If that is missing too, an error is
                // logged and the shared link is kept.
                if (!TableRelationPath.Contains(levelName))
                {
                    string levelLink = dt.ExtendedProperties[levelName + "LinkToSITE_WORKLIST"] as string;
                    if (levelLink != null)
                    {
                        TableRelationPath = levelLink;
                        if (Logger.IsDebugEnabled)
                            Logger.Debug(string.Format("Table {0} took the link to SITE_WORKLIST from {1} LinkToSITE_WORKLIST propertie. The link {2}.", safeName, levelName, TableRelationPath));
                    }
                    else
                    {
                        Logger.Error(string.Format("Table {0} has not have the level name in the link to SITE_WORKLIST.Level name {1}. LinkToSITE_WORKLIST {2}.", safeName, levelName, TableRelationPath));
                    }
                }
                bool one2NRelation = true;
                // Only the exact string "False" clears the flag. A missing property or any other
                // value leaves the table marked one-to-many.
                if (dt.ExtendedProperties.Contains("One2NRelation") && (string)dt.ExtendedProperties["One2NRelation"] == "False")
                {
                    one2NRelation = false;
                }
                TreeNode tableNode;
                if (filterString != null)
                {
                    // For filtered tables the node text is "NAME|filter|". showExistsPath and
                    // GetSelectedNodePath's "#" list both see that text.
                    tableNode = new TreeNode(safeName + "|" + filterString + "|");
                    if (Logger.IsDebugEnabled)
                        Logger.Debug(string.Format("Table {0} has filter {1}.", safeName, filterString));
                    tableNode.Tag = new DynamicSearchTreePathStepProperties(DataItemType.Table, one2NRelation, "|" + filterString + "|") { TableName = safeName, TableRelationPath = TableRelationPath };
                }
                else
                {
                    tableNode = new TreeNode(safeName);
                    tableNode.Tag = new DynamicSearchTreePathStepProperties(DataItemType.Table, one2NRelation, "") { TableName = safeName, TableRelationPath = TableRelationPath };
                }
                //Bold user rersontable.
                bool UserrPersonalTable = (levelName == safeName || safeName == "PERSON" || ("SITE_" + levelName == safeName) || safeName == "SITE_PERSON") && levelName != "MESSAGE" && levelName != "REPORT";
                // For example, under PATIENT the tables PATIENT, PERSON, SITE_PATIENT and
                // SITE_PERSON are shown in bold. Under MESSAGE and REPORT none are, although the
                // max-version nodes added later are bold.
                if (UserrPersonalTable)
                {
                    tableNode.NodeFont = bold();
                }
                treeView1.Nodes[levelIndexs].Nodes.Add(tableNode);
                if (Logger.IsDebugEnabled)
                    Logger.Debug(string.Format("{0} add to level 1 , level 0 is :{0}.", safeName, levelName));
            }
            if (Logger.IsDebugEnabled)
                Logger.Debug("buildFirstLevel function end.");
        }
        //Add dhe dims maximum version
        private void addReportAndSiteReportMaxVersion()
        {
            if (Logger.IsDebugEnabled)
                Logger.Debug("addReportAndSiteReportMaxVersion function start.");
            if (mDynamicSearchTreeDS.Tables.Contains("REPORT"))
            {
                // A second, filtered node for the latest report version is added next to the plain
                // REPORT node, if the DataSet has that table. Its relation path ends with the
                // filter, and GetSelectedNodePath still extracts "REPORT_KEY" from it.
                TreeNode tableNode = new TreeNode("REPORT|IS_MAX_VERSION = 'Y'|");
                if (Logger.IsDebugEnabled)
                    Logger.Debug(string.Format("Table {0} has filter {1}.", "REPOR", "IS_MAX_VERSION = 'Y'"));
                tableNode.Tag = new DynamicSearchTreePathStepProperties(DataItemType.Table, false, "|IS_MAX_VERSION = 'Y'|")
                {
                    TableName = DynamicSearchLevel.REPORT.ToString(),
                    TableRelationPath = "REPORT" + "-" + "SITE_WORKLIST" + ".REPORT" + " (REPORT_KEY)(REPORT_KEY)" + "|IS_MAX_VERSION = 'Y'|"
                };
                tableNode.NodeFont = bold();
                // The REPORT root is found by its enum value, which assumes the roots were added
                // in enum order.
                treeView1.Nodes[(int)DynamicSearchLevel.REPORT].Nodes.Add(tableNode);
            }
            if (mDynamicSearchTreeDS.Tables.Contains("SITE_REPORT"))
            {
                TreeNode tableNode = new TreeNode("SITE_REPORT|IS_MAX_VERSION = 'Y'|");
                if (Logger.IsDebugEnabled)
                    Logger.Debug(string.Format("Table {0} has filter {1}.", "SITE_REPORT", "IS_MAX_VERSION = 'Y'"));
                tableNode.Tag = new DynamicSearchTreePathStepProperties(DataItemType.Table, false, "|IS_MAX_VERSION = 'Y'|")
                {
                    TableName = "SITE_REPORT",
                    TableRelationPath = "REPORT" + " - " + "SITE_WORKLIST" + ".SITE_REPORT" + " (REPORT_KEY)(REPORT_KEY)" + "|IS_MAX_VERSION = 'Y'|"
                };
                tableNode.NodeFont = bold();
                treeView1.Nodes[(int)DynamicSearchLevel.REPORT].Nodes.Add(tableNode);
            }
            // Sorting after both additions places the max-version nodes in text order among the
            // REPORT level's other tables.
            sortNodes(treeView1.Nodes[(int)DynamicSearchLevel.REPORT]);
            if (Logger.IsDebugEnabled)
                Logger.Debug("addReportAndSiteReportMaxVersion function end.");
        }

        private void sortNodes(TreeNode nodeToSort)
        {
            // TreeNodeCollection has no sort of its own, so the nodes are copied out, sorted by
            // Text with culture-sensitive CompareTo, and added back. List.Sort is not stable, so
            // nodes with equal text may change order.
            List<TreeNode> nodes = new List<TreeNode>(nodeToSort.Nodes.Count);
            foreach (TreeNode node in nodeToSort.Nodes)
            {
                nodes.Add(node);
            }

            // We sort the list
            nodes.Sort((n1, n2) => n1.Text.CompareTo(n2.Text));

            // Replace the Nodes in TreeNode
            nodeToSort.Nodes.Clear();
            for (int i = 0; i < nodes.Count; i++)
            {
                nodeToSort.Nodes.Add(nodes[i]);
            }
        }
        //Add SITE_WORKLIST Tree Node.
        private void buildLevelSITE_WORKLIST()
        {
            if (Logger.IsDebugEnabled)
                Logger.Debug("buildLevelSITE_WORKLIST function start.");
            // Unlike the other levels, this root is titled without " Level" and is filled with
            // columns at once. loadSubNodesDynamicSearchTree never expands it further.
            TreeNode titleNode = new TreeNode("SITE_WORKLIST");
            titleNode.Tag = new DynamicSearchTreePathStepProperties(DataItemType.Title, false) { TableName = "SITE_WORKLIST", TableRelationPath = "SITE_WORKLIST-SITE_WORKLIST" };
            treeView1.Nodes.Add(titleNode);
            treeView1.SelectedNode = titleNode;
            addColumnNodesToDynamicSearchTree(titleNode, mDynamicSearchTreeDS.Tables["SITE_WORKLIST"]);
            if (Logger.IsDebugEnabled)
                Logger.Debug("buildLevelSITE_WORKLIST function end.");
        }
        //Rebuild and empty tree, that be loads only levels and firstLevel nodes.
        public void BuildDynamicSearchTreeEmpty()
        {
            if (Logger.IsDebugEnabled)
                Logger.Debug("BuildDynamicSearchTreeEmpty function start."); ;

            // The data is fetched outside the try block, so a failure in the service call reaches
            // the caller, and the existing tree and DataSet stay unchanged.
            DynamicSearchTreeRelationsData data = ((ServiceWse)RISDataStore.getInstance()).createDynamicSearchTreeRelationsDS();

            mDynamicSearchTreeDS = data.ds;
            string[][] firstLevel = data.firstLevel;
            // Old nodes are cleared only after the new DataSet is in place, so no expansion can
            // run against a stale DataSet.
            treeView1.Nodes.Clear();
            try
            {

                // Enum.GetValues returns the values in ascending order. That adds roots at indexes
                // equal to each level's value, and buildFirstLevel depends on this.
                foreach (DynamicSearchLevel level in Enum.GetValues(typeof(DynamicSearchLevel)))
                {
                    int levelIndexs = (int)level;
                    string levelName = level.ToString();
                    if (Logger.IsDebugEnabled)
                        Logger.Debug(string.Format("The level is {0}.", levelName));
                    if (level == DynamicSearchLevel.SITE_WORKLIST)
                    {
                        buildLevelSITE_WORKLIST();
                    }
                    else
                    {
                        buildTreeLevels(levelIndexs, levelName);
                        buildFirstLevel(levelIndexs, levelName, firstLevel);
                    }
                }
                //Add the dhems maximum version 
                addReportAndSiteReportMaxVersion();
            }
            catch (Exception ex)
            {
                // A failure is logged and swallowed, which leaves a partially built tree. Later
                // index lookups by level can then fail.
                Logger.Error(string.Format("BuildDynamicSearchTreeEmpty function threw exception {0}.", ex.ToString()));
            }
            if (Logger.IsDebugEnabled)
				Logger.Debug("BuildDynamicSearchTreeEmpty function end.");
        }
        //Add table nodes.
        private void addTableToTreeView(string tableName, string parentColumns, string ChildColumns, TreeNode CurrTreeNode)
        {
            if (Logger.IsDebugEnabled)
				Logger.Debug(string.Format("addTableToTreeView function start.Table name {0}.", tableName));

            bool one2NRelation = true;
            // A related table stays one-to-many unless getRelated knows it and the table node
            // above this column is already marked not one-to-many. So the "not one-to-many" mark
            // passes down only through tables that getRelated knows.
            if (lookupIdentifier.getRelated(tableName) != null && !((DynamicSearchTreePathStepProperties)CurrTreeNode.Parent.Tag).One2NRelation)
            {
                one2NRelation = false;
            }

            // Unlike first-level nodes, the relation path here never includes the filter, even
            // though the node text does.
            DataTable table = mDynamicSearchTreeDS.Tables[tableName];
            string filterString = table.ExtendedProperties["Filter"] as string;
            if (filterString != null)
            {
                TreeNode tableNode = new TreeNode(tableName + "|" + filterString + "|");
                // The path records the link as ".CHILD (parentColumns)(childColumns)", and a
                // parent's path plus these pieces form GetSelectedNodePath's result.
                DynamicSearchTreePathStepProperties nodeProperties =  new DynamicSearchTreePathStepProperties(DataItemType.Table, one2NRelation, "|" + filterString + "|")
                {TableName = tableName,
                 TableRelationPath = "." + tableName + " (" + parentColumns + ")(" + ChildColumns + ")"};
                tableNode.Tag = nodeProperties;
                CurrTreeNode.Nodes.Add(tableNode);
            }
            else
            {
                 
                TreeNode tableNode = new TreeNode(tableName);
                DynamicSearchTreePathStepProperties nodeProperties =  new DynamicSearchTreePathStepProperties(DataItemType.Table, one2NRelation, "")
                                                                                                                { TableName = tableName, TableRelationPath = "." + tableName + " (" + parentColumns + ")(" + ChildColumns + ")" };
                tableNode.Tag = nodeProperties;
                CurrTreeNode.Nodes.Add(tableNode);
            }
            if (Logger.IsDebugEnabled)
                Logger.Debug(string.Format("Table {0} was add.", tableName));
        }

        //Add table nodes son.
        private void addTableNodesToDynamicSearchTree(TreeNode currTreeNode, DataTable dt)
        {
            if (Logger.IsDebugEnabled)
                Logger.Debug("addTableNodesToDynamicSearchTree function start.");
            // Relations are ordered by child table name, so tables[0] is the alphabetically first
            // related table.
            DataRelation[] treeRelations = dt.ChildRelations.OfType<DataRelation>().OrderBy(x => x.ChildTable.TableName).ToArray();
            if (Logger.IsDebugEnabled)
                Logger.Debug(string.Format("The current tree node is {0}.", currTreeNode.Text));

            var tables = new List<Relation>();
            foreach (DataRelation p in treeRelations)
            {
                // Only the first column of each relation is compared with the tree node's text, so
                // every relation collected here has the same parent column.
                if (p.ParentColumns[0].ColumnName == currTreeNode.Text)
                {
                    tables.Add(new Relation(p.ChildTable.TableName, p.ParentColumns[0].ColumnName, p.ChildColumns[0].ColumnName));
                }
            }
            // With no relation the column gets no children and no expand glyph. With exactly one,
            // it gets a single table node.
            if (tables.Count == 0)
            {
                if (Logger.IsDebugEnabled)
                    Logger.Debug("addTableNodesToDynamicSearchTree function end.");
                return;
            }
            else if (tables.Count == 1)
            {
                addTableToTreeView(tables[0].TableName, tables[0].ParentColumn, tables[0].ChildColumn, currTreeNode);

            }
            else if (tables[0].TableName == DynamicSearchLevel.REPORT.ToString())
            {
                // When several relations share this column, a child node is added only when the
                // first related table is REPORT or MESSAGE linked through its own key column. In
                // any other case with several relations, no table is added.
                if (tables[0].ParentColumn == "REPORT_KEY")
                {
                    // For a key-to-key link, the parent column is used for both sides of the
                    // recorded path.
                    if (tables[0].ChildColumn == "REPORT_KEY")
                    {
                        addTableToTreeView(tables[0].TableName, tables[0].ParentColumn,
                                      tables[0].ParentColumn, currTreeNode); // remove self-relation in TableRelationPath column. ParentColumns-ParentColumns.
                    }
                    else
                    {
                        // Every collected relation has the same parent column, so
                        // tables[1].ParentColumn is the same text as tables[0].ParentColumn.
                        addTableToTreeView(tables[0].TableName, tables[0].ParentColumn,
                                      tables[1].ParentColumn, currTreeNode);
                    }
                }

            }
            else if (tables[0].TableName == DynamicSearchLevel.MESSAGE.ToString())
            {
                if (tables[0].ParentColumn == "MESSAGE_KEY")
                {
                    if (tables[0].ChildColumn == "MESSAGE_KEY")
                    {
                        addTableToTreeView(tables[0].TableName, tables[0].ParentColumn,
                                      tables[0].ParentColumn, currTreeNode); // remove self-relation in TableRelationPath column.
                    }
                    else
                    {
                        addTableToTreeView(tables[0].TableName, tables[0].ParentColumn,
                                      tables[1].ParentColumn, currTreeNode);
                    }
                }
            }
            if (Logger.IsDebugEnabled)
                Logger.Debug("addTableNodesToDynamicSearchTree function end.");
        }
        //Add table Columns nodes.
        private void addColumnNodesToDynamicSearchTree(TreeNode CurrTreeNode, System.Data.DataTable dt)
        {
            if (Logger.IsDebugEnabled)
				Logger.Debug("addColumnNodesToDynamicSearchTree function start.");
            // Each column node's Tag records this owning table, and later expansion uses it to
            // find relations.
            string tableName = dt.TableName;

            List<string> colPropertiesNames = new List<string>();
            if (Logger.IsDebugEnabled)
				Logger.Debug(string.Format("The current tree node is {0}.", CurrTreeNode.Text));

            foreach (DataColumn dc in dt.Columns)
            {
                colPropertiesNames.Add(dc.ColumnName);
            }
            // Columns are listed alphabetically using the default culture-sensitive string order,
            // not in DataTable order.
            colPropertiesNames.Sort();
            foreach (string colName in colPropertiesNames)
            {
                DataColumn dc = dt.Columns[colName];
                string columnName = dc.ColumnName;

                TreeNode columnNode = new TreeNode(columnName);
                // Each column node gets its own italic Font, derived from the tree's current font.
                columnNode.NodeFont = new Font(treeView1.Font, FontStyle.Italic);
                DynamicSearchTreePathStepProperties nodeProperties = new DynamicSearchTreePathStepProperties(DataItemType.Column, true, "") { TableName = dt.TableName, TableRelationPath = "" };
                columnNode.Tag = nodeProperties;
                CurrTreeNode.Nodes.Add(columnNode);
                if (Logger.IsDebugEnabled)
					Logger.Debug(string.Format("column {0} was add", columnName));
            }
            if (Logger.IsDebugEnabled)
				Logger.Debug("addColumnNodesToDynamicSearchTree function end.");


        }
        //Get relation between chosen node and  SITE_WORKLIST.
        public string GetSelectedNodePath()
        {
            if (Logger.IsDebugEnabled)
                Logger.Debug("GetSelectedNodePath function start.");
            // With nothing selected, an empty string is returned and One2NRelation is left
            // unchanged.
            TreeNode currTreeNode = treeView1.SelectedNode;
            string selectedNodePath;
            if (treeView1.SelectedNode == null)
            {
                if (Logger.IsDebugEnabled)
					Logger.Debug("ColumnPath function end. the return value is a empty string.");
                return string.Empty;
            }
            List<string> pathsBetweenColumnAndRoot = new List<string>();
            string columnPath = "";
            DynamicSearchTreePathStepProperties properties;
            properties = (DynamicSearchTreePathStepProperties)currTreeNode.Tag;
            switch (properties.mDataType)
            {
                // A level root is not a searchable item, so it returns an empty path and resets
                // One2NRelation to true.
                case DataItemType.Title:
                    if (Logger.IsDebugEnabled)
                        Logger.Debug("ColumnPath function end. the return value is a empty string.");
                    One2NRelation = true;
                    return string.Empty;
                case DataItemType.Table:
                    if (Logger.IsDebugEnabled)
						Logger.Debug(string.Format("The selected node represent a table {0}.", treeView1.SelectedNode.Text));
                    One2NRelation = properties.One2NRelation;
                    // The destination column is the text in the last "(...)" group. For example,
                    // "REPORT-SITE_WORKLIST.REPORT (REPORT_KEY)(REPORT_KEY)|IS_MAX_VERSION = 'Y'|"
                    // gives "REPORT_KEY". The walk below starts at this table node itself, so its
                    // own path is included.
                    string[] pathArray = properties.TableRelationPath.Split('(');
                    string destColumn = pathArray[pathArray.Length - 1].Split(')')[0];
                    columnPath = "+" + destColumn;
                    break;
                default:
                    if (Logger.IsDebugEnabled)
						Logger.Debug(string.Format("The selected node represent a column {0}.", treeView1.SelectedNode.Text));
                    // A column takes its relation flag from the table node directly above it.
                    One2NRelation = ((DynamicSearchTreePathStepProperties)currTreeNode.Parent.Tag).One2NRelation;
                    // The texts of any child table nodes already loaded under the column are added
                    // after '#'. For example, column A_KEY with child tables T1 and T2 gives
                    // "+A_KEY#T1#T2".
                    foreach (TreeNode oneDArrayContactColumn in currTreeNode.Nodes)
                    {
                        columnPath = columnPath + "#" + oneDArrayContactColumn.Text;
                    }
                    columnPath = "+" + currTreeNode.Text + columnPath;
                    // The walk starts from the owning table, so the column itself is not added
                    // again as a path piece.
                    currTreeNode = currTreeNode.Parent;
                    break;

            }
            // Only Table nodes add a piece, collected from the leaf up. Column nodes in between
            // add nothing, because the child table's path already names the linking column.
            while (currTreeNode != null)
            {
                properties = (DynamicSearchTreePathStepProperties)currTreeNode.Tag;
                if (properties.mDataType == DataItemType.Table)
                {
                    pathsBetweenColumnAndRoot.Add(properties.TableRelationPath);
                }
                currTreeNode = currTreeNode.Parent;
            }
            string wholeTreePath = string.Empty;
            if (pathsBetweenColumnAndRoot.Count > 0)
            {
                // The root-most (first-level) path comes first, followed by '-', and then the
                // nested pieces from the root downward. For example, pieces [".T2 (A)(B)", "X"]
                // and column C give "X-.T2 (A)(B)+C".
                wholeTreePath = pathsBetweenColumnAndRoot[pathsBetweenColumnAndRoot.Count - 1] + "-";
                for (int path = pathsBetweenColumnAndRoot.Count - 2; path >= 0; path--)
                {
                    wholeTreePath = wholeTreePath + pathsBetweenColumnAndRoot[path];
                }
            }
            else
            {
                if (Logger.IsDebugEnabled)
					Logger.Debug(string.Format("SITE_WORKLIST column was selected {0}.", columnPath));
                // Only columns directly under the SITE_WORKLIST root have no table above them, so
                // they get this fixed prefix.
                wholeTreePath = "SITE_WORKLIST" + "-" + "SITE_WORKLIST" + "-";
            }
            selectedNodePath = wholeTreePath + columnPath;
            if (Logger.IsDebugEnabled)
				Logger.Debug(string.Format("GetSelectedNodePath function end, return value {0}.", selectedNodePath));
            return selectedNodePath;
        }

        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (Logger.IsDebugEnabled)
                Logger.Debug("treeView1_NodeMouseDoubleClick event start.");
            if (OnNodeMouseDoubleClick != null)
            {
                if (Logger.IsDebugEnabled)
					Logger.Debug("There are functions lists to OnNodeMouseDoubleClick event.");
                // Subscribers receive this control as the sender and null event arguments, so they
                // should call GetSelectedNodePath rather than read the clicked node from the
                // arguments.
                OnNodeMouseDoubleClick(this, null);
            }
            if (Logger.IsDebugEnabled)
				Logger.Debug("treeView1_NodeMouseDoubleClick event start.");
        }
        #endregion
    }
}
