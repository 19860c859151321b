/*
 * A fixed tool window with one text box docked at the top and an OK/Cancel button row. Its caption
 * goes through GUIIntercept's translation.
 */
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.DWContainerClass
{
    /// <summary>Asks a developer for the name of the DataWindow container to open (without its prefix).</summary>
    public class PickDWCName : Form
    {
        private readonly TextBox txtName = new TextBox { Dock = DockStyle.Top };

        public PickDWCName()
        {
            Text = GUIIntercept.ApplyTranslation("DataWindow container");
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ClientSize = new Size(300, 60);
            Controls.Add(txtName);
            Controls.Add(CustomControls.Buttons.PopupForms.DialogButtons.OkCancel(this));
        }

        /// <summary>
        /// Reads and writes the text box directly, so a value set before the dialog is shown
        /// becomes its starting text.
        /// </summary>
        public string DWCName
        {
            get { return txtName.Text; }
            set { txtName.Text = value; }
        }
    }
}
