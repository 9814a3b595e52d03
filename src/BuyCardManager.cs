/*
 * Shop button for one card tier, paid in gold (typeBuy 0), crystal (1) or a store purchase (2).
 * Start reads the tier stored under idCard and either shows the card as owned or fills the price
 * label and, for gold and crystal, the star requirement. A click checks stars and balance, spends
 * currency or runs the purchase, then CardBought stores typeCard under idCard and asks CardManager
 * to repaint the cards. A card counts as owned when the stored tier is at least typeCard, so a
 * higher stored tier also satisfies lower ones.
 */
using UnityEngine;
using TordeFen;
using UnityEngine.UI;
using Localization;

public class BuyCardManager : MonoBehaviour
{
	
	/// <summary>
	/// Payment kind read by Start and OnMouseUpAsButton: 0 gold, 1 crystal, 2 store product; any
	/// other value does nothing on click.
	/// </summary>
	public int typeBuy;
	public int cost;
	
	/// <summary>
	/// Compared with starCount for gold and crystal cards; the store branch never checks it.
	/// </summary>
	public int requireStar;
	public Text txtRequire;
	
	public GameObject txtHaveThis;
	/// <summary>
	/// Optional object shown while the card is not owned and hidden once it is.
	/// </summary>
	public GameObject sameThis;
	
	/// <summary>
	/// Tier this button grants; written under idCard on purchase and compared with the stored value
	/// to decide ownership.
	/// </summary>
	public int typeCard;
	public string idCard;
	
	public string skuInapp;
	public string costInapp;

	public SoundFollow sound;

	int starCount = 0;
	/// <summary>
	/// When set, Start only toggles the owned marker and sameThis, leaving price and requirement
	/// labels untouched.
	/// </summary>
	public bool notBuy = false;
	
	void Start ()
	{
		if (notBuy) {
			
			if (PlayerPrefs.GetInt (idCard) >= typeCard) {

				if (sameThis != null) {
					sameThis.SetActive (false);
				}
				
				txtHaveThis.SetActive (true);
			} else {

				if (sameThis != null) {
					sameThis.SetActive (true);
				}
				
				txtHaveThis.SetActive (false);
			}
		} else {
			
			Debug.Log (PlayerPrefs.GetInt (idCard) + " " + typeCard);
			if (PlayerPrefs.GetInt (idCard) >= typeCard) {
				
				// Already owned: the button itself is hidden and the owned marker shown.
				gameObject.SetActive (false);
				txtHaveThis.SetActive (true);
				if (txtRequire != null) {
					txtRequire.gameObject.SetActive (false);
				}
				Debug.Log ("B");
			} else {
				if (typeBuy == 2) {
					
					// Falls back to the configured costInapp text when the store has no price for
					// the sku.
					if (Singleton<InAppManager>.Instance.GetPrice (skuInapp) == null) {

						GetComponentInChildren<TextMesh> ().text = costInapp;
					} else {

						GetComponentInChildren<TextMesh> ().text = Singleton<InAppManager>.Instance.GetPrice (skuInapp);
					}
				} else {
					
					txtHaveThis.SetActive (false);
					
					GetComponentInChildren<TextMesh> ().text = cost + string.Empty;
					
					
					// Star total is summed over every level up to "Level", counting an unplayed
					// level as 1 because of the default. With Level 3 and stored values 3, 2 and
					// missing, starCount is 6.
					for (int i = 1; i<= PlayerPrefs.GetInt("Level"); i++)
					{
						starCount += PlayerPrefs.GetInt("PassCampaign" + i, 1);
					}
					
					// starCount is only filled in this branch, so for gold and crystal cards
					// OnMouseUpAsButton relies on Start having run first.
					if (starCount < requireStar) {
						
						
						if (txtRequire != null) {

							txtRequire.text = LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.msg_require, requireStar);
						}
					} else {
						if (txtRequire != null) {

							txtRequire.gameObject.SetActive (false);
						}
					}
				}
			}
		}
	}
	
	void OnMouseUpAsButton ()
	{
		// Clicks are ignored while any popup is open.
		if (PopupManager.Instance.popupStacks.Count > 0)
			return;

		Singleton<SoundManager>.Instance.PlaySoundUI (GAMESTATE.SOUND_CLICK);

		if (typeBuy == 0) {

			// With requireStar 10 and starCount 6, only the requirement dialog appears and nothing
			// is spent.
			if (starCount < requireStar) {

				SingletonPopup<DialogConfirm>.Instance.Show (LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.msg_require_star, requireStar), null, null);
			} else {
				
				if (Singleton<GoldInapp>.Instance.CheckGold (cost)) {

					// Gold is deducted before CardBought records ownership.
					Singleton<GoldInapp>.Instance.UpdateGold (-cost, SpendGold.Card);

					CardBought ();

					Singleton<AnalysticManager>.Instance.UnlockCard (typeCard, idCard);
				} else {
					
					// Confirming the not-enough-gold dialog opens DialogInapp with argument 0; the
					// crystal branch passes 3.
					SingletonPopup<DialogConfirm>.Instance.Show (LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.msg_not_enough_gold), delegate() {
						
						SingletonPopup<DialogInapp>.Instance.Show (0, true);
					}, null);


				}
			}
		} else if (typeBuy == 1) {

			if (starCount < requireStar) {

                SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_require_star, requireStar), null, null);
            }
            else {
				if (Singleton<GoldInapp>.Instance.CheckCrystal (cost)) {
                    Singleton<GoldInapp>.Instance.UpdateCrystal(-cost, SpendCrystal.Card);

                    CardBought ();

					Singleton<AnalysticManager>.Instance.UnlockCard (typeCard, idCard);
				} else {
					
					SingletonPopup<DialogConfirm>.Instance.Show (LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.msg_not_enough_crystal), delegate() {

						SingletonPopup<DialogInapp>.Instance.Show (3, true);
					}, null);

				}
			}

		} else if (typeBuy == 2) {
			// No star check here; ownership is recorded only in the success callback, and a
			// failure shows the payment-failed dialog.
			Singleton<InAppManager>.Instance.PurchaseProduct (skuInapp, 100, IapStatus.Card, delegate (PurchaseCallBack shop) {
				if (shop.success) {
					SingletonPopup<DialogConfirm>.Instance.Show (LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.btn_done) + "!", null);
					CardBought ();
					Singleton<AnalysticManager>.Instance.UnlockCard (typeCard, idCard);
				} else {
					SingletonPopup<DialogConfirm>.Instance.Show (LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.msg_payment_fail), null);
				}
			});
		}
	}
	
	/// <summary>
	/// Records ownership and switches the UI to the owned state; used by all three payment paths.
	/// </summary>
	void CardBought ()
	{
		// Later runs of Start compare against this value, so the button stays hidden from then on.
		PlayerPrefs.SetInt(idCard, typeCard);
		
		Debug.Log(idCard + " " + typeCard);
		
		gameObject.SetActive (false);
		
		txtHaveThis.SetActive (true);
		
		if (txtRequire != null) {
			txtRequire.gameObject.SetActive (false);
		}
		
		if (sameThis != null) {
			sameThis.SetActive (false);
		}
		
		// Repaints every card from PlayerPrefs so the new tier shows at once.
		Singleton<CardManager> .Instance.UpdateColor ();
	}
}
