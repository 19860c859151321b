using Velneto.RISr2.Configuration;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>Entry point to the client configuration: one per process, read on first use.</summary>
    public class GUIConfiguration : SystemConfiguration
    {
        private static GUIConfiguration mInstance;
        private static readonly object mLock = new object();

        private GUIConfiguration() { }

        public static GUIConfiguration getInstance()
        {
            if (mInstance == null)
                lock (mLock)
                    if (mInstance == null)
                        mInstance = new GUIConfiguration();
            return mInstance;
        }
    }
}
