// Stand-in for the maker's BPUtils debug helper. The game calls it without importing BPUtils,
// so it sits in the global namespace. A message passed with log false is muted.
public static class BPDebug
{
    public static void LogMessage(string message, bool log = true)
    {
        if (log) UnityEngine.Debug.Log(message);
    }
}
