using Microsoft.Win32;

namespace Velneto.RISr2.r2Lib.util
{
    /// <summary>Reads client settings kept in the registry, under HKEY_CURRENT_USER\Software\Velneto\RISr2\&lt;section&gt;.</summary>
    public static class RegistryUtils
    {
        /// <summary>The named string value of the section, or an empty string when there is none.</summary>
        public static string getConfigStringFromRegistry(string name, string section)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Velneto\RISr2\" + section))
            {
                object value = key == null ? null : key.GetValue(name);
                return value == null ? string.Empty : value.ToString();
            }
        }
    }
}
