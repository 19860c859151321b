// Stand-in for Infragistics.Win.Misc (Infragistics WinForms suite): group boxes, the drop-down button,
// the popup control container, and the Popup the ICD search button opens.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public enum GroupBoxCaptionAlignment { Default, Near, Center, Far }
    public enum GroupBoxViewStyle { Default, Office2000, Office2003, XP, VisualStudio2005, Office2007 }
    public enum SplitButtonDisplayStyle { Default, DropDownButtonOnly, SplitButton }

    /// <summary>A captioned panel; ContentAreaAppearance.BorderColor paints its border.</summary>
    public class UltraGroupBox : Panel, System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public UltraGroupBox()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Padding = new Padding(3, 16, 3, 3);
        }
        private Appearance appearance, contentAreaAppearance;
        public Appearance Appearance { get => appearance ?? (Appearance = new Appearance()); set => Hook(ref appearance, value); }
        public Appearance ContentAreaAppearance { get => contentAreaAppearance ?? (ContentAreaAppearance = new Appearance()); set => Hook(ref contentAreaAppearance, value); }
        private void Hook(ref Appearance field, Appearance value)
        {
            if (field != null) field.Changed -= AppearanceChanged;
            field = value;
            if (value != null) value.Changed += AppearanceChanged;
            Invalidate();
        }
        private void AppearanceChanged(object sender, EventArgs e) => Invalidate();
        public GroupBoxCaptionAlignment CaptionAlignment { get; set; }
        /// <summary>
        /// ViewStyle and UseAppStyling are only stored in this stub: OnPaint draws the same plain
        /// frame whatever they hold, while in Infragistics ViewStyle picks the drawn look and
        /// UseAppStyling decides whether application styling applies.
        /// </summary>
        public GroupBoxViewStyle ViewStyle { get; set; }
        public bool UseAppStyling { get; set; }
        public override string Text { get => base.Text; set { base.Text = value; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var r = new Rectangle(0, 7, Width - 1, Height - 8);
            Color border = ContentAreaAppearance.BorderColor.IsEmpty ? (Appearance.BorderColor.IsEmpty ? SystemColors.ControlDark : Appearance.BorderColor) : ContentAreaAppearance.BorderColor;
            using (var p = new Pen(border)) e.Graphics.DrawRectangle(p, r);
            if (string.IsNullOrEmpty(Text)) return;
            Size sz = TextRenderer.MeasureText(Text, Font);
            int x = CaptionAlignment == GroupBoxCaptionAlignment.Far ? Width - sz.Width - 8 : CaptionAlignment == GroupBoxCaptionAlignment.Center ? (Width - sz.Width) / 2 : 8;
            var tr = new Rectangle(x, 0, sz.Width, sz.Height);
            using (var b = new SolidBrush(BackColor)) e.Graphics.FillRectangle(b, tr);
            TextRenderer.DrawText(e.Graphics, Text, Font, tr, Appearance.ForeColor.IsEmpty ? ForeColor : Appearance.ForeColor);
        }
    }

    /// <summary>A group box whose content collapses to the caption when not Expanded.</summary>
    public class UltraExpandableGroupBox : UltraGroupBox
    {
        private bool expanded = true;
        private int expandedHeight;
        public bool Expanded
        {
            get => expanded;
            set
            {
                if (expanded == value) return;
                expanded = value;
                if (!value) { expandedHeight = Height; Height = 20; }
                else if (expandedHeight > 0) Height = expandedHeight;
                foreach (Control c in Controls) c.Visible = value;
            }
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Y < 16) Expanded = !Expanded;
        }
    }

    /// <summary>Shows a control in a drop-down under the control that opens it.</summary>
    public class UltraPopupControlContainer : Component
    {
        private ToolStripDropDown dropDown;
        public UltraPopupControlContainer() { }
        public UltraPopupControlContainer(IContainer container) { container?.Add(this); }
        public Control PopupControl { get; set; }

        public void Show(Control owner, Point screenLocation)
        {
            if (PopupControl == null) return;
            Close();
            dropDown = new ToolStripDropDown { AutoClose = true, Padding = Padding.Empty };
            dropDown.Items.Add(new ToolStripControlHost(PopupControl) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = PopupControl.Size });
            dropDown.Show(screenLocation);
        }
        public void Show(Control owner) => Show(owner, owner.PointToScreen(new Point(0, owner.Height)));
        public void Close() { if (dropDown != null && dropDown.Visible) dropDown.Close(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing && dropDown != null)
            {
                // The popup control belongs to its creator; take it out before the drop-down goes.
                if (dropDown.Items.Count > 0) ((ToolStripControlHost)dropDown.Items[0]).Control.Parent = null;
                dropDown.Dispose();
                dropDown = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A button that drops down its PopupItem (an UltraPopupControlContainer).</summary>
    public class UltraDropDownButton : Button
    {
        public object PopupItem { get; set; }
        public SplitButtonDisplayStyle Style { get; set; }
        public UIElementButtonStyle ButtonStyle { get; set; }
        public event CancelEventHandler DroppingDown;

        public void DropDown()
        {
            var e = new CancelEventArgs();
            DroppingDown?.Invoke(this, e);
            if (!e.Cancel) (PopupItem as UltraPopupControlContainer)?.Show(this);
        }
        public void CloseUp() { (PopupItem as UltraPopupControlContainer)?.Close(); }

        /// <summary>
        /// Every click drops the popup down here, whatever Style and ButtonStyle hold. In
        /// Infragistics the SplitButton style drops down only from its arrow part, and a click on
        /// the rest of the button is a plain click.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            DropDown();
        }
    }

    /// <summary>Shows a control in a bordered drop-down beside the control that opens it.</summary>
    public class Popup
    {
        public enum ePlacement { BottomLeft, BottomRight, TopLeft, TopRight, Left, Right }
        public delegate void DropDownClosedEventHandler(object sender, EventArgs e);

        private readonly Control content;
        private readonly Control owner;
        private ToolStripDropDown dropDown;

        public Popup(Control content, Control owner) { this.content = content; this.owner = owner; }
        public int AnimationSpeed { get; set; }
        public Color BorderColor { get; set; }
        public ePlacement HorizontalPlacement { get; set; }
        public event DropDownClosedEventHandler DropDownClosed;

        public void Show()
        {
            dropDown = new ToolStripDropDown { AutoClose = true, Padding = new Padding(1), BackColor = BorderColor.IsEmpty ? SystemColors.ControlDark : BorderColor };
            dropDown.Items.Add(new ToolStripControlHost(content) { Margin = Padding.Empty, AutoSize = false, Size = content.Size });
            dropDown.Closed += (s, e) => DropDownClosed?.Invoke(this, EventArgs.Empty);
            Point p;
            switch (HorizontalPlacement)
            {
                case ePlacement.BottomRight: p = new Point(owner.Width - content.Width, owner.Height); break;
                case ePlacement.TopLeft: p = new Point(0, -content.Height); break;
                case ePlacement.TopRight: p = new Point(owner.Width - content.Width, -content.Height); break;
                case ePlacement.Left: p = new Point(-content.Width, 0); break;
                case ePlacement.Right: p = new Point(owner.Width, 0); break;
                default: p = new Point(0, owner.Height); break;
            }
            dropDown.Show(owner, p);
        }

        public void Close() { dropDown?.Close(); }
    }
}
