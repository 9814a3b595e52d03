/// <summary>Where gold came from, for analytics.</summary>
public enum CollectGold
{
    Campaign,
    IAP,
    PvP,
    SpecialMode,
    Spin,
    Subscription,
    WeekyQuest
}
