using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.Availability;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar.ModalityAvailabilityViewer;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.r2Common.Utils;
using Xunit;
using static Tests.Scheduling.SchedulerWindowTests;

namespace Tests.Scheduling
{
    // The calendar's other views, its filters and its settings dialog, on the scheduler window of SchedulerWindowTests
    // (the store's CT head booked in room 1, weekdays 08:00-17:00, on Monday 21 December 2026 at 09:00 for 15 minutes).
    [Collection("UI state")]
    public class SchedulerViewTests : IDisposable
    {
        static readonly DateTime Monday = new DateTime(2026, 12, 21);

        // The settings test saves the user's default filter in the store: the next test starts from the seed data.
        public void Dispose()
        {
            RISShellViewDataElements.SectionCode = 0;
            ServiceWse.ResetStore();
            RISDataStore.getInstance().ClearLookupTableControlFromCache();
            RISDataStore.getInstance().clearSignatureSummaryCache();
            RISDataStore.getInstance().clearSPSListCache();
        }

        static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);

        // Background validation ends before the test goes on (it must not outlive the window it reports to).
        static void Settle(AppointmentCalendarCtr calendar)
        {
            for (var until = DateTime.Now.AddSeconds(10); calendar.ThreadCounter > 0 && DateTime.Now < until; )
                Application.DoEvents();
        }

        // The window opened on the booking's day, then one item of its View menu chosen.
        static AppointmentCalendarCtr OpenOnMonday(Form form, string viewItem = null, Action<SPSDetail> prepare = null)
        {
            var calendar = OpenWindow(form, prepare: prepare);
            Settle(calendar);
            var info = DayBoard(calendar).CalendarInfo;
            info.ActiveDay = info.GetDay(Monday, true);
            if (viewItem != null)
                Field<ToolStripMenuItem>(calendar, viewItem).PerformClick();
            Application.DoEvents();
            return calendar;
        }

        // Month: each day's note is the free time of the shown rooms in the valid colour (Available), less the bookings,
        // here of CT room 1, the one room the hosting screen's settings keep.
        [Fact]
        public void MonthViewNotesEachDaysFreeMinutesFromTheTemplatesHolidaysAndBookings()
        {
            UserContext.getInstance().Login("admin", "");
            using (var form = new SchedulingForm { Size = new Size(1200, 800), SchedulingSettingsState = new SchedulingSettingsState { SelectedModalitiesKeys = new List<decimal> { 1 } } })
            {
                var calendar = OpenOnMonday(form, "ToolStripMnubtnMonth");
                var notes = DayBoard(calendar).CalendarInfo.Notes;
                for (int i = 0; i < 40 && !notes.Cast<Note>().Any(); i++) { System.Threading.Thread.Sleep(25); Application.DoEvents(); }
                Func<DateTime, string> note = day => notes.Cast<Note>().Single(n => n.Date == day).Description;
                Assert.Equal("540 min", note(Monday));              // 08:00-17:00: the patient's own stored CT head is left out, as on the board
                Assert.Equal("540 min", note(Monday.AddDays(1)));
                Assert.Equal("240 min", note(Monday.AddDays(3)));   // Thursday: the CT head's schedule exception takes 12:00-17:00
                Assert.Equal("0 min", note(Monday.AddDays(4)));     // Christmas Day, a holiday
                Assert.Equal("0 min", note(Monday.AddDays(5)));     // Saturday, closed by the template
            }
        }

