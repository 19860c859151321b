using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Xunit;

namespace Tests.Providers
{
    public class CriticalResultsStrategyTests
    {
        /// <summary>
        /// Runs SetDeliveryMethodToAllRecipientsStrategy on a message of the given priority, for an order of the
        /// given organisation, with recipients 501 (mobile, e-mail) and 502 (EDI, two fax numbers, secondary e-mail).
        /// </summary>
        private static MessagingDetail Deliver(decimal priority, decimal orderOrganisation, out string shown)
        {
            var messaging = new MessagingDetail();
            var message = messaging.MESSAGE.NewMESSAGERow();
            message.MESSAGE_KEY = -1; message.MESSAGE_PRIORITY_KEY = priority;
            messaging.MESSAGE.AddMESSAGERow(message);
            foreach (var person in new[] { 501m, 502m })
            {
                var r = messaging.MESSAGE_RECIPIENTS.NewMESSAGE_RECIPIENTSRow();
                r.MESSAGE_KEY = -1; r.RECIPIENT_PERSON_KEY = person;
                messaging.MESSAGE_RECIPIENTS.AddMESSAGE_RECIPIENTSRow(r);
            }
            var order = new OrderDetail();
            var o = order.ORDERS.NewORDERSRow();
            o.ORDER_KEY = 1; o.ORG_STRUCTURE_KEY = orderOrganisation;
            order.ORDERS.AddORDERSRow(o);

            using (var form = new Form())
            {
                var trigger = new TextBox { Name = "txtPriority" };
                var dest = new TextBox { Name = "txtDeliveryMethod" };
                var dw = StrategyEngineTests.HostedWindow(form, trigger, dest);
                dw.LoadData(new ArrayList { messaging, order });
                var sc = StrategyEngineTests.AddStrategy(dw, "stratDelivery", "SetDeliveryMethodToAllRecipientsStrategy",
                    new Dictionary<string, Control> { { "TRIGGER_CONTROL", trigger }, { "DEST_DELIVERY_METHOD", dest } });
                dw.strategyProvider.ExecuteStrategy(sc, trigger);
                shown = dest.Text;
            }
            return messaging;
        }

        [Fact]
        public void TheRuleSetChoiceWinsAndEachRecipientGetsTheContactDetailOfThatMethod()
        {
            string shown;
            var messaging = Deliver(2m, 5m, out shown);   // emergency orders go by SMS (stubs/rules)
            Assert.Equal("1", shown);
            Assert.Equal(1m, messaging.MESSAGE_RECIPIENTS[0].DELIVERY_METHOD_KEY);
            Assert.Equal("050-1234567", messaging.MESSAGE_RECIPIENTS[0].DELIVERY_METHOD_DETAIL);
            Assert.Equal("NA", messaging.MESSAGE_RECIPIENTS[1].DELIVERY_METHOD_DETAIL);   // 502 has no mobile
        }

        [Fact]
        public void WithoutARuleSetChoiceTheMessagePriorityDefaultIsUsed()
        {
            string shown;
            var messaging = Deliver(2m, 2m, out shown);   // priority 2 defaults to fax
            Assert.Equal("2", shown);
            Assert.Equal("03-5550333", messaging.MESSAGE_RECIPIENTS[0].DELIVERY_METHOD_DETAIL); // 501's primary address has no fax: the first fax
            Assert.Equal("03-5550222", messaging.MESSAGE_RECIPIENTS[1].DELIVERY_METHOD_DETAIL); // 502: the primary address's fax is preferred

            messaging = Deliver(3m, 2m, out shown);       // priority 3 has no default: nothing is set
            Assert.Equal("", shown);
            Assert.True(messaging.MESSAGE_RECIPIENTS[0].IsDELIVERY_METHOD_KEYNull());
        }
    }
}
