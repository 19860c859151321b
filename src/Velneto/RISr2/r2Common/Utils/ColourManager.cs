/*
 * Holds one shared instance whose two background colours are read from the GUI configuration on
 * every property get; nothing is cached. A setting that is missing or not three integers falls
 * back to the system control colour.
 */
using System.Drawing;

namespace Velneto.RISr2.r2Common.Utils
{
    /// <summary>The theme's background colours (BackColour and BackColour2 settings, "R,G,B"), used as the gradient of DataWindows.</summary>
    public class ColourManager
    {
        private static readonly ColourManager mInstance = new ColourManager();

        public static ColourManager getInstance()
        {
            return mInstance;
        }

        public Color BackColour { get { return Read("BackColour", SystemColors.Control); } }
        public Color BackColour2 { get { return Read("BackColour2", SystemColors.Control); } }

        private static Color Read(string name, Color defaultColour)
        {
            // An unset value is split into one empty part, so it takes the default. int.TryParse
            // accepts surrounding spaces, so "200, 210, 230" gives that colour. Parts outside
            // 0–255 still parse, and then reach Color.FromArgb, which throws ArgumentException.
            string[] rgb = GUIConfiguration.getInstance().getString(name, string.Empty).Split(',');
            int r, g, b;
            if (rgb.Length == 3 && int.TryParse(rgb[0], out r) && int.TryParse(rgb[1], out g) && int.TryParse(rgb[2], out b))
                return Color.FromArgb(r, g, b);
            return defaultColour;
        }
    }
}
