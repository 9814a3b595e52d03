using UnityEngine;

/// <summary>Checks shared by the menu buttons.</summary>
public static class ButtonController
{
    public static bool IsNetworkAvailable
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }
}
