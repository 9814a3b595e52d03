// Stand-in for the local notification plugin (global LocalNotification): this device shows no
// notifications, so there are none to clear.
using UnityEngine;

public static class LocalNotification
{
    public static void ClearNotifications() { Debug.Log("LocalNotification: no notifications to clear"); }
}
