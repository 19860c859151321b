using System;
using System.Runtime.Serialization;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase
{
	/// <summary>
	/// A check box field "bounded" to data in the DSC: it reads as checked when the stored value is
	/// CheckedValue ("Y" unless the controller file says otherwise) and stores CheckedValue or
	/// UncheckedValue ("N") when the box is ticked or cleared.
	/// </summary>
	[DataContract]
	public class BoundedCheckBoxField : BoundedField
	{
		protected string _checkedValue;
		protected string _uncheckedValue;

		[DataMember]
		public string CheckedValue
		{
			get { return _checkedValue ?? "Y"; }
			set { _checkedValue = value; }
		}

		[DataMember]
		public string UncheckedValue
		{
			get { return _uncheckedValue ?? "N"; }
			set { _uncheckedValue = value; }
		}

		/// <summary>
		/// True when the bound value equals CheckedValue. A bool sets the box; a string is the stored
		/// value coming from the binder.
		/// </summary>
		public override object CurrentValue
		{
			get
			{
				return base.CurrentValue != null && base.CurrentValue.ToString() == CheckedValue;
			}
			set
			{
				if (value is bool)
					base.CurrentValue = (bool)value ? CheckedValue : UncheckedValue;
				else
					base.CurrentValue = value;
			}
		}

		public BoundedCheckBoxField()
		{
		}

		public BoundedCheckBoxField(string controllerFieldName, Controller currentController, IBindMappingFormat bindingMappingFormat)
			: base(controllerFieldName, currentController, bindingMappingFormat)
		{
		}

		/// <summary>
		/// Writes the stored form of the checked state, then tells the controller and the dependent
		/// fields.
		/// </summary>
		protected override void DoDerivedActions()
		{
			if (!IsLoading)
			{
				SetValueInDSC((bool)CurrentValue ? CheckedValue : UncheckedValue);
				if (CurrentController.ChangesMade != null)
					CurrentController.ChangesMade(this, new EventArgs());
				InvokeCalculateDependentControls();
			}
		}
	}
}
