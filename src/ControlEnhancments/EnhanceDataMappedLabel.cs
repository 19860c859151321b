/*
 * Marks a DataMappedLabel so the DataWindow does not save data from it, by disabling data saving
 * through the field info provider; the same control is returned unchanged.
 */
using System;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow;
using Velneto.RISr2.Lib;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments
{
    public class EnhanceDataMappedLabel : IEnhance
    {
        public Type ControlType { get { return typeof(DataMappedLabel); } }

        public Control DoEnhanement(Control ctr, DataWindow dw)
        {
            dw.fieldInfoProvider.SetDataSavingEnabled(ctr, false);
            return ctr;
        }
    }
}
