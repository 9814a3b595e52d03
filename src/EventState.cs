/// <summary>
/// The phase of the current tournament.
/// </summary>
public enum EventState
{
    OnGoing,
    OnRewarding,
    Coming
}
