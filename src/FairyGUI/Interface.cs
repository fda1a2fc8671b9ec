/*
 * Declares the event dispatcher contract, with Add and Remove overloads for both listener shapes:
 * EventCallback0 takes nothing and EventCallback1 receives the EventContext.
 */
using UnityEngine;

namespace FairyGUI
{
    public interface IEventDispatcher
    {
        void AddEventListener(string type, EventCallback0 callback);
        void AddEventListener(string type, EventCallback1 callback);

        void RemoveEventListener(string type, EventCallback0 callback);
        void RemoveEventListener(string type, EventCallback1 callback);

        bool DispatchEvent(EventContext context);
    }

    public delegate void EventCallback0();

    public delegate void EventCallback1(EventContext context);
}
