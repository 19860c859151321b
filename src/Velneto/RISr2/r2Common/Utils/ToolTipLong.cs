using System.Windows.Forms;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>A tooltip for long texts on a control: it stays up as long as a tooltip can and shows at once.</summary>
    public class ToolTipLong : ToolTip
    {
        public ToolTipLong(Control owner)
        {
            AutoPopDelay = short.MaxValue;
            InitialDelay = 0;
            ReshowDelay = 0;
            ShowAlways = true;
            owner.Disposed += (s, e) => Dispose();
        }
    }
}
