/// <summary>What gold was spent on, for analytics.</summary>
public enum SpendGold
{
    Card,
    Spin,
    UpgradeMiniShip
}
