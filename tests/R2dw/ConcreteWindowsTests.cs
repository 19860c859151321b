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
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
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

    public class ConcreteWindowsTests : FormTest
    {
        public ConcreteWindowsTests()
        {
            CachableDWContainer.RegisterDLL(typeof(global::DataWindow.dw.CoreUserInfo).Assembly, "DataWindow.dll");
            CachableDWContainer.RegisterDLL(typeof(AllConcreteWindows).Assembly, "Tests.dll");
        }

        private static Control MappedTo(DataWindow dw, string table, string field)
        {
            foreach (Control c in Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.GetControls(dw))
                if (dw.fieldInfoProvider.GetDataTable(c) == table && dw.fieldInfoProvider.GetField(c) == field && c is TextBox)
                    return c;
            return null;
        }

        private static string TextOf(DataWindow dw, string table, string field) => MappedTo(dw, table, field)?.Text;

        private static ArrayList StoredSets()
        {
            return new ArrayList { RISDataStore.getInstance().getUserDetailByUserID("admin", true),
                RISDataStore.getInstance().getLookupTable(new PersonResource().DataSetName, true).Copy(), new ReportDetail() };
        }

        /// <summary>
        /// The windows with fields a user types into (the groups windows hold none, the report windows
        /// only a shown PDF and a show condition): an edit goes through the container into the data
        /// set, to the data store as the example host sends it, and shows again when the data is read back.
        /// </summary>
        [Theory]
        [InlineData(1, "RESOURCE_ID", "RESOURCE_ID", "5077")]
        [InlineData(2, "PERSON", "LAST_NAME", "Smythe")]
        [InlineData(3, "PERSON", "LAST_NAME", "Smythe")]
        [InlineData(4, "APPLICATION_USER", "VUE_MOTION_USERNAME", "asmith")]
        public void AnEditInAConcreteWindowIsSavedToTheDataStoreAndShownOnReload(int window, string table, string field, string value)
        {
            CachableDWContainer c = CachableDWContainer.GetNewInstance("Tests.dll", typeof(AllConcreteWindows).FullName);
            mForm.Controls.Add(c);
            ArrayList sets = StoredSets();
            c.DataWindowLoadData(sets);
            DataWindow dw = CachableDWContainer.FindDWContainer(c).dwTabs1.GetDataWindows()[window];
            Control edited = MappedTo(dw, table, field);

            edited.Text = value;
            dw.ctr_LostFocus(edited, EventArgs.Empty);
            c.DataWindowSaveData();
            try
            {
                foreach (DataSet ds in sets)
                    if (ds.HasChanges())
                        RISDataStore.getInstance().updateLookupTable(ds.GetChanges());
                c.DataWindowLoadData(StoredSets());
                Assert.Equal(value, MappedTo(CachableDWContainer.FindDWContainer(c).dwTabs1.GetDataWindows()[window], table, field).Text);
            }
            finally
            {
                ServiceWse.ResetStore();
            }
        }

        /// <summary>
        /// Every site slot of the concrete windows asks for a name CoreDWFactory lists as an extension;
        /// the NonRLTranslated copies ask for their own (the core name in the slot carries the suffix).
        /// Without a site window a slot folds away.
        /// </summary>
        [Fact]
        public void TheSiteSlotsOfEachConcreteWindowAskForTheExtensionsTheFactoryLists()
        {
            CachableDWContainer c = CachableDWContainer.GetNewInstance("Tests.dll", typeof(AllConcreteWindows).FullName);
            mForm.Controls.Add(c);
            c.DataWindowLoadData(StoredSets());
            var slots = CachableDWContainer.FindDWContainer(c).dwTabs1.GetDataWindows()
                .SelectMany(w => Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.GetControls(w).OfType<DataWindowChild>()).ToList();

            Assert.Equal(10, slots.Count);
            Assert.Subset(new System.Collections.Generic.HashSet<string>(Velneto.RISr2.DataWindow.DataWindowBase.Core.CoreDWFactory.GetExtensionDWs()),
                new System.Collections.Generic.HashSet<string>(slots.Select(s => s.ChildDW)));
            Assert.Contains(slots, s => s.ChildDW == "Site_CoreLT_PersonResourceNonRLTranslatedUnderContactInfo");
            Assert.All(slots, s => Assert.False(s.Visible));
        }

        /// <summary>The form designer's context for a property of a control placed on a window.</summary>
        private sealed class DesignContext : System.ComponentModel.ITypeDescriptorContext
        {
            public DesignContext(object instance) { Instance = instance; }
            public object Instance { get; }
            public System.ComponentModel.IContainer Container { get; } = new System.ComponentModel.Container();
            public System.ComponentModel.PropertyDescriptor PropertyDescriptor => null;
            public object GetService(Type serviceType) => null;
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
        }

        /// <summary>In the designer of a site window, a grid button may link to the grids of the core window the site extends, NonRLTranslated copies included.</summary>
        [Theory]
        [InlineData("Site_CoreUserRolesUnderGrid", "dgRESOURCE_ID")]
        [InlineData("Site_CoreLT_PersonResourceNonRLTranslatedAboveRolesGrid", "dgRESOURCE_ID,dgADDRESS")]
        public void AGridButtonOnASiteWindowLinksToTheGridsOfTheCoreWindowItExtends(string site, string grids)
        {
            using (DataWindow dw = new DataWindow { Name = site })
            {
                AddButton add = new AddButton();
                dw.Controls.Add(add);
                string[] values = new DataGridConverter().GetStandardValues(new DesignContext(add)).Cast<string>().ToArray();
                Assert.Equal(new[] { "" }.Concat(grids.Split(',')), values);
            }
        }

        [Fact]
        public void EachConcreteWindowOpensFromDataWindowDllInAContainerWithItsData()
        {
            ApplicationUser user = RISDataStore.getInstance().getUserDetailByUserID("admin", true);
            user.APPLICATION_USER[0].VUE_MOTION_USERNAME = "asmith";
            PersonResource people = (PersonResource)RISDataStore.getInstance().getLookupTable(new PersonResource().DataSetName).Copy();
            // the stored report as the example host loads it
            ReportDetail report = RISDataStore.getInstance().getRequestedProcedureDetails(500m).reportDetail;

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
            Assert.Equal(windows.Count, dwc.dwTabs1.tabControl1.TabPages.Count);
            Assert.Contains("1 page(s)", windows[7].Controls.OfType<Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ReportViewer.ReportViewerCtr>().Single().Controls[0].Text);
        }
    }
}
