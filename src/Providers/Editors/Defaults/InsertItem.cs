/*
 * Lists the named controls of a DataWindow and inserts references to them into txtPreview. Callers
 * set mDataWindow before the form loads, show it as a dialog, and read txtPreview.Text after OK.
 */
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors.Defaults
{
    /// <summary>
    /// Edits a default-value expression: double clicking a control of the DataWindow inserts its
    /// "{c:Name}" reference at the caret of txtPreview.
    /// </summary>
    public class InsertItem : Form
    {
        public DataWindow mDataWindow = null;
        public TextBox txtPreview = new TextBox { Multiline = true, Dock = DockStyle.Top, Height = 80 };
        private readonly ListBox lstControls = new ListBox { Dock = DockStyle.Fill };

        public InsertItem()
        {
            Text = "Insert reference";
            Width = 400;
            Height = 400;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 30, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(lstControls);
            Controls.Add(txtPreview);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            // Setting SelectedText replaces any highlighted text, so a selected reference is
            // swapped for the new one rather than added next to it.
            lstControls.DoubleClick += (s, e) =>
            {
                if (lstControls.SelectedItem != null)
                    txtPreview.SelectedText = "{c:" + lstControls.SelectedItem + "}";
            };
            // The list is filled on Load, so mDataWindow must be set before the form is shown.
            // Without it the list stays empty and only typing is possible.
            Load += (s, e) =>
            {
                if (mDataWindow == null)
                    return;
                foreach (Control c in ControlHelper.GetControls(mDataWindow))
                {
                    // Controls without a name are skipped, since no reference can be written for
                    // them.
                    if (!string.IsNullOrEmpty(c.Name))
                        lstControls.Items.Add(c.Name);
                }
            };
        }
    }
}
