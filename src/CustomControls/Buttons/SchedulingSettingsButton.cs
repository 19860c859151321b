/*
 * A Button subclass whose constructor adds nothing, so it looks and behaves exactly like a
 * standard Windows Forms button.
 */
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
	/// <summary>
	/// Summary description for SchedulingSettingsButton.
	/// </summary>
    public class SchedulingSettingsButton : Button
    {
        public SchedulingSettingsButton()
		{

		}
    }
}
