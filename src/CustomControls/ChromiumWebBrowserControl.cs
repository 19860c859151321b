/*
 * A user control that hosts a CefSharp ChromiumWebBrowser. The browser is created and added to the
 * control on the first Load call, and later calls only navigate it. Load() uses the ExtendedURL
 * property as the address.
 */
using System;
using System.Windows.Forms;
using CefSharp.WinForms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    public class ChromiumWebBrowserControl:UserControl
    {
        private bool bIsFirstLoad = true;
        private ChromiumWebBrowser browser;
        private String sExtendedURL = String.Empty;      
        public String ExtendedURL
        {
            get { return sExtendedURL; }
            set { sExtendedURL = value; }
        }

        public ChromiumWebBrowserControl()
        {}

        public void Load()
        {
            Load(sExtendedURL);
        }

        public void Load(String address)
        {
            // The browser field stays null until this first call, so browser.Load in the other
            // branch depends on it.
            if (bIsFirstLoad)
            {
                browser = new ChromiumWebBrowser(address);
                this.Controls.Add(browser);
                bIsFirstLoad = false;
            }
            else
            {
                browser.Load(address);
            }

        }

    }
}
