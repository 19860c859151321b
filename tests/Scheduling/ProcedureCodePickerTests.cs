using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.AppointmentCalendar;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling;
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

        // The search box of the picker (search panel "Procedure_code_Search"): typing a procedure's name selects it and
        // enables Add, which adds the procedure to the selected study of the chosen requested procedure and checks it.
        [Fact]
        public void ProcedureTypedInTheSearchBoxIsAddedToTheSelectedStudy()
        {
            UserContext.getInstance().Login("admin", "");
            using (var form = new SchedulingForm())
            {
                var picker = new ProcedureCodePickerCtr { Dock = DockStyle.Fill };
                form.Controls.Add(picker);
                form.Show();
                Application.DoEvents();
                T Field<T>(string name) => (T)typeof(ProcedureCodePickerCtr).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(picker);
                void Call(string name, params object[] args) => typeof(ProcedureCodePickerCtr).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(picker, args);

                Call("ShowAllStudies");
                var combo = Field<UltraComboEditor>("cbxRPCodes");
                combo.SelectedItem = combo.Items.Cast<Infragistics.Win.ValueListItem>().Single(i => i.DataValue is KeyValuePair && ((KeyValuePair)i.DataValue).key == 1m); // CT head without contrast
                Call("cbxRPCodes_SelectionChangeCommitted", combo, System.EventArgs.Empty);
                var studies = picker.lstStudies;
                var ctHead = studies.Items.Cast<ListViewItem>().Single(i => ((KeyValuePair)i.Tag).key == 1m);
                ctHead.Selected = true;

                var search = Field<Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.TextBoxSearch>("textBoxSearch1");
                search.Text = "CT head with contrast";
                Assert.Equal(3m, search.SelectedKey);
                var add = Field<Button>("btnAddPCode");
                Assert.True(add.Enabled);
                add.PerformClick();

                Assert.NotNull(picker.InternalPickerData.FindBy(1m, 1m, 3m, -1));
                Assert.True(ctHead.Checked);
            }
        }

        // With protocols shown, the "Show favorites by default" menu item switches the favourites check box.
        [Fact]
        public void FavoritesMenuItemSwitchesTheFavoritesCheckBox()
        {
            UserContext.getInstance().Login("admin", "");
            Settings.Values["ProtocolSelectionMode"] = "Manual";
            try
            {
                using (var form = new SchedulingForm())
                {
                    var picker = new ProcedureCodePickerCtr { Dock = DockStyle.Fill };
                    form.Controls.Add(picker);
                    form.Show();
                    Application.DoEvents();
                    picker.Field<ToolStripMenuItem>("showOnlyFavoritesToolStripMenuItem").Checked = true;
                    Assert.True(picker.Field<CheckBox>("checkBoxShowOnlyFavorites").Checked);
                }
            }
            finally
            {
                Settings.Values["ProtocolSelectionMode"] = "None";
            }
        }

        // Series: a step of the CT head follow-up (two procedures) unchecked in the picker leaves the saved detail
        // with its SPS and items, though the second step keeps the same study and procedures.
        [Fact]
        public void AnUncheckedSeriesStepLeavesTheSavedDetail()
        {
            UserContext.getInstance().Login("admin", "");
            var spsDetail = RISDataStore.getInstance().getSPSDetails(600).spsDetail;
            spsDetail.REQUESTED_PROCEDURE[0].STUDY_SERIES_KEY = 1;
            spsDetail.SPS[0].SERIES_SEQUENCE_ID = 1;
            var second = spsDetail.SPS.NewSPSRow();
            second.SPS_CODE_KEY = 1; second.REQUESTED_PROCEDURE_ID = 500; second.SERIES_SEQUENCE_ID = 2; second.DURATION = 15;
            spsDetail.SPS.AddSPSRow(second);
            foreach (var (spsId, procedure) in new[] { (600m, 3m), (second.SPS_ID, 1m), (second.SPS_ID, 3m) })
            {
                var item = spsDetail.SPS_ITEM.NewSPS_ITEMRow();
                item.SPS_ID = spsId; item.PROCEDURE_CODE_KEY = procedure; item.SEQUENCE_ID = 1;
                spsDetail.SPS_ITEM.AddSPS_ITEMRow(item);
            }
            using (var form = new SchedulingForm())
            {
                var picker = new ProcedureCodePickerCtr { Dock = DockStyle.Fill };
                picker.SetSPSDetail(spsDetail);
                form.Controls.Add(picker);
                form.Show();
                Application.DoEvents();
                foreach (var row in picker.InternalPickerData.OrderSelection.Select("SPS_CODE_KEY = 1 AND SERIES_SEQ_ID = 1"))
                    row.Delete(); // as unchecking the study of step 1 does

                var saved = picker.GetSPSDetail(true);
                Assert.Empty(saved.SPS.Select("SPS_ID = 600"));
                Assert.Empty(saved.SPS_ITEM.Select("SPS_ID = 600"));
                Assert.Equal(2, saved.SPS_ITEM.Select("SPS_ID = " + second.SPS_ID).Length);
            }
        }

        // Series: once signed in, the picker reads the server's screen design and shows its series group's button;
        // for an order on version 1 of the CT head follow-up, the group's list keeps version 1 (and the blank child
        // series) and warns once that newer versions (2 and 3) exist.
        [Fact]
        public void SeriesButtonListsTheGroupsSeriesAndWarnsOnceOfANewerVersion()
        {
            UserContext.getInstance().Login("admin", "");
            var spsDetail = RISDataStore.getInstance().getSPSDetails(600).spsDetail;
            spsDetail.REQUESTED_PROCEDURE[0].STUDY_SERIES_KEY = 1;
            using (var form = new SchedulingForm())
            {
                var picker = new ProcedureCodePickerCtr { Dock = DockStyle.Fill };
                picker.SetSPSDetail(spsDetail); // as the procedure code edit button opens it
                form.Controls.Add(picker);
                form.Show();
                Application.DoEvents();
                var series = picker.pnlRPGroupButtons.Controls.OfType<Button>().Single(b => "SERIES".Equals(b.Tag));

                var warnings = new System.Collections.Generic.List<string>();
                using (new MessageBoxes(warnings))
                    series.PerformClick();
                Assert.Equal(new[] { "You are currently using an older version of the Series CT head follow-up (version 3)." }, warnings);
                var combo = (UltraComboEditor)typeof(ProcedureCodePickerCtr).GetField("cbxRPCodes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(picker);
                Assert.Equal(new object[] { 1m, -1m }, combo.Items.Cast<Infragistics.Win.ValueListItem>().Skip(1).Select(i => i.DataValue));
            }
        }

        // A series group of the screen design whose series are gone from the lookup lists only the blank child series.
        [Fact]
        public void ASeriesGroupWithoutItsSeriesListsOnlyTheBlankSeries()
        {
            UserContext.getInstance().Login("admin", "");
            SchedulerConfigurationData.LoadConfigData();
            var items = SchedulerConfigurationData.ScreenDataSeries.Series_Group_Items;
            var gone = items.Rows.Add(2m, 99m);
            try
            {
                using (var form = new SchedulingForm())
                {
                    var picker = new ProcedureCodePickerCtr { Dock = DockStyle.Fill };
                    form.Controls.Add(picker);
                    form.Show();
                    Application.DoEvents();
                    picker.pnlRPGroupButtons.Controls.OfType<Button>().Last(b => "SERIES".Equals(b.Tag)).PerformClick();
                    var combo = picker.Field<UltraComboEditor>("cbxRPCodes");
                    Assert.Equal(new object[] { -1m }, combo.Items.Cast<Infragistics.Win.ValueListItem>().Skip(1).Select(i => i.DataValue));
                }
            }
            finally
            {
                items.Rows.Remove(gone);
            }
        }
    }
}
