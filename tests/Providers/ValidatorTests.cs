/*
 * Tests custom validators run through a data window's validation provider. Most cases go through
 * Validate, which hosts the control on a shown form, binds it to a table and optionally a field of
 * the first data set, and names the window as the caller asks. It then sets the validator, loads
 * every set and runs DoValidation. The result is the error provider's text for the control, or for
 * grids the per-row errors joined by '|'. Several tests take their data from the RISDataStore
 * singleton, so expected messages depend on the rows stored there.
 */
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Grid;
using Xunit;

namespace Tests.Providers
{
    public class ValidatorTests
    {
        [Fact]
        public void CustomValidatorOfAGridMarksTheRowsThatFail()
        {
            var messaging = new MessagingDetail();
            // Three recipients: one with a filled detail, one "NA" and one blank. The assertion
            // expects both "NA" and the blank to count as empty.
            foreach (var detail in new[] { "050-1234567", "NA", " " })
            {
                var r = messaging.MESSAGE_RECIPIENTS.NewMESSAGE_RECIPIENTSRow();
                r.RECIPIENT_PERSON_KEY = 501m; r.DELIVERY_METHOD_DETAIL = detail;
                messaging.MESSAGE_RECIPIENTS.AddMESSAGE_RECIPIENTSRow(r);
            }
            using (var form = new Form())
            {
                var grid = new DataGridTable { Name = "dgRecipients" };
                var dw = StrategyEngineTests.HostedWindow(form, grid);
                dw.fieldInfoProvider.SetDataSet(grid, messaging.DataSetName);
                dw.fieldInfoProvider.SetDataTable(grid, "MESSAGE_RECIPIENTS");
                dw.validationiProvider1.SetCustomValidator(grid, "DeliveryDetailsValidator");
                dw.LoadData(new ArrayList { messaging });
                form.Show();

                // DoValidation returns false and writes RowError on each failing row; the first
                // row keeps an empty error.
                Assert.False(dw.validationiProvider1.DoValidation(grid));
                Assert.Equal(new[] { "", "Recipient's delivery details cannot be empty", "Recipient's delivery details cannot be empty" },
                    messaging.MESSAGE_RECIPIENTS.Rows.Cast<DataRow>().Select(r => r.RowError));

                // With real values in rows 2 and 3, every row passes and DoValidation returns
                // true.
                messaging.MESSAGE_RECIPIENTS[1].DELIVERY_METHOD_DETAIL = "03-5550222";
                messaging.MESSAGE_RECIPIENTS[2].DELIVERY_METHOD_DETAIL = "omer.katz@clinic.example";
                Assert.True(dw.validationiProvider1.DoValidation(grid));
            }
        }

        [Fact]
        public void TheRolesTabRejectsAResourceIdThatAnotherPersonHoldsForTheSameRoleAndAuthority()
        {
            // The container builds windows by DLL name, so both assemblies are registered under
            // the names later passed to GetNewInstance.
            UserContext.getInstance().Login("admin", "");
            CachableDWContainer.RegisterDLL(typeof(global::DataWindow.dw.CoreUserInfo).Assembly, "DataWindow.dll");
            CachableDWContainer.RegisterDLL(typeof(Tests.Core.UserTabs).Assembly, "Tests.dll");
            var user = RISDataStore.getInstance().getUserDetailByUserID("admin", true);
            // The negative key marks an unsaved row. Resource ID 5002 with role key 2 and
            // authority "1" is the combination the next assertion expects to be taken.
            var id = user.RESOURCE_ID.NewRESOURCE_IDRow();
            id.RESOURCE_ID_KEY = -1m; id.PERSON_KEY = 100m; id.RESOURCE_ID = 5002m; id.RESOURCE_ROLE_KEY = 2m; id.ORG_STRUCTURE_KEY = 2m; id.ASSIGNING_AUTHORITY = "1";
            user.RESOURCE_ID.AddRESOURCE_IDRow(id);
            using (var form = new Form())
            {
                CachableDWContainer c = CachableDWContainer.GetNewInstance("Tests.dll", typeof(Tests.Core.UserTabs).FullName);
                form.Controls.Add(c);
                c.DataWindowLoadData(new ArrayList { user, RISDataStore.getInstance().getLookupTable(new PersonResource().DataSetName).Copy() });
                form.Show();
                // Index 1 of the tab windows is the roles window that holds the dgRESOURCE_ID
                // grid.
                var roles = CachableDWContainer.FindDWContainer(c).dwTabs1.GetDataWindows()[1];
                var grid = roles.mControlsCachedExcludingLables.Cast<Control>().Single(x => x.Name == "dgRESOURCE_ID");

                // Selects the roles tab before validating the whole container, whose error is then
                // read from the roles window's error provider.
                CachableDWContainer.FindDWContainer(c).dwTabs1.tabControl1.SelectedIndex = 1;
                Assert.False(c.DataWindowValidateData());                       // Bob Jones is technologist 5002 of the HOSP authority
                Assert.Equal("ID 5002 is already in use by Bob Jones for the role Technologist, under the HOSP Assigning Authority.", roles.errProvider.GetError(grid));

                // Only the role key changes and validation passes, so the check compares ID, role
                // and authority together.
                id.RESOURCE_ROLE_KEY = 1m;                                      // as radiologist the ID is free
                Assert.True(c.DataWindowValidateData());
                c.Dispose();
            }
        }

