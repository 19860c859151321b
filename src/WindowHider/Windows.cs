/*
 * The top-level windows of the desktop, as Window objects (handle, title, process), optionally
 * only the visible ones and only those with a title. Enumerated through user32 EnumWindows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace WindowHider
{
	public class Windows : IEnumerable
	{
		private readonly List<Window> mWindows = new List<Window>();

		/// <summary>
		/// EnumWindows calls the lambda synchronously for each top-level window before it returns,
		/// so the list is complete when the constructor ends and is a snapshot: windows opened or
		/// closed later are not seen.
		/// </summary>
		public Windows(bool visibleOnly, bool titledOnly)
		{
			EnumWindows((hWnd, lParam) =>
			{
				if (visibleOnly && !IsWindowVisible(hWnd))
					return true;
				StringBuilder title = new StringBuilder(256);
				// GetWindowText copies at most Capacity minus one characters plus a terminator, so
				// longer titles are cut to 255 characters.
				GetWindowText(hWnd, title, title.Capacity);
				if (titledOnly && title.Length == 0)
					return true;
				uint pid;
				GetWindowThreadProcessId(hWnd, out pid);
				string process = "";
				// A process that exits between enumeration and lookup makes GetProcessById throw
				// ArgumentException; the window is then kept with an empty process name.
				try { process = Process.GetProcessById((int)pid).ProcessName; }
				catch (ArgumentException) { }
				mWindows.Add(new Window(title.ToString(), hWnd, process));
				// Returning true asks EnumWindows to go on to the next window.
				return true;
			}, IntPtr.Zero);
		}

		public IEnumerator GetEnumerator()
		{
			return mWindows.GetEnumerator();
		}

		private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

		[DllImport("user32.dll")]
		private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);
		[DllImport("user32.dll")]
		private static extern bool IsWindowVisible(IntPtr hWnd);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);
		[DllImport("user32.dll")]
		private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);
	}
}
