using UnityEngine;

/// <summary>
/// The player's ship (tagged "Player", with its PlayerController). It starts as the ship chosen
/// for the run (ship 1 by default and in PvP) at that ship's bought power plus the power card.
/// An enemy bullet (tag "BullEnemy") kills it unless it is shielded: with lives left (endless,
/// tournament, PvP) it comes back shielded a second later, else the run is over (GameOver, or
/// State.Die in PvP). In PvP it keeps PvPGameManager.playerData's ship, lives and defeat current.
/// </summary>
public class Player : MonoBehaviour
{
    public static Player Instance;
    public GameObject[] miniShip;
    public Ship10Controller ship10Controller;
    public bool isDie;
    float timeShield;
    PlayerController controller;

    public bool IsDeath
    {
        get { return isDie; }
    }

    void Awake()
    {
        Instance = this;
        controller = GetComponent<PlayerController>();
    }

    void Start()
    {
        int type = ItemManager.startShip > 0 && !IsPvP() ? ItemManager.startShip - 1 : 0;
        SetShip(type, Mathf.Min(PlayerPrefs.GetInt("PowerUpShip" + (type + 1), 0) + PlayerPrefs.GetInt("CardPower", 0), GetMaxPower(type)));
        // The drone try level (UIMiniShip's Try Now) starts with that drone on the left.
        if (GameManager.levelScene == 0 && ItemManager.miniShipTryNow > 0)
        {
            miniShip[ItemManager.miniShipTryNow - 1].SetActive(true);
            miniShip[ItemManager.miniShipTryNow - 1].GetComponent<MiniShipController>().posOrder = 1;
            GameManager.Instance.miniLeft = ItemManager.miniShipTryNow;
        }
    }

    void Update()
    {
        if (timeShield > 0f)
        {
            timeShield -= Time.deltaTime;
        }
    }

    bool IsPvP()
    {
        return GameManager.Instance.multiPlayer || GameManager.Instance.fourPvP;
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("BullEnemy") && !isDie && timeShield <= 0f && GameManager.state == GameManager.State.Playing)
        {
            Die();
        }
    }

    void Die()
    {
        isDie = true;
        PoolUtils.Spawn("Explosion", transform.position, Quaternion.identity);
        int life = 0;
        if (IsPvP())
        {
            life = --PvPGameManager.playerData.life;
            PvPGameManager.playerData.isDefeat = life <= 0;
            TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
        }
        else if (GameManager.Instance.endless)
        {
            GameManager.Instance.LoseLife();
            life = GameManager.Instance.endlessLife;
            GameManager.Instance.groupLife.UpdateLife(life);
        }
        gameObject.SetActive(false);
        if (life > 0)
        {
            Invoke("Relife", 1f);
        }
        else
        {
            GameManager.state = IsPvP() ? GameManager.State.Die : GameManager.State.GameOver;
        }
    }

    public void Relife()
    {
        gameObject.SetActive(true);
        isDie = false;
        Invisiable();
    }

    /// <summary>A shield of 2 seconds plus one a shield card level.</summary>
    public void Invisiable()
    {
        timeShield = 2f + PlayerPrefs.GetInt("CardSheildTime", 0);
    }

    /// <summary>Ship type 0..9 (ship 10 has the protective balls) at a gun level.</summary>
    public void SetShip(int type, int power)
    {
        controller.typeBull = type;
        controller.levelBull = power;
        ship10Controller.gameObject.SetActive(type == 9);
        if (IsPvP())
        {
            PvPGameManager.playerData.ownedShip = type + 1;
            PvPGameManager.playerData.shipSkill = RoomManager.GetSkillSpaceShip(type);
            TSingleton<PvPGameFlowHandler>.Instance.FireGameEvent(PvPSyncDataCode.GameDataChange, PvPGameManager.playerData);
        }
        PowerController powerController = FindObjectOfType<PowerController>();
        if (powerController != null)
        {
            powerController.UpdateText();
        }
    }

    public int GetPower()
    {
        return controller.levelBull;
    }

    /// <summary>The top gun level of a ship type: 9 plus the ship's LimitPower (a rented ship's), 13 in full-skill PvP.</summary>
    public int GetMaxPower(int type)
    {
        if (ItemManager.isPvpFullSkill)
        {
            return 13;
        }
        return 9 + PlayerPrefs.GetInt("LimitPower" + (type + 1), 0);
    }

    public int GetTypeShip()
    {
        return controller.typeBull;
    }

    public void SpawEffectTakeBonus()
    {
        PoolUtils.Spawn("EffTakeBonus", transform.position, Quaternion.identity);
    }
}
