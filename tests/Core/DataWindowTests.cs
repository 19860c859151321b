/*
 * Tests a data window that binds WinForms controls to the tables and fields of the ApplicationUser
 * data set through fieldInfoProvider. Designer-style window classes set up the mappings in their
 * constructors. Each test builds one of these windows, hosts it on the shared mForm, loads a data
 * set and checks control text, row values and states, validation errors or lookup results. Users
 * builds the two-person data set that most tests load, and Show loads it and takes a snapshot that
 * dirtiness is later measured against. Tests that edit a lookup in the RISDataStore singleton
 * reset the store in a finally block, because the instance is shared across tests.
 */
namespace Tests.Core
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using Velneto.RISr2.Datastore;
    using Velneto.RISr2.Datastore.WebReference;
    using Velneto.RISr2.DataWindow.DataWindowBase;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MultiselectionPicker;
    using Velneto.RISr2.DataWindow.DataWindowBase.DefaultValues;
    using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
    using Velneto.RISr2.r2Common.Controls;
    using Velneto.RISr2.r2Common.Utils;
    using Xunit;

    /// <summary>A window as a designer makes one: controls mapped through the providers.</summary>
    public class UserWindow : DataWindow
    {
        /// <summary>
        /// These fields are public so tests can type into them and read them back. Each Name must
        /// match the text inside a {c:...} placeholder, so "{c:txtKey}" reads the control named
        /// txtKey.
        /// </summary>
        public TextBox txtKey = new TextBox { Name = "txtKey" };
        public TextBox txtFirstName = new TextBox { Name = "txtFirstName" };
        public TextBox txtStreet = new TextBox { Name = "txtStreet" };
        public Combobox cbxGender = new Combobox { Name = "cbxGender" };
        public DataGridTable dgAddress = new DataGridTable { Name = "dgAddress" };
        public TextBox txtRowStreet = new TextBox { Name = "txtRowStreet" };

        /// <summary>
        /// txtKey is the only unfiltered PERSON_KEY control. The PERSON and ADDRESS controls filter
        /// on PERSON_KEY equal to txtKey's current text, so they follow whichever user txtKey
        /// shows.
        /// </summary>
        public UserWindow()
        {
            Name = "UserWindow";
            Size = new System.Drawing.Size(800, 600);
            foreach (Control c in new Control[] { txtKey, txtFirstName, txtStreet, cbxGender, dgAddress, txtRowStreet })
                Controls.Add(c);
            // With the single APPLICATION_USER row from Users, txtKey shows that row's PERSON_KEY,
            // for example "101" for Users(101).
            Map(txtKey, "APPLICATION_USER", "PERSON_KEY");
            Map(txtFirstName, "PERSON", "FIRST_NAME");
            // The filter keeps the PERSON row whose PERSON_KEY equals txtKey's text. With txtKey
            // at 100 that is the row for person 100, and the box shows its FIRST_NAME.
            fieldInfoProvider.SetFilterField(txtFirstName, "PERSON_KEY");
            fieldInfoProvider.SetFilterValue(txtFirstName, "{c:txtKey}");
            Map(txtStreet, "ADDRESS", "STREET_ADDRESS");
            fieldInfoProvider.SetFilterField(txtStreet, "PERSON_KEY");
            fieldInfoProvider.SetFilterValue(txtStreet, "{c:txtKey}");
            // The combo stores GENDER_KEY but shows the DESCRIPTION of the matching row in the
            // Gender lookup's GENDER table. The lookup test expects key 2 to show "Female".
            Map(cbxGender, "PERSON", "GENDER_KEY");
            fieldInfoProvider.SetFilterField(cbxGender, "PERSON_KEY");
            fieldInfoProvider.SetFilterValue(cbxGender, "{c:txtKey}");
            fieldInfoProvider.SetLookupDataSet(cbxGender, "Gender");
            fieldInfoProvider.SetLookupDataTable(cbxGender, "GENDER");
            fieldInfoProvider.SetLookupID(cbxGender, "GENDER_KEY");
            fieldInfoProvider.SetLookupDesc(cbxGender, "DESCRIPTION");
            // An empty field binds the grid to the whole ADDRESS table rather than to one field.
            // The grid test reads it back as a DataView.
            Map(dgAddress, "ADDRESS", "");
            // The style's MappingName equals the table name, which is how the WinForms DataGrid
            // matches a table style to its source; the street column only shows because of that
            // match.
            DataGridTableStyle style = new DataGridTableStyle { MappingName = "ADDRESS" };
            style.GridColumnStyles.Add(new DataGridTextBoxColumn { MappingName = "STREET_ADDRESS", HeaderText = "Street" });
            dgAddress.TableStyles.Add(style);
            // This box takes no filter. Being linked to dgAddress, it shows STREET_ADDRESS of the
            // grid's current row.
            Map(txtRowStreet, "ADDRESS", "STREET_ADDRESS");
            fieldInfoProvider.SetLinkedToDataGridRow(txtRowStreet, "dgAddress");
        }

        /// <summary>
        /// Every control mapped here belongs to the ApplicationUser data set; only the table and
        /// field vary.
        /// </summary>
        private void Map(Control c, string table, string field)
        {
            fieldInfoProvider.SetDataSet(c, "ApplicationUser");
            fieldInfoProvider.SetDataTable(c, table);
            fieldInfoProvider.SetField(c, field);
        }
    }

    /// <summary>The user window with a lookup column in its address grid, as a designer declares one.</summary>
    public class UserAddressWindow : UserWindow
    {
        /// <summary>
        /// A lookup column inside the address grid. The column test expects ADDRESS_USAGE_KEY 1 to
        /// show "Home" and the pick "Work" to store 2.
        /// </summary>
        public Velneto.RISr2.r2Common.DataGrid.DataGridComboBoxColumn colUsage = new Velneto.RISr2.r2Common.DataGrid.DataGridComboBoxColumn { MappingName = "ADDRESS_USAGE_KEY", HeaderText = "Usage" };

        public UserAddressWindow()
        {
            // TableStyles[0] is the ADDRESS style that the base constructor already added, so this
            // must come after it; C# runs the base constructor first.
            dgAddress.TableStyles[0].GridColumnStyles.Add(colUsage);
            fieldInfoProvider.Set_LookupDataSet(colUsage, "AddressUsage");
            fieldInfoProvider.Set_LookupDataTable(colUsage, "ADDRESS_USAGE");
            fieldInfoProvider.SetLookupID(colUsage, "ADDRESS_USAGE_KEY");
            fieldInfoProvider.SetLookupDesc(colUsage, "DESCRIPTION");
        }
    }

    /// <summary>The shown user's roles in a grid whose role column is picked through a search panel.</summary>
    public class UserRolesSearchWindow : DataWindow
    {
        /// <summary>
        /// The grid and the search box share the RESOURCE_ID table of ApplicationUser. The box
        /// follows the grid's current row, and the grid's role column is edited through a search
        /// box.
        /// </summary>
        public DataGridTable dgRoles = new DataGridTable { Name = "dgRoles", Size = new System.Drawing.Size(400, 200) };
        /// <summary>
        /// SearchPanel names where the column's role text comes from. The browser-column test
        /// expects key 1 to show "Radiologist" and an exact "Technologist" to store 2.
        /// </summary>
        public DataGridBrowserColumn colRole = new DataGridBrowserColumn { MappingName = "RESOURCE_ROLE_KEY", HeaderText = "Role", Width = 150, SearchPanel = "ResourceRoleSearch" };
        /// <summary>The current row's role, picked from the lookup by its description.</summary>
        public TextBoxSearch txtRole = new TextBoxSearch { Name = "txtRole", DataSetName = "ResourceRole", TypeAheadFields = "DESCRIPTION", Location = new System.Drawing.Point(0, 210) };

        public UserRolesSearchWindow()
        {
            Name = "UserRolesSearchWindow";
            Size = new System.Drawing.Size(600, 400);
            Controls.Add(dgRoles);
            Controls.Add(txtRole);
            // txtRole edits RESOURCE_ROLE_KEY of whichever RESOURCE_ID row is current in dgRoles,
            // showing the role description through its ResourceRole search set.
            fieldInfoProvider.SetDataSet(txtRole, "ApplicationUser");
            fieldInfoProvider.SetDataTable(txtRole, "RESOURCE_ID");
            fieldInfoProvider.SetField(txtRole, "RESOURCE_ROLE_KEY");
            fieldInfoProvider.SetLinkedToDataGridRow(txtRole, "dgRoles");
            fieldInfoProvider.SetDataSet(dgRoles, "ApplicationUser");
            fieldInfoProvider.SetDataTable(dgRoles, "RESOURCE_ID");
            // As with dgAddress, an empty field binds the grid to the whole table.
            fieldInfoProvider.SetField(dgRoles, "");
            DataGridTableStyle style = new DataGridTableStyle { MappingName = "RESOURCE_ID" };
            style.GridColumnStyles.Add(colRole);
            dgRoles.TableStyles.Add(style);
        }
    }

    /// <summary>
    /// The tests share the mForm host supplied by FormTest. Each test adds its own window to it, so
    /// no window state carries from one test to the next.
    /// </summary>
    public class DataWindowTests : FormTest
    {
        /// <summary>Two users: 100 (Alice, one address) and 101 (Bob, none); the window shows the user in txtKey.</summary>
        private static ApplicationUser Users(decimal shownUser)
        {
            // shownUser becomes the PERSON_KEY of the only APPLICATION_USER row, so txtKey and
            // every {c:txtKey} filter resolve to it. Person 100 has GENDER_KEY 2 and one address;
            // person 101 has GENDER_KEY 1 and no address.
            ApplicationUser ds = new ApplicationUser();
            ds.Tables["APPLICATION_USER"].Rows.Add(Row(ds, "APPLICATION_USER", "USERID", "u" + shownUser, "PERSON_KEY", shownUser));
            ds.Tables["PERSON"].Rows.Add(Row(ds, "PERSON", "PERSON_KEY", 100m, "FIRST_NAME", "Alice", "GENDER_KEY", 2m));
            ds.Tables["PERSON"].Rows.Add(Row(ds, "PERSON", "PERSON_KEY", 101m, "FIRST_NAME", "Bob", "GENDER_KEY", 1m));
            ds.Tables["ADDRESS"].Rows.Add(Row(ds, "ADDRESS", "ADDRESS_KEY", 1m, "PERSON_KEY", 100m, "STREET_ADDRESS", "1 Hospital Road"));
            // With nulls refused, a DataTable throws when a row without ADDRESS_KEY is added. The
            // new-row test relies on this, because the window must supply a key, which that test
            // expects to be negative.
            ds.Tables["ADDRESS"].Columns["ADDRESS_KEY"].AllowDBNull = false;
            // Accepting the changes leaves every seeded row Unchanged. Tests can then see Modified
            // or Added states that come only from the window's writes.
            ds.AcceptChanges();
            return ds;
        }

        /// <summary>
        /// The values alternate column name and value, so an even count is required and an odd
        /// count indexes past the end. Row("PERSON", "PERSON_KEY", 100m, "FIRST_NAME", x) sets two
        /// columns. The row is returned detached, and the caller adds it.
        /// </summary>
        private static DataRow Row(DataSet ds, string table, params object[] values)
        {
            DataRow r = ds.Tables[table].NewRow();
            for (int i = 0; i < values.Length; i += 2)
                r[(string)values[i]] = values[i + 1];
            return r;
        }

        private static DataRow Person(DataSet ds, decimal key)
        {
            // The decimal key is formatted into the filter text, for example "PERSON_KEY = 100".
            // Indexing [0] throws when no person has that key.
            return ds.Tables["PERSON"].Select("PERSON_KEY = " + key)[0];
        }

        private UserWindow Show(ApplicationUser ds)
        {
            return Show(new UserWindow(), ds);
        }

        private UserWindow Show(UserWindow dw, ApplicationUser ds)
        {
            // The window is placed on a shown form before LoadData runs.
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { ds });
            // The snapshot is taken after loading, so dirtiness is measured against the loaded
            // values. Tests that call LoadData themselves skip this snapshot.
            dw.saveInitialStateOfControls();
            return dw;
        }

        [Fact]
        public void LoadShowsTheFilteredRowOfEachMappedControl()
        {
            // Person 101 has no ADDRESS row, so the filtered street box loads empty rather than
            // showing another person's street.
            UserWindow dw = Show(Users(101));
            Assert.Equal("101", dw.txtKey.Text);
            Assert.Equal("Bob", dw.txtFirstName.Text);
            Assert.Equal("", dw.txtStreet.Text);
        }

        [Fact]
        public void FilterValueTakesTheCurrentValueOfTheControlItNames()
        {
            UserWindow dw = Show(Users(100));
            Assert.Equal("100", dw.ResolveFilterValue("{c:txtKey}"));
            Assert.Equal("Alice", dw.txtFirstName.Text);
            // Changing txtKey alone does not reload the dependent controls. LoadControl re-runs
            // txtFirstName's filter with the new key 101.
            dw.txtKey.Text = "101";
            dw.LoadControl(dw.txtFirstName);
            Assert.Equal("Bob", dw.txtFirstName.Text);
            // at a grid row, a control linked to the grid's row gives that row's field
            Assert.Equal("1 Hospital Road/101", dw.ResolveFilterValueAtRow("{c:txtRowStreet}/{c:txtKey}", 0));
        }

        [Fact]
        public void AnEditGoesIntoTheDataRowAndRaisesChangesMade()
        {
            ApplicationUser ds = Users(100);
            UserWindow dw = Show(ds);
            int changes = 0;
            dw.ChangesMade += (s, e) => changes++;
            dw.txtFirstName.Text = "Alicia";
            // Calling the lost-focus handler directly commits the typed text into the PERSON row
            // without a real focus change. The row turns Modified because Users accepted its
            // changes.
            dw.ctr_LostFocus(dw.txtFirstName, EventArgs.Empty);
            Assert.Equal("Alicia", Person(ds, 100)["FIRST_NAME"]);
            Assert.Equal(DataRowState.Modified, Person(ds, 100).RowState);
            Assert.True(changes > 0);
        }

        [Fact]
        public void AValueWithoutARowAddsANewRowUnderANegativeKey()
        {
            ApplicationUser ds = Users(101);
            UserWindow dw = Show(ds);
            // Person 101 has no address. Writing the street adds an ADDRESS row that takes
            // PERSON_KEY 101 from the filter and a negative ADDRESS_KEY, which satisfies the
            // non-null rule that Users set.
            dw.txtStreet.Text = "2 Main Street";
            dw.ctr_LostFocus(dw.txtStreet, EventArgs.Empty);
            DataRow added = ds.Tables["ADDRESS"].Select("PERSON_KEY = 101").Single();
            Assert.Equal("2 Main Street", added["STREET_ADDRESS"]);
            Assert.True((decimal)added["ADDRESS_KEY"] < 0);
            Assert.Equal(DataRowState.Added, added.RowState);
        }

        [Fact]
        public void AnEditIsDirtyUntilItIsUndone()
        {
            UserWindow dw = Show(Users(100));
            // Dirtiness compares the text with the snapshot Show took, so typing the loaded value
            // back makes the field clean again.
            dw.txtFirstName.Text = "Alicia";
            Assert.True(dw.GetDirtinessStatus(new[] { "txtFirstName" })["txtFirstName"]);
            dw.txtFirstName.Text = "Alice";
            Assert.False(dw.GetDirtinessStatus(new[] { "txtFirstName" })["txtFirstName"]);
        }

        [Fact]
        public void ARequiredFieldLeftEmptyFailsValidation()
        {
            // FIRST_NAME is cleared and accepted, so the required box loads empty. The requirement
            // is set before LoadData so that the load sees it.
            ApplicationUser ds = Users(100);
            Person(ds, 100)["FIRST_NAME"] = DBNull.Value;
            ds.AcceptChanges();
            UserWindow dw = new UserWindow();
            dw.validationiProvider1.SetIsRequired(dw.txtFirstName, true);
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { ds });
            Assert.False(dw.DoValidation());
            // Concatenating both providers' messages lets the check pass whichever provider
            // reports the missing value.
            Assert.NotEqual("", dw.requiredProvider.GetError(dw.txtFirstName) + dw.errProvider.GetError(dw.txtFirstName));
            Assert.Equal(StyleManager.RequiredBackColor, dw.txtFirstName.BackColor);
            dw.txtFirstName.Text = "Alice";
            Assert.True(dw.DoValidation());
            // Attaching a handler to AfterDoValidation takes a different path through
            // DoValidation, and a valid window must still pass on it.
            dw.AfterDoValidation += (sender, e) => { };     // a window outside a tab page
            Assert.True(dw.DoValidation());
        }

        [Fact]
        public void PatternAndCompareRulesFailTheirFieldWithTheirTextAndAnAlertRuleMarksItsField()
        {
            UserWindow dw = new UserWindow();
            // The pattern demands leading digits and a space, so "Hospital Road" fails and a
            // numbered street passes.
            dw.validationiProvider1.SetValidationRegEx(dw.txtStreet, "^[0-9]+ .+$");
            dw.validationiProvider1.SetValidationErrorText(dw.txtStreet, "Start with the house number");
            // editor lines: comparator, option, other value, message
            dw.validationiProvider1.SetValidationEditor(dw.txtFirstName, "==\n\n{c:txtStreet}\nThe name is the street");
            // An alert rule only marks its field. With txtKey at 100 the alert text is set, yet
            // DoValidation still returns true.
            dw.validationiProvider1.SetVisualAlertEditor(dw.txtKey, "==\n\n100\nThe administrator");
            Show(dw, Users(100));
            Assert.True(dw.DoValidation());
            Assert.Equal("The administrator", dw.alertProvider.GetError(dw.txtKey));

            dw.txtStreet.Text = "Hospital Road";
            Assert.False(dw.DoValidation());
            Assert.Equal("Start with the house number", dw.errProvider.GetError(dw.txtStreet));
            dw.txtStreet.Text = "1 Hospital Road";
            // The compare rule's other value is {c:txtStreet}, so the rule fails once the name
            // equals the street text.
            dw.txtFirstName.Text = "1 Hospital Road";
            Assert.False(dw.DoValidation());
            Assert.Equal("The name is the street", dw.errProvider.GetError(dw.txtFirstName));
        }

        [Fact]
        public void ControlsOfAReadOnlyDataSetCannotBeEdited()
        {
            UserWindow dw = Show(Users(100));
            // Read-only status is chosen by data set name. Every control mapped to ApplicationUser
            // becomes read-only, including the name box.
            dw.SetReadonly(new List<string> { "ApplicationUser" });
            Assert.True(dw.txtFirstName.ReadOnly);
        }

        [Fact]
        public void TheGridShowsTheRowsOfItsTableAndItsRowControlsTheCurrentRow()
        {
            UserWindow dw = Show(Users(100));
            // The grid gets a DataView over ADDRESS. Users holds exactly one address row, so the
            // view holds one row and the linked box shows its street.
            DataView view = Assert.IsType<DataView>(dw.dgAddress.DataSource);
            Assert.Single(view);
            Assert.Equal("1 Hospital Road", view[0]["STREET_ADDRESS"]);
            Assert.Equal("1 Hospital Road", dw.txtRowStreet.Text);
        }

        [Fact]
        public void ALookupComboShowsTheDescriptionOfTheStoredKeyAsTheDataStoreHasIt()
        {
            UserWindow dw = new UserWindow();
            // This combo has lookup settings but no data field, so it is only filled with lookup
            // items and shows no stored key.
            Combobox rooms = new Combobox { Name = "cbxRoom" };
            dw.Controls.Add(rooms);
            dw.fieldInfoProvider.SetLookupDataSet(rooms, "Modality");
            dw.fieldInfoProvider.SetLookupDataTable(rooms, "MODALITY");
            dw.fieldInfoProvider.SetLookupID(rooms, "MODALITY_KEY");
            dw.fieldInfoProvider.SetLookupDesc(rooms, "DESCRIPTION");
            Show(dw, Users(100));
            Assert.Equal("Female", dw.cbxGender.Text);
            // a modality combo names each room by its location: the organisation, then the room
            Assert.Contains("Radiology, CT Room 2", rooms.Items.Cast<object>().Select(rooms.GetItemText));

            // a change of the lookup in the data store shows on the next load of the combo
            DataSet genders = RISDataStore.getInstance().getLookupTable("Gender").Copy();
            // The change is made on a copy, and GetChanges sends only the modified gender row to
            // the store.
            genders.Tables["GENDER"].Select("GENDER_KEY = 2")[0]["DESCRIPTION"] = "Woman";
            System.Threading.Thread.Sleep(20);
            RISDataStore.getInstance().updateLookupTable(genders.GetChanges());
            try
            {
                // After the store update, the combo is reported out of date, and reloading it
                // shows the new description.
                Assert.True(dw.IsComboBoxOutOfDate(dw.cbxGender));
                dw.LoadControl(dw.cbxGender);
                Assert.Equal("Woman", dw.cbxGender.Text);
            }
            finally
            {
                // The store is reset in finally so a failed assertion does not leave the changed
                // description for later tests.
                ServiceWse.ResetStore();
                RISDataStore.getInstance().updateLookupTable(new Gender());
            }
        }

        [Fact]
        public void AFieldWithoutARowShowsItsDefaultValue()
        {
            UserWindow dw = new UserWindow();
            DefaultValuesDS rules = new DefaultValuesDS();
            DataRow rule = rules.Tables["DEFAULT_VALUE"].NewRow();
            rule["DEFAULT_VALUE_KEY"] = 0;
            // VALUE is an expression: two quoted strings joined by +, which evaluates to "Main
            // Street".
            rule["VALUE"] = "'Main ' + 'Street'";
            rules.Tables["DEFAULT_VALUE"].Rows.Add(rule);
            dw.fieldInfoProvider.SetDefaultValueDS(dw.txtStreet, rules.GetXml());
            mForm.Controls.Add(dw);
            // Person 101 has no ADDRESS row, so the street box has nothing to load and shows the
            // rule's value.
            dw.LoadData(new ArrayList { Users(101) });
            Assert.Equal("Main Street", dw.txtStreet.Text);
        }

        [Fact]
        public void ADefaultRuleTakesTheTextTypedInTheFieldsItNamesAsText()
        {
            UserWindow dw = new UserWindow();
            TextBox note = new TextBox { Name = "txtNote" };
            dw.Controls.Add(note);
            DefaultValuesDS rules = new DefaultValuesDS();
            DataRow rule = rules.Tables["DEFAULT_VALUE"].NewRow();
            rule["DEFAULT_VALUE_KEY"] = 0;
            // Each placeholder is replaced by the named control's text as a literal. A hyphenated
            // number is not subtracted and a backslashed path keeps its backslashes.
            rule["VALUE"] = "{c:txtNote} + {c:txtStreet}";
            rules.Tables["DEFAULT_VALUE"].Rows.Add(rule);
            dw.fieldInfoProvider.SetDefaultValueDS(dw.txtStreet, rules.GetXml());
            Show(dw, Users(101));
            note.Text = "555-1234";
            dw.txtStreet.Text = @"C:\temp";
            Assert.Equal(@"555-1234C:\temp", DefaultValueHelper.FindDefaultValue(dw, dw.txtStreet));
            note.Text = @"C:\temp";
            // An empty street box contributes nothing, so the result is just the note's text.
            dw.txtStreet.Text = "";
            Assert.Equal(@"C:\temp", DefaultValueHelper.FindDefaultValue(dw, dw.txtStreet));
        }

        [Fact]
        public void ADefaultRuleComparesNumbersByValue()
        {
            UserWindow dw = new UserWindow();
            DefaultValuesDS rules = new DefaultValuesDS();
            // Rule 0 applies when txtKey > 99, and rule 1, with an empty condition, is the
            // fallback. Loaded with user 101, "101" compared as a number exceeds 99 and gives
            // "Big". As text, "101" sorts before "99" and the fallback would win.
            foreach (var (key, lhs, op, rhs, value) in new[] { (0, "{c:txtKey}", ">", "99", "'Big'"), (1, "", "", "", "'Small'") })
            {
                DataRow rule = rules.Tables["DEFAULT_VALUE"].NewRow();
                rule["DEFAULT_VALUE_KEY"] = key;
                rule["LHS"] = lhs; rule["OPERATOR"] = op; rule["RHS"] = rhs; rule["VALUE"] = value;
                rules.Tables["DEFAULT_VALUE"].Rows.Add(rule);
            }
            dw.fieldInfoProvider.SetDefaultValueDS(dw.txtStreet, rules.GetXml());
            mForm.Controls.Add(dw);
            dw.LoadData(new ArrayList { Users(101) });
            Assert.Equal("Big", dw.txtStreet.Text);
        }

        [Fact]
        public void EnhancementHidesTheSpinButtonsOfANumberFieldSetToHideThem()
        {
            UserWindow dw = new UserWindow();
            NumericUpDown count = new NumericUpDown { Name = "nudCount" };
            dw.Controls.Add(count);
            dw.fieldInfoProvider.SetHideUpDown(count, true);
            mForm.Controls.Add(dw);
            // NumericUpDown keeps its spin buttons as Controls[0]. After enhancement and a layout
            // pass they are hidden.
            dw.ControlEnhancement();
            count.PerformLayout();
            Assert.False(count.Controls[0].Visible);
        }

        [Fact]
        public void TheCheckedItemsOfAMultiSelectListBecomeTheRowsOfItsTable()
        {
            UserWindow dw = new UserWindow();
            MultiSelectDropDown roles = new MultiSelectDropDown { Name = "msRoles" };
            dw.Controls.Add(roles);
            // The multi-select control maps to RESOURCE_ID rows filtered by PERSON_KEY. Each
            // checked role is one row holding its RESOURCE_ROLE_KEY, and the text shows the
            // checked descriptions.
            dw.fieldInfoProvider.SetDataSet(roles, "ApplicationUser");
            dw.fieldInfoProvider.SetDataTable(roles, "RESOURCE_ID");
            dw.fieldInfoProvider.SetField(roles, "RESOURCE_ROLE_KEY");
            dw.fieldInfoProvider.SetFilterField(roles, "PERSON_KEY");
            dw.fieldInfoProvider.SetFilterValue(roles, "{c:txtKey}");
            dw.fieldInfoProvider.SetLookupDataSet(roles, "ResourceRole");
            dw.fieldInfoProvider.SetLookupDataTable(roles, "RESOURCE_ROLE");
            dw.fieldInfoProvider.SetLookupID(roles, "RESOURCE_ROLE_KEY");
            dw.fieldInfoProvider.SetLookupDesc(roles, "DESCRIPTION");
            ApplicationUser ds = Users(100);
            // Person 100 starts with role key 1, so item 0 (shown as "Radiologist") is checked on
            // load.
            ds.Tables["RESOURCE_ID"].Rows.Add(Row(ds, "RESOURCE_ID", "PERSON_KEY", 100m, "RESOURCE_ROLE_KEY", 1m));
            ds.AcceptChanges();
            Show(dw, ds);
            Assert.Equal("Radiologist", roles.Text);

            // Technologist checked and Radiologist unchecked: the list closes and commits one row per checked item
            roles.SetItemChecked(0, false);
            roles.SetItemChecked(1, true);
            // Opening and then closing the private popup, read by reflection, triggers the commit
            // that a user's close would trigger.
            roles.DroppedDown = true;
            ((ToolStripDropDown)typeof(MultiSelectDropDown).GetField("mPopup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(roles)).Close();
            Assert.True(dw.GetDirtinessStatus(new[] { "msRoles" })["msRoles"]);
            DataRow[] rows = ds.Tables["RESOURCE_ID"].Select("PERSON_KEY = 100");
            Assert.Equal(new[] { 2m }, rows.Select(r => (decimal)r["RESOURCE_ROLE_KEY"]).ToArray());
            // The unchecked role's row is deleted, not removed, so exactly one RESOURCE_ID row is
            // in the Deleted state.
            Assert.Single(ds.Tables["RESOURCE_ID"].Select("", "", DataViewRowState.Deleted));
        }

        [Fact]
        public void ALookedUpValueIsServedFromTheRecentLookupCacheUntilItsLookupChanges()
        {
            UserWindow dw = new UserWindow();
            TextBox gender = new TextBox { Name = "txtGender" };
            dw.Controls.Add(gender);
            // The box maps straight to the Gender lookup with the fixed filter "2", so its load
            // goes through the recent lookup cache.
            dw.fieldInfoProvider.SetDataSet(gender, "Gender");
            dw.fieldInfoProvider.SetDataTable(gender, "GENDER");
            dw.fieldInfoProvider.SetField(gender, "DESCRIPTION");
            dw.fieldInfoProvider.SetFilterField(gender, "GENDER_KEY");
            dw.fieldInfoProvider.SetFilterValue(gender, "2");
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { Users(100) });
            Assert.Equal("Female", gender.Text);
            Assert.Equal("Female", RecentDataSetLookupCache.GetValue("Gender", "GENDER", "DESCRIPTION", "GENDER_KEY", "2", "", 0));

            DataSet genders = RISDataStore.getInstance().getLookupTable("Gender").Copy();
            genders.Tables["GENDER"].Select("GENDER_KEY = 2")[0]["DESCRIPTION"] = "Woman";
            System.Threading.Thread.Sleep(20);
            RISDataStore.getInstance().updateLookupTable(genders.GetChanges());
            try
            {
                // Once the lookup has changed in the store, the cache answers Skip.Value instead
                // of its old description, and the next load reads the new one.
                Assert.Equal(Skip.Value, RecentDataSetLookupCache.GetValue("Gender", "GENDER", "DESCRIPTION", "GENDER_KEY", "2", "", 0));
                dw.LoadControl(gender);
                Assert.Equal("Woman", gender.Text);
            }
            finally
            {
                ServiceWse.ResetStore();
                RISDataStore.getInstance().updateLookupTable(new Gender());
            }
        }

        [Fact]
        public void TheLookupRowsOfAComboAreInsertedModifiedAndRemovedFromItsMenu()
        {
            UserWindow dw = Show(Users(100));
            Assert.Equal("Female", dw.cbxGender.Text);
            // The context menu only exists after this paint, so reading its items earlier would
            // find none.
            dw.cbxGender.Refresh(); // the first paint builds the menu
            ToolStripItem[] menu = dw.cbxGender.ContextMenuStrip.Items.Cast<ToolStripItem>().ToArray();
            Assert.Equal(new[] { "Modify       <Ctrl>+M", "Insert New <Ctrl>+I", "Remove" }, menu.Take(3).Select(i => i.Text).ToArray());
            try
            {
                // Insert: the new row goes to the data store and becomes the person's gender
                Answer(new[] { "O", "Other" }, () => menu[1].PerformClick());
                DataRow added = RISDataStore.getInstance().getLookupTable("Gender").Tables["GENDER"].Select("DESCRIPTION = 'Other'").Single();
                Assert.Equal("Other", dw.cbxGender.Text);
                // mHashDataSets is keyed "APPLICATIONUSER" as the window holds it, and its value
                // is the same data set that Users built.
                Assert.Equal(added["GENDER_KEY"], Person((DataSet)dw.mHashDataSets["APPLICATIONUSER"], 100)["GENDER_KEY"]);

                // Modify, then remove the selected row
                Answer(new[] { null, "Diverse" }, () => menu[0].PerformClick());
                Assert.Equal("Diverse", dw.cbxGender.Text);
                // MessageBoxes answers the removal's confirmation with "Yes", so the row is
                // deleted from the store and the combo is left empty.
                using (new MessageBoxes(null, "Yes"))
                    menu[2].PerformClick();
                Assert.Empty(RISDataStore.getInstance().getLookupTable("Gender").Tables["GENDER"].Select("DESCRIPTION = 'Diverse'"));
                Assert.Equal("", dw.cbxGender.Text);
            }
            finally
            {
                ServiceWse.ResetStore();
                RISDataStore.getInstance().updateLookupTable(new Gender());
            }
        }

        /// <summary>Runs the action while a timer types the texts (null: kept) into the boxes of the row dialog it opens and presses OK.</summary>
        private static void Answer(string[] texts, Action action)
        {
            // This Timer is the WinForms one, so its ticks run on the UI thread inside the modal
            // dialog's message loop. That is how it reaches the dialog while action() is blocked
            // showing it.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    // The dialog may not be open yet; the timer keeps ticking every 100 ms until a
                    // modal form appears.
                    if (dlg == null)
                        return;
                    // Stopping before filling the dialog keeps a later tick from answering a
                    // second dialog.
                    timer.Stop();
                    // The boxes are taken in Controls order, so texts[i] goes to the i-th TextBox,
                    // and a null leaves that box as it is.
                    TextBox[] boxes = dlg.Controls.OfType<TextBox>().ToArray();
                    for (int i = 0; i < texts.Length; i++)
                        if (texts[i] != null)
                            boxes[i].Text = texts[i];
                    ((Button)dlg.AcceptButton).PerformClick();
                };
                timer.Start();
                action();
            }
        }

        [Fact]
        public void ADatePlaceholderIsSwappedForTheDatePickerThatShowsAndSavesTheDate()
        {
            UserWindow dw = new UserWindow();
            Velneto.RISr2.r2Common.Controls.DateTimeSlicker birth = new Velneto.RISr2.r2Common.Controls.DateTimeSlicker { Name = "dtBirth", Location = new System.Drawing.Point(10, 200) };
            dw.Controls.Add(birth);
            dw.fieldInfoProvider.SetDataSet(birth, "ApplicationUser");
            dw.fieldInfoProvider.SetDataTable(birth, "PERSON");
            dw.fieldInfoProvider.SetField(birth, "BIRTH_DATE");
            dw.fieldInfoProvider.SetFilterField(birth, "PERSON_KEY");
            dw.fieldInfoProvider.SetFilterValue(birth, "{c:txtKey}");
            dw.validationiProvider1.SetValidationEditor(birth, "\n\n\n\n\n{today_end}");   // line 5: the latest date allowed
            ApplicationUser ds = Users(100);
            Person(ds, 100)["BIRTH_DATE"] = new DateTime(1980, 5, 17);
            ds.AcceptChanges();
            UserWindow shown = Show(dw, ds);

            // After loading, the name "dtBirth" finds a date picker in place of the placeholder,
            // bound to BIRTH_DATE of person 100.
            VelnetoDateTimePicker picker = Assert.IsType<VelnetoDateTimePicker>(ControlHelper.FindControlByName("dtBirth", shown));
            Assert.Equal(new DateTime(1980, 5, 17), ((DateTime)picker.Value).Date);
            picker.Value = new DateTime(1981, 6, 18);
            // As with text boxes, the lost-focus handler commits the picked date to the PERSON
            // row.
            shown.ctr_LostFocus(picker, EventArgs.Empty);
            Assert.Equal(new DateTime(1981, 6, 18), ((DateTime)Person(ds, 100)["BIRTH_DATE"]).Date);
            Assert.True(shown.DoValidation());
            // Two days after today passes the {today_end} limit, so validation fails and the
            // message appears on errProviderLeft.
            picker.Value = DateTime.Today.AddDays(2);
            Assert.False(shown.DoValidation());
            Assert.StartsWith("Value exceeds maximum date", shown.errProviderLeft.GetError(picker));
        }

        [Fact]
        public void ATreeNodeNamingAnEditedFieldTurnsBoldUntilTheEditIsUndone()
        {
            UserWindow dw = new UserWindow();
            MetadataTreeView tree = new MetadataTreeView { Name = "tvSections" };
            TreeNode name = tree.Nodes.Add("Name");
            name.Tag = "name";
            dw.Controls.Add(tree);
            // The node whose Tag is "name" lists txtFirstName as its dirty control, so the node's
            // font follows that box's dirtiness.
            dw.fieldInfoProvider.SetNodesMetadata(tree, "<Nodes><Node Identifier=\"name\"><IsDirtyControl>txtFirstName</IsDirtyControl></Node></Nodes>");
            UserWindow shown = Show(dw, Users(100));

            shown.txtFirstName.Text = "Alicia";
            Assert.True(name.NodeFont != null && name.NodeFont.Bold);
            shown.txtFirstName.Text = "Alice";
            Assert.False(name.NodeFont != null && name.NodeFont.Bold);
            // the selected node's delayed refresh runs while the window is still there
            for (int i = 0; i < 20; i++)
            {
                // 20 rounds of 50 ms pump messages for about one second, so the delayed refresh
                // runs before the test ends.
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }

        [Fact]
        public void AGroupIsReadOnlyWhileItsFieldHoldsOneOfItsReadOnlyValues()
        {
            UserWindow dw = new UserWindow();
            GroupBox account = new GroupBox { Name = "grpAccount", Location = new System.Drawing.Point(10, 300) };
            TextBox userId = new TextBox { Name = "txtUserId" };
            account.Controls.Add(userId);
            dw.Controls.Add(account);
            dw.fieldInfoProvider.SetDataSet(account, "ApplicationUser");
            dw.fieldInfoProvider.SetDataTable(account, "APPLICATION_USER");
            // The group itself maps to APPLICATION_USER.ENABLED; the value "N" makes its children
            // read-only.
            dw.fieldInfoProvider.SetField(account, "ENABLED");
            dw.fieldInfoProvider.SetReadOnlyGroupValues(account, "N");
            dw.fieldInfoProvider.SetDataSet(userId, "ApplicationUser");
            dw.fieldInfoProvider.SetDataTable(userId, "APPLICATION_USER");
            dw.fieldInfoProvider.SetField(userId, "USERID");
            ApplicationUser ds = Users(100);
            ds.Tables["APPLICATION_USER"].Rows[0]["ENABLED"] = "N";
            UserWindow shown = Show(dw, ds);
            Assert.True(userId.ReadOnly);
            // Only controls inside the group are affected; the name box outside it stays editable.
            Assert.False(shown.txtFirstName.ReadOnly);

            ds.Tables["APPLICATION_USER"].Rows[0]["ENABLED"] = "Y";
            // Reloading the group re-checks ENABLED, and with "Y" its children become editable
            // again.
            shown.LoadControl(account);
            Assert.False(userId.ReadOnly);
        }

        [Fact]
        public void ALookupColumnShowsTheDescriptionOfTheRowsKeyAndStoresTheKeyOfThePickedDescription()
        {
            ApplicationUser ds = Users(100);
            ds.Tables["ADDRESS"].Rows[0]["ADDRESS_USAGE_KEY"] = 1m;
            ds.AcceptChanges();
            UserAddressWindow dw = (UserAddressWindow)Show(new UserAddressWindow(), ds);
            // The grid indexer takes row then column, so the column's position in the style is
            // looked up rather than fixed.
            int usage = dw.dgAddress.TableStyles[0].GridColumnStyles.IndexOf(dw.colUsage);
            Assert.Equal("Home", dw.dgAddress[0, usage]);
            dw.dgAddress[0, usage] = "Work";
            Assert.Equal(2m, ds.Tables["ADDRESS"].Rows[0]["ADDRESS_USAGE_KEY"]);
        }

        [Fact]
        public void AForeignControlEditsTheGridCellItIsLaidOverAndGoesBackWhenLeft()
        {
            UserWindow dw = new UserWindow();
            Combobox usage = new Combobox { Name = "cbxUsage", Location = new System.Drawing.Point(10, 400) };
            dw.Controls.Add(usage);
            dw.fieldInfoProvider.SetDataSet(usage, "ApplicationUser");
            dw.fieldInfoProvider.SetDataTable(usage, "ADDRESS");
            dw.fieldInfoProvider.SetField(usage, "ADDRESS_USAGE_KEY");
            dw.fieldInfoProvider.SetLinkedToDataGridRow(usage, "dgAddress");
            dw.fieldInfoProvider.SetLookupDataSet(usage, "AddressUsage");
            dw.fieldInfoProvider.SetLookupDataTable(usage, "ADDRESS_USAGE");
            dw.fieldInfoProvider.SetLookupID(usage, "ADDRESS_USAGE_KEY");
            dw.fieldInfoProvider.SetLookupDesc(usage, "DESCRIPTION");
            // A foreign-control column edits its cell with the named combo, cbxUsage, which is
            // laid over the cell.
            DataGridForeignControlColumn column = new DataGridForeignControlColumn { MappingName = "ADDRESS_USAGE_KEY", HeaderText = "Usage", ForeignControlName = "cbxUsage" };
            dw.dgAddress.TableStyles[0].GridColumnStyles.Add(column);
            ApplicationUser ds = Users(100);
            ds.Tables["ADDRESS"].Rows[0]["ADDRESS_USAGE_KEY"] = 1m;
            ds.AcceptChanges();
            Show(dw, ds);

            dw.dgAddress.Focus();
            // Column 1 is the usage column, because the street column was added before it.
            dw.dgAddress.CurrentCell = new DataGridCell(0, 1);
            Assert.Same(dw.dgAddress, usage.Parent);
            Assert.Equal("Home", usage.Text);
            usage.Focus();
            usage.SelectedIndex = usage.FindStringExact("Work");
            // Setting SelectedIndex in code does not raise SelectionChangeCommitted in WinForms,
            // so the event is fired by hand to commit the pick.
            usage.FireSelectionChangeCommitted();
            // Moving focus out of the grid writes key 2 for "Work" to the row and returns the
            // combo to the window.
            dw.txtFirstName.Focus();
            Assert.Equal(2m, ds.Tables["ADDRESS"].Rows[0]["ADDRESS_USAGE_KEY"]);
            Assert.Same(dw, usage.Parent);
        }

        [Fact]
        public void ABrowserColumnShowsTheRolesTextFromItsSearchPanelAndStoresTheKeyOfTheTextTyped()
        {
            // The user detail comes from the store, and both the container and the window load the
            // same list, as a host would.
            ArrayList sets = new ArrayList { RISDataStore.getInstance().getUserDetailByUserID("admin", true) };
            DataTable roles = ((DataSet)sets[0]).Tables["RESOURCE_ID"];
            DWContainer dwc = new DWContainer { Size = new System.Drawing.Size(600, 400) };
            UserRolesSearchWindow dw = new UserRolesSearchWindow();
            dwc.Controls.Add(dw);
            mForm.Controls.Add(dwc);
            mForm.Show();
            dwc.LoadData(sets);
            dw.LoadData(sets);
            Assert.Equal("Radiologist", dw.dgRoles[0, 0]);

            dw.dgRoles.Focus();
            dw.dgRoles.CurrentCell = new DataGridCell(0, 0);
            // The grid hosts search boxes as cell editors; the single visible one is the editor
            // for the current cell.
            TextBoxSearch box = dw.dgRoles.Controls.OfType<TextBoxSearch>().Single(b => b.Visible);
            box.Text = "Technologist";
            Assert.Equal(2m, roles.Rows[0]["RESOURCE_ROLE_KEY"]);
            // "Tech" matches no description exactly, so the stored key becomes DBNull rather than
            // the partly matching role's key.
            box.Text = "Tech";
            Assert.Equal(DBNull.Value, roles.Rows[0]["RESOURCE_ROLE_KEY"]);
        }

        [Fact]
        public void AGridsDataForScriptsResolvesTheKeyOfALinkedSearchBoxThroughItsSearchSet()
        {
            ArrayList sets = new ArrayList { RISDataStore.getInstance().getUserDetailByUserID("admin", true) };
            UserRolesSearchWindow dw = new UserRolesSearchWindow();
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(sets);
            Assert.Equal("Radiologist", dw.txtRole.Text);

            // "{c:dgRoles.DATA}" gives the grid's rows as text. Each key column is paired with a
            // _RESOLVED column that holds the description found through txtRole's ResourceRole
            // search set.
            string data = ControlHelper.GetValueByControlString(dw, "{c:dgRoles.DATA}", false);
            Assert.Contains("\"RESOURCE_ROLE_KEY\":\"1\",\"RESOURCE_ROLE_KEY_RESOLVED\":\"Radiologist\"", data);
        }

        [Fact]
        public void AWindowListedInExtraShowConditionIsLeftToItsHostWhateverItsOwnCondition()
        {
            TabControl tabs = new TabControl { Name = "tabs" };
            TabPage user = new TabPage("User");
            tabs.TabPages.Add(user);
            // The row is added to the lookup as the store returns it, and it lists the window by
            // Name with ACTIVE "Y".
            DataSet extra = RISDataStore.getInstance().getLookupTable("ExtraShowCondition");
            DataRow listed = extra.Tables["EXTRA_SHOW_CONDITION"].NewRow();
            listed["DATA_WINDOW_NAME"] = "UserWindowShownByHost";
            listed["ACTIVE"] = "Y";
            extra.Tables["EXTRA_SHOW_CONDITION"].Rows.Add(listed);
            mForm.Controls.Add(tabs);
            // global:: is needed because inside Tests.Core the name DataWindow resolves to the
            // base class, not to the namespace.
            UserWindow dw = new global::DataWindow.dw.EnabledUser { Name = "UserWindowShownByHost" };
            user.Controls.Add(dw);
            mForm.Show();
            ApplicationUser ds = Users(100);
            // With ENABLED "N" the window's own show condition does not hold, yet the listed
            // window's tab page stays in place.
            ds.Tables["APPLICATION_USER"].Rows[0]["ENABLED"] = "N";
            dw.LoadData(new ArrayList { ds });
            Assert.True(tabs.TabPages.Contains(user));
        }

        [Fact]
        public void AShowConditionParksThePageOfItsWindowUntilItsValueBringsItBackToItsDesignedPlace()
        {
            // Records are split by \n and fields by \r. Each record gives a tab text, a window
            // type's full name and a third field. The two records name two distinct types.
            DWContainer dwc = Open(out global::DataWindow.dw.AnyUser _, "A\rDataWindow.dw.EnabledUser\rN\nB\rDataWindow.dw.EnabledUserToo\rN\n");
            TabControl tabs = dwc.dwTabs1.tabControl1;
            TabPage[] designed = tabs.TabPages.Cast<TabPage>().ToArray();
            ApplicationUser ds = Users(100);
            ds.Tables["APPLICATION_USER"].Rows[0]["ENABLED"] = "N";
            dwc.LoadData(new ArrayList { ds });
            // With ENABLED "N", only the first designed page remains.
            Assert.Equal(designed.Take(1), tabs.TabPages.Cast<TabPage>());

            ds.Tables["APPLICATION_USER"].Rows[0]["ENABLED"] = "Y";
            dwc.LoadData(new ArrayList { ds });
            // With ENABLED "Y", every page returns in its designed order, and the list of parked
            // pages kept in tabs.Tag is empty.
            Assert.Equal(designed, tabs.TabPages.Cast<TabPage>());
            Assert.Empty((List<TabPage>)tabs.Tag);
        }

        [Fact]
        public void ALinkedControlIsEnabledWithItsRowUnlessItsOwnGroupIsReadOnly()
        {
            UserWindow dw = new UserWindow();
            GroupBox locked = new GroupBox { Name = "grpLocked" };
            TextBox lockedStreet = new TextBox { Name = "txtLockedStreet" };
            locked.Controls.Add(lockedStreet);
            dw.Controls.Add(locked);
            dw.Controls.SetChildIndex(locked, 0); // linked before txtRowStreet
            // Marking the group as read-only must keep its linked child disabled even when the
            // grid row enables linked items.
            dw.fieldInfoProvider.SetReadOnlyGroupWraper(locked, true);
            dw.fieldInfoProvider.SetDataSet(lockedStreet, "ApplicationUser");
            dw.fieldInfoProvider.SetDataTable(lockedStreet, "ADDRESS");
            dw.fieldInfoProvider.SetField(lockedStreet, "STREET_ADDRESS");
            dw.fieldInfoProvider.SetLinkedToDataGridRow(lockedStreet, "dgAddress");
            Show(dw, Users(100));
            // Enabling the grid's linked items turns on txtRowStreet but leaves the box inside the
            // locked group disabled.
            dw.mLinkedDataTable.SetLinkedItemsEnabled(dw.dgAddress, "dgAddress", true);
            Assert.False(lockedStreet.Enabled);
            Assert.True(dw.txtRowStreet.Enabled);
        }

        [Fact]
        public void DisposeEventEmptiesTheCallersEvent()
        {
            EventHandler busy = (s, e) => { };
            busy += (s, e) => { };
            // The delegate is passed by ref, so clearing it empties the caller's variable itself,
            // not a copy.
            ControlHelper.DisposeEvent(ref busy);
            Assert.Null(busy);
        }

        private class FailOnceTextBox : TextBox
        {
            public bool Fail;
            /// <summary>
            /// The getter throws once and clears Fail first, so the first read fails and every
            /// later read returns the text.
            /// </summary>
            public override string Text { get { if (Fail) { Fail = false; throw new InvalidOperationException(); } return base.Text; } set { base.Text = value; } }
        }

        [Fact]
        public void ALinkedControlThatFailedToLoadIsLoadedOnTheNextRefresh()
        {
            UserWindow dw = new UserWindow();
            FailOnceTextBox street = new FailOnceTextBox { Name = "txtFailingStreet" };
            dw.Controls.Add(street);
            dw.fieldInfoProvider.SetDataSet(street, "ApplicationUser");
            dw.fieldInfoProvider.SetDataTable(street, "ADDRESS");
            dw.fieldInfoProvider.SetField(street, "STREET_ADDRESS");
            dw.fieldInfoProvider.SetLinkedToDataGridRow(street, "dgAddress");
            Show(dw, Users(100));
            street.Text = "typed";
            street.Fail = true;
            // The first refresh fails on the text read. The second must still load the row's
            // street over the typed text.
            Assert.ThrowsAny<Exception>(() => dw.mLinkedDataTable.Refresh(dw, street));
            dw.mLinkedDataTable.Refresh(dw, street);
            Assert.Equal("1 Hospital Road", street.Text);
        }
    }
}

