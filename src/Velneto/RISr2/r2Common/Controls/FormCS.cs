using System;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.r2Common.Controls
{
    /// <summary>Base form of the product's dialogs: when it loads, its captions are translated and it is mirrored for a right-to-left user.</summary>
    public class FormCS : Form
    {
        protected override void OnLoad(EventArgs e)
        {
            GUIIntercept.BeforeGUIObjectDisplayed(this);
            Translate(Controls);
            base.OnLoad(e);
        }

        private static void Translate(Control.ControlCollection controls)
        {
            foreach (Control c in controls)
            {
                GUIIntercept.BeforeGUIObjectDisplayed(c);
                Translate(c.Controls);
            }
        }
    }
}
