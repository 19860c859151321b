/*
 * Works on typed mammography report DataSets to copy prior findings into the current report,
 * derive follow-up recommendations per finding and collapse them into the report's final
 * recommendations. The laterality set built from the current PPS items limits which prior findings
 * are copied, and GetMaxFindingNum supplies the numbering base for the copies. Recommendation
 * calculation first resolves the requested-procedure and procedure codes of the current PPS, then
 * matches them against the breast imaging follow-up lookup. CalculateFinalRecommendations then
 * fills gaps in those rows, deletes this report's final recommendations and rebuilds them from the
 * earliest-dated rows. Lookup tables come from the RISDataStore singleton and switches from
 * GUIConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.Logging;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.MammoStrategy
{
    /// <summary>
    /// This class holdes the definition of the mammo strategy logic. Here are defined the correctness
    /// of mammographic processes.
    /// </summary>
    public class MammoHelper
    {

        #region Copy Prior Finding

        /// <summary>
        /// Works in two passes. The first copies uncorrelated prior findings on the current sides
        /// that pass the BI-RADS filter. The second copies again prior findings whose earlier copy
        /// was deleted. Every copy adds a FINDING row and a FINDING_CORRELATION row. Exceptions are
        /// logged with their message and rethrown.
        /// </summary>
        public void CopyPriorFindings(PPSDetail ppsDetail, FindingDetail findingDetail)
        {
            Logger.Log(123966m);

            // The early return happens before the try block, so the finally logging does not run;
            // instead the same log code is written here with a reason text.
            if (findingDetail == null)
            {
                Logger.Log(123967m, "CopyPriorFindings - findingDetail is null");
                return;
            }

            try
            {
                // With merging off, a PPS whose items have no laterality yields bilateral, left
                // and right, so prior findings of every side qualify.
                List<decimal> CurrentPPSLaterality = GetLaterality(ppsDetail, false);

                if (CurrentPPSLaterality.Count > 0)
                {
                    List<decimal> DeletedFindingsCorrelatedWith = new List<decimal>();
                    List<decimal> ExistsCorrelatedFindings = new List<decimal>();

                    #region find deleted findings for removing them from correlation
                    // for deleted findings correlation we need to remove those findings of correlation that were created
                    // due to their original findings removing

                    // deleted finding correlation can be a bit unpredictable, because linked findings can
                    // be deleted as well so be careful to set 0..1 multiplicity to both
                    FindingDetail.FINDING_CORRELATIONRow[] findingCorDeletedAllRows = (FindingDetail.FINDING_CORRELATIONRow[])
                        findingDetail.FINDING_CORRELATION.Select(String.Empty, String.Empty, DataViewRowState.Unchanged |
                            DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent);

                    // Deleted correlation rows are included on purpose. They record copies of
                    // prior findings that the user has removed, and those copies may be recreated
                    // in the second pass.
                    foreach (FindingDetail.FINDING_CORRELATIONRow row in findingCorDeletedAllRows)
                    {
                        // A deleted row cannot be read through its current version, so its values
                        // are taken from DataRowVersion.Original.
                        if (row.RowState == System.Data.DataRowState.Deleted)
                        {
                            if ((row["COPIED_FROM_PRIOR_FINDING", DataRowVersion.Original].ToString() == "Y") &&
                                (!DeletedFindingsCorrelatedWith.Contains((decimal)row["CORRELATED_TO_FINDING_KEY", DataRowVersion.Original])))
                            {
                                DeletedFindingsCorrelatedWith.Add((decimal)row["CORRELATED_TO_FINDING_KEY", DataRowVersion.Original]);
                            }

                        }
                        else
                        {
                            // Any live correlation counts, whether or not it came from a copy. The
                            // prior finding it points to is then treated as already correlated and
                            // is not copied again.
                            if (!ExistsCorrelatedFindings.Contains(row.CORRELATED_TO_FINDING_KEY))
                            {
                                ExistsCorrelatedFindings.Add(row.CORRELATED_TO_FINDING_KEY);
                            }
                        }
                    }

                    #endregion find deleted findings for removing them from correlation

                    FindingCopyMap findingCopyMap = new FindingCopyMap();
                    // Each row of the copy map names one column whose value is carried from the
                    // prior finding into the copy. CopyPriorFindingRow leaves out a fixed set of
                    // these columns.
                    findingCopyMap = (FindingCopyMap)RISDataStore.getInstance().getLookupTable("FINDINGCOPYMAP");

                    Birads dsBirads = new Birads();
                    // The minimum severity comes from configuration. A finding whose BI-RADS
                    // severity is below it is not copied.
                    RISDataStore.getInstance().loadLookupTable(dsBirads);
                    decimal MinBiradsSeverityForCopyPriorFindings =
                        GUIConfiguration.getInstance().MinimumBiradsSeverityForCopyPriorFindings;

                    // The counter starts at the number of live findings and goes up by one for
                    // each copy. With 3 live findings, the copies are numbered 4, 5 and so on.
                    decimal MaxFindingNum = GetMaxFindingNum(findingDetail);

                    // we need to find uncorrelated findings from prior report
                    FindingDetail.VWFINDINGLISTRow[] findings = (FindingDetail.VWFINDINGLISTRow[])
                        findingDetail.VWFINDINGLIST.Select(
                        String.Format("SIDE_KEY in ({0}) AND CORRELATION = 'No' AND (NEGATIVE_EXAM = 'N' or NEGATIVE_EXAM is null) AND (NOT_RELEVANT_FOR_FUTURE_EXAMS = 'N' or NOT_RELEVANT_FOR_FUTURE_EXAMS is null)",
                        ConvertListToText(CurrentPPSLaterality)));

                    // The filter string has the form "SIDE_KEY in (1,2,3)", built by
                    // ConvertListToText. It also excludes findings that are already correlated,
                    // negative-exam findings and findings flagged as not relevant for future
                    // exams. A null flag counts the same as 'N'.
                    if (findings.Length > 0)
                    {
                        foreach (FindingDetail.VWFINDINGLISTRow row in findings)
                        {
                            // if a finding was copied from these prior finding and was deleted, and next time
                            // when copy prior findings were invoked those standalone findings will be recorrelated again
                            if (ExistsCorrelatedFindings.Contains(row.FINDING_KEY))
                            {
                                continue;
                            }

                            // A finding is skipped when its BIRADS_KEY is not in the lookup, when
                            // its code is "C1", or when its severity is below the minimum. The
                            // test is strictly less-than: with a minimum of 3, severity 2 is
                            // skipped and severity 3 is copied.
                            Birads.BIRADSRow[] biradsRow = (Birads.BIRADSRow[])dsBirads.BIRADS.Select("BIRADS_KEY = " + row.BIRADS_KEY);
                            if (biradsRow.Length == 0 || biradsRow[0].CODE == "C1" || biradsRow[0].SEVERITY < MinBiradsSeverityForCopyPriorFindings)
                            {
                                continue;
                            }

                            // The incremented counter is returned and must be reassigned, or the
                            // next copy would reuse the same FINDING_NUMBER.
                            MaxFindingNum = CopyPriorFindingRow(findingDetail, findingCopyMap, row, MaxFindingNum);

                            // Recording the key here stops the second pass from copying this prior
                            // finding again.
                            ExistsCorrelatedFindings.Add(row.FINDING_KEY);
                        }

                    }

                    // now we look for correlated findings from prior report that have been deleted and uncorrelate them
                    // we need to check correlated findings: from DeletedFindingsCorrelatedWith if those findings
                    // have been created due to fact that source findings were deleted (can cause duplications)
                    foreach (decimal item in DeletedFindingsCorrelatedWith)
                    {
                        // Unlike the first pass, this lookup applies no side, correlation or
                        // BI-RADS filter. A prior finding whose copy was deleted is copied again
                        // unless it was already handled above. A key that is missing from
                        // VWFINDINGLIST is ignored.
                        if (!ExistsCorrelatedFindings.Contains(item))
                        {
                            FindingDetail.VWFINDINGLISTRow[] foundFinding2 = (FindingDetail.VWFINDINGLISTRow[])
                                findingDetail.VWFINDINGLIST.Select("FINDING_KEY = " + item);
                            if (foundFinding2.Length > 0)
                            {
                                MaxFindingNum = CopyPriorFindingRow(findingDetail, findingCopyMap, foundFinding2[0], MaxFindingNum);

                                ExistsCorrelatedFindings.Add(foundFinding2[0].FINDING_KEY);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(123965m, ex.Message);
                // A bare throw keeps the original stack trace for the caller after the message has
                // been logged.
                throw;
            }
            finally
            {
                Logger.Log(123967m);
            }
        }

        /// <summary>
        /// Builds one new FINDING row from a prior finding row and links the two in
        /// FINDING_CORRELATION. Returns the updated finding number, which the caller must pass back
        /// in on the next call.
        /// </summary>
        private decimal CopyPriorFindingRow(FindingDetail findingDetail,
            FindingCopyMap findingCopyMap,
            FindingDetail.VWFINDINGLISTRow PriorFindingRow, decimal MaxFindingNum)
        {
            FindingDetail.FINDINGRow newFinding = findingDetail.FINDING.NewFINDINGRow();

            #region copy finding
            newFinding.CAN_DELETE = "Y";
            // Pre-increment: if 3 is passed in, the new finding gets number 4 and 4 is returned.
            newFinding.FINDING_NUMBER = ++MaxFindingNum;
            newFinding.PATIENT_PERSON_KEY = PriorFindingRow.PATIENT_PERSON_KEY;

            #region copy columns specified in funding copy map

            foreach (FindingCopyMap.FINDING_COPY_MAPRow copyRow in findingCopyMap.FINDING_COPY_MAP)
            {
                // Keys, report linkage, resolution status, version tracking, deletability,
                // BI-RADS, follow-up time and update date are never taken from the prior row, even
                // if the map lists them. Every other mapped column must exist in both tables,
                // because the DataRow indexer throws for an unknown column name.
                if (copyRow.COLUMN_TO_COPY != "FINDING_KEY" &&
                    copyRow.COLUMN_TO_COPY != "REPORT_KEY" &&
                    copyRow.COLUMN_TO_COPY != "RESOLUTION_STATUS_KEY" &&
                    copyRow.COLUMN_TO_COPY != "CREATED_IN_REPORT_VERSION" &&
                    copyRow.COLUMN_TO_COPY != "LAST_UPDATED_IN_REPORT_VERSION" &&
                    copyRow.COLUMN_TO_COPY != "CAN_DELETE" &&
                    copyRow.COLUMN_TO_COPY != "BIRADS_KEY" &&
                    copyRow.COLUMN_TO_COPY != "FOLLOWUP_TIME" &&
                    copyRow.COLUMN_TO_COPY != "LAST_UPDATE_DATE"
                    )
                {
                    newFinding[copyRow.COLUMN_TO_COPY] = PriorFindingRow[copyRow.COLUMN_TO_COPY];
                }
            }
            #endregion copy columns specified in funding copy map

            // The finding row is added before the correlation row is built. The correlation then
            // takes FINDING_KEY from the row that is already in the table.
            findingDetail.FINDING.AddFINDINGRow(newFinding);

            #endregion copy finding

            // fill correlation table
            FindingDetail.FINDING_CORRELATIONRow newCorrelationRow = findingDetail.FINDING_CORRELATION.NewFINDING_CORRELATIONRow();
            {
                newCorrelationRow.FINDING_KEY = newFinding.FINDING_KEY;
                newCorrelationRow.CORRELATED_TO_FINDING_KEY = PriorFindingRow.FINDING_KEY;
                // The "Y" marker is what the first loop of CopyPriorFindings reads from deleted
                // correlation rows, to find copies that need recreating.
                newCorrelationRow.COPIED_FROM_PRIOR_FINDING = "Y";
            }
            findingDetail.FINDING_CORRELATION.AddFINDING_CORRELATIONRow(newCorrelationRow);

            return MaxFindingNum;
        }

        /// <summary>
        /// The result is a count of current rows, not the largest FINDING_NUMBER. Added rows are
        /// counted too. A report whose only finding is a negative-exam
        /// placeholder counts as 0, so the first copy gets number 1.
        /// </summary>
        public decimal GetMaxFindingNum(FindingDetail findingDetail)
        {
            if (findingDetail.FINDING.Count == 1 && findingDetail.FINDING[0].NEGATIVE_EXAM == "Y")
                return 0;

            // Deleted rows are not counted. For example, 3 unchanged rows, 1 added row and 1
            // deleted row give 4.
            return findingDetail.FINDING.Select(String.Empty, String.Empty, DataViewRowState.Unchanged | DataViewRowState.Added |
                DataViewRowState.ModifiedCurrent | DataViewRowState.ModifiedOriginal).Length;
        }

        /// <summary>
        /// Get List of lateralities. If ppsDetail == null return NoneLateralityKey
        /// </summary>
        /// <param name="ppsDetail"></param>
        /// <param name="MergeLateralities">Determines if separated right and left lateralities
        /// should be merged into bilateral.
        ///  [BL]                                     [R]
        ///     Original                             Optional
        ///  [R]                                      [BL]  
        /// [BL, L]                                   [BL]
        /// [BL, R]                                   [BL]
        /// [L,R]                                   [L,R,BL]
        /// [BL, L, R]                              [BL,R,L]
        /// </param>
        public List<decimal> GetLaterality(PPSDetail ppsDetail, bool MergeLateralities)
        {
            // The keys are distinct, in the order they first appear in the current PPS_ITEM rows.
            // A null LATERALITY_KEY is ignored, and an empty or null PPS gives an empty list.
            List<decimal> resultList = new List<decimal>();

            if (ppsDetail != null && ppsDetail.PPS_ITEM.Count > 0)
            {
                // load all existent lateralies to separate list
                foreach (PPSDetail.PPS_ITEMRow row in
                        (PPSDetail.PPS_ITEMRow[])ppsDetail.PPS_ITEM.Select(
                            String.Empty, String.Empty, DataViewRowState.CurrentRows))
                {
                    if (!row.IsLATERALITY_KEYNull())
                    {
                        if (!resultList.Contains(row.LATERALITY_KEY))
                        {
                            resultList.Add(row.LATERALITY_KEY);
                        }
                    }
                }
            }

            bool containsLeft = false;
            bool containsRight = false;
            bool containsBilateral = false;

            // extract if list countains bilateral, right and left lateralities
            // (later are used in merge logic)
            if (resultList.Count > 0)
            {
                foreach (decimal item in resultList)
                {
                    // Keys that match none of the three configured lateralities stay in the list
                    // but set no flag.
                    if (item == GUIConfiguration.getInstance().LateralityBiLateralKey)
                    {
                        containsBilateral = true;
                    }
                    else if (item == GUIConfiguration.getInstance().LateralityLeftKey)
                    {
                        containsLeft = true; 
                    }
                    else if (item == GUIConfiguration.getInstance().LateralityRightKey)
                    {
                        containsRight = true;
                    }
                }
                // Without merging, bilateral is widened to both single sides, so [BL] becomes [BL,
                // L, R]. With merging, any list that contains bilateral collapses to [BL].
                if (containsBilateral)
                {
                    if (MergeLateralities)
                        return new List<decimal> { GUIConfiguration.getInstance().LateralityBiLateralKey };

                    // if contains none left and return list
                    if (!resultList.Contains(GUIConfiguration.getInstance().LateralityLeftKey))
                        resultList.Add(GUIConfiguration.getInstance().LateralityLeftKey);

                    // if contains none right and return list
                    if (!resultList.Contains(GUIConfiguration.getInstance().LateralityRightKey))
                        resultList.Add(GUIConfiguration.getInstance().LateralityRightKey);
                }

                // if contains left and right, then bileteral was selected and return common laterality
                if (MergeLateralities && containsLeft && containsRight)
                    return new List<decimal> { GUIConfiguration.getInstance().LateralityBiLateralKey };

                // The flags are tested in this order. When merging, [L] gives [L], and [L, R] has
                // already returned [BL] above. Without merging, [L] becomes [L, BL] and [L, R]
                // becomes [L, R, BL].
                if (containsLeft)
                {
                    if (MergeLateralities)
                        return new List<decimal> { GUIConfiguration.getInstance().LateralityLeftKey };

                    // if contains none biletaral and return list
                    if (!resultList.Contains(GUIConfiguration.getInstance().LateralityBiLateralKey))
                        resultList.Add(GUIConfiguration.getInstance().LateralityBiLateralKey);
                }

                // With merging, a list that holds only right (and no left or bilateral) returns
                // [R]. Without merging, [R] becomes [R, BL].
                if (containsRight)
                {
                    if (MergeLateralities)
                        return new List<decimal> { GUIConfiguration.getInstance().LateralityRightKey };

                    // if contains none biletaral and return list
                    if (!resultList.Contains(GUIConfiguration.getInstance().LateralityBiLateralKey))
                        resultList.Add(GUIConfiguration.getInstance().LateralityBiLateralKey);
                }
            }
            else
            {
                // An empty list means no laterality was recorded. Merging gives [BL]; otherwise
                // all three keys are returned.
                if (MergeLateralities)
                    return new List<decimal> { GUIConfiguration.getInstance().LateralityBiLateralKey };

                    // if laterality list is empty then we should fill it with all lateralities
                resultList.Add(GUIConfiguration.getInstance().LateralityBiLateralKey);
                resultList.Add(GUIConfiguration.getInstance().LateralityLeftKey);
                resultList.Add(GUIConfiguration.getInstance().LateralityRightKey);
            }

            // A list holding only unrecognised keys comes back unchanged, whether or not merging
            // is on.
            return resultList;
        }

        /// <summary>
        /// Joins the values with commas for use in a DataTable filter "in (...)" clause, so [1, 2,
        /// 3] gives "1,2,3". A null or empty list gives an empty string.
        /// </summary>
        private string ConvertListToText(List<decimal> list)
        {
            if (list == null || (list != null && list.Count == 0))
                return string.Empty;

            StringBuilder sbReal = new StringBuilder();

            foreach (decimal value in list)
            {
                sbReal.Append(value);
                sbReal.Append(",");
            }

            // delete last separator
            if (sbReal.Length > 0)
            {
                // Every value is followed by a comma, so the last character is always a trailing
                // separator when the list is not empty.
                sbReal.Remove(sbReal.Length - 1, 1);
            }

            return sbReal.ToString();
        }

        #endregion Copy Prior Finding

        #region Finding Recommendations
        /// <summary>
        /// Maintains the FINDING_RECOMENDATION rows of a single finding. It first resolves
        /// PPSCodeKey and RPCodeKey for the current PPS. If both are found, a BI-RADS or side
        /// change rebuilds the finding's recommendation from the follow-up lookup, while a
        /// follow-up-only change just recomputes the recommended dates. In every other case nothing
        /// is changed.
        /// </summary>
        public void CalculateFindingRecommendations(decimal CurrentPPSKey, DataSetStore dStore, decimal FindingKey,
            decimal FindingBiradsKey, bool isFindingBiradsChanged, decimal FindingSideKey,
            bool isFindingSideChanged, decimal FindingFollowup, bool isFindingFollowupChanged)
        {
            // decimal.MinValue marks a code that has not been found. Both codes must move off this
            // value before anything is changed.
            decimal RPCodeKey = decimal.MinValue;
            decimal PPSCodeKey = decimal.MinValue;
            Logger.Log(124045m);
            try
            {
                FindingDetail dtFindingDetails = (FindingDetail)dStore["FINDINGDETAIL"];
                PPSDetail ppsDetail = (PPSDetail)dStore["PPSDETAIL"];
                SPSDetail spsDetail = (SPSDetail)dStore["SPSDETAIL"];
                PPSDetail.RP_X_PPSRow[] rpxpps = null;
                
                if (ppsDetail != null)
                {
                    // Get the PPS object
                    PPSDetail.PPSRow[] ppsRow =
                        (PPSDetail.PPSRow[])ppsDetail.PPS.Select("PPS_KEY = " + CurrentPPSKey);
                    if (ppsRow.Length > 0)
                    {
                        // The PPS's own code is preferred. The scheduled step's code is used only
                        // when PPS_CODE_KEY is null and the PPS is linked through SPS_X_PPS.
                        if (!ppsRow[0].IsPPS_CODE_KEYNull())
                        {
                            // Set the ppscodekey value
                            PPSCodeKey = ppsRow[0].PPS_CODE_KEY;
                        }
                        else if (spsDetail != null)
                        {
                            // Get the PPS from SPS
                            SPSDetail.SPS_X_PPSRow[] spsrow =
                                (SPSDetail.SPS_X_PPSRow[])spsDetail.SPS_X_PPS.Select("PPS_KEY = " + CurrentPPSKey);
                            if (spsrow.Length > 0)
                            {
                                SPSDetail.SPSRow[] sps =
                                    (SPSDetail.SPSRow[])spsDetail.SPS.Select("SPS_ID = " + spsrow[0].SPS_ID);
                                if (sps.Length > 0)
                                {
                                    // ppscodekey value
                                    PPSCodeKey = sps[0].SPS_CODE_KEY;
                                }
                            }
                        }
                    }
                    // Get the RP_X_PPS BO
                    rpxpps = (PPSDetail.RP_X_PPSRow[])ppsDetail.RP_X_PPS.Select("PPS_KEY = " + CurrentPPSKey);
                }
                
                // Get the SPS object
                if (spsDetail != null && rpxpps != null && rpxpps.Length>0)
                {
                    // Get the RP object
                    SPSDetail.REQUESTED_PROCEDURERow[] rp =
                        (SPSDetail.REQUESTED_PROCEDURERow[])spsDetail.REQUESTED_PROCEDURE.Select(
                            "REQUESTED_PROCEDURE_ID = " + rpxpps[0].REQUESTED_PROCEDURE_ID);
                    if (rp.Length > 0)
                    {
                        // Set the RPCodeKey Value
                        RPCodeKey = rp[0].RP_CODE_KEY;
                    }
                }

                if (RPCodeKey != decimal.MinValue && PPSCodeKey != decimal.MinValue)
                {
                    FollowUpTime dsFollowup = new FollowUpTime();
                    dsFollowup = (FollowUpTime)RISDataStore.getInstance().getLookupTable("FOLLOWUPTIME");
                    // There is always only one row for Finding Recommended Date
                    FindingDetail.FINDING_RECOMENDATIONRow[] findingfollowupRows = null;
                    // If Birads is modified, delete the recommended dates and create a row based on the Birads,Procedure Code,SPS Code
                    if (isFindingBiradsChanged|isFindingSideChanged)
                    {
                        // Select with only a filter returns current rows. Existing recommendations
                        // are removed from the end of the array backwards before the single
                        // replacement row is created.
                        FindingDetail.FINDING_RECOMENDATIONRow[] findingRecommendedRows =
                            (FindingDetail.FINDING_RECOMENDATIONRow[])
                            dtFindingDetails.FINDING_RECOMENDATION.Select("FINDING_KEY = " + FindingKey);
                        //Remove the Recommended Dates
                        for (int i = findingRecommendedRows.Length - 1; i >= 0; i--)
                        {
                            if (findingRecommendedRows[i].RowState != DataRowState.Deleted)
                                findingRecommendedRows[i].Delete();
                        }
                        //Get the followup rows based on Birads, Procedure Code, SPS Code
                        BreastImagingFollowup dsBreastImagingFollowup = new BreastImagingFollowup();
                        // If no follow-up rule matches, the deletions above still stand and the
                        // method returns through finally, so the finding is left with no
                        // recommendation.
                        dsBreastImagingFollowup = (BreastImagingFollowup)RISDataStore.getInstance().getLookupTable("BREASTIMAGINGFOLLOWUP");
                        //Get the followup rows
                        BreastImagingFollowup.BREAST_IMAGING_FOLLOWUPRow[] breastImagingFollowup =
                            GetFollowUpRows(dsBreastImagingFollowup, RPCodeKey, PPSCodeKey, FindingBiradsKey, FindingSideKey);
                        //If no breastimagingfollowup rows return
                        if (breastImagingFollowup.Length==0)
                            return;                        
                        //Create a Row in FindingRecommendation
                        FindingDetail.FINDING_RECOMENDATIONRow findingFollowupRow = dtFindingDetails.FINDING_RECOMENDATION.NewFINDING_RECOMENDATIONRow();
                        findingFollowupRow.FINDING_KEY = FindingKey;
                        findingFollowupRow.RP_CODE_KEY = breastImagingFollowup[0].FOLLOWUP_RP_CODE_KEY;
                        findingFollowupRow.SPS_CODE_KEY = breastImagingFollowup[0].FOLLOWUP_SPS_CODE_KEY;
                        // A rule with no laterality is recorded as a bilateral recommendation.
                        findingFollowupRow.SIDE_KEY = breastImagingFollowup[0].IsLATERALITY_KEYNull()
                                                          ? GUIConfiguration.getInstance().LateralityBiLateralKey
                                                          : breastImagingFollowup[0].LATERALITY_KEY;
                        // The base date is the latest START_DATETIME among the current PPS rows.
                        // If there are no PPS rows, indexing [0] throws, and the catch block logs
                        // and rethrows.
                        findingFollowupRow.BASE_EXAM_DATE =
                            ((PPSDetail.PPSRow[]) ppsDetail.PPS.Select("","START_DATETIME DESC",DataViewRowState.CurrentRows))[0].START_DATETIME;
                        // The follow-up is cast to int, so it is truncated: 6.9 becomes 6 months.
                        // AddMonths clamps the day, so the 31st plus one month lands on the last
                        // day of a 30-day month.
                        findingFollowupRow.RECOMMENDED_DATE = findingFollowupRow.BASE_EXAM_DATE.AddMonths((int) FindingFollowup);
                        dtFindingDetails.FINDING_RECOMENDATION.AddFINDING_RECOMENDATIONRow(findingFollowupRow);                                                                         
                    }
                    else
                    {
                        if (isFindingFollowupChanged)
                        {
                            findingfollowupRows =
                                  (FindingDetail.FINDING_RECOMENDATIONRow[])
                                  dtFindingDetails.FINDING_RECOMENDATION.Select("FINDING_KEY = " + FindingKey);
                            foreach (FindingDetail.FINDING_RECOMENDATIONRow row in findingfollowupRows)
                            {
                                // Only the date changes. The code keys, side and base date of the
                                // existing rows stay as they were.
                                row.RECOMMENDED_DATE = row.BASE_EXAM_DATE.AddMonths((int) FindingFollowup);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers in this class, this one logs the full exception text,
                // including the stack trace.
                Logger.Log(124047m, ex.ToString());
                throw;
            }
            finally
            {
                Logger.Log(124046m);
            }
        }

        /// <summary>
        /// A null RP_CODE_KEY or SPS_CODE_KEY in a rule acts as a wildcard, and only active default
        /// rules match. For a bilateral side, rules for bilateral or for no laterality match. For a
        /// single side, an exact side match is tried first, then the bilateral-or-null rules. The
        /// caller uses whichever row is returned first.
        /// </summary>
        private BreastImagingFollowup.BREAST_IMAGING_FOLLOWUPRow[] GetFollowUpRows(BreastImagingFollowup mBreastImagingFollowup, decimal RPCodeKey, decimal PPSCodeKey, decimal BiradsKey, decimal SideKey)
        {
            BreastImagingFollowup.BREAST_IMAGING_FOLLOWUPRow[] mfollowupRows = null ;

            if (SideKey == GUIConfiguration.getInstance().LateralityBiLateralKey)
            {
                mfollowupRows =
                    (BreastImagingFollowup.BREAST_IMAGING_FOLLOWUPRow[])
                    mBreastImagingFollowup.BREAST_IMAGING_FOLLOWUP.Select("(RP_CODE_KEY is null OR RP_CODE_KEY = " + RPCodeKey +
                                                                          ") AND (SPS_CODE_KEY is null OR SPS_CODE_KEY = " +
                                                                          PPSCodeKey + ") AND BIRADS_KEY = " + BiradsKey +
                                                                          " AND (LATERALITY_KEY = " + SideKey + " OR LATERALITY_KEY is null) AND IS_DEFAULT = 'Y' AND ACTIVE = 'Y'");
            }
            else
            {
                mfollowupRows =
                    (BreastImagingFollowup.BREAST_IMAGING_FOLLOWUPRow[])
                    mBreastImagingFollowup.BREAST_IMAGING_FOLLOWUP.Select("(RP_CODE_KEY is null OR RP_CODE_KEY = " + RPCodeKey +
                                                                          ") AND (SPS_CODE_KEY is null OR SPS_CODE_KEY = " +
                                                                          PPSCodeKey + ") AND BIRADS_KEY = " + BiradsKey +
                                                                          " AND LATERALITY_KEY = " + SideKey + " AND IS_DEFAULT = 'Y' AND ACTIVE = 'Y'");
                if (mfollowupRows.Length == 0)
                {
                    // fall back to bilateral or unspecified side
                    mfollowupRows =
                        (BreastImagingFollowup.BREAST_IMAGING_FOLLOWUPRow[])
                        mBreastImagingFollowup.BREAST_IMAGING_FOLLOWUP.Select("(RP_CODE_KEY is null OR RP_CODE_KEY = " + RPCodeKey +
                                                                              ") AND (SPS_CODE_KEY is null OR SPS_CODE_KEY = " +
                                                                              PPSCodeKey + ") AND BIRADS_KEY = " + BiradsKey +
                                                                              " AND (LATERALITY_KEY = " +GUIConfiguration.getInstance().LateralityBiLateralKey + " OR LATERALITY_KEY is null) AND IS_DEFAULT = 'Y' AND ACTIVE = 'Y'");
                }
            }
            return mfollowupRows;
        }

        /// <summary>
        /// Rebuilds this report's FINAL_RECOMENDATION rows from the finding recommendations.
        /// Missing values are filled in first, then the report's existing final rows are deleted,
        /// then new rows are created in date order. Each new row is merged into a matching final
        /// row where possible.
        /// </summary>
        public void CalculateFinalRecommendations(DataSetStore dStore)
        {
            Logger.Log(124050m);
            try
            {
                RecommendationStatus recommendationStatus = new RecommendationStatus();
                recommendationStatus =
                    (RecommendationStatus)RISDataStore.getInstance().getLookupTable("RECOMMENDATIONSTATUS");
                RecommendationStatus.RECOMMENDATION_STATUSRow[] currentStatusRow =
                    (RecommendationStatus.RECOMMENDATION_STATUSRow[])recommendationStatus.RECOMMENDATION_STATUS.Select("CODE = 'Current'");
                // Without a status row coded 'Current', no final row could be given a status. The
                // method logs and returns, and the finally logging still runs.
                if (currentStatusRow.Length == 0)
                {
                    Logger.Log(124065m);
                    return;
                }

                // get required datasets
                ReportDetail dsReport = (ReportDetail)dStore["REPORTDETAIL"];
                FindingDetail findingDetail = (FindingDetail)dStore["FINDINGDETAIL"];
                PPSDetail ppsDetail = (PPSDetail)dStore["PPSDETAIL"];

                // in case of new added findings without completed calculating finding recommendations process we have to fill
                // missing fields "BaseExamDate" and "Side_Key" if they are missing.
                // this case is possible when we are editing a report and user had added finding immediately 
                // after going into edit mode so we don't have any recommendation yet.
                FillMissingFindingRecommendationValues(findingDetail, ppsDetail);

                // delete current final recommendations
                DeleteCurrentFinalRecommendations(findingDetail, dsReport);

                // create view to get recommendations sorted in ascend order by RecommendedDate
                // we need ascend order to merge findings correctly
                DataView sortedFRView = new DataView(findingDetail.FINDING_RECOMENDATION);
                // The view's default row-state filter shows current rows only. Ascending order
                // makes the first usable row carry the earliest date.
                sortedFRView.Sort = "RECOMMENDED_DATE ASC";

                // search closest recommended date: basicaly it the first earliest recommendation date
                // but it can be also later if we need to collapse earlier finding to previous earliest
                // recommendation (condition in that case - date difference and the same laterality)
                if (sortedFRView.Count > 0)
                {
                    // we should set this date outside the conditions below
                    // because we need to collapse findings to this date (see below)
                    DateTime earliestRecommendationDate = DateTime.MinValue;

                    List<string> filterFRScoresKeys = new List<string>();

                    // Only rows sharing the earliest date are processed. With dates D, D and D+30,
                    // the third row stops the loop, so it produces no final row in this call.
                    foreach (DataRowView row in sortedFRView)
                    {
                        // do not try to handle deleted rows
                        if (row.Row.RowState == DataRowState.Deleted || row.Row.IsNull("RECOMMENDED_DATE"))
                            continue;

                        // store first earliest recommendation date
                        if (earliestRecommendationDate == DateTime.MinValue)
                            earliestRecommendationDate = (DateTime)row["RECOMMENDED_DATE"];

                        // stop if we have proceeded recommended date later the earliest recommendation date
                        // (we skip subsequent findings)
                        if (earliestRecommendationDate != DateTime.MinValue &&
                            earliestRecommendationDate < (DateTime)row["RECOMMENDED_DATE"])
                            break;

                        // Candidates are final rows with the same RP and SPS codes that belong to
                        // this report or have no report key yet. The rows deleted above are not
                        // returned, because this Select sees only current rows.
                        FindingDetail.FINAL_RECOMENDATIONRow[] frRows =
                            (FindingDetail.FINAL_RECOMENDATIONRow[])findingDetail.FINAL_RECOMENDATION.Select(
                            "(REPORT_KEY is null or REPORT_KEY = " + dsReport.REPORT[0].REPORT_KEY + ") AND RP_CODE_KEY = " + row["RP_CODE_KEY"] +
                            " AND SPS_CODE_KEY = " + row["SPS_CODE_KEY"]);

                        // need to consider collapsing settings
                        if (frRows.Length > 0)
                        {
                            bool merged = false;

                            foreach (FindingDetail.FINAL_RECOMENDATIONRow fr in frRows)
                            {
                                // With an equal date, the row is absorbed only when merging across
                                // sides is enabled, and a differing side widens the kept row to
                                // bilateral. When merging is disabled, an equal date merges only
                                // for the same side, so a separate final recommendation is created
                                // for a different side.
                                if (fr.RECOMMENDED_DATE == (DateTime)row["RECOMMENDED_DATE"])
                                {
                                    // if merge findings recommendations with different side is enabled, we skip
                                    // laterality comparison, otherwise we skip duplicated recommendation creation
                                    if (GUIConfiguration.getInstance().MergeFindingRecommendationsWithDifferentLaterality)
                                    {
                                        // When the sides differ, the kept row is widened to
                                        // bilateral. For example, a left final row absorbing a
                                        // right recommendation becomes bilateral.
                                        if (fr.SIDE_KEY != (decimal)row["SIDE_KEY"])
                                            fr.SIDE_KEY = GUIConfiguration.getInstance().LateralityBiLateralKey;

                                        merged = true;
                                        break;
                                    }
                                    else if (fr.SIDE_KEY == (decimal)row["SIDE_KEY"])
                                    {
                                        merged = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    // the second condition for dates addition is - same laterality
                                    if ((DateTime) row["RECOMMENDED_DATE"] <=
                                        frRows[0].RECOMMENDED_DATE.AddDays(
                                            GUIConfiguration.getInstance().MergeFindingRecommendationsInDaysRange))
                                    {
                                        // The range check is measured from the first candidate's
                                        // date, not from the candidate in hand. With a 14-day
                                        // range, a same-side row 10 days after frRows[0] merges,
                                        // and one 20 days after does not.
                                        if (fr.SIDE_KEY == (decimal)row["SIDE_KEY"])
                                        {
                                            merged = true; 
                                            break;
                                        }
                                            
                                    }
                                }
                            }
                 
                            if (merged)
                                continue;
                        }

                        // create rule - compare findings and its recommendation
                        // and create appropriate final recommendations
                        FindingDetail.FINAL_RECOMENDATIONRow frow =
                            findingDetail.FINAL_RECOMENDATION.NewFINAL_RECOMENDATIONRow();
                        // These casts need non-null values. Side and base date are guaranteed by
                        // FillMissingFindingRecommendationValues, while the RP and SPS codes come
                        // from the recommendation row as stored.
                        frow.RP_CODE_KEY = (decimal)row["RP_CODE_KEY"];
                        frow.SPS_CODE_KEY = (decimal)row["SPS_CODE_KEY"];
                        frow.SIDE_KEY = (decimal)row["SIDE_KEY"];
                        frow.BASE_EXAM_DATE = (DateTime)row["BASE_EXAM_DATE"];
                        frow.RECOMMENDED_DATE = (DateTime)row["RECOMMENDED_DATE"];
                        frow.STATUS_KEY = currentStatusRow[0].RECOMMENDATION_STATUS_KEY;
                        // REPORT_KEY is left null. The filter above and
                        // DeleteCurrentFinalRecommendations both treat a null key as belonging to
                        // the current report.
                        findingDetail.FINAL_RECOMENDATION.AddFINAL_RECOMENDATIONRow(frow);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(124049m, ex.Message);
                throw;
            }
            finally
            {
                Logger.Log(124048m);
            }
        }        

        /// <summary>
        /// Works on current rows only. A missing side becomes bilateral, and a missing base date
        /// becomes the latest PPS start. A missing recommended date is base date plus the finding's
        /// FOLLOWUP_TIME in months, when that finding exists and has one; otherwise the date stays
        /// null.
        /// </summary>
        private void FillMissingFindingRecommendationValues(FindingDetail findingDetail, PPSDetail ppsDetail)
        {
            //get all findingrecommondation
            FindingDetail.FINDING_RECOMENDATIONRow[] FindingRecoms =
                (FindingDetail.FINDING_RECOMENDATIONRow[])findingDetail.FINDING_RECOMENDATION.Select("", "", DataViewRowState.CurrentRows);
            for (int counter = 0; counter < FindingRecoms.Length; counter++)
            {
                if (FindingRecoms[counter].IsSIDE_KEYNull())
                {
                    FindingRecoms[counter].SIDE_KEY = GUIConfiguration.getInstance().LateralityBiLateralKey;
                }
                if (FindingRecoms[counter].IsBASE_EXAM_DATENull())
                {
                    // BaseExamDate = latest PPS start_datetime
                    FindingRecoms[counter].BASE_EXAM_DATE =
                        ((PPSDetail.PPSRow[]) ppsDetail.PPS.Select("","START_DATETIME DESC",DataViewRowState.CurrentRows))[0].START_DATETIME;
                }
                if (FindingRecoms[counter].IsRECOMMENDED_DATENull())
                {
                    FindingDetail.FINDINGRow[] finding = (FindingDetail.FINDINGRow[])findingDetail.FINDING.Select("FINDING_KEY = " + FindingRecoms[counter].FINDING_KEY);
                    if (finding.Length > 0 && (!finding[0].IsFOLLOWUP_TIMENull()))
                    {
                        FindingRecoms[counter].RECOMMENDED_DATE = FindingRecoms[counter].BASE_EXAM_DATE.AddMonths((int)finding[0].FOLLOWUP_TIME);
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when the report dataset has a row, and uses its first REPORT_KEY. Iterating
        /// backwards keeps indexes valid, because deleting an added row removes it from the table.
        /// </summary>
        private void DeleteCurrentFinalRecommendations(FindingDetail findingDetail, ReportDetail reportDetail)
        {
            if (reportDetail != null && reportDetail.REPORT.Count > 0)
            {
                for (int i = findingDetail.FINAL_RECOMENDATION.Count - 1; i >= 0; i--)
                {
                    FindingDetail.FINAL_RECOMENDATIONRow row = findingDetail.FINAL_RECOMENDATION[i];
                    if (row.RowState != DataRowState.Deleted)
                    {
                        // some may have null report_key (newly added)
                        if (row.IsREPORT_KEYNull() || row.REPORT_KEY == reportDetail.REPORT[0].REPORT_KEY)
                        {
                            row.Delete();
                        }
                    }
                }
            }
        }

        #endregion Finding Recommendations

        #region misc

        /// <summary>
        /// Returns the BI-RADS key with the highest severity and the smallest follow-up time. If no
        /// finding has a BI-RADS key found in the lookup, the outputs stay decimal.MinValue and
        /// decimal.MaxValue.
        /// </summary>
        public void GetWorstBiradsAndClosestFollowup(FindingDetail findingDetail, out decimal WorstBirads, out decimal MinFollowupTime)
        {
            Birads dsBirads = new Birads();
            dsBirads = (Birads)RISDataStore.getInstance().getLookupTable("BIRADS");
            WorstBirads = decimal.MinValue;
            MinFollowupTime = decimal.MaxValue;
            decimal MaxBiradsSeverity = decimal.MinValue;

            foreach (FindingDetail.FINDINGRow finding in (FindingDetail.FINDINGRow[])findingDetail.FINDING.Select("","",DataViewRowState.CurrentRows))
            {
                if (!finding.IsBIRADS_KEYNull())
                {
                    Birads.BIRADSRow[] biradsRow = (Birads.BIRADSRow[])dsBirads.BIRADS.Select("BIRADS_KEY = " + finding.BIRADS_KEY);
                    if (biradsRow.Length > 0)
                    {
                        // Strictly greater, so among equal severities the first finding seen keeps
                        // the result.
                        if (MaxBiradsSeverity < biradsRow[0].SEVERITY)
                        {
                            WorstBirads = biradsRow[0].BIRADS_KEY;
                            MaxBiradsSeverity = biradsRow[0].SEVERITY;
                        }

                        // Follow-up time is considered only for findings whose BI-RADS key was
                        // found in the lookup. A finding without BI-RADS does not lower the
                        // minimum.
                        if (!finding.IsFOLLOWUP_TIMENull())
                        {
                            if (MinFollowupTime > finding.FOLLOWUP_TIME)
                            {
                                MinFollowupTime = finding.FOLLOWUP_TIME;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps SPS codes to imaging sub-categories, then to the distinct keys of their active
        /// parent categories, in table order. An empty code list gives an empty result.
        /// </summary>
        public List<decimal> GetImagingCategories(List<decimal> spsCodes)
        {
            // Get imaging category list
            ImagingCategory dsImagingCategory = new ImagingCategory();
            dsImagingCategory =
                (ImagingCategory)RISDataStore.getInstance().getLookupTable("IMAGINGCATEGORY");

            List<decimal> subCategoryKeysFromList = GetImagingSubCategories(dsImagingCategory, spsCodes);
            List<decimal> result = new List<decimal>();

            foreach (ImagingCategory.IMAGING_SUB_CATEGORYRow row in dsImagingCategory.IMAGING_SUB_CATEGORY)
            {
                // Sub-category rows are excluded only when ACTIVE is exactly "N", while a parent
                // category must have ACTIVE = 'Y' to be included.
                if (row.ACTIVE == "N")
                    continue;
                
                if (subCategoryKeysFromList.Contains(row.IMAGING_SUB_CATEGORY_KEY) && !result.Contains(row.IMAGING_CATEGORY_KEY))
                {
                    ImagingCategory.IMAGING_CATEGORYRow[] rows = 
                        (ImagingCategory.IMAGING_CATEGORYRow[])dsImagingCategory.IMAGING_CATEGORY.Select(
                        "ACTIVE = 'Y' and IMAGING_CATEGORY_KEY = " + row.IMAGING_CATEGORY_KEY);
                    if (rows.Length > 0)
                        result.Add(row.IMAGING_CATEGORY_KEY);
                }
            }
            return result;
        }

        /// <summary>
        /// Gets sub-category keys from sps codes
        /// </summary>
        /// <param name="dsImagingCategory">previously loaded imagingcategory ds</param>
        /// <param name="spsCodes">sps codes(procedure keys) list</param>
        /// <returns>List of sub-category keys</returns>
        private List<decimal> GetImagingSubCategories(ImagingCategory dsImagingCategory, List<decimal> spsCodes)
        {
            // get sub-categories for corresponding sps codes
            List<decimal> result = new List<decimal>();

            // Each procedure link row ties one SPS code to one sub-category. Links marked "N" are
            // ignored, and duplicate sub-category keys are added only once.
            foreach (ImagingCategory.IMAGING_SUB_CAT_PROCEDURERow row in dsImagingCategory.IMAGING_SUB_CAT_PROCEDURE)
            {
                if (row.ACTIVE == "N")
                    continue;

                if (spsCodes.Contains(row.SPS_CODE_KEY))
                {
                    if (!result.Contains(row.SUB_CATEGORY_KEY))
                    {
                        result.Add(row.SUB_CATEGORY_KEY);
                    }
                }
            }

            return result;
        }
        #endregion misc
    }
}
