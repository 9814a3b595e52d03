/// <summary>The campaign difficulty (GameManager.difficultLevelCampaign 0-2); analytics event names carry it.</summary>
public enum LevelCaimpaign
{
    NORMAL = 0,
    HARD = 1,
    CRAZY = 2
}
