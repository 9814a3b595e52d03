using UnityEngine;

/// <summary>The event screen: its coins ("coin" + the event's name) and its way back.</summary>
public class Manager : Singleton<Manager>
{
    public void UpdateEventCoin(int coin)
    {
        string key = "coin" + GAMESTATE.nameEvent;
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + coin);
    }

    public void Back()
    {
        Singleton<WaitScene>.Instance.LoadScene("Home");
    }
}
