using System;
using System.Threading;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.Lib.util
{
    /// <summary>Work on a DataWindow's data sets, run by BackgroundThreadAdapter on a background thread.</summary>
    public delegate void BackgroundThreadDelegate(object sender, EventArgs e, DataSetContainer dsc, Form form);

    /// <summary>
    /// Runs data work on a named background thread. CallBackgroundThread starts the work and
    /// hands back a HandleUpdateDataAfterAsync that waits for it to end; an exception of the
    /// work is logged and rethrown there.
    /// </summary>
    public class BackgroundThreadAdapter
    {
        public delegate void HandleUpdateDataAfterAsync();

        private static readonly BackgroundThreadAdapter mInstance = new BackgroundThreadAdapter();
        private static readonly log4net.ILog mLog = LogWriter.LogManager.GetCachedLogger("BackgroundThread");

        public static BackgroundThreadAdapter getInstance()
        {
            return mInstance;
        }

        public HandleUpdateDataAfterAsync CallBackgroundThread(string threadName, DataSetContainer dsc, BackgroundThreadDelegate work, Form form)
        {
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    work(this, EventArgs.Empty, dsc, form);
                }
                catch (Exception ex)
                {
                    mLog.Error("Background thread " + threadName + " failed", ex);
                    failure = ex;
                }
            });
            thread.Name = threadName;
            thread.IsBackground = true;
            thread.Start();
            return () =>
            {
                thread.Join();
                if (failure != null)
                    throw new InvalidOperationException("Background thread " + threadName + " failed.", failure);
            };
        }
    }
}
