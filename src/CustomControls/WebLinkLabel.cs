using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// A link label on a data window that opens its address (Url, or its text when no address is
    /// set) in the system's browser.
    /// </summary>
    public class WebLinkLabel : LinkLabel
    {
        [DefaultValue("")]
        [Description("Address opened when the link is clicked; the text is used when empty.")]
        public string Url { get; set; } = "";

        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            string address = string.IsNullOrEmpty(Url) ? Text : Url;
            if (!string.IsNullOrEmpty(address))
                Process.Start(address);
        }
    }
}
