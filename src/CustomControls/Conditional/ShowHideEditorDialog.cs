using System;
using System.Drawing;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Conditional
{
    /// <summary>Design-time dialog that edits the show and hide value lists of a ShowCondition mapped to DataSet.DataTable.DataField.</summary>
    public class ShowHideEditorDialog : Form
    {
        private readonly TextBox txtShow = new TextBox();
        private readonly TextBox txtHide = new TextBox();
        private readonly Label lblField = new Label();
        private ShowCondition mShowCondition;

        public string DataSet { get; set; }
        public string DataTable { get; set; }
        public string DataField { get; set; }

        public ShowCondition showCondition
        {
            get { return mShowCondition; }
            set
            {
                mShowCondition = value;
                txtShow.Text = value == null ? "" : value.ShowValues;
                txtHide.Text = value == null ? "" : value.HideValues;
            }
        }

        public ShowHideEditorDialog()
        {
            Text = GUIIntercept.ApplyTranslation("Show / Hide Values");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 150);
            MinimizeBox = MaximizeBox = false;
            lblField.SetBounds(10, 10, 360, 20);
            Label lblShow = new Label { Text = GUIIntercept.ApplyTranslation("Show values:") };
            lblShow.SetBounds(10, 40, 90, 20);
            txtShow.SetBounds(100, 38, 270, 20);
            Label lblHide = new Label { Text = GUIIntercept.ApplyTranslation("Hide values:") };
            lblHide.SetBounds(10, 70, 90, 20);
            txtHide.SetBounds(100, 68, 270, 20);
            Button ok = new Button { Text = GUIIntercept.ApplyTranslation("&OK"), DialogResult = DialogResult.OK };
            ok.SetBounds(214, 110, 75, 25);
            Button cancel = new Button { Text = GUIIntercept.ApplyTranslation("&Cancel"), DialogResult = DialogResult.Cancel };
            cancel.SetBounds(295, 110, 75, 25);
            Controls.AddRange(new Control[] { lblField, lblShow, txtShow, lblHide, txtHide, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            ok.Click += (s, e) =>
            {
                if (mShowCondition == null)
                    return;
                mShowCondition.ShowValues = txtShow.Text.Length == 0 ? null : txtShow.Text;
                mShowCondition.HideValues = txtHide.Text.Length == 0 ? null : txtHide.Text;
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            lblField.Text = DataSet + "." + DataTable + "." + DataField;
            base.OnLoad(e);
        }
    }
}
