/*
 * A ComboBox marked with the base, standard and data source viewer interfaces, adding no members.
 */
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlWrappers
{
	public class ComboBoxWrapper : ComboBox, BaseControlInterface, StandardControlInterface, DataSourceInterface
	{
	}
}
