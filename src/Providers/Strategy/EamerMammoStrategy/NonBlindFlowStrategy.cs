/*
 * Sets DISPLAY_ANOTHER_READER_TEXTBOX to "Y" when the non-blind read flow is enabled and the
 * INTERPRETATION table holds a non-draft row for the sequence id given in
 * ANOTHER_READER_SEQUENCE_ID_TEXTBOX. It only ever writes "Y" and never resets the box. With the
 * flow disabled, an empty id, an id that does not parse, an id of zero or less, or no matching
 * row, the box keeps its value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Logging;
using Velneto.RISr2.r2Common.Interfaces;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy;
using Velneto.RISr2.r2Common.Utils;


namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.EamerMammoStrategy
{
    [RequiredParameter("DISPLAY_ANOTHER_READER_TEXTBOX", typeof(TextBox))]
    [RequiredParameter("ANOTHER_READER_SEQUENCE_ID_TEXTBOX", typeof(TextBox))]
    class NonBlindFlowStrategy : IStrategy
    {
        private Dictionary<string, Control> mParametersByParamName = null;

        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124145, "NonBlindFlowStrategy");

            // The whole check depends on the global GUI configuration switch; when it is off, only
            // the two log calls run.
            if (GUIConfiguration.getInstance().UseNonBlindReadFlow)
            {
                PPSDetail ppsDetail = (PPSDetail)dw.mHashDataSets["PPSDETAIL"];

                if (ppsDetail == null)
                {
                    Logger.Log(124147, "NonBlindFlowStrategy - ppsDetail is null");
                    return;
                }

                if (mParametersByParamName["ANOTHER_READER_SEQUENCE_ID_TEXTBOX"].Text != "")
                {
                    decimal sequenceId = -1;
                    try
                    {

                        // decimal.Parse follows the current culture, and any parse failure returns
                        // before the closing log entry.
                        sequenceId = decimal.Parse(mParametersByParamName["ANOTHER_READER_SEQUENCE_ID_TEXTBOX"].Text);
                    }
                    catch (Exception)
                    {
                        Logger.Log(124147, "NonBlindFlowStrategy - cannot convert sequence id to decimal");
                        return;
                    }
                    if (sequenceId > 0)
                    {
                        // Example: id "2" selects rows with SEQUENCE_ID = 2 AND DRAFT <> 'Y', so
                        // another reader's saved draft does not count as a finished read.
                        PPSDetail.INTERPRETATIONRow[] InterpRows =
                            (PPSDetail.INTERPRETATIONRow[])ppsDetail.INTERPRETATION.Select(ppsDetail.INTERPRETATION.SEQUENCE_IDColumn.ColumnName + " = " + sequenceId + " AND " + ppsDetail.INTERPRETATION.DRAFTColumn.ColumnName + " <> 'Y'");
                        if (InterpRows.Length > 0)
                        {
                            mParametersByParamName["DISPLAY_ANOTHER_READER_TEXTBOX"].Text = "Y";
                        }
                    }
                }
            }

            Logger.Log(124146, "NonBlindFlowStrategy");
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParametersByParamName = parameters;
        }
    }
}
