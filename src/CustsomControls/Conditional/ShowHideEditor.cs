/*
 * Modal property editor for a control's show and hide value lists. It finds the control's parent
 * DataWindow and fills a ShowHideEditorDialog with the data set, table and field that its
 * fieldInfoProvider reports for the control. The control itself is passed in as the ShowCondition
 * the dialog edits. After the dialog closes, the editor reads which property is being edited and
 * returns that list from the control.
 */
using System;
using System.Reflection;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Conditional;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;


namespace Velneto.RISr2.DataWindow.DataWindowBase.CustsomControls.Conditional
{
    class ShowHideEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
        
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            Control c = (Control)context.Instance;
            DataWindow dw = ControlHelper.FindParentDataWindow(c);

            ShowHideEditorDialog dlg = new ShowHideEditorDialog(); //this is our Show dialog form
            dlg.DataSet = dw.fieldInfoProvider.GetDataSet(c);
            dlg.DataTable = dw.fieldInfoProvider.GetDataTable(c);
            dlg.DataField = dw.fieldInfoProvider.GetField(c);
            // The edited control must also be a ShowCondition, because the dialog and the return
            // values both go through this cast.
            dlg.showCondition = (ShowCondition)c;
            dlg.ShowDialog();
            dlg.Dispose();

            // Reflection reads a "PropertyName" property from the provider's base type. A value of
            // "ShowValues" returns that list, and any other value returns HideValues.
            System.Type T = provider.GetType().BaseType;
            PropertyInfo info = T.GetProperty("PropertyName");

            if (info.GetValue(provider, null).ToString() == "ShowValues")
                return ((ShowCondition)c).ShowValues;
            else
                return ((ShowCondition)c).HideValues;
        }
    }

}
