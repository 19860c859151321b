using System.Drawing;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors.Defaults
{
    /// <summary>
    /// The list of ConditionPanels of one default value, one panel per DEFAULT_VALUE row in key
    /// order ("Default", then each "Else"). The panels sit in pnlConditions; FixSize grows the set
    /// to their total height after a panel is added, removed or resized.
    /// </summary>
    public class ConditonalSet : UserControl
    {
        public readonly FlowLayoutPanel pnlConditions = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, Dock = DockStyle.Fill };

        public ConditonalSet()
        {
            AutoScroll = true;
            Controls.Add(pnlConditions);
        }

        /// <summary>
        /// Shows one panel per row of defaults (one empty "Default" panel when there is none).
        /// </summary>
        public void SetDefaults(DefaultValuesDS defaults, DataWindow dataWindow)
        {
            pnlConditions.Controls.Clear();
            int count = System.Math.Max(1, defaults.DEFAULT_VALUE.Select().Length);
            for (int i = 0; i < count; i++)
                pnlConditions.Controls.Add(new ConditionPanel { Defaults = defaults, mDataWindow = dataWindow, Width = Width - 25 });
            foreach (ConditionPanel panel in pnlConditions.Controls)
                panel.RefreshData();
            FixSize();
        }

        public void FixSize()
        {
            int height = 0;
            foreach (Control c in pnlConditions.Controls)
                height += c.Height + c.Margin.Vertical;
            pnlConditions.Dock = DockStyle.None;
            pnlConditions.Size = new Size(ClientSize.Width, height);
            AutoScrollMinSize = new Size(0, height);
        }
    }
}
