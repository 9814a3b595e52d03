/// <summary>
/// Wraps a presence update: the sender string is split into a ChatUserData by its ten-character id
/// prefix, with an optional message attached. GetReadableStatus maps codes 1 to 6 to Invisible,
/// Online, Away, Do not disturb, Looking For Game/Group and Playing, and any other value to
/// Offline.
/// </summary>
public class StatusData
{
    public ChatUserData user;
    public int status;
    public bool gotMessage;
    public object message;

    public StatusData(string sender, int status, bool gotMessage = false, object message = null)
    {
        this.user = ChatUserData.Parse(sender);
        this.status = status;
        this.gotMessage = gotMessage;
        this.message = message;
    }

    public string GetReadableStatus() {
        string label;
        switch (this.status) {
            case 1:
                label = "Invisible";
                break;
            case 2:
                label = "Online";
                break;
            case 3:
                label = "Away";
                break;
            case 4:
                label = "Do not disturb";
                break;
            case 5:
                label = "Looking For Game/Group";
                break;
            case 6:
                label = "Playing";
                break;
            default:
                label = "Offline";
                break;
        }
        return label;
    }
}
