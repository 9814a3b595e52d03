using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss select panel of the level screen: txtNameBoss names the boss picked.
/// </summary>
public class UIChooseBoss : MonoBehaviour
{
    public static UIChooseBoss instance;
    public Text txtNameBoss;

    void Awake()
    {
        instance = this;
    }
}
