using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Peek;

namespace Velneto.RISr2.r2Common.Controls
{
    /// <summary>The product's peek popup (appointment and settings previews) for a control: it closes with the control, and picks caption colours readable on a bar colour.</summary>
    public class PeekPopupControl : UltraPeekPopup
    {
        public PeekPopupControl(Control owner)
        {
            owner.Disposed += (s, e) => Dispose();
        }

        public void Hide()
        {
            Close();
        }

        /// <summary>Black on a light colour, white on a dark one.</summary>
        public static Color ContrastColor(Color background)
        {
            double luminance = (0.299 * background.R + 0.587 * background.G + 0.114 * background.B) / 255;
            return luminance > 0.5 ? Color.Black : Color.White;
        }
    }
}
