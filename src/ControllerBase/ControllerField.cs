using System;
using System.Xml.Schema;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Runtime.Serialization;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase
{
	/// <summary>
	/// This field represents  an abstraction class, that contains core functionality for a controller field - a "smart" field that in the 
	/// case of bounded fields - stful fields, encapsulates data binding logic and complies to a specifed State specified XMl format.
	/// e.g. -'s data is associated with a BoundField
	/// The Key here is  the "Observer Pattern" were data is held , here system-wide, and each controller field provides an obeserver mechanism
	/// implemetted by an abstract class.
	/// </summary>
	[DataContract]
	public abstract class ControllerField: NotifyProperyChangedBase
	{

		#region Fields & Properties

		/// <summary>
		/// This field holds the current value of the control in the form flow
		/// Its main function is to
		/// 1. provide flexibility when dealing with fields that either are changed by binding to it or by other CurrentValue
		/// 2. differntiate to holding data between Trhrough the datamember and through other field, this data that is held through the
		/// current value - preparation for further support of other observers then the data itself.
		/// </summary>
        protected object _currentValue;

		/// <summary>
		/// Abstract function that sets the current state to loading or whatever that is needed to perform the "CurrentValue"
		/// </summary>
		public abstract void Initialize();

		/// <summary>
		/// This is an "Inner" class version of base "NotifyPropertyChanged", for special uses demonstrated in this class.
		/// </summary>
		public virtual object CurrentValue 
		{ 
			get
			{
				return _currentValue;
			}
			set
			{
			    // Derived actions run only when CheckPropertyChanged reports a real change, so
			    // setting an equal value writes nothing and notifies no one.
			    if( this.CheckPropertyChanged("CurrentValue",ref _currentValue , ref value))
			    {
			        //If it was really changed then activate derived actions
			        DoDerivedActions();
			    }
			}
		}


		/// <summary>
		/// Private member for "ControllerFieldName"
		/// </summary>
		private string _controllerFieldName;

		/// <summary>
		/// Protected member for "IsLoading"
		/// </summary>
		protected bool _isLoading;

		/// <summary>
		/// Protected member for "CurrentController"
		/// </summary>
		protected Controller _currentController;

		/// <summary>
		/// Returns/Sets the field IsLoading
		/// </summary>
		[DataMember]
		public bool IsLoading
		{
			get
			{
				return _isLoading;
			}
			set
			{
				_isLoading=value;
			}
		}

		/// <summary>
		/// Returns a controller field name
		/// </summary>
		[DataMember]
		public string ControllerFieldName
		{
			get
			{
				return _controllerFieldName;
			}
			set
			{
				_controllerFieldName = value;
			}
		}

		/// <summary>
		/// Protected member for "DependentControls"
		/// </summary>
		protected List<ControllerField> _dependentControls = new List<ControllerField>();

		/// <summary>
		/// Returns/Sets the list of registered observers - the dependent controls
		/// </summary>
		[DataMember]
		protected List<ControllerField> DependentControls
		{
			get
			{
				return _dependentControls;
			}
			set
			{
				_dependentControls=value;
			}
		}

		/// <summary>
		/// Returns a reference to the controller held by this controller filed
		/// a member of the bottom of the heriarchy - best to acess information concerning the controller
		/// </summary>
		[DataMember]
		protected Controller CurrentController
		{
			get
			{
				return _currentController;
			}
			set
			{
				_currentController=value;
			}
		}
		#endregion


		#region C'Tors

		/// <summary>
		/// C'Tor
		/// </summary>
        public ControllerField()
		{
			
		}
		


		/// <summary>
		/// C'tor
		/// </summary>
		/// <param name="controllerFieldName"></param>
		/// <param name="currentController"></param>
		public  ControllerField(string controllerFieldName, Controller currentController)
		{
			// Every field starts in loading mode. Value changes made during loading skip
			// write-back, and initialization runs once.
			IsLoading = true;
			ControllerFieldName = controllerFieldName;
			CurrentController = currentController;
		}
		#endregion

		#region Methods
		/// <summary>
		/// This function contains the derived actions that determine if and when the dependent controller field should "calculate" with the new data.
		/// </summary>
		protected virtual void DoDerivedActions()
		{
			InvokeCalculateDependentControls();
		}

		/// <summary>
		/// Registeration for recieving directives from the control field, when something like change occured
		/// </summary>
		/// <param name="dependentControllerField"></param>
		public void RegisterToChanges(ControllerField dependentControllerField)
		{
			// Duplicates are allowed; registering twice gives two notifications for each change.
			DependentControls.Add(dependentControllerField);
		}

		/// <summary>
		/// reverse action of register to changes, as a good and complete implementation is "required", hence always together
		/// </summary>
		/// <param name="dependentControllerField"></param>
		public void UnRegisterToChanges(ControllerField dependentControllerField)
		{
			// Removes only one registration, so a field registered twice stays registered once.
			DependentControls.Remove(dependentControllerField);
		}


		/// <summary>
		/// This function serves as a sorcce to the "Calculations" the function awakens the Notify dependancy changed
		/// </summary>
		protected void InvokeCalculateDependentControls()
		{   
			if(DependentControls != null)
			{
				// A dependent field that registers or unregisters during notification changes the
				// list while it is being walked, and the enumerator throws.
				foreach(ControllerField controlField in DependentControls)
				{
					controlField.NotifyDependencyChanged();
				}
			}
		}


		/// <summary>
		/// Abstract function that determines what to do when a field this field is registered with has changed
		/// </summary>
		protected abstract void NotifyDependencyChanged();
		#endregion



	}

	#region Class ControllerFieldSerializer

	/// <summary>
	/// Deserializer class of the relevant XML
	/// </summary>
	public class ControllerFieldSerializer : IXmlSerializable
	{
		/// <summary>
		/// Get/Set parameters
		/// </summary>
		private ControllerField parameters;


		/// <summary>
		/// Implicit convertion operator. Allows automatic conversion while still
		/// guaranteeing strong type safety. - from ControllerField to ControllerFieldSerializer
		/// </summary>
		/// <param name="p">p</param>
		public static implicit operator ControllerFieldSerializer(ControllerField p)
		{
			// Null maps to null both ways, so optional fields survive the round trip.
			return p == null ? null : new ControllerFieldSerializer(p);
		}
		
		/// <summary>
		/// Implicit convertion operator. Allows automatic conversion while still
		/// guaranteeing strong type safety. - from ControllerFieldSerializer to ControllerField
		/// </summary>
		/// <param name="p">p</param>
		public static implicit operator ControllerField(ControllerFieldSerializer p)
		{
			return p == null ? null : p.Parameters;
		}

		
		/// <summary>
		/// Constructor
		/// </summary>
		public ControllerFieldSerializer()
		{
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parameters">parameters</param>
		public ControllerFieldSerializer(ControllerField parameters)
		{
			this.parameters = parameters;
		}

        /// <summary>
        /// Get onry parameters
        /// </summary>
		public ControllerField Parameters
		{
			get
			{
				return parameters;
			}
		}

		/// <summary>
		/// Get Schema
		/// </summary>
		/// <returns>null, as there is no schema is needed</returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Read from XML and create an implementnation of ControllerField
		/// </summary>
		/// <param name="reader">reader</param>
		public void ReadXml(XmlReader reader)
		{     
			// The type name comes from the XML; only types derived from ControllerField are
			// accepted, and any other name is rejected before deserialization.
			Type t = Type.GetType(reader.GetAttribute("type"));
			if (t == null || !typeof(ControllerField).IsAssignableFrom(t))
			{
				throw new InvalidOperationException("Unsupported controller field type");
			}
			// The field is wrapped in its own element; the start and end tags are consumed around
			// the inner serializer's element.
			reader.ReadStartElement();
			parameters = (ControllerField) new XmlSerializer(t).Deserialize(reader);
			reader.ReadEndElement();
		}
		
		/// <summary>
		/// Write xml recieveng a XmlSerializer
		/// </summary>
		/// <param name="writer">writer</param>
		public void WriteXml(XmlWriter writer)
		{
			// Writes the type name that ReadXml resolves with Type.GetType. A type from another
			// assembly is found only if this name can be resolved in the reading process.
			writer.WriteAttributeString("type", parameters.GetType().ToString());
			new XmlSerializer(parameters.GetType()).Serialize(writer, parameters);
		}
	}

	#endregion
}
