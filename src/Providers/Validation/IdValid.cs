/*
 * Holds four validators used by data windows. One checks a patient ID typed into a text box. One
 * checks resource ID, role and assigning authority for duplicates on person-resource and
 * application-user grids. One requires a study on each reviewed-study grid row. One, when enabled
 * by configuration, checks that procedures needing laterality or a modifier have one. Three of
 * them register with ValidationFactory in Start and select controls through IsSupported, returning
 * an empty string when valid or a translated message otherwise, while the grid-row validator
 * returns a Hashtable of row index to message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using System.Windows.Forms;
using System.Data;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.UI.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Validation
{
    /// <summary>
    /// Asks the data store whether a patient ID is valid and remembers the last answer, so a repeat
    /// check of the same text within two seconds reuses it instead of querying again.
    /// </summary>
    internal class IdValid : IDWValidator
    {
        /// <summary>
        /// These three static fields are shared by every IdValid instance and hold the start time,
        /// text and result of the last store query. They start as MinValue, null and true, so the
        /// first call always queries.
        /// </summary>
        private static DateTime mPrevValidationDateTime = DateTime.MinValue;
        private static string mPrevValue = null;
        private static bool mPrevValidation = true;

        public void Start()
        {
            ValidationFactory.Register(this);
        }

        public object Validate(System.Windows.Forms.Control ctr, object value, List<System.Data.DataSet> dataItems)
        {
            // value must be non-null. An empty text skips the check entirely and returns the empty
            // string, meaning valid.
            string idString = value.ToString();

            bool validation = false;

            if (!idString.Equals(""))
            {
                DateTime dtNow = DateTime.Now;

                //if a "onvalidating" event is raised very few seconds after the previous validation and the string compared with is the same,
                //we consider it as a false positive and we return the previous resulted validation.
                if (dtNow.Subtract(mPrevValidationDateTime).TotalSeconds < 2 && idString == mPrevValue)
                {
                    // Example: checking "123" at 10:00:00.0 queries the store. Checking "123"
                    // again at 10:00:01.5 is 1.5 seconds later and reuses the stored result, while
                    // checking at 10:00:02.0, or checking different text, queries again.
                    validation = mPrevValidation;
                }
                else
                {
                    //In a "normal" situation, just do as usual
                    dtNow = DateTime.Now;
                    // dtNow is read before the store call, so the two-second window is measured
                    // from when the query started, not from when it returned.
                    validation = RISDataStore.getInstance().IsPatientIDValid(idString);
                    mPrevValidationDateTime = dtNow;
                    mPrevValue = idString;
                    mPrevValidation = validation;
                }

                if (!validation) return "Invalid Patient Id!";
            }

            return "";

        }
        /// <summary>
        /// Only TextBox controls are validated by this class.
        /// </summary>
        public bool IsSupported(object obj)
        {
            if (obj is TextBox) 
                return true;
            return false;
        }
    }


    /// <summary>
    /// Rejects a modified resource-ID row whose resource ID, role and assigning authority match
    /// another saved or unsaved row with a different RESOURCE_ID_KEY, and names the person holding
    /// that ID.
    /// </summary>
    internal class ResourceIDRoleAndLocationMustBeUnique : IDWValidator
    {
        public void Start()
        {
            ValidationFactory.Register(this);
        }

        public object Validate(System.Windows.Forms.Control ctr, object value, List<System.Data.DataSet> dataItems)
        {
            // The control's data set name comes from the parent window's field info and is matched
            // case-insensitively against the names in dataItems.
            DataWindow parentDW = ControlHelper.FindParentDataWindow(ctr);
            string ctrDataSetName = parentDW.fieldInfoProvider.GetDataSet(ctr);
            DataSet ctrDataSet = null;

            if (!TypeHelper.IsNullOrEmpty(ctrDataSetName))
            {
                foreach (DataSet dataset in dataItems)
                {
                    if (dataset.DataSetName.ToUpper().Equals(ctrDataSetName.ToUpper()))
                    {
                        ctrDataSet = dataset;
                        break;
                    }
                }
            }

            // just check the resourceID - role-location relationship on the PersonResource and ApplicationUser tabs
            if (ctrDataSet == null ||
                (!DSDetails.PersonResource.DataSetName.ToUpper().Equals(ctrDataSetName.ToUpper()) &&
                !DSDetails.applicationUser.DataSetName.ToUpper().Equals(ctrDataSetName.ToUpper())))
            {
                return "";
            }

            // get tables with actual database values
            PersonResource lts = (PersonResource)RISDataStore.getInstance().getLookupTable(DSDetails.PersonResource.DataSetName);
            // get table with modified (but unsaved) values
            foreach (DataRow dr in ctrDataSet.Tables[DSDetails.PersonResource.RESOURCE_ID.TableName].Select())
            {
                // if record hasn't been modified, there is nothing to check
                if (dr.RowState == DataRowState.Unchanged)
                {
                    continue;
                }
                // check if resource id and role and location are filled in
                if (dr.IsNull(DSDetails.PersonResource.RESOURCE_ID.RESOURCE_IDColumn.ColumnName) ||
                    dr.IsNull(DSDetails.PersonResource.RESOURCE_ID.RESOURCE_ROLE_KEYColumn.ColumnName) ||
                    dr.IsNull(DSDetails.PersonResource.RESOURCE_ID.ORG_STRUCTURE_KEYColumn.ColumnName))
                {
                    continue;
                }
                // Rows lacking a resource ID, role or location were skipped above, so the role and
                // location casts below read non-null values.
                string rid = dr[DSDetails.PersonResource.RESOURCE_ID.RESOURCE_IDColumn.ColumnName].ToString();
                decimal assigAuth = 0;
                // if assigning authority is set for the resource id, find existing resource ids without assig. authority too
                if (!dr.IsNull(DSDetails.PersonResource.RESOURCE_ID.RESOURCE_ROLE_KEYColumn.ColumnName))
                {
                    // TryParse leaves assigAuth at 0 when the authority column is null, because
                    // DBNull's text is empty, and also when the text is not numeric.
                    decimal.TryParse(dr[DSDetails.PersonResource.RESOURCE_ID.ASSIGNING_AUTHORITYColumn.ColumnName].ToString(), out assigAuth);
                }
                string filterEmpty = "";
                decimal roleKey = (decimal)dr[DSDetails.PersonResource.RESOURCE_ID.RESOURCE_ROLE_KEYColumn.ColumnName];
                decimal locKey = (decimal)dr[DSDetails.PersonResource.RESOURCE_ID.ORG_STRUCTURE_KEYColumn.ColumnName];
                decimal personKey = (decimal)dr[DSDetails.PersonResource.RESOURCE_ID.PERSON_KEYColumn.ColumnName];

                // build the expression for search of duplications
                if (assigAuth < 1)
                {
                    // An assigAuth below 1 is treated as no authority, so the filter matches rows
                    // whose authority is null or empty; otherwise it matches that authority value
                    // exactly.
                    filterEmpty = lts.RESOURCE_ID.ASSIGNING_AUTHORITYColumn.ColumnName + " is null OR " +
                        lts.RESOURCE_ID.ASSIGNING_AUTHORITYColumn.ColumnName + " = ''";
                }
                else
                {
                    filterEmpty = lts.RESOURCE_ID.ASSIGNING_AUTHORITYColumn.ColumnName + " = '" + assigAuth + "'";
                }

                // Example: role 3, ID AB'1, no authority and row key 17 give role = 3 and id =
                // 'AB''1' and (authority is null OR authority = '') and key <> 17. Doubling the
                // quote keeps the literal intact, and excluding the row's own key stops it
                // matching itself.
                string filter = lts.RESOURCE_ID.RESOURCE_ROLE_KEYColumn.ColumnName + " = " + roleKey + " and " +
                    lts.RESOURCE_ID.RESOURCE_IDColumn.ColumnName + " = '" + rid.Replace("'", "''") + "' and (" +
                    filterEmpty + ") and " + lts.RESOURCE_ID.RESOURCE_ID_KEYColumn.ColumnName + " <> " +
                    dr[DSDetails.PersonResource.RESOURCE_ID.RESOURCE_ID_KEYColumn.ColumnName];

                // first, find resource ids in the db, that have been saved, which would cause duplication
                DataRow[] rows = lts.RESOURCE_ID.Select(filter);
                // foundPerson stays empty when no name can be read, and the message then shows a
                // blank name.
                string foundPerson = "";
                // if there are none, we look at the tables with current (but unsaved) data
                if (rows == null || rows.Length == 0)
                {
                    // Only when the stored lookup table has no match is the control's own data set
                    // searched with the same filter, which also finds duplicates among rows not
                    // yet saved.
                    rows = ctrDataSet.Tables[lts.RESOURCE_ID.TableName].Select(filter);
                    // we are interested only whether we found sth or not, so arrays of 0 length mean nothing found
                    if (rows.Length != 0)
                    {
                        // The holder's name is taken from the PERSON table of the same unsaved
                        // data set, using the matched row's person key.
                        DataRow[] personRows = ctrDataSet.Tables[lts.PERSON.TableName].Select(
                            lts.PERSON.PERSON_KEYColumn.ColumnName + " = " + rows[0][lts.RESOURCE_ID.PERSON_KEYColumn.ColumnName]);
                        if (personRows.Length != 0)
                        {
                            DataRow person = personRows[0];
                            // Errors while reading the name columns are swallowed, leaving
                            // whatever part of the name was already built.
                            try
                            {
                                foundPerson = person[lts.PERSON.FIRST_NAMEColumn.ColumnName].ToString();
                                foundPerson += " " + person[lts.PERSON.LAST_NAMEColumn.ColumnName].ToString();
                            }
                            catch
                            {}
                        }
                    }
                }
                else // if we found something in the database, we try to get to the person's name
                {
                    // For a saved duplicate, the person is looked up by key in the lookup table.
                    // If no person is found, the indexer below throws inside the try and the name
                    // stays empty.
                    DataRow person = lts.PERSON.FindByPERSON_KEY((decimal)rows[0][lts.RESOURCE_ID.PERSON_KEYColumn.ColumnName]);
                    try
                    {
                        foundPerson = person[lts.PERSON.FIRST_NAMEColumn.ColumnName].ToString();
                        foundPerson += " " + person[lts.PERSON.LAST_NAMEColumn.ColumnName].ToString();
                    }
                    catch{}
                }

                // A duplicate found in either source ends validation with a message for the first
                // offending row, and later modified rows are not examined.
                if (rows != null && rows.Length != 0)
                {
                    string loc = Velneto.RISr2.r2Common.Utils.DataSet.ModalityLocation.GetStringForOrg(locKey);
                    ResourceRole rRole = new ResourceRole();
                    rRole = (ResourceRole)RISDataStore.getInstance().getLookupTable(rRole.DataSetName);
                    string role = "";
                    if (rRole.RESOURCE_ROLE.FindByRESOURCE_ROLE_KEY(roleKey) != null)
                    {
                        role = rRole.RESOURCE_ROLE.FindByRESOURCE_ROLE_KEY(roleKey).DESCRIPTION;
                    }
                    // The authority shows as "-" unless assigAuth is positive, in which case its
                    // display name is read from the assigning-authority lookup table.
                    string authoritySt = "-";
                    if (assigAuth > 0)
                    {
                        AssigningAuthority authority = new AssigningAuthority();
                        authority = (AssigningAuthority)RISDataStore.getInstance().getLookupTable(authority.DataSetName);
                        authoritySt = authority.ASSIGNING_AUTHORITY.FindByASSIGNING_AUTHORITY_KEY(assigAuth)[authority.ASSIGNING_AUTHORITY.DISPLAY_NAMEColumn.ColumnName.ToString()].ToString();
                    }
                    // The template is translated before ID, person, role and authority are
                    // inserted, so a translation must keep placeholders {0} to {3}.
                    string s = String.Format(GUIIntercept.ApplyTranslation("ID {0} is already in use by {1} for the role {2}, under the {3} Assigning Authority."), rid, foundPerson, role, authoritySt);
                    return s;
                }
            }
            return "";
        }

        /// <summary>
        /// Only DataGrid controls are checked, since the rule scans every row of the bound table.
        /// </summary>
        public bool IsSupported(object obj)
        {
            if (obj is System.Windows.Forms.DataGrid)
                return true;
            return false;
        }
    }


    /// <summary>
    /// Returns a Hashtable keyed by row index, holding a translated message for each reviewed-study
    /// row that has no study code. Rows that have one get no entry.
    /// </summary>
    public class ReviewStudiesGridValidator : AbstractGridRowsValidator
    {
        public override object Validate(System.Windows.Forms.Control ctr, object value, List<System.Data.DataSet> dataItems)
        {
            System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
            Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable dataGridTable = (Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable)ctr;
            System.Windows.Forms.CurrencyManager myCurrencyManager = (System.Windows.Forms.CurrencyManager)dataGridTable.BindingContext[dataGridTable.DataSource];
            // The loop walks the currency manager's list, so each key is the row's position as the
            // grid presents it.
            for (int i = 0; i < myCurrencyManager.Count; i++)
            {
                Velneto.RISr2.Datastore.WebReference.OrderDetail.REVIEWED_STUDYRow row = (Velneto.RISr2.Datastore.WebReference.OrderDetail.REVIEWED_STUDYRow)((System.Data.DataRowView)myCurrencyManager.List[i]).Row;
                if (row.IsSPS_CODE_KEYNull())
                {
                    if (!hashtable.ContainsKey(i))
                    {
                        hashtable.Add(i, Velneto.RISr2.r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("A value is required for the Study field."));
                    }
                }
            }
            return hashtable;
        }
    }


    /// <summary>
    /// When the GUI configuration flag is set, looks at non-deleted PPS_ITEM rows that have a
    /// procedure but no laterality or no modifier, and reports whether any such procedure is marked
    /// as requiring the missing value.
    /// </summary>
    internal class ValidateLateralityAndModifier : IDWValidator
    {
        public void Start()
        {
            ValidationFactory.Register(this);
        }

        public bool IsSupported(object obj)
        {
            if (obj is System.Windows.Forms.DataGrid)
            {
                return true;
            }

            return false;
        }

        public object Validate(System.Windows.Forms.Control ctr, object value, List<System.Data.DataSet> dataItems)
        {
            string errorMessage = string.Empty;

            if (Velneto.RISr2.r2Common.Utils.GUIConfiguration.getInstance().ValidateLateralityAndModifierEnteredWhenRequired == true)
            {
                Velneto.RISr2.Datastore.WebReference.PPSDetail ppsD = new Velneto.RISr2.Datastore.WebReference.PPSDetail();
                // The new PPSDetail only supplies its DataSetName and is then replaced by the data
                // set with that name from dataItems. List.Find yields null when none matches.
                ppsD = (Velneto.RISr2.Datastore.WebReference.PPSDetail)dataItems.Find(x => x.DataSetName == ppsD.DataSetName);

                bool displayMsg = false;
                string messageDetail = string.Empty;

                Velneto.RISr2.Datastore.WebReference.ProcedureCodes procedureCodes = new Velneto.RISr2.Datastore.WebReference.ProcedureCodes();
                procedureCodes = (Velneto.RISr2.Datastore.WebReference.ProcedureCodes)Velneto.RISr2.Datastore.RISDataStore.getInstance().getLookupTable(procedureCodes.DataSetName);

                // Both queries are lazy LINQ sequences that are enumerated again by Count() and by
                // foreach. Each yields the procedure key of rows that have a procedure but a null
                // laterality, or a null modifier for the second query.
                var list1_NoLat = ppsD.PPS_ITEM
                    .AsEnumerable()
                    .Where(datarow => datarow.RowState != DataRowState.Deleted)
                    .Where(myRow => myRow[ppsD.PPS_ITEM.LATERALITY_KEYColumn.ColumnName] is DBNull && !(myRow[ppsD.PPS_ITEM.PROCEDURE_CODE_KEYColumn.ColumnName] is DBNull))
                    .Select(myRow => myRow[ppsD.PPS_ITEM.PROCEDURE_CODE_KEYColumn.ColumnName]);

                var list2_NoMod = ppsD.PPS_ITEM
                    .AsEnumerable()
                    .Where(datarow => datarow.RowState != DataRowState.Deleted)
                    .Where(myRow => myRow[ppsD.PPS_ITEM.MODIFIER_CODE_KEYColumn.ColumnName] is DBNull && !(myRow[ppsD.PPS_ITEM.PROCEDURE_CODE_KEYColumn.ColumnName] is DBNull))
                    .Select(myRow => myRow[ppsD.PPS_ITEM.PROCEDURE_CODE_KEYColumn.ColumnName]);



                // The first procedure that requires laterality sets the message detail and ends
                // this scan.
                if (list1_NoLat.Count() > 0)
                {
                    foreach (var i in list1_NoLat)
                    {
                        decimal code = (decimal)i;
                        // The REQUIRED_LATERALITY value must equal the string "Y"; a DBNull flag
                        // never equals it, so it counts as not required.
                        if (((Velneto.RISr2.Datastore.WebReference.ProcedureCodes.PROCEDURE_CODERow)procedureCodes.PROCEDURE_CODE.FindByPROCEDURE_CODE_KEY(code))[procedureCodes.PROCEDURE_CODE.REQUIRED_LATERALITYColumn.ColumnName].Equals("Y"))
                        {
                            displayMsg = true;
                            messageDetail = Velneto.RISr2.r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("laterality");
                            break;
                        }
                    }
                }

                if (list2_NoMod.Count() > 0)
                {
                    foreach (var i in list2_NoMod)
                    {
                        decimal code = (decimal)i;
                        if (((Velneto.RISr2.Datastore.WebReference.ProcedureCodes.PROCEDURE_CODERow)procedureCodes.PROCEDURE_CODE.FindByPROCEDURE_CODE_KEY(code))[procedureCodes.PROCEDURE_CODE.REQUIRED_MODIFIERColumn.ColumnName].Equals("Y"))
                        {
                            displayMsg = true;

                            // The detail becomes "laterality", "modifier code", or "laterality or
                            // modifier code" when both scans found a required value that is
                            // missing.
                            if (messageDetail.Equals(string.Empty))
                            {
                                messageDetail = Velneto.RISr2.r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("modifier code");
                            }
                            else
                            {
                                messageDetail = Velneto.RISr2.r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("laterality or modifier code");
                            }

                            break;
                        }
                    }
                }

                if (displayMsg == true)
                {
                    // The template is translated, and {0} is then filled with the already
                    // translated detail, for example "laterality or modifier code".
                    string engMsg = Velneto.RISr2.r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("One or more of the procedures used in this exam require {0} to be selected.");
                    errorMessage = string.Format(engMsg, messageDetail);
                }
            }

            // The message stays empty when the configuration flag is off or when no required value
            // is missing.
            return errorMessage;
        }
    }
}
