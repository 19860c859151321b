// Stand-in for Infragistics.Win.UltraWinEditors and Infragistics.Win.UltraWinMaskedEdit (Infragistics
// WinForms suite): the date-time editor (a masked text box with a drop-down month calendar) and the
// combo editor (a list of value items), with the members and events the code calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinMaskedEdit;

namespace Infragistics.Win.UltraWinMaskedEdit
{
    /// <summary>Caret actions of a masked editor (values as the callers cast them).</summary>
    public enum MaskedEditAction { NextSection = 5, PrevSection = 6, SelectSection = 14 }
    public enum MaskedEditTabNavigation { NextControl, NextSection }
}

namespace Infragistics.Win
{
    /// <summary>The editor of an UltraDateTimeEditor: its value while edited and its raw text.</summary>
    public class DateTimeEditor : EmbeddableEditorBase
    {
        private readonly Infragistics.Win.UltraWinEditors.UltraDateTimeEditor owner;
        internal DateTimeEditor(Infragistics.Win.UltraWinEditors.UltraDateTimeEditor owner)
            : base(() => owner.ParseText(true), v => owner.Value = v, () => owner.EditText, () => owner.InEditMode)
        { this.owner = owner; }

        /// <summary>The typed date without the MinDate/MaxDate check (read by reflection).</summary>
        internal object EditorWithMaskValue => owner.ParseText(false);
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    public class BeforeEditorButtonDropDownEventArgs : CancelEventArgs
    {
        public BeforeEditorButtonDropDownEventArgs(EditorButtonBase button) { Button = button; }
        public EditorButtonBase Button { get; }
    }
    public delegate void BeforeEditorButtonDropDownEventHandler(object sender, BeforeEditorButtonDropDownEventArgs e);

    /// <summary>A date and/or time editor: a text box under MaskInput and a month calendar drop-down.</summary>
    public class UltraDateTimeEditor : Control, System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        private readonly TextBox textBox = new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.None };
        private readonly Panel button = new Panel { Dock = DockStyle.Right, Width = 17 };
        private readonly DateTimeEditor editor;
        private object value;
        private string maskInput;
        private bool settingText;
        private ButtonDisplayStyle dropDownButtonDisplayStyle;
        private IUIElementDrawFilter drawFilter;
        private ToolStripDropDown dropDown;

        public UltraDateTimeEditor()
        {
            editor = new DateTimeEditor(this);
            Size = new Size(120, 21);
            BackColor = SystemColors.Window;
            textBox.Location = new Point(2, 3);
            textBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            textBox.Width = Width - button.Width - 4;
            Controls.Add(textBox);
            Controls.Add(button);
            textBox.TextChanged += (s, e) => { if (!settingText) TextTyped(); };
            textBox.KeyDown += (s, e) => OnKeyDown(e);
            textBox.KeyPress += (s, e) => OnKeyPress(e);
            textBox.KeyUp += (s, e) => OnKeyUp(e);
            textBox.PreviewKeyDown += (s, e) => OnPreviewKeyDown(e);
            textBox.Click += (s, e) => OnClick(e);
            textBox.MouseEnter += (s, e) => OnMouseEnter(e);
            textBox.MouseLeave += (s, e) => OnMouseLeave(e);
            textBox.GotFocus += (s, e) => OnGotFocus(e);
            textBox.LostFocus += (s, e) => OnLostFocus(e);
            button.Paint += PaintButton;
            button.MouseDown += (s, e) => ButtonClicked();
            button.MouseEnter += (s, e) => OnMouseEnter(e);
            button.MouseLeave += (s, e) => OnMouseLeave(e);
        }

        public object Value
        {
            get => value;
            set
            {
                if (value is DBNull) value = null;
                if (Equals(this.value, value)) { ShowValue(); return; }
                this.value = value;
                ShowValue();
                OnValueChanged(EventArgs.Empty);
            }
        }

        public DateTime DateTime
        {
            get => value is DateTime d ? d : DateTime.Today;
            set => Value = value;
        }

