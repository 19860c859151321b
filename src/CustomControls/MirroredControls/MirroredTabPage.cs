using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MirroredControls
{
    /// <summary>A TabPage that lays out right to left when Mirrored is set.</summary>
    public class MirroredTabPage : TabPage
    {
        private bool mMirrored;

        public bool Mirrored
        {
            get { return mMirrored; }
            set
            {
                mMirrored = value;
                RightToLeft = value ? RightToLeft.Yes : RightToLeft.Inherit;
            }
        }
    }
}
