/*
 * Returns a new IPDFViewer on each call. The viewer is a private wrapper that creates its own
 * PdfViewerControl, opens files in it, and hands that control out so it can be placed on a form.
 */
using System.Windows.Forms;
using Stubs.Pdf;

namespace Velneto.RISr2.r2Common.Reporting
{
    /// <summary>Creates the PDF viewer of this machine.</summary>
    public static class PDFViewerFactory
    {
        public static IPDFViewer GetPDFViewer()
        {
            return new Viewer();
        }

        private class Viewer : IPDFViewer
        {
            private readonly PdfViewerControl mControl = new PdfViewerControl();
            public void Open(string file) { mControl.Open(file); }
            public Control GetControl() { return mControl; }
        }
    }
}
