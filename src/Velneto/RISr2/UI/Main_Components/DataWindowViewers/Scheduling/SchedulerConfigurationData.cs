/*
 * Loads the scheduler screen-design and design-series datasets on a background delegate so startup
 * is not held up, and keeps them in static fields shared by all callers. LoadConfigData starts the
 * load, and LoadScreenDataThread fetches both XML configuration files, parses them and stores the
 * results through the property setters. Both getters block until that load has finished. While
 * waiting they offer a retry prompt whenever the web-service connection is down. The first getter
 * to see the load complete clears the shared handle, so later reads of either property return the
 * cached datasets at once.
 */
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.DataSetItems.Scheduler;
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling
{
    #region Data
    /// <summary>
    /// Class to hold all of the scheduler configuration data 
    /// </summary>
    public class SchedulerConfigurationData
    {
        /// <summary>
        /// Cached series dataset. It stays null until the background load finishes or a caller
        /// assigns it.
        /// </summary>
        private static ScreenDesignSeries mScreenConficDataSeries = null;
        private static ScreenDesign mScreenConfigData;
        /// <summary>
        /// Together with mLoadThread, a non-null value means a load was started and nobody has
        /// waited for it yet.
        /// </summary>
        private static IAsyncResult mLoadThreadRes = null;
        private static ThreadStart mLoadThread;

        public static ScreenDesignSeries ScreenDataSeries
        {
            get
            {
                // The wait runs only while a load is pending. Otherwise the cached value is
                // returned as it is, which may be null if no load ran or credentials were missing.
                if (mLoadThreadRes != null && mLoadThread != null)
                {
                    // Polls IsCompleted in a loop on the calling thread and checks the connection
                    // on each pass until the background load ends.
                    while (!mLoadThreadRes.IsCompleted)
                    {
                        if (ServiceWse.IsWSConnectionDown())
                        {
                            // Each time the user chooses to retry, the lookup table control is
                            // cleared and requested again. The retry loop ends as soon as the
                            // connection is back up. If the user declines, the outer loop simply
                            // keeps polling.
                            while (ServiceWse.PromptWSIsDown_MustRetry())
                            {
                                RISDataStore.getInstance().clearLookupTableControl();
                                RISDataStore.getInstance().getLookupTableControl();
                                if (ServiceWse.IsWSConnectionDown() == false) break;
                            };
                        }

                    }

                    // Clearing both fields means the wait happens only once, and the ScreenData
                    // getter sees nothing pending either.
                    mLoadThreadRes = null;
                    mLoadThread = null;
                }
                return mScreenConficDataSeries;
            }
            set
            {
                mScreenConficDataSeries = value;
            }
        }

        public static ScreenDesign ScreenData
        {
            get
            {
                // Same wait as in ScreenDataSeries. Whichever getter runs first after the load
                // finishes clears the shared handle for both.
                if (mLoadThreadRes != null && mLoadThread != null)
                {
                    while (!mLoadThreadRes.IsCompleted)
                    {
                        if (ServiceWse.IsWSConnectionDown())
                        {
                            while (ServiceWse.PromptWSIsDown_MustRetry())
                            {
                                RISDataStore.getInstance().clearLookupTableControl();
                                RISDataStore.getInstance().getLookupTableControl();
                                if (ServiceWse.IsWSConnectionDown() == false) break;
                            };
                        }

                    }

                    mLoadThreadRes = null;
                    mLoadThread = null;
                }
                return mScreenConfigData;
            }
            set
            {
                mScreenConfigData = value;
            }
        }

        /// <summary>
        /// This can be called well before the package is going to be used.
        /// The reference to this class will auto-load it.
        /// </summary>
        public static void LoadConfigData()
        {
            // A load starts only while the design data is still null. Once LoadScreenDataThread
            // stores a dataset, later calls do nothing. A second call made before the first load
            // finishes starts another load and replaces the handle.
            if (mScreenConfigData == null)
            {
                mScreenConfigData = null;
                mLoadThread = new ThreadStart(LoadScreenDataThread);
                // BeginInvoke with no callback runs LoadScreenDataThread asynchronously. The
                // returned IAsyncResult is what the getters poll.
                mLoadThreadRes = mLoadThread.BeginInvoke(null, null);
            }
        }

        /// <summary>
        /// Load the config date on another thread so it doesn't hold up
        /// the starting of the program.
        /// </summary>
        private static void LoadScreenDataThread()
        {            
            // Without credentials nothing is fetched, and both cached datasets keep their current
            // values.
            if (RISDataStore.getInstance().Credentials != null)
            {
                UTF8Encoding encoding = new UTF8Encoding();

                // Load the design screen data from the secure document
                String fileXml = null;
                // Any exception from fetching or decoding is swallowed, which leaves fileXml null
                // so the design dataset stays empty.
                try  // the file may not exist if we are using an old image
                {
                    byte[] bytes1 = RISDataStore.getInstance().getConfigurationFile("SchedulerDesignScreenData.xml", -1);
                    fileXml = encoding.GetString(bytes1);
                }
                catch { }

                // Load the design series data from the secure document
                String seriesXml = null;
                try
                {
                    byte[] bytes2 = RISDataStore.getInstance().getConfigurationFile("SchedulerDesignScreenDataSeries.xml", -1);
                    seriesXml = encoding.GetString(bytes2);
                }
                catch { }

                // parse it into object data sets
                ScreenDesign data = new ScreenDesign();
                ScreenDesignSeries series = new ScreenDesignSeries();

                // A missing file yields an empty but non-null dataset rather than null.
                if (fileXml != null)
                {
                    data.ReadXml(new StringReader(fileXml));
                }

                    
                if (seriesXml != null)
                {
                    series.ReadXml(new StringReader(seriesXml));
                }

                // Both are assigned through the setters only after parsing. Storing a non-null
                // design dataset is also what makes later LoadConfigData calls return without
                // reloading.
                ScreenData = data;
                ScreenDataSeries = series;
            }
        }

    }
    #endregion
}