        public DateTime MinDate { get; set; } = new DateTime(1753, 1, 1);
        public DateTime MaxDate { get; set; } = new DateTime(9998, 12, 31);
        /// <summary>
        /// MaskInput only sets the display and parse format in this stub, and the text box accepts
        /// any typed characters; the Infragistics masked editor instead accepts only characters the
        /// mask allows and shows prompt characters in the empty positions.
        /// </summary>
        public string MaskInput { get => maskInput; set { maskInput = value; ShowValue(); } }
        public ButtonDisplayStyle DropDownButtonDisplayStyle
        {
            get => dropDownButtonDisplayStyle;
            set { dropDownButtonDisplayStyle = value; button.Visible = value != ButtonDisplayStyle.Never; }
        }
        public EditorButtonsCollection ButtonsRight { get; } = new EditorButtonsCollection();
        /// <summary>
        /// The draw filter is consulted here only for the drop-down button and only for its
        /// BeforeDrawElement phase, whereas Infragistics passes every UI element of the control
        /// through the filter for each phase the filter asks for.
        /// </summary>
        public IUIElementDrawFilter DrawFilter { get => drawFilter; set { drawFilter = value; button.Invalidate(); } }
        public EmbeddableEditorBase Editor => editor;
        public DateTimeEditor DateTimeEditor => editor;
        public UIElementBorderStyle BorderStyle { get; set; }
        /// <summary>
        /// ButtonStyle is stored but never read, so the button is always drawn as a system combo
        /// button, while Infragistics draws the button in the chosen style.
        /// </summary>
        public UIElementButtonStyle ButtonStyle { get; set; }
        private Appearance appearance;
        /// <summary>The colours of the text; a change shows at once.</summary>
        public Appearance Appearance
        {
            get => appearance ?? (Appearance = new Appearance());
            set
            {
                if (appearance != null) appearance.Changed -= ApplyAppearance;
                appearance = value;
                if (value != null) value.Changed += ApplyAppearance;
                ApplyAppearance(this, EventArgs.Empty);
            }
        }
        private void ApplyAppearance(object sender, EventArgs e)
        {
            textBox.ForeColor = appearance == null || appearance.ForeColor.IsEmpty ? ForeColor : appearance.ForeColor;
            textBox.BackColor = appearance == null || appearance.BackColor.IsEmpty ? BackColor : appearance.BackColor;
        }
        /// <summary>
        /// DropDownAppearance, TabNavigation, UseAppStyling, UseFlatMode and UseOsThemes are stored
        /// and never read in this stub, so setting them changes nothing; in Infragistics they style
        /// the drop-down, let Tab step between mask sections, and choose application-styled, flat
        /// or themed drawing.
        /// </summary>
        public Appearance DropDownAppearance { get; set; } = new Appearance();
        public MaskedEditTabNavigation TabNavigation { get; set; }
        public bool AlwaysInEditMode { get; set; }
        public bool UseAppStyling { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool ReadOnly { get => textBox.ReadOnly; set { textBox.ReadOnly = value; button.Enabled = !value; } }
        public int SelectionStart { get => textBox.SelectionStart; set => textBox.SelectionStart = value; }
        public int SelectionLength { get => textBox.SelectionLength; set => textBox.SelectionLength = value; }
        public void SelectAll() => textBox.SelectAll();
        public override string Text { get => textBox.Text; set => textBox.Text = value; }

        /// <summary>True when the text is empty or a date between MinDate and MaxDate.</summary>
        public bool IsDateValid
        {
            get
            {
                try
                {
                    object v = ParseText(false);
                    return v == null || ((DateTime)v >= MinDate && (DateTime)v <= MaxDate);
                }
                catch (FormatException) { return false; }
            }
        }

        public event EventHandler ValueChanged;
        public event EventHandler AfterDropDown;
        public event EventHandler AfterCloseUp;
        public event CancelEventHandler BeforeDropDown;

        protected virtual void OnValueChanged(EventArgs args) => ValueChanged?.Invoke(this, args);
        protected virtual void OnAfterDropDown(EventArgs args) => AfterDropDown?.Invoke(this, args);
        protected virtual void OnAfterCloseUp(EventArgs args) => AfterCloseUp?.Invoke(this, args);

        internal string EditText => textBox.Text;
        internal bool InEditMode => AlwaysInEditMode || textBox.Focused;

        /// <summary>The .NET format that MaskInput stands for.</summary>
        internal string Format
        {
            get
            {
                var fi = DateTimeFormatInfo.CurrentInfo;
                string m = string.IsNullOrEmpty(maskInput) ? "{date}" : maskInput;
                if (m.IndexOf('{') < 0)
                {
                    // A mask such as "mm/dd/yyyy hh:mm": mm beside a date separator is the month,
                    // and hh is the 24-hour hour unless the mask has an AM/PM part.
                    m = m.Replace("mm/", "MM/").Replace("/mm", "/MM").Replace("mm-", "MM-").Replace("-mm", "-MM");
                    return m.Contains("tt") ? m : m.Replace("hh", "HH");
                }
                return m.Replace("{DATE}", "{date}").Replace("{Date}", "{date}").Replace("{TIME}", "{time}").Replace("{Time}", "{time}")
                        .Replace("{date}", fi.ShortDatePattern).Replace("{longtime}", fi.LongTimePattern).Replace("{time}", fi.ShortTimePattern);
            }
        }

        /// <summary>The typed text as a date: null when empty, FormatException when not a date.</summary>
        internal object ParseText(bool checkRange)
        {
            string t = textBox.Text.Replace("_", "").Trim();
            bool anyDigit = false;
            foreach (char c in t) if (char.IsDigit(c)) { anyDigit = true; break; }
            if (!anyDigit) return null;
            if (!DateTime.TryParseExact(t, Format, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime d)
                && !DateTime.TryParse(t, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out d))
                throw new FormatException("'" + textBox.Text + "' is an invalid date for the mask " + Format);
            if (Format.IndexOf('y') < 0 && Format.IndexOf('d') < 0 && value is DateTime old)
                d = old.Date + d.TimeOfDay;
            if (checkRange && (d < MinDate || d > MaxDate))
                throw new FormatException("'" + textBox.Text + "' is an invalid date: outside " + MinDate + " - " + MaxDate);
            return d;
        }

        private void ShowValue()
        {
            settingText = true;
            try { textBox.Text = value is DateTime d ? d.ToString(Format) : ""; }
            finally { settingText = false; }
        }

        private void TextTyped()
        {
            object v;
            try { v = ParseText(true); }
            catch (FormatException) { return; }
            if (Equals(v, value)) return;
            value = v;
            OnValueChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Only the three actions of the stubbed enum are handled, by moving the caret over runs of
        /// letters, digits and underscores; Infragistics supports many more actions and also
        /// applies the shift and control flags, which are ignored here.
        /// </summary>
        public void PerformAction(MaskedEditAction action, bool shift, bool control)
        {
            string t = textBox.Text;
            int pos = textBox.SelectionStart;
            Func<char, bool> sep = c => !char.IsLetterOrDigit(c) && c != '_';
            switch (action)
            {
                case MaskedEditAction.NextSection:
                    while (pos < t.Length && !sep(t[pos])) pos++;
                    while (pos < t.Length && sep(t[pos])) pos++;
                    textBox.Select(pos, 0);
                    break;
                case MaskedEditAction.PrevSection:
                    while (pos > 0 && !sep(t[pos - 1])) pos--;
                    while (pos > 0 && sep(t[pos - 1])) pos--;
                    while (pos > 0 && !sep(t[pos - 1])) pos--;
                    textBox.Select(pos, 0);
                    break;
                case MaskedEditAction.SelectSection:
                    int s = pos, e = pos;
                    while (s > 0 && !sep(t[s - 1])) s--;
                    while (e < t.Length && !sep(t[e])) e++;
                    textBox.Select(s, e - s);
                    break;
            }
        }

        /// <summary>Opens the month calendar under the editor.</summary>
        public void DropDown()
        {
            if (ReadOnly || (dropDown != null && dropDown.Visible)) return;
            var ce = new CancelEventArgs();
            BeforeDropDown?.Invoke(this, ce);
            if (ce.Cancel) return;
            var cal = new MonthCalendar { MaxSelectionCount = 1, MinDate = MinDate, MaxDate = MaxDate };
            if (value is DateTime d && d >= MinDate && d <= MaxDate) cal.SetDate(d);
            dropDown = new ToolStripDropDown { AutoClose = true, Padding = Padding.Empty };
            var host = new ToolStripControlHost(cal) { Margin = Padding.Empty, Padding = Padding.Empty };
            dropDown.Items.Add(host);
            cal.DateSelected += (s, e) =>
            {
                DateTime old = value is DateTime o ? o : DateTime.MinValue;
                Value = e.Start.Date + old.TimeOfDay;
                dropDown.Close();
            };
            dropDown.Closed += (s, e) =>
            {
                DropDownManager.Closed(this);
                OnAfterCloseUp(EventArgs.Empty);
            };
            DropDownManager.Opened(this, cal);
            dropDown.Show(this, new Point(0, Height));
            OnAfterDropDown(EventArgs.Empty);
        }

        private void ButtonClicked()
        {
            foreach (EditorButtonBase b in ButtonsRight)
                if (b is DropDownEditorButton ddb) { if (ddb.OnBeforeDropDown(this) && ddb.Control != null) ShowButtonControl(ddb); return; }
            DropDown();
        }

        private void ShowButtonControl(DropDownEditorButton ddb)
        {
            var dd = new ToolStripDropDown { AutoClose = true };
            dd.Items.Add(new ToolStripControlHost(ddb.Control));
            dd.Show(this, new Point(0, Height));
        }

        private void PaintButton(object sender, PaintEventArgs e)
        {
            var el = new EditorButtonUIElement(null, button.ClientRectangle) { Control = button };
            var dp = new UIElementDrawParams(el, e.Graphics);
            if (drawFilter != null && drawFilter.GetPhasesToFilter(ref dp) != DrawPhase.None
                && drawFilter.DrawElement(DrawPhase.BeforeDrawElement, ref dp))
                return;
            ControlPaint.DrawComboButton(e.Graphics, button.ClientRectangle, Enabled ? ButtonState.Normal : ButtonState.Inactive);
        }

        protected override void WndProc(ref Message m)
        {
            // Focus given to the editor goes on to its text box, so the editor never keeps it.
            if (m.Msg == 0x7) { textBox.Focus(); return; }
            if (m.Msg == 0x8) return;
            base.WndProc(ref m);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (BorderStyle != UIElementBorderStyle.None)
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); button.Invalidate(); }

        protected override void OnBackColorChanged(EventArgs e) { base.OnBackColorChanged(e); ApplyAppearance(this, e); }

        protected override void OnForeColorChanged(EventArgs e) { base.OnForeColorChanged(e); ApplyAppearance(this, e); }

        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); textBox.Font = Font; }

        protected override void Dispose(bool disposing)
        {
            if (disposing) dropDown?.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A drop-down list of ValueListItems; Value is the DataValue of the selected item.</summary>
    public class UltraComboEditor : Control
    {
        private readonly ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private bool syncing;

        public UltraComboEditor()
        {
            Size = new Size(144, 21);
            Controls.Add(combo);
            Items.Changed += (s, e) => SyncItems();
            combo.SelectedIndexChanged += (s, e) =>
            {
                if (syncing) return;
                SelectionChanged?.Invoke(this, EventArgs.Empty);
                ValueChanged?.Invoke(this, EventArgs.Empty);
            };
            combo.DropDownClosed += (s, e) => AfterCloseUp?.Invoke(this, EventArgs.Empty);
            combo.KeyDown += (s, e) => OnKeyDown(e);
        }

        public ValueListItemsCollection Items { get; } = new ValueListItemsCollection();

        public ValueListItem SelectedItem
        {
            get => combo.SelectedIndex >= 0 && combo.SelectedIndex < Items.Count ? Items[combo.SelectedIndex] : null;
            set => combo.SelectedIndex = value == null ? -1 : Items.IndexOf(value);
        }

        public int SelectedIndex { get => combo.SelectedIndex; set => combo.SelectedIndex = value; }

        public object Value
        {
            get => SelectedItem?.DataValue;
            set
            {
                int i = -1;
                for (int k = 0; k < Items.Count; k++) if (Equals(Items[k].DataValue, value)) { i = k; break; }
                combo.SelectedIndex = i;
            }
        }

        public override string Text { get => combo.Text; set => combo.Text = value; }
        public DropDownStyle DropDownStyle
        {
            get => combo.DropDownStyle == ComboBoxStyle.DropDown ? DropDownStyle.DropDown : DropDownStyle.DropDownList;
            set => combo.DropDownStyle = value == DropDownStyle.DropDown ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
        }

        public event EventHandler SelectionChanged;
        public event EventHandler ValueChanged;
        public event EventHandler AfterCloseUp;

        public void DropDown() { combo.DroppedDown = true; }
        public void CloseUp() { combo.DroppedDown = false; }

        private void SyncItems()
        {
            syncing = true;
            try
            {
                object sel = SelectedItem;
                combo.Items.Clear();
                foreach (ValueListItem v in Items) combo.Items.Add(v);
                combo.SelectedIndex = sel == null ? -1 : Items.IndexOf(sel);
            }
            finally { syncing = false; }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x7) { combo.Focus(); return; }
            base.WndProc(ref m);
        }
    }
}
