using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The run's clock: timebonus counts the seconds played, shown in txtTime; in PvP txtTime shows
/// the match time left instead. An endless run longer than the best one is the new best.
/// </summary>
public class TimeController : Singleton<TimeController>
{
    public Text txtTime;
    public int timebonus;
    float sec;
    bool showRemainTime;

    void Update()
    {
        if (GameManager.state != GameManager.State.Playing)
        {
            return;
        }
        sec += Time.deltaTime;
        if (sec >= 1f)
        {
            sec -= 1f;
            timebonus++;
            if (!showRemainTime)
            {
                txtTime.text = timebonus.ToString();
            }
            if (GameManager.Instance.GetGameMode() == GamePlayMode.Endless && timebonus > Singleton<ItemManager>.Instance.GetBestTimeEndless())
            {
                Singleton<ItemManager>.Instance.SetBestTimeEndless(timebonus);
            }
        }
    }

    public void UpdatePvPRemainTime(string remainTime)
    {
        showRemainTime = true;
        txtTime.text = remainTime;
    }
}
