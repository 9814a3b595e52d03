using System;
using TordeFen;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The sale offer of Home: one of the sale items 0..16 (kept in "ItemSale"), bought with btnBuy
/// through InAppManager (IapStatus.SELEC_MAHCINE, skuSale by item). While it is open
/// ItemManager.isSaleInappShow is set, so a purchase closes it.
/// </summary>
public class DialogSaleItem : SingletonPopup<DialogSaleItem>
{
    const int COUNT_ITEM = 17;

    public Text txtItem;
    public Button btnBuy;
    public Button btnClose;
    public string[] skuSale;

    private int item;
    private Action onClosed;

    void Start()
    {
        btnBuy.onClick.AddListener(() => DialogInapp.Purchase(skuSale[item], item, IapStatus.SELEC_MAHCINE));
        btnClose.onClick.AddListener(Hide);
    }

    void OnEnable()
    {
        ItemManager.isSaleInappShow = true;
    }

    void OnDisable()
    {
        ItemManager.isSaleInappShow = false;
    }

    public override void Hide(Action onHidden)
    {
        Action closed = onClosed;
        onClosed = null;
        base.Hide(() =>
        {
            if (closed != null)
            {
                closed();
            }
            if (onHidden != null)
            {
                onHidden();
            }
        });
    }

    /// <summary>
    /// Sets the sale item; isShow also opens the offer.
    /// </summary>
    public void Show(int item, bool isShow)
    {
        Open(item, isShow, null);
    }

    /// <summary>
    /// Picks a sale item at random; onClosed runs when the offer is closed.
    /// </summary>
    public void ShowRandom(Action onClosed, bool isShow)
    {
        Open(UnityEngine.Random.Range(0, COUNT_ITEM), isShow, onClosed);
    }

    void Open(int item, bool isShow, Action onClosed)
    {
        this.item = item;
        this.onClosed = onClosed;
        PlayerPrefs.SetInt("ItemSale", item);
        txtItem.text = "Sale pack " + item;
        if (isShow)
        {
            Show();
        }
    }
}
