/*
 * Builds the availability view: a filter strip with a study list and a From/To date range above a
 * tab control whose pages share one calendar panel holding a day view. The two date pickers keep
 * each other in order and keep the range at most 14 days, and the group box caption shows the
 * inclusive day count. Booking moves, resizes and deletions are all cancelled, so the calendar is
 * display only. Hovering an appointment fills a lazily created tooltip item and shows it in a peek
 * popup, while the day view's built-in tooltip is suppressed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.Peek;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.r2Common;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Datastore;
using Color = System.Drawing.Color;
using DataTable = System.Data.DataTable;
using System.Data;
using Velneto.RISr2.Datastore.WebReference;
namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.Availability
{
    #region Documentation
    /// <summary>
    /// Summary description for AvailabilityCtr.
    /// </summary>
    /// 
    #endregion
    public class AvailabilityCtr : UserControl
    {
        #region Declarations

        // Calendar
        private CalendarTooltipItem tooltipItemControl;
        public System.Windows.Forms.TabControl tabControl1;
        public System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Panel pnlCalendar;
        public System.Windows.Forms.ComboBox cbStudyList;
        public VelnetoDateTimePicker dtAvailabilityFrom;
        /// <summary>
        /// Its MaxDate is always reset from the From picker, so the latest selectable end is 13
        /// days after the start.
        /// </summary>
        public VelnetoDateTimePicker dtAvailabilityTo;
        // Buttons
        public System.Windows.Forms.Button btnApplyRange;
        public System.Windows.Forms.Button btnNextRange;
        public System.Windows.Forms.Button btnPreviousRange;
       // Calendars Objects
        public UltraCalendarInfo UCAvailabilityInfo;
        public UltraCalendarLook UCAvailabilityLook;
        //Panels
        public System.Windows.Forms.Panel pnlFilterConditions;
        //Toolstrip
        public ToolStrip toolStrip1;
        /// <summary>
        /// Day view bound to UCAvailabilityInfo for data and UCAvailabilityLook for styling; its
        /// move, resize, delete and built-in tooltip events are all cancelled below.
        /// </summary>
        public UltraDayView udvAvailability;
        public ToolStripLabel tslModality;
        private GroupBox gbxRange;
        private GroupBox gbxStudy;
        // Indicator for the last selected tab
        public int LastSelectedTabIndex = 0;
        private SPSDetail mSpsDetail = null;
        // Label		
        public System.Windows.Forms.Label lblStudy;
        public ToolTip ttAvailability;
        
        /// <summary>
        /// Single popup reused for every appointment hover; its content is attached on first use
        /// through CalTooltipItem.
        /// </summary>
        private PeekPopupControl ultraPeekPopup1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public AvailabilityCtr()
        {
            InitializeComponent();

            // Increment bar spacing comes from the shared system configuration, so every instance
            // uses the same value.
            udvAvailability.CalendarIncrementBarInterval = GUIConfiguration.getInstance().CalendarIncrementBarInterval;

            // The popup picks its own side and hides itself after a delay of 2000, and the caption
            // has no margin.
            ultraPeekPopup1.PeekLocation = PeekLocation.Auto;
            ultraPeekPopup1.AutoHideDelay = 2000;
            ultraPeekPopup1.CaptionMargin = null;
        }
        /// <summary>
        /// Creates the tooltip item on first access and installs it as the popup content at that
        /// moment, so all later calls fill the same instance.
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
        #endregion
        #region Clean Up
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
		#endregion
        #region Events
        #region General Events
        private void tabControl1_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
        {
            // Guards against the stored index pointing past the last page, for example after pages
            // were removed.
            if (LastSelectedTabIndex >= tabControl1.TabPages.Count)
            {
                LastSelectedTabIndex = 0;
            }
            // Adding the panel to the newly selected page moves it out of the previous page, so
            // one calendar is shared by all tabs instead of one per page.
            tabControl1.TabPages[e.TabPageIndex].Controls.Add(tabControl1.TabPages[LastSelectedTabIndex].Controls["pnlCalendar"]);
            // The toolstrip label shows the selected page's tooltip text.
            tslModality.Text = tabControl1.TabPages[e.TabPageIndex].ToolTipText;
            LastSelectedTabIndex = e.TabPageIndex;
        }
        private void toolStrip1_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the label 10 pixels narrower than the toolstrip so it follows resizes.
            tslModality.Size = new Size(toolStrip1.Size.Width - 10, tslModality.Size.Height);
        }
        #endregion
        #region Helper Events

        private void dtAvailabilityFrom_ValueChanged(object sender, EventArgs e)
        {
            // Caps the end date at 13 days after the start, which gives an inclusive range of at
            // most 14 days.
            dtAvailabilityTo.MaxDate = dtAvailabilityFrom.DateTime.AddDays(13);
            if (this.dtAvailabilityFrom.DateTime.CompareTo(this.dtAvailabilityTo.Value) > 0)
            {
                // A start later than the end pushes the end to one day after the start.
                this.dtAvailabilityTo.DateTime = this.dtAvailabilityFrom.DateTime.AddDays(1);
            }
            // The day count is inclusive: from day 1 to day 3 the difference is 2, so the caption
            // shows 3 days.
            decimal rangeDays = (decimal)(dtAvailabilityTo.DateTime.Date - dtAvailabilityFrom.DateTime.Date).Days;
            rangeDays++;
            
            this.gbxRange.Text = string.Format(GUIIntercept.ApplyTranslation(@"Date Range: {0} days"), rangeDays);
        }
        private void dtAvailabilityTo_ValueChanged(object sender, EventArgs e)
        {
            // An end earlier than the start pulls the start back to one day before the end,
            // keeping From not after To.
            if (this.dtAvailabilityTo.DateTime.CompareTo(this.dtAvailabilityFrom.Value) < 0)
            {
                this.dtAvailabilityFrom.Value = this.dtAvailabilityTo.DateTime.AddDays(-1);
            }
            decimal rangeDays = (decimal)(dtAvailabilityTo.DateTime.Date - dtAvailabilityFrom.DateTime.Date).Days;
            rangeDays++;
            this.gbxRange.Text = string.Format(GUIIntercept.ApplyTranslation(@"Date Range: {0} days"), rangeDays);
        }
        /// <summary>
        /// Joins the values of the first row of the first table of extended SPS details, one per
        /// line and skipping the sps_id column; for columns sps_id, a, b the result is
        /// "a\r\nb\r\n", and null when no row is returned.
        /// </summary>
        private string udvAvailability_ToolTipRequested(Decimal sps_ID)
        {
            int index;
            DataSet SPSDetails = ((ServiceWse)(RISDataStore.getInstance())).getExtendedSPSDetails(sps_ID);
            string _tipText = null;
            if (SPSDetails != null && SPSDetails.Tables[0].Rows.Count > 0)
            {
                for (index = 0; index <= SPSDetails.Tables[0].Columns.Count - 1; index++)
                {
                    if (SPSDetails.Tables[0].Columns[index].ToString() != "sps_id")
                    {
                        _tipText = _tipText + SPSDetails.Tables[0].Rows[0][index].ToString() + "\r\n";
                    }
                }
            }
            return _tipText;
        }
        private void udvAvailability_BeforeAppointmentsDeleted(object sender, BeforeAppointmentsDeletedEventArgs e)
        {
            e.Cancel = true;
        }

        private void udvAvailability_BeforeAppointmentsMoved(object sender, CancelableAppointmentsEventArgs e)
        {
            // Besides cancelling the move, clears the selection so no appointment stays
            // highlighted.
            e.Cancel = true;
            UCAvailabilityInfo.SelectedAppointments.Clear();
        }
        private void udvAvailability_BeforeAppointmentResized(object sender, BeforeAppointmentResizedEventArgs e)
        {
            e.Cancel = true;
        }
        #endregion
        #region Layout Events
        private void pnlFilterConditions_RightToLeftChanged(object sender, System.EventArgs e)
        {
            // Runs only while the user preference is right to left, so the previous and next
            // arrows point the matching way.
            if (UserPreferenceContainer.getInstance().RightToLeftSetting)
            {
                //swap the direction on the buttons
                System.Drawing.Image temp = btnNextRange.Image;
                btnNextRange.Image = btnPreviousRange.Image;
                btnPreviousRange.Image = temp;
            }
        }
        #endregion
        #endregion
        #region tooltip
        /// <summary>
        /// Only text elements whose selectable item is an Appointment open the popup; the caption
        /// colour follows the appointment's bar colour, with a contrasting foreground.
        /// </summary>
        private void UdvAvailability_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            if (e.Element is EditorWithTextDisplayTextUIElement)
            {
                EditorWithTextDisplayTextUIElement ui = (e.Element) as EditorWithTextDisplayTextUIElement;
                Appointment appointment = ui.SelectableItem as Appointment;
                if (appointment != null)
                {
                    ultraPeekPopup1.Caption = SetTooltipInfo(appointment, ui);
                    // Refresh must follow SetTooltipInfo so the item shows the times and
                    // description just assigned.
                    CalTooltipItem.RefreshContent();
                    ultraPeekPopup1.CaptionAppearance.BackColor = appointment.barColor;
                    ultraPeekPopup1.CaptionAppearance.ForeColor = PeekPopupControl.ContrastColor(appointment.barColor);
                    ultraPeekPopup1.Show(e.Element, PeekLocation.Auto);
                }
            }
        }

        /// <summary>
        /// Fills the tooltip item's start, end and description and returns the caption. Bookable
        /// slots take their description from the SPS lookup and their title from the element text.
        /// Other slots, such as unavailable time or overlaps, take the title from the study code
        /// description of the first study key, so they need at least one key, and use the
        /// appointment's own description.
        /// </summary>
        private string SetTooltipInfo(Appointment appointment, EditorWithTextDisplayTextUIElement ui)
        {
            string title = string.Empty;
            CalTooltipItem.StartTime = UltraScheduleControlBase.GetFormattedAppointmentTime(appointment, false);
            CalTooltipItem.EndTime = UltraScheduleControlBase.GetFormattedAppointmentTime(appointment, true);

            if (appointment.ErrorLevel == CanAddAppointmentResult.OK)
            {
                CalTooltipItem.Description = AppointmentCalendarCtr.CalendarEvents_calTimeSlots_ToolTipRequested(appointment.SPS_ID);
                title = ui.Text;
            }
            else
            {
                //Unavailable Time or Overlapped Appointment; description is set to text appointment
                title = Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr.mSpCodes.SPS_CODE.FindBySPS_CODE_KEY((appointment.StudyKeys[0])).DESCRIPTION;
                CalTooltipItem.Description = appointment.Description;
            }
            return title;
        }
        /// <summary>
        /// Hides the popup when the pointer leaves any appointment text element.
        /// </summary>
        private void UdvAvailability_MouseLeaveElement(object sender, UIElementEventArgs e)
        {
            if (e.Element is EditorWithTextDisplayTextUIElement)
            {
                ultraPeekPopup1.Hide();
            }
        }
        private void UdvAvailability_BeforeAppointmentToolTipDisplayed(object sender, BeforeAppointmentToolTipDisplayedEventArgs e)
        {
            // Suppresses the day view's own tooltip so only the peek popup appears.
            e.Cancel = true;
        }
        #endregion
        #region Designer Generated Code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.pnlCalendar = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tslModality = new System.Windows.Forms.ToolStripLabel();
            this.udvAvailability = new Infragistics.Win.UltraWinSchedule.UltraDayView();
            this.UCAvailabilityInfo = new Infragistics.Win.UltraWinSchedule.UltraCalendarInfo(this.components);
            this.UCAvailabilityLook = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook(this.components);
            this.cbStudyList = new System.Windows.Forms.ComboBox();
            this.dtAvailabilityFrom = new VelnetoDateTimePicker();
            this.dtAvailabilityTo = new VelnetoDateTimePicker();
            Infragistics.Win.Appearance appearancePeek1 = new Infragistics.Win.Appearance();
            this.btnApplyRange = new System.Windows.Forms.Button();
            this.btnNextRange = new System.Windows.Forms.Button();
            this.btnPreviousRange = new System.Windows.Forms.Button();
           ultraPeekPopup1 = new PeekPopupControl(this);
            this.pnlFilterConditions = new System.Windows.Forms.Panel();
            this.gbxRange = new System.Windows.Forms.GroupBox();
            this.gbxStudy = new System.Windows.Forms.GroupBox();
            this.lblStudy = new System.Windows.Forms.Label();
            this.ttAvailability = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.pnlCalendar.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udvAvailability)).BeginInit();
            this.pnlFilterConditions.SuspendLayout();
            this.gbxRange.SuspendLayout();
            this.gbxStudy.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 63);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowToolTips = true;
            this.tabControl1.Size = new System.Drawing.Size(865, 516);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.Visible = false;
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected);
            // 
            // ultraPeekPopup1
            // 
            this.ultraPeekPopup1.Caption = null;
            appearancePeek1.BackColor = System.Drawing.Color.DimGray;
            appearancePeek1.FontData.SizeInPoints = 12F;
            appearancePeek1.ForeColor = System.Drawing.Color.White;
            this.ultraPeekPopup1.CaptionAppearance = appearancePeek1;
            this.ultraPeekPopup1.UseAppStyling = false;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.pnlCalendar);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(857, 490);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // pnlCalendar
            // 
            this.pnlCalendar.Controls.Add(this.toolStrip1);
            this.pnlCalendar.Controls.Add(this.udvAvailability);
            this.pnlCalendar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCalendar.Location = new System.Drawing.Point(3, 3);
            this.pnlCalendar.Name = "pnlCalendar";
            this.pnlCalendar.Size = new System.Drawing.Size(851, 484);
            this.pnlCalendar.TabIndex = 2;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.CanOverflow = false;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslModality});
            this.toolStrip1.Location = new System.Drawing.Point(52, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(781, 16);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "Modality";
            this.toolStrip1.SizeChanged += new System.EventHandler(this.toolStrip1_SizeChanged);
            // 
            // tslModality
            // 
            this.tslModality.AutoSize = false;
            this.tslModality.Name = "tslModality";
            this.tslModality.Size = new System.Drawing.Size(780, 13);
            // 
            // udvAvailability
            // 
            this.udvAvailability.AllowAppointmentResizing = false;

            appearance1.BackColor = System.Drawing.Color.WhiteSmoke;
            appearance1.BackColor2 = System.Drawing.Color.LightSteelBlue;
            appearance1.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.udvAvailability.Appearance = appearance1;
            this.udvAvailability.AppointmentShadowVisible = Infragistics.Win.DefaultableBoolean.False;
            this.udvAvailability.AutoAppointmentCreate = true;
            this.udvAvailability.AutoSizeTimeSlotHeigth = false;
            this.udvAvailability.CalendarInfo = this.UCAvailabilityInfo;
            this.udvAvailability.CalendarLook = this.UCAvailabilityLook;
            this.udvAvailability.CurrentTimeIndicatorVisible = Infragistics.Win.DefaultableBoolean.False;
            this.udvAvailability.Dock = System.Windows.Forms.DockStyle.Fill;
            this.udvAvailability.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.udvAvailability.GroupingStyle = Infragistics.Win.UltraWinSchedule.DayViewGroupingStyle.OwnerWithinDate;
            this.udvAvailability.Location = new System.Drawing.Point(0, 0);
            this.udvAvailability.Name = "udvAvailability";
            this.udvAvailability.PreferredColumnWidth = 33;
            this.udvAvailability.Size = new System.Drawing.Size(851, 467);
            this.udvAvailability.TabIndex = 2;
            this.udvAvailability.Text = "ultraDayAvailability";
            appearance2.FontData.Name = "Tahoma";
            this.udvAvailability.TimeSlotDescriptorAppearance = appearance2;
            this.udvAvailability.TimeSlotDescriptorLabelStyle = Infragistics.Win.UltraWinSchedule.TimeSlotDescriptorLabelStyle.Both;
            this.udvAvailability.TimeSlotInterval = Infragistics.Win.UltraWinSchedule.TimeSlotInterval.FifteenMinutes;
            this.udvAvailability.BeforeAppointmentsMoved += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentsMovedEventHandler(this.udvAvailability_BeforeAppointmentsMoved);
            this.udvAvailability.ToolTipRequested += new Infragistics.Win.UltraWinSchedule.ToolTipRequest(this.udvAvailability_ToolTipRequested);
            this.udvAvailability.BeforeAppointmentResized += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentResizedEventHandler(this.udvAvailability_BeforeAppointmentResized);
            this.udvAvailability.BeforeAppointmentsDeleted += new Infragistics.Win.UltraWinSchedule.BeforeAppointmentsDeletedEventHandler(this.udvAvailability_BeforeAppointmentsDeleted);
            this.udvAvailability.MouseEnterElement += new UIElementEventHandler(this.UdvAvailability_MouseEnterElement);
            this.udvAvailability.MouseLeaveElement += new UIElementEventHandler(this.UdvAvailability_MouseLeaveElement);
            this.udvAvailability.BeforeAppointmentToolTipDisplayed += new BeforeAppointmentToolTipDisplayedEventHandler(this.UdvAvailability_BeforeAppointmentToolTipDisplayed);
            // 
            // UCAvailabilityInfo
            // 
            this.UCAvailabilityInfo.AllowAllDayEvents = false;
            this.UCAvailabilityInfo.AppointmentActionsEnabled = false;
            // 
            // 
            // 
            this.UCAvailabilityInfo.DataBindingsForAppointments.BindingContextControl = this;
            // 
            // 
            // 
            this.UCAvailabilityInfo.DataBindingsForOwners.BindingContextControl = this;
            this.UCAvailabilityInfo.SelectTypeDay = Infragistics.Win.UltraWinSchedule.SelectType.Single;
            // 
            // UCAvailabilityLook
            // 
            appearance3.TextVAlignAsString = "Middle";
            this.UCAvailabilityLook.OwnerHeaderAppearance = appearance3;
            this.UCAvailabilityLook.ViewStyle = Infragistics.Win.UltraWinSchedule.ViewStyle.Office2007;
            // 
            // cbStudyList
            // 
            this.cbStudyList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStudyList.FormattingEnabled = true;
            this.cbStudyList.Location = new System.Drawing.Point(6, 19);
            this.cbStudyList.Name = "cbStudyList";
            this.cbStudyList.Size = new System.Drawing.Size(154, 21);
            this.cbStudyList.TabIndex = 1;
            // 
            // dtAvailabilityFrom
            // 
            this.dtAvailabilityFrom.Location = new System.Drawing.Point(6, 22);
            this.dtAvailabilityFrom.Name = "dtAvailabilityFrom";
            this.dtAvailabilityFrom.Size = new System.Drawing.Size(104, 20);
           this.dtAvailabilityFrom.RightToLeft = RightToLeft.No;
            this.dtAvailabilityFrom.TabIndex = 2;
            this.dtAvailabilityFrom.ValueChanged += new System.EventHandler(this.dtAvailabilityFrom_ValueChanged);
            // 
            // dtAvailabilityTo
            // 
            this.dtAvailabilityTo.Location = new System.Drawing.Point(116, 22);
            this.dtAvailabilityTo.Name = "dtAvailabilityTo";
            this.dtAvailabilityTo.RightToLeft = RightToLeft.No;
            this.dtAvailabilityTo.Size = new System.Drawing.Size(98, 20);
            this.dtAvailabilityTo.TabIndex = 3;
            this.dtAvailabilityTo.ValueChanged += new System.EventHandler(this.dtAvailabilityTo_ValueChanged);
            // 
            // btnApplyRange
            // 
            this.btnApplyRange.AccessibleName = "UI";
            this.btnApplyRange.Location = new System.Drawing.Point(220, 18);
            this.btnApplyRange.Name = "btnApplyRange";
            this.btnApplyRange.Size = new System.Drawing.Size(75, 20);
            this.btnApplyRange.TabIndex = 4;
            this.btnApplyRange.Text = "View";
            this.btnApplyRange.UseVisualStyleBackColor = true;
            // 
            // btnNextRange
            // 
            this.btnNextRange.AccessibleName = "UI";
            this.btnNextRange.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.right;
            this.btnNextRange.Location = new System.Drawing.Point(377, 18);
            this.btnNextRange.Name = "btnNextRange";
            this.btnNextRange.Size = new System.Drawing.Size(33, 20);
            this.btnNextRange.TabIndex = 5;
            this.ttAvailability.SetToolTip(this.btnNextRange, "Next Date Range");
            this.btnNextRange.UseVisualStyleBackColor = true;
            // 
            // btnPreviousRange
            // 
            this.btnPreviousRange.AccessibleName = "UI";
            this.btnPreviousRange.Image = global::Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.left;
            this.btnPreviousRange.Location = new System.Drawing.Point(338, 18);
            this.btnPreviousRange.Name = "btnPreviousRange";
            this.btnPreviousRange.Size = new System.Drawing.Size(33, 20);
            this.btnPreviousRange.TabIndex = 6;
            this.ttAvailability.SetToolTip(this.btnPreviousRange, "Previous Date Range");
            this.btnPreviousRange.UseVisualStyleBackColor = true;
            // 
            // pnlFilterConditions
            // 
            this.pnlFilterConditions.Controls.Add(this.gbxRange);
            this.pnlFilterConditions.Controls.Add(this.gbxStudy);
            this.pnlFilterConditions.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlFilterConditions.Location = new System.Drawing.Point(0, 0);
            this.pnlFilterConditions.Name = "pnlFilterConditions";
            this.pnlFilterConditions.Size = new System.Drawing.Size(865, 63);
            this.pnlFilterConditions.TabIndex = 7;
            this.pnlFilterConditions.RightToLeftChanged += new System.EventHandler(this.pnlFilterConditions_RightToLeftChanged);
            // 
            // gbxRange
            // 
            this.gbxRange.Controls.Add(this.dtAvailabilityFrom);
            this.gbxRange.Controls.Add(this.dtAvailabilityTo);
            this.gbxRange.Controls.Add(this.btnApplyRange);
            this.gbxRange.Controls.Add(this.btnPreviousRange);
            this.gbxRange.Controls.Add(this.btnNextRange);
            this.gbxRange.Location = new System.Drawing.Point(179, 5);
            this.gbxRange.Name = "gbxRange";
            this.gbxRange.Size = new System.Drawing.Size(443, 49);
            this.gbxRange.TabIndex = 10;
            this.gbxRange.TabStop = false;
            this.gbxRange.Text = "Date Range: {0} days";
            // 
            // gbxStudy
            // 
            this.gbxStudy.AccessibleName = "UI.Scheduling.Controls.AppointmentCalendar.AvailabilityCtr.Study";
            this.gbxStudy.Controls.Add(this.lblStudy);
            this.gbxStudy.Controls.Add(this.cbStudyList);
            this.gbxStudy.Location = new System.Drawing.Point(7, 5);
            this.gbxStudy.Name = "gbxStudy";
            this.gbxStudy.Size = new System.Drawing.Size(166, 49);
            this.gbxStudy.TabIndex = 9;
            this.gbxStudy.TabStop = false;
            this.gbxStudy.Text = "Study:";
            // 
            // lblStudy
            // 
            this.lblStudy.AutoSize = false;
            this.lblStudy.Location = new System.Drawing.Point(6, 23);
            this.lblStudy.Name = "lblStudy";
            this.lblStudy.Size = new System.Drawing.Size(149, 16);
            this.lblStudy.TabIndex = 2;
            // 
            // AvailabilityCtr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tabControl1);

            this.Controls.Add(pnlFilterConditions);
            this.Name = "AvailabilityCtr";
            this.Size = new System.Drawing.Size(865, 579);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.pnlCalendar.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udvAvailability)).EndInit();
            this.pnlFilterConditions.ResumeLayout(false);
            this.gbxRange.ResumeLayout(false);
            this.gbxStudy.ResumeLayout(false);
            this.gbxStudy.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraPeekPopup1)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion
    }
}
