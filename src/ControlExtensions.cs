/*
 * Exposes the static lookups of ControlHelper and TypeHelper as extension methods, so they can be
 * called on the control, value or string itself. Each of these forwards its arguments unchanged
 * and returns the helper's result.
 */
using System;
using System.Windows.Forms;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;

namespace Velneto.RISr2.DataWindow.DataWindowBase
{
    /// <summary>
    /// Extension forms of the ControlHelper and TypeHelper lookups the code calls on controls,
    /// values and strings.
    /// </summary>
    public static class ControlExtensions
    {
        public static DataWindow FindParentDataWindow(this Control ctr)
        {
            return ControlHelper.FindParentDataWindow(ctr);
        }

        public static DWContainer FindDWC(this Control ctr)
        {
            return ControlHelper.FindDWC(ctr);
        }

        public static Control FindParentForm(this Control ctr)
        {
            return ControlHelper.FindParentForm(ctr);
        }

        public static Control FindParent(this Control ctr, Type type)
        {
            return ControlHelper.FindParent(ctr, type);
        }

        public static bool SetValue(this Control ctr, object value)
        {
            return ControlHelper.SetValue(ctr, value);
        }

        public static object ConvertToProperType(this object value, Type type)
        {
            return TypeHelper.ConvertToProperType(value, type);
        }

        /// <summary>
        /// This one is computed here rather than forwarded: null, empty and whitespace-only strings
        /// give true, so "  " counts as empty.
        /// </summary>
        public static bool IsNullEmptyOrSpaces(this string value)
        {
            return value == null || value.Trim().Length == 0;
        }
    }
}
