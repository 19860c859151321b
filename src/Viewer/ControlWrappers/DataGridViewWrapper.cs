/*
 * A DataGridView marked with the base, standard and data source interfaces; WinFormsViewer tracks
 * its row changes.
 */
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlWrappers
{
	public class DataGridViewWrapper : DataGridView, BaseControlInterface, StandardControlInterface, DataSourceInterface
	{
	}
}
