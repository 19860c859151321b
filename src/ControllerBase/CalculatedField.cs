using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase
{
	/// <summary>
	/// This class represents a "Calculated" Field - A field that that is calculated according to other fields, on the contrary of other classes
	/// derived from controller field  that are State oriented. The Current Value of this field is a result of a calculation.
	/// e.g. - if true show "Physician 1" else show Physician 2.
	/// A custom logic is provided in each class that inherits from this class.
	/// </summary>
	[DataContract]
	public abstract class CalculatedField:ControllerField
	{
		/// <summary>
		/// Performs the field calculation in the derived classes
		/// to be used when there is a change in fields elsewhere in the application
		/// </summary>
		/// <returns>The value for CurrentValue property</returns>
		protected abstract object CalculateValue();

		/// <summary>
		/// A list of controller fields in this control's calculation; so they can be signed for change notifications
		/// </summary>
		/// <returns></returns>
		protected abstract List<string> GetControllerFieldsNamesForCalculation();

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="controllerFieldName">controllerFieldName</param>
		/// <param name="currentController">currentController</param>
		public CalculatedField(string controllerFieldName,Controller currentController):
			base(controllerFieldName,currentController)
		{
		   
		}

		/// <summary>
		/// Gets the current value of the field
		/// Setting it from outside has no effect, the value is only changed by the calculation
		/// </summary>
		public override object CurrentValue
		{
			// Derived classes change the value through base.CurrentValue; that still fires change
			// notification and dependent-field updates.
			get
			{
				return base.CurrentValue;
			}
			// Ignored on purpose, so a binder or a user cannot overwrite a computed value.
			set
			{
			}
		}



		/// <summary>
		/// This controls whether you want other controls that are registered with this control to call Calculate
		/// with this instances' change for their own calculations or not (say for performance reasons)
		/// Can be NO for cases where the controller field depends on nothing but internal processes
		/// and YES for cases where the controller field calculates based outside processes	
		/// </summary>
	    protected bool _isRefreshOnDepenedentControls=true;

		/// <summary>
		/// This controls whether you want other controls that are registered with this control to call Calculate
		/// with this instances' change for their own calculations or not (say for performance reasons)
		/// Can be NO for cases where the controller field depends on nothing but internal processes
		/// and YES for cases where the controller field calculates based outside processes	
		/// </summary>
		[DataMember]
		public bool IsRefreshOnDepenedentControls
		{

			get
			{
				return _isRefreshOnDepenedentControls;
			}
			set
			{		
				_isRefreshOnDepenedentControls = value;
			}
		}


		/// <summary>
		/// Function that determines what to do when another controller tell an "observer" that changes occured
		/// </summary>
		protected override void NotifyDependencyChanged()
		{
			InvokeCalculation();
		}

		/// <summary>
		/// This function invokes the calculation of the controller field
		/// </summary>
		protected void InvokeCalculation()
		{
			// A notification that arrives before the field is initialized runs the full Initialize
			// once, and that returns a fresh calculation.
			if(IsLoading)
			{
				// Initialize clears IsLoading before it calls InvokeCalculation again, so this
				// does not recurse endlessly.
				Initialize();
				return;
			}

			//Update the value of the calculated field
			base.CurrentValue = CalculateValue();
		}

		/// <summary>
		/// This controller fields initialization process, should be called by someone outside of the controller field
		/// </summary>
		public override void Initialize()
		{

			//Need to make sure the control hasn't been loaded already. 
			//Otherwise the Linking To Dependent Controls will be done more than once
			if(IsLoading)
			{
				//Done here, so it can be done after fields in teh PDU xml have been loaded into the fields in the DW
                IsLoading = false;
				//Calculation - schedule, warning is heavier
				InvokeCalculation();
				//Registering to the depenedent fields - done afterwards since the setup is based on first time load , calculation should be firstly called
			   if(IsRefreshOnDepenedentControls)
				{
					// Registration happens after the first calculation, so the first value is not
					// computed twice because of notifications. A field name that cannot be
					// resolved is skipped.
					List<string> dependentControllerFielddNames = GetControllerFieldsNamesForCalculation();
					if(dependentControllerFielddNames !=null)
			       {
					   foreach(string controllerFieldName in dependentControllerFielddNames)
					   {
						   ControllerField controllerField = CurrentController.GetControllerField(controllerFieldName);
						   // Registration is not de-duplicated; Initialize is guarded by IsLoading
						   // so that it registers only once.
						   if (controllerField != null)
							   controllerField.RegisterToChanges(this);
					   }
				   }
				}
			}

		}
	}
}
