/*
 * Edits a control's default values in a modal designer dialog. It finds the control's parent
 * DataWindow and loads the stored default-values XML into a DefaultValuesDS. It then shows a
 * DefaultValuesPopup, and on OK writes the edited XML back through the field info provider. The
 * returned display string gains or loses a trailing space on each OK, and becomes empty when no
 * default rows remain.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using Velneto.RISr2.DataWindow.DataWindowBase;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors
{
    internal class DefaultValuesEditor : UITypeEditor
    {


        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Only controls get the dialog; for any other instance the designer shows no edit
            // button.
            if (context.Instance is Control == false)
            {
                return UITypeEditorEditStyle.None;
            }
            return UITypeEditorEditStyle.Modal;
        }

        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {

            Control sourceControl = (Control)context.Instance;
            DataWindow dataWindow = DataWindowBase.DWHelpers.ControlHelper.FindParentDataWindow( sourceControl );
            string sDisplayValue = dataWindow.fieldInfoProvider.GetDefaultValuesEditor(sourceControl);
            string defaultValues = dataWindow.fieldInfoProvider.GetDefaultValueDS(sourceControl);
            if (defaultValues == null)
                defaultValues =  "";
            
            DefaultValuesDS ds = new DefaultValuesDS();
            System.IO.StringReader sr = new System.IO.StringReader(defaultValues);
            // An empty string is not parsed, so the popup starts with an empty dataset when no
            // defaults are stored.
            if (defaultValues.Length > 0)
                ds.ReadXml(sr);
            sr.Close();

            DefaultValuesPopup popup = new DefaultValuesPopup();
            popup.mDataWindow = dataWindow;
            popup.aSourceControl = sourceControl;
            popup.setDefaultValues(ds);
            popup.setValue(Convert.ToString(value));
            popup.Text = "Default Value: " + sourceControl.Name;

            if (popup.ShowDialog() == DialogResult.OK)
            {
                // Since the value of EditValue is set to the control regardless of what it returns.
                // I'll set it to the control here.
                ds = popup.getDefaultValues();
                ds.AcceptChanges();  //Accept the change so the ds is marked as unmodified.
                // A single row whose VALUE is null or blank counts as no default, so the dataset
                // is cleared before it is stored.
                if (ds.DEFAULT_VALUE.Rows.Count == 1)
                {
                    if (ds.DEFAULT_VALUE[0].IsVALUENull() || ds.DEFAULT_VALUE[0].VALUE.Trim().Length == 0)
                    {
                        ds.Clear();
                    }
                }
                dataWindow.fieldInfoProvider.SetDefaultValueDS(sourceControl, ds.GetXml() );
                // For example, "Default" becomes "Default " and "Default " becomes "Default", so
                // each OK returns a string different from the one read.
                if (sDisplayValue.EndsWith(" "))
                {
                    sDisplayValue = sDisplayValue.Trim();
                }
                else
                {
                    sDisplayValue = sDisplayValue + " ";
                }

                if (ds.DEFAULT_VALUE.Rows.Count == 0)
                {
                    sDisplayValue = "";
                }
            }
           
            if (popup != null)
                popup.Dispose();
           

            // On cancel, the display value read at the start is returned unchanged.
            return sDisplayValue;
        }
    }
}
