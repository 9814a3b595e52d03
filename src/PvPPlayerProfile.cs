/*
 * Fills one player card in the PvP room. SetData writes the texts, flag, VIP label, ship avatar,
 * rank frame, stars and medal from a PvPPlayerData. ClearData shows placeholders and starts a
 * coroutine that cycles the avatar sprites as a waiting animation, which SetData then ends. The
 * rank frame, medal and stars all derive from the level that RoomManager.GetLevelPvP gives for the
 * points.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class PvPPlayerProfile : MonoBehaviour
{

    /* PUBLIC VARIABLE */
    /* PUBLIC VARIABLE */
    public ImageChange rankLayout;
    public ImageChange medal;
    public ImageChange[] stars;
    public ImageChange avata;
    public Image flagCountry;
    public Text nickname;
    public Text cp;
    public Text win;
    public Text pvpPoint;
    public Text vip;

    /* PRIVATE VARIABLE */
    bool mAvatarAnimateEnable;    
    /// <summary>
    /// Handle to the running avatar cycle, kept so that StartAnimateAvatar and StopAnimateAvatar
    /// can stop it.
    /// </summary>
    Coroutine mIChangeAvatar;


    /* PUBLIC FUNCTIONS */
    public void SetData(PvPPlayerData playerData)
    {
        this.nickname.text = playerData.name;
        this.cp.text = playerData.cp.ToString();
        this.win.text = playerData.winPercent.ToString();
        this.pvpPoint.text = playerData.pvpPoint.ToString();
        this.flagCountry.sprite = TSingleton<FlagManager>.Instance
            .GetCountryFlag(playerData.countryCode);

        if (playerData.vip != 0)
        {
            vip.gameObject.SetActive(true);
            this.vip.text = "VIP " + playerData.vip.ToString();
        }
        else
        {
            vip.gameObject.SetActive(false);
        }
        // ChangeAvatar also resets the rank frame to index 0, so ChangeRankLayout must run after
        // it to set the real frame.
        this.ChangeAvatar(playerData.ownedShip);
        this.ChangeRankLayout(playerData.pvpPoint);
        this.SetActiveStar(playerData.pvpPoint);
        this.UpdateMedal(playerData.pvpPoint);

        // Stops the placeholder cycle started by ClearData; left running, it would keep replacing
        // the ship sprite that was just set.
        this.StopAnimateAvatar();
    }

    /// <summary>
    /// Keeps at most the first 10 characters, so "GalaxyRanger01" becomes "GalaxyRang". A null name
    /// throws on Length.
    /// </summary>
    public static string SubStringName(string name)
    {
        if (name.Length > 10)
        {
            name = name.Substring(0, 10);
        }
        return name;
    }

    public void ClearData()
    {
        this.nickname.text = "...";
        this.cp.text = "...";
        this.win.text = "...";
        this.pvpPoint.text = "...";
        this.vip.text = "...";
        // The value -1 selects the default frame. Zero points give level 0, which means no stars
        // and medal index 0.
        this.ChangeRankLayout(-1);
        this.SetActiveStar(0);
        this.UpdateMedal(0);
        this.StartAnimateAvatar();
        this.flagCountry.sprite = TSingleton<FlagManager>.Instance.GetCountryFlag("unknown");        
    }

    /// <summary>
    /// Clears the loop flag and also stops the coroutine at once, so no further frame is drawn.
    /// </summary>
    public void StopAnimateAvatar()
    {
        mAvatarAnimateEnable = false;
        if (mIChangeAvatar != null)
        {
            StopCoroutine(mIChangeAvatar);
        }
    }

    public void StartAnimateAvatar()
    {
        mAvatarAnimateEnable = true;
        if (mIChangeAvatar != null)
        {
            StopCoroutine(mIChangeAvatar);
        }
        // Any earlier cycle is stopped first, so only one coroutine drives the avatar. Frames
        // change every 0.1 seconds.
        mIChangeAvatar = StartCoroutine(IChangeAvatar(0.1f));
    }

    /* PRIVATE FUNCTIONS */
    private void UpdateMedal(int pvpPoint)
    {
        int level = RoomManager.GetLevelPvP(pvpPoint);
        // Three levels per medal: levels 1 to 3 give 0, levels 4 to 6 give 1, and so on up to
        // levels 13 to 15, which give 4. Level 0 also gives 0, because -1/3 truncates to 0.
        int medalIndex = (level - 1) / 3;
        this.medal.ChangeImageUI(medalIndex, false);
    }

    /// <summary>
    /// Waits before each frame and checks the flag only at the top of the loop. The index wraps to
    /// 0 after the last sprite.
    /// </summary>
    private IEnumerator IChangeAvatar(float speed)
    {
        int index = 0;
        while (mAvatarAnimateEnable)
        {
            yield return new WaitForSeconds(speed);

            avata.ChangeImageUI(index, false);
            index++;

            if (index == avata.listSprite.Length)
            {
                index = 0;
            }
        }
    }

    private void SetActiveStar(int pvpPoint)
    {
        int level = RoomManager.GetLevelPvP(pvpPoint);
        // Cycles 1 to 3 stars inside each medal tier; level 5 shows 2 stars. Level 0 (0 points)
        // gives none, as on the ranking screen. The stars past the count are hidden.
        int starCount = (level - 1) % 3 + 1;
        for (int i = 0; i < this.stars.Length; i++)
        {
            this.stars[i].ChangeImageUI(0, false);
            this.stars[i].gameObject.SetActive(i < starCount);
        }
    }

    void ChangeRankLayout(int pvpPoint)
    {
        // -1 is the placeholder value passed by ClearData. Any other value uses the same
        // three-levels-per-tier index as the medal.
        if (pvpPoint != -1)
        {
            // Changing rankLayout layout by pvpPoint
            int level = RoomManager.GetLevelPvP(pvpPoint);
            int rankLayoutIndex = (level - 1) / 3;
            this.rankLayout.ChangeImageUI(rankLayoutIndex, false);
        }

        else
        {
            // Reset layout to default
            int defaultLayoutIndex = 0;
            this.rankLayout.ChangeImageUI(defaultLayoutIndex, false);
        }
    }

    void ChangeAvatar(int shipIndex)
    {
        int defaultLayout = 0;
        this.avata.ChangeImageUI(shipIndex, false);

        // Reset layout to default
        this.rankLayout.ChangeImageUI(defaultLayout, false);
    }
}
