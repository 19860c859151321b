/*
 * Internal contract for DataWindow controls covering value set and get, read-only state, display
 * reset, and two property override lists.
 */
using System;
using System.Collections.Generic;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Interface
{
    /// <summary>
    /// Extends IParentDW, so every implementer must also supply GetParentDW.
    /// </summary>
    interface IDWControl : IParentDW
    {
        void SetValue(Object value);
        Object GetValueFromControl();

        bool IsReadOnly();

        void SetReadOnly(bool blnReadonly);

        void ResetDisplayValue();

        List<String> GetShowMinPropertyOverrides();

        List<String> GetShowMorePropertyOverrides();    
    }
}
