// Stand-in for the embedded PDF viewer (a document renderer; not rebuilt). It holds the document
// it is given and shows its name, size and page count instead of the rendered pages.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Stubs.Pdf
{
    public class PdfViewerControl : Label
    {
        public byte[] Document { get; private set; }

        public PdfViewerControl()
        {
            TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        }

        public void Open(string file)
        {
            Show(Path.GetFileName(file), File.ReadAllBytes(file));
        }

        public void Show(string name, byte[] document)
        {
            Document = document;
            int pages = document == null ? 0 : Regex.Matches(Encoding.ASCII.GetString(document), @"/Type\s*/Page[^s]").Count;
            Text = document == null ? "" : string.Format("{0}\n{1} bytes, {2} page(s)", name, document.Length, pages);
        }
    }
}
