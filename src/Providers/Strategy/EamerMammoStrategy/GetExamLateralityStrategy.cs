/*
 * Writes the exam laterality into LATERALITY_TEXT_BOX by passing the PPSDETAIL data set to
 * MammoHelper.GetLaterality and taking element 0 of its result as text. If PPSDETAIL is missing it
 * logs and leaves the box unchanged.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Logging;
using Velneto.RISr2.r2Common.Interfaces;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy;


namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.EamerMammoStrategy
{
    [RequiredParameter("LATERALITY_TEXT_BOX", typeof(TextBox))]
    class GetExamLateralityStrategy : IStrategy
    {
        private Dictionary<string, Control> mParametersByParamName = null;

        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124145, "GetExamLateralityStrategy");

            // A new helper is created on each call, so no state is carried between runs.
            MammoHelper mammoHelper = new MammoHelper();
            PPSDetail ppsDetail = (PPSDetail)dw.mHashDataSets["PPSDETAIL"];

            if (ppsDetail == null)
            {
                Logger.Log(124147, "GetExamLateralityStrategy - ppsDetail is null");
                return;
            }

            (mParametersByParamName["LATERALITY_TEXT_BOX"]).Text =
                mammoHelper.GetLaterality(ppsDetail, true)[0].ToString();
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParametersByParamName = parameters;
        }
    }
}
