using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss on screen: levelBossNow is its number (boss level / 4, 0 while there is none) and
/// typeBossNow its mode; txtName names it while it is there.
/// </summary>
public class NameBossView : MonoBehaviour
{
    public static NameBossView Instance;
    public Text txtName;
    public int levelBossNow;
    public int typeBossNow;

    void Awake()
    {
        Instance = this;
    }

    public void SetBoss(int level, int type)
    {
        levelBossNow = level;
        typeBossNow = type;
        txtName.text = level == 0 ? string.Empty : "BOSS " + level;
    }
}
