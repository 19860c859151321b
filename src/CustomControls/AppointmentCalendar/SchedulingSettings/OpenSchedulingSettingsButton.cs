/*
 * Makes a cog-image button that, on hover, shows a peek popup summarising the scheduling settings
 * state held by its parent form. The state is fetched again on every hover, and no popup appears
 * when the form supplies none. Clicking closes the popup, and two public methods switch the image
 * between the plain cog and a green filter variant.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.Peek;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.SchedulingSettings
{
    public class OpenSchedulingSettingsButton : Button
    {
        private UltraPeekPopup ultraPeekPopup1;
        private SchedulingSettingsTooltip schedulingSettingsTooltip;

        /// <summary>
        /// Creates the tooltip content and the popup once and wires hover and click; the button
        /// starts with the plain cog image.
        /// </summary>
        public OpenSchedulingSettingsButton()
        {
            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug(@"OpenSchedulingSettingsButton c'tor");
            // setup tooltip custom control
            schedulingSettingsTooltip = new SchedulingSettingsTooltip();
            ultraPeekPopup1 = new PeekPopupControl(this );
            ultraPeekPopup1.Content = schedulingSettingsTooltip;
            this.MouseEnter += new System.EventHandler(this.OpenSchedulingSettingsButton_MouseEnter);
            this.Click += new EventHandler(this.OpenSchedulingSettingsButton_Click);
            this.Image = Properties.Resources.Cog_16;
        }
        public void SetFilterImage()
        {
            this.Image = Properties.Resources.Cog_16_green_filter;
        }

        public void SetCogImage()
        {
            this.Image = Properties.Resources.Cog_16;
        }

        void OpenSchedulingSettingsButton_Click(object sender, EventArgs e)
        {
            this.ultraPeekPopup1.Close();
        }

        /// <summary>
        /// Reads the state only when the parent form implements ISchedulingSettingsStateContainer;
        /// otherwise the last assigned state is kept.
        /// </summary>
        void OpenSchedulingSettingsButton_MouseEnter(object sender, EventArgs e)
        {
            if (SchedulingSettingsForm.logger.IsDebugEnabled) SchedulingSettingsForm.logger.Debug(@"OpenSchedulingSettingsButton_MouseEnter");

            Control parent = ControlHelper.FindParentForm(this);
            if (parent is ISchedulingSettingsStateContainer)
            {
                schedulingSettingsTooltip.State = (parent as ISchedulingSettingsStateContainer).SchedulingSettingsState;
            }
            // With no state there is nothing to summarise, so the popup is not shown.
            if (schedulingSettingsTooltip.State == null)
                return;
            schedulingSettingsTooltip.ReloadData();
            PeekLocation loc = PeekLocation.Right;
            // The popup opens to the right of the button and hides after a short delay of 300.
            ultraPeekPopup1.AutoHideDelay = 300;
            this.ultraPeekPopup1.Show(this, loc);
        }

    }
}
