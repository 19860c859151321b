/*
 * Lets the property grid edit a control's tab setting in a modal DWCTabsPopup. The current value
 * goes in as a string, and the popup's Value comes back as the new setting.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors
{
    class DWCTabsEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Instances that are not controls get no editor button.
            if (!(context.Instance is Control))
                return UITypeEditorEditStyle.None;

            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (DWCTabsPopup p = new DWCTabsPopup())
            {
            p.Value = value.ToString();
            p.ShowDialog();
            // The value is written back without checking how the dialog closed.
            context.PropertyDescriptor.SetValue(context.Instance, p.Value);
            return p.Value;
            }
        }
    }
}
