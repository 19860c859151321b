using System.Text;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.LegacyReportViewerCtr
{
    /// <summary>The older report viewer: shows an RTF report read-only; its Text is the report's RTF.</summary>
    public class LegacyReportViewerCtr : UserControl
    {
        private readonly RichTextBox mRtf = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true };

        public LegacyReportViewerCtr()
        {
            Controls.Add(mRtf);
        }

        public override string Text
        {
            get { return mRtf.Rtf; }
            set { SetData(value); }
        }

        /// <summary>Shows the report: RTF or plain text, as a string or its UTF-8 bytes.</summary>
        public void SetData(object value)
        {
            string text = value as string ?? (value is byte[] ? Encoding.UTF8.GetString((byte[])value) : value == null ? "" : value.ToString());
            if (text.StartsWith(@"{\rtf"))
                mRtf.Rtf = text;
            else
                mRtf.Text = text;
        }

        public void ClearControl()
        {
            mRtf.Clear();
        }
    }
}
