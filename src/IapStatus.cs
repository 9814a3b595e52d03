/// <summary>What an in-app purchase is for; it decides what the purchase grants.</summary>
public enum IapStatus
{
    BuyItem,
    SELEC_MAHCINE,
    StartPack,
    Card,
    BestSale,
    UnLock,
    Subscription
}
