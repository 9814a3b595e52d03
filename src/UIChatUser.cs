using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for chat user rows: holds the user and shows its last status pushed through
/// FriendStatusUpdateEvent.
/// </summary>
public class UIChatUser : MonoBehaviour {
    [HideInInspector]
    public ChatUserData info;
    public Text onlineStateText;

    protected StatusData mStatusData;

    public void OnFriendStatusUpdate(object statusObj)
    {
        StatusData statusData = (StatusData)statusObj;
        if (statusData == null) return;
        if (info.IsSameUser(statusData.user))
        {
            mStatusData = statusData;
            onlineStateText.text = mStatusData.GetReadableStatus();
        }
    }

    public void ShowStatus() {
        if (mStatusData != null) {
            onlineStateText.text = mStatusData.GetReadableStatus();
        }
    }
}
