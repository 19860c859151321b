using Velneto.RISr2.r2Common.Controls.SearchTreeView;
using Infragistics.Win.UltraWinTree;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    /// <summary>
    /// Used to decorate the OrgStructureTreeView with a tooltip when a node is not compatiable with
    /// the selected modality list.
    /// </summary>
    public class MyUltraToolTipsProvider : IExternamToolTipsProvider
    {
        private SchedulingSettingsForm settingsForm;
        public MyUltraToolTipsProvider(SchedulingSettingsForm form)
        {
            this.settingsForm = form;
        }
        public string GetTooltipForNode(UltraTreeNode node)
        {
            // The warning is keyed to the node's background colour, so nodes must be painted with
            // exactly the form's WarningColor. A null node gets no tooltip.
            if (node != null && node.Override.NodeAppearance.BackColor == this.settingsForm.WarningColor)
            {
                return "One or more of the selected studies cannot be scheduled in this organization structure";
            }
            // An empty string means no tooltip is shown for this node.
            return string.Empty;
        }
    }
}
