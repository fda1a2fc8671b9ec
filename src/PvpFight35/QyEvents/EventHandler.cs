/*
 * Generic event delegates with a typed sender, taking either plain EventArgs or a caller-chosen
 * EventArgs subtype.
 */
using System;

namespace PvpFight35.QyEvents
{
    public delegate void QyEventHandler<TSender>(TSender sender, EventArgs e);
    public delegate void QyEventHandler<TSender, TArgs>(TSender sender, TArgs e) where TArgs : EventArgs;
}
