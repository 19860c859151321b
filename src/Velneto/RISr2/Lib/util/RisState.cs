using System.Collections.Generic;

namespace Velneto.RISr2.Lib.util
{
    /// <summary>The client's session parameters (name to value), one set per process.</summary>
    public class RisState : Dictionary<string, object>
    {
        private static readonly RisState mInstance = new RisState();

        private RisState() { }

        public static RisState GetInstance()
        {
            return mInstance;
        }
    }
}
