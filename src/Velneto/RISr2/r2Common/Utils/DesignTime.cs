using System.ComponentModel;
using System.Diagnostics;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>Tells whether the code runs inside the forms designer, where data access is skipped.</summary>
    public static class DesignTime
    {
        private static readonly bool mCheck = LicenseManager.UsageMode == LicenseUsageMode.Designtime
            || Process.GetCurrentProcess().ProcessName.ToLowerInvariant() == "devenv";

        public static bool Check { get { return mCheck || LicenseManager.UsageMode == LicenseUsageMode.Designtime; } }
    }
}
