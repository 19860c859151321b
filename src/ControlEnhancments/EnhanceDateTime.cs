/*
 * Swaps a DateTimeSlicker for a VelnetoDateTimePicker whose mask input comes from the old
 * control's format, copies its properties over and disposes the original. When an on-screen
 * keyboard type other than NONE is set, the dropdown and right-side buttons are removed and the
 * picker is narrowed by 20 pixels. On Enter, GetMask expands the mask placeholders into culture
 * patterns and shows them as a tip. GetDate separately evaluates relative date formulas against
 * the clock or another picker in the DataWindow.
 */
using System;
using Velneto.RISr2.Lib;
using System.Windows.Forms;
using Infragistics.Win.UltraWinMaskedEdit;
using Velneto.RISr2.r2Lib.util;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers;
using Velneto.RISr2.DataWindow.DataWindowBase.CustomControls;

namespace Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments
{
    public class EnhanceDateTime : IEnhance
    {
        public Type ControlType { get { return typeof(r2Common.Controls.DateTimeSlicker); } }

        public Control DoEnhanement(Control ctr, DataWindow dw)
        {
            // The returned control replaces ctr, so later steps and the caller work on the new
            // picker.
            ctr = Replace((r2Common.Controls.DateTimeSlicker)ctr, dw);
            if (dw != null)
            {
                // When an on-screen keyboard applies, the picker loses its dropdown, has its
                // right-side buttons cleared and disposed, and is made 20 pixels narrower.
                if (!dw.fieldInfoProvider.GetOnScreenKeyboardType(ctr).Equals("NONE"))
                {
                    ((VelnetoDateTimePicker)(ctr)).DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
                    ControlHelper.ClearControlsWithDispose(((VelnetoDateTimePicker)ctr).ButtonsRight);
                    ctr.Width -= 20;

                }
            }

            if (dw != null)
                dw.registerFocusVisualization(ctr, "Enter");
            // The Enter mask tip is registered even when there is no DataWindow.
            EventHelper.RegisterEvent(ctr, "Enter", new EventHandler(dst_Enter));

            return ctr;
        }

        /// <summary>
        /// Turns placeholders into current-culture patterns, then into mask tokens. For a short
        /// date pattern MM/dd/yyyy, M→mm gives mmmm/dd/yyyy and d→dd gives mmmm/dddd/yyyy; the mmmm
        /// and dddd steps then fold it back to mm/dd/yyyy. A time pattern h:mm tt becomes hh:mm
        /// AM|PM using the culture's designators. A null MaskInput yields an empty string.
        /// </summary>
        public static string GetMask(Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dtp)
        {
            if (dtp.MaskInput == null)
            {
                VSDebug.WriteLine("MaskInput should be set to something such as: {DATE}, {TIME} or {longtime}");
                return "";
            }
            string mask = dtp.MaskInput;

            mask = mask.Replace("{DATE}", System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern);
            mask = mask.Replace("{TIME}", System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern);

            mask = mask.Replace("{Date}", System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern);
            mask = mask.Replace("{Time}", System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern);
            mask = mask.Replace("{date}", System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern);
            mask = mask.Replace("{time}", System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern);
            mask = mask.Replace("{longtime}", System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern);

            // Cultures without AM/PM designators lose the " tt" part, which would otherwise become
            // a lone "|" below.
            if (System.Globalization.DateTimeFormatInfo.CurrentInfo.AMDesignator.Length == 0 || System.Globalization.DateTimeFormatInfo.CurrentInfo.PMDesignator.Length == 0)
            {
                mask = mask.Replace(" tt", "").Trim();
            }

            mask = mask.Replace("M", "mm").Replace("d", "dd").Replace("mmmm", "mm").Replace("dddd", "dd").Replace("h", "hh").Replace("tt", System.Globalization.DateTimeFormatInfo.CurrentInfo.AMDesignator + "|" + System.Globalization.DateTimeFormatInfo.CurrentInfo.PMDesignator);
            return mask;
        }

