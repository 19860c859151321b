using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.r2Common.Utils;
using Xunit;

namespace Tests.Scheduling
{
    [Collection("UI state")]
    public class SchedulerWindowTests
    {
        // The form that hosts scheduling windows shares one settings state with them.
        internal class SchedulingForm : Form, ISchedulingSettingsStateContainer
        {
            public SchedulingSettingsState SchedulingSettingsState { get; set; }

            // Controls the window dropped are finalised now, while the display is still there (Mono's
            // double buffers fail to finalise after it has gone).
            protected override void Dispose(bool disposing)
            {
                // The calendars' background validation ends first: it reports back to its calendar.
                var calendars = disposing ? ControlHelper.GetControlsByType(this, typeof(AppointmentCalendarCtr)).Cast<AppointmentCalendarCtr>().ToList() : new List<AppointmentCalendarCtr>();
                for (int idle = 0, i = 0; idle < 3 && i < 500; i++, System.Threading.Thread.Sleep(20))
                {
                    Application.DoEvents();
                    idle = calendars.All(c => c.ThreadCounter == 0) ? idle + 1 : 0;
                }
                base.Dispose(disposing);
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
        }

        // The calendar-only scheduler window of DataWindow.dll, loaded with the store's SPS 600 (a CT head booked in
        // room 1 on Monday 21 December at 09:00) and then shown in a form, as a container does.
        internal static AppointmentCalendarCtr OpenWindow(Form form, global::Velneto.RISr2.DataWindow.DataWindowBase.DataWindow dw = null, Action<global::Velneto.RISr2.Datastore.WebReference.SPSDetail> prepare = null)
        {
            UserContext.getInstance().Login("admin", "");
            dw = dw ?? new global::DataWindow.dw.CoreSchedulerCalendarOnly();
            dw.Dock = DockStyle.Fill;
            var spsDetail = RISDataStore.getInstance().getSPSDetails(600).spsDetail;
            prepare?.Invoke(spsDetail);
            CustomViewFactory.PopulateCustomViews(spsDetail); // the summary views, as the containers add them
            dw.LoadData(new ArrayList { spsDetail });
            form.Controls.Add(dw);
            form.Show();
            Application.DoEvents();
            return (AppointmentCalendarCtr)ControlHelper.GetControlsByType(dw, typeof(AppointmentCalendarCtr))[0];
        }

        // The prepare that gives the patient a second CT study, SPS 601 CT head with contrast (20 minutes): unbooked, or
        // booked in room 1 at the given start.
        internal static Action<global::Velneto.RISr2.Datastore.WebReference.SPSDetail> WithContrast(DateTime? start = null) => sps =>
        {
            var contrast = sps.SPS.NewSPSRow();
            contrast.SPS_ID = 601; contrast.SPS_CODE_KEY = 3; contrast.REQUESTED_PROCEDURE_ID = 500; contrast.DESCRIPTION = "CT Head with contrast";
            contrast.DURATION = 20; contrast.MODALITY_SCHEDULE_GROUP_KEY = 1;
            if (start != null) { contrast.MODALITY_KEY = 1; contrast.START_DATETIME = start.Value; }
            sps.SPS.AddSPSRow(contrast);
            sps.AcceptChanges();
        };

        internal static UltraDayView DayBoard(AppointmentCalendarCtr calendar) =>
            ControlHelper.GetControlsByType(calendar, typeof(UltraDayView)).Cast<UltraDayView>().Single(v => v.Name == "calTimeSlots");

        [Fact]
        public void SchedulerWindowShowsTheRoomsAndThePatientsBookingOnItsDay()
        {
            using (var form = new SchedulingForm { Size = new System.Drawing.Size(1200, 800) })
            {
                var calendar = OpenWindow(form);
                Assert.Contains("1", calendar.GetAllActiveModalitiesFromModalityTree().Select(k => k.ToString()));
                Assert.Contains(DayBoard(calendar).CalendarInfo.Appointments.Cast<Appointment>(), a => a.StartDateTime == new DateTime(2026, 12, 21, 9, 0, 0));
                // On screen the board (not the summary), Suggest, walk-in (its drop-down too) and the buttons at the bottom right
                // each lie on top at their centre.
                Action<Control, string> onTop = (parent, name) =>
                {
                    var c = parent.Controls[name];
                    Assert.Same(c, parent.GetChildAtPoint(new Point(c.Left + c.Width / 2, c.Top + c.Height / 2), GetChildAtPointSkip.Invisible));
                };
                foreach (var name in new[] { "panel2", "pnlSearhcOptions", "pnlScheduleNow", "btnNext", "btnPrevious", "btnSchedulingSettings" })
                    onTop(calendar, name);
                onTop(calendar.Controls["pnlScheduleNow"], "uddRelevantModalities");
                // The board and the search's From start today.
                Assert.Equal(DateTimeUtil.AddDayOfWeekToDateFormat(DateTime.Today), ((ToolStrip)calendar.Controls.Find("toolStrip1", true)[0]).Items["toolStripLblDateCentered"].Text);
                Assert.Equal(DateTime.Today, ((Infragistics.Win.UltraWinEditors.UltraDateTimeEditor)calendar.Controls.Find("udtFrom", true)[0]).DateTime);
            }
        }

