/*
 * Shows the organization hierarchy as a checkbox tree built once, depth-first, from the root row
 * of dtOrgStructure, labelling nodes code(description) and marking keys in the default list with
 * image 1. Checking a node cascades the same state to every descendant and greys them, and
 * BeforeCheck then refuses user clicks on grey nodes, so a subtree is chosen as a whole. Callers
 * set dtOrgStructure and the Lookup column names before the load handler runs, then pre-check keys
 * and read checked keys back as strings of each node's value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.WorklistOrganizations
{
    public class WorklistOrganizationsTreeView : UserControl
    {
        #region Fields

        public OrganizationStructure.ORG_STRUCTUREDataTable dtOrgStructure { get; set; }
        
        public string LookupCode { get; set; }
                    
        public string LookupDesc { get; set; }

        public string LookupID { get; set; }

        /// <summary>
        /// -1 until the first load builds the tree.
        /// </summary>
        public decimal RootKey { get { return mRootKey; } }

        public List<string> DefaultUserOrgKeys
        {
            get{return mlstDefaultUserOrgKeys;}
            set { mlstDefaultUserOrgKeys = value; }
        }

        /// <summary>
        /// Each read walks the tree again and refills the same internal list, so a reference kept
        /// from an earlier read changes on the next read.
        /// </summary>
        public List<string> lstAllCheckedOrgKeys
        {
            get{ListAllCheckedOrgKeys();
                return mAllCheckedNodeOrgKeys;
                }
        }

        /// <summary>
        /// Once true, later loads only expand the existing tree instead of rebuilding it.
        /// </summary>
        public bool Loaded = false;

        /// <summary>
        /// True while AfterCheck cascades; the Checked changes it makes raise AfterCheck again, and
        /// the flag stops those nested calls, and the public check methods, from acting.
        /// </summary>
        bool mBusy = false;

        decimal mRootKey = -1;
        private IContainer components = null;

        /// <summary>
        /// Scratch list of the descendants of the node being cascaded; cleared at the start of each
        /// cascade.
        /// </summary>
        private List<TreeNodeCS> mTempListOfNodes;
        private List<string> mlstDefaultUserOrgKeys;
        private List<string> mAllCheckedNodeOrgKeys;
        private DoubleClickFixTreeView trvOrg;
        private ImageList ilTreeIcons;
        #endregion

        #region Constructors

        public WorklistOrganizationsTreeView()
        {
            InitializeComponent();
            mlstDefaultUserOrgKeys = new List<string>();
            mAllCheckedNodeOrgKeys = new List<string>(); ;
            mTempListOfNodes = new List<TreeNodeCS>(); 
        }

        /// <summary>
        /// Keeps the caller's list itself, not a copy, so later changes to it affect default
        /// detection.
        /// </summary>
        public WorklistOrganizationsTreeView(List<string> alstOfUserOrgKeys)
        {
            InitializeComponent();
            mlstDefaultUserOrgKeys = alstOfUserOrgKeys;
            mAllCheckedNodeOrgKeys = new List<string>(); ;
            mTempListOfNodes = new List<TreeNodeCS>();  
                      
        }

        #endregion

        /// <summary>
        /// Does nothing unless dtOrgStructure, LookupID and LookupDesc are set; rebuilds only on
        /// the first successful call.
        /// </summary>
        public void WorklistOrganizationsTreeView_Load(object p, EventArgs empty)
        {
            if(!DesignTime.Check)
            {
            if (dtOrgStructure != null && !string.IsNullOrEmpty(LookupID) && !string.IsNullOrEmpty(LookupDesc))
            {
                // Mirrors the tree when the user prefers right-to-left layout.
                if (UserPreferenceContainer.getInstance().RightToLeftSetting)
                {
                    this.trvOrg.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
                    this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
                    this.trvOrg.RightToLeftLayout = true;
                }
                //We need to call this only once..since WL Organization will be always only depending on user.
                if (Loaded) { this.trvOrg.ExpandAll(); }
                
                else
                {
                 decimal rootOrg;
                 rootOrg = OrganizationStructureHelper.GetRootOrganization();
                 rebuildTreeCleanTree(rootOrg);
                 mRootKey = rootOrg;
                 Loaded = true;                   
                }
            }
            }
        }

       /// <summary>
       /// Each check fires the AfterCheck cascade, so a listed node's whole subtree ends up checked
       /// and greyed even when its descendants are not listed. Does nothing while a cascade runs.
       /// </summary>
       public void CheckOrgKeysInTree(List<string> alstOfOrgKeysToCheck)
        {
            if (!mBusy)
            {
                foreach (TreeNodeCS tn in trvOrg.Nodes)
                {
                    if (alstOfOrgKeysToCheck.Contains(tn.Value.ToString()))
                    {
                        tn.Checked = true;
                    }

                    CheckOrgKeyChildNodesInTree(tn, alstOfOrgKeysToCheck);
                    
                }
            }
        }

        /// <summary>
        /// Same walk as CheckOrgKeysInTree, using the default keys.
        /// </summary>
        public void CheckAllDefaultNodes()
        {
            if (!mBusy)
            {
                foreach (TreeNodeCS tn in trvOrg.Nodes)
                {
                    if (mlstDefaultUserOrgKeys.Contains(tn.Value.ToString()))
                    {
                        tn.Checked = true;
                    }

                    this.CheckAllDefaultChildNodes(tn);
                }
            }
        }

        /// <summary>
        /// Sets only the top-level nodes and relies on the AfterCheck cascade for their
        /// descendants.
        /// </summary>
        public void UnCheckAllNodes()
        {
            if (!mBusy)
            {
                foreach (TreeNodeCS tn in trvOrg.Nodes)
                {

                            tn.Checked = false;
                         
                }
            }
        }

        /// <summary>
        /// Counts every node, subtrees included.
        /// </summary>
        public int  NodeCount()
        {
            return this.trvOrg.GetNodeCount(true);
        }

        #region PrivateMethods

        /// <summary>
        /// Filters the table's DefaultView on LookupID; if the requested key has no row, falls back
        /// to the root organization. Code A1 with description North gives the text "A1(North)".
        /// Image 1 (the "Default.png" entry) marks a default key, -1 shows none.
        /// </summary>
        void rebuildTreeCleanTree(decimal rootKey)
        {
            this.trvOrg.Nodes.Clear();
            
            TreeNodeCS tnCSRoot = new TreeNodeCS();
            tnCSRoot.NodeValue = rootKey;

            string filter = LookupID + " = " + rootKey.ToString();
            dtOrgStructure.DefaultView.RowFilter = filter;
            
            if(dtOrgStructure.DefaultView.Count == 0)
            { rootKey = OrganizationStructureHelper.GetRootOrganization();
              filter = LookupID + " = " + rootKey.ToString();
              dtOrgStructure.DefaultView.RowFilter = filter;
              tnCSRoot.NodeValue = rootKey;
            }
            
            DataRowView rootOrgRow = dtOrgStructure.DefaultView[0];
            tnCSRoot.Text = String.Format("{0}({1})",rootOrgRow[LookupCode],rootOrgRow[LookupDesc].ToString());
            //Check if the node is a default 
            if (this.mlstDefaultUserOrgKeys.Contains(tnCSRoot.Value.ToString()))
            {
                tnCSRoot.SelectedImageIndex = 1;
                tnCSRoot.ImageIndex = 1;
            }
            else
            {
                tnCSRoot.SelectedImageIndex = -1;
                tnCSRoot.ImageIndex = -1;
            }
            
            trvOrg.Nodes.Add(tnCSRoot);
            addChildOrgs(tnCSRoot);
        }

        /// <summary>
        /// Adds each row whose PARENT_ORG_STRUCTURE_KEY equals this node's value as a child,
        /// recursing into it before the next sibling, so the tree is built depth-first and left
        /// fully expanded.
        /// </summary>
        void addChildOrgs(TreeNodeCS leafNode)
        {
            string filter;
            
            {
                filter = "PARENT_ORG_STRUCTURE_KEY = " + (string)leafNode.NodeValue.ToString();
                dtOrgStructure.DefaultView.RowFilter = filter;

                foreach(DataRowView child in dtOrgStructure.DefaultView)
                {  
                    TreeNodeCS tnCSChild = new TreeNodeCS();
                    tnCSChild.NodeValue = (decimal)child[LookupID];
                    tnCSChild.Text = String.Format("{0}({1})",child[LookupCode],
                                                               child[LookupDesc].ToString());
                   
                   // The default test compares the row's first column, not LookupID.
                   if (this.mlstDefaultUserOrgKeys.Contains(child.Row[0].ToString()))
                    {
                        tnCSChild.ImageIndex = 1;
                        tnCSChild.SelectedImageIndex = 1;
                    }
                    else
                    {
                        tnCSChild.ImageIndex = -1;
                        tnCSChild.SelectedImageIndex = -1;
                    }
                    
                    leafNode.Nodes.Add(tnCSChild);
                    leafNode.Expand();

                    addChildOrgs(tnCSChild);
                    tnCSChild.Expand();
                   
                }
            }
        }

        /// <summary>
        /// Rebuilds the checked-key list from scratch with a depth-first walk; each checked node's
        /// value is added once.
        /// </summary>
        private void ListAllCheckedOrgKeys()
        {
            mAllCheckedNodeOrgKeys.Clear();
            
            foreach (TreeNodeCS tnCs in this.trvOrg.Nodes)
            {
                if ((!mAllCheckedNodeOrgKeys.Contains(tnCs.Value.ToString()))&& tnCs.Checked)
                    mAllCheckedNodeOrgKeys.Add(tnCs.Value.ToString());
                
                AddChildNodesToListIfChecked(tnCs);
            }
        }

        void AddChildNodesToListIfChecked(TreeNodeCS tn)
        {
            foreach (TreeNodeCS tnChild in tn.Nodes)
            {
                if ((!mAllCheckedNodeOrgKeys.Contains(tnChild.Value.ToString())) && tnChild.Checked)
                    mAllCheckedNodeOrgKeys.Add(tnChild.Value.ToString());
                
                AddChildNodesToListIfChecked(tnChild);
             }
        }

        void CheckAllDefaultChildNodes(TreeNodeCS tn)
        {
            foreach (TreeNodeCS tnChild in tn.Nodes)
            {
                if (mlstDefaultUserOrgKeys.Contains(tnChild.Value.ToString()))
                {
                    tnChild.Checked = true;
                }

                CheckAllDefaultChildNodes(tnChild);
            }
        }

        /// <summary>
        /// Applies the node's new state to all its descendants, collected first into
        /// mTempListOfNodes. Checked descendants turn light grey, which BeforeCheck treats as
        /// locked; unchecked ones return to black so the user can check them again. Checking 2 with
        /// children 3 and 4 checks and greys both; unchecking 2 clears and unlocks both.
        /// </summary>
        void trvOrg_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (!mBusy)
            {
                mBusy = true;
                bool bChecked;
                bChecked = e.Node.Checked;
                mTempListOfNodes.Clear();
                foreach (TreeNodeCS tnChild in e.Node.Nodes)
                {
                    FindAllChildNodes(tnChild);
                }
                if (mTempListOfNodes.Count > 0)
                {
                    foreach (TreeNodeCS tnC in mTempListOfNodes)
                    {
                        if (bChecked)
                        {
                            tnC.ForeColor = Color.LightGray;
                        }
                        else
                        {
                            //To make the node suitable for un-checking.
                            tnC.ForeColor = Color.Black;
                        }

                        tnC.Checked = bChecked;

                    }
                }
                mBusy = false;
            }
        }

        /// <summary>
        /// Adds the node, then its descendants in preorder.
        /// </summary>
        void FindAllChildNodes(TreeNodeCS tn)
        {
            mTempListOfNodes.Add(tn);

            foreach (TreeNodeCS tnChild in tn.Nodes)
            {
                FindAllChildNodes(tnChild);
            }
        }

        private void CheckOrgKeyChildNodesInTree(TreeNodeCS tn, List<string> alstOfOrgKeysToCheck)
        {
            foreach (TreeNodeCS tnChild in tn.Nodes)
            {
                if (alstOfOrgKeysToCheck.Contains(tnChild.Value.ToString()))
                    tnChild.Checked = true;

                CheckOrgKeyChildNodesInTree(tnChild, alstOfOrgKeysToCheck);
            }
        }

        #endregion

        //Disable Select
        private void trvOrg_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            e.Cancel = true;
        }

        //Disable Unchecked
        private void trvOrg_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // User clicks and key presses on a grey node are cancelled; programmatic changes
            // arrive with action Unknown and pass, which is how the cascade can still clear locked
            // nodes.
            if (e.Node.ForeColor == Color.LightGray && e.Action != TreeViewAction.Unknown)
            {
                e.Cancel = true;
            }
        }

       
        private void trvOrg_KeyDown(object sender, KeyEventArgs e)
        {
          //Disable Up/Down Keypress/navigation events..Space bar keypress is taken care by Before Checked Event of TreeView.
            e.Handled = true;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Frees the designer container, which owns the image list.
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

      
        #endregion

        #region WinForms Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorklistOrganizationsTreeView));
            this.trvOrg = new Velneto.RISr2.r2Common.Controls.DoubleClickFixTreeView();
            this.ilTreeIcons = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // trvOrg
            // 
            this.trvOrg.CheckBoxes = true;
            this.trvOrg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvOrg.ImageIndex = 0;
            this.trvOrg.ImageList = this.ilTreeIcons;
            this.trvOrg.Location = new System.Drawing.Point(0, 0);
            this.trvOrg.Name = "trvOrg";
            this.trvOrg.SelectedImageIndex = 0;
            this.trvOrg.Size = new System.Drawing.Size(135, 118);
            this.trvOrg.TabIndex = 0;
            this.trvOrg.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.trvOrg_BeforeCheck);
            this.trvOrg.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.trvOrg_AfterCheck);
            this.trvOrg.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.trvOrg_BeforeSelect);
            this.trvOrg.KeyDown += new System.Windows.Forms.KeyEventHandler(this.trvOrg_KeyDown);
            // 
            // ilTreeIcons
            // 
            this.ilTreeIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTreeIcons.ImageStream")));
            this.ilTreeIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilTreeIcons.Images.SetKeyName(0, "NotDefault.png");
            this.ilTreeIcons.Images.SetKeyName(1, "Default.png");
            // 
            // WorklistOrganizationsTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.trvOrg);
            this.Name = "WorklistOrganizationsTreeView";
            this.Size = new System.Drawing.Size(135, 118);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
