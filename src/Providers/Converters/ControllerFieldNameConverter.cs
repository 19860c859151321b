/*
 * Supplies a property's drop-down with the names of the fields defined in the controller
 * configuration tied to the control being edited. GetStandardValues climbs from the edited control
 * to its enclosing ViewerDataWindow and gets the controller name from that window's control info
 * provider. It then loads the controller's configuration bytes from RISDataStore, deserializes
 * them with DataContractSerializer, and lists the keys of ControllerFields after a blank first
 * entry. Both flag methods return true, so only listed names are accepted.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;

using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlInterfaces;
using Velneto.RISr2.Datastore;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters
{
    public sealed class ControllerFieldNameConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            //Find the Parent Form of the Control
            Control control = (Control)context.Instance;
            Control parent = control.Parent;

            // Walks up the Parent chain until a ViewerDataWindow is found; if no ancestor is one,
            // parent ends as null.
            while (parent != null && !(parent is ViewerDataWindow))
            {
                parent = parent.Parent;
            }

            // Stays empty when there is no enclosing window, no control info provider, or the
            // control is not a BaseControlInterface.
            string controllerName = String.Empty;

            if (parent != null && parent is ViewerDataWindow)
            {
                if ((parent as ViewerDataWindow).ViewerDataWindowControlInfoProvider != null)
                {
                    if (control is BaseControlInterface)
                    {
                        controllerName = (parent as ViewerDataWindow).ViewerDataWindowControlInfoProvider.GetControllerName(control as BaseControlInterface);
                    }
                }
            }

            // A null or empty name skips the read and leads to the null return below.
            if (controllerName != null && controllerName != String.Empty)
            {
                //***************************************************** Read Configuration File************************************************
                Type[] knownTypes = { typeof(ControllerBase.BoundedField),
                                        typeof(ControllerBase.BoundedTableField),
                                        typeof(DataBinder.DSCBindMappingFormat),
                                    typeof(AddButtonCommand), typeof(DeleteButtonCommand),
                                    typeof(BoundedCheckBoxField), typeof(BoundedRadioButtonField),
                                    typeof(CalculatedBoundedField), typeof(CalculatedField), typeof(JSCalculatedField) };

                // The known types let the serializer rebuild the field and command subclasses
                // inside the Controller graph; a type present in the data but missing here makes
                // ReadObject throw.
                DataContractSerializer tcSer = new DataContractSerializer(typeof(Controller), knownTypes);
                MemoryStream memStream = new MemoryStream();
                Controller c;
                List<string> sortedList;
                try
                {
                    byte[] tempBytes = Velneto.RISr2.Datastore.RISDataStore.getInstance().getConfigurationFile(controllerName, -1);
                    memStream.Write(tempBytes, 0, tempBytes.Length);
                    memStream.Flush();
                    // Writing leaves the position at the end, so it is reset to 0 before reading.
                    memStream.Position = 0;
                    c = tcSer.ReadObject(memStream) as Controller;
                    // Field names keep the dictionary's order and are not sorted.
                    sortedList = new List<string>(c.ControllerFields.Keys);
                    // The leading empty string lets the user clear the property even though the
                    // list is exclusive.
                    sortedList.Insert(0, String.Empty);
                    return new StandardValuesCollection(sortedList);
                }
                finally
                {
                    // Runs on success or failure; exceptions still propagate to the caller.
                    if (memStream != null) memStream.Dispose();
                }
                //********************************************** End of Read Configuration File *******************************************
            }
            return null;
        }
    };
}
