/*
 * Binding mapping that compares itself to another object through MyEquals.
 */
using System;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;

namespace Velneto.RISr2.DataWindow.DataWindowBase.DataBinder
{
    public interface IBindMappingFormat
    {
        bool MyEquals(Object obj);
    }
}
