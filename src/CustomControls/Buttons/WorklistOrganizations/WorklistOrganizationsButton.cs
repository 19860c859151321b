/*
 * Lets a user pick, in a modal checkbox tree, which organizations' worklists an application user
 * may see. The choice is kept as a comma-joined key string in WORKLIST_ORGANIZATIONS of the first
 * APPLICATION_USER row. Defaults are each active RESOURCE_ID row's organization plus all its
 * descendants. A click seeds the tree from the last picks, the stored string or the defaults,
 * writes back only on a real change, then has the parent data window validate. DoValidation fails
 * when a default key is missing from the picks, and held picks are dropped whenever the linked
 * grid's data source changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.Helpers;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.WorklistOrganizations
{ 
    class WorklistOrganizationsButton : GridButtonBase
    {
         #region Fields

        private static string UserID = string.Empty;
        private string mErrorMsg = "Some default work locations are missing from the worklist organizations.";

        /// <summary>
        /// Keys picked in the last accepted dialog; null means nothing is held, so the stored
        /// string or the defaults are used instead.
        /// </summary>
        public List<string> mOrgKeysCheckedInTreeView { get; set; }
        /// <summary>
        /// Snapshot of the checked keys taken just before the dialog opens; the baseline
        /// isThereAnyChangeInTreeView compares against.
        /// </summary>
        public List<string> mOrgKeysPreviouslyCheckedInTreeView { get; set; }

        #endregion

        #region Constructors

        public WorklistOrganizationsButton()
        {
            // At design time nothing is wired; with per-user worklist organizations turned off the
            // button is hidden and gets no handlers.
            if (!DesignTime.Check)
            {
                if (GUIConfiguration.getInstance().WorklistOrganizationsPerUser)
                {
                    Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(this, "Click", new EventHandler(WorklistOrganizationButton_Click));
                    // Subscribing to the grid's data source waits for LinkedDataGridLoaded, since
                    // it attaches to the linked grid itself.
                    this.LinkedDataGridLoaded += new EventHandler(RegisterToDataGridDataSourceChanged);
                    mErrorMsg = GUIIntercept.ApplyTranslation(mErrorMsg);
                }
                else
                    this.Visible = false;
            }
        }

        #endregion

        #region Methods

        #region PublicMethods

        /// <summary>
        /// Pre-checks in this order: the defaults when nothing is stored and nothing was picked
        /// yet; else the last non-empty picks; else the stored string split on commas. An empty
        /// pick list with an empty stored string leaves the tree unchecked. Checking a node also
        /// checks its subtree, so pre-checking key 2 with children 3 and 4 checks all three.
        /// </summary>
        private void WorklistOrganizationButton_Click(object sender, EventArgs e)
        {
            ApplicationUser dsAppUser = this.GetAppUserDsFromCurrentDW();
            string sWorklistOrganizationsUserId = this.GetUserIdFromAppUserDS(dsAppUser);
            UserID = sWorklistOrganizationsUserId;
            string sOrgKeysFromAppUserDB = this.GetOrgKeysStringFromAppUserByUserID(sWorklistOrganizationsUserId);
            List<string> lstDefaultOrgKefFromResourceRoleGrid = this.GetOrgKeysFromResourceRoleGrid(dsAppUser);
            using (WorklistOrganizationsPickerForm frmWorklistOrganizations = new WorklistOrganizationsPickerForm(lstDefaultOrgKefFromResourceRoleGrid))
            {
                if (sOrgKeysFromAppUserDB.Equals(string.Empty) && mOrgKeysCheckedInTreeView == null)
                { frmWorklistOrganizations.CheckOrgKeysInTree(lstDefaultOrgKefFromResourceRoleGrid); } //if no organization keys are there in AppUser and the button has never been clicked >>> we will be working with Defaulst
                else if (mOrgKeysCheckedInTreeView != null && mOrgKeysCheckedInTreeView.Count > 0)
                     { frmWorklistOrganizations.CheckOrgKeysInTree(mOrgKeysCheckedInTreeView); }
                else if (sOrgKeysFromAppUserDB != string.Empty)
                {
                    List<string> lstWorklistOrCheckedPrev = sOrgKeysFromAppUserDB.Split(',').ToList();
                    frmWorklistOrganizations.CheckOrgKeysInTree(lstWorklistOrCheckedPrev);
                }

                    // Read back after pre-checking, so the baseline holds the subtrees the cascade
                    // added, not just the keys passed in.
                    mOrgKeysPreviouslyCheckedInTreeView = new List<string>(frmWorklistOrganizations.GetAllCheckedOrgKeys());
                    frmWorklistOrganizations.ShowDialog();

                    // Cancelling leaves the picks, the record and the dirty state untouched and
                    // skips validation.
                    if (frmWorklistOrganizations.DialogResult == DialogResult.OK)
                    {
                        mOrgKeysCheckedInTreeView = new List<string>(frmWorklistOrganizations.GetAllCheckedOrgKeys());
                        // Only a change in the set of keys marks the window dirty and rewrites the
                        // record; validation runs either way.
                        if (isThereAnyChangeInTreeView()) //check if anything is new
                        {
                            this.SetControlAsDirty(this);                                   //to set the datawindow as dirty 
                            this.AddCheckedOrgKeysToAppUser(mOrgKeysCheckedInTreeView, sWorklistOrganizationsUserId); //to set checked org keys to app user database
                        }
                        mOrgKeysPreviouslyCheckedInTreeView = new List<string>(mOrgKeysCheckedInTreeView);
                        this.FireDataWindowValidation();
                    }
                }
            }
     
        
        /// <summary>
        /// True when the feature is off, false when the parent window has no application-user data
        /// set. Held picks win even when empty: defaults [5,7] against picks [5] fail. Without held
        /// picks the stored list is checked, and an empty stored string passes.
        /// </summary>
        public virtual bool DoValidation()
        {
            if (!GUIConfiguration.getInstance().WorklistOrganizationsPerUser)
                return true;
                        
            ApplicationUser dsAppUser = this.GetAppUserDsFromCurrentDW();
            if (dsAppUser != null)
            {
                List<string> lstOfDefaultOrg = this.GetOrgKeysFromResourceRoleGrid(dsAppUser);
                string sWorklistOrganizationsUserId = this.GetUserIdFromAppUserDS(dsAppUser);

                if (this.mOrgKeysCheckedInTreeView != null)
                {
                    return !this.isDefaultOrgKeyLeftUnchecked(lstOfDefaultOrg, mOrgKeysCheckedInTreeView);
                }

                if (this.GetOrgKeysListFromAppUserByUserID(sWorklistOrganizationsUserId).Count > 0)      //If no WorkLocations are checked in TreeView then check if AppUser Database has the values
                {
                    List<string> lstOrgKeysFromAppUserDB = this.GetOrgKeysListFromAppUserByUserID(sWorklistOrganizationsUserId);
                    return !this.isDefaultOrgKeyLeftUnchecked(lstOfDefaultOrg, lstOrgKeysFromAppUserDB);
                }
                return true;
            }
            else
                return false;
        }
        
        /// <summary>
        /// Dropping the picks makes the next click and validation fall back to the stored string or
        /// the defaults.
        /// </summary>
        public void ClearSelectedOrgKeysAndValidate(object sender, EventArgs args)
        {
            mOrgKeysCheckedInTreeView = null; this.FireDataWindowValidation();
        } 

        #endregion

        #region PrivateMethods

        private void RegisterToDataGridDataSourceChanged(object sender, EventArgs args)
        {
           mLinkedDataGrid.DataSourceChanged += new EventHandler(ClearSelectedOrgKeysAndValidate);
        }

        private void FireDataWindowValidation()
        {
            DataWindow dataWindow = ControlHelper.FindParentDataWindow(this);
            dataWindow.DoValidation();
        }

        /// <summary>
        /// Joins with commas and trims the trailing one: ["12","15"] gives "12,15", an empty list
        /// gives an empty string.
        /// </summary>
        private void AddCheckedOrgKeysToAppUser(List<string> aLstOfCheckedOrgKeysInTree,string aUserID)
        {
            StringBuilder sbLstToString = new StringBuilder();
            string sFinalOrgKeysString = string.Empty;
            foreach (string s in aLstOfCheckedOrgKeysInTree)
            {
                sbLstToString.Append(s);
                sbLstToString.Append(",");
            }

            sFinalOrgKeysString = sbLstToString.ToString().TrimEnd(',');
            this.GetAppUserDsFromCurrentDW().APPLICATION_USER[0].WORKLIST_ORGANIZATIONS = sFinalOrgKeysString;
        }

        /// <summary>
        /// Order-insensitive: a different count is a change; with equal counts, any current key
        /// missing from the baseline is one. [2,1] against [1,2] gives false, [1,3] against [1,2]
        /// gives true, two empty lists give false.
        /// </summary>
        private bool isThereAnyChangeInTreeView()
        {
            if (mOrgKeysCheckedInTreeView.Count == mOrgKeysPreviouslyCheckedInTreeView.Count)
            {
                if (mOrgKeysCheckedInTreeView.Count > 0)
                {
                    foreach (string s in mOrgKeysCheckedInTreeView)
                    {
                        if (!mOrgKeysPreviouslyCheckedInTreeView.Contains(s))
                            return true;
                    }
                }

                return false;
            }
            return true;
        }

        private void SetControlAsDirty(Control aDitryControl)
        {
            DataWindow dataWindow = ControlHelper.FindParentDataWindow(aDitryControl);
            dataWindow.FireChangesMadeEvent(aDitryControl);
        }

        /// <summary>
        /// True at the first default key absent from the checked list; an empty default list always
        /// gives false.
        /// </summary>
        private bool isDefaultOrgKeyLeftUnchecked(List<string> aDefaultOrgKeysFromResourceRoleGrid, List<string> aOrgKeysCheckedInTreeView)
        {
            foreach (string s in aDefaultOrgKeysFromResourceRoleGrid)
            {
                if (!aOrgKeysCheckedInTreeView.Contains(s))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Maps a database null to an empty string, so callers only test for emptiness.
        /// </summary>
        private string GetOrgKeysStringFromAppUserByUserID(string aUserID)
        {
            ApplicationUser dsAppUser = this.GetAppUserDsFromCurrentDW();
            
            if (!(dsAppUser.APPLICATION_USER[0].IsWORKLIST_ORGANIZATIONSNull()))
                return dsAppUser.APPLICATION_USER[0].WORKLIST_ORGANIZATIONS;
            return string.Empty;
        }

        /// <summary>
        /// An empty string gives an empty list rather than one holding a single empty entry, which
        /// Split would return.
        /// </summary>
        private List<string> GetOrgKeysListFromAppUserByUserID(string aUserID)
        {
            List<string> orgKeysListFromAppUser = new List<string>();
            string sOrgKeysFromAppUserDB = this.GetOrgKeysStringFromAppUserByUserID(aUserID);

            if (sOrgKeysFromAppUserDB != string.Empty)
            {
                orgKeysListFromAppUser.AddRange(sOrgKeysFromAppUserDB.Split(','));
            }
            return orgKeysListFromAppUser;
        }

        private string GetUserIdFromAppUserDS(ApplicationUser aAppUserDS)
        {            
            // Reads USERID of the first row as text; the table must hold at least one row.
            return aAppUserDS.APPLICATION_USER.Rows[0][aAppUserDS.APPLICATION_USER.USERIDColumn.ColumnName].ToString();
        }

        private ApplicationUser GetAppUserDsFromCurrentDW()
        {
            DataWindow dataWindow = ControlHelper.FindParentDataWindow(this);
            return (ApplicationUser)dataWindow.GetDataSet(DSDetails.applicationUser.DataSetName);
        }

        private void SetErrorProvider(String strText)
        {
            DataWindow dataWindow = Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.FindParentDataWindow(this);
            ValidationiProvider.MySetError(dataWindow.errProvider, this, strText);
        }

        /// <summary>
        /// Loads the organization lookup, then for each RESOURCE_ID row that is not deleted, has a
        /// numeric ORG_STRUCTURE_KEY found in the lookup and ACTIVE = "Y", adds that key and all
        /// its descendants. Keys are decimal strings, matching the tree's node values.
        /// </summary>
        private List<string> GetOrgKeysFromResourceRoleGrid(ApplicationUser dsAppUser)
        {
            List<string> allPossibleOrgKeys       = new List<string>();
            OrganizationStructure dtOrgStructure;
            dtOrgStructure = new OrganizationStructure();

            RISDataStore.getInstance().loadLookupTable(dtOrgStructure);

            foreach (ApplicationUser.RESOURCE_IDRow rrWithPossibleDefaultOrgKey in dsAppUser.RESOURCE_ID)
            {
                // Skipped before any field is read, since ADO.NET throws when reading a deleted
                // row's current values.
                if (rrWithPossibleDefaultOrgKey.RowState == DataRowState.Deleted)
                    continue;
                
                decimal outOrgStructureKey;
                // A null or non-numeric key fails the parse and the row is skipped.
                if (!decimal.TryParse(rrWithPossibleDefaultOrgKey[DSDetails.applicationUser.RESOURCE_ID.ORG_STRUCTURE_KEYColumn.ColumnName].ToString(), out outOrgStructureKey))
                    continue;

                OrganizationStructure.ORG_STRUCTURERow foundOrgKeyRow = dtOrgStructure.ORG_STRUCTURE.FindByORG_STRUCTURE_KEY(outOrgStructureKey);

                if (foundOrgKeyRow != null)
                {
                    // Contains guards only the role's own key; descendants shared by two roles can
                    // still be added twice, which the pass below removes.
                    if (!allPossibleOrgKeys.Contains(foundOrgKeyRow.ORG_STRUCTURE_KEY.ToString()) && rrWithPossibleDefaultOrgKey.ACTIVE == "Y")
                    {
                        allPossibleOrgKeys.Add(foundOrgKeyRow.ORG_STRUCTURE_KEY.ToString());
                        allPossibleOrgKeys.AddRange(AddOrgKeyChildrenRecursively(foundOrgKeyRow));
                    }
                }
            }
            // Keeps first-seen order: [1,2,3,2] gives [1,2,3].
            List<string> SameOrgKeyRemovedList = new List<string>();
            foreach (string orgKeyToRemove in allPossibleOrgKeys)
            {
                if (!SameOrgKeyRemovedList.Contains(orgKeyToRemove))
                    SameOrgKeyRemovedList.Add(orgKeyToRemove);
            }

            return SameOrgKeyRemovedList;
        }

        /// <summary>
        /// Depth-first preorder of the descendants, excluding the row itself: 1 with child 2 and
        /// grandchild 3 gives [2,3]. Every child relation except the one named below is followed
        /// and each child is cast to ORG_STRUCTURERow, so those relations must point back into the
        /// organization table.
        /// </summary>
        private List<string> AddOrgKeyChildrenRecursively(OrganizationStructure.ORG_STRUCTURERow wOrgRow)
        {
            List<string> lstOfNewOrgKeys = new List<string>();
            if (wOrgRow.Table.ChildRelations.Count > 0)
                {
                    foreach (DataRelation drChildRelations in wOrgRow.Table.ChildRelations)
                    {
                        if (drChildRelations.RelationName == "ORG_STRUCT_X_PROV_TYPE_ID_FK1")
                            continue;//skip ORG_PROV type table as we want only orgs not prov types..this is may be only used case in X Relations.

                        DataRow[] drChildRows = wOrgRow.GetChildRows(drChildRelations);
                        foreach (DataRow drChild in drChildRows)
                        {
                             lstOfNewOrgKeys.Add(((OrganizationStructure.ORG_STRUCTURERow)drChild).ORG_STRUCTURE_KEY.ToString());
                            if (drChild.Table.ChildRelations.Count > 0)
                                lstOfNewOrgKeys.AddRange(AddOrgKeyChildrenRecursively((OrganizationStructure.ORG_STRUCTURERow)drChild));
                        }
                    }
                }
            
            return lstOfNewOrgKeys;
        }

        #endregion  

        #endregion
    }
}
