using System;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.StandardInput
{
    /// <summary>
    /// Internal; the value and the text come back as separate strings.
    /// </summary>
    interface IInputResult
    {
        String GetValue();


        String GetText();
    }
}
