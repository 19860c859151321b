/*
 * Marks, in the finding list, which findings are correlated with the finding currently selected in
 * the findings grid. LoadParameters must run first. It stores the name-to-control map and builds
 * the reverse control-to-name map that PerformStrategy uses to tell which registered control
 * raised the call. Any parameter other than the grid itself triggers the work. The work reads the
 * grid's current row, collects the CORRELATED_TO_FINDING_KEY values of that finding's
 * FINDING_CORRELATION rows, and rewrites SELECTED and SELECTED_FINDING_KEY on every VWFINDINGLIST
 * row of the FINDINGDETAIL data set.
 */
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.Logging;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy
{
    [RequiredParameter("FINDINGS_GRID", typeof(DataGridTable))]
    [RequiredParameter("MANUAL_CORRELATION_BUTTON", typeof(Button))]
    [RequiredParameter("FINDING_KEY_AFTER_ROW_WAS_CHANGED", typeof(TextBox))]
    class CheckCorrelatedFindingsStrategy : IStrategy
    {
        /// <summary>
        /// Both maps hold the same pairs in opposite directions and stay null until LoadParameters
        /// is called.
        /// </summary>
        private Dictionary<string, Control> mParametersByParamName = null;
        private Dictionary<Control, string> mParametersByControl = null;

        public void PerformStrategy(Velneto.RISr2.DataWindow.DataWindowBase.DataWindow dw, Control sender)
        {
            Logger.Log(124145, "CheckCorrelatedFindingsStrategy");
            // The indexer throws KeyNotFoundException if sender is not one of the controls passed
            // to LoadParameters.
            string param = mParametersByControl[sender];

            // Events raised by the grid itself are ignored, so only the button or the text box
            // refreshes the marks.
            if (param != "FINDINGS_GRID")
            {
                DataGridTable grid = (DataGridTable)mParametersByParamName["FINDINGS_GRID"];
                CurrencyManager cmForFinding = (CurrencyManager)grid.BindingContext[grid.DataSource];
                if (cmForFinding.Count == 0)
                {
                    Logger.Log(124147, "CheckCorrelatedFindingsStrategy - row not selected in findings grid");
                    return;
                }
                DataRowView selectedFindingDrv = (DataRowView)cmForFinding.Current;
                if (selectedFindingDrv == null)
                {
                    Logger.Log(124147, "CheckCorrelatedFindingsStrategy - row not selected in findings grid");
                    return;
                }
                FindingDetail findingDetail = (FindingDetail)dw.mHashDataSets["FINDINGDETAIL"];
                if (findingDetail == null)
                {
                    Logger.Log(124147, "CheckCorrelatedFindingsStrategy - findingDetail is null");
                    return;
                }

                // The filter is built from the key's text, so selected key 42 gives "FINDING_KEY =
                // 42" and returns only that finding's correlation rows.
                FindingDetail.FINDING_CORRELATIONRow[] correlatedArray = (FindingDetail.FINDING_CORRELATIONRow[])findingDetail.FINDING_CORRELATION.Select("FINDING_KEY = " + selectedFindingDrv["FINDING_KEY"].ToString());
                List<decimal> correlatedFindingKeys = new List<decimal>();
                
                if (correlatedArray.Length > 0)
                {
                    foreach (FindingDetail.FINDING_CORRELATIONRow fcRow in correlatedArray)
                    {
                        correlatedFindingKeys.Add(fcRow.CORRELATED_TO_FINDING_KEY);
                    }
                }

                // Every list row is rewritten. If key 42 is correlated to 7 and 9, rows 7 and 9
                // get "Y" and all others "N", which clears marks left by an earlier selection.
                // Each row also records 42 as SELECTED_FINDING_KEY.
                foreach (FindingDetail.VWFINDINGLISTRow fRow in findingDetail.VWFINDINGLIST)
                {
                    if (correlatedFindingKeys.Contains(fRow.FINDING_KEY))
                    {
                        fRow.SELECTED = "Y";
                    }
                    else
                    {
                        fRow.SELECTED = "N";
                    }
                    fRow.SELECTED_FINDING_KEY = (decimal)selectedFindingDrv["FINDING_KEY"];
                }

                Logger.Log(124146, "CheckCorrelatedFindingsStrategy");
            }
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParametersByParamName = parameters;
            mParametersByControl = new Dictionary<Control,string>();
            // Add throws if two parameter names map to the same control, because the reverse map
            // needs each control once.
            foreach (string paramName in mParametersByParamName.Keys)
            {
                mParametersByControl.Add(mParametersByParamName[paramName], paramName);
            }
        }
    }
}
