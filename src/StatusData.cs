public class StatusData
{
    public ChatUserData user;
    public int status;
    public bool gotMessage;
    public object message;

    /// <summary>
    /// The sender must be in the 10-character id plus name layout.
    /// </summary>
    public StatusData(string sender, int status, bool gotMessage = false, object message = null)
    {
        this.user = ChatUserData.Parse(sender);
        this.status = status;
        this.gotMessage = gotMessage;
        this.message = message;
    }

    public string GetReadableStatus() {
        string status;
        // Status codes 1 to 6 map to labels; any other value, including 0, reads as Offline.
        switch (this.status) {
            case 1:
                status = "Invisible";
                break;
            case 2:
                status = "Online";
                break;
            case 3:
                status = "Away";
                break;
            case 4:
                status = "Do not disturb";
                break;
            case 5:
                status = "Looking For Game/Group";
                break;
            case 6:
                status = "Playing";
                break;
            default:
                status = "Offline";
                break;
        }
        return status;
    }
}
