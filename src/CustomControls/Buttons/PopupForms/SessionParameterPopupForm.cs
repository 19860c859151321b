/*
 * Asks for the value of a session parameter: a prompt, a text box and OK/Cancel. Value is the
 * text typed, read after OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms
{
    public class SessionParameterPopupForm : Form
    {
        private readonly TextBox mValue;

        public SessionParameterPopupForm(string title, string text, int height, int width)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Label prompt = new Label() { Text = text, Dock = DockStyle.Top, Height = 30 };
            mValue = new TextBox() { Dock = DockStyle.Top };
            Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel() { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(mValue);
            Controls.Add(prompt);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            // A size of 0 keeps the default.
            ClientSize = new Size(width > 0 ? width : 300, height > 0 ? height : 100);
        }

        /// <summary>
        /// The value typed.
        /// </summary>
        public string Value
        {
            get { return mValue.Text; }
        }
    }
}
