/*
 * Keeps a Y/N flag column in a grid's bound table so that at most one row is marked "Y" when the
 * checkbox is checked. When the view reports a change and no row is "Y", the first row is marked
 * "Y". LoadParameters captures the grid, the column name and the checkbox, and hooks the grid's
 * DataSourceChanged and the checkbox's CheckedChanged events. _DataSourceChanged moves the
 * ListChanged hook to whichever DataView the grid is bound to. Both change handlers detach the
 * checkbox and view handlers before editing rows and reattach them in finally, so their own writes
 * do not call them again. PerformStrategy does nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.XPath;
using Velneto.RISr2.Lib.util;
using System.Data;
using System.ComponentModel;
using DataGridTable = Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy
{
    [RequiredParameter("GRID", typeof(DataGridTable))]
    [RequiredParameter("COLUMN_NAME", typeof(TextBox))]
    [RequiredParameter("CHECKBOX", typeof(CheckBox))]
    class OnlyOneDataGridRowCheckedStrategy : IStrategy
    {
        private DataGridTable mDataGrid;
        private string mColumnName;
        private CheckBox mCheckBox;
        /// <summary>
        /// The view currently hooked for ListChanged, kept so the handler can be detached from it
        /// after the grid is rebound.
        /// </summary>
        private DataView mDataView;
        public void PerformStrategy(DataWindow dw, Control sender)
        {
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mDataGrid = (DataGridTable)parameters["GRID"];
            // The column name is read from the TextBox once, at load; later edits to that box are
            // not seen.
            mColumnName = ((TextBox)parameters["COLUMN_NAME"]).Text;
            mCheckBox = (CheckBox)parameters["CHECKBOX"];

            EventHelper.RegisterEvent(mDataGrid, "DataSourceChanged", new EventHandler(_DataSourceChanged));
            EventHelper.RegisterEvent(mCheckBox, "CheckedChanged", new EventHandler(RowCheckedChanged));
        }
        public void _DataSourceChanged(object sender, EventArgs e)
        {
            // The view the grid leaves keeps no handler: on the same table it would answer every change too.
            EventHelper.UnRegisterEvent(mDataView, "ListChanged", new ListChangedEventHandler(HandleUncheckedRows));
            // "as" yields null when the grid is bound to something other than a DataView, and then
            // no ListChanged handler is attached below.
            mDataView = mDataGrid.DataSource as DataView;
            if (mDataGrid.DataSource is DataView)
            {
                EventHelper.RegisterEvent((DataView)mDataGrid.DataSource, "ListChanged", new ListChangedEventHandler(HandleUncheckedRows));
            }
        }

        public void HandleUncheckedRows(object sender, ListChangedEventArgs e)
        {
            try
            {
                // Both handlers are detached first, so the AcceptChanges and cell write below do
                // not call this method or RowCheckedChanged again.
                EventHelper.UnRegisterEvent(mCheckBox, "CheckedChanged", new EventHandler(RowCheckedChanged));
                EventHelper.UnRegisterEvent((DataView)mDataGrid.DataSource, "ListChanged", new ListChangedEventHandler(HandleUncheckedRows));
                ((DataView)mDataGrid.DataSource).Table.AcceptChanges();

                // AcceptChanges above removes rows marked Deleted from Rows, so the count and
                // IsAnyRowChecked see only live rows. For example, with three rows all "N", row 0
                // becomes "Y"; an empty table is left untouched.
                if (((DataView)mDataGrid.DataSource).Table.Rows.Count >= 1 && !this.IsAnyRowChecked())
                {
                    ((DataView)mDataGrid.DataSource).Table.Rows[0][mColumnName] = "Y";
                }
            }
            finally
            {
                // Runs even if the edits throw, so the strategy keeps listening afterwards.
                EventHelper.RegisterEvent(mCheckBox, "CheckedChanged", new EventHandler(RowCheckedChanged));
                EventHelper.RegisterEvent((DataView)mDataGrid.DataSource, "ListChanged", new ListChangedEventHandler(HandleUncheckedRows));
            }
        }

        public void RowCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                EventHelper.UnRegisterEvent(mCheckBox, "CheckedChanged", new EventHandler(RowCheckedChanged));
                // With no data source there is nothing to edit, and only the checkbox handler is
                // detached and then reattached.
                if (mDataGrid.DataSource != null)
                {
                    EventHelper.UnRegisterEvent((DataView)mDataGrid.DataSource, "ListChanged", new ListChangedEventHandler(HandleUncheckedRows));
                    ((DataView)mDataGrid.DataSource).Table.AcceptChanges();
                    // CurrentRowIndex counts rows in the view's sorted and filtered order, so the
                    // row is fetched through the view rather than by table position.
                    int currentRowIndex = mDataGrid.CurrentRowIndex;

                    // Unchecking the box leaves every row's value as it is; only checking rewrites
                    // the column.
                    if (((CheckBox)sender).Checked)
                    {
                        // The current row is captured before the loop, which sets every row, this
                        // one included, to "N".
                        DataRow currentRow = ((DataView)mDataGrid.DataSource)[currentRowIndex].Row;
                        foreach (DataRow row in ((DataView)mDataGrid.DataSource).Table.Rows)
                        {
                            row[mColumnName] = "N";
                        }
                        // For example, with four rows and the cursor on view row 2, all four rows
                        // become "N" and then that row alone becomes "Y".
                        currentRow[mColumnName] = "Y";
                    }
                }
            }
            finally
            {
                EventHelper.RegisterEvent(mCheckBox, "CheckedChanged", new EventHandler(RowCheckedChanged));
                if (mDataGrid.DataSource != null)
                {
                    EventHelper.RegisterEvent((DataView)mDataGrid.DataSource, "ListChanged", new ListChangedEventHandler(HandleUncheckedRows));
                }
            }
        }

        private bool IsAnyRowChecked()
        {
            foreach (DataRow row in ((DataView)mDataGrid.DataSource).Table.Rows)
            {
                // Compares the string form, so DBNull (which gives an empty string) and any value
                // other than exactly "Y" count as unchecked.
                if (row[mColumnName].ToString() == "Y")
                {
                    return true;
                }
            }
            return false;
        }
    }
}
