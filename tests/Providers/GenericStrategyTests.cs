/*
 * Tests more strategies hosted on a data window. They cover copying one field into another (plain
 * and tab-aware variants), medication status by stop date, and pricing a grid column from a lookup
 * with a total. They also cover matching grid rows against a filtered lookup, committing each
 * keystroke, the negative-interpretation button, and keeping a single primary row. Each test binds
 * controls to a data set, table and field through fieldInfoProvider and registers the strategy. It
 * then loads or edits data and checks the rows and controls. Several tests change rows after
 * loading and expect results to update without a reload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Xunit;

namespace Tests.Providers
{
    public class GenericStrategyTests
    {
        /// <summary>
        /// The valid list is separated by "~", and "*" accepts any value. A value is copied only
        /// into an empty destination.
        /// </summary>
        [Theory]
        [InlineData("Haifa~Tel Aviv", null, "Haifa")]   // the source value is on the list
        [InlineData("*", null, "Haifa")]               // any value
        [InlineData("Eilat~Tel Aviv", null, null)]      // not on the list
        [InlineData("*", "Israel", "Israel")]           // the destination already has a value
        public void OnLoadIdenticalFieldsCopiesAValidSourceValueIntoAnEmptyDestination(string validList, string country, string expected)
        {
            var patient = new PatientDetail();
            var address = patient.ADDRESS.NewADDRESSRow();
            address.ADDRESS_KEY = 1; address.CITY = "Haifa";
            if (country != null) address.COUNTRY = country;
            patient.ADDRESS.AddADDRESSRow(address);
            // The address starts Unchanged, as a stored record would.
            patient.AcceptChanges();

            using (var form = new Form())
            {
                var city = new TextBox { Name = "txtCity" };
                var countryBox = new TextBox { Name = "txtCountry" };
                var dw = StrategyEngineTests.HostedWindow(form, city, countryBox);
                // Both boxes are bound to the same ADDRESS row, CITY and COUNTRY.
                foreach (var (box, field) in new[] { (city, "CITY"), (countryBox, "COUNTRY") })
                {
                    dw.fieldInfoProvider.SetDataSet(box, patient.DataSetName);
                    dw.fieldInfoProvider.SetDataTable(box, "ADDRESS");
                    dw.fieldInfoProvider.SetField(box, field);
                }
                StrategyEngineTests.AddStrategy(dw, "stratSameCountry", "IdenticalFieldsStrategy", new Dictionary<string, Control>
                {
                    { "SOURCE_CONTROL", city }, { "DESTINATION_CONTROL", countryBox },
                    { "SOURCE_CONTROL_VALID_VALUE_LIST", new TextBox { Text = validList } },
                });

                dw.LoadData(new ArrayList { patient });

                // With no copy, e.g. list "Eilat~Tel Aviv" lacking Haifa, COUNTRY stays DBNull and
                // the box shows an empty string.
                Assert.Equal(expected ?? (object)DBNull.Value, address["COUNTRY"]);
                Assert.Equal(expected ?? "", countryBox.Text);
            }
        }

        [Fact]
        public void AMedicationIsDiscontinuedAfterItsStopDateAndActiveOtherwise()
        {
            var patient = Velneto.RISr2.Datastore.RISDataStore.getInstance().getPatientDetails(200m).patientDetail;
            // A plain table added to the typed patient set; the strategy finds it through the grid
            // bound to it by name.
            System.Data.DataTable medications = patient.Tables.Add("SITE_PATIENT_MEDICATIONS");   // the site's medication list
            medications.Columns.Add("STOP_DATE", typeof(DateTime));
            medications.Columns.Add("STATUS_KEY", typeof(decimal));
            // Stop dates of three days ago, today, tomorrow and none. Every row starts with status
            // 2.
            foreach (var stop in new object[] { DateTime.Today.AddDays(-3), DateTime.Today, DateTime.Today.AddDays(1), DBNull.Value })
                medications.Rows.Add(stop, 2m);
            using (var form = new Form())
            {
                var dw = StrategyEngineTests.HostedWindow(form);
                var grid = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgMedications", patient, "SITE_PATIENT_MEDICATIONS");
                StrategyEngineTests.AddStrategy(dw, "stratMedicationStatus", "MedicationsStatusStrategy", new Dictionary<string, Control> { { "MedicationsDataGrid", grid } });
                form.Show();
                dw.LoadData(new ArrayList { patient });
            }
            // Only a stop date before today discontinues; today, a later date or no date give
            // Active.
            Assert.Equal(new object[] { 2m, 1m, 1m, 1m }, medications.Rows.Cast<System.Data.DataRow>().Select(r => r["STATUS_KEY"]));   // 1 Active, 2 Discontinued
        }

        [Fact]
        public void EachRowCostsItsQuantityTimesTheLookupPriceAndTheTotalIsShown()
        {
            var inventory = new Inventory();
            // Item 20 is priced 4 and item 21 is priced 15.
            foreach (var (key, cost) in new[] { (20m, 4m), (21m, 15m) }) inventory.INVENTORY_ITEM.Rows.Add(key, cost, "item " + key);
            Velneto.RISr2.Datastore.RISDataStore.getInstance().updateLookupTable(inventory);
            var pps = new PPSDetail();
            foreach (var (item, qty) in new[] { (20m, 3m), (21m, 2m), (99m, 5m) })   // 99: not in the inventory
            {
                var r = pps.INVENTORY_ITEMS.NewINVENTORY_ITEMSRow();
                r.ITEM_KEY = item; r.QTY = qty; r.PPS_KEY = 700m;
                pps.INVENTORY_ITEMS.AddINVENTORY_ITEMSRow(r);
            }
            using (var form = new Form())
            {
                var total = new TextBox { Name = "txtTotal" };
                // These boxes carry the settings as text. QTY is multiplied by the lookup's
                // DEFAULT_COST, found where ITEM_KEY equals INVENTORY_ITEM_KEY. The product goes
                // into COST, and the sum of COST is shown.
                var settings = new Dictionary<string, Control>
                {
                    { "FIRST_COLUMN_NAME_TO_MULTY", new TextBox { Text = "QTY" } }, { "COLUMN_NAME_TO_FILTER", new TextBox { Text = "ITEM_KEY" } },
                    { "LOOKUP_NAME", new TextBox { Text = "Inventory" } }, { "LOOKUP_COLUMN_NAME_TO_FILTER", new TextBox { Text = "INVENTORY_ITEM_KEY" } },
                    { "LOOKUP_COLUMN_NAME_TO_MULTY", new TextBox { Text = "DEFAULT_COST" } }, { "COLUMN_NAME_TO_TOTAL_SUM", new TextBox { Text = "COST" } },
                };
                var dw = StrategyEngineTests.HostedWindow(form, settings.Values.Concat(new[] { total }).ToArray());
                foreach (var box in settings.Values) dw.fieldInfoProvider.SetDataLoadingEnabled(box, false);   // hidden setting boxes
                var grid = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgItems", pps, "INVENTORY_ITEMS");
                // The grid and result box join the settings only after hosting and the loading
                // loop. This way the result box is neither hosted twice nor turned off for
                // loading.
                settings.Add("SOURCE_GRID", grid);
                settings.Add("RESULT_CONTROL", total);
                StrategyEngineTests.AddStrategy(dw, "stratSum", "SumGridColumnStrategy", settings);
                form.Show();
                dw.LoadData(new ArrayList { pps });
                // Worked: 3×4=12 and 2×15=30; item 99 has no price, so 0. The total is 12+30+0=42.
                Assert.Equal(new[] { 12m, 30m, 0m }, pps.INVENTORY_ITEMS.Select(r => r.COST));   // no price, no cost
                Assert.Equal("42", total.Text);

                pps.INVENTORY_ITEMS[1].Delete();                 // a removed item leaves the total
                // With row 1 (cost 30) deleted and no reload, the total becomes 42−30=12.
                Assert.Equal("12", total.Text);
            }
        }

        [Fact]
        public void TheResultTellsWhetherAGridRowIsInTheFilteredLookupAndAUserTickIsKept()
        {
            var pps = Velneto.RISr2.Datastore.RISDataStore.getInstance().getSPSDetails(600).ppsDetail;   // CT head: no side needed
            using (var form = new Form())
            {
                var result = new TextBox { Name = "txtNeedsSide" };
                var ticked = new CheckBox { Name = "chkNeedsSide" };
                var pressed = new TextBox { Name = "txtPressedByUser" };
                var dw = StrategyEngineTests.HostedWindow(form, result, ticked, pressed);
                var grid = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgProcedures", pps, "PPS_ITEM");
                // Each PROCEDURE_CODE_KEY in the grid is checked against the ProcedureCodes lookup
                // rows whose REQUIRED_LATERALITY is "Y". The result is "1" on a match and "0"
                // otherwise, and the checkbox follows it.
                StrategyEngineTests.AddStrategy(dw, "stratNeedsSide", "SearchDataInGridStrategy", new Dictionary<string, Control>
                {
                    { "SEARCHED_GRID", grid }, { "SEARCHED_COLUMN", new TextBox { Text = "PROCEDURE_CODE_KEY" } },
                    { "LOOKUP_DATA_SET", new TextBox { Text = "ProcedureCodes" } }, { "LOOKUP_DATA_TABLE", new TextBox { Text = "PROCEDURE_CODE" } },
                    { "LOOKUP_COLUMN", new TextBox { Text = "PROCEDURE_CODE_KEY" } }, { "LOOKUP_FILTER_FIELD", new TextBox { Text = "REQUIRED_LATERALITY" } },
                    { "LOOKUP_FILTER_VALUE", new TextBox { Text = "Y" } }, { "RESULT_CONTROL", result }, { "CHECKED_RESULT_CONTROL", ticked },
                    { "PRESSED_BY_USER_TEXTBOX", pressed },
                });
                form.Show();
                dw.LoadData(new ArrayList { pps });
                // The one procedure of PPS 700 is not in the filtered lookup.
                Assert.Equal("0", result.Text);
                Assert.False(ticked.Checked);

                var knee = pps.PPS_ITEM.NewPPS_ITEMRow();
                knee.PPS_ITEM_KEY = 702m; knee.PPS_KEY = 700m; knee.PROCEDURE_CODE_KEY = 2m;   // MRI knee needs a side
                pps.PPS_ITEM.AddPPS_ITEMRow(knee);
                // Adding procedure 2 changes the result and the tick with no reload.
                Assert.Equal("1", result.Text);
                Assert.True(ticked.Checked);

                // Deleting the row is seen as well: the result returns to "0".
                knee.Delete();
                Assert.Equal("0", result.Text);
                Assert.False(ticked.Checked);

                // OnClick is protected, so it is invoked through reflection to act as a user click
                // rather than a code change of Checked.
                typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(ticked, new object[] { EventArgs.Empty });
                Assert.Equal("Y", pressed.Text);                    // the user's choice is kept with the record
            }
        }

        [Fact]
        public void EachKeystrokeOfTheControlIsCommittedToItsDataSet()
        {
            var patient = Velneto.RISr2.Datastore.RISDataStore.getInstance().getPatientDetails(200m).patientDetail;   // John Doe
            using (var form = new Form())
            {
                var name = new TextBox { Name = "txtFirstName" };
                var dw = StrategyEngineTests.HostedWindow(form, name);
                dw.fieldInfoProvider.SetDataSet(name, patient.DataSetName);
                dw.fieldInfoProvider.SetDataTable(name, "PERSON");
                dw.fieldInfoProvider.SetField(name, "FIRST_NAME");
                dw.LoadData(new ArrayList { patient });
                // Added after LoadData, so the box already shows the loaded name when the strategy
                // starts.
                StrategyEngineTests.AddStrategy(dw, "stratLiveName", "ControlCommitChangesStrategy", new Dictionary<string, Control> { { "CONTROL", name } });

                // Each change of Text is written straight into the bound row.
                name.Text = "Jo";
                Assert.Equal("Jo", patient.PERSON[0].FIRST_NAME);       // no need to leave the field
                name.Text = "Jon";
                Assert.Equal("Jon", patient.PERSON[0].FIRST_NAME);
            }
        }

        [Fact]
        public void TheHostRunsTheNegativeButtonOfTheWindow()
        {
            var pps = new PPSDetail();
            var reading = pps.INTERPRETATION.NewINTERPRETATIONRow();
            reading.INTERPRETATION_KEY = 1m;
            pps.INTERPRETATION.AddINTERPRETATIONRow(reading);
            using (var form = new Form())
            {
                var overall = new TextBox { Name = "txtOverall" };
                // Clicking this button would set txtOverall to "N".
                var setNegative = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.SetControlValueButton { Name = "btnNegative", A_ControlToSet = "{c:txtOverall}", A_ValueForControl = "N" };
                var dw = StrategyEngineTests.HostedWindow(form, overall, setNegative);
                dw.fieldInfoProvider.SetDataSet(overall, pps.DataSetName);
                dw.fieldInfoProvider.SetDataTable(overall, "INTERPRETATION");
                dw.fieldInfoProvider.SetField(overall, "OVERALL_INTERPRETATION");
                form.Show();
                dw.LoadData(new ArrayList { pps });
                var sc = StrategyEngineTests.AddStrategy(dw, "stratNegative", "NegativeButtonClickedStrategy", new Dictionary<string, Control> { { "NEGATIVE_INTERPRETATION_SET_BUTTON", setNegative } });

                // Run with a control of the window as sender, the strategy leaves the
                // interpretation unset.
                dw.strategyProvider.ExecuteStrategy(sc, setNegative);     // a control of the window: nothing
                Assert.True(reading.IsOVERALL_INTERPRETATIONNull());
                // GetStrategyByType returns the strategies of that type registered on the window.
                // A null sender means the call covers the whole window.
                foreach (var strategy in dw.strategyProvider.GetStrategyByType(typeof(Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.NegativeButtonClickedStrategy)))
                    strategy.PerformStrategy(dw, null);                   // the host, for the whole window
                Assert.Equal("N", reading.OVERALL_INTERPRETATION);
                // The form must end up holding only the window.
                Assert.Equal(new Control[] { dw }, form.Controls.Cast<Control>());   // no "Loading..." screen left over the form
            }
        }

        /// <summary>
        /// ORDER_KEY -1 marks a new order. The tab control's Tag lists the pages shown later.
        /// </summary>
        [Theory]
        [InlineData(-1, false, "Haifa")]   // a new order
        [InlineData(400, false, null)]     // a stored order on a tab that was shown from the start
        [InlineData(400, true, "Haifa")]   // a stored order on a tab shown later (listed in the tab control's Tag)
        public void OrderBundleCopiesTheSourceOnlyForANewOrderOrATabShownLater(int orderKey, bool tabShownLater, string expected)
        {
            var patient = new PatientDetail();
            var address = patient.ADDRESS.NewADDRESSRow();
            address.ADDRESS_KEY = 1; address.CITY = "Haifa";
            patient.ADDRESS.AddADDRESSRow(address);
            var order = Velneto.RISr2.Datastore.RISDataStore.getInstance().getRequestedProcedureDetails(500m).orderDetail;
            order.ORDERS[0].ORDER_KEY = orderKey;
            using (var form = new Form())
            {
                // The window sits on a tab page whose TabControl carries that list in its Tag,
                // rather than being hosted directly on the form.
                var tabs = new TabControl();
                var page = new TabPage("Address");
                tabs.TabPages.Add(page);
                tabs.Tag = tabShownLater ? new List<TabPage> { page } : new List<TabPage>();
                form.Controls.Add(tabs);
                var city = new TextBox { Name = "txtCity" };
                var country = new TextBox { Name = "txtCountry" };
                var dw = new Velneto.RISr2.DataWindow.DataWindowBase.DataWindow { Name = "dwAddress" };
                dw.Controls.AddRange(new Control[] { city, country });
                page.Controls.Add(dw);
                foreach (var (box, field) in new[] { (city, "CITY"), (country, "COUNTRY") })
                {
                    dw.fieldInfoProvider.SetDataSet(box, patient.DataSetName);
                    dw.fieldInfoProvider.SetDataTable(box, "ADDRESS");
                    dw.fieldInfoProvider.SetField(box, field);
                }
                StrategyEngineTests.AddStrategy(dw, "stratSameCountry", "IdenticalFieldsStrategy_CB", new Dictionary<string, Control>
                {
                    { "SOURCE_CONTROL", city }, { "DESTINATION_CONTROL", country },
                    { "SOURCE_CONTROL_VALID_VALUE_LIST", new TextBox { Text = "*" } }, { "CONDITIONAL_CONTROL", new TextBox() },
                });
                // Both data sets are loaded together, so the strategy can read the order's key
                // while it fills the address.
                dw.LoadData(new ArrayList { patient, order });
            }
            Assert.Equal(expected ?? (object)DBNull.Value, address["COUNTRY"]);
        }

        [Fact]
        public void TickingTheBoxMakesTheCurrentRowTheOnlyPrimaryOne()
        {
            // Adds a second, non-primary address next to the patient's primary one.
            var patient = Velneto.RISr2.Datastore.RISDataStore.getInstance().getPatientDetails(200m).patientDetail;   // 1 Main Street, primary
            var second = patient.ADDRESS.NewADDRESSRow();
            second.ADDRESS_KEY = 2m; second.PERSON_KEY = 200m; second.STREET_ADDRESS = "5 Harbour Road"; second.PRIMARY = "N";
            patient.ADDRESS.AddADDRESSRow(second);
            using (var form = new Form())
            {
                var primary = new CheckBox { Name = "chkPrimary" };
                var dw = StrategyEngineTests.HostedWindow(form, primary);
                var grid = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgAddresses", patient, "ADDRESS");
                // as the container builds its windows: the strategy exists before any data is loaded
                StrategyEngineTests.AddStrategy(dw, "stratOnePrimary", "OnlyOneDataGridRowCheckedStrategy", new Dictionary<string, Control>
                    { { "GRID", grid }, { "COLUMN_NAME", new TextBox { Text = "PRIMARY" } }, { "CHECKBOX", primary } });
                form.Show();
                // The second load below follows a reset, so the strategy must keep working on the
                // grid's new view.
                dw.LoadData(new ArrayList { patient });
                dw.ResetControlsFlag = true;                       // cleared as ClearDWControls clears it, and loaded again: the grid gets a new view
                dw.LoadData(new ArrayList { patient });

                ((CurrencyManager)grid.BindingContext[grid.DataSource]).Position = 1;
                // With the grid on row 1, ticking the box makes that row "Y" and clears every
                // other row.
                primary.Checked = true;
                Assert.Equal(new[] { "N", "Y" }, patient.ADDRESS.Select(a => a.PRIMARY));

                second.PRIMARY = "N";                              // no primary left: the first row becomes it
                // Clearing the only primary leaves none, so the strategy restores the first row
                // without the box being touched.
                Assert.Equal(new[] { "Y", "N" }, patient.ADDRESS.Select(a => a.PRIMARY));
            }
        }
    }
}
