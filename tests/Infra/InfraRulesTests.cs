/*
 * Tests of shared client infrastructure: caption translation and mirroring, right lookups, the
 * required-column mark, stored worklist views, the organisation and ACR lookup helpers, and the
 * protocol-row helpers. The tests use process-wide singletons, so the whole assembly runs them one
 * at a time. TranslationTests points the TranslationFile setting at a temporary file and empties
 * the static translation cache through reflection, so the next translation reads that file.
 * Dispose points the setting back at the shipped file and deletes the temporary file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Velneto.RISr2.Configuration;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Common.ControlIntercept;
using Velneto.RISr2.r2Common.Controls;
using Velneto.RISr2.r2Common.Login;
using Velneto.RISr2.r2Common.Utils;
using Xunit;

// The tests share process-wide singletons (the user's session and preferences, the data store), so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Infra
{
    [Collection("UI state")]
    public class TranslationTests : IDisposable
    {
        private readonly string mFile = Path.GetTempFileName();
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the shipped file name
        /// before the constructor replaces it. Dispose uses it to put the setting back.
        /// </summary>
        private readonly string mShipped = Settings.Values["TranslationFile"];

        public TranslationTests()
        {
            // Three entries: "Cancel" with no context, "{0}" in the context DayPostfix, and "{0}"
            // with no context. Together they show which entry wins.
            File.WriteAllText(mFile, "<translations><text original='Cancel'>Abbrechen</text><text original='{0}' context='DayPostfix'>{0}-Tag</text><text original='{0}'>[{0}]</text></translations>");
            UseTranslationFile(mFile);
        }

        public void Dispose()
        {
            UseTranslationFile(mShipped);
            File.Delete(mFile);
            // One test turns on right-to-left mirroring. Clearing the preference here keeps it
            // from reaching other tests.
            UserPreferenceContainer.getInstance().SetValue("RightToLeft", null);
        }

        /// <summary>Names the file in the TranslationFile setting; the translations are read from it on their next use.</summary>
        private static void UseTranslationFile(string file)
        {
            Settings.Values["TranslationFile"] = file;
            // Setting the static cache to null makes the next translation load the file named
            // above instead of keeping the earlier translations.
            typeof(GUIIntercept).GetField("mTranslations", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        }

        [Fact]
        public void TextIsTranslatedInItsContextElsePlainlyElseKept()
        {
            Assert.Equal("Abbrechen", GUIIntercept.ApplyTranslation("Cancel"));
            // The entry with the matching context wins over the plain "{0}" entry, which would
            // give "[{0}]".
            Assert.Equal("{0}-Tag", GUIIntercept.ApplyTranslation("{0}", "DayPostfix"));
            // When no entry has the given context, the plain entry is used.
            Assert.Equal("Abbrechen", GUIIntercept.ApplyTranslation("Cancel", "DayPostfix"));
            Assert.Equal("Untranslated", GUIIntercept.ApplyTranslation("Untranslated"));
        }

        [Fact]
        public void ShownControlsGetTranslatedCaptionsAndMirrorUnlessMarked()
        {
            UserPreferenceContainer.getInstance().SetValue("RightToLeft", "Y");
            var button = new Button { Text = "Cancel" };
            var input = new TextBox { Text = "Cancel" };
            var marked = new Label { Text = "Cancel", AccessibleName = "JustTranslate" };
            GUIIntercept.BeforeGUIObjectDisplayed(button);
            GUIIntercept.BeforeGUIObjectDisplayed(input);
            GUIIntercept.BeforeGUIObjectDisplayed(marked);
            Assert.Equal("Abbrechen", button.Text);
            Assert.Equal(RightToLeft.Yes, button.RightToLeft);
            // The TextBox keeps its text, while the button and the label are translated.
            Assert.Equal("Cancel", input.Text);
            Assert.Equal("Abbrechen", marked.Text);
            // The label marked "JustTranslate" is translated but not mirrored, unlike the button.
            Assert.NotEqual(RightToLeft.Yes, marked.RightToLeft);
        }

        [Fact]
        public void EnhancementTranslatesTheControlsMarkedForTranslationOnly()
        {
            using (var dw = new Velneto.RISr2.DataWindow.DataWindowBase.DataWindow())
            {
                var marked = new Label { Text = "Cancel", AccessibleName = "keep" };
                var unmarked = new Label { Text = "Cancel" };
                dw.Controls.Add(marked);
                dw.Controls.Add(unmarked);
                // What decides translation here is the provider's AutoTranslate flag, not the
                // AccessibleName. The marked label's AccessibleName stays "keep" afterwards.
                dw.fieldInfoProvider.SetAutoTranslate(marked, true);
                dw.fieldInfoProvider.SetAutoTranslate(unmarked, false);
                Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.RuntimeConfigurableControlEnhancement.DoEnhancement(marked, dw);
                Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.RuntimeConfigurableControlEnhancement.DoEnhancement(unmarked, dw);
                Assert.Equal("Abbrechen", marked.Text);
                Assert.Equal("keep", marked.AccessibleName);
                Assert.Equal("Cancel", unmarked.Text);
            }
        }
    }

    public class AuthorizationTests
    {
        [Fact]
        public void RightIsAnsweredFromTheNearestHeldPathElseDenied()
        {
            AuthorizationManager.SetRights(4711m, new Dictionary<string, AuthLevelEnum>
            {
                { "UI.Scheduling", AuthLevelEnum.Full },
                { "UI.Scheduling.AllowOverbooking", AuthLevelEnum.DenyAccess },
                { "Studio.Menu.Data.Lookups.MODALITY", AuthLevelEnum.READ },
            });
            // "AllowModifyDuration" is not listed. Its nearest held parent, "UI.Scheduling", is
            // Full, yet the answer is Granted, not Full.
            Assert.Equal(AuthLevelEnum.Granted, AuthorizationManager.GetAuthLevel("UI.Scheduling.AllowModifyDuration", 4711m));
            // An exact entry wins over its parent's level.
            Assert.Equal(AuthLevelEnum.DenyAccess, AuthorizationManager.GetAuthLevel("UI.Scheduling.AllowOverbooking", 4711m));
            // With no held path above it, the right is denied.
            Assert.Equal(AuthLevelEnum.DenyAccess, AuthorizationManager.GetAuthLevel("UI.Misc.ACR(View\\User\\System)", 4711m));
            // User 1 has no rights set, so even a path held by 4711 is denied.
            Assert.Equal(AuthLevelEnum.DenyAccess, AuthorizationManager.GetAuthLevel("UI.Scheduling", 1m));

            decimal user = UserContext.getInstance().userPersonKey;
            // ApplySecurity reads the signed-in user's rights, so the user key is switched to 4711
            // and put back in finally.
            UserContext.getInstance().userPersonKey = 4711m;
            try
            {
                var read = new Button { AccessibleName = "Studio.Menu.Data.Lookups.MODALITY" };
                var denied = new Button { AccessibleName = "UI.Scheduling.AllowOverbooking" };
                AuthorizationManager.ApplySecurity(read);
                AuthorizationManager.ApplySecurity(denied);
                // A READ right leaves the control visible but disabled, while DenyAccess hides it.
                Assert.False(read.Enabled);
                Assert.False(denied.Visible);
            }
            finally { UserContext.getInstance().userPersonKey = user; }
        }

        [Fact]
        public void LoginGivesTheUserTheRightsOfTheUsersGroup()
        {
            Assert.True(UserContext.getInstance().Login("admin", ""));
            // Admin gets these levels from the seeded group rights. For example, MODALITY is WRITE
            // here, where the previous test set READ for its own user.
            Assert.Equal(AuthLevelEnum.Full, AuthorizationManager.GetAuthLevelCurrentUser("UI.Scheduling.AllowOverbooking"));
            Assert.Equal(AuthLevelEnum.WRITE, AuthorizationManager.GetAuthLevelCurrentUser("Studio.Menu.Data.Lookups.MODALITY"));
            Assert.Equal(AuthLevelEnum.DenyAccess, AuthorizationManager.GetAuthLevelCurrentUser("Other.Right"));
            // Signing in as an unknown user returns false.
            Assert.False(UserContext.getInstance().Login("nobody", ""));
        }
    }

    public class StaticsTests
    {
        [Fact]
        public void ColumnRelaxedForBindingStillCountsAsRequired()
        {
            var required = new DataColumn("A") { AllowDBNull = false };
            var optional = new DataColumn("B");
            // The required column is relaxed so it can take nulls, but it stays marked as
            // required. IsDataColumnNullable reports that mark and not AllowDBNull.
            Statics.SetDataColumnNullable(required);
            Statics.SetDataColumnNullable(optional);
            Assert.True(required.AllowDBNull);
            Assert.False(Statics.IsDataColumnNullable(required));
            Assert.True(Statics.IsDataColumnNullable(optional));
        }
    }
}

namespace Tests.Infra
{
    using Velneto.RISr2.r2Common.Utils.DataSet;

    public class PreferencesTests
    {
        [Fact]
        public void ViewsKeepTheirDefaultsAndDataThroughTheStoredText()
        {
            var prefs = UserPreferenceContainer.getInstance("views-test-user");
            // Loading null starts this user's container with no stored views.
            prefs.Load(null);
            // Only Group A passes true, and it is the one getAlwaysShowGroupViews returns later.
            // The group "5" given as text is the 5m used by the lookups below.
            prefs.saveWorklistViewGroup(7m, "5", "WL", "Group A", true, new byte[] { 1, 2 });
            prefs.saveWorklistViewGroup(7m, "5", "WL", "Group B", false, new byte[] { 3 });
            prefs.saveWorklistView(42m, "WL", "Mine", new byte[] { 9 }, "5");
            string groupB = Assert.Single(prefs.getWorkListGroupViewByLayoutName(7m, "WL", "Group B", "5"));
            // The ids of group views start with "G".
            Assert.StartsWith("G", groupB);
            prefs.setWorkListGroupAsDefault(groupB);
            string mine = Assert.Single(prefs.getWorkListViewsBasedOnModSchedGroup(42m, "WL", "5"));
            prefs.setWorkListAsDefault(mine);

            // Every check below reads state that went through ToXml and back, so what is asserted
            // is the stored text.
            prefs.Load(prefs.ToXml());

            Assert.Equal(groupB, prefs.getDefaultGroupView(5m, "WL"));
            // Asking for Group A by name gives null, because Group B was the group made default.
            Assert.Null(prefs.getDefaultGroupView(5m, "WL", "Group A"));
            Assert.Equal(new[] { "Group A" }, Array.ConvertAll(prefs.getAlwaysShowGroupViews(5m, "WL"), prefs.getWorkListGroupViewName));
            Assert.Equal(mine, prefs.getDefaultWorklistView(42m, "WL", "5"));
            // The default view was saved for group "5", so it is not found when no group is given.
            Assert.Null(prefs.getDefaultWorklistView(42m, "WL", null));
            Assert.Equal(new byte[] { 9 }, prefs.getWorkListViewData(mine));
            // Renaming fails for user 43, because the view was saved for user 42.
            Assert.False(prefs.renameWorklistView(43m, "Not mine", mine));
        }
    }

    public class LookupHelpersTests
    {
        [Fact]
        public void OrganisationPathsAnswerFacilityProtocolingAndLocation()
        {
            Assert.Equal(1m, OrganizationStructureHelper.GetRootOrganization());
            // The hierarchy is listed from the given organisation up to the root: 2, then 1.
            Assert.Equal("2, 1", OrganizationStructureHelper.GetOrgHeirarchyFromSon(2m));
            Assert.Equal(2m, OrganizationStructureHelper.GetDefaultProtocolingOrgStructute(null, 2m, null, null));
            // For the root organisation 1 the answer is -1, while organisation 2 gives itself.
            Assert.Equal(-1m, OrganizationStructureHelper.GetDefaultProtocolingOrgStructute(null, 1m, null, null));
            Assert.Equal("Radiology", ModalityLocation.GetStringForOrg(2m));
            Assert.Equal(1m, ModalityLocation.GetParentFacilityKey(1m));
            var sons = new List<string>();
            OrganizationStructureHelper.GetSonsOrgStructures(1m, OrganizationStructureHelper.Orgs(), ref sons);
            Assert.Equal(new List<string> { "2" }, sons);
        }

        [Fact]
        public void AcrCodesBuildTreesByCodeDigits()
        {
            var anatomy = Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR.ACRLookupLoader.LoadACRFromLookup().RootLevel;
            // The seeded ACR anatomy codes give two root nodes, and "Brain" is the fourth child of
            // the first.
            Assert.Equal(new[] { "Skull and contents", "Skeletal system" }, anatomy.Select(n => n.NodeDescription).ToArray());
            Assert.Equal("Brain", anatomy[0].ACRChildrenNodes[3].NodeDescription);
            var pathology = Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ACR.ACRLookupLoader.GetPathologyByAnatomyPrefix(anatomy[0].Key).RootLevel;
            Assert.Equal(new[] { "Neoplasm", "Trauma" }, pathology.Select(n => n.NodeDescription).ToArray());
        }
    }
}

namespace Tests.Infra
{
    using Velneto.RISr2.Datastore.WebReference;

    public class ProtocolRowsTests
    {
        [Fact]
        public void ProtocolRowsFollowTheirStudyToItsSpsAndGoWithIt()
        {
            var protocols = new ProtocolDetail();
            var row = protocols.PROTOCOL.NewPROTOCOLRow();
            // This row matches the order 10, RP code 20 and SPS code 30 passed to the update
            // below. The other row has SPS code 31 and already belongs to SPS 6.
            row.ORDER_KEY = 10; row.RP_CODE_KEY = 20; row.SPS_CODE_KEY = 30; row.PROTOCOL_KEY = 99;
            protocols.PROTOCOL.AddPROTOCOLRow(row);
            var other = protocols.PROTOCOL.NewPROTOCOLRow();
            other.ORDER_KEY = 10; other.RP_CODE_KEY = 20; other.SPS_CODE_KEY = 31; other.SPS_ID = 6;
            protocols.PROTOCOL.AddPROTOCOLRow(other);

            // Only rows matching the order, RP code and SPS code get SPS_ID 5, so the other row
            // keeps 6.
            ProtocolHelper.UpdateSPSIDInProtocolDataRows(protocols, 5m, 10m, 20m, 30m, null, null);
            Assert.Equal(5m, row.SPS_ID);
            // No organisation has been set for SPS 5 yet, so none is found.
            Assert.Null(ProtocolHelper.GetOrgStructure(protocols, 5m));
            Assert.Equal(2m, ProtocolHelper.GetOrgStructure(protocols, 2m, null, null, 5m, null, null, null, null, null, null));

            var sps = new SPSDetail();
            var s = sps.SPS.NewSPSRow();
            s.SPS_ID = 5; s.SPS_CODE_KEY = 30; s.REQUESTED_PROCEDURE_ID = 1;
            sps.SPS.AddSPSRow(s);
            // Writing the protocol row for this SPS stores organisation 2 on it, and the next
            // lookup finds that value.
            ProtocolHelper.UpdateProtocolDataRow(protocols, sps, s, 2m, "test");
            Assert.Equal(2m, ProtocolHelper.GetOrgStructure(protocols, 5m));

            // Asks for the protocols of study 1 at organisation 1 and its child and parent
            // organisations. The seeded data offers protocol 1 only.
            var offered = ProtocolHelper.GetProtocolsByStudiesAndLocation(new List<decimal> { 1m }, ProtocolHelper.GetProtocolChildAndParentOrgStructures(1m), true);
            Assert.Equal(new[] { 1m }, offered.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["PROTOCOL_KEY"])).ToArray());

            // The row of SPS 6 has no SPS in the dataset, so it is deleted, and only the row of
            // SPS 5 remains.
            ProtocolHelper.DeleteDetachedProtocolDataRows(protocols, sps);
            Assert.Equal(new DataRow[] { row }, protocols.PROTOCOL.Select());
        }
    }
}
