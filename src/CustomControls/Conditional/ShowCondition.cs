using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.Conditional
{
    /// <summary>
    /// A hidden marker control on a DataWindow that says, through the field it is mapped to,
    /// when the DataWindow is shown: ShowValues and HideValues are comma lists of field values
    /// ({BLANK} for an empty value, ROW.COUNT&gt;n for a row count). The lists are parsed once per
    /// change, and the same arrays are handed out until the text changes.
    /// </summary>
    public class ShowCondition : Control
    {
        private string mShowValues;
        private string mHideValues;
        private string[] mShowList;
        private string[] mHideList;

        public ShowCondition()
        {
            // Designers give it a transparent background.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Visible = false;
            TabStop = false;
        }

        [DefaultValue(null)]
        [Editor(typeof(CustsomControls.Conditional.ShowHideEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ShowValues
        {
            get { return mShowValues; }
            set { mShowValues = value; mShowList = null; }
        }

        [DefaultValue(null)]
        [Editor(typeof(CustsomControls.Conditional.ShowHideEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string HideValues
        {
            get { return mHideValues; }
            set { mHideValues = value; mHideList = null; }
        }

        [Browsable(false)]
        public string[] ShowValuesList { get { return mShowList ?? (mShowList = Split(mShowValues)); } }

        [Browsable(false)]
        public string[] HideValuesList { get { return mHideList ?? (mHideList = Split(mHideValues)); } }

        private static string[] Split(string values)
        {
            if (string.IsNullOrEmpty(values))
                return new string[0];
            return values.Split(',').Select(v => v.Trim()).Where(v => v.Length > 0).ToArray();
        }
    }
}
