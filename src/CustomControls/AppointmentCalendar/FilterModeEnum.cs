/*
 * Five filter modes numbered 0 to 4; None is 0, so a default value is None.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
	public enum FilterModeEnum
	{
		None=0,
		ProtocolOrgStructure=1,
		Group=2,
		GroupExceptPicker=3,
		GroupAndOrgFilters=4
	}
}
