/*
 * Throttles chat sends with three checks that IsCanSendNextMsg runs in a fixed order: the
 * ten-minute window, then the one-minute window, then the gap since the last send. The && stops at
 * the first failure, so later checks do not run, and only a passing gap check counts the send in
 * both windows. Windows are fixed rather than sliding, each restarting at the first check made
 * after it expired. Times are seconds from Time.realtimeSinceStartup.
 */
using UnityEngine;

/// <summary>
/// # chat message limit:
    /// + 5 message in a minute
    /// + 20 messages in 10 minutes
    /// + 2 message 5 sec
/// </summary>
public class ChatTimeValidator
{
    /// <summary>
    /// Limits checked together by IsCanSendNextMsg: at most 5 sends per minute, 20 per ten
    /// minutes, and 5 seconds between any two sends.
    /// </summary>
    private const int oneMinuteMsgLimit = 5;
    private const int tenMinutesMsgLimit = 20;
    private const int twoMsgsTimeLimit = 5;

    private int oneMinuteSendCount = 0;
    private float oneMinuteLastTime = 0;

    private int tenMinutesSendCount = 0;
    private float tenMinutesLastTime = 0;

    private float twoTimeLastSend = 0;

    /// <summary>
    /// Set by whichever check failed, truncated to whole seconds, and kept after later checks pass.
    /// </summary>
    private int waitingTimeForNextMsg = 0;

    public ChatTimeValidator()
    {

    }

    /// <summary>
    /// Zeroed times make each window and the gap count as expired once the app has run past their
    /// length.
    /// </summary>
    public void Reset()
    {
        oneMinuteSendCount = 0;
        tenMinutesSendCount = 0;

        twoTimeLastSend = 0;

        oneMinuteLastTime = 0;
        tenMinutesLastTime = 0;
    }

    public bool IsCanSendNextMsg()
    {
        if (ValideTenMinutesRound() && ValideOneMinuteRound() && ValideTwoMsgRound())
            return true;

        return false;
    }

    public int WaitingTimeForNextMsg { get { return this.waitingTimeForNextMsg; } }

    public bool ValideTwoMsgRound()
    {
        if (Time.realtimeSinceStartup - twoTimeLastSend >= twoMsgsTimeLimit)
        {
            twoTimeLastSend = Time.realtimeSinceStartup;
        }
        else
        {
            // e.g. last send at 100.0 s and now 102.3 s: 5 - 2.3 = 2.7, cast to 2.
            waitingTimeForNextMsg = (int)(twoMsgsTimeLimit - (Time.realtimeSinceStartup - twoTimeLastSend));
            return false;
        }

        oneMinuteSendCount++;
        tenMinutesSendCount++;

        return true;
    }

    public bool ValideOneMinuteRound()
    {
        if (Time.realtimeSinceStartup - oneMinuteLastTime >= 1 * 60)
        {
            oneMinuteSendCount = 0;
            oneMinuteLastTime = Time.realtimeSinceStartup;
        }
        else if (oneMinuteSendCount >= oneMinuteMsgLimit)
        {
            waitingTimeForNextMsg = (int)((1 * 60) - (Time.realtimeSinceStartup - oneMinuteLastTime));
            return false;
        }

        return true;
    }

    public bool ValideTenMinutesRound()
    {
        if (Time.realtimeSinceStartup - tenMinutesLastTime >= 10 * 60)
        {
            tenMinutesSendCount = 0;
            tenMinutesLastTime = Time.realtimeSinceStartup;
        }
        else if (tenMinutesSendCount >= tenMinutesMsgLimit)
        {
            waitingTimeForNextMsg = (int)((10 * 60) - (Time.realtimeSinceStartup - tenMinutesLastTime));
            return false;
        }

        return true;
    }

}
