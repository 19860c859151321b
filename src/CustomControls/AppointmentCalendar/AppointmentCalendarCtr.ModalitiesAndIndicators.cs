using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule; // for appointment calendar
using log4net;
using System.Data;

using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common.Utils.DataSet;
using Velneto.RISr2.r2Common.Utils.Scheduling;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling;
using ControlIntercept = Velneto.RISr2.r2Common.ControlIntercept;
using Modality = Velneto.RISr2.Datastore.WebReference.Modality;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    using ProcedureCodePicker = Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
    public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
    {
        #region AppointmentCalendar Wrappers
        /// <summary>
        /// Flattens the per-type owner lists into one list ordered by list size, smallest group
        /// first. Types with equal counts come out in an order set by the random suffix, so that
        /// order can change from call to call. The result holds the owners themselves, not the
        /// lists.
        /// </summary>
        private System.Collections.ArrayList Modalites_GetSortedByCount(Hashtable arrayOfOwnersByType)
        {
            //put them in a temp array for sorting
            System.Collections.ArrayList alSorted = new System.Collections.ArrayList();

            Hashtable SortedCollections = new Hashtable();
            //now write the count and the arraylist out to a different hashtable with the key the count of items in the array
            foreach (object cKey in arrayOfOwnersByType.Keys)
            {
                List<Infragistics.Win.UltraWinSchedule.Owner> arrIInfragisticsWinUltraWinScheduleOwners = (List<Infragistics.Win.UltraWinSchedule.Owner>)arrayOfOwnersByType[cKey];

                // The count is padded with zeros to four digits so that ordinal string sorting
                // matches numeric order. For example, 7 becomes "0007" and 12 becomes "0012", so 7
                // sorts before 12. A count of 10000 or more is not padded, and "10000" would then
                // sort before "0007".
                string arrSize = arrIInfragisticsWinUltraWinScheduleOwners.Count.ToString();
                while (arrSize.Length < 4)
                    arrSize = "0" + arrSize;

                //make this key unique
                arrSize = arrSize + " " + Guid.NewGuid().ToString();

                // The GUID suffix keeps two types with the same count from overwriting each other
                // in the hashtable. Because of it, the part after the count adds nothing
                // meaningful to the sort.
                SortedCollections[arrSize] = arrIInfragisticsWinUltraWinScheduleOwners;
            }

            //now build a sorted list of the arraylists to add
            List<string> listOfArraySizes = new List<string>(SortedCollections.Keys.Count);

            //copy them over
            foreach (string arraySizeKey in SortedCollections.Keys)
            {
                listOfArraySizes.Add(arraySizeKey);
            }

            //now sort them
            listOfArraySizes.Sort();

            //now add them back into a sorted arraylist
            foreach (string sortedKey in listOfArraySizes)
            {
                // The sorted keys are looked up again in the same hashtable, so every list found
                // here is one of the lists built in the loop above.
                List<Infragistics.Win.UltraWinSchedule.Owner> arrIInfragisticsWinUltraWinScheduleOwners = (List<Infragistics.Win.UltraWinSchedule.Owner>)SortedCollections[sortedKey];

                alSorted.AddRange(arrIInfragisticsWinUltraWinScheduleOwners);
            }

            return alSorted;
        }

        /// <summary>
        /// Builds a map from modality type code to a list of owners. Only modalities with both
        /// ACTIVE and ALLOW_SCHEDULING set to "Y" are included, and a type with no qualifying rows
        /// gets no entry at all.
        /// </summary>
        private Hashtable Modalities_GetModalitesIndexedByType()
        {
            //map modalites by modality type
            Hashtable indexedByType = new Hashtable();

            Modality modForDataSet = new Modality();
            // The instance created on the line above is used only for its DataSetName. It is then
            // replaced by the cached lookup table that the data store returns.
            modForDataSet = (Modality)RISDataStore.getInstance().getLookupTable(modForDataSet.DataSetName);

            foreach (Modality.MODALITYRow row in modForDataSet.MODALITY.Rows)
            {
                // The comparison is exact and case-sensitive, so any value other than "Y",
                // including "y" and null, excludes the row.
                if (row.ACTIVE == "Y" && row.ALLOW_SCHEDULING == "Y")
                {
                    object modType = (object)row.MODALITY_TYPE_CODE;
                    string rowKey = row.MODALITY_KEY.ToString();
                    string rowCode = row.CODE;


                    if (!indexedByType.Contains(modType))
                        indexedByType[modType] = new List<Infragistics.Win.UltraWinSchedule.Owner>();

                    List<Infragistics.Win.UltraWinSchedule.Owner> ownerInModalityType = (List<Infragistics.Win.UltraWinSchedule.Owner>)indexedByType[modType];
                    // The owner key is the modality key as a string. Other code parses these keys
                    // back into decimals, so the format has to stay numeric.
                    Owner owner = new Owner(row.MODALITY_KEY.ToString());
                    //so first we will add in the code, type, and location
                    string tempDispName = ""; //just used as a placeholder
                    // The tooltip comes back as the return value and the two-line name comes back
                    // through the out parameter.
                    owner.ToolTip = GetModalityDisplayName(row, out tempDispName);


                    //now make the name into a usable form
                    owner.Name = tempDispName;
                    // Tag is used to make it easy to look up owners in the control for doPlaceEvents.
                    owner.Tag = row.MODALITY_TYPE_CODE;

                    // Owners start hidden. Visibility is switched on elsewhere once the modalities
                    // that are valid for the request are known.
                    owner.Visible = false;
                    ownerInModalityType.Add(owner);
                }
            }

            return indexedByType;
        }
        #endregion //AppointmentCalendar Wrappers

        /// <summary>
        /// Creates the formatted display name based on the passed modality display row
        /// </summary>
        /// <param name="mDr">Datarow used to create the display name</param>
        /// <param name="dispName">out return: Formatted display name based on the datarow</param>
        /// <returns>Formatted tooltip name based on the datarow</returns>
        public static string GetModalityDisplayName(Modality.MODALITYRow mDr, out string dispName)
        {
            // The location rows are split into two lines. The first line gets the larger half when
            // the count is odd. For example, 5 locations go 3 and 2, and 1 location goes 1 and 0.
            OrganizationStructure.ORG_STRUCTURERow[] arrOrgDataRows = ModalityLocation.GetOrgDataRows(mDr.ORG_STRUCTURE_KEY);

            //break this display down into two rows without cutting any of the locations off
            int halfWayPoint = (int)Math.Ceiling(((double)arrOrgDataRows.Length) / 2);
            // The same halfway point is reused for both the name and the tooltip, so the two line
            // breaks always fall at the same location.
            int nLoop = 0;

            //format this for a dispname (this will be added as the owner name that shows up in the calendar)
            dispName = mDr.CODE.Trim() + " - " + mDr.MODALITY_TYPE_CODE + "\n";

            nLoop = 0;
            //do the first locations
            for (; nLoop < halfWayPoint; nLoop++)
            {
                // A comma is written before every location except the first on each line, so
                // neither line starts or ends with a separator.
                if (nLoop != 0)
                { //don't add a comma if we are on the first location
                    dispName += ", ";
                }

                dispName += arrOrgDataRows[nLoop].CODE.Trim();
            }
            // The second line break is always added. With zero locations the name ends in two
            // empty lines, and with one location it ends in an empty second line.
            dispName += "\n";

            nLoop = halfWayPoint;
            for (; nLoop < arrOrgDataRows.Length; nLoop++)
            {
                if (nLoop != halfWayPoint)
                { //don't add a comma if we are on the first location
                    dispName += ", ";
                }
                dispName += arrOrgDataRows[nLoop].CODE.Trim();
            }

            //format this for a tooltip (this will be added as the owner tooltoip that shows up in the calendar)
            // In this case, we will format the tooltip nicely
            String tooltip = "Modality: {0}, Type: {1}\nLocation:";

            //translate the tooltip string
            tooltip = ControlIntercept.GUIIntercept.ApplyTranslation(tooltip);

            // The format string is translated before String.Format runs. A translation therefore
            // has to keep the {0} and {1} placeholders, or Format will throw or drop a value.
            tooltip = String.Format(tooltip,
                                    mDr.DESCRIPTION.Trim(),
                                    mDr.MODALITY_TYPE_CODE) + " ";

            nLoop = 0;
            //do the first locations
            for (; nLoop < halfWayPoint; nLoop++)
            {
                if (nLoop != 0)
                { //don't add a comma if we are on the first location
                    tooltip += ", ";
                }

                tooltip += arrOrgDataRows[nLoop].DESCRIPTION.Trim();
            }

            // The spaces indent the second location line so that it lines up under the text after
            // the translated "Location:" label.
            tooltip += "\n               "; //After "Location:"

            nLoop = halfWayPoint;
            for (; nLoop < arrOrgDataRows.Length; nLoop++)
            {
                if (nLoop != halfWayPoint)
                { //don't add a comma if we are on the first location
                    tooltip += ", ";
                }
                tooltip += arrOrgDataRows[nLoop].DESCRIPTION.Trim();
            }

            return tooltip;

        }

        /// <summary>
        /// Clears caches used in availability indicator calculations for this AppCal instance
        /// </summary>
        public void ClearAvailabilityIndicatorsCaches()
        {
            // All three caches have to be cleared together. Their keys do not cover every input,
            // so an entry left over could keep serving stale indicator keys.
            availabilityIndicatorsPerScheduleTemplateAndSchemeKeyCache.Clear();
            availabilityIndicatorsPerModalityAvailabilityExceptionCache.Clear();
            availabilityIndicatorsPerScheduleExceptionCache.Clear();
        }

        #region private methods
        /// <summary>
        /// Goes through each modality in the editable modality tree, finds the
        /// schedule template associated with each modality based on the selected
        /// procedure codes, and builds up a list of all the availability indicators
        /// used within those templates
        /// </summary>
        private void PopulateListOfVisibleAvailabilityIndicators()
        {
            if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug("PopulateListOfVisibleAvailabilityIndicators started");

            // Only populate the visible ones if the configuration setting is enabled
            if (GUIConfiguration.getInstance().FilterAvailabilityIndicators)
            {
                // Clear the old avail indicators
                availabilityIndicators.Clear();

                // Get all the modalitylist currently displayed in the modality tree
                List<decimal> mdlst = GetAllActiveModalitiesFromModalityTree();

                // Nothing we can do if there are no modalities
                if (mdlst.Count == 0)
                {
                    availabilityIndicators.Clear();
                }
                else
                {
                    // The template, modality exception and schedule exception tables are shared
                    // with the procedure code picker and are read here without being copied.
                    ScheduleTemplate tp = ProcedureCodePicker.ProcedureCodePickerCtr.mScheduleTemplate;

                    // We need to figure out which schedule template has been used for each of
                    // the procedure codes/modality combinations so we can get the availability
                    // indictor information. Cache Schedule template/AvailInd because quite a lot of
                    // modalities can share the same template.

                    // v10.0 - create different cache for each group chosen for schedule scoping.
                    decimal userGroupID = -1;

                    // The schedule group comes from the scheduling settings when they exist. Only
                    // when they are null does it fall back to the user's context group.
                    if (SchedulingSettingsState != null)
                    {
                        userGroupID = SchedulingSettingsState.ModalityScheduleGroupKey;
                    }
                    else
                    {
                        if (logAppointmentCalendarlogger.IsErrorEnabled) logAppointmentCalendarlogger.Error("SchedulingSettingsState is null!! ");
                        userGroupID = UserContext.getInstance().ModalityScheduleGroupKey;
                    }

                    //cache the spscode keys for the spsdetail
                    List<decimal> spsDetailSPSCodeKeys = new List<decimal>();

                    // go through each row in the SPS detail table introduced in 10.2 by CR 376
                    foreach (SPSDetail.SPSRow r in mSpsDetail.SPS.Rows)
                    {
                        // Deleted rows are skipped because reading their column values would
                        // throw.
                        if (r.RowState == DataRowState.Deleted)
                            continue;

                        decimal spsKey = r.SPS_CODE_KEY;
                        spsDetailSPSCodeKeys.Add(spsKey);

                        // v10.0 - for schedule scoping
                        IEnumerable<ModalityScheduleGroup.MODALITY_SCHEDULERow> scopedRows =
                            from row in mMsg.MODALITY_SCHEDULE.Cast<ModalityScheduleGroup.MODALITY_SCHEDULERow>()
                            where row.SPS_CODE_KEY == spsKey && row.MODALITY_SCHEDULE_GROUP_KEY == userGroupID select row;

                        foreach (ModalityScheduleGroup.MODALITY_SCHEDULERow sRow in scopedRows)
                        {
                            if (!mdlst.Contains(sRow.MODALITY_KEY))
                                continue;

                            // use schedule template version pkey to query schedule template item
                            var scheduleTemplateKey = sRow.SCHEDULE_TEMPLATE_KEY;
                            // The cache key pairs the template with the patient schedule scheme.
                            // The same template under a different scheme can give a different set
                            // of indicators.
                            var cacheKey = $"{scheduleTemplateKey}|{mPatientScheduleSchemaKey}";

                            if (!availabilityIndicatorsPerScheduleTemplateAndSchemeKeyCache.Keys.Contains(cacheKey))
                            {
                                var vesrionKeys = tp.SCHEDULE_TEMPLATE_VERSION
                                    .Cast<ScheduleTemplate.SCHEDULE_TEMPLATE_VERSIONRow>()
                                    .Where(version =>
                                        version.SCHEDULE_TEMPLATE_KEY == scheduleTemplateKey)
                                    .Select(version => version.SCHEDULE_TEMPLATE_VERSION_KEY)
                                    .ToList();
                                // Collects the distinct indicator keys across all versions of the
                                // template. When the scheme key is decimal.MinValue, items for
                                // every scheme are included.
                                availabilityIndicatorsPerScheduleTemplateAndSchemeKeyCache[cacheKey] = tp.SCHEDULE_TEMPLATE_ITEM
                                    .Cast<ScheduleTemplate.SCHEDULE_TEMPLATE_ITEMRow>()
                                    .Where(stiRow =>
                                        vesrionKeys.Contains(stiRow.SCHEDULE_TEMPLATE_VERSION_KEY)
                                        && (mPatientScheduleSchemaKey == decimal.MinValue || stiRow.SCHEDULE_SCHEME_KEY == mPatientScheduleSchemaKey))
                                    .Select(stiRow => stiRow.AVAILABILITY_INDICATOR_KEY).Distinct().ToList();
                            }

                            // This list can repeat keys across templates. Duplicates are removed
                            // after all the sources have been added.
                            availabilityIndicators.AddRange(availabilityIndicatorsPerScheduleTemplateAndSchemeKeyCache[cacheKey]);
                        }
                    }

                    #region 			MODALITY_AVAILABLE_EXCEPTION

                    foreach (var modalityKey in mdlst)
                    {
                        // This check always passes, because the loop walks the same list it tests.
                        if (!mdlst.Contains(modalityKey))
                            continue;

                        #region			MODALITY_AVAILABLE_EXCEPTION

                        // DateTime.Today is part of the key, so entries from an earlier day are
                        // never hit again and the list is rebuilt after midnight.
                        var cacheKey = $"{modalityKey}|{DateTime.Today}";
                        if (!availabilityIndicatorsPerModalityAvailabilityExceptionCache.Keys.Contains(cacheKey))
                        {
                            // An exception counts when either its start date or its end date is
                            // today or later, so ongoing and future exceptions are both included.
                            availabilityIndicatorsPerModalityAvailabilityExceptionCache[cacheKey] = ProcedureCodePicker.ProcedureCodePickerCtr.mModality.MODALITY_AVAILABLE_EXCEPTION
                                .Cast<Modality.MODALITY_AVAILABLE_EXCEPTIONRow>()
                                .Where(
                                    exception =>
                                        exception.MODALITY_KEY == modalityKey
                                        && (exception.FROM_DATE >= DateTime.Today
                                        || exception.TO_DATE >= DateTime.Today))
                                .Select(exception => exception.AVAILABILITY_INDICATOR_KEY)
                                .Distinct()
                                .ToList();
                        }

                        availabilityIndicators.AddRange(availabilityIndicatorsPerModalityAvailabilityExceptionCache[cacheKey]);

                        #endregion			MODALITY_AVAILABLE_EXCEPTION

                        #region			SCHEDULE_EXCEPTION

                        foreach (var spsCodeKey in spsDetailSPSCodeKeys)
                        {
                            // This key uses the schedule group chosen above. The query below
                            // filters by that same group.
                            cacheKey = $"{modalityKey}|{DateTime.Today}|{spsCodeKey}|{mPatientScheduleSchemaKey}|{userGroupID}";
                            if (!availabilityIndicatorsPerScheduleExceptionCache.ContainsKey(cacheKey))
                            {
                                // This query is deferred, so it is evaluated again for every item
                                // row tested in the Contains call below.
                                var scheduleExceptions =
                                    ProcedureCodePicker.ProcedureCodePickerCtr.mScheduleException.SCHEDULE_EXCEPTION
                                    .Cast<ScheduleException.SCHEDULE_EXCEPTIONRow>()
                                    .Where(row =>
                                        row.MODALITY == modalityKey &&
                                        row.SPS_CODE_KEY == spsCodeKey &&
                                        (mPatientScheduleSchemaKey == decimal.MinValue || row.SCHEDULE_SCHEME_KEY == mPatientScheduleSchemaKey) &&
                                        row.SCHEDULE_GROUP_KEY == userGroupID &&
                                        row.EXCEPTION_DATE >= DateTime.Today)
                                    .Select(row => row.SCHEDULE_EXCEPTION_KEY);

                                // Maps the matching schedule exceptions to the distinct indicator
                                // keys of their items.
                                availabilityIndicatorsPerScheduleExceptionCache[cacheKey] =
                                 ProcedureCodePicker.ProcedureCodePickerCtr.mScheduleException.SCHEDULE_EXCEPTION_ITEM
                                    .Cast<ScheduleException.SCHEDULE_EXCEPTION_ITEMRow>()
                                    .Where(itemRow =>
                                        scheduleExceptions.Contains(itemRow.SCHEDULE_EXCEPTION_KEY))
                                    .Select(itemRow => itemRow.AVAILABILITY_INDICATOR_KEY)
                                    .Distinct()
                                    .ToList();
                            }

                            availabilityIndicators.AddRange(availabilityIndicatorsPerScheduleExceptionCache[cacheKey]);
                        }

                        #endregion			SCHEDULE_EXCEPTION
                    }

                    #endregion 			END MODALITY_AVAILABLE_EXCEPTION

                    // Always show more "special" avail indicators
                    availabilityIndicators.Add((decimal)GUIConfiguration.getInstance().DefUnAvailIndKey); // CR 573 - SIR 22100
                    // The default unavailable, closed, available and holiday indicators are always
                    // shown, whatever the templates and exceptions contain.
                    availabilityIndicators.Add((decimal)GUIConfiguration.getInstance().DefClosedIndKey); // CR 573 - SIR 22100
                    availabilityIndicators.Add((decimal)GUIConfiguration.getInstance().DefAvailIndKey); // CR 573 - SIR 22100
                    availabilityIndicators.Add((decimal)GUIConfiguration.getInstance().DefHolidayIndKey); // CR 573 - SIR 22100 //v7.8 - 26307

                    // This would remove duplicates
                    availabilityIndicators = availabilityIndicators.Distinct().ToList();

                    if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug($"PopulateListOfVisibleAvailabilityIndicators visible avaialbility indicator keys are: {string.Join(", ", availabilityIndicators)}");
                }

                // Visibility is applied and the legend is reset even when there are no modalities,
                // so stale indicators are hidden in that case too.
                SetAvailabilityIndicatorsVisibility();

                // update the legend
                legendCtr1.reset_Legend(availabilityIndicators);

                if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug("PopulateListOfVisibleAvailabilityIndicators finished");
            }
            else
            {
                if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug("PopulateListOfVisibleAvailabilityIndicators HideAvialbiliyIndicators");
            }
        }

        /// <summary>
        /// returns a list of AEs given SPS details, and protocol
        /// </summary>
        private List<string> Modalities_getListOfValidModalities()
        {
            // The protocol dataset is optional. When it is missing, every SPS row is treated as
            // having no protocol.
            DataWindow mDataWindow = ControlHelper.FindParentDataWindow(this);

            //procotol info
            DataSet tempDataSet = (DataSet)mDataWindow.GetDataSet("ProtocolDetail");
            ProtocolDetail mProtocolDataSet = tempDataSet as ProtocolDetail;

            mMsg = ProcedureCodePicker.ProcedureCodePickerCtr.mModalityScheduleGroup;
            Modality mModality = ProcedureCodePicker.ProcedureCodePickerCtr.mModality;
            // Starts as true and is set to false when any SPS row has no items, or has only the
            // placeholder procedure code item.
            bool bHasASPHM = true;

            // go through each row in the SPS detail table
            //now represented as data rows in CR 376

            #region v10.1 - V0036798 - Prepare Protocol and OrgStructure from each row in SPS detail table
            List<SPSProtocolData> spsProtocolDataList = new List<SPSProtocolData>();
            #endregion // v10.1 - V0036798 - Prepare Protocol and OrgStructure from each row in SPS detail table

            // When more than one row lacks items, these keep only the last such row.
            decimal spsCodeKeyWithoutASPHM = decimal.MinValue;
            decimal spsHMNumberWithoutASPHM = decimal.MinValue;
            // Builds one protocol entry for each live SPS row, in row order, so that index i below
            // matches the rows.
            foreach (SPSDetail.SPSRow r in mSpsDetail.SPS.Rows)
            {
                if (r.RowState == DataRowState.Deleted)
                    continue;

                #region v10.1 - V0036798 - Prepare Protocol and OrgStructure from each row in SPS detail table
                if (mProtocolDataSet != null && !r.IsPROTOCOL_KEYNull())
                    spsProtocolDataList.Add(new SPSProtocolData(r.SPS_CODE_KEY.ToString(), r.PROTOCOL_KEY, ProtocolHelper.GetOrgStructure(mProtocolDataSet, r.SPS_ID)));
                else
                    spsProtocolDataList.Add(new SPSProtocolData(r.SPS_CODE_KEY.ToString(), null, null));
                #endregion // v10.1 - V0036798 - Prepare Protocol and OrgStructure from each row in SPS detail table

                SPSDetail.SPS_ITEMRow[] sSPSItem = r.GetSPS_ITEMRows();

                //the presence of an ASPHM means don't bother 
                //    for order items as there may have been a procedure code added at the protocol level 
                if (sSPSItem == null || sSPSItem.Length == 0 || // OR the SPS item is a multipdRow used Phantom procedure code
                    (sSPSItem.Length == 1 &&
                     (decimal)sSPSItem[0][DSDetails.SPSDetail.SPS_ITEM.PROCEDURE_CODE_KEYColumn.ColumnName] ==
                     999999999))
                {
                    // 999999999 is compared as a literal here and again further down this method.
                    bHasASPHM = false;
                    // BZ 16019 - we should display the correct error message.
                    spsCodeKeyWithoutASPHM = r.SPS_CODE_KEY; // save away
                    spsHMNumberWithoutASPHM = r.SPS_ID;
                }
            }

            // v10.0 - for schedule scoping
            decimal userGroupID = -1;

            if (SchedulingSettingsState != null)
            {
                userGroupID = SchedulingSettingsState.ModalityScheduleGroupKey;
            }
            else
            {
                if (logAppointmentCalendarlogger.IsErrorEnabled) logAppointmentCalendarlogger.Error("SchedulingSettingsState is null!! ");
                userGroupID = UserContext.getInstance().ModalityScheduleGroupKey;
            }

            // The message is reset first, so that an empty string after a call means no
            // configuration problem was found.
            mStrSPSCodeDescMissingModalityConfiguration = "";

            List<string> strValidModalities = new List<string>();
            for (int i = 0; i < spsProtocolDataList.Count; i++)
            {
                string spsCodeKey = spsProtocolDataList[i].SpsCodeKey;

                //multiple code due to possible order items (at the protocol level)
                List<decimal> protocolOrgStructure = null;

                bool hasValidModality = false;
                // This filter string is built from a decimal key that was turned into text, so it
                // relies on that text being numeric.
                foreach (ModalityScheduleGroup.MODALITY_SCHEDULERow ThisMSRow
                         in mMsg.MODALITY_SCHEDULE.Select(DSDetails.SPSCodes.SPS_CODE.SPS_CODE_KEYColumn.ColumnName + " = " + spsCodeKey))
                {
                    #region v10.0 - for schedule scoping
                    // Only want the rows in the DB table that matches our schedule group key (v10.0)
                    if (ThisMSRow.MODALITY_SCHEDULE_GROUP_KEY != userGroupID)
                        continue;
                    #endregion // v10.0 - for schedule scoping

                    Modality.MODALITYRow mModalityRow =
                        mModality.MODALITY.FindByMODALITY_KEY(
                            (decimal)ThisMSRow[mModality.MODALITY.MODALITY_KEYColumn.ColumnName]);

                    #region v10.1 - V0036798 - Get Protocol rules for this SPS detail table 
                    //If current section has protocol and orgstructure
                    //Then get this org structure modality keys of each story 
                    SPSProtocolData currentSPSProtocolData = spsProtocolDataList[i];
                    // Protocol filtering applies only when both the protocol key and its org
                    // structure are present. Without them, every modality in the group passes this
                    // step.
                    if (currentSPSProtocolData.ProtocolKey != null && currentSPSProtocolData.OrgStructure != null)
                    {
                        protocolOrgStructure = ProtocolHelper.GetProtocolChildAndParentOrgStructures((decimal)currentSPSProtocolData.OrgStructure);

                        //Get Modality's Org Structure Key from modality key of ThisMSRow (Modality Schedule Group)
                        decimal modalityOrgStructureKey = OrganizationStructureHelper.GetOrgStructureByModalityKey(mModalityRow.MODALITY_KEY);

                        //If the modality's org structure key isn't present in the protocol org structure key
                        //then ignore this protocol and get the available modalities
                        if (!protocolOrgStructure.Contains(modalityOrgStructureKey))
                            continue;
                    }
                    #endregion  // v10.1 - V0036798 - Get Protocol rules for this SPS detail table 

                    #region v10.0 - for schedule scoping
                    // See if the modality in this row matches our scope grouping
                    if (SchedulingSettingsState != null && !SchedulingSettingsState.IsValidModality(mModalityRow.MODALITY_KEY))
                        continue;
                    #endregion // v10.0 - for schedule scoping

                    //remove these comma insidtions as apparently people delete mods alot
                    if (mModalityRow.ACTIVE == "Y"
                        && mModalityRow.ALLOW_SCHEDULING == "Y"
                        && (mModalityRow.IsCLOSE_DATENull() || mModalityRow.CLOSE_DATE.CompareTo(DateTime.Now) > 0))
                    {
                        // WIP Plugin use code from 10.2 SP1 24770, not from EF 20392, use the one closed in 10.2 SP1 newer
                        hasValidModality = true;
                        // Duplicates are skipped so that a modality shared by several SPS codes is
                        // listed once.
                        if (!strValidModalities.Contains(ThisMSRow.MODALITY_KEY.ToString()))
                        {
                            strValidModalities.Add(ThisMSRow.MODALITY_KEY.ToString());
                        }
                    }
                }

                // When we got nothing for at least one of the SPS codes - this means we simply have nothing to offer !!
                if (!hasValidModality)
                {
                    // Find offending SPS Description
                    if (ProcedureCodePicker.ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(decimal.Parse(spsCodeKey)) == null)
                    {
                        // With an unknown SPS code the message stays empty, and the loop stops
                        // after clearing the list.
                        mStrSPSCodeDescMissingModalityConfiguration = "";
                    }
                    else
                    {
                        mStrSPSCodeDescMissingModalityConfiguration =
                            ProcedureCodePicker.ProcedureCodePickerCtr.mSpCodes.SPS_CODE
                                .FindBySPS_CODE_KEY(decimal.Parse(spsCodeKey)).DESCRIPTION;
                        // A single SPS code with no usable modality makes the whole result empty.
                        // The message names that code's description.
                        return new List<string>();
                    }

                    // make sure that we return something like empty list !!
                    strValidModalities.Clear();
                    // Any modalities already collected for earlier codes are dropped before
                    // stopping.
                    break;
                }
            }

            string sProcedureDescription = "";
            if (!bHasASPHM &&
                GUIConfiguration.getInstance().ProcedureCodeLevelAtSchedule == //BZ13140
                SystemConfiguration.ProcedureCodeLevel.ORDER_ITEM && // from handshake
                !SPSDetail.SPS_ITEMDataTable.InNewRowCode) // case of new order without order items, keep ASPHM and do not give error
            {
                #region v10.1 - V0036798 - Get procedure description from SPS detail datarow 
                //Get the SPS code and description based on the missing ASPHM entry
                SPSCodes.SPS_CODERow spsCodes =
                    ProcedureCodePicker.ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(
                        spsCodeKeyWithoutASPHM);
                if (spsCodes != null)
                {
                    sProcedureDescription = spsCodes.DESCRIPTION;
                    // Char 5 is put in front of the message text. Whoever reads this message
                    // relies on that prefix.
                    mStrSPSCodeDescMissingModalityConfiguration = (char)5 + string.Format(
                        ControlIntercept.GUIIntercept.ApplyTranslation("Procedure codes must be assigned for '{0}'."),
                        sProcedureDescription);
                    return new List<string>();
                }
                #endregion // v10.1 - V0036798 - Get procedure description from SPS detail datarow 
            }

            // The try/catch swallows any lookup failure, so this step can only ever set a message
            // or leave the result unchanged.
            if (spsCodeKeyWithoutASPHM == 999999999)
            {
                try
                {
                    DataRow[] rows =
                        mSpsDetail.Tables[DataWindowBase.CustomDataSet.TableSPSSummary.TableName].Select(
                            DataWindowBase.CustomDataSet.TableSPSSummary.ColName_SPS_ID +
                            " = " + spsHMNumberWithoutASPHM);
                    if (rows.Length > 0)
                    {
                        sProcedureDescription = rows[0][DataWindowBase.CustomDataSet.TableSPSSummary.ColName_RequestOrSeriesDesc].ToString().Trim();
                        if (sProcedureDescription.Length > 0)
                        {
                            mStrSPSCodeDescMissingModalityConfiguration = (char)5 + string.Format(
                                ControlIntercept.GUIIntercept.ApplyTranslation(
                                    "Study code must be assigned for '{0}'."), sProcedureDescription);
                            return new List<string>();
                        }
                    }
                }
                catch { }
            }

            // The list holds modality keys as decimal strings in the order they were first found.
            return strValidModalities;
        }
        /// <summary>
        /// Parses the string keys back into decimals. This relies on them having been produced by
        /// decimal.ToString under the same culture.
        /// </summary>
        private List<decimal> Modalities_getListOfValidModalityDecimals()
        {
            List<string> strModalityList = Modalities_getListOfValidModalities();
            List<decimal> decModalityList = new List<decimal>();
            foreach (string strModality in strModalityList)
                decModalityList.Add(Decimal.Parse(strModality));
            return decModalityList;
        }
        #endregion  //private
    }
}
