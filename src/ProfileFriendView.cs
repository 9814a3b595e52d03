/*
 * Slides a friend's profile panel into view and fills in the friend's name, stats, best-ship image
 * and Facebook profile picture. The close button sends the panel back. checkShow marks the panel
 * as open and is cleared half a second after Hide.
 */
using UnityEngine;
using DG.Tweening;
using Facebook.Unity;
using System.Collections.Generic;

public class ProfileFriendView : Singleton<ProfileFriendView>
{
    public SpriteRenderer avata;
    public TextMesh txtName;
    public TextMesh txtHighWave;
    public TextMesh txtLevel;
    public ImageChange bestSpaceship;
    public TextMesh txtLimit;
    public TextMesh txtPower;
    public TextMesh txtCombatPower;
    public EventClickButton btnClose;
    public bool checkShow;
    private Vector3 savePosition;
    void Start()
    {
        // The starting position is the hidden spot that Hide snaps back to.
        savePosition = transform.position;
        btnClose.OnClickButton += Hide;
    }

    public void Hide()
    {
        transform.position = savePosition;
        // The position resets at once, but checkShow stays true for another 0.5 seconds.
        Invoke("SetDefault",0.5f);
    }

    void SetDefault()
    {
        checkShow = false;
    }

    public void Show(Friends friend)
    {
        checkShow = true;
        transform.DOMoveY(0, 0.3f).SetEase(Ease.OutQuad);
        Setimagewithid(friend.id);
        string shownName = friend.name;
        if (friend.name.Length > 16)
        {
            shownName = friend.name.Substring(0, 16);
        }
       
        txtName.text = shownName;
        txtHighWave.text = string.Empty + friend.highWaveEndless;
        txtLevel.text = friend.level + string.Empty;
        // Values below 3 are raised to 3 on the passed friend object itself, so the caller sees
        // the change. The image index is bestSpaceship minus 1.
        if (friend.bestSpaceship < 3)
        {
            friend.bestSpaceship = 3;
        }
        bestSpaceship.ChangeImage(friend.bestSpaceship - 1);
        // The shown values are offsets. Limit 2 shows as 12, power 1 with best ship 5 shows as 1 +
        // 10 + 2 = 13, and combat power 7 shows as 7000.
        txtLimit.text = string.Empty + (friend.limit + 10);
        txtPower.text = string.Empty + (friend.power + 10 + friend.bestSpaceship - 3);
        txtCombatPower.text = friend.combatPower + "000";
    }

    public void Show(List<Friends> friend)
    {

    }

    public void Setimagewithid(string id)
    {
        // Requests a 128 by 128 picture through the Graph API. The callback logs and stops on an
        // error or a missing texture. Otherwise it builds a sprite from the texture's lower-left
        // 128 by 128 pixels with a centered pivot.
        FB.API(Getpicture(id, 128, 128, null, false), HttpMethod.GET, delegate (IGraphResult result)
        {
            if (result.Error != null)
            {
                Debug.LogError(result.Error + ": for friend " + id);
                return;
            }
           
            if (result.Texture == null)
            {
                Debug.Log("LoadFriendImg: No Texture returned");
                return;
            }
           
            if (result.Texture != null)
            {
                avata.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2(0.5f, 0.5f));
            }

        }, null);
    }

    public static string Getpicture(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        // Builds a Graph API path. For id 42 with width and height 128 it gives
        // /42/picture?g&width=128&height=128. With no options, the path has no query at all.
        string query = string.Format("/{0}/picture", facebookID);
        string param = width != null ? "&width=" + width.ToString() : string.Empty;
        param += height != null ? "&height=" + height.ToString() : string.Empty;
        param += type != null ? "&type=" + type : string.Empty;
        if (onlyURL) param += "&redirect=false";
        if (param != string.Empty)
        {
            query += ("?g" + param);
        }
        return query;
    }
}
