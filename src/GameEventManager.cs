using System;
using System.Collections.Generic;

/// <summary>
/// Hands each message object to the handlers registered for its type, on the main thread (the
/// links queue their packets through Loom and the UI queues).
/// </summary>
public class GameEventManager
{
    private readonly Dictionary<Type, List<Delegate>> handlers = new Dictionary<Type, List<Delegate>>();

    /// <summary>
    /// Every call adds the handler again, so a handler registered twice runs twice.
    /// </summary>
    public void Register<T>(Action<T> handler)
    {
        List<Delegate> list;
        if (!handlers.TryGetValue(typeof(T), out list))
        {
            list = new List<Delegate>();
            handlers.Add(typeof(T), list);
        }
        list.Add(handler);
    }

    public void Invoke(object message)
    {
        List<Delegate> list;
        if (message == null || !handlers.TryGetValue(message.GetType(), out list))
        {
            return;
        }
        foreach (Delegate handler in list.ToArray())
        {
            handler.DynamicInvoke(message);
        }
    }
}
