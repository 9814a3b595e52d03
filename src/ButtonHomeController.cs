/*
 * Home-screen button handlers: starting loads the level-choice scene, inviting sends a Facebook
 * app invite, and the settings and leaderboard handlers do nothing.
 */
using UnityEngine;
using Facebook.Unity;
using System;

public class ButtonHomeController : MonoBehaviour {

	public void StartGame()
	{
		Singleton<WaitScene> .Instance.LoadScene("ChoseLevel");
	}
	
	public void Setting()
	{
	}
	
	public void LeaderBoard ()
	{
	}
	
	public void InviteFB()
	{
		FB.Mobile.AppInvite(
			new Uri("https://fb.me/" + FB.AppId)
			);
	}
}
