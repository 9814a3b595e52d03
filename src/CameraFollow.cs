/*
 * Camera helper that resets the time scale on start, sets the NewGame flag the first time, and
 * shakes the camera while making the player invisible.
 */
using UnityEngine;
using DG.Tweening;

public class CameraFollow : MonoBehaviour {

	private Transform mTransform;
	
	public bool resetData = false;

	bool succsess = false;
	
	void Awake () {
		mTransform = transform;
	}

	void Start()
	{
		Time.timeScale = 1f;
		if (PlayerPrefs.GetInt ("NewGame", 0) == 0) {
			PlayerPrefs.SetInt ("NewGame", 1);
		}
	}

	public void ShakeCamera()
	{
		mTransform.DOShakePosition (1f, 0.5f, 10, 90, false);
		
		Player.Instance.Invisiable ();
	}
	
	/// <summary>
	/// Wipes every saved pref, then restores Begin to 1.
	/// </summary>
	void ResetAllData()
	{
		PlayerPrefs.DeleteAll ();
		
		PlayerPrefs.SetInt ("Begin", 1);
	}
}
