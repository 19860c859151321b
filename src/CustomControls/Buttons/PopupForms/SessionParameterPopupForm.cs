using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms
{
    /// <summary>Asks the user for the value of a session parameter: a prompt, a text box and OK/Cancel. A height or width of 0 keeps the form's own size.</summary>
    public class SessionParameterPopupForm : Form
    {
        private readonly TextBox txtValue = new TextBox();

        public SessionParameterPopupForm(string title, string textToDisplay, int height, int width)
        {
            Text = GUIIntercept.ApplyTranslation(title);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(width > 0 ? width : 320, height > 0 ? height : 110);
            Label prompt = new Label { Text = GUIIntercept.ApplyTranslation(textToDisplay), Dock = DockStyle.Top, Height = 30, Padding = new Padding(6) };
            txtValue.Dock = DockStyle.Top;
            Controls.Add(txtValue);
            Controls.Add(prompt);
            Controls.Add(DialogButtons.OkCancel(this));
        }

        /// <summary>The value typed in.</summary>
        public string Value { get { return txtValue.Text; } }
    }
}
