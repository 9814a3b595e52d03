/// <summary>
/// Shared constants for the PvP mode. They cover a version string, the super league room code, and
/// timing limits for the death countdown, for waiting on opponents to load or replay, and for the
/// delay before loading the game. They also cover the match length in minutes, a wave threshold for
/// winning, and the one-letter keys used for room properties and synchronized events.
/// </summary>
public class PvPConst
{
    public static string version = "1.19";
    public const int SUPER_LEAGUE_ROOM_CODE = 10000;

    public const int COUNT_DOWN_ON_DEATH = 45;
    public const int OPPONENT_WAIT_LOADING_TIME_OUT = 15;
    public const int OPPONENT_WAIT_REPLAY_TIME_OUT = 30;
    public const int DELAY_BEFORE_START_LOADING_GAME = 3;
    public const int TOTAL_MATCH_TIME_IN_MINUTES = 5;
    public const int ABOVE_WAVE_TO_WIN = 6;

    /* Photon Room and Player properties */
    public const string KEY_ROOM_FILTER = "a"; // Must be string type
    public const string KEY_ROOM_PASSWORD = "b";
    
    public const string KEY_EVENT_CODE = "c";
    public const string KEY_LOAD_COMPLETED = "d";
    public const string KEY_PLAYER_DEATH = "f";
    public const string KEY_PLAYER_DATA = "g";
    public const string KEY_DEATH_PLAYER_DATA = "g";
    public const string KEY_HIGHEST_DEATH_PLAYER_DATA = "h";
    public const string KEY_REPLAY_REQUEST = "i";
    public const string KEY_ROOM_PLAYING = "j";
    public const string KEY_START_COUNTDOWN = "k";
    public const string KEY_STOP_COUNTDOWN = "l";
    public const string KEY_WIN_PLAYER_DATA = "m";
}
