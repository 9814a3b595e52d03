using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The revive offer of GameManager's GameOver (on UIGameplay.dialogSaveMe): it counts down
/// timeSaveMe seconds; btnRevive spends one life item (ItemManager.numLife) and revives the ship,
/// btnSkip or the end of the count ends the run. The count waits while a message is open.
/// </summary>
public class UISaveMe : MonoBehaviour
{
    public static UISaveMe instance;
    public Text txtCountDown;
    public Text txtLife;
    public Button btnRevive;
    public Button btnSkip;
    public float timeSaveMe = 5f;
    float timeLeft;
    bool isPause;

    void Awake()
    {
        instance = this;
        btnRevive.onClick.AddListener(ClickRevive);
        btnSkip.onClick.AddListener(ClickSkip);
    }

    void OnEnable()
    {
        timeLeft = timeSaveMe;
        isPause = false;
        Singleton<ItemManager>.Instance.UpdateNumLife();
        txtLife.text = ItemManager.numLife.ToString();
    }

    void Update()
    {
        if (isPause)
        {
            return;
        }
        timeLeft -= Time.deltaTime;
        txtCountDown.text = Mathf.CeilToInt(Mathf.Max(timeLeft, 0f)).ToString();
        if (timeLeft <= 0f)
        {
            ClickSkip();
        }
    }

    void ClickRevive()
    {
        if (ItemManager.numLife <= 0)
        {
            isPause = true;
            SingletonPopup<DialogConfirm>.Instance.Show("Not enough lives", ResumeCountDown, ResumeCountDown);
            return;
        }
        ItemManager.numLife--;
        Singleton<ItemManager>.Instance.UpdateNumLife(false);
        UIGameplay.instance.HideSaveMe();
        GameManager.Instance.Relife();
    }

    public void ClickSkip()
    {
        UIGameplay.instance.HideSaveMe();
        if (GameManager.Instance.endless)
        {
            GameManager.Instance.ShowEndLess();
        }
        else
        {
            GameManager.Instance.ShowLose();
        }
    }

    public void ResumeCountDown()
    {
        isPause = false;
    }
}
