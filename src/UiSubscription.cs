using TordeFen;
using UnityEngine.UI;

/// <summary>
/// The subscription offer: btnBuy[n - 1] buys subscription n (SubscriptionState) with skuSub[n - 1]
/// through InAppManager (IapStatus.Subscription). While it is open ItemManager.isSubcriptionShow is
/// set, so a purchase closes it.
/// </summary>
public class UiSubscription : SingletonPopup<UiSubscription>
{
    public Button[] btnBuy;
    public string[] skuSub;

    void Start()
    {
        for (int i = 0; i < btnBuy.Length; i++)
        {
            int index = i;
            btnBuy[i].onClick.AddListener(() => DialogInapp.Purchase(skuSub[index], index + 1, IapStatus.Subscription));
        }
    }

    void OnEnable()
    {
        ItemManager.isSubcriptionShow = true;
    }

    void OnDisable()
    {
        ItemManager.isSubcriptionShow = false;
    }
}
