// Stand-in for Infragistics.Win (Infragistics WinForms suite): appearances, the UI-element model the
// draw filters and hover events use, editor buttons and value lists, and the shared enums.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum ButtonDisplayStyle { Always, OnMouseEnter, OnMouseHover, Never }
    [Flags] public enum DrawPhase { None = 0, BeforeDrawElement = 4, AfterDrawElement = 2048 }
    public enum GradientAlignment { Default, Element, Client, Form, Container }
    public enum GradientStyle { Default, None, Vertical, Horizontal }
    /// <summary>Header locations, as the text the group box enhancements store.</summary>
    public static class HeaderLocation { public const string Document = "Document"; }
    public enum DropDownStyle { Default, DropDown, DropDownList }
    public enum HeaderStyle { Default, Standard, WindowsXPCommand }
    public enum TextTrimming { Default, None, Character, EllipsisCharacter }
    public enum UIElementBorderStyle { Default, None, Solid, Dotted, Dashed, Inset, Raised }
    public enum UIElementButtonStyle { Default, Button, Flat }
    public enum VAlign { Default, Top, Middle, Bottom }
    public enum HAlign { Default, Left, Center, Right }

    /// <summary>Font settings of an appearance.</summary>
    public class FontData
    {
        public string Name { get; set; }
        public float SizeInPoints { get; set; }
        public DefaultableBoolean Bold { get; set; }
        public DefaultableBoolean Strikeout { get; set; }

        /// <summary>The given font changed by these settings.</summary>
        public Font Apply(Font font)
        {
            if (font == null) return null;
            FontStyle style = font.Style;
            if (Bold == DefaultableBoolean.True) style |= FontStyle.Bold;
            if (Strikeout == DefaultableBoolean.True) style |= FontStyle.Strikeout;
            float size = SizeInPoints > 0 ? SizeInPoints : font.SizeInPoints;
            return new Font(string.IsNullOrEmpty(Name) ? font.FontFamily.Name : Name, size, style);
        }
    }

    /// <summary>A bag of colours and text settings a control or element is painted with.</summary>
    public class Appearance
    {
        public Appearance() { }
        public Appearance(string key) { Key = key; }
        public string Key { get; set; }
        private Color backColor = Color.Empty, foreColor = Color.Empty, borderColor = Color.Empty;
        /// <summary>Raised when a colour changes, so that the control painted with it repaints.</summary>
        public event EventHandler Changed;
        public Color BackColor { get => backColor; set { backColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
        /// <summary>
        /// Only BackColor, ForeColor and BorderColor raise Changed in this stub. Setting this or
        /// any other appearance setting (gradient, fonts, alignment, image) raises nothing, unlike
        /// Infragistics, where a change to any appearance property notifies the controls painted
        /// with it so they repaint.
        /// </summary>
        public Color BackColor2 { get; set; } = Color.Empty;
        public Color ForeColor { get => foreColor; set { foreColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Color BorderColor { get => borderColor; set { borderColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Color BorderColor2 { get; set; } = Color.Empty;
        public Color BorderColor3DBase { get; set; } = Color.Empty;
        public GradientStyle BackGradientStyle { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public FontData FontData { get; } = new FontData();
        public Cursor Cursor { get; set; }
        public object Image { get; set; }
        public VAlign TextVAlign { get; set; }
        public HAlign TextHAlign { get; set; }
        public string TextHAlignAsString { get => TextHAlign.ToString(); set => TextHAlign = (HAlign)Enum.Parse(typeof(HAlign), value, true); }
        public string TextVAlignAsString { get => TextVAlign.ToString(); set => TextVAlign = (VAlign)Enum.Parse(typeof(VAlign), value, true); }
        public TextTrimming TextTrimming { get; set; }
        public void ResetBackColor() { BackColor = Color.Empty; }
        public void ResetBorderColor() { BorderColor = Color.Empty; }

        /// <summary>Fills a rectangle with the back colour (and gradient) of this appearance.</summary>
        internal void PaintBackground(Graphics g, Rectangle r, Color fallback)
        {
            if (r.Width <= 0 || r.Height <= 0) return;
            Color c1 = BackColor.IsEmpty ? fallback : BackColor;
            if (c1.IsEmpty) return;
            if (!BackColor2.IsEmpty && (BackGradientStyle == GradientStyle.Vertical || BackGradientStyle == GradientStyle.Horizontal))
                using (var b = new System.Drawing.Drawing2D.LinearGradientBrush(r, c1, BackColor2, BackGradientStyle == GradientStyle.Vertical ? 90f : 0f))
                    g.FillRectangle(b, r);
            else
                using (var b = new SolidBrush(c1)) g.FillRectangle(b, r);
        }
    }

    /// <summary>A rectangle of a control's surface with what it shows.</summary>
    public class UIElement
    {
        public UIElement(UIElement parent, Rectangle rect) { Parent = parent; Rect = rect; }
        public UIElement Parent { get; }
        public Rectangle Rect { get; set; }
        /// <summary>
        /// This stub always moves in one pixel on each side, whatever border the element has; in
        /// Infragistics the inset follows the element's border style.
        /// </summary>
        public virtual Rectangle RectInsideBorders => Rectangle.Inflate(Rect, -1, -1);
        public Control Control { get; set; }
        public List<UIElement> ChildElements { get; } = new List<UIElement>();
        public virtual object SelectableItem => null;
    }

    /// <summary>An element that shows text, such as an appointment's description.</summary>
    public class EditorWithTextDisplayTextUIElement : UIElement
    {
        private readonly object item;
        public EditorWithTextDisplayTextUIElement(UIElement parent, Rectangle rect, string text, object item) : base(parent, rect) { Text = text; this.item = item; }
        public string Text { get; set; }
        public override object SelectableItem => item;
    }

    public class ImageUIElement : UIElement
    {
        public ImageUIElement(UIElement parent, Rectangle rect, Image image) : base(parent, rect) { Image = image; }
        public Image Image { get; set; }
    }

    public class EditorButtonUIElement : UIElement
    {
        public EditorButtonUIElement(UIElement parent, Rectangle rect) : base(parent, rect) { }
    }

    public class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement element) { Element = element; }
        public UIElement Element { get; }
    }

    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

    /// <summary>What a draw filter gets: the element being drawn and the surface to draw on.</summary>
    public struct UIElementDrawParams
    {
        public UIElementDrawParams(UIElement element, Graphics graphics) { Element = element; Graphics = graphics; }
        public UIElement Element { get; }
        public Graphics Graphics { get; }
        public void DrawImage(Image image, Rectangle rect, bool scaled, System.Drawing.Imaging.ImageAttributes attributes)
        {
            if (image == null || Graphics == null) return;
            if (attributes == null) Graphics.DrawImage(image, rect);
            else Graphics.DrawImage(image, rect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
        }
    }

    /// <summary>Lets a caller take over the drawing of elements.</summary>
    public interface IUIElementDrawFilter
    {
        DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
        bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
    }

    /// <summary>Lets a caller add or change the child elements a control creates.</summary>
    public interface IUIElementCreationFilter
    {
        void AfterCreateChildElements(UIElement parent);
        bool BeforeCreateChildElements(UIElement parent);
    }

    /// <summary>An editor's value while it is being edited.</summary>
    public class EmbeddableEditorBase
    {
        private readonly Func<object> getValue;
        private readonly Action<object> setValue;
        private readonly Func<string> getText;
        private readonly Func<bool> inEdit;
        public EmbeddableEditorBase(Func<object> getValue, Action<object> setValue, Func<string> getText, Func<bool> inEdit)
        { this.getValue = getValue; this.setValue = setValue; this.getText = getText; this.inEdit = inEdit; }
        public object Value { get => getValue(); set => setValue(value); }
        public string CurrentEditText => getText();
        public bool IsInEditMode => inEdit();
    }

    /// <summary>A button beside an editor's text; a drop-down one shows its Control.</summary>
    public class EditorButtonBase : IDisposable
    {
        public string Key { get; set; }
        public UIElementButtonStyle ButtonStyle { get; set; }
        public virtual void Dispose() { }
    }

    public class DropDownEditorButton : EditorButtonBase
    {
        public DropDownEditorButton() { }
        public DropDownEditorButton(string key) { Key = key; }
        public Control Control { get; set; }
        public event Infragistics.Win.UltraWinEditors.BeforeEditorButtonDropDownEventHandler BeforeDropDown;

        /// <summary>Raises BeforeDropDown; true when no handler cancelled it.</summary>
        internal bool OnBeforeDropDown(object owner)
        {
            var e = new Infragistics.Win.UltraWinEditors.BeforeEditorButtonDropDownEventArgs(this);
            BeforeDropDown?.Invoke(owner, e);
            return !e.Cancel;
        }

        public override void Dispose() { Control?.Dispose(); }
    }

    public class EditorButtonsCollection : CollectionBase
    {
        public int Add(EditorButtonBase button) => List.Add(button);
        public EditorButtonBase this[int index] => (EditorButtonBase)List[index];
    }

    /// <summary>Keeps the control shown in the drop-down that is open now, per owning control.</summary>
    public static class DropDownManager
    {
        private static readonly Dictionary<Control, Control> open = new Dictionary<Control, Control>();
        public static void Opened(Control owner, Control dropDown) { open[owner] = dropDown; }
        public static void Closed(Control owner) { open.Remove(owner); }
        public static Control GetCurrentDropDownControl(Control owner) => owner != null && open.TryGetValue(owner, out var c) ? c : null;
    }

    /// <summary>An item of a value list: a value and the text shown for it.</summary>
    public class ValueListItem
    {
        public ValueListItem() { }
        public ValueListItem(object dataValue) : this(dataValue, dataValue?.ToString()) { }
        public ValueListItem(object dataValue, string displayText) { DataValue = dataValue; DisplayText = displayText; }
        public object DataValue { get; set; }
        public string DisplayText { get; set; }
        public object Tag { get; set; }
        public override string ToString() => DisplayText ?? DataValue?.ToString() ?? "";
    }

    public class ValueListItemsCollection : IEnumerable<ValueListItem>
    {
        private readonly List<ValueListItem> items = new List<ValueListItem>();
        internal event EventHandler Changed;
        public int Count => items.Count;
        public ValueListItem this[int index] => items[index];
        public ValueListItem Add(object dataValue, string displayText) { var i = new ValueListItem(dataValue, displayText); Add(i); return i; }
        public ValueListItem Add(object dataValue) => Add(dataValue, dataValue?.ToString());
        public void Add(ValueListItem item) { items.Add(item); Changed?.Invoke(this, EventArgs.Empty); }
        public void AddRange(ValueListItem[] range) { items.AddRange(range); Changed?.Invoke(this, EventArgs.Empty); }
        public void Remove(ValueListItem item) { items.Remove(item); Changed?.Invoke(this, EventArgs.Empty); }
        public void Clear() { items.Clear(); Changed?.Invoke(this, EventArgs.Empty); }
        public int IndexOf(object item) => item is ValueListItem v ? items.IndexOf(v) : items.FindIndex(x => Equals(x.DataValue, item));
        public IEnumerator<ValueListItem> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }
}
