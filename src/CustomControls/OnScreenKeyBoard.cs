/*
 * Moves the window of an on-screen keyboard, which runs as a separate process named
 * OnScreenKeyboard, out of sight. Hide first closes the list of the last selected Combobox. Then,
 * if that process is running, it finds the keyboard window through WindowHider.FindWnd and moves
 * it with the Win32 SetWindowPos call without resizing, reordering or activating it. The Leave,
 * Click and LostFocus handlers each unregister themselves from the sending control through
 * EventHelper before calling Hide, so each registration hides the keyboard once.
 * Application_ThreadExit kills the first running keyboard process. All state is static and shared
 * by every caller.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Velneto.RISr2.Lib.util;
using System.Runtime.InteropServices;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Infragistics.Win.UltraWinGrid;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// The on-screen keyboard class.
    /// </summary>
    public class OnScreenKeyBoard
    {
        /// <summary>
        /// Defines the three keyboard types.
        /// </summary>
        public enum KeyBoardType
        {
            /// <summary>
            /// Normal text on-screen keyboard
            /// </summary>
            Text			= 0,
            /// <summary>
            /// Numeric on-screen keyboard
            /// </summary>
            Numeric			= 1,
            /// <summary>
            /// Numeric Calculator on-screen keyboard
            /// </summary>
            NumericCalc		= 2
        }

        /// <summary>
        /// Determines whether On-Screen-Keyboard Services is running
        /// </summary>
        private static bool blnStarted = false;

  
        /// <summary>
        /// HWND_BOTTOM and the SWP_ values are arguments for SetWindowPos. The uFlags argument
        /// combines SWP_ values with bitwise OR.
        /// </summary>
        public const int HWND_BOTTOM = 1;

        public const UInt32 SWP_NOSIZE = 0x0001;
        public const UInt32 SWP_NOMOVE = 0x0002;
        public const UInt32 SWP_SHOWWINDOW = 0x0040;
        public const UInt32 SWP_NOZORDER = 0x0004;
        public const UInt32 SWP_NOREDRAW = 0x0008;
        public const UInt32 SWP_NOACTIVATE = 0x0010;
        private const UInt32 SWP_FRAMECHANGED = 0x0020;  /* The frame changed: send WM_NCCALCSIZE */
        private const UInt32 SWP_HIDEWINDOW = 0x0080;
        private const UInt32 SWP_NOCOPYBITS = 0x0100;
        public const UInt32 SWP_NOOWNERZORDER = 0x0200;  /* Don't do owner Z ordering */
        private const UInt32 SWP_NOSENDCHANGING = 0x0400;  /* Don't send WM_WINDOWPOSCHANGING */

        /// <summary>
        /// Window handles cross to user32.dll as int. SuppressUnmanagedCodeSecurity skips the
        /// runtime's stack-walk permission check on each call.
        /// </summary>
        [DllImport("user32.dll")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern bool SetWindowPos(int hWnd,	// window handle
                                               int hWndInsertAfter,	// placement-order handle
                                               int X,	// horizontal position
                                               int Y,	// vertical position
                                               int cx,	// width
                                               int cy,	// height
                                               UInt32 uFlags	// window positioning flags
            );

        /// <summary>
        /// OnScreenKeyBoard constructor.
        /// </summary>
        public OnScreenKeyBoard()
        {
            //Does nothing.
        }

        /// <summary>
        /// Returns the running processes named OnScreenKeyboard
        /// </summary>
        public static Process[] Init()
        {
            // GetProcessesByName matches the process name without its .exe extension. It returns
            // an empty array, not null, when no such process runs.
            Process[] processes = Process.GetProcessesByName("OnScreenKeyboard");
            return processes;
        }

        /// <summary>
        /// Looks up the keyboard type configured for the control
        /// </summary>
        /// <param name="ctr"></param>
        /// <param name="kbType"></param>
        public static void SetValue(Control ctr, KeyBoardType kbType)
        {

            // FindParentDataWindow locates the DataWindow that holds the control, and its
            // fieldInfoProvider looks up the keyboard type configured for that field.
            DataWindow a = ControlHelper.FindParentDataWindow(ctr);
            object kbTypeInt = a.fieldInfoProvider.GetOnScreenKeyboardType(ctr);
            KeyBoardType configured;
            Show(ctr, Enum.TryParse(kbTypeInt as string, true, out configured) ? configured : kbType);
        }

        /// <summary>
        /// Starts the keyboard program (setting OnScreenKeyboardPath, beside the program unless a full path) when it is not running, and
        /// moves its window under the control; leaving the control or its form hides it again.
        /// </summary>
        internal static void Show(Control ctr, KeyBoardType kbType)
        {
            lastControlSelected = ctr;
            if (!blnStarted)
            {
                Application.ThreadExit += Application_ThreadExit;
                blnStarted = true;
            }
            if (Init().Length == 0)
            {
                string exe = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, System.Configuration.ConfigurationManager.AppSettings["OnScreenKeyboardPath"] ?? "OnScreenKeyboard.exe");
                try
                {
                    Process.Start(exe, ((int)kbType).ToString()).WaitForInputIdle(5000);
                }
                catch (Exception)
                {
                    // No keyboard program on this machine: the control is used without it.
                    return;
                }
            }
            EventHelper.RegisterEvent(ctr, "LostFocus", new EventHandler(ctr_LostFocus));
            Form parentForm = ctr.FindForm();
            if (parentForm != null)
            {
                EventHelper.RegisterEvent(parentForm, "Leave", new EventHandler(ParentForm_Leave));
                EventHelper.RegisterEvent(parentForm, "Click", new EventHandler(OnScreenKeyBoard_Click));
            }
            mWnd = WindowHider.FindWnd.FindWindowsHandle("OnScreen").ToInt32();
            if (mWnd != 0)
            {
                System.Drawing.Point p = ctr.PointToScreen(new System.Drawing.Point(0, ctr.Height));
                SetWindowPos(mWnd, 0, p.X, p.Y, 0, 0, SWP_NOSIZE | SWP_NOZORDER | SWP_NOACTIVATE | SWP_SHOWWINDOW | SWP_NOOWNERZORDER);
            }
        }

        /// <summary>
        /// Leave event.
        ///    hides the keyboard when the Leave event is triggered.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void ParentForm_Leave(object sender, EventArgs e)
        {
            // A new delegate for the same static method compares equal to the one registered
            // earlier, so it identifies the registration to remove. Removing it before hiding
            // means one registration hides the keyboard only once.
            EventHelper.UnRegisterEvent((Control)sender, "Leave", new EventHandler(ParentForm_Leave));
            Hide();
        }

        /// <summary>
        /// Method used to close OSK if application closes improperly or
        /// behind OSK if it is up.
        /// </summary>
        private static void Application_ThreadExit(object sender, EventArgs e)
        {
            // The keyboard process keeps running while its window is hidden, so on thread exit the
            // process itself is ended. Any exception from Kill, for example when the process has
            // already exited, is swallowed.
            Process[] osk = Process.GetProcessesByName("OnScreenKeyboard");
            if (osk.Length != 0)
            {
                try
                { //The osk is started even if not displayed.. must kill it.
                    osk[0].Kill();
                }
                catch {	//  Ignore.
                }
            }
        }

        /// <summary>
        /// Click event.
        ///     hides the keyboard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnScreenKeyBoard_Click(object sender, EventArgs e)
        {
            // Uses the same self-removing pattern as ParentForm_Leave, but for the Click event.
            EventHelper.UnRegisterEvent((Control)sender, "Click", new EventHandler(OnScreenKeyBoard_Click));
            Hide();
        }

        /// <summary>
        /// LostFocus event.
        ///     hides when the cursor is no longer over control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void ctr_LostFocus(object sender, EventArgs e)
        {
            //	If the keyboard lost focus while is on, hide it.
            EventHelper.UnRegisterEvent((Control)sender, "LostFocus", new EventHandler(ctr_LostFocus));
            Hide();
        }
        /// <summary>
        /// mWnd keeps the keyboard window handle found by the most recent Hide call that found a
        /// running keyboard. When lastControlSelected is a Combobox, Hide closes its drop-down
        /// list.
        /// </summary>
        static int mWnd = 0;
        static Control lastControlSelected = null;
        /// <summary>
        /// hides the on-screen keyboard
        /// </summary>
        internal static void Hide()
        {
            if (lastControlSelected is Combobox)
            {
                ((Combobox)lastControlSelected).CloseList();
            }
            // The window is moved only when a keyboard process exists. When none is running, Hide
            // does nothing beyond closing the Combobox list.
            Process[] osk = Process.GetProcessesByName("OnScreenKeyboard");
            if (osk.Length != 0)
            {
                mWnd = WindowHider.FindWnd.FindWindowsHandle("OnScreen").ToInt32();
                // Places the window at x -100, y -1000, above and left of the primary screen's
                // origin. SWP_NOSIZE makes Windows ignore the zero width and height, SWP_NOZORDER
                // ignores the insert-after handle 0, SWP_NOACTIVATE leaves focus in the
                // application, and SWP_FRAMECHANGED makes Windows recalculate the window frame.
                SetWindowPos(mWnd, 0, -100, -1000, 0, 0, SWP_NOSIZE | SWP_NOZORDER | SWP_NOACTIVATE | SWP_FRAMECHANGED | SWP_NOOWNERZORDER);
            }
        }

    }
}
