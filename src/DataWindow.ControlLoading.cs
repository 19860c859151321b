using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Conditional;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    /// <summary>
    /// Loading single controls, filter resolution, tab activation and the other members the
    /// windows, tabs, helpers and strategies call on a DataWindow.
    /// </summary>
    public partial class DataWindow
    {
        public DataSet GetDataSet(string dataSetName)
        {
            return (DataSet)mHashDataSets[dataSetName];
        }

        /// <summary>
        /// Shows the control's value from the data sets: reads it through its mapping (data set,
        /// table, field, filter) and writes it into the control. Grids get a DataView of their
        /// table, combo boxes their lookup items, expression fields their computed value. Loads
        /// asked for while the Suppressor is active are kept until it is released.
        /// </summary>
        public void LoadControl(Control ctr)
        {
            if (ctr == null || ctr.IsDisposed)
                return;
            if (Suppressor.getInstance().isActive())
            {
                Suppressor.getInstance().addCtr(this, ctr);
                return;
            }
            if (mFieldListLimiter != null && !mFieldListLimiter.Contains(ctr.Name))
                return;
            mHashOfControlsThatHaveBeenLoaded[ctr] = true;
            if (ctr is CustomControls.AppointmentCalendar.AppointmentCalendarCtr)
            {
                ((CustomControls.AppointmentCalendar.AppointmentCalendarCtr)ctr).ReloadPatientData();
                return;
            }
            if (!fieldInfoProvider.GetDataLoadingEnabled(ctr))
                return;

            Stopwatch sw;
            if (!mLoadTimeByControlType.TryGetValue(ctr.GetType(), out sw))
            {
                sw = new Stopwatch();
                mLoadTimeByControlType[ctr.GetType()] = sw;
            }
            sw.Start();
            try
            {
                if (ctr is Infragistics.Win.UltraWinChart.UltraChart)
                    EventHelper.RegisterEvent(ctr, "MouseDoubleClick", new MouseEventHandler(ultraChart_MouseDoubleClick));

                if (fieldInfoProvider.GetFieldExpression(ctr).Length > 0)
                {
                    ExpressionHandler prev = prevExpressionHandler[ctr] as ExpressionHandler;
                    ExpressionHandler handler = prev ?? new ExpressionHandler(ctr);
                    prevExpressionHandler[ctr] = handler;
                    handler.DoPopulate(prev, mHashDataSets, this);
                    return;
                }

                if (ctr is DataGrid)
                {
                    LoadDataGrid((DataGrid)ctr);
                    return;
                }

                if (ctr is ComboBox && fieldInfoProvider.GetLookupDataSet(ctr).Length > 0
                    && (!ControlHelper.IsComboLoaded((ComboBox)ctr) || IsComboBoxOutOfDate((ComboBox)ctr)))
                {
                    ControlHelper.PopulateCombo((ComboBox)ctr);
                    mLastUpdated[(ComboBox)ctr] = LookupLastUpdated((ComboBox)ctr);
                }

                int rowCount;
                object value = DataTableHelper.GetValueFromDataSet(ctr, this, mHashDataSets, 0, out rowCount, true);
                if (value is Skip)
                    return;
                if (value == null && !IsMapped(ctr))
                    return;
                ControlHelper.SetValue(ctr, value ?? DBNull.Value);
            }
            finally
            {
                sw.Stop();
            }
        }

        private void LoadDataGrid(DataGrid grid)
        {
            string dataSetName = fieldInfoProvider.GetDataSet(grid);
            string dataTableName = fieldInfoProvider.GetDataTable(grid);
            if (TypeHelper.IsNullOrEmpty(dataSetName, dataTableName))
                return;
            DataSet ds = DataTableHelper.GetDataSet(dataSetName, dataTableName, mHashDataSets);
            if (ds == null || ds.Tables[dataTableName] == null)
                return;
            DataTable dt = ds.Tables[dataTableName];
            string filter = TypeHelper.GetFilterString(fieldInfoProvider.GetFilterField(grid), ResolveFilterValue(fieldInfoProvider.GetFilterValue(grid)), dt, CurrentPPSKey, CurrentSpsID);
            DataView dv = grid.DataSource as DataView;
            if (dv == null || dv.Table != dt || dv.RowFilter != filter)
            {
                grid.DataSource = new DataView(dt, filter, "", DataViewRowState.CurrentRows);
            }
        }

        /// <summary>
        /// Replaces the {c:Control} tokens (and {u:...} user tokens) of a filter value with the
        /// current values of those controls. Null gives "".
        /// </summary>
        public string ResolveFilterValue(string filterValue)
        {
            if (string.IsNullOrEmpty(filterValue))
                return "";
            if (filterValue.IndexOf('{') < 0)
                return filterValue;
            return ControlHelper.ResolveStringWithControlValues(filterValue, this);
        }

        /// <summary>
        /// As ResolveFilterValue, but a {c:Control} token naming a control linked to a grid row
        /// takes that control's field from row rowIndex of the grid instead of the control.
        /// </summary>
        public string ResolveFilterValueAtRow(string filterValue, int rowIndex)
        {
            if (string.IsNullOrEmpty(filterValue))
                return "";
            StringBuilder sb = new StringBuilder();
            int i = 0;
            while (i < filterValue.Length)
            {
                int start = filterValue.IndexOf("{c:", i, StringComparison.OrdinalIgnoreCase);
                int end = start < 0 ? -1 : filterValue.IndexOf('}', start);
                if (start < 0 || end < 0)
                {
                    sb.Append(filterValue.Substring(i));
                    break;
                }
                sb.Append(filterValue.Substring(i, start - i));
                string token = filterValue.Substring(start, end - start + 1);
                string value = ValueAtGridRow(token.Substring(3, token.Length - 4), rowIndex);
                sb.Append(value ?? ResolveFilterValue(token));
                i = end + 1;
            }
            return sb.ToString();
        }

        private string ValueAtGridRow(string controlName, int rowIndex)
        {
            Control ctr = ControlHelper.FindControlByName(controlName, this);
            if (ctr == null)
                return null;
            string gridName = fieldInfoProvider.GetLinkedToDataGridRow(ctr);
            DataGrid grid = gridName.Length == 0 ? null : ControlHelper.FindControlByName(gridName, this) as DataGrid;
            DataView dv = grid == null ? null : grid.DataSource as DataView;
            string field = fieldInfoProvider.GetField(ctr);
            if (dv == null || rowIndex < 0 || rowIndex >= dv.Count || !dv.Table.Columns.Contains(field))
                return null;
            return dv[rowIndex][field].ToString();
        }

        /// <summary>
        /// After a control was loaded: reloads the controls whose defaults or panels depend on it
        /// and runs its strategies.
        /// </summary>
        public void ProcessControlDependencies(Control ctr)
        {
            foreach (Hashtable dependencies in new Hashtable[] { DefaultDependencies, DefaultCtrPanelDependencies })
            {
                List<Control> dependents = dependencies[ctr] as List<Control>;
                if (dependents == null)
                    continue;
                foreach (Control dependent in dependents.ToArray())
                {
                    if (dependent != ctr && !(dependent is StrategyControl))
                        LoadControl(dependent);
                }
            }
            strategyProvider.ExecuteStrategies(ctr);
        }

        /// <summary>
        /// Shows or hides this window's tab page by its ShowCondition controls. Hidden pages are
        /// kept in the TabControl's Tag (a List&lt;TabPage&gt;) and put back, before the first
        /// shown page whose window comes later in the tabs' designed order, when the condition
        /// holds again. A window listed in EXTRA_SHOW_CONDITION is shown or hidden by its host instead.
        /// </summary>
        public void TabActivation()
        {
            if (mControlsCached == null || !(Parent is TabPage))
                return;
            if (mBlnFirstTabActivation)
            {
                mBlnFirstTabActivation = false;
                HasExternalShowCondition = HasExtraShowCondition();
            }
            if (HasExternalShowCondition)
                return;
            bool show = true;
            bool hasCondition = false;
            foreach (Control ctr in mControlsCached)
            {
                if (ctr is ShowCondition)
                {
                    hasCondition = true;
                    show &= ShowThisDW((ShowCondition)ctr);
                }
            }
            if (!hasCondition)
                return;

            TabPage page = (TabPage)Parent;
            TabControl tabControl = page.Parent as TabControl ?? mParkedIn;
            if (tabControl == null && dwc != null)
                tabControl = dwc.dwTabs1.tabControl1;
            if (tabControl == null)
                return;
            List<TabPage> hidden = tabControl.Tag as List<TabPage>;
            if (show && hidden != null && hidden.Contains(page))
            {
                tabControl.TabPages.Insert(tabControl.TabPages.Cast<TabPage>().TakeWhile(p => !p.Controls.OfType<DataWindow>().Any(dw => dw.InitialTabIndex > InitialTabIndex)).Count(), page);
                // The strategies load while the page is still listed as hidden: IdenticalFieldsStrategy_CB reads that list.
                foreach (Control ctr in mControlsCached)
                    if (strategyProvider.IsStrategyOnLoadAndClearableWithCondDWSupport(ctr)) strategyProvider.InvokeIStrategyOnLoadWithCondDWSupportOnLoad(ctr);
                hidden.Remove(page);
            }
            else if (!show && tabControl.TabPages.Contains(page))
            {
                if (hidden == null)
                {
                    hidden = new List<TabPage>();
                    tabControl.Tag = hidden;
                }
                foreach (Control ctr in mControlsCached)
                    if (strategyProvider.IsStrategyOnLoadAndClearableWithCondDWSupport(ctr)) strategyProvider.InvokeIStrategyOnLoadWithCondDWSupportClearState(ctr);
                hidden.Add(page);
                tabControl.TabPages.Remove(page);
                mParkedIn = tabControl;
            }
            page.Enabled = show;
        }

        private bool mBlnFirstTabActivation = true;
        /// <summary>The tab control this window's page was taken out of.</summary>
        private TabControl mParkedIn = null;

        /// <summary>
        /// Final commit before the data sets are saved: the values still pending in edited
        /// controls and drawings go into their rows, and new rows are added.
        /// </summary>
        internal void AboutToSave()
        {
            if (mControlsCachedExcludingLables == null)
                return;
            mAboutToSave = true;
            try
            {
                foreach (Control ctr in mControlsCachedExcludingLables)
                {
                    if (IsMapped(ctr) && fieldInfoProvider.GetDataSavingEnabled(ctr)
                        && (ctr is DrawingControlFinal.DrawingToolControl || fieldInfoProvider.GetDirty(ctr)))
                    {
                        SaveControlToDataset(ctr);
                    }
                }
                if (mNewRowLookup.Count > 0 && Parent != null)
                    AddNewRowsToDataSet();
            }
            finally
            {
                mAboutToSave = false;
            }
        }

        /// <summary>Opens each popup button whose session parameter is not set yet.</summary>
        public void ActivateSessionPopups()
        {
            if (mControlsCachedExcludingLables == null)
                return;
            foreach (Control ctr in mControlsCachedExcludingLables)
            {
                DWPopupButton btn = ctr as DWPopupButton;
                if (btn != null && btn.LinkedSessionParameter.Length > 0 && btn.Enabled
                    && !RisState.GetInstance().ContainsKey(btn.LinkedSessionParameter))
                {
                    btn.ShowDialogOnDataWindowLoad(btn);
                }
            }
        }

        /// <summary>
        /// Reloads the controls mapped to one of the fields given (data set, table and field;
        /// an empty field matches the whole table), after taking the data sets when given.
        /// </summary>
        public List<Control> LoadControls(List<FieldMapping> mappings, ICollection arrDataSets)
        {
            if (arrDataSets != null && arrDataSets.Count > 0)
                mDataSets = arrDataSets;
            List<Control> loaded = new List<Control>();
            if (mControlsCachedExcludingLables == null)
                return loaded;
            foreach (Control ctr in mControlsCachedExcludingLables)
            {
                foreach (FieldMapping mapping in mappings)
                {
                    if (string.Equals(mapping.DataSet, fieldInfoProvider.GetDataSet(ctr), StringComparison.OrdinalIgnoreCase)
                        && string.Equals(mapping.DataTable, fieldInfoProvider.GetDataTable(ctr), StringComparison.OrdinalIgnoreCase)
                        && (string.IsNullOrEmpty(mapping.DataField) || string.Equals(mapping.DataField, fieldInfoProvider.GetField(ctr), StringComparison.OrdinalIgnoreCase)))
                    {
                        LoadControl(ctr);
                        loaded.Add(ctr);
                        break;
                    }
                }
            }
            return loaded;
        }

        /// <summary>True while the window holds no data (never loaded, or last loaded empty).</summary>
        public bool IsClear()
        {
            return mBlnControlIsEmpty;
        }

        /// <summary>Empties the window: every control is cleared and the data sets dropped.</summary>
        public void ResetControl()
        {
            LoadData(null);
        }

        /// <summary>Reloads the controls of every table registered through RegisterTableDependency.</summary>
        public void RefreshControlCollections()
        {
            List<Control> done = new List<Control>();
            foreach (List<Control> controls in mTableDependencies.Values)
            {
                foreach (Control ctr in controls)
                {
                    if (!done.Contains(ctr))
                    {
                        done.Add(ctr);
                        LoadControl(ctr);
                    }
                }
            }
        }

        /// <summary>Puts back the enabled state the control and its dependents had before a background thread started.</summary>
        public void EnableControlAndDepenedentAccordingToSavedStates(Control ctr)
        {
            Dictionary<Control, bool> states;
            if (!mEnableStatusForControlsWaitingForBGThread.TryGetValue(ctr, out states))
                return;
            foreach (KeyValuePair<Control, bool> state in states)
                state.Key.Enabled = state.Value;
            mEnableStatusForControlsWaitingForBGThread.Remove(ctr);
        }

        /// <summary>True when the lookup table behind the combo box changed since the box was filled.</summary>
        public bool IsComboBoxOutOfDate(ComboBox cbx)
        {
            DateTime filled;
            if (!mLastUpdated.TryGetValue(cbx, out filled))
                return false;
            return LookupLastUpdated(cbx) > filled;
        }

        /// <summary>Forgets the combo box's items so that they are filled again on the next load.</summary>
        public void InvalidateComboBoxData(ComboBox cbx)
        {
            mLastUpdated.Remove(cbx);
            ControlHelper.MarkComboAsUnloaded(cbx);
        }

        private DateTime LookupLastUpdated(ComboBox cbx)
        {
            string lookup = fieldInfoProvider.GetLookupDataSet(cbx);
            if (lookup.Length == 0 || !RISDataStore.getInstance().IsLookupTable(lookup))
                return DateTime.MinValue;
            return RISDataStore.getInstance().getLookupTableLastUpdated(lookup);
        }

        /// <summary>
        /// Toggles a chart between filling the whole window and its place in the layout.
        /// </summary>
        public void ultraChart_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Control chart = sender as Control;
            if (chart == null)
                return;
            if (mHtPrevParentByUltraChart.Contains(chart))
            {
                Control prevParent = (Control)mHtPrevParentByUltraChart[chart];
                mHtPrevParentByUltraChart.Remove(chart);
                chart.Dock = DockStyle.None;
                prevParent.Controls.Add(chart);
                object[] place = (object[])mUltraChartTops[chart];
                mUltraChartTops.Remove(chart);
                chart.Bounds = (Rectangle)place[0];
                prevParent.Controls.SetChildIndex(chart, (int)place[1]);
            }
            else if (chart.Parent != null)
            {
                mHtPrevParentByUltraChart[chart] = chart.Parent;
                mUltraChartTops[chart] = new object[] { chart.Bounds, chart.Parent.Controls.GetChildIndex(chart) };
                chart.Parent.Controls.Remove(chart);
                Controls.Add(chart);
                chart.Dock = DockStyle.Fill;
                chart.BringToFront();
            }
        }

        /// <summary>Enables or disables every prescribing-portal button of the window.</summary>
        public void EnableDWPopupWithWebSupportButtons(bool enable)
        {
            foreach (Control ctr in ControlHelper.GetControls(this))
            {
                if (ctr is DWPopupWithWebSupportButton)
                    ctr.Enabled = enable;
            }
        }
    }
}
