/*
 * Covers a control with a docked "Loading..." label, translated and filling the control, and later
 * removes and disposes it. mScreens maps each control to its single screen. A second hide on the
 * same control before removal does nothing, and a removal without an earlier hide does nothing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>Covers a control with a "Loading..." screen while its content is being built, and takes it away again.</summary>
    public static class GuiHelper
    {
        private static readonly Dictionary<Control, Label> mScreens = new Dictionary<Control, Label>();

        public static void HideWithLoadingScreen(Control ctrl)
        {
            if (ctrl == null || mScreens.ContainsKey(ctrl))
                return;
            Label screen = new Label
            {
                Text = GUIIntercept.ApplyTranslation("Loading..."),
                TextAlign = ContentAlignment.MiddleCenter,
                BackColor = SystemColors.Control,
                Dock = DockStyle.Fill,
            };
            mScreens[ctrl] = screen;
            ctrl.Controls.Add(screen);
            // BringToFront puts the label above the existing children so it hides them. Refresh
            // paints it now, before any work that follows on this thread, rather than at the next
            // paint message.
            screen.BringToFront();
            screen.Refresh();
        }

        public static void RemoveLoadingScreen(Control ctrl)
        {
            Label screen;
            if (ctrl == null || !mScreens.TryGetValue(ctrl, out screen))
                return;
            // The map entry is dropped first so that a later hide on the same control can add a
            // fresh screen. Disposing the label then frees its window handle.
            mScreens.Remove(ctrl);
            ctrl.Controls.Remove(screen);
            screen.Dispose();
        }
    }
}
