using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;
using Infragistics.Win.UltraWinGrid;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.SchedulerStrategy;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using Xunit;

namespace Tests.Scheduling
{
    /// <summary>
    /// Sharing the "UI state" collection with the view tests keeps xUnit from running these in
    /// parallel with them, since all of them touch the same store and user singletons.
    /// </summary>
    [Collection("UI state")]
    public class SchedulerStrategyTests
    {
        // Two CT heads (15 minutes, 5 of them preparation) booked back to back in room 1, a third later on:
        // the second saves the shared preparation, the third is a fresh start; a modifier adds to the study.
        [Fact]
        public void DurationStrategyTakesThePreparationTimeOffAStudyThatFollowsBackToBack()
        {
            ProcedureCodePickerCtr.LookupTables_Load();
            var table = new DataTable("SPS_Sumary");
            table.Columns.Add("SPS_ID", typeof(decimal));
            table.Columns.Add("MODALITY_KEY", typeof(decimal));
            table.Columns.Add("SPS_CODE_KEY", typeof(decimal));
            table.Columns.Add("DURATION_MODIFIER", typeof(decimal));
            table.Columns.Add("START_DATETIME", typeof(DateTimeObj));
            table.Columns.Add("DURATION", typeof(string));
            DateTime nine = new DateTime(2026, 12, 21, 9, 0, 0);
            table.Rows.Add(1m, 1m, 1m, 0m, new DateTimeObj(nine), "15");
            table.Rows.Add(2m, 1m, 1m, 0m, new DateTimeObj(nine.AddMinutes(15)), "15");
            table.Rows.Add(3m, 1m, 1m, 3m, new DateTimeObj(nine.AddHours(2)), "15");
            // The grid is bound through a DataView over this table, so whatever the strategy
            // writes to the grid's rows lands in the table the assert reads.
            var grid = new DataGridTable { DataSource = new DataView(table) };
            var strategy = new DurationStrategy();
            // The strategy finds its controls by these key names, so the strings must match its
            // own; the modifier box is left at its default.
            strategy.LoadParameters(new Dictionary<string, Control> { { "SelectedSPSID", new TextBox { Text = "1" } }, { "DurationModifierUpDownNumeric", new NumericUpDown() }, { "ProceduresGrid", grid } });

            // Both arguments are null: everything the strategy needs comes from the parameters
            // loaded above.
            strategy.PerformStrategy(null, null);

            // Row 2 starts at 09:15, exactly when row 1 (09:00 + 15) ends, so it drops the 5
            // shared minutes: 15 - 5 = 10. Row 3 starts at 11:00, not adjacent, so it keeps 15 and
            // adds its modifier of 3: 18.
            Assert.Equal(new[] { "15", "10", "18" }, new[] { table.Rows[0]["DURATION"], table.Rows[1]["DURATION"], table.Rows[2]["DURATION"] });
        }

        // Days in advance follow the patient class and the user's scheduling group (CT: outpatients 14 days, inpatients 2;
        // MR: outpatients 30); a class the group has no row for gives 0.
        [Fact]
        public void DaysInAdvanceFollowThePatientClassAndTheSchedulingGroup()
        {
            // Logging in sets the UserContext whose scheduling group key picks which group rows
            // give the days.
            UserContext.getInstance().Login("admin", "");
            ProcedureCodePickerCtr.LookupTables_Load();
            using (var form = new Form())
            {
                var classes = new Combobox { DisplayMember = "PATIENT_CLASS_KEY", ValueMember = "PATIENT_CLASS_KEY" };
                var group = new TextBox();
                var days = new NumericUpDown();
                form.Controls.AddRange(new Control[] { classes, group, days });
                // The form is shown before the combobox gets its DataSource, so it has a binding
                // context and later SelectedIndex changes raise the events the strategy listens
                // to.
                form.Show();
                classes.DataSource = ((PatientClass)RISDataStore.getInstance().getLookupTable("PatientClass")).PATIENT_CLASS;
                classes.SelectedIndex = 0;
                // The returned strategy is not kept; the asserts below only pass because it
                // updates the days box on each later selection or text change.
                StrategyFactory.getStrategy("DaysInAdvanceStrategy", new Dictionary<string, Control> { { "SelectedSchedulingGroupTextBox", group }, { "SelectedPatientClassComboBox", classes }, { "DaysInAdvanceUpDownNumeric", days } });
                Assert.Equal(14m, days.Value);

                classes.SelectedIndex = 1;
                Assert.Equal(2m, days.Value);

                // ModalityScheduleGroupKey belongs to the shared user singleton, so it is saved
                // here and restored in the finally block for the tests that follow.
                decimal userGroup = UserContext.getInstance().ModalityScheduleGroupKey;
                UserContext.getInstance().ModalityScheduleGroupKey = 2;
                try
                {
                    group.Text = "MR";
                    // Index 1 is still selected while the group becomes MR, which has no row for
                    // that class, so the days fall to 0.
                    Assert.Equal(0m, days.Value);
                    classes.SelectedIndex = 0;
                    Assert.Equal(30m, days.Value);
                }
                finally { UserContext.getInstance().ModalityScheduleGroupKey = userGroup; }
            }
        }

