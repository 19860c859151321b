/*
 * Recomputes the final assessment from the individual findings whenever the strategy fires.
 * MammoHelper.GetWorstBiradsAndClosestFollowup derives a BIRADS key and a follow-up value from
 * FINDINGDETAIL, and both are written into the first FINAL_ASSESMENT row, replacing what was
 * there.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Logging;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy
{
    [RequiredParameter("FINDINGS_GRID", typeof(CustomControls.Grid.DataGridTable))]
    [RequiredParameter("BIRADS", typeof(ComboBox))]
    [RequiredParameter("SIDE", typeof(ComboBox))]
    [RequiredParameter("FOLLOWUP", typeof(ComboBox))]
    [RequiredParameter("FINDING_AUTO_RECOMMENDATIONS_BUTTON", typeof(Button))]
    class CalculateFinalBiradsAndFollowupStrategy : IStrategy
    {
        #region Data Members

        private Dictionary<string, Control> mParameters= null;

        #endregion

        #region IStrategy Interface Implementation

        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124145m, "CalculateFinalBiradsAndFollowupStrategy");

            FindingDetail findingDetail = (FindingDetail)dw.mHashDataSets["FINDINGDETAIL"];
            if (findingDetail == null)
            {
                Logger.Log(124147m, "CalculateFinalBiradsAndFollowupStrategy - findingDetail is null");
                return;
            }

            MammoHelper mammoHelper = new MammoHelper();

            decimal decBiradsKey;
            decimal decFollowup;

            // Both values come back as out parameters, so the locals are always assigned before
            // they are stored, whatever the helper picks.
            mammoHelper.GetWorstBiradsAndClosestFollowup(findingDetail, out decBiradsKey, out decFollowup);
            // Only row 0 is written, so FINAL_ASSESMENT must already hold a row here; an empty
            // table makes this index throw.
            findingDetail.FINAL_ASSESMENT[0].BIRADS_KEY = decBiradsKey;
            findingDetail.FINAL_ASSESMENT[0].FOLLOWUP_TIME = decFollowup;

            Logger.Log(124146m, "CalculateFinalBiradsAndFollowupStrategy");
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParameters = parameters;
        }
        #endregion
    }
}
