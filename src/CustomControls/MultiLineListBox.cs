/*
 * The suggestion list of TextBoxAutoSuggest: an owner-drawn list box whose items wrap over as many
 * lines as their text needs within the list's width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velneto.RISr2.DataWindow.DataWindowBase.CustomControls
{
    public class MultiLineListBox : ListBox
    {
        public MultiLineListBox()
        {
            // OwnerDrawVariable makes the list call OnMeasureItem for every item, so each item can
            // have its own height.
            DrawMode = DrawMode.OwnerDrawVariable;
            ScrollAlwaysVisible = false;
            // With IntegralHeight off, the list can keep any height instead of snapping to a whole
            // number of items.
            IntegralHeight = false;
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            if (e.Index < 0 || e.Index >= Items.Count)
                return;
            // The text is measured at the client width so it wraps exactly as it will be drawn;
            // Math.Max keeps that width at least 1 before the list has a size.
            SizeF size = e.Graphics.MeasureString(GetItemText(Items[e.Index]), Font, Math.Max(1, ClientSize.Width));
            // The height is at least one font line and at most 255, the largest item height a list
            // box accepts; for example, three wrapped lines of a 13-pixel font come to about 39.
            e.ItemHeight = Math.Min(255, Math.Max(Font.Height, (int)Math.Ceiling(size.Height)));
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                // Selected items use the highlight text colour so they stand out against the
                // highlighted background that DrawBackground paints.
                Color fore = (e.State & DrawItemState.Selected) == DrawItemState.Selected ? SystemColors.HighlightText : ForeColor;
                using (Brush brush = new SolidBrush(fore))
                {
                    e.Graphics.DrawString(GetItemText(Items[e.Index]), Font, brush, e.Bounds);
                }
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
