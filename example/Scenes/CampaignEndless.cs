// "Endless": the level scene (CampaignLevel.cs) with GameManager.endless set: LevelManager runs
// endless waves ("Level{L}-{W}" and the boss waves, PvpLevel.cs) until the lives are gone; the end
// dialog shows the high wave and the wallet.
// "Tournament": the tournament's lobby: its state and clock from TournamentHandler, btnPlay opening
// "TournamentLeague", the tournament's run (the endless scene with GameManager.isTournament set;
// its end dialog has no endless high wave).
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    static void EndlessLevel(bool tournament)
    {
        Managers();
        var game = Add<GameManager>("GameManager");
        game.endless = true;
        game.isTournament = tournament;
        var canvas = Obj("Canvas").transform;
        GoldBar(LevelParts(game, canvas).dialogEndless.transform);
        var back = Add<EventBackButton>("EventBackButton", canvas);
        back.type = tournament ? 7 : 3;
        back.endGameSuccess = true;
        RewardPanel(canvas);
    }

    static void TournamentLobby()
    {
        var canvas = Obj("Canvas").transform;
        var board = Add<TournamentBoard>("TournamentBoard", canvas);
        TextFields(board, "txtState", "txtClock");
        board.btnPlay = Button("btnPlay", board.transform);
        board.btnPlay.onClick.AddPersistentListener(() => Singleton<WaitScene>.Instance.LoadScene("TournamentLeague"));
        Add<EventBackButton>("EventBackButton", canvas).type = 9;
        RewardPanel(canvas);
    }
}

/// <summary>
/// The lobby's board: the phase of the tournament and the time it has left, as TournamentHandler
/// ticks them; play is open while the tournament is on going.
/// </summary>
public class TournamentBoard : MonoBehaviour
{
    public Text txtState;
    public Text txtClock;
    public Button btnPlay;

    void OnEnable()
    {
        TSingleton<TournamentHandler>.Instance.onRewardTimeTickEvent += OnGoing;
        TSingleton<TournamentHandler>.Instance.onEndTimeTickEvent += OnRewarding;
        TSingleton<TournamentHandler>.Instance.onStartTimeTickEvent += Coming;
    }

    void OnDisable()
    {
        TSingleton<TournamentHandler>.Instance.onRewardTimeTickEvent -= OnGoing;
        TSingleton<TournamentHandler>.Instance.onEndTimeTickEvent -= OnRewarding;
        TSingleton<TournamentHandler>.Instance.onStartTimeTickEvent -= Coming;
    }

    void OnGoing(string time) { Show("On Going", time); }

    void OnRewarding(string time) { Show("On Rewarding", time); }

    void Coming(string time) { Show("Next Tour", time); }

    void Show(string state, string time)
    {
        txtState.text = state;
        txtClock.text = time;
        btnPlay.interactable = state == "On Going";
    }
}
