// Stand-in for Infragistics.Win.Peek (Infragistics WinForms suite): the peek popup the calendar shows
// as an appointment tooltip: a caption strip over a content control, closed after a delay.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Peek
{
    public enum PeekLocation { Auto, BelowRight, AboveLeft, Bottom, Right }

    public class UltraPeekPopup : Component, System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        private ToolStripDropDown dropDown;
        private Timer hideTimer;

        public UltraPeekPopup() { }
        public UltraPeekPopup(IContainer container) { container?.Add(this); }
        public Control Content { get; set; }
        public string Caption { get; set; }
        public Appearance CaptionAppearance { get; set; } = new Appearance();
        public object CaptionMargin { get; set; }
        public PeekLocation PeekLocation { get; set; }
        public int AutoHideDelay { get; set; }
        public bool UseAppStyling { get; set; }

        public void Show(UIElement element, PeekLocation location)
        {
            Control c = element?.Control;
            if (c == null) return;
            Rectangle r = element.Rect;
            Show(c, new Rectangle(c.PointToScreen(r.Location), r.Size), location);
        }

        public void Show(Control control, PeekLocation location)
        {
            if (control == null) return;
            Show(control, control.RectangleToScreen(control.ClientRectangle), location);
        }

        private void Show(Control owner, Rectangle screenRect, PeekLocation location)
        {
            Close();
            var panel = new Panel { AutoSize = false };
            int y = 0, w = Content?.Width ?? 150;
            if (!string.IsNullOrEmpty(Caption))
            {
                var cap = new Label
                {
                    Text = Caption, AutoSize = false, Width = w, Height = 20, Location = Point.Empty,
                    BackColor = CaptionAppearance.BackColor.IsEmpty ? SystemColors.ActiveCaption : CaptionAppearance.BackColor,
                    ForeColor = CaptionAppearance.ForeColor.IsEmpty ? SystemColors.ActiveCaptionText : CaptionAppearance.ForeColor
                };
                panel.Controls.Add(cap);
                y = cap.Height;
            }
            if (Content != null) { Content.Location = new Point(0, y); panel.Controls.Add(Content); y += Content.Height; }
            panel.Size = new Size(w, Math.Max(y, 1));
            dropDown = new ToolStripDropDown { AutoClose = true, Padding = Padding.Empty };
            dropDown.Items.Add(new ToolStripControlHost(panel) { Margin = Padding.Empty, AutoSize = false, Size = panel.Size });
            Point p;
            switch (location)
            {
                case PeekLocation.AboveLeft: p = new Point(screenRect.Left - panel.Width, screenRect.Top - panel.Height); break;
                case PeekLocation.Right: p = new Point(screenRect.Right, screenRect.Top); break;
                case PeekLocation.Bottom: p = new Point(screenRect.Left, screenRect.Bottom); break;
                default: p = new Point(screenRect.Right, screenRect.Bottom); break;
            }
            // The location is only preferred: without room on the screen the peek goes to the other side of the
            // exclusion rectangle, never over it (over the element it takes the pointer, which closes it, and so on).
            Rectangle screen = Screen.FromRectangle(screenRect).WorkingArea;
            if (p.X < screen.Left || p.X + panel.Width > screen.Right) p.X = p.X < screenRect.Left ? screenRect.Right : screenRect.Left - panel.Width;
            if (p.Y < screen.Top || p.Y + panel.Height > screen.Bottom) p.Y = p.Y < screenRect.Top ? screenRect.Bottom : screenRect.Top - panel.Height;
            // Shown as a plain window: a drop-down's Show makes it Mono's keyboard capture, which Close leaves set, so
            // once the peek is disposed the next click or key of the program fails on it.
            dropDown.Location = p;
            dropDown.Visible = true;
            if (AutoHideDelay > 0 && Content != null)
            {
                hideTimer?.Dispose();
                hideTimer = new Timer { Interval = AutoHideDelay };
                hideTimer.Tick += (s, e) => { if (!dropDown.Bounds.Contains(Control.MousePosition)) Close(); };
                hideTimer.Start();
            }
        }

        public void Close()
        {
            hideTimer?.Stop();
            if (dropDown == null) return;
            // The content belongs to the caller and is shown again later: take it out first.
            if (Content != null) Content.Parent = null;
            dropDown.Close();
            dropDown.Dispose();
            dropDown = null;
        }

        public void Hide() => Close();

        protected override void Dispose(bool disposing)
        {
            if (disposing) { Close(); hideTimer?.Dispose(); }
            base.Dispose(disposing);
        }
    }
}
