using System.ComponentModel;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// A placeholder panel on a DataWindow for another window, named by ChildDW (for example a
    /// site's "Site_CoreUserInfoUnderUserInfo"). When the window is created, the child's controls
    /// move into this panel and Merge hands their settings over to the hosting window; without
    /// such a child the panel is hidden.
    /// </summary>
    public class DataWindowChild : Panel
    {
        [DefaultValue("")]
        [Description("Name of the DataWindow whose controls are placed here.")]
        public string ChildDW { get; set; } = "";

        /// <summary>
        /// Copies the field mapping, validation settings and tooltips of the child window's
        /// controls into the providers of the window that hosts this panel.
        /// </summary>
        public void Merge(DataWindow child)
        {
            DataWindow host = ControlHelper.FindParentDataWindow(this);
            if (host == null || child == null || host == child)
                return;
            // by the providers' bags, not the child's controls: the caller moves each control out before it merges
            host.fieldInfoProvider.Merge(child.fieldInfoProvider);
            host.validationiProvider1.Merge(child.validationiProvider1);
            foreach (Control ctr in ControlHelper.GetControls(child))
            {
                string tip = child.toolTip == null ? null : child.toolTip.GetToolTip(ctr);
                if (!string.IsNullOrEmpty(tip) && host.toolTip != null)
                    host.toolTip.SetToolTip(ctr, tip);
            }
        }
    }
}
