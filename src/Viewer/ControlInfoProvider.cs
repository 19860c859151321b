/*
 * Acts as a Windows Forms extender provider that adds designer-editable string properties to
 * controls implementing the viewer's control interfaces. These properties name the controller
 * fields, table name, command or controller each control is tied to. Every value lives in a
 * per-control Hashtable reached through GetData, so each getter and setter pair shares one store
 * keyed by the control. Each Get and Set method first casts its interface argument to Control and
 * does nothing when that cast fails. Storing a controller name after one was already stored clears
 * the other bindings the control's interfaces support. Two static tables relate each provided
 * property to the control property it drives and to a data binding update mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Viewer
{
    /// <summary>
    /// Each ProvideProperty name must match a Get and Set method pair on this class, and the type
    /// argument limits which controls show that property. The first six attributes use the
    /// constants below, so they stay aligned with the dictionary keys; the last two use literals
    /// that must match their method names by hand.
    /// </summary>
    [ProvideProperty( ControlInfoProvider.TextControllerFieldName, typeof( StandardControlInterface ) )]
    [ProvideProperty( ControlInfoProvider.DataSourceControllerFieldName, typeof( DataSourceInterface ) )]
    [ProvideProperty( ControlInfoProvider.IsEnabledControllerFieldName, typeof( BaseControlInterface ) )]
    [ProvideProperty( ControlInfoProvider.IsVisibleControllerFieldName, typeof( BaseControlInterface ) )]
    [ProvideProperty( ControlInfoProvider.ButtonCommandName, typeof( ButtonInterface ) )]
    [ProvideProperty( ControlInfoProvider.CheckedControllerFieldName, typeof( CheckedInterface ) )]
    [ProvideProperty("LinkedToControllerFieldTableName", typeof(StandardControlInterface))]
    [ProvideProperty("ControllerName", typeof(BaseControlInterface))]
    public sealed class ControlInfoProvider : Component, IExtenderProvider
    {
        /// <summary>
        /// Each constant is both a provided property name and the key under which its value is
        /// stored in a control's Hashtable, so renaming one changes the stored key and the method
        /// names the designer looks up.
        /// </summary>
        public const string TextControllerFieldName = "TextControllerField";
        public const string DataSourceControllerFieldName = "DataSourceControllerField";
        public const string IsEnabledControllerFieldName = "IsEnabledControllerField";
        public const string IsVisibleControllerFieldName = "IsVisibleControllerField";
        public const string ButtonCommandName = "ButtonCommandName";
        public const string CheckedControllerFieldName = "CheckedControllerField";

        /// <summary>
        /// Maps each control to its own Hashtable of property name to string value; entries are
        /// created on first access and cleared on dispose.
        /// </summary>
        protected Hashtable _controlsLookup = new Hashtable();
        /// <summary>
        /// Every read and write of the lookup in this class goes through this property, including
        /// Dispose.
        /// </summary>
        protected Hashtable ControlsLookup { get { return _controlsLookup; } }

        /// <summary>
        /// Relates each provided property to the control property it drives, such as
        /// TextControllerField to Text.
        /// </summary>
        public static readonly Dictionary<string, string> ControllerFieldProvideProperties = new Dictionary<string, string>()
        {
            { TextControllerFieldName, "Text" },
            { DataSourceControllerFieldName, "DataSource" },
            { IsEnabledControllerFieldName, "Enabled" },
            { IsVisibleControllerFieldName, "Visible" },
            { ButtonCommandName, "OnClick" },
            { CheckedControllerFieldName, "Checked" },            
        };

        /// <summary>
        /// Gives the Windows Forms binding update mode per provided property: Checked uses
        /// OnPropertyChanged, so the source is written on each change of the check state, while
        /// every other entry uses OnValidation, which writes when the control validates.
        /// </summary>
        public static readonly Dictionary<string, DataSourceUpdateMode> DataSourceUpdateModeDictionary = new Dictionary<string, DataSourceUpdateMode>
        {
            { TextControllerFieldName, DataSourceUpdateMode.OnValidation },
            { DataSourceControllerFieldName, DataSourceUpdateMode.OnValidation },
            { IsEnabledControllerFieldName, DataSourceUpdateMode.OnValidation },
            { IsVisibleControllerFieldName, DataSourceUpdateMode.OnValidation },
            { ButtonCommandName, DataSourceUpdateMode.OnValidation },
            { CheckedControllerFieldName, DataSourceUpdateMode.OnPropertyChanged }
        };

        /// <summary>
        /// Accepts every object; the ProvideProperty attributes limit which interfaces actually
        /// receive each property.
        /// </summary>
        public bool CanExtend( object extendee )
        {
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // Clears the lookup whether or not disposing is true, dropping this provider's
            // references to controls and their stored values before base disposal.
            ControlsLookup.Clear();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Never returns null: a missing entry is created and stored, so even a getter call adds
        /// the control to the lookup.
        /// </summary>
        public Hashtable GetData(Component control)
        {
            // The lookup is keyed by the control reference; a missing key yields null from the
            // Hashtable indexer, and the as-cast also yields null for a stored value that is not a
            // Hashtable.
            Hashtable data = ControlsLookup[control] as Hashtable;
            if (data == null)
            {
                data = new Hashtable();
                // Storing the new table means later setters write into the same instance that
                // later getters read.
                ControlsLookup[control] = data;
            }

            return data;
        }

        [TypeConverter(typeof(ControllerFieldNameConverter))]
        [DefaultValue(null)]
        [Description("The name of the ControllerField Related to this Control. Display Property is Text")]
        public string GetTextControllerField(StandardControlInterface standardControlInterface)
        {
            // An interface implementation that is not a Control gets null here and never adds an
            // entry to the lookup.
            Control control = standardControlInterface as Control;

            if( control == null )
            {
                return null;
            }

            Hashtable data = GetData( control );

            // The Contains check guards the cast; a key that a setter explicitly set to null also
            // returns null, so cleared and never-set fields look the same to callers.
            if( data.Contains( TextControllerFieldName ) )
            {
                return ( string )data[ TextControllerFieldName ];
            }

            return null;
        }

        public void SetTextControllerField(StandardControlInterface standardControlInterface, string value)
        {
            Control control = standardControlInterface as Control;

            if( control == null )
            {
                return;
            }

            Hashtable data = GetData( control );

            // Overwrites any earlier value; passing null keeps the key but stores null rather than
            // removing it.
            data[ TextControllerFieldName ] = value;
        }

        [TypeConverter(typeof(ControllerFieldNameConverter))]
        [DefaultValue(null)]
        [Description("The name of the Table ControllerField this Control is linked to. Display Property is Text")]
        public string GetLinkedToControllerFieldTableName(StandardControlInterface standardControlInterface)
        {
            Control control = standardControlInterface as Control;

            if (control == null)
            {
                return null;
            }

            Hashtable data = GetData(control);

            // This property has no constant, so this literal key must match the one in the setter,
            // the ProvideProperty attribute and the reset in SetControllerName.
            if (data.Contains("LinkedToControllerFieldTableName"))
            {
                return (string)data["LinkedToControllerFieldTableName"];
            }

            return null;
        }

        public void SetLinkedToControllerFieldTableName(StandardControlInterface standardControlInterface, string value)
        {
            Control control = standardControlInterface as Control;

            if (control == null)
            {
                return;
            }

            Hashtable data = GetData(control);

            data["LinkedToControllerFieldTableName"] = value;
        }

        [TypeConverter(typeof(ControllerNameConverter))]
        [DefaultValue("")]
        [Description("The name of the Controller used for this control")]
        public string GetControllerName(BaseControlInterface baseControlInterface)
        {
            Control control = baseControlInterface as Control;

            if (control == null)
            {
                return null;
            }

            Hashtable data = GetData(control);

            // Reads the same literal key that SetControllerName checks to decide whether to reset
            // the other bindings.
            if (data.Contains("ControllerName"))
            {
                return (string)data["ControllerName"];
            }

            return null;
        }

        public void SetControllerName(BaseControlInterface baseControlInterface, string value)
        {
            Control control = baseControlInterface as Control;

            if (control == null)
            {
                return;
            }

            Hashtable data = GetData(control);

            // Resets other bindings only when a previous controller name was stored; setting a
            // name the first time keeps existing field bindings.
            bool hasOtherSettings = false;
            // The indexer gives null for a missing key. For example, a first call with A leaves
            // the flag false, and a later call with B sets it true. A repeat call with A also sets
            // it true, because the old and new values are not compared.
            if (data["ControllerName"] != null)
            {
                hasOtherSettings = true;
            }

            // Assign the new Controller Name
            data["ControllerName"] = value;

            // Field names belong to a particular controller, so switching controller clears every
            // binding the control supports to avoid stale references.
            if (hasOtherSettings)
            {
                // Reset all other settings, since we're changing controller
                SetIsEnabledControllerField(baseControlInterface, null);
                // Enabled and Visible are cleared for every control, since both properties apply
                // to BaseControlInterface; each setter casts back to Control, which succeeds
                // because control was already checked above.
                SetIsVisibleControllerField(baseControlInterface, null);

                // The remaining bindings depend on which optional interfaces the control also
                // implements; a control may implement several, and each matching block runs.
                StandardControlInterface standardControlInterface = control as StandardControlInterface;
                if (standardControlInterface != null)
                {
                    SetTextControllerField(control as StandardControlInterface, null);
                    // The linked table name is cleared together with the text field, so no field
                    // from the old controller survives the switch.
                    SetLinkedToControllerFieldTableName(control as StandardControlInterface, null);
                }

                DataSourceInterface dataSourceInterface = control as DataSourceInterface;
                if (dataSourceInterface != null)
                {
                    SetDataSourceControllerField(control as DataSourceInterface, null);
                }

                ButtonInterface buttonInterface = control as ButtonInterface;
                if (buttonInterface != null)
                {
                    SetButtonCommandName((control as ButtonInterface), null);
                }                

                CheckedInterface checkedInterface = control as CheckedInterface;
                if (checkedInterface != null)
                {
                    // After this reset the stored controller name is the new value and every
                    // supported field name is null, so the getters return null until new fields
                    // are chosen.
                    SetCheckedControllerField(checkedInterface, null);
                }
            }
        }

        /// <summary>
        /// The default of null matches the string type returned; null is returned when
        /// nothing is stored.
        /// </summary>
        [TypeConverter(typeof(ControllerFieldNameConverter))]
        [DefaultValue(null)]
        [Description("The name of the CheckedControllerField Related to this Control. Display Property is Checked")]
        public string GetCheckedControllerField(CheckedInterface checkedInterface)
        {
            Control control = checkedInterface as Control;

            if( control == null )
            {
                return null;
            }

            Hashtable data = GetData( control );

            // Same lookup pattern as the other getters: the value is only read when the key
            // exists, so an unset control yields null without an exception from the cast.
            if( data.Contains( CheckedControllerFieldName ) )
            {
                return ( string )data[ CheckedControllerFieldName ];
            }

            return null;
        }

        public void SetCheckedControllerField(CheckedInterface checkedInterface, string value)
        {
            Control control = checkedInterface as Control;

            if( control == null )
            {
                return;
            }

            Hashtable data = GetData( control );

            // Stores the field name whose value drives Checked; the update mode table gives this
            // binding OnPropertyChanged, unlike the other properties.
            data[ CheckedControllerFieldName ] = value;
        }

        [TypeConverter(typeof(ControllerFieldNameConverter))]
        [DefaultValue(null)]
        [Description("The name of the ControllerField Related to this DataSource Control. Display Property is DataSource")]
        public string GetDataSourceControllerField( DataSourceInterface dataSourceInterface )
        {
            Control control = dataSourceInterface as Control;

            if( control == null )
            {
                return null;
            }

            Hashtable data = GetData( control );

            if( data.Contains( DataSourceControllerFieldName ) )
            {
                return ( string )data[ DataSourceControllerFieldName ];
            }

            return null;
        }

        public void SetDataSourceControllerField(DataSourceInterface dataSourceInterface, string value)
        {
            Control control = dataSourceInterface as Control;

            if (control == null)
            {
                return;
            }

            Hashtable data = GetData(control);

            // Stores the field that feeds the control's DataSource, per
            // ControllerFieldProvideProperties.
            data[ DataSourceControllerFieldName ] = value;
        }

        /// <summary>
        /// Uses its own converter, unlike the field-name properties, for editing the command name
        /// in the designer.
        /// </summary>
        [TypeConverter(typeof(ControllerFieldCommandNameConverter))]
        [DefaultValue(null)]
        [Description("The name of the Command to be invoked OnClick for this button")]
        public string GetButtonCommandName(ButtonInterface buttonInterface)
        {
            Control control = buttonInterface as Control;

            if (control == null)
            {
                return null;
            }

            Hashtable data = GetData(control);

            if (data.Contains(ButtonCommandName))
            {
                return (string)data[ButtonCommandName];
            }

            return null;
        }

        public void SetButtonCommandName(ButtonInterface buttonInterface, string value)
        {
            Control control = buttonInterface as Control;

            if (control == null)
            {
                return;
            }

            Hashtable data = GetData(control);

            // This name maps to OnClick in ControllerFieldProvideProperties, so it names a command
            // rather than a bound value.
            data[ButtonCommandName] = value;
        }

        [TypeConverter(typeof(ControllerFieldNameConverter))]
        [DefaultValue(null)]
        [Description("The name of the ControllerField that will calculate the Is Enabled value for this Control")]
        public string GetIsEnabledControllerField(BaseControlInterface baseControlInterface)
        {
            Control control = baseControlInterface as Control;

            if( control == null )
            {
                return null;
            }

            Hashtable data = GetData( control );

            if( data.Contains( IsEnabledControllerFieldName ) )
            {
                return ( string )data[ IsEnabledControllerFieldName ];
            }

            return null;
        }

        public void SetIsEnabledControllerField(BaseControlInterface baseControlInterface, string value)
        {
            Control control = baseControlInterface as Control;

            if (control == null)
            {
                return;
            }

            Hashtable data = GetData(control);

            // Like the other setters, calling this for a control never seen before creates its
            // Hashtable through GetData.
            data[ IsEnabledControllerFieldName ] = value;
        }

        [TypeConverter(typeof(ControllerFieldNameConverter))]
        [DefaultValue(null)]
        [Description("The name of the ControllerField that will calculate the Is Visible value for this Control")]
        public string GetIsVisibleControllerField(BaseControlInterface baseControlInterface)
        {
            Control control = baseControlInterface as Control;

            if( control == null )
            {
                return null;
            }

            Hashtable data = GetData( control );

            if( data.Contains( IsVisibleControllerFieldName ) )
            {
                return ( string )data[ IsVisibleControllerFieldName ];
            }

            return null;
        }

        public void SetIsVisibleControllerField(BaseControlInterface baseControlInterface, string value)
        {
            Control control = baseControlInterface as Control;

            if( control == null )
            {
                return;
            }

            Hashtable data = GetData( control );

            // SetControllerName calls this setter with null to clear the Visible binding when the
            // controller changes.
            data[ IsVisibleControllerFieldName ] = value;
        }
    }
}
