/*
 * Plain Button subclass adding no behaviour of its own.
 */
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    public class ApptPreviousButton : Button
    {
        public ApptPreviousButton()
        {
        }
    }
}
