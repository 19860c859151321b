using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests.R2dw
{
    using Velneto.RISr2.Datastore;
    using Velneto.RISr2.Datastore.WebReference;
    using Velneto.RISr2.DataWindow.DataWindowBase;
    using Velneto.RISr2.r2Common.Utils;

    /// <summary>A container holding every concrete window of DataWindow.dll, one a tab.</summary>
    public class AllConcreteWindows : DWContainer
    {
        public static readonly string[] Windows = { "CoreUserInfo", "CoreUserRoles", "CoreLT_PersonResource", "CoreLT_PersonResourceNonRLTranslated",
            "CoreUserVMProfile", "CoreUserGroups", "CoreUserGroupsNonRLTranslated", "CoreReportViewer", "CoreReportBlank" };

        public AllConcreteWindows()
        {
            Name = "AllConcreteWindows";
            dwTabs1.DWCTabs = string.Concat(Windows.Select(w => w + "\rDataWindow.dw." + w + "\rN\n"));
        }
    }

    public class ConcreteWindowsTests : IDisposable
    {
        private readonly Form mForm = new Form();

        public ConcreteWindowsTests()
        {
            UserContext.getInstance().Login("admin", "");
            CachableDWContainer.RegisterDLL(typeof(global::DataWindow.dw.CoreUserInfo).Assembly, "DataWindow.dll");
            CachableDWContainer.RegisterDLL(typeof(AllConcreteWindows).Assembly, "Tests.dll");
        }

        public void Dispose()
        {
            mForm.Dispose();
        }

        private static string TextOf(DataWindow dw, string table, string field)
        {
            foreach (Control c in Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.GetControls(dw))
                if (dw.fieldInfoProvider.GetDataTable(c) == table && dw.fieldInfoProvider.GetField(c) == field && c is TextBox)
                    return c.Text;
            return null;
        }

        [Fact]
        public void EachConcreteWindowOpensFromDataWindowDllInAContainerWithItsData()
        {
            ApplicationUser user = RISDataStore.getInstance().getUserDetailByUserID("admin", true);
            user.APPLICATION_USER[0].VUE_MOTION_USERNAME = "asmith";
            PersonResource people = (PersonResource)RISDataStore.getInstance().getLookupTable(new PersonResource().DataSetName).Copy();
            ReportDetail report = new ReportDetail();
            report.REPORT.Rows.Add(report.REPORT.NewREPORTRow().ItemArray.Select((v, i) => i == 0 ? (object)800m : DBNull.Value).ToArray());

            CachableDWContainer c = CachableDWContainer.GetNewInstance("Tests.dll", typeof(AllConcreteWindows).FullName);
            mForm.Controls.Add(c);
            c.DataWindowLoadData(new ArrayList { user, people, report });

            DWContainer dwc = CachableDWContainer.FindDWContainer(c);
            var windows = dwc.dwTabs1.GetDataWindows();
            Assert.Equal(AllConcreteWindows.Windows, windows.Select(w => w.Name).ToArray());
            Assert.Equal("Alice", TextOf(windows[0], "PERSON", "FIRST_NAME"));
            Assert.Equal(people.PERSON[0].FIRST_NAME, TextOf(windows[2], "PERSON", "FIRST_NAME"));
            Assert.Equal(people.PERSON[0].FIRST_NAME, TextOf(windows[3], "PERSON", "FIRST_NAME"));
            Assert.Equal("asmith", TextOf(windows[4], "APPLICATION_USER", "VUE_MOTION_USERNAME"));
        }
    }
}
