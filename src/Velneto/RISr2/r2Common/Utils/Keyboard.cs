using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>
    /// Keyboard state: whether a key is down now, and the character a key event types.
    /// The modifier keys come from WinForms; other keys from the system's key state.
    /// </summary>
    public class Keyboard
    {
        public enum VirtualKeyStates
        {
            VK_TAB = 0x09,
            VK_SHIFT = 0x10,
            VK_CONTROL = 0x11,
            VK_LEFT = 0x25,
            VK_RIGHT = 0x27,
            VK_LSHIFT = 0xA0,
            VK_RSHIFT = 0xA1,
        }

        [DllImport("user32.dll")]
        private static extern short GetKeyState(int nVirtKey);

        private static readonly Keyboard mInstance = new Keyboard();

        public static Keyboard getInstance()
        {
            return mInstance;
        }

        public static bool IsKeyPressed(VirtualKeyStates key)
        {
            switch (key)
            {
                case VirtualKeyStates.VK_CONTROL:
                    return (Control.ModifierKeys & Keys.Control) != 0;
                case VirtualKeyStates.VK_SHIFT:
                case VirtualKeyStates.VK_LSHIFT:
                case VirtualKeyStates.VK_RSHIFT:
                    if ((Control.ModifierKeys & Keys.Shift) == 0)
                        return false;
                    return key == VirtualKeyStates.VK_SHIFT || IsDown((int)key, true);
                default:
                    return IsDown((int)key, false);
            }
        }

        public static bool IsKeyPressed(Keys key)
        {
            switch (key & Keys.KeyCode)
            {
                case Keys.ControlKey: return IsKeyPressed(VirtualKeyStates.VK_CONTROL);
                case Keys.ShiftKey: return IsKeyPressed(VirtualKeyStates.VK_SHIFT);
                default: return IsDown((int)(key & Keys.KeyCode), false);
            }
        }

        // Where the system has no key state (no user32), a key counts as down only when unknown is true.
        private static bool IsDown(int virtualKey, bool unknown)
        {
            try
            {
                return (GetKeyState(virtualKey) & 0x8000) != 0;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return unknown;
            }
        }

        /// <summary>The character the key event types (letters follow Shift), or '\0'.</summary>
        public char GetCharFromKeyEventArgs(KeyEventArgs e)
        {
            Keys code = e.KeyCode;
            if (code >= Keys.A && code <= Keys.Z)
            {
                char c = (char)('a' + (code - Keys.A));
                return e.Shift ? char.ToUpperInvariant(c) : c;
            }
            if (code >= Keys.D0 && code <= Keys.D9 && !e.Shift)
                return (char)('0' + (code - Keys.D0));
            if (code >= Keys.NumPad0 && code <= Keys.NumPad9)
                return (char)('0' + (code - Keys.NumPad0));
            if (code == Keys.Space)
                return ' ';
            return '\0';
        }
    }
}
