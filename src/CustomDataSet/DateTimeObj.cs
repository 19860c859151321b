/*
 * Wraps a DateTime that may be unset, for display and sorting. The parameterless constructor gives
 * an unset value and the DateTime constructor gives a set one. Equality goes through CompareTo,
 * and ToString shows an unset value as an empty string.
 */
#region System Using Directives

using System;
using System.Globalization;

using Velneto.RISr2.r2Common.Utils;

#endregion

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomDataSet
{
    //EBR 8379
    public class DateTimeObj : System.IComparable
    {
        private DateTime mDateTime;
        /// <summary>
        /// False until the DateTime constructor runs. No member changes either field afterwards, so
        /// an instance never changes state.
        /// </summary>
        private bool blnAssigned = false;

        public DateTimeObj()
        {
        }

        /// <summary>
        /// For an unset value this is default(DateTime), which is DateTime.MinValue.
        /// </summary>
        public DateTime Date
        {
            get
            {
                return mDateTime;
            }
        }

        public bool IsNull
        {
            get
            {
                return (!blnAssigned);
            }
        }

        public DateTimeObj(DateTime dt)
        {
            blnAssigned = true;
            mDateTime = dt;
        }

        public override bool Equals(object obj)
        {
            if(CompareTo(obj) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override string ToString()
        {
            if(blnAssigned == true)
            {
                // Formats with the current culture's short date pattern followed by the time
                // format string from DateTimeUtil.
                return mDateTime.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + DateTimeUtil.GetSystemTimeFormatString());
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Unset values sort after set ones. Unset against set gives 1, set against unset gives -1,
        /// two unset values give 0, and two set values compare their dates. Null or a
        /// non-DateTimeObj always gives -1, so Equals is false for them.
        /// </summary>
        public int CompareTo(object obj)
        {
            DateTimeObj thisObj = this;
            if(obj == null || !(obj is DateTimeObj))
            {
                return -1;
            }
            else
            {
                DateTimeObj otherObj = (DateTimeObj)obj;
                if(thisObj.blnAssigned == true && otherObj.blnAssigned == true)
                {
                    return thisObj.Date.CompareTo(otherObj.Date);
                }
                else if(thisObj.blnAssigned == false && otherObj.blnAssigned == false)
                {
                    return 0;
                }
                else if(thisObj.blnAssigned == false)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
        }
    }
}
