using log4net;

namespace Velneto.RISr2.Lib
{
    /// <summary>Timing log lines by category, written at debug level to the "GUIPerformance" logger.</summary>
    public static class PerformanceLogger
    {
        public static readonly ILog GUIPerformanceLogger = LogWriter.LogManager.GetCachedLogger("GUIPerformance");

        public static void Log(string category, string message)
        {
            if (GUIPerformanceLogger.IsDebugEnabled)
                GUIPerformanceLogger.Debug(category + "\t" + message);
        }
    }
}
