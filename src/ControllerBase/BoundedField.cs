using System;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;
using System.Runtime.Serialization;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase
{
	/// <summary>
	/// This class represents a field that is "bounded" to data in the DSC or in files(incase of Table forms)
	/// </summary>
	[DataContract]
	public class BoundedField : ControllerField
	{
		/// <summary>
		/// The current value of the controller field
		/// </summary>
		public override object CurrentValue
		{
			get
			{
				return base.CurrentValue;
			}
			set
			{
				base.CurrentValue=value;
			}
		}

		/// <summary>
		/// This field constains all data that is needed in order to tell where in the DSC or in a File
		/// is the date that is "Bounded" to this field located
		/// </summary>
		protected IBindMappingFormat _bindMappingFormat;

		/// <summary>
		/// This field constains all data that is needed in order to tell where in the DSC or in a File
		/// is the date that is "Bounded" to this field located
		/// </summary>
		[DataMember]
		public IBindMappingFormat BindMappingFormat
		{
			get
			{
				return _bindMappingFormat;
			}
			set
			{
				_bindMappingFormat=value;
			}
		}


		///<summary>
		/// If true this field is linked to table
		/// </summary>
		[DataMember]
		public bool IsLinkedToTable
		{
			get
			{
				return _isLinkedToTable;
			}
			set
			{
				_isLinkedToTable=value;
			}
		}
		///<summary>
		/// protected field for IsLinkedToTable
		/// </summary>
		protected bool _isLinkedToTable = false;


		/// <summary>
		/// Default constructor
		/// </summary>
		public BoundedField()
		{}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="controllerFieldName">controllerFieldName</param>
		/// <param name="currentController">currentController</param>
		/// <param name="bindingMappingFormat">bindingMappingFormat</param>
		public  BoundedField(string controllerFieldName, Controller currentController, IBindMappingFormat bindingMappingFormat):
			base(controllerFieldName,currentController)
		{
			
			// Sets the mapping before any value is read; Initialize and every write to the binder
			// depend on it.
			BindMappingFormat=bindingMappingFormat;
		}

		/// <summary>
		/// Do the derived actions of teh controller field
		/// </summary>
		protected override void DoDerivedActions()
		{
			//If the field isn't in loading mode
			if(!IsLoading)
			{
				//Binding and setting change flag to changed
				SetValueInDSC(CurrentValue);
				//No need to do DSCBinidng since there will be CurrentValue setting afterwards

				//Here the controllerChange Flag is set to changed by raising the EvntHandler 
				if (CurrentController.ChangesMade != null)
				{
				   // Raised on every non-loading change, even one that writes back the same value
				   // that was read, because this runs after the base has already seen a change.
				   CurrentController.ChangesMade(this,new EventArgs());
				}

				//Do afterwards(base) actions
				base.DoDerivedActions();
			}
		}

		/// <summary>
		/// This function binds the new value to the DSC
		/// </summary>
		/// <param name="newValue">newValue</param>
		protected void SetValueInDSC(object newValue)
		{
			// Passes this field so the binder can tell which field caused the write.
			CurrentController.DataBinder.SetBindingValue(BindMappingFormat,newValue,this);
		}



		/// <summary>
		/// This function initialates the CurrentValue from the DSC
		/// </summary>
		public override void Initialize()
		{
			// Without a controller or binder, the field stays in loading mode, and
			// DoDerivedActions keeps skipping writes to the binder.
			if(CurrentController != null && CurrentController.DataBinder != null)
			{
				//get value 
				object value = CurrentController.DataBinder.GetValueFromDataAccordingToBindMapping(BindMappingFormat);
				
				//set value
				CurrentValue = value;
				
				//set loading mode to false
				IsLoading=false;
			}
				
		}

		/// <summary>
		/// Function that determines what to do when another controller tell an "observer" that changes occured
		/// BoundField "Observes" the dsc and ignores signals from dependant controllers
		/// </summary>
		protected override void NotifyDependencyChanged()
		{
		}


		/// <summary>
		/// This function will take the relevant value from "BindMappingFormat" as a string and compare it given string value
		/// If the two equal then the "Is Linked To Table" will be updated to the value of IsLinkedToTable paramter
		/// </summary>
		/// <param name="filterField">a FilterField</param>
		/// <param name="filterValue">a FilterValue</param>
		public void HandleTableRowChanged(string filterField, string filterValue)
		{
			//Only deals with Bounded Fields in Table forms
			if (IsLinkedToTable)
			{
				// The binder returns the mapping for the new row; it replaces the old mapping
				// before the value is re-read.
				BindMappingFormat=CurrentController.DataBinder.UpdateBindMappingFormatForLinkedToTableControllerField(BindMappingFormat,filterField,filterValue);
				// Loading mode is switched on before re-reading, so the reload through Initialize
				// is not written back and does not raise ChangesMade.
				IsLoading=true;
				Initialize();
			}
		}






	}
}
