/// <summary>What crystals were spent on, for analytics.</summary>
public enum SpendCrystal
{
    Card
}
