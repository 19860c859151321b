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
    public class MammoAndQaStrategyTests
    {
        [Fact]
        public void FinalAssessmentTakesTheMostSevereBiradsAndTheClosestFollowupOfTheCurrentFindings()
        {
            var birads = new Birads();
            foreach (var b in new[] { new { Key = 901m, Severity = 1m }, new { Key = 904m, Severity = 4m }, new { Key = 905m, Severity = 5m } })
            {
                var r = birads.BIRADS.NewBIRADSRow();
                r.BIRADS_KEY = b.Key; r.SEVERITY = b.Severity; r.CODE = "B" + b.Key;
                birads.BIRADS.AddBIRADSRow(r);
            }
            RISDataStore.getInstance().updateLookupTable(birads);

            var findings = new FindingDetail();
            AddFinding(findings, 901m, 12m);
            AddFinding(findings, 904m, 6m);
            AddFinding(findings, 903m, 1m);          // not in the lookup: neither severity nor follow-up counts
            findings.FINAL_ASSESMENT.AddFINAL_ASSESMENTRow(findings.FINAL_ASSESMENT.NewFINAL_ASSESMENTRow());
            findings.AcceptChanges();
            AddFinding(findings, 905m, 3m).Delete(); // an added row that is deleted again is gone
            var deleted = AddFinding(findings, 905m, 2m);
            findings.AcceptChanges();
            deleted.Delete();                        // a deleted row does not count

            using (var form = new Form())
            {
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

        private static FindingDetail.FINDINGRow AddFinding(FindingDetail ds, decimal birads, decimal followup)
        {
            var r = ds.FINDING.NewFINDINGRow();
            r.BIRADS_KEY = birads; r.FOLLOWUP_TIME = followup;
            ds.FINDING.AddFINDINGRow(r);
            return r;
        }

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
                typeof(Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(copy, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
            }

            // 12 is negative (C1), 13 is on the other side, 14 is already correlated
            Assert.Equal(new[] { "mass 11", "mass 15" }, findings.FINDING.Select(f => f.DESCRIPTION));
            Assert.Equal(new[] { 1m, 2m }, findings.FINDING.Select(f => f.FINDING_NUMBER));
            Assert.True(findings.FINDING.All(f => f.IsBIRADS_KEYNull()));   // the BI-RADS is assessed again, not copied
            Assert.Equal(new[] { 11m, 15m }, findings.FINDING_CORRELATION.Select(c => c.CORRELATED_TO_FINDING_KEY));
            Assert.Equal(findings.FINDING.Select(f => f.FINDING_KEY), findings.FINDING_CORRELATION.Select(c => c.FINDING_KEY));
        }

        [Theory]
        [InlineData(2, "Downgrade", 13)]   // 11/15 = 73% is grade B (sequence 2); Q3 under its required 3 drops one step to C
        [InlineData(4, "Downgrade", 11)]   // 13/15 = 87% is grade A; Q3 meets its required score
        [InlineData(2, "MaxGrade", 13)]    // a cap at sequence 1 takes precedence: C
        public void QaAuditGradeComesFromThePercentageBandAndTheFeedbackRules(decimal q3, string action, decimal expectedGrade)
        {
            var grades = new QAFinalGrades();
            AddGrade(grades, 13m, 60m, 1m);
            AddGrade(grades, 12m, 80m, 2m);
            AddGrade(grades, 11m, 100m, 3m);
            var rule = grades.QA_SIGNIFICANT_FEEDBACK_FIELDS.NewQA_SIGNIFICANT_FEEDBACK_FIELDSRow();
            rule.DATA_FIELD_NAME = "Q3"; rule.REQUIRED_SCORE = 3m; rule.GRADE_ACTION = action; rule.ACTION_PARAMETER = 1m;
            grades.QA_SIGNIFICANT_FEEDBACK_FIELDS.AddQA_SIGNIFICANT_FEEDBACK_FIELDSRow(rule);
            RISDataStore.getInstance().updateLookupTable(grades);

            var pps = new PPSDetail();
            foreach (var q in new[] { "Q1", "Q2", "Q3" }) pps.QA_STUDY_INDIVIDUAL_AUDIT.Columns.Add(q, typeof(decimal));
            var audit = pps.QA_STUDY_INDIVIDUAL_AUDIT.NewQA_STUDY_INDIVIDUAL_AUDITRow();
            audit.AUDITOR_PERSON_KEY = UserContext.getInstance().userPersonKey;
            audit["Q1"] = 5m; audit["Q2"] = 4m; audit["Q3"] = q3;
            pps.QA_STUDY_INDIVIDUAL_AUDIT.AddQA_STUDY_INDIVIDUAL_AUDITRow(audit);

            using (var form = new Form())
            {
                var label = new Label { Name = "lblGrade" };
                var panels = new List<Control> { label };
                for (int i = 1; i <= 3; i++) panels.Add(new Panel { Name = "pnlQ" + i });
                var dw = StrategyEngineTests.HostedWindow(form, panels.ToArray());
                for (int i = 1; i <= 3; i++)
                {
                    dw.fieldInfoProvider.SetDataSet(panels[i], pps.DataSetName);
                    dw.fieldInfoProvider.SetDataTable(panels[i], "QA_STUDY_INDIVIDUAL_AUDIT");
                    dw.fieldInfoProvider.SetField(panels[i], "Q" + i);
                    dw.fieldInfoProvider.SetDesignComment(panels[i], "Q");
                }
                dw.LoadData(new ArrayList { pps });
                var sc = StrategyEngineTests.AddStrategy(dw, "stratGrade", "CalculateGradeStrategy", new Dictionary<string, Control>
                {
                    { "MAX_VALUE_PER_QUESTION", new TextBox { Text = "5" } },
                    { "GRADE_SET_VALUE", new TextBox { Text = "7" } },
                    { "NUMERIC_GRADE_LABEL_DEST", label },
                    { "CALCULATE_ZERO_VALUES", new TextBox { Text = "N" } },
                });
                dw.strategyProvider.ExecuteStrategy(sc, label);

                Assert.Equal(string.Format("{0}/15 = {1}%", 9m + q3, System.Math.Round((9m + q3) / 15m * 100)), label.Text);
            }
            Assert.Equal(expectedGrade, audit.GRADE_KEY);
        }

        private static void AddGrade(QAFinalGrades ds, decimal key, decimal maxScore, decimal sequence)
        {
            var r = ds.QA_AUDIT_FINAL_GRADE.NewQA_AUDIT_FINAL_GRADERow();
            r.QA_AUDIT_FINAL_GRADE_KEY = key; r.GRADE_SET_ID = 7m; r.MAX_SCORE = maxScore; r.SEQUENCE = sequence;
            ds.QA_AUDIT_FINAL_GRADE.AddQA_AUDIT_FINAL_GRADERow(r);
        }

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
                    dw.fieldInfoProvider.SetField(r.Value, r.Key.Substring(0, 2));
                    dw.fieldInfoProvider.SetItemValue(r.Value, r.Key.Substring(2));
                }
                form.Show();
                dw.LoadData(new ArrayList { pps });
                dw.strategyProvider.SetStrategy(setNA, "SetNARadioButtonStrategy");
                dw.strategyProvider.CreateStrategyInstance(setNA, dw, new Dictionary<string, Control> { { "ThisControl", setNA } });
                Assert.True(radios["Q22"].Checked);

                setNA.PerformClick();

                Assert.True(radios["Q10"].Checked && radios["Q20"].Checked);
                Assert.False(radios["Q22"].Checked || radios["Q30"].Checked);   // another section is left alone
            }
            Assert.Equal(new object[] { 0m, 0m, System.DBNull.Value }, new[] { audit["Q1"], audit["Q2"], audit["Q3"] });
        }

        [Fact]
        public void ThePathologyOverallIsTheMostSevereOfItsThreeResults()
        {
            var overall = new PathologyOverall();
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
                foreach (var k in new[] { "PathologyKey", "Pathology1Key", "Pathology2Key", "Pathology3Key" }) keys.Add(k, new TextBox());
                form.Show();
                dw.LoadData(new ArrayList { pathology });
                var sc = StrategyEngineTests.AddStrategy(dw, "stratOverall", "UpdatePathologyOverallStrategy", keys);

                dw.strategyProvider.ExecuteStrategy(sc, keys["Pathology2Key"]);
                Assert.Equal("33", row.PATHOLOGY_OVERALL);      // malignant (5) over high risk (3) and benign (1)
                Assert.Equal("33", shown.Text);

                row.PATHOLOGY_1_KEY = 44m; row.PATHOLOGY_2_KEY = 45m; row.SetPATHOLOGY_3_KEYNull();   // no severity to be had
                dw.strategyProvider.ExecuteStrategy(sc, keys["Pathology2Key"]);
                Assert.Equal("33", row.PATHOLOGY_OVERALL);      // the overall stays
            }
        }
    }
}
