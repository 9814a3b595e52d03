/// <summary>The boss-mode kinds named in boss-mode analytics events.</summary>
public enum TypeBossMode
{
}
