/*
 * Offers a fixed, exclusive drop-down of seven date-to-number conversion types, shown in the order
 * listed with "None" first. A value chosen in the designer is always one of these exact strings.
 */
using System.Drawing.Design;
using System.ComponentModel;
using Velneto.RISr2.r2Common;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    /// <summary>
    /// This converter is to put up a drop down list with the date to number conversion types
    /// </summary>
    public sealed class DateToNumTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return (true);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return (true);
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return (new StandardValuesCollection(new string[]
            {
                "None", 
                "Days", 
                "Weeks", 
                "Weeks, Days", 
                "Months",
                "Years",
                "Dynamic"
            }));
        }
    }
}
