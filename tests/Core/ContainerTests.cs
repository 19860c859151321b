/*
 * Exercises CachableDWContainer and its DataWindows: containers and single windows are built by
 * DLL name and type name, loaded with the admin user's datasets from RISDataStore, and checked for
 * tab switching, navigation, cache reuse, validation, right-to-left mirroring, site versions and
 * focus. UserTabs declares a two-tab container through its DWCTabs string, and its empty
 * subclasses exist only to give DWC_CACHE rows distinct type names. The DataWindow.dw and
 * DataWindow.v1.dw namespaces at the end supply a core window with a placeholder and the site
 * windows that fill it, reached through SiteVersionOf. Global state that a test changes (the
 * store, the right-to-left preference, the test version statics) is reset in finally blocks so
 * later tests start clean.
 */
namespace Tests.Core
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using Velneto.RISr2.Datastore;
    using Velneto.RISr2.Datastore.WebReference;
    using Velneto.RISr2.DataWindow.DataWindowBase;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.MirroredControls;
    using Velneto.RISr2.r2Common.Utils;
    using Velneto.RISr2.r2Lib.util;
    using Xunit;

    /// <summary>A container as DataWindow.dll holds them: a user's details on two tabs.</summary>
    public class UserTabs : DWContainer
    {
        public UserTabs()
        {
            Name = "UserTabs";
            // Tabs are separated by \n and the parts of each tab by \r: caption, window type name,
            // then a third part (N here). The order fixes tab indexes, so "User Info" is tab 0 and
            // "Roles" tab 1.
            dwTabs1.DWCTabs = "User Info\rDataWindow.dw.CoreUserInfo\rN\nRoles\rDataWindow.dw.CoreUserRoles\rN\n";
        }
    }

    /// <summary>The same container under a name the DWC_CACHE lookup gives the None policy.</summary>
    public class UncachedUserTabs : UserTabs
    {
    }

    /// <summary>The same container under a name the DWC_CACHE lookup gives the LRU policy with one copy.</summary>
    public class LruUserTabs : UserTabs
    {
    }

    public class ContainerTests : FormTest
    {
        /// <summary>
        /// The name this assembly is registered under, and the one GetInstance and GetNewInstance
        /// take to find UserTabs and its subclasses.
        /// </summary>
        private const string Dll = "Tests.dll";
        public ContainerTests()
        {
            // xUnit builds a new class instance for each test, so both assemblies are registered
            // again before every test. The by-name lookups need these registrations.
            CachableDWContainer.RegisterDLL(typeof(global::DataWindow.dw.CoreUserInfo).Assembly, "DataWindow.dll");
            CachableDWContainer.RegisterDLL(typeof(UserTabs).Assembly, Dll);
        }

        /// <summary>
        /// The list's order matters: tests cast sets[0] to the user-detail DataSet holding PERSON.
        /// The lookup table is copied so a test's edits change the copy, not the store's own
        /// dataset.
        /// </summary>
        private static ArrayList AdminSets()
        {
            return new ArrayList
            {
                RISDataStore.getInstance().getUserDetailByUserID("admin", true),
                RISDataStore.getInstance().getLookupTable(new PersonResource().DataSetName).Copy()
            };
        }

        /// <summary>
        /// Returns the first TextBox among the window's cached non-label controls whose mapped
        /// table and field both match, or null if none does. Callers read .Text at once, so a
        /// missing mapping surfaces as a NullReferenceException.
        /// </summary>
        private static Control MappedTo(DataWindow dw, string table, string field)
        {
            foreach (Control c in dw.mControlsCachedExcludingLables)
                if (dw.fieldInfoProvider.GetDataTable(c) == table && dw.fieldInfoProvider.GetField(c) == field && c is TextBox)
                    return c;
            return null;
        }

        [Fact]
        public void TheHostShowsTheUserInTheWindowsOfDataWindowDll()
        {
            CachableDWContainer c = CachableDWContainer.GetInstance(Dll, typeof(UserTabs).FullName);
            mForm.Controls.Add(c);
            ArrayList sets = AdminSets();
            c.DataWindowLoadData(sets);

            // The cachable wrapper holds the DWContainer whose tabs own the DataWindows.
            DWContainer dwc = CachableDWContainer.FindDWContainer(c);
            Assert.Equal(new[] { "CoreUserInfo", "CoreUserRoles" }, dwc.dwTabs1.GetDataWindows().Select(w => w.GetType().Name).ToArray());
            DataWindow info = dwc.dwTabs1.GetDataWindows()[0];
            Control firstName = MappedTo(info, "PERSON", "FIRST_NAME");
            Assert.Equal("Alice", firstName.Text);

            firstName.Text = "Alicia";
            // The edit reaches the data row only through the lost-focus handler, so it is called
            // directly instead of moving focus.
            info.ctr_LostFocus(firstName, EventArgs.Empty);
            c.DataWindowSaveData();
            // The change is still pending after SaveData, because nothing has accepted the
            // dataset's changes.
            Assert.True(c.HasChanges());
            DataTable persons = ((DataSet)sets[0]).Tables["PERSON"];
            Assert.Equal("Alicia", persons.Select("PERSON_KEY = 100")[0]["FIRST_NAME"]);

            // saved to the data store and read back, the window shows the new name
            RISDataStore.getInstance().updateLookupTable(((DataSet)sets[0]).GetChanges());
            try
            {
                // Reloading from fresh store data shows whether the name was persisted, not just
                // kept in the old dataset.
                c.DataWindowLoadData(AdminSets());
                Assert.Equal("Alicia", MappedTo(dwc.dwTabs1.GetDataWindows()[0], "PERSON", "FIRST_NAME").Text);
            }
            finally
            {
                // Restores the service's store so the renamed admin does not leak into other
                // tests.
                ServiceWse.ResetStore();
            }
        }

        [Fact]
        public void TheBirthDateIsShownAsAnAgeInTheUnitItsCutoffsPick()
        {
            CachableDWContainer c = CachableDWContainer.GetInstance(Dll, typeof(UserTabs).FullName);
            mForm.Controls.Add(c);
            ArrayList sets = AdminSets();
            ((DataSet)sets[0]).Tables["PERSON"].Select("PERSON_KEY = 100")[0]["BIRTH_DATE"] = DateTime.Now.AddYears(-40).AddDays(-30);
            // The birth date is 40 years and 30 days back, so the age text is expected to start
            // with 40, a count in years. The extra 30 days keep the date clear of the birthday
            // itself.
            c.DataWindowLoadData(sets);

            DataWindow info = CachableDWContainer.FindDWContainer(c).dwTabs1.GetDataWindows()[0];
            Control age = info.mControlsCachedExcludingLables.Cast<Control>().First(x => x.Name == "rtxtBirthDate1");
            Assert.StartsWith("40", age.Text);
        }

        [Fact]
        public void ChangeTabSelectsThePageByIndexOrText()
        {
            CachableDWContainer c = CachableDWContainer.GetNewInstance(Dll, typeof(UserTabs).FullName);
            mForm.Controls.Add(c);
            mForm.Show();
            c.DataWindowLoadData(AdminSets());
            Assert.Equal(2, CachableDWContainer.FindDWContainer(c).dwTabs1.GetDataWindows().Count);
            // Selection works by index and by the caption the DWCTabs string gives the first tab.
            c.ChangeTab(1);
            Assert.Equal(1, c.GetCurrentTabIndex());
            c.ChangeTab("User Info");
            Assert.Equal(0, c.GetCurrentTabIndex());
        }

        [Fact]
        public void ANavigationButtonSelectsThePageOfTheWindowItNames()
        {
            CachableDWContainer c = CachableDWContainer.GetNewInstance(Dll, typeof(UserTabs).FullName);
            mForm.Controls.Add(c);
            mForm.Show();
            c.DataWindowLoadData(AdminSets());
            int changes = 0;
            c.TabChanged += (s, e) => changes++;
            DataWindow info = CachableDWContainer.FindDWContainer(c).dwTabs1.GetDataWindows()[0];
            Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.DWNavigationButton toRoles =
                new Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons.DWNavigationButton { DataWindowNameToNavigate = "CoreUserRoles" };
            info.Controls.Add(toRoles);
            toRoles.PerformClick();
            Assert.Equal(1, c.GetCurrentTabIndex());
            // Navigating must raise TabChanged at least once.
            Assert.True(changes > 0);
        }

        [Fact]
        public void CachedContainersAreReusedOnlyWhileNotShownAndWithinTheirPolicysCopies()
        {
            CachableDWContainer first = CachableDWContainer.GetInstance(Dll, typeof(UserTabs).FullName);
            // While the container is not shown, asking again returns the same cached object.
            Assert.Same(first, CachableDWContainer.GetInstance(Dll, typeof(UserTabs).FullName));
            mForm.Controls.Add(first);
            // Once it is on the form, GetInstance hands out a different one.
            Assert.NotSame(first, CachableDWContainer.GetInstance(Dll, typeof(UserTabs).FullName));

            // The two rows give the empty subclasses the cache policies their summaries name: None
            // for UncachedUserTabs, LRU with one copy for LruUserTabs. They are keyed by type full
            // name and marked active.
            DWCCache cache = (DWCCache)RISDataStore.getInstance().getLookupTable("DWCCache");
            DataRow none = cache.Tables["DWC_CACHE"].NewRow();
            none["DWC_CACHE_KEY"] = 99m;
            none["DWC_NAME"] = typeof(UncachedUserTabs).FullName;
            none["CACHE_METHOD"] = 4m;
            none["ACTIVE"] = "Y";
            cache.Tables["DWC_CACHE"].Rows.Add(none);
            DataRow lru = cache.Tables["DWC_CACHE"].NewRow();
            lru["DWC_CACHE_KEY"] = 98m;
            lru["DWC_NAME"] = typeof(LruUserTabs).FullName;
            lru["CACHE_METHOD"] = 3m;
            lru["MAX_CACHED_COPIES"] = 1m;
            lru["ACTIVE"] = "Y";
            cache.Tables["DWC_CACHE"].Rows.Add(lru);
            CachableDWContainer recent = CachableDWContainer.GetInstance(Dll, typeof(LruUserTabs).FullName);
            Assert.Same(recent, CachableDWContainer.GetInstance(Dll, typeof(LruUserTabs).FullName));
            mForm.Controls.Add(recent);
            // With the only allowed copy shown, the next instance is outside the cache.
            Assert.False(CachableDWContainer.IsCached(CachableDWContainer.GetInstance(Dll, typeof(LruUserTabs).FullName)));

            CachableDWContainer uncached = CachableDWContainer.GetInstance(Dll, typeof(UncachedUserTabs).FullName);
            // Under the None policy every call gives a new object, and none of them is cached.
            Assert.NotSame(uncached, CachableDWContainer.GetInstance(Dll, typeof(UncachedUserTabs).FullName));
            Assert.False(CachableDWContainer.IsCached(uncached));
        }

        [Fact]
        public void ValidationPassesTheStoredUserAndFailsAndMarksTheTabWhileARequiredFieldIsEmpty()
        {
            CachableDWContainer c = CachableDWContainer.GetNewInstance(Dll, typeof(UserTabs).FullName);
            mForm.Controls.Add(c);
            c.DataWindowLoadData(AdminSets());
            mForm.Show();
            DWContainer dwc = CachableDWContainer.FindDWContainer(c);
            DataWindow info = dwc.dwTabs1.GetDataWindows()[0];
            // The stored user passes validation. Clearing the first name and pushing it through
            // the lost-focus handler makes the same check fail.
            Assert.True(c.DataWindowValidateData());
            Control firstName = MappedTo(info, "PERSON", "FIRST_NAME");
            firstName.Text = "";
            info.ctr_LostFocus(firstName, EventArgs.Empty);
            Assert.False(c.DataWindowValidateData());
            // The message may sit on either the required provider or the error provider, so both
            // are joined and only a non-empty result is required.
            Assert.NotEqual("", info.requiredProvider.GetError(firstName) + info.errProvider.GetError(firstName));
            // Image index 0 on the first page is the mark for the tab with the failing field.
            Assert.Equal(0, dwc.dwTabs1.tabControl1.TabPages[0].ImageIndex);
        }

        [Fact]
        public void ForARightToLeftUserTheTabsAndTheWindowsInThemAreMirrored()
        {
            // Built before the preference changes, this window gives the left-to-right layout to
            // compare against.
            DataWindow plain = CachableDWContainer.CreateSingleDWInstance("DataWindow.dll", "DataWindow.dw.CoreUserInfo");
            mForm.Controls.Add(plain);
            plain.ControlEnhancement();
            // The preference is global, so the finally block puts it back to null even if an
            // assertion fails.
            UserPreferenceContainer.getInstance().SetValue("RightToLeft", "Y");
            try
            {
                CachableDWContainer c = CachableDWContainer.GetNewInstance(Dll, typeof(UserTabs).FullName);
                mForm.Controls.Add(c);
                c.DataWindowLoadData(AdminSets());
                DWContainer dwc = CachableDWContainer.FindDWContainer(c);
                MirroredTabPage page = Assert.IsType<MirroredTabPage>(dwc.dwTabs1.tabControl1.TabPages[0]);
                Assert.True(page.Mirrored);
                Assert.Equal(RightToLeft.Yes, page.RightToLeft);
                DataWindow info = dwc.dwTabs1.GetDataWindows()[0];
                Assert.Equal(RightToLeft.Yes, info.RightToLeft);
                // a field sits as far from its group's right edge as it sat from the left one
                Control before = plain.mControlsCached.Cast<Control>().Single(x => x.Name == "txtFirstName1");
                Control after = info.mControlsCached.Cast<Control>().Single(x => x.Name == "txtFirstName1");
                // Mirroring keeps the distance to the edge. For example, a field at Left 10 in a
                // 300-wide group must end with Right at 290.
                Assert.Equal(before.Left, after.Parent.ClientSize.Width - after.Right);
            }
            finally
            {
                UserPreferenceContainer.getInstance().SetValue("RightToLeft", null);
            }
        }

        /// <summary>Creates a core window while a site's DataWindow version (this assembly, version 1) is tested in the RIS.</summary>
        private static DataWindow SiteVersionOf(string dwName)
        {
            // The statics are reset in finally even if creation throws, so later tests build plain
            // core windows.
            TestingDWVersion.TestVer = 1;
            TestingDWVersion.curTestAsm = typeof(UserTabs).Assembly;
            try
            {
                return CachableDWContainer.CreateSingleDWInstance("DataWindow.dll", dwName);
            }
            finally
            {
                TestingDWVersion.TestVer = 0;
                TestingDWVersion.curTestAsm = null;
            }
        }

        [Fact]
        public void ASitesTopWindowIsDockedAboveTheCoreWindowItExtends()
        {
            DataWindow dw = SiteVersionOf("DataWindow.dw.CoreSiteUser");
            mForm.Controls.Add(dw);
            mForm.Show();
            dw.LoadData(AdminSets());

            // The site window is loaded as a child docked at the top of the core window. Its text
            // box shows the admin's USERID.
            DataWindowChild top = dw.mControlsCached.OfType<DataWindowChild>().Single(c => c.ChildDW == "Site_CoreSiteUserTop");
            Assert.Equal(DockStyle.Top, top.Dock);
            Assert.Equal("admin", top.Controls["txtSiteUserId"].Text);
            // the core window's own controls still load, from the panel under the site's window
            Assert.Equal("Alice", dw.mControlsCached.OfType<TextBox>().Single(c => c.Name == "txtFirstName").Text);
        }

        [Fact]
        public void APlaceholderTakesTheControlsOfItsSiteWindowWithTheirMappings()
        {
            DataWindow dw = SiteVersionOf("DataWindow.dw.CoreSiteUser");
            mForm.Controls.Add(dw);
            mForm.Show();
            ArrayList sets = AdminSets();
            ((DataSet)sets[0]).Tables["PERSON"].Select("PERSON_KEY = 100")[0]["LAST_NAME"] = "Smith";
            dw.LoadData(sets);

            DataWindowChild placeholder = dw.mControlsCached.OfType<DataWindowChild>().Single(c => c.Name == "pnlUnderKey");
            // The placeholder starts 5 high and must take the height of Site_CoreSiteUserUnderKey,
            // 60.
            Assert.Equal(60, placeholder.Height);
            TextBox lastName = (TextBox)placeholder.Controls["txtSiteLastName"];
            Assert.Equal("Smith", lastName.Text);
            lastName.Text = "Jones";
            // The site's text box keeps its mapping: the edit is written back to person 100's
            // LAST_NAME.
            dw.ctr_LostFocus(lastName, EventArgs.Empty);
            Assert.Equal("Jones", ((DataSet)sets[0]).Tables["PERSON"].Select("PERSON_KEY = 100")[0]["LAST_NAME"]);
        }

        [Fact]
        public void OnLoadTheFocusGoesToTheFirstEmptyRequiredField()
        {
            CachableDWContainer c = CachableDWContainer.GetNewInstance(Dll, typeof(UserTabs).FullName);
            mForm.Controls.Add(c);
            // The form is shown before loading, since WinForms controls can take focus only once
            // they are visible.
            mForm.Show();
            ArrayList sets = AdminSets();
            ((DataSet)sets[0]).Tables["PERSON"].Select("PERSON_KEY = 100")[0]["LAST_NAME"] = DBNull.Value;
            c.DataWindowLoadData(sets);
            // With LAST_NAME cleared, loading must move focus to that field.
            Assert.True(MappedTo(CachableDWContainer.FindDWContainer(c).dwTabs1.GetDataWindows()[0], "PERSON", "LAST_NAME").Focused);
        }

        [Fact]
        public void TheNextMandatoryFieldShortcutFocusesTheEmptyRequiredField()
        {
            CachableDWContainer c = CachableDWContainer.GetNewInstance(Dll, typeof(UserTabs).FullName);
            mForm.Controls.Add(c);
            c.DataWindowLoadData(AdminSets());
            mForm.Show();
            DWContainer dwc = CachableDWContainer.FindDWContainer(c);
            DataWindow info = dwc.dwTabs1.GetDataWindows()[0];
            Control firstName = MappedTo(info, "PERSON", "FIRST_NAME");
            firstName.Text = "";
            info.ctr_LostFocus(firstName, EventArgs.Empty);
            // Validation fails here and flags the cleared first name as the empty required field.
            c.DataWindowValidateData();

            // the host's shortcut handling: the key the tabs ask for invokes their action
            Assert.Equal("F8", dwc.dwTabs1.getShortCutKey());
            // Focus is put elsewhere first so that the shortcut's move back to the first name can
            // be observed.
            MappedTo(info, "PERSON", "LAST_NAME").Focus();
            Assert.False(firstName.Focused);
            dwc.dwTabs1.invokeDoAction();
            Assert.True(firstName.Focused);
        }

        [Fact]
        public void AnIdleCachedWindowIsClearedBeforeItIsHandedOutAgain()
        {
            DataWindow roles = CachableDWContainer.GetSingleDWInstance("DataWindow.dll", "DataWindow.dw.CoreUserRoles");
            mForm.Controls.Add(roles);
            roles.LoadData(AdminSets());
            // Loaded data makes the window not clear.
            Assert.False(roles.IsClear());
            mForm.Controls.Remove(roles);
            // After removal from the form, the same window is handed out again, but only after
            // being cleared.
            Assert.Same(roles, CachableDWContainer.GetSingleDWInstance("DataWindow.dll", "DataWindow.dw.CoreUserRoles"));
            Assert.True(roles.IsClear());
        }
    }
}

