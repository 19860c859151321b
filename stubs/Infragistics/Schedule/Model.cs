// Stand-in for Infragistics.Win.UltraWinSchedule (Infragistics WinForms suite), the data side: the
// calendar info with its owners, appointments, notes, selection and days, and the fields the
// calendar code keeps on appointments and owners.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
    /// <summary>
    /// UltraCalendarInfo holds the owners, appointments, notes and selected appointments in memory.
    /// A collection, or an item added to one, calls back into it when it changes, and the internal
    /// Changed event then tells the views to redraw. An appointment or owner finds the info only
    /// through the collection it was added to, so before it is added its setters raise no Changed.
    /// Removing one appointment and every selection change first raise a cancellable Before event
    /// and take effect only if no handler cancels. Appointments are re-sorted by start on each add
    /// unless SuspendSort is in effect, but changing an appointment's start later does not re-sort
    /// the list.
    /// </summary>
    public enum PropertyIds { StartDateTime, EndDateTime, Subject, Description, Owner, BarColor, EnabledAppearance, Visible, Name, Tag }
    public enum OwnerSeperatorStyle { Inherit, None, Line }
    public enum SelectType { None, Single, Extended, SingleSameOwner }

    /// <summary>A calendar day.</summary>
    public class Day
    {
        internal Day(UltraCalendarInfo info, DateTime date) { CalendarInfo = info; Date = date.Date; }
        public DateTime Date { get; }
        public UltraCalendarInfo CalendarInfo { get; }
        public DayOfWeek DayOfWeek => Date.DayOfWeek;
        public AppointmentsSubsetCollection Appointments => CalendarInfo.GetAppointmentsInRange(Date, Date.AddDays(1).AddTicks(-1), null);
        public override string ToString() => Date.ToShortDateString();
    }

    /// <summary>A day as shown by a view.</summary>
    public class VisibleDay
    {
        internal VisibleDay(Day day) { Day = day; }
        public Day Day { get; }
        public DateTime Date => Day.Date;
    }

    /// <summary>A resource (a modality) whose appointments a view shows in its own column.</summary>
    public class Owner : KeyedSubObjectBase
    {
        private bool visible = true;
        private string name;
        public Owner() { }
        public Owner(string key) { Key = key; }
        public Owner(string key, string name) { Key = key; this.name = name; }
        internal OwnersCollection Collection { get; set; }
        public string Name { get => name; set { name = value; Changed(PropertyIds.Name); } }
        public bool Visible { get => visible; set { visible = value; Changed(PropertyIds.Visible); } }
        public string ToolTip { get; set; }
        public Appearance HeaderAppearance { get; set; } = new Appearance();
        public Appearance WorkingHourTimeSlotAppearance { get; set; } = new Appearance();
        public Appearance NonWorkingHourTimeSlotAppearance { get; set; } = new Appearance();
        public OwnerSeperatorStyle OwnerSeperatorStyle { get; set; }
        /// <summary>False while a caller changes several properties: views are told only when it is true.</summary>
        public bool CallPropertyChanged { get; set; } = true;
        public int Index => Collection == null ? -1 : Collection.IndexOf(this);
        public bool IsUnassigned { get; internal set; }
        private void Changed(PropertyIds id)
        {
            if (!CallPropertyChanged) return;
            NotifyPropChange(id);
            Collection?.Info?.OnChanged();
        }
        public override string ToString() => Name ?? Key;
    }

    /// <summary>A booking of an owner for a time, with the study fields the calendar code keeps on it.</summary>
    public class Appointment : KeyedSubObjectBase
    {
        private DateTime start, end;
        private string subject = "", description = "";
        private Owner owner;
        private string ownerKey;
        private Color barColorValue = barColorDefault; // new appointments take the calendar's default bar colour

        public Appointment(DateTime startDateTime, DateTime endDateTime) { start = startDateTime; end = endDateTime; }

        internal UltraCalendarInfo Info { get; set; }
        public DateTime StartDateTime { get => start; set { start = value; Changed(PropertyIds.StartDateTime); } }
        public DateTime EndDateTime { get => end; set { end = value; Changed(PropertyIds.EndDateTime); } }
        public TimeSpan Duration => end - start;
        public string Subject { get => subject; set { subject = value ?? ""; Changed(PropertyIds.Subject); } }
        public string Description { get => description; set { description = value ?? ""; Changed(PropertyIds.Description); } }
        public Color BarColor { get => barColorValue; set { barColorValue = value; Changed(PropertyIds.EnabledAppearance); } }
        public Day Day => Info != null ? Info.GetDay(start, true) : new Day(null, start);

        /// <summary>The owner; an appointment without one belongs to the unassigned owner.</summary>
        public Owner Owner
        {
            get
            {
                if (owner == null && ownerKey != null && Info != null) owner = Info.Owners[ownerKey];
                if (owner == null && Info != null) return Info.Owners.UnassignedOwner;
                return owner;
            }
            set { owner = value; ownerKey = value?.Key; Changed(PropertyIds.Owner); }
        }

        public string OwnerKey
        {
            get => owner?.Key ?? ownerKey ?? "";
            set { ownerKey = value; owner = Info != null && value != null ? Info.Owners[value] : null; Changed(PropertyIds.Owner); }
        }

        // Fields the calendar code keeps on each appointment.
        public List<decimal> StudyKeys;
        public string seriesSequenceID = "";
        public string series = "";
        public decimal SPS_ID;
        public int ErrorLevel;
        public Color barColor;
        public static Color barColorDefault;
        public Color BGColor;
        public string modality;
        public int OriginalIndex;
        public int duration;
        public string prevDescBeforeError;

        private void Changed(PropertyIds id)
        {
            NotifyPropChange(id);
            Info?.OnChanged();
        }

        public override string ToString() => Subject;
    }

    /// <summary>A note on a day.</summary>
    public class Note : KeyedSubObjectBase
    {
        public Note(DateTime date) { Date = date.Date; }
        internal UltraCalendarInfo Info { get; set; }
        public DateTime Date { get; set; }
        public Day Day => Info != null ? Info.GetDay(Date, true) : new Day(null, Date);
        public string Description { get; set; }
        public Owner Owner { get; set; }
    }

    public class OwnersCollection : IEnumerable<Owner>
    {
        private readonly List<Owner> owners = new List<Owner>();
        private readonly Dictionary<KeyValuePair<string, DateTime>, Color> timeColours = new Dictionary<KeyValuePair<string, DateTime>, Color>();
        internal OwnersCollection(UltraCalendarInfo info)
        {
            Info = info;
            UnassignedOwner = new Owner("{unassigned_owner}", "Unassigned") { IsUnassigned = true, Visible = false, Collection = this };
            owners.Add(UnassignedOwner); // the calendar finds it at index 0, also after Clear
        }
        internal UltraCalendarInfo Info { get; }
        public Owner UnassignedOwner { get; }
        public int Count => owners.Count;
        public Owner this[int index] => owners[index];
        public Owner this[string key] => key == null ? null : owners.Find(o => o.Key == key);
        public object GetItem(int index) => owners[index];
        public IEnumerable<Owner> All => owners.ToArray();
        public int IndexOf(string key) => owners.FindIndex(o => o.Key == key);
        public int IndexOf(Owner owner) => owners.IndexOf(owner);
        public bool Contains(Owner owner) => owners.Contains(owner);
        public bool Exists(string key) => IndexOf(key) >= 0;

        public Owner Add(string key, string name) => Add(new Owner(key, name));
        public Owner Add(string key) => Add(new Owner(key, key));
        public Owner Add(Owner owner)
        {
            if (owner.Key != null && IndexOf(owner.Key) >= 0) throw new ArgumentException("An owner with the key '" + owner.Key + "' exists already.");
            owner.Collection = this;
            owners.Add(owner);
            Info?.OnChanged();
            return owner;
        }
        public void Remove(Owner owner) { if (owners.Remove(owner)) { owner.Collection = null; Info?.OnChanged(); } }
        public void RemoveAt(int index) => Remove(owners[index]);
        public void Clear() { foreach (var o in owners) if (!o.IsUnassigned) o.Collection = null; owners.RemoveAll(o => !o.IsUnassigned); ClearTimeColourCache(); Info?.OnChanged(); }

        /// <summary>Exchanges the places of two owners (their columns in the views).</summary>
        public void SwapOwners(Owner a, Owner b)
        {
            int i = owners.IndexOf(a), j = owners.IndexOf(b);
            if (i < 0 || j < 0) return;
            owners[i] = b; owners[j] = a;
            Info?.OnChanged();
        }

        /// <summary>Forgets the background colours the views asked for, so they are asked again.</summary>
        public void ClearTimeColourCache() => timeColours.Clear();
        internal bool TryGetTimeColour(string ownerKey, DateTime t, out Color c) => timeColours.TryGetValue(new KeyValuePair<string, DateTime>(ownerKey, t), out c);
        internal void SetTimeColour(string ownerKey, DateTime t, Color c) => timeColours[new KeyValuePair<string, DateTime>(ownerKey, t)] = c;

        public IEnumerator<Owner> GetEnumerator() => owners.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The appointments of a calendar, kept in start order unless sorting is suspended.</summary>
    public class AppointmentsCollection : IEnumerable<Appointment>, IList
    {
        private readonly UltraCalendarInfo info;
        private readonly List<Appointment> list = new List<Appointment>();
        private int suspend;
        internal AppointmentsCollection(UltraCalendarInfo info) { this.info = info; }
        public int Count => list.Count;
        public Appointment this[int index] => list[index];
        public IEnumerable<Appointment> All => list.ToArray();
        public List<Appointment> List => list.ToList();
        public bool Contains(Appointment a) => list.Contains(a);
        public int IndexOf(Appointment a) => list.IndexOf(a);

        public Appointment Add(DateTime start, DateTime end, string subject) => Add(new Appointment(start, end) { Subject = subject });
        public Appointment Add(Appointment a)
        {
            if (list.Contains(a)) return a;
            a.Info = info;
            list.Add(a);
            Sort();
            info.OnAppointmentAdded(a);
            return a;
        }

        public void Remove(Appointment a)
        {
            if (!list.Contains(a)) return;
            if (!info.OnBeforeAppointmentRemoved(a)) return;
            list.Remove(a);
            info.SelectedAppointments.Remove(a);
            info.OnAppointmentRemoved();
        }
        public void RemoveAt(int index) => Remove(list[index]);
        public void Clear()
        {
            foreach (var a in list.ToArray()) a.Info = null;
            list.Clear();
            info.SelectedAppointments.Clear();
            info.OnAppointmentRemoved();
        }

        public void SuspendSort() { suspend++; }
        public void ResumeSort() { if (suspend > 0 && --suspend == 0) { Sort(); info.OnChanged(); } }
        internal void Sort() { if (suspend == 0) list.Sort((x, y) => x.StartDateTime.CompareTo(y.StartDateTime)); }

        public AppointmentEnumerator GetEnumerator() => new AppointmentEnumerator(list.ToList());
        IEnumerator<Appointment> IEnumerable<Appointment>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        // IList, so that the list helpers of the code can empty it.
        object IList.this[int index] { get => list[index]; set => throw new NotSupportedException(); }
        bool IList.IsReadOnly => false;
        bool IList.IsFixedSize => false;
        int IList.Add(object value) { Add((Appointment)value); return list.IndexOf((Appointment)value); }
        bool IList.Contains(object value) => value is Appointment a && Contains(a);
        int IList.IndexOf(object value) => value is Appointment a ? IndexOf(a) : -1;
        void IList.Insert(int index, object value) => Add((Appointment)value);
        void IList.Remove(object value) { if (value is Appointment a) Remove(a); }
        void ICollection.CopyTo(Array array, int index) => ((ICollection)list).CopyTo(array, index);
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => list;
    }

    /// <summary>A read-only set of appointments (a range query).</summary>
    public class AppointmentsSubsetCollection : IEnumerable<Appointment>, ICollection
    {
        private readonly List<Appointment> list;
        internal AppointmentsSubsetCollection(IEnumerable<Appointment> items) { list = items.ToList(); }
        public int Count => list.Count;
        public Appointment this[int index] => list[index];
        public bool Contains(Appointment a) => list.Contains(a);
        public IEnumerator<Appointment> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
        void ICollection.CopyTo(Array array, int index) => ((ICollection)list).CopyTo(array, index);
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => list;
    }

    /// <summary>The result codes of a booking check; the calendar keeps them as an appointment's error level.</summary>
    public static class CanAddAppointmentResult { public const int OK = 0; }

    public class AppointmentEnumerator : IEnumerator<Appointment>
    {
        private readonly IEnumerator<Appointment> inner;
        public AppointmentEnumerator(IEnumerable<Appointment> items) { inner = items.GetEnumerator(); }
        public Appointment Current => inner.Current;
        object IEnumerator.Current => inner.Current;
        public bool MoveNext() => inner.MoveNext();
        public void Reset() => inner.Reset();
        public void Dispose() => inner.Dispose();
    }

    public class SelectedAppointmentsCollection : IEnumerable<Appointment>
    {
        private readonly UltraCalendarInfo info;
        private readonly List<Appointment> list = new List<Appointment>();
        internal SelectedAppointmentsCollection(UltraCalendarInfo info) { this.info = info; }
        public int Count => list.Count;
        public Appointment this[int index] => list[index];
        public bool Exists(Appointment a) => list.Contains(a);
        public void Add(Appointment a) { if (!list.Contains(a)) Change(() => list.Add(a), list.Concat(new[] { a })); }
        public void AddRange(IEnumerable<Appointment> items) { var add = items.Where(a => !list.Contains(a)).ToList(); if (add.Count > 0) Change(() => list.AddRange(add), list.Concat(add)); }
        public void Remove(Appointment a) { if (list.Contains(a)) Change(() => list.Remove(a), list.Where(x => x != a)); }
        public void Clear() { if (list.Count > 0) Change(list.Clear, Enumerable.Empty<Appointment>()); }
        private void Change(Action apply, IEnumerable<Appointment> newSet)
        {
            if (!info.OnBeforeSelectedAppointmentsChange(new AppointmentsSubsetCollection(newSet))) return;
            apply();
            info.OnAfterSelectedAppointmentsChange();
        }
        public IEnumerator<Appointment> GetEnumerator() => list.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NotesCollection : IEnumerable<Note>
    {
        private readonly UltraCalendarInfo info;
        private readonly List<Note> list = new List<Note>();
        internal NotesCollection(UltraCalendarInfo info) { this.info = info; }
        public int Count => list.Count;
        public Note this[int index] => list[index];
        public Note Add(DateTime date, string description) { var n = new Note(date) { Description = description }; Add(n); return n; }
        public Note Add(Note note) { note.Info = info; list.Add(note); info.OnChanged(); return note; }
        public void Remove(Note note) { list.Remove(note); info.OnChanged(); }
        public void Clear() { list.Clear(); info.OnChanged(); }
        public IEnumerator<Note> GetEnumerator() => list.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Data binding settings of the calendar: the control whose binding context is used.</summary>
    public class CalendarInfoDataBinding
    {
        public Control BindingContextControl { get; set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
    }

    /// <summary>The data every calendar view shows: owners, appointments, notes, selection and the active day.</summary>
    public class UltraCalendarInfo : Component
    {
        private readonly Dictionary<DateTime, Day> days = new Dictionary<DateTime, Day>();
        private Day activeDay;

        public delegate Appointment NewAppointmentOnDoubleClickDel(Appointment suggestedApt);

        public UltraCalendarInfo()
        {
            Owners = new OwnersCollection(this);
            Appointments = new AppointmentsCollection(this);
            Notes = new NotesCollection(this);
            SelectedAppointments = new SelectedAppointmentsCollection(this);
        }
        public UltraCalendarInfo(IContainer container) : this() { container?.Add(this); }

        public OwnersCollection Owners { get; }
        public AppointmentsCollection Appointments { get; }
        public NotesCollection Notes { get; }
        public SelectedAppointmentsCollection SelectedAppointments { get; }
        public CalendarInfoDataBinding DataBindingsForAppointments { get; } = new CalendarInfoDataBinding();
        public CalendarInfoDataBinding DataBindingsForOwners { get; } = new CalendarInfoDataBinding();
        public bool AllowAllDayEvents { get; set; }
        public SelectType SelectTypeDay { get; set; }
        public bool AppointmentActionsEnabled { get; set; } = true;

        public Day ActiveDay
        {
            get => activeDay ?? (activeDay = GetDay(DateTime.Today, true));
            set
            {
                if (value == null || (activeDay != null && activeDay.Date == value.Date)) return;
                activeDay = GetDay(value.Date, true);
                AfterActiveDayChanged?.Invoke(this, new AfterActiveDayChangedEventArgs(activeDay));
                OnChanged();
            }
        }

        public Day GetDay(DateTime date, bool create)
        {
            if (!days.TryGetValue(date.Date, out Day d) && create) days[date.Date] = d = new Day(this, date);
            return d;
        }

        /// <summary>The appointments that overlap [start, end], of one owner or (null) of all.</summary>
        public AppointmentsSubsetCollection GetAppointmentsInRange(DateTime start, DateTime end, Owner owner)
        {
            return new AppointmentsSubsetCollection(Appointments.Where(a =>
                a.StartDateTime <= end && a.EndDateTime >= start && (owner == null || a.Owner == owner)));
        }

        public AppointmentsSubsetCollection GetAppointmentsInRange(DateTime start, DateTime end) => GetAppointmentsInRange(start, end, null);

        public event AfterActiveDayChangedEventHandler AfterActiveDayChanged;
        public event AppointmentEventHandler AfterAppointmentAdded;
        public event EventHandler AfterAppointmentRemoved;
        public event CancelableAppointmentEventHandler BeforeAppointmentRemoved;
        public event BeforeSelectedAppointmentsChangeEventHandler BeforeSelectedAppointmentsChange;
        public event EventHandler AfterSelectedAppointmentsChange;
        public event DisplayAppointmentDialogEventHandler BeforeDisplayAppointmentDialog;
        public event EventHandler BeforeDisplayAppointmentDialogEnded;
        public event AppointmentEventHandler AfterCloseAppointmentDialog;
        public event NewAppointmentOnDoubleClickDel NewAppointmentOnDoubleClick;

        /// <summary>Raised whenever something the views show changes.</summary>
        internal event EventHandler Changed;
        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        internal void OnAppointmentAdded(Appointment a)
        {
            AfterAppointmentAdded?.Invoke(this, new AppointmentEventArgs(a));
            OnChanged();
        }
        internal bool OnBeforeAppointmentRemoved(Appointment a)
        {
            var e = new CancelableAppointmentEventArgs(a);
            BeforeAppointmentRemoved?.Invoke(this, e);
            return !e.Cancel;
        }
        internal void OnAppointmentRemoved()
        {
            AfterAppointmentRemoved?.Invoke(this, EventArgs.Empty);
            OnChanged();
        }
        internal bool OnBeforeSelectedAppointmentsChange(AppointmentsSubsetCollection newSet)
        {
            var e = new BeforeSelectedAppointmentsEventArgs(newSet);
            BeforeSelectedAppointmentsChange?.Invoke(this, e);
            return !e.Cancel;
        }
        internal void OnAfterSelectedAppointmentsChange()
        {
            AfterSelectedAppointmentsChange?.Invoke(this, EventArgs.Empty);
            OnChanged();
        }

        /// <summary>
        /// What a double click on a view does: a new appointment (or, with isExisting, the clicked one)
        /// goes through the appointment dialog events, then (when new) NewAppointmentOnDoubleClick, which
        /// sees the studies the dialog events put on it; the appointment the handlers leave is added when it is new.
        /// </summary>
        internal void DisplayAppointmentDialog(Appointment appointment, bool isExisting)
        {
            var e = new DisplayAppointmentDialogEventArgs(appointment, isExisting);
            BeforeDisplayAppointmentDialog?.Invoke(this, e);
            BeforeDisplayAppointmentDialogEnded?.Invoke(this, EventArgs.Empty);
            if (e.Cancel) return;
            if (!isExisting && NewAppointmentOnDoubleClick != null && NewAppointmentOnDoubleClick(e.Appointment) == null) return;
            if (!isExisting) Appointments.Add(e.Appointment);
            AfterCloseAppointmentDialog?.Invoke(this, new AppointmentEventArgs(e.Appointment));
        }
    }

    /// <summary>Shared look of the views.</summary>
    public class UltraCalendarLook : Component
    {
        public UltraCalendarLook() { }
        public UltraCalendarLook(IContainer container) { container?.Add(this); }
        public ViewStyle ViewStyle { get; set; }
        public Appearance OwnerHeaderAppearance { get; set; } = new Appearance();
    }

    public enum ViewStyle { Standard, Office2003, Office2007, Hybrid }

    /// <summary>Helpers shared by the views.</summary>
    public class UltraScheduleControlBase : Control, System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>The start (or, with end, the end) time of an appointment as the views show it.</summary>
        public static string GetFormattedAppointmentTime(Appointment appointment, bool end)
        {
            DateTime t = end ? appointment.EndDateTime : appointment.StartDateTime;
            return t.ToString(System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern);
        }
    }
}
