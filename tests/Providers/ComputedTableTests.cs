using System.Data;
using System.Linq;
using System;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.Datastore.WebReference;
using Velneto.RISr2.DataWindow.DataWindowBase;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.UI.Main_Components.DataWindowViewers.Scheduling.ProcedureCodePicker;
using Xunit;

namespace Tests.Providers
{
    public class ComputedTableTests
    {
        [Fact]
        public void EachComputedTableIsAddedToItsDataSetAndMirrorsItsSource()
        {
            UserContext.getInstance().Login("admin", "");    // in modality schedule group 1
            RisState.GetInstance().Clear();
            RisState.GetInstance().Add("CurrentRoom", "CT-2");
            DataSet user = DSDetails.applicationUser.Clone();
            CustomViewFactory.PopulateCustomViews(user);

            DataTable session = user.Tables["UserSession"];
            Assert.Equal(new[] { "CurrentRoom=CT-2" }, session.Rows.Cast<DataRow>().Select(r => r[0] + "=" + r[1]));
            Assert.Equal(1m, user.Tables["CurrentUserPreferences"].Rows[0]["ModalityScheduleGroup"]);
            Assert.Equal(new[] { "1:1:1:Y", "3:1:3:Y", "4:3:1:Y" }, user.Tables["ModalityStudyMap"].Rows.Cast<DataRow>()   // the group's room-study pairs
                .Select(r => r["MODALITY_SCHEDULE_KEY"] + ":" + r["MODALITY_KEY"] + ":" + r["SPS_CODE_KEY"] + ":" + r["ACTIVE"]).OrderBy(k => k));

            session.Rows.Add("Shift", "Night");
            ((DSCustomView)session.ExtendedProperties[typeof(UserSession)]).Sync(session);
            Assert.Equal("Night", RisState.GetInstance()["Shift"]);

            DataSet folder = DSDetails.PatientFolderDetail.Clone();
            CustomViewFactory.PopulateCustomViews(folder);
            Assert.Equal(UserContext.getInstance().userPersonKey, folder.Tables["CurrentUser"].Rows[0]["LoggedInPersonKey"]);
            Assert.Contains("CurrentUser", CustomViewFactory.GetTables(folder.DataSetName));
        }

        // The scheduling task's summary and resource tables, computed from the store's SPS 600 (a CT head in CT Room 1,
        // Radiology, 15 minutes, with resource 10 as its performing person); a resource added in the assignment
        // table becomes an SPS_PERSON_REFERENCE row and shows in the summary's count.
        [Fact]
        public void SchedulingSummaryAndResourceTablesAreComputedFromTheSpsRowsAndWriteBack()
        {
            UserContext.getInstance().Login("admin", "");
            SPSDetail sps = RISDataStore.getInstance().getSPSDetails(600).spsDetail;
            CustomViewFactory.PopulateCustomViews(sps);

            DataRow summary = sps.Tables[TableSPSSummary.TableName].Rows.Cast<DataRow>().Single();
            string room = ProcedureCodePickerCtr.mModality.MODALITY.FindByMODALITY_KEY(1).DESCRIPTION;   // "CT Room 1", unless a lookup test renamed it
            Assert.Equal(new object[] { 600m, room, "Radiology", "15", "CT Head without contrast", "1/1 " },
                new[] { "SPS_ID", "MODALITY", "Location", "DURATION", "REQUEST_OR_SERIES_DESCRIPTION", "Resources" }.Select(c => summary[c]));
            Assert.Equal(new DateTime(2026, 12, 21, 9, 0, 0), ((DateTimeObj)summary["START_DATETIME"]).Date);
            Assert.NotNull(summary["BOOKING_STATUS_IMAGE"] as byte[]);    // booked in a room: the green mark

            DataTable assignments = sps.Tables[TableMultiResourceAssignments.TableName];
            Assert.Equal(new object[] { 10m, 600m, 1m }, new[] { "RESOURCE_ID_KEY", "SPS_ID", "PERSON_REFERENCE_TYPE_KEY" }.Select(c => assignments.Rows[0][c]));

            DataRow added = assignments.NewRow();
            added["RESOURCE_ID_KEY"] = 11m; added["SPS_ID"] = 600m; added["PERSON_REFERENCE_TYPE_KEY"] = 1m;
            assignments.Rows.Add(added);
            Assert.Equal(2m, sps.SPS_PERSON_REFERENCE.Single(r => r.RESOURCE_ID_KEY == 11m).SEQUENCE_ID);
            Assert.Equal("2/2 ", summary["Resources"]);

            // and the designer's lists offer them beside the data set's own tables
            Assert.Contains("SPS_Sumary", TablesAndFields.GetDataTablesBySet("SPSDetail"));
            Assert.Contains("Resources", TablesAndFields.GetDataFieldsByTable("SPSDetail", "SPS_Sumary"));
        }

        // A study added in the summary with a code the order does not yet hold becomes a new SPS under the order's
        // requested procedure, and the row shows that procedure's description.
        [Fact]
        public void AStudyAddedInTheSummaryBecomesANewSps()
        {
            UserContext.getInstance().Login("admin", "");
            SPSDetail sps = RISDataStore.getInstance().getSPSDetails(600).spsDetail;
            CustomViewFactory.PopulateCustomViews(sps);
            DataTable summary = sps.Tables[TableSPSSummary.TableName];

            DataRow added = summary.NewRow();
            added["SPS_ID"] = -1m; added["SPS_CODE_KEY"] = 3m; added["RP_CODE_KEY"] = 1m; added["MODALITY_KEY"] = 1m;
            added["DURATION_MODIFIER"] = 0m; added["START_DATETIME"] = new DateTimeObj(new DateTime(2026, 12, 21, 10, 0, 0));
            summary.Rows.Add(added);

            Assert.Equal(500m, sps.SPS.Single(r => r.SPS_CODE_KEY == 3m).REQUESTED_PROCEDURE_ID);
            Assert.Equal("CT Head without contrast", added["REQUEST_OR_SERIES_DESCRIPTION"]);
        }
    }
}
