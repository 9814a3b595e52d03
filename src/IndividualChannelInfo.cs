/// <summary>
/// Ties one private conversation's channel view, chat head and peer together.
/// </summary>
public class IndividualChannelInfo
{
    public UIChatChannel chatChannel;
    public UIChatHeadItem chatHead;

    public ChatUserData userData;
}
