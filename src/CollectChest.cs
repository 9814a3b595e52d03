/// <summary>Where a chest came from, for analytics.</summary>
public enum CollectChest
{
    IAP,
    SpecialMode
}
