/*
 * Mirrors each control in the list, skipping entries that are not controls and containers marked
 * INotMirrorable, and touches only direct children. Children docked left or right swap sides.
 * Undocked children move to the mirrored position and have a one-sided horizontal anchor swapped.
 * Top, bottom and fill docking stay unchanged. Nested containers are mirrored only if they are
 * themselves in the list.
 */
using System.Collections;
using System.Windows.Forms;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>Mirrors the layout of containers for right-to-left users: each child moves to the opposite side and its left/right anchoring is swapped.</summary>
    public static class MirrorHelper
    {
        public static void MirrorContainerList(IList containers)
        {
            foreach (object o in containers)
            {
                Control container = o as Control;
                if (container == null || container is INotMirrorable)
                    continue;
                // Suspending layout until every child has moved means docking is recalculated
                // once, at ResumeLayout.
                container.SuspendLayout();
                foreach (Control child in container.Controls)
                {
                    if (child.Dock == DockStyle.Left)
                        child.Dock = DockStyle.Right;
                    else if (child.Dock == DockStyle.Right)
                        child.Dock = DockStyle.Left;
                    else if (child.Dock == DockStyle.None)
                    {
                        // The new left edge equals the old gap on the right. In a 500-wide
                        // container, a child at Left 20 with Width 100 (Right 120) moves to Left
                        // 380.
                        child.Left = container.ClientSize.Width - child.Right;
                        AnchorStyles a = child.Anchor;
                        bool left = (a & AnchorStyles.Left) != 0, right = (a & AnchorStyles.Right) != 0;
                        // Only an anchor to exactly one horizontal side is swapped. Left|Right
                        // stretching, or no horizontal anchor, means the same thing once mirrored,
                        // so it is kept.
                        if (left != right)
                            child.Anchor = (a & ~(AnchorStyles.Left | AnchorStyles.Right)) | (left ? AnchorStyles.Right : AnchorStyles.Left);
                    }
                }
                container.ResumeLayout();
            }
        }
    }
}