        /// <summary>
        /// Gives an editor outside any DataWindow the same styling, a date and time mask, and the
        /// Enter mask tip.
        /// </summary>
        public static void EnhanceNonDWControl(Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dt) 
        {
            DoVelnetoDTPickerEnhance(dt, DateTimePickerFormat.Long, null);
            EventHelper.RegisterEvent(dt, "Enter", new EventHandler(dst_Enter));
        }


        /// <summary>
        /// Shared Enter handler: it clears any picker tooltip from the DataWindow, then shows the
        /// expanded mask while the control is visible and the mask is non-empty.
        /// </summary>
        static void dst_Enter(object sender, EventArgs e)
        {
            Control ctr=(Control)sender;
            if (ctr.IsDisposed)
                return;
            DataWindow dw = ControlHelper.FindParentDataWindow(ctr);
            if(dw!=null)
                if( ctr is VelnetoDateTimePicker)
                    dw.toolTip.SetToolTip(ctr, "");
            
            string mask = GetMask((Infragistics.Win.UltraWinEditors.UltraDateTimeEditor)ctr);
            if (ctr.Visible && mask.Length > 0)
                MaskTip.DisplayMask(mask, ctr);
        }
        /// <summary>
        /// MinDate and MaxDate are read from the new picker before properties are copied and
        /// written back afterwards, so whatever the copy sets for them is replaced by the picker's
        /// own values. The original control is disposed after copying.
        /// </summary>
        static Control Replace(r2Common.Controls.DateTimeSlicker dts, DataWindow dw)
        {
            VelnetoDateTimePicker sdt = new VelnetoDateTimePicker();

            sdt.Value = null;//This is needed for proper mask behavior.

            DoVelnetoDTPickerEnhance(sdt, dts.Format, dts.CustomFormat);

            sdt.Appearance.ForeColor = dts.FontColor;
            System.DateTime minbound = sdt.MinDate;
            System.DateTime maxbound = sdt.MaxDate;
            sdt.Parent = (Control)dts.Parent;
            RuntimeConfigurableControlEnhancement.CopyOverProperties((Control)dts, sdt, dw);
            dts.Dispose();
            sdt.MinDate = minbound;
            sdt.MaxDate = maxbound;

            return sdt;
        }

        /// <summary>
        /// Maps the old control's format to a mask: Time gives {time} with no dropdown, Short gives
        /// {date}, and Long gives {date} {time}. For Custom formats, the culture's short date,
        /// short time and long time patterns are turned back into placeholders in that order. The
        /// dropdown then shows on mouse enter only when a {date} part remains.
        /// </summary>
        static void DoVelnetoDTPickerEnhance(Infragistics.Win.UltraWinEditors.UltraDateTimeEditor udt, 
            DateTimePickerFormat dateTimePickerFormat, string format) 
        {
            udt.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.NextSection;
            udt.AlwaysInEditMode = false;
            udt.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            udt.UseAppStyling = false;
            udt.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            udt.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;

            if (dateTimePickerFormat == DateTimePickerFormat.Time)
            {
                udt.MaskInput = "{time}";
                udt.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            }
            else if (dateTimePickerFormat == DateTimePickerFormat.Short)
            {
                udt.MaskInput = "{date}";
            }
            else if (dateTimePickerFormat == DateTimePickerFormat.Long)
            {
                udt.MaskInput = "{date} {time}";
            }
            else if (dateTimePickerFormat == DateTimePickerFormat.Custom)
            {
                udt.MaskInput = format;
                string convert = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
                string convert2 = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
                string convert3 = System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern;

                udt.MaskInput = udt.MaskInput.Replace(convert, "{date}");
                udt.MaskInput = udt.MaskInput.Replace(convert2, "{time}");
                udt.MaskInput = udt.MaskInput.Replace(convert3, "{longtime}");
                if (!udt.MaskInput.Contains("{date}"))
                {
                    udt.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
                }
                else
                {
                    udt.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
                }
            }

        }

