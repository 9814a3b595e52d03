/// <summary>
/// A drone's fire pattern by its power level, numbered from 1: STATE1 and STATE2 are the lower
/// ones.
/// </summary>
public enum State_Miniship
{
    STATE1 = 1,
    STATE2,
    STATE3,
    STATE4,
    STATE5
}
