using System;
using System.Collections;
using System.Collections.Generic;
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
    }
}
