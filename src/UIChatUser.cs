using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for chat user rows: holds the user and shows the last status pushed through
/// FriendStatusUpdateEvent.
/// </summary>
public class UIChatUser : MonoBehaviour {
    [HideInInspector]
    public ChatUserData info;
    public Text onlineStateText;

    protected StatusData mStatusData;

    public void OnFriendStatusUpdate(object statusObj)
    {
        // The last status is stored even when it belongs to another user, so ShowStatus may later
        // show that other user's status.
        mStatusData = (StatusData)statusObj;
        if (mStatusData == null) return;
        if (info.IsSameUser(mStatusData.user))
        {
            onlineStateText.text = mStatusData.GetReadableStatus();
        }
    }

    public void ShowStatus() {
        if (mStatusData != null) {
            onlineStateText.text = mStatusData.GetReadableStatus();
        }
    }
}
