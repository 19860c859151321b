/*
 * Keeps a derived "MultiResourceAssignments" table, with one row per resource assigned to an SPS
 * under a person reference type, in step with the SPS_PERSON_REFERENCE table of the same SPSDetail
 * dataset, in both directions. Refresh builds the derived rows from the person references, then
 * accepts them as unchanged. Sync pushes the added, modified and deleted derived rows back into
 * the person references and the SPS summary. Both detach this view's event listeners while they
 * edit the dataset and reattach them afterwards. Each row also carries default and minimum
 * resource counts read from the ROLE_X_STUDY lookup, and, when study resource priorities are
 * configured, a priority string computed from the RESOURCE_SCHEDULE lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Velneto.RISr2.Lib;
using Velneto.RISr2.Lib.LogWriter;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Utils;
using Scheduling.DataModel.SearchDM;
using log4net;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet
{
    public class TableMultiResourceAssignments : DSCustomView
    {
        /// <summary>
        /// These instances are only read for their generated column and dataset names, so the
        /// derived table uses the same column names as SPS_PERSON_REFERENCE and ROLE_X_STUDY.
        /// </summary>
        private static SPSDetail spsDetailDS = new SPSDetail();
        private static RoleXStudy roleStudyDS = new RoleXStudy();

        /// <summary>
        /// Local surrogate key of the derived table. GetEmptyTable makes it an auto-incrementing
        /// primary key that runs negative.
        /// </summary>
        public static string ColName_PK = "PK";
        public static string ColName_RESOURCE_ID_KEY = spsDetailDS.SPS_PERSON_REFERENCE.RESOURCE_ID_KEYColumn.ColumnName;
        public static string ColName_PERSON_REFERNCE_TYPE_KEY = spsDetailDS.SPS_PERSON_REFERENCE.PERSON_REFERENCE_TYPE_KEYColumn.ColumnName;
        public static string ColName_SPS_ID = spsDetailDS.SPS_PERSON_REFERENCE.SPS_IDColumn.ColumnName;
        public static string ColName_SELECTION_TEXT = "SELECTION_TEXT";
        public static string ColName_PERSON_KEYS_IN_GROUP = "PERSON_KEYS_IN_GROUP";
        /// <summary>
        /// Both count columns hold -1 when no ROLE_X_STUDY row matches. That value comes from the
        /// column default and from UpdateRoleXStudyColumns.
        /// </summary>
        public static string ColName_DEFAULT_RES_NUM = roleStudyDS.ROLE_X_STUDY.DEFAULT_RESOURCE_NUMBERColumn.ColumnName;
        public static string ColName_MINIMUM_RES_NUM = roleStudyDS.ROLE_X_STUDY.MINIMUM_RESOURCE_NUMBERColumn.ColumnName;
        public static string TableName = "MultiResourceAssignments";
        /// <summary>
        /// When true, every Refresh overload and Sync returns at once and leaves both tables
        /// untouched.
        /// </summary>
        public static bool SuspendRefreshOperations = false;
        public static string ColName_PRIORITY = "PRIORITY";
        public static readonly ILog logTableMultiResourceAssignmentslogger = Velneto.RISr2.Lib.LogWriter.LogManager.GetCachedLogger("DataWindowBase.TableMultiResourceAssignments.ResourcePriority");

        /// <summary>
        /// Passes refreshes of SPS_PERSON_REFERENCE or of the derived table to the base view. A
        /// refresh of the SPS summary table is not an else-branch: it recreates any person
        /// reference rows that existing derived rows imply.
        /// </summary>
        public override void Refresh(DataTable dt)
        {
            if (SuspendRefreshOperations)
            {
                return;
            }

            if (dt.TableName == spsDetailDS.SPS_PERSON_REFERENCE.TableName)
            {
                base.Refresh(dt);
            }
            else if (dt.TableName == TableName)
            {
                base.Refresh(dt);
            }
            // Here changes are not accepted, so person reference rows created by MakeSureAllHave
            // stay in the Added state.
            if (dt.TableName == TableSPSSummary.TableName)
            {
                SPSDetail sps = (SPSDetail)dt.DataSet;
                // Listeners are detached for the loop and reattached in the finally block, so they
                // come back even if MakeSureAllHave throws.
                EventHelper.UnRegisterAllEvents(this);
                
                try
                {
                    
                    foreach (DataRow dr in sps.Tables[TableName].Rows)
                    {
                        MakeSureAllHave(sps, dr[ColName_PERSON_REFERNCE_TYPE_KEY], dr[ColName_RESOURCE_ID_KEY], dr[ColName_SPS_ID]);
                    }
                }
                finally
                {
                    RegisterListners(sps);
                }

                
            }
        }

        public override string GetTableName()
        {
            return TableName;
        }
        public override string GetDataSetName()
        {
            return spsDetailDS.DataSetName;
        }

        /// <summary>
        /// Builds the schema of the derived table. Keys are decimals to match the typed dataset
        /// columns. SELECTION_TEXT, PERSON_KEYS_IN_GROUP and BUTTON are display and editing columns
        /// with no person reference counterpart. The "DS" extended property records the owning
        /// dataset name.
        /// </summary>
        public override DataTable GetEmptyTable()
        {
            DataTable toReturn = new DataTable();
            toReturn.ExtendedProperties.Add("DS", GetDataSetName());
            DataColumn colPK = toReturn.Columns.Add(ColName_PK, typeof(decimal));
            DataColumn colResourceKey = toReturn.Columns.Add(ColName_RESOURCE_ID_KEY, typeof(decimal));
            DataColumn colSPSID = toReturn.Columns.Add(ColName_SPS_ID, typeof(decimal));
            DataColumn colPersonTypeKey = toReturn.Columns.Add(ColName_PERSON_REFERNCE_TYPE_KEY, typeof(decimal));

            DataColumn colSelectionFlag = toReturn.Columns.Add(ColName_SELECTION_TEXT, typeof(string));
            // PRIORITY exists only while this setting is on. Any code that reads or writes
            // ColName_PRIORITY depends on it, and Sync calls UpdateResourcePriorities only under
            // the same check.
            if (GUIConfiguration.getInstance().UseStudyResourcePriorities)
            {
                DataColumn colPriority = toReturn.Columns.Add(ColName_PRIORITY, typeof(string));
            }
            DataColumn colPersonKeysInGroup = toReturn.Columns.Add(ColName_PERSON_KEYS_IN_GROUP, typeof(string));
            DataColumn colButton = toReturn.Columns.Add("BUTTON", typeof(string));
            DataColumn colDefNum = toReturn.Columns.Add(ColName_DEFAULT_RES_NUM, typeof(decimal));
            DataColumn colMinNum = toReturn.Columns.Add(ColName_MINIMUM_RES_NUM, typeof(decimal));

            toReturn.TableName = TableName;
            // With seed -1 and step -1, rows created locally get keys -1, -2, -3 and so on. These
            // are unique within the table and cannot collide with positive keys.
            colPK.Unique = true;
            colPK.AutoIncrement = true;
            colPK.AutoIncrementSeed = -1;
            colPK.AutoIncrementStep = -1;
            toReturn.PrimaryKey = new DataColumn[1] { colPK };

            // New rows start as an OR selection with an empty group list. The -1 counts mean "no
            // ROLE_X_STUDY data" until UpdateRoleXStudyColumns fills them.
            colSelectionFlag.DefaultValue = ResourceSelectionType.OR.ToString();
            colPersonKeysInGroup.DefaultValue = string.Empty;
            colDefNum.DefaultValue = -1;
            colMinNum.DefaultValue = -1;
            

            colButton.DefaultValue = "...";
            return toReturn;
        }

        /// <summary>
        /// Rebuilds the derived table from the person references. It ensures a derived row exists
        /// for every live person reference, fills ROLE_X_STUDY counts on rows that are new or
        /// changed, then accepts changes so the rows created here are not seen as user edits by the
        /// next Sync.
        /// </summary>
        public override void Refresh(DataSet ds)
        {
            if (SuspendRefreshOperations)
            {
                return;
            }

            SPSDetail sps = (SPSDetail)ds;
            EventHelper.UnRegisterAllEvents(this);

            // Deleted rows are skipped because reading the current value of a deleted row throws.
            // The rows are copied into a list first, so the loop below does not enumerate
            // SPS_PERSON_REFERENCE while MakeSureAllHave may add to the dataset.
            List<SPSDetail.SPS_PERSON_REFERENCERow> spsPersonReferenceList =
                new List<SPSDetail.SPS_PERSON_REFERENCERow>();
            if (sps.SPS_PERSON_REFERENCE != null)
            {
                foreach (SPSDetail.SPS_PERSON_REFERENCERow row in sps.SPS_PERSON_REFERENCE.Rows)
                {
                    if (row.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    spsPersonReferenceList.Add(row);
                }
            }

            // make sure for each sps_person_reference relationship there is a corresponding
            // rowin the multi table
            foreach (SPSDetail.SPS_PERSON_REFERENCERow row in spsPersonReferenceList)
            {
                MakeSureAllHave(sps, row.PERSON_REFERENCE_TYPE_KEY, row.RESOURCE_ID_KEY, row.SPS_ID);
            }

            // Rows that LoadDataRow added in MakeSureAllHave are in the Added state and get their
            // counts here. The AcceptChanges that follows turns them Unchanged, so Sync skips them
            // until the user edits them.
            foreach (DataRow dr in sps.Tables[TableName].Rows)
            {
                if (dr.RowState != DataRowState.Deleted &&
                    dr.RowState != DataRowState.Unchanged)
                    UpdateRoleXStudyColumns(sps, dr);
            }

            // after adding the missing rows, accept changes
            ds.Tables[TableName].AcceptChanges();
            RegisterListners(ds);
        }

        /// <summary>
        /// Applies edits made in the derived table to SPS_PERSON_REFERENCE by row state. Deleted
        /// rows remove their person references, modified rows replace the old reference with the
        /// new one, added rows create a reference, and unchanged rows are ignored. Each changed row
        /// also refreshes the SPS summary's resource text.
        /// </summary>
        public override void Sync(DataSet ds)
        {
            if (SuspendRefreshOperations)
            {
                return;
            }

            SPSDetail sps = (SPSDetail)ds;
            EventHelper.UnRegisterAllEvents(this);
            try
            {
                // MakeSureAllHave does not add to this table while it is being enumerated: the row
                // being processed matches its own three keys, or MakeSureAllHave returns early on
                // a null or negative resource.
                foreach (DataRow dr in ds.Tables[TableName].Rows)
                {
                    // A deleted row only exposes its Original version, so both the removal and
                    // UpdateSPSSummaryResources read the SPS id and keys from there.
                    if (dr.RowState == DataRowState.Deleted)
                    {
                        
                        RemoveAll(sps, dr[ColName_PERSON_REFERNCE_TYPE_KEY, DataRowVersion.Original],
                                dr[ColName_RESOURCE_ID_KEY, DataRowVersion.Original],
                                dr[ColName_SPS_ID, DataRowVersion.Original]);
                        
                        UpdateSPSSummaryResources(sps, dr);
                        continue;
                    }
                    else if (dr.RowState == DataRowState.Modified)
                    {
                        // The order matters. The old reference is removed with the Original keys
                        // first. The resource may then be cleared if the role changed, and only
                        // after that is the new reference added with the current keys.
                        RemoveAll(sps, dr[ColName_PERSON_REFERNCE_TYPE_KEY, DataRowVersion.Original],
                               dr[ColName_RESOURCE_ID_KEY, DataRowVersion.Original],
                               dr[ColName_SPS_ID, DataRowVersion.Original]);
                        // If this clears RESOURCE_ID_KEY, the following MakeSureAllHave returns
                        // early on DBNull, so no person reference is created until a resource of
                        // the new role is chosen.
                        MakeSureResourceIsValid(dr);
                        MakeSureAllHave(sps, dr[ColName_PERSON_REFERNCE_TYPE_KEY], dr[ColName_RESOURCE_ID_KEY], dr[ColName_SPS_ID]);                        
                        UpdateSelectionColumns(dr);
                        if (GUIConfiguration.getInstance().UseStudyResourcePriorities)
                        {
                            UpdateResourcePriorities(sps);
                        }
                        UpdateSPSSummaryResources(sps, dr);
                        continue;
                    }
                    else if (dr.RowState == DataRowState.Added)
                    {
                        // An added row only needs its reference created and its ROLE_X_STUDY
                        // counts filled. It has no Original version to remove.
                        MakeSureAllHave(sps, dr[ColName_PERSON_REFERNCE_TYPE_KEY], dr[ColName_RESOURCE_ID_KEY], dr[ColName_SPS_ID]);
                        UpdateRoleXStudyColumns(sps, dr);
                        if (GUIConfiguration.getInstance().UseStudyResourcePriorities)
                        {
                            UpdateResourcePriorities(sps);
                        }
                        UpdateSPSSummaryResources(sps, dr);
                    }
                    else // unchanged
                    {
                        continue;
                    }
                }
            }
            finally
            {
                // Accepting in finally drops deleted rows and marks every row Unchanged even when
                // an exception escapes, so the same edits are not applied again by a later Sync.
                ds.Tables[TableName].AcceptChanges();
                RegisterListners(ds);
            }
        }
        
        /// <remarks>
        /// The ResourceId store does not necessarily match the Person Reference type store. When the person
        /// reference type of a row changes to one with a different resource role, the resource assignment
        /// is cleared so that a matching resource can be chosen.
        /// </remarks>
        void MakeSureResourceIsValid(DataRow row)
        {
            //This can not be done in the column changing event, since the
            //relationship test can yield a false result while the
            //current value is being assigned.

            if (row.Table.TableName != TableName)
                return;
            // Uses value equality of the boxed keys. If the person reference type did not change,
            // the resource assignment is kept as it is.
            if(row[ColName_PERSON_REFERNCE_TYPE_KEY].Equals(row[ColName_PERSON_REFERNCE_TYPE_KEY, DataRowVersion.Original]))
                return;

            // The person reference type lookup table from the shared data store supplies the
            // RESOURCE_ROLE_KEY for both the old and the new type.
            PersonReferenceType prt = new PersonReferenceType();
            prt = (PersonReferenceType)RISDataStore.getInstance().getLookupTable(prt.DataSetName);


            PersonReferenceType.PERSON_REFERENCE_TYPERow[] origin =
                (PersonReferenceType.PERSON_REFERENCE_TYPERow[])prt.PERSON_REFERENCE_TYPE.Select(
                    string.Format("{0} = {1}", prt.PERSON_REFERENCE_TYPE.PERSON_REFERENCE_TYPE_KEYColumn.ColumnName,
                    row[ColName_PERSON_REFERNCE_TYPE_KEY, DataRowVersion.Original]));
            // If either type key is missing from the lookup, an error is logged and the resource
            // is left unchanged.
            if (origin.Length == 0)
            {
                if (logTableMultiResourceAssignmentslogger.IsErrorEnabled)
                    logTableMultiResourceAssignmentslogger.Error(string.Format("PERSON_REFERENCE_TYPE does not comntain a row with key {0}", 
                        row[ColName_PERSON_REFERNCE_TYPE_KEY, DataRowVersion.Original]));
                return;
            }
            decimal ogKey = origin[0].RESOURCE_ROLE_KEY;


            prt = (PersonReferenceType)RISDataStore.getInstance().getLookupTable(prt.DataSetName);
            PersonReferenceType.PERSON_REFERENCE_TYPERow[] current =
                (PersonReferenceType.PERSON_REFERENCE_TYPERow[])prt.PERSON_REFERENCE_TYPE.Select(
                    string.Format("{0} = {1}", prt.PERSON_REFERENCE_TYPE.PERSON_REFERENCE_TYPE_KEYColumn.ColumnName,
                    row[ColName_PERSON_REFERNCE_TYPE_KEY]));
            if (current.Length == 0)
            {
                if (logTableMultiResourceAssignmentslogger.IsErrorEnabled)
                    logTableMultiResourceAssignmentslogger.Error(string.Format("PERSON_REFERENCE_TYPE does not comntain a row with key {0}", 
                    row[ColName_PERSON_REFERNCE_TYPE_KEY]));
                return;
            }
            // Example: if the type changes from key 3 (role 1) to key 4 (role 2), the roles differ
            // and the resource is cleared. If both types map to role 1, the resource stays.
            decimal curKey = current[0].RESOURCE_ROLE_KEY;

            //if association does not match allow replace
            if (ogKey != curKey)
                row[ColName_RESOURCE_ID_KEY] = DBNull.Value;
            
        }

        /// <summary>
        /// Needs an Original version, which Modified rows have. When the current selection text is
        /// OTHER or OR, the PERSON_KEYS_IN_GROUP list is emptied, since the list only applies to
        /// other selection types.
        /// </summary>
        private void UpdateSelectionColumns(DataRow dr)
        {
            if (!dr.HasVersion(DataRowVersion.Original))
                return;

            if (dr[ColName_SELECTION_TEXT,DataRowVersion.Original] != dr[ColName_SELECTION_TEXT,DataRowVersion.Current])
            {
                if((string)dr[ColName_SELECTION_TEXT, DataRowVersion.Current]==ResourceSelectionType.OTHER.ToString() ||
                    (string)dr[ColName_SELECTION_TEXT, DataRowVersion.Current] == ResourceSelectionType.OR.ToString())
                {
                    dr[ColName_PERSON_KEYS_IN_GROUP] = string.Empty;
                }
            }
        }

        /// <summary>
        /// Makes sure both sides exist for one (type, resource, SPS) triple: a person reference
        /// row, with a fresh sequence id, and a derived row. A null type, a null resource or a
        /// negative decimal resource means "nothing assigned", so nothing is created. Non-null keys
        /// must be boxed decimals for the casts below.
        /// </summary>
        private void MakeSureAllHave(SPSDetail sps, object personReferenceTypeKey, object resourceIdKey, object spsID)
        {
            // if no resource id
            if (personReferenceTypeKey == DBNull.Value ||
                resourceIdKey == DBNull.Value ||
                (resourceIdKey is decimal && (decimal)resourceIdKey < 0))
                return;

            // The filter is text built from the keys' ToString output, for example "... = 10 AND
            // ... = 3 AND ... = 7". DataTable.Select with a filter returns only current rows, so a
            // deleted reference is not found and a new one is added.
            DataRow[] results = null;

            // find corresponding row in sps_person_reference
            results = sps.SPS_PERSON_REFERENCE.Select(sps.SPS_PERSON_REFERENCE.SPS_IDColumn.ColumnName + " = " +
                spsID.ToString() + " AND " +
                sps.SPS_PERSON_REFERENCE.PERSON_REFERENCE_TYPE_KEYColumn.ColumnName + " = " +
                personReferenceTypeKey.ToString() + " AND " + 
                sps.SPS_PERSON_REFERENCE.RESOURCE_ID_KEYColumn.ColumnName + " = " +
                resourceIdKey.ToString());

            // if not found
            if (results == null || results.Length == 0)
            {
                // calculate the sequence id
                decimal sequenceID =  getSequenceID(sps, spsID, personReferenceTypeKey);
                
                // fill the row and add it sps_person_reference
                SPSDetail.SPS_PERSON_REFERENCERow spsrow = sps.SPS_PERSON_REFERENCE.NewSPS_PERSON_REFERENCERow();
                // These casts throw InvalidCastException if the keys are not boxed decimals.
                spsrow.SPS_ID = (decimal)spsID;
                spsrow.PERSON_REFERENCE_TYPE_KEY = (decimal)personReferenceTypeKey;
                spsrow.RESOURCE_ID_KEY = (decimal)resourceIdKey;
                spsrow.SEQUENCE_ID = sequenceID;
                sps.SPS_PERSON_REFERENCE.AddSPS_PERSON_REFERENCERow(spsrow);
            }

            // Deleted and detached rows are excluded so they do not count as existing. Matching
            // uses Equals on the boxed values.
            IEnumerable<DataRow> entries = sps.Tables["MultiResourceAssignments"].Rows.Cast<DataRow>()
                .Where(curRow => curRow.RowState != DataRowState.Deleted && curRow.RowState != DataRowState.Detached &&
                curRow[ColName_PERSON_REFERNCE_TYPE_KEY].Equals(personReferenceTypeKey) &&
                curRow[ColName_RESOURCE_ID_KEY].Equals(resourceIdKey) &&
                curRow[ColName_SPS_ID].Equals(spsID));
            if (entries == null || entries.Count() == 0)
            {
                // add row to multi-assignment
                DataRow newRow = sps.Tables[TableName].NewRow();
                newRow[ColName_PERSON_REFERNCE_TYPE_KEY] = personReferenceTypeKey;
                newRow[ColName_RESOURCE_ID_KEY] = resourceIdKey;
                newRow[ColName_SPS_ID] = spsID;
                // LoadDataRow with fAcceptChanges false adds the values as a row in the Added
                // state, carrying the defaults and the auto-increment key that NewRow assigned.
                // newRow itself is never attached to the table.
                sps.Tables[TableName].LoadDataRow(newRow.ItemArray, false);
            }

        }

        /// <summary>
        /// Returns the smallest positive whole number not yet used as SEQUENCE_ID among live
        /// references with the same SPS and type. Example: used ids {1, 2, 4} give 3, and no rows
        /// give 1. Deleted rows are not returned by Select, so their ids can be reused.
        /// </summary>
        private decimal getSequenceID(SPSDetail sps, object spsID, object personReferenceTypeKey)
        {
            DataRow[] results = null;

            // find the rows in sps_person_reference that are for the same sps_id, person_reference_type_key
            results = sps.SPS_PERSON_REFERENCE.Select(sps.SPS_PERSON_REFERENCE.SPS_IDColumn.ColumnName + " = " +
                spsID.ToString() + " AND " +
                sps.SPS_PERSON_REFERENCE.PERSON_REFERENCE_TYPE_KEYColumn.ColumnName + " = " +
                personReferenceTypeKey.ToString());

            // find the existing sequence ID's
            decimal[] allSequenceIds = results.Select(row => (decimal)row[sps.SPS_PERSON_REFERENCE.SEQUENCE_IDColumn.ColumnName])
                .ToArray<decimal>();

            // find the smallest missing sequence id
            decimal sequenceID = 1;
            while (allSequenceIds.Contains(sequenceID))
                sequenceID++;

            return sequenceID;
        }

        /// <summary>
        /// Collects the SPS_ID of every SPS row that is not deleted, in table order.
        /// </summary>
        private List<decimal> GetSPSIds(SPSDetail sps)
        {
            List<decimal> toReturn = new List<decimal>();

            foreach (SPSDetail.SPSRow r in sps.SPS.Rows)
            {
                if (r.RowState == DataRowState.Deleted)
                    continue;
                toReturn.Add(r.SPS_ID);
            }
            return toReturn;
        }

        /// <summary>
        /// Deletes every live person reference matching the triple. It does nothing when the type
        /// or resource is DBNull, because the derived row then had no reference of its own.
        /// </summary>
        private void RemoveAll(SPSDetail sps, object personReferenceTypeKey, object resourceIdKey, object spsID)
        {
            if (personReferenceTypeKey == DBNull.Value || resourceIdKey == DBNull.Value)
            {
                return;
            }
            
            DataRow[] rows = sps.SPS_PERSON_REFERENCE.Select(sps.SPS_PERSON_REFERENCE.PERSON_REFERENCE_TYPE_KEYColumn.ColumnName + " = " + personReferenceTypeKey + " and "
                    + sps.SPS_PERSON_REFERENCE.RESOURCE_ID_KEYColumn.ColumnName + " = " + resourceIdKey + " and "
                    + sps.SPS_PERSON_REFERENCE.SPS_IDColumn.ColumnName + "= " + spsID);

            if (rows != null)
            {
                foreach (DataRow r in rows)
                {
                    // Deleting a row that is still Added detaches it from the table. Other rows
                    // are only marked Deleted until changes are accepted.
                    r.Delete();
                }
            }
        }

        /// <summary>
        /// Copies DEFAULT_RESOURCE_NUMBER and MINIMUM_RESOURCE_NUMBER from the first ROLE_X_STUDY
        /// row whose RESOURCE_ROLE equals the row's person reference type key and whose STUDY
        /// equals the SPS code. Both are set to -1 when nothing matches. SPS_ID must be non-null,
        /// or the cast throws.
        /// </summary>
        private void UpdateRoleXStudyColumns(SPSDetail sps, DataRow dr)
        {
            decimal resourceRole = -1;
            decimal spsCode = -1;

            // If the SPS is not found, spsCode stays -1, and the filter below then compares STUDY
            // with -1.
            SPSDetail.SPSRow rSpsRow = sps.SPS.FindBySPS_ID((decimal)dr[ColName_SPS_ID]);
            if (rSpsRow != null)
            {
                spsCode = rSpsRow.SPS_CODE_KEY;
            }

            if (!dr.IsNull(ColName_PERSON_REFERNCE_TYPE_KEY))
            {
                resourceRole = (decimal)dr[ColName_PERSON_REFERNCE_TYPE_KEY];
            }
            else
            {
                // A null type key is logged with this numeric message id, and resourceRole stays
                // -1.
                Velneto.RISr2.Logging.Logger.Log(125006m);
            }

            
            RoleXStudy ds = new RoleXStudy();
            ds = (RoleXStudy)RISDataStore.getInstance().getLookupTable(ds.DataSetName);

            DataRow[] results = null;
            results = ds.ROLE_X_STUDY.Select(ds.ROLE_X_STUDY.RESOURCE_ROLEColumn.ColumnName + " = " + resourceRole.ToString() + " AND " +
                ds.ROLE_X_STUDY.STUDYColumn.ColumnName + " = " + spsCode.ToString());

            if (results == null || results.Length == 0)
            {
                dr[ColName_DEFAULT_RES_NUM] = -1;
                dr[ColName_MINIMUM_RES_NUM] = -1;
            }
            else
            {
                RoleXStudy.ROLE_X_STUDYRow theRow = (RoleXStudy.ROLE_X_STUDYRow)results[0];
                dr[ColName_DEFAULT_RES_NUM] = theRow.DEFAULT_RESOURCE_NUMBER;
                dr[ColName_MINIMUM_RES_NUM] = theRow.MINIMUM_RESOURCE_NUMBER;
            }
        }

        /// <summary>
        /// Recomputes the assigned resources text for the row's SPS and writes it into the
        /// RESOURCES_COUNT column of the SPS summary. A deleted row's SPS id must come from its
        /// Original version.
        /// </summary>
        private void UpdateSPSSummaryResources(SPSDetail sps, DataRow dr)
        {
            String resourceStr = (dr.RowState == DataRowState.Deleted) ?
                TableSPSSummary.GetAssignedResources(sps, (decimal)dr[ColName_SPS_ID, DataRowVersion.Original]) :
                TableSPSSummary.GetAssignedResources(sps, (decimal)dr[ColName_SPS_ID]);

            decimal spsId = (dr.RowState == DataRowState.Deleted) ? (decimal)dr[ColName_SPS_ID, DataRowVersion.Original] : (decimal)dr[ColName_SPS_ID];

            DataRow[] foundRows = sps.Tables[TableSPSSummary.TableName].
                Select(TableSPSSummary.ColName_SPS_ID + "=" + spsId);

            // The summary is updated only when exactly one summary row carries this SPS id. With
            // zero or several matches it is left alone.
            if (foundRows.Count() == 1)
            {
                DataRow drSPS = foundRows.ElementAt(0);
                drSPS[TableSPSSummary.ColName_RESOURCES_COUNT] = resourceStr;
            }
        }

        /// <summary>
        /// Gets priority from resource_schedule table. 
        /// If not exactly one row in resource_schedule matches the given info, logs an error and returns -1.
        /// </summary>
        /// <param name="spsCodeKey"></param>
        /// <param name="resourceIdKey"></param>
        /// <param name="modalityKey">-1 means NULL</param>
        /// <returns></returns>
        public static decimal GetPriority(decimal spsCodeKey, decimal resourceIdKey, decimal modalityKey = -1)
        {
            // The debug message labels spsCodeKey as an SPS id, although the value passed in is
            // the SPS code key.
            if (logTableMultiResourceAssignmentslogger.IsDebugEnabled)
                logTableMultiResourceAssignmentslogger.Debug(
                    string.Format("Entering priority calculating with info: sps id: {0}. resource key: {1}, Modality Key: {2}", 
                    spsCodeKey, resourceIdKey, modalityKey));

            decimal toReturn;
            ResourceSchedule rs = new ResourceSchedule();
            rs = (ResourceSchedule)RISDataStore.getInstance().getLookupTable(rs.DataSetName);

            // get modality resource location
            Modality ds = new Modality();
            ds = (Modality)RISDataStore.getInstance().getLookupTable(ds.DataSetName);
            decimal modalityResourceLocationKey = -1;
            // Enumerable.Single throws unless exactly one MODALITY row has this key. A modality
            // without a resource location yields -1, which then matches the same way as having no
            // modality.
            if (modalityKey != -1)
            {
                modalityResourceLocationKey =

                ds.MODALITY.Cast<Modality.MODALITYRow>().Where(mr => mr.MODALITY_KEY == modalityKey).Select(mr =>
                   (!mr.IsRESOURCE_LOCATION_KEYNull()) ? mr.RESOURCE_LOCATION_KEY : -1).Single();
                if (logTableMultiResourceAssignmentslogger.IsDebugEnabled)
                    logTableMultiResourceAssignmentslogger.Debug(string.Format("Resource location key is: {0}", modalityResourceLocationKey));
            }

            ConvertResourceIDKeytoPersonKey cridk = new ConvertResourceIDKeytoPersonKey();
            // RESOURCE_SCHEDULE is keyed by person, so the resource id is converted to a person
            // key first.
            decimal personKey = (decimal)cridk.Convert(resourceIdKey);
            
            //find the row in resource_schedule that matchs this info
            //if more than one row matches, log the error and return -1
            IEnumerable<decimal> priorities = rs.RESOURCE_SCHEDULE.Cast<ResourceSchedule.RESOURCE_SCHEDULERow>()
                .Where(curRS =>
                {
                    // A schedule row matches when its person and SPS code match and it either has
                    // no resource location or, when the modality has one, has that same location.
                    // Example: with modality location 5 and schedule rows at null and at 5 for the
                    // same person and code, both match, the count is 2, and -1 is returned.
                    if (curRS.RESOURCE_PERSON_KEY == personKey && curRS.SPS_CODE_KEY == spsCodeKey &&
                        ((modalityResourceLocationKey == -1 && curRS.IsRESOURCE_LOCATION_KEYNull()) ||
                        (modalityResourceLocationKey != -1 && curRS.IsRESOURCE_LOCATION_KEYNull()) || 
                        (modalityResourceLocationKey != -1 && !curRS.IsRESOURCE_LOCATION_KEYNull()) &&
                        curRS.RESOURCE_LOCATION_KEY == modalityResourceLocationKey)
                        )
                        return true;
                    return false;
                }).Select(curRS => curRS.PRIORITY);

            // Any count other than exactly one, including zero, is logged as an error and gives
            // -1. The query is lazy, so each Count() runs the filter again.
            if (priorities.Count() == 1)
            {
                toReturn = priorities.First();
                if (logTableMultiResourceAssignmentslogger.IsDebugEnabled)
                    logTableMultiResourceAssignmentslogger.Debug(string.Format("LINQ function found rows matching the following info in: {0}. \n Modality Key: {1}, Resource location: {2}, Person key: {3}, Sps code key: {4}, priority: {5}",
                    rs.RESOURCE_SCHEDULE.TableName, modalityKey, modalityResourceLocationKey, personKey, spsCodeKey, toReturn));
            }
            else
            {
                if (logTableMultiResourceAssignmentslogger.IsErrorEnabled)
                    logTableMultiResourceAssignmentslogger.Error(string.Format("Error in LINQ function. Found: {0} rows matching the following info in: {1}. \n Modality Key: {2}, Resource location: {3}, Person key: {4}, Sps code key: {5}",
                    priorities.Count(), rs.RESOURCE_SCHEDULE.TableName, modalityKey, modalityResourceLocationKey, personKey, spsCodeKey));
                toReturn = -1;
            }
            return toReturn;
        }



        /// <summary>
        /// Uses the sps code key, the modality's resource location and ResourceSchedule.RESOURCE_SCHEDULE
        /// to calculate the priority of each assigned resource.
        /// </summary>
        /// <param name="ds"></param>
        public static void UpdateResourcePriorities(DataSet ds)
        {
            // The early return is inside the try, so the finally block still runs and sets
            // EnableSync to true.
            try
            {
                DataTable tbSPSSummary = ds.Tables[TableSPSSummary.TableName];
                if (tbSPSSummary.Rows.Count == 0)
                {

                    if (logTableMultiResourceAssignmentslogger.IsDebugEnabled)
                        logTableMultiResourceAssignmentslogger.Debug(string.Format("No rows in {0}. Can not calculate priority", 
                        TableSPSSummary.TableName));
                    return;
                }
                DataTable tbMultiResource = ds.Tables[TableName];
                
                // EnableSync is false while priority cells are written and is set to true in the
                // finally block, whatever its value was before.
                EnableSync = false;
                if (logTableMultiResourceAssignmentslogger.IsDebugEnabled)
                    logTableMultiResourceAssignmentslogger.Debug(string.Format("TableMultiResourceAssignments.EnableSync = {0}", EnableSync));
                foreach (DataRow dr in tbSPSSummary.Rows)
                {
                    decimal spsCodeKey = (decimal)dr[TableSPSSummary.ColName_SPS_CODE_KEY];
                    // A null modality key becomes -1. Every derived row of that SPS then gets an
                    // empty priority.
                    decimal modalityKey = (dr.IsNull(TableSPSSummary.ColName_ModalityKey)) ? -1 : (decimal)dr[TableSPSSummary.ColName_ModalityKey];
                    // Select skips deleted derived rows. The filter inserts the summary row's
                    // SPS_ID as text.
                    DataRow[] res = tbMultiResource.Select(string.Format("{0} = {1}", ColName_SPS_ID, dr[TableSPSSummary.ColName_SPS_ID]));

                    
                    foreach (DataRow mrDr in res)
                    {
                        // True unless the cell already holds the empty string. This lets the
                        // writes below skip a cell that already holds the empty value, which
                        // avoids a needless assignment and its change events.
                        bool requiresChange = (mrDr.IsNull(ColName_PRIORITY) || (string)mrDr[ColName_PRIORITY] != string.Empty);
                        if (modalityKey == -1)
                        {
                            if(requiresChange)
                                mrDr[ColName_PRIORITY] = string.Empty;
                            
                            
                            if (logTableMultiResourceAssignmentslogger.IsDebugEnabled)
                                logTableMultiResourceAssignmentslogger.Debug(string.Format("No modality in: {0}. Can not calculate priority",
                                    TableSPSSummary.TableName));
                            
                            continue;
                        }
                            
                        if (mrDr.IsNull(ColName_RESOURCE_ID_KEY))
                        {
                            if (requiresChange)
                                mrDr[ColName_PRIORITY] = string.Empty;
                                
                            if (logTableMultiResourceAssignmentslogger.IsDebugEnabled)
                                logTableMultiResourceAssignmentslogger.Debug(string.Format("No resource id in: {0}. Can not calculate priority", TableName));
                            continue;
                        }
                        //found column priority
                        //and modality is not null
                        decimal resId = (decimal)mrDr[ColName_RESOURCE_ID_KEY];
                        // A -1 result from GetPriority is shown as an empty string, and any other
                        // value as its decimal text. The cell is written only when it is null or
                        // its text differs, so repeated runs leave unchanged rows untouched.
                        decimal priority = TableMultiResourceAssignments.GetPriority(spsCodeKey, resId, modalityKey);
                        if (mrDr[ColName_PRIORITY] == DBNull.Value || (string)mrDr[ColName_PRIORITY] != (priority == -1 ? string.Empty : priority.ToString()))
                            mrDr[ColName_PRIORITY] = priority == -1 ? string.Empty : priority.ToString();

                            
                        if (logTableMultiResourceAssignmentslogger.IsDebugEnabled)
                            logTableMultiResourceAssignmentslogger.Debug(
                                string.Format("Resource id in: {0} is: {1}. Priority: {2}",
                                TableName, resId, mrDr[ColName_PRIORITY]));

                    }
                }
            }
            finally
            {
                // This runs after every path, including exceptions from Single in GetPriority and
                // the early return for an empty summary table.
                EnableSync = true;
                if (logTableMultiResourceAssignmentslogger.IsDebugEnabled)
                    logTableMultiResourceAssignmentslogger.Debug(string.Format("TableMultiResourceAssignments.EnableSync = {0}", EnableSync));
            }
        }
    }
}
