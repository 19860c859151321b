/*
 * Filters the properties a PropertyGrid shows for selected WinForms control types according to a
 * static display level. PropertyGridDisplayLevel registers a MinimumTypeDescriptionProvider for a
 * fixed list of types and for every loaded type implementing IDWControl. Its level methods set
 * MinimumTypeDescriptionProvider.level, raise ProperyGridDisplayLevelChanged and leave that level
 * at "" afterwards. Descriptors read the level on each GetProperties call: "" gives the full set,
 * "min" the set-values view, and any other string the "more" view. The filtered views pass
 * properties through GlobalizedPropertyDescriptor, which relabels a few data-binding names and
 * turns getter exceptions into null.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase;
using System.Diagnostics;
using System.ComponentModel.Design;

namespace Velneto.RISr2.r2Common.Controls.CustomTypDescriptor
{  
	/// <summary>
	/// Placed in front of whatever provider a type already had; it only changes which properties
	/// are listed.
	/// </summary>
	public class MinimumTypeDescriptionProvider : TypeDescriptionProvider
	{
		/// <summary>
		/// Provider that was current for the type when this one was constructed; every descriptor
		/// lookup is delegated to it.
		/// </summary>
		private TypeDescriptionProvider _baseProvider;
		public MinimumTypeDescriptionProvider(Type t)
		{
			// Captured before TypeDescriptor.AddProvider registers this instance, so it refers to
			// the earlier provider; taken after registration it would be this provider and
			// GetTypeDescriptor would recurse into itself.
			_baseProvider = TypeDescriptor.GetProvider(t);
		}
		/// <summary>
		/// Shared by every provider and descriptor and read at each GetProperties call, not when a
		/// descriptor is created; PropertyGridDisplayLevel sets it only while its change event
		/// runs.
		/// </summary>
		public static string level = "";
		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
		{
			// Everything except property listing falls through to the wrapped descriptor via
			// CustomTypeDescriptor.
			return new MinimumTypeDescriptor(this, _baseProvider.GetTypeDescriptor(objectType, instance), objectType,instance);
		}

		private class MinimumTypeDescriptor : CustomTypeDescriptor
		{
			private Type _objectType;
			private MinimumTypeDescriptionProvider _provider;
			/// <summary>
			/// May be null when a descriptor is requested for a type alone, which makes
			/// GetPropertiesAll return the unmerged base list.
			/// </summary>
			private object mInstance = null;
			public MinimumTypeDescriptor(MinimumTypeDescriptionProvider provider,ICustomTypeDescriptor descriptor, Type objectType,object instance)
				: base(descriptor)
			{             
				if (provider == null)  throw new ArgumentNullException("provider");if (descriptor == null) throw new ArgumentNullException("descriptor");
				if (objectType == null) throw new ArgumentNullException("objectType");
		
				_objectType = objectType;
				_provider = provider;
				mInstance = instance;
			}
			public override PropertyDescriptorCollection GetProperties()
			{
				// Routes the parameterless overload through the level switch so both overloads
				// give the same list.
				return GetProperties((Attribute[])null);
			}
			public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
			{
				if (level == "")
				{
					return GetPropertiesAll(attributes);
				}
				else if (level == "min")
				{
					return GetPropertiesMin(attributes);
				}
				else
				{
					return GetPropertiesMore(attributes);
				}
			}

			#region raw
			/// <summary>
			/// Full list: design-time-visible base properties, plus extended properties from
			/// ControlHelper for Control instances. The Hashtable uses the descriptors' own
			/// Equals/GetHashCode, so an extended entry equal to a base entry is added once, and
			/// base entries come first.
			/// </summary>
			public PropertyDescriptorCollection GetPropertiesAll(Attribute[] attributes)
			{
				if (mInstance == null || !(mInstance is Control))
				{
					return base.GetProperties(new System.Attribute[] { DesignTimeVisibleAttribute.Yes });
				}

				Hashtable hashPropDesc = new Hashtable(600);
				PropertyDescriptorCollection propADC = new PropertyDescriptorCollection(null);

				PropertyDescriptorCollection propEPDC = ControlHelper.GetExtenedProps(_provider._baseProvider, mInstance, null);
				if (propEPDC == null || propEPDC.Count == 0)
				{
					PropertyDescriptorCollection base_props_result = base.GetProperties(new System.Attribute[] { DesignTimeVisibleAttribute.Yes });
					return base_props_result;
				}
				
				foreach (PropertyDescriptor attribitePD in base.GetProperties(new System.Attribute[] { DesignTimeVisibleAttribute.Yes }))
				{
					string name = attribitePD.Name;
					// The length test is a cheap pre-check. Base Name is left out of the table, so
					// a Name entry can only come from the extended collection and passes the
					// ContainsKey test there.
					if (name.Length == 4 && name == "Name")
						continue;

					hashPropDesc[attribitePD] = attribitePD;
					propADC.Add(attribitePD);
				}
				foreach (PropertyDescriptor designTimeMemberPD in propEPDC)
				{
					if (!hashPropDesc.ContainsKey(designTimeMemberPD))
					{
						propADC.Add(designTimeMemberPD);
					}
				}

				return propADC;
			}
			#endregion raw

			#region more
			/// <summary>
			/// "More" view built from the full list. Name and TableLayoutPanel's
			/// ColumnStyles/RowStyles are copied unwrapped and unconditionally; every other entry
			/// must pass the per-type category skip, the include/exclude test and the browsable and
			/// tooltip checks, and is then wrapped.
			/// </summary>
			public PropertyDescriptorCollection GetPropertiesMore(Attribute[] attributes)
			{
				PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
				// Both lists are looked up by the described type, not by the instance's runtime
				// type.
				List<String> excludeMoreList = MinMoreConfig.getExcludeMoreList(_objectType);
				List<String> incParentList = MinMoreConfig.getIncludeMinList(_objectType);
				List<String> category = new List<string>(new string[] {
					 "Design", "Accessibility"
				});
				foreach (PropertyDescriptor propDesc in GetPropertiesAll(attributes))
				{
					if (propDesc == null) continue;
					if (propDesc.Name.Equals("Name")) { properties.Add(propDesc); continue; }
					if (_objectType.Equals(typeof(TableLayoutPanel)) && (propDesc.Name.Equals("ColumnStyles") || propDesc.Name.Equals("RowStyles")))
					{
						properties.Add(propDesc);
						continue;
					}


					if (_objectType.Equals(typeof(DrawingControlFinal.DrawingToolControl)))
					{
						// Exact, case-sensitive comparison: only descriptors whose category is
						// exactly "Appearence" are dropped for these three types.
						if (propDesc.Category.Equals("Appearence"))
						continue;
					}
					if (_objectType.Equals(typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.LinkOrderToVisitButton)))
					{
						if (propDesc.Category.Equals("Appearence"))
							continue;
					}
					if (_objectType.Equals(typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.SelectVisitButton)))
					{
						if (propDesc.Category.Equals("Appearence"))
							continue;
					}

					// The include-min list wins: a name on both lists is kept, while a name on
					// neither list whose category is Design is dropped.
					if (!incParentList.Contains(propDesc.Name) 
						&& ( excludeMoreList.Contains(propDesc.Name) || category.Contains(propDesc.Category)))
						continue;

					if (propDesc.IsBrowsable)
					{
						// Extender entries added by tooltip components are recognised by these
						// display-name fragments.
						if (propDesc.DisplayName.Contains("toolTip1") || propDesc.DisplayName.Contains("toolTipForDataGridCells"))
						continue;
						if (_objectType.Equals(typeof(System.Windows.Forms.DataGrid)) && (propDesc.Name.StartsWith("Caption") || propDesc.Name.StartsWith("Parent")))
							continue;

						properties.Add(new GlobalizedPropertyDescriptor(propDesc));
					}
				}

				return properties;
			}
			#endregion

			#region min       
			/// <summary>
			/// Starts from the More result, so anything filtered there is already gone; keeps Name,
			/// include-min names and properties IsSet reports as changed. Each kept entry gets a
			/// further GlobalizedPropertyDescriptor layer.
			/// </summary>
			public PropertyDescriptorCollection GetPropertiesMin(Attribute[] attributes)
			{
				PropertyDescriptorCollection properties = new PropertyDescriptorCollection(null);
				List<String> incParentList = MinMoreConfig.getIncludeMinList(_objectType);
				foreach (PropertyDescriptor propDesc in GetPropertiesMore(attributes))
				{
					if (propDesc.Name.Equals("Name")) { properties.Add(propDesc); continue; }
					if (!incParentList.Contains(propDesc.Name) && !IsSet(propDesc)) continue;
					PropertyDescriptor pDesc = new GlobalizedPropertyDescriptor(propDesc);
					properties.Add(pDesc);
				}
				return properties;
			}

			/// <summary>
			/// Compares ToString forms of the current value and a derived default. Returns false
			/// for exclude-listed, non-browsable and read-only properties, a fixed set of names,
			/// and Color properties lacking DefaultValueAttribute.
			/// </summary>
			private bool IsSet(PropertyDescriptor prop)
			{
				if (MinMoreConfig.getExcludeMoreList(_objectType).Contains(prop.Name))
					return false;
				Object obj_value = prop.GetValue(mInstance);
				DefaultValueAttribute dva = (DefaultValueAttribute)prop.Attributes[typeof(DefaultValueAttribute)];
				String defaultValue = "";
				if (!prop.IsBrowsable || prop.IsReadOnly)
					return false;
				if  (prop.DisplayName.Equals("Culture") || prop.DisplayName.Equals("AutoCompleteCustomSource")
					 || prop.Name.Equals("Font") || prop.Name.Equals("DataLoadingEnabled") || prop.Name.Equals("DataSavingEnabled")
					 || prop.Name.Equals("DropDownStyle")  || prop.Name.Equals("Text")  || prop.Name.Equals("ShowHelp")
					 || prop.Name.Equals("RuntimeEnhance") || prop.Name.Equals("LinkedTo") || prop.Name.Equals("Name"))
					return false;
				if (dva == null && prop.PropertyType.Equals(typeof(System.Drawing.Color)))
					return false;
				// RightToLeft defaults to "No"; a DefaultValueAttribute with a non-null value
				// replaces this below.
				if (prop.Name.Equals("RightToLeft"))
					defaultValue = "No";
				if (dva != null)
				{
					// A DefaultValueAttribute holding null leaves defaultValue as "" (or "No").
					if (dva.Value != null)
					{
						defaultValue = dva.Value.ToString();
					}
				}
				else if (dva == null && prop.PropertyType.Equals(typeof(int))) { defaultValue = "0"; }
				else if (dva == null && prop.PropertyType.Equals(typeof(bool)))
				{
					// Visible and Enabled default to True; other bools without the attribute take
					// their default from a cached fresh instance. Example: fresh instance False,
					// current True gives "False" != "True", so set.
					if (prop.Name.Equals("Visible") || prop.Name.Equals("Enabled"))
						defaultValue = true.ToString();
					else
						defaultValue = prop.GetValue(ActivatorFactory_CreateInstance(_objectType)).ToString();
				}
				else if (dva == null && prop.PropertyType.Equals(typeof(String[])))
				{
					// String arrays count as set whenever non-empty, with no default comparison.
					if (obj_value != null && ((String[])obj_value).Length != 0)
						return true;
					return false;
				}

				// Null compares as "". Types without the attribute other than int, bool and
				// string[] keep default "", so any non-empty ToString counts as set; an int at 0
				// gives "0" == "0", not set, while 12 is set.
				if (obj_value == null) obj_value = "";
				if (!defaultValue.Equals(obj_value.ToString()))
					return true;
				return false;
			}
			#endregion 

			/// <summary>
			/// Static: one default instance per type is created on first use, kept for the process
			/// lifetime and shared by all descriptors.
			/// </summary>
			private static Hashtable FactoryCache = new Hashtable();
			private object ActivatorFactory_CreateInstance(Type type)
			{
				object result = FactoryCache[type];

				if (result == null)
				{
					// Needs a public parameterless constructor; otherwise Activator throws and the
					// exception leaves IsSet.
					result = Activator.CreateInstance(type);
					FactoryCache[type] = result;
				}

				return result;
			}
		}
	}

	/// <summary>
	/// base(basePropertyDescriptor) copies the wrapped name and attributes, so Category and
	/// IsBrowsable match the wrapped descriptor; value access, reset and serialization are
	/// forwarded.
	/// </summary>
	public class GlobalizedPropertyDescriptor : PropertyDescriptor
	{
		PropertyDescriptor basePropertyDescriptor;
		public GlobalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor) : base(basePropertyDescriptor)
	   {
		   this.basePropertyDescriptor = basePropertyDescriptor;
	   }

		public override string DisplayName
		{
			get
			{
				if (Name.Equals("DataSet"))
				{
					return "Data Set";
				}
				else if (Name.Equals("DataTable"))
				{
					return "Data Table";
				}
				else if (Name.Equals("Field"))
				{
					return "DataField";
				}
				else if (Name.Equals("LookupDataSet"))
				{
					return "Lookup DataSet";
				}
				else if (Name.Equals("LookupDataTable"))
				{
					return "Lookup DataTable";
				}
				else if (Name.Equals("LookupDesc"))
				{
					return "Lookup Desc";
				}
				else if (Name.Equals("LookupID"))
				{
					return "Lookup ID";
				}
				// Other properties show the wrapped Name, not its DisplayName, so
				// attribute-supplied display names are not used.
				return basePropertyDescriptor.Name;
			}
	    }

		public override bool CanResetValue(object component)
	    {
			return basePropertyDescriptor.CanResetValue(component);
	    }

		public override Type ComponentType
	    {
			get { return basePropertyDescriptor.ComponentType; }
	    }

		public override object GetValue(object component)
		{
			// A throwing getter yields null, so the grid shows an empty value and IsSet compares
			// it as "".
			try
			{
				return basePropertyDescriptor.GetValue(component);
			}
			catch
			{
				return null;
			}
	    }

		public override bool IsReadOnly
	    {
			get { return basePropertyDescriptor.IsReadOnly; }
	    }

		public override Type PropertyType
	    {
			get { return basePropertyDescriptor.PropertyType; }
	    }

		public override void ResetValue(object component)
	    {
			basePropertyDescriptor.ResetValue(component);
	    }

		public override void SetValue(object component, object value)
	    {
			basePropertyDescriptor.SetValue(component, value);
	    }

		public override bool ShouldSerializeValue(object component)
	    {
			return basePropertyDescriptor.ShouldSerializeValue(component);
	    }
	}

 




	public class PropertyGridDisplayLevel
	{
		/// <summary>
		/// Set once registration has finished; later calls skip the scan.
		/// </summary>
		private static bool init = false;
		/// <summary>
		/// UltraExpandableGroupBox appears twice; Init registers each distinct type only
		/// once.
		/// </summary>
		private static Type[] PropDisplayTypes = new Type[]{
				 typeof(Label)
				,typeof(TextBox)
				, typeof(GroupBox)
				,typeof(ComboBox)
				,typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR.ACRCodeViewerControl)
				, typeof(Panel)
				, typeof(DateTimeSlicker)
				, typeof(Velneto.RISr2.DataWindow.DataWindowBase.DataWindow)
				, typeof(RadioButton)
				, typeof(CheckBox)
				,typeof(Button)
				,typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.DataMappedLabel),typeof(MaskedTextBox),typeof(NumericUpDown)              
				,typeof(System.Windows.Forms.DataGrid)
				,typeof(DrawingControlFinal.DrawingToolControl) ,typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.LinkOrderToVisitButton)
				,typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Conditional.ShowCondition) ,typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.DWNavigationButton) ,typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.SelectVisitButton)   
				,typeof(Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ViewerDataWindow), typeof(Infragistics.Win.Misc.UltraExpandableGroupBox)
				,typeof(Infragistics.Win.Misc.UltraExpandableGroupBox)
				
		};
		/// <summary>
		/// Raised with null sender and args; handlers must re-read properties during the call,
		/// since the provider level is put back to "" right after it.
		/// </summary>
		public static event EventHandler ProperyGridDisplayLevelChanged;
		/// <summary>
		/// Last selected level, returned by GetLevel; unlike the provider's level it persists after
		/// the event.
		/// </summary>
		public static string level = "";

		/// <summary>
		/// Any string is accepted: "" selects the full list, "min" the min view, anything else the
		/// more view.
		/// </summary>
		public static void SetPropertyGridLevel(string levelString)
		{
			Init(); 
			MinimumTypeDescriptionProvider.level = levelString; 
		

			level = levelString;
			if (ProperyGridDisplayLevelChanged != null)
			{
				ProperyGridDisplayLevelChanged(null, null);
			}
			// Reset after notifying, so GetProperties calls outside the event return the full
			// list.
			MinimumTypeDescriptionProvider.level = "";
		}

		private static void Init()
		{
			
			if (!init)
			{
				foreach (Type type in PropDisplayTypes.Distinct())
				{
					TypeDescriptor.AddProvider(new MinimumTypeDescriptionProvider(type), type);
				}

				Type IDWControlType = typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Interface.IDWControl);
				// Only assemblies already loaded at the first call are scanned; types in
				// assemblies loaded later get no provider.
				foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					try
					{
						// If GetTypes throws, the empty catch skips the whole assembly.
						Type[] types = assembly.GetTypes();
						foreach (Type tt in types)
						{
							 
							// GetInterfaces includes inherited interfaces, so subclasses of an
							// implementer are registered too; break keeps one provider per type.
							foreach( Type t in tt.GetInterfaces())
							{
								if ( t.Equals(IDWControlType))
								{
									TypeDescriptor.AddProvider(new MinimumTypeDescriptionProvider(tt), tt);
									break;
								}
							}
							 
						}
					}
					catch { }
				}
				init = true;
			}
		}
		public static void ShowMin()
		{
			Init();

			MinimumTypeDescriptionProvider.level = "min";
			level = "min";
			 
			if (ProperyGridDisplayLevelChanged != null)
			{
				ProperyGridDisplayLevelChanged(null, null);
			}
			MinimumTypeDescriptionProvider.level = "";
		}

		public static void ShowBasic()
		{
			Init();

			// "basic" is not tested by name; it reaches the more view through the else branch.
			MinimumTypeDescriptionProvider.level = "basic";
			level = "basic";

			if (ProperyGridDisplayLevelChanged != null)
			{
				ProperyGridDisplayLevelChanged(null, null);
			}
			
			MinimumTypeDescriptionProvider.level = "";
		}
		public static void ShowRaw()
		{
			Init();
			// Both levels are "" before raising, so handlers see the full list and no reset is
			// needed afterwards.
			level = "";
			MinimumTypeDescriptionProvider.level = "";
		
			if (ProperyGridDisplayLevelChanged != null)
			{
				ProperyGridDisplayLevelChanged(null, null);
			}
		}
		public static string GetLevel()
		{
			return level;
		}
	}
}
