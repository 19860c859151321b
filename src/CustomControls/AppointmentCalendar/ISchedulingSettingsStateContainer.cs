/*
 * Lets a holder expose a SchedulingSettingsState that can be read and replaced.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public interface ISchedulingSettingsStateContainer
    {
        SchedulingSettingsState SchedulingSettingsState { get; set; }
    }
}
