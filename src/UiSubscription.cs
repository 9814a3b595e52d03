using TordeFen;

/// <summary>
/// The subscription offer; while it is open ItemManager.isSubcriptionShow is set, so a purchase
/// closes it.
/// </summary>
public class UiSubscription : SingletonPopup<UiSubscription>
{
    void OnEnable()
    {
        ItemManager.isSubcriptionShow = true;
    }

    void OnDisable()
    {
        ItemManager.isSubcriptionShow = false;
    }
}
