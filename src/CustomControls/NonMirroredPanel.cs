/*
 * A plain WinForms panel with no members of its own, tagged with INotMirrorable.
 */
using System.Windows.Forms;
using Velneto.RISr2.r2Common.Utils;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
   public class NonMirroredPanel : Panel , INotMirrorable
    {
    }
}
