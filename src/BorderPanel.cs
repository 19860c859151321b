/*
 * Panel that paints a one-pixel rectangle around its edge in a settable colour. The colour starts
 * transparent, so no border shows until BorderColor is set.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
  class BorderPanel : Panel
  {
    private Color colorBorder = Color.Transparent;

    public BorderPanel()
    {
      SetStyle(ControlStyles.UserPaint, true);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      using (SolidBrush brush = new SolidBrush(colorBorder))
      using (Pen pen = new Pen(brush, 1))
      {
        // One is taken off width and height because DrawRectangle covers one pixel more than its
        // size, which would put the right and bottom edges outside the control.
        e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
      }
    }

    public Color BorderColor
    {
      get { return colorBorder; }
      set { colorBorder = value; }
    }
  }
}
