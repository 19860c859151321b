/*
 * Wraps the ACR code picker control in an OK/Cancel dialog and exposes the anatomy and pathology
 * keys the picker reports. Preselection locates the picker's inner trees by their names, tvAnatomy
 * and tvPathology, and selects nodes by key through ACRAngioForm.Select.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ACRCodesUCMockup;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR
{
    /// <summary>Picks an ACR anatomy code and a pathology code (-1 when none) in the ACR code picker.</summary>
    public class ACRPickerForm : Form
    {
        private readonly ACRCodePicker mPicker = new ACRCodePicker { Dock = DockStyle.Fill };

        public ACRPickerForm()
        {
            Text = GUIIntercept.ApplyTranslation("ACR Codes");
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(600, 420);
            FlowLayoutPanel buttons = DialogButtons.OkCancel(this);
            Controls.Add(mPicker);
            Controls.Add(buttons);
        }

        public decimal ACRAnatomyCodeKey { get { return mPicker.ChoosenACRAnatomyKey; } }
        public decimal ACRPathologyCodeKey { get { return mPicker.ChoosenACRPathologyKey; } }

        /// <summary>Selects the anatomy code, then (once its pathology tree is shown) the pathology code.</summary>
        public void SetSelection(decimal anatomyKey, decimal pathologyKey)
        {
            TreeView anatomy = mPicker.Controls.Find("tvAnatomy", true).OfType<TreeView>().FirstOrDefault();
            TreeView pathology = mPicker.Controls.Find("tvPathology", true).OfType<TreeView>().FirstOrDefault();
            ACRAngioForm.Select(anatomy, anatomyKey);
            // A pathology key of -1 means none, so in that case only the anatomy node is selected.
            // If either tree is not found by name, Select receives null and does nothing.
            if (pathologyKey != decimal.MinusOne)
                ACRAngioForm.Select(pathology, pathologyKey);
        }
    }
}
