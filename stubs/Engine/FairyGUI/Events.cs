// Stand-in for FairyGUI's event system: real listener lists (EventListener), the dispatcher
// every GObject is, and the context a callback receives. The project's own
// src/FairyGUI/Interface.cs holds IEventDispatcher and the EventCallback0/1 delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class InputEvent
    {
        public float x { get { return position.x; } }
        public float y { get { return position.y; } }
        public Vector2 position { get; internal set; }
        public int button { get; internal set; }
        public bool isDoubleClick { get; internal set; }
    }

    public class EventContext
    {
        public object sender { get; internal set; }
        public object initiator { get; internal set; }
        public string type { get; internal set; }
        public object data;
        public InputEvent inputEvent { get; internal set; } = new InputEvent();
        internal bool stopped;
        public bool isDefaultPrevented { get; private set; }

        public void StopPropagation() { stopped = true; }
        public void PreventDefault() { isDefaultPrevented = true; }
        /// <summary>
        /// Does nothing here; in FairyGUI it keeps sending the touch's move and end events to this
        /// object after the pointer leaves it.
        /// </summary>
        public void CaptureTouch() { }
    }

    public class EventListener
    {
        readonly List<Delegate> callbacks = new List<Delegate>();
        public EventDispatcher owner { get; internal set; }
        public string type { get; private set; }

        public EventListener(EventDispatcher owner, string type)
        {
            this.owner = owner;
            this.type = type;
        }

        public bool isEmpty { get { return callbacks.Count == 0; } }

        public void Add(EventCallback0 callback) { if (!callbacks.Contains(callback)) callbacks.Add(callback); }
        public void Add(EventCallback1 callback) { if (!callbacks.Contains(callback)) callbacks.Add(callback); }
        public void Remove(EventCallback0 callback) { callbacks.Remove(callback); }
        public void Remove(EventCallback1 callback) { callbacks.Remove(callback); }
        public void Set(EventCallback0 callback) { callbacks.Clear(); if (callback != null) callbacks.Add(callback); }
        public void Set(EventCallback1 callback) { callbacks.Clear(); if (callback != null) callbacks.Add(callback); }
        public void Clear() { callbacks.Clear(); }

        public bool Call() { return Call(null); }

        public bool Call(object data)
        {
            EventContext context = new EventContext { sender = owner, initiator = owner, type = type, data = data };
            Invoke(context);
            return context.isDefaultPrevented;
        }

        internal void Invoke(EventContext context)
        {
            // Callbacks run in the order they were added, whatever their kind; FairyGUI runs every
            // one-argument callback before the no-argument ones.
            foreach (Delegate d in callbacks.ToArray())
            {
                if (d is EventCallback1 c1) c1(context);
                else ((EventCallback0)d)();
            }
        }
    }

    public class EventDispatcher : IEventDispatcher
    {
        Dictionary<string, EventListener> listeners = new Dictionary<string, EventListener>();

        /// <summary>The object whose events these are: a blank made into another kind names the made one.</summary>
        internal virtual EventDispatcher owner { get { return this; } }

        internal EventListener Listener(string type)
        {
            if (!listeners.TryGetValue(type, out EventListener l)) listeners[type] = l = new EventListener(owner, type);
            return l;
        }

        // The kind made from missing art shares the listeners of the blank it replaces.
        internal void ShareListeners(EventDispatcher from)
        {
            listeners = from.listeners;
            foreach (EventListener l in listeners.Values) l.owner = this;
        }

        public void AddEventListener(string type, EventCallback0 callback) { Listener(type).Add(callback); }
        public void AddEventListener(string type, EventCallback1 callback) { Listener(type).Add(callback); }
        public void RemoveEventListener(string type, EventCallback0 callback) { Listener(type).Remove(callback); }
        public void RemoveEventListener(string type, EventCallback1 callback) { Listener(type).Remove(callback); }

        public bool DispatchEvent(EventContext context)
        {
            context.sender = this;
            if (context.initiator == null) context.initiator = this;
            Listener(context.type).Invoke(context);
            return context.isDefaultPrevented;
        }

        public bool DispatchEvent(string type, object data)
        {
            return DispatchEvent(new EventContext { type = type, data = data });
        }
    }
}
