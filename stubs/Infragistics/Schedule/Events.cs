// Stand-in for Infragistics.Win.UltraWinSchedule (Infragistics WinForms suite): the event arguments and
// delegates of the calendar and its views, with the members the calendar code reads.
using System;
using System.ComponentModel;
using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule
{
    /// <summary>
    /// Event argument classes here only hold what their constructor is given, behind read-only
    /// properties. The cancellable ones derive from CancelEventArgs, so a handler sets Cancel and
    /// the code that raised the event reads it back. UltraCalendarInfo in the model stub does this
    /// for removing an appointment, for changes to the selection and for the appointment dialog.
    /// Apart from Cancel, the only property a handler can set is DayToolTipEventArgs.ToolTip, which
    /// it fills in.
    /// </summary>
    public class AppointmentEventArgs : EventArgs
    {
        public AppointmentEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; }
    }
    public delegate void AppointmentEventHandler(object sender, AppointmentEventArgs e);
    public delegate void AfterAppointmentEditedEventHandler(object sender, AppointmentEventArgs e);
    public delegate void AfterAppointmentResizedEventHandler(object sender, AppointmentEventArgs e);

    public class CancelableAppointmentEventArgs : CancelEventArgs
    {
        public CancelableAppointmentEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; }
    }
    public delegate void CancelableAppointmentEventHandler(object sender, CancelableAppointmentEventArgs e);

    public class BeforeAppointmentResizedEventArgs : CancelableAppointmentEventArgs
    {
        public BeforeAppointmentResizedEventArgs(Appointment appointment) : base(appointment) { }
    }
    public delegate void BeforeAppointmentResizedEventHandler(object sender, BeforeAppointmentResizedEventArgs e);

    public class BeforeAppointmentToolTipDisplayedEventArgs : CancelableAppointmentEventArgs
    {
        public BeforeAppointmentToolTipDisplayedEventArgs(Appointment appointment) : base(appointment) { }
    }
    public delegate void BeforeAppointmentToolTipDisplayedEventHandler(object sender, BeforeAppointmentToolTipDisplayedEventArgs e);

    public class CancelableAppointmentsEventArgs : CancelEventArgs
    {
        public CancelableAppointmentsEventArgs(AppointmentsSubsetCollection appointments) { Appointments = appointments; }
        public AppointmentsSubsetCollection Appointments { get; }
    }
    public delegate void BeforeAppointmentsMovedEventHandler(object sender, CancelableAppointmentsEventArgs e);

    public class BeforeAppointmentsDeletedEventArgs : CancelableAppointmentsEventArgs
    {
        public BeforeAppointmentsDeletedEventArgs(AppointmentsSubsetCollection appointments) : base(appointments) { }
    }
    public delegate void BeforeAppointmentsDeletedEventHandler(object sender, BeforeAppointmentsDeletedEventArgs e);
    public delegate void AfterAppointmentsDeletedEventHandler(object sender, EventArgs e);

    public class AfterAppointmentsMovedEventArgs : EventArgs
    {
        public AfterAppointmentsMovedEventArgs(Appointment[] appointments) { Appointments = appointments; }
        public Appointment[] Appointments { get; }
    }
    public delegate void AfterAppointmentsMovedEventHandler(object sender, AfterAppointmentsMovedEventArgs e);

    public class AppointmentsDragCompleteEventArgs : EventArgs
    {
        public AppointmentsDragCompleteEventArgs(bool canceled) { Canceled = canceled; }
        public bool Canceled { get; }
    }
    public delegate void AppointmentsDragCompleteEventHandler(object sender, AppointmentsDragCompleteEventArgs e);

    public class BeforeActiveOwnerChangedEventArgs : CancelEventArgs { }
    public delegate void BeforeActiveOwnerChangedEventHandler(object sender, BeforeActiveOwnerChangedEventArgs e);

    public class BeforeSelectedAppointmentsEventArgs : CancelEventArgs
    {
        public BeforeSelectedAppointmentsEventArgs(AppointmentsSubsetCollection newSelected) { NewSelectedAppointments = newSelected; }
        public AppointmentsSubsetCollection NewSelectedAppointments { get; }
    }
    public delegate void BeforeSelectedAppointmentsChangeEventHandler(object sender, BeforeSelectedAppointmentsEventArgs e);

    public class AfterActiveDayChangedEventArgs : EventArgs
    {
        public AfterActiveDayChangedEventArgs(Day day) { Day = day; }
        public Day Day { get; }
    }
    public delegate void AfterActiveDayChangedEventHandler(object sender, AfterActiveDayChangedEventArgs e);

    public class DisplayAppointmentDialogEventArgs : CancelEventArgs
    {
        public DisplayAppointmentDialogEventArgs(Appointment appointment, bool isExisting) { Appointment = appointment; IsExistingAppointment = isExisting; }
        public Appointment Appointment { get; }
        public bool IsExistingAppointment { get; }
    }
    public delegate void DisplayAppointmentDialogEventHandler(object sender, DisplayAppointmentDialogEventArgs e);

    public class AfterScrollEventArgs : EventArgs
    {
        public AfterScrollEventArgs(System.Windows.Forms.ScrollEventType action) { ScrollAction = action; }
        public System.Windows.Forms.ScrollEventType ScrollAction { get; }
    }
    public delegate void AfterScrollEventHandler(object sender, AfterScrollEventArgs e);

    public class DayToolTipEventArgs : EventArgs
    {
        public DayToolTipEventArgs(Day day) { Day = day; }
        public Day Day { get; }
        public DateTime Date => Day.Date;
        public string ToolTip { get; set; }
    }

    /// <summary>The background colour of an owner's column at a time of day.</summary>
    public delegate Color SetupBackgroundColorHandler(object sender, string ownerKey, DateTime time);
    /// <summary>The tool tip text for a study (SPS) id.</summary>
    public delegate string ToolTipRequest(decimal spsId);
    public delegate void OwnerWidthChangedHandler(object sender, EventArgs e);
}