        /// <summary>
        /// Evaluates formulas like those listed below. "{today_start-2d+3h}" becomes "{today_start
        /// -2d +3h " and splits into three parts: midnight today, minus two days, plus three hours.
        /// Units are y, m (months), d, h and s, and parts of two characters or less are ignored.
        /// Unknown units, bad numbers, an unknown control name or a result still at
        /// DateTime.MinValue return false. dateTime is assigned even then, except on the early
        /// returns.
        /// </summary>
        public static bool GetDate(DataWindow dw, string dateFormula, ref DateTime dateTime)
        {
            // {now+-2d-2h-10s}
            // {today_start+-2d-2h-10s}
            // {today_end +-2d-2h-10s}
            // {YYYY/MM/DD}
            // {c:controlnametolookup+-2y}

            if (dateFormula.Trim().Length == 0)
            {
                return false;
            }

            #region parse datetime string
            dateFormula = dateFormula.Replace(" ", "");
            dateFormula = dateFormula.Replace("}", " ");
            dateFormula = dateFormula.Replace("+", " +");
            dateFormula = dateFormula.Replace("-", " -");
            String[] parts = dateFormula.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            DateTime time = DateTime.MinValue;
            foreach (string part in parts)
            {
                string datePart = part.StartsWith("{") ? part.Substring(1) : part;
                if (part.StartsWith("{now"))
                {
                    time = DateTime.Now;
                    continue;
                }
                else if (part.StartsWith("{today_start"))
                {
                    time = DateTime.Now.Date;
                    continue;
                }
                else if (part.StartsWith("{today_end"))
                {
                    // today_end is the next midnight.
                    time = DateTime.Now.Date; time = time.AddDays(1);
                    continue;
                }
                else if (datePart.Length == 10 && datePart[4] == '/' && datePart[7] == '/')
                {
                    // A ten-character part with slashes at positions 4 and 7 is read as
                    // year/month/day; an invalid value makes DateTime throw, and the method
                    // returns false.
                    try
                    {
                        int year = int.Parse(datePart.Substring(0, 4));
                        int month = int.Parse(datePart.Substring(5, 2));
                        int day = int.Parse(datePart.Substring(8, 2));
                        time = new DateTime(year, month, day);
                        continue;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                else if (part.StartsWith("{c:"))
                {
                    string header = part.Substring(3, part.Length - 3);
                    if (dw == null)
                    {
                        return false;
                    }
                    // Control names are matched upper-cased; a control that is found but is not a
                    // picker leaves time unchanged.
                    if (!dw.mControlsHashed.ContainsKey(header.ToUpper()))
                        return false;
                    Control control = dw.mControlsHashed[header.ToUpper()]; ;
                    if (control is VelnetoDateTimePicker)
                    {
                        time = ((VelnetoDateTimePicker)control).DateTime;
                    }
                    continue;
                }
                else if (part.Length > 2)
                {
                    // The sign comes from the first character and the unit from the last, so +12h
                    // adds 12 hours; a part that does not start with + or - returns false.
                    char last = part[part.Length - 1];
                    string sNum = part.Substring(1, part.Length - 2);
                    try
                    {
                        if (part[0] != '-' && part[0] != '+')
                            return false;
                        int num = int.Parse(sNum);
                        if (part[0] == '-')
                            num = num * -1;
                        switch (last)
                        {
                            case 'y':
                                time = time.AddYears(num);
                                break;
                            case 'm':
                                time = time.AddMonths(num);
                                break;
                            case 'd':
                                time = time.AddDays(num);
                                break;
                            case 'h':
                                time = time.AddHours(num);
                                break;
                            case 's':
                                time = time.AddSeconds(num);
                                break;
                            default:
                                return false;
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                    continue;
                }
            }
            #endregion

            dateTime = time;
            if (time == DateTime.MinValue)
            {
                return false;
            }
            return true;
        }
    }

}
