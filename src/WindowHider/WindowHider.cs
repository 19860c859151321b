/*
 * Finds an operating-system window handle by exact title and wraps a handle so it can be hidden,
 * shown again or brought to the front through user32 calls. FindWnd walks the Window objects
 * yielded by a Windows collection and returns the first whose title matches. A Window keeps the
 * handle, title and process text it was built with, plus its own visibility flag, which the OS is
 * never asked about. Hiding records whether the window was maximized, and a later show uses that
 * to pick maximized or normal. So a show only restores maximized state after a hide through the
 * same Window object.
 */
using System;
using System.Runtime.InteropServices;

namespace WindowHider
{
	public class FindWnd
	{
		/// <summary>
		/// The argument is compared with each window's Title, not its Process, using ordinal
		/// case-sensitive Equals. The first match wins, and IntPtr.Zero comes back when nothing
		/// matches.
		/// </summary>
		public static IntPtr FindWindowsHandle(string processName)
		{
			Windows wg = new Windows(true, true);
			
			foreach (Window wnd in wg)
			{
				if (wnd.Title.Equals(processName))
				{
					return wnd.hWnd;
				}
			}
			return System.IntPtr.Zero;
		}

        
	}
	// show, hide, move window
	// activate, change window text, get informations
	//
	// functions are only for OS windows
	public class Window
	{
		public IntPtr hWnd { get { return m_hWnd; } }
		public String Title { get { return m_Title; } }
		public String Process { get { return m_Process; } }

		// the following functions need windows messages
		public bool Visible
		{
			// Returns the cached flag, not the real OS state, so a window hidden or shown by other
			// means is not reflected here.
			get { return m_Visible; }
			set
			{
				if (value)
				{
					// Make the window visible if it was hidden
					if (m_WasMax)
					{
						// ShowWindowAsync only posts the request and returns whether it was
						// started; the flag changes only when it reports success.
						if (ShowWindowAsync(m_hWnd, SW_SHOWMAXIMIZED))
							m_Visible = true;
					}
					else 
					{
						if (ShowWindowAsync(m_hWnd, SW_SHOWNORMAL))
							m_Visible = true;
					}
					
				}
				if (!value)
				{
					// Hide the window if it is visible
					m_WasMax = IsZoomed(m_hWnd);
					if (ShowWindowAsync(m_hWnd, SW_HIDE))
						m_Visible = false;
				}
			}
		}
		
		// Activates the window and brings it to the foreground
		public void SimpleActivate( bool includeMaximize )
		{
			// An early return when the window is already in front also skips the maximize, even if
			// includeMaximize is true.
			if ((IntPtr)m_hWnd == GetForegroundWindow())
				return;

			SetForegroundWindow(m_hWnd);

			if( includeMaximize )
			{
				ShowWindowAsync(m_hWnd, SW_SHOWMAXIMIZED);
			}

		}

		// Activates the window and brings the window to the foreground
		// restores the window if it is minimized, otherwise shows it normally
		//
	
		public void Activate()
		{
			if ((IntPtr)m_hWnd == GetForegroundWindow())
				return;
			// The second argument is zero, so only the owning thread ID is returned and the
			// process ID is not requested.
			IntPtr foregroundID = GetWindowThreadProcessId(
				GetForegroundWindow(), IntPtr.Zero);
			IntPtr thisID =
				GetWindowThreadProcessId(m_hWnd, IntPtr.Zero);
			if (foregroundID != thisID) 
			{
				// Windows restricts which threads may change the foreground window; sharing input
				// with the current foreground thread lets the call succeed. The attachment is
				// removed right after so the two threads do not stay linked.
				AttachThreadInput(foregroundID, thisID, 1); 
				SetForegroundWindow(m_hWnd);
				AttachThreadInput(foregroundID, thisID, 0);
			}
			else 
			{
				SetForegroundWindow(m_hWnd);
			}
			// A minimized window is restored; otherwise SW_SHOWNORMAL is used, which also brings a
			// maximized window back to its normal size.
			if(IsIconic(m_hWnd))
			{
				ShowWindowAsync(m_hWnd, SW_RESTORE);
			}
			else
			{
				ShowWindowAsync(m_hWnd, SW_SHOWNORMAL);
			}
		}


		// constants for the window visibility/appearance
		#region SW Constants
		private const Int32 SW_HIDE            = 0;
		private const Int32 SW_SHOWNORMAL      = 1;
		private const Int32 SW_SHOWMINIMIZED   = 2;
		private const Int32 SW_SHOWMAXIMIZED   = 3;
		private const Int32 SW_SHOWNOACTIVATE  = 4;
		private const Int32 SW_RESTORE         = 9;
		private const Int32 SW_SHOWDEFAULT     = 10;
        #endregion


		#region Private Members

		private IntPtr		m_hWnd;
		private string		m_Title;
		private string		m_Process;
		
		/// <summary>
		/// Starts true because nothing is queried at construction; the window is assumed visible.
		/// </summary>
		private bool		m_Visible = true;
		/// <summary>
		/// Only written when hiding, so it stays false until the first hide.
		/// </summary>
		private bool		m_WasMax = false;

		/// <summary>
		/// Sets the visibility of the window (does not change the window style)
		/// </summary>
		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		private static extern bool ShowWindowAsync(IntPtr hWnd, Int32 nCmdShow);

		/// <summary>
		/// Sets the window to the foreground
		/// </summary>
		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		private static extern bool SetForegroundWindow(IntPtr hWnd);	// IntPtr is 32bit or 64bit depending on Windows version

		/// <summary>
		/// Is returns true ist the window is minimized
		/// </summary>
		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		[System.Security.SuppressUnmanagedCodeSecurity]
		private static extern bool IsIconic(IntPtr hWnd);	// IntPtr is 32bit or 64bit depending on Windows version

		/// <summary>
		/// Returns true if the window is maximized
		/// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        [System.Security.SuppressUnmanagedCodeSecurity]
        private static extern bool IsZoomed(IntPtr hWnd);	// IntPtr is 32bit or 64bit depending on Windows version

		/// <summary>
		/// Returns the foreground window of the screen
		/// </summary>
		[DllImport("user32.dll")]
		[System.Security.SuppressUnmanagedCodeSecurity]
		private static extern IntPtr GetForegroundWindow();

		/// <summary>
		/// Returns the thread ID of a window
		/// </summary>
		[DllImport("user32.dll")]
		[System.Security.SuppressUnmanagedCodeSecurity]
		private static extern IntPtr GetWindowThreadProcessId(IntPtr hWnd, IntPtr ProcessId);

		/// <summary>
		/// Attaches or detaches the input processing of thread idAttach to thread idAttachTo
		/// </summary>
		[DllImport("user32.dll")]
		[System.Security.SuppressUnmanagedCodeSecurity]
		private static extern IntPtr AttachThreadInput(IntPtr idAttach, IntPtr idAttachTo, int fAttach);

		#endregion
		///////////////////////////////////////////////
		/// Constructor
		/// 
		public Window(string Title, IntPtr hWnd, string Process)
		{
			// Values are stored as given with no check that the handle is valid or still belongs
			// to the named window.
			m_Title   = Title;
			m_hWnd    = hWnd;
			m_Process = Process;
		}

		/// override ToString
		public override string ToString()
		{
			// Falls back to the process text when the title is empty; a null title would throw
			// here, so callers pass a non-null one.
			if (m_Title.Length > 0)
				return m_Title;
			else
				return m_Process;
		}

	}
}
