using System;

/// <summary>
/// Saved games in the player's cloud account (Google Play Games). This device signs in to no
/// such account, so a reinstall finds no saved game to offer.
/// </summary>
public class SavedGameManager : TSingleton<SavedGameManager>
{
    /// <summary>Answers the saved game found (with whether one was, and the call that restores it on true).</summary>
    public void SyncOnReinstall(Action<SyncData, bool, Action<bool>> callback)
    {
        callback(null, false, null);
    }
}
