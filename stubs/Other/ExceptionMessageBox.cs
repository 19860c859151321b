// Stand-in for Microsoft.ExceptionMessageBox (SQL Server's exception message box): shows the caption,
// the message and the inner messages of an exception in a WinForms message box.
using System;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.SqlServer.MessageBox
{
    public class ExceptionMessageBox
    {
        private readonly Exception exception;
        public ExceptionMessageBox(Exception exception) { this.exception = exception; }
        public string Caption { get; set; }

        public DialogResult Show(IWin32Window owner)
        {
            var text = new StringBuilder();
            for (Exception e = exception; e != null; e = e.InnerException)
            {
                if (text.Length > 0) text.AppendLine().AppendLine();
                text.Append(e.Message);
            }
            return System.Windows.Forms.MessageBox.Show(owner, text.ToString(), Caption ?? "", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

// Namespaces the code imports without using a type from them.
namespace Microsoft.ExceptionMessageBox { internal static class NamespaceMarker { } }
namespace Microsoft.ExceptionMessageBox.ToolHelp { internal static class NamespaceMarker { } }
namespace ExceptionMessageBox { internal static class NamespaceMarker { } }