        // Room 1's slots coloured as the day board paints them, a day at a time from midnight in 15-minute steps.
        static Color[] SlotColours(AppointmentCalendarCtr calendar, DateTime day)
        {
            var handler = typeof(AppointmentCalendarCtr).GetMethod("calTimeSlots_SetupBackgroundColor", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(string), typeof(DateTime) }, null);
            return Enumerable.Range(0, 96).Select(i => (Color)handler.Invoke(calendar, new object[] { DayBoard(calendar), "1", day.AddMinutes(15 * i) })).ToArray();
        }

        // The template opens room 1 from 08:00 to 17:00 on weekdays, the patient's own booking at 09:00 (its person
        // busy there on the server) included; the CT head's schedule exception on Thursday 24 December gives
        // 12:00-17:00 another indicator; Christmas Day is a holiday.
        [Fact]
        public void SlotColourComesFromTheTemplateTheExceptionAndTheHoliday()
        {
            using (var form = new SchedulingForm { Size = new System.Drawing.Size(1200, 800) })
            {
                var calendar = OpenWindow(form);
                var monday = SlotColours(calendar, new DateTime(2026, 12, 21));
                var thursday = SlotColours(calendar, new DateTime(2026, 12, 24));
                var friday = SlotColours(calendar, new DateTime(2026, 12, 25));
                Assert.NotEqual(monday[80], monday[40]);      // 10:00 open, 20:00 closed
                Assert.Equal(monday[40], SlotColours(calendar, new DateTime(2026, 12, 21, 9, 5, 0))[0]);  // 09:05, in the window's own booking
                Assert.Equal(monday[40], thursday[40]);       // 10:00 on the template both days
                Assert.NotEqual(thursday[40], thursday[52]);  // 13:00 under the exception
                Assert.NotEqual(monday[40], friday[40]);      // 10:00 on the holiday
            }
        }

