/*
 * Clicking the button builds a modal dialog in code around a TreeView of the organisation
 * structure rows from OrganizationStructureHelper.Orgs(). The rows are nested by parent key
 * through the recursive AddChildren. Rows that do not allow protocols are greyed, and OK is
 * enabled only while an allowing row is selected. On OK, the chosen row's key replaces
 * SelectedOrgStructureKey and OnOrgStructureSelected reports it together with the state of the
 * "Set as default" box. On cancel neither changes. SelectedOrgStructureDescription looks the key
 * up again in the same rows each time it is read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.r2Common.Controls.ProtocolingOrgStructurePicker
{
    /// <summary>
    /// A button that lets the user pick the organisation structure protocols are made for: a
    /// dialog shows the organisation tree, where only organisations that allow protocols can be
    /// chosen. The choice is kept in SelectedOrgStructureKey and announced by OnOrgStructureSelected.
    /// </summary>
    public class ProtocolingOrgStructurePickerButton : Button
    {
        /// <summary>
        /// Raised only after OK with a node selected, never on cancel.
        /// </summary>
        public event EventHandler<OrgStructureSelectedEventArgs> OnOrgStructureSelected;

        public ProtocolingOrgStructurePickerButton()
        {
            Text = "...";
        }

        /// <summary>
        /// A key with no node in the tree, such as zero when no row has that key, leaves no node
        /// preselected in the dialog.
        /// </summary>
        [DefaultValue(typeof(decimal), "0")]
        public decimal SelectedOrgStructureKey { get; set; }

        /// <summary>Whether the dialog offers "Set as default".</summary>
        [DefaultValue(false)]
        public bool SetAsDefaultVisible { get; set; }

        [Browsable(false)]
        public string SelectedOrgStructureDescription
        {
            get
            {
                // Looked up afresh at each read. A key that is not found gives an empty string.
                OrganizationStructure.ORG_STRUCTURERow row = OrganizationStructureHelper.Orgs().ORG_STRUCTURE.FindByORG_STRUCTURE_KEY(SelectedOrgStructureKey);
                return row == null ? string.Empty : row.DESCRIPTION;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // The base call runs first, so Click handlers run before the dialog opens.
            base.OnClick(e);
            OrganizationStructure orgs = OrganizationStructureHelper.Orgs();
            // The dialog and its controls are disposed when the using block ends, after the result
            // has been read.
            using (Form dlg = new Form { Text = GUIIntercept.ApplyTranslation("Protocoling Organization"), StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(360, 400) })
            {
                TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
                CheckBox asDefault = new CheckBox { Text = GUIIntercept.ApplyTranslation("Set as default"), Dock = DockStyle.Bottom, Visible = SetAsDefaultVisible };
                // The right-to-left flow puts the first button added, Cancel, at the right edge
                // and OK to its left.
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
                Button cancel = new Button { Text = GUIIntercept.ApplyTranslation("&Cancel"), DialogResult = DialogResult.Cancel };
                // OK starts disabled. The AfterSelect handler below turns it on only for a row
                // whose ALLOW_PROTOCOLS is Y.
                Button ok = new Button { Text = GUIIntercept.ApplyTranslation("&OK"), DialogResult = DialogResult.OK, Enabled = false };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                // The Fill tree is added before the two bottom-docked controls, so docking gives
                // them their strips first: the buttons at the very bottom, the check box above
                // them, and the tree the rest.
                dlg.Controls.Add(tree);
                dlg.Controls.Add(asDefault);
                dlg.Controls.Add(buttons);
                dlg.AcceptButton = ok;
                dlg.CancelButton = cancel;
                // A null parent starts from the root rows, those without a parent key.
                AddChildren(tree.Nodes, orgs, null);
                tree.ExpandAll();
                // Nodes are named with the key's ToString, the same format used here, so Find
                // searching all levels locates the node of the current key.
                TreeNode current = tree.Nodes.Find(SelectedOrgStructureKey.ToString(), true).FirstOrDefault();
                // The handler is attached before the preselection below, so selecting the current
                // node already sets OK's state. A current row that does not allow protocols leaves
                // OK disabled.
                tree.AfterSelect += (s, a) => ok.Enabled = Allows((OrganizationStructure.ORG_STRUCTURERow)a.Node.Tag);
                if (current != null)
                    tree.SelectedNode = current;
                // FindForm makes the button's form the owner. Returning here leaves
                // SelectedOrgStructureKey unchanged and raises nothing.
                if (dlg.ShowDialog(FindForm()) != DialogResult.OK || tree.SelectedNode == null)
                    return;
                // Tag holds the row, set when the node was created in AddChildren.
                SelectedOrgStructureKey = ((OrganizationStructure.ORG_STRUCTURERow)tree.SelectedNode.Tag).ORG_STRUCTURE_KEY;
                // When the "Set as default" box is hidden the user cannot tick it, so it reports
                // its initial unchecked state.
                OnOrgStructureSelected?.Invoke(this, new OrgStructureSelectedEventArgs(SelectedOrgStructureKey, asDefault.Checked));
            }
        }

        private static bool Allows(OrganizationStructure.ORG_STRUCTURERow row)
        {
            // A null ALLOW_PROTOCOLS counts as not allowed. Only exactly "Y", compared
            // case-sensitively, allows.
            return !row.IsALLOW_PROTOCOLSNull() && row.ALLOW_PROTOCOLS == "Y";
        }

        private static void AddChildren(TreeNodeCollection target, OrganizationStructure orgs, decimal? parent)
        {
            // Roots are rows with a null parent key, and children are rows whose parent is the
            // given key. A row listed as its own parent is skipped, which stops the recursion
            // looping on it. Every level scans all rows.
            foreach (OrganizationStructure.ORG_STRUCTURERow row in orgs.ORG_STRUCTURE.Rows.Cast<OrganizationStructure.ORG_STRUCTURERow>()
                .Where(r => parent == null ? r.IsPARENT_ORG_STRUCTURE_KEYNull() : !r.IsPARENT_ORG_STRUCTURE_KEYNull() && r.PARENT_ORG_STRUCTURE_KEY == parent && r.ORG_STRUCTURE_KEY != parent))
            {
                TreeNode node = new TreeNode(row.DESCRIPTION) { Tag = row, Name = row.ORG_STRUCTURE_KEY.ToString() };
                if (!Allows(row))
                    node.ForeColor = SystemColors.GrayText;
                target.Add(node);
                // Recurses with this row's key to add its children beneath its node.
                AddChildren(node.Nodes, orgs, row.ORG_STRUCTURE_KEY);
            }
        }
    }
}
