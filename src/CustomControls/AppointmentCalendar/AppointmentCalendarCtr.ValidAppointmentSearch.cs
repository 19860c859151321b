/*
 * Finds valid appointment slots for scheduled procedure steps (SPS) and applies a chosen slot back
 * to the control's data. SearchForValidAppointments collects the SPS rows, modality keys and
 * cached lookup tables into a SearchDataSets bundle. It then runs up to two SearchMulti passes and
 * returns every result list in one list of lists. GetClosestValidApt and isAppointmentFound then
 * scan those lists for a single SPS. When isAppointmentFound accepts a slot on a registered worker
 * thread, it marshals SetResourcesForValidApt onto the UI thread, which writes the slot's resource
 * choices into the multi-resource assignment table of mSpsDetail.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinScheduleEditors;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Login;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using log4net;
using Scheduling.DataModel.SearchDM;
using SchedulingClientAdapter;
using SchedulingDataModel;
using SchedulingDataModel.DataModel;




namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
    {

        #region Search Functions


        /// <summary>
        /// The filtration type decides the scope: NOT_ORIGINAL_ONLY and WITH_ORIG_TIME search only
        /// the given SPS against a cut-down copy of mSpsDetail, while any other value searches
        /// every SPS summary row that has a modality. The flag set here is cleared again in the
        /// finally block, so it is true only while the search runs, even if a step throws.
        /// </summary>
        private List<List<ScheduleAptItem>> SearchForValidAppointments(SPSDetail.SPSRow spsRow, ValidAppointments filtrationType)
        {
            includeManualOnlyModalities = true;
            try
            {

            // Default availability indicators are loaded only when no colours are held yet, the
            // chkA0 indicator checkbox exists and its Tag is unset; otherwise the existing
            // lstOfValidIndicators is used as is.
            var chkA0 = FlowLayoutIndicators.Controls.Find("chkA0", false);
            if (lstOfValidColours.Count == 0 && chkA0.Length > 0 && chkA0[0].Tag == null)
            {
                PopulateDefaultAvailIndLists();
            }

            List<List<ScheduleAptItem>> multipleItemsFindAppointments = new List<List<ScheduleAptItem>>();
            bool shouldValidate = false;
            // By default the narrow window spans the configured threshold in hours on both sides
            // of the SPS start, e.g. threshold 2 and start 10:00 give 08:00 to 12:00.
            DateTime valFilterStartDate = spsRow.START_DATETIME.Subtract(new TimeSpan(GUIConfiguration.getInstance().MultiResValidAptSearchThreshold, 0, 0));
            DateTime valFilterEndDate = spsRow.START_DATETIME.AddHours(GUIConfiguration.getInstance().MultiResValidAptSearchThreshold);



            var fs = new FullSearchClientAdapter();

            List<decimal> spsCodeKeys = new List<decimal>();
            DataRow[] spsRows = null;
            decimal[] modalityKeys = null;
            if (filtrationType == ValidAppointments.NOT_ORIGINAL_ONLY || filtrationType == ValidAppointments.WITH_ORIG_TIME)
            {
                spsRows = new DataRow[] { spsRow };
                modalityKeys = new[] { spsRow.MODALITY_KEY };
                // WITH_ORIG_TIME narrows the window to the SPS's own slot and turns on validation,
                // e.g. start 10:00 with DURATION 30 gives 10:00 to 10:30.
                if (filtrationType == ValidAppointments.WITH_ORIG_TIME)
                {
                    shouldValidate = true;
                    valFilterStartDate = spsRow.START_DATETIME;
                    valFilterEndDate = spsRow.START_DATETIME.AddMinutes((double)spsRow.DURATION);
                }
            }
            else
            {
                // All summary rows with a modality key take part; the Distinct call collapses SPS
                // rows that share a modality into one key.
                spsRows = mSpsDetail.Tables[TableSPSSummary.TableName].Select(TableSPSSummary.ColName_ModalityKey + " IS NOT NULL");
                modalityKeys = spsRows.Select(s => (decimal)s[mSpsDetail.SPS.MODALITY_KEYColumn.ColumnName]).Distinct().ToArray();
            }
            foreach (DataRow r in spsRows)
                spsCodeKeys.Add((decimal)r[TableSPSSummary.ColName_SPS_CODE_KEY]);


            // With no modality keys no search runs and the method returns an empty list.
            if (modalityKeys.Length > 0)
            {
                bool shouldSearchDblBkQual = true;
                Dictionary<DayOfWeek, DateTime[]> advancedSettings = buildAdvancedSettings();
                var ChkRes = new ConvertResourceIDKeytoPersonKey();
                var exceptionDataObject = new ScheduleException();
                exceptionDataObject = (ScheduleException)RISDataStore.getInstance().getLookupTable(exceptionDataObject.DataSetName);
                FullSearch fullSearch = fs.GetFullSearch(spsCodeKeys.ToArray(),
                   SchedulingSettingsState.ModalityScheduleGroupKey,
                   mMsg,
                   modalityKeys,
                   mPatientFutureExams,
                   mOverrideSchedulingPriority,
                   true,
                   GUIConfiguration.getInstance());

                fullSearch.IncludeManualOnlyModalities = true;

                List<decimal> commonModsForSearch = getSharedModalities(SchedulingSettingsState.ModalityScheduleGroupKey, mMsg, modalityKeys, spsCodeKeys);



                bool keepSameHospital = chkKeepSameHospital.Checked;
                // Users with full authority for overbooking get the same force-scheduled level
                // (99) as when ForceScheduled is set; everyone else searches with level 1.
                bool ignoreAO = AuthLevelEnum.Full == AuthorizationManager.GetAuthLevelCurrentUser("UI.Scheduling.AllowOverbooking") ? true : false;
                int forceScheduled = (this.ForceScheduled || ignoreAO) ? 99 : 1;

                //If this is a search for original appointment only filter out info not needed for search
                SPSDetail spsDetail = mSpsDetail;
                // For the single-SPS types, spsDetail is replaced by a copy holding only that SPS
                // and its related rows, so the resource requirements and the search data sets
                // below see nothing else.
                if (filtrationType == ValidAppointments.NOT_ORIGINAL_ONLY || filtrationType == ValidAppointments.WITH_ORIG_TIME)
                    spsDetail = FilterSpsDetail(mSpsDetail, spsRow);


                var modalityScheduleGroupDataObject = this.getLookupTable<ModalityScheduleGroup>();

                var scheduleTemplateDataObject = this.getLookupTable<ScheduleTemplate>();
                // The sorted DataViews are built once and kept in fields, so later searches reuse
                // them and their sort orders without rebuilding the views.
                if (dvTemplateVersionItemForModalities == null)
                {
                    var sortExpression = scheduleTemplateDataObject.SCHEDULE_TEMPLATE_ITEM.SCHEDULE_TEMPLATE_VERSION_KEYColumn.ColumnName + ","
                                                                       + scheduleTemplateDataObject.SCHEDULE_TEMPLATE_ITEM.DAY_OF_WEEKColumn.ColumnName + ","
                                                                       + scheduleTemplateDataObject.SCHEDULE_TEMPLATE_ITEM.SCHEDULE_SCHEME_KEYColumn.ColumnName;
                    dvTemplateVersionItemForModalities = new DataView(scheduleTemplateDataObject.SCHEDULE_TEMPLATE_ITEM);
                    dvTemplateVersionItemForModalities.Sort = sortExpression;
                }

                if (dvTemplateVersionItemForResources == null)
                {
                    var sortExpression = scheduleTemplateDataObject.SCHEDULE_TEMPLATE_ITEM.SCHEDULE_TEMPLATE_VERSION_KEYColumn.ColumnName + ","
                                                                       + scheduleTemplateDataObject.SCHEDULE_TEMPLATE_ITEM.DAY_OF_WEEKColumn.ColumnName;
                    dvTemplateVersionItemForResources = new DataView(scheduleTemplateDataObject.SCHEDULE_TEMPLATE_ITEM);
                    dvTemplateVersionItemForResources.Sort = sortExpression;
                }



                var spsCodeDataObject = this.getLookupTable<SPSCodes>();

                var modalityDurationDataObject = this.getLookupTable<ModalityDuration>();

                var modalityDataObject = this.getLookupTable<Modality>();

                var holidayDataObject = this.getLookupTable<Holiday>();

                var availabilityIndicatorDataObject = this.getLookupTable<AvailabilityIndicator>();

                var resourceSchedulingDataObject = this.getLookupTable<ResourceSchedule>();
                // This view is sorted by resource person key then SPS code key, and like the two
                // template views it is created only on the first search.
                if (dvResourceScheduleForResourcesToDelete == null)
                {
                    var sortExpression = resourceSchedulingDataObject.RESOURCE_SCHEDULE.RESOURCE_PERSON_KEYColumn.ColumnName + ","
                                                                       + resourceSchedulingDataObject.RESOURCE_SCHEDULE.SPS_CODE_KEYColumn.ColumnName;
                    dvResourceScheduleForResourcesToDelete = new DataView(resourceSchedulingDataObject.RESOURCE_SCHEDULE);
                    dvResourceScheduleForResourcesToDelete.Sort = sortExpression;
                }

                var resourceExceptionsDataObject = this.getLookupTable<ResourceAvailableException>();

                var scheduleExceptionsDataObject = this.getLookupTable<ScheduleException>();

                var resLoc = this.getLookupTable<ResourceLocations>();


                SearchDataSets searchDataSets = null;
                // Both branches pass the same lookup tables and views; they differ only in whether
                // the filtered SPS copy or the full mSpsDetail is searched.
                if (filtrationType == ValidAppointments.NOT_ORIGINAL_ONLY || filtrationType == ValidAppointments.WITH_ORIG_TIME)
                    searchDataSets = new SearchDataSets(modalityScheduleGroupDataObject,
                      scheduleTemplateDataObject,
                      spsDetail,
                      spsCodeDataObject,
                      modalityDurationDataObject,
                      modalityDataObject,
                      holidayDataObject,
                      availabilityIndicatorDataObject,
                      resourceSchedulingDataObject,
                      resourceExceptionsDataObject,
                      scheduleExceptionsDataObject,
                      resLoc,
                      dvTemplateVersionItemForModalities,
                      dvTemplateVersionItemForResources,
                      dvResourceScheduleForResourcesToDelete);
                else
                    searchDataSets = new SearchDataSets(modalityScheduleGroupDataObject,
                      scheduleTemplateDataObject,
                      mSpsDetail,
                      spsCodeDataObject,
                      modalityDurationDataObject,
                      modalityDataObject,
                      holidayDataObject,
                      availabilityIndicatorDataObject,
                      resourceSchedulingDataObject,
                      resourceExceptionsDataObject,
                      scheduleExceptionsDataObject,
                      resLoc,
                      dvTemplateVersionItemForModalities,
                      dvTemplateVersionItemForResources,
                      dvResourceScheduleForResourcesToDelete);


                var resourcePriorities = getResourceRequirements(spsDetail);

                // For the single-SPS types only the resource requirements of that SPS are kept,
                // matching the filtered SPS copy.
                if (filtrationType == ValidAppointments.NOT_ORIGINAL_ONLY || filtrationType == ValidAppointments.WITH_ORIG_TIME)
                    resourcePriorities = resourcePriorities.Where(resReq => resReq.SPSID == spsRow.SPS_ID).ToList();

                // Study resource priorities are used only when configuration enables them, the
                // control is not told to ignore them and at least one requirement exists.
                fullSearch.UseStudyResourcePriorities = GUIConfiguration.getInstance().UseStudyResourcePriorities && !IgnoreResourcePriorites && resourcePriorities != null && resourcePriorities.Count >0;
                // The multi-study pass over the full StartSearchDate to EndSearchDate range runs
                // only when the SPS codes share at least one modality and more than one SPS code
                // is involved; its results are added first.
                if (commonModsForSearch.Count > 0 && spsCodeKeys.Count > 1)
                {
                    var validAppts = fullSearch.SearchMulti(lstOfValidIndicators, StartSearchDate, EndSearchDate, mPatientScheduleSchemaKey, SchedulingSettingsState.ModalityScheduleGroupKey, forceScheduled, searchDataSets, advancedSettings, resourcePriorities, patientKey, true, keepSameHospital, shouldValidate);
                    foreach (List<ScheduleAptItem> validAppt in validAppts)
                    {
                        multipleItemsFindAppointments.Add(validAppt);
                    }
                }

                // The flag is set to true above, so this second pass runs whenever modality keys
                // exist; it searches the narrow window with the multi-study argument false, and
                // its lists are appended after any from the first pass.
                if (shouldSearchDblBkQual)
                {
                    var validAppts = fullSearch.SearchMulti(lstOfValidIndicators, valFilterStartDate, valFilterEndDate, mPatientScheduleSchemaKey, SchedulingSettingsState.ModalityScheduleGroupKey, forceScheduled, searchDataSets, advancedSettings, resourcePriorities, patientKey, false, keepSameHospital, shouldValidate);
                    foreach (List<ScheduleAptItem> validAppt in validAppts)
                    {
                        multipleItemsFindAppointments.Add(validAppt);
                    }
                }
            }

            return multipleItemsFindAppointments;
            }
            finally
            {
                includeManualOnlyModalities = false;
            }
        }

        /// <summary>
        /// Fills lstOfValidColours and lstOfValidIndicators in step, one colour and one indicator
        /// key per accepted row, from indicators flagged DEFAULT_SEARCH = 'Y', skipping the
        /// configured transparent exception indicator.
        /// </summary>
        private void PopulateDefaultAvailIndLists()
        {
            var availIndDataObject = new AvailabilityIndicator();
            availIndDataObject = (AvailabilityIndicator)RISDataStore.getInstance().getLookupTable(availIndDataObject.DataSetName);
            var dr = availIndDataObject.AVAILABILITY_INDICATOR.Select(availIndDataObject.AVAILABILITY_INDICATOR.DEFAULT_SEARCHColumn.ColumnName + "='Y'");
            foreach (DataRow row in dr)
            {
                if ((row as AvailabilityIndicator.AVAILABILITY_INDICATORRow).AVAILABILITY_INDICATOR_KEY != GUIConfiguration.getInstance().DefTransparentExceptionIndicatorKey)
                {
                    // The colour column is read as a comma-separated R,G,B text; anything that
                    // does not split into exactly three parts leaves the colour at WhiteSmoke.
                    var strArrayColor = row[SchColors.GetInstance().IndicatorColorColumn].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    var tempColor = Color.WhiteSmoke;
                    if (strArrayColor.Length == 3)
                    {
                        strArrayColor[0] = SetDefaultColorInt(strArrayColor[0]);
                        strArrayColor[1] = SetDefaultColorInt(strArrayColor[1]);
                        strArrayColor[2] = SetDefaultColorInt(strArrayColor[2]);
                        tempColor = Color.FromArgb(int.Parse(strArrayColor[0]),
                                   int.Parse(strArrayColor[1]),
                                   int.Parse(strArrayColor[2]));
                    }
                    // WhiteSmoke marks a rejected colour, so such rows, including one whose colour
                    // is exactly 245,245,245, add neither a colour nor an indicator key.
                    if (tempColor != Color.WhiteSmoke)
                    {
                        lstOfValidColours.Add(tempColor);
                        lstOfValidIndicators.Add((int)((AvailabilityIndicator.AVAILABILITY_INDICATORRow)row).AVAILABILITY_INDICATOR_KEY);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a DataSet with the same schema as spsDetail but holding only the given SPS, its
        /// SPS items, its requested procedure, its person references and its multi-resource
        /// assignment rows. The SPS row and its requested procedure must exist in the source,
        /// because the Find results are used without a null check.
        /// </summary>
        private SPSDetail FilterSpsDetail(SPSDetail spsDetail, SPSDetail.SPSRow spsRow)
        {
            //Clone the Structure
            SPSDetail newSpsDetail = (SPSDetail)spsDetail.Clone();

            //Add the only sps of interest
            SPSDetail.SPSRow newSpsRow = newSpsDetail.SPS.NewSPSRow();
            // Copying ItemArray moves the values into a row owned by the new DataSet, since a row
            // cannot be added to a table other than the one that created it.
            newSpsRow.ItemArray = spsDetail.SPS.FindBySPS_ID(spsRow.SPS_ID).ItemArray;
            newSpsDetail.SPS.AddSPSRow(newSpsRow);

            //Add sps items related to the sps of interest
            SPSDetail.SPS_ITEMRow[] itemRows = (SPSDetail.SPS_ITEMRow[])spsDetail.SPS_ITEM.Select(spsDetail.SPS_ITEM.SPS_IDColumn.ColumnName + "=" + spsRow.SPS_ID);
            foreach (SPSDetail.SPS_ITEMRow itemRow in itemRows)
            {
                SPSDetail.SPS_ITEMRow newItemRow = newSpsDetail.SPS_ITEM.NewSPS_ITEMRow();
                newItemRow.ItemArray = itemRow.ItemArray;
                newSpsDetail.SPS_ITEM.AddSPS_ITEMRow(newItemRow);
            }

            //Add requested procedure related to the sps of interest
            SPSDetail.REQUESTED_PROCEDURERow requestedProcedureRow = newSpsDetail.REQUESTED_PROCEDURE.NewREQUESTED_PROCEDURERow();
            requestedProcedureRow.ItemArray = spsDetail.REQUESTED_PROCEDURE.FindByREQUESTED_PROCEDURE_ID(spsRow.REQUESTED_PROCEDURE_ID).ItemArray;
            newSpsDetail.REQUESTED_PROCEDURE.AddREQUESTED_PROCEDURERow(requestedProcedureRow);

            //Add sps related person references related to the sps of interest
            SPSDetail.SPS_PERSON_REFERENCERow[] referencesRows = (SPSDetail.SPS_PERSON_REFERENCERow[])spsDetail.SPS_PERSON_REFERENCE.Select(spsDetail.SPS_PERSON_REFERENCE.SPS_IDColumn.ColumnName + "=" + spsRow.SPS_ID);
            foreach (SPSDetail.SPS_PERSON_REFERENCERow referencesRow in referencesRows)
            {
                SPSDetail.SPS_PERSON_REFERENCERow newReferencesRow = newSpsDetail.SPS_PERSON_REFERENCE.NewSPS_PERSON_REFERENCERow();
                newReferencesRow.ItemArray = referencesRow.ItemArray;
                newSpsDetail.SPS_PERSON_REFERENCE.AddSPS_PERSON_REFERENCERow(newReferencesRow);
            }

            //Add multi restrouce info
            DataRow[] multiResRows = spsDetail.Tables[TableMultiResourceAssignments.TableName].Select(TableMultiResourceAssignments.ColName_SPS_ID + "=" + spsRow.SPS_ID);
            foreach (DataRow multiResRow in multiResRows)
            {
                DataRow newMultiResRow = newSpsDetail.Tables[TableMultiResourceAssignments.TableName].NewRow();
                newMultiResRow.ItemArray = multiResRow.ItemArray;
                // LoadDataRow with true adds the row and accepts it, so these rows end up
                // Unchanged, unlike the rows added above, which stay Added.
                newSpsDetail.Tables[TableMultiResourceAssignments.TableName].LoadDataRow(newMultiResRow.ItemArray, true);
            }

            return newSpsDetail;
        }


        /// <summary>
        /// Returns the appointment with the same SPS code and modality as the SPS whose start is
        /// nearest to the SPS start, ignoring slots that start before now, or null when none
        /// qualifies. The distance is absolute, e.g. for an SPS at 10:00 a slot at 09:40 (20
        /// minutes) loses to one at 10:15 (15 minutes).
        /// </summary>
        private ScheduleAptItem GetClosestValidApt(List<List<ScheduleAptItem>> validAppiontments, SPSDetail.SPSRow spsRow)
        {
            ScheduleAptItem closestAppt = null;
            var timeDifference = double.MaxValue;

            foreach (List<ScheduleAptItem> validAppts in validAppiontments)
            {
                var validApptsForSps = validAppts.Where(apt => apt.SPS_Code_Key == spsRow.SPS_CODE_KEY && apt.Modality == spsRow.MODALITY_KEY);
                foreach (var apt in validApptsForSps)
                {
                    if (apt.StartTime < DateTime.Now) continue;
                    var val = spsRow.START_DATETIME >= apt.StartTime
                                  ? (spsRow.START_DATETIME - apt.StartTime).TotalMinutes
                                  : (apt.StartTime - spsRow.START_DATETIME).TotalMinutes;
                    // Strict less-than keeps the first slot seen when two are equally near.
                    if (val < timeDifference)
                    {
                        timeDifference = val;
                        closestAppt = apt;
                    }
                }
            }
            return closestAppt;
        }


        /// <summary>
        /// Reports whether any result list holds exactly one slot matching the SPS's code,
        /// modality, duration and start time; a list with zero or several matches is skipped and
        /// the next list is tried. The first accepted slot is recorded in validatedItems and the
        /// scan stops.
        /// </summary>
        private bool isAppointmentFound(List<List<ScheduleAptItem>> validAppiontments, SPSDetail.SPSRow spsRow)
        {
            var isFound = false;
            foreach (List<ScheduleAptItem> validAppts in validAppiontments)
            {
                // Ticks below one second are cut off before comparing, e.g. 10:00:00.750 compares
                // as 10:00:00, so the slot start must equal the SPS start to the second.
                var validApptsForSps = validAppts.Where(apt => apt.SPS_Code_Key == spsRow.SPS_CODE_KEY &&
                                                                new DateTime(apt.StartTime.Ticks - apt.StartTime.Ticks % TimeSpan.TicksPerSecond).Equals(spsRow.START_DATETIME) && apt.Modality == spsRow.MODALITY_KEY
                                                                && apt.Duration == Convert.ToDouble(spsRow.DURATION));


                if (validApptsForSps.Count() == 1)
                {
                    isFound = true;
                    var apt = validApptsForSps.ElementAt(0);
                    // validatedItems and mInsertedStudyList are changed under a lock on the
                    // control, since this method can run on several worker threads.
                    lock (this)
                    {
                        // Any earlier entry for the same SPS_ID is removed first, so
                        // validatedItems holds at most one slot per SPS from this method.
                        foreach (ScheduleAptItem obj in validatedItems)
                        {
                            if (obj.SPS_ID == apt.SPS_ID)
                            {
                                validatedItems.Remove(obj);
                                break;
                            }
                        }
                        validatedItems.Add(apt);
                        // Only threads registered in threadsInsertMultiRes apply resources, and
                        // only once per SPS code key; Invoke runs SetResourcesForValidApt on the
                        // UI thread and waits for it while the lock is still held.
                        if (threadsInsertMultiRes.Contains(Thread.CurrentThread.ManagedThreadId) && !mInsertedStudyList.Contains(apt.SPS_Code_Key))
                        {
                            mInsertedStudyList.Add(apt.SPS_Code_Key);
                            this.Invoke(new SetResourceDelegate(SetResourcesForValidApt), new object[] { apt });

                        }
                    }
                    break;
                }

            }
            return isFound;

        }
        /// <summary>
        /// Must run on the UI thread, as it shows a loading screen and updates rows bound to the
        /// control. PopulateAfterSearch is true only for the duration of the update and is reset,
        /// with the loading screen removed, in the finally block.
        /// </summary>
        private void SetResourcesForValidApt(ScheduleAptItem apt)
        {
            try
            {
                PopulateAfterSearch = true;
                GuiHelper.HideWithLoadingScreen(this);
                // Each key of SelectedResourceAllocation is a primary key of a multi-resource
                // assignment row, and its value is a person key that is converted to a resource id
                // using the row's person reference type.
                foreach (var rowKey in apt.SelectedResourceAllocation.Keys)

                {
                    var rows = mSpsDetail.Tables[TableMultiResourceAssignments.TableName].Select(TableMultiResourceAssignments.ColName_PK + "=" + rowKey);
                    // Keys that match no row, or more than one, are passed over without change.
                    if (rows.Count() == 1)
                    {
                        var resourceTypeKey = (decimal)rows[0][TableMultiResourceAssignments.ColName_PERSON_REFERNCE_TYPE_KEY];
                        var resourceIdKey = convertPersonKeyToResourceID(apt.SelectedResourceAllocation[rowKey], resourceTypeKey);
                        // A row is rewritten only when its resource id is empty or differs from
                        // the converted one, so slots that confirm the current choice leave the
                        // row alone.
                        if (rows[0].IsNull(TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY) ||
                                (decimal)rows[0][TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY] != resourceIdKey)
                        {
                            // The resource id is blanked while the resource filter for this type,
                            // SPS code and modality is reset, and only then is the new id stored;
                            // the SPS code and modality come from the parent SPS row of the
                            // assignment.
                            rows[0][TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY] = DBNull.Value;
                            var parentRow = mSpsDetail.SPS.Select("SPS_ID = " + rows[0][TableMultiResourceAssignments.ColName_SPS_ID]);
                            ResetResourceFilter(resourceTypeKey, (decimal)parentRow[0]["SPS_CODE_KEY"], (decimal)parentRow[0]["MODALITY_KEY"]);
                            rows[0][TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY] = resourceIdKey;
                        }
                    }

                }
            }
            finally
            {
                PopulateAfterSearch = false;
                GuiHelper.RemoveLoadingScreen(this);

            }
        }

        #endregion
    }
}
