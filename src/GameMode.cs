/// <summary>The campaign difficulty (GameManager.difficultLevelCampaign 0-2).</summary>
public enum GameMode
{
    NORMAL = 0,
    HARD = 1,
    CRAZY = 2
}
