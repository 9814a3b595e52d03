// "ChoseLevel": the level map (UIChooseLevel): the campaign levels with their stars, the special
// missions behind their locks, the endless and boss tabs, the weekly quest and the tournament.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// Registers the campaign scenes by name with the engine. "Endless" and "TournamentLeague"
    /// share one builder and differ only in the flag they pass. LevelPrefabs runs here, so the
    /// "Level{N}" and "LevelSpecial{n}" prefabs are registered alongside the scenes.
    /// </summary>
    static partial void RegisterCampaign()
    {
        Engine.AddScene("ChoseLevel", ChoseLevel);
        Engine.AddScene("Loading", Level);
        Engine.AddScene("Endless", () => EndlessLevel(false));
        Engine.AddScene("Tournament", TournamentLobby);
        Engine.AddScene("TournamentLeague", () => EndlessLevel(true));
        LevelPrefabs();
    }

    static void ChoseLevel()
    {
        Managers();
        var canvas = Obj("Canvas").transform;
        Add<WeekyQuestManager>("WeekyQuestManager", canvas);
        var ui = Add<UIChooseLevel>("UIChooseLevel", canvas);
        Buttons(ui, "btnCampaign", "btnEndless", "btnBoss", "btnTournament");
        // This reads ui.btnTournament, so it has to come after Buttons, which fills that field.
        // The image and both tournament texts are attached to that button.
        ui.btnTournamentImage = ui.btnTournament.GetComponent<Image>();
        ui.TournamentState = Text("TournamentState", ui.btnTournament.transform);
        ui.TournamentClock = Text("TournamentClock", ui.btnTournament.transform);

        ui.groupCampaign = Obj("groupCampaign", ui.transform);
        ui.listLevel = new List<LevelItem>();
        // Builds one LevelItem for each campaign level from 1 through MAX_LEVEL inclusive, so
        // listLevel[i - 1] is level i. Each level gets a StarOfLevel with three "*" marks.
        for (int i = 1; i <= SyncDataUtil.MAX_LEVEL; i++)
        {
            var item = LevelButton("Level" + i, i, false, ui.groupCampaign.transform);
            var stars = item.gameObject.AddComponent<StarOfLevel>();
            stars.star1 = Text("star1", item.transform, "*").gameObject;
            stars.star2 = Text("star2", item.transform, "*").gameObject;
            stars.star3 = Text("star3", item.transform, "*").gameObject;
            ui.listLevel.Add(item);
        }
        ui.listLevelSpecial = new List<GameObject>();
        // Builds ten special missions under the same group as the campaign levels. The list keeps
        // only each mission's "locked" text object, not its LevelItem, so listLevelSpecial[n - 1]
        // is the lock of "Special{n}".
        for (int i = 1; i <= 10; i++)
            ui.listLevelSpecial.Add(Text("lock", LevelButton("Special" + i, i, true, ui.groupCampaign.transform).transform, "locked").gameObject);

        // The endless and boss groups are created inactive while groupCampaign is left active, so
        // the map opens on the campaign tab.
        ui.groupEndless = Obj("groupEndless", ui.transform, false);
        ui.txtDataWave = Text("txtDataWave", ui.groupEndless.transform);
        ui.txtTimeEndless = Text("txtTimeEndless", ui.groupEndless.transform);
        ui.btnPlayEndless = Button("btnPlayEndless", ui.groupEndless.transform);
        ui.btnHelpEndless = Button("btnHelpEndless", ui.groupEndless.transform);

        ui.groupBoss = Obj("groupBoss", ui.transform, false);
        Add<UIChooseBoss>("UIChooseBoss", ui.groupBoss.transform).txtNameBoss = Text("txtNameBoss", ui.groupBoss.transform);
        // Thirty bosses, one every fourth level: i = 0 gives level 4 and i = 29 gives level 120.
        // listNameBoss[i] and the CheckBoss named "Boss{4(i+1)}" always refer to the same level.
        ui.listNameBoss = new string[30];
        for (int i = 0; i < 30; i++)
        {
            ui.listNameBoss[i] = "Boss of level " + 4 * (i + 1);
            Add<CheckBoss>("Boss" + 4 * (i + 1), ui.groupBoss.transform).lvBoss = 4 * (i + 1);
        }

        ui.questObject = Obj("questObject", ui.transform);
        var quest = ui.questObject.transform;
        ui.iconQuest = Add<Image>("iconQuest", quest);
        // Holds ten null sprite slots, so the list's Count is 10 before any sprite is assigned.
        ui.listSprQuest = new List<Sprite>(new Sprite[10]);
        ui.txtQuest = Text("txtQuest", quest);
        ui.txtTimeQuest = Text("txtTimeQuest", quest);
        ui.rewardQuest = Obj("rewardQuest", quest);
        ui.txtRewardTicket = Text("txtRewardTicket", ui.rewardQuest.transform);
        ui.txtRewardCoin = Text("txtRewardCoin", ui.rewardQuest.transform);
        ui.imgCoin = Add<Image>("imgCoin", ui.rewardQuest.transform);
        ui.btnClaimQuest = Button("btnClaimQuest", ui.rewardQuest.transform);

        Add<EventBackButton>("EventBackButton", canvas).type = 1;
        RewardPanel(canvas);
    }

    /// <summary>A level of the map: a button with its LevelItem.</summary>
    static LevelItem LevelButton(string name, int level, bool special, Transform parent)
    {
        // The LevelItem sits on the button's own object, so a click and its level number share one
        // object. The special flag is what separates "Special3" from "Level3", which carry the
        // same number.
        var item = Button(name, parent).gameObject.AddComponent<LevelItem>();
        item.level = level;
        item.special = special;
        return item;
    }
}
