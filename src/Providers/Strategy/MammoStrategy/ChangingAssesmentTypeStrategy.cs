/*
 * Keeps a finding set in step with the assessment-type radio buttons when the user switches
 * between auto ("A") and negative ("N"). PerformStrategy first checks whether the switch is
 * allowed. It refuses the switch and restores the earlier button when any finding has CAN_DELETE
 * 'N', and it asks before existing findings are discarded. It then applies the switch: negative
 * replaces the findings with one generated negative finding and its recommendations, while auto
 * drops the findings and report recommendations and may copy prior findings in. The last applied
 * type lives in the PREVIOUS_STATE text box, written at the end of each applied switch;
 * LoadParameters must run first, since every step reads the dictionaries it fills.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using CustomControlGrid = Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Logging;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.ControlIntercept;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy
{
    /// <summary>
    /// The three controls are looked up by these names in both dictionaries; within this class the
    /// PREVIOUS_STATE text box is only read and written as storage for the last applied type code.
    /// </summary>
    [
    RequiredParameter("NEGATIVE_RADIO_BUTTON", typeof(System.Windows.Forms.RadioButton)),
    RequiredParameter("AUTO_RADIO_BUTTON", typeof(System.Windows.Forms.RadioButton)),
    RequiredParameter("PREVIOUS_STATE", typeof(System.Windows.Forms.TextBox))
    ]
    class ChangingAssesmentTypeStrategy : IStrategy
    {
        #region Public
        /// <summary>
        /// The same condition is tested twice: the first test only validates and sets
        /// removeFindingFlag, the second applies the change. Both tests match the same way because
        /// PREVIOUS_STATE is not written until the end of the second. Only the radio button that
        /// has just become checked passes the Checked test, so an unchecking event does nothing
        /// beyond logging. The sender must be a registered control, or the reverse-map lookup
        /// throws KeyNotFoundException.
        /// </summary>
        public void PerformStrategy(DataWindow dw, Control sender)
        {
            Logger.Log(124145, "ChangingAssesmentTypeStrategy");

            // Without the finding data set nothing can be validated or applied, so the method
            // stops before reading any state.
            FindingDetail findingDetail = (FindingDetail)dw.mHashDataSets["FINDINGDETAIL"];
            if (findingDetail == null)
            {
                Logger.Log(124147, "ChangingAssesmentTypeStrategy - findingDetail is null");
                return;
            }

            // Stays false when switching to negative with no current findings, so nothing is
            // collected for deletion; it becomes true only after every refusal check has passed.
            bool removeFindingFlag = false;

            // Find out if someone changed the assesment type from auto to negative
            if (mParametersByControl[sender] == "NEGATIVE_RADIO_BUTTON" &&
                ((System.Windows.Forms.RadioButton)sender).Checked &&
                GetPreviousState(findingDetail) == "A")
            {
                // Any finding marked CAN_DELETE 'N' blocks the switch, because switching to
                // negative would have to delete that finding along with the others.
                FindingDetail.FINDINGRow[] rows = (FindingDetail.FINDINGRow[])findingDetail.FINDING.Select("CAN_DELETE = 'N'");
                if (rows.Length != 0)
                {
                    // this shouldn't happen
                    MessageBoxCS.Show("Assesment type can not be changed to negative when study was already approved",
                        "Assesment Type", MessageBoxButtons.OK);
                    ResetToPreviousState(findingDetail);
                    return;
                }
                else
                {
                    // An empty filter with CurrentRows returns every row that is not deleted, so
                    // the question is asked only when there are findings to lose.
                    rows = (FindingDetail.FINDINGRow[])findingDetail.FINDING.Select("", "", DataViewRowState.CurrentRows);
                    if (rows.Length != 0)
                    {
                        DialogResult result = MessageBoxCS.Show("Changing assesment type to negative will delete all existing findings, do you want to proceed?",
                            "Assesment Type", MessageBoxButtons.YesNo);
                        // Declining restores the earlier radio button and the ASSESMENT_TYPE
                        // column before anything in the data set has been changed.
                        if (result == DialogResult.No)
                        {
                            ResetToPreviousState(findingDetail);
                            return;
                        }
                        removeFindingFlag = true;
                    }
                }

            }
            // Find out if someone changed the assesment type from negative to auto
            else if (mParametersByControl[sender] == "AUTO_RADIO_BUTTON" &&
                ((System.Windows.Forms.RadioButton)sender).Checked &&
                GetPreviousState(findingDetail) == "N")
            {
                //if there is a negative finding then remove it AND exam has to be reassesed
                FindingDetail.FINDINGRow[] rows = (FindingDetail.FINDINGRow[])findingDetail.FINDING.Select("CAN_DELETE = 'N'");
                if (rows.Length != 0)
                {
                    // this shouldn't happen
                    MessageBoxCS.Show("Assesment type can not be changed from negative to auto when study was already approved",
                        "Assesment Type", MessageBoxButtons.OK);
                    ResetToPreviousState(findingDetail);
                    return;
                }
                else
                {
                    // A switch back to auto always discards the current findings, including the
                    // negative finding, without asking.
                    removeFindingFlag = true;
                }
            }


            // Find out if someone changed the assesment type from auto to negative
            if (mParametersByControl[sender] == "NEGATIVE_RADIO_BUTTON" &&
                ((System.Windows.Forms.RadioButton)sender).Checked &&
                GetPreviousState(findingDetail) == "A")
            {
                Logger.Log(124148, "ChangingAssesmentTypeStrategy - changing to negative");

                Birads biradsTable = new Birads();
                biradsTable = (Birads)RISDataStore.getInstance().getLookupTable("BIRADS");
                // The negative finding takes its BIRADS key and default follow-up time from the
                // first lookup row whose CODE is 'C1'; with no such row the switch is undone
                // rather than creating a finding without those values.
                Birads.BIRADSRow[] biradsRows = (Birads.BIRADSRow[])biradsTable.BIRADS.Select("CODE = 'C1'");
                // this shouldn't happen
                if (biradsRows.Length == 0)
                {
                    Logger.Log(124147, "ChangingAssesmentTypeStrategy - Negative BIRADS is not configured properly");
                    ResetToPreviousState(findingDetail);
                    return;
                }

                List<int> findingsToRemove = new List<int>();

                if (removeFindingFlag)
                {
                    // first collect all existing findings
                    for (int index = findingDetail.FINDING.Count - 1; index >= 0; index--)
                    {
                        // Indices are gathered from last to first and before the new row is
                        // appended, so the new negative finding is never in the list. Deleting in
                        // this order keeps lower indices valid even when deleting an Added row
                        // removes it from the table outright. Example: live rows at 0, 1, 2 give
                        // [2, 1, 0]; removing row 2 leaves rows 0 and 1 where they were.
                        FindingDetail.FINDINGRow finding = findingDetail.FINDING[index];
                        if (finding.RowState == DataRowState.Deleted)
                            continue;
                        findingsToRemove.Add(index);
                    }
                }

                // add negative finding
                MammoHelper mammoHelper = new MammoHelper();
                PPSDetail ppsDetail = (PPSDetail)dw.mHashDataSets["PPSDETAIL"];
                // FINDING_NUMBER is fixed at 1 and SIDE_KEY takes the first laterality key
                // MammoHelper returns for PPSDETAIL, since this row becomes the only live finding
                // once the old ones are deleted.
                FindingDetail.FINDINGRow findingRow = findingDetail.FINDING.NewFINDINGRow();
                findingRow.CAN_DELETE = "Y";
                findingRow.FINDING_NUMBER = 1;
                findingRow.SIDE_KEY = mammoHelper.GetLaterality(ppsDetail, true)[0];
                findingRow.BIRADS_KEY = biradsRows[0].BIRADS_KEY;
                findingRow.FOLLOWUP_TIME = biradsRows[0].DEFAULT_FOLLOWUP;
                findingRow.NEGATIVE_EXAM = "Y";
                findingDetail.FINDING.AddFINDINGRow(findingRow);

                // now remove records
                if (removeFindingFlag)
                {
                    // Deletion runs after the new row is appended at the end; every collected
                    // index is below the new row's position, so each still points at an old
                    // finding.
                    foreach (int index in findingsToRemove)
                    {
                        FindingDetail.FINDINGRow finding = findingDetail.FINDING[index];
                        finding.Delete();
                    }
                }

                // add negative recommendation for that finding
                mammoHelper.CalculateFindingRecommendations(dw.dwc.CurrentPPSKey, dw.mHashDataSets, 
                    findingRow.FINDING_KEY, findingRow.BIRADS_KEY, true, findingRow.SIDE_KEY, true, findingRow.FOLLOWUP_TIME, true);

                // Runs after the old findings are deleted and the new finding's recommendations
                // are calculated, so the final set is computed from that updated data.
                mammoHelper.CalculateFinalRecommendations(dw.mHashDataSets);

                // Only Added rows are searched, so a negative finding already saved earlier is not
                // matched; the description is set only when exactly one match is found.
                FindingDetail.FINDINGRow[] rows = (FindingDetail.FINDINGRow[])findingDetail.FINDING.Select(
                    "NEGATIVE_EXAM='Y'", "", DataViewRowState.Added);
                if (rows.Length==1)
                    rows[0].DESCRIPTION = GUIIntercept.ApplyTranslation("Negative Exam");

                // copy that recommendation to final
                findingDetail.FINAL_ASSESMENT[0].BIRADS_KEY = findingRow.BIRADS_KEY;
                // FINAL_ASSESMENT row 0 must exist here and in both state helpers; it receives the
                // negative grade and follow-up, and PREVIOUS_STATE then records "N".
                findingDetail.FINAL_ASSESMENT[0].FOLLOWUP_TIME = findingRow.FOLLOWUP_TIME; 

                ((TextBox)mParametersByParamName["PREVIOUS_STATE"]).Text = SetCurrentState(sender);
            }

            // Find out if someone changed the assesment type from negative to auto
            else if (mParametersByControl[sender] == "AUTO_RADIO_BUTTON" &&
                ((System.Windows.Forms.RadioButton)sender).Checked &&
                GetPreviousState(findingDetail) == "N")
            {
                // Applies the switch from negative to auto, reached only when the validation pass
                // did not return.
                Logger.Log(124148, "ChangingAssesmentTypeStrategy - changing to auto");

                List<int> findingsToRemove = new List<int>();
                List<int> recommendationsToRemove = new List<int>();

                if (removeFindingFlag)
                {
                    // first collect all existing findings and recommendations
                    for (int index = findingDetail.FINDING.Count - 1; index >= 0; index--)
                    {
                        FindingDetail.FINDINGRow finding = findingDetail.FINDING[index];
                        if (finding.RowState == DataRowState.Deleted)
                            continue;
                        findingsToRemove.Add(index);
                    }

                    // Report recommendations are collected only when a report row exists; those
                    // with no REPORT_KEY or with the first report's key are removed, while
                    // recommendations tied to other reports are kept.
                    ReportDetail reportDetail = (ReportDetail)dw.mHashDataSets["REPORTDETAIL"];
                    if (reportDetail != null && reportDetail.REPORT.Count > 0)
                    {
                        for (int index = findingDetail.FINAL_RECOMENDATION.Count - 1; index >= 0; index--)
                        {
                            FindingDetail.FINAL_RECOMENDATIONRow recommendation = findingDetail.FINAL_RECOMENDATION[index];
                            if (recommendation.RowState == DataRowState.Deleted)
                                continue;
                            if (recommendation.IsREPORT_KEYNull() || recommendation.REPORT_KEY == reportDetail.REPORT[0].REPORT_KEY)
                                recommendationsToRemove.Add(index);
                        }
                    }
                }

                // With AutoCopyPriorFindings on, prior findings are copied in and the final BIRADS
                // and follow-up are cleared so the exam has to be graded again. The removal
                // indices were taken before this copy runs.
                if (Velneto.RISr2.r2Common.Utils.GUIConfiguration.getInstance().AutoCopyPriorFindings)
                {
                    PPSDetail ppsDetail = (PPSDetail)dw.mHashDataSets["PPSDETAIL"];
                    MammoHelper mammoHelper = new MammoHelper();
                    mammoHelper.CopyPriorFindings(ppsDetail, findingDetail);
                    findingDetail.FINAL_ASSESMENT[0].SetBIRADS_KEYNull();
                    findingDetail.FINAL_ASSESMENT[0].SetFOLLOWUP_TIMENull(); 
                }

                // Descending indices keep the remaining positions valid during deletion, as in the
                // negative branch.
                foreach (int index in findingsToRemove)
                {
                    FindingDetail.FINDINGRow finding = findingDetail.FINDING[index];
                    finding.Delete();
                }

                // Recommendations are deleted the same way; afterwards PREVIOUS_STATE records "A",
                // so a later switch to negative is recognised.
                foreach (int index in recommendationsToRemove)
                {
                    FindingDetail.FINAL_RECOMENDATIONRow recommendation = findingDetail.FINAL_RECOMENDATION[index];
                    recommendation.Delete();
                }

                ((TextBox)mParametersByParamName["PREVIOUS_STATE"]).Text = SetCurrentState(sender);
            }

            Logger.Log(124146, "ChangingAssesmentTypeStrategy");
        }

        /// <summary>
        /// Keeps the name-to-control map and builds the reverse control-to-name map used to
        /// identify the sender. A control registered under two names makes Dictionary.Add throw
        /// ArgumentException.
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

        /// <summary>
        /// Maps the sender to the code kept in PREVIOUS_STATE: "N" for the negative button, "A" for
        /// the auto button, and an empty string for any other control.
        /// </summary>
        private string SetCurrentState(Control sender)
        {
            switch (mParametersByControl[sender])
            {
                case "NEGATIVE_RADIO_BUTTON":
                    return "N";
                case "AUTO_RADIO_BUTTON":
                    return "A";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Finds the earlier type the same way as GetPreviousState, then rechecks that button and
        /// rewrites ASSESMENT_TYPE. Any type other than "A" or "N", such as an empty original
        /// value, leaves both untouched. If checking the button raises the strategy again, neither
        /// branch of PerformStrategy matches, because the newly checked button equals the previous
        /// state.
        /// </summary>
        private void ResetToPreviousState(FindingDetail findingDetail)
        {
            string type = string.Empty;
            if (((TextBox)mParametersByParamName["PREVIOUS_STATE"]).Text == "")
            {
                if (findingDetail.FINAL_ASSESMENT[0].RowState == DataRowState.Added) {
                    type = "A";
                }
                else {
                    type = findingDetail.FINAL_ASSESMENT[0]["ASSESMENT_TYPE", DataRowVersion.Original].ToString();
                }
            }
            else
            {
                type = ((TextBox)mParametersByParamName["PREVIOUS_STATE"]).Text;
            }

            switch (type)
            {
                case "A":
                    ((RadioButton)mParametersByParamName["AUTO_RADIO_BUTTON"]).Checked = true;
                    findingDetail.FINAL_ASSESMENT[0].ASSESMENT_TYPE = "A";
                    break;
                case "N":
                    ((RadioButton)mParametersByParamName["NEGATIVE_RADIO_BUTTON"]).Checked = true;
                    findingDetail.FINAL_ASSESMENT[0].ASSESMENT_TYPE = "N";
                    break;
            }
        }

        /// <summary>
        /// An empty PREVIOUS_STATE means no switch has been applied yet. A FINAL_ASSESMENT row
        /// added in this session then counts as auto, and a loaded row uses its Original
        /// ASSESMENT_TYPE, so unsaved edits to that column are ignored. Example: a saved row with
        /// original "N" and no stored state yields "N".
        /// </summary>
        private string GetPreviousState(FindingDetail findingDetail)
        {
            string type = string.Empty;
            if (((TextBox)mParametersByParamName["PREVIOUS_STATE"]).Text == "")
            {
                if (findingDetail.FINAL_ASSESMENT[0].RowState == DataRowState.Added)
                {
                    type = "A";
                }
                else
                {
                    type = findingDetail.FINAL_ASSESMENT[0]["ASSESMENT_TYPE", DataRowVersion.Original].ToString();
                }
            }
            else
            {
                type = ((TextBox)mParametersByParamName["PREVIOUS_STATE"]).Text;
            }

            return type;
        }

        #region Private Members

        /// <summary>
        /// Parameter name to control, as passed to LoadParameters.
        /// </summary>
        private Dictionary<string, Control> mParametersByParamName = null;

        /// <summary>
        /// Reverse of the name map, keyed by control, used to tell which registered control raised
        /// the call.
        /// </summary>
        private Dictionary<Control, String> mParametersByControl = null;

        #endregion Private Members
    }
}
