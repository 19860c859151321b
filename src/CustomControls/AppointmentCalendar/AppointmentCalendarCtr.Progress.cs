/*
 * Part of the appointment calendar control with four jobs: grouping studies by the schedule
 * templates that cover them, caching the last coloured time block per owner, showing a delayed
 * modal progress dialog for searches, and exposing host-facing properties plus a way to move child
 * controls into explorer-bar groups. The time-block cache and the progress dialog share state: the
 * start time cached by CacheTimeSlotEntryForOwner (prevTimeOfDay) also acts as the search cursor
 * that the progress timer turns into a month name and a bar position. The search and the dialog
 * coordinate through mKillSearch, which either side may set to end the other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinCalendarCombo;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinCopyPaste;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinSchedule;

using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MyViews;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Interfaces;
using Velneto.RISr2.r2Common.Utils;

using ModalityScheduleGroup = Velneto.RISr2.Datastore.WebReference.ModalityScheduleGroup;


using KeyValPair = Velneto.RISr2.r2Common.Utils.KeyValuePair;
using Scheduling;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
    {
        #region Properties

        /// <summary>
        /// Builds a map from schedule template key to the studies of the given owner that the
        /// template covers. It reads the MODALITY_SCHEDULE rows of the owner's schedule group and
        /// matches each study by its SPS code key.
        /// </summary>
        private Hashtable GetMultipleTemplatesByStudies(List<decimal> lstTemplates, string modalityKey, string templateKey)
        {
            //lstTemplates here will pass in the list of templates 

            Hashtable htTemplatesByStudies = new Hashtable();

            // The schedule group data is loaded before the group key is checked, so this call runs
            // even when the result will be empty.
            ModalityScheduleGroup modalityScheduleDS = 
                Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.
                    ProcedureCodePickerCtr.GetModalityScheduldeGroup(modalityKey, templateKey, this.SchedulingSettingsState.ModalityScheduleGroupKey);
            // decimal.MinValue means no schedule group is selected, and the method then returns an
            // empty table.
            if (this.SchedulingSettingsState.ModalityScheduleGroupKey != decimal.MinValue)
            {
                // Owner keys beginning with "{" are skipped and give an empty result.
                if (!modalityKey.StartsWith("{"))
                {
                    ICollection stdy = this.GetStudiesForOwner(modalityKey, templateKey, false);
                    // A null study collection also gives an empty table.
                    if (stdy != null)
                    {
                        foreach (KeyValuePair imgStdy in stdy)
                        {
                            // The study key is put into the filter unquoted, e.g. key 15 gives
                            // "SPS_CODE_KEY = 15", so it must format as a number the DataTable
                            // filter accepts.
                            DataRow[] templateRows = modalityScheduleDS.MODALITY_SCHEDULE.Select(modalityScheduleDS.MODALITY_SCHEDULE.SPS_CODE_KEYColumn.ColumnName +  " = " +  imgStdy.key);
                            foreach (DataRow row in  templateRows)
                            {
                                decimal templateKey1 = (decimal)row[modalityScheduleDS.MODALITY_SCHEDULE.SCHEDULE_TEMPLATE_KEYColumn.ColumnName];
                                // The caller's list is changed in place: each newly seen template
                                // key is appended once, so after the call it holds every template
                                // found here.
                                if (!lstTemplates.Contains(templateKey1))   
                                {
                                    lstTemplates.Add(templateKey1);
                                }

                                // The first study found for a template creates its list. The list
                                // is sorted again after each add. A study matched by several rows
                                // for the same template appears once per row.
                                if (!htTemplatesByStudies.Contains(templateKey1))
                                {
                                    htTemplatesByStudies[templateKey1] = new List<KeyValPair>();
                                }

                                ((List<KeyValPair>)htTemplatesByStudies[templateKey1]).Add(imgStdy);

                                ((List<KeyValPair>)htTemplatesByStudies[templateKey1]).Sort();
                            }
                        }
                    }
                }
            }

            return htTemplatesByStudies;
        }

        #endregion Properties
        #region Private/Protected Methods

        /// <summary>
        /// Records the colour block that contains a time slot, so later lookups for the same owner
        /// can reuse it through isStillInPreviousTimeBlockForOwner. It returns the colour to paint.
        /// </summary>
        private System.Drawing.Color CacheTimeSlotEntryForOwner(DateTime startDateTime, DateTime endDateTime, Velneto.RISr2.Lib.util.DateSpan tsWithColour, string ownerKey)
        {
            //MEMO: Cacheing these improves performance a lot when searching

            System.Drawing.Color colour = (System.Drawing.Color)tsWithColour.Tag;
            prevColourExcpetionString = tsWithColour.Description;
            // LastIndicatorDesc changes only when the colour has a mapped description. Otherwise
            // it keeps the value from an earlier block.
            if (mColorDescriptionMap.ContainsKey(colour.ToString()))
                LastIndicatorDesc = mColorDescriptionMap[colour.ToString()];

            // A span with no colour is painted with the unavailable indicator's colour.
            if (colour == System.Drawing.Color.Empty)
            {
                colour = GetColorByIndicatorKey(mUnavailableIndicatorKey);
            }

            // prevTimeOfDay is also read by tmrUpdateProgress_Tick as the point the search has
            // reached.
            prevColor = colour;
            prevTimeOfDay = startDateTime;
            mPrevOwnerKey = ownerKey;
            endOfColor = endDateTime;
            return colour;
        }

        private bool isStillInPreviousTimeBlockForOwner(string ownerKey, DateTime timeOfDay)
        {
            // Both bounds are strict. With a cached block from 09:00 to 10:00 for owner A, 09:30
            // for A is true, while exactly 09:00, exactly 10:00, or any time for owner B is false.
            return mPrevOwnerKey == ownerKey && timeOfDay.CompareTo(prevTimeOfDay) > 0 && timeOfDay.CompareTo(endOfColor) < 0;
        }

        #region Progress Related
        /// <summary>
        /// Shows a cancellable progress dialog for a running search. It appears only if the search
        /// has not set mKillSearch within about two seconds, and it reports a cancel by leaving
        /// mKillSearch set on exit.
        /// </summary>
        private void Progress()
        {
            bool cancelled = false;
            try
            {
                //give the search 2 secs to come back with a result, otheriwise display the progress bar
                DateTime now = DateTime.Now;
                // Polls every 60 ms, about 34 checks, so a quick search never opens the dialog.
                // Returning here still runs the finally block, which clears the flag.
                while (DateTime.Now.Subtract(now).TotalSeconds < 2)
                {
                    if (mKillSearch)
                        return;
                    System.Threading.Thread.Sleep(60);
                }

                if (mKillSearch == true)
                    return;

                Form progressForm = new Form();
                progressForm.AccessibleName = "UI.Scheduling.Controls.Reshedule.ProgressBar.OpenForm";
                progressForm.Text = "";
                progressForm.MaximizeBox = false;
                progressForm.MinimizeBox = false;
                progressForm.ControlBox = false;
                progressForm.FormBorderStyle = FormBorderStyle.Fixed3D;

                Button button = new Button();
                button.AccessibleName = "UI.Scheduling.Controls.Reshedule.ProgressBar.OpenForm";
                Label lb1 = new Label();
                lb1.AccessibleName = "UI.Scheduling.Controls.Reshedule.ProgressBar.OpenForm";
                // A Windows Forms timer, so its 100 ms ticks run on this thread inside the modal
                // loop of ShowDialog.
                System.Windows.Forms.Timer tmrUpdateProgress = new System.Windows.Forms.Timer { Enabled = true, Interval = 100 };
                tmrUpdateProgress.Tick += new EventHandler(tmrUpdateProgress_Tick);
                tmrUpdateProgress.Start();
                // The tick handler finds the dialog through this Tag.
                tmrUpdateProgress.Tag = progressForm;

                lb1.Location = new System.Drawing.Point(0, 0);
                lb1.AutoSize = false;
                lb1.Size = new System.Drawing.Size(300, lb1.Size.Height);
                
                button.Text = GUIIntercept.ApplyTranslation("Cancel");

                // With the standard 75x23 button, the form is 500x55, the button sits at x 416,
                // and the bar is 405 wide, leaving room for the button on the right.
                progressForm.Size = new System.Drawing.Size(500, button.Size.Height + 32);
                button.Location = new System.Drawing.Point(progressForm.Size.Width - button.Size.Width - 9, 20);
                button.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;

                ProgressBar progress = new ProgressBar();
                progress.Size = new System.Drawing.Size(progressForm.Size.Width - button.Size.Width - 20, button.Size.Height);
                progress.Location = new System.Drawing.Point(5, 20);

                button.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;

                button.Click += new EventHandler(btnCancel_Click);

                progressForm.StartPosition = FormStartPosition.CenterParent;
                // Insertion order matters: tmrUpdateProgress_Tick reads Controls[0] as the
                // ProgressBar and Controls[1] as the Label.
                progressForm.Controls.Add(progress);
                progressForm.Controls.Add(lb1);
                progressForm.Controls.Add(button);

                // Whole days in the search range, truncated. For example, 30.5 days gives 30 steps
                // per facility.
                int maxRange = (int)EndSearchDate.Subtract(StartSearchDate).TotalDays;
                progress.Minimum = 0;
                progress.Maximum = maxRange;
                progress.Step = 1;
                progress.Value = 0;

                progressForm.TopLevel = true;
                // Blocks until the dialog is closed, either by the Cancel button or by the timer
                // once the search sets mKillSearch.
                progressForm.ShowDialog();

                // If the flag is still false here, the dialog was closed by Cancel rather than by
                // the search finishing.
                cancelled = !mKillSearch;
                // Setting the flag tells the search to stop. The finally block clears it again
                // unless this was a cancel.
                mKillSearch = true;
                progressForm.Close();
                progressForm.Dispose();
                tmrUpdateProgress.Dispose();
                BringParentToFront();
                // Hands this control to GUIIntercept after the dialog so display-time handling
                // runs again.
                GUIIntercept.BeforeGUIObjectDisplayed(this);

            }
            catch (Exception)
            {
            }
            finally
            {
                // The flag is cleared on exit unless the user cancelled, so the search thread can
                // still see the cancel.
                if (!cancelled)
                    mKillSearch = false;
            }
        }

        /// <summary>
        /// Processes pending messages first, then passes the stored handle mThisHandel to
        /// SetForegroundWindow.
        /// </summary>
        public void BringParentToFront()
        {
            Application.DoEvents();
            AppointmentCalendarCtr.SetForegroundWindow(mThisHandel);
        }

        /// <summary>
        /// Refreshes the dialog from the shared search state on each tick and closes it once
        /// mKillSearch is set.
        /// </summary>
        private void tmrUpdateProgress_Tick(object sender, EventArgs e)
        {
            Form progressForm;
            ProgressBar progress;
            Label lblText;

            progressForm = ((System.Windows.Forms.Timer)sender).Tag as Form;

            progress = progressForm.Controls[0] as ProgressBar;
            lblText = progressForm.Controls[1] as Label;

            int maxRange = (int)EndSearchDate.Subtract(StartSearchDate).TotalDays;

            // The maximum only grows: one range of days per facility. For example, 30 days and 3
            // facilities give 90. The current facility text is stored on the form's Tag.
            int maxNewVal = maxRange * mFacilitySearchCount;
            if (progress.Maximum < maxNewVal)
            {
                progressForm.Tag = mStrFacilitySearch;
                progress.Maximum = maxNewVal;
            }


            string newText = GUIIntercept.ApplyTranslation("Searching {0}: {1}");
            // With no facility name, the format drops the space, so the label reads "Searching:
            // June" instead of "Searching : June".
            if (mStrFacilitySearch.Length == 0)
            {
                newText = GUIIntercept.ApplyTranslation("Searching{0}: {1}");
            }

            string showMonth = prevTimeOfDay.ToString("MMMM");
            newText = string.Format(newText, mStrFacilitySearch, showMonth);
            // Days searched in the current facility plus a full range for each earlier one. For
            // example, 12 days into facility index 1 with a 30-day range gives 42.
            int progressPos = (int)prevTimeOfDay.Subtract(StartSearchDate).TotalDays;
            progressPos = progressPos + (maxRange * mIntCurrentProgressFacility);
            // The bar only moves forward. A position beyond Maximum makes the assignment throw,
            // and the exception is ignored.
            if (progressPos > progress.Value)
            {
                try
                {
                    progress.Value = progressPos;
                }
                catch
                {
                }
            }

            // The label is rewritten, and messages are pumped, only when its text actually
            // changes.
            if (!lblText.Text.Equals(newText))
            {
                lblText.Text = newText;
                Application.DoEvents();
            }
            if (mKillSearch)
            {
                // Closing the form makes ShowDialog in Progress return.
                progressForm.Close();
            }
        }

        /// <summary>
        /// Closes the dialog while mKillSearch is still false, which Progress reads as a user
        /// cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Button button = (System.Windows.Forms.Button)sender;
            button.FindForm().Close();
        }

        #endregion //Progress Related
        #endregion Private/Protected Methods

        #region Public Methods
        /// <summary>
        /// Creates the tooltip control on first access and installs it as the peek popup's content,
        /// once only.
        /// </summary>
        private CalendarTooltipItem CalTooltipItem
        {
            get
            {
                if (tooltipItemControl == null)
                {
                    tooltipItemControl = new CalendarTooltipItem();
                    ultraPeekPopup1.Content = tooltipItemControl;
                }
                return tooltipItemControl;
            }
        }

        /// <summary>
        /// Reads and writes the view key on the My Views tool strip through IViewMenuItem.
        /// </summary>
        public string MyViewKey
        {
            get { return ((IViewMenuItem)_tsMyViewToolStrip).ViewMenuKey; }
            set
            {
                ((IViewMenuItem)_tsMyViewToolStrip).ViewMenuKey = value;
            }
        }

        public UltraExplorerBar ExplorerBar
        {
            get { return uebHideShowModalities; }
        }

        public Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree.ModalityTree ModalityTree
        {
            get
            {
                return modalityTree1;
            }
        }

        public int ZoomInLevel
        {
            get
            {
                return _zoomInLevel;
            }
            // Every assignment re-applies the zoom, even when the value is unchanged.
            set
            {
                _zoomInLevel = value;
                ZoomCalander(_zoomInLevel);
            }
        }
        /// <summary>
        /// Moves a control from its current parent into a new collapsed explorer-bar group titled
        /// with its caption. The control must already have a parent, and a Panel must sit inside a
        /// DataWindow.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public void AddChildControl(System.Windows.Forms.Control ctr)
        {
            // The DataWindow is looked up while the control is still attached to its parent.
            DataWindow dw = ControlHelper.FindParentDataWindow(ctr);

            System.Windows.Forms.Control temp = ctr.Parent;
            // After removal ctr.Parent is null, so the check below depends only on the caption.
            temp.Controls.Remove(ctr);

            string groupText = ctr.Text;

            // A Panel's caption comes from the DataWindow's field info rather than its Text.
            if (ctr is System.Windows.Forms.Panel)
            {
                groupText = dw.fieldInfoProvider.GetCaptionText((System.Windows.Forms.Panel)ctr);
            }

            // With an empty caption, the control is left detached and no group is added.
            if (groupText.Length > 0 && ctr.Parent == null)
            {
                UltraExplorerBarContainerControl ucccMain = new UltraExplorerBarContainerControl();
                ucccMain.Location = new System.Drawing.Point(
                ultraExplorerBarContainerControl1.Location.X,
                ultraExplorerBarContainerControl1.Location.Y);
                // For control "pnlNotes" and 4 existing groups, the container is "cc_pnlNotes4"
                // and the group key is "pnlNotes4".
                ucccMain.Name = "cc_" + ctr.Name + uebHideShowModalities.Groups.Count;

                // The container copies the width of the existing container, and its height is the
                // control's height plus 5.
                ucccMain.Size = new System.Drawing.Size(
                    ultraExplorerBarContainerControl1.Size.Width,
                    ctr.Size.Height + 5);
                ucccMain.Visible = false;

                ctr.Dock = System.Windows.Forms.DockStyle.Fill;
                ucccMain.Controls.Add(ctr);
                this.uebHideShowModalities.Controls.Add(ucccMain);
                // The new group is inserted at index 2 rather than appended.
                UltraExplorerBarGroup grp = this.uebHideShowModalities.Groups.Insert(2,ctr.Name + this.uebHideShowModalities.Groups.Count, groupText);
                grp.Expanded = false;
                grp.Settings.ContainerHeight = ucccMain.Size.Height;
                grp.Container = ucccMain;
            }

            // Only a control that was wrapped has a parent here, and its container is tagged "DW".
            if (ctr.Parent != null)
            {
                ctr.Parent.Tag = "DW";
            }
        }
        #endregion Public Methods

        #region Calander Controls Visibility
        public bool HideCalendar { get; set; } = false;

        public bool ForceScheduled { get; set; } = false;
        public bool AllowBookingInCloseTimeForWalkin { get; set; } = false;
        #endregion
    }
}
