/*
 * A Button that runs a controller field command with a stored parameter when it is clicked. The
 * command is assigned, and HandleButton_Click is attached to Click, from outside, as
 * WinFormsViewer does.
 */
using System;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer.Buttons
{
	public class ButtonWrapper : Button, ButtonInterface, BaseControlInterface
	{
		/// <summary>
		/// Passed unchanged to Execute; a subclass may overwrite it before calling the base
		/// handler, as DeleteButtonWrapper does with a row position.
		/// </summary>
		protected object _executionParameter = null;
		public Object ExecutionParameter
		{
			get { return _executionParameter; }
			set { _executionParameter = value; }
		}

		protected ControllerFieldCommand _currentControllerFieldCommand = null;
		public ControllerFieldCommand CurrentControllerFieldCommand
		{
			get { return _currentControllerFieldCommand; }
			set { _currentControllerFieldCommand = value; }
		}

		public ButtonWrapper()
		{
			ExecutionParameter = null;
		}

		public ButtonWrapper(Object executionParameter)
		{
			ExecutionParameter = executionParameter;
		}

		/// <summary>
		/// CurrentControllerFieldCommand must be set first; if it is null, this throws a
		/// NullReferenceException.
		/// </summary>
		public virtual void HandleButton_Click(Object sender, EventArgs e)
		{
			CurrentControllerFieldCommand.Execute(ExecutionParameter);
		}
	}
}
