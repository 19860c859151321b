using System;
using System.Diagnostics;
using System.Windows.Forms;
using log4net;
using Velneto.RISr2.r2Common.Controls;

namespace Velneto.RISr2.r2Lib.util
{
    /// <summary>
    /// Developer diagnostics. Lines go to the debug output and the "VSDebug" log; errors are also
    /// shown in a dialog, but only to a developer (a debugger is attached) or, for the
    /// "...OrTestInRis" form, while a DataWindow is being tested in the RIS.
    /// </summary>
    public static class VSDebug
    {
        private static readonly ILog mLog = Lib.LogWriter.LogManager.GetCachedLogger("VSDebug");

        public static bool UsingTestInRIS { get; set; }

        public static string DisplayTestInRISCaption { get; set; } = "Test in RIS";

        public static void WriteLine(string message)
        {
            Debug.WriteLine(message);
            mLog.Debug(message);
        }

        public static void DisplayErrorToVSDeveloper(string message, Exception ex)
        {
            Log(message, ex);
            if (Debugger.IsAttached)
                MessageBoxCS.Show(Format(message, ex), "Developer", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void DisplayErrorToVSDeveloperOrTestInRis(string message, Exception ex)
        {
            Log(message, ex);
            if (Debugger.IsAttached || UsingTestInRIS)
                MessageBoxCS.Show(Format(message, ex), DisplayTestInRISCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private static void Log(string message, Exception ex)
        {
            Debug.WriteLine(Format(message, ex));
            mLog.Error(message, ex);
        }

        private static string Format(string message, Exception ex)
        {
            return ex == null ? message : message + Environment.NewLine + ex;
        }
    }
}
