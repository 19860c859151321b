using System.Collections.Generic;

namespace Velneto.RISr2.r2Lib.util
{
    /// <summary>Hands out one lock object per name, so code in different places can lock on the same name.</summary>
    public static class LockObjManager
    {
        private static readonly Dictionary<string, object> mLocks = new Dictionary<string, object>();

        public static object GetLockObject(string name)
        {
            lock (mLocks)
            {
                object o;
                if (!mLocks.TryGetValue(name, out o))
                    mLocks[name] = o = new object();
                return o;
            }
        }
    }
}
