using System;
using System.Collections;
using UnityEngine;

/// <summary>Small coroutine helpers.</summary>
public static class Util
{
    /// <summary>Waits the seconds, then runs the action (run it with StartCoroutine).</summary>
    public static IEnumerator IDelayForSecond(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
