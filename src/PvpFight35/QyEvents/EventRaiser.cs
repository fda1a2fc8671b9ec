/*
 * The two extension Raise methods let callers write handler.Raise(sender) or handler.Raise(sender,
 * e); each hands off to a static method that holds the null check.
 */
using System;

namespace PvpFight35.QyEvents
{
    /// <summary>
    /// Raises an event only when it has handlers, so callers need no null check.
    /// </summary>
    public static class EventRaiser
    {
        public static void Raise<TSender>(this QyEventHandler<TSender> handler, TSender sender)
        {
            // Handlers of the no-argument kind receive EventArgs.Empty rather than null as their
            // args.
            RaiseNoArgs(sender, handler, EventArgs.Empty);
        }

        public static void Raise<TSender, TArgs>(this QyEventHandler<TSender, TArgs> handler, TSender sender, TArgs e) where TArgs : EventArgs
        {
            // The static overload takes sender before handler, which keeps this call from
            // resolving back to itself.
            Raise(sender, handler, e);
        }

        public static void RaiseNoArgs<TSender>(TSender sender, QyEventHandler<TSender> handler, EventArgs e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public static void Raise<TSender, TArgs>(TSender sender, QyEventHandler<TSender, TArgs> handler, TArgs e) where TArgs : EventArgs
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
