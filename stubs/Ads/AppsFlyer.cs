// Stand-in for the AppsFlyer SDK (global AppsFlyer): tracked events are written to the console.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        var values = new List<string>();
        foreach (var kv in eventValues) values.Add(kv.Key + "=" + kv.Value);
        Debug.Log("AppsFlyer: " + eventName + " " + string.Join(", ", values));
    }
}
