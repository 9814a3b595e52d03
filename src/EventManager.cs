/*
 * Routes events by EventName through one dictionary held by the singleton instance, where each
 * name maps to a UnityEvent carrying a single object argument. The event for a name is created
 * when its first listener is added. Removing a listener from, or triggering, a name that never had
 * one does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using System;

[System.Serializable]
public class UnityEventObject : UnityEvent<object> { }

public class EventManager : Singleton<EventManager>
{
    private Dictionary<EventName, UnityEventObject> eventDictionary = new Dictionary<EventName, UnityEventObject>();

    public static void AddListener(EventName eventName, UnityAction<object> listener)
    {
        UnityEventObject thisEvent = null;
        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new UnityEventObject();
            thisEvent.AddListener(listener);
            Instance.eventDictionary.Add(eventName, thisEvent);
        }
    }

    public static void RemoveListener(EventName eventName, UnityAction<object> listener)
    {
        UnityEventObject thisEvent = null;
        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    /// <summary>
    /// Listeners cast param themselves, so a payload of the wrong type fails inside the listener.
    /// </summary>
    public static void TriggerEvent(EventName eventName, object param = null)
    {
        UnityEventObject thisEvent = null;
        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke(param);
        }
    }
}
