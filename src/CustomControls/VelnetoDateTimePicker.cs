/*
 * Extends a date/time editor with typed relative-date shortcuts, keyboard movement between date
 * groups, a custom calendar button and validation tied to the enclosing data window. The
 * constructor wires handlers by event name, and the first Layout pass sets up the drop-down button
 * once. Key presses fill a buffer that Enter turns into year, month and day offsets, while Ctrl+N
 * and Ctrl+P select the next or previous separator-delimited group. Value changes, Leave and
 * LostFocus all go through DoValidation, which consults the parent data window's validation
 * provider and its error provider. The handlers share the key buffer, the lazily found error
 * provider, the drop-down flag and the first-layout and leave toggles.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinTabControl;
using Velneto.RISr2.r2Common.Interfaces;
using Velneto.RISr2.DataWindow.DataWindowBase.ControlEnhancments;
using Velneto.RISr2.DataWindow.DataWindowBase.Properties;
using System.Text.RegularExpressions;
using Velneto.RISr2.Lib.util;
using Velneto.RISr2.r2Lib.util;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    /// <summary>
    /// Implements IDateControlWithShortcutKeys, and its Value property hides the base one, so
    /// callers holding a base-typed reference skip the time-only date handling.
    /// </summary>
    [ToolboxBitmap(typeof(DateTimePicker))]
    public class VelnetoDateTimePicker : UltraDateTimeEditor, IDateControlWithShortcutKeys
    {
        /// <summary>
        /// Holds the characters typed since the control was entered or since the last Enter key.
        /// Only the Enter event and an applied shortcut empty it.
        /// </summary>
        StringBuilder mKeysPressed;

        /// <summary>
        /// Looks up the parent data window on every read and evaluates its minimum-date validation
        /// formula for this control. minDate starts at DateTime.MinValue, so that value comes back
        /// when GetDate leaves the ref argument untouched. With no parent window, the result is
        /// DateTime.MinValue.
        /// </summary>
        public DateTime ValidMinDateTime
        {
            get
            {
                DataWindow dw = Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.FindParentDataWindow(this);
                if (dw != null && this != null)
                {
                    DateTime minDate = DateTime.MinValue;
                    EnhanceDateTime.GetDate(
                        dw,
                        dw.validationiProvider1.getVEMinDateFormula(this, "validation"),
                        ref minDate
                    );
                    return minDate;
                }
                else return DateTime.MinValue;
            }
        }


        /// <summary>
        /// Mirrors ValidMinDateTime with the maximum-date formula; it falls back to
        /// DateTime.MaxValue when there is no parent window or the ref value is left unchanged.
        /// </summary>
        public DateTime ValidMaxDateTime
        {
            get
            {
                DataWindow dw = Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.FindParentDataWindow(this);
                if (dw != null && this != null)
                {
                    DateTime maxDate = DateTime.MaxValue;
                    EnhanceDateTime.GetDate(
                        dw,
                        dw.validationiProvider1.getVEMaxDateFormula(this, "validation"),
                        ref maxDate
                    );
                    return maxDate;
                }
                else return DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Most handlers are attached through EventHelper.RegisterEvent by event name, while
        /// BeforeDropDown is attached directly. UserPaint is set on the control style.
        /// </summary>
        public VelnetoDateTimePicker()
            : base()
        {
            this.mKeysPressed = new StringBuilder();

            Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(this, "Enter", 
                new System.EventHandler(this.VelnetoDateTimePicker_Enter)
            );
            Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(this, "Layout",
                new System.Windows.Forms.LayoutEventHandler(this.VelnetoDateTimePicker_Layout)
            );
            Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(this, "KeyPress",
                new System.Windows.Forms.KeyPressEventHandler(this.VelnetoDateTimePicker_KeyPressed)
            );
            Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(this, "KeyDown",
                new System.Windows.Forms.KeyEventHandler(this.VelnetoDateTimePicker_KeyDown)
            );
            Velneto.RISr2.Lib.util.EventHelper.RegisterEvent(this, "Click",
                new System.EventHandler(this.VelnetoDateTimePicker_Click)
            );

            this.SetStyle(ControlStyles.UserPaint, true);
            this.BeforeDropDown +=new System.ComponentModel.CancelEventHandler(VelnetoDateTimePicker_BeforeDropDown);
        }

        /// <summary>
        /// The left and right arrows are each replaced by two editor actions given as raw enum
        /// values. Both end with the same action that a click performs, so an arrow move and a
        /// click leave the editor in the same state.
        /// </summary>
        private void VelnetoDateTimePicker_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Left)
            {
                PerformAction((MaskedEditAction)6, false, false);
                e.Handled = true;
                PerformAction((MaskedEditAction)14, false, false);
            }
            if (e.KeyCode == Keys.Right)
            {
                PerformAction((MaskedEditAction)5, false, false);
                e.Handled = true;
                PerformAction((MaskedEditAction)14, false, false);
            }
        }

        private void VelnetoDateTimePicker_Click(object sender, EventArgs e)
        {
            PerformAction((MaskedEditAction)14, false, false);
        }

        /// <summary>
        /// Sets IsDropDownOpen before the base call. When the global GUI configuration asks for
        /// week numbers, it takes the open drop-down as a MonthCalendar, turns on week numbers,
        /// then shifts the host 9 pixels left and sizes it to the calendar.
        /// </summary>
        protected override void OnAfterDropDown(EventArgs args)
        {
            this.IsDropDownOpen = true;

            if (Velneto.RISr2.r2Common.Utils.GUIConfiguration.getInstance().UseWeekNumbersInCalendars)
            {
                var dd = Infragistics.Win.DropDownManager.GetCurrentDropDownControl(this) as MonthCalendar;

                //Flip the on Week Number Property
                dd.ShowWeekNumbers = true;

                // Re-align the dropdown so that it lines up with the textbox
                dd.Parent.Bounds = new Rectangle(dd.Parent.Bounds.X - 9, dd.Parent.Bounds.Y, dd.Width, dd.Height);
            }

            base.OnAfterDropDown(args);
        }
        /// <summary>
        /// Clears the flag that OnAfterDropDown and ddb_BeforeDropDown set.
        /// </summary>
        protected override void OnAfterCloseUp(EventArgs args)
        {
            this.IsDropDownOpen = false;
            base.OnAfterCloseUp(args);
        }

        /// <summary>
        /// Puts today's date in an empty editor before the calendar opens, so the calendar always
        /// starts from a date.
        /// </summary>
        void VelnetoDateTimePicker_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //set default date if value null
            if (this.Value == null)
            {
                Value = DateTime.Today;

            }
        }

        /// <summary>
        /// Added to ButtonsRight only on the first layout pass, and only when the drop-down style
        /// starts at the raw value 1.
        /// </summary>
        DropDownEditorButton ddb = new DropDownEditorButton("Cal");

        /// <summary>
        /// The border is removed on every layout, but the rest runs once because of bFirstHit.
        /// Layout fires many times, and without the guard each pass would add the button again and
        /// register its handlers again.
        /// </summary>
        void VelnetoDateTimePicker_Layout(object sender, LayoutEventArgs e)
        {
            this.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            if(bFirstHit)
            {
                bFirstHit = false;
                // In this branch the built-in button is forced to Always and the custom button is
                // added, with a Label as its control. Its BeforeDropDown opens the editor's own
                // calendar, and a draw filter paints the calendar image, swapped on hover by the
                // mouse handlers. Otherwise the right-side buttons are cleared and disposed.
                if (this.DropDownButtonDisplayStyle == (ButtonDisplayStyle)1)
                {
                    this.DropDownButtonDisplayStyle = ButtonDisplayStyle.Always;
                    this.ButtonsRight.Add(ddb);
                    ddb.ButtonStyle = (Infragistics.Win.UIElementButtonStyle)9;

                    ddb.Control = new Label();
                    ddb.Control.Text = "test";

                    EventHelper.RegisterEvent(ddb, "BeforeDropDown",
                        new Infragistics.Win.UltraWinEditors.BeforeEditorButtonDropDownEventHandler(ddb_BeforeDropDown));
                    EventHelper.RegisterEvent(this, "AfterCloseUp",
                       new System.EventHandler(this.VelnetoDateTimePicker_AfterCloseUp));

                    this.DrawFilter = new MyDrawFilter(Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.Calendar_norm);
                    ddb.Control.Size = new System.Drawing.Size(15,18);

                    EventHelper.RegisterEvent(this, "MouseEnter",
                        new System.EventHandler(this.VelnetoDateTimePicker_MouseEnter));
                    EventHelper.RegisterEvent(this, "MouseLeave",
                       new System.EventHandler(this.VelnetoDateTimePicker_MouseLeave));
                }
                else
                {
                    this.DropDownButtonDisplayStyle = ButtonDisplayStyle.Always;
                    Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.ClearControlsWithDispose(this.ButtonsRight);
                }
            }
        }


        /// <summary>
        /// The images are loaded from resources on the first hover or leave and reused afterwards.
        /// Each mouse event still builds a new draw filter around the cached image.
        /// </summary>
        private Image calendarHoverImage;
        private Image calendarNormImage;

        private void VelnetoDateTimePicker_MouseEnter(object sender, EventArgs e)
        {
            this.DrawFilter = new MyDrawFilter(calendarHoverImage ?? (calendarHoverImage = Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.Calendar_hover));
        }

        private void VelnetoDateTimePicker_MouseLeave(object sender, EventArgs e)
        {
            this.DrawFilter = new MyDrawFilter(calendarNormImage ?? (calendarNormImage = Velneto.RISr2.DataWindow.DataWindowBase.Properties.Resources.Calendar_norm));
        }

        /// <summary>
        /// Registered only when the custom button is added. After the calendar closes it clears the
        /// open flag and, if the control still has focus, raises Enter again, so the key buffer is
        /// reset and the error provider is picked up.
        /// </summary>
        void VelnetoDateTimePicker_AfterCloseUp(object sender, EventArgs e)
        {
            this.IsDropDownOpen = false;
            if (this.Focused)
            {
                this.OnEnter(null);
            }
        }

        /// <summary>
        /// Cancels the button's own drop-down, which would show its Label, and opens the editor's
        /// calendar instead, setting the flag first.
        /// </summary>
        private void ddb_BeforeDropDown(object sender, BeforeEditorButtonDropDownEventArgs e)
        {
            e.Cancel =true;
            this.IsDropDownOpen = true;
            this.DropDown();
        }

        /// <summary>
        /// Paints an image over editor buttons. The check compares exact types, so a subclass of
        /// EditorButtonUIElement is not painted. The image is drawn at its own size, inset one
        /// pixel from the button's inner rectangle, and returning true reports the element as
        /// drawn.
        /// </summary>
        public class MyDrawFilter : Infragistics.Win.IUIElementDrawFilter
        {
            private Image img;
            public MyDrawFilter(Image newImage)
            {
                this.img = newImage;
            }


            #region IUIElementDrawFilter Members

            public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
            {

                if (drawParams.Element.GetType() == typeof(EditorButtonUIElement))
                {
                    Int16 SHIFT = 1;
                    Rectangle rect = new Rectangle(drawParams.Element.RectInsideBorders.X + SHIFT,
                        drawParams.Element.RectInsideBorders.Y + SHIFT, img.Width, img.Height);
                    drawParams.DrawImage(img, rect, true, null);
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Asks for the phases given as raw value 2052 on editor buttons only. DrawPhase.None
            /// for every other element means DrawElement is never asked to draw them.
            /// </summary>
            public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
            {
                if (drawParams.Element.GetType() == typeof(EditorButtonUIElement))
                {
                    return (Infragistics.Win.DrawPhase)2052;
                }
                return DrawPhase.None;
            }
            #endregion
        }

        #region Error provider and drop down state
        /// <summary>
        /// Filled lazily from the parent data window's errProvider in the Enter handler or
        /// DoValidation. It stays null while no parent window can be found.
        /// </summary>
        Velneto.RISr2.r2Common.Controls.ErrorProviderFixed ep = null;

        /// <summary>
        /// Set on every path that opens the calendar and cleared by both close-up paths.
        /// </summary>
        public bool IsDropDownOpen = false;

        bool bFirstHit = true;

        #endregion
        #region Detect 'n' and 'p' being pressed
        /// <summary>
        /// Delimiters that mark the date and time groups for Ctrl+N and Ctrl+P selection.
        /// </summary>
        static char[] arrOfSpliters = new char[] { ' ', '.', ',', '-', ':', '-', '\\', '/' };
        /// <summary>
        /// Empties the shortcut buffer on every entry. The first entry inside a data window also
        /// focuses the control and caches the window's error provider.
        /// </summary>
        private void VelnetoDateTimePicker_Enter(object sender, EventArgs e)
        {
            this.mKeysPressed.Remove(0, this.mKeysPressed.Length);
            if (this.ep == null)
            {
                if (Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.FindParentDataWindow(this) != null)
                {
                    this.Focus();
                    this.ep = Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.FindParentDataWindow(this).errProvider;
                }
            }
        }
        /// <summary>
        /// Does nothing outside a data window. Shortcuts are live when this control's field info
        /// enables them or the global configuration enables them for every date picker. Enter
        /// applies the buffer and empties it, and any other character is appended, so typing
        /// "+2y-3d" and then Enter applies both terms.
        /// </summary>
        private void VelnetoDateTimePicker_KeyPressed(object sender, KeyPressEventArgs e)
        {
            if (Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.FindParentDataWindow(this) == null)
                return;

            if (Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.ControlHelper.FindParentDataWindow(this).fieldInfoProvider.GetEnableShortcutKeys(this)
                || Velneto.RISr2.r2Common.Utils.GUIConfiguration.getInstance().DateShortcutEnabledForAllSlickers)
            {
                if (e.KeyChar == '\r')
                {
                    this.HandleDateShortcut();
                    this.mKeysPressed.Remove(0, this.mKeysPressed.Length);                
                }
                else
                {
                    // append, so you can support stuff like +2y+32d-12m
                    this.mKeysPressed.Insert(this.mKeysPressed.Length, e.KeyChar);
                }
            }              
           
        }

        /// <summary>
        /// The pattern is anchored at the end, so only trailing terms count and earlier typing is
        /// ignored. Splitting on signs gives the terms, and the signs are collected in the same
        /// order, so signArr[i] belongs to numbers[i]. For example, with the value 2020-01-31 and
        /// the buffer "+1m-1d", AddMonths(+1) gives 2020-02-29 and AddDays(-1) gives 2020-02-28.
        /// Digits beyond the Int32 range make Convert.ToInt32 throw, and a result outside the
        /// DateTime range makes the Add call throw.
        /// </summary>
        private void HandleDateShortcut()
        {
            String s = this.mKeysPressed.ToString();
            // Matches up to three signed terms at the end of the buffer, such as "+2y-3d". The
            // unit class also accepts '|'.
            String p = "(([+-]\\d+[y|m|d]){1,3})$";
            Match m = Regex.Match(s, p);
            if(m.Success)
            {
                String value = m.Value;
                String[] numbers = value.Split(new Char[] { '+', '-' }, StringSplitOptions.RemoveEmptyEntries);
                Char[] signArr = value.Where(c => c.Equals('+') | c.Equals('-')).ToArray();

                // An empty editor counts from the current date and time, so its time part is kept.
                DateTime datetimeValue = (this.Value == null) ? DateTime.Now : (DateTime)this.Value;
                for (int i = 0; i < numbers.Length; i++)
                {
                    // Removes the unit letter, leaving only the digits to join with the sign.
                    string digit = numbers[i].Substring(0, numbers[i].Length - 1);
                    switch (numbers[i][numbers[i].Length - 1].ToString().ToUpper())
                    {
                        case "Y":
                            datetimeValue = datetimeValue.AddYears(Convert.ToInt32(signArr[i].ToString() + digit));
                            break;
                        case "M":
                            datetimeValue = datetimeValue.AddMonths(Convert.ToInt32(signArr[i].ToString() + digit));
                            break;
                        case "D":
                            datetimeValue = datetimeValue.AddDays(Convert.ToInt32(signArr[i].ToString() + digit));
                            break;
                        default:
                            break;
                    }
                }
                // Assigns through this class's Value setter, so a time-only mask also updates the
                // stored date part.
                this.Value = datetimeValue;
            }
        }

        /// <summary>
        /// Escape calls the base OnLeave directly, which skips this class's leave validation, then
        /// clears the error. Escape is not passed to the base preview handler, but the other keys
        /// are.
        /// </summary>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                base.OnLeave(null);
                ValidationiProvider.MySetError(ep, this, "");
            }
            else
            {
                if (e.Modifiers == Keys.Control && e.KeyCode == Keys.N)
                {
                    // Wraps forward navigation. When the selection reaches the end of the text,
                    // the caret moves to index 1 with nothing selected, so the next step selects
                    // the first group. For example, with "01/02/2020" and "2020" selected (start
                    // 6, length 4), the caret goes to 1 and "01" is then selected.
                    if (SelectionLength > 0 && SelectionStart + SelectionLength >= this.Text.Length)
                    {
                        SelectionStart = 1;
                        SelectionLength = 0;
                    }
                    SelectGroup(1);
                }
                else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.P)
                {
                    SelectGroup(-1);
                }
                else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.R)
                {
                    // Moves focus on twice and pumps pending messages, so the focus-change
                    // handling runs before the value is cleared.
                    this.SelectNextControl(this, true, true, true, true);
                    this.SelectNextControl(this, true, true, true, true);
                    Application.DoEvents();
                    this.Value = null;
                }
                base.OnPreviewKeyDown(e);
            }
        }

        /// <summary>
        /// Selects a whole group, meaning the characters between separators, according to the
        /// direction p. With no selection, the group around the caret is chosen. Forward starts
        /// after the next separator, and backward goes back two separators. The end is always the
        /// next separator or the end of the text. For example, with "01/02/2020" and "01" selected,
        /// forward gives i=3, j=5 and selects "02", and backward from "02" gives i=0, j=2. Any
        /// exception is written to VSDebug and leaves the selection as it was.
        /// </summary>
        private void SelectGroup(int p)
        {
            try
            {
                int i = this.SelectionStart;
                string z = this.Text;

                //move the point to the left by 1
                if (i == z.Length)
                {
                    i--;
                }

                Console.Write("\r\n" + z + "len:" + this.SelectionLength);
                //If there is no selection, lets find the start and end points of the current group
                if (this.SelectionLength == 0 || ((z.IndexOfAny(arrOfSpliters, this.SelectionStart) == -1 && p > 0)))
                {
                    //find out if the selection is a separator, if it is then move left one char
                    int u = z.LastIndexOfAny(arrOfSpliters, i);
                    // When the caret sits on a separator at a position other than 0, the search
                    // restarts one character to the left, so the group before the separator is
                    // taken. For example, with the caret on the '/' at index 2 of "01/02/2020", i
                    // becomes 0 and "01" is selected.
                    if (u == this.SelectionStart && u != 0)
                    {
                        i = z.LastIndexOfAny(arrOfSpliters, i - 1);
                    }
                    else
                    {
                        i = u;
                    }
                    Console.Write("a " + i);
                    //move to the end of the special character
                    if (i == -1)
                    {
                        i = 0;
                    }
                    else
                    {
                        i += 1;
                    }
                    Console.Write("b " + i);
                }
                else
                {
                    if (p > 0) //go forward if greater than 0
                    {
                        i = z.IndexOfAny(arrOfSpliters, i);
                        i += 1;
                        Console.Write("c " + i);
                    }
                    else //go backwards if less than 0
                    {
                        i = z.LastIndexOfAny(arrOfSpliters, i);
                        if (i == -1)
                        {
                            i = 0;
                        }
                        else
                        {
                            i -= 1; 
                            Console.Write("d " + i);
                            i = z.LastIndexOfAny(arrOfSpliters, i);
                            if (i == -1)
                            {
                                i = 0;
                            }
                            else
                            {
                                i += 1;
                            }
                        }
                        Console.Write("e " + i);
                    }
                }
                int j = z.IndexOfAny(arrOfSpliters, i);
                if (j == -1)
                {
                    j = z.Length;
                }
                Console.Write("z " + j);
                //we do have a selection now!
                base.SelectionStart = i;
                base.SelectionLength = j - i;
            }
            catch (Exception ex)
            {
                VSDebug.WriteLine(ex.Message);
                VSDebug.WriteLine(ex.StackTrace);
            }
        }
        #endregion

        #region Value
        /// <summary>
        /// The date used for time-only masks. It starts as today and is replaced by whatever
        /// DateTime the setter receives.
        /// </summary>
        DateTime prevDatePart = DateTime.Today;
        /// <summary>
        /// Applies only when MaskInput lacks "DATE" in any case. The setter records the whole
        /// assigned DateTime, and the getter joins that date with the editor's current time. For
        /// example, after setting 2021-03-04 10:00 under a time mask, an edited 11:30 reads back as
        /// 2021-03-04 11:30. Milliseconds come from the editor value.
        /// </summary>
        public new object Value
        {
            get
            {
                object o = base.Value;
                if (this.MaskInput != null && o is DateTime && !((string)this.MaskInput).ToUpper().Contains("DATE"))
                {
                    DateTime dtVal = (DateTime)o;
                    o = new DateTime(prevDatePart.Year, prevDatePart.Month, prevDatePart.Day, dtVal.Hour, dtVal.Minute, dtVal.Second,dtVal.Millisecond);
                }
                return o;
            }
            set
            {
                if (this.MaskInput != null && value is DateTime && !((string)this.MaskInput).ToUpper().Contains("DATE"))
                {
                   prevDatePart = (DateTime)value;
                }
                base.Value = value;
            }
        }

        /// <summary>
        /// Reading Editor.Value in edit mode throws for impossible dates. When the message mentions
        /// an invalid day, the text is repaired and the method returns without raising
        /// ValueChanged. Any other exception also returns at once.
        /// </summary>
        protected override void OnValueChanged(EventArgs args)
        {
            try
            {
                object i = this.Editor.IsInEditMode ? this.Editor.Value : null; // Error catching if date is out of range
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Invalid day for") || e.Message.Contains(" invalid date"))
                {
                    // The separator is the first character of the text that is neither a digit nor
                    // the '_' placeholder, or '/' if there is none. The day segment is the first
                    // mask segment containing d or D. With no such segment, dayPos runs past every
                    // segment and the text is rebuilt unchanged.
                    string sMask = EnhanceDateTime.GetMask(this);
                    string sCurVal = this.Editor.CurrentEditText;
                    char sep = '/';
                    foreach (char c in sCurVal)
                    {
                        if (!(char.IsDigit(c) || c == '_'))
                        {
                            sep = c;
                            break;
                        }
                    }
                    string[] crVal = sCurVal.Split(sep);
                    string[] maskArr = sMask.Split(sep);

                    int dayPos = 0;
                    bool bDayNotFound = false;
                    foreach (string s in maskArr)
                    {
                        if (s.Contains("d") || s.Contains("D"))
                        {
                            bDayNotFound = true;
                            break;
                        }
                        dayPos++;
                    }
                    string val = "";
                    int x = 0;
                    foreach (string s in crVal)
                    {
                        string subVal = s;
                        int iVal = 0;
                        // Only a two-character day above 12 is changed, lowered by one for each
                        // pass. For example, the mask "mm/dd/yyyy" with "02/30/2021" becomes
                        // "02/29/2021".
                        if (subVal.Length == 2 && x == dayPos)
                        {
                            int.TryParse(subVal, out iVal);
                            if(iVal > 12)
                            {
                                iVal--;
                                subVal = iVal.ToString();
                            }
                        }
                        val += subVal + sep.ToString();
                        x++;
                    }

                    if (val.Length > 0)
                    {
                        val = val.Substring(0, val.Length - 1);
                    }
                    this.Text = val;
                }
                return;
            }
            // Text with no digits in edit mode clears Value. Text that still contains "__" is only
            // partly typed, so processing stops there.
            if (this.EditorTextIsNull())
            {
                this.Value = null;
            }
            else
            {
                if (this.Editor.IsInEditMode)
                {
                    if (this.Editor.CurrentEditText.ToString().Contains("__"))
                    {
                        return;
                    }
                }
            }
            // When Value and the editor's value sit at opposite ends of the MinDate to MaxDate
            // range, the editor is set back to Value and the change is not raised.
            if (!EditorTextIsNull() && Value != null && 
                (
                (((DateTime)Value == this.MaxDate) && ((DateTime)Editor.Value) == this.MinDate) ||
                (((DateTime)Value == this.MinDate) && ((DateTime)Editor.Value) == this.MaxDate)
                )
               )
            {
                Editor.Value = Value;
                return;
            }
            // The event is raised first. Validation is then skipped while the parent window is
            // clearing, and otherwise runs in value-change mode only when the date is valid.
            base.OnValueChanged(args);

            DataWindow dw = DWHelpers.ControlHelper.FindParentDataWindow(this);
            if (dw != null)
            {
                if (dw.mBlnClearing)
                {
                    return;
                }
            }


            if (IsDateValid)
            {
                DoValidation(true);
            }
        }

        /// <summary>
        /// True only when the editor is in edit mode and its text has no digit, as in "__/__/____".
        /// It is false when there is no editor or the editor is not editing.
        /// </summary>
        public bool EditorTextIsNull()
        {
            if (Editor == null)
                return false;
            if (!Editor.IsInEditMode)
            {
                return false;
            }
            bool b = false;
            string s=Editor.CurrentEditText.ToString();
            for(int i=0;i<s.Length;i++)
            {
                char c=s[i];
                if (char.IsDigit(c))
                {
                    b = true;
                    break;
                }
            }
            return !b;
        }
        #endregion
        #region Fix validation on dates that are invalid.  If they are invalid right away fix to a valid formate before allowing the user to tab out.
        /// <summary>
        /// The base LostFocus runs only inside the shared validation, but the style manager's leave
        /// handling runs every time.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            LostFocus_Leave_Validation(e);
            //call style manager methods
            Velneto.RISr2.DataWindow.DataWindowBase.DWHelpers.StyleManager.ctr_Leave(this, null);
        }

        /// <summary>
        /// Pulls focus back while the date is invalid and non-empty. The base LostFocus, and so the
        /// LostFocus event, is raised only when validation passes or the value is empty.
        /// </summary>
        void LostFocus_Leave_Validation(EventArgs e)
        {
            if (!IsDateValid && this.Value != null)
            {
                this.Focus();
            }

            if (DoValidation() || this.Value == null)
            {
                base.OnLostFocus(e);
            }
        }
        
        public bool DoValidation()
        {
            return this.DoValidation(false);
        }
        #region Validation on Date (Allow slicker to revert back to most acceptable date.
        /// <summary>
        /// A disabled or hidden control always passes, and so does a control with no error provider
        /// and no parent window. An empty required field fails with "A value is required."; an
        /// empty optional field continues to the date check.
        /// </summary>
        public bool DoValidation(bool blnOnValueChange)
        {
            if (!this.Enabled || !this.Visible)
            {
                return true;
            }
            DataWindow dw = null;
            if (this.ep == null)
            {
                dw = DWHelpers.ControlHelper.FindParentDataWindow(this);
                if (dw != null)
                {
                    this.ep = dw.errProvider;
                }
                else
                    return true;
            }
            Control errHelperControl = this;
            if (this.Parent is UltraGroupBox && this.Parent.Tag == this)
                errHelperControl = this.Parent;
            if (Value == null)
            {
                if (dw == null)
                {
                    dw = DWHelpers.ControlHelper.FindParentDataWindow(this);
                }
                if (dw != null)
                {
                    if (dw.validationiProvider1.GetIsRequired(this))
                    {
                        ValidationiProvider.MySetError(ep, this, "A value is required.");
                        return false;
                    }
                }
            }
            // Reads the editor's raw masked value through the non-public EditorWithMaskValue
            // property. During value changes, a year below 999 counts as still being typed and
            // passes. A date beyond MaxDate takes the year before MaxDate's year, and a date
            // before MinDate takes the year after MinDate's year, keeping month, day and time to
            // the second. For example, with a MaxDate of 2025-06-30, 2026-01-15 becomes
            // 2024-01-15.
            if (!base.IsDateValid)
            {
                //Lets try to bump the date up a year or decrement by a year when
                //the date is valid, but the Max or Min Validation is out of range.
                PropertyInfo pi = this.DateTimeEditor.GetType().GetProperty("EditorWithMaskValue", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.GetProperty);
                try
                {
                    object val = pi.GetValue(this.DateTimeEditor,null);
                    if (val is DateTime)
                    {
                        DateTime valueData = (DateTime)val;
                        if(blnOnValueChange)
                        {
                            if (valueData.Year < 999)
                            {
                                ValidationiProvider.MySetError(ep, this, "");
                                return true;
                            }
                        }

                        if (MaxDate.CompareTo(valueData) < 0)
                        {
                            string s = MaxDate.ToShortDateString();
                            if (this.MaskInput.ToLower().Contains("{time}"))
                            {
                                s = MaxDate.ToString();
                                
                            }
                            else if (MaxDate.Day.Equals(System.DateTime.Now.Day) && MaxDate.Month.Equals(System.DateTime.Now.Month)
                                && MaxDate.Year.Equals(System.DateTime.Now.Year))
                            {
                                s += " (Today)";
                            }
                            Value = new DateTime(MaxDate.Year - 1, valueData.Month, valueData.Day, valueData.Hour, valueData.Minute, valueData.Second);
                            return true;
                        }
                        else if (MinDate.CompareTo(valueData) > 0)
                        {
                            string s = MinDate.ToShortDateString();
                            if (this.MaskInput.ToLower().Contains("{time}"))
                            {
                                s = MaxDate.ToString();
                            }
                            else if (MinDate.Day.Equals(System.DateTime.Now.Day) && MinDate.Month.Equals(System.DateTime.Now.Month)
                                && MinDate.Year.Equals(System.DateTime.Now.Year))
                            {
                                s += " (Today)";
                            }

                            Value = new DateTime(MinDate.Year + 1, valueData.Month, valueData.Day, valueData.Hour, valueData.Minute, valueData.Second);
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only a failure nested two levels deep whose message mentions both "match"
                    // and "mask" clears the error and passes. Every other failure, including an
                    // impossible day in the adjusted year, falls through to the invalid-date error
                    // and returns false.
                    if (ex.InnerException != null)
                    {
                        if (ex.InnerException.InnerException != null)
                        {
                            Exception ex2 = ex.InnerException.InnerException;
                            if (ex2.Message.Contains("match") && ex2.Message.Contains("mask"))
                            {
                                ValidationiProvider.MySetError(ep, this, "");
                                return true;
                            }
                        }
                    }
                }
                ValidationiProvider.MySetError(ep, this, "Date is invalid.  Please correct or press <Esc> to cancel.");
                return false;
            }
            else
            {
                // For a valid date, the parent window's validation provider decides what error is
                // shown, and without a parent the error is cleared. The result is true either way.
                if (dw == null)
                {
                    dw = DWHelpers.ControlHelper.FindParentDataWindow(this);
                }
                if (dw != null)
                {
                    dw.validationiProvider1.DoValidation(this);
                }
                else
                {
                    ValidationiProvider.MySetError(ep, this, "");
                }
                return true;
            }
        }
        #endregion
        #endregion
        #region Less Code While not losing focus
        /// <summary>
        /// Leave and LostFocus both call the same validation; this flag makes OnLeave run it only
        /// on every other call until focus returns. The Leave event is raised on every call.
        /// </summary>
        bool bLeftCntrl = false;
        /// <summary>
        /// Runs the shared validation on alternate calls, guarded by bLeftCntrl, while the base
        /// OnLeave and its Leave event run on every call.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            if (!this.bLeftCntrl)
            {

                LostFocus_Leave_Validation(e);
                this.bLeftCntrl = true;
            }
            else
            {
                this.bLeftCntrl = false;
            }
            base.OnLeave(e);
        }

        /// <summary>
        /// Resets the toggle, so the first Leave after focus returns always validates.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            bLeftCntrl = false;
            base.OnGotFocus(e);
        }
        #endregion
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VelnetoDateTimePicker));
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // appearance1
            //
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image"))); this.DropDownAppearance = appearance1;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
