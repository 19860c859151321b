// Stand-in for Skybound.AutoComplete (Skybound's auto-complete extender): SetAutoComplete hands a
// list of suggestions on to the WinForms auto-complete of a text box; null switches it off.
using System.Collections;
using System.ComponentModel;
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
namespace Skybound.VisualStyles { internal static class NamespaceMarker { } }
namespace Skybound.Controls.VisualStyles { internal static class NamespaceMarker { } }
namespace Skybound.Windows.Forms { internal static class NamespaceMarker { } }
