using System;
using UnityEngine;

/// <summary>Shares the player's progress: opens the Facebook share page with the text.</summary>
public class Share : Singleton<Share>
{
    public void ShareScreenshotWithText(string text)
    {
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?quote=" + Uri.EscapeDataString(text));
    }
}
