using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Login;
using Velneto.RISr2.r2Common.Utils;
using Xunit;
using static Tests.Scheduling.SchedulerWindowTests;

namespace Tests.Scheduling
{
    // The day board's own interactions on the calendar-only scheduler window (SchedulerWindowTests' fixture).
    [Collection("UI state")]
    public class DayBoardTests
    {
        // The window's form at the screen's top left, so every point of the board can take the pointer.
        static SchedulingForm NewForm() => new SchedulingForm { Size = new Size(1200, 800), StartPosition = FormStartPosition.Manual, Location = Point.Empty };

        static System.Data.DataRow SpsRow(AppointmentCalendarCtr calendar) =>
            ((global::Velneto.RISr2.DataWindow.DataWindowBase.DataWindow)calendar.FindForm().Controls[0]).GetDataSet("SPSDetail").Tables["SPS"].Rows[0];

        static Appointment Booking(UltraDayView board) =>
            board.CalendarInfo.Appointments.Cast<Appointment>().First(a => a.StudyKeys != null && a.StudyKeys.Count > 0);

        static Rectangle RectOf(UltraDayView board, Appointment apt) =>
            ((IEnumerable<KeyValuePair<Appointment, Rectangle>>)typeof(UltraDayView).GetMethod("AppointmentRects", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(board, null)).First(kv => kv.Key == apt).Value;

        // The point of the board in the given room's column at the given time.
        static Point PointOf(UltraDayView board, string room, DateTime time)
        {
            board.GetTimeSlotFromTime(time).EnsureVisible(false);
            for (int y = 0; y < board.ClientSize.Height; y += 2)
                for (int x = 0; x < board.ClientSize.Width; x += 4)
                {
                    var p = new Point(x, y);
                    if (board.GetOwnerFromPoint(p)?.Key == room && board.GetTimeSlotFromPoint(p)?.StartTime == time) return new Point(x + 2, y + 2);
                }
            throw new InvalidOperationException("no point for " + room + " at " + time);
        }

        static void Mouse(UltraDayView board, string what, Point p, MouseButtons button = MouseButtons.Left) =>
            typeof(Control).GetMethod("OnMouse" + what, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(board, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, 0) });

        // The board on the booking's day (Monday 21 December, the CT head in room 1 at 09:00 for 15 minutes).
        static UltraDayView BoardOnTheBookingsDay(AppointmentCalendarCtr calendar)
        {
            var board = DayBoard(calendar);
            board.CalendarInfo.ActiveDay = board.CalendarInfo.GetDay(new DateTime(2026, 12, 21), true);
            Application.DoEvents();
            return board;
        }

        static DateTime At(int hour, int minute) => new DateTime(2026, 12, 21, hour, minute, 0);

