/*
 * Recomputes the DURATION of every scheduled procedure in the procedures grid whenever a row of
 * the grid's underlying table changes. LoadParameters hooks the grid's DataSourceChanged so the
 * RowChanged subscription follows the current DataView's table, and Dispose removes it.
 * PerformStrategy sorts all current rows by START_DATETIME, groups them by MODALITY_KEY and walks
 * each group in time order, passing CalculateDuration the row index and a running preparation time
 * that restarts for each modality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using System.Windows.Forms;
using System.Data;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.SchedulerStrategy
{
    [RequiredParameter("SelectedSPSID", typeof(Control))]
    [RequiredParameter("DurationModifierUpDownNumeric", typeof(NumericUpDown))]
    [RequiredParameter("ProceduresGrid", typeof(DataGridTable))]
    public class DurationStrategy : IStrategy, IDisposable
    {
        private Dictionary<string, Control> mParameters;
        /// <summary>
        /// The DataSource the RowChanged handler was last attached to, kept so it can be detached
        /// when the source changes.
        /// </summary>
        private object prevDataSource = null;

        public void PerformStrategy(DataWindow dw, Control sender)
        {
            decimal selectedSPSId;
            // Recalculation runs only when the SelectedSPSID control yields a string that parses
            // as a decimal.
            if (!decimal.TryParse((string)ControlHelper.GetValueFromControl(mParameters["SelectedSPSID"]), out selectedSPSId))
                return;

            DataGridTable dg = mParameters["ProceduresGrid"] as DataGridTable;
            if (dg == null)
                return;

            DataView ordersDataView = dg.DataSource as DataView;
            if (ordersDataView == null)
                return;

            // An empty filter selects every current row; sorting by start time first matters
            // because grouping keeps input order, so within a modality row i-1 is the one
            // scheduled just before row i.
            DataRow[] dataRows = ordersDataView.Table.Select("", "START_DATETIME", DataViewRowState.CurrentRows);
            IEnumerable<IGrouping<object, DataRow>> selectManyProceduersByModality =
                                            from dataRow in dataRows.Cast<DataRow>()
                                            group dataRow by dataRow["MODALITY_KEY"]
                                            into newGroup
                                            select newGroup;

            foreach (var procedures in selectManyProceduersByModality)
            {
                // Preparation time carries from row to row inside one modality and starts again at
                // 0 for the next.
                int preparationTime = 0;
                for (int i = 0; i < procedures.Count(); i++)
                    CalculateDuration(procedures.ToArray(), i, ref preparationTime);
            }
        }

        /// <summary>
        /// Base duration comes from the procedure code and modality plus the row's
        /// DURATION_MODIFIER; UpdateDurationAndPreparationTime then adjusts duration and the
        /// running preparation time by reference, told whether this row starts right after the
        /// previous one.
        /// </summary>
        private void CalculateDuration(DataRow[] dataRows, int i, ref int preparationTime)
        {
            DataRow dataRow = dataRows[i];

            decimal spsId = (decimal)dataRow["SPS_ID"];
            decimal modality = dataRow.IsNull("MODALITY_KEY") ? -1 : (decimal)dataRow["MODALITY_KEY"];
            decimal procedureCodeOfSPS = (decimal)dataRow["SPS_CODE_KEY"];
            decimal durationModifier = (decimal)dataRow["DURATION_MODIFIER"];
            DateTimeObj startTimeObj = (DateTimeObj)dataRow["START_DATETIME"];

            //Duration by modality
            int duration = (int)Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling
                                .ProcedureCodePicker.ProcedureCodePickerCtr.GetDurationForStudyByModality(procedureCodeOfSPS, modality);

            //Add duration modifier
            duration += (int)durationModifier;            

            DateTimeObj prevStartTimeObj = i == 0 ? null : (DateTimeObj)dataRows[i - 1]["START_DATETIME"];
            int prevDuration = i == 0 ? 0 : int.Parse((string)dataRows[i - 1]["DURATION"]);
            // A row overlaps when its start equals the previous start plus that row's duration: a
            // previous 10:00 start lasting 30 makes a 10:30 start overlapping; the first row never
            // is.
            bool overlapping = (i > 0) ? startTimeObj.Date.Equals(prevStartTimeObj.Date.AddMinutes(prevDuration)) : false;

            // Preparation time
            Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker.ProcedureCodePickerCtr.UpdateDurationAndPreparationTime(
                ref duration, ref preparationTime, procedureCodeOfSPS, overlapping);            

            // Writing DURATION raises RowChanged, which reruns PerformStrategy; writing only when
            // the stored string differs lets that chain stop once all durations are stable.
            if (!(dataRow["DURATION"] is string) || (string)dataRow["DURATION"] != duration.ToString())
            {
                dataRow["DURATION"] = duration;
            }
        }        

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParameters = parameters;
            DataGridTable dg = (DataGridTable)mParameters["ProceduresGrid"];
            dg.DataSourceChanged += updateDGProceduresEvents;

            // Attaches to whatever DataSource the grid already has.
            updateDGProceduresEvents(null, null);
        }

        private void updateDGProceduresEvents(object sender, EventArgs e)
        {
            DataGridTable dg = (DataGridTable)mParameters["ProceduresGrid"];
            if (prevDataSource != null)
            {
                if (prevDataSource is DataView)
                {
                    DataView prevDataView = prevDataSource as DataView;
                    prevDataView.Table.RowChanged -= Table_RowChanged;
                }
            }
            prevDataSource = dg.DataSource;
            if (dg.DataSource != null)
            {
                if (dg.DataSource is DataView)
                {
                    DataView ordersDataView = dg.DataSource as DataView;
                    // Removing before adding keeps a single subscription when the same table is
                    // set again.
                    ordersDataView.Table.RowChanged -= Table_RowChanged;
                    ordersDataView.Table.RowChanged += Table_RowChanged;
                }
            }
        }

        void Table_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            PerformStrategy(null, null);
        }

        public void Dispose()
        {
            ((DataGridTable)mParameters["ProceduresGrid"]).DataSourceChanged -= updateDGProceduresEvents;
            DataGridTable dg = (DataGridTable)mParameters["ProceduresGrid"];            
            if (dg.DataSource != null)
            {
                if (dg.DataSource is DataView)
                {
                    DataView ordersDataView = dg.DataSource as DataView;
                    ordersDataView.Table.RowChanged -= Table_RowChanged;
                }
            }
        }     
    }
}
