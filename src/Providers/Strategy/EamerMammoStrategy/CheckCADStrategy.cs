/*
 * Copies the CAD check box state into FINAL_INTERPRETATION of the first INTERPRETATION row whose
 * READ_ENABLED is 'Y', as "Y" when the sender is a checked CheckBox and "N" otherwise. When no
 * PPSDETAIL data set or no such row exists, it logs and changes nothing.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Logging;
using Velneto.RISr2.r2Common.Interfaces;


namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.EamerMammoStrategy
{
    [RequiredParameter("CAD_CHECK_BOX", typeof(CheckBox))]
    class CheckCADStrategy : IStrategy
    {
        private Dictionary<string, Control> mParametersByParamName = null;

        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124145, "CheckCADStrategy");

            PPSDetail ppsDetail = (PPSDetail)dw.mHashDataSets["PPSDETAIL"];

            if (ppsDetail == null)
            {
                Logger.Log(124147, "CheckCADStrategy - ppsDetail is null");
                return;
            }

            // get editable INTERPRETATION row
            PPSDetail.INTERPRETATIONRow[] InterpRows = (PPSDetail.INTERPRETATIONRow[])ppsDetail.INTERPRETATION.Select(ppsDetail.INTERPRETATION.READ_ENABLEDColumn + " = 'Y'");
            if (InterpRows.Length == 0)
            {
                Logger.Log(124147, "CheckCADStrategy - editable interpretation row is not found");
                return;
            }

            // Any sender that is not a CheckBox, including a null one, falls through to "N".
            if (sender is CheckBox && ((CheckBox)sender).Checked)
            {
                InterpRows[0].FINAL_INTERPRETATION = "Y";
            }
            else
            {
                InterpRows[0].FINAL_INTERPRETATION = "N";
            }

            Logger.Log(124146, "CheckCADStrategy");
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParametersByParamName = parameters;
        }
    }
}
