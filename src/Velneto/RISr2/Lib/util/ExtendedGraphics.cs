/*
 * Wraps a Graphics and outlines a rectangle with rounded corners by building a GraphicsPath of
 * four corner arcs and drawing it with the caller's pen.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Velneto.RISr2.Lib.util
{
    /// <summary>Draws shapes that Graphics lacks, such as rectangles with rounded corners.</summary>
    public class ExtendedGraphics
    {
        private readonly Graphics mGraphics;

        public ExtendedGraphics(Graphics graphics)
        {
            mGraphics = graphics;
        }

        public Graphics Graphics { get { return mGraphics; } }

        /// <summary>A rectangle whose corners are arcs of the given radius.</summary>
        public void DrawRoundRectangle(Pen pen, float x, float y, float width, float height, float radius)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                float d = radius * 2;
                // A diameter of zero or less, or wider or taller than the box, falls back to a
                // plain rectangle; radius 10 on a 15-wide box gives d = 20 > 15.
                if (d <= 0 || d > width || d > height)
                    path.AddRectangle(new RectangleF(x, y, width, height));
                else
                {
                    // Arcs go clockwise from the top-left corner at 180 degrees, each sweeping 90,
                    // and the path joins them with straight edges.
                    path.AddArc(x, y, d, d, 180, 90);
                    path.AddArc(x + width - d, y, d, d, 270, 90);
                    path.AddArc(x + width - d, y + height - d, d, d, 0, 90);
                    path.AddArc(x, y + height - d, d, d, 90, 90);
                    path.CloseFigure();
                }
                mGraphics.DrawPath(pen, path);
            }
        }
    }
}
