using System;
using System.Collections.Concurrent;
using log4net;

namespace Velneto.RISr2.Lib.LogWriter
{
    /// <summary>
    /// The product's log writer over log4net: one cached ILog per category name, and shorthand
    /// Info/Error writes to a category.
    /// </summary>
    public static class LogManager
    {
        private static readonly ConcurrentDictionary<string, ILog> mLoggers = new ConcurrentDictionary<string, ILog>();

        public static ILog GetCachedLogger(string name)
        {
            return mLoggers.GetOrAdd(name, n => log4net.LogManager.GetLogger(typeof(LogManager).Assembly, n));
        }

        public static void Info(string category, string message)
        {
            GetCachedLogger(category).Info(message);
        }

        public static void Error(string category, string message, Exception ex)
        {
            GetCachedLogger(category).Error(message, ex);
        }
    }
}
