using System;
using System.Collections.Generic;

/// <summary>
/// The game's event bus: handlers are attached by key and called with the data of each raise.
/// LANNetworkManage raises from its socket threads, so the table is locked, and the handlers run
/// outside the lock on the raising thread, from a copy taken at the raise.
/// </summary>
public class EventsManage
{
    private static readonly EventsManage instance = new EventsManage();
    private readonly Dictionary<EventsKey, List<Action<object>>> events = new Dictionary<EventsKey, List<Action<object>>>();

    public static EventsManage GetInstance()
    {
        return instance;
    }

    public void AttachEvent(EventsKey key, Action<object> handler)
    {
        lock (events)
        {
            List<Action<object>> handlers;
            if (!events.TryGetValue(key, out handlers))
            {
                handlers = new List<Action<object>>();
                events.Add(key, handlers);
            }
            handlers.Add(handler);
        }
    }

    public void DetachEvent(EventsKey key, Action<object> handler)
    {
        lock (events)
        {
            List<Action<object>> handlers;
            if (events.TryGetValue(key, out handlers))
            {
                handlers.Remove(handler);
            }
        }
    }

    public void TriggerEvent(EventsKey key, object data = null)
    {
        Action<object>[] handlers;
        lock (events)
        {
            List<Action<object>> list;
            if (!events.TryGetValue(key, out list))
            {
                return;
            }
            handlers = list.ToArray();
        }
        foreach (Action<object> handler in handlers)
        {
            handler(data);
        }
    }
}
