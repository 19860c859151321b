using System.Windows.Forms;

namespace Velneto.RISr2.r2Common.Reporting
{
    /// <summary>A read-only view of an RTF report.</summary>
    public class RTFViewer : RichTextBox
    {
        public RTFViewer()
        {
            ReadOnly = true;
        }
    }
}
