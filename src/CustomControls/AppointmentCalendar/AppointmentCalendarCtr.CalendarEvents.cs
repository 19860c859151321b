using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinSchedule.DayView;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.Properties;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Login;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.UI;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using Velneto.RISr2.UI.Utils;
using log4net;
using Utils = Velneto.RISr2.UI.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
	public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
	{
		/// <summary>
		///     These delegates are used for maintaining the status bar, shortcut bar,
		///     and the gui pane depending upon the selection in various modes.
		/// </summary>
		public static event EventHandler PublishStatusDisplay;

		#region Calendar Methods

		/// <summary>
		///     Called when calTimeSlots_BeforeActiveOwnerChanged is called.
		///     Calculates the given time slot for the given appointment.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"> Returns the start and end time slot for an appointment</param>
		private void CalendarEvents_calTimeSlots_BeforeActiveOwnerChanged(object sender,
			Infragistics.Win.UltraWinSchedule.BeforeActiveOwnerChangedEventArgs e)
		{
			if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug("CalendarEvents_calTimeSlots_BeforeActiveOwnerChanged started");
			if (LoadApts_mBlnLoading)
				return;

			// IR290654, Issue with modality presentation states going grey during rearranging of cases on multi resource calendar
			if (Cursor.Current == Cursors.No)
			{
				// A no-entry cursor means the last move was rejected by AfterAppointmentsMoved, so
				// the owner change is cancelled and each selected appointment's description is
				// restored.
				e.Cancel = true;

				// Restore the original description
				foreach (Appointment srcApt in this.ultraCalendarInfo1.SelectedAppointments)
				{
					UpdateAptDescription(srcApt);
				}
			}
			else
			{
				// If the appointment is an unactive appointment cancel the edit
				bool oldrunValidation = runValidation;
				// Validation is switched off while durations are recalculated and only switched
				// back on, with one async run, in the finally block if it was on when the handler
				// started.
				runValidation = false;

				try
				{
					if (this.ultraCalendarInfo1.SelectedAppointments.Count > 0)
					{
						decimal curModalityKey = GetModalityByOwner(ultraCalendarInfo1.SelectedAppointments[0].Owner);

						// Get the entire modality schedling group
						ModalityScheduleGroup modalitySchedulingGroup = ProcedureCodePickerCtr.GetModalityScheduldeGroup(curModalityKey.ToString(), SchedulingSettingsState.ModalityScheduleGroupKey);

						// this is to be used in AdjustDuration() method
						foreach (Appointment app in this.ultraCalendarInfo1.SelectedAppointments)
						{

							// Only the times, series ID, study keys and original index are copied,
							// because GetUpdatedStartTimeForOverrideDuration compares and matches
							// on just these fields.
							Appointment clone = new Appointment(app.StartDateTime, app.EndDateTime);
							clone.seriesSequenceID = app.seriesSequenceID;
							clone.StudyKeys = app.StudyKeys;
							clone.OriginalIndex = app.OriginalIndex;

							// The snapshot list holds the pre-change state for AdjustDurations and
							// is cleared in the finally block, so it is empty again whenever this
							// handler returns.
							this.TmpselectAppsthatchangedOwners.Add(clone);

							// One inactive appointment cancels the owner change for the whole
							// selection, and AdjustDurations is then skipped.
							if (!Util_isActiveApt(app))
							{
								e.Cancel = true;
								return;
							}
						}

						AdjustDurations();
					}
				}
				finally
				{
					this.TmpselectAppsthatchangedOwners.Clear();
					// we reload the modality will revual all the date, we cannot allow this to complete
					if (e.Cancel)
					{
						// On cancel the selection is cleared so nothing half-moved stays selected.
						this.ultraCalendarInfo1.SelectedAppointments.Clear();
					}

					if (oldrunValidation)
					{
						runValidation = true;
						ValidateWhatWeHaveAsync();
					}
				}
				if (logAppointmentCalendarlogger.IsDebugEnabled) logAppointmentCalendarlogger.Debug("CalendarEvents_calTimeSlots_BeforeActiveOwnerChanged finished");
			}
		}

		/// <summary>
		/// If two appointments were selectd and one of them is resized, Ex: app1 [10:00AM - 11:00AM], app2 [11:00AM - 12:00PM].  
		/// Now if app2 is resized, then the updatedStartTime of app2 is always set to Endtime of app1, 
		/// because it is the first app (before it sorting) with latest time.
		/// 
		/// it should not be the latest time. if app selected is a series app and if series app is last app then that one should be latest time.  
		/// 
		/// </summary>
		/// <param name="app"></param>
		private void GetUpdatedStartTimeForOverrideDuration(ref Appointment app)
		{
			foreach (Appointment tmpAtt in this.TmpselectAppsthatchangedOwners)
			{
				// A snapshot is used only if its start, end, study keys and series all differ from
				// the resized appointment; an empty series ID never counts as the same series.
				// StudyKeys is compared with !=, so the check depends on whether the two lists are
				// the same object.
				if (app.StartDateTime != tmpAtt.StartDateTime && app.EndDateTime != tmpAtt.EndDateTime && app.StudyKeys != tmpAtt.StudyKeys && (app.seriesSequenceID != tmpAtt.seriesSequenceID || tmpAtt.seriesSequenceID == ""))
				{
					DateSpan dtSpan = new DateSpan(tmpAtt.StartDateTime, tmpAtt.EndDateTime);
					// If the snapshot ended exactly where this appointment starts, the new start
					// is taken from the matching live appointment's current end. For example,
					// snapshot 10:00-11:00 and app starting 11:00, with the live copy now ending
					// 11:15, gives a start of 11:15.
					if (tmpAtt.EndDateTime == app.StartDateTime)
					{
						foreach (Appointment selectedApp in this.ultraCalendarInfo1.SelectedAppointments)
						{
							if (selectedApp.StudyKeys == tmpAtt.StudyKeys && selectedApp.seriesSequenceID == tmpAtt.seriesSequenceID && selectedApp.OriginalIndex == tmpAtt.OriginalIndex)
							{
								app.StartDateTime = selectedApp.EndDateTime;
								return;
							}
						}
					}
					else if (dtSpan.IsDateInRange(app.StartDateTime))
					{
						app.StartDateTime = tmpAtt.EndDateTime;
						return;
					}
				}
			}
		}

		/// <summary>
		///     Called when calTimeSlots_BeforeAppointmentEdited is called.
		///     Changes the active time slot for the appointment being edited.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"> Returns the appointment being edited</param>
		private void CalendarEvents_calTimeSlots_BeforeAppointmentEdited(object sender,
			CancelableAppointmentEventArgs e)
		{
			if (LoadApts_mBlnLoading)
				return;

			// If the appointment is an unactive appointment cancel the edit
			else if (!Util_isActiveApt(e.Appointment))
			{
				e.Cancel = true;
				return;
			}

			// Restore the last appointment that has been changed
			UpdateAptDescription(e.Appointment);
		}

		/// <summary>
		///     Called when calTimeSlots_BeforeAppointmentResized is called.
		///     Signals if the appointment is to be resized.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"> Returns the appointment being resized</param>
		private void CalendarEvents_calTimeSlots_BeforeAppointmentResized(object sender,
			BeforeAppointmentResizedEventArgs e)
		{
            // Duration changes are handled here only for users who are granted AllowModifyDuration
            // and are holding Ctrl. calTimeSlots_MouseMove uses the same test to switch resizing
            // on.
            if (AuthorizationManager.GetAuthLevelCurrentUser("UI.Scheduling.AllowModifyDuration") == r2Common.Login.AuthLevelEnum.Granted && (Control.ModifierKeys & Keys.Control) == Keys.Control)
			{
				try
				{
					mValidateMultiResourceResult = false;
					if (LoadApts_mBlnLoading)
						return;

					// If the appointment is an unactive appointment cancel the resize
					if (!Util_isActiveApt(e.Appointment))
					{
						e.Cancel = true;
						return;
					}

					// This flag is reset in the finally block, so it is set only while the
					// description is being restored.
					mOnlyChangeDurationModifier = true;
					// Restore the last appointment that has been changed
					UpdateAptDescription(e.Appointment);
				}
				finally
				{
					mValidateMultiResourceResult = true;
					mOnlyChangeDurationModifier = false;
					// Durations are recalculated on every exit from this branch, including the
					// early returns and a cancel.
					AdjustDurations();
				}
			}
		}

		/// <summary>
		///     Deletes the previous time slot from the case
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CalendarEvents_calTimeSlots_BeforeAppointmentsDeleted(object sender,
			BeforeAppointmentsDeletedEventArgs e)
		{
			if (LoadApts_mBlnLoading) return;
			// The list is rebuilt on every delete, so AfterAppointmentsDeleted clears only the
			// studies of the latest delete.
			mStudyKeysToDelete = new List<decimal>();
			foreach (Appointment appointment in e.Appointments)
			{
				if (Util_isActiveApt(appointment) == false)
				{
					// The whole delete is cancelled if any appointment in it is inactive. Keys
					// already collected stay in the list.
					e.Cancel = true;

					//Stops collection being modified errors
					this.ultraCalendarInfo1.SelectedAppointments.Clear();
					break;
				}

				foreach (decimal key in appointment.StudyKeys)
				{
					// Duplicate keys are skipped so a study shared by several appointments is
					// cleared only once.
					if (!mStudyKeysToDelete.Contains(key))
					{
						mStudyKeysToDelete.Add(key);
					}
				}
			}
		}

		/// <summary>
		///     After the appointments are deleted, the booking of the deleted procedures is cleared
		///     and the durations are adjusted.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">It doesn't perform anything, It just represents the event</param>
		private void calTimeSlots_AfterAppointmentsDeleted(object sender, EventArgs e)
		{
			// This is null if no delete has been prepared yet, for example during loading.
			if (mStudyKeysToDelete == null) return;

			foreach (decimal deletedStudyKey in mStudyKeysToDelete)
			{
				DataRow[] tmpRows =
					mSpsDetail.Tables[TableSPSSummary.TableName].Select(mSpsDetail.SPS.SPS_CODE_KEYColumn.ColumnName
																				+ " = " + deletedStudyKey);

				if (tmpRows == null || tmpRows.Length == 0) continue;

				//There should never be two rows of the same spscode key.
				// but just in case, is there any more legit checks we can
				// make in the data to make sure this never happens?
				foreach (DataRow row in tmpRows)
				{
					// Clearing the start, modality and status image marks the procedure as
					// unbooked again.
					row["START_DATETIME"] = new DateTimeObj();
					row["MODALITY_KEY"] = DBNull.Value;
					row[TableSPSSummary.ColName_BOOKINGStatus_Image] = TypeHelper.ImageToBytes(Properties.Resources.red);
				}
			}

            // Fixed issue where dragging/dropping all appointments off the calendar disables modalities which are not off by default.
            DWHelpers.ControlHelper.FindDWC(this)?.UpdateTabsErrorIcon();
            
            // The MinValue resets the remembered first time slot before durations are
            // recalculated.
            mFirstTimeSlotBeforeResize = int.MinValue;
			AdjustDurations();
		}

		/// <summary>
		///     Called when calTimeSlots_AfterAppointmentAdded is called.
		///     Calculates the needed attributes for the new appointment.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"> Returns the added appointment</param>
		private void CalendarEvents_calTimeSlots_AfterAppointmentAdded(object sender, AppointmentEventArgs e)
		{
			CalendarEvents_calTimeSlots_AfterAppointmentChanged(sender, e);
            DWHelpers.ControlHelper.FindDWC(this)?.UpdateTabsErrorIcon();
            // The handler is attached only to appointments added after load, so their property
            // changes are tracked.
            e.Appointment.SubObjectPropChanged += new SubObjectPropChangeEventHandler(App_SubObjectPropChanged);
		}

		/// <summary>
		///     Called when calTimeSlots_BeforeAppointmentsMoved is called.
		///     Updates the modality for any procedure in the calendar that has been changed
		///     (moved/resized)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">Returns the procedures being moved</param>
		private void CalendarEvents_calTimeSlots_BeforeAppointmentsMoved(object sender,
			CancelableAppointmentsEventArgs e)
		{
			try
			{
				if (LoadApts_mBlnLoading)
					return;
				// Multi-resource result validation is off during the move checks and always turned
				// back on in finally.
				mValidateMultiResourceResult = false;

				foreach (Appointment appointment in e.Appointments)
				{
					// If the appointment is an unactive appointment cancel the move/resize
					if (!Util_isActiveApt(appointment))
					{
						e.Cancel = true;
						this.ultraCalendarInfo1.SelectedAppointments.Clear();
						return;
					}

					UpdateAptDescription(appointment);
				}
			}
			finally
			{
				mValidateMultiResourceResult = true;
			}
		}

		/// <summary>
		///     Suppresses the built-in appointment tooltip
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CalendarEvents_calTimeSlots_BeforeAppointmentToolTipDisplayed(object sender,
			BeforeAppointmentToolTipDisplayedEventArgs e)
		{
			// IR285314, Tooltips flicker while appointment caseday is selected
			// the setting ultraCalendarInfo1.ToolTipMaxDisplayCount = 0 does not seem to have any impact
			// turned it to false as we are relying on tooltip timer

			e.Cancel = true;
		}

        private void calTimeSlots_MouseMove(object sender, MouseEventArgs e)
        {
            // Set allow appintment resizing to true or false depending if control is down or not
            if (AuthorizationManager.GetAuthLevelCurrentUser("UI.Scheduling.AllowModifyDuration") == r2Common.Login.AuthLevelEnum.Granted && (Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                // Resizing is allowed only with Ctrl held, and only for users who are
                // granted AllowModifyDuration, matching the check in
                // BeforeAppointmentResized.
                calTimeSlots.AllowAppointmentResizing = true;
            }
            else
            {
                calTimeSlots.AllowAppointmentResizing = false;
            }

			Point pt = calTimeSlots.PointToClient(MousePosition);
			Owner owner = calTimeSlots.GetOwnerFromPoint(pt);
			TimeSlot ts = calTimeSlots.GetTimeSlotFromPoint(pt);

			//SWI000113710 status bar of caldav control does not display in X-Ray Department

			//below line is for status bar display purpose. Show what is happening on calendar due to modality states
			if (PublishStatusDisplay != null)
			{
				if (ts != null && owner != null)
				{
					//86978, fix for IR262162 - In multiple resources, the cursor moves on top of a tagged slot and no exceptions apply,
					// then the cursor becomes a no entry sign (shouldn't happen!)
					DateTime date = ultraCalendarInfo1.ActiveDay.Date;
					// The slot's time of day is combined with the active day, so the exception
					// lookup checks the day being shown and not the slot's own date.
					this.calTimeSlots_SetupBackgroundColor(null, owner.Key, new DateTime(date.Year, date.Month, date.Day, ts.StartTime.Hour, ts.StartTime.Minute, ts.StartTime.Second));

					string str = "";
					// The exception text set by the background-colour lookup is shown after the
					// slot time, for example "09:30 - Resource is Unavailable".
					if (prevColourExcpetionString!=null && prevColourExcpetionString.Length > 0) {
						str = " - " + prevColourExcpetionString;
					}
					PublishStatusDisplay(ts.StartTime.ToString(DateTimeUtil.TimeMaskFormat(CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern)) + str, null);
				}
				else
				{
					PublishStatusDisplay("", null);
				}
			}
		}

        private void TimeSlotTooltipTimer_Tick(object sender, EventArgs e)
        {
            Point pt = calTimeSlots.PointToClient(MousePosition);
            TimeSlot timeSlot = calTimeSlots.GetTimeSlotFromPoint(pt);

            if (timeSlot == null || latestTimeSlot == null)
                return;

            // The tooltip is shown only if the mouse is still over the slot that started the
            // timer.
            if (timeSlot == latestTimeSlot)
            {
                // A new ToolTip is made each time because MouseLeaveElement disposes the old one.
                ttCalendarToolTip = new System.Windows.Forms.ToolTip();
                ttCalendarToolTip.InitialDelay = 0;
                ttCalendarToolTip.AutoPopDelay = 2000;

                SetTooltipText(latestTimeSlot);
            }

            timeSlotTooltipTimer.Stop();
        }

		private void calTimeSlots_MouseEnterElement(object sender, UIElementEventArgs e)
		{
			if (e.Element is ImageUIElement)
			{
				isInExceptionImage = true;
			}
			else
			{
				isInExceptionImage = false;
			}

            if (e.Element is Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement || e.Element is ImageUIElement)
			{
                Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement timeSlotUIElement = e.Element as Infragistics.Win.UltraWinSchedule.DayView.TimeSlotUIElement;

				Point pt = calTimeSlots.PointToClient(MousePosition);
				latestTimeSlot = calTimeSlots.GetTimeSlotFromPoint(pt);

				// Restarting the timer gives a hover delay, so the tooltip appears only after the
				// mouse has stayed on one slot.
				timeSlotTooltipTimer.Stop();
				timeSlotTooltipTimer.Start();
			}

			if (e.Element is EditorWithTextDisplayTextUIElement)
			{
				EditorWithTextDisplayTextUIElement aptDescriptionUI = e.Element as EditorWithTextDisplayTextUIElement;
				if (aptDescriptionUI != null)
				{
					Appointment app = aptDescriptionUI.SelectableItem as Appointment;
					if (app != null)
					{
						CalTooltipItem.Appointment = app;

						ultraPeekPopup1.Caption = this.SetTooltipInfo(app, aptDescriptionUI);
						ultraPeekPopup1.CaptionAppearance.BackColor = app.barColor;
						ultraPeekPopup1.CaptionAppearance.ForeColor = PeekPopupControl.ContrastColor(app.barColor);

						// RefreshContent is needed to reset content if previous PopupControl is deleted.
						CalTooltipItem.RefreshContent();
						ultraPeekPopup1.AutoHideDelay = 2000;
						ultraPeekPopup1.Show(e.Element, Infragistics.Win.Peek.PeekLocation.AboveLeft);
					}
				}
			}
		}

		private void SetTooltipText(TimeSlot timeSlot)
		{
			String sDescriptionText = String.Empty;

			if (prevColourExcpetionString != String.Empty)
			{
				// A plain unavailable message is shown with the indicator description. Other
				// exceptions are looked up again because several may overlap.
				if (prevColourExcpetionString == GUIIntercept.ApplyTranslation("Resource is Unavailable"))
				{
					sDescriptionText = LastIndicatorDesc + "\n" + prevColourExcpetionString;
				}
				else
				{
					// This message update is to reflect that multiple exceptions could overlap. 
					// Display all exceptions.

					Point pt = calTimeSlots.PointToClient(MousePosition);
					Owner owner = calTimeSlots.GetOwnerFromPoint(pt);
					TimeSlot timeslt = calTimeSlots.GetTimeSlotFromPoint(pt);
					VisibleDay visibleDay = calTimeSlots.GetVisibleDayFromPoint(pt);

					if(owner != null && visibleDay != null && timeslt!= null)
					{
						StringBuilder msgString = new StringBuilder();
						DateTime date = visibleDay.Date;
						DateTime activeDayWithCurTime = date.Add(timeslt.StartTime.TimeOfDay);
						string modality_key = owner.Key;

						if (modality_key != "")
						{
							// Pulling scheduling exceptions for a given modality.
							DataRow[] filteredRows = ProcedureCodePickerCtr.mModality.MODALITY_AVAILABLE_EXCEPTION.Select(
									ProcedureCodePickerCtr.mModality.MODALITY_AVAILABLE_EXCEPTION.MODALITY_KEYColumn.ColumnName + " = " + modality_key,
									ProcedureCodePickerCtr.mModality.MODALITY_AVAILABLE_EXCEPTION.MODALITY_AVAIL_EXCEPTION_KEYColumn.ColumnName + " DESC");
							
							// Do this series of exceptions contain the current active time?
							foreach (DataRow dr in filteredRows)
							{
								Modality.MODALITY_AVAILABLE_EXCEPTIONRow maeRow = (Modality.MODALITY_AVAILABLE_EXCEPTIONRow)dr;
								if (maeRow.FROM_DATE <= activeDayWithCurTime && maeRow.TO_DATE >= activeDayWithCurTime )
								{
									msgString.AppendLine(UtilsLib.GetModalityAvailabilityExceptionString(maeRow, ProcedureCodePickerCtr.mModality, ProcedureCodePickerCtr.mPersonResource, ProcedureCodePickerCtr.mAvailabilityIndicator));
								}
							}
							// The built text is stored back so the status bar shows the same
							// exceptions.
							prevColourExcpetionString = msgString.ToString();
							sDescriptionText = msgString.ToString();
						}
						else
						{
							sDescriptionText = prevColourExcpetionString;
						}
					}
					else
					{
						sDescriptionText = prevColourExcpetionString;
					}
				}
			}
			else
			{
				sDescriptionText = LastIndicatorDesc;
			}

            // The slot time is always the first line, for example "9:30 AM\n" plus the details.
            sDescriptionText = String.Format("{0}\n{1}", timeSlot.StartTime.ToShortTimeString(), sDescriptionText);
			ttCalendarToolTip.SetToolTip(calTimeSlots, sDescriptionText);
		}

		private String SetTooltipInfo(Appointment appointment, EditorWithTextDisplayTextUIElement ui)
		{
			String sDescriptionText = String.Empty;
			CalTooltipItem.StartTime = UltraScheduleControlBase.GetFormattedAppointmentTime(appointment, false);
			CalTooltipItem.EndTime = UltraScheduleControlBase.GetFormattedAppointmentTime(appointment, true);

			if (appointment.ErrorLevel == 0)
			{
				CalTooltipItem.Description = CalendarEvents_calTimeSlots_ToolTipRequested(appointment.SPS_ID);
				sDescriptionText = ui.Text;
			}
			else
			{
				// For appointments with errors, the first study's procedure description is used.
				// This assumes StudyKeys has at least one entry that exists in SPS_CODE.
				sDescriptionText = ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY(appointment.StudyKeys[0]).DESCRIPTION;
				CalTooltipItem.Description = appointment.Description;
			}

			return sDescriptionText;
        }


		private void calTimeSlots_MouseLeaveElement(object sender, UIElementEventArgs e)
		{
			if (e.Element is EditorWithTextDisplayTextUIElement)
			{
				ultraPeekPopup1.Hide();
			}

			ttCalendarToolTip.Hide(calTimeSlots);
			// The tooltip is disposed on every element leave, which is why
			// TimeSlotTooltipTimer_Tick creates a new one.
			ttCalendarToolTip.Dispose();
		}

		private void SelectAssociatedStudies(Appointment scheduledapp)
		{
			DateTime startOfGroup = scheduledapp.StartDateTime;
			if (LoadApts_mBlnLoading) return;
			DateTime activeDay = scheduledapp.StartDateTime;
			DateTime endDate = scheduledapp.StartDateTime;
			DateTime endOfGroup = scheduledapp.EndDateTime;
			bool selectendtimes = false;

			ArrayList cases = new ArrayList();
			if (OneToN)
			{
				// In one-to-N mode, the owner key is mapped to a template, and every owner of that
				// template's first modality is searched. The owner index is the modality value
				// plus one.
				foreach (string modality in modalityToOwner[KeyModalityTemplateMap[int.Parse(scheduledapp.Owner.Key)].Split(';')[0]])
				{
					int TargetError = int.Parse(modality) + 1;
					// A window of one day on each side of the start catches appointments that
					// cross midnight.
					AppointmentsSubsetCollection tmpapps = ultraCalendarInfo1.GetAppointmentsInRange(startOfGroup.AddDays(-1), startOfGroup.AddDays(1), ultraCalendarInfo1.Owners[TargetError]);
					cases.AddRange(tmpapps);
				}
			}
			else
			{
				AppointmentsSubsetCollection tmpapps = ultraCalendarInfo1.GetAppointmentsInRange(startOfGroup.AddDays(-1), startOfGroup.AddDays(1), scheduledapp.Owner);
				cases.AddRange(tmpapps);
			}

			foreach (object caseapp in cases)
			{
				Appointment testedapp = caseapp as Appointment;
				Appointment app = testedapp;
				if (Util_isActiveApt(testedapp))
				{

					// Once the clicked appointment itself has been reached, later overlapping
					// appointments extend the end of the group; before that point they move the
					// group's start back.
					if (testedapp.OriginalIndex == scheduledapp.OriginalIndex)
					{
						selectendtimes = true;
					}

					if (selectendtimes)
					{
						// The overlap is checked both ways and includes the end points, so
						// back-to-back appointments count as one group.
						if (dateWithin(testedapp.StartDateTime, scheduledapp.StartDateTime, scheduledapp.EndDateTime) ||
							dateWithin(scheduledapp.StartDateTime, testedapp.StartDateTime, testedapp.EndDateTime))
						{
							if (!ultraCalendarInfo1.SelectedAppointments.Exists(app))
							{
								ultraCalendarInfo1.SelectedAppointments.Add(app);
							}
							endDate = testedapp.EndDateTime;
						}
						else
						{
							continue;
						}
					}
					else
					{
						if (dateWithin(testedapp.StartDateTime, scheduledapp.StartDateTime, scheduledapp.EndDateTime) ||
							dateWithin(scheduledapp.StartDateTime, testedapp.StartDateTime, testedapp.EndDateTime))
						{
							if (!ultraCalendarInfo1.SelectedAppointments.Exists(app))
							{
								ultraCalendarInfo1.SelectedAppointments.Add(app);
							}
							startOfGroup = testedapp.StartDateTime;
						}
						else
						{
							continue;
						}
					}
				}

			}

		}

		private bool dateWithin(DateTime checkDate, DateTime startDate, DateTime endDate)
		{
			if (checkDate <= endDate && checkDate >= startDate)
			{
				return true;
			}
			else
				return false;
		}

		private void CalendarEvents_ultraCalendarInfo2_AfterActiveDayChanged(object sender,
			AfterActiveDayChangedEventArgs e)
		{
		}

		private List<decimal> GetStudiesForModalityQuick(decimal modalityKey)
		{
			throw new Exception("todo delete this method...");
		}

		/// <summary>
		///     Called when calTimeSlots_AfterAppointmentsMoved is called.
		///     If they have been moved to another worklist, move the appointment
		///     to the new worklist.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">
		///     retrives the AfterAppointmentsMovedEventArgs: KEYVALUE ( AppointmentsCollection ), to get the
		///     appointments
		/// </param>
		private void CalendarEvents_calTimeSlots_AfterAppointmentsMoved(object sender,
			AfterAppointmentsMovedEventArgs e)
		{
			// The no-entry cursor is not saved, so a valid move restores the last good cursor.
			if (Cursor.Current != Cursors.No)
			{
				prevAptMoveCursor = Cursor.Current;
			}
			try
			{
				mValidateMultiResourceResult = false;
				if (LoadApts_mBlnLoading)
					return;

				if (e.Appointments.Length != 0)
				{
					string curModality;
					List<KeyValuePair> curStudies;
					if (this.OneToN)
					{
						curModality = this.KeyModalityTemplateMap[int.Parse(e.Appointments[0].Owner.Key)];
						curStudies = GetStudiesForOwner(curModality);
					}
					else
					{
						curModality = e.Appointments[0].Owner.Key.ToString();
						curStudies = GetStudiesForModality(decimal.Parse(curModality), false);
					}

					List<decimal> curStudyKeys = new List<decimal>();
					foreach (KeyValuePair p in curStudies)
					{
						curStudyKeys.Add(p.key);
					}

					bool okToMoveAllAppointments = true;
					// For each appointment to be moves update the data appointments and case
					foreach (Appointment apt in this.ultraCalendarInfo1.SelectedAppointments)
					{
						UpdateAptDescription(apt);
						if (apt.StudyKeys != null)
						{
							foreach (decimal key in apt.StudyKeys)
							{
								// A study the target modality cannot perform turns the bar red and
								// sets the no-entry cursor, which makes BeforeActiveOwnerChanged
								// cancel.
								if (!curStudyKeys.Contains(key))
								{
									okToMoveAllAppointments = false;
									apt.Description = GUIIntercept.ApplyTranslation("Can not be scheduled on this Modality.");
									apt.BarColor = SchColors.GetInstance().ScheduleAptError;
									apt.BGColor = Color.White;
									break;
								}
							}
						}
					}
					if (okToMoveAllAppointments)
					{
						Cursor.Current = prevAptMoveCursor;
					}
					else
					{
						Cursor.Current = Cursors.No;
					}
				}
			}
			finally
			{
				mValidateMultiResourceResult = true;
			}
		}

		/// <summary>
		///     Updates the description of the changed appointment and makes its day the active day
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CalendarEvents_calTimeSlots_AfterAppointmentChanged(object sender, AppointmentEventArgs e)
		{
			//SWI000095924 Time Slot updates are slow
			//skip ExecuteQBERule if it is during the Workflow tab is being initializedforConfig or setToPrevPageData
			if (LoadApts_mBlnLoading) return;
			bool isDuringTabChange = false;

			DataWindow dw = ControlHelper.FindParentDataWindow(this);
			if (dw != null)
			{
				isDuringTabChange = dw.IsDuringTabChange;
			}

			// Description updates are skipped during tab changes to keep tab switches fast.
			if (isDuringTabChange) return;
			UpdateAptDescription(e.Appointment);
			mOnlyChangeDurationModifier = false;

			// The active day follows the edited appointment so the status bar and exception
			// lookups use its date.
			if (ultraCalendarInfo1.ActiveDay != e.Appointment.Day)
			{
				ultraCalendarInfo1.ActiveDay = e.Appointment.Day;
			}
		}

		private void CalendarEvents_calTimeSlots_AfterAppointmentResized(object sender, AppointmentEventArgs e)
		{
			// Resize follow-up is deferred to MouseUp, so it runs once after the drag and not on
			// every resize step.
			mAppointmentResized = true;
			mResizedAppointment = e.Appointment;
		}

		/// <summary>
		///     Hides the appointment popup when the left mouse button is pressed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CalendarEvents_calTimeSlots_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				ultraPeekPopup1.Hide();
			}
		}

		private void CalendarEvents_calTimeSlots_MouseUp(object sender, MouseEventArgs e)
		{
			if (mAppointmentResized)
			{
				try
				{
					// The multi-resource insert flag and a new study list are active only while
					// the resized appointment is processed, and both are cleared in finally.
					mIsInsertMultiResource = true;
					mInsertedStudyList = new List<decimal>();
					if (mResizedAppointment != null)
					{
						// The new length goes to the study's duration modifier, so durations worked out
						// again (AdjustDurations, Suggest, booking) keep it.
						mOnlyChangeDurationModifier = true;
						CalendarEvents_calTimeSlots_AfterAppointmentChanged(sender, new AppointmentEventArgs(mResizedAppointment));
					}

				}
				finally
				{
					mOnlyChangeDurationModifier = false;
					mAppointmentResized = false;
					mResizedAppointment = null;
					mIsInsertMultiResource = false;
				}
			}
		}

		/// <summary>
		///     Generates the tooltip for an appointment in the calendar
		/// </summary>
		/// <param name="sps_ID">the procedure step id</param>
		/// <returns>the data for the tooltip</returns>
		public static string CalendarEvents_calTimeSlots_ToolTipRequested(decimal sps_ID)
		{
			DataSet ds = RISDataStore.getInstance().getExtendedSPSDetails(sps_ID);
			string dsDisplay = null;
			if (ds != null && ds.Tables[0].Rows.Count > 0)
			{
				for (int i = 0; i <= ds.Tables[0].Columns.Count - 1; i++)
				{
					// Every column except sps_id becomes one line. The result is null if there are
					// no rows.
					if (ds.Tables[0].Columns[i].ToString() != "sps_id")//sps_id is not translated so not needed hence the check above.
					{
						dsDisplay += ds.Tables[0].Rows[0][i].ToString() + "\r\n";
					}
				}
			}
			return dsDisplay;
		}
		#endregion
		#region CalendarEvents

		private void CalendarEvents_ultraCalendarInfo1_BeforeSelectedAppointmentsChange(object sender,
			BeforeSelectedAppointmentsEventArgs e)
		{
			// MinValue means nothing is selected. Otherwise the first newly selected appointment's
			// owner key is stored, and it must parse as a decimal.
			OriginalOwner = decimal.MinValue;
			if (e.NewSelectedAppointments.Count > 0)
			{
				OriginalOwner = decimal.Parse(e.NewSelectedAppointments[0].OwnerKey);
			}
		}

		private void CalendarEvents_ultraCalendarInfo1_AfterAppointmentSelectedOrRemoved(object sender, EventArgs e)
		{
			if (LoadApts_mBlnLoading)
				return;

			if (adjustDuration)
				AdjustDurations();

			foreach (Appointment app in new List<Appointment>(ultraCalendarInfo1.SelectedAppointments))
			{
				if (Util_isActiveApt(app) == false)
					continue;

				// Appointments removed from the calendar but still selected are skipped.
				if (this.ultraCalendarInfo1.Appointments.Contains(app))
				{
					UpdateAptDescription(app);
					// With move-together on, related studies on the same owner, or the same
					// template in one-to-N mode, are added to the selection.
					if (mMoveTogether == true)
					{
						SelectAssociatedStudies(app);
					}
				}
			}

		}

		/// <summary>
		///     Resets the multi resource insert flag when the appointment dialog ends
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CalendarEvents_ultraCalendarInfo1_BeforeDisplayAppointmentDialogEnded(object sender, EventArgs e)
		{
			mIsInsertMultiResource = false;
		}
		#endregion
	}
}
