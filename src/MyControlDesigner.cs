/*
 * Design-time support for a container control that hides from the property grid every property
 * except those whose names begin with "Tab" or "Name", though names starting with "TabInd" or
 * "TabSt" are hidden as well. Each hidden property is re-created with an added non-browsable
 * attribute.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;
using System;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    public class MyControlDesigner : ParentControlDesigner
    {
        protected override void PreFilterProperties(IDictionary properties)
        {
            base.PreFilterProperties(properties);
            // Replacements are gathered here and written afterwards, so the dictionary is not
            // changed while its values are being enumerated.
            ArrayList arr = new ArrayList();
            foreach (PropertyDescriptor property in properties.Values)
            {
                // "TabIndex" passes the "Tab" test but also starts with "TabInd", so it is hidden;
                // "Text" matches neither prefix and is hidden; "Name" is skipped and stays
                // visible.
                if ((property.Name.StartsWith("Tab") || property.Name.StartsWith("Name")) && !property.Name.StartsWith("TabInd") && !property.Name.StartsWith("TabSt"))
                {
                    continue;
                }
                else
                {
                    AttributeCollection attributes = property.Attributes;
                    // The array is one slot longer than the original attributes so
                    // Browsable(false) can be appended after all of them.
                    Attribute[] attArray = new Attribute[attributes.Count + 1];
                    attributes.CopyTo(attArray, 0);
                    attArray[attributes.Count] = new BrowsableAttribute(false);

                    PropertyDescriptor newProperty = TypeDescriptor.CreateProperty(property.ComponentType, property.Name, property.PropertyType, attArray);
                    arr.Add(newProperty);
                }
            }
            // The non-browsable copies replace the originals, so only the Tab and Name properties show.
            foreach (PropertyDescriptor newProperty in arr)
                properties[newProperty.Name] = newProperty;
        }
    }
}
