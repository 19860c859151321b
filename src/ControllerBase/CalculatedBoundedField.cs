using System;
using System.Linq;
using System.Runtime.Serialization;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase
{
	/// <summary>
	/// This class represents a field, that is bounded to data in the DSC for saving purposes
	/// but its Current Value isn't the value that is stored in the DSC.
	/// On the contary, its value is "Calculated" according the CalculatedField provided (this class
	/// accepts such a field in its constructor.
	/// </summary>
	[DataContract]
	public class CalculatedBoundedField:BoundedField
	{
		/// <summary>
		/// This field contains value. Its points to a field that its value Points the value of this controller.
		/// </summary>
		protected CalculatedField _currentCalculatedField = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="controllerFieldName">controllerFieldName</param>
		/// <param name="currentController">currentController</param>
		/// <param name="bindMappingFormat">bindMappingFormat</param>
		/// <param name="calculatedField">calculatedField</param>
		public CalculatedBoundedField(string controllerFieldName, Controller currentController, IBindMappingFormat bindMappingFormat,CalculatedField calculatedField)
			:base(controllerFieldName,currentController,bindMappingFormat)
		{
          CurrentCalculatedField = calculatedField;
		  // Keeps the calculated field in loading mode, so its first calculation and its
		  // registration to fields happen through this field's Initialize.
		  CurrentCalculatedField.IsLoading = true;
		}

		/// <summary>
		/// Get/Set Current value
		/// </summary>
		public override object CurrentValue
		{
			get	
			{
				// Reading the value while still loading starts initialization, so the first read
				// returns an initialized value. Initialize itself reads the base value, so this
				// does not loop.
				if(IsLoading){Initialize();}
				return base.CurrentValue;

			}
			set
			{
				base.CurrentValue= value;
			}
		}


        /// <summary>
        /// Get or set the CalculatedField - this field contains logical values. Its used to calculate the 
		/// "Bounded Field". that is the CurrentValue of "This field".
        /// this is for storage purpsoes.
        /// </summary>
        protected CalculatedField CurrentCalculatedField
        {
            get { return _currentCalculatedField; }
            set { _currentCalculatedField = value; }
        }


		/// <summary>
		/// This is a flag that indicates whether the control should calculate its value while initilization period 
		/// </summary>
		protected bool _isCalculateOnLoad = false;

		/// <summary>
		/// Flag that indicates whether the value came from the initialization calculation
		/// </summary>
		protected bool _isValueFromInitializationCalcualtion = false;

		/// <summary>
		/// Flag that indicates whether this field is already registered to the calculated field
		/// </summary>
		private bool _isRegisteredToCalculatedField = false;

		/// <summary>
		/// Gets and Sets the calculation 
		/// the logic of calculation is in the CalculatedField class
		///  This field is only "Accurate" right after the InvokeCalculation function
		/// </summary>
		public bool IsCalculateOnLoad
		{
			get
			{
				return _isCalculateOnLoad;
			}
			set
			{
				_isCalculateOnLoad=value;
			}
		}

		/// <summary>
		/// This controller fields initialization process, should be called by someone outside of the controller field
		/// </summary>
		public override void Initialize()
		{

			// Base.Initialize sets IsLoading to false only when a binder exists. Without one,
			// every later read of CurrentValue calls Initialize again, but the calculated field
			// registers this field only once.
			if(IsLoading)
			{
				//Inicialize the bounded framework
				base.Initialize(); //CurrentValue is updated

				//Registed to the Calculateds Field
				CurrentCalculatedField.Initialize();
				if(!_isRegisteredToCalculatedField)
				{
					_isRegisteredToCalculatedField = true;
					CurrentCalculatedField.RegisterToChanges(this);
				}

				// A stored value wins over the calculation. Only a null or DBNull value is filled
				// from the calculated field, and only when IsCalculateOnLoad is set.
				if(base.CurrentValue != null && !base.CurrentValue.Equals(System.DBNull.Value))
				{
					return ;
				}
				
				if(IsCalculateOnLoad)
				{
					CurrentValue = CurrentCalculatedField.CurrentValue;
				}
				
			}

		}


		#region Abstract Class Functions

		/// <summary>
		/// Get the new value from CalculatedField and updat its value  
		/// </summary>
		protected override void NotifyDependencyChanged()
		{

			// Every later change of the calculated field overwrites the stored value and writes it
			// back through the base DoDerivedActions.
			CurrentValue = CurrentCalculatedField.CurrentValue;
		}
		#endregion


	}
}