        // The resource subset button on the scheduler window: the picker offers the radiologists scheduled for the CT
        // head (Alice, resource 10, and Carol, 12); choosing Carol alone makes the study's radiologist row a Single one.
        [Fact]
        public void ResourceSubsetPickerMakesTheChosenRadiologistTheStudysOnly()
        {
            using (var form = new SchedulerWindowTests.SchedulingForm { Size = new System.Drawing.Size(1200, 800) })
            {
                SchedulerWindowTests.OpenWindow(form);
                var dw = (global::Velneto.RISr2.DataWindow.DataWindowBase.DataWindow)form.Controls[0];
                // This one DataView is used again for the BindingContext lookups below, so each
                // lookup returns the same CurrencyManager the strategy moved.
                var assignments = new DataView(dw.GetDataSet("SPSDetail").Tables[TableMultiResourceAssignments.TableName]);
                var resources = new DataGridTable { DataSource = assignments };
                var role = new Combobox { DisplayMember = "PERSON_REFERENCE_TYPE_KEY", ValueMember = "PERSON_REFERENCE_TYPE_KEY" };
                var button = new StrategyControl();
                var search = new TextBoxSearch();
                var procedures = new DataGridTable();
                // Adding the controls to the form gives them the form's binding context, shared
                // with the window.
                form.Controls.AddRange(new Control[] { resources, role, button, search, procedures });
                role.DataSource = ((PersonReferenceType)RISDataStore.getInstance().getLookupTable("PersonReferenceType")).PERSON_REFERENCE_TYPE;
                role.SelectedValue = 1m;
                var strategy = StrategyFactory.getStrategy("ResourceSubsetStrategy", new Dictionary<string, Control> { { "strategyButton", button }, { "personReferenceTypeKey", role },
                    { "resourcesDataGrid", resources }, { "resourceSearchBox", search }, { "proceduresDataGrid", procedures } });

                List<decimal> offered = null;
                ResourcePickerForm shown = null;
                // PerformStrategy shows the picker and does not return until it closes. The
                // Windows Forms timer still ticks during that modal loop: it finds the picker,
                // stops itself so it cannot fire again, records the offered keys, selects resource
                // 12, then clicks Add and OK.
                using (var timer = new Timer { Interval = 50 })
                {
                    timer.Tick += (sender, e) =>
                    {
                        var picker = Application.OpenForms.OfType<ResourcePickerForm>().FirstOrDefault();
                        if (picker == null) return;
                        timer.Stop();
                        shown = picker;
                        var all = (UltraGrid)picker.Controls.Find("ugridAll", true)[0];
                        // The keys are sorted so the check does not depend on the grid's row
                        // order.
                        offered = all.Rows.Select(r => (decimal)((DataRowView)r.ListObject)["RESOURCE_ID_KEY"]).OrderBy(k => k).ToList();
                        foreach (var r in all.Rows) r.Selected = 12m.Equals(((DataRowView)r.ListObject)["RESOURCE_ID_KEY"]); // Carol's row clicked
                        ((Button)picker.Controls.Find("btnAdd", true)[0]).PerformClick();
                        ((Button)picker.Controls.Find("mBtnOK", true)[0]).PerformClick();
                    };
                    timer.Start();
                    strategy.PerformStrategy(dw, button);
                }
                shown?.Dispose(); // the strategy leaves its dialog undisposed
                Assert.Equal(new[] { 10m, 12m }, offered);
                // The resources grid's current row is the study's assignment row the strategy
                // filled in.
                var row = ((CurrencyManager)resources.BindingContext[assignments]).Current as DataRowView;
                Assert.Equal("Single", row["SELECTION_TEXT"]);
                Assert.Equal(12m, row["RESOURCE_ID_KEY"]);
                // on a row with no type the grid's resource column filters its search box by the studies alone (no role): the
                // row with its type cleared, and a row just begun (no study yet: all the window's)
                var column = new Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn { MappingName = "RESOURCE_ID_KEY", linkedControl = search };
                var style = new DataGridTableStyle { MappingName = TableMultiResourceAssignments.TableName };
                style.GridColumnStyles.Add(column);
                resources.TableStyles.Add(style);
                var rows = (CurrencyManager)resources.BindingContext[assignments];
                row["PERSON_REFERENCE_TYPE_KEY"] = DBNull.Value;
                // With the row's type cleared, SetFilter must leave the chosen resource in place.
                column.SetFilter(rows);
                Assert.Equal(12m, row["RESOURCE_ID_KEY"]);
                // A freshly begun row has no study yet, so this run of SetFilter covers the
                // all-studies case; cancelling the edit afterwards drops that row again.
                rows.AddNew();
                column.SetFilter(rows);
                rows.CancelCurrentEdit();
            }
        }
    }
}
