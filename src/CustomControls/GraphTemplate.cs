using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// Panel that only carries the graph field names as designer properties; it holds no drawing
    /// logic of its own.
    /// </summary>
    public class GraphTemplate : Panel
    {
#region Graph Properties
        /// <summary>
        /// The leading underscore in the category name sorts this group ahead of the others in the
        /// property grid.
        /// </summary>
        [System.ComponentModel.Category("_Graph Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Indicates the date field which supplies the data to be graphed on the X Axis")]
        [System.ComponentModel.TypeConverter(typeof(FieldNameConverter))]
        public string DateField
        {
            get { return mDateField; }
            set { mDateField = value; }
        }

        /// <summary>
        /// Indicates the field which supplies the data to be graphed on the Y Axis
        /// </summary>
        [System.ComponentModel.Category("_Graph Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Indicates the field which supplies the data to be graphed on the Y Axis")]
        [System.ComponentModel.TypeConverter(typeof(FieldNameConverter))]
        public string ValueField
        {
            get { return mValueField; }
            set { mValueField = value; }
        }

        /// <summary>
        /// Indicates the control which supplies a birthdate to the graph, switching the X axis
        /// of the graph to an age axis instead of a date axis.
        /// </summary>
        [System.ComponentModel.Category("_Graph Settings")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Indicates the control which supplies a birthdate to the graph, switching the X axis of the graph to an age axis instead of a date axis.")]
        public string BirthDateControl
        {
            get { return mBirthdateControl; }
            set { mBirthdateControl = value; }
        }

        /// <summary>
        /// The backing fields are public and start as empty strings, so an unset property reads as
        /// "" rather than null.
        /// </summary>
        public string mDateField = "";
        public string mValueField = "";
        public string mBirthdateControl = "";
#endregion
    }
}
