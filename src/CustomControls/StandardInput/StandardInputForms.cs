/*
 * The small input popups DefaultValueHelper opens when a default value asks the user for a value
 * ({input:...}): one editor of the control's kind and OK/Cancel. GetValue gives the value to
 * store, GetText the text shown.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls.StandardInput
{
    /// <summary>
    /// Each popup hands its editor to the base constructor, which docks it above a bottom strip
    /// whose OK and Cancel buttons become the form's accept and cancel buttons. The constructor
    /// also sizes the client area to fit the editor. Subclasses read the editor back in GetValue,
    /// writing numbers and dates in the invariant culture, and GetText returns the same string
    /// unless a subclass overrides it. The two selection popups need mDWControl (and mBoolType) set
    /// before the form loads, because OnLoad copies the source control's items or search settings
    /// at that point.
    /// </summary>
    public abstract class StandardInputForm : Form, IInputResult
    {
        /// <summary>
        /// The editor the value is typed or picked in.
        /// </summary>
        protected readonly Control Editor;

        protected StandardInputForm(Control editor)
        {
            Editor = editor;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            editor.Dock = DockStyle.Top;
            Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel() { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(editor);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            // The width is fixed at 260, and the height is the editor's height plus the 28-pixel
            // button strip plus an 8-pixel margin.
            ClientSize = new System.Drawing.Size(260, editor.Height + buttons.Height + 8);
        }

        public abstract string GetValue();

        /// <summary>
        /// Subclasses override this where the text shown differs from the value stored, such as a
        /// combo box's display member.
        /// </summary>
        public virtual string GetText()
        {
            return GetValue();
        }
    }

    public class TextBoxInput : StandardInputForm
    {
        public TextBoxInput() : base(new TextBox()) { }
        public override string GetValue() { return Editor.Text; }
    }

    public class NumericInput : StandardInputForm
    {
        /// <summary>
        /// The limits span the whole decimal range so any number is accepted, and values are edited
        /// to two decimals.
        /// </summary>
        public NumericInput() : base(new NumericUpDown() { Minimum = decimal.MinValue, Maximum = decimal.MaxValue, DecimalPlaces = 2 }) { }
        /// <summary>
        /// The invariant culture keeps a dot as the decimal separator whatever the user's locale,
        /// so 3.5 is stored as "3.50".
        /// </summary>
        public override string GetValue() { return ((NumericUpDown)Editor).Value.ToString(CultureInfo.InvariantCulture); }
    }

    public class DateTimeInput : StandardInputForm
    {
        public DateTimeInput() : base(new DateTimePicker() { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm" }) { }
        /// <summary>
        /// The picker shows minutes only, but the stored value also carries seconds.
        /// </summary>
        public override string GetValue() { return ((DateTimePicker)Editor).Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }
    }

    /// <summary>
    /// A choice among the items of the data window's combo box (mDWControl), or Yes/No for a
    /// check box (mBoolType).
    /// </summary>
    public class ComboBoxSelection : StandardInputForm
    {
        public Control mDWControl;
        public bool mBoolType;
        private ComboBox mEditor { get { return (ComboBox)Editor; } }

        /// <summary>
        /// DropDownList lets the user pick only listed items, never free text.
        /// </summary>
        public ComboBoxSelection() : base(new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList }) { }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ComboBox source = mDWControl as ComboBox;
            // A boolean field takes precedence over any source control and offers the strings
            // "True" and "False".
            if (mBoolType)
            {
                mEditor.Items.AddRange(new object[] { "True", "False" });
            }
            else if (source != null && source.DataSource != null)
            {
                // The members are set before DataSource so the binding uses them from the start.
                mEditor.DisplayMember = source.DisplayMember;
                mEditor.ValueMember = source.ValueMember;
                mEditor.DataSource = source.DataSource;
            }
            else if (source != null)
            {
                foreach (object item in source.Items)
                    mEditor.Items.Add(item);
            }
        }

        public override string GetValue()
        {
            // A bound list with a ValueMember gives SelectedValue, and any other list gives the
            // item itself; with nothing selected, Convert.ToString yields an empty string.
            return Convert.ToString(mEditor.DataSource != null && !string.IsNullOrEmpty(mEditor.ValueMember) ? mEditor.SelectedValue : mEditor.SelectedItem);
        }

        public override string GetText() { return mEditor.Text; }
    }

    /// <summary>
    /// A search box of the same search panel as the data window's (mDWControl); the value is the
    /// key picked.
    /// </summary>
    public class TextBoxSearchInput : StandardInputForm
    {
        public Control mDWControl;
        private TextBoxSearch mEditor { get { return (TextBoxSearch)Editor; } }

        public TextBoxSearchInput() : base(new TextBoxSearch()) { }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            TextBoxSearch source = mDWControl as TextBoxSearch;
            // When mDWControl is not a TextBoxSearch, the editor keeps its defaults and has
            // nothing to search. These setters drop any earlier search set, so it is rebuilt from
            // the copied names.
            if (source != null)
            {
                mEditor.DataSetName = source.DataSetName;
                mEditor.SearchPanel = source.SearchPanel;
                mEditor.DisplayFormat = source.DisplayFormat;
            }
        }

        /// <summary>
        /// With no key selected, the value is an empty string.
        /// </summary>
        public override string GetValue() { return Convert.ToString(mEditor.SelectedKey); }

        public override string GetText() { return mEditor.Text; }
    }
}
