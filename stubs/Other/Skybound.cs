// Stand-in for Skybound.AutoComplete (Skybound's auto-complete extender): SetAutoComplete hands a
// list of suggestions on to the WinForms auto-complete of a text box; null switches it off. And for
// Skybound.VisualStyles' ThemePaint: theme parts are painted plainly (Mono has no visual styles): the
// state picks the fill (hot, selected or normal) and the part gets a border.
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Skybound.AutoComplete
{
    public class AutoCompleteManager : Component
    {
        public AutoCompleteManager() { }
        public AutoCompleteManager(IContainer container) { container?.Add(this); }

        public void SetAutoComplete(Control control, object dataSource)
        {
            if (!(control is TextBox tb)) return;
            if (dataSource == null) { tb.AutoCompleteMode = AutoCompleteMode.None; return; }
            var source = new AutoCompleteStringCollection();
            if (dataSource is string s) source.Add(s);
            else if (dataSource is IEnumerable items) foreach (object o in items) if (o != null) source.Add(o.ToString());
            tb.AutoCompleteCustomSource = source;
            tb.AutoCompleteSource = AutoCompleteSource.CustomSource;
            tb.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        }
    }
}

// Namespaces the code imports without using a type from them.
namespace Skybound.Controls.VisualStyles { internal static class NamespaceMarker { } }
namespace Skybound.Windows.Forms { internal static class NamespaceMarker { } }

namespace Skybound.VisualStyles
{
    /// <summary>The theme classes (window classes of the visual styles) the code paints.</summary>
    public static class ThemeClasses
    {
        public const string Tab = "TAB";
    }

    public static class ThemePaint
    {
        /// <summary>Paints a part of a theme class in a state; state 2 is hot, 3 selected, others normal.</summary>
        public static void Draw(Graphics g, Control control, string themeClass, int part, int state, Rectangle bounds, Rectangle clip)
        {
            Color fill = state == 2 ? SystemColors.ControlLightLight : state == 3 ? SystemColors.Window : SystemColors.Control;
            Region old = g.Clip;
            g.SetClip(clip);
            using (var b = new SolidBrush(fill)) g.FillRectangle(b, bounds);
            using (var p = new Pen(SystemColors.ControlDark)) g.DrawRectangle(p, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            g.Clip = old;
        }
    }
}
