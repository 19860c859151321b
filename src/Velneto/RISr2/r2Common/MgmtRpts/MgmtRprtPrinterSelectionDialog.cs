/*
 * A dialog built in code: a list of installed printer names and a copy counter from 1 to 99. The
 * constructor preselects the user's server printer when it is installed, otherwise the first
 * printer, otherwise nothing. After the dialog closes, the caller reads getSelectedPrinter and
 * getNumCopies. The dialog does not print anything itself.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.r2Common.MgmtRpts
{
    /// <summary>Asks which printer a form or label goes to and how many copies; the user's server printer preference is chosen first.</summary>
    public class MgmtRprtPrinterSelectionDialog : Form
    {
        private readonly ComboBox cboPrinters = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// Because the range starts at 1, getNumCopies never returns zero.
        /// </summary>
        private readonly NumericUpDown numCopies = new NumericUpDown { Minimum = 1, Maximum = 99, Value = 1 };

        public MgmtRprtPrinterSelectionDialog(string reportFile)
        {
            // The title is the translated word followed by the report file's name without folder
            // or extension, for example "Print Labels" for Labels.rpt.
            Text = GUIIntercept.ApplyTranslation("Print") + " " + System.IO.Path.GetFileNameWithoutExtension(reportFile);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(340, 110);
            Label lblPrinter = new Label { Text = GUIIntercept.ApplyTranslation("Printer:"), Bounds = new Rectangle(10, 12, 80, 20) };
            cboPrinters.Bounds = new Rectangle(90, 10, 240, 21);
            Label lblCopies = new Label { Text = GUIIntercept.ApplyTranslation("Copies:"), Bounds = new Rectangle(10, 42, 80, 20) };
            numCopies.Bounds = new Rectangle(90, 40, 60, 20);
            Button ok = new Button { Text = GUIIntercept.ApplyTranslation("&OK"), DialogResult = DialogResult.OK, Bounds = new Rectangle(174, 76, 75, 25) };
            Button cancel = new Button { Text = GUIIntercept.ApplyTranslation("&Cancel"), DialogResult = DialogResult.Cancel, Bounds = new Rectangle(255, 76, 75, 25) };
            Controls.AddRange(new Control[] { lblPrinter, cboPrinters, lblCopies, numCopies, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            // The printer list is read once, when the dialog is constructed.
            foreach (string printer in PrinterSettings.InstalledPrinters)
                cboPrinters.Items.Add(printer);
            string preferred = Utils.UserPreferenceContainer.getInstance().ServerPrinterName;
            // The preference must equal an installed name exactly. A null or uninstalled
            // preference falls back to the first printer, and with no printers nothing is
            // selected.
            cboPrinters.SelectedItem = cboPrinters.Items.Contains(preferred) ? preferred : cboPrinters.Items.Count > 0 ? cboPrinters.Items[0] : null;
        }

        public string getSelectedPrinter()
        {
            // Null when nothing is selected, as happens when no printers are installed.
            return cboPrinters.SelectedItem as string;
        }

        public int getNumCopies()
        {
            // The counter's value is a decimal kept within 1 to 99, so the cast fits an int.
            return (int)numCopies.Value;
        }
    }
}
