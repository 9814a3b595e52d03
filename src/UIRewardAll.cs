using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows what the player received (the granting is done by the caller): a list of items and
/// amounts in uiReward, or in uiRewardResult when asked for the result panel, and the receive
/// animation (animReward, a child playing the state named after the reward), during which the
/// back button waits.
/// </summary>
public class UIRewardAll : MonoBehaviour
{
    public static UIRewardAll instance;

    public GameObject uiReward;
    public Text txtReward;
    public Button btnReward;

    public GameObject uiRewardResult;
    public Text txtRewardResult;
    public Button btnRewardResult;

    public Animator animReward;
    public float timeAnim = 1f;

    void Awake()
    {
        instance = this;
        uiReward.SetActive(false);
        uiRewardResult.SetActive(false);
        animReward.gameObject.SetActive(false);
    }

    void Start()
    {
        btnReward.onClick.AddListener(() => uiReward.SetActive(false));
        btnRewardResult.onClick.AddListener(() => uiRewardResult.SetActive(false));
    }

    public void ShowItem(int[] ids, int[] amounts, bool isResult = false, bool isAnim = false)
    {
        List<string> lines = new List<string>();
        for (int i = 0; i < ids.Length; i++)
        {
            lines.Add(ItemName(ids[i]) + (amounts[i] > 0 ? " x" + amounts[i] : string.Empty));
        }
        string text = string.Join("\n", lines);
        if (isResult)
        {
            txtRewardResult.text = text;
            uiRewardResult.SetActive(true);
        }
        else
        {
            txtReward.text = text;
            uiReward.SetActive(true);
        }
        if (isAnim)
        {
            PlayAnim(ItemName(ids[0]));
        }
    }

    public void ShowGold(int amount, bool isAnim = false)
    {
        ShowItem(new[] { 1 }, new[] { amount }, false, isAnim);
    }

    public void ShowCrystal(int amount, bool isAnim = false)
    {
        ShowItem(new[] { 2 }, new[] { amount }, false, isAnim);
    }

    public void ShowOnlyAnim(TypeRewardAll type)
    {
        PlayAnim(type.ToString());
    }

    void PlayAnim(string state)
    {
        ItemManager.isAnimGoldReceive = true;
        animReward.gameObject.SetActive(true);
        animReward.Play(state);
        CancelInvoke("EndAnim");
        Invoke("EndAnim", timeAnim);
    }

    void EndAnim()
    {
        animReward.gameObject.SetActive(false);
        ItemManager.isAnimGoldReceive = false;
    }

    /// <summary>
    /// The item ids as the game hands them out (InAppManager, SpinController, the quests).
    /// </summary>
    public static string ItemName(int id)
    {
        switch (id)
        {
            case 1: return "Gold";
            case 2: return "Crystal";
            case 3: return "Power Up";
            case 4: return "Super Power";
            case 5: return "Shield";
            case 6: return "Life";
            case 7:
            case 33: return "Bomb";
            case 24: return "Normal Chest";
            case 25: return "Epic Chest";
            case 26: return "Event Coin";
            case 27: return "Damage Card";
            case 28: return "Power Card";
            case 34: return "Drone Ticket";
        }
        if (id >= 10 && id <= 14)
        {
            return "Spaceship " + (id - 6);
        }
        if (id >= 17 && id <= 22)
        {
            return "Spaceship " + (id - 13) + " unlocked";
        }
        return "Item " + id;
    }
}
