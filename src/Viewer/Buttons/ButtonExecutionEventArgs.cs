/*
 * Event arguments that carry the controller field command a button is tied to.
 */
using System;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer.Buttons
{
	/// <summary>
	/// Allows buttons to trigger supplemental execution pareameters off of them...
	/// </summary>
	public class ButtonExecutionEventArgs : EventArgs
	{
		/// <summary>
		/// Also settable after construction through CurrentControllerFieldCommand.
		/// </summary>
		protected ControllerFieldCommand _currentControllerFieldCommand;
		public ControllerFieldCommand CurrentControllerFieldCommand
		{
			get { return _currentControllerFieldCommand; }
			set { _currentControllerFieldCommand = value; }
		}
	
		/// <summary>
		/// The command is stored through the property as given, null included.
		/// </summary>
		public ButtonExecutionEventArgs(ControllerFieldCommand currentControllerFieldCommand)
		{
			CurrentControllerFieldCommand = currentControllerFieldCommand;
		}
	}
}
