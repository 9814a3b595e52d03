/*
 * Shows the player's bullet power level on screen. The text turns red in special mode, and the
 * number is replaced with Max or SMax once the level reaches its cap.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class PowerController : SingletonGame<PowerController>
{

    public Text txtPower;
    public Text mesh;
    PlayerController playerCtrl;
    public int levelPower;
    void Awake()
    {
        playerCtrl = FindObjectOfType<PlayerController>();
    }

    void Start()
    {
        if (ItemManager.isSpecialMode)
        {
            txtPower.color = Color.red;
            mesh.color = Color.red;
        }
        // levelBull counts from zero, so level 0 displays as 1.
        mesh.text = playerCtrl.levelBull + 1 + string.Empty;
        levelPower = playerCtrl.levelBull;
        // The label is refreshed once, one second after start. This class schedules no further
        // refresh itself.
        Invoke("UpdateText", 1.0f);
        txtPower.text = LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.title_power) + ":";
    }

    public void UpdateText()
    {
        levelPower = playerCtrl.levelBull;
        if (playerCtrl.super)
        {
            if (mesh != null)
            {
                mesh.text = "SMax";
            }
        }
        else
        {
            // The cap is 9 plus the LimitPower value saved for the current ship, keyed by ship
            // type plus one. For example, with LimitPower3 set to 2 for ship type 2, levelBull 11
            // shows Max. In full-skill PvP, levelBull 13 also counts as Max.
            if (playerCtrl.levelBull == 9 + PlayerPrefs.GetInt("LimitPower" + (Player.Instance.GetTypeShip() + 1), 0) 
                || (ItemManager.isPvpFullSkill && playerCtrl.levelBull == 13))
            {
                if (mesh != null)
                {
                    mesh.text = "Max";
                }
            }
            else
            {
                if (mesh != null)
                {
                    mesh.text = playerCtrl.levelBull + 1 + string.Empty;
                }
            }
        }
    }
}
