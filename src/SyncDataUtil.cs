/// <summary>Game-wide limits and tables.</summary>
public static class SyncDataUtil
{
    /// <summary>The number of campaign levels.</summary>
    public const int MAX_LEVEL = 120;

    /// <summary>Seconds a drone stays in play, before the drone-time card.</summary>
    public const int LIFE_TIME_MINI = 20;

    /// <summary>Legendary pieces needed to unlock ship 10.</summary>
    public const int PIECE_UNLOCK_GUN10 = 100;

    /// <summary>
    /// The most crystals a boss gives, by boss (index levelScene / 4 - 1, one a boss level of
    /// the campaign): 2 for the first ten bosses, 3 for the next ten, 4 for the last ten.
    /// </summary>
    public static int[] maxValueCr =
    {
        2, 2, 2, 2, 2, 2, 2, 2, 2, 2,
        3, 3, 3, 3, 3, 3, 3, 3, 3, 3,
        4, 4, 4, 4, 4, 4, 4, 4, 4, 4
    };
}
