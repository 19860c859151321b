/*
 * Normalizes a shortcut string by splitting it on '+', putting the known modifiers in Ctrl, Alt,
 * Shift order and the key last, so "shift+strg+f5" becomes "Ctrl+Shift+F5".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Velneto.RISr2.Lib.util
{
    /// <summary>Writes shortcut keys one way: "Ctrl+Alt+Shift+Key", whatever spelling and order they came in.</summary>
    public class ShortcutHelper
    {
        private static readonly ShortcutHelper mInstance = new ShortcutHelper();
        private static readonly string[] mModifiers = { "Ctrl", "Alt", "Shift" };

        public static ShortcutHelper getInstance()
        {
            return mInstance;
        }

        public string ConvertToStandardFormat(string shortcut)
        {
            if (string.IsNullOrEmpty(shortcut))
                return string.Empty;
            List<string> mods = new List<string>();
            string key = null;
            // Only the last part that is not a modifier is kept as the key, and a repeated
            // modifier appears once because the output filters the fixed modifier list.
            foreach (string raw in shortcut.Split(new[] { '+' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string part = raw.Trim();
                switch (part.ToUpperInvariant())
                {
                    case "CTRL": case "CONTROL": case "STRG": mods.Add("Ctrl"); break;
                    case "ALT": mods.Add("Alt"); break;
                    case "SHIFT": mods.Add("Shift"); break;
                    // One-character keys are uppercased whole; longer names only get their first
                    // letter uppercased, so "pageDown" becomes "PageDown".
                    default: key = part.Length == 1 ? part.ToUpperInvariant() : char.ToUpperInvariant(part[0]) + part.Substring(1); break;
                }
            }
            IEnumerable<string> parts = mModifiers.Where(mods.Contains);
            if (key != null)
                parts = parts.Concat(new[] { key });
            return string.Join("+", parts);
        }
    }
}
