/*
 * Design-time tests of the property-grid support: type converters that fill drop-downs, modal UI
 * type editors, a drop-down editor, a collection editor and a control designer's property filter.
 * Drop-downs are read through GetStandardValues with a minimal ITypeDescriptorContext. That
 * context optionally carries a property descriptor and a Container standing in for the designer
 * host, whose sited components the converters list. Modal editors are driven by WhenShown, which
 * must be registered before EditValue so its Application.Idle handler finds the dialog inside the
 * modal loop. Private load and click handlers are reached by reflection. The stored results are
 * then read back from the window's providers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer;
using Velneto.RISr2.DataWindow.DataWindowBase.Viewer.ControlWrappers;
using Velneto.RISr2.r2Common.Utils;
using Xunit;

namespace Tests.Providers
{
    public class DesignTimeTests
    {
        /// <summary>The property grid's context: the instance whose property is edited.</summary>
        private sealed class Context : ITypeDescriptorContext
        {
            /// <summary>
            /// GetService always returns null and the change notifications do nothing;
            /// OnComponentChanging returns true, so an editor is never stopped from changing the
            /// value.
            /// </summary>
            public Context(object instance, PropertyDescriptor property = null, IContainer container = null) { Instance = instance; PropertyDescriptor = property; Container = container; }
            public object Instance { get; }
            public IContainer Container { get; }
            public PropertyDescriptor PropertyDescriptor { get; }
            public object GetService(Type serviceType) => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
        }

        /// <summary>
        /// Casts every standard value to string, so it is only used with converters whose lists
        /// hold strings; others use the object-to-string helpers in later tests.
        /// </summary>
        private static string[] Values(TypeConverter converter, object instance)
        {
            return converter.GetStandardValues(new Context(instance)).Cast<string>().ToArray();
        }

        [Fact]
        public void DropDownsListStrategiesValidatorsOfTheControlKindAndTheControllerFields()
        {
            string[] strategies = Values(new StrategyConverter(), new StrategyControl());
            // The list starts with a blank entry, and the next assertion requires the whole list,
            // blank included, to be in ordinal order.
            Assert.Equal("", strategies[0]);
            Assert.Contains("CalculateGradeStrategy", strategies);
            Assert.Equal(strategies.OrderBy(s => s, StringComparer.Ordinal), strategies);

            // The validators offered depend on the kind of control edited: a grid gets
            // DeliveryDetailsValidator, a text box gets only the three listed.
            string[] forGrid = Values(new CustomValidatorConverter(), new DataGrid());
            string[] forText = Values(new CustomValidatorConverter(), new TextBox());
            Assert.Contains("DeliveryDetailsValidator", forGrid);
            Assert.DoesNotContain("DeliveryDetailsValidator", forText);
            Assert.Equal(new[] { "", "IdValid", "MustBeUnique" }, forText.OrderBy(s => s));
            Assert.Equal(11, forGrid.Union(forText).Count());   // the ten validators and the blank

            var vdw = new ViewerDataWindow();
            var text = new TextBoxWrapper();
            vdw.Controls.Add(text);
            // The controller name is stored through the viewer's info provider; the field and
            // command converters below read their lists from that controller.
            vdw.ViewerDataWindowControlInfoProvider.SetControllerName(text, "CorePatientController.xml");
            Assert.Equal(new[] { "", "Addresses", "FirstName", "LastName", "PrimaryAddress" }, Values(new ControllerFieldNameConverter(), text).OrderBy(s => s));
            var add = new Velneto.RISr2.DataWindow.DataWindowBase.Viewer.Buttons.ButtonWrapper();
            vdw.Controls.Add(add);
            vdw.ViewerDataWindowControlInfoProvider.SetControllerName(add, "CorePatientController.xml");
            // Commands have no blank entry, unlike the field list above.
            Assert.Equal(new[] { "AddAddress", "DeleteAddress" }, Values(new ControllerFieldCommandNameConverter(), add).OrderBy(s => s));
            UserContext.getInstance().Login("admin", "");
            // This list is read after logging in as admin and holds the blank and the one
            // controller.
            Assert.Equal(new[] { "", "CorePatientController.xml" }, Values(new ControllerNameConverter(), add));
            // The Container plays the designer host: components added with names are what the
            // CurrentTableName converter lists, here the one grid.
            using (var designer = new Container())
            {
                var delete = new Velneto.RISr2.DataWindow.DataWindowBase.Viewer.Buttons.DeleteButtonWrapper();
                designer.Add(new DataGridViewWrapper(), "dgvAddresses");
                designer.Add(delete, "btnDelete");
                Assert.Equal(new[] { "", "dgvAddresses" }, TypeDescriptor.GetProperties(delete)["CurrentTableName"].Converter
                    .GetStandardValues(new Context(delete, null, designer)).Cast<string>());   // the grids a delete button can act on
            }
        }

        [Fact]
        public void ParametersChosenInTheEditorAreTheControlsTheContainerHandsTheStrategy()
        {
            using (var form = new Form())
            {
                var cad = new CheckBox { Name = "chkCAD" };
                var other = new TextBox { Name = "txtNote" };
                var dw = StrategyEngineTests.HostedWindow(form, cad, other);
                // The parameters editor is built with the candidate controls and the strategy's
                // name; its grid rows are the strategy's parameter names.
                var editor = new StrategyParametersForm("", new ArrayList { cad, other }, "CheckCADStrategy");
                // The load handler is invoked directly because the form is never shown; it is what
                // fills the grid.
                typeof(StrategyParametersForm).GetMethod("StrategyParametersForm_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { editor, EventArgs.Empty });
                var grid = (DataGridView)typeof(StrategyParametersForm).GetField("dataGridView1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                Assert.Equal("CAD_CHECK_BOX", grid[0, 0].Value);
                // Column 1 takes a control as "name (type)", the form in which the editor lists
                // the candidates.
                grid[1, 0].Value = "chkCAD (CheckBox)";
                // The OK handler turns the grid into the StrategyParameters value that is handed
                // to the provider below.
                typeof(StrategyParametersForm).GetMethod("okBtn_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { editor, EventArgs.Empty });

                var sc = new StrategyControl { Name = "stratCAD" };
                dw.Controls.Add(sc);
                dw.strategyProvider.SetStrategyParameters(sc, editor.StrategyParameters);
                // The container's static private lookup resolves the stored parameters back to
                // controls of the window; the test expects the exact CheckBox instance.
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
                // The load handler fills the list view; it is called by reflection since the
                // editor is never shown.
                typeof(LabelAndFormEditor).GetMethod("LabelAndFormEditor_Load", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { editor, EventArgs.Empty });
                var list = (Infragistics.Win.UltraWinListView.UltraListView)typeof(LabelAndFormEditor).GetField("ultraListView1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                Assert.Equal(2, list.Items.Count);                           // the daily list is neither
                // OK is clicked without the test choosing an item, and the result is the consent
                // form's file and key.
                typeof(LabelAndFormEditor).GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { editor, EventArgs.Empty });
                Assert.Equal("ConsentForm.rpt", editor.File);                 // forms sort before labels
                Assert.Equal(2m, editor.WLSpecColumnKey);
            }
        }

        /// <summary>
        /// Reads a field by name on the object's runtime type, public or not; an unknown name makes
        /// GetField return null and GetValue throw.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

        /// <summary>Acts on the editor's dialog once its modal loop shows it, as the designer's user would.</summary>
        private static void WhenShown<T>(Action<T> act) where T : Form
        {
            // The handler is first set to null so the lambda can refer to itself when it
            // unsubscribes.
            EventHandler idle = null;
            idle = (s, e) =>
            {
                // Idle runs while the editor's modal loop waits, so the dialog is visible here;
                // until then the handler just returns and waits for the next Idle.
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                // The handler is removed before act runs, so act runs once even when it opens a
                // nested modal loop, as the default-values test does.
                Application.Idle -= idle;
                act(dialog);
            };
            Application.Idle += idle;
        }

        private static object Edit(System.Drawing.Design.UITypeEditor editor, Control control, string property, object value)
        {
            // Every editor tested this way must report a modal edit style.
            Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.Modal, editor.GetEditStyle(new Context(control)));
            // The context's property descriptor carries the property name, which the editor reads
            // to decide what it edits; no service provider is passed.
            return editor.EditValue(new Context(control, TypeDescriptor.CreateProperty(typeof(Control), property, typeof(string))), null, value);
        }

        [Fact]
        public void ValidationEditorOffersTheOtherControlsShowsTheRegexAndStoresTheRule()
        {
            using (var form = new Form())
            {
                var mrn = new TextBox { Name = "txtMRN" };
                var birth = new DateTimePicker { Name = "dtpBirth" };
                var dw = StrategyEngineTests.HostedWindow(form, mrn, birth);
                // A regex stored beforehand lets the test check that the popup shows it.
                dw.validationiProvider1.SetValidationRegEx(mrn, "^[0-9]+$");
                string[] offered = null;
                string regex = null;
                WhenShown<ValidationPopup>(popup =>
                {
                    // The other-value list holds references to the window's other controls in the
                    // form {c:name}, without the edited control itself.
                    offered = Field<ComboBox>(popup, "cbxOtherValueFormula").Items.Cast<string>().ToArray();
                    regex = Field<ComboBox>(popup, "cbxRegExpr").Text;
                    Field<CheckBox>(popup, "chkIsRequired").Checked = true;
                    Field<TextBox>(popup, "txtErrorMsg").Text = "Digits only";
                    Field<Button>(popup, "btnOK").PerformClick();
                });
                // The value is newline-separated: an operator, a blank and a control reference;
                // the stored rule keeps these and adds the error message as its fourth part.
                var rule = (string)Edit(new ValidationEditor(), mrn, "ValidationEditor", "==\n\n{c:dtpBirth}");

                Assert.Contains("{c:dtpBirth}", offered);
                Assert.DoesNotContain("{c:txtMRN}", offered);
                Assert.Equal("^[0-9]+$", regex);
                Assert.Equal(new[] { "==", "", "{c:dtpBirth}", "Digits only" }, rule.Split('\n').Take(4));
                // The Required box is written into the validation provider, not only into the
                // returned rule.
                Assert.True(dw.validationiProvider1.GetIsRequired(mrn));

                string title = null;
                WhenShown<ValidationPopup>(popup => { title = popup.Text; Field<Button>(popup, "btnCancel").PerformClick(); });
                // The same editor opened through the "VisualAlertEditor" property shows a
                // different title; Cancel leaves nothing to check but the title.
                Edit(new ValidationEditor(), mrn, "VisualAlertEditor", "");
                Assert.Equal("Visual Alert Editor", title);
            }
        }

        // The stored default is shown in the "Default" panel; Add Condition puts a conditional rule before it, and OK
        // stores both rules in the control's DefaultValueDS.
        [Fact]
        public void DefaultValuesEditorAddsAConditionBeforeTheStoredDefault()
        {
            using (var form = new Form())
            {
                var title = new TextBox { Name = "txtTitle" };
                var age = new TextBox { Name = "txtAge" };
                var dw = StrategyEngineTests.HostedWindow(form, title, age);
                // One unconditional row with the value 'Mr.' is stored as XML in the field info
                // provider, as an existing default.
                var stored = new DefaultValuesDS();
                var only = stored.DEFAULT_VALUE.NewDEFAULT_VALUERow();
                only.VALUE = "'Mr.'";
                stored.DEFAULT_VALUE.AddDEFAULT_VALUERow(only);
                dw.fieldInfoProvider.SetDefaultValueDS(title, stored.GetXml());

                string shown = null;
                WhenShown<DefaultValuesPopup>(popup =>
                {
                    // panels is the live Controls collection, so after Add Condition panels[0] is
                    // the new conditional panel placed before the stored default.
                    var panels = Field<Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors.Defaults.ConditonalSet>(popup, "mSet").pnlConditions.Controls;
                    shown = Field<TextBox>(panels[0], "txtValue").Text;
                    Field<ToolStripButton>(panels[0], "btnAddCondition").PerformClick();
                    // The insert dialog's handler is registered before mi_Click opens it, so it is
                    // found in that nested modal loop.
                    WhenShown<Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors.Defaults.InsertItem>(insert =>
                    {
                        var names = Field<ListBox>(insert, "lstControls");
                        names.SelectedItem = "txtAge";           // a double click on a control of the window inserts its reference
                        typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(names, new object[] { EventArgs.Empty });
                        insert.AcceptButton.PerformClick();
                    });
                    // mi_Click with txtLHS as sender opens the insert dialog for the left side;
                    // choosing txtAge fills it with {c:txtAge}.
                    typeof(Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors.Defaults.ConditionPanel).GetMethod("mi_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(panels[0], new object[] { Field<TextBox>(panels[0], "txtLHS"), EventArgs.Empty });   // Edit Value on the condition's left side
                    Field<TextBox>(panels[0], "txtRHS").Text = "0";
                    Field<TextBox>(panels[0], "txtValue").Text = "'Baby'";
                    popup.AcceptButton.PerformClick();
                });
                Edit(new DefaultValuesEditor(), title, "DefaultValuesEditor", "");

                Assert.Equal("'Mr.'", shown);
                var saved = new DefaultValuesDS();
                saved.ReadXml(new System.IO.StringReader(dw.fieldInfoProvider.GetDefaultValueDS(title)));
                // Rows are ordered by DEFAULT_VALUE_KEY; the default row has empty LHS, OPERATOR
                // and RHS, so " " + "" + " : 'Mr.'" trims to ": 'Mr.'".
                Assert.Equal(new[] { "{c:txtAge} == 0 : 'Baby'", ": 'Mr.'" },
                    saved.DEFAULT_VALUE.Select("", "DEFAULT_VALUE_KEY").Cast<DefaultValuesDS.DEFAULT_VALUERow>().Select(r => (r.LHS + " " + r.OPERATOR + " " + r.RHS + " : " + r.VALUE).Trim()));
            }
        }

        // The tree of the store's search tables: a column picked under a table of the SPS level becomes the control's
        // dynamic search path, the path that the search reads back as that level and column.
        [Fact]
        public void DynamicSearchTablesEditorStoresThePathOfThePickedColumn()
        {
            using (var form = new Form())
            {
                var box = new TextBox { Name = "txtProcedure" };
                var dw = StrategyEngineTests.HostedWindow(form, box);
                WhenShown<DynamicSearchTablesTreeForm>(dialog =>
                {
                    // The tree view lives inside the dialog's tree control, so two field reads
                    // reach it.
                    var tree = Field<TreeView>(Field<DynamicSearchTablesTreeControl>(dialog, "dynamicSearchTablesTreeControl1"), "treeView1");
                    TreeNode level = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "SPS Level");
                    level.Expand();
                    TreeNode items = level.Nodes.Cast<TreeNode>().Single(n => n.Text == "SPS_ITEM");
                    items.Expand();
                    tree.SelectedNode = items.Nodes.Cast<TreeNode>().Single(n => n.Text == "PROCEDURE_CODE_KEY");
                    Field<Button>(dialog, "btnOK").PerformClick();
                });
                var path = (string)Edit(new DynamicSearchTablesTreeEditor(), box, "DynamicSearchPath", "");
                // The editor's returned path is also what the field info provider now stores for
                // the box.
                Assert.Equal(path, dw.fieldInfoProvider.GetDynamicSearchPath(box));
                // The helper parses the stored path back into the level, the column and the chain
                // of tables leading to the column.
                var read = new Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.DynamicSearchTreeHelper(path);
                Assert.Equal("SPS", read.LevelName);
                Assert.Equal("PROCEDURE_CODE_KEY", read.SelectedColumn);
                // Picking a column under SPS_ITEM gives the chain from SITE_WORKLIST through SPS
                // to SPS_ITEM.
                Assert.Equal(new[] { "SITE_WORKLIST", "SPS", "SPS_ITEM" }, read.DynamicSearchTableStructure.Select(t => t.TableName));
            }
        }

        // An output column that looks up the address usage's description: the lists come from the data sets' tables,
        // the saved choice is shown again and serialised back, and a caption that names a source column is refused.
        [Fact]
        public void LookUpColumnListsTheTablesFieldsAndWritesBackTheSavedLookup()
        {
            using (var form = new Form())
            using (var column = new LookUpColumn())
            {
                form.Controls.Add(column);
                // The data set and table are those of the extended column; the dictionary is a
                // saved lookup setting with the keys spelled as the control reads them.
                column.LoadControl("PersonResource", "ADDRESS", new Dictionary<string, object> {
                    { "ColumnType", "Lookup" }, { "ColumnCaption", "Usage" }, { "ColumnToExtend", "ADDRESS_USAGE_KEY" }, { "ExtendedDataSet", "AddressUsage" },
                    { "ExtendedDataTable", "ADDRESS_USAGE" }, { "ExtendedColumnForeignKey", "ADDRESS_USAGE_KEY" }, { "ColumeToAdd", "DESCRIPTION" } });

                Assert.Contains("STREET_ADDRESS", Field<ComboBox>(column, "comboBoxLookUpColumns").Items.Cast<string>());
                Assert.Contains("DESCRIPTION", Field<ComboBox>(column, "comboBoxColumeToAdd").Items.Cast<string>());
                // Serialize writes the saved settings back in order and appends the given number,
                // here 3, as the last element.
                var saved = column.Serialize(3);
                Assert.Equal(new[] { "Lookup", "Usage", "ADDRESS_USAGE_KEY", "AddressUsage", "ADDRESS_USAGE", "ADDRESS_USAGE_KEY", "DESCRIPTION", "3" },
                    saved.Elements().Select(e => e.Value));
                // An empty string from IsValid means the settings are accepted; any message means
                // refused.
                Assert.Equal("", column.IsValid());

                Field<TextBox>(column, "txtColumnCaption").Text = "city";
                Assert.NotEqual("", column.IsValid());
            }
        }

        // The property grid of the person-resource window: the drop-downs list its mapped data set, the tables and fields
        // of the data sets and lookups its controls map to, its other grids and labels, and the references to its other
        // controls.
        [Fact]
        public void ConvertersListTheDataSetsTablesFieldsGridsAndControlsOfTheWindow()
        {
            UserContext.getInstance().Login("admin", "");
            using (var dw = new global::DataWindow.dw.CoreLT_PersonResource())
            using (var designer = new Container())
            {
                // The provider is sited so that the provider's extended properties of sited
                // controls appear in TypeDescriptor.GetProperties.
                designer.Add(dw.fieldInfoProvider);
                foreach (Control c in ControlHelper.GetControls(dw))
                    if ((c is DataGrid || c is Label) && c.Name.Length > 0 && designer.Components[c.Name] == null)
                        designer.Add(c, c.Name);
                Control city = ControlHelper.FindControlByName("txtCity1", dw), usage = ControlHelper.FindControlByName("cbxAddressUsageKey1", dw);
                Control addresses = ControlHelper.FindControlByName("dgADDRESS", dw);
                // Each list is read with a property descriptor named "Value" unless a name is
                // given, and with the designer container as the context's Container.
                string[] List(TypeConverter converter, Control instance, string property = "") =>
                    converter.GetStandardValues(new Context(instance, TypeDescriptor.CreateProperty(typeof(Control), property.Length > 0 ? property : "Value", typeof(string)), designer))
                        .Cast<object>().Select(o => o.ToString()).ToArray();

                designer.Add(city, city.Name);                  // the property grid shows the provider's properties of a sited control
                designer.Add(usage, usage.Name);
                // Reads the converter of the property the sited provider adds to the control, such
                // as DataSet or LookupDesc.
                TypeConverter Of(Control instance, string property) => TypeDescriptor.GetProperties(instance)[property].Converter;
                string[] sets = List(Of(city, "DataSet"), city);
                Assert.Contains("PersonResource", sets);
                Assert.DoesNotContain("PersonDetail", sets);
                Assert.Contains("ADDRESS", List(Of(city, "DataTable"), city));
                Assert.Contains("STREET_ADDRESS", List(Of(city, "Field"), city));
                // The filter-field converter is given its own property name; its list also offers
                // the <FreeForm> entry.
                Assert.Contains("<FreeForm>", List(Of(city, "FilterField"), city, "FilterField"));
                Assert.Contains("AddressUsage", List(Of(usage, "LookupDataSet"), usage));
                Assert.Contains("ADDRESS_USAGE", List(Of(usage, "LookupDataTable"), usage));
                Assert.Contains("DESCRIPTION", List(Of(usage, "LookupDesc"), usage));
                Assert.IsType<DefaultValuesEditor>(TypeDescriptor.GetProperties(city)["DefaultValuesEditor"].GetEditor(typeof(System.Drawing.Design.UITypeEditor)));
                string[] grids = List(new DataGridConverter(), addresses);
                // The grid converter lists the window's other grids, never the grid being edited.
                Assert.DoesNotContain("dgADDRESS", grids);
                Assert.Contains(designer.Components.OfType<DataGrid>(), g => g.Name != "dgADDRESS" && grids.Contains(g.Name));
                // The label list equals every sited label, in the order the container holds them.
                Assert.Equal(designer.Components.OfType<Label>().Select(l => l.Name), List(new LabelNameConverter(), city));
                string[] references = List(new OtherValueConverter(), city);
                Assert.Contains("{c:txtCountry1}", references);
                // A grid is referenced with a column, as {c:grid:column}, and the edited control
                // is left out of the list.
                Assert.Contains("{c:dgADDRESS:ADDRESS_KEY}", references);
                Assert.DoesNotContain("{c:txtCity1}", references);
            }
        }

        /// <summary>The property grid's entry for the property being edited: editors read its PropertyName.</summary>
        private class GridEntry { public string PropertyName { get; set; } }
        /// <summary>
        /// Passed to EditValue as the provider; the show/hide editor reads PropertyName from it,
        /// and GetService always returns null.
        /// </summary>
        private sealed class PropertyEntry : GridEntry, IServiceProvider { public object GetService(Type serviceType) => null; }

        // A show condition's ShowValues opens the show/hide dialog on the field it is mapped to; its OK keeps both lists.
        [Fact]
        public void ShowHideEditorEditsTheValuesOfTheMappedField()
        {
            using (var form = new Form())
            {
                var condition = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Conditional.ShowCondition { Name = "othGender", ShowValues = "1" };
                var dw = StrategyEngineTests.HostedWindow(form, condition);
                // The condition is mapped to PatientDetail.PERSON.GENDER_KEY, which the dialog
                // shows as its field.
                dw.fieldInfoProvider.SetDataSet(condition, "PatientDetail");
                dw.fieldInfoProvider.SetDataTable(condition, "PERSON");
                dw.fieldInfoProvider.SetField(condition, "GENDER_KEY");
                PropertyDescriptor show = TypeDescriptor.GetProperties(condition)["ShowValues"];
                string field = null;
                WhenShown<Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Conditional.ShowHideEditorDialog>(dialog =>
                {
                    // The dialog's first text box holds the show values and the second the hide
                    // values.
                    var boxes = dialog.Controls.OfType<TextBox>().ToArray();
                    field = dialog.Controls.OfType<Label>().First().Text;
                    boxes[0].Text = "1,2";
                    boxes[1].Text = "{BLANK}";
                    dialog.AcceptButton.PerformClick();
                });
                var value = ((System.Drawing.Design.UITypeEditor)show.GetEditor(typeof(System.Drawing.Design.UITypeEditor)))
                    .EditValue(new Context(condition, show), new PropertyEntry { PropertyName = "ShowValues" }, condition.ShowValues);
                Assert.Equal("PatientDetail.PERSON.GENDER_KEY", field);
                // The edited ShowValues is returned to the caller, while HideValues is written
                // straight onto the condition.
                Assert.Equal("1,2", value);
                Assert.Equal("{BLANK}", condition.HideValues);
            }
        }

        // The tabs editor of a container shows its tabs; a tab added there is written back into the container's tabs.
        [Fact]
        public void DwcTabsEditorAddsATabToTheContainer()
        {
            using (var container = new Tests.R2dw.UserRoles())
            {
                PropertyDescriptor tabs = TypeDescriptor.GetProperties(container.dwTabs1)["DWCTabs"];
                object shown = null;
                WhenShown<DWCTabsPopup>(popup =>
                {
                    var grid = popup.Controls.OfType<DataGridView>().Single();
                    // Cell [1, 0] is the window type of the container's first tab.
                    shown = grid[1, 0].Value;
                    // A row holds the tab's name, the window type and a flag; true is stored as Y.
                    grid.Rows.Add("Info", "DataWindow.dw.CoreUserInfo", true);
                    popup.AcceptButton.PerformClick();
                });
                ((System.Drawing.Design.UITypeEditor)tabs.GetEditor(typeof(System.Drawing.Design.UITypeEditor))).EditValue(new Context(container.dwTabs1, tabs), null, container.dwTabs1.DWCTabs);

                Assert.Equal("DataWindow.dw.CoreUserRoles", shown);
                // Each tab is stored as name, type and Y or N separated by \r and ended by \n; the
                // existing Roles tab keeps its N.
                Assert.Equal("Roles\rDataWindow.dw.CoreUserRoles\rN\nInfo\rDataWindow.dw.CoreUserInfo\rY\n", container.dwTabs1.DWCTabs);
            }
        }

        // The drop-downs of a tab and of the import buttons: the windows a tab can hold, the grids of the window the
        // button opens, the web method that fills it, and the worklist columns an import selects and sorts by.
        [Fact]
        public void TabAndImportDropDownsListTheWindowsGridsWebMethodAndWorklistColumns()
        {
            // The assembly holding the windows is registered under the name DataWindow.dll before
            // the window lists are read.
            CachableDWContainer.RegisterDLL(typeof(global::DataWindow.dw.CoreUserInfo).Assembly, "DataWindow.dll");
            using (var tabs = new DWTabs())
            using (var import = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.DWPopupWithGridWS { DataWindowName = "CoreUserRoles" })
            {
                string[] Listed(object instance, string property) => TypeDescriptor.GetProperties(instance)[property].Converter
                    .GetStandardValues(new Context(instance)).Cast<object>().Select(o => o.ToString()).ToArray();
                Assert.Contains("CoreSchedulerCalendarOnly", Listed(tabs, "Tab1Ctr"));
                // The grid list comes from the window named in DataWindowName, here CoreUserRoles,
                // with a blank entry first.
                Assert.Equal(new[] { "", "dgRESOURCE_ID" }, Listed(import, "DWSelectedGrid"));
                Assert.Equal(new[] { "", "GetModalityRadDose" }, Listed(import, "WebMethod"));
                var button = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.ImportDataButton();   // the patient-history worklist's columns, for the imported rows' select and sort
                // The select list offers <FreeForm> besides the columns, while the sort list below
                // does not.
                Assert.Equal(new[] { "", "<FreeForm>", "SPS_ID", "ORDER_KEY" }, Listed(button, "ColumnSelectString"));
                Assert.Equal(new[] { "", "SPS_ID", "ORDER_KEY" }, Listed(button, "SortString"));
                button.Dispose();
            }
        }

        /// <summary>The property grid's drop-down service: the user picks an item of the list it drops.</summary>
        private sealed class DropDownService : System.Windows.Forms.Design.IWindowsFormsEditorService, IServiceProvider
        {
            private readonly string mPick;
            public DropDownService(string pick) { mPick = pick; }
            public object Selected;
            /// <summary>
            /// Returns itself for any service type, so the editor finds this class as its editor
            /// service.
            /// </summary>
            public object GetService(Type serviceType) => this;
            public void DropDownControl(Control control)
            {
                // Runs synchronously: it records the item the editor had selected, which is the
                // current value, then selects the pick, which the editor reads after this returns.
                var list = (ListBox)control;
                Selected = list.SelectedItem;
                list.SelectedItem = mPick;
            }
            public void CloseDropDown() { }
            /// <summary>
            /// Dialogs get DialogResult.None unless a test sets OnDialog to act inside the shown
            /// dialog.
            /// </summary>
            public Func<Form, DialogResult> OnDialog = dialog => DialogResult.None;
            public DialogResult ShowDialog(Form dialog) => OnDialog(dialog);
        }

        // A shortcut button's key drops the menu shortcuts with its own key selected; "None" clears it.
        [Fact]
        public void ShortcutKeyDropDownShowsTheKeyAndTakesThePickedOne()
        {
            using (var button = new ButtonShortcutsProvider { ShortCutKey = "F5" })
            {
                PropertyDescriptor key = TypeDescriptor.GetProperties(button)["ShortCutKey"];
                var editor = (System.Drawing.Design.UITypeEditor)key.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
                var pickCtrlS = new DropDownService("CtrlS");
                Assert.Equal("CtrlS", editor.EditValue(new Context(button, key), pickCtrlS, button.ShortCutKey));
                // Selected being "F5" shows the list dropped with the button's current key
                // selected.
                Assert.Equal("F5", pickCtrlS.Selected);
                // Picking "None" is returned as an empty string, clearing the key.
                Assert.Equal("", editor.EditValue(new Context(button, key), new DropDownService("None"), "CtrlS"));
            }
        }

        // The tabs' designer leaves only the tab properties in the property grid.
        [Fact]
        public void TabsDesignerShowsOnlyTheTabProperties()
        {
            using (var tabs = new DWTabs())
            {
                var properties = new Hashtable();
                foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(tabs)) properties[p.Name] = p;
                ((System.ComponentModel.Design.IDesignerFilter)new MyControlDesigner()).PreFilterProperties(properties);
                Assert.True(((PropertyDescriptor)properties["Tab1Ctr"]).IsBrowsable);
                Assert.False(((PropertyDescriptor)properties["BackColor"]).IsBrowsable);
                Assert.False(((PropertyDescriptor)properties["TabIndex"]).IsBrowsable);
            }
        }

        // The grid's column styles collection: Add offers the five column kinds; outside a designer host a new column
        // is made directly, and each is listed by its header.
        [Fact]
        public void ColumnStylesEditorOffersTheColumnKindsAndNamesColumnsByHeader()
        {
            using (var form = new Form())
            {
                var grid = new DataGrid { Name = "dgStudies" };
                // The grid sits inside a panel of the hosted window, and the window hosts only
                // that panel.
                StrategyEngineTests.HostedWindow(form, new Panel { Controls = { grid } });
                var style = new DataGridTableStyle();
                var editor = new CustomColumnStylesCollectionEditor(typeof(GridColumnStylesCollection));
                // Looks up a non-public instance method of the editor by name and by the types of
                // the given arguments, then invokes it on the editor.
                object Call(string method, params object[] args) =>
                    typeof(CustomColumnStylesCollectionEditor).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(editor, args);
                Type[] kinds = null;
                object column = null;
                // The lookups run inside the dialog callback, while the collection form is open;
                // returning Cancel then ends the edit.
                var service = new DropDownService(null) { OnDialog = dialog =>
                {
                    kinds = (Type[])Call("CreateNewItemTypes");
                    column = Call("CreateInstance", typeof(DataGridBoolColumn));
                    return DialogResult.Cancel;
                } };
                using (var designer = new Container())
                {
                    // Siting the grid gives the editor a designer container for the edit below.
                    designer.Add(grid, grid.Name);
                    editor.EditValue(new Context(style, null, designer), service, style.GridColumnStyles);
                }
                Assert.Equal(5, kinds.Length);
                Assert.Contains(typeof(Velneto.RISr2.r2Common.DataGrid.DataGridLinkedControlColumn), kinds);
                Assert.IsType<DataGridBoolColumn>(column);
                // A column is named from its header: "Age" gives "dgcAge".
                Assert.Equal("dgcAge", Call("GetDisplayText", new DataGridTextBoxColumn { HeaderText = "Age" }));
            }
        }
    }
}
