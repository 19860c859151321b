/*
 * Drives the overall-interpretation choices on a mammography reading screen, using the control
 * that raised the event to choose what to do. A choice narrows the interpretation options by
 * writing a comma-separated key list into INTERP_OPTION_KEYS, built by filtering the
 * INTERPRETATION_OPTION lookup by active flag, interpretation category and third-reader
 * availability, then by the links to the exam's code key. When a radio or set button fires, the
 * fields of the editable SITE_PROT_EAMER_MM row that are bound to controls inside the
 * interpretation panels are cleared. LoadParameters must run first, because it builds the
 * control-to-name map that identifies the sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.Logging;
using Velneto.RISr2.r2Common.Interfaces;
using System.Data;


namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.EamerMammoStrategy
{
    [RequiredParameter("NEGATIVE_INTERPRETATION_RADIO_BUTTON", typeof(RadioButton))]
    [RequiredParameter("POSITIVE_INTERPRETATION_RADIO_BUTTON", typeof(RadioButton))]
    [RequiredParameter("TECH_RECALL_RADIO_BUTTON", typeof(RadioButton))]
    [RequiredParameter("DISCUSSION_RADIO_BUTTON", typeof(RadioButton))]

    [RequiredParameter("NEGATIVE_INTERPRETATION_SET_BUTTON", typeof(SetControlValueButton))]
    [RequiredParameter("POSITIVE_INTERPRETATION_SET_BUTTON", typeof(SetControlValueButton))]
    [RequiredParameter("TECH_RECALL_SET_BUTTON", typeof(SetControlValueButton))]
    [RequiredParameter("DISCUSSION_SET_BUTTON", typeof(SetControlValueButton))]

    [RequiredParameter("NEGATIVE_INTERPRETATION_PANEL", typeof(Panel))]
    [RequiredParameter("POSITIVE_INTERPRETATION_PANEL", typeof(Panel))]
    [RequiredParameter("TECH_RECALL_PANEL", typeof(Panel))]
    [RequiredParameter("DISCUSSION_PANEL", typeof(Panel))]

    [RequiredParameter("NO_OVERALL_INTERPRETATION_SET", typeof(TextBox))]
    [RequiredParameter("DW_LOADED", typeof(TextBox))]
    [RequiredParameter("INTERP_OPTION_KEYS", typeof(TextBox))]
    class CheckOverallInterpretationStrategy : IStrategy
    {
        /// <summary>
        /// Parameter name to control, as configured.
        /// </summary>
        private Dictionary<string, Control> mParametersByParamName = null;
        /// <summary>
        /// The reverse of mParametersByParamName, built in LoadParameters and used to tell which
        /// named control raised the event.
        /// </summary>
        private Dictionary<Control, string> mParametersByControl = null;

        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124145, "CheckOverallInterpretationStrategy");

            PPSDetail ppsDetail = (PPSDetail)dw.mHashDataSets["PPSDETAIL"];

            if (ppsDetail == null)
            {
                Logger.Log(124147, "CheckOverallInterpretationStrategy - ppsDetail is null");
                return;
            }

            SPSDetail spsDetail = (SPSDetail)dw.mHashDataSets["SPSDETAIL"];

            if (spsDetail == null)
            {
                Logger.Log(124147, "CheckOverallInterpretationStrategy - spsDetail is null");
                return;
            }

            // The code key used to link interpretation options; -1 means it could not be resolved,
            // so nothing is filtered or cleared.
            decimal sps_code_key = getSPSCodeKey(ppsDetail, spsDetail);
            if (sps_code_key == -1)
            {
                Logger.Log(124147, "CheckOverallInterpretationStrategy - sps code key is not found");
                return;
            }

            // the strategy is attached to :
            // NEGATIVE_INTERPRETATION_RADIO_BUTTON, POSITIVE_INTERPRETATION_RADIO_BUTTON, 
            // TECH_RECALL_RADIO_BUTTON, NO_OVERALL_INTERPRETATION_SET and DW_LOADED
            decimal currentDWToDisplay = -1;
            // The display value comes from the first INTERPRETATION row, whatever its READ_ENABLED
            // value; with no rows it stays -1, and DWFilter then adds no condition.
            if (ppsDetail.INTERPRETATION.Count > 0)
            {
                currentDWToDisplay = ppsDetail.INTERPRETATION[0].CURRENT_DW_TO_DISPLAY;
            }

            // NO_OVERALL_INTERPRETATION_SET works as a one-shot flag: at "Y" it selects the
            // negative category, clicks the negative set button, and is reset to "N" so that the
            // next event does not repeat the default.
            if (mParametersByControl.ContainsKey(sender) && mParametersByControl[sender] == "NO_OVERALL_INTERPRETATION_SET" && sender.Text == "Y")
            {
                FilterInterpretationOptionComboxBox("N", currentDWToDisplay, sps_code_key);
                ((SetControlValueButton)mParametersByParamName["NEGATIVE_INTERPRETATION_SET_BUTTON"]).DoClick();
                sender.Text = "N";
            }
            else if (mParametersByControl.ContainsKey(sender) && mParametersByControl[sender] == "DW_LOADED" && sender.Text == "Y")
            {
                // get editable INTERPRETATION row
                PPSDetail.INTERPRETATIONRow[] InterpRows =
                    ppsDetail.INTERPRETATION.Select(ppsDetail.INTERPRETATION.READ_ENABLEDColumn
                    + " = 'Y'" + " OR " + ppsDetail.INTERPRETATION.READ_ENABLEDColumn + " = 'N'") as PPSDetail.INTERPRETATIONRow[];
                // This branch accepts READ_ENABLED 'Y' or 'N', so a read-only row can also restore
                // the filter; returning here leaves DW_LOADED at "Y".
                if (InterpRows.Length == 0)
                {
                    Logger.Log(124147, "CheckOverallInterpretationStrategy - current interpretation row is not found");
                    return;
                }
                if (!InterpRows[0].IsOVERALL_INTERPRETATIONNull())
                {
                    // The stored code goes straight to OverallInterpretationFilter, so only "N",
                    // "A", "D" and "TR" narrow the category; any other stored value filters only
                    // by active flag and reader.
                    FilterInterpretationOptionComboxBox(InterpRows[0].OVERALL_INTERPRETATION, currentDWToDisplay, sps_code_key);
                }
                sender.Text = "N";
            }
            else
            {
                // An unchecked radio button is skipped here, so only the button that becomes
                // selected sets the filter and clicks its set button.
                if (mParametersByControl.ContainsKey(sender) && ((sender is RadioButton) && ((RadioButton)sender).Checked))
                {
                    // Radio to category codes: negative "N", positive "A", tech recall "TR",
                    // discussion "D"; each is paired with its own set button.
                    if (mParametersByControl[sender] == "NEGATIVE_INTERPRETATION_RADIO_BUTTON")
                    {
                        FilterInterpretationOptionComboxBox("N", currentDWToDisplay, sps_code_key);
                        ((SetControlValueButton)mParametersByParamName["NEGATIVE_INTERPRETATION_SET_BUTTON"]).PerformClick();
                    }
                    else if (mParametersByControl[sender] == "POSITIVE_INTERPRETATION_RADIO_BUTTON")
                    {
                        FilterInterpretationOptionComboxBox("A", currentDWToDisplay, sps_code_key);
                        ((SetControlValueButton)mParametersByParamName["POSITIVE_INTERPRETATION_SET_BUTTON"]).PerformClick();
                    }
                    else if (mParametersByControl[sender] == "TECH_RECALL_RADIO_BUTTON")
                    {
                        FilterInterpretationOptionComboxBox("TR", currentDWToDisplay, sps_code_key);
                        ((SetControlValueButton)mParametersByParamName["TECH_RECALL_SET_BUTTON"]).PerformClick();
                    }
                    else if (mParametersByControl[sender] == "DISCUSSION_RADIO_BUTTON")
                    {
                        FilterInterpretationOptionComboxBox("D", currentDWToDisplay, sps_code_key);
                        ((SetControlValueButton)mParametersByParamName["DISCUSSION_SET_BUTTON"]).PerformClick();
                    }
                    else
                    {
                        // A checked radio registered under any other name gets no category
                        // condition, so all active options for the reader are offered.
                        FilterInterpretationOptionComboxBox(String.Empty, currentDWToDisplay, sps_code_key);
                    }
                }
                // Clearing depends only on which control fired, not on its Checked state, so it
                // also runs for the radio that becomes unchecked and for each of the four set
                // buttons.
                if (mParametersByControl.ContainsKey(sender) &&
                    (mParametersByControl[sender] == "NEGATIVE_INTERPRETATION_RADIO_BUTTON" ||
                    mParametersByControl[sender] == "POSITIVE_INTERPRETATION_RADIO_BUTTON" ||
                    mParametersByControl[sender] == "TECH_RECALL_RADIO_BUTTON" ||
                    mParametersByControl[sender] == "DISCUSSION_RADIO_BUTTON" ||
                    mParametersByControl[sender] == "POSITIVE_INTERPRETATION_SET_BUTTON" ||
                    mParametersByControl[sender] == "NEGATIVE_INTERPRETATION_SET_BUTTON" ||
                    mParametersByControl[sender] == "TECH_RECALL_SET_BUTTON" ||
                    mParametersByControl[sender] == "DISCUSSION_SET_BUTTON"))
                {
                    // get site prot row
                    DataRow SiteProtRow = FindSiteProtRow(dw);
                    // A null row means there is no PPSDETAIL data set, no editable interpretation,
                    // no SITE_PROT_EAMER_MM table or no matching row, and nothing is cleared.
                    if (SiteProtRow != null)
                    {
                        // clear data
                        ClearData(dw, mParametersByParamName["NEGATIVE_INTERPRETATION_PANEL"], SiteProtRow);
                        ClearData(dw, mParametersByParamName["POSITIVE_INTERPRETATION_PANEL"], SiteProtRow);
                        ClearData(dw, mParametersByParamName["TECH_RECALL_PANEL"], SiteProtRow);

                        // clear other data
                        if (mParametersByParamName.ContainsKey("DISCUSSION_PANEL"))
                        {
                            ClearData(dw, mParametersByParamName["DISCUSSION_PANEL"], SiteProtRow);
                        }
                    }
                }

                Logger.Log(124146, "CheckOverallInterpretationStrategy");
            }
        }

        /// <summary>
        /// Builds INTERP_OPTION_KEYS in two passes over the cached lookup data set. Example: "TR"
        /// with display value 3 selects options where ACTIVE = 'Y' AND OVERALL_INTERPRETATION =
        /// 'TechRecall' AND AVAILABLE_TO_THIRD_READER = 'Y'; if those are keys 4 and 7 and the code
        /// key is 55, link rows with SPS_CODE_KEY = 55, ACTIVE = 'Y' and INTERPRETATION_OPTION_KEY
        /// IN (4,7) are chosen, and their own keys, say 101 and 102, are written as "101,102".
        /// </summary>
        private void FilterInterpretationOptionComboxBox(string overallInterpretation, decimal currentDWToDisplay, decimal SPSCodeKey)
        {
            // The new instance only supplies DataSetName for the lookup call and is then replaced
            // by the cached table.
            InterpretationOption lookupData = new Velneto.RISr2.Datastore.WebReference.InterpretationOption();
            lookupData = RISDataStore.getInstance().getLookupTable(lookupData.DataSetName) as Datastore.WebReference.InterpretationOption;
            //find all active options
            var interpOptions = (Datastore.WebReference.InterpretationOption.INTERPRETATION_OPTIONRow[])
                lookupData.INTERPRETATION_OPTION.Select(lookupData.INTERPRETATION_OPTION.ACTIVEColumn + " = 'Y'"
                        + OverallInterpretationFilter(overallInterpretation)
                        + DWFilter(currentDWToDisplay));
            // The key list is used twice, once by Count and once by string.Join, and each use
            // evaluates the query again.
            var interpOptionKeys = interpOptions.Select(row => row.INTERPRETATION_OPTION_KEY);//linq
            if (interpOptionKeys.Count() > 0)
            {
                var interpSPSOptions = (Datastore.WebReference.InterpretationOption.INTERP_OPTION_X_SPS_CODERow[])
                    lookupData.INTERP_OPTION_X_SPS_CODE.Select(lookupData.INTERP_OPTION_X_SPS_CODE.SPS_CODE_KEYColumn
                    + " = " + SPSCodeKey + " AND "
                    + lookupData.INTERP_OPTION_X_SPS_CODE.ACTIVEColumn + " = 'Y' AND "
                    + lookupData.INTERP_OPTION_X_SPS_CODE.INTERPRETATION_OPTION_KEYColumn + " IN ("
                    + string.Join(",", interpOptionKeys.Select(key => key.ToString()).ToArray()) + ")");
                var interpSPSOptionKeys = interpSPSOptions.Select(row => row.INTERP_OPTION_X_SPS_CODE_KEY);
                if (interpSPSOptionKeys.Count() > 0)
                {
                    ControlHelper.SetValue(mParametersByParamName["INTERP_OPTION_KEYS"], string.Join(",", interpSPSOptionKeys.Select(key => key.ToString()).ToArray()));
                }
                else
                {
                    // if there is no key found, it should NOT 0. The 'INTERP_OPTION_KEYS' referred in WHERE clause
                    // if we use 0, the result returned from getData will be all.
                    ControlHelper.SetValue(mParametersByParamName["INTERP_OPTION_KEYS"], ((decimal)(-1)).ToString());
                }
            }
            else
            {
                // No active option matches the category and reader, so the same -1 value is
                // written as when no link row matches.
                ControlHelper.SetValue(mParametersByParamName["INTERP_OPTION_KEYS"], ((decimal)(-1)).ToString());
            }
        }

        /// <summary>
        /// Finds the SITE_PROT_EAMER_MM row that belongs to the first INTERPRETATION row with
        /// READ_ENABLED 'Y', matched on INTERPRETATION_KEY. The filter uses the interpretation
        /// table's column name, so it depends on the site-prot table having a column with the same
        /// name. It returns the first match, or null at any step that finds nothing.
        /// </summary>
        private DataRow FindSiteProtRow(DataWindow dw)
        {
            PPSDetail ppsDetail = (PPSDetail)dw.mHashDataSets["PPSDETAIL"];

            if (ppsDetail == null)
            {
                Logger.Log(124147, "CheckOverallInterpretationStrategy - ppsDetail is null");
                return null;
            }

            // get editable INTERPRETATION row
            PPSDetail.INTERPRETATIONRow[] InterpRows = (PPSDetail.INTERPRETATIONRow[])ppsDetail.INTERPRETATION.Select(ppsDetail.INTERPRETATION.READ_ENABLEDColumn + " = 'Y'");
            if (InterpRows.Length == 0)
            {
                Logger.Log(124147, "CheckOverallInterpretationStrategy - Editable interpretation row is not found");
                return null;
            }

            DataRow[] SiteProtRows = null;
            // The site-prot table is optional in the data set, and when it is missing the method
            // returns null without logging.
            if (ppsDetail.Tables.Contains("SITE_PROT_EAMER_MM"))
            {
                // get SITE_PROT_EAMER_MM row by interpretation key
                SiteProtRows = ppsDetail.Tables["SITE_PROT_EAMER_MM"].Select(ppsDetail.INTERPRETATION.INTERPRETATION_KEYColumn + " = " + InterpRows[0].INTERPRETATION_KEY);
                if (SiteProtRows.Length == 0)
                {
                    Logger.Log(124147, "CheckOverallInterpretationStrategy - Editable site prot row is not found");
                    return null;
                }
            }

            return SiteProtRows != null ? SiteProtRows[0] : null;
        }

        /// <summary>
        /// Walks the panel's controls recursively and sets each SITE_PROT_EAMER_MM field bound to a
        /// leaf control to DBNull. A DrawingToolControl is handled as a leaf even when it has child
        /// controls. Containers are not checked for a binding of their own.
        /// </summary>
        private void ClearData(DataWindow dw, Control panel, DataRow SiteProtRow)
        {
            foreach (Control ctrl in panel.Controls)
            {
                if (!(ctrl is DrawingControlFinal.DrawingToolControl) && ctrl.Controls.Count > 0)
                {
                    ClearData(dw, ctrl, SiteProtRow);
                }
                else
                {
                    string dataTable = dw.fieldInfoProvider.GetDataTable(ctrl);
                    string headerField = dw.fieldInfoProvider.GetField(ctrl);
                    if (dataTable == "SITE_PROT_EAMER_MM")
                    {
                        // The key, parent key, sequence and sort-order fields are kept so the row
                        // still identifies itself and keeps its place.
                        if (headerField != "SITE_PROT_EAMER_MM_KEY"
                            && headerField != "INTERPRETATION_KEY"
                            && headerField != "SEQUENCE_ID"
                            && headerField != "DISPLAY_SORT_ORDER")
                        {
                            SiteProtRow[headerField] = DBNull.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the code key in order: PPS_CODE_KEY of the first PPS row if set; otherwise
        /// SPS_X_PPS by PPS_KEY, then SPS by SPS_ID, then that row's SPS_CODE_KEY; otherwise -1.
        /// PPS must have at least one row, because PPS[0] throws on an empty table.
        /// </summary>
        private decimal getSPSCodeKey(PPSDetail ppsDetail, SPSDetail spsDetail)
        {
            if (!ppsDetail.PPS[0].IsPPS_CODE_KEYNull())
            {
                return ppsDetail.PPS[0].PPS_CODE_KEY;
            }
            else
            {
                SPSDetail.SPS_X_PPSRow[] rows =
                    spsDetail.SPS_X_PPS.Select(spsDetail.SPS_X_PPS.PPS_KEYColumn.ColumnName + " = " + ppsDetail.PPS[0].PPS_KEY) as SPSDetail.SPS_X_PPSRow[];
                if (rows.Length > 0)
                {
                    SPSDetail.SPSRow[] spsRows =
                        spsDetail.SPS.Select(spsDetail.SPS.SPS_IDColumn.ColumnName + " = " + rows[0].SPS_ID) as SPSDetail.SPSRow[];
                    if (spsRows.Length > 0)
                    {
                        return spsRows[0].SPS_CODE_KEY;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Maps a category code to an extra condition: "N" keeps only 'Normal', "A" and "D" both
        /// exclude 'TechRecall', "TR" keeps only 'TechRecall', and any other value, including
        /// empty, adds nothing.
        /// </summary>
        private string OverallInterpretationFilter(string overallInterpretation)
        {
            if (overallInterpretation == "N")
            {
                return " AND OVERALL_INTERPRETATION = 'Normal'";
            }
            else if (overallInterpretation == "A" || overallInterpretation == "D")
            {
                return " AND OVERALL_INTERPRETATION <> 'TechRecall'";
            }
            else if (overallInterpretation == "TR")
            {
                return " AND OVERALL_INTERPRETATION = 'TechRecall'";
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Only display value 3 restricts the options to those marked for the third reader; any
        /// other value, including -1, adds nothing.
        /// </summary>
        private string DWFilter(decimal currentDWToDisplay)
        {
            if (currentDWToDisplay == 3)
            {
                return " AND AVAILABLE_TO_THIRD_READER = 'Y'";
            }
            return string.Empty;
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            mParametersByParamName = parameters;
            // Add throws if one control is registered under two names, because each control must
            // map to a single parameter name.
            mParametersByControl = new Dictionary<Control, string>();
            foreach (string paramName in mParametersByParamName.Keys)
            {
                mParametersByControl.Add(mParametersByParamName[paramName], paramName);
            }
        }
    }
}
