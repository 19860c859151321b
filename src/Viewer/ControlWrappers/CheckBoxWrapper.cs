/*
 * A CheckBox marked with the viewer's base, standard and checked interfaces, adding no members.
 */
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlWrappers
{
	public class CheckBoxWrapper : CheckBox, BaseControlInterface, StandardControlInterface, CheckedInterface
	{
	}
}
