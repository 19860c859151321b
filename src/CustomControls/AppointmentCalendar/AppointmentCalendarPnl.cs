/*
 * A Panel subclass that shows the schedule background image from the project resources, stretched
 * to fill it, and exposes two designer-editable panel names defaulting to
 * "pnlStudiesToBeScheduled" and "pnlScheduleSummary". No code in this class reads those names.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    /// <summary>
    /// Panel that holds the scheduling panels and shows the schedule background image stretched behind them.
    /// </summary>
    public class AppointmentCalendarPnl : Panel
    {
        private string mStudiesToBeScheduledPanelName = "pnlStudiesToBeScheduled";
        private string mScheduleSummaryPanelName = "pnlScheduleSummary";

        /// <summary>
        /// Browsable(true) lists the property in the designer's property grid, so each form can set
        /// its own name.
        /// </summary>
        [Browsable(true)]
        public string StudiesToBeScheduledPanelName
        {
            get { return mStudiesToBeScheduledPanelName; }
            set { mStudiesToBeScheduledPanelName = value; }
        }

        [Browsable(true)]
        public string ScheduleSummaryPanelName
        {
            get { return mScheduleSummaryPanelName; }
            set { mScheduleSummaryPanelName = value; }
        }

        public AppointmentCalendarPnl()
        {
            // With Stretch layout the image is scaled to the panel's full size rather than tiled.
            BackgroundImage = Properties.Resources.schedule_background;
            BackgroundImageLayout = ImageLayout.Stretch;
        }
    }
}
