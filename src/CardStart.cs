/*
 * Unlocks the card feature once the saved level reaches 8 and stores ActiveCard, so objCard stays
 * shown afterwards regardless of level.
 */
using UnityEngine;

public class CardStart : Singleton<CardStart> {

	public GameObject objCard;

	void Start () {
		if (PlayerPrefs.GetInt ("Level") >= 8 && PlayerPrefs.GetInt("ActiveCard", 0) == 0) {
			ActiveCard ();

		}
		if (PlayerPrefs.GetInt("ActiveCard", 0) == 1)
		{
            objCard.SetActive(true);
		}
		
	}
	
	public void ActiveCard ()
	{
		PlayerPrefs.SetInt ("ActiveCard", 1);

        objCard.SetActive (true);
	}
}
