using System.Windows.Forms;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms
{
    /// <summary>The OK and Cancel buttons of a dialog, right-aligned in a panel for its bottom edge.</summary>
    internal static class DialogButtons
    {
        /// <summary>
        /// Makes the panel and sets the form's accept and cancel buttons. An accept button named by
        /// action closes nothing itself: its click handler sets the form's DialogResult.
        /// </summary>
        internal static FlowLayoutPanel OkCancel(Form form, string action = null)
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            Button cancel = new Button { Text = GUIIntercept.ApplyTranslation("&Cancel"), DialogResult = DialogResult.Cancel };
            Button ok = action == null ? new Button { Text = GUIIntercept.ApplyTranslation("&OK"), DialogResult = DialogResult.OK } : new Button { Text = action };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return buttons;
        }
    }
}
