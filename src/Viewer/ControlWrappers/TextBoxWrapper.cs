/*
 * A TextBox marked with the base and standard viewer interfaces only, without the checked or data
 * source ones.
 */
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlWrappers
{
	public class TextBoxWrapper : TextBox, BaseControlInterface, StandardControlInterface
	{
	}
}
