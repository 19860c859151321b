/*
 * Lays out the scheduling window in code. A split container holds the procedure code picker on the
 * left and, on the right, a child window docked above the appointment calendar, which in turn
 * holds the studies-to-be-scheduled grid. The picker, calendar and grid are bound by name to the
 * SPSDetail data set.
 */
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Csr
{
    /// <summary>
    /// The scheduling window: on the left the procedure code picker, on the right an optional child window above
    /// the appointment calendar, whose side bar takes the studies to be scheduled. All of it is bound to the
    /// patient's SPSDetail.
    /// </summary>
    public class CoreScheduler : DataWindow
    {
        protected SplitContainer splitContainer1;
        protected DataWindowChild pnlCoreSchedulerTopRight;
        private ProcedureCodePickerTool procedureCodePickerTool;
        private AppointmentCalendarPnl appointmentCalendarPnl;
        private Panel pnlStudiesToBeScheduled;
        private DataGrid dgProcedures;

        public CoreScheduler()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.splitContainer1 = new SplitContainer();
            this.procedureCodePickerTool = new ProcedureCodePickerTool();
            this.pnlCoreSchedulerTopRight = new DataWindowChild();
            this.appointmentCalendarPnl = new AppointmentCalendarPnl();
            this.pnlStudiesToBeScheduled = new Panel();
            this.dgProcedures = new DataGrid();
            this.SuspendLayout();

            this.procedureCodePickerTool.Dock = DockStyle.Fill;
            this.procedureCodePickerTool.Name = "procedureCodePickerTool";
            this.fieldInfoProvider.SetDataSet(this.procedureCodePickerTool, "SPSDetail");
            this.fieldInfoProvider.SetDataTable(this.procedureCodePickerTool, "SPS");
            this.fieldInfoProvider.SetRuntimeEnhance(this.procedureCodePickerTool, true);

            this.pnlCoreSchedulerTopRight.Dock = DockStyle.Top;
            this.pnlCoreSchedulerTopRight.Name = "pnlCoreSchedulerTopRight";
            this.pnlCoreSchedulerTopRight.Size = new System.Drawing.Size(600, 0);

            this.dgProcedures.Dock = DockStyle.Fill;
            this.dgProcedures.Name = "dgProcedures";
            this.fieldInfoProvider.SetDataSet(this.dgProcedures, "SPSDetail");
            this.fieldInfoProvider.SetDataTable(this.dgProcedures, TableSPSSummary.TableName);
            this.pnlStudiesToBeScheduled.Controls.Add(this.dgProcedures);
            this.pnlStudiesToBeScheduled.Name = "pnlStudiesToBeScheduled";
            this.pnlStudiesToBeScheduled.Size = new System.Drawing.Size(240, 160);
            this.fieldInfoProvider.SetCaptionText(this.pnlStudiesToBeScheduled, "Studies to be scheduled");

            this.appointmentCalendarPnl.Controls.Add(this.pnlStudiesToBeScheduled);
            this.appointmentCalendarPnl.Dock = DockStyle.Fill;
            this.appointmentCalendarPnl.Name = "appointmentCalendarPnl";
            this.fieldInfoProvider.SetDataSet(this.appointmentCalendarPnl, "SPSDetail");
            this.fieldInfoProvider.SetDataTable(this.appointmentCalendarPnl, "SPS");
            this.fieldInfoProvider.SetRuntimeEnhance(this.appointmentCalendarPnl, true);
            this.validationiProvider1.SetIsRequired(this.appointmentCalendarPnl, true); // the calendar's validity joins the window's validation

            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.procedureCodePickerTool);
            this.splitContainer1.Panel2.Controls.Add(this.appointmentCalendarPnl);
            this.splitContainer1.Panel2.Controls.Add(this.pnlCoreSchedulerTopRight);
            this.splitContainer1.Size = new System.Drawing.Size(1000, 640);
            this.splitContainer1.SplitterDistance = 360;

            this.Controls.Add(this.splitContainer1);
            this.fieldInfoProvider.SetDataSet(this, "SPSDetail");
            this.Name = "CoreScheduler";
            this.Size = new System.Drawing.Size(1000, 640);
            this.ResumeLayout(false);
        }
    }
}
