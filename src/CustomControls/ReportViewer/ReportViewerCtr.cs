using System;
using System.Text;
using System.Windows.Forms;
using Stubs.Pdf;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.ReportViewer
{
    /// <summary>
    /// Shows a report document bound to a field: a PDF (the field holds its bytes) in the PDF
    /// viewer, or an RTF text in a rich text box, which the user may change when _Editable is True.
    /// GetData returns what the field should hold.
    /// </summary>
    public class ReportViewerCtr : UserControl
    {
        public enum Editable { True, False }
        public enum ReportType { PDF, RTF }

        private readonly PdfViewerControl mPdf = new PdfViewerControl { Dock = DockStyle.Fill };
        private readonly RichTextBox mRtf = new RichTextBox { Dock = DockStyle.Fill };
        private Editable mEditable = Editable.False;
        private ReportType mReportType = ReportType.PDF;
        private byte[] mPdfData;

        public ReportViewerCtr()
        {
            Controls.Add(mPdf);
            Controls.Add(mRtf);
            Arrange();
        }

        public Editable _Editable
        {
            get { return mEditable; }
            set { mEditable = value; Arrange(); }
        }

        public ReportType _ReportType
        {
            get { return mReportType; }
            set { mReportType = value; Arrange(); }
        }

        private void Arrange()
        {
            mPdf.Visible = mReportType == ReportType.PDF;
            mRtf.Visible = mReportType == ReportType.RTF;
            mRtf.ReadOnly = mEditable != Editable.True;
        }

        /// <summary>Shows the document: bytes, or text (base64 of a PDF, or RTF).</summary>
        public void SetData(object value)
        {
            if (mReportType == ReportType.PDF)
            {
                mPdfData = value as byte[] ?? Convert.FromBase64String((string)value);
                mPdf.Show(Name, mPdfData);
            }
            else
            {
                string text = value as string ?? Encoding.UTF8.GetString((byte[])value);
                if (text.StartsWith(@"{\rtf"))
                    mRtf.Rtf = text;
                else
                    mRtf.Text = text;
            }
        }

        public object GetData()
        {
            return mReportType == ReportType.PDF ? (object)mPdfData : mRtf.Rtf;
        }

        public void ClearControl()
        {
            mPdfData = null;
            mPdf.Show(Name, null);
            mRtf.Clear();
        }
    }
}
