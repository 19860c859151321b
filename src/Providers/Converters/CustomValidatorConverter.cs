/*
 * Offers the validator names that ValidationFactory reports for the edited object, after an empty
 * first entry, as a closed list for a property grid.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters
{
    public sealed class CustomValidatorConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The factory receives context.Instance itself, so the list can differ per edited
            // component.
            List<string> allValidators = ValidationFactory.GetValidators(context.Instance);
            // Insert changes the list returned by the factory in place before it is copied to an
            // array.
            allValidators.Insert(0, "");
            return new StandardValuesCollection(allValidators.ToArray());
        }

    };
}
