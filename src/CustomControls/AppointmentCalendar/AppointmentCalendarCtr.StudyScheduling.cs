/*
 * When a new appointment is about to open its dialog, this code snaps its start to the time-slot
 * grid, finds the order's SPS studies that match the appointment owner, and lets the user pick
 * among them, or picks the only one. The chosen studies are then laid out as back-to-back
 * appointments, through either the timed-series path or the plain-study path. Durations come from
 * the GetDurationForStudy and GetDurationForStudyByModality overloads, which begin with a base
 * minute count and then add a per-item percentage and a fixed DURATION_MODIFIER from the SPS rows.
 * The steps share mSpsDetail, ultraCalendarInfo1.Appointments, and the runValidation and
 * adjustDuration flags. Both flags are switched off while appointments are created and are
 * restored afterwards. A separate handler keeps the active day, the date label and the loaded
 * appointments in step when the day changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraMessageBox;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinSchedule.MonthViewSingle;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using System.Diagnostics;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;

using System.ComponentModel.Design;
using System.ServiceModel;
using SerializationTools;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr
    {
        /// <summary>
        /// An inactive appointment cancels the dialog at once. For a new appointment the start is
        /// snapped, studies are scheduled, and the dialog is cancelled when ScheduleStudies returns
        /// true, which happens when the picker is dismissed or there was nothing to schedule. An
        /// existing appointment passes through untouched, so its dialog shows normally.
        /// </summary>
        private void CalendarEvents_ultraCalendarInfo1_BeforeDisplayAppointmentDialog(object sender, DisplayAppointmentDialogEventArgs e)
        {
            //If it's not a valid appointment don't do anything
            if (!Util_isActiveApt(e.Appointment)) { e.Cancel = true; return; }
            try
            {
                // Gives each dialog request a fresh empty list, so entries from an earlier request
                // do not carry over.
                mInsertedStudyList = new List<Decimal>();
                String OwnerKey;
                if (OneToN)
                {
                    // In OneToN mode the owner key is an integer index into
                    // KeyModalityTemplateMap. The mapped string starts with the modality key
                    // before a ';', which ScheduleStudies later splits off. int.Parse throws if
                    // the owner key is not numeric.
                    OwnerKey = KeyModalityTemplateMap[int.Parse(e.Appointment.Owner.Key)];
                }
                else
                {
                    OwnerKey = e.Appointment.Owner.Key.ToString();
                }

                if (!e.IsExistingAppointment)
                {
                    mIsInsertMultiResource = true;
                    // The start is snapped before any study is placed, because every duration
                    // below is added onto StartDateTime.
                    AdjustAppointmentStartTime(e.Appointment);
                    Boolean hasSPSSetFromParent = ScheduleStudies(e.Appointment, OwnerKey);
                    if (hasSPSSetFromParent)
                    {
                        e.Cancel = true;
                    }
                }
                
            }
            finally
            {

            }

            
           
        }

        /// <summary>
        /// Get all studies that are in the set order
        /// </summary>
        private List<KeyValuePair> GetStudiesToSchedule(String OwnerKey, List<KeyValuePair> listOfPossibleStudies)
        {
            // The result keeps the SPS row order sorted by SERIES_SEQUENCE_ID, and only rows whose
            // SPS_CODE_KEY appears in listOfPossibleStudies are kept. Each kept pair swaps the
            // code key for the row's SPS_ID and keeps the candidate's value. Example: with one
            // candidate keyed 101, and SPS rows 5 and 6 both of code 101, the result holds two
            // pairs, keyed 5 and 6.
            List<KeyValuePair> listOfListingStudies = new List<KeyValuePair>();
            foreach (DataRow sortedRow in mSpsDetail.SPS.Select("", mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName))
            {
                // Deleted rows are skipped, because reading their typed columns would throw.
                if (sortedRow.RowState == DataRowState.Deleted) continue;
                SPSDetail.SPSRow row = (SPSDetail.SPSRow)sortedRow;
                foreach (KeyValuePair possiblePair in listOfPossibleStudies)
                {
                    if (possiblePair.key == row.SPS_CODE_KEY)
                    {
                        KeyValuePair pairToAdd = new KeyValuePair();
                        pairToAdd.value = possiblePair.value;
                        pairToAdd.key = row.SPS_ID;
                        listOfListingStudies.Add(pairToAdd);
                        // Only the first candidate with a matching code is used for a row.
                        break;
                    }
                }
            }
            return listOfListingStudies;
        }

        private Boolean ScheduleMultipleStudies(List<KeyValuePair> listOfListingStudies, Appointment appointment, Decimal modalityKey)
        {
            // Stays 0 when nothing is scheduled, for example when the picker returns OK with no
            // selection.
            int firstStudyDuration = 0;

            using(var popup = new RescheduleAppPopup())
            {
                popup.listOfPossibleStudies = listOfListingStudies;
                // Tells the picker whether any SPS row carries a real series sequence id.
                popup.IsSeries = IsSeries();

                DialogResult result;
                // The picker is shown only when there is a choice. With a single study it is
                // selected automatically. An empty list cancels, as a dismissed picker does.
                if (listOfListingStudies.Count > 1)
                {
                    result = popup.ShowDialog();
                }
                else if (listOfListingStudies.Count == 1)
                {
                    result = DialogResult.OK;
                    popup.idSPSID = new List<Decimal> { listOfListingStudies[0].key };
                }
                else
                {
                    result = DialogResult.Cancel;
                }
                if (result.Equals(DialogResult.OK))
                {
                    if (popup.idSPSID.Count > 0)
                    {
                        // Validation is held off while several appointments are created, so it
                        // does not run against a half-built layout. The finally block turns it
                        // back on only if it was on before.
                        var originalRunValidation = runValidation;
                        runValidation = false;
                        try
                        {
                            // Timed series get interval-aware placement. All other studies are
                            // simply chained after the first selected one.
                            if (IsTimedSeries(mSpsDetail, null))
                            {
                                firstStudyDuration = ScheduleSeries(listOfListingStudies, appointment, popup.idSPSID, modalityKey);

                            }
                            else
                            {
                                firstStudyDuration = ScheduleNonSeriesStudies(appointment, popup.idSPSID, modalityKey);

                            }

                            appointment.Description = "";
                            // The new appointment covers only the first selected study. For
                            // example, a 10:00 start with a 30-minute first study ends at 10:30.
                            // Any further studies get their own appointments.
                            appointment.EndDateTime = appointment.StartDateTime.Add(new TimeSpan(0, firstStudyDuration, 0));
                            // Remembers this appointment as the last one scheduled by this
                            // control.
                            mPrevApt = appointment;

                            UpdateAptDescription(appointment);
                        }
                        finally
                        {
                            if (originalRunValidation)
                            {
                                runValidation = true;
                            }
                        }
                    }
                }
                else
                {
                    if(popup != null) popup.Dispose();
                    // Returning true tells the dialog handler to cancel the dialog.
                    return true;
                }
                if(popup != null) popup.Dispose();
                
            }

            // Returning false lets the appointment dialog continue.
            return false;


        }

        /// <summary>
        /// Returns true when nothing was scheduled. Candidates come from the owner template in
        /// OneToN mode and from the modality otherwise.
        /// </summary>
        private Boolean ScheduleStudies(Appointment appointment, string ownerKey)
        {
            List<KeyValuePair> listOfPossibleStudies;
            if (OneToN)
            {
                listOfPossibleStudies = GetStudiesForOwner(ownerKey);
            }
            else
            {
                listOfPossibleStudies = GetStudiesForModality(Decimal.Parse(ownerKey));
            }

            if (appointment.StudyKeys == null)
            {
                // StudyKeys must exist, because ScheduleNonSeriesStudies adds the first study's
                // code key to it in its finally block.
                appointment.StudyKeys = new List<Decimal>();
            }
            List<KeyValuePair> listOfListingStudies = GetStudiesToSchedule(ownerKey, listOfPossibleStudies);
            // In OneToN mode the modality key is the text before the first ';' of the mapped owner
            // key. For example, "12;x" gives 12. Decimal.Parse throws on non-numeric text.
            Decimal modalityKey = Decimal.Parse(OneToN ? (ownerKey.Split(';')[0]) : ownerKey);
            return ScheduleMultipleStudies(listOfListingStudies, appointment, modalityKey);
        }

        /// <summary>
        /// Works in two passes. Pass one collects the first selected study at the appointment's
        /// start, plus every unselected study on the same modality that already has a start time.
        /// Those studies are then sorted by time. Pass two walks the sorted list, tracking where
        /// the previous block ends in tmpStartTime and tmpDuration. Each duration is recalculated,
        /// with preparation time added only when a study starts exactly where the previous one
        /// ended. The return value is the first selected study's duration. selectedStudies must not
        /// be empty, and every SPS id for the modality must have an SPS row.
        /// </summary>
        private int ScheduleNonSeriesStudies(Appointment appointment, List<Decimal> selectedStudies, Decimal modalityKey)
        {
            List<Decimal> sPSIdsForModality = GetSPSIdsForModality(modalityKey);
            adjustDuration = false;
            List<Appointment> relatedAppointments = new List<Appointment>();
            // Tag collects the extra appointments created for the other selected studies, so they
            // stay linked to this appointment.
            appointment.Tag = relatedAppointments;
            String seqId = "";
            int duration = 0;
            int firstStudyDuration = 0;
            SPSDetail.SPSRow cndSPSRow = null;
            DateTime tmpStartTime = appointment.StartDateTime;
            int tmpPrepTime = 0;
            int tmpDuration = 0;

            List<Tuple<Decimal, DateTime?>> relativeStudyTimeList = new List<Tuple<Decimal, DateTime?>>();

            //pass 1 to determine all study start times relative to each other
            foreach (Decimal spsId in sPSIdsForModality)
            {
                cndSPSRow = GetSPSRowFromSPSID(spsId);
                if (spsId == selectedStudies[0])
                {
                    // Selected studies other than the first are left out here, because they get
                    // their times from the chaining below.
                    relativeStudyTimeList.Add(new Tuple<Decimal, DateTime?>(spsId, appointment.StartDateTime));
                }
                else if (!selectedStudies.Contains(spsId) &&
                    !cndSPSRow.IsSTART_DATETIMENull() &&
                    cndSPSRow.MODALITY_KEY == modalityKey)
                {
                    relativeStudyTimeList.Add(new Tuple<Decimal, DateTime?>(spsId, cndSPSRow.START_DATETIME));
                }
            }
            // Sorts by start time. The first selected study competes at the appointment's new
            // start time.
            List<Tuple<Decimal, DateTime?>> sortedStudies = relativeStudyTimeList.OrderBy(x => x.Item2).ToList();
            adjustDuration = false;
            try
            {
                for (int i = 0; i < sortedStudies.Count; i++)
                {
                    Tuple<Decimal, DateTime?> sortedStudy = sortedStudies[i];
                    Decimal spsId = sortedStudy.Item1;
                    cndSPSRow = GetSPSRowFromSPSID(spsId);

                    seqId = cndSPSRow.IsSERIES_SEQUENCE_IDNull() ? "" : cndSPSRow.SERIES_SEQUENCE_ID.ToString();
                    duration = GetDurationForStudyByModality(cndSPSRow.SPS_CODE_KEY, seqId, modalityKey);
                    

                    if (selectedStudies.Contains(spsId))
                    {
                        if (spsId == selectedStudies[0])
                        {
                            // Preparation time applies only when an earlier study exists and ends
                            // exactly at this start. For example, a 09:30 study lasting 30 minutes
                            // followed by a 10:00 appointment gives true. When i is 0, nothing
                            // comes before it, so the value is false.
                            bool showPrep = (i > 0 && appointment.StartDateTime.Equals(tmpStartTime.AddMinutes(tmpDuration)));
                            ProcedureCodePickerCtr.UpdateDurationAndPreparationTime(ref duration, ref tmpPrepTime, cndSPSRow.SPS_CODE_KEY, showPrep);
                    
                            // Captured after the preparation adjustment, so the returned duration
                            // already includes any preparation time added.
                            firstStudyDuration = duration;
                            tmpStartTime = appointment.StartDateTime;
                            tmpDuration = duration;

                            // the remaining selected studies are placed one after the other behind the first one
                            for (int x = 1; x < selectedStudies.Count; x++)
                            {
                                Decimal selectedSpsId = selectedStudies[x];
                                cndSPSRow = GetSPSRowFromSPSID(selectedSpsId);
                                seqId = cndSPSRow.IsSERIES_SEQUENCE_IDNull() ? "" : cndSPSRow.SERIES_SEQUENCE_ID.ToString();
                                DateTime from = tmpStartTime.AddMinutes(tmpDuration);
                                duration = GetDurationForStudyByModality(cndSPSRow.SPS_CODE_KEY, seqId, modalityKey);
                                // Preparation is always shown here, because each chained study
                                // directly follows the one before it.
                                ProcedureCodePickerCtr.UpdateDurationAndPreparationTime(ref duration, ref tmpPrepTime, cndSPSRow.SPS_CODE_KEY, true);
                                
                                // Any appointment already holding this study is removed first, so
                                // the study is not shown twice.
                                DeletePreviousAppointment(cndSPSRow);

                                Appointment newApt = new Appointment(from, from.AddMinutes(duration));
                                newApt.SPS_ID = selectedSpsId;
                                newApt.StudyKeys = new List<Decimal>();
                                newApt.StudyKeys.Add(cndSPSRow.SPS_CODE_KEY);
                                newApt.seriesSequenceID = seqId;
                                newApt.Owner = appointment.Owner;
                                newApt.series = GetSeriesForStudy(cndSPSRow.SPS_CODE_KEY);
                                // The appointment is added to the calendar before its description
                                // is built.
                                ultraCalendarInfo1.Appointments.Add(newApt);

                                newApt.Description = "";
                                newApt.Subject = "";
                                UpdateAptDescription(newApt);

                                (appointment.Tag as List<Appointment>).Add(newApt);

                                // After the loop, the tracking values point at the last chained
                                // study. A later unselected study that starts exactly at its end
                                // therefore gets preparation time.
                                tmpStartTime = from;
                                tmpDuration = duration;
                            }
                        }
                    }
                    else
                    {
                        // The unselected study is expected to have an active appointment on the
                        // calendar, found by code key and sequence.
                        Appointment apt = FindAppointment(cndSPSRow);

                        //we need to reset durations based on existing fit on the grid
                        bool showPrep = (apt.StartDateTime.Equals(tmpStartTime.AddMinutes(tmpDuration)));
                        ProcedureCodePickerCtr.UpdateDurationAndPreparationTime(ref duration, ref tmpPrepTime, cndSPSRow.SPS_CODE_KEY, showPrep);
                
                        // Only the end moves. The existing start is kept, and the end is reset to
                        // the recalculated duration.
                        apt.EndDateTime = apt.StartDateTime.AddMinutes(duration);
                        UpdateAptDescription(apt);

                        tmpStartTime = apt.StartDateTime;
                        tmpDuration = duration;
                    }

                }
            }
            finally
            {
                // This runs even if placement throws, so the original appointment always gets the
                // first selected study's SPS id, code key, sequence and series. adjustDuration is
                // also turned back on here.
                cndSPSRow = GetSPSRowFromSPSID(selectedStudies[0]);
                appointment.SPS_ID = selectedStudies[0];
                appointment.StudyKeys.Add(cndSPSRow.SPS_CODE_KEY);
                if (!cndSPSRow.IsSERIES_SEQUENCE_IDNull())
                {
                    appointment.seriesSequenceID = cndSPSRow.SERIES_SEQUENCE_ID.ToString();
                }
                appointment.series = GetSeriesForStudy(cndSPSRow.SPS_CODE_KEY);

                adjustDuration = true;
            }

            return firstStudyDuration;
           
            
        }

        /// <summary>
        /// Returns the first active appointment whose StudyKeys contain the row's code key. When
        /// the row has a sequence id, the appointment's seriesSequenceID text must also match it.
        /// Returns null when nothing matches.
        /// </summary>
        private Appointment FindAppointment(SPSDetail.SPSRow SPSinfo)
        {
            Appointment appointmentToDelete = null;
            foreach (Appointment appointment in ultraCalendarInfo1.Appointments)
            {
                if (Util_isActiveApt(appointment) && appointment.StudyKeys != null)
                {
                    if (!SPSinfo.IsSERIES_SEQUENCE_IDNull())
                    {
                        if (appointment.StudyKeys.Contains(SPSinfo.SPS_CODE_KEY) && appointment.seriesSequenceID == SPSinfo.SERIES_SEQUENCE_ID.ToString())
                        {
                            appointmentToDelete = appointment;
                            break;
                        }
                    }
                    else
                    {
                        if (appointment.StudyKeys.Contains(SPSinfo.SPS_CODE_KEY))
                        {
                            appointmentToDelete = appointment;
                            break;
                        }
                    }
                }
            }
            return appointmentToDelete;
        }

        /// <summary>
        /// Uses the same matching as FindAppointment. The removal happens after the loop, because
        /// removing while enumerating the collection would throw.
        /// </summary>
        private void DeletePreviousAppointment(SPSDetail.SPSRow SPSinfo)
        {
            Appointment appointmentToDelete = null;
            foreach (Appointment appointment in ultraCalendarInfo1.Appointments)
            {
                if (Util_isActiveApt(appointment) && appointment.StudyKeys != null)
                {
                    if (!SPSinfo.IsSERIES_SEQUENCE_IDNull())
                    {
                        if (appointment.StudyKeys.Contains(SPSinfo.SPS_CODE_KEY) && appointment.seriesSequenceID == SPSinfo.SERIES_SEQUENCE_ID.ToString())
                        {
                            appointmentToDelete = appointment;
                            break;
                        }
                    }
                    else
                    {
                        if (appointment.StudyKeys.Contains(SPSinfo.SPS_CODE_KEY))
                        {
                            appointmentToDelete = appointment;
                            break;
                        }
                    }
                }
            }
            if (appointmentToDelete != null)
            {
                ultraCalendarInfo1.Appointments.Remove(appointmentToDelete);
            }
               
        }

        /// <summary>
        /// A start on a slot boundary is left unchanged. Otherwise the start moves down to the
        /// previous boundary, hourMinus, unless an inactive appointment for the same owner ends
        /// after hourMinus and no later than the next boundary, hourPlus. In that case the start
        /// moves to that appointment's end. Example: with a 15-minute interval, a start at 10:07
        /// and no such block, the start becomes 10:00. CalendarIncrementBarInterval must be
        /// positive, because zero throws at the modulo.
        /// </summary>
        private void AdjustAppointmentStartTime(Appointment appointment)
        {
            if (appointment.StartDateTime.Minute % calTimeSlots.CalendarIncrementBarInterval != 0)
            {
                DateTime appointmentTime = appointment.StartDateTime;
                int minutes = 0;
                int downMinute = appointmentTime.Minute;
                // The downward search always ends, at the latest at minute 0, which divides by any
                // interval.
                while (downMinute % calTimeSlots.CalendarIncrementBarInterval != 0)
                {
                    downMinute--;
                    minutes = downMinute;
                }
                int adjustMinutes = minutes - appointmentTime.Minute;
                DateTime hourMinus = appointmentTime.AddMinutes(adjustMinutes);
                minutes = 0;
                int upMinute = appointmentTime.Minute;
                // The upward search can pass 59. AddMinutes then rolls the time into the next
                // hour.
                while (upMinute % calTimeSlots.CalendarIncrementBarInterval != 0)
                {
                    upMinute++;
                    minutes = upMinute;
                }
                adjustMinutes = minutes - appointmentTime.Minute;
                DateTime hourPlus = appointmentTime.AddMinutes(adjustMinutes);
                appointmentTime = hourMinus;
                // The search starts a day before the lower boundary and runs to the appointment's
                // end, limited to the same owner.
                AppointmentsSubsetCollection appointmentsInRange =
                    ultraCalendarInfo1.GetAppointmentsInRange(appointmentTime.AddDays(-1),
                                                              appointment.EndDateTime,
                                                              appointment.Owner);
                Appointment lastNonActiveAppointment = null;
                if (appointmentsInRange.Count > 0)
                {
                    foreach (Appointment currentAppointment in appointmentsInRange)
                    {
                        if (!Util_isActiveApt(currentAppointment) &&
                            (currentAppointment.EndDateTime > hourMinus &&
                             currentAppointment.EndDateTime <= hourPlus))
                        {
                            lastNonActiveAppointment = currentAppointment;
                        }
                        // The scan stops at the first appointment ending after hourPlus. The last
                        // qualifying block seen before that point wins.
                        if (currentAppointment.EndDateTime > hourPlus)
                        {
                            break;
                        }
                    }
                }
                if (lastNonActiveAppointment != null)
                {
                    // The full time difference is used. For example, if a block ends at 10:10
                    // and hourMinus is 10:00, the start moves to 10:10. An end in the next hour
                    // is handled the same way.
                    int adjustTime = (int)(lastNonActiveAppointment.EndDateTime - hourMinus).TotalMinutes;
                    appointmentTime = appointmentTime.AddMinutes(adjustTime);
                }
                appointment.StartDateTime = appointmentTime;
            }
        }

        /// <summary>
        /// A row counts as a series row when its sequence id compares unequal to -1. Null ids do
        /// not pass the filter, and Select leaves out deleted rows.
        /// </summary>
        private bool IsSeries()
        {
            if (mSpsDetail.SPS.Select(mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + " <> " + -1).Length != 0)
            {
                return true;
            }
            return false;
        }

        private SPSDetail.SPSRow GetSPSRowFromSPSID(decimal spsID)
        {
            // Returns null when no row has this SPS_ID.
            return mSpsDetail.SPS.FindBySPS_ID(spsID);
        }

        private int GetDurationForStudy(decimal sps)
        {
            // -1 stands for "not given" throughout these overloads.
            return GetDurationForStudy(sps, null, -1);
        }

        private int GetDurationForStudy(decimal sps, string sequence)
        {
            return GetDurationForStudy(sps, sequence, -1);
        }

        private int GetDurationForStudy(decimal sps, string sequence, decimal spsID)
        {
            return GetDurationForStudy(sps, sequence, spsID, -1);
        }

        /// <summary>
        /// An entry in mModifiedDurationForSearchTogether overrides everything else. Otherwise the
        /// SPS row is found by code key and SPS id, else by code key and sequence, else by code key
        /// with a null sequence, falling back to any row with that code. Each Select(...)[0] throws
        /// if nothing matches. The result is truncated to whole minutes.
        /// </summary>
        private int GetDurationForStudy(decimal sps, string sequence, decimal spsID, decimal modalityKey)
        {
            if (mModifiedDurationForSearchTogether.ContainsKey(sps))
            {
                return mModifiedDurationForSearchTogether[sps];
            }
            SPSDetail.SPSRow row = null;
            if (spsID != -1)
            {
                row = (SPSDetail.SPSRow)mSpsDetail.SPS.Select(mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + sps + " AND " + mSpsDetail.SPS.SPS_IDColumn.ColumnName + " = " + spsID)[0];
            }
            else if (sequence != null && sequence != "")
            {
                row = (SPSDetail.SPSRow)mSpsDetail.SPS.Select(mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + sps + " AND " + mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + " = " + sequence)[0];
            }
            else if (sequence == null || sequence == "")
            {
                SPSDetail.SPSRow[] rows = (SPSDetail.SPSRow[])mSpsDetail.SPS.Select(mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + sps + " AND " + mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + " IS NULL");
                if (rows.Length != 0)
                {
                    row = rows[0];
                }
                else
                {
                    row = (SPSDetail.SPSRow)mSpsDetail.SPS.Select(mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + sps)[0];
                }
            }

            decimal duration = new decimal();
            if (!row.IsDURATIONNull())
            {
                duration = row.DURATION;
            }
            // Without an explicit modality, the row's own modality is used.
            if (modalityKey == -1 && !row.IsMODALITY_KEYNull())
            {
                modalityKey = row.MODALITY_KEY;
            }
            // The per-modality map key is the code key text followed by the modality text. For
            // example, code 101 and modality 7 give "1017".
            if (modalityKey == -1 || !ProcedureCodePickerCtr.mModalityDurationBySPSKeyandModaity.ContainsKey(sps.ToString() + modalityKey.ToString()))
            {
                if (row.IsDURATIONNull())
                {
                    SPSCodes.SPS_CODERow spsCode = ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(sps);
                    if (spsCode == null || spsCode.IsDURATIONNull())
                    {
                        // When neither the SPS row nor the SPS code has a duration, the configured
                        // minimum study duration is used.
                        int studyMinSetting = GUIConfiguration.getInstance().MinimumStudyDuration;
                        duration = studyMinSetting;
                    }
                    else
                    {
                        duration = spsCode.DURATION;
                    }
                }

                if (modalityKey != -1)
                {
                    // With a known modality this overwrites the value above, including the fixed
                    // and percent modifiers.
                    duration = GetDurationForStudyByModality(sps, sequence, modalityKey);
                }
            }
            else
            {
                duration = ProcedureCodePickerCtr.mModalityDurationBySPSKeyandModaity[sps.ToString() + modalityKey.ToString()];
                // The per-modality map value gets only the percent modifier here. The fixed
                // DURATION_MODIFIER is not added on this branch.
                ApplyDurationPercentModifier(ref duration, sps, sequence);
            }

            return (int)duration;
        }

        private int GetDurationForStudyByModality(decimal spsKey, decimal modalityKey)
        {
            // Passing no sequence skips the percent modifier, so only the fixed modifier is
            // applied.
            return GetDurationForStudyByModality(spsKey, null, modalityKey);
        }

        private int GetDurationForStudyByModality(decimal spsKey, string sequence, decimal modalityKey)
        {
            decimal val = ProcedureCodePickerCtr.GetDurationForStudyByModality(spsKey, modalityKey);

            // An empty string still reaches the percent modifier, which treats it like a null
            // sequence and matches rows with no sequence id.
            if (sequence != null)
                ApplyDurationPercentModifier(ref val, spsKey, sequence);

            ApplyDurationModifier(ref val, spsKey);

            // The cast drops any fractional minutes, so 37.9 becomes 37.
            return (int)val;
        }

        private void ApplyDurationModifier(ref decimal duration, decimal spsKey)
        {
            SPSDetail.SPSRow[] rows = null;
            // Only the first SPS row with this code key supplies the fixed modifier. Nothing is
            // added when that value is null or no row exists.
            rows = (SPSDetail.SPSRow[])mSpsDetail.SPS.Select(mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + spsKey);
            if (rows.Length != 0)
                if (!rows[0].IsDURATION_MODIFIERNull())
                    duration = duration + rows[0].DURATION_MODIFIER;
        }

        private void ApplyDurationPercentModifier(ref decimal duration, decimal spsKey, string sequence)
        {
            SPSDetail.SPSRow[] rows = null;
            if (sequence == null || sequence == "")
            {
                rows = (SPSDetail.SPSRow[])mSpsDetail.SPS.Select(mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + spsKey + " AND " + mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + " IS NULL");
            }
            else
            {
                rows = (SPSDetail.SPSRow[])mSpsDetail.SPS.Select(mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName + " = " + spsKey + " AND " + mSpsDetail.SPS.SERIES_SEQUENCE_IDColumn.ColumnName + " = " + sequence);
            }
            if (rows.Length != 0)
            {
                // The SPS_ITEM rows of the matched SPS decide the extra time. Each item beyond the
                // first adds the duration scaled by StudyDurationPercentModifier / 100. With one
                // item or none, the duration is unchanged.
                DataRow[] itemRows = mSpsDetail.SPS_ITEM.Select(mSpsDetail.SPS_ITEM.SPS_IDColumn.ColumnName + " = " + rows[0].SPS_ID);
                if (itemRows.Length > 1)
                {
                    duration = duration + (itemRows.Length - 1) * (duration * (GUIConfiguration.getInstance().StudyDurationPercentModifier / 100));
                }
            }

        }

        /// <summary>
        /// Returns the STUDY_SERIES_KEY text of the first summary row with this code key. Returns
        /// an empty string when there is no such row.
        /// </summary>
        private string GetSeriesForStudy(Decimal sps)
        {
            string returnValue = "";

            DataRow[] rows = mSpsDetail.Tables[TableSPSSummary.TableName].Select(TableSPSSummary.ColName_SPS_CODE_KEY + " = " + sps.ToString());

            if (rows == null || rows.Length == 0)
            {
                return "";
            }

            DataRow foundRow = rows[0];
            returnValue = foundRow[TableSPSSummary.ColName_STUDY_SERIES_KEY].ToString();

            return returnValue.ToString();

        }

        /// <summary>
        /// A null argument only refreshes the label. The active day is assigned only when it
        /// differs and the parent DataWindow is not in a tab change. The month view, the time slots
        /// and the day's appointments are then refreshed for the new day.
        /// </summary>
        private void CalendarEvents_ultraCalendarInfo1_AfterActiveDayChanged(object sender, AfterActiveDayChangedEventArgs e)
        {
            if (e != null)
            {
                bool saveInProg = false;
                DataWindowBase.DataWindow dw = ControlHelper.FindParentDataWindow(this);
                if (dw != null)
                {
                    saveInProg = dw.IsDuringTabChange;
                }
                if (ultraCalendarInfo1.ActiveDay != e.Day && !saveInProg)
                {
                    ultraCalendarInfo1.ActiveDay = e.Day;
                }
                // Selects the month view's date range after the day change and repaints the
                // time-slot column.
                ultraMonthViewSingle1.PerformAction(UltraMonthViewSingleAction.DateSelectAllDatesInDateRange, false, false);
                calTimeSlots.Invalidate();
            }
            RefreshToolStripLableDate();
            if (e != null)
            {
                LoadApts_LoadDay(e.Day.Date);
            }
        }

        private void RefreshToolStripLableDate()
        {
            // Month view shows the month and year of the first day of the month. Day view prefers
            // delayedDate when it has been set, and otherwise uses the active day. Other views
            // leave the label unchanged.
            if (mBlnView == "Month")
            {
                toolStripLblDateCentered.Text = getFirstDayOfMonth().ToString("MMMM yyyy");
            }
            else if (mBlnView == "Day")
            {
                DateTime date = ultraCalendarInfo1.ActiveDay.Date;
                if (delayedDate != DateTime.MinValue)
                {
                    date = delayedDate;
                }
                toolStripLblDateCentered.Text = DateTimeUtil.AddDayOfWeekToDateFormat(date);

            }
        }

        /// <summary>
        /// Schedules the selected series studies starting at the first appointment and returns the duration of the first study.
        /// </summary>
        public int ScheduleSeries(List<KeyValuePair> possibleStudies, Appointment firstAppointment, List<Decimal> selectedSPSIds, Decimal modalityKey)
        {
            
            // Creates the appointments for the selected series studies, then re-times the whole
            // series from the first one created. It returns that first appointment's length in
            // minutes. ScheduleSeriesStudies must return at least one appointment.
            if (logAppointmentCalendarlogger.IsDebugEnabled)
            {
                logAppointmentCalendarlogger.Debug(string.Format("ScheduleSeries started for selected studies spsid = {0}",
                    string.Join(", ", selectedSPSIds)));
            }
            // Stays true unless some series study that already has a start time is missing from
            // the selection.
            Boolean allStudiesSelected = true;
            
            int firstStudyDuration = 0;
            var originalRunValidation = runValidation;
            runValidation = false;
            try
            {
                List<Appointment> createdSeriesAppointments = ScheduleSeriesStudies(firstAppointment, selectedSPSIds, modalityKey);
                List<Appointment> seriesAppointments = GetSeriesAppointments();

                foreach (SPSDetail.SPSRow sps in mSpsDetail.SPS)
                {
                    if (sps.RowState == DataRowState.Deleted || sps.RowState == DataRowState.Detached)
                        continue;
                    if (!sps.IsSERIES_SEQUENCE_IDNull() &&
                        !sps.IsSTART_DATETIMENull() &&
                        !selectedSPSIds.Contains(sps.SPS_ID))
                    {
                        allStudiesSelected = false;
                    }
                }

                // True only when part of an already-timed series is left out, series appointments
                // exist, and the new appointments do not keep the series intervals.
                bool studyEndComparesToInitialNotKeepIntervals = !allStudiesSelected && seriesAppointments.Count > 0 && 
                                                                 !SeriesIntervalsAreKept(createdSeriesAppointments, seriesAppointments);
                
                ReScheduleSeries(createdSeriesAppointments[0], seriesAppointments, studyEndComparesToInitialNotKeepIntervals, false);
                // The first study's length is read after rescheduling, because ReScheduleSeries
                // may move its end.
                TimeSpan ts = createdSeriesAppointments[0].EndDateTime.Subtract(createdSeriesAppointments[0].StartDateTime);
                firstStudyDuration = (int)ts.TotalMinutes;
            }
            finally
            {
                // When called from ScheduleMultipleStudies, runValidation is already false, so
                // nothing is restored or validated here. The caller restores the flag without
                // running this asynchronous validation.
                if (originalRunValidation)
                {
                    runValidation = true;
                    ValidateWhatWeHaveAsync();
                }
            }

            if (logAppointmentCalendarlogger.IsDebugEnabled)
            {
                logAppointmentCalendarlogger.Debug(string.Format("ScheduleSeries finished firstStudyDuration = {0}", firstStudyDuration));
            }

            return firstStudyDuration;
        }

        /// <summary>
        /// Calculates the start time of each selected study relative to the first selected study,
        /// based on the minimum minutes before of its series item.
        /// </summary>
        private Dictionary<decimal, DateTime> CalculteRelativeMinutesAfter(SPSDetail spsDetail, List<Decimal> SelectedSPSIds, DateTime AppointmentStartTime, decimal modalityKey)
        {
            if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug("CalculteRelativeMinutesAfter started");
            // The first selected study keeps AppointmentStartTime. Its series item's
            // MINIMUM_MINUTES_BEFORE becomes the baseline, or 0 when it has no sequence.
            Dictionary<decimal, DateTime> datetimes = new Dictionary<decimal, DateTime>();
            StudySeries.STUDY_SERIES_ITEMRow[] studySeriesRows = GetStudySeriesRows(spsDetail);
            SPSDetail.SPSRow SPSRow = spsDetail.SPS.FindBySPS_ID(SelectedSPSIds[0]);
            int MinimumMinutesBeforeForSPSSelected = 0;
            if (!SPSRow.IsSERIES_SEQUENCE_IDNull())
            {
                foreach (StudySeries.STUDY_SERIES_ITEMRow studySeriesRow in studySeriesRows)
                {
                    if (SPSRow.SERIES_SEQUENCE_ID == studySeriesRow.SEQUENCE_ID)
                    {
                        MinimumMinutesBeforeForSPSSelected = (int)studySeriesRow.MINIMUM_MINUTES_BEFORE;
                        break;
                    }
                }
            }

            datetimes[SelectedSPSIds[0]] = AppointmentStartTime;
            DateTime desiredStartTime = AppointmentStartTime;
            // A first study outside any series pushes the reference time past its own duration
            // before the others are offset from it.
            if (SPSRow.IsSERIES_SEQUENCE_IDNull())
            {
                int duration = GetDurationForStudyByModality(SPSRow.SPS_CODE_KEY, modalityKey);
                desiredStartTime = desiredStartTime.AddMinutes(duration);
            }
            for (int i = 1; i < SelectedSPSIds.Count; i++)
            {
                SPSDetail.SPSRow studyRow = spsDetail.SPS.FindBySPS_ID(SelectedSPSIds[i]);
                int duration = GetDurationForStudyByModality(studyRow.SPS_CODE_KEY, modalityKey);
                foreach (StudySeries.STUDY_SERIES_ITEMRow studySeriesRow in studySeriesRows)
                {
                    if (studyRow.SERIES_SEQUENCE_ID == studySeriesRow.SEQUENCE_ID)
                    {
                        //Ok so this is the sps we should add X number of minutes from desiredStartTime and this is the relative time...
                        datetimes[SelectedSPSIds[i]] =
                            desiredStartTime.AddMinutes((int)(studySeriesRow.MINIMUM_MINUTES_BEFORE - MinimumMinutesBeforeForSPSSelected));
                        break;
                    }
                }
            }
            if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug("CalculteRelativeMinutesAfter finished");
            return datetimes;
        }
    }
}
