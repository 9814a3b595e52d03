using System;
using UnityEngine;

/// <summary>
/// The game clock: the time taken from the time service at the last sync (AsynDateTime), run on
/// by the engine's clock since then. It starts from the machine's clock, and again whenever the
/// engine's clock has started over.
/// </summary>
public class TimeFromToGoogle : Singleton<TimeFromToGoogle>
{
    static DateTime syncedUtc = DateTime.UtcNow;
    static float syncedAt = Time.realtimeSinceStartup;

    internal static void Sync(DateTime utc)
    {
        syncedUtc = utc;
        syncedAt = Time.realtimeSinceStartup;
    }

    public DateTime UtcNow()
    {
        if (Time.realtimeSinceStartup < syncedAt) Sync(DateTime.UtcNow);
        return syncedUtc.AddSeconds(Time.realtimeSinceStartup - syncedAt);
    }

    public DateTime Now()
    {
        return UtcNow().ToLocalTime();
    }
}
