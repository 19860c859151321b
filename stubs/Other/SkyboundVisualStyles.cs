// Stand-in for Skybound.VisualStyles' theme painting (ThemePaint.Draw of a theme class part and
// state): plain WinForms drawing of the part's background and edge, no theme engine.
using System.Drawing;
using System.Windows.Forms;

namespace Skybound.VisualStyles
{
    public static class ThemeClasses
    {
        public const string Tab = "TAB";
    }

    public static class ThemePaint
    {
        /// <summary>Paints part of a theme class in a state (1 normal, 2 hot, 3 selected) into bounds, clipped to clip.</summary>
        public static void Draw(Graphics g, Control control, string themeClass, int part, int state, Rectangle bounds, Rectangle clip)
        {
            Region old = g.Clip;
            g.SetClip(clip);
            Color back = state == 3 ? SystemColors.Window : state == 2 ? SystemColors.ControlLightLight : SystemColors.Control;
            using (Brush b = new SolidBrush(back))
                g.FillRectangle(b, bounds);
            ControlPaint.DrawBorder(g, bounds, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            g.Clip = old;
        }
    }
}
