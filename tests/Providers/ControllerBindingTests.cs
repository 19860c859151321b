using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.Buttons;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlWrappers;
using Xunit;

namespace Tests.Providers
{
    public class ControllerBindingTests
    {
        [Fact]
        public void ControllerFromItsFileBindsViewerControlsBothWaysAndItsCommandAddsARow()
        {
            // read as CachableDWContainer reads the controller named on its tabs
            Type[] types = { typeof(BoundedField), typeof(BoundedTableField), typeof(DSCBindMappingFormat), typeof(AddButtonCommand),
                typeof(DeleteButtonCommand), typeof(BoundedCheckBoxField), typeof(BoundedRadioButtonField), typeof(CalculatedBoundedField),
                typeof(CalculatedField), typeof(JSCalculatedField) };
            var controller = (Controller)new DataContractSerializer(typeof(Controller), types)
                .ReadObject(new MemoryStream(RISDataStore.getInstance().getConfigurationFile("CorePatientController.xml", -1)));

            var patient = new PatientDetail();
            var person = patient.PERSON.NewPERSONRow();
            person.PERSON_KEY = 7; person.FIRST_NAME = "Dana"; person.LAST_NAME = "Levi";
            patient.PERSON.AddPERSONRow(person);
            var address = patient.ADDRESS.NewADDRESSRow();
            address.ADDRESS_KEY = 70; address.PERSON_KEY = 7; address.PRIMARY = "Y";
            patient.ADDRESS.AddADDRESSRow(address);
            patient.AcceptChanges();

            IBinder binder = new DSCBinder();
            binder.SetDataToBinder(new ArrayList { patient });
            controller.DataBinder = binder;
            controller.BindAllControllerFields();
            controller.InitControllerFields();

            using (var form = new Form())
            {
                var vdw = new ViewerDataWindow { Name = "vdwPatient" };
                var first = new TextBoxWrapper { Name = "txtFirstName" };
                var primary = new CheckBoxWrapper { Name = "chkPrimary" };
                var addresses = new DataGridViewWrapper { Name = "dgvAddresses" };
                var add = new ButtonWrapper { Name = "btnAddAddress" };
                vdw.Controls.AddRange(new Control[] { first, primary, addresses, add });
                form.Controls.Add(vdw);
                var info = vdw.ViewerDataWindowControlInfoProvider;
                info.SetTextControllerField(first, "FirstName");
                info.SetCheckedControllerField(primary, "PrimaryAddress");
                info.SetDataSourceControllerField(addresses, "Addresses");
                info.SetButtonCommandName(add, "AddAddress");
                form.Show();

                var viewer = new WinFormsViewer(controller, vdw.Name, vdw);

                Assert.Equal("Dana", first.Text);
                Assert.True(primary.Checked);
                Assert.Same(vdw, viewer.ViewDataWindowControls["vdwPatient"]);

                first.Text = "Dina";
                first.DataBindings[0].WriteValue();
                primary.Checked = false;
                Assert.Equal("Dina", person.FIRST_NAME);
                Assert.Equal("N", address.PRIMARY);

                add.PerformClick();
                Assert.Equal(2, patient.ADDRESS.Rows.Count);
                Assert.Equal("N", patient.ADDRESS[1].PRIMARY);
            }
        }

        [Fact]
        public void ScriptFieldTakesTheValueOfTheFirstRuleThatHoldsAndRecalculatesWhenItsFieldChanges()
        {
            var controller = new Controller("Titles");
            var rules = new DefaultValuesDS();
            foreach (var (lhs, op, rhs, value) in new[] { ("{cf:LastName}", "==", "'Levi'", "'Dr. Levi'"), ("", "", "", "'Other'") })
            {
                var r = rules.DEFAULT_VALUE.NewDEFAULT_VALUERow();
                r.LHS = lhs; r.OPERATOR = op; r.RHS = rhs; r.VALUE = value;
                rules.DEFAULT_VALUE.AddDEFAULT_VALUERow(r);
            }
            controller.ControllerFields["LastName"] = new BoundedField("LastName", controller, new DSCBindMappingFormat("PatientDetail", "PERSON", "LAST_NAME"));
            controller.ControllerFields["Title"] = new JSCalculatedField("Title", controller, rules);
            var patient = new PatientDetail();
            var person = patient.PERSON.NewPERSONRow();
            person.PERSON_KEY = 7; person.LAST_NAME = "Levi";
            patient.PERSON.AddPERSONRow(person);
            IBinder binder = new DSCBinder();
            binder.SetDataToBinder(new ArrayList { patient });
            controller.DataBinder = binder;
            controller.BindAllControllerFields();
            controller.InitControllerFields();

            Assert.Equal("Dr. Levi", controller.GetControllerField("Title").CurrentValue);
            controller.GetControllerField("LastName").CurrentValue = "Katz";
            Assert.Equal("Katz", person.LAST_NAME);
            Assert.Equal("Other", controller.GetControllerField("Title").CurrentValue);
        }
    }
}