        // A double click on room 1 at 11:00 on the booking's day books the patient's CT head there: the SPS row
        // moves with it.
        [Fact]
        public void DoubleClickBookingMovesTheStudyToTheClickedSlot()
        {
            using (var form = new SchedulingForm { Size = new System.Drawing.Size(1200, 800) })
            {
                var calendar = OpenWindow(form);
                var info = DayBoard(calendar).CalendarInfo;
                var eleven = new DateTime(2026, 12, 21, 11, 0, 0);
                var apt = new Appointment(eleven, eleven.AddMinutes(15)) { Owner = info.Owners["1"] };
                typeof(UltraCalendarInfo).GetMethod("DisplayAppointmentDialog", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(info, new object[] { apt, false });
                Application.DoEvents();
                var sps = ((global::Velneto.RISr2.DataWindow.DataWindowBase.DataWindow)calendar.FindForm().Controls[0]).GetDataSet("SPSDetail").Tables["SPS"].Rows[0];
                Assert.Equal(eleven, (DateTime)sps["START_DATETIME"]);
            }
        }

        // A double click on a room that can do none of the patient's studies (MR room 1) books nothing: no bar is
        // added and the SPS row keeps its 09:00 start.
        [Fact]
        public void DoubleClickOnARoomWithoutThePatientsStudiesBooksNothing()
        {
            using (var form = new SchedulingForm { Size = new System.Drawing.Size(1200, 800) })
            {
                var calendar = OpenWindow(form);
                var info = DayBoard(calendar).CalendarInfo;
                var eleven = new DateTime(2026, 12, 21, 11, 0, 0);
                var apt = new Appointment(eleven, eleven.AddMinutes(15)) { Owner = info.Owners["2"] };
                typeof(UltraCalendarInfo).GetMethod("DisplayAppointmentDialog", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(info, new object[] { apt, false });
                Application.DoEvents();
                Assert.DoesNotContain(apt, info.Appointments.Cast<Appointment>());
                var sps = ((global::Velneto.RISr2.DataWindow.DataWindowBase.DataWindow)calendar.FindForm().Controls[0]).GetDataSet("SPSDetail").Tables["SPS"].Rows[0];
                Assert.Equal(new DateTime(2026, 12, 21, 9, 0, 0), (DateTime)sps["START_DATETIME"]);
            }
        }

        // Suggest: the engine's first free slot for the CT head in room 1 from now on (weekdays 08:00-17:00 by the
        // template, never on a holiday) becomes the patient's booking, on the board (once) and in the SPS row.
        [Fact]
        public void SuggestPutsTheStudyOnTheFirstFreeSlotFromNow()
        {
            using (var form = new SchedulingForm { Size = new System.Drawing.Size(1200, 800) })
            {
                var calendar = OpenWindow(form);
                var info = DayBoard(calendar).CalendarInfo;
                var before = DateTime.Now.AddMinutes(-15);
                var suggest = typeof(AppointmentCalendarCtr).GetMethod("Search_btnSuggest_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                using (var button = new Button())
                    suggest.Invoke(calendar, new object[] { button, EventArgs.Empty });
                Application.DoEvents();

                var sps = ((global::Velneto.RISr2.DataWindow.DataWindowBase.DataWindow)calendar.FindForm().Controls[0]).GetDataSet("SPSDetail").Tables["SPS"].Rows[0];
                var start = (DateTime)sps["START_DATETIME"];
                Assert.Equal(1m, sps["MODALITY_KEY"]);
                Assert.True(start >= before, start.ToString());
                Assert.InRange(start.TimeOfDay, TimeSpan.FromHours(8), TimeSpan.FromHours(17));
                Assert.NotEqual(DayOfWeek.Saturday, start.DayOfWeek);
                Assert.NotEqual(DayOfWeek.Sunday, start.DayOfWeek);
                Assert.NotEqual(new DateTime(2026, 12, 25), start.Date);
                Assert.Contains(info.Appointments.Cast<Appointment>(), a => a.StartDateTime == start && a.OwnerKey == "1");
                Assert.Single(info.Appointments.Cast<Appointment>(), a => a.SPS_ID == 600m); // its 09:00 bar has left the board
            }
        }

        // My Views: the calendar keeps its layout (here: room 1 hidden) through Serialize/Deserialize, and an
        // empty view shows every room again.
        [Fact]
        public void MyViewKeepsTheHiddenRoomsThroughSerializeAndDeserialize()
        {
            using (var form = new SchedulingForm { Size = new System.Drawing.Size(1200, 800) })
            {
                var calendar = OpenWindow(form);
                calendar.ModalityTree.CheckAllModalitiesExceptInputList(new[] { "1" });
                Assert.DoesNotContain(1m, calendar.GetAllActiveModalitiesFromModalityTree());
                byte[] view = calendar.Serialize();

                calendar.Deserialize((byte[])null);
                Assert.Contains(1m, calendar.GetAllActiveModalitiesFromModalityTree());
                calendar.Deserialize(view);
                Assert.DoesNotContain(1m, calendar.GetAllActiveModalitiesFromModalityTree());
            }
        }

        // The extended scheduler (picker on the left, a child window above the calendar) opens the same way.
        [Fact]
        public void ExtendedSchedulerOpensWithThePickerAndTheCalendar()
        {
            using (var form = new SchedulingForm { Size = new System.Drawing.Size(1200, 800) })
            {
                var dw = new global::DataWindow.dw.CoreSchedulerExtended();
                var calendar = OpenWindow(form, dw);
                Assert.Single(ControlHelper.GetControlsByType(dw, typeof(global::Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr)));
                Assert.Contains(DayBoard(calendar).CalendarInfo.Appointments.Cast<Appointment>(), a => a.StartDateTime == new DateTime(2026, 12, 21, 9, 0, 0));
            }
        }

        // Deleting the patient's booking from the board (Delete on the selected booking) unbooks the study: its SPS row loses its start.
        [Fact]
        public void DeletingTheBookingUnbooksTheStudy()
        {
            using (var form = new SchedulingForm { Size = new System.Drawing.Size(1200, 800) })
            {
                var calendar = OpenWindow(form);
                var info = DayBoard(calendar).CalendarInfo;
                var booking = info.Appointments.Cast<Appointment>().First(a => a.StartDateTime == new DateTime(2026, 12, 21, 9, 0, 0) && a.StudyKeys != null);
                info.SelectedAppointments.Add(booking);
                var board = DayBoard(calendar);
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(board, new object[] { new KeyEventArgs(Keys.Delete) });
                Application.DoEvents();
                var sps = ((global::Velneto.RISr2.DataWindow.DataWindowBase.DataWindow)calendar.FindForm().Controls[0]).GetDataSet("SPSDetail").Tables["SPS"].Rows[0];
                Assert.True(sps.IsNull("START_DATETIME"), Convert.ToString(sps["START_DATETIME"]));
            }
        }
    }
}
