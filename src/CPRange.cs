/// <summary>A combat-power band; 1 is the weakest. Range_6 is the full-skill league.</summary>
public enum CPRange
{
    Range_1 = 1,
    Range_2 = 2,
    Range_3 = 3,
    Range_4 = 4,
    Range_5 = 5,
    Range_6 = 6
}
