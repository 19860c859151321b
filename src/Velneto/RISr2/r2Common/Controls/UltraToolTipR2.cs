using System.Windows.Forms;
using Infragistics.Win.UltraWinToolTip;

namespace Velneto.RISr2.r2Common.Controls
{
    /// <summary>Puts tooltips (a title and a text) on controls through a tooltip manager.</summary>
    public class UltraToolTipR2
    {
        private readonly UltraToolTipManager mManager;

        public UltraToolTipR2(UltraToolTipManager manager)
        {
            mManager = manager;
        }

        public void ClearToolTip(Control control)
        {
            mManager.SetToolTip(control, null);
        }

        /// <summary>Gives the control a tooltip; the title, when not empty, stands above the text.</summary>
        public void AddToolTip(Control control, string title, string text, bool enabled, bool showImage)
        {
            if (!enabled)
                return;
            mManager.SetToolTip(control, string.IsNullOrEmpty(title) ? text : title + "\n" + text);
        }
    }
}
