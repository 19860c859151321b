/*
 * Checks a control's value against a list of DataSets and returns an object, with IsSupported
 * testing whether an object applies.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers
{
    public interface IDWValidator
    {
        object Validate(Control ctr, object value, List<DataSet> dataItems);

        bool IsSupported(object obj);
    }
}
