/*
 * Manages the walk-in booking, colour and view-settings side of the appointment calendar control.
 * Choosing a modality from the relevant-modalities drop-down books the selected study into the
 * earliest free gap from now on that modality, then books each other study that has no start time.
 * Booked studies' durations are written back to their SPS rows and on-screen appointments as
 * needed. When the schedule colours or the schedule change, legend images, indicator checkboxes,
 * caches and loaded appointments are rebuilt. The view settings can be serialized to an XML
 * string. The code shares state held in mSpsDetail, ultraCalendarInfo1 and the checkboxes in
 * FlowLayoutIndicators.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;

using Infragistics.Win.UltraWinSchedule.WeekView;

using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;    // Custim Published Events
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
using Datastore = Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;

using r2Common = Velneto.RISr2.r2Common;
using r2Utils = Velneto.RISr2.r2Common.Utils;

using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

using Infragistics.Win.UltraWinSchedule.DayView;

using Velneto.RISr2.Lib.util;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.Misc;
using Velneto.RISr2.Datastore.WebReference;
using System.Text;

using System.Runtime.CompilerServices;

using log4net.Core;
using System.Xml.Linq;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
    {

        
        /// <summary>
        /// Unchecks every availability indicator checkbox, then applies the combined change with
        /// one refresh instead of one per box.
        /// </summary>
        private void deselectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
           
            foreach (CheckBox cb in FlowLayoutIndicators.Controls)
            {
                // The shared handler is detached before Checked changes, so unchecking does not
                // fire chkA0_CheckedChanged for each box; it is re-attached at once so later user
                // clicks still refresh the view.
                cb.CheckedChanged -= new EventHandler(chkA0_CheckedChanged);
                cb.Checked = false;
                cb.CheckedChanged += new EventHandler(chkA0_CheckedChanged);
            }
            // A single explicit call applies the new state of all boxes together.
            chkA0_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Serializes the current view settings into an "item" element and returns it as a string.
        /// The seven day entries assume lstViewDayOfWeek holds Sunday to Saturday at indexes 0–6,
        /// each Tag an object array with the preferred start at [0] and end at [1]. DateRange is
        /// stored as end ticks minus start ticks.
        /// </summary>
        public string BuildXml()
        {

            #region Load Lookup table
            Datastore.WebReference.Modality myModality = new Velneto.RISr2.Datastore.WebReference.Modality();
            // The new instance only supplies the data set name; it is then replaced by the lookup
            // table the data store returns.
            myModality = (Datastore.WebReference.Modality)Datastore.RISDataStore.getInstance().getLookupTable(myModality.DataSetName);
            #endregion

            StringBuilder sb = new StringBuilder();
            List<string> AllActiveModalitis = ModalityTree.GetAllActiveModalities();

            foreach (string Modality in AllActiveModalitis)
            {
                // Modality keys are strings and are converted to decimal for the row lookup;
                // Convert.ToDecimal throws FormatException on a non-numeric key.
                Datastore.WebReference.Modality.MODALITYRow rowModality = myModality.MODALITY.FindByMODALITY_KEY(Convert.ToDecimal(Modality));
                // Only active modalities whose row has EXCLUDE_FROM_SCHEDULING_MYVIEW = "Y" are
                // written, wrapped in percent signs. Example: inactive "3" and "7" plus excluded
                // active "5" give the Modalities text ";3;7;%5%;".
                if (rowModality != null && rowModality.EXCLUDE_FROM_SCHEDULING_MYVIEW == "Y")
                    sb.Append("%" + Modality + "%;");
            }

            XElement doc = new XElement("item",
                    new XElement("Modalities", ModalityTree.GetAllInActiveModalities().Aggregate(";", (current, checkedNode) => current + checkedNode + ";") + sb),
                    new XElement("AdvancedSettings", chkAdvancedSettings.Checked),
                    new XElement("DateRange", udtEndTime.DateTime.Ticks - udtStartTime.DateTime.Ticks),
                    new XElement("Sunday", lstViewDayOfWeek.Items[0].Checked),
                    new XElement("SundayTimePrefStart", ((object[])lstViewDayOfWeek.Items[0].Tag)[0]),
                    new XElement("SundayTimePrefEnd", ((object[])lstViewDayOfWeek.Items[0].Tag)[1]),
                    new XElement("Monday", lstViewDayOfWeek.Items[1].Checked),
                    new XElement("MondayTimePrefStart", ((object[])lstViewDayOfWeek.Items[1].Tag)[0]),
                    new XElement("MondayTimePrefEnd", ((object[])lstViewDayOfWeek.Items[1].Tag)[1]),
                    new XElement("Tuesday", lstViewDayOfWeek.Items[2].Checked),
                    new XElement("TuesdayTimePrefStart", ((object[])lstViewDayOfWeek.Items[2].Tag)[0]),
                    new XElement("TuesdayTimePrefEnd", ((object[])lstViewDayOfWeek.Items[2].Tag)[1]),
                    new XElement("Wednesday", lstViewDayOfWeek.Items[3].Checked),
                    new XElement("WednesdayTimePrefStart", ((object[])lstViewDayOfWeek.Items[3].Tag)[0]),
                    new XElement("WednesdayTimePrefEnd", ((object[])lstViewDayOfWeek.Items[3].Tag)[1]),
                    new XElement("Thursday", lstViewDayOfWeek.Items[4].Checked),
                    new XElement("ThursdayTimePrefStart", ((object[])lstViewDayOfWeek.Items[4].Tag)[0]),
                    new XElement("ThursdayTimePrefEnd", ((object[])lstViewDayOfWeek.Items[4].Tag)[1]),
                    new XElement("Friday", lstViewDayOfWeek.Items[5].Checked),
                    new XElement("FridayTimePrefStart", ((object[])lstViewDayOfWeek.Items[5].Tag)[0]),
                    new XElement("FridayTimePrefEnd", ((object[])lstViewDayOfWeek.Items[5].Tag)[1]),
                    new XElement("Saturday", lstViewDayOfWeek.Items[6].Checked),
                    new XElement("SaturdayTimePrefStart", ((object[])lstViewDayOfWeek.Items[6].Tag)[0]),
                    new XElement("SaturdayTimePrefEnd", ((object[])lstViewDayOfWeek.Items[6].Tag)[1]));
            // Exactly 16 entries, indexes 0–15, are always written whatever the number of
            // indicators. With 10 checkboxes, entries 0–9 take the box states and 10–15 are
            // written as false.
            for (int i = 0; i < 16; i++)
            {
                var SelectedChk = false;
                // The cast assumes every control in FlowLayoutIndicators is a CheckBox.
                if (i < FlowLayoutIndicators.Controls.Count) SelectedChk = ((CheckBox)FlowLayoutIndicators.Controls[i]).Checked; //Backward compatible
                doc.Add(new XElement(string.Format("SelectedAvailabilties{0}", i), SelectedChk));
            }
            doc.Add(new XElement("KeepApointmentsAtSameHospital", chkKeepSameHospital.Checked));

            doc.Add(new XElement("ZoomLevel", ZoomInLevel));

            // Boxes past the first 16 are appended after ZoomLevel, and their numbering continues
            // the same pattern. With 20 boxes, entries 16–19 follow ZoomLevel.
            if (FlowLayoutIndicators.Controls.Count>16)
            {
                for (int i = 16; i < FlowLayoutIndicators.Controls.Count; i++)
                {
                    doc.Add(new XElement(string.Format("SelectedAvailabilties{0}", i), ((CheckBox)FlowLayoutIndicators.Controls[i]).Checked));
                }
            }
            var xmlStr = doc.ToString();
            return xmlStr;
        }

      
        /// <summary>
        /// On hover over the availability day view, finds the owner and time slot under the cursor.
        /// For an owner key made of ticks and a key joined by "~", it colours the slot background,
        /// and it shows a tooltip over time-slot or image elements.
        /// </summary>
        private void udvAvailability_MouseEnterElement(object sender, Infragistics.Win.UIElementEventArgs e)
        {
            if (e != null && e.Element != null && sender != null)
            {
                // MousePosition is in screen coordinates; it is converted to client coordinates
                // for the owner and time-slot hit tests.
                Point p = AppointmentAvailibityCtrl.udvAvailability.PointToClient(MousePosition);
                Owner ownerP = this.AppointmentAvailibityCtrl.udvAvailability.GetOwnerFromPoint(p);
                Infragistics.Win.UltraWinSchedule.TimeSlot timeSlot = AppointmentAvailibityCtrl.udvAvailability.GetTimeSlotFromPoint(p);
                DateTime dtActualTimeOfPoint = DateTime.MinValue;
                if (timeSlot != null)
                {
                    // For an owner key "T~K", T is parsed as ticks to give the date and the slot's
                    // time of day is added to it. K is passed on as the key. long.Parse throws if
                    // T is not numeric.
                    if (ownerP.Key.Contains("~"))
                    {
                        dtActualTimeOfPoint = new DateTime(long.Parse(ownerP.Key.Split('~')[0]));
                        dtActualTimeOfPoint = dtActualTimeOfPoint.Add(timeSlot.StartTime.TimeOfDay);
                        string key = ownerP.Key.Split('~')[1];
                        // The background is coloured only when the SPS row for preSPSID exists;
                        // its SPS_CODE_KEY is passed as a string.
                        var spsRow = mSpsDetail.SPS.FindBySPS_ID(preSPSID);
                        if (spsRow != null)
                        calTimeSlots_AvailabilitySetupBackgroundColor(sender, key, dtActualTimeOfPoint, spsRow.SPS_CODE_KEY.ToString());
                    }


                    if ((e.Element is TimeSlotUIElement || e.Element is Infragistics.Win.ImageUIElement))
                    {
                        // The tooltip is disposed and rebuilt on each hover, so no earlier text
                        // remains. It appears after 1 s, stays for 5 s and reshows after 0.5 s.
                        ttCalendarToolTip.Dispose();

                        ttCalendarToolTip = new ToolTip();
                        ttCalendarToolTip.AutoPopDelay = 5000;
                        ttCalendarToolTip.InitialDelay = 1000;
                        ttCalendarToolTip.ReshowDelay = 500;

                        var elingawere = e.Element as TimeSlotUIElement;

                        // The text is LastIndicatorDesc and prevColourExcpetionString, one per
                        // line.
                        ttCalendarToolTip.SetToolTip(AppointmentAvailibityCtrl.udvAvailability, LastIndicatorDesc + "\n" + prevColourExcpetionString);

                        
                    }
                    else
                    {
                        ttCalendarToolTip.RemoveAll();
                        ttCalendarToolTip.Dispose();
                    }
                }
            }
        }

        // method to add list of valid modalities. gets called everytime droped down
        private void uddRelevantModalities_DroppingDown(object sender, CancelEventArgs e)
        {
            // The popup is rebuilt on each drop-down from the currently selected study, so the
            // buttons always match the current selection.
            decimal selectedSPSCodeKey = GetSelectedSpsCodeKey();
            var validModalities = Modalities_getListOfValidModalityDecimalsBySPSCodeKey(selectedSPSCodeKey);
           // Each button's Click is wired to modalityBtn_Click, which starts the walk-in booking.
           var modalityBtnsList= new ModalitiesBySPSButtonsList(validModalities, new EventHandler(modalityBtn_Click));
            UltraPopupControlContainer dropDownPopupControl = new UltraPopupControlContainer();
            // The previous popup container is disposed before it is replaced, so repeated
            // drop-downs do not pile up containers.
            if (uddRelevantModalities.PopupItem != null && uddRelevantModalities.PopupItem is UltraPopupControlContainer) ((UltraPopupControlContainer)uddRelevantModalities.PopupItem).Dispose();
            dropDownPopupControl.PopupControl = modalityBtnsList;
            uddRelevantModalities.PopupItem = dropDownPopupControl;
        }
     
        /// <summary>
        /// Books one study as a walk-in on the given modality in the earliest gap from now among
        /// the other already-timed studies. It does nothing when the modality is not valid for the
        /// study's code key. The new appointment is added to the calendar and passed to the
        /// double-click booking handler.
        /// </summary>
        private void BookOneSPSWalkIn(decimal selectedSPSCodeKey, string firstChosenModality)
        {
            if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug(String.Format("BookOneSPSWalkIn started selectedSPSCodeKey={0}, firstChosenModality={1}", selectedSPSCodeKey, firstChosenModality));
            if (!Modalities_getListOfValidModalitiesBySPSCodeKey(selectedSPSCodeKey).Contains(firstChosenModality))
                return;
          
            List<SPSDetail.SPSRow> listSPSRows = new List<SPSDetail.SPSRow>();

            // Only other studies that already have a start time are obstacles; the selected code
            // is excluded so its own earlier time never blocks it.
            foreach (SPSDetail.SPSRow spsRow in mSpsDetail.SPS)
            {
                if (!spsRow.IsSTART_DATETIMENull() && spsRow.SPS_CODE_KEY != selectedSPSCodeKey)
                    listSPSRows.Add(spsRow);
            }

            int desiredDuration = GetDurationForStudyByModality(selectedSPSCodeKey, "", Decimal.Parse(firstChosenModality));
            DateTime selectedDateTime = DateTime.MinValue;
            DateTime present = DateTime.Now;
            int theDuration = 0;
            bool updateTheDuration = false;
            int thePreparationTime = 0;

            List<SPSDetail.SPSRow> orderedList = listSPSRows.OrderBy(x => x.START_DATETIME).ToList();

            // This first case books before the first timed study, with seconds trimmed from now.
            // Example: now 10:03:27, 20 minutes wanted, first study at 10:30 → 10:23 ≤ 10:30, so
            // the start is 10:03:00. With no timed studies this is false, the loop below runs zero
            // times, and the fallback further down applies.
            bool b1 = orderedList.Count > 0 && present.AddSeconds(-present.Second).AddMinutes(desiredDuration) <= orderedList[0].START_DATETIME;
            if (b1)
            {
                selectedDateTime = present.AddSeconds(-present.Second);
            }
            else
            {
                // Walks adjacent pairs of timed studies, trying to fit the new study between the
                // end of study i and the start of study i+1.
                for (int i = 0; i < orderedList.Count - 1; i++)
                {
                    theDuration = GetDurationForStudyByModality(orderedList[i].SPS_CODE_KEY, "", Decimal.Parse(firstChosenModality));
                    // The flag is true when study i starts exactly where study i−1 ends by its
                    // stored DURATION, so the two are back to back. The first study never counts.
                    updateTheDuration = ( i > 0 && (orderedList[i].START_DATETIME).Equals( orderedList[i-1].START_DATETIME.AddMinutes((int)orderedList[i-1].DURATION)));
                    // This may write a changed DURATION back to study i's row and resize its
                    // appointment.
                    UpdateDurationAndPreparationTime(ref theDuration, ref thePreparationTime, orderedList[i], updateTheDuration);

                    DateTime existingEndTime = orderedList[i].START_DATETIME.AddMinutes(theDuration);
                    var currentperpTime = thePreparationTime;
                    // The unadjusted duration is saved here and restored when the gap is too
                    // small, so each pair is tested from the same base. On a fit, the loop breaks
                    // and the adjusted value becomes the appointment length.
                    int EverytingButScan = desiredDuration;
                    ProcedureCodePickerCtr.UpdateDurationAndPreparationTime(ref desiredDuration, ref currentperpTime, selectedSPSCodeKey, true);
                    // The new study must fit before the next start and must not end before now.
                    // Example: existing end 11:00, adjusted 25 minutes, next study 11:30 → 11:25
                    // fits, so the start is 11:00.
                    if (existingEndTime.AddMinutes(desiredDuration) <= orderedList[i + 1].START_DATETIME && existingEndTime.AddMinutes(desiredDuration) >= present.AddSeconds(-present.Second))
                    {
                        selectedDateTime = existingEndTime;
                        break;
                    }
                    desiredDuration = EverytingButScan;
                }
            }

            //If still cannot find proper slot, than set the apt at the end of last booked slot.
            if (selectedDateTime == DateTime.MinValue)
            {
                // The fallback books after the last timed study: at its end, or at now if that end
                // has already passed.
                if (orderedList.Count >= 1)
                {
                    updateTheDuration = (orderedList.Count > 1 && orderedList[orderedList.Count - 1].START_DATETIME.Equals(orderedList[orderedList.Count - 2].START_DATETIME.AddMinutes(theDuration)));
                    theDuration = GetDurationForStudyByModality(orderedList[orderedList.Count - 1].SPS_CODE_KEY, "", Decimal.Parse(firstChosenModality));
                    ProcedureCodePickerCtr.UpdateDurationAndPreparationTime(ref theDuration, ref thePreparationTime, orderedList[orderedList.Count - 1].SPS_CODE_KEY, updateTheDuration);
                    // This comparison uses DateTime.Now rather than the trimmed present, and the
                    // else branch uses present with seconds kept.
                    if (orderedList[orderedList.Count - 1].START_DATETIME.AddMinutes(theDuration) >= DateTime.Now)
                        selectedDateTime = orderedList[orderedList.Count - 1].START_DATETIME.AddMinutes(theDuration);
                    else
                        selectedDateTime = present;
                    // Preparation is applied to the new study's length here as well, after its
                    // start is chosen.
                    ProcedureCodePickerCtr.UpdateDurationAndPreparationTime(ref desiredDuration, ref thePreparationTime, selectedSPSCodeKey, true);
                }
                else
                {
                    // With no other timed studies, the walk-in starts at present, seconds
                    // included.
                    selectedDateTime = present;
                }
            }

            // The configured minimum is a floor: if 5 minutes is wanted and the minimum is 10, the
            // appointment lasts 10 minutes.
            desiredDuration = Math.Max(desiredDuration, r2Common.Utils.GUIConfiguration.getInstance().MinimumStudyDuration);
            Appointment apt = new Appointment(selectedDateTime, selectedDateTime.Add(new TimeSpan(0, desiredDuration, 0)));
            // The owner is found from the study code and the modality, and OwnerKey is copied from
            // it.
            apt.Owner = GetOwner(selectedSPSCodeKey, decimal.Parse(firstChosenModality));
            apt.OwnerKey = apt.Owner.Key;
            if (apt.StudyKeys == null) apt.StudyKeys = new List<decimal>();
            apt.StudyKeys.Add(selectedSPSCodeKey);
            // SPS_ID comes from the first SPS row with the selected code key.
            apt.SPS_ID = mSpsDetail.SPS.First(s => s.SPS_CODE_KEY == selectedSPSCodeKey).SPS_ID;
            apt.series = GetSeriesForStudy(selectedSPSCodeKey);
            apt.seriesSequenceID = "";

            // The new appointment becomes mPrevApt and is reset to its pre-error description, the
            // error bar colour and error level 0 before it is shown.
            mPrevApt = apt;
            apt.Description = apt.prevDescBeforeError;
            apt.BarColor = mActiveItemErrorBarColor;
            apt.ErrorLevel = 0;
            // The appointment is added to the calendar before the double-click handler runs on it.
            ultraCalendarInfo1.Appointments.Add(apt);
            ultraCalendarInfo1_NewAppointmentOnDoubleClick(apt); // the study's earlier bar leaves the board, as a booking's does
            if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug("BookOneSPSWalkIn finished");
        }

        /// <summary>
        /// Function will adjust the duration if is different from the one already in SPS table, after that is searching 
        /// if an apt for this spsRow is present, if so a new endDateTime will be calculated for this apt and also the description
        /// will be modified to fit this new scearion.
        /// If no apt found noting to do in any new apt object will be created.
        /// 
        /// NB: using 2 varibales for duration and prepeation time to be able to create a trackable code coverage.
        /// </summary>
        /// <param name="duration">time need to perfom the actual exam</param>
        /// <param name="preparationTime">time need for the patient to be prepared for the exam</param>
        /// <param name="spsRow">the scheduled study obj</param>
        private void UpdateDurationAndPreparationTime(ref int duration, ref int preparationTime, SPSDetail.SPSRow spsRow, bool updateDuration)
        {
            // The picker's static routine adjusts both ref values for the row's code key,
            // forwarding updateDuration.
            ProcedureCodePickerCtr.UpdateDurationAndPreparationTime(ref duration, ref preparationTime, spsRow.SPS_CODE_KEY,updateDuration);

            if (spsRow.DURATION != duration)
            {
               spsRow.DURATION = duration; // optimistic setting the suration in the spsTable int the background. created an trackable code paths for code covrage requirements.

                Appointment existintAppointment = FindAppointment(spsRow);
                if (existintAppointment != null)
                {
                    // The appointment keeps its start and is resized from it: start 09:00 with a
                    // new duration of 30 gives an end of 09:30.
                    existintAppointment.EndDateTime = existintAppointment.StartDateTime.AddMinutes(duration);
                    existintAppointment.duration = duration;
                    UpdateAptDescription(existintAppointment);
                }
            }
        }

        // method to deal the changes in the Apt object regarding the description and the behaviour. This is useful for example 
        // if a the appointment has not clicked or not and if the appointment is valid or not etc. This mehtod is triggered 
        // everytime the object changes - eidt /move etc. 
        private void App_SubObjectPropChanged(PropChangeInfo propChange)
        {
            // Changes whose source is not an Appointment, or whose PropId is not a PropertyIds
            // value, are ignored.
            Appointment apt = propChange.Source as Appointment;
            if (propChange.PropId is PropertyIds && apt != null)
            {
                Type propChangeType = propChange.Source.GetType();
                PropertyIds propIdy = (PropertyIds)propChange.PropId;
                // Only EnabledAppearance changes go further.
                if (propIdy != PropertyIds.EnabledAppearance) return;
                Color mCurrentBarColor = apt.BarColor;
                // When this appointment is the one shown in the peek popup, the popup caption
                // follows its bar colour; the colour is compared first so it is set only when it
                // differs.
                if (CalTooltipItem.Appointment == apt)
                {
                    CalTooltipItem.Appointment = apt;
                    if (ultraPeekPopup1.CaptionAppearance.BackColor != apt.barColor)
                        ultraPeekPopup1.CaptionAppearance.BackColor = apt.barColor;
                }
            }

        }

      
        /// <summary>
        /// Closes the drop-down and books the selected study on the clicked modality. It then
        /// books, in row order, each other SPS row still without a start time on the same modality,
        /// and finally refreshes the views and adjusts durations once.
        /// </summary>
        private void modalityBtn_Click(object sender, EventArgs e)
        {
            Button modBtn = (Button)sender;
            uddRelevantModalities.CloseUp();
            decimal selectedSPSCodeKey = GetSelectedSpsCodeKey();
            // The button Tag holds the modality key, which BookOneSPSWalkIn parses with
            // Decimal.Parse.
            string firstChosenModality = modBtn.Tag.ToString();
            BookOneSPSWalkIn(selectedSPSCodeKey, firstChosenModality);
            foreach (SPSDetail.SPSRow spsRow in mSpsDetail.SPS)
            {
                if (spsRow.IsSTART_DATETIMENull() && spsRow.SPS_CODE_KEY != selectedSPSCodeKey)
                {
                    // The variable is reassigned, so the next row's exclusion test compares
                    // against the code just booked.
                    selectedSPSCodeKey = spsRow.SPS_CODE_KEY;
                    BookOneSPSWalkIn(selectedSPSCodeKey, firstChosenModality);
                }
            }
            DSCustomView.RefreshViews(mSpsDetail);
            AdjustDurations();
        }

       
        /// <summary>
        /// Checks that the start time is strictly before the end time and shows an error on the
        /// parent DataWindow's info provider. Nothing is shown when there is no parent DataWindow.
        /// </summary>
        private void udtFrom_ValueChanged(object sender, EventArgs e)
        {
            DataWindow dw = ControlHelper.FindParentDataWindow(this);            // find the base window
            if (dw != null)
            {
                if (udtStartTime.Value != null && udtEndTime.Value != null)
                {
                    // Both times are moved onto 2000-01-01 so only the time of day is compared. A
                    // start of 08:00 against an end of 07:30, or equal times, set the error.
                    DateTime dtStartTime = new DateTime(2000, 1, 1, udtStartTime.DateTime.Hour, udtStartTime.DateTime.Minute, udtStartTime.DateTime.Second);
                    DateTime dtEndTime = new DateTime(2000, 1, 1, udtEndTime.DateTime.Hour, udtEndTime.DateTime.Minute, udtEndTime.DateTime.Second);
                    if (!(dtStartTime.CompareTo(dtEndTime) < 0)) // clear error if less 
                    {
                        dw.infoProvider.SetError(udtStartTime, r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("Time Range is incorrect.  The start time should be less than the end time."));
                        // Returning here keeps the error; every other path clears it.
                        return;
                    }
                    
                }
            }
            if (dw != null)
                dw.infoProvider.SetError(udtStartTime, "");        // always clear error
        }

        private void calTimeSlots_MouseLeave(object sender, EventArgs e)
        {

            // An empty status is published only when the event has subscribers, clearing the
            // status display when the mouse leaves.
            if (PublishStatusDisplay != null)
            {
                PublishStatusDisplay(string.Empty, null);
            }

        }

        private void modalityTree1_ModalityCheckChanged(string modalityKey, bool checkState)
        {
            // Visibility changes only when the modality is open on the active day. The indicator
            // list below is repopulated in every case.
            if (IsModalityOpen(modalityKey, ultraCalendarInfo1.ActiveDay.Date))
            {
                // In OneToN mode a modality maps to several owners through modalityToOwner;
                // otherwise the owner key equals the modality key.
                if (OneToN)
                {
                    if (modalityToOwner.ContainsKey(modalityKey))
                    {
                        foreach (var ownerId in modalityToOwner[modalityKey])
                        {
                            if (ultraCalendarInfo1.Owners[ownerId].Visible != checkState)
                                ultraCalendarInfo1.Owners[ownerId].Visible = checkState;
                        }
                        ClearMonthViewData();
                    }
                }
                else
                {
                    if (ultraCalendarInfo1.Owners.IndexOf(modalityKey) > -1)
                    {
                        if (ultraCalendarInfo1.Owners[modalityKey].Visible != checkState)
                        {
                            ultraCalendarInfo1.Owners[modalityKey].Visible = checkState;
                            ClearMonthViewData();
                        }
                    }
                }
            }

            PopulateListOfVisibleAvailabilityIndicators();
        }

        private void AppointmentCalendarCtr_SchColorsChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                // A call from another thread is marshalled to the UI thread, which then runs the
                // else branch.
                this.Invoke(new Action(() => { AppointmentCalendarCtr_SchColorsChanged(sender, e); }));
            }
            else
            {
                //apts
                label5.Image.Dispose();
                // The four appointment-state legend images are rebuilt from SchColors, and each
                // old image is disposed before it is replaced.
                label5.Image = CreateAptColoredImage(SchColors.GetInstance().ScheduleAptError, this);
                label6.Image.Dispose();
                label6.Image = CreateAptColoredImage(SchColors.GetInstance().ScheduleAptPreviouslyBooked, this);
                label7.Image.Dispose();
                label7.Image = CreateAptColoredImage(SchColors.GetInstance().ScheduleAptValid, this);
                label8.Image.Dispose();
                label8.Image = CreateAptColoredImage(SchColors.GetInstance().ScheduleAptWarning, this);


                Datastore.WebReference.AvailabilityIndicator AvailabilityIndicators = new Velneto.RISr2.Datastore.WebReference.AvailabilityIndicator();
                Velneto.RISr2.Datastore.RISDataStore.getInstance().loadLookupTable(AvailabilityIndicators);
                // Indicator rows are sorted by key, so the colours go to chkA0, chkA1 and so on in
                // key order.
                DataRow[] rows = ((DataTable)AvailabilityIndicators.AVAILABILITY_INDICATOR).Select("", AvailabilityIndicators.AVAILABILITY_INDICATOR.AVAILABILITY_INDICATOR_KEYColumn.ColumnName);

                //set Indicator control colors
                int i = 0;

                foreach (DataRow row in rows)
                {
                    // The default transparent exception indicator is skipped and uses no checkbox
                    // index.
                    if ((row as Datastore.WebReference.AvailabilityIndicator.AVAILABILITY_INDICATORRow).AVAILABILITY_INDICATOR_KEY != (decimal)r2Common.Utils.GUIConfiguration.getInstance().DefTransparentExceptionIndicatorKey)
                    {
                        Control[] controls = FlowLayoutIndicators.Controls.Find("chkA" + i.ToString(), false);
                        if (controls != null && controls.Length > 0)
                        {
                            // The colour column holds "R,G,B". Anything other than three parts
                            // leaves WhiteSmoke, and the row then leaves its checkbox untouched
                            // and does not advance i, so the next coloured row takes the same chkA
                            // name. Int32.Parse throws on a non-numeric part.
                            string[] s = row[SchColors.GetInstance().IndicatorColorColumn].ToString().Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            Color c = Color.WhiteSmoke;
                            Image i1 = null;

                            if (s.Length == 3)
                            {
                                c = Color.FromArgb(Int32.Parse(s[0]), Int32.Parse(s[1]), Int32.Parse(s[2]));
                                i1 = LegendCtr.CreateColoredImage(c, this);
                            }

                            if (c != Color.WhiteSmoke)
                            {
                                controls[0].BackgroundImage = i1;
                                controls[0].BackColor = c;
                                i++;
                            }
                        }
                    }
                }
                legendCtr1.reset_Legend(availabilityIndicators);


                DWContainer dwContainer = ControlHelper.FindDWC(this);
                // The rest of the handler runs only when the control sits in a DWContainer whose
                // grandparent is visible.
                if (dwContainer == null || dwContainer.Parent == null || dwContainer.Parent.Parent == null || !dwContainer.Parent.Parent.Visible)
                {
                    return;
                }
                FireScheduleChanged();

                ClearMonthViewData();

                foreach (Owner scheduleOwner in ultraCalendarInfo1.Owners.All)
                {
                    if (scheduleOwner.Visible)
                    {
                        try
                        {
                            // Exceptions are reloaded for each visible owner except
                            // "{unassigned_owner}". A failure for one owner is swallowed, so the
                            // rest still load.
                            if (scheduleOwner.Key != "{unassigned_owner}")
                            {
                                PopulateListOfAvailabilityExceptions(scheduleOwner.Key);
                            }
                        }
                        catch
                        {
                            //just in case the colors have changed in record to color combo
                            // we are sure that the color coresponsing to the exception is 
                            // persistent with the color id on the server 
                        }
                    }
                }
                // The booking summary is loaded from the original-version rows before earlier
                // appointments are reloaded.
                Velneto.RISr2.Datastore.RISDataStore.getInstance().LoadSPSBookingSummaryAndUpdateModalitySignature(OriginalScheduledStudies(mSpsDetail), originalPersonKeys, false);
                CalledByStep1_LoadPrevApts(mSpsDetail);

            }
        }

        /// <summary>
        /// Returns detached copies of each SPS row holding its Original version values, for
        /// comparison against the current edits.
        /// </summary>
        public static List<SPSDetail.SPSRow> OriginalScheduledStudies(SPSDetail currentScheduledStudies)
        {
            var oldDS = new List<SPSDetail.SPSRow>();
            Velneto.RISr2.Datastore.WebReference.SPSDetail ds = new SPSDetail();
            foreach (SPSDetail.SPSRow row in currentScheduledStudies.SPS.Rows)
            {
                // Added and Detached rows are skipped because they have no Original version.
                if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Detached) continue;
                // NewSPSRow is never added to ds.SPS, so the returned rows stay detached.
                SPSDetail.SPSRow clonerow = ds.SPS.NewSPSRow();
                foreach (DataColumn dc in currentScheduledStudies.SPS.Columns)
                {
                    // Read-only columns, and any column whose copy throws, keep the new row's
                    // defaults.
                    if (dc.ReadOnly) continue;
                    try
                    {
                        clonerow[dc.ColumnName] = row[dc.ColumnName, DataRowVersion.Original];  // load from past value !
                    }
                    catch (Exception)
                    {
                    }
                }
                oldDS.Add(clonerow);
            }
            return oldDS;
        }


        /// <summary>
        /// Switches to advanced mode through its button handler when it is off, collapses every
        /// group, then expands groups 0 and 2. At least three groups must exist.
        /// </summary>
        public void DisplayResourcesTable()
        {
            if (!toolStripbtnAdvanced.Checked) toolStripButton1_Click(null, null);
            foreach (var group in uebHideShowModalities.Groups)
            {
                group.Expanded = false;
            }
            uebHideShowModalities.Groups[0].Expanded = true;
            uebHideShowModalities.Groups[2].Expanded = true;
        }

        /// <summary>
        /// Draws a 13×19 legend bar. Column 0 and column 11 are black, columns 1–10 carry the
        /// colour and column 12 is white. The brushes and graphics are disposed; the caller owns
        /// the returned bitmap.
        /// </summary>
        private System.Drawing.Image CreateAptColoredImage(Color color, AppointmentCalendarCtr appointmentCalendarCtr)
        {

            Bitmap img = new Bitmap(13, 19);
            Graphics g = Graphics.FromImage(img);
            Brush bWhite = new SolidBrush(Color.White);
            Brush bBlack = new SolidBrush(Color.Black);
            Brush b = new SolidBrush(color);
            try
            {

                g.FillRectangle(bWhite, new Rectangle(0, 0, img.Width, img.Height));
                g.FillRectangle(bBlack, new Rectangle(0, 0, img.Width - 1, img.Height));
                g.FillRectangle(b, new Rectangle(1, 0, img.Width - 3, img.Height));
                g.Flush();
            }
            finally
            {
                b.Dispose();
                bWhite.Dispose();
                bBlack.Dispose();
                g.Dispose();
            }

            return img;
        }

        /// <summary>
        /// Reloads the active day after a schedule change, but only while the control is on a form.
        /// </summary>
        private void AppointmentCalendarCtr_AfterScheduleChanged(object sender, EventArgs e)
        {
            if (ParentForm != null)
            {
                try
                {
                    // The loading flag is set for the cleanup and reset in finally, even if
                    // disposal throws.
                    LoadApts_mBlnLoading = true;
                    // The loop runs backwards so RemoveAt never shifts an index not yet visited.
                    // Only appointments Util_isActiveApt rejects are disposed and removed.
                    for (int i = ultraCalendarInfo1.Appointments.Count - 1; i >= 0; i--)
                    {
                        Appointment Apt = ultraCalendarInfo1.Appointments[i];
                        if (!Util_isActiveApt(Apt))
                        {
                            Apt.Dispose();
                            ultraCalendarInfo1.Appointments.RemoveAt(i);
                        }
                    }
                    // The loaded-date lists, merged appointments and availability cache are
                    // emptied so the day reload below fetches fresh data.
                    LoadApts_mLstDatesLoaded.Clear();
                    LoadAptsOverview_mLstDatesLoaded.Clear();
                    MergedAppointmentsByOwner.Clear();
                    LoadApts_CurrentLoadedSPSAppointmentData = null;
                    cacheResourceAvailablity = new Dictionary<string, List<DateSpan>>();
                }
                finally
                {
                    LoadApts_mBlnLoading = false;
                }

                LoadApts_LoadDay(ultraCalendarInfo1.ActiveDay.Date);
                calTimeSlots.CalendarInfo.Owners.ClearTimeColourCache();
                calTimeSlots.Invalidate();

                // When the availability view is shown, its range is re-applied by clicking its
                // apply button.
                if (ToolStripMenuItemAvailability.Checked)
                {
                    AppointmentAvailibityCtrl.btnApplyRange.PerformClick();
                }
                InitMultiResAvailabilityDictionary();
                ClearTimeSlotCache();
                ClearAvailabilityIndicatorsCaches();

                Velneto.RISr2.Datastore.RISDataStore.getInstance().LoadSPSBookingSummaryAndUpdateModalitySignature(OriginalScheduledStudies(mSpsDetail), originalPersonKeys, false);
                Refresh();
                // The control repaints first, then validation is started asynchronously.
                ValidateWhatWeHaveAsync();
            }
        }

    }
}
