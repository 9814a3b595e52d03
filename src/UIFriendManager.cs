/*
 * Builds and keeps up the friend list and the pending-request list under their content transforms,
 * creating the friend rows from ChatHandler.Instance.FriendList in Start. ChatHandler delegates
 * deliver new requests and status updates. EventManager events from the rows drive add, accept,
 * deny and unfriend, each calling ChatHandler and then adding or removing rows. After each request
 * change the remaining count goes out with RemainFriendRequestEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using TordeFen;


public class UIFriendManager : MonoBehaviour
{
    public UIFriendItem       fiendItemPrefab;
    public UIFriendRequestItem fiendRequestItemPrefab;

    public Transform friendRequestContent;
    public Transform friendListContent;

    /// <summary>
    /// Count of pending requests sent out with RemainFriendRequestEvent; it goes up once per
    /// request event and down once per request item removed.
    /// </summary>
    int friendRequestCount = 0;

    List<UIFriendItem> friendList         = new List<UIFriendItem>();
    List<UIFriendRequestItem>   friendRequestList = new List<UIFriendRequestItem>();

    void OnEnable()
    {
        // Handlers are attached on enable and detached on disable with the same methods, so a
        // disabled manager creates no rows.
        ChatHandler.Instance.FriendStatusUpdateDelegate += this.OnFriendStatusUpdate;
        ChatHandler.Instance.FriendRequestDelegate      += this.OnFriendRequestEvent;

        EventManager.AddListener(EventName.AddFriendEvent, OnAddFriendEvent);
        EventManager.AddListener(EventName.AcceptFriendRequestEvent, OnAcceptFriendEvent);
        EventManager.AddListener(EventName.DenyFriendRequestEvent, OnDenyFriendEvent);
        EventManager.AddListener(EventName.UnfriendEvent, OnUnfriendEvent);
    }

    void OnDisable()
    {
        ChatHandler.Instance.FriendStatusUpdateDelegate -= this.OnFriendStatusUpdate;
        ChatHandler.Instance.FriendRequestDelegate      -= this.OnFriendRequestEvent;

        EventManager.RemoveListener(EventName.AddFriendEvent, OnAddFriendEvent);
        EventManager.RemoveListener(EventName.AcceptFriendRequestEvent, OnAcceptFriendEvent);
        EventManager.RemoveListener(EventName.DenyFriendRequestEvent, OnDenyFriendEvent);
        EventManager.RemoveListener(EventName.UnfriendEvent, OnUnfriendEvent);
    }

    void Start()
    {
        InstanceAllFriendList(ChatHandler.Instance.FriendList);
    }

    /// <summary>
    /// Runs after AddFriend reports back. On failure only the message is shown. On success, a user
    /// who had already sent a request is accepted and their request row removed, otherwise a "Hi"
    /// request is sent. In both cases a friend row is created, and AddFriendSuccessEvent lets chat
    /// heads hide their add button.
    /// </summary>
    void OnAddFriendEvent(object user)
    {
        ChatUserData friend = (ChatUserData)user;

        ChatHandler.Instance.AddFriend(friend, (bool success, string msg) => 
        {
            if (!success)
            {
                SingletonPopup<DialogConfirm>.Instance.Show(msg);                
            }
            else
            {
                if (ChatHandler.Instance.IsWaitingRequestAccept(friend))
                {
                    ChatHandler.Instance.AcceptFriend(friend);

                    RemoveFriendRequest(friend);
                }
                else
                {
                    ChatHandler.Instance.SendFriendRequest(new ChannelData(friend.id, friend.Nickname), "Hi");
                }

                InstanceFriendItem(friend);
                EventManager.TriggerEvent(EventName.AddFriendSuccessEvent, friend);
            }
        });

    }

    /// <summary>
    /// Accepting also goes through AddFriend first. Only on success is
    /// AcceptFriendRequestSucessEvent raised, ChatHandler asked to accept, and the user moved from
    /// the request list to a new friend row.
    /// </summary>
    void OnAcceptFriendEvent(object user)
    {
        ChatUserData friend = (ChatUserData)user;
        ChatHandler.Instance.AddFriend(friend, (bool success, string msg) =>
        {
            if (!success)
            {
                SingletonPopup<DialogConfirm>.Instance.Show(msg);
            }
            else
            {
                EventManager.TriggerEvent(EventName.AcceptFriendRequestSucessEvent, friend);

                ChatHandler.Instance.AcceptFriend(friend);

                RemoveFriendRequest(friend);

                InstanceFriendItem(friend);
            }
        });

    }

    void OnDenyFriendEvent(object user) {
        ChatUserData friend = (ChatUserData)user;
        ChatHandler.Instance.DenyFriendRequest(friend);
        RemoveFriendRequest(user);
    }

    /// <summary>
    /// Each call adds a request row at the top and one to the count, then broadcasts the new count.
    /// </summary>
    public void OnFriendRequestEvent(ChatUserData friend) {
        UIFriendRequestItem item       = Instantiate(fiendRequestItemPrefab, Vector3.zero, Quaternion.identity, friendRequestContent);
        item.SetData(friend);
        item.MovetToTop();
        friendRequestList.Add(item);

        friendRequestCount++;
        EventManager.TriggerEvent(EventName.RemainFriendRequestEvent, friendRequestCount);
    }

    /// <summary>
    /// Relays ChatHandler's status push as FriendStatusUpdateEvent, which each enabled friend and
    /// chat-head row filters by its own user.
    /// </summary>
    public void OnFriendStatusUpdate(StatusData data)
    {
        EventManager.TriggerEvent(EventName.FriendStatusUpdateEvent, data);
    }

    /// <summary>
    /// Only the list entry is dropped here, because UIFriendItem destroys its own object after
    /// raising the event.
    /// </summary>
    public void OnUnfriendEvent(object itemObj)
    {
        UIFriendItem item = (UIFriendItem)itemObj;
        ChatHandler.Instance.RemoveFriend(item.info);
        friendList.Remove(item);
    }

    public UIFriendItem InstanceFriendItem(ChatUserData newFriend)
    {
        UIFriendItem item = Instantiate(fiendItemPrefab, Vector3.zero, Quaternion.identity, friendListContent);
        friendList.Add(item);

        item.SetData(newFriend);
        item.MovetToTop();

        return item;
    }

    /// <summary>
    /// Rows are named by their index in friends, and each new row is moved to the top, so the last
    /// friend ends up first.
    /// </summary>
    public void InstanceAllFriendList(List<ChatUserData> friends)
    {
        for (int i = 0; i < friends.Count; i++)
        {
            UIFriendItem item = InstanceFriendItem(friends[i]);
            item.gameObject.name = i.ToString();
        }

    }

    /// <summary>
    /// Removes only the first matching row and lowers the count with it. The count is broadcast
    /// even when nothing matched.
    /// </summary>
    void RemoveFriendRequest(object user)
    {
        ChatUserData friend = (ChatUserData)user;

        for (int i=0; i < friendRequestList.Count; i++)
        {
            if (friendRequestList[i].info.IsSameUser(friend))
            {
                DestroyImmediate(friendRequestList[i].gameObject);
                friendRequestList.RemoveAt(i);
                // The count goes down only with a removed item, so it stays the number shown.
                friendRequestCount--;
                break;
            }
        }

        EventManager.TriggerEvent(EventName.RemainFriendRequestEvent, friendRequestCount);
    }


}
