using System;
using System.Collections.Generic;
using System.Reflection;

namespace Velneto.RISr2.Lib.util
{
    /// <summary>
    /// Hooks handlers to events by event name through reflection and keeps a record of each hook,
    /// so that a handler is hooked once only and can be taken off again by event, by subscriber
    /// or all at once. The source is an object, or a Type for a static event.
    /// </summary>
    public static class EventHelper
    {
        private class Hook
        {
            public WeakReference Source;
            public Type SourceType;
            public bool IsStatic;
            public EventInfo Event;
            public Delegate Handler;

            public object Target { get { return IsStatic ? null : Source.Target; } }
            public bool Alive { get { return IsStatic || Source.IsAlive; } }
        }

        private static readonly List<Hook> mHooks = new List<Hook>();

        private static EventInfo FindEvent(Type type, string eventName, bool isStatic)
        {
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            for (Type t = type; t != null; t = t.BaseType)
            {
                EventInfo ei = t.GetEvent(eventName, flags | BindingFlags.DeclaredOnly);
                if (ei != null)
                    return ei;
            }
            throw new ArgumentException(string.Format("{0} has no event named {1}.", type.FullName, eventName));
        }

        private static bool SameSource(Hook h, object source)
        {
            Type type = source as Type;
            return h.IsStatic ? h.SourceType == type : ReferenceEquals(h.Source.Target, source);
        }

        private static void Detach(Hook h)
        {
            object target = h.Target;
            if (h.Alive)
                h.Event.GetRemoveMethod(true).Invoke(target, new object[] { h.Handler });
        }

        /// <summary>Adds the handler to the named event of source (an object, or a Type for a static event), unless it is there already.</summary>
        public static void RegisterEvent(object source, string eventName, Delegate handler)
        {
            if (source == null || handler == null)
                return;
            Type type = source as Type;
            bool isStatic = type != null && FindStaticOrNull(type, eventName);
            Hook hook = new Hook
            {
                Source = new WeakReference(source),
                SourceType = isStatic ? type : source.GetType(),
                IsStatic = isStatic,
                Event = FindEvent(isStatic ? type : source.GetType(), eventName, isStatic),
                Handler = handler
            };
            lock (mHooks)
            {
                mHooks.RemoveAll(h => !h.Alive);
                if (mHooks.Exists(h => SameSource(h, source) && h.Event.Name == eventName && h.Handler.Equals(handler)))
                    return;
                hook.Event.GetAddMethod(true).Invoke(isStatic ? null : source, new object[] { handler });
                mHooks.Add(hook);
            }
        }

        private static bool FindStaticOrNull(Type type, string eventName)
        {
            return type.GetEvent(eventName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy) != null;
        }

        /// <summary>Takes the handler off the named event of source.</summary>
        public static void UnRegisterEvent(object source, string eventName, Delegate handler)
        {
            if (source == null || handler == null)
                return;
            lock (mHooks)
            {
                List<Hook> found = mHooks.FindAll(h => SameSource(h, source) && h.Event.Name == eventName && h.Handler.Equals(handler));
                if (found.Count == 0)
                {
                    // Hooked some other way: still taken off, as the caller asks.
                    Type type = source as Type;
                    bool isStatic = type != null && FindStaticOrNull(type, eventName);
                    FindEvent(isStatic ? type : source.GetType(), eventName, isStatic).GetRemoveMethod(true).Invoke(isStatic ? null : source, new object[] { handler });
                    return;
                }
                foreach (Hook h in found)
                {
                    Detach(h);
                    mHooks.Remove(h);
                }
            }
        }

        /// <summary>Takes off every handler of subscriber (the handlers' target) that was registered on an event of this name.</summary>
        public static void UnRegisterEvent(string eventName, object subscriber)
        {
            Remove(h => h.Event.Name == eventName && ReferenceEquals(h.Handler.Target, subscriber));
        }

        /// <summary>Takes off every registered hook whose source or subscriber is obj.</summary>
        public static void UnRegisterAllEvents(object obj)
        {
            Remove(h => ReferenceEquals(h.Handler.Target, obj) || SameSource(h, obj));
        }

        private static void Remove(Predicate<Hook> match)
        {
            lock (mHooks)
            {
                List<Hook> found = mHooks.FindAll(match);
                foreach (Hook h in found)
                {
                    Detach(h);
                    mHooks.Remove(h);
                }
                mHooks.RemoveAll(h => !h.Alive);
            }
        }
    }
}
