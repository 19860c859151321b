/*
 * Loads an RSS or Atom feed from an address with SyndicationFeed and writes it out as a small HTML
 * page. The feed title becomes a heading, and each item gets its own heading, its summary and one
 * paragraph for each link that has an address.
 */
using System.Linq;
using System.Net;
using System.ServiceModel.Syndication;
using System.Text;
using System.Xml;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Interface.Common
{
    /// <summary>Renders an information feed (RSS or Atom) as a simple HTML page.</summary>
    public static class XMLHelper
    {
        /// <summary>Reads the feed at the address and returns its items as HTML: each title, summary and links.</summary>
        public static string GetHtmlFromXMl(string url)
        {
            SyndicationFeed feed;
            // Setting XmlResolver to null stops the reader from resolving external resources the
            // feed refers to.
            using (XmlTextReader reader = new XmlTextReader(url) { XmlResolver = null })
                feed = SyndicationFeed.Load(reader);
            StringBuilder html = new StringBuilder("<html><body>");
            if (feed.Title != null)
                html.Append("<h2>").Append(WebUtility.HtmlEncode(feed.Title.Text)).Append("</h2>");
            foreach (SyndicationItem item in feed.Items)
            {
                // An item with no title still gets an empty heading, so every item starts its own
                // section.
                html.Append("<h3>").Append(WebUtility.HtmlEncode(item.Title == null ? "" : item.Title.Text)).Append("</h3>");
                if (item.Summary != null)
                    html.Append("<p>").Append(item.Summary.Text).Append("</p>");
                foreach (SyndicationLink link in item.Links.Where(l => l.Uri != null))
                    html.Append("<p><a href=\"").Append(WebUtility.HtmlEncode(link.Uri.ToString())).Append("\">")
                        .Append(WebUtility.HtmlEncode(string.IsNullOrEmpty(link.Title) ? link.Uri.ToString() : link.Title)).Append("</a></p>");
            }
            return html.Append("</body></html>").ToString();
        }
    }
}
