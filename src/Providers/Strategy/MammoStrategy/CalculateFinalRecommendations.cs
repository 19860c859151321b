/*
 * Hands the final recommendation calculation to MammoHelper, passing it the data window's whole
 * data set table once FINDINGDETAIL is known to be present. LoadParameters also builds a reverse
 * lookup from each parameter control to its parameter name.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Logging;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy
{
    class CalculateFinalRecommendations : IStrategy
    {
        #region Data Members

        private Dictionary<string,Control> mParametersByParamName= null;
        private Dictionary<Control,string> mParametersByControl= null;

        #endregion

        #region IStrategy Interface Implementation

        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124145m, "CalculateFinalRecommendations");

            // Only the presence of FINDINGDETAIL is checked here; the helper gets the full
            // mHashDataSets collection and takes what it needs from it.
            if (dw.mHashDataSets["FINDINGDETAIL"] == null)
            {
                Logger.Log(124147m, "CalculateFinalRecommendations - findingDetail is null");
                return;
            }

            MammoHelper mammoHelper = new MammoHelper();
            mammoHelper.CalculateFinalRecommendations(dw.mHashDataSets);

            Logger.Log(124146m, "CalculateFinalRecommendations");
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParametersByParamName = parameters;
            mParametersByControl = new Dictionary<Control, string>();

            foreach (string strKey in mParametersByParamName.Keys)
            {
                // Dictionary.Add throws if one control is registered under two parameter names, so
                // each control must appear only once in the parameters.
                mParametersByControl.Add(mParametersByParamName[strKey],strKey);
            }
        }

        #endregion
    }
}
