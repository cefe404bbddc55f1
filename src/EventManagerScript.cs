using System;
using System.Collections.Generic;

/// <summary>
/// Named events with an object payload. A listener may stop listening from inside its own call:
/// the listeners of a trigger are fixed when it starts.
/// </summary>
public class EventManagerScript : Singleton<EventManagerScript>
{
    private Dictionary<string, Action<object>> mEvents = new Dictionary<string, Action<object>>();

    protected EventManagerScript() {}

    public void StartListening(string eventName, Action<object> listener)
    {
        Action<object> current;
        mEvents.TryGetValue(eventName, out current);
        mEvents[eventName] = current + listener;
    }

    public void StopListening(string eventName, Action<object> listener)
    {
        Action<object> current;
        if (mEvents.TryGetValue(eventName, out current))
        {
            mEvents[eventName] = current - listener;
        }
    }

    public void TriggerEvent(string eventName, object arg)
    {
        Action<object> listeners;
        if (mEvents.TryGetValue(eventName, out listeners) && listeners != null)
        {
            listeners(arg);
        }
    }
}
