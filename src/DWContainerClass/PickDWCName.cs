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
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            Button cancel = new Button { Text = GUIIntercept.ApplyTranslation("&Cancel"), DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = GUIIntercept.ApplyTranslation("&OK"), DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(txtName);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string DWCName
        {
            get { return txtName.Text; }
            set { txtName.Text = value; }
        }
    }
}
