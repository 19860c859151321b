namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinSchedule;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.Availability;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree;

    public partial class AppointmentCalendarCtr : System.Windows.Forms.UserControl, ILayoutDataMaintainer
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            SchColors.GetInstance().SchColorsChanged -= AppointmentCalendarCtr_SchColorsChanged;
            modalityTree1.ModalityCheckChanged -= modalityTree1_ModalityCheckChanged;
            ((UltraPopupControlContainer)(object)uddSuggest.PopupItem).Dispose();

            if (disposing)
            {
                ttCalendarToolTip.Dispose();
                timeSlotTooltipTimer.Tick -= TimeSlotTooltipTimer_Tick;
                ScheduleExceptionChanged -= AppointmentCalendarCtr_ScheduleExceptionsChanged;
                ModalityExceptionsChanged -= AppointmentCalendarCtr_ModalityExceptionsChanged;
                calTimeSlots.BeforeAppointmentEdited -= CalendarEvents_calTimeSlots_BeforeAppointmentEdited;
                calTimeSlots.AfterAppointmentResized -= CalendarEvents_calTimeSlots_AfterAppointmentChanged;
                calTimeSlots.OwnerWidthChanged -= calTimeSlots_OwnerWidthChanged;
                calTimeSlots.ToolTipRequested -= CalendarEvents_calTimeSlots_ToolTipRequested;
                calTimeSlots.BeforeAppointmentDragEnd -= calTimeSlots_BeforeAppointmentDragEnd;
                calTimeSlots.BeforeActiveOwnerChanged -= CalendarEvents_calTimeSlots_BeforeActiveOwnerChanged;
                calTimeSlots.BeforeAppointmentsMoved -= CalendarEvents_calTimeSlots_BeforeAppointmentsMoved;
                calTimeSlots.AfterAppointmentsMoved -= CalendarEvents_calTimeSlots_AfterAppointmentsMoved;
                calTimeSlots.BeforeAppointmentsDeleted -= CalendarEvents_calTimeSlots_BeforeAppointmentsDeleted;
                calTimeSlots.BeforeAppointmentResized -= CalendarEvents_calTimeSlots_BeforeAppointmentResized;
                calTimeSlots.AfterAppointmentsDeleted -= calTimeSlots_AfterAppointmentsDeleted;
                calTimeSlots.AfterAppointmentEdited -= CalendarEvents_calTimeSlots_AfterAppointmentChanged;
                calTimeSlots.AfterAppointmentResized -= CalendarEvents_calTimeSlots_AfterAppointmentResized;
                calTimeSlots.BeforeAppointmentToolTipDisplayed -= CalendarEvents_calTimeSlots_BeforeAppointmentToolTipDisplayed;
                calTimeSlots.MouseMove -= calTimeSlots_MouseMove;
                calTimeSlots.MouseEnterElement -= calTimeSlots_MouseEnterElement;
                calTimeSlots.MouseLeaveElement -= calTimeSlots_MouseLeaveElement;
                calTimeSlots.MouseUp -= CalendarEvents_calTimeSlots_MouseUp;
                calTimeSlots.MouseDown -= CalendarEvents_calTimeSlots_MouseDown;
                calTimeSlots.Resize -= calTimeSlots_Resize;
                calTimeSlots.SizeChanged -= calTimeSlots_SizeChanged;
                AppointmentAvailibityCtrl.UCAvailabilityInfo.BeforeDisplayAppointmentDialog -= AvailabilityOverview_BeforeDisplayAppointmentDialog;
                ultraCalendarInfo1.AfterActiveDayChanged -= CalendarEvents_ultraCalendarInfo1_AfterActiveDayChanged;
                ultraCalendarInfo1.AfterCloseAppointmentDialog -= CalendarEvents_calTimeSlots_AfterAppointmentChanged;
                ultraCalendarInfo1.BeforeAppointmentRemoved -= CalendarEvents_ultraCalendarInfo1_BeforeAppointmentRemoved;
                ultraCalendarInfo1.AfterAppointmentRemoved -= CalendarEvents_ultraCalendarInfo1_AfterAppointmentSelectedOrRemoved;
                ultraCalendarInfo1.AfterAppointmentAdded -= CalendarEvents_calTimeSlots_AfterAppointmentAdded;
                ultraCalendarInfo1.BeforeDisplayAppointmentDialog -= CalendarEvents_ultraCalendarInfo1_BeforeDisplayAppointmentDialog;
                ultraCalendarInfo1.BeforeDisplayAppointmentDialogEnded -= CalendarEvents_ultraCalendarInfo1_BeforeDisplayAppointmentDialogEnded;
                ultraCalendarInfo1.BeforeSelectedAppointmentsChange -= CalendarEvents_ultraCalendarInfo1_BeforeSelectedAppointmentsChange;
                ultraCalendarInfo1.AfterSelectedAppointmentsChange -= CalendarEvents_ultraCalendarInfo1_AfterAppointmentSelectedOrRemoved;
                ultraCalendarInfo1.DataBindingsForAppointments.BindingContextControl = null;
                ultraCalendarInfo1.DataBindingsForOwners.BindingContextControl = null;
                toolTip1.Dispose();
                if (calTimeSlots.CreationFilter != null)
                {
                    ((System.IDisposable)calTimeSlots.CreationFilter).Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
