// The waiting rooms: "FindMatchMulti" (2 slots) and "RoomPvP" (4 slots), RoomManager with its
// player slots, points, room code and clock, bet and leave buttons.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    /// <summary>An ImageChange on an Image, with that many sprites.</summary>
    static ImageChange ChangingImage(string name, Transform parent, int sprites)
    {
        // Adds the ImageChange to the same object as the Image. Its sprite array has the given
        // length, with every entry null.
        var change = Add<Image>(name, parent).gameObject.AddComponent<ImageChange>();
        change.listSprite = new Sprite[sprites];
        return change;
    }


    /// <summary>The gold and crystal the player has, on screen.</summary>
    static GoldInapp GoldBar(Transform canvas)
    {
        var wallet = Add<GoldInapp>("GoldInapp", canvas);
        TextFields(wallet, "txtGold", "txtCrystal", "txtGoldUp");
        // The gold-increase text starts hidden.
        wallet.txtGoldUp.gameObject.SetActive(false);
        return wallet;
    }

    static void PvpRoom(int players)
    {
        var canvas = Obj("Canvas").transform;
        // The room's back button is type 5. It is kept so the leave buttons below can call its
        // handler.
        var back = PvpBack(canvas, 5);
        GoldBar(canvas);
        var room = Add<RoomManager>("RoomManager", canvas);
        // There are as many slots as players, named Player1 to Player4 at most.
        room.playerProfiles = new PvPPlayerProfile[players];
        for (int i = 0; i < players; i++)
        {
            var slot = room.playerProfiles[i] = Add<PvPPlayerProfile>("Player" + (i + 1), room.transform);
            // Rank layout and medal get 5 sprites each, each star 1, and the avatar 11.
            slot.rankLayout = ChangingImage("rankLayout", slot.transform, 5);
            slot.medal = ChangingImage("medal", slot.transform, 5);
            slot.stars = new[] { ChangingImage("star1", slot.transform, 1), ChangingImage("star2", slot.transform, 1), ChangingImage("star3", slot.transform, 1) };
            slot.avata = ChangingImage("avata", slot.transform, 11);
            slot.flagCountry = Add<Image>("flagCountry", slot.transform);
            TextFields(slot, "nickname", "cp", "win", "pvpPoint", "vip");
        }
        // The waiting text, room code and countdown are made visible. The bet group starts hidden.
        room.waitingOptText = Text("waitingOptText", room.transform, "Finding opponents...").gameObject;
        room.roomCodeUIGroup = Obj("roomCodeUIGroup", room.transform);
        room.roomCode = Text("roomCode", room.roomCodeUIGroup.transform);
        room.countDownText = Text("countDownText", room.roomCodeUIGroup.transform);
        room.betAmoutObj = Obj("betAmoutObj", room.transform, false);
        room.betAmount = Text("betAmount", room.betAmoutObj.transform);
        room.betIcon = ChangingImage("betIcon", room.betAmoutObj.transform, 2);
        // Both leave buttons get a runtime (non-persistent) listener to the back button's
        // HandlerClick, so leaving acts like pressing back.
        foreach (var name in new[] { "leaveButton", "leaveButton2" })
        {
            var leave = Button(name, room.transform);
            leave.onClick.AddListener(back.HandlerClick);
            // The room fields named leaveButton and leaveButton2 receive the button's GameObject,
            // not the Button.
            Set(room, name, leave.gameObject);
        }
    }
}
