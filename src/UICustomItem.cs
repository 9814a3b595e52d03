using ABIPlugins;
using UnityEngine.UI;

/// <summary>
/// The last step before a run: btnPlay hides the popup and opens the endless game (Show(true)) or
/// the level loading scene; btnClose only hides it.
/// </summary>
public class UICustomItem : SingletonPopup<UICustomItem>
{
    public Text txtMode;
    public Button btnPlay;
    public Button btnClose;

    private bool isEndless;

    void Start()
    {
        btnPlay.onClick.AddListener(() => Hide(() => Singleton<WaitScene>.Instance.LoadScene(isEndless ? "Endless" : "Loading")));
        btnClose.onClick.AddListener(Hide);
    }

    public void Show(bool isEndless)
    {
        this.isEndless = isEndless;
        txtMode.text = isEndless ? "Endless" : "Campaign";
        Show();
    }
}
