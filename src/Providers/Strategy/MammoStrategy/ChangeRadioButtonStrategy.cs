/*
 * Makes the registered radio buttons act as one exclusive group: when the sending button becomes
 * checked, every other registered button is unchecked. LoadParameters keys the controls by control
 * so that PerformStrategy can walk them.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Logging;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy
{
    class ChangeRadioButtonStrategy : IStrategy
    {
        #region Data Members

        private Dictionary<string,Control> mParametersByParamName= null;
        private Dictionary<Control,string> mParametersByControl= null;

        #endregion

        #region IStrategy Interface Implementation
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124145m, "ChangeRadioButtonStrategy");

            // The sender must be a RadioButton or the cast throws; an unchecked sender changes
            // nothing, so clearing a button never causes further clearing.
            if (((RadioButton)sender).Checked)
            {
                // The typed foreach casts each key, so every registered control must be a
                // RadioButton.
                foreach (RadioButton rb in mParametersByControl.Keys)
                {
                    if (rb != sender)
                    {
                        rb.Checked = false;
                    }
                }
            }

            Logger.Log(124146m, "ChangeRadioButtonStrategy");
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
