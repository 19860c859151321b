/*
 * Adds or removes a FINDING_CORRELATION row for the current row of the prior findings grid, using
 * that row's SELECTED value as the switch. SELECTED_FINDING_KEY becomes FINDING_KEY, and the row's
 * FINDING_KEY becomes CORRELATED_TO_FINDING_KEY. The sender is not examined, so any registered
 * control runs the same update.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using CustomControlGrid = Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Logging;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Controls;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy
{
    /// <summary>
    /// Update Manual Correlation Strategy
    /// </summary>
    [
    RequiredParameter("PRIOR_FINDINGS_GRID", typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable)),
    RequiredParameter("CHECK_BOX", typeof(System.Windows.Forms.CheckBox))
    ]
    class UpdateManualCorrelationStrategy : IStrategy
    {
        #region Public
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124145, "UpdateManualCorrelationStrategy");

            DataGridTable priorFindingsGrid = (DataGridTable)mParametersByParamName["PRIOR_FINDINGS_GRID"];
            // The row acted on is whichever row holds the position in the grid's CurrencyManager
            // for its data source.
            CurrencyManager priorFindingsGridCM = (CurrencyManager)priorFindingsGrid.BindingContext[priorFindingsGrid.DataSource];

            // this shouldn't happen !!!
            if (priorFindingsGridCM.Count == 0)
            {
                Logger.Log(124147, "UpdateManualCorrelationStrategy - row not selected in prior findings grid");
                return;
            }
            DataRowView priorFindingsRow = (DataRowView)priorFindingsGridCM.Current;

            // this shouldn't happen !!!
            if (priorFindingsRow == null)
            {
                Logger.Log(124147, "UpdateManualCorrelationStrategy - row not selected in prior findings grid");
                return;
            }

            FindingDetail findingDetail = (FindingDetail)dw.mHashDataSets["FINDINGDETAIL"];

            // this shouldn't happen !!!
            if (findingDetail == null)
            {
                Logger.Log(124147, "UpdateManualCorrelationStrategy - findingDetail is null");
                return;
            }

            // Only Unchanged and Added rows are searched, so a correlation already marked Deleted
            // is not found and a fresh one is added when the row is ticked again. Example:
            // SELECTED_FINDING_KEY 12 and FINDING_KEY 7 give the filter "FINDING_KEY = 12 AND
            // CORRELATED_TO_FINDING_KEY = 7".
            FindingDetail.FINDING_CORRELATIONRow[] rows = (FindingDetail.FINDING_CORRELATIONRow[])findingDetail.FINDING_CORRELATION.Select(
                "FINDING_KEY = " + priorFindingsRow["SELECTED_FINDING_KEY"].ToString() +
                " AND CORRELATED_TO_FINDING_KEY = " + priorFindingsRow["FINDING_KEY"].ToString(),
                "", DataViewRowState.Unchanged | DataViewRowState.Added);

            // Adding new
            if (priorFindingsRow["SELECTED"].ToString().ToString()=="Y")
            {
                // A prior finding with NEGATIVE_EXAM 'Y' cannot be correlated: the tick is
                // reverted in the data, the grid is repainted, and nothing is added.
                if (!priorFindingsRow.Row.IsNull("NEGATIVE_EXAM") &&
                    priorFindingsRow.Row["NEGATIVE_EXAM"].ToString()=="Y")
                {
                    MessageBoxCS.Show("Can not correlate finding to a negative exam.");
                    priorFindingsRow["SELECTED"] = "N";
                    priorFindingsGrid.Refresh();
                }
                else
                {
                    // A row is added only when none matches, so ticking twice creates no
                    // duplicate. Both key columns are cast to decimal, and
                    // COPIED_FROM_PRIOR_FINDING 'N' marks the row as not copied from a prior
                    // finding.
                    if (rows.Length==0)
                    {
                        FindingDetail.FINDING_CORRELATIONRow row = findingDetail.FINDING_CORRELATION.NewFINDING_CORRELATIONRow();
                        row.FINDING_KEY = (decimal)priorFindingsRow["SELECTED_FINDING_KEY"];
                        row.CORRELATED_TO_FINDING_KEY = (decimal)priorFindingsRow["FINDING_KEY"];
                        row.COPIED_FROM_PRIOR_FINDING = "N";
                        findingDetail.FINDING_CORRELATION.AddFINDING_CORRELATIONRow(row);
                    }
                }
            }
            else
            {
                // Unticking deletes only the first match; an Added match is removed outright,
                // while an Unchanged one is marked Deleted.
                if (rows.Length != 0)
                {
                    rows[0].Delete();
                }
            }

            Logger.Log(124146, "UpdateManualCorrelationStrategy");
        }

        /// <summary>
        /// Only the name-to-control map is kept, because the sender is never looked up here.
        /// </summary>
        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParametersByParamName = parameters;
        }

        #endregion Public

        #region Private Members

        /// <summary>
        /// Parameter name to control.
        /// </summary>
        private Dictionary<string, Control> mParametersByParamName = null;

        #endregion Private Members
    }
}
