// Stand-in for Infragistics.Shared (Infragistics WinForms suite): the keyed sub-object base and its
// property-change notification, as the calendar code uses them.
using System;

namespace Infragistics.Shared
{
    /// <summary>Tells which property of which object changed.</summary>
    public class PropChangeInfo
    {
        public PropChangeInfo(object source, object propId) { Source = source; PropId = propId; }
        public object Source { get; }
        public object PropId { get; }
    }

    public delegate void SubObjectPropChangeEventHandler(PropChangeInfo propChange);

    /// <summary>Base of the keyed items (appointments, owners...): a key, a tag and a change event.</summary>
    public class KeyedSubObjectBase : IDisposable
    {
        public virtual string Key { get; set; }
        public object Tag { get; set; }
        public bool Disposed { get; private set; }
        public event SubObjectPropChangeEventHandler SubObjectPropChanged;

        protected void NotifyPropChange(object propId)
        {
            SubObjectPropChanged?.Invoke(new PropChangeInfo(this, propId));
        }

        public virtual void Dispose() { Disposed = true; }
    }
}
