/*
 * Handler signature for RISAction button clicks, passing the sender and
 * RISActionButtonClickedEventArgs.
 */
using System;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.RISAction
{
    public delegate void RISActionButtonClickedEventHandler(Object sender,
         RISActionButtonClickedEventArgs e);
}
