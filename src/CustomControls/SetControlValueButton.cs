/*
 * Button that, when clicked, writes up to three preset values into named controls of its parent
 * DataWindow, commits each change, then reloads that DataWindow's data. Each A/B/C control name
 * and value is a designer property stored in one Hashtable keyed by the property name, so a pair
 * is linked only by its letter prefix. ToString renders the table as sorted key/value lines.
 */
using Velneto.RISr2.DataWindow.DataWindowBase.Providers.Converters;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    public class SetControlValueButton : Button
    {
        /// <summary>
        /// The table holds only keys that were assigned; unassigned properties read back as an
        /// empty string through getVal.
        /// </summary>
        Hashtable mValueSet = new Hashtable();

        [TypeConverter(typeof(OtherValueConverter))]
        [System.ComponentModel.Category("_MainConfig")]
        [System.ComponentModel.Description("The control, on this form, which you want to set a value for.")]
        public string A_ControlToSet
        {
            get { return getVal("A_ControlToSet"); }
            set { SetVal("A_ControlToSet", value); }
        }
        [System.ComponentModel.Category("_MainConfig")]
        [System.ComponentModel.Description("The value for the 'A' control.  If the control is a date field, the string {NOW} can be used for the current date/time.")]
        public string A_ValueForControl
        {
            get { return getVal("A_ValueForControl"); }
            set { SetVal("A_ValueForControl", value); }
        }
        [TypeConverter(typeof(OtherValueConverter))]
        [System.ComponentModel.Category("_MainConfig")]
        [System.ComponentModel.Description("The control, on this form, which you want to set a value for.")]
        public string B_ControlToSet
        {
            get { return getVal("B_ControlToSet"); }
            set { SetVal("B_ControlToSet", value); }
        }
        [System.ComponentModel.Category("_MainConfig")]
        [System.ComponentModel.Description("The value for the 'B' control.  If the control is a date field, the string {NOW} can be used for the current date/time.")]
        public string B_ValueForControl
        {
            get { return getVal("B_ValueForControl"); }
            set { SetVal("B_ValueForControl", value); }
        }
        [TypeConverter(typeof(OtherValueConverter))]
        [System.ComponentModel.Category("_MainConfig")]
        [System.ComponentModel.Description("The control, on this form, which you want to set a value for.")]
        public string C_ControlToSet
        {
            get { return getVal("C_ControlToSet"); }
            set { SetVal("C_ControlToSet", value); }
        }
        [System.ComponentModel.Category("_MainConfig")]
        [System.ComponentModel.Description("The value for the 'C' control.  If the control is a date field, the string {NOW} can be used for the current date/time.")]
        public string C_ValueForControl
        {
            get { return getVal("C_ValueForControl"); }
            set { SetVal("C_ValueForControl", value); }
        }

        /// <summary>
        /// Keys are sorted so the text does not depend on Hashtable order. For example,
        /// A_ControlToSet "x" and A_ValueForControl "y" give a leading line break, then
        /// "A_ControlToSet: x" and "A_ValueForControl: y", each ending in a line break. A null
        /// value prints as the key and colon only.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            List<string> keys = new List<string>();
            foreach(string key in mValueSet.Keys)
            {
                keys.Add(key);
            }
            keys.Sort();
            sb.Append("\r\n");
            foreach (string key in keys)
            {
                sb.Append(key);
                sb.Append(": ");
                if (mValueSet[key]!= null)
                    sb.Append(mValueSet[key].ToString());
                sb.Append("\r\n");
            }
            return sb.ToString();
        }

        void SetVal(string key, string value)
        {
            mValueSet[key] = value;
        }
        string getVal(string key)
        {
            if (mValueSet.Contains(key))
                return mValueSet[key] as string;
            return "";
        }

        private DataWindow mDw = null;
        public SetControlValueButton()
            : base()
        {
        }

        /// <summary>
        /// Runs the same work as a user click; OnClick substitutes EventArgs.Empty for the null
        /// argument before Click handlers see it.
        /// </summary>
        public void DoClick()
        {
            OnClick(null);
        }

        protected override void OnClick(EventArgs e)
        {
            // mDw must be set here before SetControl runs, since SetControl both finds and commits
            // controls through it.
            mDw = ControlHelper.FindParentDataWindow(this);
            // Hashtable order is unspecified, so the A, B and C controls are not guaranteed to be
            // set in letter order.
            foreach (string key in mValueSet.Keys)
            {
                if (key.EndsWith("_ControlToSet") && mValueSet[key] != null)
                {
                    if (((string)mValueSet[key]).Length > 0)
                    {
                        string controlToSet = (string)mValueSet[key];
                        // The value key comes from text replacement, e.g. B_ControlToSet becomes
                        // B_ValueForControl. If that value was never assigned, the indexer yields
                        // null and null is passed on.
                        string valueToSetControlTo = (string)mValueSet[key.Replace("ControlToSet", "ValueForControl")];
                        SetControl(controlToSet, valueToSetControlTo);
                    }
                }
            }

            // The reload runs once, after every pair has been set and committed.
            mDw.LoadData();
            base.OnClick(e ?? EventArgs.Empty);
        }

        void SetControl(string ctrName, string value)
        {
            // This drops the first three characters and the last one of the stored name; for
            // example, a 12-character value keeps characters 3 through 10.
            ctrName = ctrName.Substring(3, ctrName.Length - 4);
            Control ctr = ControlHelper.FindControlByName(ctrName, mDw);
            ControlHelper.SetValue(ctr, value);
            mDw.CommitChanges(ctr);
        }
    }
}
