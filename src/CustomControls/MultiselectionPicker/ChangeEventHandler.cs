/*
 * Change handler taking a sender and plain EventArgs.
 */
using System;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker
{
    public delegate void ChangeEventHandler(object sender, EventArgs e);
}
