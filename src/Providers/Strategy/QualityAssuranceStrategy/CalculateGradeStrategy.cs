/*
 * Scores a QA audit and assigns a final grade to the current user's individual audit row. Panels
 * whose design comment is Q and that bind to the QA_STUDY_INDIVIDUAL_AUDIT table of PPSDETAIL name
 * the scored columns. Their numeric values are summed into a percentage, which is shown in the
 * NUMERIC_GRADE_LABEL_DEST label. The percentage picks a base grade from the QAFinalGrades lookup
 * for the grade set in GRADE_SET_VALUE. Low answers on significant feedback fields then lower or
 * cap that grade before GRADE_KEY is written. The calculation runs on load, on each ChangesMade
 * event of the owning data window, and through PerformStrategy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.QualityAssuranceStrategy
{
    [RequiredParameter("MAX_VALUE_PER_QUESTION", typeof(TextBox))]
    [RequiredParameter("GRADE_SET_VALUE", typeof(TextBox))]
    [RequiredParameter("NUMERIC_GRADE_LABEL_DEST", typeof(Label))]
    [RequiredParameter("CALCULATE_ZERO_VALUES", typeof(TextBox))]
    public class CalculateGradeStrategy : IStrategy, IStrategyOnLoadAndClearable
    {
        /// <summary>
        /// Pairs a grade action with its numeric parameter from a QA_SIGNIFICANT_FEEDBACK_FIELDS
        /// row: a sequence amount to subtract for Downgrade, or a sequence ceiling for MaxGrade.
        /// </summary>
        private struct ActionParameter
        {
            public GradeAction Action;
            public decimal Parameter;
        }

        /// <summary>
        /// NoAction is the fallback for an unrecognised action name and leaves the grade as it is.
        /// </summary>
        private enum GradeAction
        {
            NoAction,
            Downgrade,
            MaxGrade
        }

        #region Data Members

        //Collection of all parameters passed to strategy from calling DataWindow
        Dictionary<String, Control> mParameters = new Dictionary<string, Control>();

        #endregion

        #region IStrategy Interface Implementation

        public void PerformStrategy(DataWindow dw, Control sender)
        {
            decimal prgintGradeSetId = decimal.MinValue;
            // If the window is null, any of the four parameters is missing, or GRADE_SET_VALUE is
            // not a number, the method does nothing and the label keeps its text.
            if (dw != null && mParameters.ContainsKey("NUMERIC_GRADE_LABEL_DEST") 
                    && mParameters.ContainsKey("MAX_VALUE_PER_QUESTION") 
                    && mParameters.ContainsKey("GRADE_SET_VALUE")
                    && decimal.TryParse(((TextBox)mParameters["GRADE_SET_VALUE"]).Text, out prgintGradeSetId)
                    && mParameters.ContainsKey("CALCULATE_ZERO_VALUES"))
            {
                decimal scoreSum = 0;
                decimal maxTotalPossibleScore = 0;
                decimal percentGrade = 0;

                List<string> scorablePPSColumnList = new List<string>();
                Dictionary<string, ActionParameter> qaActionedFeedbackColumns = new Dictionary<string, ActionParameter>();
                PPSDetail prgdetailset = (PPSDetail)dw.mHashDataSets["PPSDETAIL"];
                PPSDetail.QA_STUDY_INDIVIDUAL_AUDITRow[] prgrowQAIndiv;
                QAFinalGrades prgdslkupQAFinalGrade = new QAFinalGrades();
                prgdslkupQAFinalGrade = (QAFinalGrades)RISDataStore.getInstance().getLookupTable(prgdslkupQAFinalGrade.DataSetName);
                // When CALCULATE_ZERO_VALUES is exactly Y, answers of zero count as asked
                // questions; otherwise only positive scores count.
                bool calculateZeroValues = ((TextBox)mParameters["CALCULATE_ZERO_VALUES"]).Text == "Y";

                // A panel is scored when it has a bound field, its design comment is Q in any
                // case, and it binds to this data set's audit table; its field name is the column
                // read below.
                foreach (Control prgctlPanel in ControlHelper.GetControlsByType(dw, typeof(Panel)))
                {
                    if (dw.fieldInfoProvider.GetField(prgctlPanel) != string.Empty)
                    {
                        if (dw.fieldInfoProvider.GetDesignComment(prgctlPanel).ToUpper() == "Q"
                            && dw.fieldInfoProvider.GetDataSet(prgctlPanel) == prgdetailset.DataSetName
                            && dw.fieldInfoProvider.GetDataTable(prgctlPanel) == prgdetailset.QA_STUDY_INDIVIDUAL_AUDIT.TableName)
                        {
                            scorablePPSColumnList.Add(dw.fieldInfoProvider.GetField(prgctlPanel));
                        }
                    }
                }

                // Only audit rows whose auditor is the logged-in person are selected, and only the
                // first of them is scored and graded.
                prgrowQAIndiv = (PPSDetail.QA_STUDY_INDIVIDUAL_AUDITRow[])prgdetailset.QA_STUDY_INDIVIDUAL_AUDIT.Select(string.Format("{0} = {1}",
                                                                    prgdetailset.QA_STUDY_INDIVIDUAL_AUDIT.AUDITOR_PERSON_KEYColumn.ColumnName,
                                                                    UserContext.getInstance().userPersonKey));

                if (prgrowQAIndiv.Length > 0)
                {
                    Decimal maxScore;
                    foreach (string strColName in scorablePPSColumnList)
                    {
                        // Columns that are absent from the table or null in the row are skipped
                        // and add nothing to either total.
                        if (prgrowQAIndiv[0].Table.Columns.Contains(strColName))
                        {
                            if (!prgrowQAIndiv[0].IsNull(strColName))
                            {
                                decimal iScore;

                                // Each counted answer adds one question and its value. For
                                // example, answers 3, 5 and 0 with zero values off count two
                                // questions with a sum of 8.
                                if (decimal.TryParse(prgrowQAIndiv[0][strColName].ToString(), out iScore) && (iScore > decimal.Zero || calculateZeroValues))
                                {
                                    maxTotalPossibleScore++;
                                    scoreSum += iScore;
                                    QAFinalGrades.QA_SIGNIFICANT_FEEDBACK_FIELDSRow[] strActionRows = (QAFinalGrades.QA_SIGNIFICANT_FEEDBACK_FIELDSRow[])prgdslkupQAFinalGrade.QA_SIGNIFICANT_FEEDBACK_FIELDS.Select(
                                                                            string.Format("{0} = '{1}'", prgdslkupQAFinalGrade.QA_SIGNIFICANT_FEEDBACK_FIELDS.DATA_FIELD_NAMEColumn.ColumnName, strColName)
                                                                        );

                                    // The ContainsKey check keeps one action per column, so a
                                    // column bound by two panels does not make Add throw.
                                    if (strActionRows.Length > 0 && !qaActionedFeedbackColumns.ContainsKey(strColName))
                                    {
                                        // A feedback field triggers its action only when the
                                        // answer falls below REQUIRED_SCORE. For example, with
                                        // REQUIRED_SCORE 3, an answer of 2 records the action and
                                        // an answer of 3 does not.
                                        if (strActionRows[0].REQUIRED_SCORE > iScore && (iScore > decimal.Zero || calculateZeroValues))
                                        {
                                            qaActionedFeedbackColumns.Add(strColName, new ActionParameter { Action = GetGradeActionFromString(strActionRows[0].GRADE_ACTION), Parameter = strActionRows[0].ACTION_PARAMETER });
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // If questions were counted but MAX_VALUE_PER_QUESTION does not parse, neither
                    // branch runs, and the label and grade stay as they were.
                    if (maxTotalPossibleScore > 0 && decimal.TryParse(((TextBox)mParameters["MAX_VALUE_PER_QUESTION"]).Text, out maxScore))
                    {
                        maxTotalPossibleScore = maxTotalPossibleScore * maxScore;
                        // Continuing the example with 5 points per question: 2 questions give 10
                        // possible, 8/10 rounds to 80, and the label shows 8/10 = 80%. Math.Round
                        // on a decimal rounds halves to even, so 62.5 becomes 62.
                        percentGrade = Math.Round((scoreSum / maxTotalPossibleScore) * 100);
                        ((Label)mParameters["NUMERIC_GRADE_LABEL_DEST"]).Text = string.Format("{0}/{1} = {2}%", scoreSum, maxTotalPossibleScore, percentGrade);

                        // Candidate grades are the rows of this grade set whose MAX_SCORE is at
                        // least the percentage; the grade set id and percentage are formatted into
                        // the filter text.
                        QAFinalGrades.QA_AUDIT_FINAL_GRADERow[] prgrowGrade = (QAFinalGrades.QA_AUDIT_FINAL_GRADERow[])prgdslkupQAFinalGrade.QA_AUDIT_FINAL_GRADE.Select(string.Format("{0} = {1} and {2} >= {3}",
                                                                prgdslkupQAFinalGrade.QA_AUDIT_FINAL_GRADE.GRADE_SET_IDColumn.ColumnName,
                                                                prgintGradeSetId, prgdslkupQAFinalGrade.QA_AUDIT_FINAL_GRADE.MAX_SCOREColumn.ColumnName, percentGrade));
                        if (prgrowGrade.Length > 0)
                        {
                            // The candidate with the lowest SEQUENCE is the base grade; if several
                            // share that sequence, the first one returned is used.
                            decimal decMinSequence = prgrowGrade.Min(x => x.SEQUENCE);
                            QAFinalGrades.QA_AUDIT_FINAL_GRADERow theRow = prgrowGrade.Where(x => x.SEQUENCE == decMinSequence).ElementAt(0);

                            if (theRow != null)
                            {
                                // minValueLimit stays at MinValue when no MaxGrade action was
                                // recorded, which marks the cap as unset.
                                decimal minValueLimit = decimal.MinValue, downGradeValueSum = 0;
                                foreach (KeyValuePair<string, ActionParameter> qaActionedData in qaActionedFeedbackColumns)
                                {
                                    if (qaActionedData.Value.Action == GradeAction.Downgrade)
                                    {
                                        // Downgrade parameters add up across all actioned columns,
                                        // while for MaxGrade only the smallest parameter is kept.
                                        downGradeValueSum += qaActionedData.Value.Parameter;
                                    }
                                    else if (qaActionedData.Value.Action == GradeAction.MaxGrade)
                                    {
                                        if (minValueLimit == decimal.MinValue || minValueLimit > qaActionedData.Value.Parameter)
                                            minValueLimit = qaActionedData.Value.Parameter;
                                    }
                                }

                                // The base sequence minus all downgrades gives the target
                                // sequence; for example, base sequence 4 with downgrades of 1 and
                                // 2 gives 1.
                                decimal newFeedbackAppliedScore = theRow.SEQUENCE - downGradeValueSum;

                                //MAX processing takes precedence over DOWNGRADE processing
                                if (minValueLimit != decimal.MinValue && minValueLimit < newFeedbackAppliedScore )
                                {
                                    // A cap below the target takes its place: with a target of 3
                                    // and a MaxGrade parameter of 2, the grade with SEQUENCE 2 is
                                    // looked up instead.
                                    QAFinalGrades.QA_AUDIT_FINAL_GRADERow[] ruleFeedbackGradeRow = (QAFinalGrades.QA_AUDIT_FINAL_GRADERow[])prgdslkupQAFinalGrade.QA_AUDIT_FINAL_GRADE.Select(
                                                                        string.Format("{0} = {1} and {2} = {3}",
                                                                            prgdslkupQAFinalGrade.QA_AUDIT_FINAL_GRADE.GRADE_SET_IDColumn.ColumnName, prgintGradeSetId,
                                                                            prgdslkupQAFinalGrade.QA_AUDIT_FINAL_GRADE.SEQUENCEColumn.ColumnName, minValueLimit
                                                                        )
                                                                    );

                                    // A key is written only when exactly one grade row has that
                                    // sequence; no match or several matches leave GRADE_KEY
                                    // unchanged.
                                    if (ruleFeedbackGradeRow.Length == 1)
                                    {
                                        prgrowQAIndiv[0].GRADE_KEY = ruleFeedbackGradeRow[0].QA_AUDIT_FINAL_GRADE_KEY;
                                    }
                                }
                                else if (newFeedbackAppliedScore > 0)
                                {
                                    // With no lower cap, a positive target picks the grade with
                                    // exactly that sequence; with no actions, the target equals
                                    // the base sequence, so the base grade is found again.
                                    QAFinalGrades.QA_AUDIT_FINAL_GRADERow[] ruleFeedbackGradeRow = (QAFinalGrades.QA_AUDIT_FINAL_GRADERow[])prgdslkupQAFinalGrade.QA_AUDIT_FINAL_GRADE.Select(
                                                                        string.Format("{0} = {1} and {2} = {3}",
                                                                            prgdslkupQAFinalGrade.QA_AUDIT_FINAL_GRADE.GRADE_SET_IDColumn.ColumnName, prgintGradeSetId,
                                                                            prgdslkupQAFinalGrade.QA_AUDIT_FINAL_GRADE.SEQUENCEColumn.ColumnName, newFeedbackAppliedScore
                                                                        )
                                                                    );

                                    if (ruleFeedbackGradeRow.Length == 1)
                                    {
                                        prgrowQAIndiv[0].GRADE_KEY = ruleFeedbackGradeRow[0].QA_AUDIT_FINAL_GRADE_KEY;
                                    }
                                }
                                else if (newFeedbackAppliedScore <= 0)
                                {
                                    // A target of zero or below falls to the grade with the lowest
                                    // sequence in the whole set.
                                    QAFinalGrades.QA_AUDIT_FINAL_GRADERow[] gradeSetRows = (QAFinalGrades.QA_AUDIT_FINAL_GRADERow[])prgdslkupQAFinalGrade.QA_AUDIT_FINAL_GRADE.Select(
                                                                        string.Format("{0} = {1}",
                                                                            prgdslkupQAFinalGrade.QA_AUDIT_FINAL_GRADE.GRADE_SET_IDColumn.ColumnName, prgintGradeSetId)
                                                                    );
                                    decimal decSetMinSequence = gradeSetRows.Min(x => x.SEQUENCE);
                                    QAFinalGrades.QA_AUDIT_FINAL_GRADERow[] ruleFeedbackGradeRow = gradeSetRows.Where(x => x.SEQUENCE == decSetMinSequence).ToArray();
                                    if (ruleFeedbackGradeRow.Length == 1)
                                    {
                                        prgrowQAIndiv[0].GRADE_KEY = ruleFeedbackGradeRow[0].QA_AUDIT_FINAL_GRADE_KEY;
                                    }
                                }

                                // If no branch set a key and the row still has none, the base
                                // grade from the percentage lookup is used.
                                if (prgrowQAIndiv[0].IsGRADE_KEYNull())
                                {
                                    prgrowQAIndiv[0].GRADE_KEY = theRow.QA_AUDIT_FINAL_GRADE_KEY;
                                }
                            }
                        }
                    }
                    else if(maxTotalPossibleScore == 0)
                    {
                        ((Label)mParameters["NUMERIC_GRADE_LABEL_DEST"]).Text = "-";
                        // With no counted answers, the label shows - and any stored grade is
                        // cleared.
                        prgrowQAIndiv[0].SetGRADE_KEYNull();
                    }
                }
            }

        }

        /// <summary>
        /// Only text exactly equal to Downgrade or MaxGrade, case included, yields those actions;
        /// anything else returns NoAction.
        /// </summary>
        private GradeAction GetGradeActionFromString(string strActionName)
        {
            GradeAction gradeAction = GradeAction.NoAction;
            if (strActionName.Equals(GradeAction.Downgrade.ToString()))
            {
                gradeAction = GradeAction.Downgrade;
            }
            else if (strActionName.Equals(GradeAction.MaxGrade.ToString()))
            {
                gradeAction = GradeAction.MaxGrade;
            }
            return gradeAction;
        }

        public void LoadParameters(Dictionary<string, Control> parameters)
        {
            //store parameters for use in strategy  
            mParameters = parameters;

           
            
            //the numeric grade label is our initial sanity check that the load was intended
            if (mParameters.ContainsKey("NUMERIC_GRADE_LABEL_DEST"))
            {
                //find the datawindow we need to register for events
                DataWindow dw = ControlHelper.FindParentDataWindow(mParameters["NUMERIC_GRADE_LABEL_DEST"]);
                //Make sure we got it
                if (dw != null)
                {
                    //bind to the datawindow changes made event
                    EventHelper.RegisterEvent(dw, "ChangesMade", new EventHandler(Dw_ChangesMade));
                }
            }
        }

        /// <summary>
        /// Runs the full calculation again for the data window that owns the control raising
        /// ChangesMade; senders that are not Controls are ignored.
        /// </summary>
        void Dw_ChangesMade(object sender, EventArgs e)
        {
            if (sender is Control)
            {
                DataWindow dw = ControlHelper.FindParentDataWindow(sender as Control);
                this.PerformStrategy(dw, sender as Control);
            }
        }

        public void OnLoad()
        {
            //the numeric grade label is our initial sanity check that the load was intended
            if (mParameters.ContainsKey("NUMERIC_GRADE_LABEL_DEST"))
            {
                DataWindow dw = ControlHelper.FindParentDataWindow(mParameters["NUMERIC_GRADE_LABEL_DEST"]);
                // Passing the window as both data window and sender computes the grade and label
                // from the saved answers as soon as the window loads.
                this.PerformStrategy(dw, dw);
            }
        }

        /// <summary>
        /// Resets only the label to -; GRADE_KEY in the audit row is left as it is.
        /// </summary>
        public void ClearState()
        {
            if (mParameters.ContainsKey("NUMERIC_GRADE_LABEL_DEST"))
            {
                ((Label)mParameters["NUMERIC_GRADE_LABEL_DEST"]).Text  = "-";
            }
        }
        #endregion
    }
}
