/// <summary>The mode the running match is in.</summary>
public enum GamePlayMode
{
    Campaign,
    Endless,
    BossCampaign,
    BossWorld,
    Event,
    Tournament,
    PVP
}
