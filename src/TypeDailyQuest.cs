/// <summary>The groups of daily quests.</summary>
public enum TypeDailyQuest
{
    CAMPAIN,
    ENDLESS,
    PVP,
    OTHER
}
