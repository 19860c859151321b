/*
 * Handler signature for acquire scan button clicks, passing AquireScanButtonClickedEventArgs.
 */
using System;

namespace Velneto.RISr2.r2Common.Scanning
{
    public delegate void AquireScanButtonButtonClickedEventHandler(Object sender, AquireScanButtonClickedEventArgs e);
}
