/*
 * Lets staff choose a standard anatomy code and then a pathology code from two linked trees. At
 * construction the anatomy tree is built recursively from the lookup's root level, and each tree
 * node carries its ACRNode in Tag and its key text in Name. Selecting an anatomy node records its
 * key. When the first-level ancestor of the selection changes, the pathology tree is rebuilt for
 * that prefix. Selecting a pathology node records its key, and -1 means nothing chosen. Typing a
 * character jumps to a node whose text starts with it, and the built-in tree search is suppressed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR;
using Velneto.RISr2.r2Common.Utils;




namespace ACRCodesUCMockup
{
    public class ACRCodePicker : UserControl
    {

        private TreeView tvAnatomy;
        private ImageList imageList1;
        private TreeView tvPathology;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        /// <summary>
        /// Both keys use -1 for no choice; the selection handlers keep them current for the host to
        /// read.
        /// </summary>
        public decimal ChoosenACRAnatomyKey { get; set; }
        public decimal ChoosenACRPathologyKey { get; set; }

        /// <summary>
        /// Key of the top-level ancestor whose pathology tree is loaded; -1 forces a reload on the
        /// next anatomy selection.
        /// </summary>
        private decimal CurrentFirstLevelAnatomy = -1;

        private System.ComponentModel.IContainer components = null;

        public ACRCodePicker()
        {
            InitializeComponent();
            ChoosenACRAnatomyKey = -1;
            ChoosenACRPathologyKey = -1;
            // With DesignTime.Check true the lookup is not loaded and the anatomy tree stays
            // empty.
            if(DesignTime.Check)
                return;
           ACRNode[] ACRRoot= ACRLookupLoader.LoadACRFromLookup().RootLevel;

           int i = 0;
           foreach (var ACRNode in ACRRoot)
           {
               // Nodes.Add appends to the end of a tree that starts empty, so Nodes[i] is the node
               // just added and AddNodesToTree fills it in.
               this.tvAnatomy.Nodes.Add(ACRNode.NodeDescription);
               this.AddNodesToTree(tvAnatomy.Nodes[i], ACRNode);
               i++;
           }


            
        }

        /// <summary>
        /// Nodes are found by Name, which AddNodesToTree sets from Key.ToString(), so the decimal
        /// must format the same way; a key of 5m gives "5", but 5.0m gives "5.0" and finds nothing.
        /// The explicit HandleAnatomySelectionChange call ensures the pathology tree matches the
        /// anatomy selection before it is searched, even when no anatomy node was found. The
        /// pathology key itself is set by the AfterSelect handler when SelectedNode changes.
        /// </summary>
        public void SetSelection(decimal AnatomyKey, decimal PathologyKey) {
            TreeNode[] TmpTn = tvAnatomy.Nodes.Find(AnatomyKey.ToString(), true);
            if (TmpTn.Length > 0)
            {
                tvAnatomy.SelectedNode = TmpTn[0];
            }
            HandleAnatomySelectionChange();
            TmpTn = tvPathology.Nodes.Find(PathologyKey.ToString(), true);
            if (TmpTn.Length > 0)
            {
                tvPathology.SelectedNode = TmpTn[0];
            }
        }

        public void ClearSelection()
        {
            // The keys are reset explicitly after clearing the selections, so they end at -1
            // whatever the select events did.
            this.tvAnatomy.SelectedNode = null;
            this.tvAnatomy.CollapseAll();
            this.tvPathology.SelectedNode = null;
            this.tvPathology.CollapseAll();
            ChoosenACRAnatomyKey = -1;
            ChoosenACRPathologyKey = -1;
        }
        private void ACRCodePicker_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Recursively copies an ACRNode subtree into a tree node; children come out in ascending
        /// order of their number because ACRChildrenNodes is sorted.
        /// </summary>
        private void AddNodesToTree(TreeNode tn, ACRNode an)
        {
            tn.Text = an.NodeDescription;
            tn.Tag = an;
            tn.Name = an.Key.ToString();
            foreach (var item in an.ACRChildrenNodes)
            {
                TreeNode mytn = new TreeNode();
                AddNodesToTree(mytn, item.Value);
                tn.Nodes.Add(mytn);

            }


        }

        private void tvAnatomy_AfterSelect(object sender, TreeViewEventArgs e)
        {
            HandleAnatomySelectionChange();

        }

        private void HandleAnatomySelectionChange()
        {
            if (tvAnatomy.SelectedNode == null)
            {
                this.CurrentFirstLevelAnatomy = -1;
                this.ChoosenACRAnatomyKey = -1;
                tvPathology.Nodes.Clear();
                return;
            }
            if (tvAnatomy.SelectedNode.Tag is ACRNode)
            {
                // Chain runs from the top-level node down to this one, so Chain[0] is the
                // top-level ancestor; for path "153" it is the node for "1". Every node reachable
                // in the tree needs a non-empty Chain, or this index throws.
                decimal FirstLevelAnatomy = (tvAnatomy.SelectedNode.Tag as ACRNode).Chain[0].Key;
                this.ChoosenACRAnatomyKey = (tvAnatomy.SelectedNode.Tag as ACRNode).Key;
                // Re-selecting within the same top-level branch keeps the pathology tree as is,
                // including its selection.
                if (CurrentFirstLevelAnatomy != FirstLevelAnatomy)
                {
                    this.CurrentFirstLevelAnatomy = FirstLevelAnatomy;
                    this.ChoosenACRPathologyKey = -1;
                    tvPathology.Nodes.Clear();
                    ACRTree aacr = ACRLookupLoader.GetPathologyByAnatomyPrefix(FirstLevelAnatomy);

                    int i = 0;
                    foreach (var ACRNode in aacr.RootLevel)
                    {
                        this.tvPathology.Nodes.Add(ACRNode.NodeDescription);
                        this.AddNodesToTree(tvPathology.Nodes[i], ACRNode);
                        i++;
                    }
                }// else do nothing
            }
            else{ //not an acr node
                // A node without an ACRNode tag clears the pathology tree but leaves
                // CurrentFirstLevelAnatomy and the anatomy key unchanged.
                tvPathology.Nodes.Clear();                
            }
        }

        private void tvPathology_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (tvPathology.SelectedNode == null) {
                this.ChoosenACRPathologyKey = -1;
                return;
            }
            // A non-ACRNode tag leaves the previous pathology key in place.
            if (tvPathology.SelectedNode.Tag is ACRNode)
            {
                this.ChoosenACRPathologyKey = (tvPathology.SelectedNode.Tag as ACRNode).Key;
            }
        }        

        private void tvAnatomy_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Marked handled so the TreeView's own incremental search does not also move the
            // selection. A node must already be selected, because both the search and the Expand
            // call use SelectedNode.
            e.Handled = true;
            if (tvAnatomy.SelectedNode == null)
                return;
            SelectTheProperNode(e.KeyChar, this.tvAnatomy);
            tvAnatomy.SelectedNode.Expand();
        }

        private void tvAnatomy_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Searches the children of an expanded selected node, otherwise its siblings, or the roots
        /// for a top-level node. The loop never breaks, so the last match wins: with siblings "Abc"
        /// and "Axe", typing 'A' selects "Axe". StartsWith is case-sensitive, and with no match the
        /// selection does not move.
        /// </summary>
        private void SelectTheProperNode(char Key, TreeView tree)
        {

            String KeyString = new string(Key, 1);

            TreeNodeCollection Col;  //

            if (tree.SelectedNode.IsExpanded)
            {
                Col = tree.SelectedNode.Nodes;
            }
            else
            {
                if (tree.SelectedNode.Parent != null)
                {
                    Col = tree.SelectedNode.Parent.Nodes;
                }
                else
                {
                    Col = tree.Nodes;
                }
            }

            foreach (TreeNode tn in Col)
            {
                if (tn.Text.StartsWith(KeyString))
                {
                    tree.SelectedNode = tn;
                }
            }
        }

        /// <summary>
        /// Runs the same search as the char overload, but the prefix comes from GetCharFromKeyCode,
        /// so codes 97 to 105 match "1" to "9" and any other code matches "a".
        /// </summary>
        private void SelectTheProperNode(int Key, TreeView tree)
        {

            String KeyString = GetCharFromKeyCode(Key);

            TreeNodeCollection Col;  //

            if (tree.SelectedNode.IsExpanded)
            {
                Col = tree.SelectedNode.Nodes;
            }
            else
            {

                if (tree.SelectedNode.Parent != null)
                {
                    Col = tree.SelectedNode.Parent.Nodes;
                }
                else
                {
                    Col = tree.Nodes;
                }
            }

            foreach (TreeNode tn in Col)
            {
                if (tn.Text.StartsWith(KeyString))
                {
                    tree.SelectedNode = tn;
                }
            }
        }

        private string GetCharFromKeyCode(int Key) {
            switch (Key) {
                case 97: //a numpad 1
                    return "1";
                case 98: //b numpad 2
                    return "2";
                case 99: //C numpad 3
                    return "3";
                case 100: //d numpad 4
                    return "4";
                case 101: //e numpad 5
                    return "5";
                case 102: // f numpad 6
                    return "6";
                case 103://g numpad7
                    return "7";
                case 104://numpad 8
                    return "8";
                case 105: //numpad 9
                    return "9";
            }
            // Every code outside 97 to 105 falls through to "a".
            return "a";
        }

        private void tvPathology_KeyUp(object sender, KeyEventArgs e)
        {
            // just digits, not arrows or alphabets
            if(tvPathology.SelectedNode != null && (e.KeyValue >=48 && e.KeyValue <=57 || e.KeyValue >=96 && e.KeyValue<=105))
                tvPathology.SelectedNode.Expand();
        }

        private void tvPathology_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Suppresses the built-in search so only SelectTheProperNode moves the pathology
            // selection.
            e.Handled = true;
            if (tvPathology.SelectedNode == null)
                return;
            SelectTheProperNode(e.KeyChar, this.tvPathology);
            tvPathology.SelectedNode.Expand();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// ImageIndex 1 and SelectedImageIndex 0 give unselected nodes the Blank image and the
        /// selected node the green one.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tvAnatomy = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tvPathology = new System.Windows.Forms.TreeView();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvAnatomy
            // 
            this.tvAnatomy.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvAnatomy.ImageIndex = 1;
            this.tvAnatomy.ImageList = this.imageList1;
            this.tvAnatomy.Location = new System.Drawing.Point(6, 32);
            this.tvAnatomy.Name = "tvAnatomy";
            this.tvAnatomy.SelectedImageIndex = 0;
            this.tvAnatomy.Size = new System.Drawing.Size(599, 362);
            this.tvAnatomy.TabIndex = 0;
            this.tvAnatomy.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvAnatomy_AfterSelect);
            this.tvAnatomy.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tvAnatomy_KeyPress);
            this.tvAnatomy.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tvAnatomy_KeyUp);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.Add(Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.green);
            this.imageList1.Images.Add(Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.Blank);
            // 
            // tvPathology
            // 
            this.tvPathology.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvPathology.ImageIndex = 1;
            this.tvPathology.ImageList = this.imageList1;
            this.tvPathology.Location = new System.Drawing.Point(6, 33);
            this.tvPathology.Name = "tvPathology";
            this.tvPathology.SelectedImageIndex = 0;
            this.tvPathology.Size = new System.Drawing.Size(591, 289);
            this.tvPathology.TabIndex = 1;
            this.tvPathology.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvPathology_AfterSelect);
            this.tvPathology.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tvPathology_KeyPress);
            this.tvPathology.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tvPathology_KeyUp);
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.AccessibleDescription = "JustTranslate";
            this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox1.Controls.Add(this.tvAnatomy);
            this.ultraGroupBox1.Location = new System.Drawing.Point(7, 4);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(611, 400);
            this.ultraGroupBox1.TabIndex = 4;
            this.ultraGroupBox1.Text = "Anatomy";
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.AccessibleDescription = "JustTranslate";
            this.ultraGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox2.Controls.Add(this.tvPathology);
            this.ultraGroupBox2.Location = new System.Drawing.Point(10, 408);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(603, 328);
            this.ultraGroupBox2.TabIndex = 5;
            this.ultraGroupBox2.Text = "Pathology";
            // 
            // ACRCodePicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGroupBox2);
            this.Controls.Add(this.ultraGroupBox1);
            this.Name = "ACRCodePicker";
            this.Size = new System.Drawing.Size(621, 739);
            this.Load += new System.EventHandler(this.ACRCodePicker_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
