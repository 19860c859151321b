// Stand-in for DrawingControlFinal.DrawingToolControl (the annotation drawing control, held by no file
// of this tree): freehand strokes drawn with the mouse over the control, saved as shapes (a small
// binary list of strokes) or as a PNG image.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace DrawingControlFinal
{
    public class DrawingToolControl : Panel
    {
        private readonly List<List<Point>> strokes = new List<List<Point>>();
        private List<Point> current;

        public DrawingToolControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
        }

        private static readonly Color PenColor = Color.Red;
        public bool DisplayInReportWhenEmpty { get; set; }
        public int ItemCount => strokes.Count;
        public event EventHandler ChangesMade;

        public void Clear() { strokes.Clear(); Invalidate(); }

        /// <summary>The strokes: count, then for each its point count and points (x, y as Int32).</summary>
        public byte[] SerializeShapes()
        {
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms))
            {
                w.Write(strokes.Count);
                foreach (var s in strokes) { w.Write(s.Count); foreach (var p in s) { w.Write(p.X); w.Write(p.Y); } }
                w.Flush();
                return ms.ToArray();
            }
        }

        public void DeserializeShapes(byte[] data)
        {
            strokes.Clear();
            if (data != null && data.Length >= 4)
                using (var r = new BinaryReader(new MemoryStream(data)))
                {
                    int n = r.ReadInt32();
                    for (int i = 0; i < n; i++)
                    {
                        int m = r.ReadInt32();
                        var s = new List<Point>(m);
                        for (int j = 0; j < m; j++) s.Add(new Point(r.ReadInt32(), r.ReadInt32()));
                        strokes.Add(s);
                    }
                }
            Invalidate();
        }

        /// <summary>The control's background image and strokes as a PNG.</summary>
        public byte[] SerializeImage()
        {
            using (var bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(BackColor);
                    if (BackgroundImage != null) g.DrawImage(BackgroundImage, ClientRectangle);
                    Draw(g);
                }
                using (var ms = new MemoryStream()) { bmp.Save(ms, ImageFormat.Png); return ms.ToArray(); }
            }
        }

        private void Draw(Graphics g)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (var pen = new Pen(PenColor, 2))
                foreach (var s in strokes)
                    if (s.Count > 1) g.DrawLines(pen, s.ToArray());
        }

        protected override void OnPaint(PaintEventArgs e) { base.OnPaint(e); Draw(e.Graphics); }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left || !Enabled) return;
            current = new List<Point> { e.Location };
            strokes.Add(current);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (current == null) return;
            current.Add(e.Location);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (current == null) return;
            current = null;
            ChangesMade?.Invoke(this, EventArgs.Empty);
        }
    }
}
