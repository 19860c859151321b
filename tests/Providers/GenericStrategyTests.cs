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
            patient.AcceptChanges();

            using (var form = new Form())
            {
                var city = new TextBox { Name = "txtCity" };
                var countryBox = new TextBox { Name = "txtCountry" };
                var dw = StrategyEngineTests.HostedWindow(form, city, countryBox);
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

                Assert.Equal(expected ?? (object)DBNull.Value, address["COUNTRY"]);
                Assert.Equal(expected ?? "", countryBox.Text);
            }
        }

        [Fact]
        public void AMedicationIsDiscontinuedFromItsStopDateOnAndActiveOtherwise()
        {
            var patient = Velneto.RISr2.Datastore.RISDataStore.getInstance().getPatientDetails(200m).patientDetail;
            System.Data.DataTable medications = patient.Tables.Add("SITE_PATIENT_MEDICATIONS");   // the site's medication list
            medications.Columns.Add("STOP_DATE", typeof(DateTime));
            medications.Columns.Add("STATUS_KEY", typeof(decimal));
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
            Assert.Equal(new object[] { 2m, 2m, 1m, 1m }, medications.Rows.Cast<System.Data.DataRow>().Select(r => r["STATUS_KEY"]));   // 1 Active, 2 Discontinued
        }

        [Fact]
        public void EachRowCostsItsQuantityTimesTheLookupPriceAndTheTotalIsShown()
        {
            var inventory = new Inventory();
            foreach (var (key, cost) in new[] { (20m, 4m), (21m, 15m) }) inventory.INVENTORY_ITEM.Rows.Add(key, cost, "item " + key);
            Velneto.RISr2.Datastore.RISDataStore.getInstance().updateLookupTable(inventory);
            var pps = new PPSDetail();
            foreach (var (item, qty) in new[] { (20m, 3m), (21m, 2m) })
            {
                var r = pps.INVENTORY_ITEMS.NewINVENTORY_ITEMSRow();
                r.ITEM_KEY = item; r.QTY = qty; r.PPS_KEY = 700m;
                pps.INVENTORY_ITEMS.AddINVENTORY_ITEMSRow(r);
            }
            using (var form = new Form())
            {
                var total = new TextBox { Name = "txtTotal" };
                var settings = new Dictionary<string, Control>
                {
                    { "FIRST_COLUMN_NAME_TO_MULTY", new TextBox { Text = "QTY" } }, { "COLUMN_NAME_TO_FILTER", new TextBox { Text = "ITEM_KEY" } },
                    { "LOOKUP_NAME", new TextBox { Text = "Inventory" } }, { "LOOKUP_COLUMN_NAME_TO_FILTER", new TextBox { Text = "INVENTORY_ITEM_KEY" } },
                    { "LOOKUP_COLUMN_NAME_TO_MULTY", new TextBox { Text = "DEFAULT_COST" } }, { "COLUMN_NAME_TO_TOTAL_SUM", new TextBox { Text = "COST" } },
                };
                var dw = StrategyEngineTests.HostedWindow(form, settings.Values.Concat(new[] { total }).ToArray());
                foreach (var box in settings.Values) dw.fieldInfoProvider.SetDataLoadingEnabled(box, false);   // hidden setting boxes
                var grid = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgItems", pps, "INVENTORY_ITEMS");
                settings.Add("SOURCE_GRID", grid);
                settings.Add("RESULT_CONTROL", total);
                StrategyEngineTests.AddStrategy(dw, "stratSum", "SumGridColumnStrategy", settings);
                form.Show();
                dw.LoadData(new ArrayList { pps });
                Assert.Equal(new[] { 12m, 30m }, pps.INVENTORY_ITEMS.Select(r => r.COST));
                Assert.Equal("42", total.Text);

                pps.INVENTORY_ITEMS[1].Delete();                 // a removed item leaves the total
                Assert.Equal("12", total.Text);
            }
        }
    }
}
