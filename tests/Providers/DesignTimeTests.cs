using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlWrappers;
using Xunit;

namespace Tests.Providers
{
    public class DesignTimeTests
    {
        /// <summary>The property grid's context: the instance whose property is edited.</summary>
        private sealed class Context : ITypeDescriptorContext
        {
            public Context(object instance) { Instance = instance; }
            public object Instance { get; }
            public IContainer Container => null;
            public PropertyDescriptor PropertyDescriptor => null;
            public object GetService(Type serviceType) => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
        }

        private static string[] Values(TypeConverter converter, object instance)
        {
            return converter.GetStandardValues(new Context(instance)).Cast<string>().ToArray();
        }

        [Fact]
        public void DropDownsListStrategiesValidatorsOfTheControlKindAndTheControllerFields()
        {
            string[] strategies = Values(new StrategyConverter(), new StrategyControl());
            Assert.Equal("", strategies[0]);
            Assert.Contains("CalculateGradeStrategy", strategies);
            Assert.Equal(strategies.OrderBy(s => s, StringComparer.Ordinal), strategies);

            string[] forGrid = Values(new CustomValidatorConverter(), new DataGrid());
            string[] forText = Values(new CustomValidatorConverter(), new TextBox());
            Assert.Contains("DeliveryDetailsValidator", forGrid);
            Assert.DoesNotContain("DeliveryDetailsValidator", forText);
            Assert.Equal(new[] { "", "IdValid", "MustBeUnique" }, forText.OrderBy(s => s));
            Assert.Equal(11, forGrid.Union(forText).Count());   // the ten validators and the blank

            var vdw = new ViewerDataWindow();
            var text = new TextBoxWrapper();
            vdw.Controls.Add(text);
            vdw.ViewerDataWindowControlInfoProvider.SetControllerName(text, "CorePatientController.xml");
            Assert.Equal(new[] { "", "Addresses", "FirstName", "LastName", "PrimaryAddress" }, Values(new ControllerFieldNameConverter(), text).OrderBy(s => s));
        }

        [Fact]
        public void ParametersChosenInTheEditorAreTheControlsTheContainerHandsTheStrategy()
        {
            using (var form = new Form())
            {
                var cad = new CheckBox { Name = "chkCAD" };
                var other = new TextBox { Name = "txtNote" };
                var dw = StrategyEngineTests.HostedWindow(form, cad, other);
                var editor = new StrategyParametersForm("", new ArrayList { cad, other }, "CheckCADStrategy");
                typeof(StrategyParametersForm).GetMethod("StrategyParametersForm_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { editor, EventArgs.Empty });
                var grid = (DataGridView)typeof(StrategyParametersForm).GetField("dataGridView1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                Assert.Equal("CAD_CHECK_BOX", grid[0, 0].Value);
                grid[1, 0].Value = "chkCAD (CheckBox)";
                typeof(StrategyParametersForm).GetMethod("okBtn_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { editor, EventArgs.Empty });

                var sc = new StrategyControl { Name = "stratCAD" };
                dw.Controls.Add(sc);
                dw.strategyProvider.SetStrategyParameters(sc, editor.StrategyParameters);
                var parameters = (Dictionary<string, Control>)typeof(CachableDWContainer).GetMethod("GetStrategyParameters", BindingFlags.Static | BindingFlags.NonPublic)
                    .Invoke(null, new object[] { dw, sc });
                Assert.Same(cad, parameters.Single(p => p.Key == "CAD_CHECK_BOX").Value);
            }
        }

        [Fact]
        public void LabelAndFormEditorListsTheFormAndLabelReportsAndReturnsTheChosenOne()
        {
            using (var editor = new LabelAndFormEditor())
            {
                typeof(LabelAndFormEditor).GetMethod("LabelAndFormEditor_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { editor, EventArgs.Empty });
                var list = (Infragistics.Win.UltraWinListView.UltraListView)typeof(LabelAndFormEditor).GetField("ultraListView1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                Assert.Equal(2, list.Items.Count);                           // the daily list is neither
                typeof(LabelAndFormEditor).GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { editor, EventArgs.Empty });
                Assert.Equal("ConsentForm.rpt", editor.File);                 // forms sort before labels
                Assert.Equal(2m, editor.WLSpecColumnKey);
            }
        }
    }
}
