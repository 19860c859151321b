// Stand-in for System.Windows.Forms.Integration.ElementHost (WindowsFormsIntegration; WPF does not run
// under Mono) and for the WPF scan document viewer it holds: plain controls that keep their settings.
using System.Drawing;
using System.Windows.Forms;

namespace System.Windows.Forms.Integration
{
    /// <summary>Hosts a child element; a child that is a WinForms control is shown filling the host.</summary>
    public class ElementHost : Control
    {
        private object child;
        public object Child
        {
            get => child;
            set
            {
                if (child is Control old) Controls.Remove(old);
                child = value;
                if (value is Control c) { c.Dock = DockStyle.Fill; Controls.Add(c); }
            }
        }
    }
}

namespace Velneto.RISr2.r2Common.Scanning.NewScanDocViewer.View
{
    /// <summary>The scan document viewer (WPF in the product; plain here: it shows no scans).</summary>
    public class NewScanDocViewerUC_WPF : Control
    {
        public NewScanDocViewerUC_WPF() { BackColor = Color.WhiteSmoke; }
        public object DataContext { get; set; }
        public decimal ScanDocTypeKeyFromDWControl { get; set; }
        public bool ShowPatientScansFromDWControl { get; set; }
        public bool ViewOnlyFromDWControl { get; set; }
    }
}

