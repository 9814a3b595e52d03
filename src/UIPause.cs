using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pause popup (UIGameplay.btnPause opens it): while it is open, time, sound and the game
/// stand still; btnResume closes it, btnHome leaves for Home, saving an endless run to go on with.
/// </summary>
public class UIPause : SingletonPopup<UIPause>
{
    public Button btnResume;
    public Button btnHome;

    void Start()
    {
        btnResume.onClick.AddListener(() => Hide());
        btnHome.onClick.AddListener(() =>
        {
            GameManager.Instance.SaveEndless();
            Hide(() => Singleton<WaitScene>.Instance.LoadScene("Home"));
        });
    }

    void OnEnable()
    {
        Time.timeScale = 0f;
        AudioListener.volume = 0f;
        ItemManager.isPause = true;
        if (GameManager.state == GameManager.State.Playing)
        {
            GameManager.state = GameManager.State.Pause;
        }
    }

    void OnDisable()
    {
        Time.timeScale = 1f;
        AudioListener.volume = 1f;
        ItemManager.isPause = false;
        if (GameManager.state == GameManager.State.Pause)
        {
            GameManager.state = GameManager.State.Playing;
        }
    }
}
