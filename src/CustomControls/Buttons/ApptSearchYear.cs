/*
 * A plain Windows Forms button subclass that adds no behaviour.
 */
namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    public class ApptSearchYear: System.Windows.Forms.Button
    {
        public ApptSearchYear()
            : base()
        {
        }
    }
}
