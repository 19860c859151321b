/*
 * Runs the mammography finding and QA audit strategies end to end. Each test builds typed data
 * sets in memory and registers any lookup tables it needs in the process-wide RISDataStore. It
 * then hosts a data window on a WinForms form, loads the data sets, attaches a named strategy with
 * its control map and fires it, either through ExecuteStrategy or by raising a control's own
 * click. Assertions then read the resulting rows, control texts or grid selections. Lookups live
 * in the shared RISDataStore instance, so each test registers them before loading data and
 * executing the strategy. Message boxes are captured or answered through MessageBoxes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.r2Common.Utils;
using Xunit;

namespace Tests.Providers
{
    /// <summary>
    /// Several tests assert on data rows after their form's using block ends; those rows belong to
    /// the test's own data sets, so they stay readable once the form is disposed.
    /// </summary>
    public class MammoAndQaStrategyTests
    {
        /// <summary>
        /// The lookup gives severities 1, 4 and 5 to keys 901, 904 and 905. Only 901 (follow-up 12)
        /// and 904 (follow-up 6) are expected to count, so the worst severity 4 yields key 904 and
        /// the follow-up is 6, the smaller of 12 and 6. Counting 903 would give follow-up 1, and
        /// counting either 905 row would give key 905.
        /// </summary>
        [Fact]
        public void FinalAssessmentTakesTheMostSevereBiradsAndTheClosestFollowupOfTheCurrentFindings()
        {
            var birads = new Birads();
            foreach (var b in new[] { new { Key = 901m, Severity = 1m }, new { Key = 904m, Severity = 4m }, new { Key = 905m, Severity = 5m } })
            {
                var r = birads.BIRADS.NewBIRADSRow();
                // CODE is derived from the key, for example B901; the expected result depends on
                // SEVERITY, not on the key's size.
                r.BIRADS_KEY = b.Key; r.SEVERITY = b.Severity; r.CODE = "B" + b.Key;
                birads.BIRADS.AddBIRADSRow(r);
            }
            // Registers the table in the process-wide RISDataStore instance before the strategy
            // runs, so the lookup is in place when it is read.
            RISDataStore.getInstance().updateLookupTable(birads);

            var findings = new FindingDetail();
            AddFinding(findings, 901m, 12m);
            AddFinding(findings, 904m, 6m);
            AddFinding(findings, 903m, 1m);          // not in the lookup: neither severity nor follow-up counts
            // The final assessment row the strategy writes into is added before AcceptChanges, so
            // it is an unchanged row when the strategy updates it.
            findings.FINAL_ASSESMENT.AddFINAL_ASSESMENTRow(findings.FINAL_ASSESMENT.NewFINAL_ASSESMENTRow());
            findings.AcceptChanges();
            AddFinding(findings, 905m, 3m).Delete(); // an added row that is deleted again is gone
            // This 905 row is accepted first, so its later Delete leaves it in the table in the
            // Deleted state, which must be skipped; otherwise its severity 5 and follow-up 2 would
            // win.
            var deleted = AddFinding(findings, 905m, 2m);
            findings.AcceptChanges();
            deleted.Delete();                        // a deleted row does not count

            using (var form = new Form())
            {
                // The BIRADS combo box is both part of the control map and the sender passed to
                // ExecuteStrategy, as if the reader had changed it.
                var birads1 = new ComboBox { Name = "cbBirads" };
                var dw = StrategyEngineTests.HostedWindow(form);
                dw.LoadData(new ArrayList { findings });
                var sc = StrategyEngineTests.AddStrategy(dw, "stratFinal", "CalculateFinalBiradsAndFollowupStrategy",
                    new Dictionary<string, Control> { { "BIRADS", birads1 } });
                dw.strategyProvider.ExecuteStrategy(sc, birads1);
            }

            Assert.Equal(904m, findings.FINAL_ASSESMENT[0].BIRADS_KEY);
            Assert.Equal(6m, findings.FINAL_ASSESMENT[0].FOLLOWUP_TIME);
        }

        /// <summary>
        /// Adds a finding with the given BI-RADS key and follow-up months and returns the row, so
        /// callers can delete it afterwards.
        /// </summary>
        private static FindingDetail.FINDINGRow AddFinding(FindingDetail ds, decimal birads, decimal followup)
        {
            var r = ds.FINDING.NewFINDINGRow();
            r.BIRADS_KEY = birads; r.FOLLOWUP_TIME = followup;
            ds.FINDING.AddFINDINGRow(r);
            return r;
        }

        /// <summary>
        /// The exam is left and the priors span all sides; 14 and 15 differ only in their
        /// CORRELATION flag. Clicking copy should create FINDING rows for priors 11 and 15 only,
        /// numbered from 1, with BI-RADS left null. It should also add one FINDING_CORRELATION row
        /// per copy, linking the new finding key to its prior's key in the same order.
        /// </summary>
        [Fact]
        public void CopyPriorFindingsCopiesTheRelevantPriorFindingsOfTheExamSidesAndCorrelatesThem()
        {
            var pps = new PPSDetail();
            var item = pps.PPS_ITEM.NewPPS_ITEMRow();
            item.PPS_ITEM_KEY = 1; item.LATERALITY_KEY = 1;       // a left exam: left and bilateral findings count
            pps.PPS_ITEM.AddPPS_ITEMRow(item);
            var findings = new FindingDetail();
            foreach (var (key, birads, side, correlation) in new[] { (11m, 4m, 1m, "No"), (12m, 2m, 1m, "No"), (13m, 5m, 2m, "No"), (14m, 5m, 3m, "Yes"), (15m, 5m, 3m, "No") })
            {
                var prior = findings.VWFINDINGLIST.NewVWFINDINGLISTRow();
                prior.FINDING_KEY = key; prior.BIRADS_KEY = birads; prior.PATIENT_PERSON_KEY = 9;
                // SIDE_KEY 1 is left, 2 right and 3 bilateral, matching how the exam laterality
                // and the assertions use them.
                prior["SIDE_KEY"] = side; prior["CORRELATION"] = correlation; prior["DESCRIPTION"] = "mass " + key;
                findings.VWFINDINGLIST.AddVWFINDINGLISTRow(prior);
            }
            findings.AcceptChanges();

            using (var form = new Form())
            {
                var copy = new Button { Name = "btnCopyPrior" };
                var dw = StrategyEngineTests.HostedWindow(form, copy);
                dw.LoadData(new ArrayList { pps, findings });
                StrategyEngineTests.AddStrategy(dw, "stratCopyPrior", "CopyPriorFindingsStrategy", new Dictionary<string, Control> { { "COPY_PRIOR_BUTTON", copy } });
                // The copy is fired through the button's MouseClick event. OnMouseClick is
                // protected, so reflection invokes it with a left single click at (1,1).
                typeof(Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(copy, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
            }

            // 12 is negative (C1), 13 is on the other side, 14 is already correlated
            Assert.Equal(new[] { "mass 11", "mass 15" }, findings.FINDING.Select(f => f.DESCRIPTION));
            // No current finding exists before the copy, so the copies are numbered 1 and 2.
            Assert.Equal(new[] { 1m, 2m }, findings.FINDING.Select(f => f.FINDING_NUMBER));
            Assert.True(findings.FINDING.All(f => f.IsBIRADS_KEYNull()));   // the BI-RADS is assessed again, not copied
            Assert.Equal(new[] { 11m, 15m }, findings.FINDING_CORRELATION.Select(c => c.CORRELATED_TO_FINDING_KEY));
            // The new findings' keys, in order, must equal the correlation rows' FINDING_KEY
            // values, tying copy 1 to prior 11 and copy 2 to prior 15.
            Assert.Equal(findings.FINDING.Select(f => f.FINDING_KEY), findings.FINDING_CORRELATION.Select(c => c.FINDING_KEY));
        }

        /// <summary>
        /// The reader's finding numbered 1 is still in the Added state when the copy runs. The
        /// copied prior must take number 2, so numbering counts unsaved rows too.
        /// </summary>
        [Fact]
        public void CopiedPriorFindingsAreNumberedAfterTheFindingsJustAdded()
        {
            var pps = new PPSDetail();
            var item = pps.PPS_ITEM.NewPPS_ITEMRow();
            item.PPS_ITEM_KEY = 1; item.LATERALITY_KEY = 1;
            pps.PPS_ITEM.AddPPS_ITEMRow(item);
            var findings = new FindingDetail();
            var prior = findings.VWFINDINGLIST.NewVWFINDINGLISTRow();
            prior.FINDING_KEY = 11m; prior.BIRADS_KEY = 4m; prior.PATIENT_PERSON_KEY = 9;
            prior["SIDE_KEY"] = 1m; prior["CORRELATION"] = "No"; prior["DESCRIPTION"] = "mass 11";
            findings.VWFINDINGLIST.AddVWFINDINGLISTRow(prior);
            // Only the prior is accepted; the reader's finding added afterwards stays in the Added
            // state.
            findings.AcceptChanges();
            var added = findings.FINDING.NewFINDINGRow();                 // the reader's own finding, not saved yet
            added.FINDING_NUMBER = 1; added.NEGATIVE_EXAM = "N"; added.DESCRIPTION = "cyst";
            findings.FINDING.AddFINDINGRow(added);

            using (var form = new Form())
            {
                var copy = new Button { Name = "btnCopyPrior" };
                var dw = StrategyEngineTests.HostedWindow(form, copy);
                dw.LoadData(new ArrayList { pps, findings });
                StrategyEngineTests.AddStrategy(dw, "stratCopyPrior", "CopyPriorFindingsStrategy", new Dictionary<string, Control> { { "COPY_PRIOR_BUTTON", copy } });
                typeof(Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(copy, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
            }

            Assert.Equal(new[] { "cyst #1", "mass 11 #2" }, findings.FINDING.Select(f => f.DESCRIPTION + " #" + f.FINDING_NUMBER));
        }

        /// <summary>
        /// Three answers worth at most 5 each give a total out of 15: Q1 5 plus Q2 4 is 9, plus Q3.
        /// The grade bands are MAX_SCORE 60, 80 and 100 with sequences 1 to 3. One rule requires Q3
        /// to reach 3 and acts with parameter 1. The label shows the score and the rounded
        /// percentage, and the audit row's GRADE_KEY receives the chosen grade key.
        /// </summary>
        [Theory]
        [InlineData(2, "Downgrade", 13)]   // 11/15 = 73% is grade B (sequence 2); Q3 under its required 3 drops one step to C
        [InlineData(4, "Downgrade", 11)]   // 13/15 = 87% is grade A; Q3 meets its required score
        [InlineData(2, "MaxGrade", 13)]    // a cap at sequence 1 takes precedence: C
        public void QaAuditGradeComesFromThePercentageBandAndTheFeedbackRules(decimal q3, string action, decimal expectedGrade)
        {
            var grades = new QAFinalGrades();
            // Key 13 is the lowest band (sequence 1). The expectations put 73% in the 80 band and
            // 87% in the 100 band, so a percentage falls in the first band whose MAX_SCORE is not
            // below it.
            AddGrade(grades, 13m, 60m, 1m);
            AddGrade(grades, 12m, 80m, 2m);
            AddGrade(grades, 11m, 100m, 3m);
            var rule = grades.QA_SIGNIFICANT_FEEDBACK_FIELDS.NewQA_SIGNIFICANT_FEEDBACK_FIELDSRow();
            // GRADE_ACTION comes from the theory data. ACTION_PARAMETER 1 means one step down for
            // Downgrade and the capping sequence for MaxGrade, as the expected grades show.
            rule.DATA_FIELD_NAME = "Q3"; rule.REQUIRED_SCORE = 3m; rule.GRADE_ACTION = action; rule.ACTION_PARAMETER = 1m;
            grades.QA_SIGNIFICANT_FEEDBACK_FIELDS.AddQA_SIGNIFICANT_FEEDBACK_FIELDSRow(rule);
            RISDataStore.getInstance().updateLookupTable(grades);

            var pps = new PPSDetail();
            // The question columns are added at run time as decimals, so the scores can be summed;
            // adding a column that already existed would throw.
            foreach (var q in new[] { "Q1", "Q2", "Q3" }) pps.QA_STUDY_INDIVIDUAL_AUDIT.Columns.Add(q, typeof(decimal));
            var audit = pps.QA_STUDY_INDIVIDUAL_AUDIT.NewQA_STUDY_INDIVIDUAL_AUDITRow();
            // Ties the audit row to the person key held by UserContext.
            audit.AUDITOR_PERSON_KEY = UserContext.getInstance().userPersonKey;
            audit["Q1"] = 5m; audit["Q2"] = 4m; audit["Q3"] = q3;
            pps.QA_STUDY_INDIVIDUAL_AUDIT.AddQA_STUDY_INDIVIDUAL_AUDITRow(audit);

            using (var form = new Form())
            {
                var label = new Label { Name = "lblGrade" };
                var panels = new List<Control> { label };
                // The panels pnlQ1 to pnlQ3 follow the label in the list, so panels[1] to
                // panels[3] are the question panels bound below.
                for (int i = 1; i <= 3; i++) panels.Add(new Panel { Name = "pnlQ" + i });
                var dw = StrategyEngineTests.HostedWindow(form, panels.ToArray());
                for (int i = 1; i <= 3; i++)
                {
                    // Each question panel is bound to column Qi of the audit table and carries the
                    // design comment Q, the marking these panels share as the questions being
                    // scored.
                    dw.fieldInfoProvider.SetDataSet(panels[i], pps.DataSetName);
                    dw.fieldInfoProvider.SetDataTable(panels[i], "QA_STUDY_INDIVIDUAL_AUDIT");
                    dw.fieldInfoProvider.SetField(panels[i], "Q" + i);
                    dw.fieldInfoProvider.SetDesignComment(panels[i], "Q");
                }
                dw.LoadData(new ArrayList { pps });
                // GRADE_SET_VALUE 7 matches the GRADE_SET_ID of the grade rows. A maximum of 5 per
                // question over three questions gives the 15 in the expected label.
                var sc = StrategyEngineTests.AddStrategy(dw, "stratGrade", "CalculateGradeStrategy", new Dictionary<string, Control>
                {
                    { "MAX_VALUE_PER_QUESTION", new TextBox { Text = "5" } },
                    { "GRADE_SET_VALUE", new TextBox { Text = "7" } },
                    { "NUMERIC_GRADE_LABEL_DEST", label },
                    { "CALCULATE_ZERO_VALUES", new TextBox { Text = "N" } },
                });
                dw.strategyProvider.ExecuteStrategy(sc, label);

                // Worked: Q3 = 2 gives 11/15 = 73.3, shown as 73%; Q3 = 4 gives 13/15 = 86.7,
                // shown as 87%. Math.Round defaults to banker's rounding, which only matters at
                // exact halves.
                Assert.Equal(string.Format("{0}/15 = {1}%", 9m + q3, System.Math.Round((9m + q3) / 15m * 100)), label.Text);
            }
            Assert.Equal(expectedGrade, audit.GRADE_KEY);
        }

        /// <summary>
        /// Adds a grade of set 7 with the given key, upper score and sequence.
        /// </summary>
        private static void AddGrade(QAFinalGrades ds, decimal key, decimal maxScore, decimal sequence)
        {
            var r = ds.QA_AUDIT_FINAL_GRADE.NewQA_AUDIT_FINAL_GRADERow();
            r.QA_AUDIT_FINAL_GRADE_KEY = key; r.GRADE_SET_ID = 7m; r.MAX_SCORE = maxScore; r.SEQUENCE = sequence;
            ds.QA_AUDIT_FINAL_GRADE.AddQA_AUDIT_FINAL_GRADERow(r);
        }

        /// <summary>
        /// Each radio button's dictionary key joins question and answer; for example Q20 is
        /// question Q2 answering 0, the answer the button must tick. Q1 and Q2 sit in the button's
        /// section, with Q2 inside a nested panel, and Q3 sits in another panel. After the click Q1
        /// and Q2 hold 0 in the audit row and Q3 stays null.
        /// </summary>
        [Fact]
        public void TheNotApplicableButtonTicksTheNotApplicableAnswerOfEveryQuestionOfItsSection()
        {
            var pps = new PPSDetail();
            foreach (var q in new[] { "Q1", "Q2", "Q3" }) pps.QA_STUDY_INDIVIDUAL_AUDIT.Columns.Add(q, typeof(decimal));
            var audit = pps.QA_STUDY_INDIVIDUAL_AUDIT.NewQA_STUDY_INDIVIDUAL_AUDITRow();
            audit["Q2"] = 2m;
            pps.QA_STUDY_INDIVIDUAL_AUDIT.AddQA_STUDY_INDIVIDUAL_AUDITRow(audit);
            using (var form = new Form())
            {
                var section = new Panel { Name = "pnlSection" };
                var other = new Panel { Name = "pnlOther" };
                var radios = new Dictionary<string, RadioButton>();
                foreach (var (question, value) in new[] { ("Q1", "0"), ("Q1", "1"), ("Q2", "0"), ("Q2", "2"), ("Q3", "0") })
                    radios[question + value] = new RadioButton { Name = "rb" + question + "_" + value };
                var q2 = new Panel { Name = "pnlQ2" };                  // a question nested in the section
                // Each question's answers share a parent, so WinForms auto-check keeps them
                // mutually exclusive. Checking Q20 clears Q22, while the Q1 answers directly in
                // the section form a separate group.
                q2.Controls.AddRange(new Control[] { radios["Q20"], radios["Q22"] });
                section.Controls.AddRange(new Control[] { radios["Q10"], radios["Q11"], q2 });
                other.Controls.Add(radios["Q30"]);
                var setNA = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.StrategyControl { Name = "stratSetNA" };
                section.Controls.Add(setNA);
                var dw = StrategyEngineTests.HostedWindow(form, section, other);
                foreach (var r in radios)
                {
                    dw.fieldInfoProvider.SetDataSet(r.Value, pps.DataSetName);
                    dw.fieldInfoProvider.SetDataTable(r.Value, "QA_STUDY_INDIVIDUAL_AUDIT");
                    // The first two characters of the key name the column and the rest is the item
                    // value, so Q22 binds column Q2 with value 2.
                    dw.fieldInfoProvider.SetField(r.Value, r.Key.Substring(0, 2));
                    dw.fieldInfoProvider.SetItemValue(r.Value, r.Key.Substring(2));
                }
                form.Show();
                dw.LoadData(new ArrayList { pps });
                // The strategy is attached to the StrategyControl itself, with ThisControl mapped
                // to it, and runs on its click rather than through ExecuteStrategy.
                dw.strategyProvider.SetStrategy(setNA, "SetNARadioButtonStrategy");
                dw.strategyProvider.CreateStrategyInstance(setNA, dw, new Dictionary<string, Control> { { "ThisControl", setNA } });
                // Loading the data shows the stored Q2 = 2 as the Q22 answer before anything is
                // clicked.
                Assert.True(radios["Q22"].Checked);

                setNA.PerformClick();

                Assert.True(radios["Q10"].Checked && radios["Q20"].Checked);
                Assert.False(radios["Q22"].Checked || radios["Q30"].Checked);   // another section is left alone
            }
            // Q3 stays DBNull because its only answer lies outside the section.
            Assert.Equal(new object[] { 0m, 0m, System.DBNull.Value }, new[] { audit["Q1"], audit["Q2"], audit["Q3"] });
        }

        /// <summary>
        /// Severities 1, 3 and 5 map to overall keys 31, 32 and 33; key 34 has no severity and
        /// result type 45 has no overall. The first run takes the overall of the highest severity
        /// among the three result types. The second run sees only results without a severity and
        /// must leave the earlier value.
        /// </summary>
        [Fact]
        public void ThePathologyOverallIsTheMostSevereOfItsThreeResults()
        {
            var overall = new PathologyOverall();
            // The (object) cast types the tuple's second element as object, so DBNull can sit
            // among the decimals; Rows.Add fills the columns in order.
            foreach (var (key, severity) in new[] { (31m, (object)1m), (32m, 3m), (33m, 5m), (34m, System.DBNull.Value) })
                overall.PATHOLOGY_OVERALL.Rows.Add(key, severity);
            var types = new PathologyResultType();
            foreach (var (key, overallKey) in new[] { (41m, (object)31m), (42m, 33m), (43m, 32m), (44m, 34m), (45m, System.DBNull.Value) })
                types.PATHOLOGY_RESULT_TYPE.Rows.Add(key, overallKey);
            RISDataStore.getInstance().updateLookupTable(overall);
            RISDataStore.getInstance().updateLookupTable(types);
            var pathology = new PathologyDetail();
            var row = pathology.PATHOLOGY.NewPATHOLOGYRow();
            row.PATHOLOGY_KEY = 7m; row.PATHOLOGY_1_KEY = 41m; row.PATHOLOGY_2_KEY = 42m; row.PATHOLOGY_3_KEY = 43m;
            pathology.PATHOLOGY.AddPATHOLOGYRow(row);
            using (var form = new Form())
            {
                var shown = new TextBox { Name = "txtOverall" };
                var dw = StrategyEngineTests.HostedWindow(form, shown);
                dw.fieldInfoProvider.SetDataSet(shown, pathology.DataSetName);
                dw.fieldInfoProvider.SetDataTable(shown, "PATHOLOGY");
                dw.fieldInfoProvider.SetField(shown, "PATHOLOGY_OVERALL");
                var grid = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgPathology", pathology, "PATHOLOGY");
                var keys = new Dictionary<string, Control> { { "PathologyOverall", shown }, { "PathologyGrid", grid } };
                // The four key controls are plain text boxes. The strategy is run with the
                // Pathology2Key box as sender, as if the second result had changed.
                foreach (var k in new[] { "PathologyKey", "Pathology1Key", "Pathology2Key", "Pathology3Key" }) keys.Add(k, new TextBox());
                form.Show();
                dw.LoadData(new ArrayList { pathology });
                var sc = StrategyEngineTests.AddStrategy(dw, "stratOverall", "UpdatePathologyOverallStrategy", keys);

                dw.strategyProvider.ExecuteStrategy(sc, keys["Pathology2Key"]);
                Assert.Equal("33", row.PATHOLOGY_OVERALL);      // malignant (5) over high risk (3) and benign (1)
                Assert.Equal("33", shown.Text);

                row.PATHOLOGY_1_KEY = 44m; row.PATHOLOGY_2_KEY = 45m; row.SetPATHOLOGY_3_KEYNull();   // no severity to be had
                // Trace: 44 leads to overall 34, which has no severity; 45 has no overall; and
                // result 3 is null. No candidate remains, so nothing replaces 33.
                dw.strategyProvider.ExecuteStrategy(sc, keys["Pathology2Key"]);
                Assert.Equal("33", row.PATHOLOGY_OVERALL);      // the overall stays
            }
        }

        /// <summary>
        /// Report 800 has three finding recommendations: sides 1 and 2 six months after the base
        /// date, and side 3 twelve months after. Two final recommendations exist beforehand, one of
        /// report 800 and one of report 799. Recalculation should replace the report 800 one with
        /// the earliest recommendations and leave the 799 one. Once the earliest are deleted, it
        /// should fall back to the next earliest.
        /// </summary>
        [Fact]
        public void TheFinalRecommendationsOfTheReportAreTheEarliestFindingRecommendations()
        {
            var exam = RISDataStore.getInstance().getSPSDetails(600);             // PPS 700, reported in report 800
            var report = new ReportDetail();
            var r = report.REPORT.NewREPORTRow();
            r.REPORT_KEY = 800m;
            report.REPORT.AddREPORTRow(r);
            var findings = new FindingDetail();
            var baseDate = new System.DateTime(2026, 12, 21);
            foreach (var (rp, side, months) in new[] { (1m, 1m, 6), (1m, 2m, 6), (2m, 3m, 12) })
                findings.FINDING_RECOMENDATION.Rows.Add(1m, rp, rp, side, baseDate, baseDate.AddMonths(months));
            // Both pre-existing rows carry status 9; only the report 799 row is expected to
            // survive recalculation.
            findings.FINAL_RECOMENDATION.Rows.Add(baseDate.AddMonths(1), 1m, 1m, 1m, baseDate, 9m, 800m);   // an earlier calculation of this report
            findings.FINAL_RECOMENDATION.Rows.Add(baseDate.AddMonths(3), 1m, 1m, 1m, baseDate, 9m, 799m);   // another report's
            // Lists the current final recommendations as report key (or - when null), side,
            // recommended month and status. CurrentRows leaves out rows in the Deleted state, so
            // deletions show in the result.
            System.Func<string[]> final = () => findings.FINAL_RECOMENDATION.Select("", "", DataViewRowState.CurrentRows).Cast<FindingDetail.FINAL_RECOMENDATIONRow>().Select(f =>
                (f.IsREPORT_KEYNull() ? "-" : f.REPORT_KEY.ToString()) + " " + f.SIDE_KEY + " " + f.RECOMMENDED_DATE.ToString("yyyy-MM") + " " + f.STATUS_KEY).ToArray();
            using (var form = new Form())
            {
                var recalc = new Button { Name = "btnRecalculate" };
                var delete = new Button { Name = "btnDeleteRecommendation" };
                var dw = StrategyEngineTests.HostedWindow(form, recalc, delete);
                var grid = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgRecommendations", findings, "FINDING_RECOMENDATION");
                form.Show();
                dw.LoadData(new ArrayList { findings, exam.ppsDetail, report });
                var sc = StrategyEngineTests.AddStrategy(dw, "stratFinalRecommendations", "CalculateFinalRecommendations", new Dictionary<string, Control> { { "BUTTON", recalc } });
                // Worked: the earliest date is six months after the base date, shared by sides 1
                // and 2. Both become new rows with no report key and status 1, and the report 800
                // row goes away.
                dw.strategyProvider.ExecuteStrategy(sc, recalc);
                // the six-month follow-ups of both sides become final and current; the yearly one waits
                Assert.Equal(new[] { "799 1 2027-03 9", "- 1 2027-06 1", "- 2 2027-06 1" }, final());

                var removal = StrategyEngineTests.AddStrategy(dw, "stratDeleteRecommendation", "DeleteRecommendationStrategy",
                    new Dictionary<string, Control> { { "FINDING_RECOMMENDATION_GRID", grid }, { "DELETE_BUTTON", delete } });
                foreach (var row in new[] { 1, 0 })                   // both six-month ones deleted: the yearly one is final
                {
                    ((CurrencyManager)grid.BindingContext[grid.DataSource]).Position = row;
                    // Position 1 is deleted before position 0, so both six-month rows are removed
                    // even as the remaining rows shift up.
                    dw.strategyProvider.ExecuteStrategy(removal, delete);
                }
                // With both six-month recommendations gone, the earliest left is the yearly one
                // for side 3, twelve months after the base date.
                Assert.Equal(new[] { "799 1 2027-03 9", "- 3 2027-12 1" }, final());
            }
        }

        /// <summary>
        /// Three follow-up rules for BI-RADS 904 differ by side, requested procedure and default
        /// flag. A left finding takes the default left rule: RP code 7 on side 1. A right finding
        /// has only a non-default right rule, so the default rule without a side applies and its
        /// recommendation is bilateral (side 3). The date is the exam date plus FOLLOWUP_TIME
        /// months, and each run leaves only the newest recommendation.
        /// </summary>
        [Fact]
        public void AFindingIsRecommendedTheDefaultFollowupExamOfItsBiradsAndSideAtItsFollowupTime()
        {
            var rules = new BreastImagingFollowup();
            // columns: FOLLOWUP_RP_CODE_KEY FOLLOWUP_SPS_CODE_KEY LATERALITY_KEY RP_CODE_KEY SPS_CODE_KEY BIRADS_KEY IS_DEFAULT ACTIVE
            rules.BREAST_IMAGING_FOLLOWUP.Rows.Add(7m, 7m, 1m, System.DBNull.Value, 1m, 904m, "Y", "Y");           // left, any requested procedure
            rules.BREAST_IMAGING_FOLLOWUP.Rows.Add(6m, 6m, 2m, 1m, 1m, 904m, "N", "Y");                             // right, not the default
            rules.BREAST_IMAGING_FOLLOWUP.Rows.Add(8m, 8m, System.DBNull.Value, 1m, System.DBNull.Value, 904m, "Y", "Y");   // either side
            RISDataStore.getInstance().updateLookupTable(rules);
            var exam = RISDataStore.getInstance().getSPSDetails(600);             // PPS 700 of requested procedure 500 (RP code 1, SPS code 1)
            var report = new ReportDetail();
            // Builds an item array with 800 in the first column and DBNull in every other, then
            // adds it as the only REPORT row.
            report.REPORT.Rows.Add(report.REPORT.NewREPORTRow().ItemArray.Select((v, i) => i == 0 ? (object)800m : System.DBNull.Value).ToArray());
            var findings = new FindingDetail();
            var finding = findings.FINDING.NewFINDINGRow();
            finding.FINDING_KEY = 1m; finding.BIRADS_KEY = 904m; finding.SIDE_KEY = 1m; finding.FOLLOWUP_TIME = 6m;
            findings.FINDING.AddFINDINGRow(finding);
            // The same list goes to the container and to the window, so both work on the same data
            // set instances.
            var sets = new ArrayList { findings, exam.ppsDetail, exam.spsDetail, report };
            using (var form = new Form())
            using (var container = new Velneto.RISr2.DataWindow.DataWindowBase.DWContainer())
            {
                var birads = new ComboBox { Name = "cbBirads" };
                var side = new ComboBox { Name = "cbSide" };
                var followup = new ComboBox { Name = "cbFollowup" };
                var dw = StrategyEngineTests.HostedWindow(form);
                var grid = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgFindings", findings, "FINDING");
                container.LoadData(sets);
                dw.dwc = container;                                                   // as the container's tabs join their windows
                form.Show();
                dw.LoadData(sets);
                var sc = StrategyEngineTests.AddStrategy(dw, "stratRecommendations", "CalculateRecommendationsStrategy", new Dictionary<string, Control>
                    { { "FINDINGS_GRID", grid }, { "BIRADS", birads }, { "SIDE", side }, { "FOLLOWUP", followup }, { "FINDING_AUTO_RECOMMENDATIONS_BUTTON", new Button() } });

                // Joins the current recommendations as RP code/side/month, so after a
                // recalculation only the replacing recommendation shows.
                System.Func<string> recommended = () => string.Join(",", findings.FINDING_RECOMENDATION.Select("", "", DataViewRowState.CurrentRows)
                    .Cast<FindingDetail.FINDING_RECOMENDATIONRow>().Select(r => r.RP_CODE_KEY + "/" + r.SIDE_KEY + "/" + r.RECOMMENDED_DATE.ToString("yyyy-MM")));
                dw.strategyProvider.ExecuteStrategy(sc, birads);
                Assert.Equal("7/1/2027-06", recommended());                          // six months after the exam of 2026-12-21
                // The single finding recommendation yields exactly one final recommendation.
                Assert.Equal(1, findings.FINAL_RECOMENDATION.Count);

                finding.SIDE_KEY = 2m;                                                // no default for the right side: the either-side one, bilateral
                // Each run is triggered from the control that changed: the side here, the
                // follow-up below.
                dw.strategyProvider.ExecuteStrategy(sc, side);
                Assert.Equal("8/3/2027-06", recommended());
                finding.FOLLOWUP_TIME = 12m;
                // Twelve months from the same exam date moves the recommended month on by a year,
                // while the RP code and side stay.
                dw.strategyProvider.ExecuteStrategy(sc, followup);
                Assert.Equal("8/3/2027-12", recommended());
            }
        }

        /// <summary>
        /// Finding 1 has a resolution reason and note; prior 11 comes from a non-negative exam and
        /// prior 12 from a negative one, both listed against finding 1. Ticking prior 11 adds a
        /// correlation not copied from a prior, and unticking removes it. Ticking prior 12 shows a
        /// message, unticks it and adds nothing. Ticking the finding sets status 1, and unticking
        /// clears status, reason and note.
        /// </summary>
        [Fact]
        public void TickingAPriorFindingCorrelatesItUnlessItsExamWasNegativeAndTickingAFindingResolvesItManually()
        {
            var findings = new FindingDetail();
            var current = findings.FINDING.NewFINDINGRow();
            current.FINDING_KEY = 1m; current.RESOLUTION_REASON_KEY = 3m; current.RESOLUTION_NOTE = "seen on US";
            findings.FINDING.AddFINDINGRow(current);
            foreach (var (prior, negative) in new[] { (11m, "N"), (12m, "Y") })
            {
                var p = findings.VWFINDINGLIST.NewVWFINDINGLISTRow();
                p.FINDING_KEY = prior; p.SELECTED_FINDING_KEY = 1m; p["NEGATIVE_EXAM"] = negative; p.SELECTED = "N";
                findings.VWFINDINGLIST.AddVWFINDINGLISTRow(p);
            }
            var shown = new List<string>();
            // The list is handed to MessageBoxes for the block, and the test reads the shown
            // message texts from it.
            using (new MessageBoxes(shown))
            {
                using (var form = new Form())
                {
                    var correlate = new CheckBox { Name = "chkCorrelate" };
                    var resolve = new CheckBox { Name = "chkResolved" };
                    var dw = StrategyEngineTests.HostedWindow(form);
                    var priors = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgPriors", findings, "VWFINDINGLIST");
                    var grid = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgFindings", findings, "FINDING");
                    form.Show();
                    dw.LoadData(new ArrayList { findings });
                    var correlation = StrategyEngineTests.AddStrategy(dw, "stratCorrelate", "UpdateManualCorrelationStrategy", new Dictionary<string, Control> { { "PRIOR_FINDINGS_GRID", priors }, { "CHECK_BOX", correlate } });
                    var resolution = StrategyEngineTests.AddStrategy(dw, "stratResolve", "CheckManualResolutionStrategy", new Dictionary<string, Control> { { "FINDINGS_GRID", grid }, { "RESOLUTION_CHECK_BOX", resolve } });

                    findings.VWFINDINGLIST[0].SELECTED = "Y";
                    dw.strategyProvider.ExecuteStrategy(correlation, correlate);
                    Assert.Equal(new[] { "1>11 N" }, findings.FINDING_CORRELATION.Select(c => c.FINDING_KEY + ">" + c.CORRELATED_TO_FINDING_KEY + " " + c.COPIED_FROM_PRIOR_FINDING));
                    findings.VWFINDINGLIST[0].SELECTED = "N";
                    dw.strategyProvider.ExecuteStrategy(correlation, correlate);
                    Assert.Empty(findings.FINDING_CORRELATION.Select());

                    ((CurrencyManager)priors.BindingContext[priors.DataSource]).Position = 1;
                    // The prior grid was moved to row 1 just before, so the correlation strategy
                    // acts on prior 12.
                    findings.VWFINDINGLIST[1].SELECTED = "Y";
                    dw.strategyProvider.ExecuteStrategy(correlation, correlate);
                    Assert.Equal(new[] { "Can not correlate finding to a negative exam." }, shown);
                    Assert.Equal("N", findings.VWFINDINGLIST[1].SELECTED);
                    Assert.Empty(findings.FINDING_CORRELATION.Select());

                    current.SELECTED = "Y";
                    dw.strategyProvider.ExecuteStrategy(resolution, resolve);
                    Assert.Equal(1m, current.RESOLUTION_STATUS_KEY);   // ResolvedManually
                    current.SELECTED = "N";
                    dw.strategyProvider.ExecuteStrategy(resolution, resolve);
                    // Unticking clears the reason 3 and the note set at the start, as well as the
                    // status.
                    Assert.True(current.IsRESOLUTION_STATUS_KEYNull() && current.IsRESOLUTION_REASON_KEYNull() && current.IsRESOLUTION_NOTENull());
                }
            }
        }

        /// <summary>
        /// Findings 1 to 3 are numbered by key, with CAN_DELETE Y, unset and N. Deleting finding 2
        /// renumbers finding 3 to 2. Deleting finding 3, whose CAN_DELETE is N, is refused with a
        /// message and the count stays 2.
        /// </summary>
        [Fact]
        public void DeletingAFindingRenumbersTheRestAndAnApprovedFindingStays()
        {
            var findings = new FindingDetail();
            foreach (var (key, canDelete) in new[] { (1m, "Y"), (2m, (string)null), (3m, "N") })
            {
                var f = findings.FINDING.NewFINDINGRow();
                f.FINDING_KEY = key; f.FINDING_NUMBER = key; f.DESCRIPTION = "finding " + key;
                if (canDelete != null) f.CAN_DELETE = canDelete;
                findings.FINDING.AddFINDINGRow(f);
            }
            findings.AcceptChanges();
            var shown = new List<string>();
            using (new MessageBoxes(shown))
            {
                using (var form = new Form())
                {
                    var delete = new Button { Name = "btnDeleteFinding" };
                    var dw = StrategyEngineTests.HostedWindow(form, delete);
                    var grid = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgFindings", findings, "FINDING");
                    form.Show();
                    dw.LoadData(new ArrayList { findings });
                    var sc = StrategyEngineTests.AddStrategy(dw, "stratDeleteFinding", "DeleteFindingStrategy", new Dictionary<string, Control> { { "FINDINGS_GRID", grid }, { "DELETE_BUTTON", delete } });
                    // The grid's CurrencyManager sets the row the delete strategy acts on.
                    var cm = (CurrencyManager)grid.BindingContext[grid.DataSource];

                    cm.Position = 1;                                   // never approved: may go
                    dw.strategyProvider.ExecuteStrategy(sc, delete);
                    // CurrentRows leaves out the deleted finding 2, and finding 3 now carries
                    // number 2.
                    Assert.Equal(new[] { "finding 1 #1", "finding 3 #2" }, findings.FINDING.Select("", "", DataViewRowState.CurrentRows).Select(f => f["DESCRIPTION"] + " #" + f["FINDING_NUMBER"]));

                    ((CurrencyManager)grid.BindingContext[grid.DataSource]).Position = 1;   // finding 3 was approved
                    dw.strategyProvider.ExecuteStrategy(sc, delete);
                    // DataTable.Select() with no arguments returns current rows only, so 2 means
                    // nothing further was deleted.
                    Assert.Equal(2, findings.FINDING.Select().Length);
                    Assert.Equal(new[] { "The selected finding was approved and can not be deleted" }, shown);
                }
            }
        }

        /// <summary>
        /// Exam 700 has report 800 at version 2, and exam 701 has no report because -1 skips the
        /// report columns. Ticking the first adds a comparison by report key and version; ticking
        /// the second adds one by PPS key. Each runs twice to show a repeated tick adds no
        /// duplicate, and unticking exam 700 removes its comparison.
        /// </summary>
        [Fact]
        public void TickingAPriorExamAddsItsFilmComparisonByReportOrElseByExam()
        {
            var findings = new FindingDetail();
            foreach (var (report, pps) in new[] { (800m, 700m), (-1m, 701m) })
            {
                var e = findings.VWEXAMLIST.NewVWEXAMLISTRow();
                e.PPS_KEY = pps; e.SELECTED = "N";
                if (report > 0) { e.REPORT_KEY = report; e.REPORT_MAX_VERSION = 2m; }
                findings.VWEXAMLIST.AddVWEXAMLISTRow(e);
            }
            using (var form = new Form())
            {
                var check = new CheckBox { Name = "chkCompare" };
                var dw = StrategyEngineTests.HostedWindow(form);
                var exams = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgPriorExams", findings, "VWEXAMLIST");
                var comparisons = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgComparisons", findings, "FILM_COMPARISON");
                form.Show();
                dw.LoadData(new ArrayList { findings });
                var sc = StrategyEngineTests.AddStrategy(dw, "stratCompare", "UpdateFilmComparisonStrategy", new Dictionary<string, Control>
                    { { "PRIOR_EXAMS_GRID", exams }, { "FILM_COMPARISON_GRID", comparisons }, { "CHECK_BOX", check } });
                var cm = (CurrencyManager)exams.BindingContext[exams.DataSource];
                // Formats each current comparison as report key/version/PPS key. DBNull prints
                // empty, so 800/2/ compares by report and //701 by exam.
                System.Func<string> compared = () => string.Join(",", findings.FILM_COMPARISON.Select("", "", DataViewRowState.CurrentRows)
                    .Select(c => c["COMPARED_TO_REPORT_KEY"] + "/" + c["COMPARED_TO_REPORT_VERSION"] + "/" + c["COMPARED_TO_PPS_KEY"]));

                foreach (var row in new[] { 0, 1 })
                {
                    cm.Position = row;
                    findings.VWEXAMLIST[row].SELECTED = "Y";
                    dw.strategyProvider.ExecuteStrategy(sc, check);
                    dw.strategyProvider.ExecuteStrategy(sc, check);   // once only
                }
                Assert.Equal("800/2/,//701", compared());
                cm.Position = 0;
                findings.VWEXAMLIST[0].SELECTED = "N";
                dw.strategyProvider.ExecuteStrategy(sc, check);
                Assert.Equal("//701", compared());
            }
        }

        /// <summary>
        /// The procedure has no side, so both breasts are examined. A side-1 finding clears only
        /// the right text, and a side-3 finding leaves both empty. With no finding, both fields get
        /// the clear texts taken from the RIGHT_EXPR and LEFT_EXPR labels.
        /// </summary>
        [Theory]
        [InlineData(new double[0], "No right findings", "No left findings")]
        [InlineData(new[] { 1d }, "No right findings", "")]  // a left finding: only the right breast is clear
        [InlineData(new[] { 3d }, "", "")]                   // a bilateral finding covers both
        public void OnABilateralExamEachBreastWithoutFindingsGetsItsClearText(double[] sides, string right, string left)
        {
            var pps = RISDataStore.getInstance().getSPSDetails(600).ppsDetail;   // no side on the procedure: both breasts
            var findings = new FindingDetail();
            foreach (var side in sides)
            {
                var f = findings.FINDING.NewFINDINGRow();
                // Keys count up from 1 as rows are added, and the double sides from InlineData are
                // cast to decimal.
                f.FINDING_KEY = findings.FINDING.Count + 1; f.SIDE_KEY = (decimal)side;
                findings.FINDING.AddFINDINGRow(f);
            }
            using (var form = new Form())
            {
                var rightText = new TextBox { Name = "txtRight" };
                var leftText = new TextBox { Name = "txtLeft" };
                var dw = StrategyEngineTests.HostedWindow(form);
                var grid = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgFindings", findings, "FINDING");
                dw.LoadData(new ArrayList { pps, findings });
                var sc = StrategyEngineTests.AddStrategy(dw, "stratSides", "ExamLateralityStrategy", new Dictionary<string, Control>
                {
                    { "RIGHT_TEXT_FIELD", rightText }, { "LEFT_TEXT_FIELD", leftText }, { "FINDING_GRID", grid },
                    { "RIGHT_EXPR", new Label { Text = "No right findings" } }, { "LEFT_EXPR", new Label { Text = "No left findings" } },
                });
                // The strategy is run with the finding grid as sender.
                dw.strategyProvider.ExecuteStrategy(sc, grid);
                Assert.Equal(right, rightText.Text);
                Assert.Equal(left, leftText.Text);
            }
        }

        /// <summary>
        /// Finding 1 correlates with priors 11 and 13, and finding 2 with 12. Moving the findings
        /// grid to a row and running the strategy ticks exactly that finding's priors. It also
        /// stamps every prior with the selected finding's key, which is row + 1 here because keys
        /// follow row order.
        /// </summary>
        [Fact]
        public void SelectingAFindingTicksThePriorFindingsCorrelatedWithIt()
        {
            var findings = new FindingDetail();
            foreach (var key in new[] { 1m, 2m })
            {
                var f = findings.FINDING.NewFINDINGRow();
                f.FINDING_KEY = key;
                findings.FINDING.AddFINDINGRow(f);
            }
            foreach (var prior in new[] { 11m, 12m, 13m })
            {
                var p = findings.VWFINDINGLIST.NewVWFINDINGLISTRow();
                p.FINDING_KEY = prior; p.SELECTED = "N";
                findings.VWFINDINGLIST.AddVWFINDINGLISTRow(p);
            }
            foreach (var (finding, prior) in new[] { (1m, 11m), (1m, 13m), (2m, 12m) })
                findings.FINDING_CORRELATION.Rows.Add(finding, prior, "N");
            using (var form = new Form())
            {
                var manual = new Button { Name = "btnManualCorrelation" };
                var dw = StrategyEngineTests.HostedWindow(form, manual);
                var grid = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgFindings", findings, "FINDING");
                form.Show();
                dw.LoadData(new ArrayList { findings });
                var sc = StrategyEngineTests.AddStrategy(dw, "stratCorrelated", "CheckCorrelatedFindingsStrategy", new Dictionary<string, Control>
                    { { "FINDINGS_GRID", grid }, { "MANUAL_CORRELATION_BUTTON", manual }, { "FINDING_KEY_AFTER_ROW_WAS_CHANGED", new TextBox() } });

                foreach (var (row, ticked) in new[] { (0, "Y N Y"), (1, "N Y N") })
                {
                    ((CurrencyManager)grid.BindingContext[grid.DataSource]).Position = row;
                    dw.strategyProvider.ExecuteStrategy(sc, manual);
                    Assert.Equal(ticked, string.Join(" ", findings.VWFINDINGLIST.Select(p => p.SELECTED)));
                    Assert.All(findings.VWFINDINGLIST, p => Assert.Equal(row + 1m, p.SELECTED_FINDING_KEY));
                }
            }
        }

        /// <summary>
        /// Pathology 7 lists findings 1 to 3, and finding 3 is already linked to pathology 8.
        /// Ticking rows 0 and 1 twice links findings 1 and 2 once each, and unticking row 0 removes
        /// its link, leaving 3&gt;8 and 2&gt;7. With key 7 shown, the check strategy ticks only
        /// findings linked to 7, and the display strategy narrows the linked grid to finding 2.
        /// </summary>
        [Fact]
        public void FindingsTickedForAPathologyAreLinkedToItShownTickedAndListedUnderIt()
        {
            var pathology = new PathologyDetail();
            // Each list row is added by position, with N and 7 following the finding key.
            foreach (var finding in new[] { 1m, 2m, 3m }) pathology.VWFINDINGLIST.Rows.Add(finding, "N", 7m);
            pathology.FINDING_X_PATHOLOGY.Rows.Add(3m, 8m, System.DateTime.Today);       // linked to another pathology
            var findings = new FindingDetail();
            foreach (var key in new[] { 1m, 2m, 3m })
            {
                var f = findings.FINDING.NewFINDINGRow();
                f.FINDING_KEY = key;
                findings.FINDING.AddFINDINGRow(f);
            }
            using (var form = new Form())
            {
                var key = new TextBox { Name = "txtPathologyKey" };
                var tick = new CheckBox { Name = "chkLinked" };
                var show = new Button { Name = "btnFindings" };
                var dw = StrategyEngineTests.HostedWindow(form, show);
                var list = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgPathologyFindings", pathology, "VWFINDINGLIST");
                var linked = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgLinkedFindings", findings, "FINDING");
                // The linked grid gets the filter field <FreeForm>, and its DataSource is read
                // back as a DataView after the display runs.
                dw.fieldInfoProvider.SetFilterField(linked, "<FreeForm>");
                form.Show();
                dw.LoadData(new ArrayList { pathology, findings });
                var update = StrategyEngineTests.AddStrategy(dw, "stratLink", "UpdatePathologyFindings", new Dictionary<string, Control> { { "FindingsGrid", list }, { "Checkbox", tick } });
                var check = StrategyEngineTests.AddStrategy(dw, "stratTicked", "CheckPathologyFindings", new Dictionary<string, Control> { { "PathologyKey", key }, { "FindingButton", show } });
                var display = StrategyEngineTests.AddStrategy(dw, "stratShow", "DisplayFindingsStrategy", new Dictionary<string, Control>
                    { { "PathologyKey", key }, { "FindingDataGrid", linked }, { "PathologyFindingsDataGrid", list } });
                var cm = (CurrencyManager)list.BindingContext[list.DataSource];
                foreach (var row in new[] { 0, 1 })
                {
                    cm.Position = row;
                    pathology.VWFINDINGLIST[row].SELECTED = "Y";
                    dw.strategyProvider.ExecuteStrategy(update, tick);
                    dw.strategyProvider.ExecuteStrategy(update, tick);   // linked once
                }
                cm.Position = 0;
                pathology.VWFINDINGLIST[0].SELECTED = "N";
                dw.strategyProvider.ExecuteStrategy(update, tick);
                Assert.Equal(new[] { "3>8", "2>7" }, pathology.FINDING_X_PATHOLOGY.Select("", "", DataViewRowState.CurrentRows).Select(x => x["FINDING_KEY"] + ">" + x["PATHOLOGY_KEY"]));

                key.Text = "7";
                // Row 1 is unticked by hand, so the check strategy must tick it again from the
                // link table.
                pathology.VWFINDINGLIST[1].SELECTED = "N";
                dw.strategyProvider.ExecuteStrategy(check, show);
                Assert.Equal("N Y N", string.Join(" ", pathology.VWFINDINGLIST.Select(r => r.SELECTED)));
                dw.strategyProvider.ExecuteStrategy(display, key);
                // Only finding 2 is linked to pathology 7, so the filtered view holds just that
                // key.
                Assert.Equal(new[] { 2m }, ((System.Data.DataView)linked.DataSource).Cast<DataRowView>().Select(v => (decimal)v["FINDING_KEY"]));
            }
        }

        /// <summary>
        /// One left mass starts under an assessment of type A. The first switch to negative is
        /// answered No: auto is checked again and the mass stays. Answered Yes, the findings become
        /// one Negative Exam finding with BI-RADS 2, side 3 and follow-up 12; the assessment takes
        /// the same BI-RADS and follow-up, and PREVIOUS_STATE shows N. Going back to auto removes
        /// that finding and shows A.
        /// </summary>
        [Fact]
        public void ANegativeAssessmentReplacesTheFindingsByOneNegativeFindingOnceTheReaderAgrees()
        {
            var exam = RISDataStore.getInstance().getSPSDetails(600);             // no side on the procedure: both breasts
            var findings = new FindingDetail();
            var mass = findings.FINDING.NewFINDINGRow();
            mass.FINDING_KEY = 1m; mass.BIRADS_KEY = 4m; mass.SIDE_KEY = 1m; mass.DESCRIPTION = "mass";
            findings.FINDING.AddFINDINGRow(mass);
            var assessment = findings.FINAL_ASSESMENT.NewFINAL_ASSESMENTRow();
            assessment.ASSESMENT_TYPE = "A";
            findings.FINAL_ASSESMENT.AddFINAL_ASSESMENTRow(assessment);
            findings.AcceptChanges();
            var sets = new ArrayList { findings, exam.ppsDetail, exam.spsDetail };
            // MessageBoxes starts with No as its answer; setting Button later changes the answer
            // given.
            using (var boxes = new MessageBoxes(null, "No"))
            {
                using (var form = new Form())
                using (var container = new Velneto.RISr2.DataWindow.DataWindowBase.DWContainer())
                {
                    var negative = new RadioButton { Name = "rbNegative" };
                    var auto = new RadioButton { Name = "rbAuto", Checked = true };
                    var previous = new TextBox { Name = "txtPreviousState" };
                    // Both radio buttons share the form as parent, so checking one clears the
                    // other.
                    form.Controls.AddRange(new Control[] { negative, auto });
                    var dw = StrategyEngineTests.HostedWindow(form);
                    container.LoadData(sets);
                    dw.dwc = container;
                    dw.LoadData(sets);
                    var sc = StrategyEngineTests.AddStrategy(dw, "stratAssessment", "ChangingAssesmentTypeStrategy", new Dictionary<string, Control>
                        { { "NEGATIVE_RADIO_BUTTON", negative }, { "AUTO_RADIO_BUTTON", auto }, { "PREVIOUS_STATE", previous } });
                    // Describes each current finding as its description, then
                    // BI-RADS/side/follow-up, with DBNull printing empty, as in mass 4/1/.
                    System.Func<string> current = () => string.Join(",", findings.FINDING.Select("", "", DataViewRowState.CurrentRows)
                        .Select(f => f["DESCRIPTION"] + " " + f["BIRADS_KEY"] + "/" + f["SIDE_KEY"] + "/" + f["FOLLOWUP_TIME"]));

                    negative.Checked = true;                                     // the reader keeps the findings
                    dw.strategyProvider.ExecuteStrategy(sc, negative);
                    Assert.True(auto.Checked);
                    Assert.Equal("mass 4/1/", current());

                    boxes.Button = "Yes";
                    negative.Checked = true;
                    dw.strategyProvider.ExecuteStrategy(sc, negative);
                    Assert.Equal("Negative Exam 2/3/12", current());              // C1 on both breasts, its default follow-up
                    Assert.Equal(new object[] { 2m, 12m }, new[] { assessment["BIRADS_KEY"], assessment["FOLLOWUP_TIME"] });
                    Assert.Equal("N", previous.Text);

                    auto.Checked = true;                                         // back to findings of its own: the negative one goes
                    dw.strategyProvider.ExecuteStrategy(sc, auto);
                    // The empty string means no current finding is left.
                    Assert.Equal("", current());
                    Assert.Equal("A", previous.Text);
                }
            }
        }

        /// <summary>
        /// Three findings start with row 1 unselected; after the strategy every row of the grid
        /// must be selected.
        /// </summary>
        [Fact]
        public void SelectInGridSelectsEveryFinding()
        {
            var findings = new FindingDetail();
            foreach (var key in new[] { 1m, 2m, 3m })
            {
                var f = findings.FINDING.NewFINDINGRow();
                f.FINDING_KEY = key;
                findings.FINDING.AddFINDINGRow(f);
            }
            using (var form = new Form())
            {
                var dw = StrategyEngineTests.HostedWindow(form);
                var grid = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgFindings", findings, "FINDING");
                form.Show();
                dw.LoadData(new ArrayList { findings });
                var sc = StrategyEngineTests.AddStrategy(dw, "stratSelectAll", "SelectInGridStrategy", new Dictionary<string, Control> { { "FINDING_GRID", grid } });
                Assert.False(grid.IsSelected(1));
                dw.strategyProvider.ExecuteStrategy(sc, grid);
                Assert.True(new[] { 0, 1, 2 }.All(grid.IsSelected));
            }
        }
    }
}
