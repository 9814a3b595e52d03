/// <summary>Where drone tickets came from, for analytics.</summary>
public enum CollectTicket
{
    BestSale,
    Inapp,
    Quest
}
