/// <summary>The ship upgrade screen's helpers.</summary>
public static class UpgradeWP
{
    /// <summary>The PlayerPrefs key that says a ship (1-10) is owned.</summary>
    public static string GetSpaceShipPrefs(int typeSpaceship)
    {
        return InAppManager.GetSpaceShipPrefs(typeSpaceship);
    }
}
