/*
 * Edits the validation settings of one field control in a design-time dialog. The host sets
 * mTheControl, mDataWindow and Value before showing the form. On load, the form shows the panel
 * for the control's kind, fills it from the control and the validation provider, and splits Value
 * into the comparison fields. Accept writes the panel back to the control and the provider, then
 * rebuilds Value as seven newline-separated lines in the same order. Cancel leaves Value as it was
 * passed in.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Velneto.RISr2.Lib.util;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using System.Collections;
namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors
{
    public partial class ValidationPopup : Form
    {
        /// <summary>
        /// This is the field whose rules are edited. It must be set before the form loads, because
        /// Load casts and queries it.
        /// </summary>
        public Control mTheControl = null;
        public DataWindow mDataWindow = null;
        /// <summary>
        /// When true, Load moves the required box and every kind panel off-screen and lifts the
        /// comparison group to the top, so only the comparison settings show.
        /// </summary>
        public bool mBlnVisualAlert = false;
        ArrayList mDateTimeControls = new ArrayList();
        ArrayList mAllControls = new ArrayList();
        /// <summary>
        /// Holds seven lines joined by newlines: comparator, option, other value, error message,
        /// min date, max date and the ignore-case flag. For example: "==\n\n{c:txtEmail}\nMust
        /// match\n\n\nTrue".
        /// </summary>
        public string Value = null;
        public ValidationPopup()
        {
            InitializeComponent();
            EventHelper.RegisterEvent(this, "Load", new EventHandler(ValidationPopup_Load));
        }

        void ValidationPopup_Load(object sender, EventArgs e)
        { 
            if (mBlnVisualAlert) {
                chkIsRequired.Location = new Point(-100, -300);
                pnlDateTime.Location = chkIsRequired.Location;
                pnlNumeric.Location = chkIsRequired.Location;
                pnlMasked.Location = chkIsRequired.Location;
                pnlText.Location = chkIsRequired.Location;
                groupBox2.Top = 20;
            }
            string[] vals = null;
            if (Value != null)
            {
                vals = Value.Split('\n');
            }
            // Every other control in the same data window is offered as a comparison target in the
            // form {c:Name}. The edited control is left out, so it cannot be compared with itself.
            foreach (Control c in ControlHelper.GetControls(ControlHelper.FindParentDataWindow(mTheControl)))
            {
                if (c != mTheControl)
                {
                    mAllControls.Add("{c:" + c.Name + "}");
                    if (c is DateTimePicker)
                    {
                        mDateTimeControls.Add("{c:" + c.Name + "}");
                    }
                }
            }
            foreach (string s in mAllControls)
            {
                cbxOtherValueFormula.Items.Add(s);
            }

            if (mTheControl is NumericUpDown)
            {
                pnlNumeric.Visible = true;
                // The dialog's spinners are widened to the full int range first, because assigning
                // a Value outside a NumericUpDown's Minimum and Maximum throws.
                nudRangeFrom.Maximum = int.MaxValue;
                nudRangeFrom.Minimum = int.MinValue;
                nudRangeTo.Maximum = int.MaxValue;
                nudRangeTo.Minimum = int.MinValue;
                this.nudRangeFrom.Value = ((NumericUpDown)this.mTheControl).Minimum;
                this.nudRangeTo.Value = ((NumericUpDown)this.mTheControl).Maximum;
            }
            else if (mTheControl is TextBox)
            {
                pnlText.Visible = true;
                this.cbxRegExpr.DataSource = ValidationiProvider.UniqueRegExs;
                this.cbxRegExprMessages.DataSource = ValidationiProvider.UniqueErrorTexts;
                // The lists offer the provider's known patterns and messages, and Text then shows
                // the control's current ones.
                this.cbxRegExpr.Text = mDataWindow.validationiProvider1.GetValidationRegEx(mTheControl);
                this.cbxRegExprMessages.Text = mDataWindow.validationiProvider1.GetValidationErrorText(mTheControl);
            }
            else if (mTheControl is MaskedTextBox)
            {
                pnlMasked.Visible = true;
                this.cbxMasks.Text = ((MaskedTextBox)mTheControl).Mask;
            }
            else if (mTheControl is DateTimePicker)
            {
                pnlDateTime.Visible = true;
            }
            // This is read for every kind of control, including those with no panel.
            this.chkIsRequired.Checked = mDataWindow.validationiProvider1.GetIsRequired(mTheControl);

            if (vals != null)
            {
                int ix = 0;
                // Each field is filled only if its line exists, so a Value with fewer lines leaves
                // the remaining fields at their defaults. The seventh line must read True or False
                // for bool.Parse.
                if (vals.Length > ix) cbxComparator.Text = vals[ix++];
                if (vals.Length > ix) cbxOption.Text = vals[ix++];
                if (vals.Length > ix) cbxOtherValueFormula.Text = vals[ix++];
                if (vals.Length > ix) txtErrorMsg.Text = vals[ix++];
                if (vals.Length > ix) cbxMinDateFormula.Text = vals[ix++];
                if (vals.Length > ix) cbxMaxDateFormula.Text = vals[ix++];
                if (vals.Length > ix) chkIgnoreCase.Checked = bool.Parse(vals[ix++].ToString());
            }

            // This replaces the shorter hint set at design time with one that also explains the
            // date tokens.
            infoProvider.SetError(cbxMinDateFormula, "Pick a formula from the list or enter a static date in the form yyyy/mm/dd.\n{today_start} is converted to today's date at 00:00:00.\n{today_end} is converted to tomorrow's date at 00:00:00.\n{now} is converted to today's date and current time.");
            infoProvider.SetError(cbxMaxDateFormula, "Pick a formula from the list or enter a static date in the form yyyy/mm/dd.\n{today_start} is converted to today's date at 00:00:00.\n{today_end} is converted to tomorrow's date at 00:00:00.\n{now} is converted to today's date and current time.");
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (mTheControl is NumericUpDown)
            {
                pnlNumeric.Visible = true;
                ((NumericUpDown)this.mTheControl).Minimum = this.nudRangeFrom.Value;
                ((NumericUpDown)this.mTheControl).Maximum = this.nudRangeTo.Value;
            }
            else if (mTheControl is TextBox)
            {
                pnlText.Visible = true;
                this.mDataWindow.validationiProvider1.SetValidationErrorText(this.mTheControl, cbxRegExprMessages.Text);
                this.mDataWindow.validationiProvider1.SetValidationRegEx(this.mTheControl, cbxRegExpr.Text);
            }
            else if (mTheControl is MaskedTextBox)
            {
                pnlMasked.Visible = true;
                ((MaskedTextBox)this.mTheControl).Mask = this.cbxMasks.Text;
            }

            // Value is rebuilt in exactly the order Load splits it, so changing the order on one
            // side alone shifts every later field.
            mDataWindow.validationiProvider1.SetIsRequired(mTheControl, chkIsRequired.Checked);
            Value = cbxComparator.Text + "\n"
                + cbxOption.Text + "\n"
                + cbxOtherValueFormula.Text + "\n"
                + txtErrorMsg.Text + "\n"
                + cbxMinDateFormula.Text + "\n"
                + cbxMaxDateFormula.Text + "\n"
                + chkIgnoreCase.Checked.ToString()
                ;

            this.Close();
        }
    }
}
