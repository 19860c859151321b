using System.Linq;
using System.Windows.Forms;

namespace Velneto.RISr2.r2Common.ControlIntercept
{
    /// <summary>A form that hosts popup user controls; DoClose closes it once every IPopupUserControl on it accepts closing.</summary>
    public class PopupForm : Form
    {
        public void DoClose()
        {
            if (Controls.OfType<IPopupUserControl>().All(p => p.AcceptPopupClosing()))
                Close();
        }
    }
}
