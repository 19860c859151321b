/*
 * The dialog of the worklist organisations button: the organisation tree (checkboxes) of the
 * OrganizationStructure lookup, with the user's default organisations marked, and OK/Cancel.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.WorklistOrganizations
{
    public class WorklistOrganizationsPickerForm : Form
    {
        private readonly WorklistOrganizationsTreeView mTree;

        public WorklistOrganizationsPickerForm(List<string> defaultOrgKeys)
        {
            Text = "Worklist Organizations";
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Size = new Size(400, 500);
            mTree = new WorklistOrganizationsTreeView(defaultOrgKeys ?? new List<string>()) { Dock = DockStyle.Fill };
            OrganizationStructure orgs = (OrganizationStructure)RISDataStore.getInstance().getLookupTable(DSDetails.OrgStructure.DataSetName);
            mTree.dtOrgStructure = orgs.ORG_STRUCTURE;
            mTree.LookupID = orgs.ORG_STRUCTURE.ORG_STRUCTURE_KEYColumn.ColumnName;
            mTree.LookupDesc = orgs.ORG_STRUCTURE.DESCRIPTIONColumn.ColumnName;
            mTree.LookupCode = orgs.ORG_STRUCTURE.CODEColumn.ColumnName;
            Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel() { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(mTree);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            // The tree is built now, so keys can be checked before the dialog shows.
            mTree.WorklistOrganizationsTreeView_Load(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Checks the organisations with these keys (and their subtrees).
        /// </summary>
        public void CheckOrgKeysInTree(List<string> orgKeys)
        {
            mTree.CheckOrgKeysInTree(orgKeys);
        }

        /// <summary>
        /// The keys of all checked organisations.
        /// </summary>
        public List<string> GetAllCheckedOrgKeys()
        {
            return mTree.lstAllCheckedOrgKeys;
        }
    }
}
