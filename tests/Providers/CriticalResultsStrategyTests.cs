/*
 * Tests of the critical-results messaging strategies, run inside a hosted data window. Each test
 * builds a MessagingDetail data set and sometimes order data. It loads them into a window from
 * StrategyEngineTests.HostedWindow and registers a strategy with AddStrategy, mapping each
 * parameter name to a control. It then calls ExecuteStrategy with the control that changed, and
 * checks the recipient and message rows and the text boxes. The expected keys and contact details
 * depend on the data store's data for persons 501 and 502, org structures and rule sets.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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
            // The recipients below use the same key of -1, which ties them to this message row.
            message.MESSAGE_KEY = -1; message.MESSAGE_PRIORITY_KEY = priority;
            messaging.MESSAGE.AddMESSAGERow(message);
            // Recipients are added in this order, so index 0 of MESSAGE_RECIPIENTS is 501 and
            // index 1 is 502 in the tests.
            foreach (var person in new[] { 501m, 502m })
            {
                var r = messaging.MESSAGE_RECIPIENTS.NewMESSAGE_RECIPIENTSRow();
                r.MESSAGE_KEY = -1; r.RECIPIENT_PERSON_KEY = person;
                messaging.MESSAGE_RECIPIENTS.AddMESSAGE_RECIPIENTSRow(r);
            }
            var order = new OrderDetail();
            var o = order.ORDERS.NewORDERSRow();
            // The org structure key is the only input besides priority that the tests vary: key 5
            // gets a rule-set choice, key 2 does not.
            o.ORDER_KEY = 1; o.ORG_STRUCTURE_KEY = orderOrganisation;
            order.ORDERS.AddORDERSRow(o);

            // The form hosts the controls only for the strategy run and is disposed afterwards, so
            // the shown text is copied out inside the block.
            using (var form = new Form())
            {
                var trigger = new TextBox { Name = "txtPriority" };
                var dest = new TextBox { Name = "txtDeliveryMethod" };
                var dw = StrategyEngineTests.HostedWindow(form, trigger, dest);
                // Both data sets go to the window in one list; the strategy reads the message
                // priority from one and the order's organisation from the other.
                dw.LoadData(new ArrayList { messaging, order });
                var sc = StrategyEngineTests.AddStrategy(dw, "stratDelivery", "SetDeliveryMethodToAllRecipientsStrategy",
                    new Dictionary<string, Control> { { "TRIGGER_CONTROL", trigger }, { "DEST_DELIVERY_METHOD", dest } });
                // The trigger box is passed as the control that changed, which is what starts the
                // strategy.
                dw.strategyProvider.ExecuteStrategy(sc, trigger);
                shown = dest.Text;
            }
            // The same data set instance is returned, so callers see the DELIVERY_METHOD columns
            // the strategy wrote into its recipient rows.
            return messaging;
        }

        [Fact]
        public void TheRuleSetChoiceWinsAndEachRecipientGetsTheContactDetailOfThatMethod()
        {
            string shown;
            var messaging = Deliver(2m, 5m, out shown);   // emergency orders go by SMS (stubs/rules)
            // The destination box shows the chosen delivery method key as text; "1" matches the
            // key 1 stored on the recipient below.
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
            // "2" is the method key shown when priority 2 falls back to its default, and each
            // recipient's detail is then a fax number.
            Assert.Equal("2", shown);
            Assert.Equal("03-5550333", messaging.MESSAGE_RECIPIENTS[0].DELIVERY_METHOD_DETAIL); // 501's primary address has no fax: the first fax
            Assert.Equal("03-5550222", messaging.MESSAGE_RECIPIENTS[1].DELIVERY_METHOD_DETAIL); // 502: the primary address's fax is preferred

            messaging = Deliver(3m, 2m, out shown);       // priority 3 has no default: nothing is set
            // With no rule-set choice and no priority default, the box is cleared and the
            // recipient's method key stays null.
            Assert.Equal("", shown);
            Assert.True(messaging.MESSAGE_RECIPIENTS[0].IsDELIVERY_METHOD_KEYNull());
        }

        [Fact]
        public void TheOrderingPhysicianIsAddedOnceAndEachChosenPhysicianOnceWithTheDeliveryOfTheMessagePriority()
        {
            var messaging = new MessagingDetail();
            var message = messaging.MESSAGE.NewMESSAGERow();
            // VERSION is set so the added recipient rows can be compared against the message's
            // version of 1.
            message.MESSAGE_KEY = -1; message.MESSAGE_PRIORITY_KEY = 2m; message.VERSION = 1m;
            messaging.MESSAGE.AddMESSAGERow(message);
            messaging.AcceptChanges();                                  // a stored message without recipients
            // The SPS lookup returns both the SPS detail and its order detail, which are loaded
            // next to the message.
            var exam = Velneto.RISr2.Datastore.RISDataStore.getInstance().getSPSDetails(600);   // CT Room 1 of Radiology, order 400
            using (var form = new Form())
            {
                var ordering = new TextBox { Name = "txtOrdering" };
                var chosen = new TextBox { Name = "txtChosen" };
                var sequence = new TextBox { Name = "txtSequence" };
                // The allow box starts at "N"; only the add strategy takes it as ALLOW_TO_ACCEPT,
                // the default strategy does not.
                var allow = new TextBox { Name = "txtAllow", Text = "N" };
                var parents = new TextBox { Name = "txtParents" };
                var dw = StrategyEngineTests.HostedWindow(form, ordering, chosen, sequence, allow, parents);
                var byDefault = StrategyEngineTests.AddStrategy(dw, "stratDefault", "AddDefaultPhysiciansToRecipientsStrategy", new Dictionary<string, Control> { { "SOURCE_PHYSICIAN_PERSON_KEY", ordering } });
                var add = StrategyEngineTests.AddStrategy(dw, "stratAdd", "AddPhysicianToRecipientsStrategy", new Dictionary<string, Control>
                    { { "SOURCE_PHYSICIAN_PERSON_KEY", chosen }, { "PHYSICIAN_SEQUENCE", sequence }, { "ALLOW_TO_ACCEPT", allow } });
                // This strategy is never executed directly; its box is filled by the time LoadData
                // returns, as the next assertion shows.
                StrategyEngineTests.AddStrategy(dw, "stratParents", "GetOrgStructureParentsStrategy", new Dictionary<string, Control> { { "DEST_ORG_STRUCTURE_PARENTS", parents } });
                dw.LoadData(new ArrayList { messaging, exam.spsDetail, exam.orderDetail });
                Assert.Equal("2, 1", parents.Text);                     // Radiology, then the hospital

                ordering.Text = "501";
                dw.strategyProvider.ExecuteStrategy(byDefault, ordering);
                var first = messaging.MESSAGE_RECIPIENTS.Single();
                // The ordering physician gets ALLOWED_TO_ACCEPT "Y" and method 2 with 501's first
                // fax, the same as the priority-2 default in the previous test.
                Assert.Equal(new object[] { 501m, "Y", 2m, "03-5550333" }, new[] { first["RECIPIENT_PERSON_KEY"], first["ALLOWED_TO_ACCEPT"], first["DELIVERY_METHOD_KEY"], first["DELIVERY_METHOD_DETAIL"] });
                first.Delete();                                         // removed by the user: not added again until the next message
                dw.strategyProvider.ExecuteStrategy(byDefault, ordering);
                // Select() returns only current rows, so an empty result shows the second run
                // added nothing after the delete.
                Assert.Empty(messaging.MESSAGE_RECIPIENTS.Select());

                chosen.Text = "502";
                // The add strategy is triggered by the sequence box and run twice with the same
                // physician; Single() below proves it adds one row.
                dw.strategyProvider.ExecuteStrategy(add, sequence);
                dw.strategyProvider.ExecuteStrategy(add, sequence);
                var second = messaging.MESSAGE_RECIPIENTS.Single();
                // The chosen physician takes "N" from the allow box, the version 1 and 502's
                // primary-address fax.
                Assert.Equal(new object[] { 502m, "N", 1m, "03-5550222" }, new[] { second["RECIPIENT_PERSON_KEY"], second["ALLOWED_TO_ACCEPT"], second["VERSION"], second["DELIVERY_METHOD_DETAIL"] });
            }
        }

        [Fact]
        public void AcceptingStampsTheAccepterAndAcceptingIsOfferedOnlyWhenTheAccepterChanged()
        {
            var messaging = new MessagingDetail();
            var message = messaging.MESSAGE.NewMESSAGERow();
            // The message is stored as already accepted by 501, so the enable strategy has an
            // existing accepter to compare with.
            message.MESSAGE_KEY = 5; message.ACCEPTED_BY_PERSON_KEY = 501m;
            messaging.MESSAGE.AddMESSAGERow(message);
            messaging.AcceptChanges();
            using (var form = new Form())
            {
                var trigger = new TextBox { Name = "txtAcceptTrigger" };
                var accepter = new TextBox { Name = "txtAccepter" };
                var enabled = new TextBox { Name = "txtAcceptEnabled" };
                var dw = StrategyEngineTests.HostedWindow(form, trigger, accepter, enabled);
                dw.LoadData(new ArrayList { messaging });
                var accept = StrategyEngineTests.AddStrategy(dw, "stratAccept", "SetAcceptedStrategy", new Dictionary<string, Control> { { "ACCEPT_TRIGGER", trigger }, { "ACCEPT_BY_PERSON_KEY", accepter } });
                var enable = StrategyEngineTests.AddStrategy(dw, "stratEnable", "EnableAccepteStrategy", new Dictionary<string, Control> { { "ACCEPT_ENABLED_DEST", enabled } });

                enabled.Text = "0";                                     // asked
                dw.strategyProvider.ExecuteStrategy(enable, enabled);
                Assert.Equal("N", enabled.Text);                        // already accepted by 501

                accepter.Text = "100";
                dw.strategyProvider.ExecuteStrategy(accept, trigger);   // no trigger yet
                Assert.Equal(501m, message.ACCEPTED_BY_PERSON_KEY);
                trigger.Text = "1";
                dw.strategyProvider.ExecuteStrategy(accept, trigger);
                Assert.Equal(100m, message.ACCEPTED_BY_PERSON_KEY);
                // ACCEPTED_DATE is stamped with the current time, checked here to within a minute.
                Assert.True((System.DateTime.Now - message.ACCEPTED_DATE).TotalMinutes < 1);

                enabled.Text = "0";
                dw.strategyProvider.ExecuteStrategy(enable, enabled);
                // After the accepter changed from the stored 501 to 100, the same question is
                // answered "Y".
                Assert.Equal("Y", enabled.Text);
            }
        }
    }
}
