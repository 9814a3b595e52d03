/// <summary>The item dialog before a level.</summary>
public static class DialogItemManager
{
    /// <summary>Set by the drone screen's Try Now before the trial level loads.</summary>
    public static bool check;
}
