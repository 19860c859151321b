/*
 * Drives the ICD search popup end to end against an in-memory ORDER_INDICATION table that starts
 * with one code (key 2). A DataWindow hosts a grid and a search button linked to it by name and
 * column names. The test opens the popup with a click, adds one search result, then finds the code
 * already in the grid and removes it. It then checks the table: a new row under key 1 in the Added
 * state, and the old row in the Deleted state. Private controls of the popup are reached by
 * reflection and clicked as a user would.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.ICD;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.r2Common.Utils;
using Xunit;

namespace Tests.Controls
{
    using DataWindow = Velneto.RISr2.DataWindow.DataWindowBase.DataWindow;

    /// <summary>
    /// xUnit runs tests of one collection one after another, so tests sharing this name never touch
    /// the form and popups at the same time.
    /// </summary>
    [Collection("UI state")]
    public class IndicationCodeTests : FormTest
    {
        /// <summary>
        /// Looks the field up only among non-public instance fields of the object's runtime type,
        /// so a field declared private on a base class is not found. An unknown name makes GetField
        /// return null, and GetValue then throws NullReferenceException.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        [Fact]
        public void CodesFoundInTheSearchPopupAreAddedAndRemovedFromTheGrid()
        {
            DataSet ds = new DataSet("OrderIndications");
            DataTable t = ds.Tables.Add("ORDER_INDICATION");
            t.Columns.Add("INDICATION_CODE_KEY", typeof(decimal));
            t.Columns.Add("DESCRIPTION", typeof(string));
            t.Columns.Add("CODING_SCHEME", typeof(string));
            // The primary key lets Rows.Find look up the added code by its key further down.
            t.PrimaryKey = new[] { t.Columns[0] };
            t.Rows.Add(2m, "R05, Cough", "ICD10");
            // Accepting marks the seeded row Unchanged. Deleting a row that is still Added takes
            // it out of the table entirely, which would leave nothing for the Deleted-state check
            // at the end to find.
            ds.AcceptChanges();

            DataWindow dw = new DataWindow { Name = "IndicationWindow", Size = new System.Drawing.Size(600, 400) };
            DataGridTable grid = new DataGridTable { Name = "dgIndications" };
            grid.TableStyles.Add(new DataGridTableStyle { MappingName = "ORDER_INDICATION" });
            SearchButtonICD button = new SearchButtonICD { Name = "btnICD", Text = "ICD", LinkedDataGrid = "dgIndications", ICDKeyColumnName = "INDICATION_CODE_KEY", ICDDescriptionColumnName = "DESCRIPTION", ICDCodeSchemeColumnName = "CODING_SCHEME" };
            dw.Controls.Add(grid);
            dw.Controls.Add(button);
            dw.fieldInfoProvider.SetDataSet(grid, "OrderIndications");
            dw.fieldInfoProvider.SetDataTable(grid, "ORDER_INDICATION");
            dw.fieldInfoProvider.SetField(grid, "");
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(new ArrayList { ds });
            button.GridButtonBase_Layout(button, null);

            button.PerformClick();
            // Clicking the button creates the popup, which is then read from the button's own
            // field.
            ICDSearchControl search = Field<ICDSearchControl>(button, "m_frmSearch");
            Field<TextBox>(search, "txtSearchText").Text = "Pneumonia";
            Field<Button>(search, "btnSearch").PerformClick();
            ICDSearchItemControl[] items = Field<FlowLayoutPanel>(search, "flpSearchResults").Controls.OfType<ICDSearchItemControl>().ToArray();
            // A search for "Pneumonia" must give exactly one result, which is then added.
            Assert.Single(items);
            Field<Button>(items[0], "btnAdd").PerformClick();
            Field<TextBox>(search, "txtSearchText").Text = "R05";
            Field<Button>(search, "btnSearch").PerformClick();
            // Searching "R05" finds the code seeded in the grid, so its item must already show as
            // added. Clicking its button again takes the code out.
            ICDSearchItemControl cough = Field<FlowLayoutPanel>(search, "flpSearchResults").Controls.OfType<ICDSearchItemControl>().Single();
            Assert.True(cough.IsAdded);
            Field<Button>(cough, "btnAdd").PerformClick();
            // The top-level drop-down is captured before closing so it can be disposed afterwards
            // and does not linger into other tests.
            Control dropDown = search.TopLevelControl;
            Field<Button>(search, "btnClose").PerformClick();
            dropDown.Dispose();

            // The added code is expected under key 1.
            DataRow added = t.Rows.Find(1m);
            Assert.Equal(DataRowState.Added, added.RowState); // a new row, so saved
            Assert.Equal("J18.9, Pneumonia, unspecified", added["DESCRIPTION"]);
            Assert.Equal("ICD10", added["CODING_SCHEME"]);
            // Select with DataViewRowState.Deleted sees only deleted rows, so this finds the
            // seeded row only if it was marked deleted rather than dropped.
            Assert.Single(t.Select("INDICATION_CODE_KEY = 2", "", DataViewRowState.Deleted));
        }
    }
}
