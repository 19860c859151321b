using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors.Defaults
{
    /// <summary>
    /// Cut, Copy, Paste and Select All for the text box that opened the menu.
    /// </summary>
    public class StandardTextBoxContextMenu : ContextMenu
    {
        public StandardTextBoxContextMenu()
        {
            MenuItems.Add("Cut", (s, e) => { TextBox tb = SourceControl as TextBox; if (tb != null) tb.Cut(); });
            MenuItems.Add("Copy", (s, e) => { TextBox tb = SourceControl as TextBox; if (tb != null) tb.Copy(); });
            MenuItems.Add("Paste", (s, e) => { TextBox tb = SourceControl as TextBox; if (tb != null) tb.Paste(); });
            MenuItems.Add("Select All", (s, e) => { TextBox tb = SourceControl as TextBox; if (tb != null) tb.SelectAll(); });
        }
    }
}
