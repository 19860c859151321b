using Velneto.RISr2.Configuration;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>Entry point to the client configuration: one SystemConfiguration per process, read on first use.</summary>
    public static class GUIConfiguration
    {
        private static SystemConfiguration mInstance;
        private static readonly object mLock = new object();

        public static SystemConfiguration getInstance()
        {
            if (mInstance == null)
                lock (mLock)
                    if (mInstance == null)
                        mInstance = new SystemConfiguration();
            return mInstance;
        }
    }
}
