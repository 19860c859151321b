/*
 * Clicking the ThisControl strategy control clicks every radio button near it whose bound item
 * value is 0. LoadParameters resolves the control's data window and subscribes to its Click event.
 * The handler then walks the container that holds the control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.QualityAssuranceStrategy
{
    [RequiredParameter("ThisControl", typeof(StrategyControl))]
    public class SetNARadioButtonStrategy : IStrategy
    {
        #region Data Members

        private StrategyControl stratSetNARadioButton;
        private DataWindow mDW = null;

        #endregion Data Members

        #region IStrategy Interface Implementation
        public void LoadParameters(System.Collections.Generic.Dictionary<string, System.Windows.Forms.Control> parameters)
        {
            this.stratSetNARadioButton = (StrategyControl)parameters["ThisControl"];
            // The data window is resolved once here and reused by every click, both to find the
            // control and to read item values.
            mDW = ControlHelper.FindParentDataWindow(stratSetNARadioButton);
            stratSetNARadioButton.Click += new EventHandler(SetNARadioButtonStrategy_OnClick);
        }

        private void SetNARadioButtonStrategy_OnClick(object sender, EventArgs e)
        {
            Control theControl = ControlHelper.FindControlByName(stratSetNARadioButton.Name, mDW);
            SetNARadioButtons(theControl.Parent);
        }

        private void SetNARadioButtons(Control container)
        {
            foreach (Control ctl in container.Controls)
            {
                // Radio buttons are tested by item value and never searched inside; any other
                // control with children is searched recursively, so buttons in nested panels are
                // reached.
                if (ctl is RadioButton)
                {
                    // PerformClick raises the button's Click as if the user had clicked it, so its
                    // normal click handling runs.
                    if (mDW.fieldInfoProvider.GetItemValue((ctl as RadioButton)) == "0")
                    {
                        (ctl as RadioButton).PerformClick();
                    }
                }
                else if (ctl.HasChildren)
                {
                    SetNARadioButtons(ctl);
                }
            }
        }

        /// <summary>
        /// Calls through the generic strategy path have no effect; the behaviour comes from the
        /// Click handler wired in LoadParameters.
        /// </summary>
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            
        }
        #endregion IStrategy Interface Implementation
    }
}
