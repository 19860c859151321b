/*
 * Works out when the resources needed for a modality's procedures are free on a given day, so the
 * appointment calendar can mark times as available or blocked. Exception spans for a modality or a
 * resource are loaded into per-key DateSpan lists. ResourceAvailable asks
 * GetIntersectionOfResourcesAvailablity for the day's spans and checks whether a given time falls
 * inside one. That method intersects availability across each SPS row's resource assignments, then
 * merges the results per SPS code key. Group results and person-key lists are cached in
 * dictionaries under locks, and InitMultiResAvailabilityDictionary empties those caches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;

using Velneto.RISr2.Datastore.WebReference;
using static Velneto.RISr2.Datastore.WebReference.PersonResource;
using Scheduling.DataModel.SearchDM;
using static Velneto.RISr2.Datastore.WebReference.SPSDetail;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using SerializationTools;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Lib.util;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinTabControl;
using Velneto.RISr2.Lib;
using static Velneto.RISr2.Datastore.WebReference.ResourceAvailableException;
using static Velneto.RISr2.Datastore.WebReference.Modality;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using Velneto.RISr2.UI.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
    {
        #region Private methods and handlers

        /// <summary>
        /// PopulateListOfAvailabilityExceptions
        /// </summary>
        private void PopulateListOfAvailabilityExceptions(string modalityKey)
        {
            // A null or empty key, or a missing dictionary, leaves everything unchanged.
            if (modalityKey != null && modalityKey != "" && mAvailabilityExceptionsByModality != null)
            {
                try
                {
                    // The entry is replaced rather than appended to, so calling this again for the
                    // same modality rebuilds its list from scratch.
                    mAvailabilityExceptionsByModality[modalityKey] = new List<DateSpan>();
                    List<DateSpan> listOfDateSpan = mAvailabilityExceptionsByModality[modalityKey];

                    // Obtain a list of dates to blackout
                    DataRow[] rows = ProcedureCodePickerCtr.mModality.MODALITY_AVAILABLE_EXCEPTION.Select(ProcedureCodePickerCtr.mModality.MODALITY_AVAILABLE_EXCEPTION.MODALITY_KEYColumn.ColumnName + " = " + modalityKey, ProcedureCodePickerCtr.mModality.MODALITY_AVAILABLE_EXCEPTION.MODALITY_AVAIL_EXCEPTION_KEYColumn.ColumnName + " DESC");
                    // Rows arrive ordered by exception key, descending, and the list is not
                    // re-sorted afterwards, unlike the resource version below.
                    foreach (DataRow row in rows)
                    {
                        MODALITY_AVAILABLE_EXCEPTIONRow modalityException = (MODALITY_AVAILABLE_EXCEPTIONRow)row;

                        DateSpan date = new DateSpan(modalityException.FROM_DATE, modalityException.TO_DATE);
                        // Here Tag holds a display Color, whereas the resource exception spans
                        // store the raw indicator key.
                        Color tagColor = GetColorByIndicatorKey(modalityException.AVAILABILITY_INDICATOR_KEY);
                        date.Tag = tagColor;
                        date.Description =
                            UtilsLib.GetModalityAvailabilityExceptionString(
                                modalityException,
                                ProcedureCodePickerCtr.mModality,
                                ProcedureCodePickerCtr.mPersonResource,
                                ProcedureCodePickerCtr.mAvailabilityIndicator);

                        listOfDateSpan.Add(date);
                    }
                }
                catch
                {
                    // On any exception the key is written to debug output, and the spans added
                    // before the failure stay in the dictionary.
                    if (modalityKey != null)
                    {
                        VSDebug.WriteLine(modalityKey);
                    }
                    else
                    {
                        VSDebug.WriteLine("modalityKey is null");
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the exception spans for one person key, tagging each with its availability
        /// indicator key, and sorts them with DateSpan's own ordering.
        /// </summary>
        private void PopulateListOfResourceAvailabilityExceptions(Decimal resourceKey)
        {
            mAvailabilityExceptionsByResource[resourceKey] = new List<DateSpan>();
            List<DateSpan> listOfDateSpan = mAvailabilityExceptionsByResource[resourceKey];

            // Obtain a list of dates to blackout
            DataRow[] rows = ProcedureCodePickerCtr.mResourceAvailabilityException.RESOURCE_AVAILABLE_EXCEPTION.Select(ProcedureCodePickerCtr.mResourceAvailabilityException.RESOURCE_AVAILABLE_EXCEPTION.PERSON_KEYColumn.ColumnName + " = " + resourceKey);

            foreach (DataRow row in rows)
            {
                RESOURCE_AVAILABLE_EXCEPTIONRow resourceException = (RESOURCE_AVAILABLE_EXCEPTIONRow)row;

                DateSpan date = new DateSpan(resourceException.FROM_DATE, resourceException.TO_DATE);
                date.Tag = resourceException.AVAILABILITY_INDICATOR_KEY;

                listOfDateSpan.Add(date);
            }

            listOfDateSpan.Sort();

        }

        /// <summary>
        /// Passes -1 as the code key, which makes the lookup take the union over every SPS code key
        /// of the modality.
        /// </summary>
        private bool ResourceAvailable(DateTime timeOfDay, ref DateTime minEndOfColor, Decimal modalityKey)
        {

            return ResourceAvailable(timeOfDay, ref minEndOfColor, modalityKey, -1);
        }

        /// <summary>
        /// Returns whether timeOfDay lies in one of the day's available spans and narrows
        /// minEndOfColor to where the current stretch ends. Spans are scanned in list order, so an
        /// earlier-starting span must come first. For example, with spans 08:00-12:00 and
        /// 13:00-17:00: at 09:00 the result is true and minEndOfColor drops to 12:00; at 12:30 the
        /// second span starts later, so minEndOfColor becomes 13:00 and the result is false.
        /// </summary>
        private bool ResourceAvailable(DateTime timeOfDay, ref DateTime minEndOfColor, Decimal modalityKey, Decimal spsCodeKey)
        {
            bool result = true;
            List<DateSpan> intersectionOfAvailability = GetIntersectionOfResourcesAvailablity(timeOfDay,modalityKey, spsCodeKey);
            if (intersectionOfAvailability.Count == 0)
            {
                // With no spans at all, the rest of the day is unavailable, so the stretch runs to
                // 23:59:59.
                minEndOfColor = new DateTime(timeOfDay.Year, timeOfDay.Month, timeOfDay.Day, 23, 59, 59);
                return false;
            }
            foreach (DateSpan span in intersectionOfAvailability)
            {
                if (span.Start.CompareTo(timeOfDay) > 0)
                {
                    minEndOfColor = span.Start;
                    return false;
                }
                else if ((span.Start.CompareTo(timeOfDay) <= 0) && (span.End.CompareTo(timeOfDay) > 0))
                {
                    if (minEndOfColor.CompareTo(span.End) > 0)
                    {
                        minEndOfColor = span.End;
                    }
                    return true;
                }
                else if ((span.Start.CompareTo(timeOfDay) <= 0) && (span.End.CompareTo(timeOfDay) == 0))
                {
                    // A time exactly at a span's end still counts as available. The one-minute
                    // margin means a minEndOfColor of 12:00 is left as it is for a span ending at
                    // 12:00.
                    if (minEndOfColor.AddMinutes(-1).CompareTo(span.End) > 0)
                    {
                        minEndOfColor = span.End;
                    }
                    return true;
                }
            }
            // The time is past every span, so the result is unavailable and minEndOfColor keeps
            // the value the caller passed in.
            result = false;
            return result;
        }

        /// <summary>
        /// initialize multiResource availablity dictionary
        /// </summary>
        public void InitMultiResAvailabilityDictionary()
        {
            // Fresh dictionaries discard every cached intersection and person list, and the
            // DataView fields are cleared so they are rebuilt on next use.
            mResourcesIntersectionAvailabilities = new Dictionary<string, List<DateSpan>>();
            mPersonsForSPSAndLocation = new Dictionary<string, string>();
            mPersonCacheByCodeAndLocation = new Dictionary<string, string>();
            personKeysForResourceRole = new Dictionary<string, List<decimal>>();
            dvTemplateVersionItemForModalities = null;
            dvTemplateVersionItemForResources = null;
            dvResourceScheduleForResourcesToDelete = null;
        }

        public void ClearTimeSlotCache()
        {
            // Only disposes the existing creation filter; the filter reference itself is left in
            // place.
            if (calTimeSlots.CreationFilter != null)
            {
                ((IDisposable)calTimeSlots.CreationFilter).Dispose();
            }
        }

        /// <summary>
        /// For each SPS whose code belongs to one of the modality's studies, the spans from its
        /// assignment rows are intersected into a journal. Each journal is stored per code key, and
        /// the result is either the union over all codes (key -1) or the entry for one code.
        /// </summary>
        private List<DateSpan> GetIntersectionOfResourcesAvailablity(DateTime timeOfDay, Decimal modalityKey, Decimal oneToNSpsCodeKey)
        {

            Dictionary<decimal, Dictionary<decimal, List<DateSpan>>> modalityAvailableMapping = new Dictionary<decimal, Dictionary<decimal, List<DateSpan>>>();
            List<DateSpan> availability = null;
            SPSDetail.SPS_PERSON_REFERENCERow[] spsPersonRefs = (SPSDetail.SPS_PERSON_REFERENCERow[])mSpsDetail.SPS_PERSON_REFERENCE.Select();

            // The booking summary is loaded once per date, and only when the SPS has more than one
            // person reference. It is built from the distinct converted resource IDs, skipping
            // rows whose resource ID or reference type is null.
            if (spsPersonRefs.Length > 1 && !ResourceSignatureSummary.ContainsKey(timeOfDay.Date))
            {
                List<Decimal> resIds = new List<Decimal>();
                foreach (SPSDetail.SPS_PERSON_REFERENCERow spsRow in spsPersonRefs)
                {
                    if (spsRow.IsNull(TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY)||spsRow.IsNull(TableMultiResourceAssignments.ColName_PERSON_REFERNCE_TYPE_KEY))
                    {
                        continue;
                    }
                    ConvertResourceIDKeytoPersonKey cv = new ConvertResourceIDKeytoPersonKey();
                    decimal resId = (decimal)cv.Convert(spsRow.RESOURCE_ID_KEY);
                    if (!resIds.Contains(resId))
                    {
                        resIds.Add(resId);
                    }

                }
                // The whole summary is replaced by the one for this date.
                ResourceSignatureSummary = Velneto.RISr2.Datastore.RISDataStore.getInstance().LoadResourceBookingSummary(timeOfDay.Date, 0, resIds);

            }

            List<KeyValuePair> studies = GetStudiesForModality(modalityKey);
            decimal? location = GetLocationForModality(modalityKey);
            List<Decimal> studyKeys = studies.Select(kvp => (decimal)kvp.Key).ToList<Decimal>();
            // A modality with no study keys makes the IN filter below unnecessary.
            if (studyKeys.Count() == 0)
            {
                // A modality with no studies returns an empty list.
                return new List<DateSpan>();
            }
          
            DataRow[] rowsSPS = mSpsDetail.SPS.Select(mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " IN " +getSpsCodeList(studyKeys));

            foreach (SPSDetail.SPSRow spsRow in rowsSPS)
            {
                // Null means no assignment row of this SPS has contributed yet; the first
                // contribution is taken as is, and later ones are intersected with it.
                List<DateSpan> journal = null;
                //find row in multiResAssignmentsTable
                DataRow[] rows = mSpsDetail.Tables[TableMultiResourceAssignments.TableName].Select(TableMultiResourceAssignments.ColName_SPS_ID + "=" + spsRow.SPS_ID);

                foreach (DataRow row in rows)
                {
           
                    // Rows with no specific resource, or with a Multiple or All selection, are
                    // resolved as a group of candidate people. Every other row names one resource.
                    if ((row.IsNull(TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY)) || (row.IsNull(TableMultiResourceAssignments.ColName_PERSON_REFERNCE_TYPE_KEY)) || ((string)row[TableMultiResourceAssignments.ColName_SELECTION_TEXT] == ResourceSelectionType.Multiple.ToString()) || ((string)row[TableMultiResourceAssignments.ColName_SELECTION_TEXT] == ResourceSelectionType.All.ToString()))
                    {
                        //Subset and Any selection
                        if (!row.IsNull(TableMultiResourceAssignments.ColName_PERSON_REFERNCE_TYPE_KEY))
                        {
                            decimal personReference = (decimal)row[TableMultiResourceAssignments.ColName_PERSON_REFERNCE_TYPE_KEY];
                            // The SPS row is looked up again by SPS_ID to read its code key.
                            DataRow[] spsRows = ((SPSDetail.SPSDataTable)mSpsDetail.SPS).Select(mSpsDetail.SPS.SPS_IDColumn.ColumnName + "=" + row[TableMultiResourceAssignments.ColName_SPS_ID]);
                            if (spsRows.Count() > 0)
                            {
                                decimal spsCodeKey = ((SPSDetail.SPSRow)spsRows[0]).SPS_CODE_KEY;
                                String personKeys = (string)row[TableMultiResourceAssignments.ColName_PERSON_KEYS_IN_GROUP];
                                if (personKeys.EndsWith(","))
                                {
                                    personKeys = personKeys.Substring(0, personKeys.Length - 1);
                                }
                                String []personKeyArr = personKeys.Split(',');
                                // Sorting makes the cache key independent of order, so "5,12," and
                                // "12,5," both become {12,5}.
                                Array.Sort(personKeyArr);
                                List<DateSpan> intersection = new List<DateSpan>();
                                MODALITYRow modal = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(modalityKey);
                                string locationStr = string.Empty;
                                if (!modal.IsRESOURCE_LOCATION_KEYNull())
                                {
                                    locationStr = ", " + modal.RESOURCE_LOCATION_KEY.ToString();
                                }
                                // The cache key combines the date, reference type, code key,
                                // selection text, sorted person keys and, when present, the
                                // modality's location. Any difference in these gives a separate
                                // cache entry.
                                string strUniqueKey = timeOfDay.Date.ToString() + (personReference).ToString() + "," + spsCodeKey.ToString() + "," + (string)row[TableMultiResourceAssignments.ColName_SELECTION_TEXT] + ",{" + String.Join(",", personKeyArr) + "}" + locationStr;
                                // Lookup and insert happen under one lock, so two callers cannot
                                // add the same key twice.
                                lock (lockObject)
                                {
                                    if (mResourcesIntersectionAvailabilities.ContainsKey(strUniqueKey))
                                    {
                                        intersection = mResourcesIntersectionAvailabilities[strUniqueKey];
                                    }
                                    else
                                    {                                   

                                        RESOURCE_IDRow[] pickSubset = GetAvailableResourceSubset(personReference, spsCodeKey, row, modalityKey);
                                        // With no subset, nothing is cached and intersection stays
                                        // an empty list, which is recomputed on the next call.
                                        if (pickSubset != null)
                                        {
                                            intersection = GetSubsetAvailTime(pickSubset, spsCodeKey, timeOfDay.Date, location);
                                            mResourcesIntersectionAvailabilities.Add(strUniqueKey, intersection);
                                        }
                                    }
                                }
                                //Intersect with journal
                                if (journal == null)
                                {
                                    journal = intersection;
                                }
                                else
                                {
                                    journal = Intersect(journal, intersection);
                                }
        

                            }
                        }
                     
                    }
                    else
                    {
                        // The resource ID key is converted to a person key before the availability
                        // and exception lookups.
                        ConvertResourceIDKeytoPersonKey cv = new ConvertResourceIDKeytoPersonKey();
                        Decimal resourceId = (decimal)cv.Convert((decimal)row[TableMultiResourceAssignments.ColName_RESOURCE_ID_KEY]);
                        if (spsRow.RowState == DataRowState.Deleted)
                        {
                            continue;
                        }

                        List<DateSpan> resourceAvailability = new List<DateSpan>();
                        MODALITYRow modRow = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(modalityKey);
                        // With a location, a resource counts only if it appears in the person list
                        // for this code and location. That list is cached under "code|location".
                        if (!modRow.IsRESOURCE_LOCATION_KEYNull())
                        {
                            string personKeys = string.Empty;
                            lock (lockObjPersonsForSPSAndLocation)
                            {
                                if (mPersonsForSPSAndLocation.ContainsKey(spsRow.SPS_CODE_KEY.ToString() + "|" + modRow.RESOURCE_LOCATION_KEY.ToString()))
                                {
                                    personKeys = mPersonsForSPSAndLocation[spsRow.SPS_CODE_KEY.ToString() + "|" + modRow.RESOURCE_LOCATION_KEY.ToString()];
                                }
                                else
                                {
                                    personKeys = getPersonKeyListForSPSAndLocation(spsRow.SPS_CODE_KEY, modRow.RESOURCE_LOCATION_KEY);
                                    mPersonsForSPSAndLocation.Add(spsRow.SPS_CODE_KEY.ToString() + "|" + modRow.RESOURCE_LOCATION_KEY.ToString(), personKeys);
                                }
                            }
                            // The first and last characters are dropped before splitting; the same
                            // kind of list goes after IN in GetAvailableResourceSubset. For
                            // example, "(4,9)" becomes ["4","9"]. A resource not in the list
                            // leaves resourceAvailability empty.
                            String[] personkeyArr = personKeys.Substring(1, personKeys.Length - 2).Split(',');
                            if (personkeyArr.Contains(resourceId.ToString()))
                            {
                                resourceAvailability = GetResourceAvailable(resourceId, spsRow.SPS_CODE_KEY, timeOfDay.Date, modRow.RESOURCE_LOCATION_KEY);
                            }
                        }
                        else
                        {
                            // Without a location on the modality, availability is fetched with a
                            // null location.
                            resourceAvailability = GetResourceAvailable(resourceId, spsRow.SPS_CODE_KEY, timeOfDay.Date, null);

                        }
                        //Intersect with journal
                        if (journal == null)
                        {
                            journal = resourceAvailability;
                        }
                        else
                        {
                            journal = Intersect(journal, resourceAvailability);
                        }
                        //Get Availability Exceptions Time and merge with journal
                        List<DateSpan> lstRes = GetResourceExceptionsByAvailKey(resourceId, timeOfDay, mAvailableIndicatorKey);
                        if (journal == null)
                        {
                            journal = lstRes;
                        }
                        else if (lstRes.Count > 0)
                        {
                            // Exception spans carrying the available indicator are added back
                            // after the intersection, so they extend this resource's time even
                            // where its regular availability is missing.
                            journal = Union(journal, lstRes);
                        }
                        // The reduction runs after the union, so time added by exceptions is
                        // reduced as well.
                        ReduceAvailablityBasedOnSPSList(journal, resourceId, timeOfDay);

                    }


                }
                //Adding combined list for a particular SPS
                availability = DateSpan.UnionSpans(availability, journal);
                // availability is null at the start of every SPS, so the union is just this SPS's
                // journal. A null result becomes an empty list.
                if (availability == null)
                {
                    availability = new List<DateSpan>();
                }
                //Use combined list as Resource Availability for given SPS with given modality
                if (modalityAvailableMapping.ContainsKey(modalityKey))
                {
                    // Only the first SPS row seen for a code key is kept; later rows with the same
                    // code are ignored.
                    if (!modalityAvailableMapping[modalityKey].ContainsKey(spsRow.SPS_CODE_KEY))
                    {
                        modalityAvailableMapping[modalityKey].Add(spsRow.SPS_CODE_KEY, availability);
                    }
                }
                else
                {
                    Dictionary<decimal, List<DateSpan>> tmp = new Dictionary<decimal, List<DateSpan>>();
                    tmp.Add(spsRow.SPS_CODE_KEY, availability);
                    modalityAvailableMapping.Add(modalityKey, tmp);
                }
                // Reset so the next SPS row starts without this row's spans.
                availability = null;

            }
            // No matching SPS rows means the modality has nothing available that day.
            if (modalityAvailableMapping.Count == 0 || modalityAvailableMapping[modalityKey].Count == 0)
            {
                return new List<DateSpan>();
            }
            if (oneToNSpsCodeKey == -1)
            {
                Dictionary<decimal, List<DateSpan>> temp = modalityAvailableMapping[modalityKey];
                // With several code keys, the result covers a time if any code's resources are
                // free then.
                if (modalityAvailableMapping[modalityKey].Count > 1)
                {
                    List<DateSpan> dateSpanListUnion = new List<DateSpan>();

                    foreach (decimal key in temp.Keys)
                    {

                        dateSpanListUnion = DateSpan.UnionSpans(dateSpanListUnion, temp[key]);
                    }

                    return dateSpanListUnion;
                }
                else
                {
                    // A single code key's list is returned directly, without copying.
                    return temp.ElementAt(0).Value;
                }



            }
            else
            {
                // The dictionary indexer throws KeyNotFoundException when this code key had no SPS
                // row.
                return modalityAvailableMapping[modalityKey][oneToNSpsCodeKey];
            }

        }

        /// <summary>
        /// Returns the modality's resource location key, or null when that column is null.
        /// </summary>
        private decimal? GetLocationForModality(decimal modalityKey)
        {

            MODALITYRow modalityrow = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(modalityKey);
            if (!modalityrow.IsRESOURCE_LOCATION_KEYNull())
            {
                return modalityrow.RESOURCE_LOCATION_KEY;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Picks the candidate RESOURCE_ID rows for a group assignment, or returns null when none
        /// can be determined. A Multiple selection uses the listed keys, while any other selection
        /// takes every active resource that has the reference type's role and is assigned to the
        /// code.
        /// </summary>
        private RESOURCE_IDRow[] GetAvailableResourceSubset(decimal personRefKey, decimal spsCodeKey, DataRow multiResAssignmentRow, decimal modKey)
        {
            PersonResource resource = new PersonResource();
            resource = (PersonResource)Velneto.RISr2.Datastore.RISDataStore.getInstance().getLookupTable(resource.DataSetName);

            if ((string)multiResAssignmentRow[TableMultiResourceAssignments.ColName_SELECTION_TEXT] == ResourceSelectionType.Multiple.ToString())
            {
                string subsetSelection = string.Empty;
                if (((string)multiResAssignmentRow[TableMultiResourceAssignments.ColName_PERSON_KEYS_IN_GROUP]).EndsWith(","))
                {
                    // Only a value ending in a comma yields a subset; for example, "7,8," becomes
                    // "(7,8)". Any other value leaves the selection empty, and null is returned.
                    subsetSelection = "(" + ((string)multiResAssignmentRow[TableMultiResourceAssignments.ColName_PERSON_KEYS_IN_GROUP]).Substring(0, ((string)multiResAssignmentRow[TableMultiResourceAssignments.ColName_PERSON_KEYS_IN_GROUP]).Length - 1) + ")";
                }
                if (subsetSelection == string.Empty)
                {
                    return null;
                }
                RESOURCE_IDRow[] rows = (RESOURCE_IDRow[])resource.RESOURCE_ID.Select(resource.RESOURCE_ID.RESOURCE_ID_KEYColumn.ColumnName + " IN " + subsetSelection);
                return rows;

            }
            else
            {

                //Get Person reference key given person reference value.
                Velneto.RISr2.Datastore.WebReference.PersonReferenceType reftype = new Velneto.RISr2.Datastore.WebReference.PersonReferenceType();
                reftype = (Velneto.RISr2.Datastore.WebReference.PersonReferenceType)Velneto.RISr2.Datastore.RISDataStore.getInstance().getLookupTable(reftype.DataSetName);

                DataRow[] personref = null;
                List<DataRow> filteredPersonRefTypeRows = new List<DataRow>();
                // A linear scan collects the reference types with this key; only the first match
                // is read below.
                foreach (Velneto.RISr2.Datastore.WebReference.PersonReferenceType.PERSON_REFERENCE_TYPERow item in reftype.PERSON_REFERENCE_TYPE)
                {
                    if (item.PERSON_REFERENCE_TYPE_KEY == personRefKey)
                    {
                        filteredPersonRefTypeRows.Add(item);
                    }
                }
                personref = filteredPersonRefTypeRows.ToArray();

                // A reference type without a resource role cannot select resources, so no subset
                // is returned.
                if (personref[0].IsNull(reftype.PERSON_REFERENCE_TYPE.RESOURCE_ROLE_KEYColumn.ColumnName))
                {
                    return null;
                }
                decimal resourceRoleKey = (decimal)personref[0][reftype.PERSON_REFERENCE_TYPE.RESOURCE_ROLE_KEYColumn.ColumnName];


                string personKeysForResourcesByAssignment = string.Empty;

                MODALITYRow modRow = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(modKey);
                if (!modRow.IsRESOURCE_LOCATION_KEYNull())
                {
                    personKeysForResourcesByAssignment = getPersonKeyListForSPSAndLocation(spsCodeKey, modRow.RESOURCE_LOCATION_KEY);
                }
                else
                {
                    personKeysForResourcesByAssignment = getPersonKeyListForSPS(spsCodeKey, false);
                }


                

                // Resources must have the role, be in the person list for the code (scoped by the
                // modality's location when it has one) and be active.
                RESOURCE_IDRow[] rows = (RESOURCE_IDRow[])resource.RESOURCE_ID.Select(resource.RESOURCE_ID.RESOURCE_ROLE_KEYColumn.ColumnName + "=" + resourceRoleKey + " AND " + resource.RESOURCE_ID.PERSON_KEYColumn.ColumnName + " IN " + personKeysForResourcesByAssignment + " AND ACTIVE = 'Y'");

                return rows;

            }
        }

        /// <summary>
        /// Unions each chosen person's availability for the day. The result covers any time when at
        /// least one person in the subset is free, and an empty subset gives an empty list.
        /// </summary>
        private List<DateSpan> GetSubsetAvailTime(RESOURCE_IDRow[] subsetSelection, decimal spsCodeKey, DateTime timeOfDay, decimal? location)
        {
            List<DateSpan> journal = new List<DateSpan>();
            List<decimal> personKeys = new List<decimal>();

            foreach (RESOURCE_IDRow row in subsetSelection)
            {
                personKeys.Add(row.PERSON_KEY);
            }
            List<List<DateSpan>> avail = GetMultipleResourceAvailabilityForMultiRes(personKeys, spsCodeKey, timeOfDay, location);
            foreach (List<DateSpan> lst in avail)
            {
                journal = DateSpan.UnionSpans(journal, lst);
            }
            return journal;

        }

        #endregion
    }
}
