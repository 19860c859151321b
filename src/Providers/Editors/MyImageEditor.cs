/*
 * Design-time property editor that opens a file dialog and returns the chosen file's name and
 * contents encoded as one string.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.Providers.Editors
{
    /// <summary>
    /// Picks an image file for GroupBoxEnhancements.HeaderIcon and stores it as "file name?base64",
    /// the form GetHeaderIconImage reads.
    /// </summary>
    public class MyImageEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Cancel returns the old value unchanged. On OK the whole file is read into memory and
        /// base64 encoded, so large files make long property values.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (OpenFileDialog dlg = new OpenFileDialog { Filter = "Images|*.png;*.bmp;*.gif;*.jpg;*.ico|All files|*.*" })
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                    return Path.GetFileName(dlg.FileName) + "?" + Convert.ToBase64String(File.ReadAllBytes(dlg.FileName));
            }
            return value;
        }
    }
}
