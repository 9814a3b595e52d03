using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves between scenes behind a loading overlay, which comes down once the new scene is in.
/// One is kept across scenes.
/// </summary>
public class WaitScene : Singleton<WaitScene>
{
    public GameObject loading;

    void Awake()
    {
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        if (loading == null)
        {
            loading = new GameObject("Loading");
            loading.transform.SetParent(transform);
        }
        HideLoading();
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    public void LoadScene(string sceneName)
    {
        ShowLoading();
        SceneManager.LoadScene(sceneName);
    }

    public void ShowLoading()
    {
        loading.SetActive(true);
    }

    public void HideLoading()
    {
        loading.SetActive(false);
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        HideLoading();
    }
}
