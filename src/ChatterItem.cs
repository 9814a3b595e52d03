/// <summary>
/// Holds a chatter's nickname and online status as plain strings.
/// </summary>
public class ChatterItem
{
    public string nickName;
    public string onlineStatus;
}
