/*
 * Design-time editor that offers a modal popup only for properties of controls. EditValue hands
 * the popup the current string, the control and its parent DataWindow. It switches the popup to
 * visual-alert mode when the property name contains "visual", then returns the popup's Value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using log4net;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors
{
    class ValidationEditor : System.Drawing.Design.UITypeEditor 
  {
        #region <Methods>

    public ValidationEditor()
    {
    }
     
    public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
        // Other targets get None, so the designer offers no edit button.
        if (!(context.Instance is Control))
            return UITypeEditorEditStyle.None;
        return UITypeEditorEditStyle.Modal;
    }

    public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
 {
     using (ValidationPopup aValidationPopup = new ValidationPopup())
        {
        aValidationPopup.Value = value as String;
        Control theControl = (Control)context.Instance;
            DataWindow aDataWindow = ControlHelper.FindParentDataWindow(theControl);
        aValidationPopup.mTheControl = theControl;
        aValidationPopup.mDataWindow  = aDataWindow;
            if(context.PropertyDescriptor.Name.ToLower().Contains("visual"))
            {
                        aValidationPopup.Text = "Visual Alert Editor";
                aValidationPopup.mBlnVisualAlert = true;
            }
        aValidationPopup.ShowDialog();
        // Value is returned however the popup closed, so the popup alone decides what is kept.
        return aValidationPopup.Value;
        }
    }
        #endregion
  }
}