        /// <summary>
        /// Validates ctr, bound to table (and field) of the first data set, on a shown window of the given name with
        /// the named custom validator. Gives the control's error, else its rows' errors joined by '|', else "".
        /// </summary>
        private static string Validate(Control ctr, string validator, string table, string field, string windowName, params DataSet[] sets)
        {
            using (var form = new Form())
            {
                ctr.Name = "ctlValidated";
                var dw = StrategyEngineTests.HostedWindow(form, ctr);
                dw.Name = windowName;
                dw.fieldInfoProvider.SetDataSet(ctr, sets[0].DataSetName);
                dw.fieldInfoProvider.SetDataTable(ctr, table);
                if (field != null) dw.fieldInfoProvider.SetField(ctr, field);
                dw.validationiProvider1.SetCustomValidator(ctr, validator);
                dw.LoadData(new ArrayList(sets));
                form.Show();
                bool valid = dw.validationiProvider1.DoValidation(ctr);
                string error = dw.errProvider.GetError(ctr);
                // Grid validators write to row errors rather than the control. When the control
                // has no error and it is a DataGrid, the rows' errors are joined. For example,
                // three rows where only rows 2 and 3 fail give "|msg|msg".
                if (error == "" && ctr is DataGrid)
                    error = string.Join("|", sets[0].Tables[table].Rows.Cast<DataRow>().Select(r => r.RowError));
                // Checks that the returned text agrees with DoValidation: valid exactly when
                // nothing but separators remains, so "||" counts as valid.
                Assert.Equal(valid, error.Trim('|') == "");
                return error;
            }
        }

        [Fact]
        public void ImportedAndReviewedStudiesNeedTheirStudyAndDate()
        {
            const string both = "A value is required for the Date/Time field and for the Study field.";
            var order = RISDataStore.getInstance().getRequestedProcedureDetails(500m).orderDetail;
            // The rows have study and date, study without date, and date without study. The
            // expected output shows the second and third rows get the same message naming both
            // fields.
            foreach (var (code, date) in new[] { (2m, (System.DateTime?)new System.DateTime(2026, 11, 2)), (2m, null), (-1m, new System.DateTime(2026, 11, 2)) })
            {
                var r = order.IMPORTED_STUDY.NewIMPORTED_STUDYRow();
                // A non-positive code leaves SPS_CODE_KEY null, so the row lacks its study.
                if (code > 0) r.SPS_CODE_KEY = code;
                if (date.HasValue) r.PERFORMED_DATE = date.Value;
                order.IMPORTED_STUDY.AddIMPORTED_STUDYRow(r);
            }
            Assert.Equal("|" + both + "|" + both, Validate(new DataGridTable(), "ImportedStudyGridValidator", "IMPORTED_STUDY", null, "dwImported", order));

            // One reviewed row with a study and one without; only the second gets the Study
            // message.
            foreach (var code in new[] { 1m, -1m })
            {
                var r = order.REVIEWED_STUDY.NewREVIEWED_STUDYRow();
                if (code > 0) r.SPS_CODE_KEY = code;
                order.REVIEWED_STUDY.AddREVIEWED_STUDYRow(r);
            }
            Assert.Equal("|A value is required for the Study field.", Validate(new DataGridTable(), "ReviewStudiesGridValidator", "REVIEWED_STUDY", null, "dwReviewed", order));
        }