namespace DataWindow.dw
{
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Conditional;

    /// <summary>The user window, shown only while the user is enabled.</summary>
    public class EnabledUser : Tests.Core.UserWindow
    {
        public EnabledUser()
        {
            // The window shows only while ENABLED is "Y" for the row whose PERSON_KEY equals
            // txtKey.
            ShowCondition enabled = new ShowCondition { Name = "scEnabled", ShowValues = "Y" };
            Controls.Add(enabled);
            fieldInfoProvider.SetDataSet(enabled, "ApplicationUser");
            fieldInfoProvider.SetDataTable(enabled, "APPLICATION_USER");
            fieldInfoProvider.SetField(enabled, "ENABLED");
            fieldInfoProvider.SetFilterField(enabled, "PERSON_KEY");
            fieldInfoProvider.SetFilterValue(enabled, "{c:txtKey}");
            Controls.Remove(cbxGender); // its lookup filter would load txtKey early
        }
    }

    /// <summary>
    /// A distinct type, so the second tab record in the container test names a window of its own.
    /// </summary>
    public class EnabledUserToo : EnabledUser { }

    /// <summary>
    /// A window with no show condition, used as the window type that Open hands back through its
    /// out parameter.
    /// </summary>
    public class AnyUser : Tests.Core.UserWindow { }
}
