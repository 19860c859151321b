using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase
{
	/// <summary>
	/// This class represents a state holder, all controller fields and controller fields commands are Registered with a logcal controller
	/// </summary>
	[DataContract(IsReference=true)]
	public class Controller
	{
		/// <summary>
		/// This filed represents a special binder that binds a form to value of data in the DSC or to a folder in ppc\run\ which serves
		/// as a way to "bind" the controller Fields of the state to the Data that Needs to be displayed
		/// </summary>
		protected IBinder _dataBinder; 

		/// <summary>
		/// This field serves as a container of all the controller fields , that belong to this controller
		/// Controller fields are ported in from the associated xml.
		/// </summary>
		private Dictionary<string, ControllerField> _controllerFields = new Dictionary<string,ControllerField>();

		/// <summary>
		/// This field serves as a container of all the command controller fields , that belong to this controller
		/// Controller fields are ported in from the associated xml.
		/// </summary>
		private  Dictionary<string,ControllerFieldCommand> _controllerFieldCommandsList = new Dictionary<string, ControllerFieldCommand>();

		/// <summary>
		/// Protected member for "ControllerName"
		/// </summary>
		protected string _controllerName;

		/// <summary>
		/// Returns/Sets the field ControllerName
		/// </summary>
		[DataMember]
		public string ControllerName
		{
			get
			{
				return _controllerName;
			}
			set
			{
				_controllerName=value;
			}
		}


		/// <summary>
		/// Returns the controller fields of this controller, where the key is the controller field name
		/// </summary>
		[DataMember]
		public Dictionary<string,ControllerField> ControllerFields
		{
			get
			{
				return _controllerFields;
			}
			protected set
			{
				_controllerFields=value;
			}
		}

		/// <summary>
		/// This field constains all information about the relevant command fields, where the key is the name of the command and the name of the command is
		/// the value
		/// </summary>
		[DataMember]
		public Dictionary<string,ControllerFieldCommand> ControllerFieldCommandsList
		{
			get
			{
				return _controllerFieldCommandsList;
			}
			protected set
			{
				_controllerFieldCommandsList = value;
			}
		}

		///<summary>
		/// This event occures when there is a change inside the controller , this event occures when there is a change in one of the CONTROLLER FIELDS that are 
		/// bounded to the DSC attribute like (Patient.Name , Study.ExamDescription)
		/// </summary>
		public  EventHandler  ChangesMade;

		/// <summary>
		/// Returns/Sets the field DataBinder
		/// </summary>
		public IBinder DataBinder
		{
			get
			{
				return _dataBinder;
			}
			set
			{
				_dataBinder=value;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public Controller()
		{
			
		}

		/// <summary>
		/// Constructor that receives the controller name
		/// </summary>
		public Controller(string controllerName)
		{
		    // Fields and commands start empty and are filled through the dictionaries, for example
		    // during deserialization.
		    ControllerName = controllerName;
		}

		/// <summary>
		/// This function performs no action
		/// </summary>
		public void InitEditPatientController()
		{
		}

		/// <summary>
		/// This function gets the associated controller field stored in the controller fields list according to a 
		/// controller field name
		/// </summary>
		/// <param name="controllerFieldName">the name that the ControllerField is registered with in the ControllerFields </param>
		/// <returns>Reference to a controller field object, null if none relevant was found</returns>
		public ControllerField GetControllerField(string controllerFieldName)
		{
            // A missing or null name returns null instead of throwing; callers must check for
            // null.
            if (controllerFieldName != null)
            {
                if (ControllerFields.ContainsKey(controllerFieldName))
                {
                    return ControllerFields[controllerFieldName];
                }
            }

            return null;
		}

		/// <summary>
		/// This function gets the associated controller FieldCommand stored in the controller fields list according to a 
		/// controller field command name
		/// </summary>
		/// <param name="controllerFieldCommandName">the name that the ControllerFieldCommand is registered with in the ControllerFieldCommands </param>
		/// <returns>Reference to a controller field object</returns>
		public ControllerFieldCommand GetControllerFieldCommand(string controllerFieldCommandName)
		{
            // Same lookup rule as GetControllerField: an unknown or null name gives null.
            if (controllerFieldCommandName != null)
            {
                if (ControllerFieldCommandsList.ContainsKey(controllerFieldCommandName))
                {
                    return ControllerFieldCommandsList[controllerFieldCommandName];
                }
            }

            return null;
		}

		/// <summary>
		/// This function registers all the fields in the controller with the binders AddControllerFieldtoBinder function
		/// </summary>
		public void BindAllControllerFields()
		{
			// Only bounded fields have a mapping; calculated fields are skipped. DataBinder must
			// already be set, or this throws.
			foreach (ControllerField controllerField in ControllerFields.Values)
			{
				if(controllerField is BoundedField)
				{
					IBindMappingFormat bindMappingFormat = ((BoundedField)controllerField).BindMappingFormat;
					// Registers the field with the binder under its own mapping.
					DataBinder.AddControllerFieldtoBinder(bindMappingFormat, controllerField);
				}
			}
		}
		/// <summary>
		/// This function "commands" the controller to init all the initialization process of =its controller fields
		/// </summary>
		public void InitControllerFields()
		{
			// Runs in dictionary order. A calculated field can initialize before a field it
			// depends on; in that case it calculates with that field's uninitialized value until a
			// change notification arrives.
			foreach (ControllerField controllerField in ControllerFields.Values)
			{
				// Initialize is guarded by IsLoading in the calculated and bounded fields, so
				// fields already started by a dependent field are not initialized again.
				controllerField.Initialize();
			}
		}


	}
}
