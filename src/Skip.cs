/*
 * Marker type; Value holds a shared instance, though the public constructor also allows others.
 */
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
  internal class Skip
  {
    public static Skip Value = new Skip();

    public Skip()
    {
    }
  }

}
