/*
 * Runs validation and returns a Boolean result.
 */
using System;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    public interface IValidate
    {
        Boolean DoValidation();
    }
}
