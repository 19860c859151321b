// Stand-in for CefSharp.WinForms (the Chromium browser control; native Chromium can't run here): a plain
// control that keeps the address it is asked to load and shows it as text. No page is rendered.
using System.Drawing;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control
    {
        public ChromiumWebBrowser(string address) { Address = address; BackColor = Color.White; }
        public string Address { get; private set; }
        public void Load(string address) { Address = address; Invalidate(); }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Address ?? "", Font, ClientRectangle, Color.Gray, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }
}

namespace CefSharp { internal static class NamespaceMarker { } }
