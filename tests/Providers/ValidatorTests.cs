using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Xunit;

namespace Tests.Providers
{
    public class ValidatorTests
    {
        [Fact]
        public void CustomValidatorOfAGridMarksTheRowsThatFail()
        {
            var messaging = new MessagingDetail();
            foreach (var detail in new[] { "050-1234567", "NA", " " })
            {
                var r = messaging.MESSAGE_RECIPIENTS.NewMESSAGE_RECIPIENTSRow();
                r.RECIPIENT_PERSON_KEY = 501m; r.DELIVERY_METHOD_DETAIL = detail;
                messaging.MESSAGE_RECIPIENTS.AddMESSAGE_RECIPIENTSRow(r);
            }
            using (var form = new Form())
            {
                var grid = new DataGridTable { Name = "dgRecipients" };
                var dw = StrategyEngineTests.HostedWindow(form, grid);
                dw.fieldInfoProvider.SetDataSet(grid, messaging.DataSetName);
                dw.fieldInfoProvider.SetDataTable(grid, "MESSAGE_RECIPIENTS");
                dw.validationiProvider1.SetCustomValidator(grid, "DeliveryDetailsValidator");
                dw.LoadData(new ArrayList { messaging });
                form.Show();

                Assert.False(dw.validationiProvider1.DoValidation(grid));
                Assert.Equal(new[] { "", "Recipient's delivery details cannot be empty", "Recipient's delivery details cannot be empty" },
                    messaging.MESSAGE_RECIPIENTS.Rows.Cast<DataRow>().Select(r => r.RowError));

                messaging.MESSAGE_RECIPIENTS[1].DELIVERY_METHOD_DETAIL = "03-5550222";
                messaging.MESSAGE_RECIPIENTS[2].DELIVERY_METHOD_DETAIL = "omer.katz@clinic.example";
                Assert.True(dw.validationiProvider1.DoValidation(grid));
            }
        }
    }
}
