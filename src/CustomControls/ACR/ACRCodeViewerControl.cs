using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR
{
    /// <summary>Shows the ACR codes tagged on a procedure step (read only: the DataWindow does not write it back).</summary>
    public class ACRCodeViewerControl : UserControl
    {
    }
}
