/*
 * Grid button that, on click, loads a syndication feed from a URL assembled from other controls'
 * values and shows its content in a popup data window. Designer-set properties choose the popup
 * data window, its size, its title and the URL template. The click handler resolves the template
 * against the parent data window and loads the feed. It then either renders HTML built from that
 * URL, when any item has summary text, or points the popup's web browser at an item link. A
 * loading screen covers the data window during the fetch; failures are logged and reported in a
 * message box.
 */
using System.Windows.Forms;
using System.ComponentModel;
using Velneto.RISr2.r2Common.Controls;
using System;
using System.IO;
using System.Linq;
using Velneto.RISr2.r2Common.Utils;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.Logging;
using Velneto.RISr2.Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Buttons
{
    public class InfoButton : GridButtonBase
    {
        private string mDataWindowName = "";
        private int mDWSizeWidth = 0;
        private int mDWSizeHeight = 0;
        /// <summary>
        /// Template resolved against the parent data window's control values; an empty value
        /// resolves to an empty URL.
        /// </summary>
        private string mUrlControl = "";
        private string mPopupTitle = "";

        [Category("_MainConfig")]
        [TypeConverter(typeof(DataWindowListConverter))]
        [Description("Name of the data window to display in the popup")]
        public string DataWindowName
        {
            get
            {
                return mDataWindowName;
            }
            set
            {
                mDataWindowName = value;
            }
        }

        [Category("_MainConfig")]
        [Description("the popup DW width size")]
        public int DWSizeWidth
        {
            get
            {
                return mDWSizeWidth;
            }
            set
            {
                mDWSizeWidth = value;
            }
        }

        [Category("_MainConfig")]
        [Description("the popup DW Height size")]
        public int DWSizeHeight
        {
            get
            {
                return mDWSizeHeight;
            }
            set
            {
                mDWSizeHeight = value;
            }
        }

        [Category("_MainConfig")]
        [Description("The control that stores the url to show in the popup - must be in {c: } format")]
        public string UrlControl
        {
            get
            {
                return mUrlControl;
            }
            set
            {
                mUrlControl = value;
            }
        }

        [Category("_MainConfig")]
        [Description("Display title for the popup dialog box")]
        public string PopupTitle
        {
            get
            {
                return mPopupTitle;
            }
            set
            {
                mPopupTitle = value;
            }
        }
        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Both constructors hook Click. The container overload also adds the button to the
        /// container and creates components, which Dispose releases.
        /// </summary>
        public InfoButton()
        {
            EventHelper.RegisterEvent(this, "Click", new EventHandler(InfoButton_Click));
        }

        public InfoButton(System.ComponentModel.IContainer container)
        {
            container.Add(this);

            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();

            EventHelper.RegisterEvent(this, "Click", new EventHandler(InfoButton_Click));
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing ==true && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
        #endregion

        #region Event Handlers

        public void InfoButton_Click(object sender, EventArgs e)
        {            

            //Get the DW popup dialog
            DataWindowDialogWithWBPrint popupDialog = new DataWindowDialogWithWBPrint();
            popupDialog.Text = PopupTitle;
            popupDialog.StartPosition = FormStartPosition.CenterParent;
            popupDialog.DataWindowName = DataWindowName;
            // The data window is named and initialized before the info-button sizing is applied to
            // the dialog.
            popupDialog.InitDW();
            popupDialog.PrepareDataWindowDialogForInfoButton(DWSizeHeight, DWSizeWidth);

            DataWindow dw = ControlHelper.FindParentDataWindow(this);
            // For a null or empty UrlControl this is "", which fails in the reader inside the try
            // and is reported by a catch branch.
            string resolvedURL = Resolve(UrlControl, dw);
            GuiHelper.HideWithLoadingScreen(dw);
            try
            {
                bool hasTextInfo = false;
                string websiteToOpen = "";
                // Use the XML Reader
                System.Xml.XmlTextReader Reader = new System.Xml.XmlTextReader(resolvedURL);
                // With a null resolver, the reader resolves no external DTDs or entities.
                Reader.XmlResolver = null;

                System.ServiceModel.Syndication.SyndicationFeed Feed;
                try
                {
                    // The reader is closed in the finally block whether or not Load throws.
                    Feed = System.ServiceModel.Syndication.SyndicationFeed.Load(Reader);
                }
                finally
                {
                    Reader.Close();
                }
                //does it have items?
                if (Feed.Items.Count() == 0)
                {
                    GuiHelper.RemoveLoadingScreen(dw);
                    r2Common.Controls.MessageBoxCS.Show(r2Common.ControlIntercept.GUIIntercept.ApplyTranslation("No information about the selected item"));
                    return;
                }
                else
                {
                    // A single item with non-empty summary text makes hasTextInfo true. Otherwise
                    // websiteToOpen keeps the first link of the last summary-less item. Example:
                    // item A with a summary and item B with link X give HTML output, and X is
                    // ignored.
                    foreach (System.ServiceModel.Syndication.SyndicationItem item in Feed.Items)
                    {
                        if (item.Summary != null && item.Summary.Text != String.Empty)
                        {
                            hasTextInfo = true;
                        }
                        else
                        {
                            // An item with no links throws here, and the generic catch reports it.
                            websiteToOpen = item.Links[0].Uri.ToString();
                        }
                    }
                }

                if (hasTextInfo)
                {
                    // The HTML is produced from resolvedURL by XMLHelper, not from the Feed
                    // already loaded.
                    string sHTML = Interface.Common.XMLHelper.GetHtmlFromXMl(resolvedURL);

                    this.InsertHTMLtoWebControl(popupDialog, sHTML);
                }
                else
                {
                    this.InsertURLtoWebControl(popupDialog, websiteToOpen);
                }
                
                GuiHelper.RemoveLoadingScreen(dw);
                popupDialog.ShowDialog();
            }
            catch (FileNotFoundException)
            {
                Logger.Log(146989m);

                MessageBoxCS.Show("Problem in the URL", "InfoButton Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                // With other kind of execption just show a message and generate an entry on the log
                Logger.Log(146990m);
                MessageBoxCS.Show("Unable to get information", "InfoButton Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            finally
            {
                // Runs on every path, including the early return for an empty feed, so the dialog
                // is disposed after ShowDialog returns or after an error.
                GuiHelper.RemoveLoadingScreen(dw);
                popupDialog.Dispose();
            }
        }

        /// <summary>
        /// Walks child controls depth-first and sets DocumentText on every WebBrowser at any
        /// nesting level; if none is found, nothing happens.
        /// </summary>
        private void InsertHTMLtoWebControl(Control dlg, string sHtml)
        {
            foreach (Control c in dlg.Controls)
            {
                if (c.Controls.Count > 0)
                {
                    InsertHTMLtoWebControl(c, sHtml);
                }

                if (c is System.Windows.Forms.WebBrowser)
                {
                    System.Windows.Forms.WebBrowser WB = (c as System.Windows.Forms.WebBrowser);
                    WB.DocumentText = sHtml;
                }
            }
        }
        /// <summary>
        /// Same walk as above, but each WebBrowser gets a Url. new Uri throws on a malformed
        /// string, and the exception propagates to the click handler's catch.
        /// </summary>
        private void InsertURLtoWebControl(Control dlg, string sUrl)
        {
            foreach (Control c in dlg.Controls)
            {
                if (c.Controls.Count > 0)
                {
                    InsertURLtoWebControl(c, sUrl);
                }

                if (c is System.Windows.Forms.WebBrowser)
                {
                    System.Windows.Forms.WebBrowser WB = (c as System.Windows.Forms.WebBrowser);
                    WB.Url = new Uri(sUrl);
                }
            }
        }


        #endregion
        
        /// <summary>
        /// Returns "" for a null or empty template, so ResolveStringWithControlValues is called
        /// only with text.
        /// </summary>
        private string Resolve(string aStr, DataWindow dw)
        {
            if ((aStr == null) || (aStr.Length == 0))
                return "";
            else
                return ControlHelper.ResolveStringWithControlValues(aStr, dw);
        }

    }
}
