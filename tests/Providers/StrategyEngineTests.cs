/*
 * Tests how data windows run strategies. A factory finds strategy types by name and reports their
 * required parameters, and a StrategyControl on a window binds a named strategy to parameter
 * controls. Commits, button clicks and a conditional show or hide then drive those strategies.
 * HostedWindow and AddStrategy build the fixtures, and the other test classes reuse them. The two
 * probe strategies record calls in static lists shared by all tests, so each test clears its list
 * before acting and then asserts on the recorded order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy;
using Xunit;
using DW = Velneto.RISr2.DataWindow.DataWindowBase.DataWindow;

namespace Tests.Providers
{
    public class StrategyEngineTests
    {
        /// <summary>A DataWindow hosted on a form (commits need a parent), holding the given controls.</summary>
        internal static DW HostedWindow(Form form, params Control[] controls)
        {
            var dw = new DW { Name = "dwTest" };
            dw.Controls.AddRange(controls);
            form.Controls.Add(dw);
            return dw;
        }

        /// <summary>
        /// Puts a StrategyControl into the window, then records the strategy name and on-commit
        /// flag against that control on the window's strategy provider. Only then does it call
        /// CreateStrategyInstance, which is given the control, window and parameter map but no
        /// strategy name. The parameter map's keys are the names the strategy reads, and its values
        /// are the controls that trigger it.
        /// </summary>
        internal static StrategyControl AddStrategy(DW dw, string name, string strategy, Dictionary<string, Control> parameters, bool onCommit = false)
        {
            var sc = new StrategyControl { Name = name };
            dw.Controls.Add(sc);
            dw.strategyProvider.SetStrategy(sc, strategy);
            dw.strategyProvider.SetStrategyOnCommit(sc, onCommit);
            dw.strategyProvider.CreateStrategyInstance(sc, dw, parameters);
            return sc;
        }

        [Fact]
        public void FactoryFindsInternalStrategiesByNameWithTheirRequiredParameters()
        {
            // The list holds internal types, several types from one file, and a control type that
            // is itself a strategy, but not the interfaces strategies implement.
            List<string> names = StrategyFactory.getStrategies();
            Assert.Contains("VueMotionStrategy", names);          // internal class
            Assert.Contains("CopyImpressionsToRiskFactors", names); // internal, one of several in a file
            Assert.Contains("ImportDataButton", names);           // a control that is a strategy
            Assert.DoesNotContain("IStrategyOnLoadWithConditionalDWSupport", names);

            // Required parameters come back as RequiredParameterAttribute instances. Mapping their
            // names to control types lets the test check one expected type and the total of four.
            var required = StrategyFactory.getStrategyControlAttributes("CalculateGradeStrategy").OfType<RequiredParameterAttribute>()
                .ToDictionary(a => a.ParameterName, a => a.ControlType);
            Assert.Equal(typeof(Label), required["NUMERIC_GRADE_LABEL_DEST"]);
            Assert.Equal(4, required.Count);
            // An unknown name gives null from the attribute lookup, while getStrategy throws
            // instead.
            Assert.Null(StrategyFactory.getStrategyControlAttributes("NoSuchStrategy"));
            Assert.ThrowsAny<Exception>(() => StrategyFactory.getStrategy("NoSuchStrategy", new Dictionary<string, Control>()));
        }

        [Fact]
        public void CommitOfAParameterRunsTheStrategyNamedOnTheStrategyControl()
        {
            using (var form = new Form())
            {
                // b starts checked. Checking a and committing a should make the strategy uncheck
                // b, which shows the commit reached the strategy that lists a as a parameter.
                var a = new RadioButton { Name = "rbA" };
                var b = new RadioButton { Name = "rbB", Checked = true };
                var dw = HostedWindow(form, a, b);
                AddStrategy(dw, "stratRadios", "ChangeRadioButtonStrategy", new Dictionary<string, Control> { { "A", a }, { "B", b } });

                a.Checked = true;
                dw.CommitChanges(a);

                Assert.False(b.Checked);
            }
        }

        [Fact]
        public void ButtonParameterRunsItsStrategiesOncePerClickAndOnCommitStrategiesRunOnEveryCommit()
        {
            using (var form = new Form())
            {
                var button = new Button { Name = "btnGo" };
                var text = new TextBox { Name = "txtAny" };
                var dw = HostedWindow(form, button, text);
                // Runs is static and shared by every ProbeStrategy, so it is emptied before the
                // strategies are added.
                ProbeStrategy.Runs.Clear();
                AddStrategy(dw, "stratOne", "ProbeStrategy", new Dictionary<string, Control> { { "BUTTON", button } });
                AddStrategy(dw, "stratTwo", "ProbeStrategy", new Dictionary<string, Control> { { "BUTTON", button } });
                // This parameter is an unhosted TextBox, so neither the button nor txtAny is one
                // of its parameters. It can only run through the on-commit flag.
                AddStrategy(dw, "stratCommit", "ProbeStrategy", new Dictionary<string, Control> { { "OTHER", new TextBox() } }, onCommit: true);

                // OnMouseClick is protected, so reflection raises the click directly without
                // showing the form or moving the mouse.
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(button, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
                // Two entries: each button strategy runs once with the button as sender, and the
                // on-commit strategy does not run on a click.
                Assert.Equal(new[] { "BUTTON<-btnGo", "BUTTON<-btnGo" }, ProbeStrategy.Runs);
                Assert.All(ProbeStrategy.Windows, w => Assert.Same(dw, w));

                ProbeStrategy.Runs.Clear();
                // Committing a control that no strategy lists runs only the on-commit strategy,
                // with the committed control as sender, giving "OTHER<-txtAny".
                dw.CommitChanges(text);
                Assert.Equal(new[] { "OTHER<-txtAny" }, ProbeStrategy.Runs);
            }
        }
    }

    /// <summary>
    /// Checks that a window hidden by a show condition clears its strategies' state and reloads
    /// them when the condition lets it show again.
    /// </summary>
    public class ConditionalDataWindowTests
    {
        [Fact]
        public void StrategiesOfAConditionallyShownWindowClearWhenItHidesAndLoadWhenItShows()
        {
            // One PERSON row whose first name does not match the show value, so the window starts
            // hidden.
            var patient = new Velneto.RISr2.Datastore.WebReference.PatientDetail();
            var person = patient.PERSON.NewPERSONRow();
            person.PERSON_KEY = 7; person.FIRST_NAME = "Omer";
            patient.PERSON.AddPERSONRow(person);
            using (var form = new Form())
            {
                var tabs = new TabControl();
                var other = new TabPage("Other");
                var page = new TabPage("Conditional");
                tabs.TabPages.AddRange(new[] { other, page });
                form.Controls.Add(tabs);
                // Bound below to PERSON.FIRST_NAME, the condition shows the window only when that
                // field holds a value listed in ShowValues, here a single value.
                var condition = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Conditional.ShowCondition { Name = "scDana", ShowValues = "Dana" };
                var dw = new DW { Name = "dwConditional" };
                dw.Controls.Add(condition);
                page.Controls.Add(dw);
                dw.fieldInfoProvider.SetDataSet(condition, patient.DataSetName);
                dw.fieldInfoProvider.SetDataTable(condition, "PERSON");
                dw.fieldInfoProvider.SetField(condition, "FIRST_NAME");
                ConditionalProbeStrategy.Calls.Clear();
                StrategyEngineTests.AddStrategy(dw, "stratProbe", "ConditionalProbeStrategy", new Dictionary<string, Control> { { "ANY", new TextBox() } });

                // Loading with a non-matching name removes the window's tab page from the tab
                // control and calls ClearState once, without OnLoad.
                dw.LoadData(new System.Collections.ArrayList { patient });
                Assert.DoesNotContain(page, tabs.TabPages.Cast<TabPage>());
                Assert.Equal(new[] { "ClearState" }, ConditionalProbeStrategy.Calls);

                // After the field changes, TabActivation checks the condition again. The page is
                // added back and OnLoad follows the earlier ClearState, with no second ClearState.
                person.FIRST_NAME = "Dana";
                dw.TabActivation();
                Assert.Contains(page, tabs.TabPages.Cast<TabPage>());
                Assert.Equal(new[] { "ClearState", "OnLoad" }, ConditionalProbeStrategy.Calls);
            }
        }
    }

    /// <summary>Records when it is loaded and cleared as its window is shown and hidden.</summary>
    public class ConditionalProbeStrategy : IStrategyOnLoadWithConditionalDWSupport
    {
        /// <summary>
        /// Static, so every instance writes to the same list, and the test clears it before use.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();
        public void LoadParameters(Dictionary<string, Control> parameters) { }
        public void PerformStrategy(DW dw, Control sender) { }
        public void OnLoad() { Calls.Add("OnLoad"); }
        public void ClearState() { Calls.Add("ClearState"); }
    }

    /// <summary>Records each run: the name of its parameter and the sender.</summary>
    public class ProbeStrategy : IStrategy
    {
        public static readonly List<string> Runs = new List<string>();
        public static readonly List<DW> Windows = new List<DW>();
        private string mParameter;

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            // Single throws unless exactly one parameter is passed, so every ProbeStrategy is
            // given a one-entry map and records that key.
            mParameter = parameters.Keys.Single();
        }

        public void PerformStrategy(DW dw, Control sender)
        {
            // Each run adds "KEY<-senderName", for example "BUTTON<-btnGo"; a null sender gives
            // "KEY<-".
            Runs.Add(mParameter + "<-" + (sender == null ? "" : sender.Name));
            Windows.Add(dw);
        }
    }
}
