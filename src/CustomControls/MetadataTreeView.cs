using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.Properties;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using System.Xml.Linq;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Interface;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Shortcuts;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
	/// <summary>
	/// Tree of form sections, each node tied to NodeMetadata that names the controls used for
	/// dirtiness, comments, validation and focus; metadata is keyed by node and serialized by the
	/// node's Tag string.
	/// </summary>
	public class MetadataTreeView : System.Windows.Forms.TreeView, IDirtinessVisualizer, IShortcutsProvider
	{
		/// <summary>
		/// Every node must have an entry here before the Selected* properties or getNodeMetadata
		/// touch it, or the indexer throws KeyNotFoundException; SyncMetadata is what fills it.
		/// </summary>
		private Dictionary<TreeNode, NodeMetadata> mMetadata = new Dictionary<TreeNode, NodeMetadata>();
		private List<System.Drawing.Font> mOwnedFonts = new List<System.Drawing.Font>();
        private bool mDisplayKeyboardShortcuts = false;
        public bool DisplayKeyboardShortcuts
        {
            set { mDisplayKeyboardShortcuts = value; }
            get { return mDisplayKeyboardShortcuts; }
        }

		public event EventHandler NodeSelected;

		public class NodeMetadata
		{
            public string IsDirtyControl { get; set; }
			public string CommentControl { get; set; }
			public string ValidationPanel { get; set; }
			public string Value { get; set; }
            public string ControlToFocus { get; set; }

			public NodeMetadata()
			{
			}

			public static NodeMetadata Empty
			{
				get
				{
                    // Every field is set to an empty string rather than null, so the string.Empty
                    // checks in getDirtyDependenciesList and the Return key handler treat the node
                    // as having no target.
                    return new NodeMetadata { IsDirtyControl = string.Empty, CommentControl = string.Empty, ValidationPanel = string.Empty, Value = string.Empty, ControlToFocus = string.Empty };
				}
			}

			public List<System.Xml.Linq.XElement> GetPropertiesAsXML()
			{
				return new List<System.Xml.Linq.XElement>()
                {
                    new XElement("IsDirtyControl", IsDirtyControl),
                    new XElement("CommentControl", CommentControl),
                    new XElement("ValidationPanel", ValidationPanel),
                    new XElement("Value", Value),
                    new XElement("ControlToFocus", ControlToFocus)
                };
			}
		}

		public MetadataTreeView()
		{
			InitializeComponent();
			this.AfterSelect += MetadataTreeView_AfterSelect;
			this.BeforeSelect += MetadataTreeView_BeforeSelect;
            this.KeyPress += MetadataTreeView_KeyPress;
            this.KeyDown += MetadataTreeView_KeyDown;

            //This will keep the tree's selected node colored even when the control doesn't have focus   WB1-5972:2
            this.HideSelection = false;
		}

		// AFTER EXTRACT INTRO COMPONENT - TREE VIEW NODE SELECTION WAS DONE WITHIN THE PARENT CLASS
		// SO THAT THE NODESELECTED EVENT REMAINED WORKING, IT HAD TO BE RENEWED

		// I ADD THIS METHOD TO MAKE SURE THE BASE ClASS BeforeSelect EVENT GETS CALLED
		public void RaiseBeforeSelect(TreeViewCancelEventArgs e)
		{
			// Calls the base OnBeforeSelect, so the BeforeSelect handlers, including the shortcut
			// removal below, run even when the selection is driven from outside the tree.
			base.OnBeforeSelect(e);
		}

		public string SelectedCommentControl
		{
			get
			{
				if (SelectedNode == null)
				{
					return null;
				}
				else
				{
					// Throws if the selected node was added after the last sync and has no
					// metadata entry.
					return mMetadata[SelectedNode].CommentControl;
				}
			}

			set
			{
				if (SelectedNode != null)
				{
					mMetadata[SelectedNode].CommentControl = value;
				}
			}
		}

		public string SelectedIsDirtyControl
		{
			get
			{
				if (SelectedNode == null)
				{
					return null;
				}
				else
				{
					return mMetadata[SelectedNode].IsDirtyControl;
				}
			}

			set
			{
				if (SelectedNode != null)
				{
					mMetadata[SelectedNode].IsDirtyControl = value;
				}
			}
		}

		public string SelectedValidationPanel
		{
			get
			{
				if (SelectedNode == null)
				{
					return null;
				}
				else
				{
					return mMetadata[SelectedNode].ValidationPanel;
				}
			}

			set
			{
				if (SelectedNode != null)
				{
					mMetadata[SelectedNode].ValidationPanel = value;
				}
			}
		}

		public string SelectedValue
		{
			get
			{
				if (SelectedNode == null)
				{
					return null;
				}
				else
				{
					return mMetadata[SelectedNode].Value;
				}
			}

			set
			{
				if (SelectedNode != null)
				{
					mMetadata[SelectedNode].Value = value;
				}
			}
		}

        public string SelectedControlToFocus
        {
            get
            {
                if (SelectedNode == null)
                {
                    return null;
                }
                else
                {
                    return mMetadata[SelectedNode].ControlToFocus;
                }
            }

            set
            {
                if (SelectedNode != null)
                {
                    mMetadata[SelectedNode].ControlToFocus = value;
                }
            }
        }

		public NodeMetadata getNodeMetadata(TreeNode node)
		{
			return mMetadata[node];
		}

		public void MakeSureAllNodesHaveTags()
		{
			// Rebuilds the map with no stored metadata, so every node gets default metadata and
			// untagged nodes get a new GUID tag.
			SyncMetadata(new Dictionary<string, NodeMetadata>());
		}

		private void SyncMetadata(Dictionary<string, NodeMetadata> metadata)
		{
			// Clearing first means nodes that were removed from the tree drop out, and nodes that
			// are still present get rebuilt from their tags.
			this.mMetadata.Clear();

			foreach (TreeNode tmoNode in this.Nodes)
			{
				SyncMetadata(tmoNode, metadata);
			}
		}

		private void SyncMetadata(TreeNode node, Dictionary<string, NodeMetadata> metadata)
		{

            // A string tag that matches an identifier in the stored metadata reuses that stored
            // object; any other string tag gets a fresh NodeMetadata whose fields are null, not
            // empty.
            if (node.Tag is string)
            {
                if (metadata.ContainsKey(node.Tag as string))
                {
                    mMetadata.Add(node, metadata[node.Tag as string]);

                }
                else
                {
                    //set all the properties of mMetadata with the default values
                    mMetadata.Add(node, new NodeMetadata());
                }
            }
			//the tag is not set, add it
             
            if (node.Tag == null)
			{
				// A generated GUID tag gives the node a stable identifier, so the next
				// SerializeMetadata can write it and a later load can match it.
				node.Tag = Guid.NewGuid().ToString();                
                // The indexer is used rather than Add, because it overwrites and does not throw on
                // an existing key. A node whose Tag is neither a string nor null gets no entry at
                // all.
                this.mMetadata[node]=NodeMetadata.Empty;
			}
			
			foreach (TreeNode child in node.Nodes)
			{
				SyncMetadata(child, metadata);
			}
		}

		public string SerializeMetadata()
		{
			XDocument xDoc = new XDocument(
			  new XElement("Nodes",
				from nodeDataPair in mMetadata
				select new XElement("Node",
				   new XAttribute("Identifier", nodeDataPair.Key.Tag),
				   nodeDataPair.Value.GetPropertiesAsXML()
			   )
			  )
			);
			return xDoc.ToString();
		}

		public void DeserializeMetadata(string metadataXML)
		{
			Dictionary<string, NodeMetadata> metadata = new Dictionary<string, NodeMetadata>();
			if (metadataXML != string.Empty)
			{
                // ToDictionary throws ArgumentException if two Node elements share an Identifier.
                // A null argument also fails, because only the empty string is skipped.
                metadata = convertMetadataToList(metadataXML).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            }

			SyncMetadata(metadata);
		}

		public string[] getDirtyDependenciesList()
		{
			List<string> dirtyDependenciesList = new List<string>();
			foreach (NodeMetadata nodeMD in mMetadata.Values)
			{
				// This deduplicates the names. A null IsDirtyControl, which comes from new
				// NodeMetadata(), is skipped like an empty one.
				if (!string.IsNullOrEmpty(nodeMD.IsDirtyControl) && !dirtyDependenciesList.Contains(nodeMD.IsDirtyControl))
				{
					dirtyDependenciesList.Add(nodeMD.IsDirtyControl);
				}
			}
			return dirtyDependenciesList.ToArray();
		}

		private static List<KeyValuePair<string, NodeMetadata>> convertMetadataToList(string metadataXML)
		{
			XDocument xDoc = XDocument.Parse(metadataXML);

			// Any Node element without an Identifier attribute throws NullReferenceException.
			var metadataCollection = from node in xDoc.Descendants("Node")
									 select new KeyValuePair<string, NodeMetadata>(
										 node.Attribute("Identifier").Value,
										 new NodeMetadata
										 {
											  IsDirtyControl = TryGetChildValue(node, "IsDirtyControl")
											 ,CommentControl = TryGetChildValue(node, "CommentControl")
											 ,ValidationPanel = TryGetChildValue(node, "ValidationPanel")
											 ,Value = TryGetChildValue(node, "Value")
                                             ,ControlToFocus = TryGetChildValue(node, "ControlToFocus")
										 }
									 );

			return metadataCollection.ToList<KeyValuePair<string, NodeMetadata>>();
		}

		private static string TryGetChildValue(XElement xmlElement, string childValueType)
		{
			// Descendants searches at any depth, not only direct children. A missing element
			// yields an empty string, not null.
			var xEnumerableSection = xmlElement.Descendants(childValueType);
			if (xEnumerableSection.Count() == 0)
			{
				return string.Empty;
			}
			else
			{
				return xEnumerableSection.First().Value;
			}
		}

		private void MetadataTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (NodeSelected != null && SelectedNode != null)
			{
				NodeSelected(sender, e);
			}

            // checks if setDisplayKeyboardShortcut is enabled and if any node is clicked 
            // for fix related to WB1-7366
            if (mDisplayKeyboardShortcuts)
            {
                // Numbers the children of the new selection. The BeforeSelect handler strips the
                // old numbers first, so the prefixes are never stacked.
                addShortcuts();
            }

		}

        private void MetadataTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            //to remove shortcut which are written in addShortcuts 
            if (mDisplayKeyboardShortcuts)
            {
                removeShortcuts();
            }
            
        }

        /// <summary>
        /// adding shortcut 
        /// to add shortcut we need to walk through the 1st node, then walk trough its parent and add (*) then we mve to first child and add index with number.
        /// Once done, we move to the second child of 1st node and follow the same procedure.
        /// </summary>
        private void addShortcuts()
        {
            // The parent is marked "(*) " to show that pressing a number would pick among its
            // children.
            if (SelectedNode.Parent != null)
            {
                SelectedNode.Parent.Text = "(*) " + SelectedNode.Parent.Text;
            }

            int index = 1;
            TreeNode node = SelectedNode;
            // For a leaf node, its siblings are numbered instead, which matches the lookup in the
            // KeyPress handler.
            if (node.Nodes.Count == 0)
            {
                node = SelectedNode.Parent;
            }
            
            if (node != null)
            {
                foreach (TreeNode childNode in node.Nodes)
                {
                    // If the first child already carries "1. ", the prefixes are still present, so
                    // numbering stops rather than doubling them.
                    if (childNode.Text.StartsWith(index.ToString() + ". "))
                    {
                        break;
                    }
                    childNode.Text = index.ToString() + ". " + childNode.Text;
                    index++;

                    // Only children 1 to 9 are numbered, because a single key press can only
                    // choose '1' to '9'.
                    if (index == 10)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// remove the shortcut added by addShortcut.
        /// </summary>
        private void removeShortcuts()
        {
            if (SelectedNode == null)
            {
                return;

            }

            if (SelectedNode.Parent != null && SelectedNode.Parent.Text.StartsWith("(*) "))
            {
                // Removes exactly 4 characters, the length of "(*) ".
                SelectedNode.Parent.Text = SelectedNode.Parent.Text.Remove(0, 4);
            }
            TreeNode node = SelectedNode;
            if (node.Nodes.Count == 0)
            {
                node = SelectedNode.Parent;
                if (node == null)
                {
                    return;
                }
            }
            if (node.Nodes.Count > 0)
            {
                if (node.Nodes[0].Text.StartsWith("1."))
                {
                    int index = 1;
                    foreach (TreeNode childNode in node.Nodes)
                    {
                        // Removes the 3-character prefix, as in "3. ", from children 1 to 9, the
                        // only ones that addShortcuts numbers.
                        if (index < 10 && childNode.Text.StartsWith(index.ToString() + ". "))
                        {
                            childNode.Text = childNode.Text.Remove(0, 3);
                            index++;
                        }
                        else
                            break;
                    }
                }
            }
        }
        private void MetadataTreeView_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (SelectedNode == null)
            {
                return;
            }
            else
            {
                // Digit n selects the n-th child of the selected node, or of its parent if the
                // selected node is a leaf. For example, '3' selects Nodes[2].
                if (e.KeyChar >= '1' && e.KeyChar <= '9')
                {
                    
                    int stringChild = int.Parse(e.KeyChar.ToString());
                    TreeNode node = SelectedNode;
                    
                    // while SelectedNode is on parent and Parentnode is selected to change, then find the parent
                    if (SelectedNode.Nodes.Count == 0)
                        node = SelectedNode.Parent;

                    // a top level node without children has no parent to choose from
                    if (node == null)
                        return;
                    
                    // if not enough child found 
                    if(stringChild>node.Nodes.Count)
                        return;
                    SelectedNode = node.Nodes[stringChild - 1];
                    SelectedNode.Expand();
                   
                    //to avoid click sounds whenever button is pressed.
                    e.Handled = true;
                }
            }
        }
        private void MetadataTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            // to move down in the tree while holding key control + key down
            if (e.Control && e.KeyCode == Keys.Down)
            {
                // SelectedNode is null-checked here, so Ctrl+Up, Ctrl+Down and the Multiply
                // key do nothing when nothing is selected.
                if (SelectedNode != null && SelectedNode.NextNode != null)
                {
                    SelectedNode = SelectedNode.NextNode ;
                }

            }

            // to move up in the tree while holding key control + key up
            if (e.Control && e.KeyCode == Keys.Up)
            {
                if (SelectedNode != null && SelectedNode.PrevNode != null)
                {
                    SelectedNode = SelectedNode.PrevNode;
                }
            }

            //To colapse the child node, so that subsequesnt parent and child window shows at one place 
            if (e.KeyCode == Keys.Multiply)
            {
                if (SelectedNode != null && SelectedNode.Parent != null)
                {
                    SelectedNode.Collapse();
                    SelectedNode = SelectedNode.Parent;
                }
            }

            if (e.KeyCode == Keys.Return)
            {
                // A null SelectedControlToFocus, which happens with no selection or with default
                // metadata, is skipped like an empty one.
                if (!string.IsNullOrEmpty(SelectedControlToFocus))
                {
                    DataWindow dw = ControlHelper.FindParentDataWindow(this);
                    if (dw != null)
                    {
                        dw.SwitchFocus(this, ControlHelper.FindControlByName(SelectedControlToFocus, dw));
                    }
                }
            }
        }
        
		/// <summary>
		/// The node font becomes bold when its IsDirtyControl is reported dirty by the DataWindow,
		/// and regular otherwise. Controls that are missing from the status dictionary count as
		/// clean.
		/// </summary>
		public void SetDirty(bool newDirtyState, DataWindow dw)
		{
			Dictionary<string, bool> dirtyStateDictionary = dw.GetDirtinessStatus(this);

			foreach(KeyValuePair<TreeNode, NodeMetadata> kvp in mMetadata)
			{
				//Checking the dirty key.
				bool dirtyValue = new Boolean();
				bool needsRedraw = false;
				String isDirtyControlName = (kvp.Value.IsDirtyControl == null) ? String.Empty : kvp.Value.IsDirtyControl;
				if (isDirtyControlName == String.Empty)
				{
					//There was no validation required on this control.
					continue;
				}

				if (dirtyStateDictionary.ContainsKey(isDirtyControlName))
					dirtyValue = dirtyStateDictionary[isDirtyControlName];

				//Finding the right style to assing.
				System.Drawing.Font toChange = null;
				if (dirtyValue)
				{
					if (kvp.Key.NodeFont == null || (kvp.Key.NodeFont != null && kvp.Key.NodeFont.Style == System.Drawing.FontStyle.Regular))
					{
						//Only the case of bold is important.
						needsRedraw = true;
					}
					// A new Font is created for every node on every call, but it is only assigned
					// when its style differs from the current one.
					toChange = new System.Drawing.Font(kvp.Key.TreeView.Font, System.Drawing.FontStyle.Bold);
				}
				else
				{
					toChange = new System.Drawing.Font(kvp.Key.TreeView.Font, System.Drawing.FontStyle.Regular); 
				}

				//Checks if the current font is different than the one the needs to change to, it will be different only if it's being changed.
				if (kvp.Key.NodeFont == null || toChange.Style.CompareTo(kvp.Key.NodeFont.Style) != 0)
				{
					System.Drawing.Font oldFont = kvp.Key.NodeFont;
					kvp.Key.NodeFont = toChange;
					mOwnedFonts.Add(toChange);
					if (oldFont != null && mOwnedFonts.RemoveAll(f => ReferenceEquals(f, oldFont)) > 0)
						oldFont.Dispose();
					if(needsRedraw)
						//This part will insure that the paint method (from TreeView class) of the tree will be called.
						kvp.Key.Text = kvp.Key.Text;
				}
				else
				{
					toChange.Dispose();
				}
			}
		}

		/// <summary>
		/// Sets image 1, the error icon, on nodes whose validation panel fails and image 0 on the
		/// rest. It returns false when any node's panel fails, whether or not it was already flagged.
		/// </summary>
		public bool DoValidation(DataWindow dw)
		{
			bool valid = true;
			//Sets the icons only once per each tree.
			if (this.ImageList == null || this.ImageList.Images.Count == 0) 
			{            
				// Index 0 must be the blank image and index 1 the error icon, because the
				// ImageIndex values below rely on that order.
				this.ImageList = new ImageList();
				this.ImageList.Images.Add(Resources.Blank);
				this.ImageList.Images.Add(dw.errProvider.Icon);
			}
            //Check if this tree belongs to DWC that is in invisible mode. If so all the paths will be expanded and kept that way.
            DWContainer parentDWC = ControlHelper.FindDWC(this);
            // The flag is true when the container is visible, so collapsing happens only when
            // there is no container or it is hidden.
            bool stayExpanded = parentDWC != null && parentDWC.Visible;

			foreach (KeyValuePair<TreeNode, NodeMetadata> kvp in mMetadata)
			{
				//Checking the validation panel.
				if (kvp.Value.ValidationPanel != null && kvp.Value.ValidationPanel != String.Empty)
				{
					Control tmoControl = ControlHelper.FindControlByName(kvp.Value.ValidationPanel, dw);
					//Checking the results of validation.
					if (!dw.validationiProvider1.DoValidation(tmoControl, true) ||
						(!dw.validationiProvider1.errProvider.GetError(tmoControl).Equals(String.Empty)))
					{
						if (kvp.Key.ImageIndex != 1)
						{
							kvp.Key.ImageIndex = 1;
							kvp.Key.SelectedImageIndex = 1;
                            // Expands the ancestors so that the newly failing section is visible
                            // to the user.
                            kvp.Key.EnsureVisible();
						}
						valid = false;
					}
					else
					{
						if (kvp.Key.ImageIndex != 0)
						{
							kvp.Key.ImageIndex = 0;
							kvp.Key.SelectedImageIndex = 0;
                            //If it's a DWC in invisible mode stop this from happening.
                            if (!stayExpanded)
                            {
                                CollapseParentsIfNoErrors(kvp.Key);
                            }
						}
					}
				}
				else
				{
					if (kvp.Key.ImageIndex != 0)
					{
					    kvp.Key.ImageIndex = 0;
					    kvp.Key.SelectedImageIndex = 0;
                        if (!stayExpanded)
                        {
                         CollapseParentsIfNoErrors(kvp.Key);
                        }
                    }
				}
			}
			return valid;
		}

        private void CollapseParentsIfNoErrors(TreeNode treeNode)
        {
            while (treeNode.Parent != null)
            {
                // Each ancestor is collapsed only if no node in its subtree still shows the error
                // image.
                if (!containsErrors(treeNode.Parent))
                {
                    treeNode.Parent.Collapse();
                }
                treeNode = treeNode.Parent;
            }
        }

        private bool containsErrors(TreeNode node)
        {
            // Any image other than the blank one counts as an error, including the default index
            // -1 on a node that has never been validated.
            if (node.ImageIndex != 0)
            {
                return true;
            }

            foreach(TreeNode child in node.Nodes)
            {
                if (containsErrors(child))
                {
                    return true;
                }
            }
            return false;
        }

        public string getShortCutKey()
        {
            return "Shift+Escape";
        }

        public void setShortCutKey(string shortCutKey)
        {
           //hardcode the shortcut so this method will not be used
        }

        public void invokeDoAction()
        {
            // Shift+Escape moves focus to the tree, but only while it is visible.
            if (this.Visible) this.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Accessories
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
		}
        private System.ComponentModel.IContainer components = null;
        #endregion
    }
}
