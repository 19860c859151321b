using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using Xunit;

namespace Tests.Scheduling
{
    [Collection("UI state")]
    public class ProcedureCodePickerTests
    {
        class SchedulingForm : Form, ISchedulingSettingsStateContainer
        {
            public SchedulingSettingsState SchedulingSettingsState { get; set; }

            // Controls the window dropped are finalised now, while the display is still there (Mono's
            // double buffers fail to finalise after it has gone).
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
        }

        // The picker built by its designer half, shown in a scheduling form (whose settings state it shares);
        // "Show all studies" lists every active requested procedure of the store, after the blank choice.
        [Fact]
        public void PickerShowsAllActiveRequestedProceduresOfTheStore()
        {
            UserContext.getInstance().Login("admin", "");
            using (var form = new SchedulingForm())
            {
                var picker = new ProcedureCodePickerCtr { Dock = DockStyle.Fill };
                form.Controls.Add(picker);
                form.Show();
                Application.DoEvents();
                Assert.Same(form.SchedulingSettingsState, picker.SchedulingSettingsState);

                typeof(ProcedureCodePickerCtr).GetMethod("ShowAllStudies", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(picker, null);

                var combo = (UltraComboEditor)typeof(ProcedureCodePickerCtr).GetField("cbxRPCodes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(picker);
                var rpCodes = (RPCodes)RISDataStore.getInstance().getLookupTable("RPCodes");
                int active = rpCodes.RP_CODE.Count(r => r.ACTIVE == "Y");
                Assert.True(active > 0);
                Assert.Equal(active + 1, combo.Items.Count);
            }
        }
    }
}
