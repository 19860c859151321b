/*
 * Command that adds a row to a bound table field, pre-filling columns from a configured list of
 * defaults. The target field is given directly or by name, and is looked up on the controller on
 * first execution if needed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands
{
	[DataContract]
	public class AddButtonCommand : ControllerFieldCommand
	{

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

		/// <summary>
		/// Comma-separated Column~Value pairs, for example STATUS~Open,NOTES, which gives STATUS
		/// "Open" and NOTES empty.
		/// </summary>
		protected string _defaultValuesForColumnsString;
		[DataMember]
        public string DefaultValuesForColumnsString  
		{
			get { return this._defaultValuesForColumnsString; }
			set { this._defaultValuesForColumnsString = value; }
		}

		/// <summary>
		/// The field must not be null, since its name is read at once.
		/// </summary>
		public AddButtonCommand(BoundedTableField currentBoundedTableField, string commandName, Controller currentController)
			:base(commandName, currentController)
		{
			this.CurrentBoundedTableField = currentBoundedTableField;
			this.CurrentBoundedTableFieldName = this.CurrentBoundedTableField.ControllerFieldName;
		}

		public AddButtonCommand(string currentBoundedTableFieldName, string commandName, Controller currentController)
			: base(commandName, currentController)
		{
			this.CurrentBoundedTableFieldName = currentBoundedTableFieldName;
		}

		/// <summary>
		/// Parses DefaultValuesForColumnsString on every run. An entry with no '~' maps the column
		/// to an empty string, and an entry with more than two parts is skipped. A column named
		/// twice makes Dictionary.Add throw ArgumentException before any row is added.
		/// </summary>
		public override void Execute(object parameter)
		{
			Dictionary<string, string> columnDefaultValuesByColumnName = new Dictionary<string, string>();
			if (null != this.DefaultValuesForColumnsString && this.DefaultValuesForColumnsString.Length > 0)
			{
				string[] defaultValuesArr = this.DefaultValuesForColumnsString.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				if (null != defaultValuesArr)
				{
					foreach (string str in defaultValuesArr)
					{
						string[] keyValuePairArr = str.Trim().Split(new char[] { '~' }, StringSplitOptions.RemoveEmptyEntries);
						if (keyValuePairArr.Length == 2)
						{
							columnDefaultValuesByColumnName.Add(keyValuePairArr[0], keyValuePairArr[1]);
						}
						else if (keyValuePairArr.Length == 1)
						{
							columnDefaultValuesByColumnName.Add(keyValuePairArr[0], string.Empty);
						}
					}
				}
			}
            // Resolves the field by name only when no field object is set yet, and keeps the
            // result; a name that does not resolve to a BoundedTableField leaves it null and
            // nothing is added.
            if (null == this.CurrentBoundedTableField && null != this.CurrentController && null != this._currentBoundedTableFieldName && this.CurrentBoundedTableFieldName != string.Empty)
			{ this.CurrentBoundedTableField = this.CurrentController.GetControllerField(this.CurrentBoundedTableFieldName) as BoundedTableField; }
			if (null != this.CurrentBoundedTableField)
			{
				this.CurrentBoundedTableField.AddRowWithDefaultValues(columnDefaultValuesByColumnName);
			}
		}

		/// <summary>
		/// Always enabled.
		/// </summary>
		public override bool CanExecute(object parameter)
		{
            return true;
        }
	}
}