namespace DataWindow.dw
{
    using System.Drawing;
    using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;

    /// <summary>A core window of a site's DataWindow version under test, with a placeholder for a site window.</summary>
    public class CoreSiteUser : Tests.Core.UserWindow
    {
        /// <summary>
        /// ChildDW names the site window whose controls the placeholder takes. It sits at y 300,
        /// 800 wide and only 5 high until that window fills it.
        /// </summary>
        public DataWindowChild pnlUnderKey = new DataWindowChild { Name = "pnlUnderKey", ChildDW = "Site_CoreSiteUserUnderKey", Location = new Point(0, 300), Size = new Size(800, 5) };

        public CoreSiteUser()
        {
            Name = "CoreSiteUser";
            Controls.Add(pnlUnderKey);
        }
    }
}

namespace DataWindow.v1.dw
{
    using System.Windows.Forms;

    /// <summary>The site's window shown above CoreSiteUser.</summary>
    public class Site_CoreSiteUserTop : Velneto.RISr2.DataWindow.DataWindowBase.DataWindow
    {
        public Site_CoreSiteUserTop()
        {
            Name = "Site_CoreSiteUserTop";
            Size = new System.Drawing.Size(800, 40);
            TextBox userId = new TextBox { Name = "txtSiteUserId" };
            Controls.Add(userId);
            // The text box maps to USERID of APPLICATION_USER in the ApplicationUser set, which
            // the top-window test expects to read "admin".
            fieldInfoProvider.SetDataSet(userId, "ApplicationUser");
            fieldInfoProvider.SetDataTable(userId, "APPLICATION_USER");
            fieldInfoProvider.SetField(userId, "USERID");
        }
    }

    /// <summary>The site's window put into CoreSiteUser's placeholder.</summary>
    public class Site_CoreSiteUserUnderKey : Velneto.RISr2.DataWindow.DataWindowBase.DataWindow
    {
        public Site_CoreSiteUserUnderKey()
        {
            Name = "Site_CoreSiteUserUnderKey";
            Size = new System.Drawing.Size(800, 60);
            TextBox lastName = new TextBox { Name = "txtSiteLastName" };
            Controls.Add(lastName);
            fieldInfoProvider.SetDataSet(lastName, "ApplicationUser");
            fieldInfoProvider.SetDataTable(lastName, "PERSON");
            fieldInfoProvider.SetField(lastName, "LAST_NAME");
            // The PERSON row is picked through PERSON_KEY with the filter value {c:txtKey}. The
            // placeholder test expects person 100's last name here.
            fieldInfoProvider.SetFilterField(lastName, "PERSON_KEY");
            fieldInfoProvider.SetFilterValue(lastName, "{c:txtKey}");
        }
    }
}