        [Fact]
        public void AFindingNeedsItsBiradsAndSideAndAPositiveOneItsDescriptionLocationAndSize()
        {
            var findings = new FindingDetail();
            // An empty FINDING table fails with one message on the control itself, so no rows are
            // joined.
            Assert.Equal("Please add at least one finding before saving.", Validate(new DataGridTable(), "FindingGridValidator", "FINDING", null, "dwFindings", findings));

            // The four rows are: nothing set; a negative BIRADS with a side; a positive BIRADS
            // with a side but no details; and a positive one fully described. The expected output
            // lists errors for rows 1 and 3 only.
            foreach (var (birads, side, described) in new[] { (-1m, -1m, false), (2m, 1m, false), (4m, 2m, false), (4m, 2m, true) })
            {
                var f = findings.FINDING.NewFINDINGRow();
                if (birads > 0) f.BIRADS_KEY = birads;       // 2 is C1 (negative), 4 is C3 (positive screening)
                if (side > 0) f.SIDE_KEY = side;
                if (described)
                {
                    f.DESCRIPTION = "Mass Shape: oval"; f.LOCATION_KEY = 1m; f.DISTANCE = "3"; f.DEPTH_KEY = 2m;
                    f.SIZE_X = "10"; f.SIZE_Y = "8"; f.SIZE_Z = "6";
                }
                findings.FINDING.AddFINDINGRow(f);
            }
            string nl = System.Environment.NewLine;
            // Within one row the messages are joined by Environment.NewLine, and rows are joined
            // by '|'. Row 1 lists BIRADS and side, and row 3 lists description, location,
            // distance, depth and size in that order.
            Assert.Equal("Please fill the birads to the finding." + nl + "Please fill the side to the finding.||" +
                string.Join(nl, new[] { "description to the finding. Description is composed of Mass Shape/Calcification Type/Other Finding/Implant/Ductogram Finding.",
                    "location to the finding.", "distance to the finding.", "depth to the finding.", "size to the finding." }.Select(m => "Please fill the " + m)) + "|",
                Validate(new DataGridTable(), "FindingGridValidator", "FINDING", null, "dwFindings", findings));
        }

        [Fact]
        public void EachScheduledResourceRequirementNeedsAResource()
        {
            // PopulateCustomViews builds the custom view tables of the SPS data set, including
            // MultiResourceAssignments, which the next line reads.
            var sps = RISDataStore.getInstance().getSPSDetails(600).spsDetail;
            Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet.CustomViewFactory.PopulateCustomViews(sps);
            DataTable requirements = sps.Tables["MultiResourceAssignments"];
            Assert.Equal("", Validate(new DataGridTable(), "CoreSchedulerResourceValidation", "MultiResourceAssignments", null, "dwResources", sps));   // the radiologist of the exam

            // A new blank requirement row has no resource, so the second row fails while the
            // stored one stays valid.
            DataRow open = requirements.NewRow();
            requirements.Rows.Add(open);
            Assert.Equal("|A value is required for the resource field.", Validate(new DataGridTable(), "CoreSchedulerResourceValidation", "MultiResourceAssignments", null, "dwResources", sps));
        }

