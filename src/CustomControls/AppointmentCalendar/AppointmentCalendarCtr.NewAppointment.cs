/*
 * Maintains the appointment calendar's scheduling state in several ways. It moves the grid's
 * current row to a given SPS code, and it removes existing appointments that a newly
 * double-clicked appointment replaces. It narrows the procedure (study) codes shown for a modality
 * or a modality/template owner, backed by dictionaries that cache schedule-row selections between
 * calls. Other handlers change the slot interval and zoom, rebuild the availability-indicator
 * legend, show or hide details, confirm and delete an appointment, and report validation errors to
 * the parent data window. Work that removes appointments raises LoadApts_mBlnLoading for its
 * duration and clears it in a finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Infragistics.Win.UltraWinSchedule;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.Utils;
using log4net;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Lib;
using Velneto.RISr2.r2Lib.util;
using System.IO.IsolatedStorage;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using System.Linq;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    using ProcedureCodePicker = Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
    /// <summary>
    /// ultra calendar
    /// </summary>
    public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
    {
        /// <summary>
        /// Moves the grid's current row to the first non-deleted row whose SPS_CODE_KEY equals the
        /// argument, then repaints the time slots. Nothing happens when no parent data window is
        /// found or when no row matches.
        /// </summary>
        private void SetSelectedSpsCodeKey(decimal spsCodeKey)
        {
            var grid = mAltDataGrid;
            var dataWindow = ControlHelper.FindParentDataWindow(this);
            if (dataWindow != null)
            {
                // The CurrencyManager owns the current position, so setting its Position and
                // selecting the grid row are done together to keep the two in step.
                var info = grid.BindingContext[grid.DataSource] as CurrencyManager;
                var index = 0;
                foreach (DataRowView dataRowView in info.List)
                {
                    // Deleted rows are never matched, but the index still advances past them.
                    if (dataRowView.Row.RowState != DataRowState.Deleted)
                    {
                        if ((decimal)dataRowView.Row["SPS_CODE_KEY"] == spsCodeKey)
                        {
                            // A Position of -1 means there is no current row, so there is nothing
                            // to unselect.
                            if (info.Position > -1)
                            {
                                grid.UnSelect(info.Position);                                
                            }
                            info.Position = index;
                            grid.Select(index);
                            // The cached slot colours are cleared and the control invalidated so
                            // that the slots are repainted.
                            calTimeSlots.CalendarInfo.Owners.ClearTimeColourCache();
                            calTimeSlots.Invalidate();
                            return;
                        }

                    }
                    // Counting every row keeps index equal to the list position. With rows A,
                    // deleted B and C, C is found at index 2.
                    index++;
                }
            }
        }

        /// <summary>
        /// Handler for a double-click that creates an appointment. The suggested appointment plus
        /// any appointments carried in its Tag form the batch being added. Existing active
        /// appointments that have an owner Tag and that share a study and series with the batch are
        /// removed. The suggested appointment is returned unchanged.
        /// </summary>
        private Appointment ultraCalendarInfo1_NewAppointmentOnDoubleClick(Appointment suggestedApt)
        {
            List<Appointment> lstCurrentAppts = new List<Appointment>(new Appointment[] { suggestedApt });
            if (suggestedApt.Tag is List<Appointment>)
                lstCurrentAppts.AddRange((List<Appointment>)suggestedApt.Tag);

            //look for appt that has the same owner key as the suggested appt
            List<Appointment> lstToRemove = new List<Appointment>();
            // Matches are gathered first and removed in a second loop, so the Appointments
            // collection is not modified while it is being enumerated.
            foreach (Appointment newAppt in ultraCalendarInfo1.Appointments)            
                if (newAppt.Owner.Tag != null)
                    if (Util_isActiveApt(newAppt))
                        if (DoesAptMatchAptsBeingAdded(newAppt, lstCurrentAppts))
                            lstToRemove.Add(newAppt);
            
            foreach (Appointment rmv in lstToRemove)
                ultraCalendarInfo1.Appointments.Remove(rmv);
            
            // Callers receive the same object that was passed in. Only the calendar's existing
            // appointments are changed.
            return suggestedApt;
        }

        /// <summary>
        /// Returns true when apt shares any study key with an item in the batch and has the same
        /// seriesSequenceID. For example, apt with keys {5,7} and sequence 2 matches an item with
        /// keys {7} and sequence 2. An item with sequence 3 does not match.
        /// </summary>
        bool DoesAptMatchAptsBeingAdded(Appointment apt, List<Appointment> aptsBeingAdded)
        {
            // Items are checked in list order. Reaching apt itself ends the search with false, so
            // an earlier item that matches can still return true first.
            foreach (Appointment appt in aptsBeingAdded)
            {
                //ignore apts that match exactly - we don't want a new copy with the edited time
                if (apt == appt)
                    return false;

                // An item without study keys is skipped, and so is everything when apt has none.
                if (apt.StudyKeys == null || appt.StudyKeys == null)
                    continue;

                foreach (decimal studyKey in apt.StudyKeys)
                    if (appt.StudyKeys.Contains(studyKey))
                        if (appt.seriesSequenceID == apt.seriesSequenceID)
                            return true;
            }
            return false;
        }

        List<KeyValuePair> GetStudiesForOwner(string ownerKey)
        {
            // Each entry of the owner's list is a numeric string that is parsed as an SPS code
            // key. A non-numeric entry makes decimal.Parse throw.
            List<string> sChildTemplates = ModalityTemplateToSPSDict[ownerKey];

            List<KeyValuePair> listKeyValue = new List<KeyValuePair>();
            SPSCodes codes = ProcedureCodePicker.ProcedureCodePickerCtr.mSpCodes;
            foreach (string child in sChildTemplates)
            {
                KeyValuePair kvPair = new KeyValuePair();
                // The description for each key comes from the shared SPS code table that the
                // procedure code picker holds.
                SPSCodes.SPS_CODERow cr = codes.SPS_CODE.FindBySPS_CODE_KEY(decimal.Parse(child));
                kvPair.key = cr.SPS_CODE_KEY;
                kvPair.value = cr.DESCRIPTION;

                listKeyValue.Add(kvPair);
            }

            return listKeyValue;
        }

        List<KeyValuePair> GetStudiesForModality(decimal modalityKey)
        {
            // Shorthand for the overload that fills in descriptions.
            return GetStudiesForModality(modalityKey, true);

        }

        /// <summary>
        /// Returns SPS_ID values, rather than code keys, for the current SPS rows that are allowed
        /// on the modality. A modalityKey of -1 means no modality is chosen, and every live row is
        /// returned.
        /// </summary>
        List<decimal> GetSPSIdsForModality(decimal modalityKey)
        {
            // The schedule group is fetched once for all rows. When it is null, only keys that are
            // already cached can match.
            ModalityScheduleGroup msg = ProcedureCodePicker.ProcedureCodePickerCtr.GetModalityScheduldeGroup(modalityKey.ToString(), SchedulingSettingsState.ModalityScheduleGroupKey);

            SPSCodes codes = ProcedureCodePicker.ProcedureCodePickerCtr.mSpCodes;

            List<decimal> listSps = new List<decimal>();

            // Deleted and Detached rows are both skipped here. The GetStudiesForModality and
            // GetStudiesForOwner overloads skip only Deleted rows.
            foreach (SPSDetail.SPSRow row in mSpsDetail.SPS.Rows)
            {
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                    continue;

                // The cache key joins schedule group, modality and code, for example "3|12|450".
                // Switching the schedule group therefore uses separate entries.
                // GetStudiesForModality builds the same key format, so each method reuses entries
                // that the other cached.
                string key = string.Format("{0}|{1}|{2}", SchedulingSettingsState.ModalityScheduleGroupKey, modalityKey, row.SPS_CODE_KEY);

                //show all SPSs when modality is blank
                if (modalityKey == -1)
                {
                    listSps.Add(row.SPS_ID);
                }
                else
                {
                    try
                    {
                        // The lock covers the check and the add together, so two callers cannot
                        // both add the same key. The later read happens outside the lock.
                        lock (lockObjModalitiesForStudy)
                            if (!ModalitiesForStudy.ContainsKey(key))
                                if (msg != null)
                                    ModalitiesForStudy.Add(key, msg.MODALITY_SCHEDULE.Select(Velneto.RISr2.Datastore.DSDetails.SPSCodes.SPS_CODE.SPS_CODE_KEYColumn.ColumnName + " = " + row.SPS_CODE_KEY));

                    }
                    catch
                    {
                        // A failure to select or add is logged at debug level and swallowed. The
                        // row is then judged only by what the cache already holds.
                        if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug(string.Format("GetSPSIdsForModality Failed to add modality for study - Modality Key {0} and SPSCodeKey = {1}", modalityKey, row.SPS_CODE_KEY));
                    }

                    // When the schedule group is null and nothing was cached, the key is absent
                    // and the row is skipped.
                    if (ModalitiesForStudy.ContainsKey(key))
                    foreach (DataRow r2 in ModalitiesForStudy[key])
                    {
                        //find matching modality key
                        if ((decimal)r2[mMsg.MODALITY_SCHEDULE.MODALITY_KEYColumn.ColumnName] == modalityKey)
                        {
                            // A single matching schedule row is enough, so the loop stops to avoid
                            // adding the same SPS_ID twice.
                            listSps.Add(row.SPS_ID);
                            break;
                        }
                    }
                }
            }
            return listSps;
        }

        /// <summary>
        /// Builds the list of code/description pairs for the live SPS rows. Codes missing from the
        /// code table are dropped. The list is then filtered to codes that have a schedule row for
        /// the modality, unless modalityKey is -1.
        /// </summary>
        List<KeyValuePair> GetStudiesForModality(decimal modalityKey, bool blnPopulateDesc)
        {
            SPSCodes codes = ProcedureCodePicker.ProcedureCodePickerCtr.mSpCodes;

            List<KeyValuePair> listAllKeyValue = new List<KeyValuePair>();

            foreach (SPSDetail.SPSRow row in mSpsDetail.SPS.Rows)
            {
                // Only Deleted rows are skipped. Detached rows are still included.
                if (row.RowState == DataRowState.Deleted)
                    continue;

                KeyValuePair kvPair = new KeyValuePair();

                kvPair.key = row.SPS_CODE_KEY;

                // Rows whose code key is not in the shared code table produce no pair.
                SPSCodes.SPS_CODERow cr = codes.SPS_CODE.FindBySPS_CODE_KEY(row.SPS_CODE_KEY);
                if (cr != null)
                {
                    if (blnPopulateDesc)
                        kvPair.value = cr.DESCRIPTION;
                    else
                        kvPair.value = "";

                    kvPair.Key = kvPair.key; // callers read either pair of members
                    kvPair.Value = kvPair.value;
                    // Contains decides by KeyValuePair's own equality. The filtering loop below
                    // also removes duplicates by key.
                    if (!listAllKeyValue.Contains(kvPair))
                        listAllKeyValue.Add(kvPair);
                }
            }

            // The -1 case returns before any schedule group is looked up.
            if (modalityKey == -1) //blank modality show all
                return listAllKeyValue;

            //if we get here, this is a genuine rqst to screen out certain study types
            ModalityScheduleGroup msg = ProcedureCodePicker.ProcedureCodePickerCtr.GetModalityScheduldeGroup(modalityKey.ToString(), SchedulingSettingsState.ModalityScheduleGroupKey);

            List<KeyValuePair> listKeyValue = new List<KeyValuePair>();

            // implement a cache for ModaliteForStudies....
            foreach (KeyValuePair kvPair in listAllKeyValue)
            {
                // Uses the same group|modality|code key as GetSPSIdsForModality, for example
                // "3|12|450", so the two methods share cached selections.
                string key = string.Format("{0}|{1}|{2}", SchedulingSettingsState.ModalityScheduleGroupKey, modalityKey, kvPair.key);
                try
                {
                    // The check and the add run under the shared lock. A null schedule group adds
                    // nothing.
                    lock (lockObjModalitiesForStudy)
                        if (!ModalitiesForStudy.ContainsKey(key))
                            if (msg != null)
                                ModalitiesForStudy.Add(key, msg.MODALITY_SCHEDULE.Select(Velneto.RISr2.Datastore.DSDetails.SPSCodes.SPS_CODE.SPS_CODE_KEYColumn.ColumnName + " = " + kvPair.key));
                }
                catch
                {
                    VSDebug.WriteLine("Failed to add modality for study - Modality Key: " + modalityKey + " SPS Code Key: " + kvPair.key);
                }

                // Same missing-key rule as in GetSPSIdsForModality: a null schedule group with an
                // uncached key skips the code.
                if (ModalitiesForStudy.ContainsKey(key))
                foreach (DataRow r2 in ModalitiesForStudy[key])
                {
                    //find matching modality key
                    if ((decimal)r2[mMsg.MODALITY_SCHEDULE.MODALITY_KEYColumn.ColumnName] == modalityKey)
                    {
                        // Several schedule rows can match the same code. This linear scan by key
                        // adds each code only once. For example, two schedule rows for code 450 on
                        // modality 12 still yield one pair.
                        bool blnAdd = true;
                        foreach (KeyValuePair kvPair2 in listKeyValue)
                        {
                            if (kvPair2.key == kvPair.key)
                            { blnAdd = false; }
                        }
                        if (blnAdd)
                            listKeyValue.Add(kvPair);
                    }
                }
            }

            return listKeyValue;
        }

        List<KeyValuePair> GetStudiesForOwner(string modalityKey, string templateKey, bool blnPopulateDesc)
        {
            // The owner key is built from the modality and template keys. A null or empty result
            // means no owner, and every code is returned unfiltered.
            string ownerKey = SchedulingUtilities.getOwnerKey(modalityKey, templateKey);
            SPSCodes codes = ProcedureCodePicker.ProcedureCodePickerCtr.mSpCodes;

            List<KeyValuePair> listAllKeyValue = new List<KeyValuePair>();
            // The same pair-building pass as GetStudiesForModality, except that the capitalised
            // Key and Value members are not set here.
            foreach (SPSDetail.SPSRow row in mSpsDetail.SPS.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;

                KeyValuePair kvPair = new KeyValuePair();

                kvPair.key = row.SPS_CODE_KEY;

                SPSCodes.SPS_CODERow cr = codes.SPS_CODE.FindBySPS_CODE_KEY(row.SPS_CODE_KEY);
                if (cr != null)
                {
                    if (blnPopulateDesc)
                        kvPair.value = cr.DESCRIPTION;
                    else
                        kvPair.value = ""; ;

                    if (!listAllKeyValue.Contains(kvPair))
                        listAllKeyValue.Add(kvPair);
                }
            }

            // Returns before any schedule-group lookup when there is no owner.
            if (string.IsNullOrEmpty(ownerKey))
                return listAllKeyValue;

            // This lookup uses both modality and template, unlike the modality-only overload.
            ModalityScheduleGroup msg = ProcedureCodePicker.ProcedureCodePickerCtr.GetModalityScheduldeGroup(modalityKey, templateKey, SchedulingSettingsState.ModalityScheduleGroupKey);

            List<KeyValuePair> listKeyValue = new List<KeyValuePair>();

            // implement a cache for ModaliteForStudies....
            foreach (KeyValuePair kvPair in listAllKeyValue)
            {
                try
                {
                    // OwnersForStudy is keyed as "ownerKey|codeKey". Unlike ModalitiesForStudy, it
                    // is checked and filled without a lock.
                    if (!OwnersForStudy.ContainsKey(ownerKey + "|" + kvPair.key))
                        if (msg != null)
                            OwnersForStudy.Add(ownerKey + "|" + kvPair.key, msg.MODALITY_SCHEDULE.Select(Velneto.RISr2.Datastore.DSDetails.SPSCodes.SPS_CODE.SPS_CODE_KEYColumn.ColumnName + " = " + kvPair.key));

                }
                catch
                {
                    VSDebug.WriteLine("Failed to add owner for study - Owner Key: " + ownerKey + " SPS Code Key: " + kvPair.key);
                }
                // A key that was not cached, for example because the group was null or the add
                // failed, leaves the code out. A row matches only when both MODALITY_KEY and
                // SCHEDULE_TEMPLATE_KEY, compared as strings, equal the given keys.
                if (OwnersForStudy.ContainsKey(ownerKey + "|" + kvPair.key))
                foreach (DataRow r2 in OwnersForStudy[ownerKey + "|" + kvPair.key])
                {
                    //find matching modality key && template key
                    if (r2[mMsg.MODALITY_SCHEDULE.MODALITY_KEYColumn.ColumnName].ToString() == modalityKey && r2[mMsg.MODALITY_SCHEDULE.SCHEDULE_TEMPLATE_KEYColumn.ColumnName].ToString() == templateKey)
                    {
                        // Removes duplicates by code key, in the same way as the modality-only
                        // overload.
                        bool blnAdd = true;
                        foreach (KeyValuePair kvPair2 in listKeyValue)
                        {
                            if (kvPair2.key == kvPair.key)
                            { blnAdd = false; }
                        }
                        if (blnAdd)
                            listKeyValue.Add(kvPair);
                    }
                }
            }

            return listKeyValue;

        }

        void cbxTimeInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the combo text to the day view's slot interval. Text outside "1", "5", "10",
            // "15" and "30" leaves the interval as it was, but the re-evaluation below still runs.
            switch (cbxTimeInterval.SelectedItem.ToString())
            {
                case "1":
                    calTimeSlots.TimeSlotInterval = TimeSlotInterval.OneMinute;
                    break;
                case "5":
                    calTimeSlots.TimeSlotInterval = TimeSlotInterval.FiveMinutes;
                    break;
                case "10":
                    calTimeSlots.TimeSlotInterval = TimeSlotInterval.TenMinutes;
                    break;
                case "15":
                    calTimeSlots.TimeSlotInterval = TimeSlotInterval.FifteenMinutes;
                    break;
                case "30":
                    calTimeSlots.TimeSlotInterval = TimeSlotInterval.ThirtyMinutes;
                    break;

            }
            // Slot colours are cached per owner, so the cache is cleared before the slots are
            // rebuilt at the new interval.
            ultraCalendarInfo1.Owners.ClearTimeColourCache();
            calTimeSlots.PerformAction(UltraDayViewAction.ExitEditMode);
            calTimeSlots.PerformAction(UltraDayViewAction.ReevaluateTimeSlots);
            calTimeSlots.PerformAction(UltraDayViewAction.ReevaluateLayout);

            // On today's date the first visible slot is moved to the current time.
            if (calTimeSlots.CalendarInfo.ActiveDay.Date == DateTime.Today)
                calTimeSlots.FirstVisibleTimeSlot = calTimeSlots.GetTimeSlotFromTime(DateTime.Now);

            // The scroll to the bottom runs in every case, after any move to the current time.
            calTimeSlots.PerformAction(UltraDayViewAction.ScrollToBottom);
        }

        /// <summary>
        /// Handler that toggles detail display. It unloads the calendar and forces a reload of the
        /// active day.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The loading flag is raised while appointments are removed. The finally block clears
            // it even if removal throws.
            LoadApts_mBlnLoading = true;
            try
            {
                // Inactive appointments are gathered first and removed afterwards, so the
                // collection is not changed during enumeration. Each removed appointment is also
                // disposed.
                ArrayList removedappts = new ArrayList();
                foreach (Appointment appt in ultraCalendarInfo1.Appointments)
                    if (!(Util_isActiveApt(appt)))
                        removedappts.Add(appt);
 
                foreach (Appointment removedappt in removedappts)
                {
                    ultraCalendarInfo1.Appointments.Remove(removedappt);
                    //bug 24812 (cancel/complete appts still show on the calendar after reload
                    removedappt.Dispose();           
                }
                // Clearing the loaded-date lists and the cached SPS appointment data means that no
                // day counts as already loaded.
                LoadApts_mLstDatesLoaded.Clear();
                LoadAptsOverview_mLstDatesLoaded.Clear();
                LoadApts_CurrentLoadedSPSAppointmentData = null;
            }
            finally
            {
                LoadApts_mBlnLoading = false;
            }

            AfterActiveDayChangedEventArgs e1 = new AfterActiveDayChangedEventArgs(ultraCalendarInfo1.ActiveDay);
            // The field is flipped instead of being read from the checkbox. It stays in step only
            // if every change of the checkbox passes through this handler.
            mBlnShowDetails = !mBlnShowDetails;
            // The active-day handler is called directly, with a null sender and the current active
            // day, to start the reload.
            CalendarEvents_ultraCalendarInfo1_AfterActiveDayChanged(null, e1);

        }

        /// <summary>
        /// Shows or hides the indicator legend checkboxes according to availabilityIndicators. When
        /// that set is null, every checkbox with a Tag is shown.
        /// </summary>
        void SetAvailabilityIndicatorsVisibility()
        {
            // This method does nothing until ColorIndicatorCheckboxes has run, because the
            // checkboxes get their indicator row Tag there.
            if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug("SetAvailabilityIndicatorsVisibility started");

            //if this code is reached prematurely, the config for hiding color indicators won't take place 
            if (indicatorCheckboxesColored == false)
            {
                if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug("SetAvailabilityIndicatorsVisibility indicatorCheckboxesColored is false, don't change visiblity of indicators yet");
                return;
            }

            if (FlowLayoutIndicators.Controls.Count > 0) 
            {
                foreach (Control checkbox in FlowLayoutIndicators.Controls)
                {
                    // With FilterAvailabilityIndicators off, visibility is left as it is.
                    // Checkboxes without a Tag are never changed.
                    if(GUIConfiguration.getInstance().FilterAvailabilityIndicators)
                    {
                    AvailabilityIndicator.AVAILABILITY_INDICATORRow availabilityIndRow = (AvailabilityIndicator.AVAILABILITY_INDICATORRow)checkbox.Tag;
                        if (availabilityIndRow != null)
                        {
                            // A checkbox is visible when there is no filter set, or when its
                            // indicator key is in the set.
                            checkbox.Visible = ((availabilityIndicators == null) || (availabilityIndicators != null && availabilityIndicators.Contains(availabilityIndRow.AVAILABILITY_INDICATOR_KEY)));
                        }
                    }
                }
            }
            if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug("SetAvailabilityIndicatorsVisibility finished");
        }

        /// <summary>
        /// Colours the legend checkboxes once, from the availability-indicator lookup table. It
        /// runs only when the first checkbox is still hidden, which is treated as meaning the
        /// legend has not been built yet.
        /// </summary>
        void ColorIndicatorCheckboxes()
        {
            //color the availability indicator checkboxes legend
            if (FlowLayoutIndicators.Controls.Count > 0 && !FlowLayoutIndicators.Controls[0].Visible)
            {
                // The flag is set before the work begins, and it is what allows
                // SetAvailabilityIndicatorsVisibility to proceed.
                indicatorCheckboxesColored = true;

                //get data
                AvailabilityIndicator availabilityInd = new AvailabilityIndicator();
                RISDataStore.getInstance().loadLookupTable(availabilityInd);
                int i = 0;

                // Rows are taken in ascending indicator-key order, so checkboxes are filled in
                // that order.
                foreach (AvailabilityIndicator.AVAILABILITY_INDICATORRow availabilityIndRow in availabilityInd.AVAILABILITY_INDICATOR.Select("", availabilityInd.AVAILABILITY_INDICATOR.AVAILABILITY_INDICATOR_KEYColumn.ColumnName))
                {
                    // The indicator configured as the default transparent exception never gets a
                    // checkbox.
                    if (availabilityIndRow.AVAILABILITY_INDICATOR_KEY == GUIConfiguration.getInstance().DefTransparentExceptionIndicatorKey)
                        continue;
                    // Checkboxes are found by name: chkA0, chkA1 and so on. When a name is not
                    // found, the row is skipped and the counter does not move.
                    Control[] chk = FlowLayoutIndicators.Controls.Find("chkA" + i, false);

                    if (chk != null && chk.Length > 0)
                    {
                        // The colour column holds "R,G,B" text. Empty parts are dropped, so
                        // "10,,20" gives only two parts and is rejected below.
                        string[] colorStr = availabilityIndRow[SchColors.GetInstance().IndicatorColorColumn].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                        Color clr = Color.WhiteSmoke;
                        Image coloredImage = null;
                        // Exactly three parts are required. Any other count leaves the WhiteSmoke
                        // value, which marks the row as uncoloured.
                        if (colorStr.Length == 3)
                        {
                            //BUG #34603 Appointment calendar: Custom colors for availability indicators are displayed incorrectly when you modify regedit
                            colorStr[0] = SetDefaultColorInt(colorStr[0]);
                            colorStr[1] = SetDefaultColorInt(colorStr[1]);
                            colorStr[2] = SetDefaultColorInt(colorStr[2]);
                            // Each part is clamped to 0–255 first, so "300,-5,10" becomes
                            // 255,0,10.
                            clr = Color.FromArgb(int.Parse(colorStr[0]), int.Parse(colorStr[1]), int.Parse(colorStr[2]));
                            coloredImage = LegendCtr.CreateColoredImage(clr, this);
                        }

                        // Rows without a usable colour leave their checkbox for the next row.
                        if (clr != Color.WhiteSmoke)
                        {
                            chk[0].BackgroundImage = coloredImage;
                            chk[0].BackColor = clr;
                            if (GUIConfiguration.getInstance().FilterAvailabilityIndicators)
                            {
                                // With filtering on, a null availabilityIndicators shows the
                                // checkbox, as SetAvailabilityIndicatorsVisibility does.
                                chk[0].Visible = (availabilityIndicators == null || availabilityIndicators.Contains(availabilityIndRow.AVAILABILITY_INDICATOR_KEY));
                            }
                            else
                            {
                                chk[0].Visible = true;
                            }
                            chk[0].Tag = availabilityIndRow;
                            toolTip1.SetToolTip(chk[0], availabilityIndRow[availabilityInd.AVAILABILITY_INDICATOR.DESCRIPTIONColumn.ColumnName].ToString());
                            // The counter advances only after a checkbox has been filled. With
                            // keys 1, 2 and 3, where 2 has no colour, key 1 goes to chkA0 and key
                            // 3 to chkA1.
                            i++;
                        }
                    }
                }
            }
        }

        public string SetDefaultColorInt(string colorInt){
            // Text that is not an integer makes int.Parse throw a FormatException. The result is
            // the value clamped to 0–255 and written back as plain text, for example "256" gives
            // "255", "-1" gives "0" and "007" gives "7".
            int colorIntegerSection = int.Parse(colorInt);
            if (colorIntegerSection > 255)
            {
                return "255";
            }
            else if (colorIntegerSection < 0)
            {
                return "0";
            }
            return colorIntegerSection.ToString();
        }
        internal bool IsValid()
        {
            // Starts out valid, with the label preset to the missing-appointments message. That
            // message remains when only the SPS check fails.
            bool IsCorrectValid = true;

            lblError.Text = "     " + GUIIntercept.ApplyTranslation("Missing Appointments") + " "; // RIS5.0_SP1 CI BUG # 7585 - fix Exceptions when closing scheduling tab
            lblError.SuspendLayout();

            try
            {

                // Any live SPS row without a modality key makes the result false. When there are
                // no live rows, the result stays true.
                foreach (SPSDetail.SPSRow sp in mSpsDetail.SPS.Rows)
                {
                    if (sp.RowState == DataRowState.Deleted)
                        continue;
                    else if (sp.IsMODALITY_KEYNull())
                    {
                        IsCorrectValid = false;
                        break;
                    }
                    else
                        IsCorrectValid = true;
                }

                // Sorting is suspended while the appointments are scanned. The finally block
                // resumes it even if the scan throws.
                ultraCalendarInfo1.Appointments.SuspendSort();

                foreach (Appointment app in ultraCalendarInfo1.Appointments)
                {
                    // The first appointment with ErrorLevel above 1 sets the message, and the scan
                    // stops there. Level 3 means overbooked, and levels 2 or 4 and above report
                    // studies with errors.
                    if (app.ErrorLevel > 1)
                    {
                        if (app.ErrorLevel == 3)
                            lblError.Text = "     " + GUIIntercept.ApplyTranslation("OverBooked Modality");
                        else
                            lblError.Text = "     " + GUIIntercept.ApplyTranslation("Studies with errors");
                        IsCorrectValid = false;
                        break;
                    }
                }

                // The label and the error provider are updated only inside a parent data window.
                // The return value is computed either way.
                DataWindow dataWin = ControlHelper.FindParentDataWindow(this);
                if (dataWin != null)
                {
                    if (IsCorrectValid == false)
                    {
                        //Ensure the error sign is shown without needing to show the tooltip.
                        ErrorProvider ep = new ErrorProvider();
                        // A temporary ErrorProvider supplies its standard icon for the label and
                        // is disposed after use.
                        lblError.Image = ep.Icon.ToBitmap();
                        lblError.Visible = true;

                        ValidationiProvider.MySetError(dataWin.errProvider, this, lblError.Text);

                        ep.Dispose();
                    }
                    else
                    {
                        lblError.Visible = false;
                        ValidationiProvider.MySetError(dataWin.errProvider, this, "");
                    }
                }
            }
            finally
            {
                ultraCalendarInfo1.Appointments.ResumeSort();
                lblError.ResumeLayout();
            }

            return IsCorrectValid;
        }

        void moveConsecutiveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Stores the checked state of the menu item for moving appointments consecutively.
            this.mMoveTogether = cmsMoveConsecutiveToolStripMenuItem.Checked;

            // The rest of the code has nothing to do with the drop down menu active state -but closes the menu
            // this closes the menu again to indicate to the user that the option has been selected
            ultraCalendarInfo1.SelectedAppointments.Clear();
            // Showing the menu and then hiding it after 300 ms, which blocks the UI thread,
            // briefly signals that the option was taken.
            cmsApptRightClick.Show();
            Thread.Sleep(300);
            cmsApptRightClick.Hide();
        }

        private void chkAdvancedSettings_CheckedChanged(object sender, EventArgs e)
        {
            // Advanced settings and the suggestion search are enabled one at a time, never
            // together.
            pnlAdvancedSettings.Enabled = chkAdvancedSettings.Checked;
            ugpSearchSuggest.Enabled = !chkAdvancedSettings.Checked;

            if (chkAdvancedSettings.Checked)
                toolTip1.SetToolTip(uddSuggest, "Advanced search is enabled");
            else
                toolTip1.SetToolTip(uddSuggest, "");

        }

        void removeAppointmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Acts only on a context appointment that has study keys.
            if (ContextAppointment != null && ContextAppointment.StudyKeys != null)
            {
                string appointmentName = "";
                // Several studies are named by their count, for example "3 Studies". A single
                // study is named by its code description.
                if (ContextAppointment.StudyKeys.Count > 1)
                {
                    appointmentName = ContextAppointment.StudyKeys.Count + " Studies";
                }
                else
                {
                    SPSCodes.SPS_CODERow scr = ProcedureCodePicker.ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(ContextAppointment.StudyKeys[0]);
                    appointmentName = scr.DESCRIPTION;
                }

                string strQuestion = string.Format(GUIIntercept.ApplyTranslation("Are you sure you want to delete the ({0}) appointment? Choose Yes to delete the appointment or No to exit."), appointmentName);
                string caption = GUIIntercept.ApplyTranslation("Delete Appointments");

                DialogResult dr;
                // A temporary topmost form owns the dialog so that it appears in front. Button2
                // makes No the default.
                using (Form ownerForm = new Form() { TopMost = true })
                    dr = MessageBoxCS.Show(ownerForm, strQuestion, caption,
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question,
                                                    MessageBoxDefaultButton.Button2,
                                                    false);
                if (dr == DialogResult.Yes)
                {
                    //remove the study keys from the list of studies for this modality / schedule combo...
                    mStudyKeysToDelete = new List<decimal>();
                    // A new list replaces any earlier one and receives each study key once.
                    foreach (decimal aptStudyKey in ContextAppointment.StudyKeys)
                    {
                        if (!mStudyKeysToDelete.Contains(aptStudyKey))
                            mStudyKeysToDelete.Add(aptStudyKey);
                    }
                    ultraCalendarInfo1.SelectedAppointments.Clear();
                    // The removal runs with the loading flag raised, and the flag is cleared in
                    // finally.
                    LoadApts_mBlnLoading = true;
                    try
                    {
                        ultraCalendarInfo1.Appointments.Remove(ContextAppointment);
                    }
                    finally
                    {
                        LoadApts_mBlnLoading = false;
                    }
                    // The after-deleted handler is called directly with null arguments.
                    // mStudyKeysToDelete is already filled when it runs.
                    calTimeSlots_AfterAppointmentsDeleted(null, null);
                }
            }
        }


        void ZoomCalander(int level)
        {
            // Zooms around the first slot that is currently visible.
            ZoomCalander(level, null);
        }
        /// <summary>
        /// Sets the one-minute zoom level on whichever view is active: the availability view when
        /// its menu item is checked, otherwise the time-slot view.
        /// </summary>
        void ZoomCalander(int level, TimeSlot TimeSlot)
        {
            // if we didn't pass in a timebeset, pick one based upon one of the tabs
            if (TimeSlot == null)
            {
                // The anchor slot is captured before the zoom changes, so the view can return to
                // the same time afterwards.
                if (ToolStripMenuItemAvailability.Checked)
                    TimeSlot = AppointmentAvailibityCtrl.udvAvailability.FirstVisibleTimeSlot;
                else
                    TimeSlot = calTimeSlots.FirstVisibleTimeSlot;
            }

            // Level 1 shows the zoom-in icon, and any other level shows zoom-out.
            if (level == 1)
            {
                toolStripmnuZoom.Image = Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.ZoomIn;
            }
            else
            {
                toolStripmnuZoom.Image = Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.ZoomOut;
            }
            // Every drop-down item must be a ToolStripMenuItem, otherwise this cast throws.
            foreach (ToolStripMenuItem mi in toolStripmnuZoom.DropDownItems)
            {
                mi.Checked = false;
            }

            if (ToolStripMenuItemAvailability.Checked)
                AppointmentAvailibityCtrl.udvAvailability.OneMinuteZoom = level;
            else
                calTimeSlots.OneMinuteZoom = level;

            // A menu item named "ToolStripMnubtnZoomLvl" plus the level number, for example
            // ToolStripMnubtnZoomLvl2, is expected to exist for each level used.
            ToolStripMenuItem tsmi = (ToolStripMenuItem)toolStripmnuZoom.DropDownItems.Find("ToolStripMnubtnZoomLvl" + level, false)[0];
            tsmi.Checked = true;


            // Slot colours are cached, so the cache is cleared before the layout is re-evaluated
            // at the new scale.
            ultraCalendarInfo1.Owners.ClearTimeColourCache();

            if (ToolStripMenuItemAvailability.Checked)
                AppointmentAvailibityCtrl.udvAvailability.PerformAction(UltraDayViewAction.ReevaluateLayout);
            else
                calTimeSlots.PerformAction(UltraDayViewAction.ReevaluateLayout);

            // Brings the slot captured before zooming back into view, so the visible time does not
            // jump.
            TimeSlot.EnsureVisible(true);
            
        }
    }
}
