/*
 * Tests how ReportHelper fills a report's fields from a data window container: full population,
 * refresh, partial updates, the carbon-copy field, addenda to signed reports, and refresh on a
 * change of tab. Most tests open a UserReport container loaded with the admin user's details. They
 * then build a ReportingSystem over DataField and InternalField objects and check each field's
 * ReportText, Approved and editor state after the helper runs. DataFields name a tab caption or
 * data window and a control; InternalFields carry only a name, which the expected results depend
 * on. Containers are created by registered name, so the constructor registers both assemblies
 * first.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using r2Common.Fields;
using WordProxyInf;
using Xunit;

namespace Tests.R2dw
{
    using Velneto.RISr2.Datastore;
    using Velneto.RISr2.Datastore.WebReference;
    using Velneto.RISr2.DataWindow.DataWindowBase;
    using Velneto.RISr2.r2Common.Utils;
    using Velneto.RISr2.r2Common.Word;

    /// <summary>The container a user's report is written from: the user's details on one tab.</summary>
    public class UserReport : DWContainer
    {
        public UserReport()
        {
            Name = "UserReport";
            // The caption 'User Info' is the value Field puts in DataWindow, so the data fields
            // address this tab by it.
            dwTabs1.DWCTabs = "User Info\rDataWindow.dw.CoreUserInfo\rN\n";
        }
    }

    public class ReportHelperTests : FormTest
    {
        public ReportHelperTests()
        {
            CachableDWContainer.RegisterDLL(typeof(global::DataWindow.dw.CoreUserInfo).Assembly, "DataWindow.dll");
            CachableDWContainer.RegisterDLL(typeof(UserReport).Assembly, "Tests.dll");
        }

        private DWContainer OpenUserReport()
        {
            // A fresh container each time, so one test's edits or loaded data never reach another.
            CachableDWContainer c = CachableDWContainer.GetNewInstance("Tests.dll", typeof(UserReport).FullName);
            mForm.Controls.Add(c);
            c.DataWindowLoadData(new ArrayList { RISDataStore.getInstance().getUserDetailByUserID("admin", true) });
            // FindDWContainer returns the DWContainer the helper methods take, which the tests
            // pass instead of the wrapper.
            return CachableDWContainer.FindDWContainer(c);
        }

        /// <summary>
        /// A data field on the 'User Info' tab whose name and XPath are both the control name; text
        /// is the report's current contents, empty unless given.
        /// </summary>
        private static DataField Field(string control, string text = "") =>
            new DataField { Name = control, DataWindow = "User Info", XPathExpression = control, ReportText = text };

        [Fact]
        public void PopulateFillsTheReportFromTheContainerAndProtectsIt()
        {
            DWContainer dwc = OpenUserReport();
            DataField first = Field("txtFirstName1"), missing = Field("txtNoSuchControl");
            InternalField warning = new InternalField { Name = "Preliminary-Report-Warning" }, status = new InternalField { Name = "Report-Status" };
            // The first argument is the container file name; the not-found message checked below
            // repeats it.
            ReportingSystem wp = new ReportingSystem("UserReport.dwc", first, missing, warning, status);

            // Populated with the seeded SPS details for 600 as order data, which the warning and
            // status fields are expected to be filled from.
            ReportHelper.Populate(wp, null, "user.docx", dwc, false, true, RISDataStore.getInstance().getSPSDetails(600));

            Assert.Equal("Alice", first.ReportText);
            // A control missing from the container does not fail the call: its field gets a
            // message naming both the control and the container file.
            Assert.Equal("<'txtNoSuchControl' not found in UserReport.dwc>", missing.ReportText);
            Assert.Equal(GUIConfiguration.getInstance().PreliminaryReportWarning, warning.ReportText);
            Assert.Equal("Preliminary", status.ReportText);
            Assert.True(wp.Protected);
            Assert.True(wp.Saved);
        }

        [Fact]
        public void AFieldIsNeverOverwrittenOnceApprovedNorWhenTheUserTypedIntoIt()
        {
            DWContainer dwc = OpenUserReport();
            // Three cases. Approved text must survive, and so must text typed by the user on a
            // field that allows manual updates. The '{EMPTY}' placeholder does not count as typed,
            // so it is replaced by the control's value.
            DataField approved = Field("txtFirstName1", "Signed off");
            approved.Approved = true;
            DataField typed = Field("txtLastName1", "typed by the radiologist");
            typed.AllowUserManualUpdate = true;
            DataField placeholder = Field("txtLastName1", "{EMPTY}");
            placeholder.AllowUserManualUpdate = true;
            ReportingSystem wp = new ReportingSystem("UserReport.dwc", approved, typed, placeholder);

            // Populate and Refresh both run, so the protected fields must keep their text through
            // each pass; an empty DataSetContainer is enough because only data fields are
            // involved.
            ReportHelper.Populate(wp, null, "user.docx", dwc, false, false, new Velneto.RISr2.Datastore.WebReference.DataSetContainer());
            ReportHelper.Refresh(wp, dwc, new Velneto.RISr2.Datastore.WebReference.DataSetContainer());

            Assert.Equal("Signed off", approved.ReportText);
            Assert.Equal("typed by the radiologist", typed.ReportText);
            Assert.Equal("Smith", placeholder.ReportText);
        }

        [Fact]
        public void APartialUpdateWritesOnlyTheFieldsOfTheChangedControls()
        {
            DWContainer dwc = OpenUserReport();
            DataWindow info = dwc.dwTabs1.GetDataWindows()[0];
            DataField first = Field("txtFirstName1", "old"), last = Field("txtLastName1", "old");
            ReportingSystem wp = new ReportingSystem("UserReport.dwc", first, last);

            // Only the controls in the list, found in the first tab's data window, are written.
            // The other field keeps 'old', yet the report is still protected afterwards.
            ReportHelper.PopulateSpecificDataFields(wp, "user.docx", dwc, false, false, new Velneto.RISr2.Datastore.WebReference.DataSetContainer(),
                new System.Collections.Generic.List<Control> { Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.FindControlByName("txtFirstName1", info) });

            Assert.Equal("Alice", first.ReportText);
            Assert.Equal("old", last.ReportText);
            Assert.True(wp.Protected);
        }

        [Fact]
        public void RefreshWritesTheAddressOfTheOrdersRequesterAsCarbonCopy()
        {
            DWContainer dwc = OpenUserReport();
            // The seeded order for 600 names a requester, whose name and address are expected in
            // the Carbon-Copy field.
            Velneto.RISr2.Datastore.WebReference.DataSetContainer dsc = RISDataStore.getInstance().getSPSDetails(600);
            InternalField cc = new InternalField { Name = "Carbon-Copy" };
            ReportingSystem wp = new ReportingSystem("UserReport.dwc", cc);

            ReportHelper.Refresh(wp, dwc, dsc);

            Assert.Contains("Alice Smith", cc.ReportText);
            Assert.Contains("1 Hospital Road", cc.ReportText);
            // all recipients of the seeded report: the requester and the order's copy-to reference, each at the primary address
            Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.CarbonCopy all = new Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.CarbonCopy(false);
            all.SetCCAddressKeysByReportKey(800m);
            Assert.Equal(new[] { 1m, 2m }, all.GetCCAddressKeys().Select(k => k.Key));
            Assert.Contains("5 Clinic Lane", all.GetAddress(2m, 11m));
        }

        [Fact]
        public void RefreshLeavesTheCarbonCopyAsItIsWhenTheOrderNamesNoSingleAddress()
        {
            DWContainer dwc = OpenUserReport();
            Velneto.RISr2.Datastore.WebReference.DataSetContainer dsc = RISDataStore.getInstance().getSPSDetails(600);
            // Clearing the requester key leaves the order with no single address, so Refresh must
            // keep the typed text rather than replace or empty it.
            dsc.orderDetail.ORDERS[0].SetREQUESTED_BY_RESOURCE_ID_KEYNull();
            InternalField cc = new InternalField { Name = "Carbon-Copy", ReportText = "typed copy list" };

            ReportHelper.Refresh(new ReportingSystem("UserReport.dwc", cc), dwc, dsc);

            Assert.Equal("typed copy list", cc.ReportText);
        }

        /// <summary>An addendum to a signed report read-only: the addendum field is opened again, and takes an editor only when editing is allowed.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AnAddendumToASignedReportIsUnapprovedAndEditableOnlyWhenAllowed(bool allowEdit)
        {
            DWContainer dwc = OpenUserReport();
            DataField first = Field("txtFirstName1", "Signed off");
            first.Approved = true;
            InternalField addendum = new InternalField { Name = "Addendum", Approved = true };
            ReportingSystem wp = new ReportingSystem("UserReport.dwc", first, addendum);
            // Populated with the fourth flag set and the data field already approved, before the
            // addendum is opened.
            ReportHelper.Populate(wp, null, "user.docx", dwc, true, false, new Velneto.RISr2.Datastore.WebReference.DataSetContainer());

            // Expected to return true for both values of allowEdit. The addendum loses its
            // approval either way, while the approved data field gets no editor and keeps its
            // text.
            Assert.True(ReportHelper.SetEditorOnAddendum(wp, allowEdit));

            Assert.False(addendum.Approved);
            Assert.Equal(allowEdit, addendum.Editable);
            Assert.Equal(allowEdit, addendum.HasEditor);
            Assert.False(first.HasEditor);
            Assert.Equal("Signed off", first.ReportText);
        }

        /// <summary>Populated to refresh on tabs: moving to another tab leaves the report as it is, moving to the report's tab writes the edits made since.</summary>
        [Fact]
        public void AReportSubscribedToTabsIsRefreshedWhenTheUserMovesToTheReportTab()
        {
            ReportDetail report = new ReportDetail();
            // A REPORT row with 800 in its first column and every other column null.
            report.REPORT.Rows.Add(report.REPORT.NewREPORTRow().ItemArray.Select((v, i) => i == 0 ? (object)800m : DBNull.Value).ToArray());
            // Its tabs are selected below by the names CoreUserRoles and CoreReportViewer; its
            // data is the user, a copy of the PersonResource lookup table and the report.
            CachableDWContainer c = CachableDWContainer.GetNewInstance("Tests.dll", typeof(AllConcreteWindows).FullName);
            mForm.Controls.Add(c);
            c.DataWindowLoadData(new ArrayList { RISDataStore.getInstance().getUserDetailByUserID("admin", true),
                RISDataStore.getInstance().getLookupTable(new PersonResource().DataSetName).Copy(), report });
            DWContainer dwc = CachableDWContainer.FindDWContainer(c);
            // Here DataWindow names the data window type, where Field puts a tab caption.
            DataField first = new DataField { Name = "txtFirstName1", DataWindow = "CoreUserInfo", XPathExpression = "txtFirstName1" };
            ReportingSystem wp = new ReportingSystem("AllConcreteWindows.dwc", first);
            // Subscribed to Tabs, so edits reach the report on a change of tab and not when they
            // are made.
            ReportHelper.Populate(wp, null, "user.docx", dwc, false, false, new Velneto.RISr2.Datastore.WebReference.DataSetContainer(), Velneto.RISr2.Lib.Reporting.PopulateSubscriptionType.Tabs);
            DataWindow info = dwc.dwTabs1.GetDataWindows()[0];
            Control name = Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.FindControlByName("txtFirstName1", info);

            name.Text = "Alicia";
            // LostFocus is raised by hand to commit the typed text to the data before the
            // container saves it.
            info.ctr_LostFocus(name, EventArgs.Empty);
            c.DataWindowSaveData();
            dwc.dwTabs1.SelectTab("CoreUserRoles");
            // Moving to a tab other than the report's still shows the text loaded at population.
            Assert.Equal("Alice", first.ReportText);
            dwc.dwTabs1.SelectTab("CoreReportViewer");
            // Moving to the report viewer's tab writes the saved edit.
            Assert.Equal("Alicia", first.ReportText);
        }
    }
}
