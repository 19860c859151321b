/*
 * Simulates a click on a configured set-value button when the strategy runs at data-window level.
 * It hides the owning form behind a loading screen during the click and refreshes the data window
 * afterwards. LoadParameters only stores the parameter dictionary, so it must run before
 * PerformStrategy; calls that pass a sender control are ignored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Datastore;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy
{
    [RequiredParameter("NEGATIVE_INTERPRETATION_SET_BUTTON", typeof(SetControlValueButton))]
    public class NegativeButtonClickedStrategy : IStrategy
    {
        public static string Identifier = "NegativeButtonClickedStrategy";

        // Dictionary to access controls by parameter name
        private Dictionary<string, Control> mParametersByParamName = null;

        #region IStrategy Members

        public void PerformStrategy(DataWindow dw, Control sender)
        {
            // we do nothing when this strategy is attached to a control (it is supposed to be attached as a dw strategy only)
            if (sender == null)
            {
                DataWindow parentWd = ControlHelper.FindParentDataWindow(
                    mParametersByParamName["NEGATIVE_INTERPRETATION_SET_BUTTON"]);

                // Starting from the data window, FindParent climbs Parent links to the first Form,
                // so frm is null if the window sits on no form.
                Form frm = FindParent(parentWd);
                GuiHelper.HideWithLoadingScreen(frm);

                // set values
                if (mParametersByParamName.ContainsKey("NEGATIVE_INTERPRETATION_SET_BUTTON"))
                {
                    ((SetControlValueButton)mParametersByParamName["NEGATIVE_INTERPRETATION_SET_BUTTON"]).PerformClick();
                }
                else
                {
                    throw new Exception();
                }

                // Refresh runs after the click, so the data window repaints with the values the
                // button set, and it runs before the loading screen is removed.
                parentWd.Refresh();

                GuiHelper.RemoveLoadingScreen(frm);
            }
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParametersByParamName = parameters;            
        }

        /// <summary>
        /// Works recursively: it returns the control itself if it is a Form, otherwise it asks its
        /// Parent, and it returns null once the chain ends without a Form.
        /// </summary>
        private Form FindParent(Control aCtr)
        {
            if (aCtr == null)
            {
                return null;
            }

            if (aCtr is Form)
            {
                return aCtr as Form;
            }

            return FindParent(aCtr.Parent);
        }

        #endregion
    }
}
