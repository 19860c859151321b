using System;

namespace Velneto.RISr2.r2Common.Logging
{
    /// <summary>Performance log of a user action: its name, start, end and duration.</summary>
    public static class RISPerformanceLogManager
    {
        public static void Log(string action, DateTime start, DateTime end)
        {
            Lib.PerformanceLogger.Log("RISActions", action + "\t" + start.ToString("o") + "\t" + end.ToString("o") + "\t" + (end - start).TotalMilliseconds + "\t(ms)");
        }
    }
}
