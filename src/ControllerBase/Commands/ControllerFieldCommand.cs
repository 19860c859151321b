/*
 * Base for commands bound to data-window buttons, holding the command name and the controller that
 * subclasses use to find their target fields.
 */
using System;
using System.Windows.Input;
using System.Runtime.Serialization;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands
{
	[DataContract]
	public abstract class ControllerFieldCommand : ICommand
	{
		public abstract void Execute(object parameter);

		public abstract bool CanExecute(object parameter);

		#region ICommand Members

		protected string _commandName;
		[DataMember]
        public string CommandName  
		{
			get { return this._commandName; }
			set { this._commandName = value; }
		}

		/// <summary>
		/// Neither this class nor the shown subclasses raise CanExecuteChanged; their CanExecute
		/// always returns true.
		/// </summary>
		public event EventHandler CanExecuteChanged;

		public ControllerFieldCommand(string commandName, Controller currentController)
		{
			this.CommandName = commandName;
			this.CurrentController = currentController;
		}

		#endregion

		#region Data Member Properties

		protected Controller _currentController;
		[DataMember]
		public Controller CurrentController
		{
			get { return this._currentController; }
			set { this._currentController = value; }
		}

		#endregion
	}
}
