// The profile popup (UIFriendLeaderboard), hidden until a ranking row's avatar (or Home's) opens
// it, with the list sizes it reads: a ship object and a ship image a ship (10), a card border and
// icon a card (9), the card kinds (4), a drone image a drone (5).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    public static UIFriendLeaderboard ProfilePopup(Transform parent)
    {
        var popup = Add<UIFriendLeaderboard>("UIFriendLeaderboard", parent, false);
        popup.imgAvatar = Add<Image>("imgAvatar", popup.transform);
        TextFields(popup, "txtName", "txtEndless", "txtStar", "txtLimit", "txtPower", "txtCombat", "txtPvpPoint", "txtLevel", "txtVip");
        Buttons(popup, "btnClose", "btnLogin", "btnShare");
        popup.listSpaceshipObject = new List<GameObject>();
        for (int i = 1; i <= 10; i++) popup.listSpaceshipObject.Add(Text("ship" + i, popup.transform, "Ship " + i).gameObject);
        popup.listSpaceshipObject.ForEach(ship => ship.SetActive(false));
        popup.spaceShip = new List<Image>(new Image[10]);
        popup.skinSpaceShip = new List<SkinSpaceShip>();
        for (int i = 0; i < 10; i++) popup.skinSpaceShip.Add(new SkinSpaceShip());
        popup.borderCard = new List<Image>(new Image[9]);
        popup.iconCard = new List<Image>(new Image[9]);
        popup.activeIconCard = new List<Sprite>(new Sprite[9]);
        popup.typeCard = new List<Sprite>(new Sprite[4]);
        popup.miniShip = new List<Image>(new Image[5]);
        return popup;
    }
}
