/*
 * Shows one PvP player's slot on screen: wave and wave-time counters, a nickname or status text, a
 * ship sprite and life markers. SetData refreshes the slot each time new data for that player
 * arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class PVPPlayerInGame : MonoBehaviour
{
    public ImageChange imgChange;
    public Image shipIcon;
    public GameObject[] lifes;
    public Text wave;
    public Text waveTime;
    public GameObject watingText;
    public Text nickname;
    private Transform mTransform;


    void Awake()
    {
        // Cached so that Position can return the slot's world position without reading transform
        // again.
        mTransform = transform;
        if (watingText != null)
        {
            // Until data arrives, the nickname label shows the text of the watingText object.
            nickname.text = watingText.GetComponent<Text>().text;
        }

    }

    public void SetData(PvPPlayerData playerData, bool isGameStarted)
    {
        // A null entry means there is no data for this slot. After the match starts, the slot
        // shows a red disconnected label. Before that, it is left unchanged.
        if (playerData == null)
        {
            if (isGameStarted && nickname != null)
            {
                nickname.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_disconnected);
                nickname.color = Color.red;
            }
            return;
        }

        // Values under 10 get a leading zero, so wave 7 shows as "W: 07". waveTime follows the
        // same rule.
        if (playerData.wave < 10)
        {
            wave.text = "W: " + string.Format("0{0}", playerData.wave);
        }
        else
        {
            wave.text = "W: " + playerData.wave;
        }
        if (playerData.waveTime < 10)
        {
            waveTime.text = "T: " + string.Format("0{0}", playerData.waveTime);
        }
        else
        {
            waveTime.text = "T: " + playerData.waveTime;
        }
        
        if(playerData.isDefeat)
        {
            if (name != null)
            {
                nickname.color = Color.yellow;
                nickname.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.txt_defeated);
            }
        }
        else if (name != null && isGameStarted)
        {
            nickname.color = Color.white;
            nickname.text = PvPPlayerProfile.SubStringName(playerData.name);
        }

        shipIcon.sprite = imgChange.listSprite[GetShipIndex(playerData.ownedShip, playerData.shipSkill)];
        // Index 0 is never touched. Entry i stays active only while life is above i, so life 3
        // with four entries shows entries 1 and 2 and hides entry 3.
        for (int i = 1; i < lifes.Length; i++)
        {
            lifes[i].SetActive(i < playerData.life);
        }
    }

    public int GetShipIndex(int ownedShip, int shipSkill)
    {
        // There are four sprites per ship, offset by skill. ownedShip 2 gives index 7 with skill 3
        // and index 4 with skill 0.
        if (shipSkill == 0)
        {
            return (ownedShip - 1) * 4;
        }
        else
        {
            return (ownedShip - 1) * 4 + shipSkill;
        }
    }

    public Vector3 Position()
    {
        return mTransform.position;
    }
}
