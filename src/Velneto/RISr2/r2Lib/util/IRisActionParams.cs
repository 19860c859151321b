using System.Collections.Generic;

namespace Velneto.RISr2.r2Lib.util
{
    /// <summary>A form opened by a RIS action, with the action's parameters (such as RSCName, the rule-set container).</summary>
    public interface IRisActionParams
    {
        Dictionary<string, string> RisActionParams { get; }
    }
}
