/*
 * Shows a badge with the pending friend-request count, hidden until the first update. It listens
 * for RemainFriendRequestEvent only while enabled, shows the badge only for counts above zero, and
 * plays the animation on every update. Noti shows "!" instead.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FriendNotification : MonoBehaviour
{
    public Text number;
    public Image backgroundImg;
    public Animator animator;

    void Awake()
    {
        this.backgroundImg.enabled = false;
        this.number.enabled = false;
    }

    void OnEnable()
    {
        EventManager.AddListener(EventName.RemainFriendRequestEvent, OnFriendRequestCountEvent);
    }

    void OnDisable()
    {
        EventManager.RemoveListener(EventName.RemainFriendRequestEvent, OnFriendRequestCountEvent);
    }

    void OnFriendRequestCountEvent(object requestCount)
    {
        // The payload must be a boxed int, otherwise this cast throws.
        int count = (int)requestCount;
        this.number.text = count.ToString();
        this.backgroundImg.enabled = count > 0;
        this.number.enabled = count > 0;

        animator.Play("NotificationAnimation");
    }

    public void Noti()
    {
        this.backgroundImg.enabled = true;
        this.number.enabled = true;
        this.number.text = "!";
        animator.Play("NotificationAnimation");
    }

}
