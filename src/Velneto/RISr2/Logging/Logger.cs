using System;
using log4net;

namespace Velneto.RISr2.Logging
{
    /// <summary>
    /// Application log keyed by numeric message id: each entry is written to the "RIS" log4net
    /// logger as "[id] info". An exception is logged at error level with its stack trace.
    /// </summary>
    public static class Logger
    {
        private static readonly ILog mLog = Lib.LogWriter.LogManager.GetCachedLogger("RIS");

        public static void Log(decimal messageId)
        {
            Log(messageId, null);
        }

        public static void Log(decimal messageId, object info)
        {
            Exception ex = info as Exception;
            if (ex != null)
                mLog.Error("[" + messageId + "] " + ex.Message, ex);
            else
                mLog.Info("[" + messageId + "]" + (info == null ? "" : " " + info));
        }
    }
}