        // The month note's free time is the day less its unavailable spans (sorted by start); a span lying inside an
        // earlier, longer one (11:00-12:00 inside 09:00-13:00) frees nothing.
        [Fact]
        public void MonthViewFreeTimeLeavesASpanInsideAnEarlierOneClosed()
        {
            using (var calendar = new AppointmentCalendarCtr())
            {
                var unavailable = new List<Velneto.RISr2.Lib.util.DateSpan>
                {
                    new Velneto.RISr2.Lib.util.DateSpan(Monday.AddHours(9), Monday.AddHours(13)),
                    new Velneto.RISr2.Lib.util.DateSpan(Monday.AddHours(11), Monday.AddHours(12)),
                };
                var free = (List<Velneto.RISr2.Lib.util.DateSpan>)typeof(AppointmentCalendarCtr).GetMethod("GetAvailalbe", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(calendar, new object[] { Monday, unavailable });
                Assert.Equal(new[] { Monday, Monday.AddHours(13) }, free.Select(d => d.Start));
                Assert.Equal(new[] { Monday.AddHours(9), Monday.AddHours(23).AddMinutes(59).AddSeconds(59) }, free.Select(d => d.End));
            }
        }

        // Two templates for room 1: the CT head's template 1 opens it 08:00-17:00 on weekdays, template 2 (sorted after it,
        // here the CT head with contrast's) opens it only 18:00-19:00 on Mondays, so leaves Monday 10:00 closed; an open template wins, so
        // Monday 10:00 is painted Available, not as the closed evening.
        [Fact]
        public void AnAvailableTemplateWinsOverALaterUnavailableOne()
        {
            var groups = (ModalityScheduleGroup)RISDataStore.getInstance().getLookupTable(new ModalityScheduleGroup().DataSetName);
            var templates = (ScheduleTemplate)RISDataStore.getInstance().getLookupTable(new ScheduleTemplate().DataSetName);
            var contrastSchedule = groups.MODALITY_SCHEDULE.Rows.Cast<DataRow>().Single(r => (decimal)r["MODALITY_SCHEDULE_KEY"] == 3m); // room 1, CT head with contrast
            contrastSchedule["SCHEDULE_TEMPLATE_KEY"] = 2m;
            var version = templates.SCHEDULE_TEMPLATE_VERSION.NewRow();
            version["SCHEDULE_TEMPLATE_KEY"] = 2m; version["SCHEDULE_TEMPLATE_VERSION_KEY"] = 2m;
            templates.SCHEDULE_TEMPLATE_VERSION.Rows.Add(version);
            var item = templates.SCHEDULE_TEMPLATE_ITEM.NewRow();
            item["SCHEDULE_TEMPLATE_ITEM_KEY"] = 9m; item["SCHEDULE_TEMPLATE_VERSION_KEY"] = 2m; item["DAY_OF_WEEK"] = "1"; item["SCHEDULE_SCHEME_KEY"] = 1m;
            item["FROM_TIME"] = new DateTime(1900, 1, 1, 18, 0, 0); item["TO_TIME"] = new DateTime(1900, 1, 1, 19, 0, 0); item["AVAILABILITY_INDICATOR_KEY"] = 1m;
            templates.SCHEDULE_TEMPLATE_ITEM.Rows.Add(item);
            // The picker loads its lookups (and the room schedules and template versions taken from them) once: loaded by an
            // earlier test, they are the tables from before the store's reset, so the window is made to load the edited ones.
            typeof(Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr).GetField("mBlnLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            try
            {
                using (var form = new SchedulingForm { Size = new Size(1200, 800) })
                {
                    var calendar = OpenOnMonday(form, prepare: WithContrast());
                    var handler = typeof(AppointmentCalendarCtr).GetMethod("calTimeSlots_SetupBackgroundColor", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(string), typeof(DateTime) }, null);
                    Func<DateTime, Color> colour = t => (Color)handler.Invoke(calendar, new object[] { DayBoard(calendar), "1", t });
                    Color ten = colour(Monday.AddHours(10)), evening = colour(Monday.AddHours(20));
                    Assert.Equal(Color.FromArgb(144, 238, 144), ten);
                    Assert.NotEqual(evening, ten);
                }
            }
            finally
            {
                contrastSchedule["SCHEDULE_TEMPLATE_KEY"] = 1m; version.Delete(); item.Delete(); // the lookups are shared with the picker's cache
                groups.AcceptChanges(); templates.AcceptChanges();
            }
        }

        // Utilization: the booked share of each room's opening time over the chosen days, here the mornings (08:00-12:00)
        // of Monday and Tuesday; the patient's own stored CT head is left out of the store's counts, as on the board.
        [Fact]
        public void UtilizationViewShowsTheBookedShareOfTheRoomsOpeningTime()
        {
            using (var form = new SchedulingForm { Size = new Size(1200, 800) })
            {
                var calendar = OpenOnMonday(form, "ToolStripMnubtnUtilization");
                Assert.Equal(DateTime.Today, Field<Infragistics.Win.UltraWinEditors.UltraDateTimeEditor>(calendar, "udtUsageFrom").DateTime.Date); // the view opens on the days from today
                Assert.Equal(DateTime.Today.DayOfWeek.ToString(), Field<ListView>(calendar, "lstViewUsageDayOfWeek").SelectedItems[0].Text); // with today's weekday chosen
                Field<Infragistics.Win.UltraWinEditors.UltraDateTimeEditor>(calendar, "udtUsageFrom").DateTime = Monday;
                Field<Infragistics.Win.UltraWinEditors.UltraDateTimeEditor>(calendar, "udtUsageTo").DateTime = Monday.AddDays(1);
                Field<ToolStripMenuItem>(calendar, "morningUsageMenuItem").PerformClick();
                Field<Button>(calendar, "btnApplyToUsageWeek").PerformClick();
                Field<Button>(calendar, "btnApply").PerformClick();

                var usage = (DataTable)Field<UltraGrid>(calendar, "ugModalityUsage").DataSource;
                Func<string, object> share = room => usage.Rows.Cast<DataRow>().Single(r => ((string)r[0]).StartsWith(room))[1];
                Assert.Equal(0m, share("CT Room 1"));
                Assert.Equal(0m, share("CT Room 2"));
            }
        }

        // Availability: for the patient's study, a tab per room it can use (in the user's section) and a column per day
        // from the active day, a week by default; the CT head's booking stands in Monday's column. The patient's second
        // CT study (with contrast) has no room, start or procedures yet, as the shipped SPS_CODE level allows.
        [Fact]
        public void AvailabilityViewShowsTheStudysRoomWithItsBookingInTheDaysColumn()
        {
            using (var form = new SchedulingForm { Size = new Size(1200, 800) })
            {
                RISShellViewDataElements.SectionCode = 1; // the host's section: the hospital
                var calendar = OpenOnMonday(form, "ToolStripMenuItemAvailability", WithContrast());
                var overview = Field<AvailabilityCtr>(calendar, "AppointmentAvailibityCtrl");
                overview.btnApplyRange.PerformClick(); // the range the view set from the active day
                Assert.Equal(new[] { 1m, 3m }, overview.tabControl1.TabPages.Cast<TabPage>().Select(p => Convert.ToDecimal(p.Tag)).OrderBy(k => k)); // CT Rooms 1 and 2
                string mondayColumn = Monday.Ticks + "~1";
                Assert.Contains(overview.UCAvailabilityInfo.Owners.Cast<Owner>(), o => o.Key == Monday.AddDays(6).Ticks + "~1");
                Owner monday = overview.UCAvailabilityInfo.Owners[mondayColumn];
                Assert.Contains(overview.UCAvailabilityInfo.Appointments.Cast<Appointment>(), a => a.Owner == monday && a.StartDateTime.TimeOfDay == TimeSpan.FromHours(9));
                // a slot picked on the bar interval (Tuesday 10:30) books the study there
                DateTime slot = Monday.AddDays(1).AddHours(10).AddMinutes(30);
                typeof(AppointmentCalendarCtr).GetMethod("createAppointment", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(calendar, new object[] { slot, "1" });
                Assert.Contains(DayBoard(calendar).CalendarInfo.Appointments.Cast<Appointment>(), a => a.StartDateTime == slot);
            }
        }

        // Filters: the availability-indicator boxes and the legend take the store's indicators (Available ticked, so
        // only its colour counts as free), and unticking a room in the modality tree hides the room's column.
        [Fact]
        public void FiltersTakeTheStoresIndicatorsAndAnUntickedRoomLeavesTheBoard()
        {
            using (var form = new SchedulingForm { Size = new Size(1200, 800) })
            {
                var calendar = OpenOnMonday(form);
                var boxes = Field<FlowLayoutPanel>(calendar, "FlowLayoutIndicators").Controls.Cast<CheckBox>().ToList();
                Assert.Equal(new[] { "Available", "Unavailable", "Holiday" }, boxes.Select(b => ((AvailabilityIndicator.AVAILABILITY_INDICATORRow)b.Tag).DESCRIPTION));
                Assert.Equal(Color.FromArgb(144, 238, 144), boxes[0].BackColor);
                Assert.Equal(new[] { true, false, false }, boxes.Select(b => b.Checked));
                var legend = ControlHelper.GetControlsByType(Field<LegendCtr>(calendar, "legendCtr1"), typeof(Label)).Cast<Label>();
                Assert.Contains(legend, l => l.Text.Trim() == "Available");

                var room = DayBoard(calendar).CalendarInfo.Owners["1"];
                Assert.True(room.Visible);
                calendar.ModalityTree.CheckModality("1", false, true); // as the user's click in the tree
                Assert.False(room.Visible);
            }
        }

        // The resources offered for a study keep those scheduled for it at the rooms' location or at any location.
        [Fact]
        public void ResourcesScheduledOnlyElsewhereAreFilteredOut()
        {
            var rooms = (Modality)RISDataStore.getInstance().getLookupTable(new Modality().DataSetName);
            var schedules = (ResourceSchedule)RISDataStore.getInstance().getLookupTable(new ResourceSchedule().DataSetName);
            var elsewhere = schedules.RESOURCE_SCHEDULE.NewRESOURCE_SCHEDULERow(); // person 101 only at location 71
            elsewhere.RESOURCE_PERSON_KEY = 101;
            elsewhere.SPS_CODE_KEY = 1;
            elsewhere.RESOURCE_LOCATION_KEY = 71;
            schedules.RESOURCE_SCHEDULE.AddRESOURCE_SCHEDULERow(elsewhere);
            rooms.MODALITY.FindByMODALITY_KEY(1).RESOURCE_LOCATION_KEY = 70;
            try
            {
                var resources = new DataTable();
                resources.Columns.Add("RESOURCE_ID_KEY", typeof(decimal));
                resources.Rows.Add(10m); // person 100, scheduled for the CT head at any location
                resources.Rows.Add(11m); // person 101
                AppointmentCalendarCtr.FilterDataTableByModalityResourceLocation(new List<decimal> { 1 }, new ConvertResourceIDKeytoPersonKey(), 1, resources);
                Assert.Equal(new[] { 10m }, resources.Rows.Cast<DataRow>().Select(r => (decimal)r[0]));
            }
            finally
            {
                rooms.MODALITY.FindByMODALITY_KEY(1).SetRESOURCE_LOCATION_KEYNull(); // the lookups are shared with the picker's cache
                elsewhere.Delete();
                schedules.AcceptChanges();
            }
        }

        // A group of resources is free whenever one member is: person 100 (scheduled for the CT head on the weekday
        // template) with person 101 (not scheduled for it) is free on Monday at 10:00.
        [Fact]
        public void ResourceGroupWithAnUnscheduledMemberIsFreeWhenTheOtherIs()
        {
            using (var form = new SchedulingForm { Size = new Size(1200, 800) })
            {
                var calendar = OpenOnMonday(form);
                var people = (PersonResource)RISDataStore.getInstance().getLookupTable(new PersonResource().DataSetName);
                var group = new[] { people.RESOURCE_ID.FindByRESOURCE_ID_KEY(10), people.RESOURCE_ID.FindByRESOURCE_ID_KEY(11) };
                var free = (List<Velneto.RISr2.Lib.util.DateSpan>)typeof(AppointmentCalendarCtr).GetMethod("GetSubsetAvailTime", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(calendar, new object[] { group, 1m, Monday, null });
                Assert.Contains(free, s => s.Start <= Monday.AddHours(10) && s.End > Monday.AddHours(10));
            }
        }

        // Settings: the user turns "Show All" off with no room ticked and saves it as the group's default; on OK no room
        // is valid for the calendar any more and room 1 leaves the board, and the default is kept in the user's row.
        [Fact]
        public void SettingsDialogFilterAppliesToTheCalendarAndPersistsAsTheUsersDefault()
        {
            UserContext.getInstance().Login("admin", "");
            // The scheduling screen hosting the window filters by group (and, once the dialog opens, organisation).
            using (var form = new SchedulingForm { Size = new Size(1200, 800), SchedulingSettingsState = new SchedulingSettingsState { FilterMode = FilterModeEnum.Group } })
            {
                var calendar = OpenOnMonday(form);
                Assert.True(form.SchedulingSettingsState.IsValidModality(1));
                Assert.True(DayBoard(calendar).CalendarInfo.Owners["1"].Visible);
                using (var timer = new Timer { Interval = 20 })
                {
                    timer.Tick += (s, e) =>
                    {
                        var dialog = Application.OpenForms.OfType<SchedulingSettingsForm>().FirstOrDefault(f => f.Visible);
                        if (dialog == null) return;
                        timer.Stop();
                        Field<CheckBox>(dialog, "showAllCheckBox").Checked = false;
                        Field<Velneto.RISr2.r2Common.Controls.SearchTreeView.UltraSearchTree>(dialog, "modalitiesSearchTreeView").SelectedNodesKeys = new List<string>();
                        Field<Button>(dialog, "setOrganizationFilterDefault").PerformClick();
                        Field<Button>(dialog, "okButton").PerformClick();
                    };
                    timer.Start();
                    Field<Button>(calendar, "btnSchedulingSettings").PerformClick();
                }
                Settle(calendar);
                calendar.SchedulingSettingsState.Form.Dispose();
                var button = Field<Button>(calendar, "btnSchedulingSettings");
                typeof(Control).GetMethod("OnMouseEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
                var summary = Field<Control>(button, "schedulingSettingsTooltip");
                Assert.Contains("A modality filter is applied.", ((Label)summary.Controls[0]).Text); // the button's hover summary
                Assert.False(form.SchedulingSettingsState.IsValidModality(1));
                Assert.False(DayBoard(calendar).CalendarInfo.Owners["1"].Visible); // the window reloaded the calendar
                using (var image = new Bitmap(400, 300))
                    DayBoard(calendar).DrawToBitmap(image, new Rectangle(0, 0, 400, 300)); // the board without rooms paints
                Assert.DoesNotContain("1", (List<string>)typeof(AppointmentCalendarCtr).GetMethod("Modalities_getListOfValidModalities", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(calendar, null));

                // A scheduling screen's state (group and organisation filters), set up after a new login, starts from the default.
                UserContext.getInstance().Login("admin", "");
                var fresh = new SchedulingSettingsState { FilterMode = FilterModeEnum.GroupAndOrgFilters };
                SchedulingSettingsState.ComputeListOfValidModalities(fresh);
                Assert.False(fresh.ShowAllChecked);
                Assert.False(fresh.IsValidModality(1));
            }
        }

        // The modality availability viewer in its availability view: the study's rooms in the tree and as tabs, a
        // column a day of the chosen range, each slot coloured by the selected room's availability that day.
        [Fact]
        public void AvailabilityViewerColoursEachDaysColumnByTheRoomsAvailability()
        {
            UserContext.getInstance().Login("admin", "");
            Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr.LookupTables_Load(); // as the hosting screen's picker
            using (var form = new Form { Size = new Size(1200, 800) })
            {
                var viewer = new CalendarViewContainer { Dock = DockStyle.Fill };
                form.Controls.Add(viewer);
                form.Show();
                viewer.SetViewType(CalendarViewContainer.CalendarViewType.AvailabilityView);
                viewer.SetSpsCodeKey(1);
                var view = (AvailabilityViewControl)viewer.CurrentCalendarView;
                var overview = Field<AvailabilityCtr>(view, "availability");
                overview.dtAvailabilityFrom.DateTime = Monday;
                overview.dtAvailabilityTo.DateTime = Monday.AddDays(6);
                overview.btnApplyRange.PerformClick();
                Application.DoEvents();

                Assert.Equal(new[] { "1", "3" }, viewer.ModalityTree.GetAllActiveModalities().OrderBy(k => k));
                Assert.Equal(new[] { "1", "3" }, overview.tabControl1.TabPages.Cast<TabPage>().Select(p => (string)p.Tag).OrderBy(k => k));
                Assert.Equal(7, view.CalendarInfo.Owners.Cast<Owner>().Count(o => o.Visible));
                var colour = typeof(AvailabilityViewControl).GetMethod("DaySlotColor", BindingFlags.NonPublic | BindingFlags.Instance);
                Func<DateTime, Color> slot = time => (Color)colour.Invoke(view, new object[] { view.DayView, time.Date.Ticks.ToString(), time });
                Assert.NotEqual(slot(Monday.AddHours(10)), slot(Monday.AddHours(20)));               // open, closed (both rooms' template)
                Assert.NotEqual(slot(Monday.AddHours(10)), slot(Monday.AddDays(4).AddHours(10)));    // Christmas Day
                Assert.Equal(slot(Monday.AddHours(10)), slot(Monday.AddDays(1).AddHours(10)));
            }
        }

        // The viewer's day view: a study typed in its search box (search panel "SPSCodeSearch") leaves in the tree only
        // the CT group's rooms that do that study (the CT head with contrast: room 1 alone, of rooms 1 and 3); the
        // toolbar names the day the view shows.
        [Fact]
        public void StudyTypedInTheDayViewsSearchBoxLeavesItsRoomsInTheTree()
        {
            UserContext.getInstance().Login("admin", "");
            Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr.LookupTables_Load(); // as the hosting screen's picker
            using (var form = new Form { Size = new Size(1200, 800) })
            {
                var viewer = new CalendarViewContainer { Dock = DockStyle.Fill };
                form.Controls.Add(viewer);
                form.Show();
                viewer.SetViewType(CalendarViewContainer.CalendarViewType.DayView);
                var view = (DayViewControl)viewer.CurrentCalendarView;
                Application.DoEvents();
                Assert.Equal(new[] { "1", "3" }, viewer.ModalityTree.GetAllActiveModalities().OrderBy(k => k));

                Field<Control>(view, "txtSearchSpsCode").Text = "CT Head with contrast";
                Application.DoEvents();
                Assert.Equal(3m, view.GetSelectedSpsCodeKey());
                Assert.Equal(new[] { "1" }, viewer.ModalityTree.GetAllActiveModalities());

                Field<Infragistics.Win.UltraWinEditors.UltraDateTimeEditor>(view, "dtAvailabilityFrom").DateTime = Monday.AddDays(3);
                Assert.Equal(DateTimeUtil.AddDayOfWeekToDateFormat(Monday.AddDays(3)), Field<ToolStripLabel>(viewer, "toolStripTitle").Text); // the toolbar names the day
            }
        }

        // Navigation: Previous and Next step the board a day at a time, once their short delay has passed; Tuesday loads
        // the patient's other study, booked there with no duration.
        [Fact]
        public void PreviousAndNextStepTheBoardADay()
        {
            using (var form = new SchedulingForm { Size = new Size(1200, 800) })
            {
                var store = new SPSDetail();
                var rp = store.REQUESTED_PROCEDURE.NewREQUESTED_PROCEDURERow(); rp.REQUESTED_PROCEDURE_ID = 501; rp.PATIENT_PERSON_KEY = 200; rp.ORDER_KEY = 400;
                store.REQUESTED_PROCEDURE.AddREQUESTED_PROCEDURERow(rp);
                var sps = store.SPS.NewSPSRow(); sps.SPS_ID = 602; sps.SPS_CODE_KEY = 1; sps.MODALITY_KEY = 1; sps.REQUESTED_PROCEDURE_ID = 501; sps.START_DATETIME = Monday.AddDays(1).AddHours(10);
                store.SPS.AddSPSRow(sps);
                RISDataStore.getInstance().saveDataSetContainer(new DataSetContainer { spsDetail = store });
                RISDataStore.getInstance().clearSPSListCache();
                var calendar = OpenOnMonday(form);
                var info = DayBoard(calendar).CalendarInfo;
                Action<string> step = button =>
                {
                    Field<ToolStripButton>(calendar, button).PerformClick();
                    var wait = DateTime.Now.AddSeconds(2);
                    while (DateTime.Now < wait && Field<Timer>(calendar, "tmrDelatedNextPervDaySet").Enabled) { System.Threading.Thread.Sleep(20); Application.DoEvents(); }
                };
                step("toolStripbtnPrevious");
                Assert.Equal(Monday.AddDays(-1), info.ActiveDay.Date);
                step("toolStripbtnNext");
                step("toolStripbtnNext");
                Assert.Equal(Monday.AddDays(1), info.ActiveDay.Date);
                Assert.Contains(info.Appointments.Cast<Appointment>(), a => a.StartDateTime == Monday.AddDays(1).AddHours(10));
            }
        }
    }
}
