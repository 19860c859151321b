// Stand-in for a document scanner device (the scanner driver the scanning controller talks to). It scans the
// page laid on it (Page), cut to the area asked for; with no page it returns nothing, as a cancelled scan does.
using System.Collections.Generic;
using System.Drawing;

namespace Scanner
{
    public class ScannerDevice
    {
        /// <summary>The devices attached to this machine.</summary>
        public static List<ScannerDevice> Attached { get; } = new List<ScannerDevice> { new ScannerDevice("Scanner 1") };

        public ScannerDevice(string name) { Name = name; }

        public string Name { get; }

        /// <summary>The page lying on the scanner; null when there is none.</summary>
        public Bitmap Page { get; set; }

        /// <summary>Scans area (in inches from the page's top left; empty for the whole page) and takes the page off the glass.</summary>
        public Bitmap Acquire(RectangleF area)
        {
            if (Page == null)
                return null;
            Rectangle page = new Rectangle(Point.Empty, Page.Size);
            float dx = Page.HorizontalResolution > 0 ? Page.HorizontalResolution : 96, dy = Page.VerticalResolution > 0 ? Page.VerticalResolution : 96;
            Rectangle r = area.IsEmpty ? page : Rectangle.Intersect(Rectangle.Round(new RectangleF(area.X * dx, area.Y * dy, area.Width * dx, area.Height * dy)), page);
            Bitmap scan = Page.Clone(r, Page.PixelFormat);
            Page = null;
            return scan;
        }

        public override string ToString() => Name;
    }
}
