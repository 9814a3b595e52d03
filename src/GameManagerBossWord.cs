using UnityEngine;

/// <summary>
/// The Boss World scene's manager: listReward is its reward list panel.
/// </summary>
public class GameManagerBossWord : MonoBehaviour
{
    public static GameManagerBossWord instance;
    public GameObject listReward;

    void Awake()
    {
        instance = this;
    }
}
