/*
 * Command that deletes a row, chosen by index, from a bound table field, which is given directly
 * or found by name on first use.
 */
using System.Runtime.Serialization;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands
{
	[DataContract]
	public class DeleteButtonCommand : ControllerFieldCommand
	{
		#region Data Member Properties

		protected BoundedTableField _currentBoundedTableField;
		[DataMember]
        public BoundedTableField CurrentBoundedTableField  
		{
			get { return this._currentBoundedTableField; }
			set { this._currentBoundedTableField = value; }
		}

		protected string _currentBoundedTableFieldName;
		[DataMember]
        public string CurrentBoundedTableFieldName  
		{
			get { return this._currentBoundedTableFieldName; }
			set { this._currentBoundedTableFieldName = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// The field must not be null, since its name is read at once.
		/// </summary>
		public DeleteButtonCommand(BoundedTableField currentBoundedTableField, string commandName, Controller currentController)
			:base(commandName, currentController)
		{
			this.CurrentBoundedTableField = currentBoundedTableField;
			this.CurrentBoundedTableFieldName = this.CurrentBoundedTableField.ControllerFieldName;
		}

		public DeleteButtonCommand(string currentBoundedTableFieldName, string commandName, Controller currentController)
			: base(commandName, currentController)
		{
			this.CurrentBoundedTableFieldName = currentBoundedTableFieldName;
		}

		#endregion
		#region Overriden Methods

		/// <summary>
		/// The parameter's ToString must parse as an integer row index, so "3" deletes row 3. A
		/// null or non-integer parameter does nothing, and the field is not looked up in that case.
		/// </summary>
		public override void Execute(object parameter)
		{
			int rowIndex = 0;
			if (null == parameter)
			{
				return;
			}
			if (int.TryParse(parameter.ToString(), out rowIndex))
			{
                // Looked up once by name and kept for later runs; if it is still null after this,
                // nothing is deleted.
                if (null == this.CurrentBoundedTableField && null != this.CurrentController && null != this.CurrentBoundedTableFieldName && this.CurrentBoundedTableFieldName != string.Empty)
                { this.CurrentBoundedTableField = this.CurrentController.GetControllerField(this.CurrentBoundedTableFieldName) as BoundedTableField; }
                if (null != this.CurrentBoundedTableField)
				{
					this.CurrentBoundedTableField.DeleteRowFromTable(rowIndex);
				}
			}
		}

		public override bool CanExecute(object parameter)
		{
			return true;
		}

		#endregion
	}
}
