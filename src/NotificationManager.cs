using System;
using UnityEngine;

/// <summary>
/// The reminders the game leaves on the device when the player is away: the free spin once its
/// countdown ends, and a daily call back. The device here has no notification centre, so each is
/// written to the console with the time it is due.
/// </summary>
public class NotificationManager : Singleton<NotificationManager>
{
    public void PushNotification()
    {
        DateTime now = Singleton<TimeFromToGoogle>.Instance.Now();
        Debug.Log("Notification at " + now.AddSeconds(PlayerPrefs.GetInt("SecFreeSpinNew", 0)) + ": your free spin is ready!");
        Debug.Log("Notification at " + now.AddDays(1) + ": new daily quests are waiting!");
    }
}
