/*
 * One row of the PvP leaderboard that can open the listed player's profile. Start keeps the
 * scene's avatar for ResetAvatar, writes id into txtNumber when that label exists and hooks the
 * avatar Button to OnAvatarClick. OnAvatarClick asks the ProfileBehaviour on the same object for
 * the player's data and opens the friend popup.
 */
using ABIPlugins;
using UnityEngine;
using UnityEngine.UI;
using AbiClientLib;
using AbiClientLib.Message.Impl;

public class UIPlayerElement : MonoBehaviour
{
	public int id;
	public Text txtNumber;
	public Text txtName;
	public Text txtPointPVP;
	public Image imgAvatar;
	public Image imgRank;
	public System.Collections.Generic.List<Image> imgStar;

	/// <summary>
	/// Set for each row by UIPVPRanking.SetData; an empty or null value makes avatar clicks do
	/// nothing.
	/// </summary>
	public string facebookId { get; set; }

	private Sprite defaultAvatar;

	private ProfileBehaviour mProfileBehaviour;

	private void Start()
	{
		defaultAvatar = imgAvatar.sprite;

		if (txtNumber != null)
		{
			txtNumber.text = id.ToString();
		}

		// Needs a Button on the avatar's object; the ProfileBehaviour fetched next is needed
		// later, for clicks.
		imgAvatar.GetComponent<Button>().onClick.AddListener(() => { OnAvatarClick(); });

		mProfileBehaviour = GetComponent<ProfileBehaviour>();
	}

	public void ResetAvatar()
	{
		imgAvatar.sprite = defaultAvatar;
	}

	public void OnAvatarClick()
	{
		if (string.IsNullOrEmpty(facebookId))
		{
			return;
		}

		Debug.Log("Loading profile ..... " + facebookId);

		mProfileBehaviour.RequestData(facebookId, (GetUserScoreResponse data) => 
		{
			// A null reply leaves the popup closed.
			if (data != null)
			{
				// The listed fields are copied into a new User before the popup is shown.
				User user = new User();
				user.a = data.user.a;
                user.b = data.user.b;
                user.c = data.user.c;
                user.d = data.user.d;
                user.e = data.user.e;
                user.f = data.user.f;
                user.g = data.user.g;
                user.h = data.user.h;
                user.k = data.user.k;
                user.n = data.user.n;
                user.idCountry = data.user.idCountry;
                user.listCard = data.user.listCard;
                user.listMiniShip = data.user.listMiniShip;
                user.listSpaceShip = data.user.listSpaceShip;
                user.timeSpan = data.user.timeSpan;
                user.vip = data.user.vip;
                user.pvpPoint = data.user.pvpPoint;

        Debug.Log("Loading profile completed " + facebookId);

        // The popup gets whatever sprite the avatar shows when the reply arrives.
        SingletonPopup<UIFriendLeaderboard>.Instance.Show(user, imgAvatar.sprite, false);
			}
		});
	}
}
