/*
 * Handler signature for capture patient picture clicks, passing only plain EventArgs.
 */
using System;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    public delegate void CapturePatientPictureButtonClickedEventHandler(Object sender, EventArgs e);       
}
