/*
 * Checks that a Controller bound through a DSCBinder to typed data sets reads and writes rows
 * through its plain, calculated and table fields and its commands, and that WinForms control
 * wrappers show and edit those values. Each test fills the controller's fields or reads them from
 * configuration, gives the data to a binder, sets that binder on the controller, and then calls
 * BindAllControllerFields and InitControllerFields, in that order, before any value is read. The
 * viewer tests then map named wrappers to controller field names through the window's info
 * provider, show the form and build a WinFormsViewer over the window. The last test goes through
 * CachableDWContainer instead, using the container, viewer window and counting field declared at
 * the end, and it sets static TestingDWVersion state that its finally block resets.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.Commands;
using Velneto.RISr2.DataWindow.DataWindowBase.ControllerBase.RuleOperators;
using Velneto.RISr2.DataWindow.DataWindowBase.DataBinder;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.Buttons;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlWrappers;
using Velneto.RISr2.r2Lib.util;
using Velneto.RISr2.r2Common.Utils;
using Xunit;

namespace Tests.Providers
{
    /// <summary>
    /// Each fact builds its own controller and data, so the tests share no instance state apart
    /// from the user login and the TestingDWVersion statics.
    /// </summary>
    public class ControllerBindingTests
    {
        /// <summary>Dana Levi (person 7) with her primary address 70.</summary>
        private static (PatientDetail, PatientDetail.PERSONRow, PatientDetail.ADDRESSRow) Patient()
        {
            // Builds a one-person patient whose person key 7 is also the address row's PERSON_KEY,
            // so the address belongs to that person.
            var patient = new PatientDetail();
            var person = patient.PERSON.NewPERSONRow();
            person.PERSON_KEY = 7; person.FIRST_NAME = "Dana"; person.LAST_NAME = "Levi";
            patient.PERSON.AddPERSONRow(person);
            var address = patient.ADDRESS.NewADDRESSRow();
            address.ADDRESS_KEY = 70; address.PERSON_KEY = 7; address.PRIMARY = "Y";
            patient.ADDRESS.AddADDRESSRow(address);
            // Accepting changes leaves both rows Unchanged, so a row added later can be told apart
            // by its Added state, and a deleted row is kept and marked Deleted rather than
            // dropped.
            patient.AcceptChanges();
            return (patient, person, address);
        }

        [Fact]
        public void ControllerFromItsFileBindsViewerControlsBothWaysAndItsCommandAddsARow()
        {
            // read as CachableDWContainer reads the controller named on its tabs
            Type[] types = { typeof(BoundedField), typeof(BoundedTableField), typeof(DSCBindMappingFormat), typeof(AddButtonCommand),
                typeof(DeleteButtonCommand), typeof(BoundedCheckBoxField), typeof(BoundedRadioButtonField), typeof(CalculatedBoundedField),
                typeof(CalculatedField), typeof(JSCalculatedField) };
            // The serializer must be told every derived field and command type that the XML may
            // name, or reading an unlisted type fails; the XML must define the FirstName,
            // PrimaryAddress and Addresses fields and the AddAddress command used below.
            var controller = (Controller)new DataContractSerializer(typeof(Controller), types)
                .ReadObject(new MemoryStream(RISDataStore.getInstance().getConfigurationFile("CorePatientController.xml", -1)));

            // The tuple returns the very row objects, so later asserts see what the bindings wrote
            // into them.
            var (patient, person, address) = Patient();

            // The binder only receives data here; the controller's fields are bound to it by
            // BindAllControllerFields, which needs the binder already set on the controller.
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
                // The info provider records which controller field or command each wrapper is tied
                // to, keyed by wrapper; WinFormsViewer reads these records when it is built.
                var info = vdw.ViewerDataWindowControlInfoProvider;
                info.SetTextControllerField(first, "FirstName");
                info.SetCheckedControllerField(primary, "PrimaryAddress");
                info.SetDataSourceControllerField(addresses, "Addresses");
                info.SetButtonCommandName(add, "AddAddress");
                // The form is shown before the viewer is created, so the wrappers already sit in a
                // visible form when their bindings are made.
                form.Show();

                var viewer = new WinFormsViewer(controller, vdw.Name, vdw);

                Assert.Equal("Dana", first.Text);
                Assert.True(primary.Checked);
                Assert.Same(vdw, viewer.ViewDataWindowControls["vdwPatient"]);

                // Setting Text alone does not reach the row; WriteValue pushes the new text
                // through the binding into FIRST_NAME.
                first.Text = "Dina";
                first.DataBindings[0].WriteValue();
                // Unticking the check box needs no explicit write: the PrimaryAddress field turns
                // false into "N" in the row straight away.
                primary.Checked = false;
                Assert.Equal("Dina", person.FIRST_NAME);
                Assert.Equal("N", address.PRIMARY);

                // The click runs the AddAddress command, which appends a second ADDRESS row with
                // PRIMARY "N", left in the Added state so it would be inserted on save.
                add.PerformClick();
                Assert.Equal(2, patient.ADDRESS.Rows.Count);
                Assert.Equal("N", patient.ADDRESS[1].PRIMARY);
                Assert.Equal(DataRowState.Added, patient.ADDRESS[1].RowState);   // saved as a new row
            }
        }

        [Fact]
        public void ScriptFieldTakesTheValueOfTheFirstRuleThatHoldsAndRecalculatesWhenItsFieldChanges()
        {
            // The controller's name only labels it; these rules are checked in row order and the
            // first one that holds gives the field's value.
            var controller = new Controller("Titles");
            var rules = new DefaultValuesDS();
            // The first rule compares LastName with the script literal 'Levi'; the second has an
            // empty left side, operator and right side, so it acts as the fallback. Values are
            // script literals, so 'Dr. Levi' yields Dr. Levi without quotes.
            foreach (var (lhs, op, rhs, value) in new[] { ("{cf:LastName}", "==", "'Levi'", "'Dr. Levi'"), ("", "", "", "'Other'") })
            {
                var r = rules.DEFAULT_VALUE.NewDEFAULT_VALUERow();
                r.LHS = lhs; r.OPERATOR = op; r.RHS = rhs; r.VALUE = value;
                rules.DEFAULT_VALUE.AddDEFAULT_VALUERow(r);
            }
            controller.ControllerFields["LastName"] = new BoundedField("LastName", controller, new DSCBindMappingFormat("PatientDetail", "PERSON", "LAST_NAME"));
            // The calculated field takes its rule set directly and has no column of its own.
            controller.ControllerFields["Title"] = new JSCalculatedField("Title", controller, rules);
            var patient = new PatientDetail();
            var person = patient.PERSON.NewPERSONRow();
            person.PERSON_KEY = 7; person.LAST_NAME = "Levi";
            patient.PERSON.AddPERSONRow(person);
            IBinder binder = new DSCBinder();
            binder.SetDataToBinder(new ArrayList { patient });
            controller.DataBinder = binder;
            controller.BindAllControllerFields();
            // Once initialized, the title is worked out from the bound last name: Levi matches the
            // first rule, giving Dr. Levi.
            controller.InitControllerFields();

            Assert.Equal("Dr. Levi", controller.GetControllerField("Title").CurrentValue);
            // Writing CurrentValue stores Katz in LAST_NAME, and the title is worked out again:
            // the first rule fails, so the fallback gives Other.
            controller.GetControllerField("LastName").CurrentValue = "Katz";
            Assert.Equal("Katz", person.LAST_NAME);
            Assert.Equal("Other", controller.GetControllerField("Title").CurrentValue);
        }

        // A greater-than rule on a numeric field compares numbers: 7 is not above 10.
        [Fact]
        public void ScriptFieldComparesNumbersByTheirValue()
        {
            var controller = new Controller("Sizes");
            var rules = new DefaultValuesDS();
            // The right side 10 is unquoted, so it is taken as a number; compared as text, "7"
            // would sort after "10" and the first rule would wrongly give Big.
            foreach (var (lhs, op, rhs, value) in new[] { ("{cf:Key}", ">", "10", "'Big'"), ("", "", "", "'Small'") })
            {
                var r = rules.DEFAULT_VALUE.NewDEFAULT_VALUERow();
                r.LHS = lhs; r.OPERATOR = op; r.RHS = rhs; r.VALUE = value;
                rules.DEFAULT_VALUE.AddDEFAULT_VALUERow(r);
            }
            // Key is bound to PERSON_KEY, which Patient sets to 7; since 7 is not above 10, the
            // expected value is Small.
            controller.ControllerFields["Key"] = new BoundedField("Key", controller, new DSCBindMappingFormat("PatientDetail", "PERSON", "PERSON_KEY"));
            controller.ControllerFields["Size"] = new JSCalculatedField("Size", controller, rules);
            var (patient, _, _) = Patient();
            IBinder binder = new DSCBinder();
            binder.SetDataToBinder(new ArrayList { patient });
            controller.DataBinder = binder;
            controller.BindAllControllerFields();
            controller.InitControllerFields();

            Assert.Equal("Small", controller.GetControllerField("Size").CurrentValue);
        }

        // A person's addresses in a grid (and a combo box and an old-style grid): the street box follows the grid's row,
        // the delete button removes the selected row, the radio buttons write their item value into the first address's
        // country, and the combo box is enabled while that country is Israel.
        [Fact]
        public void ViewerFollowsTheGridRowDeletesTheSelectedRowAndRadioButtonsWriteTheirValue()
        {
            var person = new PersonResource();
            // Two addresses of person 7, both in Israel, of which only key 70 is primary.
            foreach (var (key, street) in new[] { (70m, "Herzl 1"), (71m, "Weizmann 2") })
            {
                var a = person.ADDRESS.NewADDRESSRow();
                a.ADDRESS_KEY = key; a.PERSON_KEY = 7; a.STREET_ADDRESS = street; a.COUNTRY = "IL"; a.PRIMARY = key == 70m ? "Y" : "N";
                person.ADDRESS.AddADDRESSRow(a);
            }
            person.AcceptChanges();
            var controller = new Controller("Person");
            // A null column maps the whole ADDRESS table, which the grid, the combo box and the
            // old grid all show.
            controller.ControllerFields["Addresses"] = new BoundedTableField("Addresses", controller, new DSCBindMappingFormat("PersonResource", "ADDRESS", null));
            // IsLinkedToTable makes the street and primary fields follow the current row of the
            // Addresses table instead of a fixed row.
            controller.ControllerFields["Street"] = new BoundedField("Street", controller, new DSCBindMappingFormat("PersonResource", "ADDRESS", "STREET_ADDRESS")) { IsLinkedToTable = true };
            controller.ControllerFields["Primary"] = new BoundedCheckBoxField("Primary", controller, new DSCBindMappingFormat("PersonResource", "ADDRESS", "PRIMARY")) { IsLinkedToTable = true };
            // Both radio fields share the COUNTRY column; each is checked while COUNTRY equals its
            // item value, and ticking it writes that value. They are not linked to the table, and
            // the asserts expect them to work on ADDRESS[0].
            controller.ControllerFields["InIsrael"] = new BoundedRadioButtonField("InIsrael", controller, new DSCBindMappingFormat("PersonResource", "ADDRESS", "COUNTRY"), "IL");
            controller.ControllerFields["Abroad"] = new BoundedRadioButtonField("Abroad", controller, new DSCBindMappingFormat("PersonResource", "ADDRESS", "COUNTRY"), "US");
            controller.ControllerFieldCommandsList["DeleteAddress"] = new DeleteButtonCommand("Addresses", "DeleteAddress", controller);
            IBinder binder = new DSCBinder();
            binder.SetDataToBinder(new ArrayList { person });
            controller.DataBinder = binder;
            controller.BindAllControllerFields();
            controller.InitControllerFields();

            using (var form = new Form())
            {
                var vdw = new ViewerDataWindow { Name = "vdwPerson" };
                var grid = new DataGridViewWrapper { Name = "dgvAddresses" };
                var street = new TextBoxWrapper { Name = "txtStreet" };
                var primary = new CheckBoxWrapper { Name = "chkPrimary" };
                var israel = new RadioButtonWrapper { Name = "rbIsrael" };
                var abroad = new RadioButtonWrapper { Name = "rbAbroad" };
                // CurrentTableName names the grid control whose selected row the button deletes.
                var delete = new DeleteButtonWrapper { Name = "btnDelete", CurrentTableName = "dgvAddresses" };
                var streets = new ComboBoxWrapper { Name = "cbxStreets", DisplayMember = "STREET_ADDRESS" };
                var list = new DataGridWrapper { Name = "dgAddresses" };
                vdw.Controls.AddRange(new Control[] { grid, street, primary, israel, abroad, delete, streets, list });
                form.Controls.Add(vdw);
                var info = vdw.ViewerDataWindowControlInfoProvider;
                info.SetDataSourceControllerField(grid, "Addresses");
                info.SetTextControllerField(street, "Street");
                // Linking the text box to the Addresses table field makes it show the row the grid
                // has selected.
                info.SetLinkedToControllerFieldTableName(street, "Addresses");
                info.SetCheckedControllerField(primary, "Primary");
                info.SetLinkedToControllerFieldTableName(primary, "Addresses");
                info.SetCheckedControllerField(israel, "InIsrael");
                info.SetCheckedControllerField(abroad, "Abroad");
                info.SetButtonCommandName(delete, "DeleteAddress");
                info.SetDataSourceControllerField(streets, "Addresses");
                info.SetDataSourceControllerField(list, "Addresses");
                // The combo box's Enabled is bound to the InIsrael field, so it is enabled while
                // the first address's country is IL.
                info.SetIsEnabledControllerField(streets, "InIsrael");
                form.Show();

                var viewer = new WinFormsViewer(controller, vdw.Name, vdw);
                foreach (TableRowPositionChanged rows in viewer.TableRowPositionChangedDictionary.Values)
                    rows.RegisterTableToPositionChangedEvents(controller);   // as the container does after binding
                Assert.True(israel.Checked);
                Assert.False(abroad.Checked);
                // The combo box and the old grid get the same two ADDRESS rows as the grid.
                Assert.Equal(new[] { "Herzl 1", "Weizmann 2" }, streets.Items.Cast<DataRowView>().Select(r => r["STREET_ADDRESS"]));
                Assert.Equal(2, ((DataView)list.DataSource).Count);

                Assert.True(streets.Enabled);
                // Ticking the second radio button writes its item value US into
                // ADDRESS[0].COUNTRY, which makes InIsrael false.
                abroad.Checked = true;
                Assert.Equal("US", person.ADDRESS[0].COUNTRY);
                // The Enabled binding is re-read by hand so that the combo box picks up the new
                // InIsrael value.
                streets.DataBindings["Enabled"].ReadValue();
                Assert.False(streets.Enabled);             // enabled only while the address is in Israel

                // Selecting a cell in row 1 moves the table's position to address 71, which the
                // linked street and primary fields then follow.
                grid.CurrentCell = grid[0, 1];
                street.DataBindings[0].ReadValue();   // Mono's bindings don't listen to PropertyChanged; .NET's read it on their own
                Assert.Equal("Weizmann 2", street.Text);
                primary.DataBindings[0].ReadValue();
                Assert.False(primary.Checked);        // the check box follows the grid's row too, and a tick goes to that row
                // Ticking the box writes "Y" into row 1, the selected row, and leaves row 0 alone.
                primary.Checked = true;
                Assert.Equal("Y", person.ADDRESS[1].PRIMARY);
                // The delete button removes the row at the grid's current position, row 1; row 0
                // keeps its state.
                delete.PerformClick();
                Assert.Equal(DataRowState.Deleted, person.ADDRESS.Rows[1].RowState);
                Assert.NotEqual(DataRowState.Deleted, person.ADDRESS.Rows[0].RowState);
            }
        }

        // A rule-calculated title, a stored field that takes the calculated value, and a label built from two fields:
        // each follows the fields it rests on.
        [Fact]
        public void CalculatedFieldsFollowTheirRuleTheirSourceAndTheirMappedValues()
        {
            var controller = new Controller("Titles");
            var patient = new PatientDetail();
            var person = patient.PERSON.NewPERSONRow();
            person.PERSON_KEY = 7; person.FIRST_NAME = "Dana"; person.LAST_NAME = "Levi";
            patient.PERSON.AddPERSONRow(person);
            var address = patient.ADDRESS.NewADDRESSRow();
            address.ADDRESS_KEY = 70; address.PERSON_KEY = 7; address.COUNTRY = "IL";
            patient.ADDRESS.AddADDRESSRow(address);
            var first = new BoundedField("FirstName", controller, new DSCBindMappingFormat("PatientDetail", "PERSON", "FIRST_NAME"));
            var country = new BoundedField("Country", controller, new DSCBindMappingFormat("PatientDetail", "ADDRESS", "COUNTRY"));
            // The rule gives +972 when Country equals IL and otherwise falls through to the inner
            // rule, which always gives +1.
            var phonePrefix = new StandardCalculatedField("PhonePrefix", controller, new CalculationRule(country, "IL", new EqualsRuleOperator(), "+972", new CalculationRule("+1")));
            controller.ControllerFields["FirstName"] = first;
            controller.ControllerFields["Country"] = country;
            controller.ControllerFields["PhonePrefix"] = phonePrefix;
            // Here the outer rule only wraps the comparison, so the field's dependency on Country
            // has to be found inside the inner rule for it to be worked out again.
            var countryPrefix = new StandardCalculatedField("CountryPrefix", controller, new CalculationRule(new CalculationRule(country, "IL", new EqualsRuleOperator(), "+972", "+1")));
            controller.ControllerFields["CountryPrefix"] = countryPrefix;   // its field sits inside a nested rule
            // The bound calculated field copies PhonePrefix's value into PHONE_NUMBER;
            // IsCalculateOnLoad makes it hold +972 right after InitControllerFields, before any
            // change.
            controller.ControllerFields["Phone"] = new CalculatedBoundedField("Phone", controller, new DSCBindMappingFormat("PatientDetail", "ADDRESS", "PHONE_NUMBER"), phonePrefix) { IsCalculateOnLoad = true };
            // The format's {0} and {1} take the listed columns in order, FIRST_NAME then
            // LAST_NAME, so it shows the last name followed by the first name in brackets.
            controller.ControllerFields["FullName"] = new DataMappedLabelCalculatedField("FullName", controller, new IBindMappingFormat[] {
                new DSCBindMappingFormat("PatientDetail", "PERSON", "FIRST_NAME"), new DSCBindMappingFormat("PatientDetail", "PERSON", "LAST_NAME") }, "{1} ({0})");
            IBinder binder = new DSCBinder();
            binder.SetDataToBinder(new ArrayList { patient });
            controller.DataBinder = binder;
            controller.BindAllControllerFields();
            controller.InitControllerFields();

            Assert.Equal("+972", phonePrefix.CurrentValue);
            Assert.Equal("+972", controller.GetControllerField("Phone").CurrentValue);
            Assert.Equal("Levi (Dana)", controller.GetControllerField("FullName").CurrentValue);

            // Country US fails the IL rule in both prefix fields, so each gives +1, and Phone
            // writes +1 into the row; the new first name changes only the label.
            country.CurrentValue = "US";
            first.CurrentValue = "Dina";
            Assert.Equal("+1", phonePrefix.CurrentValue);
            Assert.Equal("+1", countryPrefix.CurrentValue);
            Assert.Equal("+1", address.PHONE_NUMBER);                 // written back into the row
            Assert.Equal("Levi (Dina)", controller.GetControllerField("FullName").CurrentValue);
        }

        // The container reads the controller named on its tabs from the store, binds it to the data it loads and wires
        // the viewer window of its tab: the window shows the patient, and an edit there reaches the row and the host.
        [Fact]
        public void ContainerBindsItsTabsControllerToTheViewerWindowItLoads()
        {
            UserContext.getInstance().Login("admin", "");
            // Registers the test assembly under the name Tests.dll, which GetNewInstance below
            // uses to find the container type.
            CachableDWContainer.RegisterDLL(typeof(PatientViewerContainer).Assembly, "Tests.dll");
            // These are static settings; the finally block resets them so that later tests do not
            // look up viewer windows in this assembly.
            TestingDWVersion.TestVer = 1;                       // the viewer window is looked up in this assembly
            TestingDWVersion.curTestAsm = typeof(PatientViewerContainer).Assembly;
            try
            {
                using (var form = new Form())
                {
                    // The container is made from its full type name; its constructor sets the tab
                    // text and controller file name.
                    CachableDWContainer c = CachableDWContainer.GetNewInstance("Tests.dll", typeof(PatientViewerContainer).FullName);
                    int changes = 0;
                    // Counts host notifications: one edit through the bound viewer should raise
                    // ChangesMade exactly once.
                    c.ChangesMade += (s, e) => changes++;
                    form.Controls.Add(c);
                    form.Show();
                    var (patient, person, _) = Patient();
                    // Loading the data reads CorePatientController.xml, binds that controller to
                    // the patient and fills the tab with the viewer window its text names.
                    c.DataWindowLoadData(new ArrayList { patient });

                    // The tab text has one entry, so the viewer is the only control on the first
                    // tab page.
                    var viewer = (global::DataWindow.dw.PatientViewer)CachableDWContainer.FindDWContainer(c).dwTabs1.tabControl1.TabPages[0].Controls[0];
                    Assert.Equal("Dana", viewer.FirstName.Text);
                    viewer.FirstName.Text = "Dina";
                    viewer.FirstName.DataBindings[0].WriteValue();
                    Assert.Equal("Dina", person.FIRST_NAME);
                    Assert.Equal(1, changes);

                    // loaded again with the same data, as a cached container is: a row change reaches the linked field once
                    var second = patient.ADDRESS.NewADDRESSRow(); second.ADDRESS_KEY = 71; second.PERSON_KEY = 7; patient.ADDRESS.AddADDRESSRow(second);
                    // A second load with the same data set, now holding address 71, must not leave
                    // duplicate row-position handlers.
                    c.DataWindowLoadData(new ArrayList { patient });
                    // The bound controller is a private field of the container, so reflection is
                    // used to reach it.
                    var controller = (Controller)typeof(CachableDWContainer).GetField("controller", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(c);
                    // The counting field replaces PrimaryAddress after loading, so only position
                    // changes made from now on are counted.
                    var primary = new CountingField(controller);
                    controller.ControllerFields["PrimaryAddress"] = primary;
                    // Moving the grid's binding position to row 1 should call the linked field's
                    // Initialize once; a second registration from the reload would raise the count
                    // to 2.
                    viewer.Addresses.BindingContext[viewer.Addresses.DataSource].Position = 1;
                    Assert.Equal(1, primary.Calls);
                    viewer.AddAddress.PerformClick();   // and a click on its Add button adds one row
                    // Addresses 70 and 71 plus the one added by the command make three rows.
                    Assert.Equal(3, patient.ADDRESS.Count);
                }
            }
            finally
            {
                TestingDWVersion.TestVer = 0;
                TestingDWVersion.curTestAsm = null;
            }
        }
    }

    /// <summary>A linked field that counts the row changes reaching it.</summary>
    public class CountingField : BoundedField
    {
        /// <summary>
        /// Counts the calls to Initialize, which the container makes when the table's row position
        /// changes.
        /// </summary>
        public int Calls;
        /// <summary>
        /// A null mapping leaves the field tied to no column; IsLinkedToTable still lets
        /// row-position changes reach it.
        /// </summary>
        public CountingField(Controller controller) : base("PrimaryAddress", controller, null) { IsLinkedToTable = true; }
        /// <summary>
        /// Replaces the base Initialize entirely, so counting is its only effect.
        /// </summary>
        public override void Initialize() { Calls++; }
    }

    /// <summary>A container whose one tab holds the patient viewer, bound through the patient controller.</summary>
    public class PatientViewerContainer : DWContainer
    {
        public PatientViewerContainer()
        {
            Name = "PatientViewerContainer";
            // Names the configuration file of the controller that the container reads and binds to
            // the tab.
            dwTabs1.ControllerName = "CorePatientController.xml";
            // One tab entry: fields separated by carriage returns and ended by a newline, giving
            // the title, the viewer's full type name, and an N. The type name must match the
            // PatientViewer class declared below.
            dwTabs1.DWCTabs = "Patient\rDataWindow.dw.PatientViewer\rN\n";
        }
    }
}

namespace DataWindow.dw
{
    /// <summary>A viewer window showing the patient's first name and addresses, as its designer would lay it out.</summary>
    public class PatientViewer : Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ViewerDataWindow
    {
        /// <summary>
        /// These controls are public so the container test can read and edit them; the check box
        /// stays private and is reached through its controller field instead.
        /// </summary>
        public readonly Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlWrappers.TextBoxWrapper FirstName =
            new Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlWrappers.TextBoxWrapper { Name = "txtFirstName" };
        public readonly DataGridViewWrapper Addresses = new DataGridViewWrapper { Name = "dgvAddresses" };
        private readonly CheckBoxWrapper primary = new CheckBoxWrapper { Name = "chkPrimary" };
        public readonly ButtonWrapper AddAddress = new ButtonWrapper { Name = "btnAddAddress" };

        public PatientViewer()
        {
            Name = "PatientViewer";
            Controls.AddRange(new Control[] { FirstName, Addresses, primary, AddAddress });
            // Ties each control to a name the patient controller must define: FirstName,
            // Addresses, PrimaryAddress and the AddAddress command.
            ViewerDataWindowControlInfoProvider.SetTextControllerField(FirstName, "FirstName");
            ViewerDataWindowControlInfoProvider.SetDataSourceControllerField(Addresses, "Addresses");
            ViewerDataWindowControlInfoProvider.SetCheckedControllerField(primary, "PrimaryAddress");
            // The check box is linked to the Addresses table field, so the PrimaryAddress field
            // receives the grid's row changes that the container test counts.
            ViewerDataWindowControlInfoProvider.SetLinkedToControllerFieldTableName(primary, "Addresses");
            ViewerDataWindowControlInfoProvider.SetButtonCommandName(AddAddress, "AddAddress");
        }
    }
}
