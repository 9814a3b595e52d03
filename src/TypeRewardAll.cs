/// <summary>The kinds of reward the reward panel animates.</summary>
public enum TypeRewardAll
{
    GOLD
}
