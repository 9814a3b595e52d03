/*
 * Singleton for the card screen: Start plays menu music, seeds the CardTimeSuper tier and paints
 * every card from its saved tier. OnLickCard shows one card's detail and selection marker after
 * hiding all others, and purchases call UpdateColor to refresh the cards.
 */
using UnityEngine;
using TordeFen;
using Localization;

public class CardManager : Singleton<CardManager> {
	
	public GameObject[] listCard;
	public ImageChange[] changeList;
	
	public GameObject[] listSelect;
	
	void Start () {
		Singleton<SoundManager>.Instance.PlayMusic (GAMESTATE.MUSIC_MENU1, true);

		// Seeds CardTimeSuper at 1 on a fresh save, matching the default of 1 used when it is read
		// below.
		if (PlayerPrefs.GetInt("CardTimeSuper", 0) == 0) {
			PlayerPrefs.SetInt ("CardTimeSuper", 1);
		}

		UpdateColor ();
	}
	
	/// <summary>
	/// changeList needs at least nine entries in this fixed key order; each is given the saved tier
	/// of its card.
	/// </summary>
	public void UpdateColor ()
	{
		changeList[0] .ChangeAll (PlayerPrefs .GetInt("CardSheildTime", 0), true);
		changeList[1] .ChangeAll (PlayerPrefs .GetInt("CardTimeSuper", 1), true);
		changeList[2] .ChangeAll (PlayerPrefs .GetInt("CardDamage", 0), true);
		changeList[3] .ChangeAll (PlayerPrefs .GetInt("CardPower", 0), true);
		changeList[4] .ChangeAll (PlayerPrefs .GetInt("CardSnowBullet", 0), true);
		changeList[5] .ChangeAll (PlayerPrefs .GetInt("CardSnowEnemy", 0), true);
		changeList[6] .ChangeAll (PlayerPrefs .GetInt("CardBombDamage", 0), true);
		changeList[7] .ChangeAll (PlayerPrefs .GetInt("CardDroneTime", 0), true);
		changeList[8] .ChangeAll (PlayerPrefs .GetInt("CardQuestDrop", 0), true);
	}
	
	public void OnLickCard (int index)
	{
		// Indexes above 8 show a coming-soon dialog and leave the current selection unchanged.
		if (index > 8) {

			SingletonPopup<DialogConfirm>.Instance.Show (LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.msg_coming_soon), null);
			return;
		}

		DeactiveAll ();

        listCard[index] .SetActive (true);
		
		listSelect[index] .SetActive (true);
		
	}
	
	void DeactiveAll ()
	{
		foreach(GameObject g in listCard)
		{
			g.SetActive(false);
		}
		
		foreach (GameObject g in this.listSelect)
        {
			g.SetActive (false);
		}
	}
}
