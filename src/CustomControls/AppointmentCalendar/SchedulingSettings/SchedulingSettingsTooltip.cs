using System.Windows.Forms;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.SchedulingSettings
{
    /// <summary>
    /// Content of the scheduling settings button's hover popup: the scheduling group, the protocoling organization
    /// and whether the room filter is on.
    /// </summary>
    public class SchedulingSettingsTooltip : UserControl
    {
        private readonly Label lblState = new Label { AutoSize = true, Padding = new Padding(6) };

        public SchedulingSettingsState State { get; set; }

        public SchedulingSettingsTooltip()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(lblState);
        }

        public void ReloadData()
        {
            if (State == null)
                return;
            Label previous = State.SchedulingStateLabel;
            State.SchedulingStateLabel = lblState;
            State.SetSchedulingStateLabel();
            State.SchedulingStateLabel = previous;
            if (State.FilterExists)
                lblState.Text += "\n" + GUIIntercept.ApplyTranslation("A modality filter is applied.");
        }
    }
}
