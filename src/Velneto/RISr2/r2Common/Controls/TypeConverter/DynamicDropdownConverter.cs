/*
 * A property grid asks this converter, through the context of the property being edited, for that
 * property's DropDownValuesAtr. The attribute's values become the drop-down list and, because the
 * list is exclusive, the only values accepted.
 */
using System.ComponentModel;

namespace Velneto.RISr2.r2Common.Controls.TypeConverter
{
    /// <summary>Offers, as the only choices of a string property, the values its DropDownValuesAtr names.</summary>
    public class DynamicDropdownConverter : StringConverter
    {
        private static DropDownValuesAtr Values(ITypeDescriptorContext context)
        {
            // A null context, a null descriptor or a property without the attribute gives null,
            // which turns the list off.
            return context == null || context.PropertyDescriptor == null ? null : (DropDownValuesAtr)context.PropertyDescriptor.Attributes[typeof(DropDownValuesAtr)];
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return Values(context) != null;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            DropDownValuesAtr values = Values(context);
            // With no attribute, an empty list is returned rather than null.
            return new StandardValuesCollection(values == null ? new string[0] : values.Values);
        }
    }
}
