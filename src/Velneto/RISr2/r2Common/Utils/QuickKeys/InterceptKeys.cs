using System.Windows.Forms;

namespace Velneto.RISr2.r2Common.Utils.QuickKeys
{
    /// <summary>
    /// Application-wide key interception: once InitHook has run, every key pressed in any window
    /// of the application raises GlobalKeyPress (with the modifiers held) before the window sees it.
    /// </summary>
    public static class InterceptKeys
    {
        private const int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104;
        private static Filter mFilter;

        public static event KeyEventHandler GlobalKeyPress;

        public static void InitHook()
        {
            if (mFilter != null)
                return;
            mFilter = new Filter();
            Application.AddMessageFilter(mFilter);
        }

        private class Filter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                if ((m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN) && GlobalKeyPress != null)
                {
                    KeyEventArgs e = new KeyEventArgs((Keys)(m.WParam.ToInt64() & 0xFFFF) | Control.ModifierKeys);
                    GlobalKeyPress(null, e);
                    return e.Handled;
                }
                return false;
            }
        }
    }
}
