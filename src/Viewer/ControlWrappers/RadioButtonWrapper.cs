/*
 * A RadioButton marked with the base, standard and checked viewer interfaces, adding no members.
 */
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlWrappers
{
	public class RadioButtonWrapper : RadioButton, BaseControlInterface, StandardControlInterface, CheckedInterface
	{
	}
}
