/*
 * Property grid drop-down editor that lists every Shortcut enum name, preselects the current
 * value, and returns the name the user clicks.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Shortcuts
{
    /// <summary>
    /// Drop-down list of the keyboard shortcuts (Shortcut names such as "CtrlS") for a
    /// ShortCutKey property; "None" clears it.
    /// </summary>
    public class ContextMenuShortCutSelectorValueEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without the Windows Forms editor service, e.g. outside a designer, no list can be
            // shown and the value comes back unchanged.
            IWindowsFormsEditorService service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (service == null)
                return value;
            ListBox list = new ListBox { Height = 200 };
            foreach (string name in Enum.GetNames(typeof(Shortcut)))
                list.Items.Add(name);
            // A null or empty value shows "None" as selected.
            list.SelectedItem = string.IsNullOrEmpty(value as string) ? "None" : value;
            // A click closes the drop-down. DropDownControl blocks until then, so the selection is
            // read only after the user has picked.
            list.Click += (s, e) => service.CloseDropDown();
            service.DropDownControl(list);
            // With no selection the old value is kept. "None" is stored as the empty string.
            if (list.SelectedItem == null)
                return value;
            return (string)list.SelectedItem == "None" ? "" : list.SelectedItem;
        }
    }
}
