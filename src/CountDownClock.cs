using System;
using UnityEngine;

/// <summary>
/// A clock object that counts down once a second of real time: the tick gets the time left as
/// "mm:ss" ("h:mm:ss" from an hour) at the start and after each second, the timeout runs when
/// it reaches zero, and the clock then removes itself. StopCountdown removes it early.
/// </summary>
public class CountDownClock : MonoBehaviour
{
    private Action<string> onTick;
    private Action onTimeout;
    private float elapsed;
    private bool isRunning;

    public int RemainSeconds { get; private set; }

    /// <summary>
    /// A clock kept across scene loads when isDontDestroyOnLoad, else ended with the open scene.
    /// </summary>
    public static CountDownClock CreateClockInstance(bool isDontDestroyOnLoad)
    {
        GameObject clockObject = new GameObject("CountDownClock");
        if (isDontDestroyOnLoad)
        {
            DontDestroyOnLoad(clockObject);
        }
        return clockObject.AddComponent<CountDownClock>();
    }

    public void StartCountdown(int hours, int minutes, int seconds, Action<string> tick, Action timeout)
    {
        RemainSeconds = hours * 3600 + minutes * 60 + seconds;
        onTick = tick;
        onTimeout = timeout;
        elapsed = 0f;
        isRunning = true;
        Tick();
    }

    public void StopCountdown()
    {
        isRunning = false;
        Destroy(gameObject);
    }

    void Update()
    {
        if (!isRunning)
        {
            return;
        }
        elapsed += Time.unscaledDeltaTime;
        while (isRunning && elapsed >= 1f)
        {
            elapsed -= 1f;
            RemainSeconds--;
            Tick();
        }
    }

    private void Tick()
    {
        if (RemainSeconds > 0)
        {
            if (onTick != null)
            {
                TimeSpan left = TimeSpan.FromSeconds(RemainSeconds);
                onTick(left.Hours > 0 ? string.Format("{0}:{1:00}:{2:00}", left.Hours, left.Minutes, left.Seconds)
                    : string.Format("{0:00}:{1:00}", left.Minutes, left.Seconds));
            }
            return;
        }
        isRunning = false;
        if (onTimeout != null)
        {
            onTimeout();
        }
        if (!isRunning)
        {
            Destroy(gameObject);
        }
    }
}
