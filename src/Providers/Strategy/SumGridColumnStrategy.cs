/*
 * Fills a column of the source grid's table with the product of a quantity column and a unit value
 * looked up in a named lookup table, then sums that column into a result control. All column and
 * lookup names are read from the Text of parameter controls at each calculation. LoadParameters
 * hooks the data window's AfterDataLoaded event and the grid and column-name events to
 * DataGridChanged. DataGridChanged, like PerformStrategy, runs the multiplication with the grid's
 * DataSourceChanged and CurrentCellChanged handlers detached, reattaches them, and then totals.
 * The total is committed back to the data window only after the first AfterDataLoaded has fired.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Datastore;
using System.Data;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using DataGridTable = Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy
{
    [RequiredParameter("SOURCE_GRID", typeof(DataGridTable))]
    [RequiredParameter("FIRST_COLUMN_NAME_TO_MULTY", typeof(Control))]
    [RequiredParameter("COLUMN_NAME_TO_FILTER", typeof(Control))]
    [RequiredParameter("LOOKUP_NAME", typeof(Control))]
    [RequiredParameter("LOOKUP_COLUMN_NAME_TO_FILTER", typeof(Control))]
    [RequiredParameter("LOOKUP_COLUMN_NAME_TO_MULTY", typeof(Control))]
    [RequiredParameter("COLUMN_NAME_TO_TOTAL_SUM", typeof(TextBox))]
    [RequiredParameter("RESULT_CONTROL", typeof(Control))]
    class SumGridColumnStrategy : IStrategy
    {
        /// <summary>
        /// Kept by reference; names are read from these controls' Text on every calculation, so
        /// edits in them apply on the next recalculation.
        /// </summary>
        private Dictionary<String, Control> mParameters;
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            DataGridTable dataGrid = (DataGridTable)this.mParameters["SOURCE_GRID"];

            if (dataGrid.DataSource is DataView)
            {
                // RowDeleted uses DataRowChangeEventHandler, but C# lets DataGridChanged bind to
                // it because its EventArgs parameter accepts the derived argument type.
                EventHelper.RegisterEvent(((DataView)dataGrid.DataSource).Table, "RowDeleted", new DataRowChangeEventHandler(this.DataGridChanged));
            }

            // Detached around CalcTwoColumnsMult so its cell writes and AcceptChanges do not
            // re-enter DataGridChanged through these grid events.
            EventHelper.UnRegisterEvent(dataGrid, "DataSourceChanged", new EventHandler(this.DataGridChanged));
            EventHelper.UnRegisterEvent(dataGrid, "CurrentCellChanged", new EventHandler(this.DataGridChanged));

            this.CalcTwoColumnsMult();

            EventHelper.RegisterEvent(dataGrid, "DataSourceChanged", new EventHandler(this.DataGridChanged));
            EventHelper.RegisterEvent(dataGrid, "CurrentCellChanged", new EventHandler(this.DataGridChanged));

            this.CalcColumnTotalSum();
        }
        /// <summary>
        /// Stays false until the parent data window raises AfterDataLoaded; totals computed before
        /// then are shown but not committed.
        /// </summary>
        private bool isAfterDWDataLoaded = false;
        private void DWDataLoaded(object sender, EventArgs e)
        {
            isAfterDWDataLoaded = true;
            // One-shot: the handler removes itself, so the flag is set once and never reset.
            EventHelper.UnRegisterEvent(mParameters["SOURCE_GRID"].FindParentDataWindow(), "AfterDataLoaded", new EventHandler(this.DWDataLoaded));
        }

        public void LoadParameters(Dictionary<String, Control> parameters)
        {
            this.mParameters = parameters;
            DataGridTable dataGrid = (DataGridTable)this.mParameters["SOURCE_GRID"];
            EventHelper.RegisterEvent(mParameters["SOURCE_GRID"].FindParentDataWindow(), "AfterDataLoaded", new EventHandler(this.DWDataLoaded));
            EventHelper.RegisterEvent(dataGrid, "DataSourceChanged", new EventHandler(this.DataGridChanged));
            EventHelper.RegisterEvent(dataGrid, "CurrentCellChanged", new EventHandler(this.DataGridChanged));
            // The parameter is declared as any Control but cast to TextBox here; editing its text
            // triggers a recalculation.
            TextBox firstColumn = (TextBox)this.mParameters["FIRST_COLUMN_NAME_TO_MULTY"];
            EventHelper.RegisterEvent(firstColumn, "TextChanged", new EventHandler(this.DataGridChanged));
        }

        public void Test(Object sender, EventArgs e)
        {
            int a = 0;
        }

        public void DataGridChanged(Object sender, EventArgs e)
        {
            DataGridTable dataGrid = (DataGridTable)this.mParameters["SOURCE_GRID"];

            if (dataGrid.DataSource is DataView)
            {
                // These hooks are requested on every change, and Leave and LostFocus are added
                // only when the grid is bound to a DataView.
                EventHelper.RegisterEvent(((DataView)dataGrid.DataSource).Table, "RowDeleted", new DataRowChangeEventHandler(this.DataGridChanged));
                EventHelper.RegisterEvent(dataGrid, "Leave", new EventHandler(this.DataGridChanged));
                EventHelper.RegisterEvent(dataGrid, "LostFocus", new EventHandler(this.DataGridChanged));
            }

            EventHelper.UnRegisterEvent(dataGrid, "DataSourceChanged", new EventHandler(this.DataGridChanged));
            EventHelper.UnRegisterEvent(dataGrid, "CurrentCellChanged", new EventHandler(this.DataGridChanged));

            this.CalcTwoColumnsMult();

            EventHelper.RegisterEvent(dataGrid, "DataSourceChanged", new EventHandler(this.DataGridChanged));
            EventHelper.RegisterEvent(dataGrid, "CurrentCellChanged", new EventHandler(this.DataGridChanged));

            this.CalcColumnTotalSum();
        }

        private void CalcTwoColumnsMult()
        {
            String firstColumnName = this.mParameters["FIRST_COLUMN_NAME_TO_MULTY"].Text;
            String lookupName = this.mParameters["LOOKUP_NAME"].Text;
            String columnNameToFilter = this.mParameters["COLUMN_NAME_TO_FILTER"].Text;
            String lookupColumnNameToFilter = this.mParameters["LOOKUP_COLUMN_NAME_TO_FILTER"].Text;
            String lookupColumnNameToMulty = this.mParameters["LOOKUP_COLUMN_NAME_TO_MULTY"].Text;
            String columnNameToMulty = this.mParameters["COLUMN_NAME_TO_TOTAL_SUM"].Text;

            // All six names must be non-empty; otherwise no products are written, but the caller
            // still recomputes the total from existing values.
            if (firstColumnName != String.Empty &&
                lookupName != String.Empty &&
                columnNameToFilter != String.Empty &&
                lookupColumnNameToFilter != String.Empty &&
                lookupColumnNameToMulty != String.Empty &&
                columnNameToMulty != String.Empty)
            {

                // The calculation runs only when the source control is a DataGrid.
                if (this.mParameters["SOURCE_GRID"] is DataGrid)
                {
                    DataView dataView = ((DataGridTable)this.mParameters["SOURCE_GRID"]).DataSource as DataView;
                    int result = 0;

                    if (dataView != null)
                    {
                        int quantity;

                        foreach (DataRow dr in dataView.Table.Rows)
                        {
                            if (dr.RowState != DataRowState.Deleted)
                            {
                                // Reset for each row, so a row with no lookup match gets a product
                                // of 0 rather than the previous row's unit value.
                                result = 0;
                                // A quantity that does not parse as an integer becomes 0.
                                int.TryParse(dr[firstColumnName].ToString(), out quantity);

                                //Unit_Price
                                DataSet lt = RISDataStore.getInstance().getLookupTable(lookupName);

                                if (lt != null)
                                {
                                    // A null or empty filter value leaves result at 0, so the
                                    // row's product is 0.
                                    if (!(dr[columnNameToFilter] is DBNull) && dr[columnNameToFilter].ToString() != String.Empty)
                                    {
                                        // The filter expression concatenates the row's value
                                        // without quotes; for example, filter column ITEM_ID and
                                        // value 7 give "ITEM_ID = 7".
                                        DataRow[] filteredRow = lt.Tables[0].Select(lookupColumnNameToFilter + " = " + dr[columnNameToFilter]);

                                        if (filteredRow != null && filteredRow.Length > 0)
                                            int.TryParse(filteredRow[0][lookupColumnNameToMulty].ToString(), out result);
                                    }
                                }

                                // The target is the column named by COLUMN_NAME_TO_TOTAL_SUM, so
                                // products land in the column that CalcColumnTotalSum adds up. For
                                // example, quantity 3 and unit value 12 store 36.
                                dr[columnNameToMulty] = result * quantity;
                            }
                        }

                        // Commits every row, so the grid shows no pending edits and rows marked
                        // Deleted are removed from the table.
                        dataView.Table.AcceptChanges();
                    }
                }
            }
        }

        private void CalcColumnTotalSum()
        {
            if (this.mParameters["SOURCE_GRID"] is DataGrid)
            {
                int result = 0;
                mParameters["COLUMN_NAME_TO_TOTAL_SUM"].FindParentDataWindow().LoadControl(mParameters["COLUMN_NAME_TO_TOTAL_SUM"]);
                Int32 dto;
                String columnName = mParameters["COLUMN_NAME_TO_TOTAL_SUM"].Text;
                DataView dataView = ((DataGridTable)this.mParameters["SOURCE_GRID"]).DataSource as DataView;

                if (dataView != null)
                {
                    DataTable dt = dataView.Table;

                    // If the column is missing, the total stays 0 and 0 is still written to the
                    // result control.
                    if (dt.Columns.Contains(columnName))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            if (row.RowState != DataRowState.Deleted)
                            {
                                // Values that do not parse count as 0; for example, rows holding
                                // 36, "" and 10 total 46.
                                Int32.TryParse(row[columnName].ToString(), out dto);
                                result = result + dto;
                            }
                        }
                    }
                }

                this.mParameters["RESULT_CONTROL"].SetValue(result.ToString());

                // The total is committed through the data window only after its data has loaded.
                if (isAfterDWDataLoaded)
                {
                    mParameters["RESULT_CONTROL"].FindParentDataWindow().CommitChanges(mParameters["RESULT_CONTROL"]);
                }
            }

        }
    }
}
