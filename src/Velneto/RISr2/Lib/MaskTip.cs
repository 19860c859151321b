using System.Windows.Forms;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.Lib
{
    /// <summary>Shows, in a balloon under a control, the input mask the control expects.</summary>
    public static class MaskTip
    {
        private static readonly ToolTip mTip = new ToolTip { IsBalloon = true, ToolTipIcon = ToolTipIcon.Info };

        public static void DisplayMask(string mask, Control ctrl)
        {
            mTip.ToolTipTitle = GUIIntercept.ApplyTranslation("Expected format");
            mTip.Show(mask, ctrl, 0, ctrl.Height, 3000);
        }
    }
}
