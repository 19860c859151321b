using System;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.r2Common.Controls
{
    /// <summary>A UserControl that is mirrored for a right-to-left user when it loads.</summary>
    public class MirroredUserControl : UserControl
    {
        protected override void OnLoad(EventArgs e)
        {
            if (GUIIntercept.getRightToLeft())
                RightToLeft = RightToLeft.Yes;
            base.OnLoad(e);
        }
    }
}
