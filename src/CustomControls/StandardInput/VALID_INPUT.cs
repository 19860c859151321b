/*
 * Flag set of allowed input kinds; members combine with OR, so ALPHA | NUMERIC is 0x0006.
 */
using System;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.StandardInput
{
    [Flags]
    public enum VALID_INPUT
    {
        /// <summary>
        /// No member has the value zero, so an empty combination has no name.
        /// </summary>
        ALPHA = 0x0002,
        NUMERIC = 0x0004,
        BACKSPACE = 0x0008,
        UNDERSCORE = 0x0010,
        WHITESPACE = 0x0020,
        OTHER = 0x0040
    }
}
