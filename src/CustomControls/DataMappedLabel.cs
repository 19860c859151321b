/*
 * A read-only text whose content is a format string ({0}, {1:d}...) filled from data set values:
 * the data window sets DisplayFormat from the field info provider and ArgsObj from the mapped
 * fields (the main mapping and the "more mappings"), and the label shows
 * string.Format(DisplayFormat, ArgsObj).
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    [ToolboxBitmap(typeof(Label))]
    public class DataMappedLabel : RichTextBox
    {
        private string mDisplayFormat;
        private object[] mArgsObj;

        public DataMappedLabel()
        {
            ReadOnly = true;
            BorderStyle = BorderStyle.None;
            ScrollBars = RichTextBoxScrollBars.None;
            TabStop = false;
        }

        /// <summary>
        /// The format filled with ArgsObj; while unset, the designer text is the format.
        /// </summary>
        [Browsable(false)]
        public string DisplayFormat
        {
            get { return mDisplayFormat ?? base.Text; }
            set { mDisplayFormat = value; Render(); }
        }

        /// <summary>
        /// The values put into DisplayFormat, in order.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object[] ArgsObj
        {
            get { return mArgsObj; }
            set { mArgsObj = value; Render(); }
        }

        private void Render()
        {
            if (mArgsObj == null || mDisplayFormat == null)
                return;
            object[] args = new object[mArgsObj.Length];
            for (int i = 0; i < args.Length; i++)
                args[i] = mArgsObj[i] is DBNull ? null : mArgsObj[i];
            try
            {
                base.Text = string.Format(mDisplayFormat, args);
            }
            catch (FormatException)
            {
                // A format asking for more values than are mapped shows the values it can.
                base.Text = string.Join(" ", Array.ConvertAll(args, a => Convert.ToString(a)));
            }
        }
    }
}
