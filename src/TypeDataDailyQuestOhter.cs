/// <summary>Daily quest ids of the OTHER group that are named in code.</summary>
public enum TypeDataDailyQuestOhter
{
    BOOSTER_USE = 21
}
