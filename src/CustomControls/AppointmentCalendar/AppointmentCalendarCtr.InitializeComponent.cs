using Infragistics.Win.UltraWinSchedule;
using Velneto.RISr2.DataWindow.DataWindowBase.Properties;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    using Infragistics.Win;
    using Infragistics.Win.UltraWinExplorerBar;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.UltraWinGrid;

    using Velneto.RISr2.Common;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MyViews;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.SchedulingSettings;

    public partial class AppointmentCalendarCtr : UserControl, ILayoutDataMaintainer
    {
        #region Initialize Components

        /// <summary>
        /// Builds the calendar control's layout and wires its handlers. The weekday lists follow
        /// the current culture: when the week starts on Monday, the seven items run Monday to
        /// Sunday, otherwise Sunday to Saturday, so an item's index depends on the culture. All
        /// weekday items start checked, and both the search and the utilisation lists get the same
        /// order. All components are registered in the same components container.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();

            string firstDay = "";
            string secondDay = "";
            string thirdDay = "";
            string fourthDay = "";
            string fifthDay = "";
            string sixthDay = "";
            string seventhDay = "";

            if (DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek == DayOfWeek.Monday)
            {
                firstDay = "Monday";
                secondDay = "Tuesday";
                thirdDay = "Wednesday";
                fourthDay = "Thursday";
                fifthDay = "Friday";
                sixthDay = "Saturday";
                seventhDay = "Sunday";
            }
            else
            {
                firstDay = "Sunday";
                secondDay = "Monday";
                thirdDay = "Tuesday";
                fourthDay = "Wednesday";
                fifthDay = "Thursday";
                sixthDay = "Friday";
                seventhDay = "Saturday";
            }

            ListViewItem firstDayOfWeek = new ListViewItem(firstDay);
            ListViewItem secondDayOfWeek = new ListViewItem(secondDay);
            ListViewItem thirdDayOfWeek = new ListViewItem(thirdDay);
            ListViewItem fourthDayOfWeek = new ListViewItem(fourthDay);
            ListViewItem fifthDayOfWeek = new ListViewItem(fifthDay);
            ListViewItem sixthDayOfWeek = new ListViewItem(sixthDay);
            ListViewItem seventhDayOfWeek = new ListViewItem(seventhDay);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppointmentCalendarCtr));
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance81 = new Infragistics.Win.Appearance();
            ListViewItem firstUsageDayOfWeek = new ListViewItem(firstDay);
            ListViewItem secondUsageDayOfWeek = new ListViewItem(secondDay);
            ListViewItem thirdUsageDayOfWeek = new ListViewItem(thirdDay);
            ListViewItem fourthUsageDayOfWeek = new ListViewItem(fourthDay);
            ListViewItem fifthUsageDayOfWeek = new ListViewItem(fifthDay);
            ListViewItem sixthUsageDayOfWeek = new ListViewItem(sixthDay);
            ListViewItem seventhUsageDayOfWeek = new ListViewItem(seventhDay); 
            Infragistics.Win.Appearance appearance97 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance98 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance99 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarContainerControl10 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarContainerControl20 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarContainerControl30 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarContainerControl50 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            this.ultraExplorerBarContainerControl1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.ultraGroupBox4 = new Infragistics.Win.Misc.UltraGroupBox();
            this.FlowLayoutIndicators = new FlowLayoutPanel();
            this.chkKeepSameHospital = new System.Windows.Forms.CheckBox();
            this.chkAdvancedSettings = new System.Windows.Forms.CheckBox();
            this.pnlAdvancedSettings = new System.Windows.Forms.Panel();
            this.btnApplyToWeek = new System.Windows.Forms.Button();
            this.udtFrom = new VelnetoDateTimePicker();
            this.lstViewDayOfWeek = new System.Windows.Forms.ListView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.morningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.afternoonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eveningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.udtStartTime = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.udtEndTime = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.label3 = new System.Windows.Forms.Label();
            this.udtTo = new VelnetoDateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.lblDaySelected = new System.Windows.Forms.Label();
            this.ultraExplorerBarContainerControl2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.modalityTree1 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree.ModalityTree();
            this.ccStudiesToBeScheduled = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.ccSummary = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.ultraExplorerBarContainerControl5 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.label6 = new System.Windows.Forms.Label();
            this.legendCtr1 = new LegendCtr();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cmsApptRightClick = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editAppointmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsZoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsZoomLvl1 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsZoomLvl2 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsZoomLvl3 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsZoomLvl4 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsZoomLvl5 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsResetStudyDurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsChangeResource = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsRemoveAppointmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsShowDetailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsMoveConsecutiveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripmnuZoom = new System.Windows.Forms.ToolStripSplitButton();
            this.ToolStripMnubtnZoomLvl1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMnubtnZoomLvl2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMnubtnZoomLvl3 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMnubtnZoomLvl4 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMnubtnZoomLvl5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripbtnDetails = new System.Windows.Forms.ToolStripButton();
            this.ToolStripMnuView = new System.Windows.Forms.ToolStripSplitButton();
            this.ToolStripMnubtnDay = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMnubtnMonth = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMnubtnUtilization = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemAvailability = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLblDateCentered = new System.Windows.Forms.ToolStripLabel();
            this.toolStripFiller = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripbtnCalendar = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripbtnPrevious = new System.Windows.Forms.ToolStripButton();
            this.toolStripbtnNext = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripbtnAdvanced = new System.Windows.Forms.ToolStripButton();
            this.cbxTimeInterval = new Combobox();
            this.pnlModalityUtilization = new System.Windows.Forms.Panel();
            this.pnlAvailability = new Panel();
            this.ugModalityUsage = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.pnlUsageDates = new System.Windows.Forms.Panel();
            this.btnApply = new System.Windows.Forms.Button();
            this.pnlUsageModalities = new System.Windows.Forms.Panel();
            this.modalityTree2 = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalitiesTree.ModalityTree();
            this.AppointmentAvailibityCtrl = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.Availability.AvailabilityCtr();
            this.btnApplyToUsageWeek = new System.Windows.Forms.Button();
            this.udtUsageFrom = new VelnetoDateTimePicker();
            this.lstViewUsageDayOfWeek = new System.Windows.Forms.ListView();
            this.cmsUsageWeekList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.morningUsageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.afternoonUsageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eveningUsageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.udtUsageStartTime = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.udtUsageEndTime = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.label1 = new System.Windows.Forms.Label();
            this.udtUsageTo = new VelnetoDateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.lblUsageDaySelected = new System.Windows.Forms.Label();
            this.lblInvalidConfiguration = new System.Windows.Forms.Label();
            this.calTimeSlots = new Infragistics.Win.UltraWinSchedule.UltraDayView();
            this.ultraCalendarInfo1 = new Infragistics.Win.UltraWinSchedule.UltraCalendarInfo(this.components);
            this.ultraCalendarLook1 = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook(this.components);
            this.ultraMonthViewSingle1 = new Infragistics.Win.UltraWinSchedule.UltraMonthViewSingle();
            this.dtPickerHiden = new VelnetoDateTimePicker();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnSearchYear = new System.Windows.Forms.Button();
            this.btnSuggest = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblError = new System.Windows.Forms.Label();
            this.uddSuggest = new Infragistics.Win.Misc.UltraDropDownButton();
            this.uddRelevantModalities = new Infragistics.Win.Misc.UltraDropDownButton();
            this.lblScheduleNow = new System.Windows.Forms.Label();
            this.ugpSearchSuggest = new System.Windows.Forms.Panel();
            this.btnSearch_NextMonth = new System.Windows.Forms.Button();
            this.btnSearch_NextWeek = new System.Windows.Forms.Button();
            this.btnSearch_NextYear = new System.Windows.Forms.Button();
            this.btnNextDay = new System.Windows.Forms.Button();
            this.pnlSearhcOptions = new System.Windows.Forms.Panel();
            this.pnlScheduleNow = new System.Windows.Forms.Panel();
            this.uebHideShowModalities = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.btnSchedulingSettings = new DataWindowBase.CustomControls.AppointmentCalendar.SchedulingSettings.OpenSchedulingSettingsButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ultraPeekPopup1 = new Velneto.RISr2.r2Common.Controls.PeekPopupControl(this);
            this.rtScheduleSummary = new System.Windows.Forms.RichTextBox();
            this.cmsApptSort = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.sortByModalityTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortByLocationRoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chkShowUnavailable = new System.Windows.Forms.CheckBox();
            this.ultraExplorerBarContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).BeginInit();
            this.ultraGroupBox4.SuspendLayout();
            this.pnlAdvancedSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udtFrom)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udtStartTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udtEndTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udtTo)).BeginInit();
            this.ultraExplorerBarContainerControl2.SuspendLayout();
            this.ultraExplorerBarContainerControl5.SuspendLayout();
            this.cmsApptRightClick.SuspendLayout();
            this.panel2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.pnlModalityUtilization.SuspendLayout();
            this.pnlAvailability.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugModalityUsage)).BeginInit();
            this.pnlUsageDates.SuspendLayout();
            this.pnlUsageModalities.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udtUsageFrom)).BeginInit();
            this.cmsUsageWeekList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udtUsageStartTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udtUsageEndTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udtUsageTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.calTimeSlots)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraMonthViewSingle1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtPickerHiden)).BeginInit();
            this.ugpSearchSuggest.SuspendLayout();
            this.pnlSearhcOptions.SuspendLayout();
            this.pnlScheduleNow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uebHideShowModalities)).BeginInit();
            this.uebHideShowModalities.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraPeekPopup1)).BeginInit();
            this.panel1.SuspendLayout();
            this.cmsApptSort.SuspendLayout();
            this.components = this.components ?? new System.ComponentModel.Container();
            this.contextMenuIndicators = new ContextMenuStrip(components);
            this.selectAllToolStripMenuItem = new ToolStripMenuItem();
            this.deselectAllToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuIndicators.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraExplorerBarContainerControl1
            // 
            this.ultraExplorerBarContainerControl1.Controls.Add(this.ultraGroupBox4);
            this.ultraExplorerBarContainerControl1.Location = new System.Drawing.Point(4, -171);
            this.ultraExplorerBarContainerControl1.Name = "ultraExplorerBarContainerControl1";
            this.ultraExplorerBarContainerControl1.Size = new System.Drawing.Size(249, 280);
            this.ultraExplorerBarContainerControl1.TabIndex = 0;
            // 
            // ultraPeekPopup1
            // 
            this.ultraPeekPopup1.Caption = null;
            appearance99.BackColor = System.Drawing.Color.DimGray;
            appearance99.FontData.SizeInPoints = 12F;
            appearance99.ForeColor = System.Drawing.Color.White;
            this.ultraPeekPopup1.CaptionAppearance = appearance99;
            this.ultraPeekPopup1.UseAppStyling = false;
            // 
            // ultraGroupBox4
            // 
            appearance81.BackColor = System.Drawing.Color.WhiteSmoke;
            appearance81.BackColor2 = System.Drawing.Color.LightSteelBlue;
            appearance81.BackGradientAlignment = Infragistics.Win.GradientAlignment.Client;
            appearance81.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraGroupBox4.Appearance = appearance81;
            this.ultraGroupBox4.Controls.Add(this.chkAdvancedSettings);
            this.ultraGroupBox4.Controls.Add(this.pnlAdvancedSettings);
            this.ultraGroupBox4.Controls.Add(this.FlowLayoutIndicators);
            this.ultraGroupBox4.Controls.Add(this.chkKeepSameHospital);
            this.ultraGroupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGroupBox4.Location = new System.Drawing.Point(0, 0);
            this.ultraGroupBox4.Name = "ultraGroupBox4";
            this.ultraGroupBox4.Size = new System.Drawing.Size(249, 279);
            this.ultraGroupBox4.TabIndex = 0;
            this.ultraGroupBox4.Tag = "";
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.Size = new Size(135, 22);
            this.selectAllToolStripMenuItem.Text = "Select All";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // deselectAllToolStripMenuItem
            // 
            this.deselectAllToolStripMenuItem.Name = "deselectAllToolStripMenuItem";
            this.deselectAllToolStripMenuItem.Size = new Size(135, 22);
            this.deselectAllToolStripMenuItem.Text = "Deselect All";
            this.deselectAllToolStripMenuItem.Click += new System.EventHandler(this.deselectAllToolStripMenuItem_Click);
            // 
            // contextMenuIndicators
            // 
            this.contextMenuIndicators.Items.AddRange(new ToolStripItem[] {
            this.selectAllToolStripMenuItem,
            this.deselectAllToolStripMenuItem});
            this.contextMenuIndicators.Name = "contextMenuIndicators";
            this.contextMenuIndicators.Size = new Size(136, 48);
            // 
            // FlowLayoutIndicators
            // 
            this.FlowLayoutIndicators.AutoScroll = true;
            this.FlowLayoutIndicators.Name = "FlowLayoutIndicators";
            this.FlowLayoutIndicators.Size = new System.Drawing.Size(240, 60);
            this.FlowLayoutIndicators.Location = new System.Drawing.Point(6, 200);
            this.FlowLayoutIndicators.ContextMenuStrip = contextMenuIndicators;
            // 
            // chkKeepSameHospital
            // 
            this.chkKeepSameHospital.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.SameHospital";
            this.chkKeepSameHospital.AutoSize = true;
            this.chkKeepSameHospital.BackColor = System.Drawing.Color.Transparent;
            this.chkKeepSameHospital.Checked = true;
            this.chkKeepSameHospital.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkKeepSameHospital.Location = new System.Drawing.Point(22, 260);
            this.chkKeepSameHospital.Name = "chkKeepSameHospital";
            this.chkKeepSameHospital.Size = new System.Drawing.Size(201, 17);
            this.chkKeepSameHospital.TabIndex = 32;
            this.chkKeepSameHospital.Text = "Keep Appointments at Same Hospital";
            this.chkKeepSameHospital.UseVisualStyleBackColor = false;
            // 
            // chkAdvancedSettings
            // 
            this.chkAdvancedSettings.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.AdvanceSettings";
            this.chkAdvancedSettings.AutoSize = true;
            this.chkAdvancedSettings.BackColor = System.Drawing.Color.Transparent;
            this.chkAdvancedSettings.Location = new System.Drawing.Point(13, 7);
            this.chkAdvancedSettings.Name = "chkAdvancedSettings";
            this.chkAdvancedSettings.Size = new System.Drawing.Size(116, 17);
            this.chkAdvancedSettings.TabIndex = 30;
            this.chkAdvancedSettings.Text = "Ad&vanced Settings";
            this.chkAdvancedSettings.UseVisualStyleBackColor = false;
            this.chkAdvancedSettings.CheckedChanged += new System.EventHandler(this.chkAdvancedSettings_CheckedChanged);
            // 
            // pnlAdvancedSettings
            // 
            this.pnlAdvancedSettings.BackColor = System.Drawing.Color.Transparent;
            this.pnlAdvancedSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAdvancedSettings.Controls.Add(this.btnApplyToWeek);
            this.pnlAdvancedSettings.Controls.Add(this.udtFrom);
            this.pnlAdvancedSettings.Controls.Add(this.lstViewDayOfWeek);
            this.pnlAdvancedSettings.Controls.Add(this.udtStartTime);
            this.pnlAdvancedSettings.Controls.Add(this.udtEndTime);
            this.pnlAdvancedSettings.Controls.Add(this.label3);
            this.pnlAdvancedSettings.Controls.Add(this.udtTo);
            this.pnlAdvancedSettings.Controls.Add(this.label4);
            this.pnlAdvancedSettings.Controls.Add(this.lblDaySelected);
            this.pnlAdvancedSettings.Enabled = false;
            this.pnlAdvancedSettings.Location = new System.Drawing.Point(6, 23);
            this.pnlAdvancedSettings.Name = "pnlAdvancedSettings";
            this.pnlAdvancedSettings.Size = new System.Drawing.Size(240, 175);
            this.pnlAdvancedSettings.TabIndex = 31;
            // 
            // btnApplyToWeek
            // 
            this.btnApplyToWeek.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.Buttons.ApplyToWeek";
            this.btnApplyToWeek.Location = new System.Drawing.Point(124, 130);
            this.btnApplyToWeek.Name = "btnApplyToWeek";
            this.btnApplyToWeek.Size = new System.Drawing.Size(95, 23);
            this.btnApplyToWeek.TabIndex = 22;
            this.btnApplyToWeek.Text = "Apply to Week";
            this.btnApplyToWeek.UseVisualStyleBackColor = true;
            this.btnApplyToWeek.Click += new System.EventHandler(this.btnApplyToWeek_Click);
            // 
            // udtFrom
            // 
            this.udtFrom.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.udtFrom.DateTime = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            this.udtFrom.Location = new System.Drawing.Point(12, 17);
            this.udtFrom.MaskInput = "{date}";
            this.udtFrom.Name = "udtFrom";
            this.udtFrom.Size = new System.Drawing.Size(101, 17);
            this.udtFrom.TabIndex = 2;
            this.udtFrom.Value = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            this.udtFrom.ValueChanged += new System.EventHandler(this.Search_udtFrom_ValueChanged);
            // 
            // lstViewDayOfWeek
            // 
            this.lstViewDayOfWeek.CheckBoxes = true;
            this.lstViewDayOfWeek.ContextMenuStrip = this.contextMenuStrip1;
            this.lstViewDayOfWeek.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lstViewDayOfWeek.FullRowSelect = true;
            this.lstViewDayOfWeek.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstViewDayOfWeek.HideSelection = false;
            firstDayOfWeek.Checked = true;
            firstDayOfWeek.StateImageIndex = 1;
            secondDayOfWeek.Checked = true;
            secondDayOfWeek.StateImageIndex = 1;
            thirdDayOfWeek.Checked = true;
            thirdDayOfWeek.StateImageIndex = 1;
            fourthDayOfWeek.Checked = true;
            fourthDayOfWeek.StateImageIndex = 1;
            fifthDayOfWeek.Checked = true;
            fifthDayOfWeek.StateImageIndex = 1;
            sixthDayOfWeek.Checked = true;
            sixthDayOfWeek.StateImageIndex = 1;
            seventhDayOfWeek.Checked = true;
            seventhDayOfWeek.StateImageIndex = 1;
            this.lstViewDayOfWeek.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            firstDayOfWeek,
            secondDayOfWeek,
            thirdDayOfWeek,
            fourthDayOfWeek,
            fifthDayOfWeek,
            sixthDayOfWeek,
            seventhDayOfWeek});
            this.lstViewDayOfWeek.Location = new System.Drawing.Point(12, 46);
            this.lstViewDayOfWeek.MultiSelect = false;
            this.lstViewDayOfWeek.Name = "lstViewDayOfWeek";
            this.lstViewDayOfWeek.Scrollable = false;
            this.lstViewDayOfWeek.ShowGroups = false;
            this.lstViewDayOfWeek.Size = new System.Drawing.Size(101, 124);
            this.lstViewDayOfWeek.TabIndex = 4;
            this.lstViewDayOfWeek.TileSize = new System.Drawing.Size(1, 20);
            this.lstViewDayOfWeek.UseCompatibleStateImageBehavior = false;
            this.lstViewDayOfWeek.View = System.Windows.Forms.View.List;
            this.lstViewDayOfWeek.VirtualListSize = 8;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.morningToolStripMenuItem,
            this.afternoonToolStripMenuItem,
            this.eveningToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(135, 70);
            // 
            // morningToolStripMenuItem
            // 
            this.morningToolStripMenuItem.Name = "morningToolStripMenuItem";
            this.morningToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.morningToolStripMenuItem.Text = "Morning";
            this.morningToolStripMenuItem.Click += new System.EventHandler(this.Search_morningToolStripMenuItem_Click);
            // 
            // afternoonToolStripMenuItem
            // 
            this.afternoonToolStripMenuItem.Name = "afternoonToolStripMenuItem";
            this.afternoonToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.afternoonToolStripMenuItem.Text = "Afternoon";
            this.afternoonToolStripMenuItem.Click += new System.EventHandler(this.Search_afternoonToolStripMenuItem_Click);
            // 
            // eveningToolStripMenuItem
            // 
            this.eveningToolStripMenuItem.Name = "eveningToolStripMenuItem";
            this.eveningToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.eveningToolStripMenuItem.Text = "Evening";
            this.eveningToolStripMenuItem.Click += new System.EventHandler(this.Search_eveningToolStripMenuItem_Click);
            // 
            // udtStartTime
            // 
            this.udtStartTime.DateTime = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            this.udtStartTime.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.udtStartTime.Location = new System.Drawing.Point(144, 78);
            this.udtStartTime.MaskInput = "{time}";
            this.udtStartTime.Name = "udtStartTime";
            this.udtStartTime.Size = new System.Drawing.Size(75, 21);
            this.udtStartTime.TabIndex = 5;
            this.udtStartTime.Value = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            this.udtStartTime.LostFocus += new System.EventHandler(this.udtStartTime_LostFocus);
            this.udtStartTime.ValueChanged += new System.EventHandler(this.Search_udtStart_ValueChanged);
            // 
            // udtEndTime
            // 
            this.udtEndTime.DateTime = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            this.udtEndTime.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.udtEndTime.Location = new System.Drawing.Point(144, 102);
            this.udtEndTime.MaskInput = "{time}";
            this.udtEndTime.Name = "udtEndTime";
            this.udtEndTime.Size = new System.Drawing.Size(75, 21);
            this.udtEndTime.TabIndex = 6;
            this.udtEndTime.Value = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            this.udtEndTime.LostFocus += new System.EventHandler(this.udtEndTime_LostFocus);
            this.udtEndTime.ValueChanged += new System.EventHandler(this.Search_udtEndTime_ValueChanged);
            // 
            // label3
            // 
            this.label3.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.AdvanceSettings";
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(4, 2);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 13);
            this.label3.TabIndex = 19;
            this.label3.Text = "Date Range";
            // 
            // udtTo
            // 
            this.udtTo.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.udtTo.DateTime = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            this.udtTo.Location = new System.Drawing.Point(123, 17);
            this.udtTo.MaskInput = "{date}";
            this.udtTo.Name = "udtTo";
            this.udtTo.Size = new System.Drawing.Size(101, 17);
            this.udtTo.TabIndex = 3;
            this.udtTo.Value = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            // 
            // label4
            // 
            this.label4.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.AdvanceSettings";
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(121, 63);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(88, 13);
            this.label4.TabIndex = 20;
            this.label4.Tag = "Time Preference :";
            this.label4.Text = "Time Preference:";
            // 
            // lblDaySelected
            // 
            this.lblDaySelected.AutoSize = true;
            this.lblDaySelected.BackColor = System.Drawing.Color.Transparent;
            this.lblDaySelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDaySelected.Location = new System.Drawing.Point(121, 50);
            this.lblDaySelected.Name = "lblDaySelected";
            this.lblDaySelected.Size = new System.Drawing.Size(28, 13);
            this.lblDaySelected.TabIndex = 21;
            this.lblDaySelected.Tag = "{0}\'s";
            this.lblDaySelected.Text = "{0}\'s";
            // 
            // ultraExplorerBarContainerControl2
            // 
            this.ultraExplorerBarContainerControl2.Controls.Add(this.chkShowUnavailable);
            this.ultraExplorerBarContainerControl2.Controls.Add(this.modalityTree1);
            this.ultraExplorerBarContainerControl2.Location = new System.Drawing.Point(4, 116);
            this.ultraExplorerBarContainerControl2.Name = "ultraExplorerBarContainerControl2";
            this.ultraExplorerBarContainerControl2.Size = new System.Drawing.Size(249, 241);
            this.ultraExplorerBarContainerControl2.TabIndex = 5;
            // 
            // modalityTree1
            // 
            this.modalityTree1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.modalityTree1.Location = new System.Drawing.Point(0, 0);
            this.modalityTree1.Name = "modalityTree1";
            this.modalityTree1.Size = new System.Drawing.Size(249, 221);
            this.modalityTree1.TabIndex = 0;
            // 
            // ccStudiesToBeScheduled
            // 
            this.ccStudiesToBeScheduled.Location = new System.Drawing.Point(-10000, -10000);
            this.ccStudiesToBeScheduled.Name = "ccStudiesToBeScheduled";
            this.ccStudiesToBeScheduled.Size = new System.Drawing.Size(249, 127);
            this.ccStudiesToBeScheduled.TabIndex = 1;
            this.ccStudiesToBeScheduled.Visible = false;
            // 
            // ccSummary
            // 
            this.ccSummary.Location = new System.Drawing.Point(-10000, -10000);
            this.ccSummary.Name = "ccSummary";
            this.ccSummary.Size = new System.Drawing.Size(249, 149);
            this.ccSummary.TabIndex = 2;
            this.ccSummary.Visible = false;
            // 
            // ultraExplorerBarContainerControl5
            // 
            this.ultraExplorerBarContainerControl5.Controls.Add(this.label6);
            this.ultraExplorerBarContainerControl5.Controls.Add(this.legendCtr1);
            this.ultraExplorerBarContainerControl5.Controls.Add(this.label8);
            this.ultraExplorerBarContainerControl5.Controls.Add(this.label7);
            this.ultraExplorerBarContainerControl5.Controls.Add(this.label5);
            this.ultraExplorerBarContainerControl5.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraExplorerBarContainerControl5.Name = "ultraExplorerBarContainerControl5";
            this.ultraExplorerBarContainerControl5.Size = new System.Drawing.Size(249, 184);
            this.ultraExplorerBarContainerControl5.TabIndex = 4;
            this.ultraExplorerBarContainerControl5.Visible = false;
            this.ultraExplorerBarContainerControl5.Resize += new System.EventHandler(this.ultraExplorerBarContainerControl5_Resize);
            // 
            // label6
            // 
            this.label6.Image = ((System.Drawing.Image)(resources.GetObject("label6.Image")));
            this.label6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label6.Location = new System.Drawing.Point(108, 159);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(94, 17);
            this.label6.TabIndex = 8;
            this.label6.Text = "      Previous Apt.";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // legendCtr1
            // 
            this.legendCtr1.Location = new System.Drawing.Point(0, 0);
            this.legendCtr1.Name = "legendCtr1";
            this.legendCtr1.Size = new System.Drawing.Size(269, 124);
            this.legendCtr1.TabIndex = 0;
            // 
            // label8
            // 
            this.label8.Image = ((System.Drawing.Image)(resources.GetObject("label8.Image")));
            this.label8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label8.Location = new System.Drawing.Point(108, 128);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(78, 17);
            this.label8.TabIndex = 7;
            this.label8.Text = "      Warning";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.Image = ((System.Drawing.Image)(resources.GetObject("label7.Image")));
            this.label7.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label7.Location = new System.Drawing.Point(22, 127);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(80, 17);
            this.label7.TabIndex = 6;
            this.label7.Text = "      Valid Apt.";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Image = ((System.Drawing.Image)(resources.GetObject("label5.Image")));
            this.label5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label5.Location = new System.Drawing.Point(22, 158);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 17);
            this.label5.TabIndex = 7;
            this.label5.Text = "      Error";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmsApptRightClick
            // 
            this.cmsApptRightClick.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editAppointmentToolStripMenuItem,
            this.cmsZoomToolStripMenuItem,
            this.cmsResetStudyDurationToolStripMenuItem,
            this.cmsRemoveAppointmentToolStripMenuItem,
            this.cmsShowDetailsToolStripMenuItem,
            this.cmsChangeResource,
            this.cmsMoveConsecutiveToolStripMenuItem});
            this.cmsApptRightClick.Name = "contextMenuStrip1";
            this.cmsApptRightClick.Size = new System.Drawing.Size(189, 136);
            // 
            // editAppointmentToolStripMenuItem
            // 
            this.editAppointmentToolStripMenuItem.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.EditAnotherAppointmentWhenScheduling";
            this.editAppointmentToolStripMenuItem.Name = "editAppointmentToolStripMenuItem";
            this.editAppointmentToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.editAppointmentToolStripMenuItem.Text = "Edit Appointment";
            this.editAppointmentToolStripMenuItem.Click += new System.EventHandler(this.editAppointmentToolStripMenuItem_Click);
            // 
            // cmsZoomToolStripMenuItem
            // 
            this.cmsZoomToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmsZoomLvl1,
            this.cmsZoomLvl2,
            this.cmsZoomLvl3,
            this.cmsZoomLvl4,
            this.cmsZoomLvl5});
            this.cmsZoomToolStripMenuItem.Image = Properties.Resources.ZoomIn;
            this.cmsZoomToolStripMenuItem.Name = "cmsZoomToolStripMenuItem";
            this.cmsZoomToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.cmsZoomToolStripMenuItem.Text = "Zoom Level";
            // 
            // cmsZoomLvl1
            // 
            this.cmsZoomLvl1.Name = "cmsZoomLvl1";
            this.cmsZoomLvl1.Size = new System.Drawing.Size(114, 22);
            this.cmsZoomLvl1.Text = "100%";
            this.cmsZoomLvl1.Click += new System.EventHandler(this.cmsZoomLvl1_Click);
            // 
            // cmsZoomLvl2
            // 
            this.cmsZoomLvl2.Name = "cmsZoomLvl2";
            this.cmsZoomLvl2.Size = new System.Drawing.Size(114, 22);
            this.cmsZoomLvl2.Text = "200%";
            this.cmsZoomLvl2.Click += new System.EventHandler(this.cmsZoomLvl2_Click);
            // 
            // cmsZoomLvl3
            // 
            this.cmsZoomLvl3.Name = "cmsZoomLvl3";
            this.cmsZoomLvl3.Size = new System.Drawing.Size(114, 22);
            this.cmsZoomLvl3.Text = "300%";
            this.cmsZoomLvl3.Click += new System.EventHandler(this.cmsZoomLvl3_Click);
            // 
            // cmsZoomLvl4
            // 
            this.cmsZoomLvl4.Name = "cmsZoomLvl4";
            this.cmsZoomLvl4.Size = new System.Drawing.Size(114, 22);
            this.cmsZoomLvl4.Text = "400%";
            this.cmsZoomLvl4.Click += new System.EventHandler(this.cmsZoomLvl4_Click);
            // 
            // cmsZoomLvl5
            // 
            this.cmsZoomLvl5.Name = "cmsZoomLvl5";
            this.cmsZoomLvl5.Size = new System.Drawing.Size(114, 22);
            this.cmsZoomLvl5.Text = "500%";
            this.cmsZoomLvl5.Click += new System.EventHandler(this.cmsZoomLvl5_Click);
            // 
            // cmsResetStudyDurationToolStripMenuItem
            // 
            this.cmsResetStudyDurationToolStripMenuItem.Name = "cmsResetStudyDurationToolStripMenuItem";
            this.cmsResetStudyDurationToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.cmsResetStudyDurationToolStripMenuItem.Text = "Reset Study Duration";
            this.cmsResetStudyDurationToolStripMenuItem.Click += new System.EventHandler(this.cmsResetStudyDurationToolStripMenuItem_Click);
            // 
            // cmsChangeResource
            // 
            this.cmsChangeResource.Name = "cmsChangeResource";
            this.cmsChangeResource.Size = new System.Drawing.Size(188, 22);
            this.cmsChangeResource.Text = "Change Allocated Resources";
            // 
            // cmsRemoveAppointmentToolStripMenuItem
            // 
            this.cmsRemoveAppointmentToolStripMenuItem.Name = "cmsRemoveAppointmentToolStripMenuItem";
            this.cmsRemoveAppointmentToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.cmsRemoveAppointmentToolStripMenuItem.Text = "Remove Appointment";
            this.cmsRemoveAppointmentToolStripMenuItem.Click += new System.EventHandler(this.removeAppointmentToolStripMenuItem_Click);
            // 
            // cmsShowDetailsToolStripMenuItem
            // 
            this.cmsShowDetailsToolStripMenuItem.Name = "cmsShowDetailsToolStripMenuItem";
            this.cmsShowDetailsToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.cmsShowDetailsToolStripMenuItem.Text = "Show Details";
            this.cmsShowDetailsToolStripMenuItem.Click += new System.EventHandler(this.toolStripbtnDetails_Click);
            // 
            // cmsMoveConsecutiveToolStripMenuItem
            // 
            this.cmsMoveConsecutiveToolStripMenuItem.Checked = true;
            this.cmsMoveConsecutiveToolStripMenuItem.CheckOnClick = true;
            this.cmsMoveConsecutiveToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cmsMoveConsecutiveToolStripMenuItem.Name = "cmsMoveConsecutiveToolStripMenuItem";
            this.cmsMoveConsecutiveToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.cmsMoveConsecutiveToolStripMenuItem.Text = "Move Together";
            this.cmsMoveConsecutiveToolStripMenuItem.ToolTipText = "Move Together (Consecutive Appointments)";
            this.cmsMoveConsecutiveToolStripMenuItem.Click += new System.EventHandler(this.moveConsecutiveToolStripMenuItem_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Name = "contextMenuStrip1";
            this.contextMenuStrip2.Size = new System.Drawing.Size(61, 4);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._tsMyViewToolStrip = new MyViewToolStrip();
            this._tsMyViewToolStrip.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Controls.Add(this.toolStrip1);
            this.panel2.Controls.Add(this.cbxTimeInterval);
            this.panel2.Controls.Add(this.pnlModalityUtilization);
            this.panel2.Controls.Add(this.pnlAvailability);
            this.panel2.Controls.Add(this.lblInvalidConfiguration);
            this.panel2.Controls.Add(this.calTimeSlots);
            this.panel2.Controls.Add(this.ultraMonthViewSingle1);
            this.panel2.Controls.Add(this.dtPickerHiden);
            this.panel2.Location = new System.Drawing.Point(0, this._tsMyViewToolStrip.Height);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(664, 410);
            this.panel2.TabIndex = 9;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.CanOverflow = false;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripmnuZoom,
            this.toolStripSeparator1,
            this.toolStripbtnDetails,
            this.ToolStripMnuView,
            this.toolStripSeparator2,
            this.toolStripLblDateCentered,
            this.toolStripFiller,
            this.toolStripSeparator3,
            this.toolStripbtnCalendar,
            this.toolStripSeparator5,
            this.toolStripbtnPrevious,
            this.toolStripbtnNext,
            this.toolStripSeparator4,
            this.toolStripbtnAdvanced});
            this.toolStrip1.Location = new System.Drawing.Point(1, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(645, 25);
            this.toolStrip1.TabIndex = 43;
            this.toolStrip1.Text = "Day View";
            this.toolStrip1.SizeChanged += new System.EventHandler(this.toolStrip1_SizeChanged);
            // 
            // toolStripmnuZoom
            // 
            this.toolStripmnuZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMnubtnZoomLvl1,
            this.ToolStripMnubtnZoomLvl2,
            this.ToolStripMnubtnZoomLvl3,
            this.ToolStripMnubtnZoomLvl4,
            this.ToolStripMnubtnZoomLvl5});
            this.toolStripmnuZoom.Image = Properties.Resources.ZoomIn;
            this.toolStripmnuZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripmnuZoom.Name = "toolStripmnuZoom";
            this.toolStripmnuZoom.Size = new System.Drawing.Size(65, 17);
            this.toolStripmnuZoom.Text = "Zoom";
            this.toolStripmnuZoom.ButtonClick += new System.EventHandler(this.toolStripmnuZoom_ButtonClick);
            // 
            // ToolStripMnubtnZoomLvl1
            // 
            this.ToolStripMnubtnZoomLvl1.Checked = true;
            this.ToolStripMnubtnZoomLvl1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ToolStripMnubtnZoomLvl1.Name = "ToolStripMnubtnZoomLvl1";
            this.ToolStripMnubtnZoomLvl1.Size = new System.Drawing.Size(114, 22);
            this.ToolStripMnubtnZoomLvl1.Text = "100%";
            this.ToolStripMnubtnZoomLvl1.Click += new System.EventHandler(this.ToolStripMnubtnZoomLvl1_Click);
            // 
            // ToolStripMnubtnZoomLvl2
            // 
            this.ToolStripMnubtnZoomLvl2.Name = "ToolStripMnubtnZoomLvl2";
            this.ToolStripMnubtnZoomLvl2.Size = new System.Drawing.Size(114, 22);
            this.ToolStripMnubtnZoomLvl2.Text = "200%";
            this.ToolStripMnubtnZoomLvl2.Click += new System.EventHandler(this.ToolStripMnubtnZoomLvl2_Click);
            // 
            // ToolStripMnubtnZoomLvl3
            // 
            this.ToolStripMnubtnZoomLvl3.Name = "ToolStripMnubtnZoomLvl3";
            this.ToolStripMnubtnZoomLvl3.Size = new System.Drawing.Size(114, 22);
            this.ToolStripMnubtnZoomLvl3.Text = "300%";
            this.ToolStripMnubtnZoomLvl3.Click += new System.EventHandler(this.ToolStripMnubtnZoomLvl3_Click);
            // 
            // ToolStripMnubtnZoomLvl4
            // 
            this.ToolStripMnubtnZoomLvl4.Name = "ToolStripMnubtnZoomLvl4";
            this.ToolStripMnubtnZoomLvl4.Size = new System.Drawing.Size(114, 22);
            this.ToolStripMnubtnZoomLvl4.Text = "400%";
            this.ToolStripMnubtnZoomLvl4.Click += new System.EventHandler(this.ToolStripMnubtnZoomLvl4_Click);
            // 
            // ToolStripMnubtnZoomLvl5
            // 
            this.ToolStripMnubtnZoomLvl5.Name = "ToolStripMnubtnZoomLvl5";
            this.ToolStripMnubtnZoomLvl5.Size = new System.Drawing.Size(114, 22);
            this.ToolStripMnubtnZoomLvl5.Text = "500%";
            this.ToolStripMnubtnZoomLvl5.Click += new System.EventHandler(this.ToolStripMnubtnZoomLvl5_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 20);
            // 
            // toolStripbtnDetails
            // 
            this.toolStripbtnDetails.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.Buttons.Details";
            this.toolStripbtnDetails.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripbtnDetails.Image = ((System.Drawing.Image)(resources.GetObject("toolStripbtnDetails.Image")));
            this.toolStripbtnDetails.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripbtnDetails.Name = "toolStripbtnDetails";
            this.toolStripbtnDetails.Size = new System.Drawing.Size(72, 17);
            this.toolStripbtnDetails.Text = "Show Details";
            this.toolStripbtnDetails.Click += new System.EventHandler(this.toolStripbtnDetails_Click);
            // 
            // ToolStripMnuView
            // 
            this.ToolStripMnuView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ToolStripMnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMnubtnDay,
            this.ToolStripMnubtnMonth,
            this.ToolStripMnubtnUtilization,
            this.ToolStripMenuItemAvailability});
            this.ToolStripMnuView.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.Buttons.View";
            this.ToolStripMnuView.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripMnuView.Image")));
            this.ToolStripMnuView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ToolStripMnuView.Name = "ToolStripMnuView";
            this.ToolStripMnuView.Size = new System.Drawing.Size(67, 17);
            this.ToolStripMnuView.Text = "Day View";
            // 
            // ToolStripMnubtnDay
            // 
            this.ToolStripMnubtnDay.Checked = true;
            this.ToolStripMnubtnDay.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ToolStripMnubtnDay.Name = "ToolStripMnubtnDay";
            this.ToolStripMnubtnDay.Size = new System.Drawing.Size(180, 22);
            this.ToolStripMnubtnDay.Text = "Day View";
            this.ToolStripMnubtnDay.Click += new System.EventHandler(this.ToolStripMnubtnDay_Click);
            // 
            // ToolStripMnubtnMonth
            // 
            this.ToolStripMnubtnMonth.Name = "ToolStripMnubtnMonth";
            this.ToolStripMnubtnMonth.Size = new System.Drawing.Size(180, 22);
            this.ToolStripMnubtnMonth.Text = "Month View";
            this.ToolStripMnubtnMonth.Click += new System.EventHandler(this.ToolStripMnubtnMonth_Click);
            // 
            // ToolStripMnubtnUtilization
            // 
            this.ToolStripMnubtnUtilization.Name = "ToolStripMnubtnUtilization";
            this.ToolStripMnubtnUtilization.Size = new System.Drawing.Size(180, 22);
            this.ToolStripMnubtnUtilization.Text = "Utilization Overview";
            this.ToolStripMnubtnUtilization.Click += new System.EventHandler(this.ToolStripMnubtnUtilization_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 20);
            // 
            // toolStripLblDateCentered
            // 
            this.toolStripLblDateCentered.AutoSize = false;
            this.toolStripLblDateCentered.Name = "toolStripLblDateCentered";
            this.toolStripLblDateCentered.Size = new System.Drawing.Size(120, 16);
            this.toolStripLblDateCentered.Text = "Wednesday, February 18, 2009";
            this.toolStripLblDateCentered.Click += new System.EventHandler(this.toolStripLblDateCentered_Click);
            System.Drawing.Font fBold = this.toolStripLblDateCentered.Font;
            System.Drawing.FontStyle style = fBold.Style;
            if ((style & System.Drawing.FontStyle.Bold) == 0)
            {
                style |= System.Drawing.FontStyle.Bold;
                fBold = new System.Drawing.Font(fBold, style);
            }
            this.toolStripLblDateCentered.Font = fBold;
            // 
            // toolStripFiller
            // 
            this.toolStripFiller.AutoSize = false;
            this.toolStripFiller.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.None;
            this.toolStripFiller.Name = "toolStripFiller";
            this.toolStripFiller.Size = new System.Drawing.Size(15, 17);
            this.toolStripFiller.Click += new System.EventHandler(this.toolStripLblDateCentered_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 20);
            // 
            // toolStripbtnCalendar
            // 
            this.toolStripbtnCalendar.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.Buttons.Calendar";
            this.toolStripbtnCalendar.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripbtnCalendar.Image = Properties.Resources.Calendar;
            this.toolStripbtnCalendar.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripbtnCalendar.Name = "toolStripbtnCalendar";
            this.toolStripbtnCalendar.Size = new System.Drawing.Size(23, 17);
            this.toolStripbtnCalendar.Text = "toolStripButton1";
            this.toolStripbtnCalendar.ToolTipText = "Calendar";
            this.toolStripbtnCalendar.Click += new System.EventHandler(this.toolStripbtnCalendar_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 20);
            // 
            // toolStripbtnPrevious
            // 
            this.toolStripbtnPrevious.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.Buttons.Previous";
            this.toolStripbtnPrevious.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripbtnPrevious.Image = ((System.Drawing.Image)(resources.GetObject("toolStripbtnPrevious.Image")));
            this.toolStripbtnPrevious.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripbtnPrevious.Name = "toolStripbtnPrevious";
            this.toolStripbtnPrevious.Size = new System.Drawing.Size(74, 17);
            this.toolStripbtnPrevious.Text = "Previous Day";
            this.toolStripbtnPrevious.ToolTipText = "Previous Day";
            this.toolStripbtnPrevious.Click += new System.EventHandler(this.toolStripbtnPrevious_Click);
            // 
            // toolStripbtnNext
            // 
            this.toolStripbtnNext.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.Buttons.Next";
            this.toolStripbtnNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripbtnNext.Image = ((System.Drawing.Image)(resources.GetObject("toolStripbtnNext.Image")));
            this.toolStripbtnNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripbtnNext.Name = "toolStripbtnNext";
            this.toolStripbtnNext.Size = new System.Drawing.Size(56, 17);
            this.toolStripbtnNext.Text = "Next Day";
            this.toolStripbtnNext.ToolTipText = "Next Day";
            this.toolStripbtnNext.Click += new System.EventHandler(this.toolStripbtnNext_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 20);
            // 
            // toolStripbtnAdvanced
            // 
            this.toolStripbtnAdvanced.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.Buttons.Advanced";
            this.toolStripbtnAdvanced.Checked = true;
            this.toolStripbtnAdvanced.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripbtnAdvanced.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripbtnAdvanced.Image = ((System.Drawing.Image)(resources.GetObject("toolStripbtnAdvanced.Image")));
            this.toolStripbtnAdvanced.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripbtnAdvanced.Name = "toolStripbtnAdvanced";
            this.toolStripbtnAdvanced.Size = new System.Drawing.Size(23, 17);
            this.toolStripbtnAdvanced.Text = "collapse";
            this.toolStripbtnAdvanced.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // cbxTimeInterval
            // 
            this.cbxTimeInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTimeInterval.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxTimeInterval.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxTimeInterval.FormattingEnabled = true;
            this.cbxTimeInterval.Items.AddRange(new object[] {
            "1",
            "5",
            "10",
            "15"});
            this.cbxTimeInterval.Location = new System.Drawing.Point(3, 17);
            this.cbxTimeInterval.Name = "cbxTimeInterval";
            this.cbxTimeInterval.Size = new System.Drawing.Size(39, 19);
            this.cbxTimeInterval.TabIndex = 0;
            this.cbxTimeInterval.Visible = false;
            this.cbxTimeInterval.SelectedIndex = 0;
            this.cbxTimeInterval.SelectedIndexChanged += new System.EventHandler(this.cbxTimeInterval_SelectedIndexChanged);
            // 
            // pnlModalityUtilization
            // 
            this.pnlModalityUtilization.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlModalityUtilization.Controls.Add(this.ugModalityUsage);
            this.pnlModalityUtilization.Controls.Add(this.pnlUsageDates);
            this.pnlModalityUtilization.Location = new System.Drawing.Point(3, 20);
            this.pnlModalityUtilization.Name = "pnlModalityUtilization";
            this.pnlModalityUtilization.Size = new System.Drawing.Size(661, 390);
            this.pnlModalityUtilization.TabIndex = 45;
            this.pnlModalityUtilization.Visible = false;
            // 
            // pnlAvailability
            // 
            this.pnlAvailability.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlAvailability.Controls.Add(this.AppointmentAvailibityCtrl);
            this.pnlAvailability.Location = new System.Drawing.Point(3, 20);
            this.pnlAvailability.Name = "pnlAvailability";
            this.pnlAvailability.Size = new System.Drawing.Size(661, 390);
            this.pnlAvailability.TabIndex = 55;
            this.pnlAvailability.Visible = false;
            //
            // AppointmentAvailibityCtrl
            //
            this.AppointmentAvailibityCtrl.Dock = DockStyle.Fill;
            this.AppointmentAvailibityCtrl.Location = new System.Drawing.Point(0, 0);
            this.AppointmentAvailibityCtrl.Name = "AppointmentAvailibity";
            this.AppointmentAvailibityCtrl.Size = new System.Drawing.Size(236, 149);
            this.AppointmentAvailibityCtrl.TabIndex = 56;
            AppointmentAvailibityCtrl.btnApplyRange.Click += new System.EventHandler(AvailabilityOverview_btnApplyRange_Click);
            AppointmentAvailibityCtrl.cbStudyList.SelectedValueChanged += new System.EventHandler(AvailabilityOverview_btnApplyRange_Click);
            AppointmentAvailibityCtrl.tabControl1.Selected += new TabControlEventHandler(AvailabilityOverview_tabControl1_Selected);
            AppointmentAvailibityCtrl.btnPreviousRange.Click += new EventHandler(AvailabilityOverview_btnPreviousRange_Click);
            AppointmentAvailibityCtrl.btnNextRange.Click += new EventHandler(AvailabilityOverview_btnNextRange_Click);
            AppointmentAvailibityCtrl.Load += AvailabilityOverview_AppointmentAvailibityCtrl_Load;


            AppointmentAvailibityCtrl.UCAvailabilityInfo.BeforeDisplayAppointmentDialog+=AvailabilityOverview_BeforeDisplayAppointmentDialog;
            // 
            // ugModalityUsage
            // 
            this.ugModalityUsage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ugModalityUsage.DisplayLayout.Appearance = appearance1;
            this.ugModalityUsage.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugModalityUsage.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance14.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance14.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance14.BorderColor = System.Drawing.SystemColors.Window;
            this.ugModalityUsage.DisplayLayout.GroupByBox.Appearance = appearance14;
            appearance15.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugModalityUsage.DisplayLayout.GroupByBox.BandLabelAppearance = appearance15;
            this.ugModalityUsage.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance18.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance18.BackColor2 = System.Drawing.SystemColors.Control;
            appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance18.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ugModalityUsage.DisplayLayout.GroupByBox.PromptAppearance = appearance18;
            this.ugModalityUsage.DisplayLayout.MaxColScrollRegions = 1;
            this.ugModalityUsage.DisplayLayout.MaxRowScrollRegions = 1;
            appearance24.BackColor = System.Drawing.SystemColors.Window;
            appearance24.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ugModalityUsage.DisplayLayout.Override.ActiveCellAppearance = appearance24;
            appearance26.BackColor = System.Drawing.SystemColors.Highlight;
            appearance26.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ugModalityUsage.DisplayLayout.Override.ActiveRowAppearance = appearance26;
            this.ugModalityUsage.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ugModalityUsage.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugModalityUsage.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.ugModalityUsage.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ugModalityUsage.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance32.BackColor = System.Drawing.SystemColors.Window;
            this.ugModalityUsage.DisplayLayout.Override.CardAreaAppearance = appearance32;
            appearance35.BorderColor = System.Drawing.Color.Silver;
            appearance35.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugModalityUsage.DisplayLayout.Override.CellAppearance = appearance35;
            this.ugModalityUsage.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ugModalityUsage.DisplayLayout.Override.CellPadding = 0;
            appearance38.BackColor = System.Drawing.SystemColors.Control;
            appearance38.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance38.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance38.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance38.BorderColor = System.Drawing.SystemColors.Window;
            this.ugModalityUsage.DisplayLayout.Override.GroupByRowAppearance = appearance38;
            appearance39.TextHAlignAsString = "Left";
            this.ugModalityUsage.DisplayLayout.Override.HeaderAppearance = appearance39;
            this.ugModalityUsage.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugModalityUsage.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance41.BackColor = System.Drawing.SystemColors.Window;
            appearance41.BorderColor = System.Drawing.Color.Silver;
            this.ugModalityUsage.DisplayLayout.Override.RowAppearance = appearance41;
            this.ugModalityUsage.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugModalityUsage.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugModalityUsage.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugModalityUsage.DisplayLayout.Override.SelectTypeGroupByRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.ugModalityUsage.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ugModalityUsage.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            appearance45.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ugModalityUsage.DisplayLayout.Override.TemplateAddRowAppearance = appearance45;
            this.ugModalityUsage.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugModalityUsage.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;

            this.ugModalityUsage.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ugModalityUsage.Location = new System.Drawing.Point(262, 17);
            this.ugModalityUsage.Name = "ugModalityUsage";
            this.ugModalityUsage.Size = new System.Drawing.Size(387, 367);
            this.ugModalityUsage.TabIndex = 35;
            this.ugModalityUsage.Text = "ultraGrid1";
            // 
            // pnlUsageDates
            // 
            this.pnlUsageDates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlUsageDates.BackColor = System.Drawing.Color.Transparent;
            this.pnlUsageDates.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlUsageDates.Controls.Add(this.btnApply);
            this.pnlUsageDates.Controls.Add(this.pnlUsageModalities);
            this.pnlUsageDates.Controls.Add(this.btnApplyToUsageWeek);
            this.pnlUsageDates.Controls.Add(this.udtUsageFrom);
            this.pnlUsageDates.Controls.Add(this.lstViewUsageDayOfWeek);
            this.pnlUsageDates.Controls.Add(this.udtUsageStartTime);
            this.pnlUsageDates.Controls.Add(this.udtUsageEndTime);
            this.pnlUsageDates.Controls.Add(this.label1);
            this.pnlUsageDates.Controls.Add(this.udtUsageTo);
            this.pnlUsageDates.Controls.Add(this.label2);
            this.pnlUsageDates.Controls.Add(this.lblUsageDaySelected);
            this.pnlUsageDates.Location = new System.Drawing.Point(3, 16);
            this.pnlUsageDates.Name = "pnlUsageDates";
            this.pnlUsageDates.Size = new System.Drawing.Size(247, 368);
            this.pnlUsageDates.TabIndex = 31;
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnApply.Location = new System.Drawing.Point(165, 334);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 45;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // pnlUsageModalities
            // 
            this.pnlUsageModalities.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlUsageModalities.Controls.Add(this.modalityTree2);
            this.pnlUsageModalities.Location = new System.Drawing.Point(4, 176);
            this.pnlUsageModalities.Name = "pnlUsageModalities";
            this.pnlUsageModalities.Size = new System.Drawing.Size(236, 149);
            this.pnlUsageModalities.TabIndex = 33;
            // 
            // modalityTree2
            // 
            this.modalityTree2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modalityTree2.Location = new System.Drawing.Point(0, 0);
            this.modalityTree2.Name = "modalityTree2";
            this.modalityTree2.Size = new System.Drawing.Size(236, 149);
            this.modalityTree2.TabIndex = 32;
            // 
            // btnApplyToUsageWeek
            // 
            this.btnApplyToUsageWeek.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.Buttons.ApplyToWeek";
            this.btnApplyToUsageWeek.Location = new System.Drawing.Point(124, 130);
            this.btnApplyToUsageWeek.Name = "btnApplyToUsageWeek";
            this.btnApplyToUsageWeek.Size = new System.Drawing.Size(95, 23);
            this.btnApplyToUsageWeek.TabIndex = 22;
            this.btnApplyToUsageWeek.Text = "Apply to Week";
            this.btnApplyToUsageWeek.UseVisualStyleBackColor = true;
            this.btnApplyToUsageWeek.Click += new System.EventHandler(this.btnApplyToUsageWeek_Click);
            // 
            // udtUsageFrom
            // 
            this.udtUsageFrom.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.udtUsageFrom.DateTime = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            this.udtUsageFrom.Location = new System.Drawing.Point(12, 17);
            this.udtUsageFrom.MaskInput = "{date}";
            this.udtUsageFrom.Name = "udtUsageFrom";
            this.udtUsageFrom.Size = new System.Drawing.Size(101, 17);
            this.udtUsageFrom.TabIndex = 2;
            this.udtUsageFrom.Value = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            this.udtUsageFrom.ValueChanged += new System.EventHandler(this.Utilization_udtUsageFrom_ValueChanged);
            // 
            // lstViewUsageDayOfWeek
            // 
            this.lstViewUsageDayOfWeek.CheckBoxes = true;
            this.lstViewUsageDayOfWeek.ContextMenuStrip = this.cmsUsageWeekList;
            this.lstViewUsageDayOfWeek.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.lstViewUsageDayOfWeek.FullRowSelect = true;
            this.lstViewUsageDayOfWeek.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstViewUsageDayOfWeek.HideSelection = false;
            firstUsageDayOfWeek.Checked = true;
            firstUsageDayOfWeek.StateImageIndex = 1;
            secondUsageDayOfWeek.Checked = true;
            secondUsageDayOfWeek.StateImageIndex = 1;
            thirdUsageDayOfWeek.Checked = true;
            thirdUsageDayOfWeek.StateImageIndex = 1;
            fourthUsageDayOfWeek.Checked = true;
            fourthUsageDayOfWeek.StateImageIndex = 1;
            fifthUsageDayOfWeek.Checked = true;
            fifthUsageDayOfWeek.StateImageIndex = 1;
            sixthUsageDayOfWeek.Checked = true;
            sixthUsageDayOfWeek.StateImageIndex = 1;
            seventhUsageDayOfWeek.Checked = true;
            seventhUsageDayOfWeek.StateImageIndex = 1;
            this.lstViewUsageDayOfWeek.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            firstUsageDayOfWeek,
            secondUsageDayOfWeek,
            thirdUsageDayOfWeek,
            fourthUsageDayOfWeek,
            fifthUsageDayOfWeek,
            sixthUsageDayOfWeek,
            seventhUsageDayOfWeek});
            this.lstViewUsageDayOfWeek.Location = new System.Drawing.Point(12, 46);
            this.lstViewUsageDayOfWeek.MultiSelect = false;
            this.lstViewUsageDayOfWeek.Name = "lstViewUsageDayOfWeek";
            this.lstViewUsageDayOfWeek.Scrollable = false;
            this.lstViewUsageDayOfWeek.ShowGroups = false;
            this.lstViewUsageDayOfWeek.Size = new System.Drawing.Size(101, 124);
            this.lstViewUsageDayOfWeek.TabIndex = 4;
            this.lstViewUsageDayOfWeek.TileSize = new System.Drawing.Size(1, 20);
            this.lstViewUsageDayOfWeek.UseCompatibleStateImageBehavior = false;
            this.lstViewUsageDayOfWeek.View = System.Windows.Forms.View.List;
            this.lstViewUsageDayOfWeek.VirtualListSize = 8;
            // 
            // cmsUsageWeekList
            // 
            this.cmsUsageWeekList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.morningUsageMenuItem,
            this.afternoonUsageMenuItem,
            this.eveningUsageMenuItem});
            this.cmsUsageWeekList.Name = "contextMenuStrip1";
            this.cmsUsageWeekList.Size = new System.Drawing.Size(135, 70);
            // 
            // morningUsageMenuItem
            // 
            this.morningUsageMenuItem.Name = "morningUsageMenuItem";
            this.morningUsageMenuItem.Size = new System.Drawing.Size(134, 22);
            this.morningUsageMenuItem.Text = "Morning";
            this.morningUsageMenuItem.Click += new System.EventHandler(this.Utilization_morningUsageMenuItem_Click);
            // 
            // afternoonUsageMenuItem
            // 
            this.afternoonUsageMenuItem.Name = "afternoonUsageMenuItem";
            this.afternoonUsageMenuItem.Size = new System.Drawing.Size(134, 22);
            this.afternoonUsageMenuItem.Text = "Afternoon";
            this.afternoonUsageMenuItem.Click += new System.EventHandler(this.Utilization_afternoonUsageMenuItem_Click);
            // 
            // eveningUsageMenuItem
            // 
            this.eveningUsageMenuItem.Name = "eveningUsageMenuItem";
            this.eveningUsageMenuItem.Size = new System.Drawing.Size(134, 22);
            this.eveningUsageMenuItem.Text = "Evening";
            this.eveningUsageMenuItem.Click += new System.EventHandler(this.Utilization_eveningUsageMenuItem_Click);
            // 
            // udtUsageStartTime
            // 
            this.udtUsageStartTime.DateTime = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            this.udtUsageStartTime.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.udtUsageStartTime.Location = new System.Drawing.Point(144, 78);
            this.udtUsageStartTime.MaskInput = "{time}";
            this.udtUsageStartTime.Name = "udtUsageStartTime";
            this.udtUsageStartTime.Size = new System.Drawing.Size(75, 21);
            this.udtUsageStartTime.TabIndex = 5;
            this.udtUsageStartTime.Value = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            this.udtUsageStartTime.ValueChanged += new System.EventHandler(this.Utilization_udtUsageStart_ValueChanged);
            // 
            // udtUsageEndTime
            // 
            this.udtUsageEndTime.DateTime = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            this.udtUsageEndTime.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.udtUsageEndTime.Location = new System.Drawing.Point(144, 102);
            this.udtUsageEndTime.MaskInput = "{time}";
            this.udtUsageEndTime.Name = "udtUsageEndTime";
            this.udtUsageEndTime.Size = new System.Drawing.Size(75, 21);
            this.udtUsageEndTime.TabIndex = 6;
            this.udtUsageEndTime.Value = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            this.udtUsageEndTime.ValueChanged += new System.EventHandler(this.Utilization_udtUsageEndTime_ValueChanged);
            // 
            // label1
            // 
            this.label1.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.AdvanceSettings";
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(4, 2);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 19;
            this.label1.Text = "Date Range";
            // 
            // udtUsageTo
            // 
            this.udtUsageTo.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.udtUsageTo.DateTime = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            this.udtUsageTo.Location = new System.Drawing.Point(123, 17);
            this.udtUsageTo.MaskInput = "{date}";
            this.udtUsageTo.Name = "udtUsageTo";
            this.udtUsageTo.Size = new System.Drawing.Size(101, 17);
            this.udtUsageTo.TabIndex = 3;
            this.udtUsageTo.Value = new System.DateTime(2008, 12, 4, 0, 0, 0, 0);
            // 
            // label2
            // 
            this.label2.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.AdvanceSettings";
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(121, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 13);
            this.label2.TabIndex = 20;
            this.label2.Tag = "Time Preference :";
            this.label2.Text = "Time Preference:";
            // 
            // lblUsageDaySelected
            // 
            this.lblUsageDaySelected.AutoSize = true;
            this.lblUsageDaySelected.BackColor = System.Drawing.Color.Transparent;
            this.lblUsageDaySelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUsageDaySelected.Location = new System.Drawing.Point(121, 50);
            this.lblUsageDaySelected.Name = "lblUsageDaySelected";
            this.lblUsageDaySelected.Size = new System.Drawing.Size(28, 13);
            this.lblUsageDaySelected.TabIndex = 21;
            this.lblUsageDaySelected.Tag = "{0}\'s";
            this.lblUsageDaySelected.Text = "{0}\'s";
            // 
            // lblInvalidConfiguration
            // 
            this.lblInvalidConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInvalidConfiguration.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInvalidConfiguration.Image = Properties.Resources.FlagVector;
            this.lblInvalidConfiguration.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblInvalidConfiguration.Location = new System.Drawing.Point(54, 23);
            this.lblInvalidConfiguration.Name = "lblInvalidConfiguration";
            this.lblInvalidConfiguration.Size = new System.Drawing.Size(592, 124);
            this.lblInvalidConfiguration.TabIndex = 25;
            this.lblInvalidConfiguration.Text = "     Your Users Modality Schedule Group ...";
            this.lblInvalidConfiguration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblInvalidConfiguration.Visible = false;
            // 
            // calTimeSlots
            // 
            this.calTimeSlots.AllowAppointmentResizing = true;
            appearance97.BackColor = System.Drawing.Color.WhiteSmoke;
            appearance97.BackColor2 = System.Drawing.Color.LightSteelBlue;
            appearance97.BackGradientAlignment = Infragistics.Win.GradientAlignment.Client;
            appearance97.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.calTimeSlots.Appearance = appearance97;
            this.calTimeSlots.AppointmentShadowVisible = Infragistics.Win.DefaultableBoolean.False;
            this.calTimeSlots.AutoAppointmentCreate = true;
            this.calTimeSlots.AutoSizeTimeSlotHeigth = false;
            this.calTimeSlots.CalendarInfo = this.ultraCalendarInfo1;
            this.calTimeSlots.CalendarLook = this.ultraCalendarLook1;
            this.calTimeSlots.ContextMenuStrip = this.cmsApptRightClick;
            this.calTimeSlots.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.calTimeSlots.Dock = System.Windows.Forms.DockStyle.None;
            this.calTimeSlots.GroupingStyle = DayViewGroupingStyle.OwnerWithinDate;

            this.calTimeSlots.AfterAppointmentsDeleted += new AfterAppointmentsDeletedEventHandler(calTimeSlots_AfterAppointmentsDeleted);
            this.calTimeSlots.BeforeAppointmentsMoved += CalendarEvents_calTimeSlots_BeforeAppointmentsMoved;
            this.calTimeSlots.AfterAppointmentsMoved += CalendarEvents_calTimeSlots_AfterAppointmentsMoved;
            this.calTimeSlots.AfterAppointmentEdited += new Infragistics.Win.UltraWinSchedule.AfterAppointmentEditedEventHandler(this.CalendarEvents_calTimeSlots_AfterAppointmentChanged);
            this.calTimeSlots.BeforeAppointmentToolTipDisplayed += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentToolTipDisplayedEventHandler(this.CalendarEvents_calTimeSlots_BeforeAppointmentToolTipDisplayed);
            this.calTimeSlots.MouseMove += new System.Windows.Forms.MouseEventHandler(this.calTimeSlots_MouseMove);
            this.calTimeSlots.MouseEnterElement += new UIElementEventHandler(this.calTimeSlots_MouseEnterElement);
            this.calTimeSlots.MouseLeaveElement += new UIElementEventHandler(this.calTimeSlots_MouseLeaveElement);
            this.calTimeSlots.MouseUp += new MouseEventHandler(this.CalendarEvents_calTimeSlots_MouseUp);
            this.calTimeSlots.MouseDown += new MouseEventHandler(CalendarEvents_calTimeSlots_MouseDown);
            calTimeSlots.BeforeAppointmentResized += new BeforeAppointmentResizedEventHandler(CalendarEvents_calTimeSlots_BeforeAppointmentResized);
            calTimeSlots.BeforeAppointmentEdited += CalendarEvents_calTimeSlots_BeforeAppointmentEdited;
            calTimeSlots.BeforeActiveOwnerChanged += new BeforeActiveOwnerChangedEventHandler(CalendarEvents_calTimeSlots_BeforeActiveOwnerChanged);
            calTimeSlots.BeforeAppointmentsDeleted += CalendarEvents_calTimeSlots_BeforeAppointmentsDeleted;
            this.calTimeSlots.AfterAppointmentResized += new Infragistics.Win.UltraWinSchedule.AfterAppointmentResizedEventHandler(CalendarEvents_calTimeSlots_AfterAppointmentResized);
            this.calTimeSlots.ToolTipRequested += new Infragistics.Win.UltraWinSchedule.ToolTipRequest(CalendarEvents_calTimeSlots_ToolTipRequested);
            this.calTimeSlots.Resize += new System.EventHandler(this.calTimeSlots_Resize);
            this.calTimeSlots.SizeChanged += new System.EventHandler(this.calTimeSlots_SizeChanged);
            this.calTimeSlots.Location = new System.Drawing.Point(0, 0);
            this.calTimeSlots.Name = "calTimeSlots";
            this.calTimeSlots.PreferredColumnWidth = 33;
            this.calTimeSlots.ShowOwnerHeader = Infragistics.Win.DefaultableBoolean.True;
            this.calTimeSlots.Size = new System.Drawing.Size(664, 386);
            this.calTimeSlots.TabIndex = 1;
            this.calTimeSlots.Text = "ultraDayView1";
            appearance98.FontData.Name = "Tahoma";
            this.calTimeSlots.TimeSlotDescriptorAppearance = appearance98;
            this.calTimeSlots.TimeSlotDescriptorLabelStyle = Infragistics.Win.UltraWinSchedule.TimeSlotDescriptorLabelStyle.EveryTimeSlot;
            this.calTimeSlots.TimeSlotInterval = Infragistics.Win.UltraWinSchedule.TimeSlotInterval.OneMinute;
            // 
            // ultraCalendarInfo1
            // 
            this.ultraCalendarInfo1.AllowAllDayEvents = false;
            this.ultraCalendarInfo1.DataBindingsForAppointments.BindingContextControl = this;
            this.ultraCalendarInfo1.DataBindingsForOwners.BindingContextControl = this;
            this.ultraCalendarInfo1.SelectTypeDay = Infragistics.Win.UltraWinSchedule.SelectType.Single;

            this.ultraCalendarInfo1.AfterSelectedAppointmentsChange += CalendarEvents_ultraCalendarInfo1_AfterAppointmentSelectedOrRemoved;

            ultraCalendarInfo1.AfterCloseAppointmentDialog += UltraCalendarInfo1_AfterCloseAppointmentDialog;
            ultraCalendarInfo1.BeforeAppointmentRemoved += CalendarEvents_ultraCalendarInfo1_BeforeAppointmentRemoved;
            ultraCalendarInfo1.AfterAppointmentRemoved += CalendarEvents_ultraCalendarInfo1_AfterAppointmentSelectedOrRemoved;
            
            ultraCalendarInfo1.AfterAppointmentAdded += CalendarEvents_calTimeSlots_AfterAppointmentAdded;
            ultraCalendarInfo1.BeforeDisplayAppointmentDialog += CalendarEvents_ultraCalendarInfo1_BeforeDisplayAppointmentDialog;
            ultraCalendarInfo1.BeforeDisplayAppointmentDialogEnded += CalendarEvents_ultraCalendarInfo1_BeforeDisplayAppointmentDialogEnded;
            ultraCalendarInfo1.AfterActiveDayChanged += new Infragistics.Win.UltraWinSchedule.AfterActiveDayChangedEventHandler(CalendarEvents_ultraCalendarInfo1_AfterActiveDayChanged);
            ultraCalendarInfo1.BeforeSelectedAppointmentsChange += new Infragistics.Win.UltraWinSchedule.BeforeSelectedAppointmentsChangeEventHandler(this.CalendarEvents_ultraCalendarInfo1_BeforeSelectedAppointmentsChange);
            // 
            // ultraCalendarLook1
            // 
            this.ultraCalendarLook1.ViewStyle = Infragistics.Win.UltraWinSchedule.ViewStyle.Hybrid;
            // 
            // ultraMonthViewSingle1
            // 
            this.ultraMonthViewSingle1.ActivityDisplayStyle = Infragistics.Win.UltraWinSchedule.ActivityDisplayStyleEnum.InlineText;
            this.ultraMonthViewSingle1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.ultraMonthViewSingle1.AutoAppointmentDialog = false;
            this.ultraMonthViewSingle1.CalendarInfo = this.ultraCalendarInfo1;
            this.ultraMonthViewSingle1.DayOfWeekHeaderDisplayStyle = Infragistics.Win.UltraWinSchedule.DayDisplayStyleEnum.Full;
            this.ultraMonthViewSingle1.Location = new System.Drawing.Point(0, 17);
            this.ultraMonthViewSingle1.Name = "ultraMonthViewSingle1";
            this.ultraMonthViewSingle1.ShowClickToAddIndicator = Infragistics.Win.DefaultableBoolean.False;
            this.ultraMonthViewSingle1.ShowOwnerHeader = Infragistics.Win.DefaultableBoolean.False;
            this.ultraMonthViewSingle1.Size = new System.Drawing.Size(664, 371);
            this.ultraMonthViewSingle1.TabIndex = 6;
            this.ultraMonthViewSingle1.TimeDisplayStyle = Infragistics.Win.UltraWinSchedule.TimeDisplayStyleEnum.TimeText;
            this.ultraMonthViewSingle1.TipStyleActivity = Infragistics.Win.UltraWinSchedule.TipStyleActivity.EasyReading;
            this.ultraMonthViewSingle1.WeekendDisplayStyle = Infragistics.Win.UltraWinSchedule.WeekendDisplayStyleEnum.NoHighlight;
            this.ultraMonthViewSingle1.WeekHeaderDisplayStyle = Infragistics.Win.UltraWinSchedule.WeekHeaderDisplayStyle.NoText;
            this.ultraMonthViewSingle1.DoubleClick += new EventHandler(this.MonthView_ultraMonthViewSingle1_DoubleClick);
            //
            // dtPickerHiden
            //
            this.dtPickerHiden.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.dtPickerHiden.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;

            this.dtPickerHiden.Location = new System.Drawing.Point(233, 49);
            this.dtPickerHiden.Name = "dtPickerHiden";
            this.dtPickerHiden.Size = new System.Drawing.Size(17, 17);
            this.dtPickerHiden.TabIndex = 44;
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnNext.Enabled = false;
            this.btnNext.Location = new System.Drawing.Point(804, 381);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(59, 23);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "&Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.Search_btnNext_Click);
            // 
            // btnSearchYear
            // 
            this.btnSearchYear.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnSearchYear.Visible = false;
            this.btnSearchYear.Enabled = false;
            this.btnSearchYear.Location = new System.Drawing.Point(-1, -1);
            this.btnSearchYear.Name = "btnSearchYear";
            this.btnSearchYear.Size = new System.Drawing.Size(59, 23);
            this.btnSearchYear.TabIndex = 1;
            this.btnSearchYear.Text = "&SearchYear";
            this.btnSearchYear.UseVisualStyleBackColor = true;
            this.btnSearchYear.Click += new System.EventHandler(this.btnSearch_NextOneYear_Click);
            // 
            // btnSuggest
            // 
            this.btnSuggest.Location = new System.Drawing.Point(0, 0);
            this.btnSuggest.Name = "btnSuggest";
            this.btnSuggest.Size = new System.Drawing.Size(61, 23);
            this.btnSuggest.TabIndex = 0;
            this.btnSuggest.Text = "&Search";
            this.btnSuggest.UseVisualStyleBackColor = true;
            this.btnSuggest.Click += new System.EventHandler(this.Search_btnSuggest_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "GreenLight.ico");
            this.imageList1.Images.SetKeyName(1, "RedLight.ico");
            // 
            // lblError
            // 
            this.lblError.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.lblError.Image = ((System.Drawing.Image)(resources.GetObject("lblError.Image")));
            this.lblError.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblError.Location = new System.Drawing.Point(676, 344);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(132, 28);
            this.lblError.TabIndex = 24;
            this.lblError.Text = "     Missing Appointments ";
            this.lblError.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblError.Visible = false;
            // 
            // uddSuggest
            // 
            this.uddSuggest.AccessibleDescription = "";
            this.uddSuggest.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
            this.uddSuggest.Location = new System.Drawing.Point(-1, 1);
            this.uddSuggest.Name = "uddSuggest";
            this.uddSuggest.Size = new System.Drawing.Size(74, 22);
            this.uddSuggest.TabIndex = 0;
            this.uddSuggest.Text = "Search";
            this.uddSuggest.Click += new System.EventHandler(this.uddSuggest_Click);
            // 
            // uddRelevantModalities
            // 
            this.uddRelevantModalities.AccessibleDescription = "";
            this.uddRelevantModalities.Style = Infragistics.Win.Misc.SplitButtonDisplayStyle.DropDownButtonOnly;
            this.uddRelevantModalities.Name = "uddRelevantModalities";
            this.uddRelevantModalities.Size = new System.Drawing.Size(12, 22);
            this.uddRelevantModalities.TabIndex = 0;
            this.uddRelevantModalities.Dock = DockStyle.Right;
            // 
            // ugpSearchSuggest
            // 
            this.ugpSearchSuggest.Controls.Add(this.btnSearch_NextYear);
            this.ugpSearchSuggest.Controls.Add(this.btnSearch_NextMonth);
            this.ugpSearchSuggest.Controls.Add(this.btnSearch_NextWeek);
            this.ugpSearchSuggest.Controls.Add(this.btnNextDay);
            this.ugpSearchSuggest.Location = new System.Drawing.Point(648, 272);
            this.ugpSearchSuggest.Name = "ugpSearchSuggest";
            this.ugpSearchSuggest.Size = new System.Drawing.Size(74, 89);
            this.ugpSearchSuggest.TabIndex = 38;
            this.ugpSearchSuggest.Visible = false;
            // 
            // btnSearch_NextYear
            // 
            this.btnSearch_NextYear.Location = new System.Drawing.Point(-1, 67);
            this.btnSearch_NextYear.Name = "btnSearch_NextYear";
            this.btnSearch_NextYear.Size = new System.Drawing.Size(76, 23);
            this.btnSearch_NextYear.TabIndex = 2;
            this.btnSearch_NextYear.Text = "Next Year";
            this.btnSearch_NextYear.UseVisualStyleBackColor = true;
            this.btnSearch_NextYear.Click += new System.EventHandler(this.btnSearch_NextYear_Click);
            // 
            // btnSearch_NextMonth
            // 
            this.btnSearch_NextMonth.Location = new System.Drawing.Point(-1, 45);
            this.btnSearch_NextMonth.Name = "btnSearch_NextMonth";
            this.btnSearch_NextMonth.Size = new System.Drawing.Size(76, 23);
            this.btnSearch_NextMonth.TabIndex = 1;
            this.btnSearch_NextMonth.Text = "Next Month";
            this.btnSearch_NextMonth.UseVisualStyleBackColor = true;
            this.btnSearch_NextMonth.Click += new System.EventHandler(this.btnSearch_NextMonth_Click);
            // 
            // btnSearch_NextWeek
            // 
            this.btnSearch_NextWeek.Location = new System.Drawing.Point(-1, 23);
            this.btnSearch_NextWeek.Name = "btnSearch_NextWeek";
            this.btnSearch_NextWeek.Size = new System.Drawing.Size(76, 23);
            this.btnSearch_NextWeek.TabIndex = 0;
            this.btnSearch_NextWeek.Text = "Next Week";
            this.btnSearch_NextWeek.UseVisualStyleBackColor = true;
            this.btnSearch_NextWeek.Click += new System.EventHandler(this.btnSearch_NextWeek_Click);
            // 
            // btnNextDay
            // 
            this.btnNextDay.Location = new System.Drawing.Point(-1, 1);
            this.btnNextDay.Name = "btnNextDay";
            this.btnNextDay.Size = new System.Drawing.Size(76, 23);
            this.btnNextDay.TabIndex = 3;
            this.btnNextDay.Text = "Next Day";
            this.btnNextDay.UseVisualStyleBackColor = true;
            this.btnNextDay.Click += new System.EventHandler(this.btnSearch_NextDay_Click);
            // 
            // pnlSearhcOptions
            // 
            this.pnlSearhcOptions.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Right))));
            this.pnlSearhcOptions.Controls.Add(this.btnSuggest);
            this.pnlSearhcOptions.Controls.Add(this.uddSuggest);
            this.pnlSearhcOptions.Location = new System.Drawing.Point(869, 315);
            this.pnlSearhcOptions.Name = "pnlSearhcOptions";
            this.pnlSearhcOptions.Size = new System.Drawing.Size(76, 23);
            this.pnlSearhcOptions.TabIndex = 39;
            // 
            // lblScheduleNow
            // 
            this.lblScheduleNow.TextAlign = ContentAlignment.MiddleCenter;
            this.lblScheduleNow.Text = "Schedule Now";
            this.lblScheduleNow.Name = "lblScheduleNow";
            this.lblScheduleNow.Dock = DockStyle.Left;
            //
            // pnlScheduleNow
            //
            this.pnlScheduleNow.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Right))));
            this.pnlScheduleNow.Size = new System.Drawing.Size(100, 23);
            this.pnlScheduleNow.Controls.Add(this.uddRelevantModalities);
            this.pnlScheduleNow.Controls.Add(this.lblScheduleNow);
            this.pnlScheduleNow.Location = new System.Drawing.Point(763, 315);
            this.pnlScheduleNow.Name = "pnlScheduleNow";
            this.pnlScheduleNow.TabIndex = 46;
            //
            // uebHideShowModalities
            //
            this.uebHideShowModalities.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Right))));
            this.uebHideShowModalities.Controls.Add(this.ultraExplorerBarContainerControl1);
            this.uebHideShowModalities.Controls.Add(this.ccStudiesToBeScheduled);
            this.uebHideShowModalities.Controls.Add(this.ccSummary);
            this.uebHideShowModalities.Controls.Add(this.ultraExplorerBarContainerControl5);
            this.uebHideShowModalities.Controls.Add(this.ultraExplorerBarContainerControl2);
            ultraExplorerBarContainerControl10.Container = this.ultraExplorerBarContainerControl1;
            ultraExplorerBarContainerControl10.Key = "SearchGroup";
            ultraExplorerBarContainerControl10.Settings.ContainerHeight = 280;
            ultraExplorerBarContainerControl10.Text = "Search Criteria";
            ultraExplorerBarContainerControl20.Container = this.ultraExplorerBarContainerControl2;
            ultraExplorerBarContainerControl20.Expanded = false;
            ultraExplorerBarContainerControl20.Key = "ModalitiesGroup";
            ultraExplorerBarContainerControl20.Settings.ContainerHeight = 241;
            ultraExplorerBarContainerControl20.Text = "Hide/Show Modalities";
            ultraExplorerBarContainerControl30.Container = this.ccStudiesToBeScheduled;
            ultraExplorerBarContainerControl30.Expanded = false;
            ultraExplorerBarContainerControl30.Key = "StudiesGroup";
            ultraExplorerBarContainerControl30.Settings.ContainerHeight = 127;
            ultraExplorerBarContainerControl30.Text = "Studies";
            ultraExplorerBarContainerControl30.Visible = false;
            ultraExplorerBarContainerControl50.Container = this.ccSummary;
            ultraExplorerBarContainerControl50.Expanded = false;
            ultraExplorerBarContainerControl50.Key = "ApptSummaryGroup";
            ultraExplorerBarContainerControl50.Settings.ContainerHeight = 149;
            ultraExplorerBarContainerControl50.Text = "Appointment Summary";
            ultraExplorerBarContainerControl50.Visible = false;
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarContainerControl60 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            ultraExplorerBarContainerControl60.Container = this.ultraExplorerBarContainerControl5;
            ultraExplorerBarContainerControl60.Expanded = false;
            ultraExplorerBarContainerControl60.Key = "LegendGroup";
            ultraExplorerBarContainerControl60.Settings.ContainerHeight = 184;
            ultraExplorerBarContainerControl60.Text = "Legend";
            this.uebHideShowModalities.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            ultraExplorerBarContainerControl10,
            ultraExplorerBarContainerControl20,
            ultraExplorerBarContainerControl30,
            ultraExplorerBarContainerControl50,
            ultraExplorerBarContainerControl60});
            this.uebHideShowModalities.GroupSettings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ListView;
            this.uebHideShowModalities.ItemSettings.UseMnemonics = Infragistics.Win.DefaultableBoolean.True;
            this.uebHideShowModalities.Location = new System.Drawing.Point(673, _tsMyViewToolStrip.Height);
            this.uebHideShowModalities.Name = "uebHideShowModalities";
            this.uebHideShowModalities.ShowDefaultContextMenu = false;
            this.uebHideShowModalities.Size = new System.Drawing.Size(274, 372);
            this.uebHideShowModalities.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.ExplorerBar;
            this.uebHideShowModalities.TabIndex = 23;
            // 
            // btnPrevious
            // 
            this.btnPrevious.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnPrevious.Location = new System.Drawing.Point(869, 381);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(75, 23);
            this.btnPrevious.TabIndex = 40;
            this.btnPrevious.Text = "&Previous";
            this.btnPrevious.UseVisualStyleBackColor = true;
            this.btnPrevious.Click += new System.EventHandler(this.Search_btnPrevious_Click);
            //
            // btnSchedulingSettings
            //
            this.btnSchedulingSettings.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnSchedulingSettings.Location = new System.Drawing.Point(723, 381);
            this.btnSchedulingSettings.Name = "btnSchedulingSettings";
            this.btnSchedulingSettings.Size = new System.Drawing.Size(75, 23);
            this.btnSchedulingSettings.TabIndex = 40;
            this.btnSchedulingSettings.UseVisualStyleBackColor = true;
            this.btnSchedulingSettings.Enabled = true;
            this.btnSchedulingSettings.Click += new System.EventHandler(this.BtnSchedulingSettings_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.rtScheduleSummary);
            this.panel1.Location = new System.Drawing.Point(1, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(671, 410);
            this.panel1.TabIndex = 41;
            // 
            // rtScheduleSummary
            // 
            this.rtScheduleSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.rtScheduleSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtScheduleSummary.Location = new System.Drawing.Point(10, 25);
            this.rtScheduleSummary.Name = "rtScheduleSummary";
            this.rtScheduleSummary.ReadOnly = true;
            this.rtScheduleSummary.Size = new System.Drawing.Size(656, 387);
            this.rtScheduleSummary.TabIndex = 1;
            this.rtScheduleSummary.Text = "";

            // 
            // cmsApptSort
            // 
            this.cmsApptSort.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sortByModalityTypeToolStripMenuItem,
            this.sortByLocationRoomToolStripMenuItem});
            this.cmsApptSort.Name = "cmsApptSort";
            this.cmsApptSort.Size = new System.Drawing.Size(201, 48);
            // 
            // sortByModalityTypeToolStripMenuItem
            // 
            this.sortByModalityTypeToolStripMenuItem.Checked = true;
            this.sortByModalityTypeToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.sortByModalityTypeToolStripMenuItem.Name = "sortByModalityTypeToolStripMenuItem";
            this.sortByModalityTypeToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.sortByModalityTypeToolStripMenuItem.Text = "Sort By Modality Type";
            this.sortByModalityTypeToolStripMenuItem.Click += new System.EventHandler(this.sortByModalityTypeToolStripMenuItem_Click);
            // 
            // sortByLocationRoomToolStripMenuItem
            // 
            this.sortByLocationRoomToolStripMenuItem.Name = "sortByLocationRoomToolStripMenuItem";
            this.sortByLocationRoomToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.sortByLocationRoomToolStripMenuItem.Text = "Sort By Location / Room";
            this.sortByLocationRoomToolStripMenuItem.Click += new System.EventHandler(this.sortByLocationRoomToolStripMenuItem_Click);
            // 
            // chkShowUnavailable
            // 
            this.chkShowUnavailable.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.ShowUnavailable";
            this.chkShowUnavailable.AutoSize = true;
            this.chkShowUnavailable.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.chkShowUnavailable.Location = new System.Drawing.Point(0, 224);
            this.chkShowUnavailable.Name = "chkShowUnavailable";
            this.chkShowUnavailable.Size = new System.Drawing.Size(249, 17);
            this.chkShowUnavailable.TabIndex = 1;
            this.chkShowUnavailable.Text = "Show Unavailable Modalities";
            this.chkShowUnavailable.UseVisualStyleBackColor = true;
            this.chkShowUnavailable.CheckedChanged += new System.EventHandler(this.chkShowUnavailable_CheckedChanged);

            this.ToolStripMenuItemAvailability.Name = "ToolStripMenuItemAvailability";
            this.ToolStripMenuItemAvailability.Size = new System.Drawing.Size(169, 22);
            this.ToolStripMenuItemAvailability.Text = "Modality Availability";
            this.ToolStripMenuItemAvailability.Click += ToolStripMenuItemAvailability_Click;

            //
            //AppointmentCalendarCtr
            //
            this.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.OpenForm";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._tsMyViewToolStrip);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.ugpSearchSuggest);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.pnlSearhcOptions);
            this.Controls.Add(this.pnlScheduleNow);
            this.Controls.Add(this.btnPrevious);
            this.Controls.Add(this.btnSchedulingSettings);
            this.Controls.Add(this.btnSearchYear);
            this.Controls.Add(this.uebHideShowModalities);
            this.MinimumSize = new System.Drawing.Size(652, 416);
            this.Name = "AppointmentCalendarCtr";
            this.Size = new System.Drawing.Size(950, 416);
            this.ultraExplorerBarContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).EndInit();
            this.ultraGroupBox4.ResumeLayout(false);
            this.ultraGroupBox4.PerformLayout();
            this.pnlAdvancedSettings.ResumeLayout(false);
            this.pnlAdvancedSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udtFrom)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udtStartTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udtEndTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udtTo)).EndInit();
            this.ultraExplorerBarContainerControl2.ResumeLayout(false);
            this.ultraExplorerBarContainerControl5.ResumeLayout(false);
            this.cmsApptRightClick.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.pnlModalityUtilization.ResumeLayout(false);
            this.pnlAvailability.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugModalityUsage)).EndInit();
            this.pnlUsageDates.ResumeLayout(false);
            this.pnlUsageDates.PerformLayout();
            this.pnlUsageModalities.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udtUsageFrom)).EndInit();
            this.cmsUsageWeekList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udtUsageStartTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udtUsageEndTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udtUsageTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.calTimeSlots)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraMonthViewSingle1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtPickerHiden)).EndInit();
            this.ugpSearchSuggest.ResumeLayout(false);
            this.pnlSearhcOptions.ResumeLayout(false);
            this.pnlScheduleNow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uebHideShowModalities)).EndInit();
            this.uebHideShowModalities.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.cmsApptSort.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraPeekPopup1)).EndInit();
            this.contextMenuIndicators.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
