/*
 * Tests strategies hosted on a data window, using xUnit facts. Each test fills typed datasets from
 * the RISDataStore singleton or builds them, and binds grids with BoundGrid. It then registers
 * strategies through StrategyEngineTests.AddStrategy, loads data, and asserts on rows, grid views
 * and control text. Grids and strategies are set up before LoadData. Later row edits are then
 * checked without another load, so the tests expect the strategies to follow data changes as they
 * happen. BoundGrid is also used by GenericStrategyTests.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Xunit;

namespace Tests.Providers
{
    public class DosageImportInventoryStrategyTests
    {
        /// <summary>
        /// Adds a named DataGridTable to the window and records in the field-info provider which
        /// data set, matched by DataSetName, and which table it shows. Tests read the grid's
        /// DataSource only after LoadData has run.
        /// </summary>
        internal static DataGridTable BoundGrid(Velneto.RISr2.DataWindow.DataWindowBase.DataWindow dw, string name, DataSet ds, string table)
        {
            var grid = new DataGridTable { Name = name };
            dw.Controls.Add(grid);
            dw.fieldInfoProvider.SetDataSet(grid, ds.DataSetName);
            dw.fieldInfoProvider.SetDataTable(grid, table);
            return grid;
        }

        [Fact]
        public void TheDoseGridShowsTheDosesOfTheListedProceduresAndTheirKeysAreCollected()
        {
            var store = RISDataStore.getInstance();
            var patient = store.getPatientDetails(200).patientDetail;
            var pps = store.getSPSDetails(600).ppsDetail;                     // PPS 700
            // Copies each modality dose of patient 200 into the patient's RADIATION_DOSE table.
            // Dose key 1 is tied to PPS 700, the exam in the PPS grid, and every other dose to
            // 799.
            foreach (DataRow dose in store.GetModalityRadDose("PATIENT_PERSON_KEY = 200").Tables[0].Rows)
            {
                var r = patient.RADIATION_DOSE.NewRADIATION_DOSERow();
                r.MODALITY_RADIATION_DOSE_KEY = (decimal)dose["MODALITY_RADIATION_DOSE_KEY"];
                r.PATIENT_PERSON_KEY = 200m;
                r.PPS_KEY = r.MODALITY_RADIATION_DOSE_KEY == 1m ? 700m : 799m; // dose 2 belongs to another exam
                patient.RADIATION_DOSE.AddRADIATION_DOSERow(r);
            }
            // This row has no keys set, so it matches no PPS and must appear neither in the grid
            // nor in the collected keys.
            patient.RADIATION_DOSE.AddRADIATION_DOSERow(patient.RADIATION_DOSE.NewRADIATION_DOSERow()); // not yet keyed

            using (var form = new Form())
            {
                var keys = new TextBox { Name = "txtModRadKeys" };
                var dw = StrategyEngineTests.HostedWindow(form, keys);
                var ppsGrid = BoundGrid(dw, "dgPPS", pps, "PPS");
                var doseGrid = BoundGrid(dw, "dgDose", patient, "RADIATION_DOSE");
                // One strategy writes the keys of the rows the dose grid shows into the text box.
                // The other links the PPS grid to the dose grid.
                StrategyEngineTests.AddStrategy(dw, "stratModRadKeys", "CalculateModRadKeysStrategy",
                    new Dictionary<string, Control> { { "RAD_DOSE_GRID", doseGrid }, { "TXT_MOD_RAD_KEYS", keys } });
                StrategyEngineTests.AddStrategy(dw, "stratPPSKeys", "CalculatePPSKeysStrategy",
                    new Dictionary<string, Control> { { "PPS_GRID", ppsGrid }, { "RAD_DOSE_GRID", doseGrid } });
                form.Show();
                dw.LoadData(new ArrayList { patient, pps });
                // The assertions below must still hold after this second load: one visible dose
                // and the text "1", so a repeated load must neither repeat keys nor widen the
                // view.
                dw.LoadData(new ArrayList { patient, pps });   // loaded again, as the host does for the next record

                // After loading, the grid's DataSource is a DataView. Of the copied rows only dose
                // 1 matches PPS 700, and the unkeyed row is filtered out.
                Assert.Equal(new object[] { 1m }, ((DataView)doseGrid.DataSource).Cast<DataRowView>().Select(v => v["MODALITY_RADIATION_DOSE_KEY"]));
                Assert.Equal("1", keys.Text);

                patient.RADIATION_DOSE[1].PPS_KEY = 700m;   // a dose tied to the exam later shows and is collected
                // No reload happens between the edit and this check, so the keys text must follow
                // the row change at once.
                Assert.Equal("1,2", keys.Text);
            }
        }

        [Fact]
        public void LoadingTheReviewedStudiesFillsTheDetailsOfEachAssociatedStudyThatWasPerformed()
        {
            var order = RISDataStore.getInstance().getRequestedProcedureDetails(500m).orderDetail;
            var performed = new System.DateTime(2026, 11, 2, 10, 30, 0);
            // Three reviewed studies: code 1 with a performed date, code 1 without a date, and one
            // with a date but no code, since -1 leaves SPS_CODE_KEY unset.
            foreach (var (code, date) in new[] { (1m, (System.DateTime?)performed), (1m, null), (-1m, performed) })
            {
                var r = order.REVIEWED_STUDY.NewREVIEWED_STUDYRow();
                r.ASSOCIATED_STUDY_DESCRIPTION = "MR Knee";
                if (code > 0) r.SPS_CODE_KEY = code;
                if (date.HasValue) r.ASSOCIATED_STUDY_PERF_DATE = date.Value;
                order.REVIEWED_STUDY.AddREVIEWED_STUDYRow(r);
            }
            using (var form = new Form())
            {
                var dw = StrategyEngineTests.HostedWindow(form);
                var grid = BoundGrid(dw, "dgReviewed", order, "REVIEWED_STUDY");
                StrategyEngineTests.AddStrategy(dw, "stratStudyDetails", "CreateAssociatedStudyDetailsStrategy",
                    new Dictionary<string, Control> { { "REVIEW_STUDY_GRID", grid } });
                form.Show();
                dw.LoadData(new ArrayList { order });
            }
            // only a study with a code and a performed date gets its details
            Assert.Equal(new object[] { "MR Knee " + performed, System.DBNull.Value, System.DBNull.Value },
                order.REVIEWED_STUDY.Select(r => r["ASSOCIATED_STUDY_DETAILS"]));
        }

        [Fact]
        public void InventoryItemsComeFromTheRecipesOfTheNearestOrganisationAndAreRebuiltWhenTheProceduresChange()
        {
            var inventory = new Inventory();
            // Inventory items, as key, default cost, description: 10 costs 4, 11 costs 1, 12 costs
            // 2.
            foreach (var (key, cost, text) in new[] { (10m, 4m, "Contrast"), (11m, 1m, "Syringe"), (12m, 2m, "Gown") })
                inventory.INVENTORY_ITEM.Rows.Add(key, cost, text);
            // Recipes 1 and 4 belong to organisation 2, recipe 2 to organisation 1, and recipe 3
            // to no organisation (DBNull).
            foreach (var (recipe, org) in new[] { (1m, (object)2m), (4m, 2m), (2m, 1m), (3m, System.DBNull.Value) })
                inventory.INVENTORY_RECIPE.Rows.Add(org, recipe);
            // Procedure 1 is linked to all four recipes, procedure 2 only to recipe 3.
            foreach (var (procedure, recipe) in new[] { (1m, 1m), (1m, 2m), (1m, 3m), (1m, 4m), (2m, 3m) })
                inventory.INVENTORY_RECIPE_X_PROC.Rows.Add(procedure, recipe);
            // Worked result: Contrast comes from recipes 1 and 4, so qty 2+3=5 and cost 5×4=20.
            // Syringe has no amount and ends as qty 1, cost 1×1=1. The last column printed is the
            // room key 5.
            foreach (var (recipe, item, amount) in new[] { (1m, 10m, (object)2m), (1m, 11m, System.DBNull.Value), (4m, 10m, 3m), (2m, 12m, 1m), (3m, 12m, 1m) })
                inventory.INVENTORY_ITEM_X_RECIPE.Rows.Add(recipe, item, amount);
            // Registers the lookup with the shared store, where the strategy looks up recipes and
            // prices.
            RISDataStore.getInstance().updateLookupTable(inventory);
            var pps = RISDataStore.getInstance().getSPSDetails(600).ppsDetail;   // PPS 700 on CT Room 1 (Radiology), procedure 1
            var notices = new List<string>();
            // While this scope is open the messages raised are gathered in notices, so the test
            // can count them.
            using (new MessageBoxes(notices))
            {
                using (var form = new Form())
                {
                    var view = new Panel { Name = "pnlProcedures" };
                    var autoPopulate = new Button { Name = "btnAutoPopulate" };
                    var dw = StrategyEngineTests.HostedWindow(form, view, autoPopulate);
                    dw.LoadData(new ArrayList { pps });
                    var sc = StrategyEngineTests.AddStrategy(dw, "stratInventory", "AutoPopulateInventoryStrategy", new Dictionary<string, Control>
                    {
                        { "TxtBoxStrategyHelper", new TextBox() }, { "TextBoxSearch", new TextBox() }, { "AddButton", new Button() },
                        { "DeleteButton", new Button() }, { "Studies", new DataGridTable() }, { "RepeatingView", view }, { "AutoPopulate", autoPopulate },
                    });

                    // Running the strategy with the auto-populate button as sender fills
                    // INVENTORY_ITEMS from scratch.
                    dw.strategyProvider.ExecuteStrategy(sc, autoPopulate);
                    // the Radiology recipes 1 and 4 win over the hospital's and the general one; item 10 is merged
                    Assert.Equal(new[] { "Contrast 5 20 5", "Syringe 1 1 5" }, Items(pps));

                    pps.INVENTORY_ITEMS[1].Delete();                  // a manual change stays while the procedures stay
                    // With the same procedures, running it again with the view as sender keeps the
                    // deleted Syringe row deleted and raises no message.
                    dw.strategyProvider.ExecuteStrategy(sc, view);
                    Assert.Equal(new[] { "Contrast 5 20 5" }, Items(pps));
                    Assert.Empty(notices);

                    var added = pps.PPS_ITEM.NewPPS_ITEMRow();
                    added.PPS_ITEM_KEY = 702m; added.PPS_KEY = 700m; added.PROCEDURE_CODE_KEY = 2m; added.SEQUENCE_ID = 2m;
                    pps.PPS_ITEM.AddPPS_ITEMRow(added);
                    // With procedure 2 added, the items are rebuilt: procedure 1's recipes again,
                    // plus Gown (qty 1, cost 1×2=2) from recipe 3. One message is raised.
                    dw.strategyProvider.ExecuteStrategy(sc, view);   // procedure 2 has only the general recipe
                    Assert.Equal(new[] { "Contrast 5 20 5", "Syringe 1 1 5", "Gown 1 2 5" }, Items(pps));
                    Assert.Single(notices);
                }
            }
        }

        /// <summary>
        /// Formats each live item as description, whole qty, whole cost and room key. Deleted rows
        /// are skipped because reading their fields throws.
        /// </summary>
        private static IEnumerable<string> Items(PPSDetail pps)
        {
            return pps.INVENTORY_ITEMS.Where(r => r.RowState != DataRowState.Deleted)
                .Select(r => string.Format("{0} {1:0} {2:0} {3}", r.ITEM_DESCRIPTION, r.QTY, r.COST, r["INVENTORY_ROOM_KEY"]));
        }
    }
}
