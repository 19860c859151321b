/*
 * Handler signature for scan button clicks, passing the sender and ScanButtonClickedEventArgs.
 */
using System;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.ViewScansButton
{
    public delegate void ScanButtonButtonClickedEventHandler(Object sender,
             ScanButtonClickedEventArgs e);
}
