// Stand-in for Infragistics.Win.UltraWinSchedule.UltraDayView (Infragistics WinForms suite): a day view
// drawn simply: one column per visible owner of the calendar for the active day, one row per time slot,
// each cell coloured by the SetupBackgroundColor callback, appointments as bars; with hit-testing,
// element hover events, selection, moving, resizing, deleting, in-place subject editing (F2) and
// double-click creation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule
{
    public enum TimeSlotInterval { OneMinute = 1, TwoMinutes = 2, FiveMinutes = 5, SixMinutes = 6, TenMinutes = 10, FifteenMinutes = 15, ThirtyMinutes = 30, SixtyMinutes = 60 }
    public enum DayViewColumnScrolling { Manual, Column, ScrollColumnToColumn }
    public enum DayViewGroupingStyle { DateWithinOwner, OwnerWithinDate }
    public enum TimeSlotDescriptorLabelStyle { Normal, EveryTimeSlot, Both }
    public enum UltraDayViewAction { ReevaluateLayout, ReevaluateTimeSlots, ExitEditMode, ScrollToBottom, ScrollToTop, RedrawCalendarView }

    /// <summary>A row of the day view: a span of the active day.</summary>
    public class TimeSlot
    {
        private readonly UltraDayView view;
        internal TimeSlot(UltraDayView view, int index, DateTime start, DateTime end) { this.view = view; Index = index; StartTime = start; EndTime = end; }
        public int Index { get; }
        public DateTime StartTime { get; }
        public DateTime EndTime { get; }
        /// <summary>Scrolls the view so the slot is shown (at the top when alignTop).</summary>
        public void EnsureVisible(bool alignTop) => view.EnsureVisible(this, alignTop);
    }

    public class TimeSlotsCollection : IEnumerable<TimeSlot>
    {
        private readonly List<TimeSlot> slots;
        internal TimeSlotsCollection(List<TimeSlot> slots) { this.slots = slots; }
        public int Count => slots.Count;
        public TimeSlot this[int index] => slots[index];
        public IEnumerator<TimeSlot> GetEnumerator() => slots.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => slots.GetEnumerator();
    }

    public class UltraDayView : UltraScheduleControlBase
    {
        public delegate bool AppointmentDragEnd(DateTime originalStart);

        private const int DescriptorWidth = 50;
        private UltraCalendarInfo calendarInfo;
        private TimeSlotInterval timeSlotInterval = TimeSlotInterval.ThirtyMinutes;
        private int oneMinuteZoom = 1, firstVisible, ownerWidth;
        private List<TimeSlot> slots = new List<TimeSlot>();
        private readonly VScrollBar scroll = new VScrollBar { Dock = DockStyle.Right };
        private readonly ToolTip toolTip = new ToolTip();
        private UIElement hoverElement;
        private Appointment dragAppointment;
        private bool resizing, dragged;
        private Point dragStart;
        private TimeSlot dragSlot;
        private Owner dragOwner, activeOwner;

        public UltraDayView()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = Color.White;
            Controls.Add(scroll);
            scroll.ValueChanged += (s, e) => { firstVisible = scroll.Value; Invalidate(); };
            BuildTimeSlots();
        }

        public UltraCalendarInfo CalendarInfo
        {
            get => calendarInfo;
            set
            {
                if (calendarInfo != null) { calendarInfo.Changed -= InfoChanged; calendarInfo.AfterActiveDayChanged -= ActiveDayChanged; }
                calendarInfo = value;
                if (value != null) { value.Changed += InfoChanged; value.AfterActiveDayChanged += ActiveDayChanged; }
                BuildTimeSlots();
                Invalidate();
            }
        }
        public UltraCalendarLook CalendarLook { get; set; }
        public TimeSlotInterval TimeSlotInterval { get => timeSlotInterval; set { timeSlotInterval = value; BuildTimeSlots(); Invalidate(); } }
        public TimeSlotsCollection TimeSlots => new TimeSlotsCollection(slots);
        public TimeSlot FirstVisibleTimeSlot
        {
            get => slots.Count == 0 ? null : slots[Math.Min(firstVisible, slots.Count - 1)];
            set { if (value != null) SetFirstVisible(value.Index); }
        }
        /// <summary>The first visible slot index as last set, even while the layout is not yet done.</summary>
        public int FirstVisibleTimeSlotIndexUnverified => firstVisible;
        /// <summary>Zoom level: each time slot is this many times the normal height.</summary>
        public int OneMinuteZoom { get => oneMinuteZoom; set { oneMinuteZoom = Math.Max(1, value); UpdateScroll(); Invalidate(); } }
        /// <summary>Minutes to which moved and resized appointments snap (0: the slot interval).</summary>
        public int CalendarIncrementBarInterval { get; set; }
        public bool AutoSizeTimeSlotHeigth { get; set; }
        public int MinimumColumnWidth { get; set; } = 20;
        public int PreferredColumnWidth { get; set; }
        public int OwnerWidth => ownerWidth;
        public int DayHeaderHeight { get; set; } = 20;
        public DefaultableBoolean ShowOwnerHeader { get; set; } = DefaultableBoolean.True;
        /// <summary>
        /// AllowColumnResizing, AppointmentShadowVisible and CurrentTimeIndicatorVisible are only
        /// stored in this stub. OnPaint draws no appointment shadow and no current-time line, and
        /// columns cannot be resized by dragging, while the Infragistics day view does these when
        /// the properties are set.
        /// </summary>
        public DefaultableBoolean AllowColumnResizing { get; set; }
        public DefaultableBoolean AppointmentShadowVisible { get; set; }
        public DefaultableBoolean CurrentTimeIndicatorVisible { get; set; }
        public bool AllowAppointmentResizing { get; set; } = true;
        public bool AutoAppointmentCreate { get; set; } = true;
        /// <summary>
        /// ColumnScrolling and GroupingStyle are only stored here, because the stub draws just the
        /// active day. The Infragistics day view shows each selected day, grouping the owner and
        /// date columns by GroupingStyle.
        /// </summary>
        public DayViewColumnScrolling ColumnScrolling { get; set; }
        public DayViewGroupingStyle GroupingStyle { get; set; }
        public TimeSlotDescriptorLabelStyle TimeSlotDescriptorLabelStyle { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance TimeSlotDescriptorAppearance { get; set; } = new Appearance();
        public IUIElementCreationFilter CreationFilter { get; set; }

        public event UIElementEventHandler MouseEnterElement;
        public event UIElementEventHandler MouseLeaveElement;
        public event BeforeAppointmentResizedEventHandler BeforeAppointmentResized;
        public event AfterAppointmentResizedEventHandler AfterAppointmentResized;
        public event BeforeAppointmentToolTipDisplayedEventHandler BeforeAppointmentToolTipDisplayed;
        public event BeforeAppointmentsDeletedEventHandler BeforeAppointmentsDeleted;
        public event AfterAppointmentsDeletedEventHandler AfterAppointmentsDeleted;
        public event BeforeAppointmentsMovedEventHandler BeforeAppointmentsMoved;
        public event AfterAppointmentsMovedEventHandler AfterAppointmentsMoved;
        public event AppointmentsDragCompleteEventHandler AppointmentsDragComplete;
        public event AppointmentDragEnd BeforeAppointmentDragEnd;
        public event CancelableAppointmentEventHandler BeforeAppointmentEdited;
        public event AfterAppointmentEditedEventHandler AfterAppointmentEdited;
        public event BeforeActiveOwnerChangedEventHandler BeforeActiveOwnerChanged;
        public event OwnerWidthChangedHandler OwnerWidthChanged;
        public event SetupBackgroundColorHandler SetupBackgroundColor;
        public event ToolTipRequest ToolTipRequested;

        private DateTime ActiveDate => calendarInfo?.ActiveDay.Date ?? DateTime.Today;
        private int SlotHeight => 18 * oneMinuteZoom;
        private int HeaderHeight => DayHeaderHeight + (ShowOwnerHeader == DefaultableBoolean.False ? 0 : 20);
        private int VisibleRows => Math.Max(1, (ClientSize.Height - HeaderHeight) / SlotHeight);
        private int SnapMinutes => CalendarIncrementBarInterval > 0 ? CalendarIncrementBarInterval : (int)timeSlotInterval;

        private void InfoChanged(object sender, EventArgs e) => Invalidate();
        private void ActiveDayChanged(object sender, AfterActiveDayChangedEventArgs e) { BuildTimeSlots(); Invalidate(); }

        /// <summary>The owners shown, one column each; the unassigned owner when there is none.</summary>
        private List<Owner> Columns()
        {
            var l = calendarInfo == null ? new List<Owner>() : calendarInfo.Owners.Where(o => o.Visible).ToList();
            if (l.Count == 0 && calendarInfo != null) l.Add(calendarInfo.Owners.UnassignedOwner);
            return l;
        }

        private void BuildTimeSlots()
        {
            int step = (int)timeSlotInterval;
            DateTime day = ActiveDate;
            var l = new List<TimeSlot>();
            for (int m = 0, i = 0; m < 24 * 60; m += step, i++) l.Add(new TimeSlot(this, i, day.AddMinutes(m), day.AddMinutes(m + step)));
            slots = l;
            UpdateScroll();
        }

        private void UpdateScroll()
        {
            scroll.Minimum = 0;
            scroll.Maximum = Math.Max(0, slots.Count - 1);
            scroll.LargeChange = VisibleRows;
            SetFirstVisible(firstVisible);
        }

        private void SetFirstVisible(int index)
        {
            firstVisible = Math.Max(0, Math.Min(index, Math.Max(0, slots.Count - VisibleRows)));
            if (scroll.Value != firstVisible && firstVisible <= scroll.Maximum) scroll.Value = firstVisible;
            Invalidate();
        }

        internal void EnsureVisible(TimeSlot slot, bool alignTop)
        {
            if (alignTop || slot.Index < firstVisible) SetFirstVisible(slot.Index);
            else if (slot.Index >= firstVisible + VisibleRows) SetFirstVisible(slot.Index - VisibleRows + 1);
        }

        private int ColumnWidth(int count) => Math.Max(MinimumColumnWidth, (ClientSize.Width - scroll.Width - DescriptorWidth) / Math.Max(1, count));

        // Hit testing (client coordinates).
        public TimeSlot GetTimeSlotFromPoint(Point p)
        {
            if (p.Y < HeaderHeight || p.X < 0 || p.X >= ClientSize.Width - scroll.Width) return null;
            int i = firstVisible + (p.Y - HeaderHeight) / SlotHeight;
            return i >= 0 && i < slots.Count ? slots[i] : null;
        }

        public Owner GetOwnerFromPoint(Point p)
        {
            var cols = Columns();
            if (p.X < DescriptorWidth || cols.Count == 0) return null;
            int i = (p.X - DescriptorWidth) / ColumnWidth(cols.Count);
            return i < cols.Count && p.X < ClientSize.Width - scroll.Width ? cols[i] : null;
        }

        public Appointment GetAppointmentFromPoint(Point p) => AppointmentAt(p, out _);

        public VisibleDay GetVisibleDayFromPoint(Point p)
        {
            if (calendarInfo == null || p.X < DescriptorWidth || p.X >= ClientSize.Width - scroll.Width) return null;
            return new VisibleDay(calendarInfo.GetDay(ActiveDate, true));
        }

        /// <summary>The slot holding the time of day of t.</summary>
        public TimeSlot GetTimeSlotFromTime(DateTime t)
        {
            int i = (int)(t.TimeOfDay.TotalMinutes / (int)timeSlotInterval);
            return i >= 0 && i < slots.Count ? slots[i] : null;
        }

        private Rectangle CellRect(int column, int count, int slotIndex)
        {
            int w = ColumnWidth(count);
            return new Rectangle(DescriptorWidth + column * w, HeaderHeight + (slotIndex - firstVisible) * SlotHeight, w, SlotHeight);
        }

        private int YOf(DateTime t)
        {
            double minutes = (t - ActiveDate).TotalMinutes - firstVisible * (int)timeSlotInterval;
            return HeaderHeight + (int)(minutes * SlotHeight / (int)timeSlotInterval);
        }

        /// <summary>The appointments of the active day in each column, with their rectangles.</summary>
        private List<KeyValuePair<Appointment, Rectangle>> AppointmentRects()
        {
            var result = new List<KeyValuePair<Appointment, Rectangle>>();
            if (calendarInfo == null) return result;
            var cols = Columns();
            int w = ColumnWidth(cols.Count);
            DateTime dayStart = ActiveDate, dayEnd = dayStart.AddDays(1);
            for (int c = 0; c < cols.Count; c++)
            {
                // Appointments are chosen only by owner and by overlap with the active day, so an
                // all-day appointment is drawn as a bar down the whole column. The Infragistics
                // day view shows such appointments in a separate all-day area above the time
                // slots.
                var apps = calendarInfo.Appointments.Where(a => a.Owner == cols[c] && a.StartDateTime < dayEnd && a.EndDateTime > dayStart).OrderBy(a => a.StartDateTime).ToList();
                // Overlapping appointments share the column side by side.
                var laneEnds = new List<DateTime>();
                var lanes = new Dictionary<Appointment, int>();
                foreach (var a in apps)
                {
                    int lane = laneEnds.FindIndex(e => e <= a.StartDateTime);
                    if (lane < 0) { lane = laneEnds.Count; laneEnds.Add(a.EndDateTime); } else laneEnds[lane] = a.EndDateTime;
                    lanes[a] = lane;
                }
                int laneWidth = Math.Max(4, (w - 6) / Math.Max(1, laneEnds.Count));
                foreach (var a in apps)
                {
                    int y1 = YOf(a.StartDateTime < dayStart ? dayStart : a.StartDateTime), y2 = YOf(a.EndDateTime > dayEnd ? dayEnd : a.EndDateTime);
                    result.Add(new KeyValuePair<Appointment, Rectangle>(a, new Rectangle(DescriptorWidth + c * w + 2 + lanes[a] * laneWidth, y1, laneWidth - 1, Math.Max(3, y2 - y1))));
                }
            }
            return result;
        }

        private Appointment AppointmentAt(Point p, out Rectangle rect)
        {
            foreach (var kv in AppointmentRects().AsEnumerable().Reverse())
                if (kv.Value.Contains(p)) { rect = kv.Value; return kv.Key; }
            rect = Rectangle.Empty;
            return null;
        }

        /// <summary>The background colour of a cell: the callback's colour, cached until ClearTimeColourCache; the
        /// unassigned owner's cells (the column shown when no owner is) take the plain background without it.</summary>
        private Color CellColor(Owner owner, DateTime time)
        {
            if (SetupBackgroundColor == null || calendarInfo == null || owner.IsUnassigned) return Appearance.BackColor.IsEmpty ? BackColor : Appearance.BackColor;
            if (!calendarInfo.Owners.TryGetTimeColour(owner.Key, time, out Color c))
            {
                c = SetupBackgroundColor(this, owner.Key, time);
                calendarInfo.Owners.SetTimeColour(owner.Key, time, c);
            }
            return c;
        }

        /// <summary>The element under a point, after the creation filter had its say.</summary>
        private UIElement ElementAt(Point p)
        {
            var app = AppointmentAt(p, out Rectangle r);
            if (app != null) return new EditorWithTextDisplayTextUIElement(null, r, app.Subject, app) { Control = this };
            TimeSlot slot = GetTimeSlotFromPoint(p);
            Owner owner = GetOwnerFromPoint(p);
            if (slot == null || owner == null) return null;
            var cols = Columns();
            var el = SlotElement(slot, owner, CellRect(cols.IndexOf(owner), cols.Count, slot.Index));
            foreach (var child in el.ChildElements) if (child.Rect.Contains(p)) return child;
            return el;
        }

        private DayView.TimeSlotUIElement SlotElement(TimeSlot slot, Owner owner, Rectangle r)
        {
            var el = new DayView.TimeSlotUIElement(null, r, slot, owner) { Control = this };
            if (CreationFilter != null && !CreationFilter.BeforeCreateChildElements(el)) CreationFilter.AfterCreateChildElements(el);
            return el;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            var cols = Columns();
            int w = ColumnWidth(cols.Count);
            int rows = VisibleRows + 1;
            using (var gridPen = new Pen(Color.LightGray))
            {
                for (int i = firstVisible; i < Math.Min(slots.Count, firstVisible + rows); i++)
                {
                    for (int c = 0; c < cols.Count; c++)
                    {
                        Rectangle r = CellRect(c, cols.Count, i);
                        using (var b = new SolidBrush(CellColor(cols[c], slots[i].StartTime))) g.FillRectangle(b, r);
                        g.DrawRectangle(gridPen, r);
                        if (CreationFilter != null)
                            foreach (var child in SlotElement(slots[i], cols[c], r).ChildElements)
                                if (child is ImageUIElement img && img.Image != null) g.DrawImage(img.Image, child.Rect);
                    }
                    var dr = new Rectangle(0, HeaderHeight + (i - firstVisible) * SlotHeight, DescriptorWidth, SlotHeight);
                    TimeSlotDescriptorAppearance.PaintBackground(g, dr, SystemColors.Control);
                    if (slots[i].StartTime.Minute == 0 || TimeSlotDescriptorLabelStyle != TimeSlotDescriptorLabelStyle.Normal || (int)timeSlotInterval >= 60)
                        TextRenderer.DrawText(g, slots[i].StartTime.ToString("HH:mm"), Font, dr, SystemColors.ControlText, TextFormatFlags.Right | TextFormatFlags.Top);
                }
            }
            // Headers: the day, then each owner.
            var dayRect = new Rectangle(DescriptorWidth, 0, w * cols.Count, DayHeaderHeight);
            g.FillRectangle(SystemBrushes.Control, new Rectangle(0, 0, ClientSize.Width, HeaderHeight));
            TextRenderer.DrawText(g, ActiveDate.ToLongDateString(), Font, dayRect, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            if (ShowOwnerHeader != DefaultableBoolean.False)
                for (int c = 0; c < cols.Count; c++)
                {
                    var hr = new Rectangle(DescriptorWidth + c * w, DayHeaderHeight, w, 20);
                    cols[c].HeaderAppearance.PaintBackground(g, hr, CalendarLook?.OwnerHeaderAppearance.BackColor ?? Color.Empty);
                    g.DrawRectangle(SystemPens.ControlDark, hr);
                    TextRenderer.DrawText(g, cols[c].Name ?? cols[c].Key, Font, hr, cols[c].HeaderAppearance.ForeColor.IsEmpty ? SystemColors.ControlText : cols[c].HeaderAppearance.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                }
            // Appointments: a colour bar, the subject, a heavier frame when selected.
            var clip = new Rectangle(DescriptorWidth, HeaderHeight, ClientSize.Width - DescriptorWidth - scroll.Width, ClientSize.Height - HeaderHeight);
            g.SetClip(clip);
            foreach (var kv in AppointmentRects())
            {
                Appointment a = kv.Key; Rectangle r = kv.Value;
                using (var b = new SolidBrush(a.BGColor.IsEmpty ? Color.White : a.BGColor)) g.FillRectangle(b, r);
                using (var b = new SolidBrush(a.BarColor.IsEmpty ? Color.SteelBlue : a.BarColor)) g.FillRectangle(b, new Rectangle(r.X, r.Y, 5, r.Height));
                bool selected = calendarInfo.SelectedAppointments.Exists(a);
                using (var p = new Pen(Color.Black, selected ? 2 : 1)) g.DrawRectangle(p, r);
                TextRenderer.DrawText(g, a.Subject, Font, new Rectangle(r.X + 6, r.Y, r.Width - 6, r.Height), Color.Black, TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
            }
            g.ResetClip();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScroll();
            int w = ColumnWidth(Columns().Count);
            if (w != ownerWidth) { ownerWidth = w; OwnerWidthChanged?.Invoke(this, EventArgs.Empty); }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            SetFirstVisible(firstVisible - Math.Sign(e.Delta) * 3);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragAppointment != null && e.Button == MouseButtons.Left)
            {
                if (Math.Abs(e.Y - dragStart.Y) > 3 || Math.Abs(e.X - dragStart.X) > 3) dragged = true;
                return;
            }
            UIElement el = ElementAt(e.Location);
            if (SameElement(el, hoverElement)) return;
            if (hoverElement != null) MouseLeaveElement?.Invoke(this, new UIElementEventArgs(hoverElement));
            hoverElement = el;
            toolTip.Hide(this);
            if (el == null) return;
            MouseEnterElement?.Invoke(this, new UIElementEventArgs(el));
            if (el.SelectableItem is Appointment a)
            {
                var te = new BeforeAppointmentToolTipDisplayedEventArgs(a);
                BeforeAppointmentToolTipDisplayed?.Invoke(this, te);
                if (!te.Cancel)
                {
                    string text = ToolTipRequested != null ? ToolTipRequested(a.SPS_ID) : a.Subject;
                    if (!string.IsNullOrEmpty(text)) toolTip.Show(text, this, e.X + 12, e.Y + 12, 3000);
                }
            }
        }

        private static bool SameElement(UIElement a, UIElement b)
        {
            if (a == null || b == null) return a == b;
            return a.GetType() == b.GetType() && a.Rect == b.Rect && Equals(a.SelectableItem, b.SelectableItem);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (hoverElement != null) MouseLeaveElement?.Invoke(this, new UIElementEventArgs(hoverElement));
            hoverElement = null;
            toolTip.Hide(this);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            Owner owner = GetOwnerFromPoint(e.Location);
            if (owner != null && owner != activeOwner)
            {
                var oe = new BeforeActiveOwnerChangedEventArgs();
                BeforeActiveOwnerChanged?.Invoke(this, oe);
                if (!oe.Cancel) activeOwner = owner;
            }
            var app = AppointmentAt(e.Location, out Rectangle r);
            if (calendarInfo != null && e.Button == MouseButtons.Left)
            {
                if (app != null)
                {
                    if (!calendarInfo.SelectedAppointments.Exists(app))
                    {
                        if ((ModifierKeys & Keys.Control) == 0) calendarInfo.SelectedAppointments.Clear();
                        calendarInfo.SelectedAppointments.Add(app);
                    }
                    dragAppointment = app;
                    dragged = false;
                    resizing = AllowAppointmentResizing && e.Y >= r.Bottom - 4;
                    dragStart = e.Location;
                    dragSlot = GetTimeSlotFromPoint(e.Location);
                    dragOwner = owner;
                }
                else calendarInfo.SelectedAppointments.Clear();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Appointment app = dragAppointment;
            dragAppointment = null;
            if (app != null && dragged && calendarInfo != null)
            {
                TimeSlot slot = GetTimeSlotFromPoint(e.Location);
                Owner owner = GetOwnerFromPoint(e.Location) ?? dragOwner;
                if (slot != null && dragSlot != null)
                {
                    int snap = SnapMinutes;
                    double minutes = (slot.StartTime - dragSlot.StartTime).TotalMinutes;
                    minutes = Math.Round(minutes / snap) * snap;
                    if (resizing) ResizeAppointment(app, minutes); else MoveAppointments(owner, minutes);
                }
            }
            base.OnMouseUp(e);
        }

        private void ResizeAppointment(Appointment app, double minutes)
        {
            DateTime newEnd = app.EndDateTime.AddMinutes(minutes);
            if (newEnd <= app.StartDateTime) return;
            var be = new BeforeAppointmentResizedEventArgs(app);
            BeforeAppointmentResized?.Invoke(this, be);
            if (be.Cancel) return;
            app.EndDateTime = newEnd;
            AfterAppointmentResized?.Invoke(this, new AppointmentEventArgs(app));
        }

        private void MoveAppointments(Owner owner, double minutes)
        {
            var moving = new AppointmentsSubsetCollection(calendarInfo.SelectedAppointments);
            var be = new CancelableAppointmentsEventArgs(moving);
            BeforeAppointmentsMoved?.Invoke(this, be);
            bool canceled = be.Cancel;
            if (!canceled)
            {
                var originals = moving.ToDictionary(a => a, a => Tuple.Create(a.StartDateTime, a.EndDateTime, a.Owner));
                foreach (var a in moving)
                {
                    a.StartDateTime = a.StartDateTime.AddMinutes(minutes);
                    a.EndDateTime = a.EndDateTime.AddMinutes(minutes);
                    if (owner != null && moving.Count == 1) a.Owner = owner;
                }
                DateTime originalStart = originals.Count > 0 ? originals.Values.Min(t => t.Item1) : DateTime.MinValue;
                if (BeforeAppointmentDragEnd != null && BeforeAppointmentDragEnd(originalStart))
                {
                    canceled = true;
                    foreach (var kv in originals)
                    {
                        if (!calendarInfo.Appointments.Contains(kv.Key)) continue;
                        kv.Key.StartDateTime = kv.Value.Item1; kv.Key.EndDateTime = kv.Value.Item2; kv.Key.Owner = kv.Value.Item3;
                    }
                }
                else AfterAppointmentsMoved?.Invoke(this, new AfterAppointmentsMovedEventArgs(moving.ToArray()));
            }
            AppointmentsDragComplete?.Invoke(this, new AppointmentsDragCompleteEventArgs(canceled));
            Invalidate();
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (calendarInfo == null || !calendarInfo.AppointmentActionsEnabled) return;
            Point p = PointToClient(MousePosition);
            var app = AppointmentAt(p, out _);
            if (app != null) { calendarInfo.DisplayAppointmentDialog(app, true); return; }
            TimeSlot slot = GetTimeSlotFromPoint(p);
            Owner owner = GetOwnerFromPoint(p);
            if (slot == null || !AutoAppointmentCreate) return;
            var created = new Appointment(slot.StartTime, slot.EndTime);
            if (owner != null && !owner.IsUnassigned) created.Owner = owner;
            calendarInfo.DisplayAppointmentDialog(created, false);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && e.KeyCode == Keys.F2 && calendarInfo != null && calendarInfo.SelectedAppointments.Count == 1) { BeginEdit(calendarInfo.SelectedAppointments[0]); return; }
            if (e.Handled || e.KeyCode != Keys.Delete || calendarInfo == null || calendarInfo.SelectedAppointments.Count == 0) return;
            var be = new BeforeAppointmentsDeletedEventArgs(new AppointmentsSubsetCollection(calendarInfo.SelectedAppointments));
            BeforeAppointmentsDeleted?.Invoke(this, be);
            if (be.Cancel) return;
            foreach (var a in be.Appointments) calendarInfo.Appointments.Remove(a);
            AfterAppointmentsDeleted?.Invoke(this, EventArgs.Empty);
        }

        // In-place editing of a selected appointment's subject: F2 opens a text box over it, Enter
        // or leaving it (or ExitEditMode) commits, Escape drops the change.
        private TextBox editor;
        private Appointment editing;

        private void BeginEdit(Appointment app)
        {
            var be = new CancelableAppointmentEventArgs(app);
            BeforeAppointmentEdited?.Invoke(this, be);
            if (be.Cancel) return;
            var rect = AppointmentRects().FirstOrDefault(kv => kv.Key == app).Value;
            if (rect.IsEmpty) return;
            editing = app;
            editor = new TextBox { Text = app.Subject, Bounds = new Rectangle(rect.X + 6, rect.Y, Math.Max(20, rect.Width - 6), rect.Height), Multiline = true };
            editor.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; EndEdit(true); }
                else if (e.KeyCode == Keys.Escape) { e.SuppressKeyPress = true; EndEdit(false); }
            };
            editor.LostFocus += (s, e) => EndEdit(true);
            Controls.Add(editor);
            editor.Focus();
            editor.SelectAll();
        }

        private void EndEdit(bool commit)
        {
            if (editor == null) return;
            TextBox box = editor; Appointment app = editing;
            editor = null; editing = null;
            Controls.Remove(box);
            box.Dispose();
            if (!commit || app.Subject == box.Text) return;
            app.Subject = box.Text;
            AfterAppointmentEdited?.Invoke(this, new AppointmentEventArgs(app));
        }

        public void PerformAction(UltraDayViewAction action)
        {
            switch (action)
            {
                case UltraDayViewAction.ReevaluateLayout:
                case UltraDayViewAction.ReevaluateTimeSlots: BuildTimeSlots(); OnResize(EventArgs.Empty); break;
                case UltraDayViewAction.ScrollToBottom: SetFirstVisible(slots.Count); break;
                case UltraDayViewAction.ScrollToTop: SetFirstVisible(0); break;
                case UltraDayViewAction.ExitEditMode: EndEdit(true); break;
            }
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { CalendarInfo = null; toolTip.Dispose(); }
            base.Dispose(disposing);
        }
    }
}

namespace Infragistics.Win.UltraWinSchedule.DayView
{
    /// <summary>The element of one time slot of one owner in the day view.</summary>
    public class TimeSlotUIElement : UIElement
    {
        public TimeSlotUIElement(UIElement parent, Rectangle rect, TimeSlot timeSlot, Owner owner) : base(parent, rect) { TimeSlot = timeSlot; Owner = owner; }
        public TimeSlot TimeSlot { get; }
        public Owner Owner { get; }
        public DateTime StartTime => TimeSlot.StartTime;
        public DateTime EndTime => TimeSlot.EndTime;
    }
}
