using System;
using System.Linq;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>The rule sets configured to run on a UI trigger of a container: the setting "RuleSets.container.trigger", a comma list of rule-set names.</summary>
    public static class RuleSetConfiguration
    {
        public static string[] GetRuleSetNamesForEvent(string containerName, string triggerName)
        {
            return GUIConfiguration.getInstance().getString("RuleSets." + containerName + "." + triggerName, string.Empty)
                .Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
        }
    }
}
