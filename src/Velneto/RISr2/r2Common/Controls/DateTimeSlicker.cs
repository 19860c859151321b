using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.RISr2.r2Common.Controls
{
    /// <summary>The designer's date picker of a DataWindow (replaced by the date editor at run time): a DateTimePicker with its text colour, its colour when disabled, and whether its check box enables it.</summary>
    public class DateTimeSlicker : DateTimePicker
    {
        [DefaultValue(typeof(Color), "WindowText")]
        public Color FontColor { get; set; } = SystemColors.WindowText;

        [DefaultValue(typeof(Color), "Control")]
        public Color BackDisabledColor { get; set; } = SystemColors.Control;

        [DefaultValue(false)]
        public bool CheckedEnabled { get; set; }

        /// <summary>The date, as the designer writes it (an object); anything but a DateTime leaves it unchanged.</summary>
        public new object Value
        {
            get { return base.Value; }
            set { if (value is System.DateTime) base.Value = (System.DateTime)value; }
        }
    }
}
