/*
 * Offers the strategy names reported by StrategyFactory, together with a blank entry, sorted, as a
 * closed list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;
using Velneto.RISr2.Datastore;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters
{
    public sealed class StrategyConverter : StringConverter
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
            List<string> allStrategies = StrategyFactory.getStrategies();
            // The blank is inserted before sorting, and the sort still leaves it first because the
            // empty string orders before every other string.
            allStrategies.Insert(0, "");
            // ToArray copies the names into a string array, held as Array so the non-generic Sort
            // is used.
            Array stringListWithBlank = allStrategies.ToArray();
            System.Array.Sort(stringListWithBlank);
            return new StandardValuesCollection(stringListWithBlank);
            
        }
    };
}
