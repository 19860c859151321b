/*
 * Shows a viewer page in a browser control on a form, driven by OnLoad rather than
 * PerformStrategy. UrlActivation hooks the form's FormClosed event, checks the user's
 * authorization level for the enclosing panel, and skips the work when the same parameters were
 * already shown. It then resolves credentials in GetUserDetails and builds the address in one of
 * two ways. In the secured mode it appends an encrypted token to a secured URL; otherwise it posts
 * to a token URL and appends the returned token to a second URL. Navigate hands the address to
 * whichever browser control type was supplied. Failures are logged and shown in a message box, and
 * ClearState, run on form close, blanks the page and resets the done flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;
using System.Windows.Forms;
using Velneto.RISr2.Lib.util;
using System.IO;
using Velneto.RISr2.Lib.LogWriter;
using Velneto.RISr2.r2Common;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Strategy
{
    [RequiredParameter("SERVER_GET_TOKEN_URL", typeof(Control))]
    [RequiredParameter("SERVER_SEND_TOKEN_URL", typeof(Control))]
    [RequiredParameter("SERVER_SECURED_URL", typeof(Control))]
    [RequiredParameter("PARAMS", typeof(TextBox))]
    [RequiredParameter("WEB_BROWSER", typeof(Control))]
    [RequiredParameter("IS_SECURED", typeof(TextBox))]
    class VueMotionStrategy : IStrategyOnLoadWithConditionalDWSupport, IStrategyOnLoadAndClearable
    {
        /// <summary>
        /// The URL controls are read through their Text when a request is built, not when
        /// parameters load.
        /// </summary>
        private Control m_txbServerGetTokenUrl;
        private Control m_txbServerSendTokenUrl;
        private Control m_txbServerSecuredUrl;
        private TextBox m_txbParams;
        private Control m_WebBrowser;
        private TextBox m_txbIsSecured;
        private string m_sURL = "";
        private string m_sVMusername = "";
        private string m_sVMPassword = "";
        /// <summary>
        /// The PARAMS text of the last load attempt, compared on each activation to detect a new
        /// request.
        /// </summary>
        private string m_sLastParam="";
        /// <summary>
        /// Set only after a load completes without throwing, and cleared by ClearState.
        /// </summary>
        private bool bStrategyAlreadyPerformed = false;

        public static readonly log4net.ILog Logger = LogManager.GetCachedLogger("DataWindowBase.Providers");

        /// <summary>
        /// Intentionally empty; loading happens through OnLoad.
        /// </summary>
        public void PerformStrategy(DataWindow dw, Control sender)
        {
        }

        public void LoadParameters(Dictionary<String, Control> parameters)
        {
            if (Logger.IsDebugEnabled) Logger.Debug("VueMotionStrategy.LoadParameters started");

            m_txbServerGetTokenUrl = parameters["SERVER_GET_TOKEN_URL"];
            m_txbServerSendTokenUrl = parameters["SERVER_SEND_TOKEN_URL"];
            m_txbServerSecuredUrl = parameters["SERVER_SECURED_URL"];
            // Both casts throw if the supplied control is not a TextBox.
            m_txbParams = (TextBox)parameters["PARAMS"];
            m_WebBrowser = parameters["WEB_BROWSER"];
            m_txbIsSecured = (TextBox)parameters["IS_SECURED"];

            if (Logger.IsDebugEnabled) Logger.Debug("VueMotionStrategy.LoadParameters finished");
            
        }

        /// <summary>
        /// Resetting on close makes the next activation navigate again even with unchanged
        /// parameters.
        /// </summary>
        private void Frm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ClearState();
        }
        public void OnLoad()
        {
            // The sender and event arguments are not used by UrlActivation, so null is passed.
            this.UrlActivation(null, null);
        }
        public void ClearState()
        {
            bStrategyAlreadyPerformed = false;
            // about:blank leaves the browser showing an empty page.
            Navigate("about:blank");
        }
        public void UrlActivation(Object sender, EventArgs e)
        {

            // The close handler is requested on every activation, and the owning form comes from
            // the browser control's parents.
            Form frm = m_WebBrowser.FindParentForm() as Form;
            EventHelper.RegisterEvent(frm, "FormClosed", new FormClosedEventHandler(this.Frm_FormClosed));

            if (Logger.IsDebugEnabled) Logger.Debug("VueMotionStrategy.UrlActivation started");
            try
            {
                // Without permission nothing is loaded and the done flag is left unchanged.
                if (IsPermissioned())
                {
                    // For example, once "id=12" has loaded, a second activation with "id=12"
                    // returns here, while "id=13" reloads.
                    if (bStrategyAlreadyPerformed && m_sLastParam==m_txbParams.Text)
                    {
                        if (Logger.IsDebugEnabled) Logger.Debug("VueMotionStrategy.UrlActivation is returing since it was already loaded");
                        return;
                    }
                    // Recorded before loading; if loading throws, the done flag stays false, so
                    // the next activation retries even with the same text.
                    m_sLastParam = m_txbParams.Text;
                    GetUserDetails();

                    // Only exactly "Y" selects the secured mode; anything else, including "y" or
                    // an empty box, uses the token-post mode.
                    if (m_txbIsSecured.Text == "Y")
                    {
                        if (Logger.IsDebugEnabled) Logger.Debug("VueMotionStrategy.GetUserDetails using secured mode");
                        ShowVMSecured();
                    }
                    else
                    {
                        if (Logger.IsDebugEnabled) Logger.Debug("VueMotionStrategy.GetUserDetails using unsecured (url activation\\token) mode");
                        ShowVMSendParams();
                    }
                    bStrategyAlreadyPerformed = true;
                }
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled) Logger.Error("VueMotionStrategy.UrlActivation loading exeption", ex);
                string strMsg = "Vue Motion loading Error";
                // The translated text becomes the outer message, with the original exception kept
                // as the inner one.
                Exception exception = new Exception(r2Common.ControlIntercept.GUIIntercept.ApplyTranslation(strMsg), ex);
                Microsoft.SqlServer.MessageBox.ExceptionMessageBox emb = new Microsoft.SqlServer.MessageBox.ExceptionMessageBox(exception);
                emb.Caption = "Vue RIS";
                // A temporary topmost owner makes the box appear above other windows, and the
                // owner is disposed when Show returns.
                using (Form owner = new Form { TopMost = true })
                {
                    emb.Show(owner);
                }
            }
            finally
            {
                if (Logger.IsDebugEnabled) Logger.Debug("VueMotionStrategy.UrlActivation finished");
            }
        }
        public bool IsPermissioned()
        {
            bool bIsPremissioned = false;
            // The nearest parent Panel's AccessibleName is used as the authorization key for this
            // view.
            Control ctrlParentPanel = m_WebBrowser.FindParent(typeof(System.Windows.Forms.Panel));
            if (ctrlParentPanel != null && ctrlParentPanel is System.Windows.Forms.Panel)
            {
                string sPanelAuthorization = ctrlParentPanel.AccessibleName;
                r2Common.Login.AuthLevelEnum iAuthListLevelCurrentUser = r2Common.Login.AuthLevelEnum.Get;
                // A panel with no AccessibleName, or no parent panel, leaves the result false.
                if (sPanelAuthorization!=null)
                {
                    iAuthListLevelCurrentUser = r2Common.Login.AuthorizationManager.GetAuthLevelCurrentUser(sPanelAuthorization);
                    // Only the level Get grants access; any other level returned for the key
                    // denies it.
                    if (iAuthListLevelCurrentUser == r2Common.Login.AuthLevelEnum.Get)
                    {
                        bIsPremissioned = true;
                    }
                }
              
            }
            if (Logger.IsDebugEnabled) Logger.Debug(string.Format("VueMotionStrategy.IsPermissioned returs {0}", bIsPremissioned));
            return bIsPremissioned;
            
        }

        public void GetUserDetails()
        {
            // need to have also RIS username and Password
            if (r2Common.Utils.UserContext.getInstance().userDetail == null)
            {
                // The user detail is fetched once and cached on the user context for later calls.
                r2Common.Utils.UserContext.getInstance().userDetail = Datastore.RISDataStore.getInstance().getUserDetailByUserID(r2Common.Utils.UserContext.getInstance().userID, true);
            }
            // Save vue motion username and password
            m_sVMusername = "";
            // Credentials come from the first APPLICATION_USER row, and a null column leaves the
            // value empty.
            if (!r2Common.Utils.UserContext.getInstance().userDetail.APPLICATION_USER[0].IsVUE_MOTION_USERNAMENull())
            {
                m_sVMusername = r2Common.Utils.UserContext.getInstance().userDetail.APPLICATION_USER[0].VUE_MOTION_USERNAME;
            }
            m_sVMPassword = "";
            if (!r2Common.Utils.UserContext.getInstance().userDetail.APPLICATION_USER[0].IsVUE_MOTION_PASSWORDNull())
            {
                m_sVMPassword = r2Common.Utils.UserContext.getInstance().userDetail.APPLICATION_USER[0].VUE_MOTION_PASSWORD;
            }
            // If either stored value is missing, both fall back to the login user ID and its
            // plain-text password.
            if (m_sVMusername == "" || m_sVMPassword == "")
            {
                // if no VM, use RIS username and password 
                if (Logger.IsDebugEnabled) Logger.Debug("VueMotionStrategy.GetUserDetails using RIS username and password");
                m_sVMusername = Velneto.RISr2.r2Common.Utils.UserContext.getInstance().userID;
                m_sVMPassword = r2Common.Utils.UserContext.getInstance().PlainTextPassword;
                if (((Configuration.SystemConfiguration)r2Common.Utils.GUIConfiguration.getInstance()).VueMotionRemoveDomain)
                {
                    // The name is cut at the last '@', so "user@domain" becomes "user" and "a@b@c"
                    // becomes "a@b".
                    if (m_sVMusername.Contains('@'))
                        m_sVMusername = m_sVMusername.Substring(0, m_sVMusername.LastIndexOf('@'));
                }
            }
            else
            {
                if (Logger.IsDebugEnabled) Logger.Debug("VueMotionStrategy.GetUserDetails using VUE_MOTION_USERNAME");
                // The first four characters of the stored value are dropped before it is
                // decrypted.
                m_sVMPassword = TripleDESHelper.DecryptPassword(m_sVMPassword.Substring(4));
            }
            if (Logger.IsDebugEnabled) Logger.Debug(string.Format("VueMotionStrategy.GetUserDetails username used is {0}", m_sVMusername));

        }
        // Show VM when VM gave wev url to send username and password.
        public void ShowVMSendParams()
        {
            if (Logger.IsDebugEnabled)Logger.Debug("VueMotionStrategy.ShowVMSendParams started");

            // Only the first pair of single quotes is handled; if there is no first quote, the
            // second search also returns -1 and the text is used unchanged.
            int intFirst = m_txbParams.Text.IndexOf("'");
            int intSecond = m_txbParams.Text.IndexOf("'", intFirst + 1);
            string sParams = m_txbParams.Text;
            // Handling with mam punctuations in the right place:
            if (intFirst != -1 && intSecond != -1)
            {
                // For example, "id='12'&x=1" gives s "'12'" and s1 "12"; Replace then unquotes
                // every occurrence of "'12'" in the string.
                string s = sParams.Substring(intFirst, (intSecond - intFirst) + 1);
                string s1 = s.Trim('\''); //removing
                sParams = sParams.Replace(s, s1); //Replacing.
            }
            if (Logger.IsDebugEnabled)Logger.Debug(string.Format("VueMotionStrategy.ShowVMSendParams sParams value is {0}", sParams));

            if (Logger.IsDebugEnabled)Logger.Debug(string.Format("VueMotionStrategy.ShowVMSendParams m_txbServerGetTokenUrl value is {0}", m_txbServerGetTokenUrl));

            // init url to post
            String strRequest = m_txbServerGetTokenUrl.Text + sParams + "&user_name=" + Uri.EscapeDataString(m_sVMusername) + "&password=" + Uri.EscapeDataString(m_sVMPassword);
            var httpRequest = (HttpWebRequest)WebRequest.Create(strRequest);
            httpRequest.Method = "POST";
            httpRequest.ContentType = "application/json; charset=UTF-8";
            //make message
            string data = "\"" + strRequest.Substring(strRequest.IndexOf("?") + 1) + "\"";
            // ASCII encoding turns any non-ASCII character from the params text into '?'.
            byte[] dataBytes = new ASCIIEncoding().GetBytes(data);
            // This write happens outside the try below, so failures here reach UrlActivation
            // without the request-address log entry.
            using (Stream requestBody = httpRequest.GetRequestStream())
            {
                requestBody.Write(dataBytes, 0, dataBytes.Length);
                requestBody.Close();
            }
            try
            {
                using (WebResponse response = httpRequest.GetResponse())
                {

                    Console.WriteLine(((HttpWebResponse)response).StatusDescription);
                    using (Stream stream1 = response.GetResponseStream())
                    {
                        using (StreamReader reader1 = new StreamReader(stream1))
                        {
                            string sResult = reader1.ReadToEnd();
                            reader1.Close();
                            stream1.Close();
                            // Quotes are stripped so a JSON string reply yields the bare token,
                            // which is appended to the send-token URL.
                            sResult = sResult.Replace("\"", "");
                            m_sURL = m_txbServerSendTokenUrl.Text + sResult;
                            Navigate(m_sURL);
                         }
                    }
                    response.Close();
                } 
            }
            catch (Exception ex)
            {
                if (httpRequest != null && httpRequest.RequestUri != null)
                {
                    // GetLeftPart(Path) logs the scheme, host and path only, leaving out the query
                    // that carries the credentials.
                    if (Logger.IsErrorEnabled)Logger.Error(string.Format("VueMotionStrategy.ShowVMSendParams RequestUri value is {0}", httpRequest.RequestUri.GetLeftPart(UriPartial.Path)), ex);
                }
                else
                {
                    if (Logger.IsErrorEnabled) Logger.Error("VueMotionStrategy.ShowVMSendParams exception", ex);
                }
                // Rethrown so UrlActivation logs it again and shows the message box.
                throw ex;
            }
            if (Logger.IsDebugEnabled)Logger.Debug("VueMotionStrategy.ShowVMSendParams finished");
        }
        
        // Show VM when VM gave secured url and we are sending username and token
        public void ShowVMSecured()
        {
            if (Logger.IsDebugEnabled) Logger.Debug("VueMotionStrategy.ShowVMSecured started");

            int intFirst = m_txbParams.Text.IndexOf("'");
            int intSecond = m_txbParams.Text.IndexOf("'", intFirst + 1);
            string sParams = m_txbParams.Text;
            // Handling with mam punctuations in the right place:
            if (intFirst != -1 && intSecond != -1)
            {
                string s = sParams.Substring(intFirst, (intSecond - intFirst) + 1);
                string s1 = s.Trim('\''); //removing
                sParams = sParams.Replace(s, s1); //Replacing.
            }
            if (Logger.IsDebugEnabled) Logger.Debug(string.Format("VueMotionStrategy.ShowVMSecured sParams value is {0}", sParams));

            // The token input is the params plus the user name; the password is not included.
            string paramsToToken = sParams + "&user_name=" + m_sVMusername;
            VueMotionHelper vmHelper = new VueMotionHelper();
            if (Logger.IsDebugEnabled) Logger.Debug(string.Format("VueMotionStrategy.ShowVMSecured m_txbServerSecuredUrl value is {0}", m_txbServerSecuredUrl));
            if (Logger.IsDebugEnabled) Logger.Debug(string.Format("VueMotionStrategy.ShowVMSecured paramsToToken value is {0}", paramsToToken));

            // The encrypted token is appended directly to the secured URL text.
            string newToken = m_txbServerSecuredUrl.Text + vmHelper.GetEncryptedToken(paramsToToken);
            m_sURL = newToken;
            Navigate(newToken);
            if (Logger.IsDebugEnabled) Logger.Debug("VueMotionStrategy.ShowVMSecured finished");
        }

        private void Navigate(String address)
        {
            if (Logger.IsDebugEnabled) Logger.Debug(string.Format("VueMotionStrategy.Navigate navigating to {0}",address));

            // A control of any other type is not navigated, and nothing is reported.
            if (m_WebBrowser is System.Windows.Forms.WebBrowser)
            {
                ((System.Windows.Forms.WebBrowser)m_WebBrowser).Navigate(address);
            }
            else
                if (m_WebBrowser is ChromiumWebBrowserControl)
                {
                    ((ChromiumWebBrowserControl)m_WebBrowser).Load(address);
                }
        }
    }
}
