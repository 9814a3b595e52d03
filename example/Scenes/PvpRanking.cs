// "PvPRanking" (UIPVPRanking with its rows and the profile popup) and "NewLeaderBoard" (the event
// leaderboard's TopEvent rows under the all/friends tabs).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AbiClientLib;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// Makes three plain objects named name1, name2 and name3 under parent, returned in that order.
    /// </summary>
    static List<GameObject> StarObjects(string name, Transform parent)
    {
        var stars = new List<GameObject>();
        for (int i = 1; i <= 3; i++) stars.Add(Obj(name + i, parent));
        return stars;
    }

    static void PvpRanking()
    {
        var canvas = Obj("Canvas").transform;
        // The ranking scene's back button is type 8.
        PvpBack(canvas, 8);
        var ranking = Add<UIPVPRanking>("UIPVPRanking", canvas);
        Buttons(ranking, "btnGlobal", "btnRank");
        ranking.listSprRank = new List<Sprite>(new Sprite[5]);
        ranking.txtLoading = Text("txtLoading", ranking.transform, "Loading...").gameObject;
        ranking.listStarUser = StarObjects("starUser", ranking.transform);
        ranking.listStarUserNext = StarObjects("starUserNext", ranking.transform);
        ranking.listPlayer = new List<UIPlayerElement>();
        // Ten hidden rows, Row1 to Row10, with ids 1 to 10 matching their names.
        for (int i = 1; i <= 10; i++)
        {
            var row = Add<UIPlayerElement>("Row" + i, ranking.transform, false);
            row.id = i;
            row.gameObject.AddComponent<ProfileBehaviour>();
            // The avatar is built as a button so it can be clicked. imgAvatar takes the Image
            // found on that same object.
            row.imgAvatar = Button("imgAvatar", row.transform).GetComponent<Image>();
            TextFields(row, "txtNumber", "txtName", "txtPointPVP");
            row.imgRank = Add<Image>("imgRank", row.transform);
            // Each row's three star images are listed in order star1, star2, star3.
            row.imgStar = new List<Image> { Add<Image>("star1", row.transform), Add<Image>("star2", row.transform), Add<Image>("star3", row.transform) };
            ranking.listPlayer.Add(row);
        }
        // The profile popup is built after the rows, as a hidden child of the canvas.
        ProfilePopup(canvas);
    }

    /// <summary>An event leaderboard row: GAMESTATE.EV[top], or the player's own at 30.</summary>
    static void EventRow(string name, Transform list, int top)
    {
        var row = Add<TopEvent>(name, list);
        row.top = top;
        row.Avatar = Add<Image>("Avatar", row.transform);
        TextFields(row, "Name", "Level", "Acoin");
    }

    static void Leaderboard()
    {
        var canvas = Obj("Canvas").transform;
        PvpBack(canvas, 1);
        var lists = Add<demo>("demo", canvas);
        lists.listAll = Obj("listAll", lists.transform);
        lists.listFriend = Obj("listFriend", lists.transform, false);
        // One row per GAMESTATE.EV entry. Names count from 1 and top from 0, so "Top1" reads top
        // 0.
        for (int i = 0; i < GAMESTATE.EV.Length; i++) EventRow("Top" + (i + 1), lists.listAll.transform, i);
        // The player's own row uses top 30 and is added after the event rows in listAll.
        EventRow("TopMe", lists.listAll.transform, 30);
        var scroll = Add<ScrollRect>("scroll", lists.transform);
        scroll.content = Add<RectTransform>("content", scroll.transform);
        // The two tabs share the one scroll view and the demo lists.
        var tabs = new List<ChoseButon>();
        foreach (var name in new[] { "tabAll", "tabFriend" })
        {
            var tab = Add<ChoseButon>(name, canvas);
            tab.gameObject.AddComponent<SpriteRenderer>();
            tab.gameObject.AddComponent<BoxCollider2D>();
            tab.scrollrect = scroll;
            tab.a = lists;
            // Each tab gets a two-slot array, and only slot 0 is filled below.
            tab.other = new SpriteRenderer[2];
            tabs.Add(tab);
        }
        // Only tabFriend is marked friend; tabAll keeps the default false.
        tabs[1].friend = true;
        // Each tab's other[0] is the opposite tab's SpriteRenderer, added in the loop above.
        tabs[0].other[0] = tabs[1].GetComponent<SpriteRenderer>();
        tabs[1].other[0] = tabs[0].GetComponent<SpriteRenderer>();
    }
}
