using System;
using System.Collections.Generic;
using System.Linq;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;
using System.Xml.Serialization;
using System.Xml.Schema;
namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase
{
	/// <summary>
	/// Class is also used as intermadiate in use case Change In Table Row
	/// Data Contract isn't needed for this Class
	/// </summary>
	public class BoundedTableField : BoundedField
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public BoundedTableField()
		{}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="controllerFieldName">controllerFieldName</param>
		/// <param name="currentController">currentController</param>
		/// <param name="bindingMappingFormat">bindingMappingFormat</param>
		public  BoundedTableField(string controllerFieldName, Controller currentController, IBindMappingFormat bindingMappingFormat):
		base(controllerFieldName,currentController,bindingMappingFormat)
		{}



		/// <summary>
		/// This function is made  for use case Delete Row From Table Table
		/// Functions forces the Cuurent value of Tablefield to be updated  
		/// </summary>
		public void  NotifyChanged()
		{
			// Raises the change notification even though the value itself did not change, so views
			// re-read a table whose rows were removed underneath it.
			FirePropertyChanged("CurrentValue");
			//Perform derived actions like binding,changed flags and refresh depedant controllds
			DoDerivedActions();
		}


		/// <summary>
		/// This function Deletes row from table
		/// </summary>
		/// <param name="rowPosition">rowPosition</param>
		public void DeleteRowFromTable(int rowPosition)
		{
			// The binder does the actual removal; this field's CurrentValue is not refreshed here,
			// so NotifyChanged is expected to follow.
			CurrentController.DataBinder.DeleteRowFromTable(BindMappingFormat,rowPosition);
		}


		/// <summary>
		/// This function Adds a new row to table with default values as an ension
		/// </summary>
		/// <param name="defaultValuesColumnValuePairsList">defaultValuesColumnValuePairsList</param>
		public void AddRowWithDefaultValues(Dictionary<String,String> defaultValuesColumnValuePairsList)
		{
			// Collects original key to substituted key, because keys cannot be renamed while the
			// dictionary is being walked by index.
			Dictionary<string,string> defaultValuesChanged = new Dictionary<string,string>();
			// Keys.ToArray() is rebuilt on every access; the loop relies on assigning a value to
			// an existing key leaving key order unchanged, so index i keeps pointing at the same
			// entry.
			for( int i = 0 ; i < defaultValuesColumnValuePairsList.Count ; i++ )
			{
				 
				//Parse each element to get its value from relevant controller field if needed 
				string calculatedDefaultValue = ParseAndGetValueForDefaultString(defaultValuesColumnValuePairsList.Keys.ToArray()[i]);

				//Check if key value was changed after parsing
				if(!(defaultValuesColumnValuePairsList.Keys.ToArray()[i].Equals(calculatedDefaultValue)))
				{       
					//Add differences to a temp list 
					defaultValuesChanged.Add(defaultValuesColumnValuePairsList.Keys.ToArray()[i],calculatedDefaultValue);
				}

				//Set "Dictionary Value" for Key to be calculated "Dictionary Value"
			    defaultValuesColumnValuePairsList[defaultValuesColumnValuePairsList.Keys.ToArray()[i]] =
			    ParseAndGetValueForDefaultString(defaultValuesColumnValuePairsList.Values.ToArray()[i]);
			}

			foreach (var keyValuePair in defaultValuesChanged)
			{
				// Re-adds the value under the substituted key. This throws if that key already
				// exists, for example when two placeholders resolve to the same text or to an
				// existing column name.
				defaultValuesColumnValuePairsList.Add(keyValuePair.Value,defaultValuesColumnValuePairsList[keyValuePair.Key]);
				defaultValuesColumnValuePairsList.Remove(keyValuePair.Key);
			}

			// The dictionary passed in by the caller is changed in place, so afterwards it holds
			// substituted keys and values.
			CurrentController.DataBinder.AddNewRowToTable(BindMappingFormat,defaultValuesColumnValuePairsList);
		}




		/// <summary>
		/// This function gets a string like {c:DontSaveOnClose} and sees if it relevant to controller field with name DontSaveOnClose 
		/// if yes it will return the value of DontSaveOnClose Controller field
		/// if no it will return the same value  that was entered
		/// </summary>
		/// <param name="elementToParse">elementToParse</param>
		/// <returns>returns the controller field name that should be searched</returns>
		protected string ParseAndGetValueForDefaultString(String elementToParse)
		{
			String controllerFieldNameToSubstitute;
			// Only the exact form "{c:Name}" is substituted; any other text, including text that
			// only contains "{c:", is returned as it is. A null input throws here.
			if (elementToParse.StartsWith("{c:") && elementToParse.EndsWith("}"))
			{
				// Strips the three characters "{c:" and the closing brace: "{c:DontSaveOnClose}"
				// has length 19, and Substring(3, 15) gives "DontSaveOnClose".
				controllerFieldNameToSubstitute = elementToParse.Substring(3, elementToParse.Length - 4); 
						
				ControllerField currentControllerField = CurrentController.GetControllerField(controllerFieldNameToSubstitute);
					
				if(currentControllerField != null)
				{
					object controllerFieldValue = currentControllerField.CurrentValue;
					if(controllerFieldValue != null)
					{
						return controllerFieldValue.ToString();
					}
					else
					{
						return string.Empty;
					}
				}
				else
				{
					// An unknown field name gives an empty string instead of an error, so a
					// misspelt placeholder silently becomes an empty default.
					return string.Empty;
				}
			}
			else
			{
				return elementToParse;
			}
		}

	
	}
}
