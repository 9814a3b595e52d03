using TordeFen;
using UnityEngine.UI;

/// <summary>
/// Recommends the next start pack: Show(n) offers pack n + 1 (2..6, the packs after the current
/// pointer), bought with btnBuy through InAppManager (IapStatus.StartPack, skuPack[n - 1]). While
/// it is open ItemManager.isStarterPackShow is set, so a purchase closes it.
/// </summary>
public class UIRecommendStartpack : SingletonPopup<UIRecommendStartpack>
{
    public Text txtPack;
    public Button btnBuy;
    public Button btnClose;
    public string[] skuPack;

    private int current;

    void Start()
    {
        btnBuy.onClick.AddListener(() => DialogInapp.Purchase(skuPack[current - 1], current + 1, IapStatus.StartPack));
        btnClose.onClick.AddListener(Hide);
    }

    void OnEnable()
    {
        ItemManager.isStarterPackShow = true;
    }

    void OnDisable()
    {
        ItemManager.isStarterPackShow = false;
    }

    public void Show(int current)
    {
        this.current = current;
        txtPack.text = "Start Pack " + (current + 1);
        Show();
    }
}
