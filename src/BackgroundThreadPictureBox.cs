/*
 * Picture box that draws no background of its own and turns off both double-buffering styles, so
 * whatever lies behind it stays visible.
 */
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
  class BackgroundThreadPictureBox : PictureBox
  {
    public BackgroundThreadPictureBox()
    {
      SetStyle(ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, false);      
    }

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;
        // Adds extended window style bit 0x20 to the parameters used when the window handle is
        // created.
        cp.ExStyle |= 0x20;
        return cp;
      }
    }

    /// <summary>
    /// Left empty so no background fill is drawn under the image.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }
  }


}
