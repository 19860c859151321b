using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors.Defaults;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors
{
    /// <summary>
    /// The design-time dialog of a control's default value: its rules ("Default", then each
    /// "Else" condition) in a ConditonalSet, edited in place in a DefaultValuesDS. OK keeps the
    /// edits, Cancel drops them.
    /// </summary>
    public class DefaultValuesPopup : Form
    {
        public DataWindow mDataWindow = null;
        public Control aSourceControl = null;
        private DefaultValuesDS mDefaults = new DefaultValuesDS();
        private string mValue = "";
        private readonly ConditonalSet mSet = new ConditonalSet { Dock = DockStyle.Fill };

        public DefaultValuesPopup()
        {
            Width = 640;
            Height = 480;
            StartPosition = FormStartPosition.CenterParent;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(mSet);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public void setDefaultValues(DefaultValuesDS ds)
        {
            mDefaults = ds ?? new DefaultValuesDS();
            mSet.SetDefaults(mDefaults, mDataWindow);
        }

        public DefaultValuesDS getDefaultValues()
        {
            return mDefaults;
        }

        /// <summary>The property's current display value, given back unchanged by getValue.</summary>
        public void setValue(string value)
        {
            mValue = value ?? "";
        }

        public string getValue()
        {
            return mValue;
        }
    }
}
