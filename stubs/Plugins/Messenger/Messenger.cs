// Stand-in for the Messenger plug-in: named events with typed listeners; Broadcast calls every
// listener added under the name.
using System;
using System.Collections.Generic;

public delegate void Callback<T>(T arg1);

public static class Messenger
{
    static readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

    public static void AddListener<T>(string eventType, Callback<T> handler)
    {
        listeners.TryGetValue(eventType, out var d);
        listeners[eventType] = Delegate.Combine(d, handler);
    }

    public static void RemoveListener<T>(string eventType, Callback<T> handler)
    {
        if (!listeners.TryGetValue(eventType, out var d)) return;
        d = Delegate.Remove(d, handler);
        if (d == null) listeners.Remove(eventType); else listeners[eventType] = d;
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        // If the listeners under the name take a different argument type, the cast fails and
        // nothing is called. The Messenger plug-in throws instead.
        if (listeners.TryGetValue(eventType, out var d) && d is Callback<T> callback) callback(arg1);
    }
}
