/*
 * Acts as a design-time property editor that opens the tree dialog for a control inside a data
 * window and stores the chosen search path. EditValue reads the control's current path through the
 * parent data window's fieldInfoProvider, shows the dialog modally, then writes the path back and
 * returns it as the new property value. The one-to-many flag is written only when the dialog
 * returns a path.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Velneto.RISr2.Datastore;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using System.Drawing.Design;
using Velneto.RISr2.Lib.LogWriter;
using Velneto.RISr2.r2Common.ControlIntercept;
using System.ComponentModel.Design;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors
{
    internal class DynamicSearchTablesTreeEditor : UITypeEditor
    {
        #region Public Member

        public static log4net.ILog Logger = LogManager.GetCachedLogger("DynamicSearch.TablesTree");

        #endregion //Public Member


        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Only controls get the modal dialog button, and EditValue casts context.Instance to
            // Control on that basis.
            if (!(context.Instance is Control))
            {
                return UITypeEditorEditStyle.None;
            }
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (Logger.IsDebugEnabled)
                Logger.Debug(string.Format("EditValue function start "));

            Control control = (Control)context.Instance;
            DataWindow dw = ControlHelper.FindParentDataWindow(control);

            string curTreePath = dw.fieldInfoProvider.GetDynamicSearchPath(control);

            DynamicSearchTablesTreeForm d = new DynamicSearchTablesTreeForm(curTreePath);
            d.ShowDialog();
            
            string newTreePath = d.Value;
            // The sentinel means the dialog closed without OK or a double-click, so the current
            // path is kept and the stored one-to-many flag is left alone.
            if ("unchanged" == newTreePath)
            {
                newTreePath = curTreePath;
                if (Logger.IsDebugEnabled)
                    Logger.Debug(string.Format("The user have not change the selected node"));
            }
            else
            {
                dw.fieldInfoProvider.SetDynamicSearchOne2NRelation(control, d.One2NRelation);
            }
            // The path is written in both branches, so an unchanged edit writes the same value
            // back.
            dw.fieldInfoProvider.SetDynamicSearchPath(control,newTreePath);
            if (d != null)
                d.Dispose();
            d = null;

            if (Logger.IsDebugEnabled)
                Logger.Debug(string.Format("EditValue function end"));
            return newTreePath;
        }
    }
}
