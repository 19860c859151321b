using System.Collections.Generic;
using System.Diagnostics;
using log4net;

namespace r2lib
{
    /// <summary>
    /// Timing checkpoints: each Mark(name) logs, at debug level, the milliseconds since the
    /// previous mark of the same name.
    /// </summary>
    public static class TimeDiffHelper
    {
        private static readonly ILog mLog = Velneto.RISr2.Lib.LogWriter.LogManager.GetCachedLogger("TimeDiff");
        private static readonly Dictionary<string, Stopwatch> mWatches = new Dictionary<string, Stopwatch>();

        public static void Mark(string name)
        {
            if (!mLog.IsDebugEnabled)
                return;
            lock (mWatches)
            {
                Stopwatch sw;
                if (mWatches.TryGetValue(name ?? "", out sw))
                    mLog.Debug(name + "\t" + sw.ElapsedMilliseconds + "\t(ms)");
                else
                    mWatches[name ?? ""] = sw = new Stopwatch();
                sw.Restart();
            }
        }
    }
}
