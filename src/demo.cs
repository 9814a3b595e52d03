using UnityEngine;

/// <summary>The leaderboard screen's two lists, everyone's and the Facebook friends'; a tab shows one and hides the other.</summary>
public class demo : MonoBehaviour
{
    public GameObject listAll;
    public GameObject listFriend;

    public void loadlistall()
    {
        listAll.SetActive(true);
        listFriend.SetActive(false);
    }

    public void loadlistfre()
    {
        listFriend.SetActive(true);
        listAll.SetActive(false);
    }
}
