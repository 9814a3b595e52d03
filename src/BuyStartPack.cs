/*
 * Button for a one-time starter pack store purchase identified by index and sku. Start shows the
 * bought or buyable state from the StartPack flag and fills the store price, falling back to
 * priceDefault. A click either reports the pack as already owned or starts the purchase and
 * switches to the bought visuals on success.
 */
using UnityEngine;
using TordeFen;
using Localization;

public class BuyStartPack : MonoBehaviour {

	public GameObject doneBuy;
	public GameObject activeBuy;
	public TextMesh txtPrice;
	public string priceDefault;
	public int index;
	public string sku;
	
	void Start () {
		// A stored 1 marks pack index as bought; this class reads the flag but never writes it.
		if (PlayerPrefs.GetInt ("StartPack" + index, 0) == 1) {
			doneBuy.SetActive(true);
			
			activeBuy.SetActive (false);
			
		} else {
			
			doneBuy.SetActive(false);
			
			activeBuy.SetActive (true);
			
			// The collider is enabled only in the unbought state; when bought it keeps its scene
			// setting.
			GetComponent<Collider2D>().enabled = true;
			
		}

		if (Singleton<InAppManager> .Instance.GetPrice (sku) == null) {
			txtPrice.text = priceDefault;
		} else {
			txtPrice.text = Singleton<InAppManager>.Instance.GetPrice(sku);
		}
	}
	
	void Update () {
		
	}
	
	void OnMouseUpAsButton ()
	{
		if (PlayerPrefs.GetInt ("StartPack" + index, 0) == 1) {

			SingletonPopup<DialogConfirm>.Instance.Show (LocalizationManager.Instance.GetLocalizedValue ("msg_have_got_this"), null);
		} else {
			
			Singleton<InAppManager>.Instance.PurchaseProduct (sku, index, IapStatus.StartPack, delegate (PurchaseCallBack shop) {
				if (shop.success) {
					doneBuy.SetActive(true);

					activeBuy.SetActive(false);
				} else {
					SingletonPopup<DialogConfirm>.Instance.Show (LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.msg_payment_fail), null);
				}
			});

		}
	}
}
