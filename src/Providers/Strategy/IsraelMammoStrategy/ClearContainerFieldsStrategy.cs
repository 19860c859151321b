/*
 * Clears the data-bound fields inside a configured container when a check box becomes unchecked or
 * a radio button becomes checked, then runs the clearing strategies of dependent controls.
 * LoadParameters stores the parameter controls and finds the owning DataWindow. It can also hook
 * CheckedChanged on the checked control, and DataSourceChanged on a grid, whose view's ListChanged
 * handler then rewrites the filter field of added rows. PerformStrategy and CheckChanged both go
 * through ClearFieldsWrapper, which walks nested panels and group boxes, nulls bound fields in
 * their data tables, empties grids and resets controls. During a run, auto-row grids are flagged
 * as in automatic row addition; the wrapper lowers the flag afterwards and then executes the
 * collected dependent strategies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;

using Velneto.RISr2.Lib;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;

using EventHelper = Velneto.RISr2.Lib.util.EventHelper;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.IsraelMammoStrategy
{
    /// <summary>
    /// Each parameter is a control. Only the Text of the TextBox parameters is read, and
    /// SHOULD_RESET_CHECKED_CONTROL_FIELD is only tested for presence.
    /// </summary>
    [RequiredParameter("CHECKED_CONTROL", typeof(Control))]
    [RequiredParameter("CONTAINER_TO_CLEAR", typeof(Control))]
    [RequiredParameter("SHOULD_RESET_CHECKED_CONTROL_FIELD", typeof(TextBox))]
    [RequiredParameter("RESET_CHECKED_CONTROL_VALUE", typeof(TextBox))]
    [RequiredParameter("GRID_TO_BE_RESET", typeof(DataGridTable))]
    [RequiredParameter("REGISTER_TO_CHECKEDCHANGED", typeof(TextBox))]

    class ClearContainerFieldsStrategy : IStrategy
    {
        /// <summary>
        /// Keyed by the parameter names above; indexing a missing CHECKED_CONTROL or
        /// CONTAINER_TO_CLEAR throws KeyNotFoundException.
        /// </summary>
        private Dictionary<String, Control> mParameters;
        /// <summary>
        /// Table name to the auto-row grids that ClearControl flagged in the current run; a table
        /// is entered once per run, so its grids are collected and flagged once.
        /// </summary>
        private Dictionary<string, List<DataGridTable>> mDataTablesAutoAddedGrids;
        /// <summary>
        /// Strategy controls to execute after clearing, mapped to the check box or radio button
        /// that led to them; the dictionary keeps each strategy control once and the values are not
        /// read.
        /// </summary>
        private Dictionary<Control, Control> mListOfStrategiesToRun;
        /// <summary>
        /// Set in LoadParameters from the checked control's parent, then replaced by the DataWindow
        /// passed to PerformStrategy.
        /// </summary>
        private DataWindow mDataWindow;

        #region  IStrategy Members

        /// <summary>
        /// Must run before any other member, since every handler reads mParameters and the two
        /// dictionaries created here.
        /// </summary>
        public void LoadParameters(Dictionary<String, Control> parameters)
        {
            mParameters = parameters;
            mDataWindow = ControlHelper.FindParentDataWindow(mParameters["CHECKED_CONTROL"]);
            mDataTablesAutoAddedGrids = new Dictionary<string, List<DataGridTable>>();
            mListOfStrategiesToRun = new Dictionary<Control, Control>();
            // The grid hook needs all three reset keys; if any is missing, added grid rows are
            // left as they are.
            if (mParameters.ContainsKey("SHOULD_RESET_CHECKED_CONTROL_FIELD") && mParameters.ContainsKey("RESET_CHECKED_CONTROL_VALUE") && mParameters.ContainsKey("GRID_TO_BE_RESET"))
            {
                DataGridTable dg = mParameters["GRID_TO_BE_RESET"] as DataGridTable;
                EventHelper.RegisterEvent(dg, "DataSourceChanged", new EventHandler(dgDataSourceChanged));
            }
            // Only the exact text "Y" in REGISTER_TO_CHECKEDCHANGED hooks CheckedChanged;
            // otherwise clearing happens only through PerformStrategy.
            if(mParameters.ContainsKey("CHECKED_CONTROL") && mParameters.ContainsKey("REGISTER_TO_CHECKEDCHANGED") && ((TextBox)mParameters["REGISTER_TO_CHECKEDCHANGED"]).Text == "Y"){
                EventHelper.RegisterEvent(mParameters["CHECKED_CONTROL"], "CheckedChanged", new EventHandler(CheckChanged));
            }

        }

        private void dgDataSourceChanged(object sender, EventArgs e)
        {
            DataGridTable dg = sender as DataGridTable;
            if (dg == null || dg.DataSource == null)
                return;
            // The casts hold when the bound list is a DataView, as when a DataTable is bound and
            // the manager exposes its default view.
            CurrencyManager cm = (CurrencyManager)dg.BindingContext[dg.DataSource, dg.DataMember];
            DataView dv = (DataView)cm.List;
            // The handler is registered again on every data source change, so it follows the view
            // the grid currently shows.
            EventHelper.RegisterEvent(dv, "ListChanged", new ListChangedEventHandler(dataView_ListChanged));
        }


        private void dataView_ListChanged(object sender, ListChangedEventArgs e)
        {
            DataView dv = sender as DataView;
            if (dv == null) return;

            // Only additions to a view that already had rows count: adding the first row (Count
            // becomes 1) is ignored, adding a second (Count 2) continues.
            if (dv.Count == 0 || dv.Count == 1 || e.ListChangedType != ListChangedType.ItemAdded)
            {
                return;
            }
                    

                DataGridTable dataGrid = mParameters["GRID_TO_BE_RESET"] as DataGridTable;
                if (ControlHelper.IsAutoRowGenerationEnabled(dataGrid))
                {
                    DataWindow dw = this.mDataWindow;
                    if (dw != null)
                    {
                        Control sourceControlToPersistTo = mParameters["CHECKED_CONTROL"];
                        // Rows are rewritten only when the grid and the checked control map to the
                        // same data table name.
                        if (dw.fieldInfoProvider.GetDataTable(dataGrid) == dw.fieldInfoProvider.GetDataTable(sourceControlToPersistTo))
                        {
                            // Get the sourceField to be updated
                            string sourceFieldToPersistTo = dw.fieldInfoProvider.GetField(sourceControlToPersistTo);

                            string sourceFilterField = dw.fieldInfoProvider.GetFilterField(sourceControlToPersistTo);
                            string sourceFilterValue = dw.fieldInfoProvider.GetFilterValue(sourceControlToPersistTo);

                            // Without a filter field on the checked control there is no column to
                            // write, so nothing changes.
                            if (sourceFilterField != string.Empty)
                            {
                                bool modifyParm = false;
                                // The flag is lowered below only if this method raised it, so a
                                // clearing run that already set it keeps it set.
                                if (dataGrid.IsDuringAutomaticRowAddition == false)
                                {
                                    modifyParm = true;
                                    dataGrid.IsDuringAutomaticRowAddition = true;
                                }
                                foreach (DataRowView driv in dv)
                                {
                                    // Every row in the view gets the value, not only the added
                                    // one.
                                    driv[sourceFilterField] = this.mParameters["RESET_CHECKED_CONTROL_VALUE"].Text;
                                }
                                if (modifyParm)
                                {
                                    dataGrid.IsDuringAutomaticRowAddition = false;
                                }
                            }
                        }
                    }
                }
        }
                  
        /// <summary>
        /// Passing a null sender makes the wrapper rerun itself with CHECKED_CONTROL and
        /// forceExecution true, so the container is cleared whatever the control's state.
        /// </summary>
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            // The list of strategies to run is rebuilt for every call; the table map of auto-add
            // grids is emptied at the end of each clearing run, so tables are collected and flagged again.
            this.mListOfStrategiesToRun = new Dictionary<Control, Control>();
            this.mDataWindow = dw;
            this.ClearFieldsWrapper(sender, null, false);
        }

        private void CheckChanged(object sender, EventArgs e)
        {
            // The CheckedChanged path does not rebuild mListOfStrategiesToRun, so strategy
            // controls recorded by earlier clearings stay in it and are executed again.
            ClearFieldsWrapper(sender, null, false);
        }

        /// <summary>
        /// Clears the container, lowers the automatic-row-addition flag raised by ClearControl,
        /// then executes the collected dependent strategies; the order matters because those
        /// strategies run after this run's flags are already lowered.
        /// </summary>
        private void ClearFieldsWrapper(object sender, EventArgs e, bool forceExecution)
        {
            // Clear the controls inside the CONTAINER_TO_CLEAR container
            // If forceExecution is set (used when running from PerformStrategy)
            // then we don't try to check the control's value before clearing it. Just clear it.
            if (sender != null)
            {
                CheckBox chk = sender as CheckBox;
                DataWindow dw;
                if (chk != null)
                {
                    // A check box clears when it becomes unchecked, the opposite of a radio
                    // button, which clears when it becomes checked.
                    if (chk.Checked == false || forceExecution)
                    {
                        ClearContainer(mParameters["CONTAINER_TO_CLEAR"]);
                    }
                }
                else
                {
                    RadioButton radioButton = sender as RadioButton;
                    if (radioButton != null)
                    {
                        if (radioButton.Checked || forceExecution)
                        {
                            ClearContainer(mParameters["CONTAINER_TO_CLEAR"]);
                        }
                    }
                }
                // Every grid flagged during this run gets the flag back to false, even if its
                // table needed no field change.
                foreach (string dataTableName in mDataTablesAutoAddedGrids.Keys)
                {
                    // For all datatables see if they had any added row by reset. If they did, set them back to auto add regime
                    foreach (DataGridTable dataGrid in mDataTablesAutoAddedGrids[dataTableName])
                    {
                        dataGrid.IsDuringAutomaticRowAddition = false;
                    }
                }
                // Emptying the map lets the next run collect and flag each table's grids again.
                mDataTablesAutoAddedGrids.Clear();
                dw = this.mDataWindow;

                // Each key is a StrategyControl found by ClearContainerFields; nested clearing
                // strategies then run through the provider with a null sender.
                foreach (Control sendingControl in mListOfStrategiesToRun.Keys)
                {
                    dw.strategyProvider.ExecuteStrategy(sendingControl, null);
                }
            }
            else
            {
                ClearFieldsWrapper(mParameters["CHECKED_CONTROL"], new EventArgs(), true);
            }
        }

        /// <summary>
        /// Only Panel, GroupBox and UltraGroupBox are walked; any other control passed here is left
        /// untouched.
        /// </summary>
        private void ClearContainer(Control control)
        {
            Panel panel = control as Panel;
            DataWindow dw = mDataWindow;
            if (panel != null)
            {
                foreach (Control ctr in panel.Controls)
                {
                    // Labels and buttons are skipped; every other child is cleared or descended
                    // into.
                    if ((ctr is Label) || (ctr is Button))
                    {
                        continue;
                    }
                    ClearContainerFields(ctr);
                }
            }

            GroupBox groupBox = control as GroupBox;
            if (groupBox != null)
            {
                foreach (Control ctr in groupBox.Controls)
                {
                    if (ctr is Label || ctr is Button)
                    {
                        continue;
                    }
                    ClearContainerFields(ctr);
                }
            }
            UltraGroupBox u_GroupBox = control as UltraGroupBox;
            if (u_GroupBox != null)
            {
                foreach (Control ctr in u_GroupBox.Controls)
                {
                    if (ctr is Label || ctr is Button)
                    {
                        continue;
                    }
                    ClearContainerFields(ctr);
                }
            }


        }

        /// <summary>
        /// Grids are emptied, nested containers are walked recursively, and any other control has
        /// its data field cleared and is then reset.
        /// </summary>
        private void ClearContainerFields(Control ctr)
        {
            if (ctr is DataGridTable)
            {
                var dg = ctr as DataGridTable;
                this.ClearDataGrid(dg);
                return;
            }
            else if (ctr is Panel || ctr is GroupBox || ctr is UltraGroupBox)
            {
                this.ClearContainer(ctr);
            }
            else
            {
                DataWindow dw = this.mDataWindow;
                if (dw != null)
                {

                    if ((ctr is RadioButton) || (ctr is CheckBox))
                    {
                        // For check boxes and radio buttons, dependent StrategyControls running
                        // this same strategy on parent change are recorded, so the wrapper can run
                        // them after this container is cleared.
                        List<Control> dependentControls = (List<Control>)dw.DefaultDependencies[ctr];
                        if (dependentControls != null)
                        {
                            List<Control> controlsToCheckStrategiesForm = dependentControls.Where(strCtr => strCtr is StrategyControl &&
                                dw.strategyProvider.GetStrategy(strCtr).Equals("ClearContainerFieldsStrategy") &&
                                dw.strategyProvider.GetStrategyRunOnParentChange(strCtr)).ToList();

                            foreach (Control cntrol in controlsToCheckStrategiesForm)
                            {
                                this.mListOfStrategiesToRun[cntrol] = ctr;
                            }
                        }
                    }
                    // A runtime-hidden control keeps both its data and its display value.
                    if (dw.fieldInfoProvider.GetRunTimeHide(ctr))
                    {
                        return;
                    }
                    // A control tied to a grid row is only reset on screen; its data row is not
                    // touched here.
                    if (dw.fieldInfoProvider.GetLinkedToDataGridRow(ctr) != "")
                    {
                        ControlHelper.ResetControl(ctr);
                        return;
                    }
                    // When there is a DataWindow the data field is nulled before the control is
                    // reset; without one only ResetControl runs.
                    this.ClearControl(ctr, dw);
                }
                ControlHelper.ResetControl(ctr);
            }
        }

        /// <summary>
        /// Nulls the control's bound field in the first matching row, and on first sight of a table
        /// this run, flags that table's auto-row grids.
        /// </summary>
        private void ClearControl(Control ctr, DataWindow dw)
        {
            // Get the existing dataset/datatable and field being used
            string ds = dw.fieldInfoProvider.GetDataSet(ctr);
            string dt = dw.fieldInfoProvider.GetDataTable(ctr);
            string fld = dw.fieldInfoProvider.GetField(ctr);
            string ff = dw.fieldInfoProvider.GetFilterField(ctr);
            // The filter value can reference other controls' values, so it is resolved against the
            // DataWindow before rows are matched.
            string fv = ControlHelper.ResolveStringWithControlValues(dw.fieldInfoProvider.GetFilterValue(ctr), dw);

            DataTable table = DataTableHelper.GetRelevantDataTable(ctr, ds, dt);
            // Grids whose auto-row generation is off are not flagged and are not in the list the
            // wrapper resets.
            if (table != null && !mDataTablesAutoAddedGrids.ContainsKey(table.TableName))
            {
                mDataTablesAutoAddedGrids.Add(table.TableName, new List<DataGridTable>());
                var list = ControlHelper.GetDataGridsByMapping(dw, ds, dt);
                foreach (DataGridTable gr in list)
                {
                    if (ControlHelper.IsAutoRowGenerationEnabled(gr))
                    {
                        mDataTablesAutoAddedGrids[table.TableName].Add(gr);
                        gr.IsDuringAutomaticRowAddition = true;
                    }
                }
            }

            // A control with no field name causes no data change, though it may still have flagged
            // grids above.
            if (table != null && fld != "")
            {
                if (ff != "")
                {
                    DataRow[] oldrow = null;

                    // The "<FreeForm>" marker makes the filter value a DataTable.Select expression
                    // over current rows, not a value to compare.
                    if (ff == "<FreeForm>")
                    {
                        // Select the row in the corresponding table that matches the specified filter
                        oldrow = table.Select(fv, string.Empty, DataViewRowState.CurrentRows);
                    }
                    else
                    {
                        // Matching is an ordinal string comparison of the column's ToString with
                        // the resolved value, skipping deleted and detached rows; e.g. ff "TYPE"
                        // and fv "2" picks rows whose TYPE reads "2".
                        oldrow = table.AsEnumerable().Where(row => row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached && row[ff].ToString().Equals(fv)).ToArray();
                    }

                    if (oldrow.Length > 0)
                    {
                        // Update the value in the datatable
                        var dr1 = oldrow[0];
                        // Reset it only if it allows nulls
                        if (table.Columns[fld].AllowDBNull)
                        {
                            // Only the first matching row is cleared, and a column that disallows
                            // nulls keeps its value.
                            dr1[fld] = System.DBNull.Value;
                        }
                    }
                }
                else
                {
                    // With no filter field, the table's first row is cleared, so a table with no
                    // rows is unchanged.
                    if (table.Rows.Count > 0)
                    {
                        // Reset it only if it allows nulls
                        if (table.Columns[fld].AllowDBNull)
                        {
                            table.Rows[0][fld] = System.DBNull.Value;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Deletes every visible row of a DataView-bound grid and, if auto-row generation is on,
        /// has the grid's add button create a fresh row.
        /// </summary>
        private void ClearDataGrid(DataGridTable dg)
        {
            // Clear the existing rows
            DataView dv = dg.DataSource as DataView;
            if(dv != null)
            {
                dg.SuspendLayout();
                // Deleting a row drops it from the view's current rows, so index 0 moves to the
                // next row until the view is empty.
                while (dv.Count > 0)
                {
                    var e = dv[0];
                    e.Row.Delete();
                }
                dg.ResumeLayout();

                // Grids not bound to a DataView are skipped entirely, including this new-row step.
                if (ControlHelper.IsAutoRowGenerationEnabled(dg))
                {
                    AddButton ab = ControlHelper.FindDataGridAddButton(dg);
                    if (ab != null)
                    {
                        ab.DoAddNewRowIfAutoRowEnabled(true);
                    }
                }

            }
        }

        /// <summary>
        /// Reads whether the check box's bound field holds "Y"; an unbound check box reports its
        /// own Checked state.
        /// </summary>
        private bool IsCheckBoxCheckedInDS(CheckBox chkBox)
        {
            DataWindow dw = this.mDataWindow;

            // Get the existing dataset/datatable and field being used
            string ds = dw.fieldInfoProvider.GetDataSet(chkBox);
            string dt = dw.fieldInfoProvider.GetDataTable(chkBox);
            string fld = dw.fieldInfoProvider.GetField(chkBox);
            string ff = dw.fieldInfoProvider.GetFilterField(chkBox);
            string fv = ControlHelper.ResolveStringWithControlValues(dw.fieldInfoProvider.GetFilterValue(chkBox), dw);

            DataTable table = DataTableHelper.GetRelevantDataTable(chkBox, ds, dt);
            if (fld != "")
            {
                if (ff != "")
                {
                    // Rows are matched as in ClearControl, but without the "<FreeForm>" case, so a
                    // filter field is always treated as a column name.
                    var oldrow = table.AsEnumerable().Where(row => row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached && row[ff].ToString().Equals(fv)).ToArray();

                    if (oldrow.Length > 0)
                    {
                        var dr = oldrow[0];
                        // Only the exact string "Y" counts as checked; null or any other value is
                        // false.
                        if (!dr.IsNull(fld) && ((string)dr[fld] == "Y"))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // No flter-field or filter-value specified, just use the first row, if available			
                    if (table.Rows.Count > 0)
                    {
                        var dr = table.Rows[0];
                        if (!dr.IsNull(fld) && ((string)dr[fld] == "Y"))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                return chkBox.Checked;
            }

            // Reached when a field is bound but no row matches or the table is empty.
            return false;
        }

        
        #endregion  IStrategy Members
    }
}
