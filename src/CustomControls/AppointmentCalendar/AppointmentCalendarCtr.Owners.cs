/*
 * Handles the calendar's owners, the rows of the time-slot view. In one-to-N mode each owner key
 * is an index into KeyModalityTemplateMap, whose "MODALITY;TEMPLATE" entries link to SPS keys
 * through ModalityTemplateToSPSDict and back through SPSToModalityTemplateDict; in one-to-one mode
 * the owner key is the modality key itself. The helpers here translate between owners and
 * modalities, build and shorten owner names, and order modalities for display.
 * Search_getNextAppointmentOneToN uses them to find the owner with the earliest free slot.
 * GetOneToNColor colors each calendar cell for an owner, reusing the previous cell's color block
 * while the time stays inside it. InitAptCalendarInfo must run first, because every other method
 * reads ultraCalendarInfo1, which it creates and shares between both calendar views.
 */
#region Using References

using Infragistics.Win.UltraWinSchedule;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Velneto.RISr2.Configuration;
using Velneto.RISr2.Datastore.WebReference;
using AVAILABILITY_INDICATORDataSet = Velneto.RISr2.Datastore.WebReference.AvailabilityIndicator;
using HolidayDataSet = Velneto.RISr2.Datastore.WebReference.Holiday;
using ModalityDataSet = Velneto.RISr2.Datastore.WebReference.Modality;
using OrgStrucResourceDataSet = Velneto.RISr2.Datastore.WebReference.OrganizationStructure;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common.Utils.DataSet;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;


using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
#endregion


namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr : UserControl
    {
        #region Event Handlers

        /// <summary>
        /// Re-shortens owner names whenever the owner column width changes, so the first line of
        /// each name keeps fitting the new width.
        /// </summary>
        private void calTimeSlots_OwnerWidthChanged(object sender, EventArgs e)
        {
            // Only one-to-N owners have names built from SPS descriptions, so one-to-one owners
            // are left untouched.
            if (OneToN)
                FixOwnersShortName(calTimeSlots.OwnerWidth);
        }
  
		/// <summary>
		/// Rewrites the name of every visible owner: its first line is replaced by the owner's SPS
		/// descriptions, cut down with "..." when they are too wide for OwnerSizeInPoints. All
		/// other lines of the name are copied unchanged.
		/// </summary>
		private void FixOwnersShortName(int OwnerSizeInPoints)
        {
            // With no visible owner there is nothing to rename, so the method returns before
            // creating any drawing objects.
            Owner owner = GetFirstVisibleOwner();
			if (owner == null)
				return;

			// A 1x1 bitmap supplies a Graphics object purely for MeasureString; the bitmap, the
			// Graphics and the font are disposed after the loop.
			Bitmap bmp = new Bitmap(1,1);
			Graphics g = Graphics.FromImage(bmp);
			StringBuilder updatedName = new StringBuilder();
            Font f = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point);
            string[] chunks;
            SizeF testSize;

            SizeF charSize = g.MeasureString("", f);
            // Width of the ellipsis, reserved out of the available width when the text has to be
            // truncated.
            SizeF dotSize = g.MeasureString("...", f);

            List<KeyValuePair> alphaKeyList = new List<KeyValuePair>();


            foreach (Owner o in ultraCalendarInfo1.Owners) 
            {
                if (o.Visible)
                {
                    // The owner key is parsed as an index into KeyModalityTemplateMap, and the
                    // resulting "MODALITY;TEMPLATE" identifier selects the SPS keys. A non-numeric
                    // key or a missing identifier throws here.
                    List<string> spsKeys = ModalityTemplateToSPSDict[KeyModalityTemplateMap[int.Parse(o.Key)]];
                    StringBuilder spsSb = new StringBuilder();
                    SPSCodes spsDs = ProcedureCodePickerCtr.mSpCodes;
                    foreach (string spsKey in spsKeys)
                    {
                        // Each SPS key string is parsed to decimal and looked up in the SPS code
                        // table shared through ProcedureCodePickerCtr.
                        SPSCodes.SPS_CODERow spsRow = spsDs.SPS_CODE.FindBySPS_CODE_KEY(decimal.Parse(spsKey));
                        spsSb.Append(spsRow.DESCRIPTION);
                        spsSb.Append(", ");
                    }
                    // Drops the comma of the separator that was appended after the last
                    // description.
                    spsSb.Remove(spsSb.Length - 2, 1);
                    // Splitting on newline keeps the rest of the name, as built by
                    // GetModalityDisplayName, so that only the SPS line is replaced.
                    chunks = System.Text.RegularExpressions.Regex.Split(o.Name, "\n");
                    chunks[0] = spsSb.ToString(); testSize = g.MeasureString(chunks[0], f);
                    // Truncation applies only when the measured width, less 10, is greater than
                    // the owner width less twice the per-side margin.
                    if(testSize.Width-10 > ((OwnerSizeInPoints - 2 * charSize.Width)))
                    {
                        // The number of characters kept is proportional to the width available
                        // after the margins and the ellipsis, plus one. Example: 40 characters
                        // measuring 400 with 200 available gives 40*200/400+1 = 21. Because the
                        // available width is less than the measured width, this never exceeds the
                        // text length.
                        int max = (int)(chunks[0].Length * 
						    ((OwnerSizeInPoints - 2 * charSize.Width - dotSize.Width)) / testSize.Width) + 1;
					    updatedName.Append("");
					    // Math.Max keeps Substring from receiving a negative length when the
					    // column is narrower than the margins and the ellipsis together.
					    updatedName.Append(chunks[0].Substring(0, Math.Max(0, max)));
					    updatedName.Append("...");
					    updatedName.Append("");
                    }
                    else
                    {
                        updatedName.Append("");
                        updatedName.Append(chunks[0]);
                        updatedName.Append("");
                    }

                    // Lines after the first are appended back with their newline separators, so
                    // the name keeps the same number of lines.
                    for (int i = 1; i < chunks.Length; i++)
                    {
                        updatedName.Append("\n");
                        updatedName.Append("");
                        updatedName.Append(chunks[i]);
                        updatedName.Append("");
                    }
                    // Property-changed handling is switched off only around the assignment and
                    // switched back on right after, so the rename does not go through the owner's
                    // change notifications.
                    o.CallPropertyChanged = false;
					o.Name = updatedName.ToString();
                    o.CallPropertyChanged = true;
                    // The builder is shared across owners, so it is cleared here; without this
                    // each owner's name would also contain the names of the owners before it.
                    updatedName.Length = 0;
                }
            }
            f.Dispose();
            g.Dispose();
            bmp.Dispose();
        }

        /// <summary>
        /// Returns the first owner in collection order whose Visible flag is set, or null when none
        /// is visible.
        /// </summary>
        private Owner GetFirstVisibleOwner()
        {
            foreach (Owner o in ultraCalendarInfo1.Owners)
            {
                if (o.Visible)
                    return o;
            }
            return null;
        }

        #endregion
        #region Public Functions

        /// <summary>
        /// Builds two texts for a modality. dispName is the owner name: a line of SPS descriptions,
        /// a "CODE - TYPE" line, and the location codes split over two lines. The return value is a
        /// translated, longer description using the modality and location descriptions. It depends
        /// on the shared SPS table in ProcedureCodePickerCtr being loaded.
        /// </summary>
        static public string GetModalityDisplayName(ModalityDataSet.MODALITYRow mDr, List<string> SPSs, out string dispName)
        {
            StringBuilder cSPSs = new StringBuilder();

            // Each key in SPSs must exist in the SPS table; the description row is read without a
            // null check.
            SPSCodes spsDs = ProcedureCodePickerCtr.mSpCodes;
            foreach (string x in SPSs)
            {
                SPSCodes.SPS_CODERow spsRow = spsDs.SPS_CODE.FindBySPS_CODE_KEY(decimal.Parse(x));
                cSPSs.Append(spsRow.DESCRIPTION);
                cSPSs.Append(", ");
            }
            cSPSs.Remove(cSPSs.Length - 2, 1);

            // The organization key is read through the generic column indexer and parsed from its
            // string form.
            decimal orgKey = decimal.Parse(mDr["ORG_STRUCTURE_KEY"].ToString());
            OrgStrucResourceDataSet.ORG_STRUCTURERow[] resources = ModalityLocation.GetOrgDataRows(orgKey);
            // The first half of the locations, rounded up, goes on one line and the rest on the
            // next. Example: 5 resources give loopTo = 3, so codes 0–2 go on the first line and
            // codes 3–4 on the second.
            int loopTo = (int)Math.Ceiling(resources.Length / 2.0);
            int resourceDex = 0;
            // The first line is the SPS list, which is the line FixOwnersShortName later replaces
            // and truncates to fit the column.
            dispName = cSPSs.ToString() + "\n" + mDr.CODE.Trim() + " - " + mDr.MODALITY_TYPE_CODE + "\n";
            for (resourceDex = 0; resourceDex < loopTo; resourceDex++)
            {
                if (resourceDex == 0)
                    dispName += "";
                else
                    dispName += ", ";

                dispName += resources[resourceDex].CODE.Trim();
            }

            dispName = dispName + "\n";

            for (resourceDex = loopTo; resourceDex < resources.Length; resourceDex++)
            {
                if (resourceDex == loopTo)
                    dispName += "";
                else
                    dispName += ", ";

                dispName += resources[resourceDex].CODE.Trim();
            }

            // The template is translated before formatting, so any translation has to keep the
            // {0}, {1} and {2} placeholders.
            string dscr = GUIIntercept.ApplyTranslation("Studies: {0}\n" +
                                                        "Modality: {1}, Type: {2}\n" +
                                                        "Location:");
            // The SPS builder fills {0} through its string form; a single space separates
            // "Location:" from the first location description.
            dscr = string.Format(dscr, cSPSs, mDr.DESCRIPTION.Trim(), mDr.MODALITY_TYPE_CODE) + " ";
            for (resourceDex = 0; resourceDex < loopTo; resourceDex++)
            {
                if (resourceDex == 0)
                    dscr += "";
                else
                    dscr += ", ";

                dscr += resources[resourceDex].DESCRIPTION.Trim();
            }
            // The second half of the locations starts on a new line indented by spaces, so it sits
            // under the first half.
            dscr += "\n               ";
            for (resourceDex = loopTo; resourceDex < resources.Length; resourceDex++)
            {
                if (resourceDex == loopTo)
                    dscr += "";
                else
                    dscr += ", ";

                // Uses DESCRIPTION, where dispName uses CODE, for the same resources.
                dscr += resources[resourceDex].DESCRIPTION.ToString().Trim();
            }

            return dscr;
        }

        #endregion
        #region Private Methods

        //Sort the modalities so they are in the same order for display and the mapping from the owner to
        //TFS 130239 - TFS 12533
        private List<string> GetSortedModalities(Dictionary<string,List<string>> ModalityTemplateToSPSDict)
        {
            //The key for the incoming dictionary looks like  this             MODALITY;TEMPLATE
            List<string> ModalityTemplateToSPSDictKeys = ModalityTemplateToSPSDict.Keys.Select(x => x.Split(';')[0]).ToList();
            List<string> fullName = new List<string>();
            // Each element of the sorted list is treated as an Owner whose Key is a modality key,
            // and it is compared against the modality part of the dictionary keys.
            ArrayList SortedMods = GetSortedArrayOfModalities();
            Dictionary<string, int> modalityOrder = new Dictionary<string, int>();
            int position = 1;
            List<KeyValuePair> sortedEntries;

            //Number the modalities that are in the dictionary in their sorted order
            foreach (Owner sortedOwner in SortedMods)
            {
                if (ModalityTemplateToSPSDictKeys.Contains(sortedOwner.Key))
                {
                    // Positions run 1, 2, 3… and are given only to modalities found in the
                    // dictionary, so the numbers have no gaps.
                    modalityOrder[sortedOwner.Key] = position;
                    position++;
                }
            }

            // Entries for several templates of one modality all receive that modality's position.
            sortedEntries = new List<KeyValuePair>();
            foreach (KeyValuePair<string, List<string>> entry in ModalityTemplateToSPSDict)
            {
                string modality = entry.Key.Split(';')[0];
                // A modality present in the dictionary but absent from the sorted modalities (for
                // example deleted from the modality table) has no position and is left out.
                if (!modalityOrder.ContainsKey(modality))
                    continue;
                KeyValuePair orderedEntry = new KeyValuePair(entry.Key, modalityOrder[modality]);
                sortedEntries.Add(orderedEntry);
            }

            // Sorting uses the comparison defined by the KeyValuePair type, with each entry
            // holding its full key and its position.
            sortedEntries.Sort();

            //Return the new SORTED key list
            foreach (KeyValuePair OwnerEntry in sortedEntries)
                fullName.Add((string)OwnerEntry.Key);

            // The result contains full "MODALITY;TEMPLATE" keys, not just modality keys.
            return fullName;
        }

        /// <summary>
        /// Pads BasicString on the right with CharToAdd. A string already at or beyond
        /// DesiredStringLength is returned unchanged, never shortened.
        /// </summary>
        private string AddCharsToString(string BasicString, int DesiredStringLength, char CharToAdd)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(BasicString);
            // The loop starts at Length, so just enough characters are added to reach
            // DesiredStringLength. Example: "ab" with length 4 gets 2 characters, giving 4 in all.
            for (int dex = BasicString.Length; dex < DesiredStringLength; dex++)
            {
                sb.Append(CharToAdd);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Maps an owner back to its modality key. Example, one-to-N: owner key "3" with
        /// KeyModalityTemplateMap[3] = "12;7" gives modality 12. In one-to-one mode the owner key
        /// is parsed directly.
        /// </summary>
        public decimal GetModalityByOwner(Owner owner)
        {
            decimal modKey;
            if (OneToN)
            {
                modKey = decimal.Parse(KeyModalityTemplateMap[int.Parse(owner.Key)].Split(';')[0]);
            }
            else
            {
                modKey = decimal.Parse(owner.Key);
            }
            return modKey;
        }

        /// <summary>
        /// Collects every owner whose identifier has the given modality. In one-to-N mode it scans
        /// the owner identifiers of every SPS; in one-to-one mode the single owner is keyed by the
        /// modality's string form.
        /// </summary>
        private List<Owner> GetOwnersByModality(decimal modality)
        {
            string ownerKey = null;
            List<Owner> result = new List<Owner>();

            if (OneToN)
            {
                foreach (string sps in SPSToModalityTemplateDict.Keys)
                {
                    foreach (string ownerIdentifer in SPSToModalityTemplateDict[sps])
                    {
                        decimal mod = decimal.Parse(ownerIdentifer.Split(';')[0]);
                        if (mod == modality)
                        {
                            // The owner key is the identifier's position in
                            // KeyModalityTemplateMap, converted to a string.
                            ownerKey = KeyModalityTemplateMap.FindIndex(s => s == ownerIdentifer).ToString();
                            // One identifier can be listed under several SPS keys, so the Contains
                            // check stops the same owner from being added twice.
                            if (!(result.Contains(ultraCalendarInfo1.Owners[ownerKey])))
                            {
                                result.Add(ultraCalendarInfo1.Owners[ownerKey]);
                            }
                        }
                    }
                }
            }
            else
            {
                ownerKey = modality.ToString();
                result.Add(ultraCalendarInfo1.Owners[ownerKey]);
            }
            return result;
        }

        /// <summary>
        /// Finds the owner for a given SPS and modality. In one-to-N mode it returns null when the
        /// SPS has no entry or none of its identifiers has that modality.
        /// </summary>
        private Owner GetOwner(decimal sps, decimal modality)
        {
            string ownerKey = null;

            if (OneToN)
            {
                if (!SPSToModalityTemplateDict.ContainsKey(sps.ToString()))
                    return null;

                // The loop does not stop at a match, so if several identifiers for the SPS have
                // the same modality, the last one decides the owner.
                foreach (string ownerIdentifer in SPSToModalityTemplateDict[sps.ToString()])
                {
                    decimal mod = decimal.Parse(ownerIdentifer.Split(';')[0]);
                    if (mod == modality)
                        ownerKey = KeyModalityTemplateMap.FindIndex(s => s == ownerIdentifer).ToString();
                }
            }
            else
            {
                // In one-to-one mode the SPS is ignored and the owner key is the modality key as a
                // string.
                ownerKey = modality.ToString();
            }

            if (ownerKey == null)
                return null;
            else
                return ultraCalendarInfo1.Owners[ownerKey];
        }

        /// <summary>
        /// Creates the calendar info inside the components container and attaches it to
        /// calTimeSlots and ultraMonthViewSingle1, so both views work on the same owners and
        /// appointments. It also wires the appointment and selection events to this control's
        /// handlers.
        /// </summary>
        private void InitAptCalendarInfo()
        {
            ultraCalendarInfo1 = new UltraCalendarInfo(this.components);
            calTimeSlots.CalendarInfo = ultraCalendarInfo1;

            // Appointments are time-slot bookings only; all-day events are turned off.
            ultraCalendarInfo1.AllowAllDayEvents = false;

            // Both the appointment and owner bindings resolve their binding context through this
            // control.
            ultraCalendarInfo1.DataBindingsForAppointments.BindingContextControl = this;
            ultraCalendarInfo1.DataBindingsForOwners.BindingContextControl = this;

            ultraCalendarInfo1.SelectTypeDay = SelectType.Single;

            ultraCalendarInfo1.AfterSelectedAppointmentsChange += new EventHandler(CalendarEvents_ultraCalendarInfo1_AfterAppointmentSelectedOrRemoved);
            ultraCalendarInfo1.AfterCloseAppointmentDialog += new AppointmentEventHandler(CalendarEvents_calTimeSlots_AfterAppointmentChanged);
            ultraCalendarInfo1.BeforeAppointmentRemoved += new CancelableAppointmentEventHandler(CalendarEvents_ultraCalendarInfo1_BeforeAppointmentRemoved);
            ultraCalendarInfo1.AfterAppointmentRemoved += new EventHandler(CalendarEvents_ultraCalendarInfo1_AfterAppointmentSelectedOrRemoved);
            ultraCalendarInfo1.AfterAppointmentAdded += new AppointmentEventHandler(CalendarEvents_calTimeSlots_AfterAppointmentAdded);
            ultraCalendarInfo1.BeforeDisplayAppointmentDialog += new DisplayAppointmentDialogEventHandler(CalendarEvents_ultraCalendarInfo1_BeforeDisplayAppointmentDialog);
            ultraCalendarInfo1.BeforeDisplayAppointmentDialogEnded += new EventHandler(CalendarEvents_ultraCalendarInfo1_BeforeDisplayAppointmentDialogEnded);
            ultraCalendarInfo1.AfterActiveDayChanged += new AfterActiveDayChangedEventHandler(CalendarEvents_ultraCalendarInfo1_AfterActiveDayChanged);

            // The double-click handler is attached by event name through EventHelper with the
            // calendar's own delegate type, instead of with +=.
            EventHelper.RegisterEvent(ultraCalendarInfo1, "NewAppointmentOnDoubleClick", new UltraCalendarInfo.NewAppointmentOnDoubleClickDel(ultraCalendarInfo1_NewAppointmentOnDoubleClick));

            ultraCalendarInfo1.BeforeSelectedAppointmentsChange += new BeforeSelectedAppointmentsChangeEventHandler(CalendarEvents_ultraCalendarInfo1_BeforeSelectedAppointmentsChange);

            ultraMonthViewSingle1.CalendarInfo = ultraCalendarInfo1;
        }

        #region Search Modality

        /// <summary>
        ///             Consolidates the OneToOne algorithm with the OneToN algorithm.
        ///             Finds the owner with the earliest available time slot and returns the result.
        /// </summary>
        /// <param name="aSched"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        private Appointment Search_getNextAppointmentOneToN(Appointment aSched, DateTime start, DateTime end)
        {
            #region Hide Unavailable Rooms

            // Unavailable rooms are hidden only when the "show unavailable" box is unchecked and
            // HideUnavailableRooms is set. Without the user preference, hiding happens only if the
            // unavailable color is not among the valid colors; with the preference it always
            // happens.
            if (!chkShowUnavailable.Checked && HideUnavailableRooms)
            {
                if (!mUserPreferenceHideModalites)
                {
                    if (!lstOfValidColours.Contains(mColorUnavailable))
                    {
                        List<string> modalitiesTHatNeedToBeHidden = Modalities_getListOfValidModalities();
                        HideUnAvaiableModalities(modalitiesTHatNeedToBeHidden, start.Date);
                    }
                }
                else
                {
                    List<string> modalitiesTHatNeedToBeHidden = Modalities_getListOfValidModalities();
                    HideUnAvaiableModalities(modalitiesTHatNeedToBeHidden, start.Date);
                }
            }
            #endregion
            // The total duration is the sum over all study keys. It uses the modality-specific
            // duration when the appointment already has an owner and the general duration
            // otherwise.
            int duration = 0;
            if (aSched.Owner != null)
            {
                decimal currModality = GetModalityByOwner(aSched.Owner); 
                foreach (decimal spsKey in aSched.StudyKeys)
                {
                    duration += GetDurationForStudyByModality(spsKey, aSched.seriesSequenceID, currModality);
                }
            }
            else
            {
                foreach (decimal studyKey in aSched.StudyKeys)
                {
                    duration += GetDurationForStudy(studyKey, aSched.seriesSequenceID);
                }
            }

            // A zero total duration means there is nothing to place, so no appointment is
            // proposed.
            if (duration == 0)
                return null;

            string modName = aSched.modality;
            List<string> owners = null;
            // Candidate owners come only from the first study key's entry; a missing entry throws
            // KeyNotFoundException.
            owners = SPSToModalityTemplateDict[aSched.StudyKeys[0].ToString()];

            
            //The search window on the other modalities starts 10 minutes after the end of the current range.
            DateTime currStart = end.AddMinutes(10);
            // -1 means no facility restriction. With an existing owner, only modalities under the
            // same parent facility are considered.
            decimal parentKey = -1;
            if (aSched.Owner != null)
                parentKey = ModalityLocation.GetParentFacilityKey(GetModalityByOwner(aSched.Owner));

            Owner earliestOwner = null;
            Owner currOwner = null;
            int durToReturn = 0;

            // Each candidate is a "MODALITY;TEMPLATE" identifier; the modality is its part before
            // the semicolon.
            foreach (string ownerNTFNMT in owners)
            {
                decimal ownerModality = decimal.Parse(ownerNTFNMT.Split(';')[0]);

                //Restricts the search to a single modality when one is forced.
                if (forcedModality != -1 && forcedModality != ownerModality)
                    continue;

                if (parentKey != -1)
                {
                    if (parentKey != ModalityLocation.GetParentFacilityKey(ownerModality))
                        continue;
                }

                // The identifier's position in KeyModalityTemplateMap selects the owner by
                // collection index, offset by one. Identifiers not in the map are skipped.
                int indexIntoUltraCalInfo1 = KeyModalityTemplateMap.IndexOf(ownerNTFNMT);
                if (indexIntoUltraCalInfo1 > -1)
                {
                    currOwner = ultraCalendarInfo1.Owners[indexIntoUltraCalInfo1 + 1];
                    if (!(currOwner.Visible))
                        continue;

                    // The duration is recomputed for each candidate's modality, and the winner's
                    // duration is kept in durToReturn for the final end time.
                    duration = UpdateDuration(aSched, ownerModality);
                    DateTime apt = Search_GetEarliestApt(currOwner, start, end, duration);
                    // A candidate whose earliest slot equals the current best start is recorded in
                    // mMissedAppointments as an alternative with the same studies and series.
                    if (apt == currStart)
                    {
                        Appointment newAptSame = new Appointment(currStart, currStart.AddMinutes(duration));
                        newAptSame.barColor = mActiveItemGoodBarColor;
                        newAptSame.Owner = currOwner;
                        newAptSame.Subject = "";
                        newAptSame.Description = "";
                        newAptSame.StudyKeys = aSched.StudyKeys;
                        newAptSame.seriesSequenceID = aSched.seriesSequenceID;
                        newAptSame.series = aSched.series;
                        mMissedAppointments.Add(newAptSame);
                    }
                    // A strictly earlier slot becomes the new best and clears the alternatives.
                    // Example: end 10:00 gives an initial bound of 10:10; owner A at 9:30 becomes
                    // best, owner B at 9:30 is added as an alternative, and owner C at 9:00 clears
                    // the list and becomes best.
                    if (apt.CompareTo(currStart) < 0)
                    {
                        mMissedAppointments = new List<Appointment>();
                        durToReturn = duration;
                        currStart = apt;
                        earliestOwner = currOwner;
                    }
                }
            }

            // No owner beat the initial bound of end plus 10 minutes, so there is no suggestion.
            if (earliestOwner == null)
                return null;

            // The incoming appointment is changed in place and returned, rather than a copy.
            aSched.StartDateTime = currStart;
            aSched.EndDateTime = currStart.AddMinutes(durToReturn);


            aSched.BarColor = mActiveItemGoodBarColor;
            aSched.Owner = earliestOwner;
            aSched.Subject = "";
            aSched.Description = "";

            return aSched;
            
        }

        #endregion

        /// <summary>
        ///             This is designed for 1:n scheduling.
        ///             Uses the mapping to get the right owner/row that is needed to color.
        /// TFS 130687, 130239 - Given an owner and timeOfDay as a cell in the UltraCalendar, find out what color it
        /// interacts with the calendar as, and what color it should be.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ownerMapKey"></param>
        /// <param name="timeOfDay"></param>
        /// <returns></returns>
        private Color GetOneToNColor(object sender, string ownerMapKey, DateTime timeOfDay)
        {
            //KeyModalityTemplateMap is the core mapping mechanism for 1:1 and 1:n
            string currOwnerKeyTemplateKeyMap = KeyModalityTemplateMap[int.Parse(ownerMapKey)];
            // The same string key is used both as an index into KeyModalityTemplateMap and as the
            // owner's key in the calendar.
            Owner currOwner = ultraCalendarInfo1.Owners[ownerMapKey];
            string ModalityKey, currSPSKey;

            //pull apart the map so we can use it like a 1:1
            SchedulingUtilities.getOwnerParts(currOwnerKeyTemplateKeyMap, out ModalityKey, out currSPSKey);

            //Temporarily assume the first entry will be in there for SPS to ensure it is unique. Now through the sps we will use the aspects of
            //GetColor to be able to get the TemplateKey and Version that are expected in the calendar.
            string currSPS = ModalityTemplateToSPSDict[currOwnerKeyTemplateKeyMap][0];
            
            //TFS 130687 - if this owner does not exist in the dictionary, then populate it to use it
            if (!ScheduleExceptionsByModality.ContainsKey(decimal.Parse(ModalityKey)))
                PopulateListOfScheduleExceptions(decimal.Parse(ModalityKey));    

            // bgColor starts as the unavailable indicator's color and is changed only by holidays,
            // template colors and resource checks below.
            Color bgColor = GetColorByIndicatorKey(mUnavailableIndicatorKey);

            //Add in the Resource Availability Exceptions to the schedule exceptions.
            //TFS 130687 - if this owner does not exist in the dictionary, then populate it to use it
            if (!mAvailabilityExceptionsByModality.ContainsKey(ModalityKey)) 
                PopulateListOfAvailabilityExceptions(ModalityKey);

            DateTime timeOfDayDate;
            HolidayDataSet holidayDs;
            System.Data.DataRow[] holidayDr;

            //TFS 130239 - Is the cell that is being colored inside the timeSpan of the cell before?
            if (isStillInPreviousTimeBlockForOwner(currOwnerKeyTemplateKeyMap, timeOfDay))
            {
                #region Re-use cached time slot color for owner

                // Even inside the previous block, a modality exception covering this time takes
                // priority. prevColor is saved before the cache call and restored after, so a
                // TransparentColor result leaves the block's color as it was.
                DateSpan exc = GetDateSpanByModalityException(ModalityKey, timeOfDay);
                if (exc != null)
                {
                    Color tmp = prevColor;
                    //TFS 130239 - this is the generation of the cache for exceptions
                    Color tmp2 = CacheTimeSlotEntryForOwner(timeOfDay, exc.End, exc, currOwnerKeyTemplateKeyMap);
                    if (tmp2 != TransparentColor)
                    {
                        return tmp2;
                    }
                    prevColor = tmp;
                    
                    // The indicator description is looked up by the color's string form in
                    // mColorDescriptionMap.
                    if (mColorDescriptionMap.ContainsKey(prevColor.ToString()))
                        LastIndicatorDesc = mColorDescriptionMap[prevColor.ToString()];
                }

                // A schedule exception for this modality, schema and the owner's first SPS
                // overrides the reused block color.
                DateSpan schExc = GetDateSpanByScheduleException(Convert.ToDecimal(ModalityKey), mPatientScheduleSchemaKey, Convert.ToDecimal(currSPS), timeOfDay);
                if (schExc != null)
                {
                    Color tmp2 = CacheTimeSlotEntry(timeOfDay, schExc.End, schExc, ModalityKey);

                    return tmp2;
                }
                #endregion
                // No exception applies, so the cell continues the color of the block it belongs
                // to.
                return prevColor;
            } //END OF IF

            //TFS 130239 - every cell not in the timeSpan of the previous cell will go through this manner of coloring
            else
            {
                // Drops the time part by converting to a short date string and parsing it back.
                timeOfDayDate = DateTime.Parse(timeOfDay.ToShortDateString());
                holidayDs = ProcedureCodePickerCtr.mHolidayReadOnly;
                holidayDr = null;
                try
                {
                    // Active holidays on this date are queried with a DataTable filter that uses
                    // the current culture's date text. If the filter throws, the query is retried
                    // with the invariant sortable pattern; a second failure is rethrown.
                    holidayDr = holidayDs.HOLIDAY.Select(String.Concat(new String[] {
                        holidayDs.HOLIDAY.HOLIDAY_DATEColumn.ColumnName,
                        " = '",
                        (timeOfDayDate).ToString(),
                        "' AND ",
                        holidayDs.HOLIDAY.ACTIVEColumn.ColumnName,
                        " = 'Y'"
                    }));
                }
                catch
                {
                    try
                    {
                        holidayDr = holidayDs.HOLIDAY.Select(holidayDs.HOLIDAY.HOLIDAY_DATEColumn.ColumnName + " = '" + 
                            (timeOfDayDate).ToString(System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat.SortableDateTimePattern) + "' " +
                            "AND " + holidayDs.HOLIDAY.ACTIVEColumn.ColumnName + " = 'Y'");
                    }
                    catch { throw; }
                }
                
                string colorDescription = "";
                // A modality key not found in the table skips the open and close date checks.
                ModalityDataSet.MODALITYRow currModRow = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(decimal.Parse(ModalityKey));
                if (currModRow != null)
                {
                    if (!currModRow.IsOPEN_DATENull())
                    {
                        DateTime todayDate = DT_MakeStartOfDay(timeOfDay);
                        DateTime openDate = DT_MakeStartOfDay(currModRow.OPEN_DATE);
                        // A day before the modality's open date is unavailable for the whole day,
                        // so the entry is cached until 23:59:59 with the open date as its
                        // description.
                        if ((todayDate).CompareTo(openDate) < 0)
                        {
                            DateSpan tmp = DateSpan.CreateSpanWithMinMax(todayDate, openDate);
                            tmp.Tag = mColorUnavailable;
                            tmp.Description = GUIIntercept.ApplyTranslation("Open Date:") + currModRow.OPEN_DATE.ToLongDateString();
                            return CacheTimeSlotEntryForOwner(timeOfDay, new DateTime(todayDate.Year, todayDate.Month, todayDate.Day, 23, 59, 59), tmp, currOwnerKeyTemplateKeyMap);
                        }
                    }

                    if (!currModRow.IsCLOSE_DATENull())
                    {
                        DateTime todayDate = DT_MakeStartOfDay(timeOfDay);
                        DateTime closeDate = DT_MakeStartOfDay(currModRow.CLOSE_DATE);
                        // From the close date onward, every day is unavailable in the same way,
                        // with the close date as its description.
                        if (todayDate.CompareTo(closeDate) >= 0)
                        {
                            DateSpan tmp = DateSpan.CreateSpanWithMinMax(todayDate, closeDate);
                            tmp.Tag = mColorUnavailable;
                            tmp.Description = GUIIntercept.ApplyTranslation("Close Date:") + currModRow.CLOSE_DATE.ToLongDateString();
                            return CacheTimeSlotEntryForOwner(timeOfDay, new DateTime(todayDate.Year, todayDate.Month, todayDate.Day, 23, 59, 59), tmp, currOwnerKeyTemplateKeyMap);
                        }
                    }
                }

                    //Change to hold all SPS keys for multiple SPS
                List<decimal> templateKeyOrder = new List<decimal>();
                Hashtable templateKeyInfo = new Hashtable();
                // Owners whose SPS part starts with "sek:" get no templates, so the template loop
                // below does nothing for them.
                if (!currSPSKey.StartsWith("sek:"))
                    templateKeyInfo = GetMultipleTemplatesByStudies(templateKeyOrder, ModalityKey, currSPSKey);
                // Templates are always applied in ascending key order, which decides how their
                // colors are merged.
                templateKeyOrder.Sort();

                //TFS 130687 - ALL OF THIS IS GATHERED TO GENERATE  COLOR
                int dayOfWeek = (int)timeOfDay.DayOfWeek;
                // Starts at DateTime.MaxValue and is narrowed to the earliest end of any color
                // found; this becomes the end of the cached block.
                DateTime firstDateAvailable = DateTime.MaxValue;

                //Default color to clinic open....
                Color bgClr = GetColorByIndicatorKey(mUnavailableIndicatorKey);
                decimal storedOwnerKey = decimal.MinValue;
                // A holiday replaces all template coloring for the day. Reaching this point means
                // one of the two queries succeeded.
                if (holidayDr.Length > 0)
                {
                    #region IsHoliday

                    //Holiday will supersede any coloring from any of the templates for this timeOfDay
                    //Retrieve a title for a holiday indicator and tack that onto the end of what we have for the cell

                    //Get the Holiday Indicator and set the Default Color
                    AVAILABILITY_INDICATORDataSet.AVAILABILITY_INDICATORRow holidayIndRow = null;
                    // The holiday indicator comes from the configured default key. If that
                    // indicator is missing, the day keeps the default unavailable color.
                    holidayIndRow = ProcedureCodePickerCtr.mAvailabilityIndicator.AVAILABILITY_INDICATOR.FindByAVAILABILITY_INDICATOR_KEY((decimal)GUIConfiguration.getInstance().DefHolidayIndKey);
                    if (holidayIndRow != null)
                    {
                        bgClr = GetColor(holidayIndRow);
                        prevTimeOfDay = timeOfDayDate;
                        // The holiday color lasts until the next midnight.
                        endOfColor = prevTimeOfDay.AddDays(1);
                        if (endOfColor.CompareTo(firstDateAvailable) < 0)
                        {
                            firstDateAvailable = endOfColor;
                        }

                        colorDescription = holidayIndRow.DESCRIPTION;
                        bgColor = bgClr;
                    }
                    #endregion
                }
                else
                {
                    #region !IsHoliday

                    //Going in by time span
                    DateSpan modDateSpan = GetDateSpanByModalityException(ModalityKey, timeOfDay);
                    if (modDateSpan != null)
                    {
                        Color tmp = prevColor;
                        //TFS 130239, 130687 - GenFromCache
                        Color tmp2 = CacheTimeSlotEntryForOwner(timeOfDay, modDateSpan.End, modDateSpan, currOwnerKeyTemplateKeyMap);
                        if (tmp2 != TransparentColor)
                        {
                            return tmp2;
                        }
                        prevColor = tmp;
                    }

                    //TFS 130239, 130687 - GenFromCache
                    DateSpan schDateSpan = GetDateSpanByScheduleException(Convert.ToDecimal(ModalityKey), mPatientScheduleSchemaKey, decimal.Parse(currSPS), timeOfDay);
                    if (schDateSpan != null)
                    {
                        Color tmp2 = CacheTimeSlotEntry(timeOfDay, schDateSpan.End, schDateSpan, ModalityKey);
                        // The owner header is tinted while a schedule exception applies and reset
                        // to transparent when none does.
                        currOwner.HeaderAppearance.BackColor = Color.FromArgb(203, 169, 171);
                        currOwner.HeaderAppearance.BorderColor = Color.FromArgb(203, 169, 171);

                        return tmp2;
                    }

                    currOwner.HeaderAppearance.BackColor = Color.Transparent;
                    currOwner.HeaderAppearance.BorderColor = Color.Transparent;

                    //TFS 130239 - for every template key for this modality...
                    foreach (decimal tempKey in templateKeyOrder)
                    {
                        //Determine the version of the template given the time
                        decimal tempKeyVersionNumber = FindTemplateVersion(tempKey, timeOfDay);
                        //TFS 130687
                        if (tempKeyVersionNumber > decimal.MinValue)
                        {
                            endOfColor = timeOfDay;

                            // GetColor returns the template version's color at this time and,
                            // through endOfColor, where that color stops.
                            Color tempColor = GetColor(mPatientScheduleSchemaKey, tempKeyVersionNumber, dayOfWeek, timeOfDay, out endOfColor);

                            //This is a torture test for indicators that span templates.  Once we get the right version of the template
                            //we still have to test to see if that template is assinged to the current SPS - we may cross into AFTER the time
                            if (bgColor == Color.WhiteSmoke)
                            {
                                // While bgColor is still the initial color, a template's color is
                                // used only if the template is assigned to the SPS currently
                                // selected in the picker.
                                decimal selectedSpsKey = GetSelectedSpsCodeKey();
                                foreach (KeyValuePair kvp in (List<KeyValuePair>)templateKeyInfo[tempKey])
                                {
                                    if (kvp.key.Equals(selectedSpsKey))
                                    {
                                        bgColor = tempColor;
                                        break;
                                    }
                                }
                            }

                            // From the second template on, differing colors are merged so that an
                            // available color beats unavailable. Example: template A gives
                            // unavailable and template B gives an open color; at B, bgColor
                            // becomes the open color and bgClr follows it.
                            if (tempColor != bgClr && storedOwnerKey != decimal.MinValue)
                            {
                                //TFS 130687
                                if (tempColor == GetColorByIndicatorKey(mUnavailableIndicatorKey))
                                {
                                    bgColor = bgClr;
                                }
                                else if (bgColor == GetColorByIndicatorKey(mUnavailableIndicatorKey))
                                {
                                    bgColor = tempColor;
                                }
                                bgClr = bgColor;
                            }
                            else
                            {
                                bgClr = tempColor;
                            }

                            // The block ends at the earliest point where any template's color
                            // changes.
                            if (endOfColor.CompareTo(firstDateAvailable) < 0)
                            {
                                firstDateAvailable = endOfColor;
                            }
                        }
                        // Set even when no version was found, so any later template is merged
                        // rather than taken as the first.
                        storedOwnerKey = tempKey;

                    } //END OF FOREACH

                    #endregion
                } //END OF IF

				//Availability Task Colorize...
				if (bgClr != mColorUnavailable) 
                {
					// Resources are checked only for cells that are not already unavailable.
					// ResourceAvailable can also move firstDateAvailable through the ref argument.
					if (AreResourcesRequired(Convert.ToDecimal(currSPS))) 
                    {
						//TFS 130687
						if (!ResourceAvailable(timeOfDay, ref firstDateAvailable, Convert.ToDecimal(ModalityKey), Convert.ToDecimal(currSPS))) 
                        {
							colorDescription = GUIIntercept.ApplyTranslation("Resource is Unavailable");
							bgClr = mColorUnavailable;
							bgColor = bgClr;
						}
					}
                }

                //PATIENT APPT TASK...
                DateTime currentDay = DT_MakeStartOfDay(timeOfDay);
                // The patient's own appointments on this day can mark the cell as booked or cut
                // the block short.
                if (mThisPatientsAptsByDate.ContainsKey(currentDay))
                {
                    #region Does Patient Have Appt?

                    // If the block end lies before this time, the block is stretched to the end of
                    // the day before testing for overlaps.
                    if (timeOfDay.CompareTo(firstDateAvailable) > 0)
                        firstDateAvailable = new DateTime(timeOfDay.Year, timeOfDay.Month, timeOfDay.Day, 23, 59, 59);

                    DateSpan currDs = new DateSpan(timeOfDay, firstDateAvailable);
                    foreach(DateSpan checkDs in mThisPatientsAptsByDate[currentDay])
                    {
                        // Only a real overlap of non-zero length counts. Example: a block
                        // 9:00–12:00 against an appointment 10:00–10:30 ends the block at 10:00,
                        // while an appointment 9:00–9:45 marks the cell booked until 9:45.
                        DateSpan comb = currDs.Intersect(checkDs);
                        if (comb != DateSpan.NoValueDateSpan &&
                            comb.Start.CompareTo(comb.End) != 0)
                        {
                            
                            if (comb.Start <= currDs.Start.AddMinutes(1))
                            {
                                bgClr = SchColors.GetInstance().SchedulePatientAlreadyBooked;                                
                                colorDescription = GUIIntercept.ApplyTranslation("Patient is already booked");                                    
                                firstDateAvailable = comb.End;
                                break;
                            }
                            else
                            {
                                firstDateAvailable = comb.Start;
                                break;
                            }
                        }
                    }
                        
                    #endregion
                } //END OF IF



                #region If Existing Ds isn't there, then add it
                // The final color and block span are passed to CacheTimeSlotEntryForOwner, and its
                // result is returned. Later cells for this owner are tested against the previous
                // block by isStillInPreviousTimeBlockForOwner at the top of this method.
                bgColor = bgClr;
                DateSpan currDsii = DateSpan.CreateSpanWithMinMax(timeOfDay, firstDateAvailable);
                currDsii.Tag = bgClr;
                currDsii.Description = colorDescription;

                return CacheTimeSlotEntryForOwner(timeOfDay, firstDateAvailable, currDsii, currOwnerKeyTemplateKeyMap);
                #endregion

            } //END OF IF
        }

        #endregion
    }
}
