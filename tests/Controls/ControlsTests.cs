/*
 * Exercises the data-window controls in windows built in code. These include the grid row buttons,
 * a popup that edits a copy of a row, value-setting and navigation buttons, a repeating view, a
 * mapped label, the date picker's typed shortcuts, the data set search and the guarantor and
 * insurer import dialogs. Most tests build ApplicationUser data with Users, host an
 * AddressButtonsWindow through Show, then click controls and assert row states and values. A popup
 * opened by a click is answered either from a WinForms timer started before the click or through
 * Dialogs.Answer. The classes at the end supply a key-typing helper and a role-add container with
 * one data window tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.PopupForms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Search;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.r2Common.Utils;
using Xunit;

namespace Tests.Controls
{
    // Inside the namespace, so that it wins over the DataWindow namespace of DataWindow.dll.
    using DataWindow = Velneto.RISr2.DataWindow.DataWindowBase.DataWindow;

    /// <summary>A window with an address grid of the shown user and its row buttons, as a designer places them.</summary>
    public class AddressButtonsWindow : DataWindow
    {
        /// <summary>
        /// Bound to APPLICATION_USER.PERSON_KEY; its value is the filter that the address grid and
        /// the person controls read through {c:txtKey}.
        /// </summary>
        public TextBox txtKey = new TextBox { Name = "txtKey" };
        public DataGridTable dgAddress = new DataGridTable { Name = "dgAddress" };
        public AddButton btnAdd = new AddButton { Name = "btnAdd", Text = "Add", LinkedDataGrid = "dgAddress" };
        /// <summary>
        /// Clone copies only the two listed columns into the new row.
        /// </summary>
        public CloneButton btnClone = new CloneButton { Name = "btnClone", Text = "Clone", LinkedDataGrid = "dgAddress", ColumnsToCopy = new[] { "STREET_ADDRESS", "CITY" } };
        public DeleteButton btnDelete = new DeleteButton { Name = "btnDelete", Text = "Remove", LinkedDataGrid = "dgAddress" };
        /// <summary>
        /// Moving up swaps values of ADDRESS_USAGE_KEY, the column named by SeqField, as the
        /// move-up test checks.
        /// </summary>
        public MoveUpButton btnUp = new MoveUpButton { Name = "btnUp", LinkedDataGrid = "dgAddress", SeqField = "ADDRESS_USAGE_KEY" };
        public VelnetoDateTimePicker dtBirth = new VelnetoDateTimePicker { Name = "dtBirth" };
        public TextBox txtFirstName = new TextBox { Name = "txtFirstName" };
        /// <summary>
        /// Writes its fixed value into the control named inside {c:...}, here txtFirstName.
        /// </summary>
        public SetControlValueButton btnSetName = new SetControlValueButton { Name = "btnSetName", A_ControlToSet = "{c:txtFirstName}", A_ValueForControl = "Alicia" };

        public AddressButtonsWindow()
        {
            Name = "AddressButtonsWindow";
            Size = new System.Drawing.Size(800, 600);
            dgAddress.TableStyles.Add(new DataGridTableStyle { MappingName = "ADDRESS" });
            // Every control is added before the mappings below, which refer to the controls by
            // instance.
            foreach (Control c in new Control[] { txtKey, dgAddress, btnAdd, btnClone, btnDelete, btnUp, dtBirth, txtFirstName, btnSetName })
                Controls.Add(c);
            Map(txtKey, "APPLICATION_USER", "PERSON_KEY");
            // The grid shows only the ADDRESS rows whose PERSON_KEY equals txtKey's value, so with
            // user 100 loaded it shows that user's two addresses.
            Map(dgAddress, "ADDRESS", "");
            fieldInfoProvider.SetFilterField(dgAddress, "PERSON_KEY");
            fieldInfoProvider.SetFilterValue(dgAddress, "{c:txtKey}");
            Map(dtBirth, "PERSON", "BIRTH_DATE");
            fieldInfoProvider.SetFilterField(dtBirth, "PERSON_KEY");
            fieldInfoProvider.SetFilterValue(dtBirth, "{c:txtKey}");
            // Shortcut keys are turned on so that typed text such as +2y is read as date
            // arithmetic.
            fieldInfoProvider.SetEnableShortcutKeys(dtBirth, true);
            Map(txtFirstName, "PERSON", "FIRST_NAME");
            fieldInfoProvider.SetFilterField(txtFirstName, "PERSON_KEY");
            fieldInfoProvider.SetFilterValue(txtFirstName, "{c:txtKey}");
        }

        /// <summary>
        /// Binds a control to a table and column of the ApplicationUser data set.
        /// </summary>
        private void Map(Control c, string table, string field)
        {
            fieldInfoProvider.SetDataSet(c, "ApplicationUser");
            fieldInfoProvider.SetDataTable(c, table);
            fieldInfoProvider.SetField(c, field);
        }
    }

    /// <summary>
    /// The same collection as ChangeStudyTests, so these tests never run in parallel with those.
    /// </summary>
    [Collection("UI state")]
    public class ControlsTests : FormTest
    {
        /// <summary>User 100 with two addresses (usage 1 and 2), user 101 with one.</summary>
        private static ApplicationUser Users()
        {
            // Rows are added before the primary key is set; the key then lets Rows.Find look
            // addresses up by ADDRESS_KEY.
            ApplicationUser ds = new ApplicationUser();
            ds.Tables["APPLICATION_USER"].Rows.Add(Row(ds, "APPLICATION_USER", "USERID", "u100", "PERSON_KEY", 100m));
            ds.Tables["PERSON"].Rows.Add(Row(ds, "PERSON", "PERSON_KEY", 100m, "FIRST_NAME", "Alice", "BIRTH_DATE", new DateTime(1980, 5, 20)));
            ds.Tables["ADDRESS"].Rows.Add(Row(ds, "ADDRESS", "ADDRESS_KEY", 1m, "PERSON_KEY", 100m, "ADDRESS_USAGE_KEY", 1m, "STREET_ADDRESS", "1 Hospital Road", "CITY", "Leeds"));
            ds.Tables["ADDRESS"].Rows.Add(Row(ds, "ADDRESS", "ADDRESS_KEY", 2m, "PERSON_KEY", 100m, "ADDRESS_USAGE_KEY", 2m, "STREET_ADDRESS", "2 Main Street", "CITY", "York"));
            // Address 3 belongs to user 101, so it must stay out of the grid and be left untouched
            // by its buttons.
            ds.Tables["ADDRESS"].Rows.Add(Row(ds, "ADDRESS", "ADDRESS_KEY", 3m, "PERSON_KEY", 101m, "ADDRESS_USAGE_KEY", 1m, "STREET_ADDRESS", "3 Other Lane"));
            DataTable address = ds.Tables["ADDRESS"];
            address.PrimaryKey = new[] { address.Columns["ADDRESS_KEY"] };
            // AcceptChanges makes every row Unchanged, so any Added, Deleted or Detached state
            // seen later comes from the buttons alone.
            ds.AcceptChanges();
            return ds;
        }

        /// <summary>
        /// Pairs of column name and value, as in ChangeStudyTests; an odd count throws on the
        /// missing value.
        /// </summary>
        private static DataRow Row(DataSet ds, string table, params object[] values)
        {
            DataRow r = ds.Tables[table].NewRow();
            for (int i = 0; i < values.Length; i += 2)
                r[(string)values[i]] = values[i + 1];
            return r;
        }

        /// <summary>
        /// Order matters: the window is hosted and shown, then loaded and laid out, and only then
        /// is each grid button placed on its grid.
        /// </summary>
        private AddressButtonsWindow Show(ApplicationUser ds)
        {
            AddressButtonsWindow dw = new AddressButtonsWindow();
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { ds });
            dw.PerformLayout();
            foreach (GridButtonBase b in new GridButtonBase[] { dw.btnAdd, dw.btnClone, dw.btnDelete, dw.btnUp })
                b.GridButtonBase_Layout(b, null);
            return dw;
        }

        /// <summary>
        /// The grid's CurrencyManager, taken from its BindingContext for its DataSource; Position
        /// is the current row and Count is the number of rows the filter lets through.
        /// </summary>
        private static CurrencyManager Cm(DataGrid grid)
        {
            return (CurrencyManager)grid.BindingContext[grid.DataSource];
        }

        private static DataRow Current(DataGrid grid)
        {
            // Current is a DataRowView of the grid's view; its Row is the table row that the
            // buttons act on.
            return ((DataRowView)Cm(grid).Current).Row;
        }

        [Fact]
        public void GridRowIsAddedClonedMovedUpAndDeleted()
        {
            ApplicationUser ds = Users();
            AddressButtonsWindow dw = Show(ds);
            DataTable address = ds.Tables["ADDRESS"];
            // Only user 100's two addresses pass the grid filter.
            Assert.Equal(2, Cm(dw.dgAddress).Count);

            // Add creates a row, fills PERSON_KEY from the filter value 100 and gives it a
            // negative ADDRESS_KEY.
            dw.btnAdd.PerformClick();
            DataRow added = Current(dw.dgAddress);
            Assert.Equal(DataRowState.Added, added.RowState);
            Assert.Equal(100m, added["PERSON_KEY"]);
            Assert.True((decimal)added["ADDRESS_KEY"] < 0);

            // Clone works on the current row, so the grid is first moved to address 2.
            Cm(dw.dgAddress).Position = IndexOf(dw.dgAddress, 2m);
            dw.btnClone.PerformClick();
            DataRow clone = Current(dw.dgAddress);
            Assert.Equal("2 Main Street", clone["STREET_ADDRESS"]);
            Assert.Equal("York", clone["CITY"]);
            // The clone gets its own key, different from the added row's key.
            Assert.NotEqual(added["ADDRESS_KEY"], clone["ADDRESS_KEY"]);

            // Deleting a row that was only ever added detaches it. Deleting address 1, loaded as
            // Unchanged, marks it Deleted instead, and address 3 keeps its state.
            dw.btnDelete.PerformClick();
            Assert.Equal(DataRowState.Detached, clone.RowState);
            Cm(dw.dgAddress).Position = IndexOf(dw.dgAddress, 1m);
            dw.btnDelete.PerformClick();
            // A Deleted row is found only by asking for DataViewRowState.Deleted; a plain Select
            // skips it.
            Assert.Single(address.Select("ADDRESS_KEY = 1", "", DataViewRowState.Deleted));
            Assert.Equal(DataRowState.Unchanged, address.Rows.Find(3m).RowState);
        }

        [Fact]
        public void MoveUpSwapsTheCurrentRowWithTheOneAboveIt()
        {
            ApplicationUser ds = Users();
            AddressButtonsWindow dw = Show(ds);
            // Address 2 sits below address 1; after the click its usage key must be the smaller of
            // the two, which starts as 1 against 2.
            Cm(dw.dgAddress).Position = IndexOf(dw.dgAddress, 2m);
            dw.btnUp.PerformClick();
            DataTable address = ds.Tables["ADDRESS"];
            Assert.True((decimal)address.Rows.Find(2m)["ADDRESS_USAGE_KEY"] < (decimal)address.Rows.Find(1m)["ADDRESS_USAGE_KEY"]);
        }

        /// <summary>
        /// Returns the position in the grid's view of the row with the given ADDRESS_KEY, or -1
        /// when no shown row has it; view order need not match table order.
        /// </summary>
        private static int IndexOf(DataGrid grid, decimal key)
        {
            DataView view = (DataView)Cm(grid).List;
            for (int i = 0; i < view.Count; i++)
                if ((decimal)view[i]["ADDRESS_KEY"] == key)
                    return i;
            return -1;
        }

        [Fact]
        public void PopupEditsACopyOfTheRowAndMergesItBack()
        {
            ApplicationUser ds = Users();
            AddressButtonsWindow dw = Show(ds);
            // Opens a CoreUserInfo data window on the grid's current address.
            DWPopupButton popup = new DWPopupButton { Name = "btnPopup", Text = "Edit", LinkedDataGrid = "dgAddress", DataWindowName = "CoreUserInfo", PopupTitle = "Address" };
            dw.Controls.Add(popup);
            popup.GridButtonBase_Layout(popup, null);
            Cm(dw.dgAddress).Position = IndexOf(dw.dgAddress, 2m);
            bool edited = false;
            using (Timer timer = new Timer { Interval = 100 })
            {
                // Unlike the other ticks, this one waits for any open DataWindowDialog, visible or
                // not.
                timer.Tick += (s, e) =>
                {
                    DataWindowDialog dialog = Application.OpenForms.OfType<DataWindowDialog>().FirstOrDefault();
                    if (dialog == null)
                        return;
                    timer.Stop();
                    // mData holds the dialog's data sets; the first one with an ADDRESS table
                    // holds the copy, and address 2 is changed there, not in ds.
                    DataRow copy = dialog.mData.Select(d => d.Tables["ADDRESS"]).First(t => t != null).Select("ADDRESS_KEY = 2")[0];
                    copy["CITY"] = "Hull";
                    edited = true;
                    // OK must merge the edited copy back into ds.
                    dialog.BtnOK.PerformClick();
                };
                timer.Start();
                popup.PerformClick();
            }
            Assert.True(edited);
            // Only address 2 takes the new city; address 1 keeps its own.
            Assert.Equal("Hull", ds.Tables["ADDRESS"].Rows.Find(2m)["CITY"]);
            Assert.Equal("Leeds", ds.Tables["ADDRESS"].Rows.Find(1m)["CITY"]);
        }

        [Fact]
        public void SetControlValueButtonWritesItsValueIntoTheRowAndRaisesClick()
        {
            ApplicationUser ds = Users();
            AddressButtonsWindow dw = Show(ds);
            // Loading fills the box from person 100's first name.
            Assert.Equal("Alice", dw.txtFirstName.Text);
            bool clicked = false;
            // Attached after loading, so the flag reports only the button's own click.
            dw.btnSetName.Click += (s, e) => clicked = true;
            dw.btnSetName.PerformClick();
            // The value must land in the person row, and the bound text box must show it.
            Assert.Equal("Alicia", ds.Tables["PERSON"].Select("PERSON_KEY = 100")[0]["FIRST_NAME"]);
            Assert.Equal("Alicia", dw.txtFirstName.Text);
            Assert.True(clicked);
        }

        [Fact]
        public void HybridRepeatingViewShowsEachGridRowAndKeysItsText()
        {
            ApplicationUser ds = Users();
            // Not hosted through Show, so the grid buttons are never laid out; only the repeating
            // view matters here.
            AddressButtonsWindow dw = new AddressButtonsWindow();
            TextBox txtRowStreet = new TextBox { Name = "txtRowStreet" };
            HybridRepeatingView view = new HybridRepeatingView { Name = "rvAddresses", LinkedDataGrid = "dgAddress", ViewLayout = "{c:txtRowStreet}, {CITY}", UniqueColumnName = "ADDRESS_KEY" };
            dw.Controls.Add(txtRowStreet);
            dw.Controls.Add(view);
            dw.fieldInfoProvider.SetDataSet(txtRowStreet, "ApplicationUser");
            dw.fieldInfoProvider.SetDataTable(txtRowStreet, "ADDRESS");
            dw.fieldInfoProvider.SetField(txtRowStreet, "STREET_ADDRESS");
            // txtRowStreet follows the current row of dgAddress, which lets the view fill
            // {c:txtRowStreet} row by row.
            dw.fieldInfoProvider.SetLinkedToDataGridRow(txtRowStreet, "dgAddress");
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { ds });
            // SetValue(null) rebuilds the text as one line per grid row, joined by NewLine;
            // {c:txtRowStreet} takes each row's street while {CITY} is left as written.
            view.SetValue(null);
            Assert.Equal(new[] { "1 Hospital Road, {CITY}", "2 Main Street, {CITY}" }, view.Text.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
            // KeyToRowString maps each row's UniqueColumnName value to its line, so ADDRESS_KEY 2
            // gives the second line.
            Assert.Equal("2 Main Street, {CITY}", view.KeyToRowString[2m]);
            // With no unique column set, the view still renders one line per row.
            view.UniqueColumnName = "";
            view.SetValue(null);
            Assert.Equal("1 Hospital Road, {CITY}", view.Text.Split(new[] { Environment.NewLine }, StringSplitOptions.None)[0]);
        }

        [Fact]
        public void DataMappedLabelShowsItsFormatFilledFromTheRow()
        {
            ApplicationUser ds = Users();
            AddressButtonsWindow dw = new AddressButtonsWindow();
            DataMappedLabel label = new DataMappedLabel { Name = "lblName" };
            dw.Controls.Add(label);
            dw.fieldInfoProvider.SetDataSet(label, "ApplicationUser");
            dw.fieldInfoProvider.SetDataTable(label, "PERSON");
            dw.fieldInfoProvider.SetField(label, "FIRST_NAME");
            dw.fieldInfoProvider.SetFilterField(label, "PERSON_KEY");
            dw.fieldInfoProvider.SetFilterValue(label, "{c:txtKey}");
            // The extra mapping feeds {1} of the display format, while {0} is the label's own
            // FIRST_NAME column.
            dw.fieldInfoProvider.SetMoreMappings(label, "AssigningAuthority.ASSIGNING_AUTHORITY.DISPLAY_NAME");
            dw.fieldInfoProvider.SetDisplayFormat(label, "Patient: {0}, {1}");
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { ds });
            Assert.Equal("Patient: Alice, HOSP", label.Text);
        }

        [Fact]
        public void DatePickerShortcutAddsYearsAndTakesDays()
        {
            AddressButtonsWindow dw = Show(Users());
            // The characters are fed through KeyPress one by one: +2y adds two years, -3d takes
            // off three days and a carriage return ends the entry, so day 10 becomes day 7 of the
            // same month two years later.
            dw.dtBirth.Value = new DateTime(2020, 1, 10);
            foreach (char c in "+2y-3d\r")
                dw.dtBirth.TypeKey(c);
            Assert.Equal(new DateTime(2022, 1, 7), ((DateTime)dw.dtBirth.Value).Date);

            int leaves = 0;   // tabbing out raises Leave each time, not only when the date is validated
            dw.dtBirth.Leave += (s, e) => leaves++;
            // Each pass moves focus into the picker and then out to the first-name box.
            for (int i = 0; i < 2; i++) { dw.dtBirth.Focus(); dw.txtFirstName.Focus(); }
            Assert.Equal(2, leaves);
        }

        [Fact]
        public void ADateFormulaInBracesGivesThatDate()
        {
            DateTime date = DateTime.MinValue;
            // GetDate returns true and writes the date given inside the braces, in year/month/day
            // order, through the ref argument; a null first argument is accepted.
            Assert.True(Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments.EnhanceDateTime.GetDate(null, "{2024/03/05}", ref date));
            Assert.Equal(new DateTime(2024, 3, 5), date);
        }

        [Fact]
        public void GoToControlMovesItsGridToTheNextRowAndFocusesItsControl()
        {
            AddressButtonsWindow dw = Show(Users());
            // LinkedDataGridName and GoToControlName refer to the grid and the target control by
            // their Name.
            GoToControlButton next = new GoToControlButton { Name = "btnNext", LinkedDataGridName = "dgAddress", GoToControlName = "txtFirstName" };
            dw.Controls.Add(next);
            Cm(dw.dgAddress).Position = 0;
            // From row 0 of two, one click moves to row 1; a second click on the last row leaves
            // it there and puts focus on txtFirstName.
            next.PerformClick();
            Assert.Equal(1, Cm(dw.dgAddress).Position);
            next.PerformClick();
            Assert.Equal(1, Cm(dw.dgAddress).Position);
            Assert.Same(dw.txtFirstName, dw.ActiveControl);
        }

        [Fact]
        public void SearchFindsTheRowsThatStartWithTheText()
        {
            DataSet ds = new DataSet("People");
            DataTable t = ds.Tables.Add("PERSON");
            t.Columns.Add("PERSON_KEY", typeof(decimal));
            t.Columns.Add("LAST_NAME", typeof(string));
            t.Columns.Add("ACTIVE", typeof(string));
            t.PrimaryKey = new[] { t.Columns[0] };
            t.Rows.Add(1m, "Smith", "Y");
            t.Rows.Add(2m, "Smythe", "Y");
            t.Rows.Add(3m, "Jones", "Y");
            IDataSetSearch search = BaseDataSetSearch.GetInstance(ds, t);
            // StartsWith with Sm keeps the two rows whose LAST_NAME begins with it; the keys are
            // sorted because the view's order is not part of the check.
            DataView found = search.DoAndSearchActive(new[] { new SearchFilter { ColumnName = "LAST_NAME", Operation = SearchFilter.OperationType.StartsWith, Value = "Sm" } });
            Assert.Equal(new[] { 1m, 2m }, found.Cast<DataRowView>().Select(r => (decimal)r["PERSON_KEY"]).OrderBy(k => k).ToArray());
        }

        [Fact]
        public void TheWholeListSearchTakesInactiveRowsOnlyWhenAskedFor()
        {
            DataSet ds = new DataSet("PeopleAll");
            DataTable t = ds.Tables.Add("PERSON");
            t.Columns.Add("PERSON_KEY", typeof(decimal));
            t.Columns.Add("LAST_NAME", typeof(string));
            t.Columns.Add("ACTIVE", typeof(string));
            t.PrimaryKey = new[] { t.Columns[0] };
            t.Rows.Add(1m, "Smith", "Y");
            t.Rows.Add(2m, "Jones", "N");
            t.Rows.Add(3m, "Brown", "Y");
            IDataSetSearch search = BaseDataSetSearch.GetInstance(ds, t);
            // A * over LAST_NAME matches every row. With the fifth argument true, the row whose
            // ACTIVE is N is left out, giving 2 of 3; with it false, all 3 come back.
            Assert.Equal(2, search.DoOrSearch(null, new[] { "LAST_NAME" }, "*", null, true, false).Length);
            Assert.Equal(3, search.DoOrSearch(null, new[] { "LAST_NAME" }, "*", null, false, false).Length);
        }

        [Fact]
        public void TheSearchPopupFindsTheRowsOfItsCriteriaAndTheOnePickedGoesIntoTheRow()
        {
            // The admin's user data plus an empty ResourceRole set; the search box is bound to
            // RESOURCE_ID.RESOURCE_ROLE_KEY and the code box to RESOURCE_ROLE.CODE of the second
            // set.
            ArrayList sets = new ArrayList { RISDataStore.getInstance().getUserDetailByUserID("admin", true), new ResourceRole() };
            DWContainer dwc = new DWContainer { Size = new System.Drawing.Size(600, 400) };
            DataWindow dw = new DataWindow { Name = "RoleWindow" };
            TextBoxSearch box = new TextBoxSearch { Name = "txtRole", SearchPanel = "ResourceRoleSearch", DataWindowContainerForAddition = "RoleAdd.dwc" };
            dw.Controls.Add(box);
            dw.fieldInfoProvider.SetDataSet(box, "ApplicationUser");
            dw.fieldInfoProvider.SetDataTable(box, "RESOURCE_ID");
            dw.fieldInfoProvider.SetField(box, "RESOURCE_ROLE_KEY");
            TextBox code = new TextBox { Name = "txtRoleCode" };
            dw.Controls.Add(code);
            dw.fieldInfoProvider.SetDataSet(code, "ResourceRole");
            dw.fieldInfoProvider.SetDataTable(code, "RESOURCE_ROLE");
            dw.fieldInfoProvider.SetField(code, "CODE");
            // txtRoleCode follows the row chosen through txtRole, so picking a role also shows its
            // code.
            dw.fieldInfoProvider.SetLinkedToDataGridRow(code, "txtRole");
            dwc.Controls.Add(dw);
            mForm.Controls.Add(dwc);
            mForm.Show();
            // The container and the window are both loaded with the same list; the box then shows
            // the admin's current role.
            dwc.LoadData(sets);
            dw.LoadData(sets);
            Assert.Equal("Radiologist", box.Text);

            // ShowSearch returns the popup itself; the finally below disposes its form whatever
            // the asserts do.
            oth1 popup = box.ShowSearch();
            try
            {
                // valCtrpnl2 is a criteria box found by name anywhere in the popup; searching with
                // Tech leaves exactly one row in grdResults.
                popup.Controls.Find("valCtrpnl2", true).Single().Text = "Tech";
                popup.btnSearch.PerformClick();
                DataView found = (DataView)popup.grdResults.DataSource;
                Assert.Equal(new[] { "Technologist" }, found.Cast<DataRowView>().Select(r => (string)r["DESCRIPTION"]).ToArray());
                // a new role the server refuses on OK is told, and its form stays with it for another OK
                Velneto.RISr2.r2Lib.util.TestingDWVersion.TestVer = 1;
                Velneto.RISr2.r2Lib.util.TestingDWVersion.curTestAsm = GetType().Assembly;
                // TestVer and curTestAsm are set only around the btnNew click, and TestVer is
                // reset to 0 in finally so later tests never see it.
                try { ((Button)popup.Controls.Find("btnNew", true).Single()).PerformClick(); }
                finally { Velneto.RISr2.r2Lib.util.TestingDWVersion.TestVer = 0; }
                // A pending role with a null key goes into lookupForChanges, so the next OK has a
                // change to send.
                popup.lookupForChanges.Tables["RESOURCE_ROLE"].Rows.Add(null, "NURSE", "Nurse");
                List<string> shown = new List<string>();
                // The hook throws only for updateLookupTable, so other calls made during the OK go
                // through; it is removed again in finally.
                ServiceWse.WSCall refuse = (name, args) => { if (name == "updateLookupTable") throw new InvalidOperationException("Server refused"); };
                ServiceWse.BeforeWSCall += refuse;
                // Message boxes raised inside the using scope are collected into shown, which must
                // end up holding exactly one, and that one must mention the refusal.
                try { using (new MessageBoxes(shown)) ((Button)popup.Controls.Find("btnSelect", true).Single()).PerformClick(); }
                finally { ServiceWse.BeforeWSCall -= refuse; }
                Assert.Contains("Server refused", Assert.Single(shown));
                // After the refusal the new-role container stays in pnlGridDw and the pending row
                // is kept, ready for another OK.
                Assert.Single(popup.Controls.Find("pnlGridDw", true).Single().Controls.OfType<DWContainer>());
                Assert.Equal(1, popup.lookupForChanges.Tables["RESOURCE_ROLE"].Rows.Count);
                // Closing the new-role form and selecting again picks the role found earlier: its
                // description, its code and key 2 are written, and the popup is disposed.
                popup.btnClose.PerformClick();
                ((Button)popup.Controls.Find("btnSelect", true).Single()).PerformClick();
                Assert.Equal("Technologist", box.Text);
                Assert.Equal("TECH", code.Text);
                Assert.Equal(2m, ((DataSet)sets[0]).Tables["RESOURCE_ID"].Rows[0]["RESOURCE_ROLE_KEY"]);
                Assert.True(popup.IsDisposed);
            }
            finally
            {
                // FindForm can return null once the popup is disposed; the null-conditional call
                // then does nothing.
                popup.FindForm()?.Dispose();
            }
        }

        [Fact]
        public void APersonResourceSearchBoxPicksFromTheFlatTableOfResourceIdsBuiltAtLogin()
        {
            TextBoxSearch box = new TextBoxSearch { DataSetName = "PersonResource", TypeAheadFields = "LAST_NAME,FIRST_NAME,Role", DisplayFormat = "{0}, {1} ({2})" };
            // Setting a resolved key fills the text through DisplayFormat, and setting text in
            // that same format resolves back to the matching key, here 12.
            box.SelectedKeyResolved = 11m;
            Assert.Equal("Jones, Bob (TECH)", box.Text);
            box.Text = "White, Carol (RAD)";
            Assert.Equal(12m, box.SelectedKey);
        }

        // A person's change heard from the server waits while a search holds the flat table, then comes into it.
        [Fact]
        public void AServerChangeComesIntoTheFlatTableOnlyWhenNoSearchHoldsIt()
        {
            // Logs in before the flat table is fetched.
            UserContext.getInstance().Login("admin", "");
            DataTable flat = BaseDataSetSearch.GetPersonResource(null, null);
            // initLockingObject is a private static field read by reflection; taking its lock is
            // how the test stands for a search holding the table.
            object held = typeof(BaseDataSetSearch).GetField("initLockingObject", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            Action<string> rename = name =>
            {
                // A copy of the lookup set is edited and only its changes are sent, so the new
                // name reaches the flat table through the store rather than by a direct write.
                var people = (PersonResource)RISDataStore.getInstance().getLookupTable(new PersonResource().DataSetName).Copy();
                people.PERSON.FindByPERSON_KEY(101m).LAST_NAME = name;
                RISDataStore.getInstance().updateLookupTable(people.GetChanges());
            };
            Func<string, double, bool> shows = (name, seconds) =>
            {
                // Polls until the deadline, sleeping 20 ms and pumping messages with DoEvents
                // between reads so queued work can run. Each read takes the same lock, which is
                // reentrant on one thread, so a call made while the test already holds the lock
                // does not block.
                for (DateTime until = DateTime.Now.AddSeconds(seconds); DateTime.Now < until; System.Threading.Thread.Sleep(20), Application.DoEvents())
                    lock (held) if ((string)flat.Select("PERSON_KEY = 101")[0]["LAST_NAME"] == name) return true;
                return false;
            };
            try
            {
                lock (held)
                {
                    rename("Jonas");
                    // While the lock is held, the new name must not appear within one second.
                    Assert.False(shows("Jonas", 1));
                }
                // Once the lock is released, the name must appear within five seconds.
                Assert.True(shows("Jonas", 5));
            }
            finally
            {
                // The old name is restored in finally so later tests find the table as it was.
                rename("Jones");
                Assert.True(shows("Jones", 5));
            }
        }

        [Fact]
        public void AMultiTableSetIsSearchedInACopyOfItsPrimaryTableAlone()
        {
            ApplicationUser ds = Users();
            // Searching ADDRESS of a multi-table set leaves GetOrigDataSet holding one table of
            // that name, a different object from the one in ds.
            IDataSetSearch search = BaseDataSetSearch.GetInstance(ds, ds.Tables["ADDRESS"]);
            DataTable searched = search.GetOrigDataSet().Tables.Cast<DataTable>().Single();
            Assert.Equal("ADDRESS", searched.TableName);
            Assert.NotSame(ds.Tables["ADDRESS"], searched);

            DataView found = search.DoAndSearchActive(new[] { new SearchFilter { ColumnName = "CITY", Operation = SearchFilter.OperationType.StartsWith, Value = "Y" } });
            Assert.Equal(new[] { 2m }, found.Cast<DataRowView>().Select(r => (decimal)r["ADDRESS_KEY"]).ToArray());
            // Editing a found row changes only the copy; the row in ds keeps its old city.
            found[0]["CITY"] = "Hull";
            Assert.Equal("York", ds.Tables["ADDRESS"].Rows.Find(2m)["CITY"]);
        }
    }

    /// <summary>A visit's guarantor grid with its import and move-down buttons.</summary>
    public class VisitGuarantorWindow : DataWindow
    {
        public DataGridTable dgGuarantor = new DataGridTable { Name = "dgGuarantor" };
        /// <summary>
        /// The button finds its grid through LinkedDataGrid, so the name must match dgGuarantor
        /// above.
        /// </summary>
        public ImportGuarantorButton btnImport = new ImportGuarantorButton { Name = "btnImport", Text = "Import", LinkedDataGrid = "dgGuarantor" };

        public VisitGuarantorWindow()
        {
            Name = "VisitGuarantorWindow";
            Size = new System.Drawing.Size(600, 400);
            dgGuarantor.TableStyles.Add(new DataGridTableStyle { MappingName = "GUARANTOR" });
            Controls.Add(dgGuarantor);
            Controls.Add(btnImport);
            // Binds the grid to table GUARANTOR of data set VisitDetail.
            fieldInfoProvider.SetDataSet(dgGuarantor, "VisitDetail");
            fieldInfoProvider.SetDataTable(dgGuarantor, "GUARANTOR");
            fieldInfoProvider.SetField(dgGuarantor, "");
        }
    }

    [Collection("UI state")]
    public class ImportTests : FormTest
    {
        [Fact]
        public void AGuarantorOfAnotherVisitIsImportedIntoThisVisit()
        {
            // Patient 200 and visit 301 are built in place; the visit's one guarantor row has
            // person 220.
            PatientDetail patient = new PatientDetail();
            patient.PATIENT.Rows.Add(patient.PATIENT.NewRow());
            patient.PATIENT[0]["PATIENT_PERSON_KEY"] = 200m;
            VisitDetail visit = new VisitDetail();
            DataRow v = visit.Tables["VISIT"].NewRow();
            v["VISIT_KEY"] = 301m;
            v["PATIENT_PERSON_KEY"] = 200m;
            visit.Tables["VISIT"].Rows.Add(v);
            DataRow g = visit.Tables["GUARANTOR"].NewRow();
            g["GUARANTOR_KEY"] = 401m;
            g["VISIT_KEY"] = 301m;
            g["PERSON_KEY"] = 220m;
            visit.Tables["GUARANTOR"].Rows.Add(g);
            // All built rows start Unchanged, so the import is the only change to the visit.
            visit.AcceptChanges();

            VisitGuarantorWindow dw = new VisitGuarantorWindow();
            mForm.Controls.Add(dw);
            mForm.Show();
            // The window is loaded with the patient first, then the visit.
            dw.LoadData(new ArrayList { patient, visit });
            dw.btnImport.GridButtonBase_Layout(dw.btnImport, null);
            bool picked = false;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    ImportGuarantorDialog dialog = Application.OpenForms.OfType<ImportGuarantorDialog>().FirstOrDefault();
                    if (dialog == null || !dialog.Visible)
                        return;
                    timer.Stop();
                    // The dialog's one DataGrid lists guarantors to import; Select(0) marks its
                    // first row before OK.
                    System.Windows.Forms.DataGrid rows = dialog.Controls.OfType<System.Windows.Forms.DataGrid>().Single();
                    rows.Select(0);
                    picked = true;
                    ((Button)dialog.AcceptButton).PerformClick();
                };
                timer.Start();
                dw.btnImport.PerformClick();
            }
            Assert.True(picked);
            // The imported row has person 210, is tied to this visit 301 and gets a key other than
            // 400, and it joins the existing guarantor for two rows in all.
            DataRow imported = visit.Tables["GUARANTOR"].Select("PERSON_KEY = 210").Single();
            Assert.Equal(301m, imported["VISIT_KEY"]);
            Assert.NotEqual(400m, imported["GUARANTOR_KEY"]);
            Assert.Equal(2, visit.Tables["GUARANTOR"].Rows.Count);
        }

        [Fact]
        public void AnInsurerOfAnotherVisitIsImportedIntoThisVisit()
        {
            RISDataStore store = RISDataStore.getInstance();
            // Patient 200 and visit 302 come from the store; the visit has no insurer yet, which
            // the Single assert below relies on.
            PatientDetail patient = store.getPatientDetails(200m).patientDetail;
            VisitDetail visit = store.getVisitDetail(302m).visitDetail;
            DataWindow dw = new DataWindow { Name = "VisitInsurerWindow", Size = new System.Drawing.Size(600, 400) };
            DataGridTable grid = new DataGridTable { Name = "dgInsurer" };
            grid.TableStyles.Add(new DataGridTableStyle { MappingName = "INSURER" });
            ImportInsurerButton button = new ImportInsurerButton { Name = "btnImport", Text = "Import", LinkedDataGrid = "dgInsurer" };
            dw.Controls.Add(grid);
            dw.Controls.Add(button);
            dw.fieldInfoProvider.SetDataSet(grid, "VisitDetail");
            dw.fieldInfoProvider.SetDataTable(grid, "INSURER");
            dw.fieldInfoProvider.SetField(grid, "");
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { patient, visit });
            button.GridButtonBase_Layout(button, null);

            Assert.True(Dialogs.Answer<ImportInsurerDialog>(button.PerformClick, dialog =>
            {
                dialog.Controls.OfType<System.Windows.Forms.DataGrid>().Single().Select(0);
                ((Button)dialog.AcceptButton).PerformClick();
            }));
            // Only the imported row is Added; it takes visit 302 and a negative key.
            DataRow imported = visit.INSURER.Select("", "", DataViewRowState.Added).Single();
            Assert.Equal("Northern Health Mutual", imported["NAME"]);
            Assert.Equal(302m, imported["VISIT_KEY"]);
            Assert.True((decimal)imported["INSURER_KEY"] < 0);
            Assert.Single(visit.INSURER.Rows);
        }

        [Fact]
        public void ImportingNothingIntoAVisitWithoutGuarantorsOrInsurersAddsNothing()
        {
            // Both import buttons sit on one window, each linked to its own grid.
            PatientDetail patient = RISDataStore.getInstance().getPatientDetails(200m).patientDetail;
            VisitDetail visit = RISDataStore.getInstance().getVisitDetail(302m).visitDetail;
            VisitGuarantorWindow dw = new VisitGuarantorWindow();
            DataGridTable grid = new DataGridTable { Name = "dgInsurer" };
            grid.TableStyles.Add(new DataGridTableStyle { MappingName = "INSURER" });
            ImportInsurerButton button = new ImportInsurerButton { Name = "btnImportInsurer", Text = "Import", LinkedDataGrid = "dgInsurer" };
            dw.Controls.Add(grid);
            dw.Controls.Add(button);
            dw.fieldInfoProvider.SetDataSet(grid, "VisitDetail");
            dw.fieldInfoProvider.SetDataTable(grid, "INSURER");
            dw.fieldInfoProvider.SetField(grid, "");
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { patient, visit });
            dw.btnImport.GridButtonBase_Layout(dw.btnImport, null);
            button.GridButtonBase_Layout(button, null);

            // Accepting either dialog without selecting a row adds nothing to either table.
            Assert.True(Dialogs.Answer<ImportGuarantorDialog>(dw.btnImport.PerformClick, dialog => ((Button)dialog.AcceptButton).PerformClick()));
            Assert.True(Dialogs.Answer<ImportInsurerDialog>(button.PerformClick, dialog => ((Button)dialog.AcceptButton).PerformClick()));
            Assert.Empty(visit.Tables["GUARANTOR"].Rows);
            Assert.Empty(visit.INSURER.Rows);
        }
    }

    /// <summary>
    /// Feeds typed characters to the date picker, as the shortcut test needs.
    /// </summary>
    internal static class DatePickerKeys
    {
        /// <summary>Raises KeyPress as typing the character does.</summary>
        public static void TypeKey(this VelnetoDateTimePicker picker, char c)
        {
            // OnKeyPress is protected on Control, so it is found by reflection; invoking it
            // dispatches to the picker's override, if any, and raises KeyPress to its handlers.
            typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(picker, new object[] { new KeyPressEventArgs(c) });
        }
    }
}

namespace DataWindow.v1.dwc
{
    /// <summary>The role search's form for a new role.</summary>
    public class RoleAdd : Velneto.RISr2.DataWindow.DataWindowBase.DWContainer
    {
        /// <summary>
        /// The tab list names one tab, Role, which shows DataWindow.dw.RoleAddWindow.
        /// </summary>
        public RoleAdd() { dwTabs1.DWCTabs = "Role\rDataWindow.dw.RoleAddWindow\rN\n"; }
    }
}

namespace DataWindow.dw
{
    /// <summary>
    /// A data window with no controls of its own, for the Role tab.
    /// </summary>
    public class RoleAddWindow : Velneto.RISr2.DataWindow.DataWindowBase.DataWindow { }
}
