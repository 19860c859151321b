using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Search;
using System.Data;
using System.Collections;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Lib.LogWriter;
using log4net;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Datastore.WebReference;
using System.Diagnostics;
using Velneto.RISr2.UI.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Search
{
    /// <summary>
    /// Base class for various DatSetSearch implermentation
    /// </summary>
    /// 
    public class BaseDataSetSearch : IDataSetSearch
    {
        public static readonly ILog spLogger = Lib.LogWriter.LogManager.GetCachedLogger("r2ui.SearchPanel");
        public static readonly ILog perfLogger = Lib.LogWriter.LogManager.GetCachedLogger("RISActions");
        
        private static object initLockingObject = new object(); //this lock will sync the access to the initPersonResourceFlatTable
        private static object updatingLockingObject = new object(); //this lock will sync the access to the UpdatePersonResource

        // Peformance Logging Fields - Start
        private static long lTimeSpentAcceptingChanges = 0;
        private static long lTimeSpentSelectingFromTables = 0;
        private static long lTimeSpentOnAddingNewPersonRows = 0;
        private static long lTimeSpentOnAddingNewResourceIDRows = 0;
        private static long lTimeSpentOnAddingNewAddressRows = 0;
        private static long lTimeSpentOnRecalculateSpecialColumns = 0;
        private static long lTimeSpentOnInitialDataGatheringSection = 0;
        private static long lTimeSpentOnDeletingSection = 0;
        private static long lTimeSpentOnUpdatingExistingRowSection = 0;
        private static Stopwatch swTotal = new Stopwatch();
        private static Stopwatch swMethodSections = new Stopwatch();
        private static Stopwatch swRecalcCol = new Stopwatch();
        private static Stopwatch swSpecific = new Stopwatch();
        // Peformance Logging Fields - End

        public static DataTable[] GetPrimaryTables(DataSet ds)
        {
            //Notice: eventually will need to remove these two classes because it depends on the Access ActionClient
            var collectionTable = new ProcedureCodes();
            var personResource = new PersonResource();
            // A single-table set is its own primary table. For PersonResource, only PERSON counts
            // as primary. Any other set treats all of its tables as primary.
            if (ds.Tables.Count == 1)
            {
                return new DataTable[] { ds.Tables[0] };
            }
            else if (ds.DataSetName == personResource.DataSetName)
            {
                return new DataTable[] { ds.Tables[personResource.PERSON.TableName] };
            }
            else
            {
                List<DataTable> tbls = new List<DataTable>();
                foreach (DataTable t in ds.Tables)
                {
                    tbls.Add(t);
                }

                return tbls.ToArray();
            }
        }

        /// <summary>
        /// we need to make BaseDataSetBeforeModification null in some cases depend on the filter.
        /// in addition, we need to set back mBaseDataSet in certain cases
        /// </summary>
        /// <param name="resourseTypeKey"></param>
        /// <param name="spsCodeKeys"></param>
        public void ModifyFilter(decimal resourseTypeKey, List<decimal> spsCodeKeys, List<decimal> modalityKeys = null)
        {
            //initialize the mBaseDataSetBeforeModification by copy the origin (pre-filtered) base DataSet
            if (mBaseDataSetBeforeModification == null)
            {
                // The unfiltered data is kept on the first call only. Every later filter starts
                // again from it, so filters replace each other and do not narrow one another.
                mBaseDataSetBeforeModification = mBaseDataSet;
            }

            // A type key of -1 with no procedure codes restores the unfiltered data. A -1 that
            // comes with procedure codes still filters below.
            if ((resourseTypeKey == (decimal)(-1)) && (spsCodeKeys == null))
            {
                //in case we need to turn back our base to the origin
                mBaseDataSet = mBaseDataSetBeforeModification;
                return;
            }

            // Clone copies only the schema. The Merge at the end fills it with the rows that
            // passed the filter.
            mBaseDataSet = mBaseDataSetBeforeModification.Clone();

            ResourceSchedule rs = new ResourceSchedule();
            rs = (ResourceSchedule)RISDataStore.getInstance().getLookupTable(rs.DataSetName);

            //iterate through the _resource_Schedule table rows
            //and construct a dictionary from the PERSON_KEY == > SPS_KEY(list)
            Dictionary<decimal, List<decimal>> resKey2SpsKeys = new Dictionary<decimal, List<decimal>>();


            Modality modality = new Modality();
            modality = (Modality)RISDataStore.getInstance().getLookupTable(modality.DataSetName);
            List<decimal> resLocationRows = new List<decimal>();
            if ((modalityKeys != null) && (modalityKeys.Count > 0))
            {
                //If we get here then we have a modality filter too.  Resources can have no location AND still count as a valid person for a modality.
                //Hence the null or in the where clause
                resLocationRows = modality.MODALITY.Cast<Modality.MODALITYRow>().Where(mr =>
                        modalityKeys.Contains(mr.MODALITY_KEY))
                        .Select(mr => !mr.IsRESOURCE_LOCATION_KEYNull() ? mr.RESOURCE_LOCATION_KEY : -1).ToList();
            }

            // spsCodeKeys must not be null on this path. Only person-to-code pairs for the
            // requested procedure codes are considered.
            IEnumerable<ResourceSchedule.RESOURCE_SCHEDULERow> rows = rs.RESOURCE_SCHEDULE.Cast<ResourceSchedule.RESOURCE_SCHEDULERow>().Where(row => spsCodeKeys.Contains(row.SPS_CODE_KEY));

            foreach (ResourceSchedule.RESOURCE_SCHEDULERow r in rows)
            {
                // One person can have several schedule rows, for example one per code or per
                // location. The list collects the distinct codes that pass the filter.
                if (resKey2SpsKeys.ContainsKey(r.RESOURCE_PERSON_KEY) == false)
                {
                    resKey2SpsKeys[r.RESOURCE_PERSON_KEY] = new List<decimal>();
                }

                //this is the detection of wether the relevant sps_code_key are in or not
                if (resKey2SpsKeys[r.RESOURCE_PERSON_KEY].Contains(r.SPS_CODE_KEY) == false)
                {
                    if (((modalityKeys == null) || (modalityKeys.Count == 0)))
                    {
                        resKey2SpsKeys[r.RESOURCE_PERSON_KEY].Add(r.SPS_CODE_KEY);
                    }
                    else
                    {
                        //If we have a modality, then we need to limit the return to users that have a location null or a location of the modality
                        if (r.IsRESOURCE_LOCATION_KEYNull())
                        {
                            //Null location always satisfies the modality case
                            resKey2SpsKeys[r.RESOURCE_PERSON_KEY].Add(r.SPS_CODE_KEY);
                        }
                        else if ((!r.IsRESOURCE_LOCATION_KEYNull()) && (resLocationRows.Contains(r.RESOURCE_LOCATION_KEY)))
                        {
                            //Not a null location but the location does match one of the Modality keys we are searching on
                            resKey2SpsKeys[r.RESOURCE_PERSON_KEY].Add(r.SPS_CODE_KEY);
                        }
                    }
                }
            }

            //remove the entire entry in case List count == 0
            resKey2SpsKeys = resKey2SpsKeys.Where(f => { return f.Value.Count > 0; }).ToDictionary(x => x.Key, x => x.Value);

            PersonReferenceType personResourceType = new PersonReferenceType();
            personResourceType = (PersonReferenceType)RISDataStore.getInstance().getLookupTable(personResourceType.DataSetName);
            PersonReferenceType.PERSON_REFERENCE_TYPERow personResourceTypeRow =
                personResourceType.PERSON_REFERENCE_TYPE.FindByPERSON_REFERENCE_TYPE_KEY(resourseTypeKey);
            string filterRoleKey = null;
            // A type with no role key applies no role filter, and only the procedure-code match
            // decides.
            if (personResourceTypeRow != null && personResourceTypeRow.IsRESOURCE_ROLE_KEYNull() == false)
            {
                //get the RESOURCE_ROLE_KEY and put it into cache for later use
                filterRoleKey = personResourceTypeRow.RESOURCE_ROLE_KEY.ToString();
            }
            //settle the selected DataSet as dataRows
            List<DataRow> resultRows = new List<DataRow>();
            foreach (DataRow row in mBaseDataSetBeforeModification.Tables[0].Rows)
            {
                // Role keys are compared as strings. The role column's text form must match the
                // decimal's ToString, for example "12" against "12".
                bool bFilterByRoleKey = filterRoleKey != null && filterRoleKey.Length > 0;
                //The 2nd following condition is to check if the person also have 
                //the task that contain the selected _reasouce_id
                //skip expression containing columns that is not exist - Value for all role optomization.  0 joins for RolesAllCache
                if (resKey2SpsKeys.ContainsKey((decimal)row["PERSON_KEY"]) &&
                     (!bFilterByRoleKey ||
                     ((row[DSDetails.PersonResource.RESOURCE_ID.RESOURCE_ROLE_KEYColumn.ColumnName].ToString().ToString().Equals(filterRoleKey.ToString())))))
                {
                    resultRows.Add(row);
                }
            }

            mBaseDataSet.Merge(resultRows.ToArray());
        }

        public void ModifyFilter(decimal resourseTypeKey)
        {
            //initialize the mBaseDataSetBeforeModification by copy the origin (pre-filtered) base DataSet
            if (mBaseDataSetBeforeModification == null)
            {
                mBaseDataSetBeforeModification = mBaseDataSet;
            }

            // -1 restores the unfiltered data. Any other key filters on the role of that reference
            // type.
            if (resourseTypeKey == (decimal)(-1))
            {
                //in case we need to turn back our base to the origin
                mBaseDataSet = mBaseDataSetBeforeModification;
                return;
            }

            mBaseDataSet = mBaseDataSetBeforeModification.Clone();

            PersonReferenceType personResourceType = new PersonReferenceType();
            RISDataStore.getInstance().loadLookupTable(personResourceType);
            PersonReferenceType.PERSON_REFERENCE_TYPERow personResourceTypeRow = personResourceType.PERSON_REFERENCE_TYPE.FindByPERSON_REFERENCE_TYPE_KEY(resourseTypeKey);

            string filterRoleKey = null;
            if (personResourceTypeRow.IsRESOURCE_ROLE_KEYNull() == false)
            {
                //get the RESOURCE_ROLE_KEY and put it into cache for later use
                filterRoleKey = personResourceTypeRow.RESOURCE_ROLE_KEY.ToString();
            }

            //settle the selected DataSet as dataRows            
            List<DataRow> resultRows = new List<DataRow>();
            // This always filters from the data as it was before any change, never from the result
            // of an earlier filter.
            foreach (DataRow row in mBaseDataSetBeforeModification.Tables[0].Rows)
            {
                //The 2nd following condition is to check if the person also have 
                //the task that contain the selected _reasouce_id
                //skip expression containing columns that is not exist - Value for all role optomization.  0 joins for RolesAllCache
                if ((filterRoleKey == null) ||
                    (filterRoleKey.Length == 0) ||
                    ((row[DSDetails.PersonResource.RESOURCE_ID.RESOURCE_ROLE_KEYColumn.ColumnName].ToString().ToString().Equals(filterRoleKey.ToString()))))
                {
                    resultRows.Add(row);
                }
            }

            mBaseDataSet.Merge(resultRows.ToArray());
        }

        /// <summary>
        /// the user should call this version (only one table) of search when:
        ///          1.that the searched DataSet only have one table
        ///          2.that the returned value is just one DataView
        /// </summary>
        /// <param name="ds">
        ///          the Search DataSet
        /// </param>
        /// <returns>
        ///          the BaseDataSetSearch which includes the DataView and all the search conditions interfaces
        /// </returns>
        public static IDataSetSearch GetInstance(DataSet ds, System.Data.DataTable primaryTable)
        {

            IDataSetSearch newDataSetSearch = null;
            if (ds == null) return null;

            //Single table
            if (ds.Tables.Count == 1)
            {
                newDataSetSearch = new BaseDataSetSearch();
            }
            //Multiple tables
            else
            {
                ds = GetJoinedDS(ds, primaryTable);
                if (ds == null) return null;
                newDataSetSearch = new BaseDataSetSearch();
            }

            if (newDataSetSearch != null)
            {
                newDataSetSearch.Init(ds);
            }
            return newDataSetSearch;
        }


        private static bool IsUpdatingFlatTable = false;

        private static void UpdatePersonResourceFromSignalR(string lookup)
        {
            // Only notifications for PersonResource or the application user table trigger a
            // refresh. Other lookup tables are ignored.
            if(lookup == DSDetails.PersonResource.DataSetName || lookup == DSDetails.applicationUser.DataSetName)
            Task.Run(() => {
                lock(updatingLockingObject)
                {
                    // Force look up table to refresh even though it wasn't actually update. This will force it to invalidate it's cache so that the next time it calls
                    // RISDataStore.getLookupTableLastUpdated() it will have the latest data.
                    RISDataStore.getInstance().getLookupTableControlEx(true);
                    // we have to get the last updated date time from the RISDataStore. We cannot use the date from here directly because it may
                    // be from an older time vs what is in the cache.
                    DateTime dtUpdatedDSLastUpdated = RISDataStore.getInstance().getLookupTableLastUpdated(DSDetails.PersonResource.DataSetName);
                    if (spLogger.IsDebugEnabled) { spLogger.DebugFormat("PersonResource last update is {0}, \n Cached date is {1}", dtUpdatedDSLastUpdated, mPrevlastUpdatedDtCoreDS); }

                    // An unchanged stamp means the flat table already reflects this data, so
                    // repeated notifications do no work.
                    if(dtUpdatedDSLastUpdated != mPrevlastUpdatedDtCoreDS)
                    {
                        int startTime = Environment.TickCount;
                        if (perfLogger.IsDebugEnabled) perfLogger.DebugFormat("UpdatePersonResourceFromSignalR - Started, 0");
                        PersonResource origServerDataSet = new PersonResource();
                        origServerDataSet = (PersonResource)RISDataStore.getInstance().getLookupTable(origServerDataSet.DataSetName, true);
                        DataSet deltaDataSet = new DataSet();
                        // Only the rows changed since the last applied stamp are fetched. The full
                        // set fetched above is used to fill in the person or resource columns that
                        // a new row needs.
                        deltaDataSet = ((ServiceWse)RISDataStore.getInstance()).getLookupTable(DSDetails.PersonResource.DataSetName, mPrevlastUpdatedDtCoreDS);
                        // The flat table is changed under the lock its readers and rebuilds take.
                        lock (initLockingObject)
                        {
                            UpdateFlatPersonResource(deltaDataSet, origServerDataSet);

                            //save the last modified date as cached date
                            mPrevlastUpdatedDtCoreDS = dtUpdatedDSLastUpdated;
                        }

                        if (perfLogger.IsDebugEnabled) perfLogger.DebugFormat("UpdatePersonResourceFromSignalR - Ended, {0}", (Environment.TickCount - startTime));
                    }
                }
            });
        }

        /// <summary>
        /// Applies a server delta to the cached flat table. Deletions run before updates and
        /// additions, so a key that was removed and then re-sent ends up present. The timing
        /// counters are static and are reset for each run.
        /// </summary>
        private static void UpdateFlatPersonResource(DataSet dsPersonResourceDelta, DataSet dsFullPersonResource)
        {
            lTimeSpentAcceptingChanges = 0;
            lTimeSpentSelectingFromTables = 0;
            lTimeSpentOnAddingNewPersonRows = 0;
            lTimeSpentOnAddingNewResourceIDRows = 0;
            lTimeSpentOnAddingNewAddressRows = 0;
            lTimeSpentOnRecalculateSpecialColumns = 0;
            lTimeSpentOnInitialDataGatheringSection = 0;
            lTimeSpentOnDeletingSection = 0;
            lTimeSpentOnUpdatingExistingRowSection = 0;
            int startTime = Environment.TickCount;
            if (perfLogger.IsDebugEnabled) perfLogger.Debug("UpdateFlatPersonResource - Started, 0");
            // The detailed stopwatches run only with debug logging on. Without it, every section
            // total stays 0.
            if (spLogger.IsDebugEnabled) swTotal.Start();

            string nameOfPersonTable = DSDetails.PersonResource.PERSON.TableName;
            string nameOfAddressTable = DSDetails.PersonResource.ADDRESS.TableName;
            string nameOfResourceTable = DSDetails.PersonResource.RESOURCE_ID.TableName;
            string[] specialColumnsToUpdate = new string[] { "Assigning_Authority", "Org_Location", "Role", "Seq" };

            Dictionary<string, string> PkToTableName = new Dictionary<string, string>();

            List<string> lstPKsToDelete = new List<string>();
            List<string> lstPKsToUpdateOrAdd = new List<string>();
            #region Processing the Delta Dataset into columns
            if (spLogger.IsDebugEnabled) spLogger.Debug("Initial data gathering phase - Started");
            if (spLogger.IsDebugEnabled) swSpecific.Start();
            int startTimeInitialDataGathering = Environment.TickCount;
            if (perfLogger.IsDebugEnabled) perfLogger.Debug("UpdateFlatPersonResource - Initial data gathering phase - Started, 0");
            // Move through the Delta File Tables
            foreach (DataTable deltaTable in dsPersonResourceDelta.Tables)
            {
                // Deleted Rows are here
                if (deltaTable.TableName.EndsWith("_DELETED_PKS") && deltaTable.Rows.Count > 0)
                {
                    foreach (DataRow deletedRow in deltaTable.Rows)
                    {
                        //We should add these PKs to the list of Primary Keys in the Delta DataSet for easy access
                        string mappedTableName = deltaTable.TableName.Substring(0, deltaTable.TableName.LastIndexOf("_DELETED_PKS"));
                        // A key text that appears twice in the delta keeps the table of its last
                        // occurrence.
                        PkToTableName[deletedRow["PK_VALUE"].ToString()] = mappedTableName;
                        lstPKsToDelete.Add(deletedRow["PK_VALUE"].ToString());
                    }
                }
                // Update Rows are here, we have put the AssigningAuthorityKey Here since now we need it always                             
                else if (deltaTable.Rows.Count > 0)
                {
                    foreach (DataRow row in deltaTable.Rows)
                    {
                        //We should add these PKs to the list of Primary Keys in the Delta DataSet for easy access
                        string currentMappedTableName = deltaTable.TableName;
                        // Each changed table must have a key column named after the table plus
                        // "_KEY", for example PERSON_KEY in PERSON.
                        PkToTableName[row[currentMappedTableName + "_KEY"].ToString()] = currentMappedTableName;
                        lstPKsToUpdateOrAdd.Add(row[currentMappedTableName + "_KEY"].ToString());
                    }
                }
            }
            if (spLogger.IsDebugEnabled) spLogger.Debug("Initial data gathering phase - Ended");
            int endTimeInitialDataGathering = Environment.TickCount;
            if (perfLogger.IsDebugEnabled) perfLogger.DebugFormat("UpdateFlatPersonResource - Initial data gathering phase - Ended, {0}", endTimeInitialDataGathering - startTimeInitialDataGathering);
            if (spLogger.IsDebugEnabled) swSpecific.Stop();
            if (spLogger.IsDebugEnabled) lTimeSpentOnInitialDataGatheringSection += swSpecific.ElapsedMilliseconds;
            if (spLogger.IsDebugEnabled) swSpecific.Reset();
            #endregion      

            #region Deleting from the Calculated PersonResource
            if (spLogger.IsDebugEnabled) spLogger.Debug("Deletion phase - Started");
            int startTimeDeleting = Environment.TickCount;
            if (perfLogger.IsDebugEnabled) perfLogger.Debug("UpdateFlatPersonResource - Deletion phase - Started, 0");
            if (lstPKsToDelete.Count > 0) DeletePKsFromCachedTable(lstPKsToDelete, PkToTableName);
            if (spLogger.IsDebugEnabled) spLogger.Debug("Deletion phase - Ended");
            int endTimeDeleting = Environment.TickCount;
            if (perfLogger.IsDebugEnabled) perfLogger.DebugFormat("UpdateFlatPersonResource - Deletion phase - Ended, {0}", endTimeDeleting - startTimeDeleting);
            #endregion

            #region Updating/Adding to the Calculated PersonResource
            if (spLogger.IsDebugEnabled) spLogger.Debug("Update or add phase - Started");
            int startTimeUpdatingOrAdding = Environment.TickCount;
            if (perfLogger.IsDebugEnabled) perfLogger.Debug("UpdateFlatPersonResource - Update or add phase - Started, 0");
            if (lstPKsToUpdateOrAdd.Count > 0)
            {
                foreach (string pk in lstPKsToUpdateOrAdd)
                {
                    if (spLogger.IsDebugEnabled) swSpecific.Start();
                    // The flat table has one row per resource ID, so a changed person or address
                    // key can match several flat rows. All of them are updated.
                    DataRow[] rowsToUpdate = mCachedJoinedPersonResourceDS.Tables[nameOfPersonTable].Select(PkToTableName[pk] + "_KEY =" + pk);
                    DataRow[] rowsWithNewData = dsPersonResourceDelta.Tables[PkToTableName[pk]].Select(PkToTableName[pk] + "_KEY =" + pk);
                    if (spLogger.IsDebugEnabled) swSpecific.Stop();
                    if (spLogger.IsDebugEnabled) lTimeSpentSelectingFromTables += swSpecific.ElapsedMilliseconds;
                    if (spLogger.IsDebugEnabled) swSpecific.Reset();

                    // Flat rows that already carry the key are updated in place. Otherwise the
                    // delta row is turned into new flat rows.
                    if (rowsToUpdate.Length > 0) //Exist in local DS - Need to update
                    {
                        UpdateCachedTableGenericColumns(rowsWithNewData, rowsToUpdate, dsPersonResourceDelta, PkToTableName[pk]);
                        //only if the updated row is about resource we have to do something with the Assigning Authority, OrgLocation and Role
                        if (PkToTableName[pk].Equals(nameOfResourceTable))
                        {
                            foreach (DataRow rowToUpdate in rowsToUpdate)
                            {
                                foreach (string column in specialColumnsToUpdate)
                                {
                                    //recalculate those columns according to the updating of the appropriate table
                                    RecalculateSpecialColumns(column, rowToUpdate, rowsWithNewData[0]);
                                    rowToUpdate.AcceptChanges();
                                }
                            }
                        }
                    }
                    else //Exist in delta but not in local
                    {
                        // A key absent from the flat table still has its delta row here, because
                        // it was collected from this same delta table.
                        if (rowsWithNewData[0].Table.TableName.Equals(nameOfPersonTable))
                        {
                            AddPersonRowsToFlatTable(PkToTableName[pk], rowsWithNewData, dsFullPersonResource, specialColumnsToUpdate);
                        }
                        else if (rowsWithNewData[0].Table.TableName.Equals(nameOfResourceTable))
                        {
                            AddResourceIDRowsToFlatTable(rowsWithNewData, dsFullPersonResource, specialColumnsToUpdate);
                        }
                        else if (rowsWithNewData[0].Table.TableName.Equals(nameOfAddressTable) && rowsWithNewData[0][DSDetails.PersonResource.ADDRESS.PRIMARYColumn.ColumnName].Equals("Y"))
                        {
                            AddAddressRowsToFlatTable(rowsWithNewData);
                        }
                        else if (rowsWithNewData[0].Table.TableName.Equals(nameOfAddressTable) && rowsWithNewData[0][DSDetails.PersonResource.ADDRESS.PRIMARYColumn.ColumnName].Equals("N"))
                        {
                            if (spLogger.IsDebugEnabled) swSpecific.Start();
                            var rowsToUpdate_address = mCachedJoinedPersonResourceDS.Tables[DSDetails.PersonDetail.PERSON.TableName].Select("ADDRESS_KEY =" + rowsWithNewData[0]["ADDRESS_KEY"]);
                            if (spLogger.IsDebugEnabled) swSpecific.Stop();
                            if (spLogger.IsDebugEnabled) lTimeSpentSelectingFromTables += swSpecific.ElapsedMilliseconds;
                            if (spLogger.IsDebugEnabled) swSpecific.Reset();

                            if (rowsToUpdate_address.Length > 0) //Non-primary address, so update affected columns to null if there is at least 1 column updated in delta
                            {
                                foreach (var addressRow in rowsToUpdate_address)
                                {
                                    foreach (DataColumn column in rowsWithNewData[0].Table.Columns)
                                    {
                                        // The target flat rows are found by ADDRESS_KEY.
                                        if (addressRow.Table.Columns.Contains(column.ColumnName))
                                            addressRow[column.ColumnName] = null;
                                    }
                                }
                            }
                        }
                    }
                }
                if (spLogger.IsDebugEnabled) swSpecific.Start();
                // Accepting once after all keys keeps every changed and added row in the Unchanged
                // state. Views filtered with CurrentRows show them either way.
                mCachedJoinedPersonResourceDS.AcceptChanges();
                if (spLogger.IsDebugEnabled) swSpecific.Stop();
                if (spLogger.IsDebugEnabled) lTimeSpentAcceptingChanges += swSpecific.ElapsedMilliseconds;
                if (spLogger.IsDebugEnabled) swSpecific.Reset();
            }
            if (spLogger.IsDebugEnabled) spLogger.Debug("Update or add phase - Ended");
            int endTimeUpdatingOrAdding = Environment.TickCount;
            if (perfLogger.IsDebugEnabled) perfLogger.DebugFormat("UpdateFlatPersonResource - Update or add phase - Ended, {0}", endTimeUpdatingOrAdding - startTimeUpdatingOrAdding);
            #endregion

            #region Finishing
            int endTime = Environment.TickCount;
            if (perfLogger.IsDebugEnabled) perfLogger.DebugFormat("UpdateFlatPersonResource - Ended, {0}", endTime - startTime);
            if (spLogger.IsDebugEnabled)
            {
                swTotal.Stop();
                spLogger.Debug("UpdateFlatPersonResource - Ended");
                spLogger.DebugFormat("UpdateFlatPersonResource took in total {0}ms \n" +
                    "### SUMMARY ### \n" +
                    "Accepting changes took {1}ms \n" +
                    "Selecting from tables took {2}ms \n" +
                    "Adding new person rows took {3}ms \n" +
                    "Adding new resource id rows took {4}ms \n" +
                    "Adding new address rows took {5}ms \n" +
                    "Recalculating special columns took {6}ms \n" +
                    "Initial data gathering phase took {7}ms \n" +
                    "Deleting rows took {8}ms \n" +
                    "Updating existing rows took {9}ms \n",
                    swTotal.ElapsedMilliseconds,
                    lTimeSpentAcceptingChanges,
                    lTimeSpentSelectingFromTables,
                    lTimeSpentOnAddingNewPersonRows,
                    lTimeSpentOnAddingNewResourceIDRows,
                    lTimeSpentOnAddingNewAddressRows,
                    lTimeSpentOnRecalculateSpecialColumns,
                    lTimeSpentOnInitialDataGatheringSection,
                    lTimeSpentOnDeletingSection,
                    lTimeSpentOnUpdatingExistingRowSection);
                swTotal.Reset();
            }
            #endregion
        }

        /// <summary>
        /// Adds new person rows - What takes effect when PersonResource changes
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="rowWithNewData"></param>
        /// <param name="dsFullPersonResource"></param>
        /// <param name="specialColumnsToUpdate"></param>
        private static void AddPersonRowsToFlatTable(string tableName, DataRow[] rowWithNewData, DataSet dsFullPersonResource, string[] specialColumnsToUpdate)
        {
            if (spLogger.IsDebugEnabled) swSpecific.Start();
            // One flat row is built for each resource ID the person has in the full data set. A
            // new person with no resource IDs adds nothing.
            var personResourceRows = dsFullPersonResource.Tables[DSDetails.PersonResource.RESOURCE_ID.TableName].Select(tableName + "_KEY =" + rowWithNewData[0]["PERSON_KEY"]);
            if (spLogger.IsDebugEnabled) swSpecific.Stop();
            if (spLogger.IsDebugEnabled) lTimeSpentSelectingFromTables += swSpecific.ElapsedMilliseconds;
            if (spLogger.IsDebugEnabled) swSpecific.Reset();

            for (int i = 0; i < personResourceRows.Length; i++)
            {
                if (spLogger.IsDebugEnabled) swMethodSections.Start();
                DataRow newRow = mCachedJoinedPersonResourceDS.Tables[0].NewRow();
                foreach (DataColumn personColumn in rowWithNewData[0].Table.Columns)
                {
                    if (newRow.Table.Columns.Contains(personColumn.ColumnName))
                        newRow[personColumn.ColumnName] = rowWithNewData[0][personColumn.ColumnName];
                }
                foreach (DataColumn resourceColumn in personResourceRows[i].Table.Columns)
                {
                    if (newRow.Table.Columns.Contains(resourceColumn.ColumnName))
                        newRow[resourceColumn.ColumnName] = personResourceRows[i][resourceColumn.ColumnName];
                }

                if (spLogger.IsDebugEnabled) swMethodSections.Stop();
                if (spLogger.IsDebugEnabled) lTimeSpentOnAddingNewPersonRows += swMethodSections.ElapsedMilliseconds;
                if (spLogger.IsDebugEnabled) swMethodSections.Reset();

                foreach (string columnToRecalculate in specialColumnsToUpdate)
                {
                    // Computed from the resource ID row, because role, location and authority live
                    // there.
                    RecalculateSpecialColumns(columnToRecalculate, newRow, personResourceRows[i]);
                }

                mCachedJoinedPersonResourceDS.Tables[DSDetails.PersonResource.PERSON.TableName].Rows.Add(newRow);
                newRow.AcceptChanges();
            }
        }

        /// <summary>
        /// Adds new Resource Rows - Takes Effect when Resource Changes
        /// </summary>
        /// <param name="rowWithNewData"></param>
        /// <param name="dsFullPersonResource"></param>
        /// <param name="specialColumnsToUpdate"></param>
        private static void AddResourceIDRowsToFlatTable(DataRow[] rowWithNewData, DataSet dsFullPersonResource, string[] specialColumnsToUpdate)
        {
            // The person must already exist in the full PersonResource set, because personRows[0]
            // is used without a check.
            DataRow newRow = mCachedJoinedPersonResourceDS.Tables[0].NewRow();
            if (spLogger.IsDebugEnabled) swSpecific.Start();
            var personRows = dsFullPersonResource.Tables[DSDetails.PersonResource.PERSON.TableName].Select("PERSON_KEY =" + rowWithNewData[0]["PERSON_KEY"]);
            if (spLogger.IsDebugEnabled) swSpecific.Stop();
            if (spLogger.IsDebugEnabled) lTimeSpentSelectingFromTables += swSpecific.ElapsedMilliseconds;
            if (spLogger.IsDebugEnabled) swSpecific.Reset();

            if (spLogger.IsDebugEnabled) swMethodSections.Start();
            foreach (DataColumn personColumn in personRows[0].Table.Columns)
            {
                if (newRow.Table.Columns.Contains(personColumn.ColumnName))
                    newRow[personColumn.ColumnName] = personRows[0][personColumn.ColumnName];
            }
            foreach (DataColumn resourceColumn in rowWithNewData[0].Table.Columns)
            {
                if (newRow.Table.Columns.Contains(resourceColumn.ColumnName))
                    newRow[resourceColumn.ColumnName] = rowWithNewData[0][resourceColumn.ColumnName];
            }
            if (spLogger.IsDebugEnabled) swMethodSections.Stop();
            if (spLogger.IsDebugEnabled) lTimeSpentOnAddingNewResourceIDRows += swMethodSections.ElapsedMilliseconds;
            if (spLogger.IsDebugEnabled) swMethodSections.Reset();

            foreach (string columnToRecalculate in specialColumnsToUpdate)
            {
                RecalculateSpecialColumns(columnToRecalculate, newRow, rowWithNewData[0]);
            }


            // This row is left in the Added state until the AcceptChanges call after the update
            // loop.
            mCachedJoinedPersonResourceDS.Tables[DSDetails.PersonResource.PERSON.TableName].Rows.Add(newRow);
        }

        /// <summary>
        /// Add new address rows
        /// </summary>
        /// <param name="rowWithNewData"></param>
        private static void AddAddressRowsToFlatTable(DataRow[] rowWithNewData)
        {
            if (spLogger.IsDebugEnabled) swSpecific.Start();
            // The address columns are copied onto every flat row of the person, one per resource
            // ID.
            var rowsToUpdate = mCachedJoinedPersonResourceDS.Tables[DSDetails.PersonResource.PERSON.TableName].Select("PERSON_KEY =" + rowWithNewData[0]["PERSON_KEY"]);
            if (spLogger.IsDebugEnabled) swSpecific.Stop();
            if (spLogger.IsDebugEnabled) lTimeSpentSelectingFromTables += swSpecific.ElapsedMilliseconds;
            if (spLogger.IsDebugEnabled) swSpecific.Reset();

            if (spLogger.IsDebugEnabled) swMethodSections.Start();
            foreach (DataRow row in rowsToUpdate)
            {
                foreach (DataColumn column in rowWithNewData[0].Table.Columns)
                {
                    if (row.Table.Columns.Contains(column.ColumnName))
                        row[column.ColumnName] = rowWithNewData[0][column.ColumnName];
                }
                row.AcceptChanges();
            }
            if (spLogger.IsDebugEnabled) swMethodSections.Stop();
            if (spLogger.IsDebugEnabled) lTimeSpentOnAddingNewAddressRows += swMethodSections.ElapsedMilliseconds;
            if (spLogger.IsDebugEnabled) swMethodSections.Reset();
        }

        /// <summary>
        /// Updates the non-special columns within a table from the delta table
        /// </summary>
        /// <param name="rowWithNewData"></param>
        /// <param name="rowsThatNeedsUpdating"></param>
        /// <param name="dsPersonResourceDelta"></param>
        /// <param name="TableName"></param>
        private static void UpdateCachedTableGenericColumns(DataRow[] rowWithNewData, DataRow[] rowsThatNeedsUpdating, DataSet dsPersonResourceDelta, string TableName)
        {
            if (spLogger.IsDebugEnabled) swMethodSections.Start();
            foreach (DataColumn column in dsPersonResourceDelta.Tables[TableName].Columns)
            {
                foreach (DataRow rowToUpdate in rowsThatNeedsUpdating)
                {
                    if (rowToUpdate.Table.Columns.Contains(column.ColumnName))
                    {
                        //if the person address is not the primary one then set the columns from the address table to be empty (if any)
                        if (TableName.Equals(DSDetails.PersonResource.ADDRESS.TableName) && rowWithNewData[0][DSDetails.PersonResource.ADDRESS.PRIMARYColumn.ColumnName].Equals("N"))
                        {
                            if (!column.ColumnName.Equals(DSDetails.PersonResource.ADDRESS.PERSON_KEYColumn.ColumnName))
                            {
                                rowToUpdate[column.ColumnName] = DBNull.Value;
                            }
                        }
                        //in other cases just update the row with the changes
                        else
                        {
                            rowToUpdate[column.ColumnName] = rowWithNewData[0][column.ColumnName];
                        }
                        rowToUpdate.AcceptChanges();
                    }
                }
            }
            if (spLogger.IsDebugEnabled) swMethodSections.Stop();
            if (spLogger.IsDebugEnabled) lTimeSpentOnUpdatingExistingRowSection += swMethodSections.ElapsedMilliseconds;
            if (spLogger.IsDebugEnabled) swMethodSections.Reset();
        }

        /// <summary>
        /// Deletes rows from the cached table where delta indicates deleted rows
        /// </summary>
        private static void DeletePKsFromCachedTable(List<string> lstPKsToDelete, Dictionary<string, string> dicMapOfPKToTable)
        {
            if (spLogger.IsDebugEnabled)
            {
                StringBuilder debugTxt = new StringBuilder();
                foreach (string pk in lstPKsToDelete)
                {
                    debugTxt.AppendFormat("pk: {0} - from table: {1}{2}", pk, dicMapOfPKToTable[pk], Environment.NewLine);
                }
                spLogger.DebugFormat("list of PKs to delete when updating the person resource flat table: {0}{1}", Environment.NewLine, debugTxt.ToString());
            }
            foreach (string pk in lstPKsToDelete)
            {
                string pkName = dicMapOfPKToTable[pk] + "_KEY";
                if (spLogger.IsDebugEnabled) swSpecific.Start();
                var rowsToUpdate = mCachedJoinedPersonResourceDS.Tables[DSDetails.PersonResource.PERSON.TableName].Select(pkName + "=" + pk);
                if (spLogger.IsDebugEnabled) swSpecific.Stop();
                if (spLogger.IsDebugEnabled) lTimeSpentSelectingFromTables += swSpecific.ElapsedMilliseconds;
                if (spLogger.IsDebugEnabled) swSpecific.Reset();

                if (spLogger.IsDebugEnabled) swMethodSections.Start();
                // A deleted address only clears the address columns, so the person's rows stay
                // searchable. Any other deleted key removes the matching flat rows.
                if (dicMapOfPKToTable[pk].Equals(DSDetails.PersonDetail.ADDRESS.TableName))//if the deleted row is an address row - turn to empty all the columns (except the person key)
                {
                    foreach (var row in rowsToUpdate)
                    {
                        foreach (DataColumn column in DSDetails.PersonResource.ADDRESS.Columns)
                        {
                            if (row.Table.Columns.Contains(column.ColumnName) && !column.ColumnName.Equals(DSDetails.PersonResource.ADDRESS.PERSON_KEYColumn.ColumnName))
                            {
                                row[column.ColumnName] = DBNull.Value;
                            }
                        }
                    }
                }
                else //if the deleted row is not an address row - way just delete it 
                {
                    foreach (var row in rowsToUpdate)
                    {
                        row.Delete();
                    }
                }
                if (spLogger.IsDebugEnabled) swMethodSections.Stop();
                if (spLogger.IsDebugEnabled) lTimeSpentOnDeletingSection += swMethodSections.ElapsedMilliseconds;
                if (spLogger.IsDebugEnabled) swMethodSections.Reset();
                if (spLogger.IsDebugEnabled) swSpecific.Start();
                // Accepting after each key removes the rows marked deleted before the next Select
                // runs.
                mCachedJoinedPersonResourceDS.AcceptChanges();
                if (spLogger.IsDebugEnabled) swSpecific.Stop();
                if (spLogger.IsDebugEnabled) lTimeSpentAcceptingChanges += swSpecific.ElapsedMilliseconds;
                if (spLogger.IsDebugEnabled) swSpecific.Reset();
            }
        }

        /// <summary>
        /// Updates the Calculated Columns - As defined in PersonResource
        /// </summary>
        /// <param name="specialColumnName"></param>
        /// <param name="personResourceRowToUpdate"></param>
        /// <param name="resourceIdRowToRecalculateFrom"></param>
        private static void RecalculateSpecialColumns(string specialColumnName, DataRow personResourceRowToUpdate, DataRow resourceIdRowToRecalculateFrom)
        {
            // The order of the calls matters. Seq reads Role and Org_Location from the target row,
            // so both must be set first.
            if (spLogger.IsDebugEnabled) swRecalcCol.Start();
            switch (specialColumnName)
            {
                case "Assigning_Authority":
                    {
                        AssigningAuthority assigningAuthority = new AssigningAuthority();
                        assigningAuthority = (AssigningAuthority)RISDataStore.getInstance().getLookupTable(assigningAuthority.DataSetName);

                        decimal assigningAuthorityKey;
                        if (resourceIdRowToRecalculateFrom.IsNull(DSDetails.PersonResource.RESOURCE_ID.ASSIGNING_AUTHORITYColumn.ColumnName) == false)
                        {
                            // The authority value is parsed from its text form. An unparsable or
                            // unknown key leaves the column as it was.
                            if (decimal.TryParse(resourceIdRowToRecalculateFrom[DSDetails.PersonResource.RESOURCE_ID.ASSIGNING_AUTHORITYColumn.ColumnName].ToString(), out assigningAuthorityKey))
                            {
                                AssigningAuthority.ASSIGNING_AUTHORITYRow assigningAuthorityRow = assigningAuthority.ASSIGNING_AUTHORITY.FindByASSIGNING_AUTHORITY_KEY(assigningAuthorityKey);
                                if (assigningAuthorityRow != null)
                                {
                                    personResourceRowToUpdate[specialColumnName] = assigningAuthorityRow.DISPLAY_NAME;
                                }
                            }
                        }
                        break;
                    }
                case "Org_Location":
                    {
                        // ORG_STRUCTURE_KEY and RESOURCE_ROLE_KEY are cast without a null check,
                        // so resource rows must carry both.
                        decimal orgKey = (decimal)(resourceIdRowToRecalculateFrom["ORG_STRUCTURE_KEY"]);
                        string orgLocation = Velneto.RISr2.r2Common.Utils.DataSet.ModalityLocation.GetStringForOrg(orgKey);
                        personResourceRowToUpdate[specialColumnName] = orgLocation;
                        break;
                    }
                case "Role":
                    {
                        ResourceRole resourceRole = new ResourceRole();
                        resourceRole = (ResourceRole)RISDataStore.getInstance().getLookupTable(resourceRole.DataSetName);

                        decimal resourceRoleKey = (decimal)(resourceIdRowToRecalculateFrom["RESOURCE_ROLE_KEY"]);
                        // FindByRESOURCE_ROLE_KEY returns null for a role missing from the
                        // ResourceRole lookup, and .CODE then throws.
                        string roleCode = resourceRole.RESOURCE_ROLE.FindByRESOURCE_ROLE_KEY(resourceRoleKey).CODE;
                        personResourceRowToUpdate[specialColumnName] = roleCode;
                        break;
                    }
                case "Seq":
                    {
                        //handliing the intermidiary columns alertly
                        string role = (string)personResourceRowToUpdate["Role"];
                        string org = (string)personResourceRowToUpdate["Org_Location"];
                        // For example, role "RAD" and location "Main" give " (RAD@Main)". The
                        // leading space lets it be appended directly to a name.
                        personResourceRowToUpdate[specialColumnName] = ((" (" + role + "@" + org + ")"));
                        break;
                    }
            }
            if (spLogger.IsDebugEnabled) swRecalcCol.Stop();
            if (spLogger.IsDebugEnabled) lTimeSpentOnRecalculateSpecialColumns += swRecalcCol.ElapsedMilliseconds;
            if (spLogger.IsDebugEnabled) swRecalcCol.Reset();
        }


        private static DataSet mCachedJoinedPersonResourceDS = null;
        private static DateTime mPrevlastUpdatedDtCoreDS = DateTime.MinValue;
        private static bool mFailedOnLoginInit = false;
        private static int mPersonTableColumnCount = 0;
        private static int mAddressTableColumnCount = 0;
        private static int mResourceIdTableColumnCount = 0;
        public static bool FailedOnLoginInit
        {
            get { return mFailedOnLoginInit; }
            set { mFailedOnLoginInit = value; }
        }

        /// <summary>
        /// In order not to redo this procedure again and again everytime we need the flat table
        /// we should do it just in the first instance
        /// </summary>
        public static void InitPersonResourceFlatTable()
        {
            //lock this method will not allow multiple threads to call this incrementally
            //it will lock the calls to this method if another thread is processing - this thread waits for the other one to process
            lock (initLockingObject)
            {
                // The table is built once per process. Later changes arrive through notifications,
                // or through a full rebuild in GetJoinedDS.
                if (mCachedJoinedPersonResourceDS == null)
                {
                    // we have to get the last updated date time from the RISDataStore. We cannot use the date from here directly because it may
                    // be from an older time vs what is in the cache.
                    mPrevlastUpdatedDtCoreDS = RISDataStore.getInstance().getLookupTableLastUpdated(DSDetails.PersonResource.DataSetName);
                    DataSet ds = RISDataStore.getInstance().getLookupTable(DSDetails.PersonResource.DataSetName);
                    DataSet dsWithJoinedPersonResource = new DataSet();
                    dsWithJoinedPersonResource.DataSetName = ds.DataSetName;
                    dsWithJoinedPersonResource.Tables.Add(GetPersonResource(ds, ds.Tables[DSDetails.PersonResource.PERSON.TableName]));
                    mCachedJoinedPersonResourceDS = dsWithJoinedPersonResource;
                    // The column counts are kept so GetJoinedDS can tell that extension columns
                    // were added or removed and rebuild the table.
                    mPersonTableColumnCount = ds.Tables[DSDetails.PersonResource.PERSON.TableName].Columns.Count;
                    mResourceIdTableColumnCount = ds.Tables[DSDetails.PersonResource.RESOURCE_ID.TableName].Columns.Count;
                    mAddressTableColumnCount = ds.Tables[DSDetails.PersonResource.ADDRESS.TableName].Columns.Count;
                    // Removing the handler before adding it ensures one subscription, even after a
                    // rebuild calls this method again.
                    RSNotifications.LookupTableChanged -= UpdatePersonResourceFromSignalR;
                    RSNotifications.LookupTableChanged += UpdatePersonResourceFromSignalR;
                }
            }
        }
        private static Hashtable cachedSearch = new Hashtable();


        //Notice: all these DataTables are cached data
        private DataSet mBaseDataSetBeforeModification = null;
        internal DataSet mBaseDataSet = null;
        internal DataSet mOrigDataSet = null;

        private static DataSet GetJoinedDS(DataSet src, DataTable primaryTable)
        {
            DataSet ds = null;
            if (src.DataSetName.ToUpper().Equals(DSDetails.PersonResource.DataSetName.ToUpper()))
            {
                //return flat datatable that contains more information( ex -"Org_Location" etc.)
                DateTime dtUpdatedDSLastUpdated = RISDataStore.getInstance().getLookupTableLastUpdated(DSDetails.PersonResource.DataSetName);
                if (mCachedJoinedPersonResourceDS != null)
                {
                    //cached datatable is still good
                    if (mPrevlastUpdatedDtCoreDS.Equals(dtUpdatedDSLastUpdated))
                    {
                        return mCachedJoinedPersonResourceDS;
                    }
                    //test condition 
                    else if (
                            (mPersonTableColumnCount.Equals(src.Tables[DSDetails.PersonResource.PERSON.TableName].Columns.Count)) &&
                            (mResourceIdTableColumnCount.Equals(src.Tables[DSDetails.PersonResource.RESOURCE_ID.TableName].Columns.Count)) &&
                            (mAddressTableColumnCount.Equals(src.Tables[DSDetails.PersonResource.ADDRESS.TableName].Columns.Count))
                            )
                    {
                        return mCachedJoinedPersonResourceDS;
                    }
                    else
                    {
                        if (spLogger.IsErrorEnabled) spLogger.ErrorFormat("An extension column was added or removed from one of the tables in PersonResource - rebuilding the table.");
                        // The cache must be cleared first, because InitPersonResourceFlatTable
                        // builds only when it is null.
                        lock (initLockingObject)
                        {
                            mCachedJoinedPersonResourceDS = null;
                            InitPersonResourceFlatTable();
                            return mCachedJoinedPersonResourceDS;
                        }
                    }
                }
                else if (FailedOnLoginInit)
                {
                    try
                    {
                        InitPersonResourceFlatTable();
                        if (spLogger.IsErrorEnabled) spLogger.ErrorFormat("After login, FailedOnLoginInit flag was turned on - but we managed to create the table later when calling an action.");
                        FailedOnLoginInit = false;
                        ds = mCachedJoinedPersonResourceDS;
                    }
                    catch (Exception e)
                    {
                        if (spLogger.IsErrorEnabled) spLogger.ErrorFormat("After login, FailedOnLoginInit flag was turned on - we attempted to init flat person resource again and failed with exception: {0}{1}", Environment.NewLine, e.ToString());
                        FailedOnLoginInit = true;
                    }
                }
                else
                {
                    //synchronize the call with doSearch in the Service.cs
                    lock (initLockingObject)
                    {
                        return mCachedJoinedPersonResourceDS;
                    }
                }
            }
            else
            {
                ds = new DataSet();
                ds.DataSetName = src.DataSetName;
                // Other multi-table sets are reduced to a copy of their primary table, so
                // searching cannot change the cached source.
                ds.Tables.Add(primaryTable.Copy());
            }

            return ds;
        }


        /// <summary>
        /// Gets the person resource search dataset. - result containing flat DataTable 
        /// </summary>
        /// <param name="ds">The ds.</param>
        /// <param name="primaryTable">The primary table.</param>
        /// <returns></returns>
        public static DataTable GetPersonResource(DataSet src, DataTable primaryTable)
        {
            // While the cache exists, the source arguments are ignored.
            if (mCachedJoinedPersonResourceDS != null)
            {
                return mCachedJoinedPersonResourceDS.Tables[0];
            }
            List<string> columnsToExclude = new List<string>();
            //notice: columns of "PRIMARYColumn" table, only these four columns are included to the columnsToExclude list
            //this is also the only place that we use "columnsToExclude" column
            columnsToExclude.Add(DSDetails.PersonResource.ADDRESS.PRIMARYColumn.ColumnName);
            // PERSON_KEY is excluded from the copied columns but added as the first column below,
            // so it is always a decimal column in the first position.
            columnsToExclude.Add(DSDetails.PersonResource.PERSON.PERSON_KEYColumn.ColumnName);
            columnsToExclude.Add(DSDetails.PersonResource.ADDRESS.SEQUENCE_IDColumn.ColumnName);
            columnsToExclude.Add(DSDetails.PersonResource.ADDRESS.LAST_UPDATEDColumn.ColumnName);

            //construct new initial DataTable and name it for new DataRows preperation
            DataTable tbl = new DataTable();
            tbl.TableName = primaryTable.TableName;

            //data row construction preperation
            PersonResource p = new PersonResource();
            DataTable tablePerson = src.Tables[p.PERSON.TableName];
            DataTable tableAddress = src.Tables[p.ADDRESS.TableName];
            DataTable tableResource = src.Tables[p.RESOURCE_ID.TableName];

            //notice: following columns that are not included
            tbl.Columns.Add(DSDetails.PersonResource.PERSON.PERSON_KEYColumn.ColumnName, typeof(System.Decimal));


            //look for columns that is "includable",and distribute to the new table
            AddColumns(tbl, tablePerson, columnsToExclude);
            AddColumns(tbl, tableResource, columnsToExclude);
            AddColumns(tbl, tableAddress, columnsToExclude);

            //add columns to the calculations
            tbl.Columns.Add("Assigning_Authority", typeof(string));
            tbl.Columns.Add("Org_Location", typeof(string));
            tbl.Columns.Add("Role", typeof(string));
            tbl.Columns.Add("Seq", typeof(string));
            string[] specialColumnsToUpdate = new string[] { "Assigning_Authority", "Org_Location", "Role", "Seq" };

            //cached data
            ResourceRole rs = new ResourceRole();
            AssigningAuthority aa = new AssigningAuthority();
            rs = (ResourceRole)RISDataStore.getInstance().getLookupTable(rs.DataSetName);
            aa = (AssigningAuthority)RISDataStore.getInstance().getLookupTable(aa.DataSetName);

            foreach (DataRow personRow in tablePerson.Rows)
            {
                // Builds "PERSON_KEY = '123'". The quoted value is converted to the key column's
                // type by the expression engine.
                string s = string.Format(p.PERSON.PERSON_KEYColumn.ColumnName + " = '{0}'", personRow[p.PERSON.PERSON_KEYColumn.ColumnName]);
                // Only a primary address is joined, and only the first one. People without one get
                // empty address columns.
                DataRow[] addressRows = tableAddress.Select(s + " AND " + p.ADDRESS.PRIMARYColumn.ColumnName + " = 'Y'");
                DataRow[] resourceIDRows = tableResource.Select(s);
                // One flat row is produced per resource ID. A person without resource IDs does not
                // appear in the search.
                foreach (DataRow resourceIDRow in resourceIDRows)
                {
                    DataRow newRow = tbl.NewRow();

                    foreach (DataColumn personColumn in personRow.Table.Columns)
                    {
                        if (newRow.Table.Columns.Contains(personColumn.ColumnName))
                            newRow[personColumn.ColumnName] = personRow[personColumn.ColumnName];
                    }

                    foreach (DataColumn resourceColumn in resourceIDRow.Table.Columns)
                    {
                        if (newRow.Table.Columns.Contains(resourceColumn.ColumnName))
                            newRow[resourceColumn.ColumnName] = resourceIDRow[resourceColumn.ColumnName];
                    }

                    if (addressRows.Length != 0)
                    {
                        foreach (DataColumn addressColumn in addressRows[0].Table.Columns)
                        {
                            if (newRow.Table.Columns.Contains(addressColumn.ColumnName))
                                newRow[addressColumn.ColumnName] = addressRows[0][addressColumn.ColumnName];
                        }
                    }

                    // update the calculation columns at the first time
                    foreach (string column in specialColumnsToUpdate)
                    {
                        switch (column)
                        {
                            case "Assigning_Authority":
                                if (resourceIDRow.IsNull(DSDetails.PersonResource.RESOURCE_ID.ASSIGNING_AUTHORITYColumn.ColumnName) == false)
                                {
                                    if (decimal.TryParse(resourceIDRow[DSDetails.PersonResource.RESOURCE_ID.ASSIGNING_AUTHORITYColumn.ColumnName].ToString(), out decimal assigningAuthorityKey))
                                    {
                                        Velneto.RISr2.Datastore.WebReference.AssigningAuthority.ASSIGNING_AUTHORITYRow assigningAuthorityRow =
                                            aa.ASSIGNING_AUTHORITY.FindByASSIGNING_AUTHORITY_KEY(assigningAuthorityKey);
                                        if (assigningAuthorityRow != null)
                                        {
                                            newRow[column] = assigningAuthorityRow.DISPLAY_NAME;
                                        }
                                    }
                                }
                                break;
                            case "Org_Location":
                                decimal orgKey = (decimal)(resourceIDRow["ORG_STRUCTURE_KEY"]);
                                string orgLocation = Velneto.RISr2.r2Common.Utils.DataSet.ModalityLocation.GetStringForOrg(orgKey);
                                newRow[column] = orgLocation;
                                break;
                            case "Role":
                                decimal resourceRoleKey = (decimal)(resourceIDRow["RESOURCE_ROLE_KEY"]);
                                string roelString = rs.RESOURCE_ROLE.FindByRESOURCE_ROLE_KEY(resourceRoleKey).CODE;
                                newRow[column] = roelString;
                                break;
                            case "Seq":
                                //handliing the intermidiary columns alertly
                                string role = (string)newRow["Role"];
                                string org = (string)newRow["Org_Location"];
                                newRow[column] = (" (" + role + "@" + org + ")");
                                break;
                            default:
                                break;
                        }
                    }

                    // LoadDataRow adds a copy of the values. newRow itself is never attached to
                    // the table.
                    tbl.LoadDataRow(newRow.ItemArray, false);
                }
            }

            // RESOURCE_ID_KEY is the primary key, so each resource ID appears once. The key lookup
            // and the empty-view filter both depend on it.
            tbl.PrimaryKey = new DataColumn[] { tbl.Columns[p.RESOURCE_ID.RESOURCE_ID_KEYColumn.ColumnName] };
            tbl.AcceptChanges();
            return tbl;
        }

        private static void AddColumns(DataTable dtNew, DataTable dtSrc, List<string> columnsToExclude)
        {
            if (dtSrc == null) return;
            foreach (System.Data.DataColumn src in dtSrc.Columns)
            {
                if (!columnsToExclude.Contains(src.ColumnName))
                {
                    // When several source tables share a column name, the first one wins, in the
                    // order person, resource, address.
                    if (!dtNew.Columns.Contains(src.ColumnName))
                    {
                        DataColumn newCol = new DataColumn(src.ColumnName, src.DataType);
                        newCol.MaxLength = src.MaxLength;
                        dtNew.Columns.Add(newCol);
                    }
                }
            }
        }

        #region IDataSetSearch Members
        /// <summary>
        /// Gets the orig data set.
        /// </summary>
        /// <returns></returns>
        public DataSet GetOrigDataSet()
        {
            return mOrigDataSet;
        }

        /// <summary>
        /// Drops any ModifyFilter filtering and searches the unfiltered data again.
        /// </summary>
        public void ResetData()
        {
            if (mBaseDataSetBeforeModification != null)
            {
                mBaseDataSet = mBaseDataSetBeforeModification;
            }
        }

        /// <summary>
        /// Inits the specified ds.
        /// </summary>
        /// <param name="ds">The ds.</param>
        public void Init(DataSet ds)
        {
            // Both references point to the same set until ModifyFilter gives mBaseDataSet a
            // filtered copy.
            mOrigDataSet = ds;
            mBaseDataSet = ds;
        }

        /// <summary>
        /// Gets the filter columns.
        /// </summary>
        /// <returns></returns>
        public string[] GetFilterColumns()
        {
            List<String> tbls = new List<String>();
            foreach (DataColumn tbl in mBaseDataSet.Tables[0].Columns)
            {
                // The primary key column is hidden from the filter and result columns. The table
                // must have a primary key, because PrimaryKey[0] is read.
                if (tbl == (mBaseDataSet.Tables[0].PrimaryKey[0]))
                    continue;

                tbls.Add(tbl.ColumnName);
            }
            tbls.Sort();
            return tbls.ToArray();

        }

        /// <summary>
        /// Gets the result columns.
        /// </summary>
        /// <returns></returns>
        public string[] GetResultColumns()
        {
            return this.GetFilterColumns();
        }


        /// <summary>
        /// Gets the empty data set.
        /// </summary>
        /// <returns></returns>
        public DataView GetEmptyDataSet()
        {
            String key = mOrigDataSet.DataSetName + " - Empty";

            //Notice: Cache support!!!
            if (cachedSearch.Contains(key))
            {
                object[] cachedData = (object[])cachedSearch[key];
                // A cached view is reused only when it was built for this very DataSet instance. A
                // rebuilt or different DataSet with the same name falls through and replaces the
                // cache entry.
                if (cachedData[0] == mOrigDataSet)
                {
                    return (DataView)cachedData[1];
                }
            }

            string primaryField = mBaseDataSet.Tables[0].PrimaryKey[0].ColumnName;
            // The filter "pk <> pk" never matches a row with a non-null key. The view therefore
            // keeps the table's columns but shows no rows, so callers get an empty result with the
            // full schema.
            string filter = primaryField + " <> " + primaryField;

            // This flag is set on the shared table that other views of mBaseDataSet also read.
            // DoAndSearch sets it back to false before it filters.
            mBaseDataSet.Tables[0].CaseSensitive = true;
            //Notice: Cache Support!!!
            cachedSearch[key] = new object[] { mOrigDataSet, new DataView(mBaseDataSet.Tables[0], filter, "", DataViewRowState.CurrentRows) };

            object[] newDataSet = (object[])cachedSearch[key];

            return newDataSet[1] as DataView;
        }

        /// <summary>
        /// Does the and search active.
        /// </summary>
        /// <param name="Inputs">The inputs.</param>
        /// <returns></returns>
        public DataView DoAndSearchActive(SearchFilter[] Inputs)
        {
            List<SearchFilter> sfAdd = new List<SearchFilter>(Inputs);

            // Only tables with an ACTIVE column are narrowed to active rows. Tables without one
            // are returned unfiltered.
            if (mBaseDataSet.Tables[0].Columns.Contains("ACTIVE"))
            {
                SearchFilter input = new SearchFilter();
                input.ColumnName = "ACTIVE";
                input.Operation = SearchFilter.OperationType.Equals;
                input.Value = "Y";
                sfAdd.Add(input);
            }

            object data = this.DoAndSearch(sfAdd.ToArray());
            if (data is DataView)
            {
                return (DataView)data;
            }
            else
            {
                // A single row from a primary-key lookup is wrapped in a one-row table. An
                // inactive person gives an empty view, which keeps the same rule as the filtered
                // path.
                DataTable tbl = mBaseDataSet.Tables[0].Clone();
                if (data != null)
                {
                    tbl.LoadDataRow(((DataRow)data).ItemArray, false);

                    if (tbl.Columns.Contains("ACTIVE"))
                    {
                        // This check is needed because the primary-key lookup in DoAndSearch
                        // ignores the other filters, including the ACTIVE one.
                        if (tbl.Rows[0]["ACTIVE"].Equals("Y") == false)
                        {
                            //Person is inactive
                            return new DataView(tbl.Clone());
                        }
                    }
                }

                DataView vw = new DataView(tbl);
                return vw;
            }
        }

        /// <summary>
        /// Does the and search.
        /// </summary>
        /// <param name="Inputs">The inputs.</param>
        /// <returns></returns>
        public object DoAndSearch(SearchFilter[] Inputs)
        {
            try
            {
                string filter = "";
                List<SearchFilter> fil = new List<SearchFilter>();
                //build filter string
                foreach (SearchFilter input in Inputs)
                {
                    // Filters on columns this table lacks are dropped silently. The same filter
                    // list can therefore be sent to several lookup tables.
                    if (!mBaseDataSet.Tables[0].Columns.Contains(input.ColumnName))
                        continue;

                    fil.Add(input);

                }

                Inputs = fil.ToArray();
                //build filter string
                foreach (SearchFilter input in Inputs)
                {
                    if (!mBaseDataSet.Tables[0].Columns.Contains(input.ColumnName))
                        continue;

                    Type t = (Type)mBaseDataSet.Tables[0].Columns[input.ColumnName].DataType;
                    // Only string columns support the like operations. Every other type is forced
                    // to an exact match unless a comma-separated list was given.
                    if ((!(t.Equals(typeof(string)))) && (input.Operation != SearchFilter.OperationType.LikeOneOfCommaSeperated))
                    {
                        input.Operation = SearchFilter.OperationType.Equals;
                    }

                    if (filter.Length > 0) filter += " AND ";

                    if (t.Equals(typeof(string)) && (mBaseDataSet.Tables[0].Columns[input.ColumnName].MaxLength == 1) && (input.Value.ToString() == "N"))
                    {
                        // A one-character string column searched for "N" also matches null, so
                        // unset Y/N flags count as "N".
                        filter += "(" + input.ColumnName + " = " + "'N'" + " OR " + input.ColumnName + " is null)";    // tpi 109511
                    }
                    else if (((input.Value == null) || (input.Value.ToString().Length == 0)) && (t.Equals(typeof(decimal))))
                    {
                        // An empty value on a decimal column means "no value", so the filter
                        // becomes "is null" and not a comparison with an empty string.
                        filter += (input.ColumnName) + " is null ";     // tpi 109511
                    }
                    else if (input.Operation == SearchFilter.OperationType.Equals)
                    {
                        filter += input.ColumnName + " = " + "'" + UtilsLib.EscapeChars(input.Value.ToString()) + "'";
                    }
                    else if (input.Operation == SearchFilter.OperationType.Contain)
                    {
                        //There is bug that can not do like with bracket in Select statement of dataTable 
                        filter += input.ColumnName + " like '*" + UtilsLib.EscapeChars(input.Value.ToString()) + "*'";
                    }
                    else if (input.Operation == SearchFilter.OperationType.StartsWith)
                    {
                        //There is bug that can not do like with bracket in Select statement of dataTable 
                        filter += input.ColumnName + " like " + "'" + UtilsLib.EscapeChars(input.Value.ToString()) + "*'";
                    }
                    else if (input.Operation == SearchFilter.OperationType.Like)
                    {
                        //There is bug that can not do like with bracket in Select statement of dataTable 
                        string val = input.Value.ToString();
                        // A value wrapped as ~text~ is treated as a contains search and wrapped in
                        // * wildcards. A one-character value "~" meets both tests. An empty value
                        // makes val[0] throw.
                        if (val[0] == '~' && val[val.Length - 1] == '~')
                        {
                            val = "*" + val + "*";
                        }
                        filter += input.ColumnName + " like " + "'" + UtilsLib.EscapeChars(val.ToString()) + "'";
                    }
                    else if (input.Operation == SearchFilter.OperationType.LikeOneOfCommaSeperated)
                    {
                        //There is bug that can not do like with bracket in Select statement of dataTable 
                        string lk = " like ";
                        //exectuted if the t type is different from string
                        if (!(t.Equals(typeof(string))))
                        {
                            // On non-string columns the list values are compared with = because
                            // like works only on strings.
                            lk = " = ";
                        }


                        // Each comma-separated value becomes its own OR term inside one bracketed
                        // group. For example, "A,B" gives "(col like 'A' OR col like 'B')".
                        string[] vals = input.Value.ToString().Split(new char[] { ',' });
                        filter += "(";
                        foreach (string s in vals)
                        {
                            //Per value of the comma hyphen seperated value
                            string find = s;
                            // Only values written as ~text~ get wildcards. All other values must
                            // match exactly, even though like is used.
                            if (s.Length > 0 && s[0] == '~' && s[s.Length - 1] == '~')
                            {
                                find = "*" + s + "*";
                            }

                            //non-first time case
                            if (!(filter[filter.Length - 1] == '('))
                            {
                                filter += " OR ";
                            }

                            filter += input.ColumnName + lk + "'" + UtilsLib.EscapeChars(find.ToString()) + "'";
                        }
                        filter += ")";
                    }
                }
                // Matching is case-insensitive, so typing "smi" finds "Smith".
                mBaseDataSet.Tables[0].CaseSensitive = false;
                if (Inputs.Length != 0)
                {
                    foreach (SearchFilter input in Inputs)
                    {
                        if (input.Operation == SearchFilter.OperationType.Equals)
                        {
                            // if PrimaryKey and is equal filter did not work as expected or we need to optimise it 
                            if (mBaseDataSet.Tables[0].PrimaryKey.Length > 0)
                            {
                                if (mBaseDataSet.Tables[0].PrimaryKey[0].ColumnName == input.ColumnName)
                                {
                                    // An Equals filter on the primary key column skips the filter
                                    // string and returns a single DataRow, or null when nothing is
                                    // found, instead of a DataView. That is why the method returns
                                    // object and callers test the result type.
                                    return mBaseDataSet.Tables[0].Rows.Find(input.Value);
                                }
                            }
                        }

                    }

                    // The view is sorted by the first remaining filter column, so suggestions come
                    // back in the order of what is being typed.
                    return new DataView(mBaseDataSet.Tables[0], filter, Inputs[0].ColumnName, DataViewRowState.CurrentRows);
                }

                return new DataView(mBaseDataSet.Tables[0], filter, "", DataViewRowState.CurrentRows);
            }
            catch (System.Data.EvaluateException)
            {
                // An expression the DataTable cannot evaluate gives an empty view with the same
                // columns instead of an exception.
                return new DataView((DataTable)mBaseDataSet.Tables[0].Clone());
            }
        }

        /// <summary>
        /// Does the or search.
        /// </summary>
        /// <param name="Inputs">The inputs.</param>
        /// <param name="orSearchFields">The or search fields.</param>
        /// <param name="orSearchString">The or search string.</param>
        /// <param name="strFormatSeperator">The STR format seperator.</param>
        /// <param name="blnOnlyActiveRows">if set to <c>true</c> [BLN only active rows].</param>
        /// <param name="blnPopSeq">if set to <c>true</c> [BLN pop seq].</param>
        /// <returns></returns>
        public object[] DoOrSearch(SearchFilter[] Inputs, string[] orSearchFields, string orSearchString, string strFormatSeperator, bool blnOnlyActiveRows, bool blnPopSeq)
        {
            bool leadingComma = false;
            // A leading comma is removed before searching and put back in front of every returned
            // entry. When there are two or more fields, only the first two are kept and they are
            // swapped, so the second field is searched first.
            if (orSearchString.StartsWith(","))
            {
                orSearchString = orSearchString.Substring(1);
                leadingComma = true;
                if (orSearchFields.Length > 1)
                {
                    //Need to swap (leading comma) fields if the actual action includes Role@Location
                    //Note: This means that Effective Role has to be last otherwise this will be incorrect and will search on the Seq column too.
                    orSearchFields = new string[] { orSearchFields[1], orSearchFields[0] };
                }
            }

            string key = "";
            // Only the match-everything search "*" is cached. The key combines the DataSet name,
            // the separator, the two flags, every filter's column and value, and the field list, so any
            // difference among these produces a separate cache entry.
            if (orSearchString == "*")
            {
                key = mOrigDataSet.DataSetName + strFormatSeperator;
                key += blnOnlyActiveRows.ToString() + blnPopSeq.ToString();
                if (Inputs != null)
                {
                    foreach (SearchFilter input in Inputs)
                    {
                        key += input.ColumnName;
                        key += input.Value;
                    }
                }

                foreach (string s in orSearchFields)
                {
                    key += s;
                }

                if (cachedSearch.Contains(key))
                {
                    object[] cachedData = (object[])cachedSearch[key];
                    if (cachedData[0] == mOrigDataSet)
                    {
                        return (object[])cachedData[1];
                    }
                }
            }



            List<SearchFilter> fil = new List<SearchFilter>();
            if (Inputs != null)
            {
                fil.AddRange(Inputs);
            }

            if (strFormatSeperator == null)
            {
                SearchFilter newInput = new SearchFilter();
                newInput.Value = orSearchString;
                newInput.Operation = SearchFilter.OperationType.StartsWith;
                newInput.ColumnName = orSearchFields[0];
                fil.Add(newInput);
            }
            else
            {
                string strSeperator = strFormatSeperator.Trim();
                // The input is split on the trimmed separator, but only the first segment is
                // searched, as a StartsWith on the first field.
                string[] inputs = orSearchString.Split(new string[] { strSeperator }, StringSplitOptions.None);
                SearchFilter newInput = new SearchFilter();
                newInput.Operation = SearchFilter.OperationType.StartsWith;
                newInput.Value = inputs[0];
                // Both branches search the first field with the first segment.
                if (inputs.Length > orSearchFields.Length)
                {
                    newInput.ColumnName = orSearchFields[0];
                    fil.Add(newInput);
                }
                else
                {
                    newInput.ColumnName = orSearchFields[0];
                    fil.Add(newInput);
                }
            }

            List<string> leadingCommaDifferentFields = new List<string>();
            Hashtable seqDataByEntry = new Hashtable();


            DataView dv = null;
            if (blnOnlyActiveRows)
            {
                // When only active rows are wanted, DoAndSearchActive always returns a view and
                // never a single row.
                dv = DoAndSearchActive(fil.ToArray());
            }
            else
            {
                object results = DoAndSearch(fil.ToArray());
                if (results is DataView)
                {
                    dv = (DataView)results;
                }
                else if ((results != null) && (((DataRow)results).Table != null))
                {
                    AutoCompleteEntry entry = new AutoCompleteEntry();
                    //the AutoCompleteEntry object is constructed when and only when the return object 
                    //from the DoAndSearch is a search result Row
                    PopulateAutoCompleteEntry(entry, (DataRow)results, orSearchFields, seqDataByEntry,
                        leadingCommaDifferentFields, strFormatSeperator, leadingComma, blnPopSeq);
                    return new object[] { entry };
                }
            }

            if (dv == null)
            {
                return null;
            }


            //iterate the search DataTable and create an AutoCompleteEntry for each DataRow
            List<object> ret = new List<object>(dv.Count);
            foreach (DataRowView view in dv)
            {
                DataRow dr = view.Row;

                //New object of -- AutoCompleteEntry
                AutoCompleteEntry entry = new AutoCompleteEntry();
                PopulateAutoCompleteEntry(entry, dr, orSearchFields, seqDataByEntry, leadingCommaDifferentFields, strFormatSeperator, leadingComma, blnPopSeq);
                ret.Add(entry);
            }


            // Each later duplicate already had its Seq appended in PopulateAutoCompleteEntry. This
            // pass adds the Seq to the first entry with that text too, so every duplicate ends up
            // distinguishable. For example, two "Smith, J" rows become "Smith, J (RAD@Main)" and
            // "Smith, J (TECH@North)".
            foreach (string lcitems in leadingCommaDifferentFields)
            {
                AutoCompleteEntry add = (AutoCompleteEntry)seqDataByEntry[lcitems];
                // seqDataByEntry[add] is the Seq that was stored under the entry object itself
                // when the text was first seen.
                add.StrEntry += seqDataByEntry[add].ToString();
            }

            if (orSearchString == "*")
            {
                // The "*" result is stored together with the DataSet instance it came from, so it
                // is reused only for that same instance.
                cachedSearch[key] = new object[] { mOrigDataSet, ret.ToArray() };
            }

            return ret.ToArray();
        }

        private void PopulateAutoCompleteEntry(AutoCompleteEntry entry, DataRow dr, string[] orSearchFields, Hashtable seqDataByEntry,
            List<string> itemsToAddSeqTo, string strFormatSeperator, bool blnLeadingComma, bool blnPopSeq)
        {
            string fullNamestr = "";
            //notice: ORDER of the fields will be an issue now since this could mean ROLE_KEY, Org_Location or Assigning_Authority - fixed now
            foreach (string field in orSearchFields)
            {
                // The separator is added even when the field is missing from the table. A missing
                // field therefore leaves an empty slot, for example "Smith, " and not just
                // "Smith".
                if (fullNamestr.Length > 0) fullNamestr += strFormatSeperator;

                //Data Column does not need to always exist, again this way we can use the same search engine but change the columns it extracts
                if (dr.Table.Columns.Contains(field))
                    fullNamestr += dr[field].ToString().Trim();
            }

            if (blnLeadingComma)
            {
                entry.StrEntry = "," + fullNamestr;
            }
            else
            {
                entry.StrEntry = fullNamestr;
            }

            // Disambiguation by Seq happens only when the table has a Seq column and the caller
            // asked for it. Otherwise duplicate strings are returned as they are.
            if (dr.Table.Columns.Contains("Seq") & blnPopSeq)
            {
                // A text already in the table means another row shows the same string. Recording
                // it lets the first occurrence get its Seq appended later.
                if (seqDataByEntry.Contains(entry.StrEntry))
                {
                    //duplicates
                    if (!itemsToAddSeqTo.Contains(entry.StrEntry))
                    {
                        itemsToAddSeqTo.Add(entry.StrEntry);
                    }
                    entry.StrEntry += dr["Seq"];
                }
                else
                {
                    //first time case the AutoCompleteEntry is added to the hashtable as the __key__ and 
                    seqDataByEntry.Add(entry.StrEntry, entry);
                    // The same Hashtable holds two kinds of entries. The display string maps to
                    // the first AutoCompleteEntry that produced it, and that entry object maps to
                    // its own Seq value. The loop after DoOrSearch's main pass relies on both.
                    seqDataByEntry.Add(entry, dr["Seq"]);
                }
            }

            // The entry key is the row's primary key value, so the table must have a primary key.
            entry.Key = dr[dr.Table.PrimaryKey[0].ColumnName];
        }

        #endregion
    }
}
