/*
 * Finds the next free appointment slot for a study across the calendar's modality owners, within a
 * time window and optionally skipping weekend days. Search_getNextAvailableWithLimits walks time
 * bands and hands each band to Search_getNextAppointment (or its one-to-N variant). That method
 * picks candidate modalities and asks Search_GetEarliestApt for each visible owner, keeping the
 * earliest. Search_GetEarliestApt finds a free run in the booking summary through
 * Search_GetEarliestAptImp, then checks availability colours, moving forward and recursing while
 * colours are unacceptable. The colour lists must first be filled by InitListOfValidColours;
 * DaysSkipped, the modalityAvaibleTemplate colour cache and the mKillSearch flag are shared across
 * these calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using System.Data;

using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;

using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;

using Infragistics.Win.UltraWinGrid;


using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using Velneto.RISr2.r2Common.Utils.DataSet;

using System.Drawing.Drawing2D;
using System.ComponentModel;

using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Configuration;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr : System.Windows.Forms.UserControl, ILayoutDataMaintainer
    {

        /// <summary>
        /// Narrows the resource search box of the enclosing data window to one person reference
        /// type, one SPS code and one modality; when no control named "txtResourceIdKey1" is found,
        /// nothing changes.
        /// </summary>
        private void ResetResourceFilter(decimal personReferenceTypeKey, decimal spsCodeKey, decimal modalityKey)
        {
            DataWindow mDW =
                DWHelpers.ControlHelper.FindParentDataWindow(this) as DataWindow;

            TextBoxSearch _txtResourceIdKey1 =
                (TextBoxSearch)DWHelpers.ControlHelper.FindControlByName("txtResourceIdKey1", mDW);

            if (_txtResourceIdKey1 != null)
            {
                _txtResourceIdKey1.SetResourceTypeFilter(personReferenceTypeKey, new List<decimal>() { spsCodeKey }, new List<decimal>() { modalityKey });
            }//END if _txtResourceIdKey1 exists
        }

        /// <summary>
        /// Maps a person to their resource ID in two lookups: the reference type gives a resource
        /// role, then the resource row matching that role and person gives the ID. Each Select must
        /// match at least one row, since indexing [0] on an empty result throws.
        /// </summary>
        private static decimal convertPersonKeyToResourceID(decimal personKey, decimal personReferenceTypeKey)
        {
            PersonResource pr = new PersonResource();
            // The freshly built dataset only supplies its DataSetName, which is used to fetch the
            // cached lookup table that replaces it.
            pr = (PersonResource)RISDataStore.getInstance().getLookupTable(pr.DataSetName);

            PersonReferenceType prt = new PersonReferenceType();
            prt = (PersonReferenceType)RISDataStore.getInstance().getLookupTable(prt.DataSetName);

            // The filter compares the key column with the key's text, for example
            // "PERSON_REFERENCE_TYPE_KEY=5"; only the first matching row's role key is used.
            DataRow[] drPersonReferenceTypeArr = prt.Tables[prt.PERSON_REFERENCE_TYPE.TableName].Select(prt.PERSON_REFERENCE_TYPE.PERSON_REFERENCE_TYPE_KEYColumn.ColumnName + "=" + personReferenceTypeKey.ToString());
            decimal resourceRoleKey = (decimal)drPersonReferenceTypeArr[0][prt.PERSON_REFERENCE_TYPE.RESOURCE_ROLE_KEYColumn.ColumnName];

            DataRow[] foundResourceIDRow1 = pr.RESOURCE_ID.Select(pr.RESOURCE_ID.RESOURCE_ROLE_KEYColumn.ColumnName + " = " + resourceRoleKey.ToString() + " AND " + pr.RESOURCE_ID.PERSON_KEYColumn.ColumnName + " = " + personKey);
            return (decimal)foundResourceIDRow1[0][pr.RESOURCE_ID.RESOURCE_ID_KEYColumn.ColumnName];
        }

        /// <summary>
        /// Rebuilds the valid and invalid availability colours from the indicator checkboxes, and
        /// sets the month view's highlight colour and its description text.
        /// </summary>
        private void InitListOfValidColours()
        {
            lstOfValidColours.Clear();
            lstOfInvalidColours.Clear();
            lstOfValidIndicators.Clear();
            // Checkboxes are found by the names chkA0, chkA1, chkA2 and so on, and the scan stops
            // at the first missing number, so a gap in the numbering hides every later indicator.
            int i = 0;

            while (true)
            {
                Control[] results = FlowLayoutIndicators.Controls.Find("chkA" + i, false);
                if (results == null || results.Length == 0)
                {
                    break;
                }
                CheckBox chK = (CheckBox)results[0];
                if (chK.Checked == true)
                {
                    // The checkbox Tag carries the indicator row, and an untagged checkbox is
                    // ignored even when checked.
                    AvailabilityIndicator.AVAILABILITY_INDICATORRow aiR = (AvailabilityIndicator.AVAILABILITY_INDICATORRow)results[0].Tag;
                    if (aiR != null)
                    {
                        // An indicator passes when configuration filtering is off, when no
                        // indicator list is loaded, or when the list contains its key.
                        if (!GUIConfiguration.getInstance().FilterAvailabilityIndicators || availabilityIndicators == null || availabilityIndicators.Contains(aiR.AVAILABILITY_INDICATOR_KEY))
                        {
                            // The first accepted indicator sets the month view's colour and text,
                            // and later ones extend the text; two checked indicators "A" and "B"
                            // give "A or B".
                            if (lstOfValidColours.Count == 0)
                            {
                                ultraMonthViewSingle1.mAvailColor = chK.BackColor;
                                ultraMonthViewSingle1.mColourSelectionText = aiR.DESCRIPTION;
                            }
                            else
                            {
                                ultraMonthViewSingle1.mColourSelectionText += " or " + aiR.DESCRIPTION;
                            }
                            lstOfValidIndicators.Add((int)aiR.AVAILABILITY_INDICATOR_KEY);
                            lstOfValidColours.Add(chK.BackColor);
                        }
                    }
                }
                i++;
            }

            // The patient-already-booked colour is always treated as invalid, and the guard keeps
            // it from being listed twice.
            if (!lstOfInvalidColours.Contains(SchColors.GetInstance().SchedulePatientAlreadyBooked))
            {
                lstOfInvalidColours.Add(SchColors.GetInstance().SchedulePatientAlreadyBooked);
            }

            // The closed colour counts as invalid only if the user has not selected it as a valid
            // colour.
            if (!lstOfInvalidColours.Contains(GetColor(ClosedIndicator)) && !lstOfValidColours.Contains(GetColor(ClosedIndicator)))
            {
                lstOfInvalidColours.Add(GetColor(ClosedIndicator));
            }
        }

        /// <summary>
        /// Returns the modality type code of the first modality scheduled for the SPS code, using
        /// the picker's shared modality table.
        /// </summary>
        private string GetModalityTypeCode(decimal curSPSKey)
        {
            Modality modality = ProcedureCodePickerCtr.mModality;

            ModalityType mt = new ModalityType();
            mt = (ModalityType)RISDataStore.getInstance().getLookupTable(mt.DataSetName);
            mt = (ModalityType)RISDataStore.getInstance().getLookupTable(mt.DataSetName);
            decimal modalityKey = 0;

            // The first schedule row for the SPS code chooses the modality. If none matches,
            // modalityKey stays 0, and an empty code is returned.
            foreach (ModalityScheduleGroup.MODALITY_SCHEDULERow mgr in mMsg.MODALITY_SCHEDULE)
            {
                if (mgr.SPS_CODE_KEY == curSPSKey)
                {
                    modalityKey = mgr.MODALITY_KEY;
                    break;
                }
            }

            // A missing modality row, including the key 0 left when no schedule row matched,
            // yields an empty string.
            Modality.MODALITYRow MR = modality.MODALITY.FindByMODALITY_KEY(modalityKey);
            if (MR == null)
                return string.Empty;

            Decimal modalityTypeKey = Convert.ToDecimal(MR.MODALITY_TYPE_KEY);
            ModalityType.MODALITY_TYPERow modalityType = mt.MODALITY_TYPE.FindByMODALITY_TYPE_KEY(modalityTypeKey);
            return modalityType.CODE.ToString();
        }

        /// <summary>
        /// Calcuate the next available slot for a given Appointment. Limit start and end times.
        /// </summary>
        /// <param name="a">Given Appointment</param>
        /// <param name="aStartingFrom">Search start time</param>
        /// <param name="aMaxDateTime">Search end time</param>
        /// <returns>Calcuated Appointment</returns>
        private Appointment Search_getNextAvailableWithLimits(Appointment a, DateTime aStartingFrom, DateTime aMaxDateTime, bool WeekdaysOnly)
        {
            // The minimum date defaults to the starting time, so no band start is raised above
            // where the search begins.
            return this.Search_getNextAvailableWithLimits(a, aStartingFrom, aStartingFrom, aMaxDateTime, WeekdaysOnly);
        }

        /// <summary>
        /// Calcuate the next available slot for a given Appointment. Limit start and end times.
        /// </summary>
        /// <param name="aSched">Given Appointment</param>
        /// <param name="aStartingFrom">Search start time</param>
        /// <param name="aMaxDateTime">Search end time</param>
        /// <returns>Calcuated Appointment</returns>
        private Appointment Search_getNextAvailableWithLimits(Appointment aSched, DateTime aStartingFrom, DateTime aMinDateTime, DateTime aMaxDateTime, bool WeekdaysOnly)
        {
            // Rounds the starting minute up to the next multiple of SearchInterval, unless that
            // would pass the maximum. With an interval of 15, 9:07 becomes 9:15 and 9:53 becomes
            // 10:00, because 60 % 15 is 0. Seconds are kept.
            DateTime startTime, endTime;
            if (aStartingFrom.Minute % SearchInterval != 0)
            {
                double i = 0;
                double min = aStartingFrom.Minute;
                while ((min + i) % SearchInterval != 0)
                {
                    i += 1;
                }
                if (i != 0)
                {
                    if (aStartingFrom.AddMinutes(i) <= aMaxDateTime)
                        aStartingFrom = aStartingFrom.AddMinutes(i);
                }
            }
            DateTime weekdaysOnlyMaxDate;

            DateTime search = aStartingFrom;
            // DaysSkipped persists between calls, so the window is widened by every weekend day
            // already recorded, and skipped days do not eat into the searched range.
            if (WeekdaysOnly)
            {
                aMinDateTime = aMinDateTime.AddDays(DaysSkipped.Count);
                aMaxDateTime = aMaxDateTime.AddDays(DaysSkipped.Count);
            }

            // This moving upper limit grows by one day for each newly skipped weekend day, so the
            // original range still covers the same number of working days.
            weekdaysOnlyMaxDate = aMaxDateTime;
            while (search.CompareTo(weekdaysOnlyMaxDate) < 0)
            {
                // Weekend days are matched by the numeric DayOfWeek (Sunday is 0) as text against
                // the configured values, and consecutive weekend days are all skipped.
                while (WeekdaysOnly && GUIConfiguration.getInstance().WeekendIntValues.Contains(((int)search.DayOfWeek).ToString()))
                {
                    // Only a date seen for the first time widens the window; a date skipped again
                    // on a later pass does not stretch it twice.
                    if (!DaysSkipped.Contains(search))
                    {
                        DaysSkipped.Add(search);
                        aMinDateTime = aMinDateTime.AddDays(1);
                        weekdaysOnlyMaxDate = weekdaysOnlyMaxDate.AddDays(1);
                    }

                    // Moves to the next day, then subtracts the hour and minute to land on that
                    // day's midnight.
                    search = search.AddDays(1);
                    search = search.AddHours(-search.Hour);
                    search = search.AddMinutes(-search.Minute);
                }

                // The band found from the current position is clipped to the minimum date and the
                // moving maximum before any slot is searched in it.
                if (Search_getNextTimeBand(ref search, out startTime, out endTime))
                {
                    // determin end time
                    if (endTime.CompareTo(weekdaysOnlyMaxDate) > 0)
                    {
                        endTime = weekdaysOnlyMaxDate;
                    }
                    if (!(startTime.CompareTo(aMinDateTime) > 0))
                    {
                        startTime = aMinDateTime;
                    }
                    Appointment s;
                    if (OneToN)
                        s = Search_getNextAppointmentOneToN(aSched, startTime, endTime);
                    else
                        s = Search_getNextAppointment(aSched, startTime, endTime);
                    // Cancellation is checked after each band, so a stopped search returns null
                    // rather than a partial result.
                    if (mKillSearch)
                        return null;
                    if (s != null) return s;
                    // With no slot in this band, the scan resumes at the band's end. If that end
                    // falls on a weekend, the date is recorded and the scan jumps to the next
                    // midnight; the window is not widened here.
                    search = endTime;
                    if (WeekdaysOnly && GUIConfiguration.getInstance().WeekendIntValues.Contains(((int)search.DayOfWeek).ToString()))
                    {
                        if (!DaysSkipped.Contains(search.Date))
                        {
                            DaysSkipped.Add(search.Date);
                        }
                        search = search.AddDays(1);

                        search = search.AddHours(-search.Hour);
                        search = search.AddMinutes(-search.Minute);
                    }


                }
            }
            // Reaching the moving maximum without a slot returns null.
            return null;
        }

        /// <summary>
        /// Modality Available case
        /// </summary>
        /// <param name="aSched"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        private Appointment Search_getNextAppointment(Appointment aSched, DateTime start, DateTime end)
        {
            //modAvailability is used when the full study is supposed to fit in an availability slot.
            //When UserPreferenceHideModalities is true, this is the case.
            bool[] mModalityAvailabilityTemp = null;
            // Owners are hidden here only for this search, and their visibility is restored on
            // both exit paths below. Any new return added between saving and restoring must also
            // restore, or owners stay hidden on screen.
            if (!chkShowUnavailable.Checked && this.HideUnavailableRooms && (this.mUserPreferenceHideModalites || !this.lstOfValidColours.Contains(this.mColorUnavailable)))
            {
                saveModalityVisibility(ref mModalityAvailabilityTemp);
                List<string> modalityCodes = Modalities_getListOfValidModalities();
                HideUnAvaiableModalities(modalityCodes, start.Date);
            }


            // The total duration sums every study in the appointment, using modality-specific
            // durations when the appointment already has an owner.
            int durationWithModality = 0;
            if (aSched.Owner != null)
            {
                decimal currentModality = decimal.Parse(aSched.OwnerKey);
                foreach (decimal curSPSKey in aSched.StudyKeys)
                    durationWithModality += GetDurationForStudyByModality(curSPSKey, aSched.seriesSequenceID, currentModality);
            }
            else
            {
                foreach (decimal curSPSKey in aSched.StudyKeys)
                    durationWithModality += GetDurationForStudy(curSPSKey, aSched.seriesSequenceID);
            }

            // A zero total means nothing can be placed, so the search gives up after restoring
            // visibility.
            if (durationWithModality == 0)
            {
                if (mModalityAvailabilityTemp != null) recoverModalityVisibility(mModalityAvailabilityTemp);
                return null;
            }

            string ModalityTypeCode = aSched.modality;
            List<decimal> modalityKeys = null;
            // When studies were grouped (howItWasShrunk is non-empty), a modality must accept
            // every study key; otherwise only the first study's modalities are considered.
            if (howItWasShrunk.Count > 0)
                modalityKeys = GetModalitiesForGroupedStudy(aSched.StudyKeys);
            else
                modalityKeys = GetModalitiesForStudy(aSched.StudyKeys[0]);

            DateTime erliestRet = end.AddMinutes(10); //really unlikely they would click cancel before 10 minutes have passed.

            // An appointment that already has an owner limits candidates to modalities under the
            // same parent facility; MinusOne switches this limit off.
            decimal parentFacilityKey = decimal.MinusOne;
            if (aSched.Owner != null)
                parentFacilityKey = ModalityLocation.GetParentFacilityKey(GetModalityByOwner(aSched.Owner));
            Owner retOwner = null;
            Owner tempOwner = null;
            int thisDuration = 0;
            //For Graying where modality full
            foreach (decimal o in modalityKeys)
            {
                if (parentFacilityKey != decimal.MinusOne)
                {
                    if (parentFacilityKey != ModalityLocation.GetParentFacilityKey(o))
                        continue;
                }
                // Keys without a calendar owner, and owners that are hidden (including those
                // hidden above), are skipped.
                if (this.ultraCalendarInfo1.Owners.IndexOf(o.ToString()) > -1)
                {
                    tempOwner = this.ultraCalendarInfo1.Owners[o.ToString()];
                    if (tempOwner.Visible == true)
                    {
                        // Duration is recomputed for each modality because study durations depend
                        // on it, so the winning owner carries its own duration.
                        durationWithModality = UpdateDuration(aSched, o);
                        DateTime thisRet = this.Search_GetEarliestApt(tempOwner, start, end, durationWithModality);
                        // Strict less-than keeps the earlier key on ties, and the candidate lists
                        // are ordered by schedule PRIORITY, so the higher-priority modality wins
                        // equal times. Search_GetEarliestApt returns MaxValue when it finds
                        // nothing, so such owners never win.
                        if (thisRet.CompareTo(erliestRet) < 0)
                        {
                            erliestRet = thisRet;
                            thisDuration = durationWithModality;
                            retOwner = tempOwner;
                        }
                    }
                }
            }
            if (mModalityAvailabilityTemp != null) recoverModalityVisibility(mModalityAvailabilityTemp);
            if (retOwner == null)
                return null;
            // The incoming appointment object itself is updated and returned, not a copy.
            aSched.StartDateTime = erliestRet;
            aSched.EndDateTime = erliestRet.AddMinutes(thisDuration);
            aSched.BarColor = mActiveItemGoodBarColor;
            aSched.Owner = retOwner;
            aSched.Subject = "";
            aSched.Description = "";
            return aSched;
        }

        /// <summary>
        /// Sums each study's duration on one modality for the appointment's series.
        /// </summary>
        private int UpdateDuration(Appointment aSched, decimal currentModality)
        {
            int totalDuration = 0;
            foreach (decimal curSPSKey in aSched.StudyKeys)
                totalDuration += GetDurationForStudyByModality(curSPSKey, aSched.seriesSequenceID, currentModality);
            return totalDuration;
        }

        /// <summary>
        /// Restores visibility by index, so the owner collection must keep the same order and count
        /// between saving and restoring.
        /// </summary>
        private void recoverModalityVisibility(bool[] previousVisibility)
        {
            for (int i = 0; i < previousVisibility.Length; i++)
            {
                ultraCalendarInfo1.Owners[i].Visible = previousVisibility[i];
            }
        }
        private void saveModalityVisibility(ref bool[] mModalityAvailabilityTemp)
        {
            // The array is sized to the owner count at the moment of saving and records each
            // owner's Visible flag by position.
            mModalityAvailabilityTemp = new bool[ultraCalendarInfo1.Owners.Count];

            for (int i = 0; i < ultraCalendarInfo1.Owners.Count; i++)
            {
                mModalityAvailabilityTemp[i] = ultraCalendarInfo1.Owners[i].Visible;
            }
        }

        /// <summary>
        /// Returns the modalities, in PRIORITY order, that are scheduled for every SPS key in the
        /// user's modality schedule group. When the user has no group rows, the list is empty.
        /// </summary>
        private List<decimal> GetModalitiesForGroupedStudy(List<decimal> spsKeys)
        {
            List<decimal> modalityKeys = new List<decimal>();
            if (UserContext.getInstance().userDetail.USER_X_MOD_SCHED_GROUP.Select("", "", DataViewRowState.CurrentRows).Length != 0)
            {
                decimal userModSchedGroupKey = this.SchedulingSettingsState.ModalityScheduleGroupKey;
                // The first SPS key seeds the candidate list, sorted by PRIORITY within the user's
                // group.
                DataRow[] mgr = mMsg.MODALITY_SCHEDULE.Select(Datastore.DSDetails.SPSCodes.SPS_CODE.SPS_CODE_KEYColumn.ColumnName + " = " + spsKeys[0] + "AND " + mMsg.MODALITY_SCHEDULE.MODALITY_SCHEDULE_GROUP_KEYColumn + " = " + userModSchedGroupKey, mMsg.MODALITY_SCHEDULE.PRIORITYColumn.ColumnName);
                foreach (DataRow priorityModality in mgr)
                {
                    modalityKeys.Add((decimal)priorityModality[mMsg.MODALITY_SCHEDULE.MODALITY_KEYColumn.ColumnName]);
                }

                if (modalityKeys.Count > 0)
                {
                    //Ready to start weeding out the modalityKeys
                    ModalityScheduleGroup cache = ProcedureCodePickerCtr.mModalityScheduleGroup;
                    // Each later key narrows the list to modalities it also schedules. If the
                    // first key gives 3,5,7 and the second schedules only 5 and 9, the list
                    // becomes 5; a third key with none of these empties it and stops the loop.
                    foreach (decimal sKey in spsKeys)
                    {
                        // Keys equal to the first, including repeats of it, were already used to
                        // seed the list.
                        if (spsKeys[0] == sKey) continue;
                        //First here's the currently-weeded modalities in a string...
                        string modalities = "";
                        // Builds the current candidates as a comma list such as "3,5,7" for the IN
                        // clause.
                        for (int k = 0; k < modalityKeys.Count; k++)
                        {
                            if (modalities != "")
                            {
                                modalities += ",";
                            }
                            modalities = modalities + modalityKeys[k];
                        }
                        // The list is cleared and refilled from the narrowed query, so its order
                        // follows the PRIORITY of the current key.
                        modalityKeys.Clear();
                        DataRow[] mcmList = cache.MODALITY_SCHEDULE.Select(cache.MODALITY_SCHEDULE.SPS_CODE_KEYColumn.ColumnName + " = " + sKey + " AND " + cache.MODALITY_SCHEDULE.MODALITY_KEYColumn.ColumnName + " IN (" + modalities + ")AND " + cache.MODALITY_SCHEDULE.MODALITY_SCHEDULE_GROUP_KEYColumn + " = " + userModSchedGroupKey, cache.MODALITY_SCHEDULE.PRIORITYColumn.ColumnName);
                        foreach (DataRow curItem in mcmList)
                        {
                            modalityKeys.Add((decimal)curItem[cache.MODALITY_SCHEDULE.MODALITY_KEYColumn.ColumnName]);
                        }
                        //Return no dates if one procedure having the 'proper' modality in the list of study information will cause the entire study availability to be fail
                        if (modalityKeys.Count == 0)
                            break;
                    }
                }
                RemoveNonSearchingModalities(ref modalityKeys);
            }

            return modalityKeys;
        }

        /// <summary>
        /// Drops every candidate whose modality row is flagged EXCLUDE_FROM_SEARCH "Y".
        /// </summary>
        private void RemoveNonSearchingModalities(ref List<decimal> modalityKeys)
        {
            //Finally, weed out the 'Exclude from Search' modalities
            if (modalityKeys.Count > 0)
            {
                // Walking backwards means a removal only shifts entries that have already been
                // checked.
                for (int i = modalityKeys.Count - 1; i >= 0; i--)
                {
                    Modality.MODALITYRow modalityRow = m.MODALITY.FindByMODALITY_KEY(modalityKeys[i]);
                    if (modalityRow.EXCLUDE_FROM_SEARCH == "Y")
                    {
                        modalityKeys.Remove(modalityKeys[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the first step of the grouped lookup, for a single SPS key; the exclusion filter
        /// still runs when the list is empty.
        /// </summary>
        private List<decimal> GetModalitiesForStudy(decimal spsKey)
        {
            List<decimal> modalityKeys = new List<decimal>();

            if (UserContext.getInstance().userDetail.USER_X_MOD_SCHED_GROUP.Select("", "", DataViewRowState.CurrentRows).Length != 0)
            {
                DataRow[] mgr = mMsg.MODALITY_SCHEDULE.Select(Datastore.DSDetails.SPSCodes.SPS_CODE.SPS_CODE_KEYColumn.ColumnName + " = " + spsKey + "AND " + mMsg.MODALITY_SCHEDULE.MODALITY_SCHEDULE_GROUP_KEYColumn + " = " + this.SchedulingSettingsState.ModalityScheduleGroupKey, mMsg.MODALITY_SCHEDULE.PRIORITYColumn.ColumnName);
                foreach (DataRow priorityModality in mgr)
                {
                    modalityKeys.Add((decimal)priorityModality[mMsg.MODALITY_SCHEDULE.MODALITY_KEYColumn.ColumnName]);
                }
            }

            RemoveNonSearchingModalities(ref modalityKeys);

            return modalityKeys;
        }

        #region Implementation
        /// <summary>
        /// Search aOwner for a valid start time
        /// </summary>
        /// <param name="owner">Calendar row</param>
        /// <param name="start">Search start date/time</param>
        /// <param name="end">Search end date/time</param>
        /// <param name="duration">Search duration</param>
        /// <returns>Appointment start DateTime</returns>
        private DateTime Search_GetEarliestAptImp(Owner owner, DateTime start, DateTime end,
            int duration)
        {
            // Owners whose key starts with "{" are never offered a slot.
            if (owner.Key.StartsWith("{")) return DateTime.MaxValue;

            // The day loop below runs from 0 through dayCount inclusive, so both the start date
            // and the end date are covered.
            double dayCount = (end.Date - start.Date).TotalDays;

            RISDataStore.getInstance().LoadSPSBookingSummary(start.Date, dayCount, lstOfModalities);
            end = end.AddMinutes(duration);

            // With ForceScheduled set, the start time is accepted without checking bookings.
            if (this.ForceScheduled) return start;

            string schedules = "";

            DateTime tempStart = start;
            int startIndex = ConvertTimeToIndex(tempStart);
            // In one-to-N mode the summary is keyed by the owner's modality; otherwise the owner
            // key must parse as a decimal modality key.
            if (OneToN)
                ModalitySignatureSummary = RISDataStore.getInstance().LoadSPSBookingSummary(start, dayCount, GetModalityByOwner(owner));
            else
                ModalitySignatureSummary = RISDataStore.getInstance().LoadSPSBookingSummary(start, dayCount, decimal.Parse(owner.Key.ToString()));
            // Days or modalities missing from the summary add BlankSignature instead, keeping
            // every day's segment in place so string positions still map to times.
            for (int i = 0; i <= dayCount; i++)
            {
                if (ModalitySignatureSummary.ContainsKey(tempStart.Date.AddDays(i)))
                {
                    if (OneToN)
                    {
                        if (ModalitySignatureSummary[tempStart.Date.AddDays(i)].ContainsKey(GetModalityByOwner(owner)))
                        {
                            schedules += ModalitySignatureSummary[tempStart.Date.AddDays(i)][GetModalityByOwner(owner)];
                        }
                        else
                        {
                            schedules += BlankSignature;
                        }
                    }
                    else
                    {
                        if (ModalitySignatureSummary[tempStart.Date.AddDays(i)].ContainsKey(decimal.Parse(owner.Key)))
                        {
                            schedules += ModalitySignatureSummary[tempStart.Date.AddDays(i)][decimal.Parse(owner.Key)];
                        }
                        else
                        {
                            schedules += BlankSignature;
                        }
                    }


                }
                else
                {
                    schedules += BlankSignature;
                }
            }

            // If the string contains no '0' at all, no code can be free, so the scan is skipped.
            string parsedSchedules = schedules.Replace("0", "");
            if (parsedSchedules.Length < schedules.Length)
            {
                // Codes are two characters wide, and a free slot is one whose code parses to 0;
                // the scan begins at the index of the start time.
                for (int i = startIndex; i < schedules.Length; i += 2)
                {
                    decimal searchKey = decimal.Parse(schedules.Substring(i, 2).ToString());
                    if (searchKey == 0)
                    {
                        bool apptAvailableAtIdx = true;
                        // A run of duration codes must all be free. With a duration of 3 the codes
                        // at i, i+2 and i+4 are read, and positions past the end of the string
                        // count as busy.
                        for (int j = i; j < i + duration * 2; j += 2)
                        {
                            searchKey = 1;
                            if (j < schedules.Length)
                                searchKey = decimal.Parse(schedules.Substring(j, 2).ToString());
                            if (searchKey != 0)
                            {
                                apptAvailableAtIdx = false;
                                // On a busy slot the scan resumes after it. The outer loop's i +=
                                // 2 moves from the busy slot to the slot right after it.
                                i = j;
                                break;
                            }
                        }
                        if (apptAvailableAtIdx)
                        {
                            // The first free position is converted back to a time counted from the
                            // search start.
                            return ConvertIndexToTime(i, start);
                        }
                    }
                }
            }

            return DateTime.MaxValue;
        }
        /// <summary>
        /// Takes the earliest free time and then enforces availability colours, recursing to later
        /// times until an acceptable slot or MaxValue is reached.
        /// </summary>
        private DateTime Search_GetEarliestApt(Owner owner, DateTime start, DateTime end,
        int duration)
        {
            // An empty or inverted window returns MaxValue. This also stops recursion once a
            // restart point reaches the end, and GetEndOfColor's MaxValue always does.
            if (start.CompareTo(end) >= 0)
            {
                return DateTime.MaxValue;
            }

            DateTime ret = Search_GetEarliestAptImp(owner, start, end, duration);
            if (mKillSearch)
                return DateTime.MaxValue;

            if (ret != DateTime.MaxValue)
            {
                // The interval is capped at 59 minutes, and the number of colour checks is
                // duration / interval with a minimum of 1. A duration of 45 with an interval of 15
                // gives 3 checks; a duration of 10 gives 1.
                int interval = SearchInterval;
                if (interval > 59) interval = 59;
                int durationInterval = duration / interval;
                if (durationInterval == 0) durationInterval = 1;

                // Aligns the found time up to the interval, unless that would pass the window end.
                if (ret.Minute % interval != 0)
                {
                    double i = 0;
                    double min = ret.Minute;
                    while ((min + i) % interval != 0)
                    {
                        i += 1;
                    }
                    if (ret.AddMinutes(i) <= end) ret = ret.AddMinutes(i);
                }

                // Midnight of the start day, used to detect a result at the very start of the day.
                DateTime tmpEndTime = new DateTime(start.Year, start.Month, start.Day, 0, 0, 0);

                Color ResultColor = default(Color);

                for (int i = 0; i < durationInterval; i++)
                {
                    //INstead of just getting the current Modality Owners; we need to use the lookup table in order to only get the resource/modality combo
                    if (modalityAvaibleTemplate.ContainsKey(owner.Key))
                    {
                        if (modalityAvaibleTemplate[owner.Key].ContainsKey(ret))
                        {
                            // At midnight, if the cache already holds the day's last slot, the
                            // owner's whole cached colour map is checked for any valid colour, and
                            // if none is found no slot is offered.
                            if (ret.CompareTo(tmpEndTime) == 0)
                            {
                                DateTime tmpBeginningTime = tmpEndTime.AddDays(1).AddMinutes(-SearchInterval);
                                if (modalityAvaibleTemplate[owner.Key].ContainsKey(tmpBeginningTime))
                                {
                                    bool todayOK = false;
                                    foreach (Color c in lstOfValidColours)
                                    {
                                        if (modalityAvaibleTemplate[owner.Key].ContainsValue(c))
                                        {
                                            todayOK = true; break;
                                        }
                                    }
                                    if (!todayOK)
                                    {
                                        //There is no point in scheduling on a day that would be unavailable all day
                                        return DateTime.MaxValue;
                                    }
                                }
                            }
                            ResultColor = modalityAvaibleTemplate[owner.Key][ret];
                        }
                        else
                        {
                            // On a cache miss the slot colour is computed and stored, so later
                            // checks and GetEndOfColor reuse it.
                            ResultColor = calTimeSlots_SetupBackgroundColor((object)calTimeSlots, owner.Key, ret);
                            modalityAvaibleTemplate[owner.Key].Add(ret, ResultColor);
                        }
                    }
                    else
                    {
                        // The first colour seen for an owner creates that owner's cache entry.
                        ResultColor = calTimeSlots_SetupBackgroundColor((object)calTimeSlots, owner.Key, ret);
                        Dictionary<DateTime, Color> gg = new Dictionary<DateTime, Color>();
                        gg.Add(ret, ResultColor);
                        modalityAvaibleTemplate.Add(owner.Key, gg);
                    }

                    // With no valid colours selected, any colour is accepted. Otherwise an
                    // unacceptable colour restarts the search at the end of that colour block. For
                    // example, an invalid block ending at 11:00 restarts the search from 11:00.
                    if (!lstOfValidColours.Contains(ResultColor) && lstOfValidColours.Count != 0)
                    {
                        if (i < durationInterval)
                        {
                            DateTime endOfColor = GetEndOfColor(owner, ResultColor, ret);
                            return Search_GetEarliestApt(owner, endOfColor, end, duration);
                        }
                        return DateTime.MaxValue;
                    }
                }

                // Chooses the whole-duration rule: either avoid invalid colours
                // (FullStudyinValidColor false) or require valid colours throughout (true).
                if (!FullStudyinValidColor)
                {
                    ret = EarlistAptnotinInvalidColor(owner, ret, end, duration);
                }
                else if (FullStudyinValidColor)
                {
                    ret = EarlistAptAllinValidColor(owner, ret, end, duration);
                }

            }
            return ret;
        }

        /// <summary>
        /// Checks each minute after the start through start + duration - 1, from the far end
        /// backwards. The first failing minute found, which is the latest one, becomes the restart
        /// point for a new search. With a 30-minute study at 9:00 and an invalid colour at 9:29,
        /// the search restarts at 9:29.
        /// </summary>
        private DateTime EarlistAptnotinInvalidColor(Infragistics.Win.UltraWinSchedule.Owner owner, DateTime ret, DateTime end, int duration)
        {
            DateTime maxret = end;
            Color CheckColor = calTimeSlots_SetupBackgroundColor(calTimeSlots, owner.Key, ret);
            bool foundok = true;

            for (int i = duration - 1; i > 0; i--)
            {
                foundok = !lstOfInvalidColours.Contains(calTimeSlots_SetupBackgroundColor(calTimeSlots, owner.Key, ret.AddMinutes(i)));
                if (!foundok)
                {
                    ret = ret.AddMinutes(i);
                    break;
                }
            }
            if (!foundok)
            {
                // The restart point is at least one minute past the original start, so each
                // recursion moves forward.
                return this.Search_GetEarliestApt(owner, ret, end, duration);
            }
            return ret;
        }

        /// <summary>
        /// Same backward scan as above, but every minute after the start must carry one of the
        /// valid colours.
        /// </summary>
        private DateTime EarlistAptAllinValidColor(Infragistics.Win.UltraWinSchedule.Owner owner, DateTime ret, DateTime end, int duration)
        {
            DateTime maxret = end;
            Color CheckColor = calTimeSlots_SetupBackgroundColor(calTimeSlots, owner.Key, ret);
            bool foundok = true;

            for (int i = duration - 1; i > 0; i--)
            {
                foundok = lstOfValidColours.Contains(calTimeSlots_SetupBackgroundColor(calTimeSlots, owner.Key, ret.AddMinutes(i)));
                if (!foundok)
                {
                    ret = ret.AddMinutes(i);
                    break;
                }
            }
            if (!foundok)
            {
                // The failing minute is later than the original start, so the recursive search
                // always advances.
                return this.Search_GetEarliestApt(owner, ret, end, duration);
            }
            return ret;
        }

        /// <summary>
        /// Gets the EndTime of the current Color
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="c"></param>
        /// <param name="startingAt"></param>
        /// <returns></returns>
        private DateTime GetEndOfColor(Infragistics.Win.UltraWinSchedule.Owner owner, Color c, DateTime startingAt)
        {
            DateTime tmpEndTime = new DateTime(startingAt.Year, startingAt.Month, startingAt.Day, 23, 59, 0);
            DateTime tmpFirstTime = startingAt;

            // A colour that is already valid returns the starting time unchanged. With an interval
            // of 15 and invalid colours at 10:00 and 10:15, a valid colour at 10:30 returns 10:30.
            while (!lstOfValidColours.Contains(c) && tmpFirstTime.CompareTo(tmpEndTime) < 0)
            {
                tmpFirstTime = tmpFirstTime.AddMinutes(SearchInterval);
                if (modalityAvaibleTemplate.ContainsKey(owner.Key))
                {
                    if (modalityAvaibleTemplate[owner.Key].ContainsKey(tmpFirstTime))
                    {
                        c = modalityAvaibleTemplate[owner.Key][tmpFirstTime];
                    }
                    else
                    {
                        c = calTimeSlots_SetupBackgroundColor(calTimeSlots, owner.Key, tmpFirstTime);
                        if (!modalityAvaibleTemplate[owner.Key].ContainsKey(tmpFirstTime))
                        {
                            modalityAvaibleTemplate[owner.Key].Add(tmpFirstTime, c);
                        }
                    }
                }
                else
                {
                    c = calTimeSlots_SetupBackgroundColor(calTimeSlots, owner.Key, tmpFirstTime);
                    Dictionary<DateTime, Color> gg = new Dictionary<DateTime, Color>();
                    gg.Add(tmpFirstTime, c);
                    modalityAvaibleTemplate.Add(owner.Key, gg);
                }
            }
            // Reaching the end of the day without a valid colour means nothing later that day can
            // be used, so no time is returned.
            if (!(tmpFirstTime.CompareTo(tmpEndTime) < 0)) //day is full of unselectable ones.
            {
                return DateTime.MaxValue;
            }

            return tmpFirstTime;
        }
        #endregion
    }
}
