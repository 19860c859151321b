using System;

namespace Velneto.RISr2.r2Common.Controls.TypeConverter
{
    /// <summary>The fixed values a property offers in the property grid's drop-down (read by DynamicDropdownConverter).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DropDownValuesAtr : Attribute
    {
        public DropDownValuesAtr(string[] values)
        {
            Values = values;
        }

        public string[] Values { get; private set; }
    }
}
