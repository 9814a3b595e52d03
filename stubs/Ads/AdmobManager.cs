// Stand-in for the game's AdMob wrapper (global AdmobManager). No ad is ever available here:
// requests get no fill, and showing a video or interstitial finds none, so the reward action
// handed over with AddAction is dropped without running.
using System.Collections;
using UnityEngine;

public class AdmobManager : Singleton<AdmobManager>
{
    IEnumerator rewardAction;

    public void Init() { Debug.Log("AdMob: started, no ad network on this device"); }

    public void RequestRewardBasedVideo() { Debug.Log("AdMob: rewarded video request, no fill"); }

    public void RequestInterstitial() { Debug.Log("AdMob: interstitial request, no fill"); }

    /// <summary>The coroutine to run once a video has been watched to the end.</summary>
    public void AddAction(IEnumerator action) { rewardAction = action; }

    public void ShowVideo()
    {
        Debug.Log("AdMob: no rewarded video available" + (rewardAction != null ? ", no reward" : ""));
        rewardAction = null;
    }

    public void ShowInterstitial() { Debug.Log("AdMob: no interstitial available"); }
}
