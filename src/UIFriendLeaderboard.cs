/*
 * Fills a profile popup with one user's stats and then shows it. Show writes the text fields and
 * enables one ship object chosen by index. It also decodes three packed decimal numbers, where
 * each digit position controls one ship, miniship or card slot. Start wires the close, login and
 * share buttons. A successful login refreshes the name and avatar both here and on the home
 * screen, then swaps the login button for share.
 */
using ABIPlugins;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIFriendLeaderboard : SingletonPopup<UIFriendLeaderboard>
{
    [SerializeField] public Image imgAvatar;
    [SerializeField] public Text txtName, txtEndless, txtStar, txtLimit, txtPower, txtCombat, txtPvpPoint, txtLevel, txtVip;
    [SerializeField] public Button btnClose;
    public List<GameObject> listSpaceshipObject;
    [SerializeField] public Button btnLogin;
    [SerializeField] public Button btnShare;
    [SerializeField] public Image imgSpaceship;
    /// <summary>
    /// Base power per ship index. Show adds user.g to the entry at user.h, so h must be a valid
    /// index here (0 to 9).
    /// </summary>
    private int[] startPower = new int[10] { 10, 11, 11, 12, 12, 13, 14, 15, 16, 17 };

    #region Card
    [Header("Card")]
    public List<Image> borderCard;
    public List<Image> iconCard;
    public List<Sprite> activeIconCard;
    public Sprite inActiveCard;
    public List<Sprite> typeCard;
    #endregion
    #region CustomSpaceShip
    [Header("Space")]
    public List<Image> spaceShip;
    public List<SkinSpaceShip> skinSpaceShip;
    #endregion

    [Header("Miniship")]
    public List<Image> miniShip;

    private void Start()
    {
        btnClose.onClick.AddListener(() => ClickClose());
        btnLogin.onClick.AddListener(() => ClickLogin());
        btnShare.onClick.AddListener(() => ShareFacebook());
    }
    private void ClickLogin()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        // The callback ignores the loggedIn value and runs the same UI update whatever it is.
        SingletonGame<FBManager>.Instance.OnLoginClick((loggedIn) =>
        {
            txtName.text = GAMESTATE.name;
            Singleton<HomeController>.Instance.Setimagewithid(imgAvatar, GAMESTATE.user_id);
            // Also sets the home screen's avatar, so both views show the same picture after login.
            Singleton<HomeController>.Instance.Setimagewithid(Singleton<HomeController>.Instance.imgAvatar, GAMESTATE.user_id);
            btnLogin.gameObject.SetActive(false);
            btnShare.gameObject.SetActive(true);

        });
    }
    private void ShareFacebook()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Share.Instance.ShareScreenshotWithText(" Hey, This is my game progress in Alien Shooter \n" +
            "http://blog.example/2018/07/galaxy-attack-alien-shooter.html");
    }
    private void ClickClose()
    {
        Singleton<SoundManager>.Instance.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Hide();
    }
    public void Show(User user, Sprite avatar, bool isUser)
    {
        imgAvatar.sprite = avatar;
        string shownName = user.n;
        // Names longer than 16 characters are cut to their first 16, so a 20-character name shows
        // 16.
        if (user.n.Length > 16)
        {
            shownName = user.n.Substring(0, 16);
        }
        txtName.text = shownName;
        txtEndless.text = user.b.ToString();
        txtLevel.text = "Lv <color=Yellow>" + user.c.ToString() + "</color>";
        txtStar.text = user.d.ToString();
        // Raises h to at least 2. This writes back into the passed user object, so the caller sees
        // the change. Afterwards h indexes both listSpaceshipObject and startPower.
        if (user.h < 2)
            user.h = 2;
                
        // Hides every ship object so that only the one at user.h stays visible.
        foreach (GameObject spaceship in listSpaceshipObject)
            spaceship.SetActive(false);
        listSpaceshipObject[user.h].SetActive(true);
        // For example, f = 5 shows 15, and g = 3 with h = 4 shows 3 + 12 = 15.
        txtLimit.text = (user.f + 10).ToString();
        txtPower.text = (user.g + startPower[user.h]).ToString();
        txtCombat.text = user.e.ToString();
        txtPvpPoint.text = user.pvpPoint.ToString();
        HandleListSpaceShip(user.listSpaceShip, ref spaceShip);
        HandleListMiniship(user.listMiniShip, ref miniShip);
        HandleListCard(user.listCard, ref borderCard, ref iconCard);
        txtVip.text = user.vip.ToString();
        // When isUser is false, the login and share buttons keep whatever state an earlier call
        // left.
        if (isUser)
        {
            if (FB.IsLoggedIn)
            {
                btnLogin.gameObject.SetActive(false);
                btnShare.gameObject.SetActive(true);
            }
            else
            {
                btnLogin.gameObject.SetActive(true);
                btnShare.gameObject.SetActive(false);
            }
        }
        // The base popup is shown only after every field has been filled.
        Show();
    }

    /// <summary>
    /// Reads five digits from the ten-thousands place down. A nonzero digit at position i turns
    /// image i white, so 10100 whitens images 0 and 2. Zero digits and a zero input leave images
    /// unchanged, which means a previous user's colors can remain.
    /// </summary>
    private void HandleListMiniship(int listMiniShip, ref List<Image> miniShipImages)
    {
        int place = 10000;
        int rest = listMiniShip;
        if (rest == 0)
        {
            return;
        }
        for (int i = 0; i < 5; i++)
        {
            var digit = rest / place;
            if (digit != 0)
            {
                miniShipImages[i].color = Color.white;
            }
            rest %= place;
            place /= 10;
        }
    }
    /// <summary>
    /// Reads nine digits, from the 10^9 place down to the tens place. A digit from 1 to 4 sets slot
    /// i-1's border to typeCard[digit-1] and its icon to the slot's active icon. Other digits leave
    /// the slot as it was, so 2000000000 changes only slot 0, giving it typeCard[1].
    /// </summary>
    private void HandleListCard(long listCard, ref List<Image> borders, ref List<Image> iconCards)
    {
        long place = 1000000000;
        long rest = listCard;
        if (rest == 0)
        {
            return;
        }
        for (int i = 1; i <= 9; i++)
        {
            var digit = rest / place;
            if (digit >= 1 && digit <= 4)
            {
                // Shifting by one makes case k use typeCard[k].
                switch (digit - 1)
                {
                    case 0:
                        borders[i - 1].sprite = typeCard[0];
                        iconCards[i - 1].sprite = activeIconCard[i - 1];
                        break;
                    case 1:
                        borders[i - 1].sprite = typeCard[1];
                        iconCards[i - 1].sprite = activeIconCard[i - 1];
                        break;
                    case 2:
                        borders[i - 1].sprite = typeCard[2];
                        iconCards[i - 1].sprite = activeIconCard[i - 1];
                        break;
                    case 3:
                        borders[i - 1].sprite = typeCard[3];
                        iconCards[i - 1].sprite = activeIconCard[i - 1];
                        break;
                }
            }
            rest %= place;
            place /= 10;
        }
    }
    /// <summary>
    /// Reads ten digits, from the 10^9 place down to the units. Digit 0 paints ship i-1 black, and
    /// digits 1 to 4 paint it white with its default skin, Skin1, Skin2 or Skin3. For example,
    /// 1020000000 gives ship 0 its default skin, ship 2 Skin1, and turns the rest black. An input
    /// of zero returns early and changes nothing.
    /// </summary>
    private void HandleListSpaceShip(long listSpaceShip, ref List<Image> spaceShipImages)
    {
        long place = 1000000000;
        long rest = listSpaceShip;
        if (rest == 0)
        {
            return;
        }
        for (int i = 1; i <= 10; i++)
        {
            var digit = rest / place;
            if (digit >= 0 && digit <= 4)
            {
                switch (digit)
                {
                    case 0:
                        spaceShipImages[i - 1].color = Color.black;
                        break;
                    case 1:
                        spaceShipImages[i - 1].color = Color.white;
                        spaceShipImages[i - 1].sprite = skinSpaceShip[i - 1].defaultSkin;
                        break;
                    case 2:
                        spaceShipImages[i - 1].color = Color.white;
                        spaceShipImages[i - 1].sprite = skinSpaceShip[i - 1].Skin1;
                        break;
                    case 3:
                        spaceShipImages[i - 1].color = Color.white;
                        spaceShipImages[i - 1].sprite = skinSpaceShip[i - 1].Skin2;
                        break;
                    case 4:
                        spaceShipImages[i - 1].color = Color.white;
                        spaceShipImages[i - 1].sprite = skinSpaceShip[i - 1].Skin3;
                        break;

                }
            }
            // Drops the digit just read and moves to the next lower decimal place.
            rest %= place;
            place /= 10;
        }
    }
}
