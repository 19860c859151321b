/*
 * Keeps the resolution fields of the finding selected in the findings grid in step with that
 * finding's SELECTED value. PerformStrategy ignores calls raised by the grid itself and reads the
 * grid's current row. It then either stamps the ResolvedManually status from the FINDINGRESOLUTION
 * lookup or clears the status, reason and note. LoadParameters must run first to fill both
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using CustomControlGrid = Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Logging;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Datastore.WebReference;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy
{
    /// <summary>
    /// Check Manual Resolution Strategy
    /// </summary>
    [
    RequiredParameter("FINDINGS_GRID", typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable)),
    RequiredParameter("RESOLUTION_CHECK_BOX", typeof(System.Windows.Forms.CheckBox))
    ]
    class CheckManualResolutionStrategy : IStrategy
    {
        #region Public
        /// <summary>
        /// CheckManualResolutionStrategy
        /// </summary>
        /// <param name="dw"></param>
        /// <param name="sender"></param>
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124145, "CheckManualResolutionStrategy");

            // Events from the grid are ignored, so only the other registered controls, such as the
            // resolution check box, trigger the update.
            if (mParametersByControl[sender] == "FINDINGS_GRID")
                return;

            DataGridTable findingsGrid = (DataGridTable)mParametersByParamName["FINDINGS_GRID"];
            // The current row is whichever row holds the position in the grid's CurrencyManager
            // for its data source.
            CurrencyManager findingsCM = (CurrencyManager)findingsGrid.BindingContext[findingsGrid.DataSource];

            // this shouldn't happen !!!
            if (findingsCM.Count == 0)
            {
                Logger.Log(124147, "CheckManualResolutionStrategy - row not selected in findings grid");
                return;
            }

            FindingDetail.FINDINGRow findingsRow = (FindingDetail.FINDINGRow)((DataRowView)findingsCM.Current).Row;

            // this shouldn't happen !!!
            if (findingsRow == null)
            {
                Logger.Log(124147, "CheckManualResolutionStrategy - row not selected in findings grid");
                return;
            }

            Velneto.RISr2.Datastore.WebReference.FindingResolution fR = new Velneto.RISr2.Datastore.WebReference.FindingResolution();
            // A missing ResolvedManually code leaves the finding row unchanged.
            fR = (Velneto.RISr2.Datastore.WebReference.FindingResolution)RISDataStore.getInstance().getLookupTable("FINDINGRESOLUTION");
            Velneto.RISr2.Datastore.WebReference.FindingResolution.FINDING_RESOLUTION_STATUSRow[] rows = 
                (Velneto.RISr2.Datastore.WebReference.FindingResolution.FINDING_RESOLUTION_STATUSRow[])
                fR.FINDING_RESOLUTION_STATUS.Select("CODE = 'ResolvedManually'");
            // this shouldn't happen !!!
            if (rows.Length == 0)
            {
                Logger.Log(124147, "CheckManualResolutionStrategy - ResolvedManually code is not defined");
                return;
            }

            // Reads SELECTED from the data row rather than the check box's Checked property.
            // Unselecting clears status, reason and note together, so no reason or note is left
            // without a status.
            if (findingsRow.SELECTED == "Y")
            {
                findingsRow.RESOLUTION_STATUS_KEY = rows[0].FINDING_RESOLUTION_STATUS_KEY;
            }
            else
            {
                findingsRow.SetRESOLUTION_STATUS_KEYNull();
                findingsRow.SetRESOLUTION_REASON_KEYNull();
                findingsRow.SetRESOLUTION_NOTENull();
            }

            Logger.Log(124146, "CheckManualResolutionStrategy");
        }

        /// <summary>
        /// Builds the reverse map; a control registered under two names makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParametersByParamName = parameters;

            //Load the dictionary that allows us to access the parameters via control name instead of parameter name
            mParametersByControl = new Dictionary<Control, string>();
            foreach (string key in mParametersByParamName.Keys)
            {
                mParametersByControl.Add(mParametersByParamName[key], key);
            }
        }

        #endregion Public

        #region Private Members

        /// <summary>
        /// Parameter name to control.
        /// </summary>
        private Dictionary<string, Control> mParametersByParamName = null;

        /// <summary>
        /// Control to parameter name, used to identify the sender.
        /// </summary>
        private Dictionary<Control, String> mParametersByControl = null;

        #endregion Private Members
    }
}
