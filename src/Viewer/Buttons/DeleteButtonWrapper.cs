/*
 * A command button that finds its grid when clicked, reads the grid's current row position and
 * runs the command with that position as the parameter. The grid is given to the constructor, or
 * it is looked up by CurrentTableName in the enclosing ViewerDataWindow and then cached.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer.Buttons
{
	public class DeleteButtonWrapper : ButtonWrapper
	{
		protected Control _currentTable;
		protected string _currentTableName;

		/// <summary>
		/// Recursively goes to find a parent Viewer until one is null.
		/// </summary>
		/// <param name="sonControl"></param>
		/// <returns></returns>
		public ViewerDataWindow FindParentViewerDataWindow(Control sonControl)
		{
			// Walks up the Parent chain, starting with the control itself, and returns null at the
			// top if no ViewerDataWindow is found.
			if (sonControl is ViewerDataWindow) return sonControl as ViewerDataWindow;
			if (sonControl.Parent != null) return FindParentViewerDataWindow(sonControl.Parent);
			return null;
		}

		public override void HandleButton_Click(Object sender, EventArgs e)
		{
			// The lookup happens only while no grid is known, so a found grid is reused on later
			// clicks.
			if (CurrentTable == null)
			{
				ViewerDataWindow vdw = FindParentViewerDataWindow(this);
				if (vdw != null)
				{
					CurrentTable = vdw.FindControlByName(CurrentTableName);
				}

				/// If we couldn't find it.  Then just abort, there's nothing we can do here...
				if (CurrentTable == null)
				{
					// The command is not run.
					return;
				}
			}
			Object DataSource = null;
			// Only DataGrid and DataGridView are handled; any other control leaves DataSource
			// null, and the click does nothing.
			if (CurrentTable is DataGrid)
			{
				DataSource = (CurrentTable as DataGrid).DataSource;
			}
			else if (CurrentTable is DataGridView)
			{
				DataSource = (CurrentTable as DataGridView).DataSource;
			}

			if(DataSource != null)
			{
				// The CurrencyManager tracks the selected row, and its Position (for example 2 for
				// the third row) replaces any earlier parameter.
				CurrencyManager bmb = CurrentTable.BindingContext[DataSource] as CurrencyManager;
				ExecutionParameter = bmb.Position;
				base.HandleButton_Click(sender,e);
			}
		}

		public DeleteButtonWrapper(Object executionParameter, Control currentTable)
			: base(executionParameter)
		{
			CurrentTable = currentTable;
		}

		public DeleteButtonWrapper()
			: base()
		{
			;
		}

		public Control CurrentTable
		{
			get { return _currentTable; }
			set { _currentTable = value; }
		}

		/// <summary>
		/// Lets the designer offer the grid names to choose from.
		/// </summary>
		[TypeConverter(typeof(DataGridDataGridViewConverter))]
		public string CurrentTableName
		{
			get { return _currentTableName; }
			set { _currentTableName = value; }
		}
	}
}
