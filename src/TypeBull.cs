/// <summary>
/// Bullet kinds by ship type (PlayerController.typeBull, 0-based).
/// </summary>
public enum TypeBull
{
    LIGHT_X = 8
}