        // Ctrl held or let go, as Mono's X11 keyboard records it (no key reaches the virtual display).
        static void Ctrl(bool down)
        {
            var keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            ((byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(keyboard))[(int)Keys.ControlKey] = (byte)(down ? 0x80 : 0);
        }

        // A left-button drag on the board from a time in a room to another, scrolling as it goes; with Ctrl held from
        // the booking's lower edge, a resize.
        static void Drag(UltraDayView board, string fromRoom, DateTime from, string toRoom, DateTime to, bool resize = false)
        {
            Point down = PointOf(board, fromRoom, from);
            Ctrl(resize);
            try
            {
                if (resize)
                {
                    var r = RectOf(board, Booking(board));
                    down = new Point(r.X + r.Width / 2, r.Bottom - 2);
                }
                Mouse(board, "Move", down, MouseButtons.None);
                Mouse(board, "Down", down);
                Mouse(board, "Move", new Point(down.X, down.Y + 8));
                Point up = PointOf(board, toRoom, to);
                Mouse(board, "Move", up);
                Mouse(board, "Up", up);
            }
            finally { Ctrl(false); }
            Application.DoEvents();
        }

        // Resizing the booking's lower edge down to 09:30, then dragging it to CT room 2 at 10:30: the SPS row follows. A click
        // elsewhere between works the durations out again, and the resized length stays.
        [Fact]
        public void ResizingAndDraggingTheBookingChangeItsSpsRow()
        {
            using (var form = NewForm())
            {
                var calendar = OpenWindow(form);
                var board = BoardOnTheBookingsDay(calendar);
                Drag(board, "1", At(9, 5), "1", At(9, 30), resize: true);
                Assert.Equal(30m, SpsRow(calendar)["DURATION"]);
                // The booking's peek, shown as the pointer came on it and closed by the press, is not left as Mono's
                // keyboard capture once disposed: the program's next click or key would fail on it.
                var capture = (Control)typeof(Application).GetProperty("KeyboardCapture", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                Assert.False(capture != null && capture.IsDisposed);
                Mouse(board, "Down", PointOf(board, "1", At(12, 0)));
                Assert.Equal(30m, SpsRow(calendar)["DURATION"]);

                Drag(board, "1", At(9, 5), "3", At(10, 35));
                var sps = SpsRow(calendar);
                Assert.Equal(At(10, 30), (DateTime)sps["START_DATETIME"]);
                Assert.Equal(3m, sps["MODALITY_KEY"]);
                Assert.Equal(30m, sps["DURATION"]);
            }
        }

        // Without the right to modify durations, dragging the booking's lower edge with Ctrl held does not resize it.
        [Fact]
        public void ResizingNeedsTheRightToModifyDurations()
        {
            using (var form = NewForm())
            {
                var calendar = OpenWindow(form);
                var board = BoardOnTheBookingsDay(calendar);
                AuthorizationManager.SetRights(UserContext.getInstance().userPersonKey, new Dictionary<string, AuthLevelEnum> { { "UI.Scheduling", AuthLevelEnum.Full }, { "UI.Scheduling.AllowModifyDuration", AuthLevelEnum.DenyAccess } });
                try
                {
                    Drag(board, "1", At(9, 5), "1", At(9, 30), resize: true);
                    Assert.Equal(15m, SpsRow(calendar)["DURATION"]);
                }
                finally { UserContext.getInstance().Login("admin", ""); }
            }
        }

        // Right-clicking the booking: the menu's items; reset duration drops a duration modifier; zoom 300%; with details shown
        // the booking stands once (the store's copy of it left out) and edit raises its SPS for the host; change resources
        // opens the studies group; remove (answered yes) unbooks the study.
        [Fact]
        public void RightClickMenuZoomsResetsShowsDetailsEditsAndRemoves()
        {
            using (var form = NewForm())
            {
                var calendar = OpenWindow(form);
                var board = BoardOnTheBookingsDay(calendar);
                var menu = board.ContextMenuStrip;
                Func<string, ToolStripMenuItem> item = text => menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                Action<Point> rightClick = p => { Cursor.Position = board.PointToScreen(p); menu.Show(board, p); Application.DoEvents(); menu.Close(); };
                Assert.Equal(new[] { "Edit Appointment", "Zoom Level", "Reset Study Duration", "Remove Appointment", "Show Details", "Change Allocated Resources", "Move Together" },
                    menu.Items.Cast<ToolStripItem>().Select(i => i.Text));

                // The study lengthened by a duration modifier of 10 minutes in the procedures grid.
                var summary = SpsRow(calendar).Table.DataSet.Tables["SPS_Sumary"].Rows[0];
                summary["DURATION_MODIFIER"] = 10m;
                summary["DURATION"] = 25m;
                Booking(board).EndDateTime = At(9, 25);
                rightClick(PointOf(board, "1", At(9, 5)));
                item("Reset Study Duration").PerformClick();
                Assert.Equal(15m, SpsRow(calendar)["DURATION"]);
                Assert.Equal(0m, SpsRow(calendar)["DURATION_MODIFIER"]);

                rightClick(PointOf(board, "1", At(9, 5)));
                item("Zoom Level").DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "300%").PerformClick();
                Assert.Equal(3, board.OneMinuteZoom);

                item("Show Details").PerformClick();
                decimal edited = 0;
                AppointmentCalendarCtr.EditAppointmentClickHandler onEdit = id => edited = id;
                AppointmentCalendarCtr.EditAppointmentClick += onEdit;
                try
                {
                    Assert.Single(board.CalendarInfo.Appointments.Cast<Appointment>(), a => a.StartDateTime == At(9, 0));
                    var sr = RectOf(board, Booking(board));
                    rightClick(new Point(sr.X + sr.Width / 2, sr.Y + 4));
                    item("Edit Appointment").PerformClick();
                    Assert.Equal(600m, edited);
                }
                finally { AppointmentCalendarCtr.EditAppointmentClick -= onEdit; }

                item("Change Allocated Resources").PerformClick();
                var groups = calendar.ExplorerBar.Groups.Cast<Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup>().ToList();
                Assert.Equal(new[] { "SearchGroup", "pnlStudiesToBeScheduled5" }, groups.Where(g => g.Expanded).Select(g => g.Key)); // the window's studies panel

                using (new MessageBoxes(null, "Yes"))
                {
                    rightClick(PointOf(board, "1", At(9, 5)));
                    item("Remove Appointment").PerformClick();
                }
                Assert.True(SpsRow(calendar).IsNull("START_DATETIME"));
            }
        }

        // Reset Study Duration on the first of two studies booked at the same start, the pair at the top left of the screen:
        // the pointer left on the booking raises its peek once and the board settles (the peek lay over the booking, so
        // the pointer left the booking, which closed the peek, and it opened again without end).
        [Fact]
        public void ResetStudyDurationOnTwoStudiesWithTheSameStartLetsTheBoardSettle()
        {
            using (var form = NewForm())
            {
                var calendar = OpenWindow(form, prepare: WithContrast(At(9, 0)));
                var board = BoardOnTheBookingsDay(calendar);
                board.GetTimeSlotFromTime(At(9, 0)).EnsureVisible(true);
                Application.DoEvents();
                var r = RectOf(board, Booking(board));
                var p = new Point(r.X + r.Width / 2, r.Y + 4);
                int peeks = 0;
                board.MouseEnterElement += (s, e) => { if (++peeks > 20) Cursor.Position = Point.Empty; }; // ends an endless peek
                Cursor.Position = board.PointToScreen(p);
                board.ContextMenuStrip.Show(board, p);
                Application.DoEvents();
                board.ContextMenuStrip.Close();
                board.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Reset Study Duration").PerformClick();
                for (var until = DateTime.Now.AddSeconds(2); DateTime.Now < until; ) Application.DoEvents();
                Assert.InRange(peeks, 1, 2);
            }
        }

        // With unavailable rooms hidden (the setting and the user's preference), ticking "Show Unavailable Modalities" reloads
        // the board, which then still takes the Delete of the booking: the study is unbooked.
        [Fact]
        public void AfterShowingUnavailableRoomsDeletingTheBookingUnbooksTheStudy()
        {
            var settings = (Dictionary<string, string>)typeof(Velneto.RISr2.Configuration.SystemConfiguration).GetField("mValues", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GUIConfiguration.getInstance());
            settings["HideUnavailableRooms"] = "Y";
            UserPreferenceContainer.getInstance("admin").SetValue("HideUnavailableModalites", "Y");
            try
            {
                using (var form = NewForm())
                {
                    var calendar = OpenWindow(form);
                    var board = BoardOnTheBookingsDay(calendar);
                    ((CheckBox)calendar.Controls.Find("chkShowUnavailable", true)[0]).Checked = true;
                    board.CalendarInfo.SelectedAppointments.Add(Booking(board));
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(board, new object[] { new KeyEventArgs(Keys.Delete) });
                    Assert.True(SpsRow(calendar).IsNull("START_DATETIME"));
                }
            }
            finally
            {
                settings.Remove("HideUnavailableRooms");
                UserPreferenceContainer.getInstance("admin").SetValue("HideUnavailableModalites", null);
            }
        }

        // Walk-in for the CT head not yet booked: the drop-down lists its rooms; choosing CT room 2 books it there from now;
        // walked in again to room 1, it moves there.
        [Fact]
        public void WalkInBooksTheStudyNowInTheChosenRoom()
        {
            using (var form = NewForm())
            {
                var calendar = OpenWindow(form, prepare: sps => { sps.SPS[0].SetSTART_DATETIMENull(); sps.SPS[0].SetMODALITY_KEYNull(); sps.AcceptChanges(); });
                var walkIn = (Infragistics.Win.Misc.UltraDropDownButton)typeof(AppointmentCalendarCtr).GetField("uddRelevantModalities", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(calendar);
                var before = DateTime.Now.AddMinutes(-1);
                walkIn.DropDown();
                var rooms = ((Infragistics.Win.Misc.UltraPopupControlContainer)walkIn.PopupItem).PopupControl;
                Assert.IsType<ModalitiesBySPSButtonsList>(rooms);
                Assert.Equal(new object[] { 1m, 3m }, rooms.Controls.Cast<Button>().Select(b => b.Tag).OrderBy(k => k));
                rooms.Controls.Cast<Button>().Single(b => 3m.Equals(b.Tag)).PerformClick();
                Application.DoEvents();
                var sps = SpsRow(calendar);
                Assert.Equal(3m, sps["MODALITY_KEY"]);
                Assert.InRange((DateTime)sps["START_DATETIME"], before, DateTime.Now.AddMinutes(1));
                Assert.Contains(DayBoard(calendar).CalendarInfo.Appointments.Cast<Appointment>(), a => a.OwnerKey == "3" && a.StudyKeys != null && a.StudyKeys.Contains(1m) && a.SPS_ID == 600m); // its SPS, for Edit

                // Walked in again, now to room 1: the booking moves there, not shown in room 3 as well.
                walkIn.DropDown();
                ((Infragistics.Win.Misc.UltraPopupControlContainer)walkIn.PopupItem).PopupControl.Controls.Cast<Button>().Single(b => 1m.Equals(b.Tag)).PerformClick();
                Assert.Single(DayBoard(calendar).CalendarInfo.Appointments.Cast<Appointment>(), a => a.StudyKeys != null && a.StudyKeys.Contains(1m));
            }
        }

        // Validation in the background: the booking dragged to 18:00, after the room's hours, turns to an error bar that
        // proposes a valid start that day, and the window does not validate; dragged back to 10:00 it is good again.
        [Fact]
        public void ValidationMarksABookingOutsideTheRoomsHours()
        {
            using (var form = NewForm())
            {
                var calendar = OpenWindow(form);
                var board = BoardOnTheBookingsDay(calendar);
                Func<bool> isValid = ((global::Velneto.RISr2.DataWindow.DataWindowBase.DataWindow)form.Controls[0]).DoValidation;
                for (var until = DateTime.Now.AddSeconds(10); calendar.ThreadCounter > 0 && DateTime.Now < until; ) Application.DoEvents();
                Assert.True(isValid()); // unmoved, the booking is not counted against itself (Overbooked Modality, one a slot)
                // Drags the booking, then waits for the validation in the background to mark it at its new start (a drag
                // makes the bar good again; only the validation of the new start colours it red or clears its error level).
                Action<DateTime, DateTime, Func<Appointment, bool>> dragAndValidate = (from, to, validated) =>
                {
                    Drag(board, "1", from, "1", to);
                    for (var until = DateTime.Now.AddSeconds(15); !validated(Booking(board)) && DateTime.Now < until; ) Application.DoEvents();
                };

                dragAndValidate(At(9, 5), At(18, 5), a => a.BarColor == AppointmentCalendarCtr.mActiveItemErrorBarColor);
                Assert.Equal(At(18, 0), (DateTime)SpsRow(calendar)["START_DATETIME"]);
                Assert.Equal(AppointmentCalendarCtr.mActiveItemErrorBarColor, Booking(board).BarColor);
                Assert.Contains("Please try an appointment that starts on " + At(0, 0).ToShortDateString(), Booking(board).Description); // the re-search for valid appointments
                Assert.False(isValid());

                dragAndValidate(At(18, 5), At(10, 5), a => a.ErrorLevel == 0);
                Assert.Equal(AppointmentCalendarCtr.mActiveItemGoodBarColor, Booking(board).BarColor);
                Assert.True(isValid());
            }
        }

        // A study overbooked at 09:00 in room 1 (on the stored CT head's slot) leaves the later studies their overlap
        // check: the CT head moved to 11:00 in room 1, with a second CT head at 11:00 in CT room 2, warns of the overlap.
        [Fact]
        public void AnOverbookedStudyLeavesTheLaterStudiesTheirOverlapCheck()
        {
            using (var form = NewForm())
            {
                var calendar = OpenWindow(form, prepare: sps =>
                {
                    sps.SPS[0].START_DATETIME = At(11, 0);
                    foreach (var (id, code, room, hour) in new[] { (601, 3, 1, 9), (602, 1, 3, 11) })
                    {
                        var row = sps.SPS.NewSPSRow();
                        row.SPS_ID = id; row.SPS_CODE_KEY = code; row.REQUESTED_PROCEDURE_ID = 500; row.DESCRIPTION = "CT";
                        row.DURATION = 15; row.MODALITY_SCHEDULE_GROUP_KEY = 1; row.MODALITY_KEY = room; row.START_DATETIME = At(hour, 0);
                        sps.SPS.AddSPSRow(row);
                    }
                    sps.AcceptChanges();
                });
                var board = BoardOnTheBookingsDay(calendar);
                Func<IEnumerable<Appointment>> ctHead = () => board.CalendarInfo.Appointments.Cast<Appointment>().Where(a => a.StudyKeys != null && a.StartDateTime == At(11, 0) && a.OwnerKey == "1");
                for (var until = DateTime.Now.AddSeconds(15); !ctHead().Any(a => a.ErrorLevel == 1) && DateTime.Now < until; ) Application.DoEvents();
                Assert.Contains(ctHead(), a => a.Description.Contains("This patient is already scheduled within the selected time span."));
            }
        }

        // Double-clicking room 1 at 11:00 for a patient with a second, unbooked CT study: the popup asks which study goes
        // there; the one chosen is booked in the slot, the other keeps its booking.
        [Fact]
        public void DoubleClickWithTwoStudiesBooksTheOneChosenInThePopup()
        {
            using (var form = NewForm())
            {
                var calendar = OpenWindow(form, prepare: WithContrast());
                var board = BoardOnTheBookingsDay(calendar);
                List<string> offered = null;
                using (var timer = new Timer { Interval = 50 })
                {
                    timer.Tick += (sender, e) =>
                    {
                        var popup = Application.OpenForms.OfType<RescheduleAppPopup>().FirstOrDefault();
                        if (popup == null) return;
                        timer.Stop();
                        var list = (ListBox)popup.Controls.Find("listBox1", true)[0];
                        offered = list.Items.Cast<System.Data.DataRowView>().Select(v => (string)v["DESCRIPTION"]).OrderBy(d => d).ToList();
                        list.ClearSelected();
                        list.SelectedIndex = list.FindStringExact("CT Head with contrast");
                        ((Button)popup.Controls.Find("btnOK", true)[0]).PerformClick();
                    };
                    timer.Start();
                    Cursor.Position = board.PointToScreen(PointOf(board, "1", At(11, 0)));
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(board, new object[] { EventArgs.Empty });
                }
                Application.DoEvents();
                Assert.Equal(new[] { "CT Head", "CT Head with contrast" }, offered);
                var rows = SpsRow(calendar).Table.Rows.Cast<System.Data.DataRow>().ToDictionary(r => (decimal)r["SPS_ID"]);
                Assert.Equal(At(11, 0), (DateTime)rows[601m]["START_DATETIME"]);
                Assert.Equal(1m, rows[601m]["MODALITY_KEY"]);
                Assert.Equal(At(9, 0), (DateTime)rows[600m]["START_DATETIME"]);

                // Edit on the new booking's right-click menu raises its SPS for the host.
                decimal edited = 0;
                AppointmentCalendarCtr.EditAppointmentClickHandler onEdit = id => edited = id;
                AppointmentCalendarCtr.EditAppointmentClick += onEdit;
                try
                {
                    var p = PointOf(board, "1", At(11, 5));
                    Cursor.Position = board.PointToScreen(p);
                    board.ContextMenuStrip.Show(board, p);
                    board.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Edit Appointment").PerformClick();
                }
                finally { AppointmentCalendarCtr.EditAppointmentClick -= onEdit; }
                Assert.Equal(601m, edited);
            }
        }

        // Move Together (on by default): the CT head and the contrast study booked right after it move as one; with it
        // switched off in the right-click menu, the CT head moves alone and the contrast study's 20 minutes come back.
        [Fact]
        public void MoveTogetherMovesTheBackToBackStudyWithTheBooking()
        {
            using (var form = NewForm())
            {
                var calendar = OpenWindow(form, prepare: WithContrast(At(9, 15)));
                var board = BoardOnTheBookingsDay(calendar);
                Func<decimal, DateTime> start = id => (DateTime)SpsRow(calendar).Table.Select("SPS_ID = " + id)[0]["START_DATETIME"];

                Drag(board, "1", At(9, 5), "1", At(10, 5));
                Assert.Equal(At(10, 0), start(600m));
                Assert.Equal(At(10, 15), start(601m));

                var p = PointOf(board, "1", At(10, 5));
                Cursor.Position = board.PointToScreen(p);
                board.ContextMenuStrip.Show(board, p);
                board.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Move Together").PerformClick();
                Drag(board, "1", At(10, 5), "1", At(11, 5));
                Assert.Equal(At(11, 0), start(600m));
                Assert.Equal(At(10, 15), start(601m));
                Assert.Equal(20m, SpsRow(calendar).Table.Select("SPS_ID = 601")[0]["DURATION"]); // no longer back to back: its preparation back
            }
        }
    }
}