        [Fact]
        public void APatientIdMustBeWellFormedAndNotHeldByAnotherPatientOfTheSameIssuer()
        {
            var patient = RISDataStore.getInstance().generatePatientDSC().patientDetail;   // a new patient
            var id = patient.PATIENT_ID_LIST[0];
            id.PATIENT_ID = "P 0001!"; id.ISSUER_OF_PID_KEY = 1m;
            // A TextBox bound to PATIENT_ID gets the error on the control. An ID with a space and
            // '!' is rejected.
            Assert.Equal("Invalid Patient Id!", Validate(new TextBox(), "IdValid", "PATIENT_ID_LIST", "PATIENT_ID", "dwPatient", patient));

            id.PATIENT_ID = "P0001";                                                      // John Doe's ID of the HOSP issuer
            Assert.Equal("", Validate(new TextBox(), "IdValid", "PATIENT_ID_LIST", "PATIENT_ID", "dwPatient", patient));
            // The same well-formed ID fails the grid-level uniqueness validator because another
            // patient of the same issuer holds it.
            Assert.Equal("Patient ID 'P0001' is already in use for HOSP", Validate(new DataGridTable(), "PatientIDAndAssignMustBeUnique", "PATIENT_ID_LIST", null, "dwPatient", patient));
            id.PATIENT_ID = "P0002";
            Assert.Equal("", Validate(new DataGridTable(), "PatientIDAndAssignMustBeUnique", "PATIENT_ID_LIST", null, "dwPatient", patient));
        }

        [Fact]
        public void OnALookupWindowAValueMustBeUniqueAmongTheStoredRows()
        {
            // Copy lets the test change rows without touching the store's lookup table.
            var modalities = (Modality)RISDataStore.getInstance().getLookupTable("Modality").Copy();   // the window's copy
            var added = modalities.MODALITY.NewMODALITYRow();
            added.MODALITY_KEY = -1m; added.CODE = "CT3";
            modalities.MODALITY.AddMODALITYRow(added);
            Assert.Equal("", Validate(new TextBox(), "MustBeUnique", "MODALITY", "CODE", "CoreLT_Modality", modalities));   // the window shows the new room
            // Per the comment, uniqueness is checked against stored rows, so renaming the unsaved
            // copy does not free MR1 for the added row.
            modalities.MODALITY.FindByMODALITY_KEY(2m).CODE = "MR2";   // renamed but not yet saved: the stored MR1 still counts
            added.CODE = "MR1";
            Assert.Equal("This value already exists in the table Modality", Validate(new TextBox(), "MustBeUnique", "MODALITY", "CODE", "CoreLT_Modality", modalities));

            // The same validator on the user window's table rejects a new user whose USERID equals
            // a stored one.
            var users = RISDataStore.getInstance().getUserDetailByUserID("admin", true);   // the user window's txtUserid1: a new user takes admin's ID
            var user = users.APPLICATION_USER.NewAPPLICATION_USERRow();
            user.PERSON_KEY = -1m; user.USERID = "admin";
            users.APPLICATION_USER.AddAPPLICATION_USERRow(user);
            Assert.Equal("This value already exists in the table ApplicationUser", Validate(new TextBox(), "MustBeUnique", "APPLICATION_USER", "USERID", "CoreUserInfo", users));
        }

        [Fact]
        public void ProceduresThatNeedASideMustHaveOneWhenTheSiteAsksForIt()
        {
            var pps = RISDataStore.getInstance().getSPSDetails(600).ppsDetail;
            var knee = pps.PPS_ITEM.NewPPS_ITEMRow();
            // The key values follow the inline comment: a procedure that requires a laterality,
            // added without one.
            knee.PPS_ITEM_KEY = 702m; knee.PPS_KEY = 700m; knee.PROCEDURE_CODE_KEY = 2m;   // MRI knee requires a laterality
            pps.PPS_ITEM.AddPPS_ITEMRow(knee);
            Assert.Equal("One or more of the procedures used in this exam require laterality to be selected.", Validate(new DataGridTable(), "ValidateLateralityAndModifier", "PPS_ITEM", null, "dwPPS", pps));
            knee.LATERALITY_KEY = 1m;
            // Trim('|') drops the separators the grid path returns when every row passes.
            Assert.Equal("", Validate(new DataGridTable(), "ValidateLateralityAndModifier", "PPS_ITEM", null, "dwPPS", pps).Trim('|'));
        }
    }
}
