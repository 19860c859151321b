using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.r2Common.Utils;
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

        [Fact]
        public void TheRolesTabRejectsAResourceIdThatAnotherPersonHoldsForTheSameRoleAndAuthority()
        {
            UserContext.getInstance().Login("admin", "");
            CachableDWContainer.RegisterDLL(typeof(global::DataWindow.dw.CoreUserInfo).Assembly, "DataWindow.dll");
            CachableDWContainer.RegisterDLL(typeof(Tests.Core.UserTabs).Assembly, "Tests.dll");
            var user = RISDataStore.getInstance().getUserDetailByUserID("admin", true);
            var id = user.RESOURCE_ID.NewRESOURCE_IDRow();
            id.RESOURCE_ID_KEY = -1m; id.PERSON_KEY = 100m; id.RESOURCE_ID = 5002m; id.RESOURCE_ROLE_KEY = 2m; id.ORG_STRUCTURE_KEY = 2m; id.ASSIGNING_AUTHORITY = "1";
            user.RESOURCE_ID.AddRESOURCE_IDRow(id);
            using (var form = new Form())
            {
                CachableDWContainer c = CachableDWContainer.GetNewInstance("Tests.dll", typeof(Tests.Core.UserTabs).FullName);
                form.Controls.Add(c);
                c.DataWindowLoadData(new ArrayList { user, RISDataStore.getInstance().getLookupTable(new PersonResource().DataSetName).Copy() });
                form.Show();
                var roles = CachableDWContainer.FindDWContainer(c).dwTabs1.GetDataWindows()[1];
                var grid = roles.mControlsCachedExcludingLables.Cast<Control>().Single(x => x.Name == "dgRESOURCE_ID");

                CachableDWContainer.FindDWContainer(c).dwTabs1.tabControl1.SelectedIndex = 1;
                Assert.False(c.DataWindowValidateData());                       // Bob Jones is technologist 5002 of the HOSP authority
                Assert.Equal("ID 5002 is already in use by Bob Jones for the role Technologist, under the HOSP Assigning Authority.", roles.errProvider.GetError(grid));

                id.RESOURCE_ROLE_KEY = 1m;                                      // as radiologist the ID is free
                Assert.True(c.DataWindowValidateData());
                c.Dispose();
            }
        }
    }
}
