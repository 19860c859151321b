/*
 * Builds the viewer strategy by name through StrategyFactory, with text boxes pointing at a local
 * stub server and the browser control, then calls OnLoad. The test logs in first and grants the
 * right named by the panel's AccessibleName. Per the assertions, OnLoad obtains one token from the
 * get-token URL for the PARAMS text plus the user name, then sets the embedded browser's address
 * to the send-token URL followed by that token.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Stubs.VueMotion;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers;
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy;
using Velneto.RISr2.r2Common.Login;
using Velneto.RISr2.r2Common.Utils;
using Xunit;

namespace Tests.Providers
{
    public class VueMotionStrategyTests
    {
        [Fact]
        public void OnLoadGetsATokenFromTheViewerServerAndOpensItsPage()
        {
            using (var server = new VueMotionServer())
            using (var form = new Form())
            {
                var user = UserContext.getInstance();
                Assert.True(user.Login("admin", "secret"));   // no VueMotion account of its own: the RIS user signs in
                // The right granted here has the same name as the AccessibleName of the panel that
                // holds the browser.
                AuthorizationManager.SetRights(user.userPersonKey, new Dictionary<string, AuthLevelEnum> { { "UI.VueMotion", AuthLevelEnum.Get } });
                var panel = new Panel { AccessibleName = "UI.VueMotion" };
                var browser = new ChromiumWebBrowserControl();
                panel.Controls.Add(browser);
                form.Controls.Add(panel);
                var parameters = new Dictionary<string, Control>
                {
                    { "SERVER_GET_TOKEN_URL", new TextBox { Text = server.GetTokenUrl } },
                    { "SERVER_SEND_TOKEN_URL", new TextBox { Text = server.SendTokenUrl } },
                    { "SERVER_SECURED_URL", new TextBox() },
                    { "PARAMS", new TextBox { Text = "accession='A-17'" } },
                    { "WEB_BROWSER", browser },
                    { "IS_SECURED", new TextBox { Text = "N" } },
                };

                var strategy = (IStrategyOnLoadAndClearable)StrategyFactory.getStrategy("VueMotionStrategy", parameters);
                strategy.OnLoad();

                var session = server.Sessions.Single();
                // The stub keeps one session per issued token. The quotes around the accession are
                // gone and user_name carries the login ID.
                Assert.Equal("accession=A-17&user_name=admin", session.Value);
                // The browser control holds a single ChromiumWebBrowser child, whose Address is
                // the send-token URL with the session key appended.
                Assert.Equal(server.SendTokenUrl + session.Key, browser.Controls.OfType<CefSharp.WinForms.ChromiumWebBrowser>().Single().Address);
            }
        }
    }
}
