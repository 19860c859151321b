using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;
using Velneto.RISr2.Lib.util;
using System.Data;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer
{
	/// <summary>
	/// Handles determining if a table has changed position.  Basically wraps a table allowing it to be related to 
	/// linked fields that need to have their values changed pending the outcome of a new select row.
	/// </summary>
	public class TableRowPositionChanged
	{
		protected List<string> _linkedControllerFieldNamesList = new List<string>();
		public List<string> LinkedControllerFieldNamesList
		{
			get { return _linkedControllerFieldNamesList; }
			// The setter discards the value, so the list instance can only be changed through Add.
			set { ;}
		}

		protected Control _currentTable;
		public Control CurrentTable
		{
			get { return _currentTable; }
			protected set { _currentTable = value; }
		}

		protected Controller _currentController = null;
		public Controller CurrentController
		{
			get { return _currentController; }
			set { _currentController = value; }
		}

		/// <summary>
		/// Initializes a new instance of the TableRowPositionChanged class.
		/// </summary>
		/// <param name="currentTable"></param>
		public TableRowPositionChanged(Control currentTable)
		{
			CurrentTable = currentTable;
		}

		/// <summary>
		/// Adds a new linked controller field name to this table.
		/// </summary>
		/// <param name="linkedControllerFieldName"></param>
		public void AddLinkedControllerField(string linkedControllerFieldName)
		{
			LinkedControllerFieldNamesList.Add(linkedControllerFieldName);
		}

		/// <summary>
		/// This is where the position changed holds onto its table and relates the PositionChanged event of the CurrencyManager
		/// to this class's handling PositionChanged.
		/// </summary>
		/// <param name="currentController"></param>
		public void RegisterTableToPositionChangedEvents(Controller currentController)
		{
			// The first controller given is kept; later registrations cannot replace it.
			if (CurrentController == null)
			{
				CurrentController = currentController;
			}
			
			Object DataSource = null;
			if (CurrentTable is DataGrid)
			{
				DataSource = (CurrentTable as DataGrid).DataSource;
			}
			else if(CurrentTable is DataGridView)
			{
				DataSource = (CurrentTable as DataGridView).DataSource;
			}

			if(DataSource != null)
			{
				BindingManagerBase xBindingManager = CurrentTable.BindingContext[DataSource];

				// The handler is attached by event name, so it must match bmb_PositionChanged's
				// (object, object) shape, which an EventHandler delegate satisfies.
				EventHelper.RegisterEvent(xBindingManager,"PositionChanged",new EventHandler(bmb_PositionChanged));
				// Fires the handler once at registration so linked fields receive the key of the
				// row already current, without waiting for the first position change.
				bmb_PositionChanged(xBindingManager,null);
			}
		}

		/// <summary>
		/// Shared separator for composite-key expressions; changing it also changes how much is
		/// trimmed from the end.
		/// </summary>
		public static string AndOperator = " && ";
		/// <summary>
		/// When the position changes with this table, all related linked controller fields need to handle the change
		/// in order to adjust their current filter values.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="param"></param>
		public void bmb_PositionChanged(Object sender, Object param)
		{
			Object DataSource = null;
			if (CurrentTable is DataGrid)
			{
				DataSource = (CurrentTable as DataGrid).DataSource;
			}
			else if (CurrentTable is DataGridView)
			{
				DataSource = (CurrentTable as DataGridView).DataSource;
			}
			if (DataSource == null) return;

			// Position is -1 when the source has no rows, and nothing is passed to linked fields
			// in that case.
			CurrencyManager bmb = CurrentTable.BindingContext[DataSource] as CurrencyManager;
			if (bmb!= null && bmb.Position > -1)
			{
				// This cast assumes the grid's data source is a DataView; any other source type
				// throws here.
				DataColumn[] primaryKeys = ((DataView)DataSource).Table.PrimaryKey;
				string PrimaryKeyName = null;
				string PrimaryKeyValue = null;

				// With no primary key, both name and value stay null and linked fields are still
				// called with nulls.
				if(primaryKeys.Length == 1)
				{
					PrimaryKeyName = primaryKeys[0].ColumnName;
					PrimaryKeyValue = ((DataRowView)bmb.Current)[PrimaryKeyName].ToString();
				}
				else if(primaryKeys.Length > 1)
				{
					// A composite key is sent as an expression rather than a single column. For
					// columns A=1 and B=2 the value becomes "A == 1 && B == 2", with the trailing
					// " && " removed.
					PrimaryKeyName = "<FreeForm>";
					PrimaryKeyValue = string.Empty;
					foreach (DataColumn primaryKey in primaryKeys)
					{
						PrimaryKeyValue += (primaryKey.ColumnName + " == ");
						PrimaryKeyValue += ((DataRowView)bmb.Current)[primaryKey.ColumnName].ToString();
						PrimaryKeyValue += AndOperator;
					}					
					// Strips the trailing operator added after the last column; at least one
					// column is guaranteed by the length check.
					PrimaryKeyValue = PrimaryKeyValue.Remove(PrimaryKeyValue.Length - AndOperator.Length);
				}

                if (CurrentController != null)
                {
                    foreach (string LinkedControllerFieldVariableName in LinkedControllerFieldNamesList)
                    {
                        ControllerField cf = CurrentController.GetControllerField(LinkedControllerFieldVariableName);
                        // Only BoundedField instances react; names that resolve to other field
                        // types or to null are skipped.
                        if (cf is BoundedField)
                        {
                            ((BoundedField)cf).HandleTableRowChanged(PrimaryKeyName,PrimaryKeyValue);
                        }
                    }
                }
            }
		}
	}
}
