// Stand-in for the game's IronSource wrapper (global IronSourceManager). No ad is ever available
// here: loads get no fill, and showing a video or interstitial finds none, so the reward action
// handed over with AddAction is dropped without running.
using System.Collections;
using UnityEngine;

public class IronSourceManager : Singleton<IronSourceManager>
{
    IEnumerator rewardAction;

    public void Init() { Debug.Log("IronSource: started, no ad network on this device"); }

    public void LoadVideoAds() { Debug.Log("IronSource: rewarded video load, no fill"); }

    public void LoadInterAd() { Debug.Log("IronSource: interstitial load, no fill"); }

    /// <summary>The coroutine to run once a video has been watched to the end.</summary>
    public void AddAction(IEnumerator action) { rewardAction = action; }

    public void ShowVideoAds()
    {
        Debug.Log("IronSource: no rewarded video available" + (rewardAction != null ? ", no reward" : ""));
        rewardAction = null;
    }

    public void ShowInterAd() { Debug.Log("IronSource: no interstitial available"); }
}
