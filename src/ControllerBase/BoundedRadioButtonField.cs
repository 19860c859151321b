using System;
using System.Runtime.Serialization;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase
{
	/// <summary>
	/// This class represents a radio button field that is "bounded" to data in the DSC
	/// </summary>
	[DataContract]
	public class BoundedRadioButtonField : BoundedField
	{
		/// <summary>
		/// Get or sets the value to save in the DSC
		/// </summary>
		[DataMember]
		public string ItemValue
		{
                get { return _itemValue; }
                set { _itemValue = value; }
		}

		/// <summary>
		/// "Calculated" Current Value of the controller, that depends on the   binded data value and the value that
		/// is linked to the radio class via the XML. hence a "calculated field".
		/// </summary>
		public override object CurrentValue{
			get{
				//return true only if the data is equal to {this class} Item Value.
				if((base.CurrentValue!=null)&&(base.CurrentValue.Equals(ItemValue)))
				{
					// Checked only when the stored value equals this button's ItemValue. Several
					// buttons share one stored value, and each reports whether it is the selected
					// one.
					return true;
				}
				return false;
			} 
			set{
				if(value is bool)
				{
					// Unchecking stores nothing; the stored value changes only when another button
					// of the group is checked.
					string newValue = ((bool)value == true) ? ItemValue : String.Empty;

					//only if its not null(String.Empty is a value, and its ok in this circumstance
					if(newValue != String.Empty)
					{	
						base.CurrentValue = newValue;
					}
				}
				else if(value is string)
				{
					// A raw string is the stored value coming from the binder during Initialize;
					// values of any other type are ignored.
					base.CurrentValue = value;
				}
			}
		}

		/// <summary>
		/// Protected member for "ItemValue"
		/// </summary>
		protected string    _itemValue  = null;  

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="controllerFieldName"></param>
		/// <param name="currentController"></param>
		/// <param name="bindingMappingFormat"></param>
		public BoundedRadioButtonField(string controllerFieldName, Controller currentController, IBindMappingFormat bindingMappingFormat)
            : base(controllerFieldName, currentController, bindingMappingFormat)
		{
		
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="controllerFieldName"></param>
		/// <param name="currentController"></param>
		/// <param name="bindingMappingFormat"></param>
		/// <param name="itemValue"></param>
		public BoundedRadioButtonField(string controllerFieldName, Controller currentController, IBindMappingFormat bindingMappingFormat,string itemValue)
            : this(controllerFieldName, currentController, bindingMappingFormat)
		{
			ItemValue=itemValue;
		}

		/// <summary>
		/// Do the derived actions of teh controller field
		/// only if is checked will data be written
		/// </summary>
		protected override void DoDerivedActions()
		{
			//If the field isn't in loading mode
			if(!IsLoading)
			{
				// Unlike the base, this raises no ChangesMade and does not notify dependent
				// fields; only the checked button writes its ItemValue.
				if(ItemValue != null)
				{
					// The getter always returns a bool, so this cast does not fail.
					if((bool)CurrentValue == true)
					{
						//Binding and setting change flag to changed
						SetValueInDSC(ItemValue);
					}
				}
			}
		}
	}
}
