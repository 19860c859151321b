/*
 * Takes a control plus its DataWindow, returns a control, and reports the ControlType it handles.
 */
using System;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments
{
    public interface IEnhance
    {
        Control DoEnhanement(Control ctr,DataWindow dw);
        Type ControlType{get;}
    }
}
