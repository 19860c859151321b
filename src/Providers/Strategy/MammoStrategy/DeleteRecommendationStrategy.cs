/*
 * Deletes the recommendation currently selected in the finding recommendations grid when the
 * delete button is pressed. It then has MammoHelper recompute the final recommendations from the
 * window's data sets. Any other sender returns at once, and LoadParameters must run first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using CustomControlGrid = Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Logging;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy
{
    [
    RequiredParameter("FINDING_RECOMMENDATION_GRID", typeof(Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable)),
    RequiredParameter("DELETE_BUTTON", typeof(System.Windows.Forms.Button))
    ]
    class DeleteRecommendationStrategy : IStrategy
    {
        #region Public
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124145, "DeleteRecommendationStrategy");

            if (mParametersByControl[sender] != "DELETE_BUTTON")
                return;

            DataGridTable recommendationsGrid = (DataGridTable)mParametersByParamName["FINDING_RECOMMENDATION_GRID"];
            // The selected row is whichever row holds the position in the grid's CurrencyManager
            // for its data source.
            CurrencyManager recommendationCM = (CurrencyManager)recommendationsGrid.BindingContext[recommendationsGrid.DataSource];

            // this shouldn't happen !!!
            if (recommendationCM.Count == 0)
            {
                Logger.Log(124147, "DeleteRecommendationStrategy - row not selected in finding's recommendations grid");
                return;
            }
            DataRowView recommendationsRow = (DataRowView)recommendationCM.Current;

            // this shouldn't happen !!!
            if (recommendationsRow == null)
            {
                Logger.Log(124147, "DeleteRecommendationStrategy - row not selected in finding's recommendations grid");
                return;
            }

            // The FINDINGDETAIL check comes before the delete, so a row is never removed without
            // the recalculation that follows it.
            if (dw.mHashDataSets["FINDINGDETAIL"] == null)
            {
                Logger.Log(124147, "CalculateRecommendationsStrategy - findingDetail is null");
                return;
            }

            // Deleting through the DataRowView marks the row Deleted, or removes it entirely if it
            // was added and never accepted.
            recommendationsRow.Delete();

            MammoHelper mammoHelper = new MammoHelper();
            mammoHelper.CalculateFinalRecommendations(dw.mHashDataSets);

            Logger.Log(124146, "CalculateRecommendationsStrategy");
        }

        /// <summary>
        /// Builds the reverse map used to test the sender; a control registered under two names
        /// makes Dictionary.Add throw ArgumentException.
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
        /// Control to parameter name.
        /// </summary>
        private Dictionary<Control, String> mParametersByControl = null;

        #endregion Private Members
    }
}
