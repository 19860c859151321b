/*
 * Drives the availability overview of the appointment calendar control. For the exam chosen in a
 * study list, it builds one tab per modality allowed for that exam. It then fills a day view with
 * one owner column per day of the chosen range and places that modality's booked procedures in
 * those columns. LoadStudyList fills the list and then calls
 * AvailabilityOverview_btnApplyRange_Click, which rebuilds the tabs and calls
 * loadAvailabilityOwners; that method creates the day owners, tints exception days and calls
 * LoadApts_LoadMultipleDayImp to fetch the appointments once for the whole range. All tabs share
 * one panel named pnlCalendar, moved between pages, so it is parked on the first page before other
 * pages are disposed. Owner keys are day ticks, a tilde and the modality key; the colouring
 * handler splits them apart again, and preSPSID records the study last applied.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinSchedule;
using Microsoft.ExceptionMessageBox;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;

using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.Datastore;
using Infragistics;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.Availability;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree;
using Infragistics.Shared;
using Infragistics.Win.Misc;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.SchedulingSettings;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MyViews;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    public partial class AppointmentCalendarCtr : System.Windows.Forms.UserControl, ILayoutDataMaintainer
    {
        /// <summary>
        /// Study choices with SPS_ID as key and the description as value; LoadStudyList rebuilds
        /// this list and binds it as the study combo box's data source.
        /// </summary>
        private List<Velneto.RISr2.r2Common.Utils.KeyValuePair> skvpValues;
        private Infragistics.Win.UltraWinSchedule.TimeSlot latestTimeSlot;
        private CalendarTooltipItem tooltipItemControl;
        /// <summary>
        /// Colour the availability background handler returns when no SPS row matches preSPSID.
        /// </summary>
        private System.Drawing.Color TransparentColor;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarInfo ultraCalendarInfo1;
        private Infragistics.Win.UltraWinSchedule.UltraDayView calTimeSlots;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarLook ultraCalendarLook1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnSuggest;
        private Combobox cbxTimeInterval;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem morningToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem afternoonToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem eveningToolStripMenuItem;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnSearchYear;
        private Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle ultraMonthViewSingle1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblError;
        public System.Windows.Forms.Label lblInvalidConfiguration;
        private System.Windows.Forms.ContextMenuStrip cmsApptRightClick;
        private System.Windows.Forms.ToolStripMenuItem cmsMoveConsecutiveToolStripMenuItem;
        private Infragistics.Win.Misc.UltraDropDownButton uddSuggest;
        private Infragistics.Win.Misc.UltraDropDownButton uddRelevantModalities;
        private System.Windows.Forms.Label lblScheduleNow;
        private System.Windows.Forms.Panel ugpSearchSuggest;
        private System.Windows.Forms.Button btnSearch_NextWeek;
        private System.Windows.Forms.Button btnSearch_NextMonth;
        private System.Windows.Forms.Button btnSearch_NextYear;
        private System.Windows.Forms.Panel pnlSearhcOptions;
        private System.Windows.Forms.Panel pnlScheduleNow;
        private System.Windows.Forms.Button btnNextDay;
        private System.Windows.Forms.ToolStripMenuItem cmsRemoveAppointmentToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripbtnDetails;
        private System.Windows.Forms.ToolStripLabel toolStripLblDateCentered;
        private System.Windows.Forms.ToolStripButton toolStripbtnPrevious;
        private System.Windows.Forms.ToolStripButton toolStripbtnNext;
        private System.Windows.Forms.ToolStripSplitButton toolStripmnuZoom;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMnubtnZoomLvl1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMnubtnZoomLvl3;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMnubtnZoomLvl5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripbtnCalendar;
        private System.Windows.Forms.ToolStripLabel toolStripFiller;
        private System.Windows.Forms.ToolStripButton toolStripbtnAdvanced;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar uebHideShowModalities;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl1;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox4;
        private System.Windows.Forms.CheckBox chkAdvancedSettings;
        private System.Windows.Forms.Panel pnlAdvancedSettings;
        private System.Windows.Forms.Button btnApplyToWeek;
        private VelnetoDateTimePicker udtFrom;
        private System.Windows.Forms.ListView lstViewDayOfWeek;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor udtStartTime;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor udtEndTime;
        private System.Windows.Forms.Label label3;
        private VelnetoDateTimePicker udtTo;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblDaySelected;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ccStudiesToBeScheduled;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ccSummary;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl5;
        private System.Windows.Forms.Label label6;
        private LegendCtr legendCtr1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private VelnetoDateTimePicker dtPickerHiden;
        private System.Windows.Forms.ToolStripMenuItem cmsShowDetailsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cmsZoomToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cmsZoomLvl1;
        private System.Windows.Forms.ToolStripMenuItem cmsZoomLvl3;
        private System.Windows.Forms.ToolStripMenuItem cmsZoomLvl5;
        private System.Windows.Forms.ToolStripMenuItem cmsResetStudyDurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cmsChangeResource;
        private System.Windows.Forms.ToolStripMenuItem editAppointmentToolStripMenuItem;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl2;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree.ModalityTree modalityTree1;
        private System.Windows.Forms.CheckBox chkKeepSameHospital;
        private System.Windows.Forms.Panel pnlModalityUtilization;
        private System.Windows.Forms.Panel pnlAvailability;
        private System.Windows.Forms.Panel pnlUsageDates;
        private System.Windows.Forms.Button btnApplyToUsageWeek;
        private VelnetoDateTimePicker udtUsageFrom;
        private System.Windows.Forms.ListView lstViewUsageDayOfWeek;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor udtUsageStartTime;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor udtUsageEndTime;
        private System.Windows.Forms.Label label1;
        private VelnetoDateTimePicker udtUsageTo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblUsageDaySelected;
        private System.Windows.Forms.ContextMenuStrip cmsUsageWeekList;
        private System.Windows.Forms.Panel pnlUsageModalities;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree.ModalityTree modalityTree2;
        private System.Windows.Forms.ToolStripMenuItem morningUsageMenuItem;
        private System.Windows.Forms.ToolStripMenuItem afternoonUsageMenuItem;
        private System.Windows.Forms.ToolStripMenuItem eveningUsageMenuItem;
        private System.Windows.Forms.ToolStripSplitButton ToolStripMnuView;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMnubtnDay;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMnubtnMonth;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMnubtnUtilization;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugModalityUsage;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.Availability.AvailabilityCtr AppointmentAvailibityCtrl;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnPrevious;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.SchedulingSettings.OpenSchedulingSettingsButton btnSchedulingSettings;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RichTextBox rtScheduleSummary;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMnubtnZoomLvl2;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMnubtnZoomLvl4;
        private System.Windows.Forms.ToolStripMenuItem cmsZoomLvl2;
        private System.Windows.Forms.ToolStripMenuItem cmsZoomLvl4;
        private System.Windows.Forms.ContextMenuStrip cmsApptSort;
        private System.Windows.Forms.ToolStripMenuItem sortByModalityTypeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sortByLocationRoomToolStripMenuItem;
        private System.Windows.Forms.CheckBox chkShowUnavailable;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemAvailability;
        private System.Windows.Forms.FlowLayoutPanel FlowLayoutIndicators;
        private System.Windows.Forms.ContextMenuStrip contextMenuIndicators;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deselectAllToolStripMenuItem;
        private Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MyViews.MyViewToolStrip _tsMyViewToolStrip;
        private Velneto.RISr2.r2Common.Controls.PeekPopupControl ultraPeekPopup1;
        private System.DateTime StartSearchDate;
        private System.DateTime EndSearchDate;
        private Dictionary<string, List<decimal>> personKeysForResourceRole;
        private string _LastIndicatorDesc;

        #region AvailabilityOverview

        #region Constructor + Destructor

        /// <summary>
        /// Wires the availability control once it loads: it sizes the modality caption, hooks
        /// background colouring and the exception-day creation filter, and sets the default date
        /// range.
        /// </summary>
        private void AvailabilityOverview_AppointmentAvailibityCtrl_Load(object sender, System.EventArgs e)
        {
            // Makes the modality caption 10 pixels narrower than its tool strip, so long display
            // names are cut to the strip's width.
            AppointmentAvailibityCtrl.tslModality.Size = new Size(AppointmentAvailibityCtrl.toolStrip1.Size.Width - 10, AppointmentAvailibityCtrl.tslModality.Size.Height);
            // The registered handler colours each time slot of the availability day view; its
            // owner key carries the day, and the slot time supplies the hours.
            EventHelper.RegisterEvent(AppointmentAvailibityCtrl.udvAvailability, "SetupBackgroundColor", new SetupBackgroundColorHandler(udvAvailability_SetupBackgroundColor));
            // The creation filter is given the per-modality exception collection, so it can mark
            // days that have schedule exceptions.
            AppointmentAvailibityCtrl.udvAvailability.CreationFilter = new ExceptionIndicatorDay(mAvailabilityExceptionsByModality);
            // The range is inclusive, so the configured count N gives From plus N-1 days; for
            // example, 7 future days from day D ends on D+6, and loadAvailabilityOwners then
            // builds 7 owners.
            AppointmentAvailibityCtrl.dtAvailabilityTo.Value = AppointmentAvailibityCtrl.dtAvailabilityFrom.DateTime.AddDays(GUIConfiguration.getInstance().DefAvailabilityFutureDays - 1);
            // Maximum will be 14 days ahead, regardless of configuration
            AppointmentAvailibityCtrl.dtAvailabilityTo.MaxDate = AppointmentAvailibityCtrl.dtAvailabilityFrom.DateTime.AddDays(13);

            // The organisation lookup is loaded from the data store only when the local copy has
            // no rows, which avoids a fetch when it is already filled.
            if (mdsOrgs.ORG_STRUCTURE.Rows.Count < 1)
            {
                mdsOrgs = (OrganizationStructure)RISDataStore.getInstance().getLookupTable(mdsOrgs.DataSetName);
            }
        }

        #endregion

        #region PopulateCalendar

        /// <summary>
        /// Computes the background colour of one slot in the availability view. It takes the day
        /// from the owner key and the hour, minute and second from the slot time, then uses the
        /// shared calendar colouring for the study last applied.
        /// </summary>
        private Color udvAvailability_SetupBackgroundColor(object sender, string strModalityKey, DateTime Time)
        {
            // Owner keys are built by loadAvailabilityOwners as "<day ticks>~<modality key>".
            // Element 0 gives the day and element 1 the modality; a key without a tilde would fail
            // on the index or the parse.
            string[] keySplit = Regex.Split(strModalityKey, "~");

            long ticks = long.Parse(keySplit[0]);
            string keyModality = keySplit[1];

            DateTime ModalityDate = new DateTime(ticks);

            // Combines the owner's date with the slot's time of day; for example, owner day D and
            // slot 09:30 give D at 09:30:00. Milliseconds are dropped.
            DateTime currentTime = new DateTime(ModalityDate.Year, ModalityDate.Month, ModalityDate.Day, Time.Hour, Time.Minute, Time.Second, 0);

            // Colouring follows the exam last applied (preSPSID), not the one now showing in the
            // combo box. If no row matches that id, FindBySPS_ID returns null and the default
            // colour is used.
            SPSDetail.SPSRow row = mSpsDetail.SPS.FindBySPS_ID(preSPSID);
            if (row == null)
            {
                return TransparentColor;
            }

            // The SPS code key is passed as a string, the same form used by
            // Modalities_getListOfValidModalitiesForSPS in the apply-range step.
            return calTimeSlots_AvailabilitySetupBackgroundColor(sender, keyModality, currentTime, row.SPS_CODE_KEY.ToString());
        }

        #endregion

        #region Availability Scheduling Type Tab

        /// <summary>
        /// Rebuilds the study list from the SPS rows, tries to reselect the study applied last, and
        /// swaps the combo for a label when there is just one study. It ends by applying the range,
        /// so the tabs and day view match the new list.
        /// </summary>
        private void LoadStudyList()
        {
            // The data source is cleared before Items.Clear, because a bound list's items cannot
            // be cleared while it is bound.
            AppointmentAvailibityCtrl.cbStudyList.DataSource = null;
            AppointmentAvailibityCtrl.cbStudyList.Items.Clear();

            skvpValues = new List<KeyValuePair>();
            foreach (SPSDetail.SPSRow spsRow in this.mSpsDetail.SPS.Rows)
            {
                // Reading fields of a deleted DataRow throws, so deleted SPS rows are skipped and
                // never offered.
                if (spsRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                skvpValues.Add(new KeyValuePair(spsRow.SPS_ID, spsRow.DESCRIPTION));
            }

            AppointmentAvailibityCtrl.cbStudyList.DataSource = skvpValues;
            bool selected = false;
            // decimal.MinValue is the marker for "no study applied yet", so a search is only made
            // when a real id is stored.
            if (preSPSID != decimal.MinValue)
            {
                for (int i = 0; i < AppointmentAvailibityCtrl.cbStudyList.Items.Count; i++)
                {
                    // Matches on the key, so the earlier study stays selected even if its position
                    // in the list has changed.
                    if (((KeyValuePair)AppointmentAvailibityCtrl.cbStudyList.Items[i]).key == preSPSID)
                    {
                        selected = true;
                        AppointmentAvailibityCtrl.cbStudyList.SelectedIndex = i;
                        break;
                    }
                }
            }

            // When the previous study is gone, the stored study and tab state is reset so the next
            // apply starts from the first tab.
            if (selected == false)
            {
                preSPSID = decimal.MinValue;
                preSelectedTabIndex = 0;
                TabControl tabModality = AppointmentAvailibityCtrl.tabControl1; 
                // Returns the shared pnlCalendar to the first tab before the index is reset;
                // otherwise the panel could stay on a page that is later removed and disposed.
                if (tabModality.TabCount >= AppointmentAvailibityCtrl.LastSelectedTabIndex)
                {
                    try
                    {
                        // Any exception from the move, for example an index that names no page, is
                        // swallowed and the reset still goes ahead.
                        tabModality.TabPages[0].Controls.Add(tabModality.TabPages[AppointmentAvailibityCtrl.LastSelectedTabIndex].Controls["pnlCalendar"]);
                    }
                    catch{}
                }
                AppointmentAvailibityCtrl.LastSelectedTabIndex = preSelectedTabIndex;
            }

            // With exactly one study there is nothing to choose, so its description is shown in a
            // label with a tooltip. An empty list takes the else branch and leaves the empty combo
            // visible.
            if (skvpValues.Count == 1)
            {
                AppointmentAvailibityCtrl.lblStudy.Text = skvpValues[0].value.ToString();
                toolTip1.SetToolTip(AppointmentAvailibityCtrl.lblStudy, skvpValues[0].value.ToString());
                AppointmentAvailibityCtrl.cbStudyList.Visible = false;
                AppointmentAvailibityCtrl.lblStudy.Visible = true;
            }
            else
            {
                AppointmentAvailibityCtrl.lblStudy.Visible = false;
                AppointmentAvailibityCtrl.cbStudyList.Visible = true;
            }

            // Called with null arguments to rebuild tabs and owners for the study now selected;
            // that method returns at once when nothing is selected.
            AvailabilityOverview_btnApplyRange_Click(null, null);
        }

        /// <summary>
        /// Rebuilds the modality tabs for the selected study and restores the tab chosen earlier
        /// when it still exists. It then reloads the day owners and appointments, and records the
        /// study as applied in preSPSID.
        /// </summary>
        private void AvailabilityOverview_btnApplyRange_Click(object sender, System.EventArgs e)
        {
            if (AppointmentAvailibityCtrl.cbStudyList.SelectedItem == null)
                return;

            // The configured column name is upper-cased before it is used as the MODALITY row
            // column name for the tab captions.
            string displayValue = GUIConfiguration.getInstance().DisplayedModalityColumnValue.ToUpper();

            TabControl tabModality = AppointmentAvailibityCtrl.tabControl1; 
            // The tab control stays hidden while pages are removed, added and relabelled, and is
            // shown again at the end.
            tabModality.Visible = false;

            decimal spsKey = ((KeyValuePair)AppointmentAvailibityCtrl.cbStudyList.SelectedItem).key;
            // FindBySPS_ID is not checked for null here; the selected key comes from skvpValues,
            // which LoadStudyList built from these same SPS rows.
            decimal spsCodeKey = mSpsDetail.SPS.FindBySPS_ID(spsKey).SPS_CODE_KEY;

            List<string> listOfModalityKeys = Modalities_getListOfValidModalitiesForSPS(spsCodeKey.ToString());

            #region optimization
            // An empty modality list empties LoadedModalities, which makes loadAvailabilityOwners
            // show the "no modalities" message instead of owners.
            if (listOfModalityKeys.Count < 1)
            {
                LoadedModalities.Clear();
            }

            Modality mdsModality = ProcedureCodePickerCtr.mModality;

            int counter = 0;
            // When a tab other than the first was active, pnlCalendar goes back to page 0, and the
            // old index is kept in preSelectedTabIndex so it can be restored after the rebuild.
            if (AppointmentAvailibityCtrl.LastSelectedTabIndex != 0)
            {
                // Clamps a stale index, for example 3 when only 2 pages remain, to the first page
                // before it is used as an index.
                if (AppointmentAvailibityCtrl.LastSelectedTabIndex >= tabModality.TabPages.Count)
                {
                    AppointmentAvailibityCtrl.LastSelectedTabIndex = 0;
                }

                tabModality.TabPages[0].Controls.Add(tabModality.TabPages[AppointmentAvailibityCtrl.LastSelectedTabIndex].Controls["pnlCalendar"]);
                if (preSelectedTabIndex != AppointmentAvailibityCtrl.LastSelectedTabIndex)
                {
                    preSelectedTabIndex = AppointmentAvailibityCtrl.LastSelectedTabIndex;
                    AppointmentAvailibityCtrl.LastSelectedTabIndex = 0;
                    tabModality.SelectTab(AppointmentAvailibityCtrl.LastSelectedTabIndex);
                }
            }

            // this is a new set of modalities, rebuild the controls
            if (LoadedModalities != listOfModalityKeys)
            {
                RemoveTabs();
                foreach (string modalityKey in listOfModalityKeys)
                {
                    // The tab keeps the modality key in Tag; loadAvailabilityOwners later turns it
                    // back into a string for the owner keys.
                    Modality.MODALITYRow modRow = mdsModality.MODALITY.FindByMODALITY_KEY(decimal.Parse(modalityKey));
                    string modalityDisplay = "";
                    // Uses the configured column when it has a value, and falls back to
                    // DESCRIPTION when it is null or the column lookup throws, for example for a
                    // column name the table lacks.
                    try
                    {
                        if (modRow[displayValue] != DBNull.Value)
                        {
                            modalityDisplay = modRow[displayValue].ToString();
                        }
                        else
                        {
                            modalityDisplay = modRow.DESCRIPTION;
                        }
                    }
                    catch
                    {
                        modalityDisplay = modRow.DESCRIPTION;
                    }
                    // The first modality reuses the existing page 0, which hosts pnlCalendar, and
                    // later modalities get new pages; RemoveTabs keeps page 0 for the same reason.
                    if (counter == 0)
                    {
                        tabModality.TabPages[0].Text = modalityDisplay;
                        tabModality.TabPages[0].Tag = modRow.MODALITY_KEY;
                        string log = "";
                        tabModality.TabPages[0].ToolTipText = GetModalityDisplayName(modRow, out log);
                    }
                    else
                    {
                        TabPage page = new TabPage(modalityDisplay);
                        // Each new page gets TabIndex equal to its position, which is at least 1,
                        // so RemoveTabs can tell it from page 0.
                        page.Name = "tabPage" + counter;
                        page.Location = new Point(4, 22);
                        page.Padding = new Padding(3);
                        page.Size = new Size(353, 253);
                        page.TabIndex = counter;
                        string log = "";
                        // The tooltip holds the full display name from GetModalityDisplayName,
                        // while the tab caption uses the configured short column; the caption
                        // strip later shows this tooltip text.
                        page.ToolTipText = GetModalityDisplayName(modRow, out log);
                        page.Tag = modRow.MODALITY_KEY;
                        page.UseVisualStyleBackColor = true;
                        tabModality.TabPages.Add(page);
                    }

                    counter++;
                }
            }

            if (LoadedModalities != listOfModalityKeys)
            {
                // Restores the tab active before the rebuild only if it still exists. For example,
                // index 2 survives a rebuild to 4 tabs, and pnlCalendar moves onto it; with only 2
                // tabs the selection falls back to 0.
                if (preSelectedTabIndex != 0 && preSelectedTabIndex <= ((tabModality.TabCount) - 1))
                {
                    tabModality.SelectTab(preSelectedTabIndex);
                    tabModality.TabPages[preSelectedTabIndex].Controls.Add(tabModality.TabPages[0].Controls["pnlCalendar"]);
                    AppointmentAvailibityCtrl.LastSelectedTabIndex = preSelectedTabIndex;
                }
                else
                {
                    preSelectedTabIndex = 0;
                    AppointmentAvailibityCtrl.LastSelectedTabIndex = preSelectedTabIndex;
                }
            }
            // Stores a copy, so later changes to the list returned by the helper cannot change the
            // loaded state.
            LoadedModalities = new List<string>(listOfModalityKeys);

            // Rebuilds the day owners and appointments for whichever tab is now selected.
            loadAvailabilityOwners();
            #endregion

            if (AppointmentAvailibityCtrl.LastSelectedTabIndex >= tabModality.TabPages.Count)
            {
                AppointmentAvailibityCtrl.LastSelectedTabIndex = 0;
            }

            // Shows the full modality name of the selected tab in the caption strip above the
            // calendar.
            AppointmentAvailibityCtrl.tslModality.Text = tabModality.TabPages[AppointmentAvailibityCtrl.LastSelectedTabIndex].ToolTipText;

            // The study recorded here is the one the background colouring uses, even if the combo
            // selection changes afterwards.
            preSPSID = ((KeyValuePair)AppointmentAvailibityCtrl.cbStudyList.SelectedItem).key;

            tabModality.Visible = true;    
        }

        /// <summary>
        /// Removes every modality page except the first, moving the shared pnlCalendar back onto
        /// page 0 first so it is not disposed with its page.
        /// </summary>
        private void RemoveTabs()
        {
            TabControl tabModality = AppointmentAvailibityCtrl.tabControl1;

            if (tabModality.SelectedIndex != 0)
            {
                tabModality.TabPages[0].Controls.Add(tabModality.TabPages[tabModality.SelectedIndex].Controls["pnlCalendar"]);
            }            

            foreach (TabPage page in tabModality.TabPages)
            {
                // Pages are told apart by TabIndex, which the page builder sets to 0 only for the
                // first page.
                if (page.TabIndex != 0)
                {
                    tabModality.TabPages.Remove(page);
                    page.Dispose();
                }
            }
        }

        /// <summary>
        /// Refresh the Owners data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AvailabilityOverview_tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            loadAvailabilityOwners();
        }

        /// <summary>
        /// Builds one owner per day of the From..To range for the selected modality tab, tints the
        /// header of days that have schedule exceptions for the selected study, and loads that
        /// modality's appointments. When no modality is available, it shows a placeholder message
        /// instead.
        /// </summary>
        private void loadAvailabilityOwners()
        {
            System.DateTime dateFrom = AppointmentAvailibityCtrl.dtAvailabilityFrom.DateTime.Date;
            System.DateTime dateTo = AppointmentAvailibityCtrl.dtAvailabilityTo.DateTime.Date;
            // Both ends are reduced to dates, so span.Days counts whole days; if To is before From
            // the count is negative and no owners are built.
            System.TimeSpan span = dateTo - dateFrom;
            // Removes any placeholder label left from an earlier call, so at most one is ever on
            // the panel.
            Label lblInv = (Label)pnlAvailability.Controls["DeleteMeWhenDone"];
            if (lblInv != null)
            {
                lblInv.Parent.Controls.Remove(lblInv);
                lblInv.Dispose();
            }
            string currentModality = null;
            // A modality is shown only when the selected tab carries a modality key and at least
            // one modality is loaded; otherwise the tabs are hidden.
            if (AppointmentAvailibityCtrl.tabControl1.SelectedTab.Tag != null && LoadedModalities.Count > 0)
            {
                currentModality = AppointmentAvailibityCtrl.tabControl1.SelectedTab.Tag.ToString();
            }
            else
            {
                RemoveTabs();
                AppointmentAvailibityCtrl.tabControl1.Visible = false;
                // The placeholder copies the look of lblInvalidConfiguration and covers the area
                // from the tab control's top down. Its fixed name lets the next call find and
                // remove it.
                lblInv = new Label();
                lblInv.Name = "DeleteMeWhenDone";
                lblInv.BackColor = lblInvalidConfiguration.BackColor;
                lblInv.Font = lblInvalidConfiguration.Font;
                lblInv.TextAlign = lblInvalidConfiguration.TextAlign;
                lblInv.Text = GUIIntercept.ApplyTranslation("There are no modalities to display under your curent section selection.");
                lblInv.TextAlign = ContentAlignment.MiddleCenter;
                lblInv.Visible = true;
                lblInv.Size = new Size(AppointmentAvailibityCtrl.Width, AppointmentAvailibityCtrl.Height - AppointmentAvailibityCtrl.tabControl1.Location.Y);
                lblInv.Location = AppointmentAvailibityCtrl.tabControl1.Location;
                pnlAvailability.Controls.Add(lblInv);
                lblInv.BringToFront();
                return;
            }

            System.DateTime OwnerDate = dateFrom;

            // The old owners are disposed and the time colour cache is cleared, so no colours
            // computed for the previous modality or range are reused.
            ControlHelper.ClearControlsWithDispose(AppointmentAvailibityCtrl.UCAvailabilityInfo.Owners);
            AppointmentAvailibityCtrl.UCAvailabilityInfo.Owners.ClearTimeColourCache();

            // The loop is inclusive of the last day; a range from D to D+6 has span.Days = 6 and
            // creates 7 owners.
            for (int i = 0; i <= span.Days; i++)
            {
                // The owner key is "<day ticks>~<modality key>", the form the colouring handler
                // and LoadApts_GetAppointmentRowsByAvailability split back apart; the header text
                // is the short date.
                Owner o = AppointmentAvailibityCtrl.UCAvailabilityInfo.Owners.Add(OwnerDate.AddDays(i).Ticks + "~" + currentModality, OwnerDate.AddDays(i).ToShortDateString());
                o.Tag = AppointmentAvailibityCtrl.tabControl1.SelectedTab.Text.ToString();
                o.ToolTip = OwnerDate.AddDays(i).ToLongDateString();
                o.Visible = true;

                decimal mSelectedSpsCodeKey = GetSelectedSpsCodeKey();
                decimal currentModalityKey = decimal.Parse(currentModality);
                // Schedule exceptions are fetched once per modality and then cached in
                // ScheduleExceptionsByModality for later days and calls.
                if (!ScheduleExceptionsByModality.ContainsKey(currentModalityKey)) PopulateListOfScheduleExceptions(currentModalityKey);

                // Each level of the modality → schedule schema → SPS code lookup is checked before
                // indexing. A day is tinted only if some exception starts on that same calendar
                // day.
                if (ScheduleExceptionsByModality[currentModalityKey].ContainsKey(mPatientScheduleSchemaKey) && 
                    ScheduleExceptionsByModality[currentModalityKey][mPatientScheduleSchemaKey].ContainsKey(mSelectedSpsCodeKey) &&
                    ScheduleExceptionsByModality[currentModalityKey][mPatientScheduleSchemaKey][mSelectedSpsCodeKey]
                      .Where(t => DT_MakeStartOfDay(t.Start.Date).Equals(DT_MakeStartOfDay(OwnerDate.AddDays(i)))).Count() > 0)
                {
                    o.HeaderAppearance.BackColor = Color.FromArgb(203, 169, 171);
                    o.HeaderAppearance.BorderColor = Color.FromArgb(203, 169, 171);
                }
            }
            // Hides the unassigned owner so that only the day columns appear.
            AppointmentAvailibityCtrl.UCAvailabilityInfo.Owners.UnassignedOwner.Visible = false; 
            AppointmentAvailibityCtrl.UCAvailabilityLook.OwnerHeaderAppearance.TextVAlign = VAlign.Middle;

            if (currentModality != null )
                LoadApts_LoadMultipleDayImp(span.Days, currentModality);
        }
        /// <summary>
        /// Win32 SetForegroundWindow imported from User32.dll, with the window handle passed as an
        /// int.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        [System.Security.SuppressUnmanagedCodeSecurity]
        public static extern int SetForegroundWindow(int hWnd);

        /// <summary>
        /// Fetches every SPS for one modality over Range+1 days with a single service call, then
        /// adds each appointment to the owner of its day. It marks each day as loaded for that
        /// modality.
        /// </summary>
        private void LoadApts_LoadMultipleDayImp(int Range, string strModalityKey)
        {
            // The loading flag and the wait cursor are reset in the finally block, so a failing
            // service call does not leave them set.
            LoadApts_mBlnLoading = true;
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            DateTime dt = AppointmentAvailibityCtrl.dtAvailabilityFrom.DateTime.Date;            

            try
            {
                // This instance is used only for its column names, to read SPS_ID from the
                // returned rows.
                SPSList mParameter = new SPSList();

                // The data store instance is cast to ServiceWse to reach the date-range query; the
                // range runs from the From date to From+Range.
                DataTable dtVWSPSLIST = ((ServiceWse)RISDataStore.getInstance()).getModalitySPSListByDateRange(dt, dt.AddDays(Range), decimal.Parse(strModalityKey)).VWSPSLIST;

                #region loopThruDays

                for (int i = 0; i <= Range; i++)
                {
                    DateTime d = dt.AddDays(i);

                    DataRow[] modalityRows = LoadApts_GetAppointmentRowsByAvailability(dtVWSPSLIST, d.Ticks + "~" + strModalityKey);

                    if (modalityRows != null)
                    {
                        foreach (DataRow dr in modalityRows)
                        {
                            DateTime StartTime = (DateTime)dr[Velneto.RISr2.Datastore.DSDetails.SPSDetail.SPS.START_DATETIMEColumn.ColumnName];

                            // The fetched table covers the whole range, so rows of other days are
                            // skipped here. Only the day of the month is compared, which tells
                            // days apart while the range covers fewer than 28 days.
                            if (StartTime.Day != d.Day)
                            {
                                continue;
                            }

                            DateTime EndTime = LoadApts_CalculateEndTIme(StartTime, dr[Velneto.RISr2.Datastore.DSDetails.SPSDetail.SPS.DURATIONColumn.ColumnName]);

                            // REQUESTED_PROCEDURE_ID is passed to Util_AddAvailabilityApt as its
                            // role argument.
                            decimal role = (decimal)dr[Velneto.RISr2.Datastore.DSDetails.SPSDetail.REQUESTED_PROCEDURE.REQUESTED_PROCEDURE_IDColumn.ColumnName];

                            string strDesc = dr[Velneto.RISr2.Datastore.DSDetails.SPSDetail.SPS.DESCRIPTIONColumn.ColumnName].ToString().Trim();

                            System.Drawing.Color backColor = LoadApts_GetColorBasedOnDesc(strDesc);

                            decimal spsId = (decimal)dr[mParameter.VWSPSLIST.SPS_IDColumn.ColumnName];

                            Util_AddAvailabilityApt(StartTime, EndTime, d.Ticks + "~" + strModalityKey, backColor, strDesc, "", role, spsId);
                        }
                    }
                    // The loaded-day key joins day ticks and modality key with no tilde, unlike
                    // the owner key.
                    LoadAptsOverview_mLstDatesLoaded.Add(d.Ticks.ToString() + strModalityKey);
                }
                #endregion
            }
            finally
            {
                Cursor.Current = oldCursor;
                LoadApts_mBlnLoading = false;
            }
        }

        /// <summary>
        /// Gives the rows to place for one day owner. In summary mode these are the merged
        /// appointments of that owner, or null when no owner has that key. In detail mode they are
        /// all rows of the owner's modality, and the caller filters them by day.
        /// </summary>
        private DataRow[] LoadApts_GetAppointmentRowsByAvailability(DataTable dt, string strModalityKey)
        {
            DataRow[] drs = null; 

            if (!mBlnShowDetails)
            {
                if (AppointmentAvailibityCtrl.UCAvailabilityInfo.Owners.IndexOf(strModalityKey) != -1)
                {
                    // MinValue..MaxValue does not limit by time; the rows are already bounded by
                    // the date range of the service query.
                    drs = Util_GetMergedAptsByOwnerForAvailability(dt, AppointmentAvailibityCtrl.UCAvailabilityInfo.Owners[strModalityKey], System.DateTime.MinValue, System.DateTime.MaxValue);
                }
            }
            else
            {
                List<DataRow> drsList = new List<DataRow>();
                // The modality key is the part after the tilde; for example, "<ticks>~17" gives
                // the filter "MODALITY_KEY = 17".
                foreach (DataRow dr in dt.Select(Velneto.RISr2.Datastore.DSDetails.Modality.MODALITY.MODALITY_KEYColumn.ColumnName + " = " + strModalityKey.Substring(strModalityKey.IndexOf("~") + 1).ToString()))
                {
                    drsList.Add(dr);
                }
                drs = drsList.ToArray();
            }

            return drs;
        }

        #endregion

        #endregion
    }
}
