/*
 * Hides one of five start-pack entries when the popup opens. Entries 0 to 4 stand for packs 2 to
 * 6, read from the "StartPack" preferences. With none or all bought, a random entry is hidden.
 * Otherwise random packs are drawn until a bought one comes up, and that entry is hidden.
 */
using System.Collections.Generic;
using TordeFen;
using UnityEngine;
using UnityEngine.UI;

public class StartPackController : SingletonPopup<StartPackController> {
    public List<UIElementStartpack> listPack;
	public Button btnClose;

	private List<int> listPackBuyed;
	private bool isEnough;
	private int random;

	void Start () {
		btnClose.onClick.AddListener(Hide);
		listPackBuyed = new List<int> ();
		for (int i = 2; i <= 6; i++) {
			if (PlayerPrefs.GetInt ("StartPack" + i, 0) == 1) {
				listPackBuyed.Add (i);
			}
		}

		if (listPackBuyed.Count == 0 || listPackBuyed.Count == 5) {
			random = UnityEngine.Random.Range (0, 5);
			listPack [random].gameObject.SetActive (false);
		} else if (listPackBuyed.Count >= 1 && listPackBuyed.Count <= 4) {
			// The loop ends only on a draw that matches a bought pack, mapped to entry pack - 2.
			while (!isEnough) {
				random = UnityEngine.Random.Range (2, 7);
				for (int i = 0; i < listPackBuyed.Count; i++) {
					if (random == listPackBuyed [i]) {
						listPack [random-2].gameObject.SetActive (false);
						isEnough = true;
					}
				}
			}
		}
	}

    public void Show() {
        base.Show();
    }

	public void Hide() {
		Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
		base.Hide();
	}
}
