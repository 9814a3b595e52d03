// The PvP scenes: the multiplayer menu "EndLessChose" (here), the waiting rooms (PvpRoom.cs), the
// matches (PvpMatch.cs), the rankings and the leaderboard (PvpRanking.cs).
using UnityEngine;
using static Build;

public static partial class Scenes
{
    static partial void RegisterPvp()
    {
        Engine.AddScene("EndLessChose", PvpMenu);
        Engine.AddScene("FindMatchMulti", () => PvpRoom(2));
        Engine.AddScene("RoomPvP", () => PvpRoom(4));
        Engine.AddScene("MultiPlayerGame", () => PvpMatch(2));
        Engine.AddScene("4PlayerGame", () => PvpMatch(4));
        Engine.AddScene("PvPRanking", PvpRanking);
        Engine.AddScene("NewLeaderBoard", Leaderboard);
        WavePrefabs();
    }

    /// <summary>A scene's back button (EventBackButton of a type) and the reward panel it reads.</summary>
    static EventBackButton PvpBack(Transform canvas, int type)
    {
        RewardPanel(canvas);
        var back = Add<EventBackButton>("EventBackButton", canvas);
        back.type = type;
        return back;
    }

    /// <summary>A stake popup: its stake, help and close buttons in groupButton, the help in groupHelp.</summary>
    static void StakePopup(Component popup, params string[] stakes)
    {
        var group = Obj("groupButton", popup.transform);
        foreach (var name in stakes) Set(popup, name, Button(name, group.transform));
        Set(popup, "btnHelp", Button("btnHelp", group.transform));
        Set(popup, "btnClose", Button("btnClose", group.transform));
        var help = Obj("groupHelp", popup.transform, false);
        Set(popup, "btnHelpOK", Button("btnHelpOK", help.transform));
        Set(popup, "groupButton", group);
        Set(popup, "groupHelp", help);
    }

    static void PvpMenu()
    {
        var canvas = Obj("Canvas").transform;
        Add<UIMultiplayer>("UIMultiplayer", canvas);
        Add<PvPModeManager>("PvPModeManager", canvas);
        StakePopup(Add<UIQuickPlay1vs1>("UIQuickPlay1vs1", canvas, false), "btnGold1000", "btnGold3000", "btnGold5000", "btnCrystal4", "btnCrystal7");
        StakePopup(Add<UIQuickPlay1vs3>("UIQuickPlay1vs3", canvas, false), "btnGold10000", "btnCrystal4", "btnCrystal7");
        Buttons(Add<UIDialogJoin>("UIDialogJoin", canvas, false), "btnJoin", "btnClose");
        Buttons(Add<UIInputName>("UIInputName", canvas, false), "btnOk");
        Buttons(Add<DialogConfirm>("DialogConfirm", canvas, false), "btnOk", "btnCancel");
        GoldBar(canvas);
        PvpBack(canvas, 1);
    }
}
