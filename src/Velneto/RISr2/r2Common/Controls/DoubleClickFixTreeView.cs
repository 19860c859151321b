using System.Windows.Forms;

namespace Velneto.RISr2.r2Common.Controls
{
    /// <summary>
    /// A TreeView with check boxes whose double-click on a check box does not flip the box a second
    /// time without an AfterCheck (the native control's double-click fault): the double-click is
    /// taken as a plain click.
    /// </summary>
    public class DoubleClickFixTreeView : TreeView
    {
        private const int WM_LBUTTONDBLCLK = 0x0203, WM_LBUTTONDOWN = 0x0201;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDBLCLK && CheckBoxes)
                m.Msg = WM_LBUTTONDOWN;
            base.WndProc(ref m);
        }
    }
}
