/*
 * Strategy run against a DataWindow and its sending control, with parameters loaded separately as
 * a string-keyed dictionary of controls.
 */
using System;
using System.Collections.Generic;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers
{
    public interface IStrategy
    {
        void PerformStrategy(DataWindow dw,System.Windows.Forms.Control sender);

        void LoadParameters(Dictionary<String, System.Windows.Forms.Control> parameters);
    }
}
