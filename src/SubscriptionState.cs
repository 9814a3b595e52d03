/// <summary>The monthly subscriptions; the numbers are the cycle order of the offers.</summary>
public enum SubscriptionState
{
    Nothing = 0,
    GoldenSubscription = 1,
    CrystalSubcription = 2,
    LegendarySubscription = 3
}
