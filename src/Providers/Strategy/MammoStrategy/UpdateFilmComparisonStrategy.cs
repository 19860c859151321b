/*
 * Keeps the FILM_COMPARISON table of the finding data in step with the selection check box of the
 * prior exams grid. When the CHECK_BOX control fires, the current prior exam row is read through
 * the grid's CurrencyManager. It is matched against existing comparisons by report key when the
 * prior has one, and by PPS key otherwise. A selected prior gets a comparison row if none exists,
 * and a deselected prior loses its first matching comparison. LoadParameters builds the
 * control-to-name map that tells PerformStrategy which parameter control sent the event.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Logging;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy
{
    [RequiredParameter("PRIOR_EXAMS_GRID", typeof(DataGridTable))]
    [RequiredParameter("FILM_COMPARISON_GRID", typeof(DataGridTable))]
    [RequiredParameter("CHECK_BOX", typeof(CheckBox))]
    class UpdateFilmComparisonStrategy : IStrategy
    {
        #region Data Members

        private Dictionary<string,Control> mParametersByParamName= null;
        private Dictionary<Control,string> mParametersByControl= null;

        #endregion

        #region IStrategy Interface Implementation

        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124145m, "UpdateFilmComparisonStrategy");

            // The indexer throws KeyNotFoundException if the sender was not passed in as a
            // parameter; events from the two grids return here without changes.
            if (mParametersByControl[sender] != "CHECK_BOX") {return; }

            DataGridTable priorExamGrid = (DataGridTable)mParametersByParamName["PRIOR_EXAMS_GRID"];
            // The CurrencyManager tracks the grid's current position, which identifies the prior
            // exam to act on; a Count of 0 means the grid has no rows.
            CurrencyManager cm = (CurrencyManager)priorExamGrid.BindingContext[priorExamGrid.DataSource];
            if (cm.Count == 0)
            {
                Logger.Log(124147m, "UpdateFilmComparisonStrategy - row not selected in prior findings grid");
                return;
            }

            FindingDetail.VWEXAMLISTRow newPriorRow = (FindingDetail.VWEXAMLISTRow)((DataRowView)cm.Current).Row;
            if (newPriorRow == null)
            {
                Logger.Log(124147m, "UpdateFilmComparisonStrategy - row not selected in prior findings grid");
                return;
            }

            DataGridTable filmComparisonGrid = (DataGridTable)mParametersByParamName["FILM_COMPARISON_GRID"];
            if (filmComparisonGrid == null)
            {
                Logger.Log(124147m, "UpdateFilmComparisonStrategy - film comparison data grid is not found");
                return;
            }

            FindingDetail findingDetail = (FindingDetail)dw.mHashDataSets["FINDINGDETAIL"];
            if (findingDetail == null)
            {
                Logger.Log(124147m, "UpdateFilmComparisonStrategy - findingDetail is null");
                return;
            }

            FindingDetail.FILM_COMPARISONRow[] rows; 
            if (!newPriorRow.IsREPORT_KEYNull())
            {
                // CurrentRows leaves out rows that are already deleted, so a comparison removed
                // earlier is not matched and reselecting adds a fresh row.
                rows = (FindingDetail.FILM_COMPARISONRow[])findingDetail.FILM_COMPARISON.Select("COMPARED_TO_REPORT_KEY = " + newPriorRow.REPORT_KEY, "", DataViewRowState.CurrentRows);
            }
            else
            { 
                rows = (FindingDetail.FILM_COMPARISONRow[])findingDetail.FILM_COMPARISON.Select("COMPARED_TO_PPS_KEY = " + newPriorRow.PPS_KEY, "", DataViewRowState.CurrentRows);
            }

            if (newPriorRow.SELECTED == "Y")
            {
                // Adding only when no match exists keeps at most one comparison per prior. For
                // example, a prior with REPORT_KEY 42 that fires as selected twice still yields a
                // single row with COMPARED_TO_REPORT_KEY 42.
                if (rows.Length == 0)
                {
                    FindingDetail.FILM_COMPARISONRow newRow = findingDetail.FILM_COMPARISON.NewFILM_COMPARISONRow();
                    if (!newPriorRow.IsREPORT_KEYNull())
                    {
                        newRow.COMPARED_TO_REPORT_KEY = newPriorRow.REPORT_KEY;
                        newRow.COMPARED_TO_REPORT_VERSION = newPriorRow.REPORT_MAX_VERSION;
                    }
                    else
                    {
                        newRow.COMPARED_TO_PPS_KEY = newPriorRow.PPS_KEY;
                    }

                    findingDetail.FILM_COMPARISON.AddFILM_COMPARISONRow(newRow);
                }
            }
            else
            {
                if (rows.Length > 0)
                {
                    // Only the first match is deleted. Delete marks a loaded row as deleted and
                    // removes a row that was only added; focus then moves to the film comparison
                    // grid.
                    rows[0].Delete();
                    filmComparisonGrid.Select();
                }
            }

            Logger.Log(124146m, "UpdateFilmComparisonStrategy");
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParametersByParamName = parameters;
            mParametersByControl = new Dictionary<Control, string>();

            foreach (string strKey in mParametersByParamName.Keys)
            {
                mParametersByControl.Add(mParametersByParamName[strKey],strKey);
            }
        }
        #endregion
    }
}
