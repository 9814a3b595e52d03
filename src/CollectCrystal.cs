/// <summary>Where crystals came from, for analytics.</summary>
public enum CollectCrystal
{
    BossMode,
    IAP,
    PvP,
    SpecialMode,
    Subscription,
    WeekyQuest
}
