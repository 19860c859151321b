/*
 * Supports searching for appointment slots in the calendar control. It gathers lookup DataSets and
 * the current SPS detail into a SearchDataSets bundle, turns MultiResourceAssignments rows into
 * ResourceRequirement objects, and works out which modalities can serve every selected SPS code.
 * Person key lists are built as parenthesized filter strings ending in -1 and cached, either per
 * role and SPS code or per SPS code and location. After a search, displaySearchResults turns the
 * selected result set into calendar appointments and writes the chosen resources back into the SPS
 * detail. searchResultsUpdateFinalization then restores the UI, stops the progress thread and
 * revalidates the parent data window. Lookup tables come from RISDataStore.getInstance().
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule;
using System.Runtime.CompilerServices;
using Infragistics.Win.UltraWinStatusBar;
using System.Threading;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Scheduling.DataModel;
using Velneto.RISr2.r2Common.Utils;
using SchedulingDataModel.DataModel;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using SchedulingClientAdapter;
using Scheduling.DataModel.SearchDM;
using System.ServiceModel;
#endregion Using Directives

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr : System.Windows.Forms.UserControl, ILayoutDataMaintainer
    {
        #region Private Functions

        /// <summary>
        /// Returns the STUDY_SERIES_ITEM rows of the series named by the first usable requested
        /// procedure, ordered by SEQUENCE_ID, or null when no requested procedure carries a series
        /// key. The argument is cast to SPSDetail, so it must be that typed DataSet.
        /// </summary>
        private DataRow[] getStudySeriesRows(DataSet spsDetailSet)
        {
            StudySeries sSeries = new StudySeries();
            // The new instance only supplies DataSetName; the shared lookup copy from the data
            // store replaces it.
            sSeries = (StudySeries)RISDataStore.getInstance().getLookupTable(sSeries.DataSetName);

            decimal seriesKey = getSeriesKey((SPSDetail)spsDetailSet);

            // -1 is getSeriesKey's sentinel for no series, so callers get null here rather than an
            // empty array.
            if (seriesKey == -1)
                return null;
            else
                return sSeries.STUDY_SERIES_ITEM.Select(
                    sSeries.STUDY_SERIES_ITEM.STUDY_SERIES_KEYColumn.ColumnName + "=" + seriesKey.ToString(),
                    sSeries.STUDY_SERIES_ITEM.SEQUENCE_IDColumn.ColumnName).ToArray();
        }

        /// <summary>
        /// Scans requested procedures in table order and returns the STUDY_SERIES_KEY of the first
        /// row that is not deleted and has a non-null key; returns -1 when none qualifies,
        /// including when the table is empty.
        /// </summary>
        private decimal getSeriesKey(SPSDetail spsDetail)
        {
            foreach (SPSDetail.REQUESTED_PROCEDURERow reqProc in spsDetail.REQUESTED_PROCEDURE)
            {
                // Deleted rows are skipped first because reading a current column value of a
                // deleted DataRow throws.
                if (reqProc.RowState == DataRowState.Deleted)
                    continue;
                else if (!reqProc.IsSTUDY_SERIES_KEYNull())
                    return reqProc.STUDY_SERIES_KEY;
            }

            return -1;
        }

        /// <summary>
        /// holder for all the DataSets utilized by the Scheduel Manager of Scheduling Engine, this 
        /// will be Marchalled into the Scheduling Engine server process. </summary>
        private SearchDataSets getSearchDataSets()
        {
            // get the Modality Schedule Groups from ModalityScheduleGroup, ScheduleGroup and Company tables
            ModalityScheduleGroup mGrp = getLookupTable<ModalityScheduleGroup>();

            // get the schedule templates from the schedule template and schedule template item and 
            // schedule template scheme 
            ScheduleTemplate st = getLookupTable<ScheduleTemplate>();
            // Sort for the first view is version key, then day of week, then schedule scheme key,
            // so template items for one version and day are grouped by scheme.
            string scheduleTemplateSort = st.SCHEDULE_TEMPLATE_ITEM.SCHEDULE_TEMPLATE_VERSION_KEYColumn.ColumnName + "," +
                st.SCHEDULE_TEMPLATE_ITEM.DAY_OF_WEEKColumn.ColumnName + "," + st.SCHEDULE_TEMPLATE_ITEM.SCHEDULE_SCHEME_KEYColumn.ColumnName;
            DataView st_scheme = new DataView(st.SCHEDULE_TEMPLATE_ITEM);
            st_scheme.Sort = scheduleTemplateSort;

            // The second view sorts only by version key and day of week, for lookups that do not
            // need the scheme.
            string scheduleTemplateSort1 = st.SCHEDULE_TEMPLATE_ITEM.SCHEDULE_TEMPLATE_VERSION_KEYColumn.ColumnName + "," +
                st.SCHEDULE_TEMPLATE_ITEM.DAY_OF_WEEKColumn.ColumnName;
            DataView st_dow = new DataView(st.SCHEDULE_TEMPLATE_ITEM);
            st_dow.Sort = scheduleTemplateSort1;

            // SPSCodes
            SPSCodes sCodes = getLookupTable<SPSCodes>();

            // Durations
            ModalityDuration mDur = getLookupTable<ModalityDuration>();

            // Modalities
            Modality m = getLookupTable<Modality>();

            // holidays
            Holiday hol = getLookupTable<Holiday>();

            // Availability Indicators 
            AvailabilityIndicator a = getLookupTable<AvailabilityIndicator>();

            // Resource Schedules 
            ResourceSchedule r = getLookupTable<ResourceSchedule>();
            // Resource schedules are sorted by person, then SPS code, so rows for one person and
            // procedure code sit together in r_view.
            string sortRes = r.RESOURCE_SCHEDULE.RESOURCE_PERSON_KEYColumn.ColumnName + "," + r.RESOURCE_SCHEDULE.SPS_CODE_KEYColumn.ColumnName;
            DataView r_view = new DataView(r.RESOURCE_SCHEDULE);
            r_view.Sort = sortRes;

            // Resource available exceptions
            ResourceAvailableException rexc = getLookupTable<ResourceAvailableException>();
            // schedule exceptions
            ScheduleException sexc = getLookupTable<ScheduleException>();

            // Resource Locations 
            ResourceLocations rLocations = getLookupTable<ResourceLocations>();

            // mSpsDetail is the control's current SPS detail, passed alongside the lookup tables;
            // the three sorted views go last.
            SearchDataSets SDataSets = new SearchDataSets(
                (DataSet)mGrp, (DataSet)st, (DataSet)mSpsDetail, (DataSet)sCodes, (DataSet)mDur, (DataSet)m,
                (DataSet)hol, (DataSet)a, (DataSet)r, (DataSet)rexc, (DataSet)sexc, (DataSet)rLocations,
                st_scheme, st_dow, r_view);

            return SDataSets;
        }
        /// <summary>
        /// Loads a lookup DataSet of type T from the data store, keyed by the DataSetName of a
        /// fresh T; the fresh instance is then discarded. The cast throws if the store returns a
        /// different type.
        /// </summary>
        private T getLookupTable<T>() where T : DataSet, new()
        {
            T dataSet = new T();
            dataSet = (T)RISDataStore.getInstance().getLookupTable(dataSet.DataSetName);
            return dataSet;
        }
        /// <summary>
        /// Builds one ResourceRequirement per MultiResourceAssignments row, in row order. Each one
        /// carries the row's PK, the default person (converted from the resource ID key, or -1),
        /// the SPS ID and its code key, the resource role key, and a selection type with candidate
        /// person keys.
        /// </summary>
        private List<ResourceRequirement> getResourceRequirements(SPSDetail mSpsDetail)
        {
            List<ResourceRequirement> allResources = new List<ResourceRequirement>();

            // Get DataSets neede, PersonResource, and the PersonReferenceType
            PersonResource pr = new PersonResource();
            pr = (PersonResource)RISDataStore.getInstance().getLookupTable(pr.DataSetName);

            PersonReferenceType personReferenceType = new PersonReferenceType();
            personReferenceType = (PersonReferenceType)RISDataStore.getInstance().getLookupTable(personReferenceType.DataSetName);

            var converter = new ConvertResourceIDKeytoPersonKey();
            foreach (DataRow mraRow in mSpsDetail.Tables[TableMultiResourceAssignments.TableName].Rows)
            {
                ResourceRequirement rr = new ResourceRequirement();

                // PK and the later columns are read with direct decimal casts, so those columns
                // must hold decimal values.
                rr.RequirementKey = (decimal)mraRow[TableMultiResourceAssignments.ColName_PK];

                if (mraRow[TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY] != System.DBNull.Value)
                {
                    var defaultResourceIDKey = (decimal)mraRow[TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY];
                    rr.RequiredPersonKey = (decimal)converter.Convert(defaultResourceIDKey);
                }
                else
                {
                    // -1 means no default person; for a Single selection this -1 becomes the only
                    // candidate key.
                    rr.RequiredPersonKey = -1;
                }

                if (mraRow[TableMultiResourceAssignments.ColName_SPS_ID] != System.DBNull.Value)
                {
                    rr.SPSID = (decimal)mraRow[TableMultiResourceAssignments.ColName_SPS_ID];
                }

                // Looks up the SPS row by SPS ID to get its procedure code; dr[0] requires the SPS
                // table to hold a row with this SPS_ID.
                DataRow[] dr = mSpsDetail.SPS.Select(mSpsDetail.SPS.SPS_IDColumn.ColumnName + "=" + rr.SPSID);
                rr.SPSCodeKey = (decimal)dr[0][mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName];

                if (mraRow[TableMultiResourceAssignments.ColName_PERSON_REFERNCE_TYPE_KEY] != System.DBNull.Value)
                {
                    // The person reference type key is stored first and then replaced by the
                    // RESOURCE_ROLE_KEY of the matching PERSON_REFERENCE_TYPE row, so
                    // ResourceRoleTypeKey ends up holding a resource role key.
                    rr.ResourceRoleTypeKey = (decimal)mraRow[TableMultiResourceAssignments.ColName_PERSON_REFERNCE_TYPE_KEY];
                    DataRow[] rows = personReferenceType.Tables[personReferenceType.PERSON_REFERENCE_TYPE.TableName]
                        .Select(personReferenceType.PERSON_REFERENCE_TYPE.PERSON_REFERENCE_TYPE_KEYColumn.ColumnName + "="
                        + mraRow[TableMultiResourceAssignments.ColName_PERSON_REFERNCE_TYPE_KEY].ToString());
                    rr.ResourceRoleTypeKey = (decimal)rows[0][personReferenceType.PERSON_REFERENCE_TYPE.RESOURCE_ROLE_KEYColumn.ColumnName];
                }

                // The selection text is compared with enum names. "All" and "Multiple" both become
                // Multiple, and "Single" becomes Specific; any other text leaves the selection
                // type and subset at their defaults.
                if (mraRow[TableMultiResourceAssignments.ColName_SELECTION_TEXT] != System.DBNull.Value)
                {
                    if ((string)mraRow[TableMultiResourceAssignments.ColName_SELECTION_TEXT] == ResourceSelectionType.All.ToString())
                    {
                        rr.ResourceSelectionType = ResourceSelectionType.Multiple;
                        // For All, the candidates are the active persons with this role who have a
                        // resource schedule for the SPS code, taken from the cached getPersonKeys.
                        rr.SubsetPersonKeys = getPersonKeys(pr, rr.ResourceRoleTypeKey, rr.SPSCodeKey);
                    }
                    if ((string)mraRow[TableMultiResourceAssignments.ColName_SELECTION_TEXT] == ResourceSelectionType.Single.ToString())
                    {
                        rr.ResourceSelectionType = ResourceSelectionType.Specific;
                        rr.SubsetPersonKeys = new List<decimal>() { rr.RequiredPersonKey };
                    }
                    if ((string)mraRow[TableMultiResourceAssignments.ColName_SELECTION_TEXT] == ResourceSelectionType.Multiple.ToString())
                    {
                        rr.ResourceSelectionType = ResourceSelectionType.Multiple;
                        // For Multiple, the group column holds a comma-separated list of resource
                        // ID keys, which are converted to person keys.
                        rr.SubsetPersonKeys = getPersonKeysFromResourceIDList((string)mraRow[TableMultiResourceAssignments.ColName_PERSON_KEYS_IN_GROUP]);
                    }
                }

                allResources.Add(rr);
            }

            return allResources;
        }
        /// <summary>
        /// Method to convert List of Resource ID Keys to PersonKeys and return a list of personkeys
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private List<decimal> getPersonKeysFromResourceIDList(string p)
        {
            // Example: "12,,abc,15" yields the converted keys for 12 and 15 only. Empty and
            // non-numeric parts are skipped, and an empty input gives an empty list.
            var personKeys = new List<decimal>();
            var converter = new ConvertResourceIDKeytoPersonKey();
            var personKeyStringList = p.Split(',');
            foreach (var personKeyString in personKeyStringList)
            {
                decimal personKey;
                if ((personKeyString.Length > 0) && (decimal.TryParse(personKeyString, out personKey)))
                {
                    decimal resourceIDKey = personKey;
                    personKeys.Add((decimal)converter.Convert(resourceIDKey));
                }
            }

            return personKeys;
        }
        /// <summary>
        /// Returns the distinct person keys of active RESOURCE_ID rows with the given role whose
        /// person has a resource schedule for the SPS code. Results are cached in
        /// personKeysForResourceRole under lockObjResourceID, so later calls with the same pair
        /// return the same list instance without querying again.
        /// </summary>
        private List<decimal> getPersonKeys(PersonResource pr, decimal resourceRoleKey, decimal spsCodeKey)
        {
            ResourceRole rr = new ResourceRole();
            rr = (ResourceRole)RISDataStore.getInstance().getLookupTable(rr.DataSetName);

            lock (lockObjResourceID)
            {
                // key is the ResourceRoleKey + "_" + SPSCodeKey.
                string key = resourceRoleKey + "_" + spsCodeKey;

                // Example: role 3 and SPS code 17 give the key "3_17"; only the first call for
                // that pair runs the Select.
                if (!personKeysForResourceRole.ContainsKey(key))
                {
                    // The IN list comes from getPersonKeyListForSPS with ignoreResourceLocation
                    // true, so schedules at any location count. Its trailing -1 keeps the list
                    // non-empty, as in "(1001,1002,-1)" or "(-1)".
                    PersonResource.RESOURCE_IDRow[] resIDRows = (PersonResource.RESOURCE_IDRow[])pr.RESOURCE_ID.Select(
                        pr.RESOURCE_ID.RESOURCE_ROLE_KEYColumn.ColumnName + "=" + resourceRoleKey.ToString() +
                        " AND " + pr.RESOURCE_ID.PERSON_KEYColumn.ColumnName + " IN " +
                        getPersonKeyListForSPS(spsCodeKey, true) + " AND ACTIVE = 'Y'");

                    var listPersonKeys = new List<decimal>();

                    foreach (var resIDRow in resIDRows)
                    {
                        listPersonKeys.Add(resIDRow.PERSON_KEY);
                    }
                    // Distinct removes repeats when a person has more than one matching
                    // RESOURCE_ID row for the role.
                    personKeysForResourceRole[key] = listPersonKeys.Distinct().ToList();

                }
                return personKeysForResourceRole[key];
            }
        }
        /// <summary>
        /// getPersonKeyListForSPS
        /// </summary>
        /// <param name="spsCodeKey"></param>
        /// <returns></returns>
        /// <remarks>The value returned should be in the format of a parenthesized list (1001,1002), (-1).</remarks>
        private static string getPersonKeyListForSPS(decimal spsCodeKey, bool ignoreResourceLocation)
        {
            // Builds the IN-list string of RESOURCE_PERSON_KEY values from the resource schedules
            // for the SPS code. A person with several schedules for the code appears several
            // times.
            var rs = new ResourceSchedule();
            rs = (ResourceSchedule)RISDataStore.getInstance().getLookupTable(rs.DataSetName);

            // Used to fix the problem reported for TFS Bug #319434.
            // The search routine fails to include resources which don't have
            // a location assigned.
            var resourceLocationEq = string.Empty;
            // When ignoreResourceLocation is false, only schedules with no location are included;
            // when it is true, location is not filtered at all.
            if (!ignoreResourceLocation)
            {
                resourceLocationEq = string.Format(" AND {0} IS NULL ", rs.RESOURCE_SCHEDULE.RESOURCE_LOCATION_KEYColumn.ColumnName);
            }

            var spsResSchedRows = rs.RESOURCE_SCHEDULE.Select(
                                        string.Format("{0} = {1} {2}",
                                            rs.RESOURCE_SCHEDULE.SPS_CODE_KEYColumn.ColumnName,
                                            spsCodeKey,
                                            resourceLocationEq)
                                        );

            var sb = new System.Text.StringBuilder();
            sb.Append("(");
            // Each key is followed by a comma and the list is closed with -1. Rows for 1001 and
            // 1002 give "(1001,1002,-1)", and no rows give "(-1)".
            foreach (var resSchedRow in spsResSchedRows)
            {
                sb.Append(resSchedRow[rs.RESOURCE_SCHEDULE.RESOURCE_PERSON_KEYColumn.ColumnName]);
                sb.Append(",");
            }
            sb.Append("-1)");
            return sb.ToString();
        }

        /// <summary>
        /// getPersonKeyListForSPSAndLocation
        /// </summary>
        /// <param name="spsCodeKey"></param>
        /// <param name="resourceLocationKey"></param>
        /// <returns></returns>
        /// <remarks>The value returned should be in the format of a parenthesized list (1001,1002), (-1).</remarks>
        private static string getPersonKeyListForSPSAndLocation(decimal spsCodeKey, decimal resourceLocationKey)
        {
            // Keeps schedules whose location is null or equals resourceLocationKey, and caches the
            // string in the static mPersonCacheByCodeAndLocation under "spsCode,locationKey", for
            // example "17,4". Once a key is cached, later changes to the lookup tables are not
            // reflected for it.
            var key = string.Format("{0},{1}", spsCodeKey, resourceLocationKey);

            if (mPersonCacheByCodeAndLocation.ContainsKey(key))
                return mPersonCacheByCodeAndLocation[key];

            var rs = new ResourceSchedule();
            var rl = new ResourceLocations();
            rl = (ResourceLocations)RISDataStore.getInstance().getLookupTable(rl.DataSetName);
            rs = (ResourceSchedule)RISDataStore.getInstance().getLookupTable(rs.DataSetName);

            var stringList = rs.RESOURCE_SCHEDULE
                .Cast<ResourceSchedule.RESOURCE_SCHEDULERow>()
                .Where(resSchedRow => resSchedRow.SPS_CODE_KEY.Equals(spsCodeKey)
                    && (resSchedRow.IsRESOURCE_LOCATION_KEYNull()
                        || resSchedRow.RESOURCE_LOCATION_KEY.Equals(resourceLocationKey)))
                .Select(resSchedRow => resSchedRow.RESOURCE_PERSON_KEY.ToString());

            var sb = new System.Text.StringBuilder();
            sb.Append("(");
            // With matches the result looks like "(1001,1002, -1)", with a space before -1; with
            // none it is "(-1)". The query is enumerated twice, once by Count and once by ToArray.
            if (stringList.Count() > 0)
            {
                sb.Append(string.Join(",", stringList.ToArray()));
                sb.Append(", ");
            }
            sb.Append("-1)");

            mPersonCacheByCodeAndLocation.Add(key, sb.ToString());

            return sb.ToString();
        }

        /// <summary>
        /// Returns the given modalities that, within the user's schedule group, have a
        /// MODALITY_SCHEDULE row for every requested SPS code. includeManualOnlyModalities decides
        /// whether rows with PRIORITY -1 count.
        /// </summary>
        private List<decimal> getSharedModalities(decimal userScheduleGroup, ModalityScheduleGroup mMsg,
            IEnumerable<decimal> modalities, IEnumerable<decimal> spsCodes)
        {
            List<decimal> mods = new List<decimal>();

            // get the modalitSchedules for the userScheduleGroup Schedule Group.
            ModalityScheduleGroup.MODALITY_SCHEDULERow[] rows = (ModalityScheduleGroup.MODALITY_SCHEDULERow[])mMsg.MODALITY_SCHEDULE.
                Select(mMsg.MODALITY_SCHEDULE.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName + "=" + userScheduleGroup);
            foreach (decimal modality in modalities)
            {
                int count;
                // compare the user SPS and the count with the rows, we are looking 
                // for the modality rows that have all the checked SPS.
                if (includeManualOnlyModalities)
                {
                    count = rows.Where(row => spsCodes.Contains(row.SPS_CODE_KEY) &&
                        modality == row.MODALITY_KEY).Count();
                }
                else
                {
                    // Rows with PRIORITY -1 are left out here, so a modality that covers a code
                    // only through such a row does not qualify.
                    count = rows.Where(row => spsCodes.Contains(row.SPS_CODE_KEY) &&
                        modality == row.MODALITY_KEY &&
                        row.PRIORITY != -1).Count();
                }
                // Example: for spsCodes {10, 20}, modality 5 with rows for codes 10 and 20 gives a
                // count of 2 and is kept, while a modality with only code 10 gives 1 and is
                // dropped. An empty spsCodes gives 0 for every modality, so all are kept.
                if (count == spsCodes.Count())
                    mods.Add(modality); // we know we have a match here.
            }
            return mods;
        }

        /// <summary>
        /// Returns the SPS codes that have no MODALITY_SCHEDULE row with PRIORITY other than -1 in
        /// the user's schedule group, whichever modality the row names. Codes keep their input
        /// order, and a code given twice appears twice.
        /// </summary>
        private List<decimal> SpsWithNoValidModalities(decimal userScheduleGroup, ModalityScheduleGroup mMsg,
            IEnumerable<decimal> modalities, IEnumerable<decimal> spsCodes)
        {
            List<decimal> spsWithNoModalities = new List<decimal>();

            // get the modalitSchedules for the userScheduleGroup Schedule Group.
            ModalityScheduleGroup.MODALITY_SCHEDULERow[] rows = (ModalityScheduleGroup.MODALITY_SCHEDULERow[])mMsg.MODALITY_SCHEDULE.
                Select(mMsg.MODALITY_SCHEDULE.MODALITY_SCHEDULE_GROUP_KEYColumn.ColumnName + "=" + userScheduleGroup);

            foreach (var spsCode in spsCodes)
            {
                // We are looking for sps codes which appear with no modalities
                var spsrows = rows.Where(row => row.SPS_CODE_KEY == spsCode && row.PRIORITY != -1).ToList();
                if (spsrows.Count == 0)
                {
                    spsWithNoModalities.Add(spsCode);
                }
            }

            return spsWithNoModalities;
        }

        /// <summary>
        /// Returns null when advanced settings are off. Otherwise it maps each checked row in
        /// lstViewDayOfWeek to the two DateTime values stored in its Tag, and leaves unchecked days
        /// out of the dictionary.
        /// </summary>
        private Dictionary<System.DayOfWeek, DateTime[]> buildAdvancedSettings()
        {
            if (!chkAdvancedSettings.Checked)
                return null;
            Dictionary<System.DayOfWeek, DateTime[]> availSettings = new Dictionary<DayOfWeek, DateTime[]>();
            for (int i = 0; i < lstViewDayOfWeek.Items.Count; i++)
            {
                ListViewItem item = lstViewDayOfWeek.Items[i];
                if (item.Checked)
                {
                    // The list row index counts from the culture's first day of week, so
                    // getDayOfWeek converts it.
                    DayOfWeek day = getDayOfWeek(i);
                    // Tag must be an object array whose first two elements are DateTime values;
                    // any other shape throws on the casts.
                    object[] dateTimes = (object[])item.Tag;
                    DateTime[] times = new DateTime[]{
                        (DateTime)dateTimes[0],(DateTime)dateTimes[1]
                    };

                    availSettings.Add(day, times);
                }
            }
            return availSettings;
        }

        /// <summary>
        /// Maps a zero-based row position to a DayOfWeek, starting from the current culture's first
        /// day. Example: with Monday (1) first and i = 6, (1 + 6) % 7 = 0 gives Sunday.
        /// </summary>
        private DayOfWeek getDayOfWeek(int i)
        {
            int frstDOW = (int)DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
            int result = (frstDOW + i) % 7;
            return (DayOfWeek)result;
        }

        /// <summary>
        /// Sets mKillSearch to true, blocks in Join until the thread ends if it is still alive,
        /// then resets the flag to false for the next search. A null thread leaves the flag
        /// untouched.
        /// </summary>
        private void closeProgressBar(Thread searchProgress)
        {
            if (searchProgress != null)
            {
                mKillSearch = true;
                if (searchProgress.IsAlive)
                {
                    searchProgress.Join();
                }
                mKillSearch = false;
            }
        }

        /// <summary>
        /// Runs after a search finishes. It restores the cursor and loading flag, refreshes the
        /// side panel, stops the progress thread and shows or hides modalities by availability on
        /// the active day. It then refreshes the SPS detail views, fills each appointment's series
        /// and revalidates the parent data window and its tab error icons before starting the
        /// asynchronous validation.
        /// </summary>
        private void searchResultsUpdateFinalization(Thread searchProgress)
        {
            Cursor.Current = Cursors.Default;
            LoadApts_mBlnLoading = false;

            // fire the double click event so that the area
            // next to the appointment calendar gets updated.
            dg_DoubleClick(null, null);

            // The progress thread is joined here, so this call blocks until that thread exits.
            closeProgressBar(searchProgress);

            // The valid modality list is read before lstOfModalities is cleared below.
            var listOfValidModalities = Modalities_getListOfValidModalities();
            if (!chkShowUnavailable.Checked)
            {
                HideUnAvaiableModalities(listOfValidModalities, ultraCalendarInfo1.ActiveDay.Date);
            }
            else
            {
                ShowUnAvaiableModalities(listOfValidModalities, ultraCalendarInfo1.ActiveDay.Date);
            }
            lstOfModalities.Clear();

            // Refresh all SPSDetail Views before we do anything else. 
            DSCustomView.RefreshViews(mSpsDetail);

            // Get the series information for this study
            foreach (Appointment apt in ultraCalendarInfo1.Appointments)
            {
                // Only the first study key is used to look up the series.
                if (apt.StudyKeys != null && apt.StudyKeys.Count > 0)
                {
                    apt.series = GetSeriesForStudy(apt.StudyKeys[0]);
                }
            }

            // because the datawindow never validates itself (we don't need it to when we 
            // just load the data) we won't be able to see the validation errors, because we
            // don't pass around the system metadata, we need to validate in the datawindow, so,
            // we need to do the following.

            if (mHasSPSRptView)
            {
                // LoadData runs before the per-control validation below, so validation sees the
                // reloaded data.
                ControlHelper.FindParentDataWindow(this).LoadData();
            }

            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            // Each cached control of the parent data window is validated so the error providers
            // reflect the new search results.
            foreach (Control dwControl in dw.mControlsCached)
            {
                dw.validationiProvider1.DoValidation(dwControl);
            }


            // now update the error icons on the tabs, match the error widgets to the tabs
            ControlHelper.FindDWC(this)?.UpdateTabsErrorIcon();

            ValidateWhatWeHaveAsync();
        }

        /// <summary>
        /// Turns mSearchResults[mCurrentlyDisplayedSearchResult] into calendar appointments and
        /// writes each result item's chosen resources into MultiResourceAssignments. Appointments
        /// are collected first and added to the calendar only after all resource rows are written.
        /// Finally the Next and Previous buttons are set for paging.
        /// </summary>
        private void displaySearchResults()
        {
            // mCurrentlyDisplayedSearchResult must be a valid index into mSearchResults.
            List<ScheduleAptItem> displayedResults = mSearchResults[mCurrentlyDisplayedSearchResult];
            spsItemsCount = mSpsDetail.SPS_ITEM.Rows.Count;

            var appointmentList = new List<Appointment>();
            foreach (ScheduleAptItem sai in displayedResults)
            {
                DateTime dt = ((Schedule_Item)sai).StartTime;

                Appointment apt = new Appointment(((Schedule_Item)sai).StartTime, ((Schedule_Item)sai).EndTime);
                apt.StudyKeys = new List<decimal>();
                apt.StudyKeys.Add(sai.SPS_Code_Key);
                apt.SPS_ID = sai.SPS_ID;
                apt.modality = ((Schedule_Item)sai).Modality.ToString();
                // A sequence ID of -1 from the search means no sequence and is shown as an empty
                // string.
                apt.seriesSequenceID = sai.Sequence_ID == decimal.MinusOne ? "" : sai.Sequence_ID.ToString();
                // A series key of -1 is shown as an empty string.
                apt.series = sai.Series_Key == decimal.MinusOne ? "" : sai.Series_Key.ToString();

                apt.StartDateTime = ((Schedule_Item)sai).StartTime;
                apt.EndDateTime = ((Schedule_Item)sai).EndTime;
                apt.BarColor = mActiveItemGoodBarColor;
                // The owner is chosen from the SPS code and the result's modality.
                apt.Owner = GetOwner(sai.SPS_Code_Key, ((Schedule_Item)sai).Modality);
                apt.Subject = "";
                apt.Description = "";

                appointmentList.Add(apt);

                // Next we need to set the selected resources for each requirement
                if (sai.SelectedResourceAllocation != null && sai.SelectedResourceAllocation.Count > 0)
                {
                    // counter tracks position so that sync is switched back on just before the
                    // last allocation is processed.
                    int counter = 0;
                    // Disable synchronization with view before updating the MultiresourceAssignment table
                    DSCustomView.EnableSync = false;

                    foreach (var resourceAllocation in sai.SelectedResourceAllocation)
                    {
                        // Each allocation's Key is a MultiResourceAssignments PK and its Value is
                        // a person key; rows[0] requires that PK to exist.
                        var rows = mSpsDetail.Tables["MultiResourceAssignments"].Select(
                            "PK = " + resourceAllocation.Key.ToString());

                        var resourcePersonTypeKey = (decimal)rows[0][TableMultiResourceAssignments.ColName_PERSON_REFERNCE_TYPE_KEY];

                        // PERSON_ID is set to Default Required Person.
                        // It needs to be cleared so that following calls
                        // to ResetResourceFilter - Specifically InitializeAvailableResources -
                        // can properly select available resources.
                        rows[0][TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY] = System.DBNull.Value;
                        // With a single allocation, counter is 0 and already equals Count - 1, so
                        // sync is back on before that allocation's reset and write.
                        if (counter == sai.SelectedResourceAllocation.Count - 1)
                        {
                            // only after setting the final resource, set the dataset to synchronize again
                            // this should generate xml which will include all of the new rows to the sps detail
                            DSCustomView.EnableSync = true;
                        }

                        // The reset runs while RESOURCE_ID_KEY is cleared, and the converted
                        // resource ID is written back only afterwards.
                        ResetResourceFilter(resourcePersonTypeKey, sai.SPS_Code_Key, ((Schedule_Item)sai).Modality);

                        // set the ResourceID of this selectedperson, so it gets shown on the GUI.
                        // this will cause the ReadResultAndUpdateDM to set the PERSON_KEY, which is good, since
                        // we don't show the resource ID for this person type.

                        rows[0][TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY] = convertPersonKeyToResourceID(resourceAllocation.Value, resourcePersonTypeKey);
                        counter++;
                    }
                }
            }

            foreach (Appointment apt in appointmentList)
            {
                // mPrevApt takes the first appointment added when none is set yet, and Next is
                // enabled.
                if (mPrevApt == null)
                {
                    mPrevApt = apt;
                    btnNext.Enabled = true;
                }

                ultraCalendarInfo1.Appointments.Add(apt);

                UpdateAptDescription(apt);
                ultraCalendarInfo1_NewAppointmentOnDoubleClick(apt); // the study's earlier bar leaves the board, as a booking's does
                if (blnFirst == true)
                {
                    blnFirst = false;
                }
            }

            // Next is enabled only when more than one result set exists. Previous follows the
            // current index, so at index 0 it stays disabled. With one result set, neither button
            // is changed here.
            if (mSearchResults.Count > 1)
            {
                btnNext.Enabled = true;
                if (mCurrentlyDisplayedSearchResult >= 1)
                    btnPrevious.Enabled = true;
                else
                    btnPrevious.Enabled = false;
            }
        }
        #endregion Private Functions
    }
}
