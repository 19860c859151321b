/*
 * Draws each grid cell's value as a picture. ToImage turns an Image or a byte array into an image,
 * or null for an empty or unreadable value. The size methods use that image to measure rows, and
 * all three Paint overloads lead to the last one, which fills the cell and draws the picture
 * shrunk to fit. The edit callbacks do nothing because the column is read-only.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid
{
    /// <summary>
    /// A read-only grid column that shows its cell as a picture: the cell holds the image's bytes
    /// (as TypeHelper.ImageToBytes writes them) or an Image.
    /// </summary>
    public class DataGridImageColumn : DataGridColumnStyle
    {
        public DataGridImageColumn()
        {
            ReadOnly = true;
        }

        private static Image ToImage(object value)
        {
            if (value is Image)
                return (Image)value;
            byte[] bytes = value as byte[];
            if (bytes == null || bytes.Length == 0)
                return null;
            try
            {
                // The Bitmap copy is made while the stream is still open, because an image loaded
                // from a stream needs that stream for as long as it lives, and the using block
                // disposes it on return.
                using (MemoryStream stream = new MemoryStream(bytes))
                    return new Bitmap(Image.FromStream(stream));
            }
            catch (ArgumentException)
            {
                // Bytes that are not a readable image are treated the same as no image, so the
                // cell is just filled with its background.
                return null;
            }
        }

        protected override void Abort(int rowNum) { }

        protected override bool Commit(CurrencyManager dataSource, int rowNum) { return true; }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible) { }

        protected override int GetMinimumHeight() { return 16; }

        protected override int GetPreferredHeight(Graphics g, object value)
        {
            Image image = ToImage(value);
            // An empty or unreadable cell still gets the minimum height of 16 pixels.
            return image == null ? GetMinimumHeight() : image.Height;
        }

        protected override Size GetPreferredSize(Graphics g, object value)
        {
            Image image = ToImage(value);
            return image == null ? new Size(Width, GetMinimumHeight()) : image.Size;
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            Paint(g, bounds, source, rowNum, SystemBrushes.Window, SystemBrushes.WindowText, alignToRight);
        }

        /// <summary>Fills the cell and draws the picture scaled into it, keeping its proportions.</summary>
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            g.FillRectangle(backBrush, bounds);
            Image image = ToImage(GetColumnValueAtRow(source, rowNum));
            if (image == null)
                return;
            // The scale only ever shrinks the picture: a 200x100 picture in a 100x80 cell gives
            // min(1, 0.5, 0.8) = 0.5, while a picture smaller than the cell keeps a scale of 1.
            float scale = Math.Min(1f, Math.Min((float)bounds.Width / image.Width, (float)bounds.Height / image.Height));
            int w = (int)(image.Width * scale), h = (int)(image.Height * scale);
            // The picture is centred vertically and placed at the left edge, or at the right edge
            // when alignToRight is set; the 100x50 result above, in an 80-high cell, starts (80 -
            // 50) / 2 = 15 pixels down.
            g.DrawImage(image, bounds.X + (alignToRight ? bounds.Width - w : 0), bounds.Y + (bounds.Height - h) / 2, w, h);
        }
    }
}
