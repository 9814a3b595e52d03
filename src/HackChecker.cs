/// <summary>
/// Checks a tournament result before it is sent: no wave is cleared in under
/// MIN_SECONDS_PER_WAVE seconds, so a faster result marks the player as a hacker for the session.
/// </summary>
public class HackChecker
{
    public static HackChecker instance = new HackChecker();
    public static bool isHacker;
    const int MIN_SECONDS_PER_WAVE = 3;

    public void CheckTournamentResult(int wave)
    {
        if (TimeController.Instance.timebonus < (wave - 1) * MIN_SECONDS_PER_WAVE)
        {
            isHacker = true;
        }
    }
}
