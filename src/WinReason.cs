/// <summary>
/// How a PvP match was won: when a countdown ended (match clock, death countdown, a lead of
/// several waves or the others gone) or by reaching the last wave.
/// </summary>
public enum WinReason
{
    WinOnCountdown,
    WinOnReachTarget
}
