/*
 * Runs the regional mammography strategies inside hosted data windows and checks what they write
 * back into the data sets. The overall-interpretation strategy narrows option keys, sets the
 * outcome and clears the reader's site findings; other tests cover exam laterality, the non-blind
 * flow, copying prior impressions into a risk-factor table, mirroring grid rows, clearing a panel
 * when its check box is cleared, GUIDs for new grid rows and the Israel import button. Each test
 * follows one pattern: build or fetch data sets, add site tables at run time, host controls
 * through StrategyEngineTests.HostedWindow, bind them with fieldInfoProvider, load, attach the
 * strategy, then trigger it by commit, ExecuteStrategy or a click. The RISDataStore singleton is
 * shared state, and InterpretationOptions writes its lookup table.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Xunit;

namespace Tests.Providers
{
    /// <summary>The EAMER and Israel mammography strategies on the exam of the data store (PPS 700, SPS code 1).</summary>
    public class RegionalMammoStrategyTests
    {
        /// <summary>The exam with my editable reading (1) and another reader's final one (2), and the site's EAMER findings table.</summary>
        private static PPSDetail Exam(decimal currentDW)
        {
            // The rows are appended to whatever the store returns, and the tests read
            // INTERPRETATION[0] and [1] as keys 1 and 2.
            var pps = RISDataStore.getInstance().getSPSDetails(600).ppsDetail;
            // Key 1 is my editable draft; key 2 is not editable and not a draft. currentDW goes on
            // every row, so the theory's case with 3 makes both readings belong to the third
            // reader.
            foreach (var (key, enabled, draft) in new[] { (1m, "Y", "Y"), (2m, "N", "N") })
            {
                var r = pps.INTERPRETATION.NewINTERPRETATIONRow();
                // SEQUENCE_ID equals the key, so the sequence numbers "1" and "2" typed in the
                // non-blind test pick these two rows.
                r.INTERPRETATION_KEY = key; r.SEQUENCE_ID = key; r.READ_ENABLED = enabled; r.DRAFT = draft; r.CURRENT_DW_TO_DISPLAY = currentDW;
                pps.INTERPRETATION.AddINTERPRETATIONRow(r);
            }
            // The site table's columns are, in order, the row key, INTERPRETATION_KEY, MASS_SIDE
            // and RECALL_REASON, and Rows.Add fills them positionally.
            DataTable site = pps.Tables.Add("SITE_PROT_EAMER_MM");
            foreach (var c in new[] { "SITE_PROT_EAMER_MM_KEY", "INTERPRETATION_KEY" }) site.Columns.Add(c, typeof(decimal));
            foreach (var c in new[] { "MASS_SIDE", "RECALL_REASON" }) site.Columns.Add(c);
            // Row 0 belongs to interpretation 2, the other reader, and row 1 to interpretation 1,
            // mine; only row 1 is expected to be cleared.
            site.Rows.Add(1m, 2m, "L", "Motion");
            site.Rows.Add(2m, 1m, "R", "Motion");
            // Accepting makes the seeded rows Unchanged, so the strategies' later writes show up
            // as modifications.
            pps.AcceptChanges();
            return pps;
        }

        private static void InterpretationOptions()
        {
            // Option 4 is inactive and option 5 is not offered to the third reader. Link 106
            // points to SPS code 2 and link 107 is inactive. Traced for a positive reading: reader
            // 1 gets 101, 102 and 105, because 103 is tech recall and 104's option is inactive;
            // reader 3 also loses 105, giving 101 and 102.
            var options = new InterpretationOption();
            foreach (var (key, active, overall, third) in new[] { (1m, "Y", "Normal", "Y"), (2m, "Y", "Benign", "Y"), (3m, "Y", "TechRecall", "Y"), (4m, "N", "Benign", "Y"), (5m, "Y", "Suspicious", "N") })
                options.INTERPRETATION_OPTION.Rows.Add(active, key, overall, third);
            foreach (var (key, option, code, active) in new[] { (101m, 1m, 1m, "Y"), (102m, 2m, 1m, "Y"), (103m, 3m, 1m, "Y"), (104m, 4m, 1m, "Y"), (105m, 5m, 1m, "Y"), (106m, 2m, 2m, "Y"), (107m, 5m, 1m, "N") })
                options.INTERP_OPTION_X_SPS_CODE.Rows.Add(code, active, option, key);
            // The strategy reads options from the store's lookup table, so every test that depends
            // on them calls this first.
            RISDataStore.getInstance().updateLookupTable(options);
        }

        /// <summary>
        /// The EAMER reading window: the outcome box, the option keys, and for each outcome its radio, its
        /// set button and its panel of site findings; loaded with the exam and its strategy created.
        /// </summary>
        private static Dictionary<string, Control> OverallInterpretationWindow(Form form, PPSDetail pps, SPSDetail sps, out Velneto.RISr2.DataWindow.DataWindowBase.DataWindow dw)
        {
            // The outcome box receives the value of whichever set button runs; the keys box
            // receives the comma-joined option keys the strategy allows.
            var overall = new TextBox { Name = "txtOverall" };
            var keys = new TextBox { Name = "txtOptionKeys" };
            // NO_OVERALL_INTERPRETATION_SET and DW_LOADED are trigger boxes that are not hosted: a
            // test writes "Y" into one and runs the strategy with it as the source.
            var parameters = new Dictionary<string, Control> { { "INTERP_OPTION_KEYS", keys }, { "NO_OVERALL_INTERPRETATION_SET", new TextBox() }, { "DW_LOADED", new TextBox() } };
            var controls = new List<Control> { overall, keys };
            // For each outcome the loop builds a radio, a SetControlValueButton that writes the
            // outcome value into txtOverall through the "{c:txtOverall}" reference, and a panel
            // holding one finding box; the parameter keys are the outcome kind plus _RADIO_BUTTON,
            // _SET_BUTTON and _PANEL.
            foreach (var (kind, name, value) in new[] { ("NEGATIVE_INTERPRETATION", "rbNegative", "N"), ("POSITIVE_INTERPRETATION", "rbPositive", "A"), ("TECH_RECALL", "rbTechRecall", "TR"), ("DISCUSSION", "rbDiscussion", "D") })
            {
                var set = new SetControlValueButton { Name = "btnSet" + value, A_ControlToSet = "{c:txtOverall}", A_ValueForControl = value };
                var finding = new TextBox { Name = "txtFinding" + value };
                var panel = new Panel { Name = "pnl" + value };
                panel.Controls.Add(finding);
                parameters.Add(kind + "_RADIO_BUTTON", new RadioButton { Name = name });
                parameters.Add(kind + "_SET_BUTTON", set);
                parameters.Add(kind + "_PANEL", panel);
                // The finding box is not hosted directly but sits inside its panel, so it is found
                // later with a recursive Find.
                controls.AddRange(new[] { parameters[kind + "_RADIO_BUTTON"], set, panel });
            }
            dw = StrategyEngineTests.HostedWindow(form, controls.ToArray());
            // The outcome box is bound to INTERPRETATION.OVERALL_INTERPRETATION. The finding boxes
            // are bound to the site table by value length: "N", "A" and "D" bind MASS_SIDE, and
            // "TR" binds RECALL_REASON.
            foreach (var (ctr, table, field) in new[] { (overall, "INTERPRETATION", "OVERALL_INTERPRETATION") }.Concat(
                new[] { "N", "A", "TR", "D" }.Select(v => ((TextBox)form.Controls.Find("txtFinding" + v, true)[0], "SITE_PROT_EAMER_MM", v.Length == 1 ? "MASS_SIDE" : "RECALL_REASON"))))
            {
                dw.fieldInfoProvider.SetDataSet(ctr, pps.DataSetName);
                dw.fieldInfoProvider.SetDataTable(ctr, table);
                dw.fieldInfoProvider.SetField(ctr, field);
            }
            // The READ_ENABLED = "Y" filter points the outcome box at reading key 1, which is why
            // the theory expects the outcome on row 0 and a null on row 1.
            dw.fieldInfoProvider.SetFilterField(overall, "READ_ENABLED");
            dw.fieldInfoProvider.SetFilterValue(overall, "Y");
            form.Show();
            // The SPS detail is loaded with the exam; the expected keys leave out link 106 of SPS
            // code 2, so the options follow the exam's code.
            dw.LoadData(new ArrayList { pps, sps });
            // The strategy is attached after loading, so the load test starts it by hand through
            // DW_LOADED.
            StrategyEngineTests.AddStrategy(dw, "stratOverall", "CheckOverallInterpretationStrategy", parameters);
            return parameters;
        }

        [Fact]
        public void OnLoadTheOptionsFollowTheStoredOutcomeAndWithoutOneTheReadingStartsNegative()
        {
            InterpretationOptions();
            var pps = Exam(1);
            pps.INTERPRETATION[1].Delete();                    // a single reading (which of several comes first is not ordered)
            // A stored "TR" outcome should narrow the keys to 103, the only link of the TechRecall
            // option.
            pps.INTERPRETATION[0].OVERALL_INTERPRETATION = "TR";
            var sps = RISDataStore.getInstance().getSPSDetails(600).spsDetail;
            using (var form = new Form())
            {
                var parameters = OverallInterpretationWindow(form, pps, sps, out var dw);
                var loaded = parameters["DW_LOADED"];
                // Setting DW_LOADED to "Y" and running the strategy with it as the source stands
                // in for the end of loading; the strategy puts the box back to "N".
                loaded.Text = "Y";
                dw.strategyProvider.ExecuteStrategy(form.Controls.Find("stratOverall", true)[0], loaded);
                Assert.Equal("103", parameters["INTERP_OPTION_KEYS"].Text);   // the tech-recall options
                Assert.Equal("N", loaded.Text);                                // once

                var noOutcome = parameters["NO_OVERALL_INTERPRETATION_SET"];
                // With no outcome flagged, the reading is expected to start negative: "N" is
                // written to the reading, the keys become 101, the Normal link, and the flag is
                // reset to "N".
                noOutcome.Text = "Y";
                dw.strategyProvider.ExecuteStrategy(form.Controls.Find("stratOverall", true)[0], noOutcome);
                Assert.Equal("101", parameters["INTERP_OPTION_KEYS"].Text);
                Assert.Equal("N", pps.INTERPRETATION[0].OVERALL_INTERPRETATION);
                Assert.Equal("N", noOutcome.Text);
            }
        }

        /// <summary>
        /// Each case checks one radio and commits it. The strategy should then set that outcome on
        /// the editable reading, narrow the option keys for the reader number given and clear the
        /// site findings linked to interpretation 1.
        /// </summary>
        [Theory]
        [InlineData("rbNegative", 1, "N", "101")]       // only Normal options of the exam's SPS code
        [InlineData("rbPositive", 1, "A", "101,102,105")] // all but tech recall; active options and links only
        [InlineData("rbPositive", 3, "A", "101,102")]   // the third reader sees only the options meant for him
        [InlineData("rbTechRecall", 1, "TR", "103")]
        public void ChoosingTheOverallInterpretationNarrowsTheOptionsSetsTheOutcomeAndClearsMySiteFindings(string radio, int currentDW, string outcome, string optionKeys)
        {
            InterpretationOptions();
            var pps = Exam(currentDW);
            var sps = RISDataStore.getInstance().getSPSDetails(600).spsDetail;
            using (var form = new Form())
            {
                var parameters = OverallInterpretationWindow(form, pps, sps, out var dw);
                var keys = parameters["INTERP_OPTION_KEYS"];
                var chosen = (RadioButton)form.Controls.Find(radio, true)[0];
                chosen.Checked = true;
                // Committing the radio is what runs the strategy; no ExecuteStrategy call is
                // needed here.
                dw.CommitChanges(chosen);

                Assert.Equal(optionKeys, keys.Text);
            }
            Assert.Equal(outcome, pps.INTERPRETATION[0]["OVERALL_INTERPRETATION"]);
            Assert.True(pps.INTERPRETATION[1].IsOVERALL_INTERPRETATIONNull());
            DataTable site = pps.Tables["SITE_PROT_EAMER_MM"];
            // Site row 1 is linked to interpretation 1: both finding columns become DBNull while
            // its INTERPRETATION_KEY of 1 is kept.
            Assert.Equal(new object[] { System.DBNull.Value, System.DBNull.Value, 1m }, new[] { site.Rows[1]["MASS_SIDE"], site.Rows[1]["RECALL_REASON"], site.Rows[1]["INTERPRETATION_KEY"] });
            Assert.Equal("L", site.Rows[0]["MASS_SIDE"]);   // the other reader's findings stay
        }

        [Fact]
        public void TheExamSideIsMergedAndAnotherReadersFinishedReadingIsShownInTheNonBlindFlow()
        {
            var pps = Exam(1);
            using (var form = new Form())
            {
                var side = new TextBox { Name = "txtSide" };
                var another = new TextBox { Name = "txtDisplayAnother" };
                var sequence = new TextBox { Name = "txtAnotherSequence" };
                var dw = StrategyEngineTests.HostedWindow(form, side, another, sequence);
                dw.LoadData(new ArrayList { pps });
                // Both strategies are attached after loading and are run by hand with their source
                // box, so each assertion follows one explicit run.
                var sideStrategy = StrategyEngineTests.AddStrategy(dw, "stratSide", "GetExamLateralityStrategy", new Dictionary<string, Control> { { "LATERALITY_TEXT_BOX", side } });
                var flow = StrategyEngineTests.AddStrategy(dw, "stratNonBlind", "NonBlindFlowStrategy", new Dictionary<string, Control>
                    { { "DISPLAY_ANOTHER_READER_TEXTBOX", another }, { "ANOTHER_READER_SEQUENCE_ID_TEXTBOX", sequence } });

                dw.strategyProvider.ExecuteStrategy(sideStrategy, side);
                Assert.Equal("3", side.Text);                  // no side on the procedure: both breasts
                // With one item whose laterality key is 1, the merged side is that key.
                pps.PPS_ITEM[0].LATERALITY_KEY = 1m;
                dw.strategyProvider.ExecuteStrategy(sideStrategy, side);
                Assert.Equal("1", side.Text);
                // A second item with laterality key 2 sits beside the first item's 1; the expected
                // merge of the two is 3.
                var right = pps.PPS_ITEM.NewPPS_ITEMRow();
                right.PPS_ITEM_KEY = 702m; right.PPS_KEY = 700m; right.LATERALITY_KEY = 2m;
                pps.PPS_ITEM.AddPPS_ITEMRow(right);
                dw.strategyProvider.ExecuteStrategy(sideStrategy, side);
                Assert.Equal("3", side.Text);                  // left and right make bilateral

                sequence.Text = "1";                           // reader 1's reading is a draft
                dw.strategyProvider.ExecuteStrategy(flow, sequence);
                Assert.Equal("", another.Text);
                // Sequence 2 is the reading with DRAFT "N", so the flow marks another reader's
                // reading for display with "Y".
                sequence.Text = "2";
                dw.strategyProvider.ExecuteStrategy(flow, sequence);
                Assert.Equal("Y", another.Text);
            }
        }

        /// <summary>The order of the data store with the site's import columns and its prior risk-factor table.</summary>
        private static OrderDetail RiskFactorOrder()
        {
            var order = RISDataStore.getInstance().getRequestedProcedureDetails(500m).orderDetail;   // order 400 of patient 200
            // The import flag and date columns are added at run time; the copy strategy is
            // expected to set IS_IMPORT_DONE to "Y".
            order.ORDERS.Columns.Add("IS_IMPORT_DONE");
            order.ORDERS.Columns.Add("IMPORT_DATE", typeof(System.DateTime));
            // The columns are CATEGORY, PRIOR_IMPRESSION and PRIOR_REPORT_KEY in that order,
            // matching the ItemArray asserted after the copy.
            DataTable risk = order.Tables.Add("SITE_IS_MM_RISK_FACTORS");
            risk.Columns.Add("CATEGORY");
            risk.Columns.Add("PRIOR_IMPRESSION");
            risk.Columns.Add("PRIOR_REPORT_KEY", typeof(decimal));
            // Accepting makes the added columns and any rows seeded before this point part of the
            // original state.
            order.AcceptChanges();
            return order;
        }

        private static void LoadRiskFactors(OrderDetail order)
        {
            // Each call builds a fresh form and window and loads the order again, so a second call
            // acts like reopening the same order.
            using (var form = new Form())
            {
                var patient = new TextBox { Name = "txtPatient" };
                // TABLEFIELD_MAPPINGS lists source~destination pairs separated by commas:
                // IMPRESSION goes to PRIOR_IMPRESSION and REPORT_KEY to PRIOR_REPORT_KEY.
                // DESTINATION_ROWFILTER_FIELD_AND_VALUE gives the field~value pair, "CATEGORY~R1",
                // found in the copied row, and REPORT_STATUSES lists statuses separated by
                // semicolons.
                var parameters = new Dictionary<string, Control>
                {
                    { "PATIENT_PERSON_KEY", patient }, { "IMPRESSION_FIELD_FILTER", new TextBox { Text = "IMPRESSION" } },
                    { "TABLEFIELD_MAPPINGS", new TextBox { Text = "IMPRESSION~PRIOR_IMPRESSION,REPORT_KEY~PRIOR_REPORT_KEY" } },
                    { "DESTINATION_DATA_SET", new TextBox { Text = "OrderDetail" } }, { "DESTINATION_DATA_TABLE", new TextBox { Text = "SITE_IS_MM_RISK_FACTORS" } },
                    { "DESTINATION_ROWFILTER_FIELD_AND_VALUE", new TextBox { Text = "CATEGORY~R1" } }, { "REPORT_STATUSES", new TextBox { Text = "1;2" } },
                    { "TXT_SYNC", new TextBox() },
                };
                var dw = StrategyEngineTests.HostedWindow(form, parameters.Values.ToArray());   // hidden boxes of the window
                foreach (var box in parameters.Values.Where(b => b != patient))
                    dw.fieldInfoProvider.SetDataLoadingEnabled(box, false);                        // they keep their settings
                // The patient box is the one loaded box: it takes PATIENT_PERSON_KEY from
                // requested procedure 500, which tells the strategy whose prior reports to read.
                var procedures = RISDataStore.getInstance().getRequestedProcedureDetails(500m).spsDetail;
                dw.fieldInfoProvider.SetDataSet(patient, procedures.DataSetName);
                dw.fieldInfoProvider.SetDataTable(patient, "REQUESTED_PROCEDURE");
                dw.fieldInfoProvider.SetField(patient, "PATIENT_PERSON_KEY");
                // The strategy is attached before LoadData, and no other call triggers it, so the
                // copy happens during loading.
                StrategyEngineTests.AddStrategy(dw, "stratImpressions", "CopyImpressionsToRiskFactors", parameters);
                dw.LoadData(new ArrayList { order, procedures });
            }
        }

        [Fact]
        public void OnLoadThePriorReportImpressionsAreCopiedIntoTheRiskFactorsOncePerOrder()
        {
            var order = RiskFactorOrder();
            LoadRiskFactors(order);
            DataTable risk = order.Tables["SITE_IS_MM_RISK_FACTORS"];
            // Exactly one risk-factor row is expected, carrying the filter's category, the prior
            // impression and report key 800.
            Assert.Equal(new object[] { "R1", "No acute findings.", 800m }, risk.Rows.Cast<DataRow>().Single().ItemArray);
            Assert.Equal("Y", order.ORDERS[0]["IS_IMPORT_DONE"]);

            // After AcceptChanges the row is Unchanged, so Delete leaves it in the table as
            // Deleted rather than removing it; Select() then skips it.
            order.AcceptChanges();
            risk.Rows[0].Delete();                                  // the reader removed it: the import is not repeated
            LoadRiskFactors(order);
            // Zero visible rows means the second load added nothing back.
            Assert.Equal(0, risk.Select().Length);
        }

        [Fact]
        public void ImpressionsAreNotCopiedOverRiskFactorsAlreadyThere()
        {
            var order = RiskFactorOrder();
            // An R1 row with its own impression is already present before the window loads.
            order.Tables["SITE_IS_MM_RISK_FACTORS"].Rows.Add("R1", "Dense tissue", 5m);
            var shown = new List<string>();
            // MessageBoxes collects the text of each message shown while it is in scope into the
            // list, so the load runs without a dialog waiting for input.
            using (new MessageBoxes(shown))
                LoadRiskFactors(order);
            Assert.Equal("Dense tissue", order.Tables["SITE_IS_MM_RISK_FACTORS"].Rows.Cast<DataRow>().Single()["PRIOR_IMPRESSION"]);
            Assert.Equal(new[] { "Data already exists for IMPRESSION column. Therefore, no prior report data will be copied for this column." }, shown);
        }

        [Fact]
        public void GridRowsAreMirroredIntoTheDestinationTableThroughTheFieldMappings()
        {
            var findings = new FindingDetail();
            // The lesion columns follow the order of FIELD_MAPPINGS, and Lesions prints columns 0,
            // 1 and 2 as key, description and side.
            DataTable lesions = findings.Tables.Add("SITE_IS_MM_LESIONS");
            lesions.Columns.Add("LESION_FINDING_KEY", typeof(decimal));
            lesions.Columns.Add("LESION");
            lesions.Columns.Add("LESION_SIDE", typeof(decimal));
            // Finding 1 is added and accepted before the window loads, and the expectations below
            // never show it in the destination.
            AddFinding(findings, 1m, "mass", 1m);
            findings.AcceptChanges();
            using (var form = new Form())
            {
                var dw = StrategyEngineTests.HostedWindow(form);
                // BoundGrid binds a grid named dgFindings to the FINDING table and returns it as
                // the source grid.
                var grid = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgFindings", findings, "FINDING");
                // FINDING_KEY and LESION_FINDING_KEY are the relation pair that matches a source
                // row with its mirror; the mappings copy key, description and side.
                StrategyEngineTests.AddStrategy(dw, "stratMirror", "CopyGridToTableStrategy", new Dictionary<string, Control>
                {
                    { "SOURCE_GRID", grid }, { "DESTINATION_DATA_SET", new TextBox { Text = "FindingDetail" } },
                    { "DESTINATION_DATA_TABLE", new TextBox { Text = "SITE_IS_MM_LESIONS" } },
                    { "FIELD_MAPPINGS", new TextBox { Text = "FINDING_KEY~LESION_FINDING_KEY,DESCRIPTION~LESION,SIDE_KEY~LESION_SIDE" } },
                    { "SOURCE_RELATION_KEY_COLUMN", new TextBox { Text = "FINDING_KEY" } }, { "DEST_RELATION_KEY_COLUMN", new TextBox { Text = "LESION_FINDING_KEY" } },
                });
                form.Show();
                dw.LoadData(new ArrayList { findings });

                // Rows added after loading are mirrored at once, without a commit.
                AddFinding(findings, 2m, "calcification", 2m);
                AddFinding(findings, 3m, "asymmetry", 1m);
                Assert.Equal(new[] { "3 asymmetry 1", "2 calcification 2" }, Lesions(lesions));   // the newest first
                // FINDING[1] is finding 2, whose mirror gets the new description.
                findings.FINDING[1].DESCRIPTION = "clustered calcification";
                findings.FINDING[0].DESCRIPTION = "spiculated mass";   // row 1 was never mirrored: nothing to update
                Assert.Equal(new[] { "3 asymmetry 1", "2 clustered calcification 2" }, Lesions(lesions));
                // Accepting first makes the delete of finding 2 a Deleted row in the source, and
                // its mirror is expected to go.
                findings.AcceptChanges();
                findings.FINDING[1].Delete();
                Assert.Equal(new[] { "3 asymmetry 1" }, Lesions(lesions));
                // The cyst is added and then deleted while still Added, which removes it from the
                // table; no mirror of it is expected to remain.
                AddFinding(findings, 4m, "cyst", 2m);
                findings.FINDING.Rows[findings.FINDING.Rows.Count - 1].Delete();   // taken back before it was saved
                Assert.Equal(new[] { "3 asymmetry 1" }, Lesions(lesions));
            }
        }

        private static void AddFinding(FindingDetail ds, decimal key, string description, decimal side)
        {
            var f = ds.FINDING.NewFINDINGRow();
            f.FINDING_KEY = key; f.DESCRIPTION = description; f["SIDE_KEY"] = side;
            ds.FINDING.AddFINDINGRow(f);
        }

        private static IEnumerable<string> Lesions(DataTable lesions)
        {
            return lesions.Select().Select(r => string.Format("{0} {1} {2}", r[0], r[1], r[2]));
        }

        [Fact]
        public void ClearingTheRiskCheckBoxEmptiesItsPanelAndRunsTheClearOfTheControlsInIt()
        {
            var order = RiskFactorOrder();
            // Four text columns are added to ORDERS at run time and given values, so clearing can
            // be seen as a change from them.
            foreach (var c in new[] { "FAMILY_HISTORY", "FAMILY_RELATION", "HAS_IMPLANT", "IMPLANT_TYPE" }) order.ORDERS.Columns.Add(c);
            var o = order.ORDERS[0];
            o["FAMILY_HISTORY"] = "Y"; o["FAMILY_RELATION"] = "Mother"; o["HAS_IMPLANT"] = "Y"; o["IMPLANT_TYPE"] = "Silicone";
            // One risk-factor row is seeded for the grid inside the family panel, and it is
            // expected to be gone after clearing.
            order.Tables["SITE_IS_MM_RISK_FACTORS"].Rows.Add("R1", "Dense tissue", 5m);
            order.AcceptChanges();
            using (var form = new Form())
            {
                var family = new CheckBox { Name = "chkFamily" };
                var relation = new TextBox { Name = "txtRelation" };
                var implant = new CheckBox { Name = "chkImplant" };
                var implantType = new TextBox { Name = "txtImplantType" };
                var implantName = new TextBox { Name = "txtImplantName" };   // bound with a filter on a decimal column
                var label = new Label { Name = "lblRelation", Text = "Relation" };
                var grid = new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid.DataGridTable { Name = "dgPrior" };
                var familyPanel = new Panel { Name = "pnlFamily" };
                var implantPanel = new Panel { Name = "pnlImplant" };
                // The implant check box sits inside the family panel, so clearing that panel
                // unchecks it. That in turn runs the implant panel's own clear, which empties the
                // implant type and name.
                familyPanel.Controls.AddRange(new Control[] { label, relation, implant, grid });
                implantPanel.Controls.AddRange(new Control[] { implantType, implantName });
                var dw = StrategyEngineTests.HostedWindow(form, family, familyPanel, implantPanel);
                // The grid is bound to the risk-factor table without a field; the other controls
                // are bound to their ORDERS columns.
                foreach (var (ctr, field) in new (Control, string)[] { (family, "FAMILY_HISTORY"), (relation, "FAMILY_RELATION"), (implant, "HAS_IMPLANT"), (implantType, "IMPLANT_TYPE"), (grid, null) })
                {
                    dw.fieldInfoProvider.SetDataSet(ctr, order.DataSetName);
                    dw.fieldInfoProvider.SetDataTable(ctr, field == null ? "SITE_IS_MM_RISK_FACTORS" : "ORDERS");
                    if (field != null) dw.fieldInfoProvider.SetField(ctr, field);
                }
                // The implant name comes from a second data set, filtered by PPS_ITEM_KEY with the
                // text "31" against its row key 31.
                var pps = new PPSDetail();
                pps.PPS_ITEM_EXTRA.Rows.Add(31m, "implant");
                dw.fieldInfoProvider.SetDataSet(implantName, pps.DataSetName);
                dw.fieldInfoProvider.SetDataTable(implantName, "PPS_ITEM_EXTRA");
                dw.fieldInfoProvider.SetField(implantName, "NAME");
                dw.fieldInfoProvider.SetFilterField(implantName, "PPS_ITEM_KEY");
                dw.fieldInfoProvider.SetFilterValue(implantName, "31");
                form.Show();
                dw.LoadData(new ArrayList { order, pps });
                // One ClearContainerFieldsStrategy is attached for each check box and its panel,
                // each set to run on parent change as well.
                foreach (var (name, box, panel) in new[] { ("stratClearFamily", family, familyPanel), ("stratClearImplant", implant, implantPanel) })
                {
                    var sc = StrategyEngineTests.AddStrategy(dw, name, "ClearContainerFieldsStrategy",
                        new Dictionary<string, Control> { { "CHECKED_CONTROL", box }, { "CONTAINER_TO_CLEAR", panel } });
                    dw.strategyProvider.SetStrategyRunOnParentChange(sc, true);
                }
                // Before clearing, both implant boxes show loaded values, so the later empties are
                // the strategies' work.
                Assert.Equal("Silicone", implantType.Text);
                Assert.Equal("implant", implantName.Text);

                // Unchecking the family box and committing it starts the cascade.
                family.Checked = false;
                dw.CommitChanges(family);
                Assert.Equal("", implantName.Text);
                Assert.Equal(System.DBNull.Value, pps.PPS_ITEM_EXTRA.Rows[0]["NAME"]);
            }
            // The unchecked box's column becomes "N", while the fields cleared inside the panels,
            // including those under the nested implant box, become DBNull.
            Assert.Equal(new object[] { "N", System.DBNull.Value, System.DBNull.Value, System.DBNull.Value },
                new[] { o["FAMILY_HISTORY"], o["FAMILY_RELATION"], o["HAS_IMPLANT"], o["IMPLANT_TYPE"] });
            Assert.Empty(order.Tables["SITE_IS_MM_RISK_FACTORS"].Select());
        }

        [Fact]
        public void EachNewLesionGetsItsOwnGuid()
        {
            var findings = new FindingDetail();
            DataTable lesions = findings.Tables.Add("SITE_IS_MM_LESIONS");
            lesions.Columns.Add("GUID");
            lesions.Columns.Add("LESION");
            using (var form = new Form())
            {
                var guid = new TextBox { Name = "txtGuid" };
                // AutoAddRowIfEmpty lets the button give the empty grid a first row, which is why
                // three rows are counted after two clicks.
                var add = new AddButton { Name = "btnAddLesion", LinkedDataGrid = "dgLesions", AutoAddRowIfEmpty = true };
                var dw = StrategyEngineTests.HostedWindow(form, guid, add);
                DosageImportInventoryStrategyTests.BoundGrid(dw, "dgLesions", findings, "SITE_IS_MM_LESIONS").IsAutomaticRowAdditionSupported = true;
                // DUMMY_TEXT "NEW" is the placeholder that, typed into the GUID box, asks for a
                // fresh value; AUTO_ADD_ROW_COLUMN names GUID as the column to fill on each added
                // row.
                StrategyEngineTests.AddStrategy(dw, "stratGuid", "GenerateGuidOnRowAdd", new Dictionary<string, Control>
                {
                    { "ADD_BUTTON", add }, { "GUID_TEXTBOX", guid }, { "DUMMY_TEXT", new Label { Text = "NEW" } }, { "AUTO_ADD_ROW_COLUMN", new Label { Text = "GUID" } },
                });
                form.Show();
                dw.LoadData(new ArrayList { findings });

                // Two clicks add two rows; each row, including the automatic first one, is
                // expected to hold a distinct parseable GUID.
                add.PerformClick();
                add.PerformClick();
                var keys = lesions.Select().Select(r => r["GUID"] as string).ToList();
                Assert.Equal(3, keys.Distinct().Count());         // the blank row of the empty grid and the two added
                Assert.All(keys, k => Assert.True(System.Guid.TryParse(k, out _)));
                string first = guid.Text;
                Assert.True(System.Guid.TryParse(first, out _));
                guid.Text = "NEW";                                 // reset to the dummy text: a new one
                Assert.True(System.Guid.TryParse(guid.Text, out _));
                Assert.NotEqual(first, guid.Text);
                guid.Text = first;                                 // a key reloaded with the record stays
                Assert.Equal(first, guid.Text);
            }
        }

        [Fact]
        public void ImportingThePriorExamMarksTheConcurrentExamAndReloadsTheAlert()
        {
            var store = RISDataStore.getInstance();
            // Patient 200's details supply the exam history that the import button reads.
            var patient = store.getPatientDetails(200m).patientDetail;
            // The current exam is a new SPS row with SPS_ID -1, shown in the dgExams grid that the
            // strategy counts.
            var current = new SPSDetail();
            var sps = current.SPS.NewSPSRow();
            sps.SPS_ID = -1m;
            current.SPS.AddSPSRow(sps);
            var order = RiskFactorOrder();
            order.ORDERS.Columns.Add("HAS_CONCURRENT_EXAM");
            using (var form = new Form())
            {
                var prior = new TextBox { Name = "txtPriorStudy" };
                var priorPanel = new Panel { Name = "pnlPrior" };
                priorPanel.Controls.Add(prior);
                var concurrent = new RadioButton { Name = "rbConcurrent" };
                var alert = new Label { Name = "lblConcurrentAlert" };
                // The import button selects history rows where MODALITY_KEY is "1" and sorts them
                // by START_DATETIME.
                var import = new Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy.IsraelMammoStrategy.ImportDataStrategyISMMStrategy
                    { Name = "btnImportPrior", ColumnSelectString = "MODALITY_KEY", ColumnSelectStringValue = "1", SortString = "START_DATETIME" };
                var firstTime = new TextBox { Name = "txtImported" };
                var dw = StrategyEngineTests.HostedWindow(form, priorPanel, concurrent, alert, import, firstTime);
                var exams = DosageImportInventoryStrategyTests.BoundGrid(dw, "dgExams", current, "SPS");
                // The prior box takes the imported SPS description; the radio and the alert label
                // are both bound to ORDERS.HAS_CONCURRENT_EXAM.
                foreach (var (ctr, ds, table, field) in new (Control, DataSet, string, string)[] { (prior, current, "SPS", "DESCRIPTION"), (concurrent, order, "ORDERS", "HAS_CONCURRENT_EXAM"), (alert, order, "ORDERS", "HAS_CONCURRENT_EXAM") })
                {
                    dw.fieldInfoProvider.SetDataSet(ctr, ds.DataSetName);
                    dw.fieldInfoProvider.SetDataTable(ctr, table);
                    dw.fieldInfoProvider.SetField(ctr, field);
                }
                // "Y" is the value the radio stands for, so checking it writes "Y" to
                // HAS_CONCURRENT_EXAM.
                dw.fieldInfoProvider.SetItemValue(concurrent, "Y");
                // The first-load flag box is kept out of data loading, so loading does not
                // overwrite what the strategy keeps in it.
                dw.fieldInfoProvider.SetDataLoadingEnabled(firstTime, false);
                // With ActivateImportOnLoad off, loading does not import; the import runs only on
                // the click below.
                dw.strategyProvider.SetStrategy(import, "ImportDataStrategyISMMStrategy");
                import.ActivateImportOnLoad = false;
                form.Show();
                dw.LoadData(new ArrayList { patient, current, order });
                // The instance is created after loading with the prior panel as the container, the
                // exams grid to count, the radio to check and the label as the visual alert.
                dw.strategyProvider.CreateStrategyInstance(import, dw, new Dictionary<string, Control>
                {
                    { "isFirstTimeLoad", firstTime }, { "ContainingControl", priorPanel }, { "DataGridToCount", exams },
                    { "ControlToCheck", concurrent }, { "VisualAlertControl", alert },
                });

                import.PerformClick();

                Assert.Equal("CT Head", sps.DESCRIPTION);       // from the patient's CT exam in the history
                // The import is expected to check the concurrent radio, store "Y" in the order and
                // reload the alert label with the bound value.
                Assert.True(concurrent.Checked);
                Assert.Equal("Y", order.ORDERS[0]["HAS_CONCURRENT_EXAM"]);
                Assert.Equal("Y", alert.Text);
            }
        }
    }
}
