/*
 * Registers CheckBox as a control type for enhancement but returns each one unchanged.
 */
using System;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments
{
    public class EnhanceCheckBox : IEnhance
    {
        #region IEnhance Members

        public Type ControlType
        {
            get { return typeof(CheckBox); }
        }

        public Control DoEnhanement(Control ctr, DataWindow dw)
        {
            //CheckBox bounds are not reliable enough to shrink the control,
            //so check boxes are left as they are.
            return ctr;
        }

        #endregion
    }
}
