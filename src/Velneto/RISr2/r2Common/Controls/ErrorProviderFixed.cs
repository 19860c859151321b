using System.ComponentModel;
using System.Windows.Forms;

namespace Velneto.RISr2.r2Common.Controls
{
    /// <summary>
    /// ErrorProvider whose message can also stay up long: SetErrorLongDuration sets the error and
    /// shows the same text as the control's own tooltip for as long as a tooltip can stay.
    /// </summary>
    public class ErrorProviderFixed : ErrorProvider
    {
        private readonly ToolTip mLongToolTip = new ToolTip { AutoPopDelay = short.MaxValue, InitialDelay = 200 };

        public ErrorProviderFixed() { }

        public ErrorProviderFixed(IContainer container) : base(container) { }

        public void SetErrorLongDuration(Control control, string value)
        {
            SetError(control, value);
            mLongToolTip.SetToolTip(control, string.IsNullOrEmpty(value) ? null : value);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                mLongToolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
