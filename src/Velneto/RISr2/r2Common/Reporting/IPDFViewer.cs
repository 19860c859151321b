using System.Windows.Forms;

namespace Velneto.RISr2.r2Common.Reporting
{
    /// <summary>A PDF viewer that can be placed on a form.</summary>
    public interface IPDFViewer
    {
        void Open(string file);
        Control GetControl();
    }
}
