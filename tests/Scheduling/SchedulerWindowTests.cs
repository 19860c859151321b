using System;
using System.Collections;
using System.Linq;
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
        class SchedulingForm : Form, ISchedulingSettingsStateContainer
        {
            public SchedulingSettingsState SchedulingSettingsState { get; set; }
        }

        // The calendar-only scheduler window of DataWindow.dll, loaded with the store's SPS 600 (a CT head booked in
        // room 1 on Monday 21 December at 09:00) and then shown in a form, as a container does.
        [Fact]
        public void SchedulerWindowShowsTheRoomsAndThePatientsBookingOnItsDay()
        {
            UserContext.getInstance().Login("admin", "");
            using (var form = new SchedulingForm { Size = new System.Drawing.Size(1200, 800) })
            {
                var dw = new global::DataWindow.dw.CoreSchedulerCalendarOnly();
                dw.Dock = DockStyle.Fill;
                var spsDetail = RISDataStore.getInstance().getSPSDetails(600).spsDetail;
                CustomViewFactory.PopulateCustomViews(spsDetail); // the summary views, as the containers add them
                dw.LoadData(new ArrayList { spsDetail });
                form.Controls.Add(dw);
                form.Show();
                Application.DoEvents();

                var calendar = (AppointmentCalendarCtr)ControlHelper.GetControlsByType(dw, typeof(AppointmentCalendarCtr))[0];
                var dayView = ControlHelper.GetControlsByType(calendar, typeof(UltraDayView)).Cast<UltraDayView>().Single(v => v.Name == "calTimeSlots");
                Assert.Contains("1", calendar.GetAllActiveModalitiesFromModalityTree().Select(k => k.ToString()));
                Assert.Contains(dayView.CalendarInfo.Appointments.Cast<Appointment>(), a => a.StartDateTime == new DateTime(2026, 12, 21, 9, 0, 0));
            }
        }
    }
}
