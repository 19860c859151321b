// Stand-in for Infragistics.Win.UltraWinExplorerBar (Infragistics WinForms suite): a bar of collapsible
// groups stacked top to bottom, each showing its container control when expanded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinExplorerBar
{
    public enum GroupStyle { Default, ListView, LargeImages, SmallImages, ControlContainer }
    public enum UltraExplorerBarStyle { ExplorerBar, Listbar, OutlookNavigationPane, Toolbox, VisualStudio2005Toolbox }

    public class GroupSettings
    {
        internal event EventHandler Changed;
        private int containerHeight = 100;
        public int ContainerHeight { get => containerHeight; set { containerHeight = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public GroupStyle Style { get; set; }
    }

    public class ItemSettings
    {
        public DefaultableBoolean UseMnemonics { get; set; }
    }

    /// <summary>A panel that holds the controls of one group.</summary>
    public class UltraExplorerBarContainerControl : Panel { }

    public class UltraExplorerBarGroup
    {
        private bool expanded = true, visible = true;
        private string text;
        private UltraExplorerBarContainerControl container;
        public UltraExplorerBarGroup() { Settings.Changed += (s, e) => Relayout(); }
        public UltraExplorerBarGroup(string key, string text) : this() { Key = key; this.text = text; }
        internal UltraExplorerBar Bar { get; set; }
        public string Key { get; set; }
        public string Text { get => text; set { text = value; Bar?.Invalidate(); } }
        public bool Expanded { get => expanded; set { expanded = value; Relayout(); } }
        public bool Visible { get => visible; set { visible = value; Relayout(); } }
        public GroupSettings Settings { get; } = new GroupSettings();
        public UltraExplorerBarContainerControl Container
        {
            get => container;
            set { container = value; if (value != null && Bar != null && value.Parent != Bar) Bar.Controls.Add(value); Relayout(); }
        }
        private void Relayout() => Bar?.PerformLayout();
    }

    public class UltraExplorerBarGroupsCollection : IEnumerable<UltraExplorerBarGroup>
    {
        private readonly UltraExplorerBar bar;
        private readonly List<UltraExplorerBarGroup> groups = new List<UltraExplorerBarGroup>();
        internal UltraExplorerBarGroupsCollection(UltraExplorerBar bar) { this.bar = bar; }
        public int Count => groups.Count;
        public UltraExplorerBarGroup this[int index] => groups[index];
        public UltraExplorerBarGroup this[string key] => groups.Find(g => g.Key == key);
        public void AddRange(UltraExplorerBarGroup[] range) { foreach (var g in range) Insert(groups.Count, g); }
        public UltraExplorerBarGroup Add(string key, string text) => Insert(groups.Count, key, text);
        public UltraExplorerBarGroup Insert(int index, string key, string text) => Insert(index, new UltraExplorerBarGroup(key, text));
        private UltraExplorerBarGroup Insert(int index, UltraExplorerBarGroup g)
        {
            groups.Insert(Math.Min(index, groups.Count), g);
            g.Bar = bar;
            if (g.Container != null && g.Container.Parent != bar) bar.Controls.Add(g.Container);
            bar.PerformLayout();
            return g;
        }
        public void Remove(UltraExplorerBarGroup g) { groups.Remove(g); g.Bar = null; bar.PerformLayout(); }
        public IEnumerator<UltraExplorerBarGroup> GetEnumerator() => groups.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => groups.GetEnumerator();
    }

    /// <summary>Stacks its groups: a header line each, then the group's container when expanded.</summary>
    public class UltraExplorerBar : Panel, System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        private const int HeaderHeight = 22;
        private readonly List<KeyValuePair<Rectangle, UltraExplorerBarGroup>> headers = new List<KeyValuePair<Rectangle, UltraExplorerBarGroup>>();

        public UltraExplorerBar()
        {
            Groups = new UltraExplorerBarGroupsCollection(this);
            AutoScroll = true;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }
        public UltraExplorerBarGroupsCollection Groups { get; }
        /// <summary>
        /// The bar-wide GroupSettings is never read in this stub, so only each group's own
        /// Settings.ContainerHeight sizes its container, unlike the real bar, where these settings
        /// apply to all groups.
        /// </summary>
        public GroupSettings GroupSettings { get; } = new GroupSettings();
        public ItemSettings ItemSettings { get; } = new ItemSettings();
        /// <summary>
        /// Style is only stored here: this stub always draws plain dark headers with a triangle and
        /// the text, while the real bar changes its look and behaviour with each style.
        /// </summary>
        public UltraExplorerBarStyle Style { get; set; }
        public bool ShowDefaultContextMenu { get; set; }

        protected override void OnLayout(LayoutEventArgs e)
        {
            headers.Clear();
            int y = AutoScrollPosition.Y, w = ClientSize.Width;
            foreach (var g in Groups)
            {
                if (!g.Visible) { if (g.Container != null) g.Container.Visible = false; continue; }
                headers.Add(new KeyValuePair<Rectangle, UltraExplorerBarGroup>(new Rectangle(0, y, w, HeaderHeight), g));
                y += HeaderHeight;
                if (g.Container == null) continue;
                g.Container.Visible = g.Expanded;
                if (g.Expanded) { g.Container.SetBounds(0, y, w, g.Settings.ContainerHeight); y += g.Settings.ContainerHeight; }
            }
            AutoScrollMinSize = new Size(0, y - AutoScrollPosition.Y);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var h in headers)
            {
                using (var b = new SolidBrush(SystemColors.ControlDark)) e.Graphics.FillRectangle(b, h.Key);
                TextRenderer.DrawText(e.Graphics, (h.Value.Expanded ? "\u25BC " : "\u25BA ") + h.Value.Text, Font, h.Key, SystemColors.ControlLightLight, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            foreach (var h in headers) if (h.Key.Contains(e.Location)) { h.Value.Expanded = !h.Value.Expanded; break; }
        }
    }
}
