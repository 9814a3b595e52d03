/*
 * Plays the multiplayer flows against scripted peers: "peer" commands make Bob, Carl and others
 * join, quit, die, report waves, enter the ranking, or dump the room they see. Player and
 * QuickPlay set up a level-10 player named Alice and run her into a 1vs1 countdown that most tests
 * build on. The tests then check the stake bookkeeping in Gold, RankPoint and the win counters,
 * along with the room, match and ranking screens and the manager objects found in the scene.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class PvpTests
{
    /// <summary>A player past level 5 with a name, on Home, with these prefs besides.</summary>
    static GameRun Player(params (string, object)[] prefs)
    {
        // The default Level and NameUser pairs come first and the caller's prefs are appended
        // after them.
        return new GameRun(new (string, object)[] { ("Level", 10), ("NameUser", "Alice") }.Concat(prefs).ToArray());
    }

    /// <summary>A 1vs1 quick play on a stake that Bob (120 points) joins, up to the match's countdown.</summary>
    static string QuickPlay(GameRun game, string stake = "btnGold1000")
    {
        // The returned text joins the output of every command, and the "show" runs before the
        // countdown wait, so it captures the room right after Bob joins.
        return game.Do("click btnMultiplayer", "click btnQuickMatch1vs1", "click " + stake, "wait 1", "peer join Bob 120", "show", "wait 3.5");
    }

    static dynamic Find(GameRun game, string type)
    {
        return game.Static("UnityEngine.Object", "FindObjectOfType", game.Type(type));
    }

    /// <summary>The stars shown on a waiting room's player slot.</summary>
    static int Stars(dynamic slot)
    {
        int shown = 0;
        // Only stars whose game object is active count, so a slot with no stars lit returns 0.
        foreach (var star in slot.stars) if (star.gameObject.activeSelf) shown++;
        return shown;
    }

    [Fact]
    public void QuickPlayWonPaysTwiceTheStakeAndWaveGold()
    {
        using var game = Player(("Gold", 5000), ("RankPoint", 30));
        string room = QuickPlay(game);
        Assert.Contains("Player2/nickname: Bob", room);
        Assert.Contains("winPoint: Win +26", room);
        Assert.Contains("losePoint: Lose -17", room);
        // The 1000 stake is taken when the match starts: 5000 − 1000 = 4000.
        Assert.Equal(4000, game.Int("Gold"));
        var manager = Find(game, "PvPGameManager");
        Assert.Contains("Row2/waveTime: T: 10", game.Do("wait 6", "peer wave Bob 1 10", "show"));
        // After Bob reports wave 1 at time 10 he leads, so the leader layout sits on his in-game
        // player.
        Assert.Equal(manager.playerInGames[1].transform.position, manager.leaderPlayerLayout.position);
        Assert.Contains("Row1/wave: W: 02", game.Do("hit Chicken(Clone) bull", "wait 2", "show"));
        // Alice reaching wave 2 moves the leader layout back to her own player.
        Assert.Equal(manager.playerInGames[0].transform.position, manager.leaderPlayerLayout.position);
        // Two deaths of Bob do not end the match; the third one below does.
        Assert.DoesNotContain("Victory", game.Do("peer die Bob", "peer die Bob", "show"));
        string end = game.Do("peer die Bob", "wait 3", "show", "peer room Bob");
        Assert.Contains("Row2/nickname: Defeated", end);
        Assert.Contains("Victory", end);
        Assert.Contains("winner Alice", end);
        string levels = game.Get("PvPLevelGenerator", "Instance").ToJsonString();
        // Every boss wave in the generator's JSON is collected as "level-wave", and the list sent
        // to the peer must be exactly these eight, in order.
        var bosses = Regex.Matches(levels, "\"L\":(\\d+),\"W\":(\\d+),\"B\":true").Select(m => m.Groups[1] + "-" + m.Groups[2]);
        Assert.Contains("bosses " + string.Join(" ", bosses) + "\n", end);
        Assert.Equal(8, bosses.Count());
        // The win pays twice the stake plus 13 gold from waves: 4000 + 2000 + 13 = 6013.
        Assert.Equal(4000 + 2000 + 13, game.Int("Gold"));
        Assert.Equal(30 + 26, game.Int("RankPoint"));
        Assert.Equal(1, game.Int("WinMulti2"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void ReplayFindsAnotherMatchAtTheStakeAndNextLeavesTheRoom()
    {
        using var game = Player(("Gold", 5000));
        QuickPlay(game);
        game.Do("wait 6", "peer die Bob", "peer die Bob", "peer die Bob", "wait 3", "click btnReplayWin", "wait 1",
            "peer join Carl", "wait 9.5", "peer die Carl", "peer die Carl", "peer die Carl", "wait 3");
        // Two 1000 stakes are paid and two wins at 2000 are collected: 5000 − 1000 + 2000 − 1000 +
        // 2000 = 7000.
        Assert.Equal(5000 - 1000 + 2000 - 1000 + 2000, game.Int("Gold"));
        Assert.Contains("scene EndLessChose", game.Do("click btnNext", "show"));
        // After Next, Carl's view of the room no longer lists Alice.
        Assert.DoesNotContain("Alice:", game.Do("peer room Carl"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void RoomByCodeEndsWithItsClockUnlessJoined()
    {
        using var game = Player(("Gold", 5000));
        string room = game.Do("click btnMultiplayer", "click btnCreate1vs1", "click btnGold3000", "wait 1", "show");
        // The room code is the stake, 3000, followed by four digits; after one second the
        // five-minute clock reads 04:59.
        Assert.Matches(@"roomCode: 3000\d{4}\b", room);
        Assert.Contains("countDownText: Waiting for players: 04:59", room);
        // With no one joining for 300 s, the room closes back to EndLessChose.
        Assert.Contains("scene EndLessChose", game.Do("wait 300", "show"));
        string code = Regex.Match(game.Do("click btnCreate1vs1", "click btnGold1000", "wait 1", "show"), @"roomCode: (\d+)").Groups[1].Value;
        // Joining by code at 298 s, just before expiry, keeps the room alive and starts the match.
        string joined = game.Do("wait 298", "peer code Bob " + code, "wait 1", "show");
        Assert.Contains("Player2/nickname: Bob", joined);
        Assert.Contains("scene MultiPlayerGame", game.Do("wait 4", "show"));
        // Only the joined 1000 stake is charged; the expired 3000 room costs nothing, so 5000 −
        // 1000 = 4000.
        Assert.Equal(4000, game.Int("Gold"));
    }

    [Fact]
    public void OneVsThreeWinnerTakesTheStakeOfEachPlayer()
    {
        using var game = Player(("Gold", 20000), ("PvP1Played", 1));
        string room = game.Do("click btnMultiplayer", "click btnQuickMatch1vs3", "click btnGold10000", "wait 1",
            "peer join Eve 120", "peer quit Eve", "peer join Bob", "peer join Carl", "peer join Dan 600", "show");
        Assert.Contains("Player4/nickname: Dan", room);
        var slots = Find(game, "RoomManager").playerProfiles;
        // Bob, who joined without points, shows no stars, while Dan with 600 points shows two.
        Assert.Equal(0, Stars(slots[1]));
        Assert.Equal(2, Stars(slots[3]));
        Assert.Contains("betAmount: 10000", room);
        Assert.Contains("winPoint: Win +25", room);
        Assert.Contains("losePoint: Lose -17", room);
        string end = game.Do("wait 9", "peer die Bob", "peer die Carl", "peer die Dan", "wait 1", "show");
        Assert.Contains("Row4/nickname: Defeated", end);
        Assert.Contains("Victory", end);
        // The winner collects the stake from each of the four players, herself included: 20000 −
        // 10000 + 4 × 10000 = 50000.
        Assert.Equal(20000 - 10000 + 4 * 10000, game.Int("Gold"));
        // RankPoint starts unset, so it ends at just the +25 shown in the room.
        Assert.Equal(25, game.Int("RankPoint"));
        Assert.Equal(1, game.Int("WinMulti4"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void LeavingBeforeOrDuringAMatch()
    {
        using var game = Player(("Gold", 5000));
        game.Do("click btnMultiplayer", "click btnQuickMatch1vs1", "click btnGold1000", "wait 1");
        Assert.Contains("scene EndLessChose", game.Do("click leaveButton", "show"));
        // Once Alice has left, a peer looking for a room finds none.
        Assert.Contains("found no room", game.Do("peer join Bob"));
        QuickPlay(game);
        Assert.Contains("The match could not start.", game.Do("peer quit Bob", "wait 1", "show"));
        // A match that could not start leaves Gold at its starting 5000.
        Assert.Equal(5000, game.Int("Gold"));
        Assert.Contains("scene EndLessChose", game.Do("click btnOk", "show"));
        game.Do("click btnQuickMatch1vs1", "click btnGold1000", "wait 1", "peer join Bob", "wait 9");
        // Bob quitting mid-match marks his row Disconnected and gives Alice the win.
        string end = game.Do("peer quit Bob", "wait 3", "show");
        Assert.Contains("Row2/nickname: Disconnected", end);
        Assert.Contains("Victory", end);
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void RankingListsTheBoardAndOpensProfiles()
    {
        using var game = Player();
        // Carl's extra argument adds a ship; the profiles below show Bob without Ship 6.
        game.Do("peer rank Bob 120", "peer rank Carl 700 6");
        string global = game.Do("click btnMultiplayer", "click btnPVPRanking", "show");
        Assert.Contains("Row1/txtName: Carl", global);
        Assert.Contains("Row2/txtPointPVP: 120 points", global);
        Assert.Contains("Row3/txtName: Alice", global);
        Assert.Contains("txtPointUser: 0/0", global);
        // Alice has no points, so she ranks third behind Carl (700) and Bob (120), and her
        // progress bar is empty.
        Assert.Contains("txtRankUser: Rank: 3", global);
        Assert.Equal(0f, (float)Find(game, "UIPVPRanking").progressBarPoint.fillAmount);
        string rank = game.Do("click btnRank", "show");
        Assert.Contains("Row1/txtName: Bob", rank);
        // The Rank tab drops Carl and lists Bob first, which moves Alice up to rank 2.
        Assert.DoesNotContain("Carl", rank);
        Assert.Contains("txtRankUser: Rank: 2", rank);
        string carl = game.Do("click btnGlobal", "click Row1/imgAvatar", "show");
        Assert.Contains("UIFriendLeaderboard/txtName: Carl", carl);
        Assert.Contains("txtPvpPoint: 700", carl);
        string bob = game.Do("click UIFriendLeaderboard/btnClose", "click Row2/imgAvatar", "show");
        Assert.Contains("txtPvpPoint: 120", bob);
        Assert.Contains("ship3: Ship 3", bob);
        Assert.DoesNotContain("Ship 6", bob);
        game.SetInt("RankPoint", 100000);
        // Reopening the ranking after RankPoint is raised to 100000 recomputes Alice's rank as 1.
        Assert.Contains("txtRankUser: Rank: 1", game.Do("click UIFriendLeaderboard/btnClose", "key Escape", "click btnPVPRanking", "show"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void LeaderboardShowsTheServersBoardAndTheTabsTheirLists()
    {
        using var game = Player(("LevelEvent", 4), ("coinEvent", 90), ("RankPoint", 30));
        string all = game.Do("peer rank Bob 120", "peer rank Carl 700", "click btnLeader", "show");
        Assert.Contains("text Top1/Name: Carl\ntext Top1/Level: 5\ntext Top1/Acoin: 700\ntext Top2/Name: Bob", all);
        // Alice's Top3 row shows Level 1 and her RankPoint of 30, while the TopMe row below shows
        // LevelEvent and coinEvent instead (4 and 90).
        Assert.Contains("text Top3/Name: Alice\ntext Top3/Level: 1\ntext Top3/Acoin: 30\ntext TopMe/Name: Alice", all);
        Assert.Contains("text TopMe/Acoin: 90", all);
        // The friend tab lists neither Alice nor her own row.
        Assert.DoesNotContain("Alice", game.Do("click tabFriend", "show"));
        Assert.Contains("text TopMe/Level: 4", game.Do("click tabAll", "show"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void StakesAreCheckedAgainstLevelFundsAndCombatPower()
    {
        using (var beginner = new GameRun(("Level", 4), ("Gold", 5000), ("NameUser", "Alice")))
            Assert.Contains("Pass 4 campaign levels first!", beginner.Do("click btnMultiplayer", "click btnQuickMatch1vs1", "click btnGold1000", "show"));
        using var game = Player(("Gold", 500), ("TotalCrystal", 4));
        // Holding 500 gold is not enough for the 1000 stake, so the game offers purchases, and Ok
        // opens the in-app dialog.
        Assert.Contains("Not enough gold. Get more?", game.Do("click btnMultiplayer", "click btnQuickMatch1vs1", "click btnGold1000", "show"));
        Assert.Contains("popup DialogInapp", game.Do("click btnOk", "show"));
        string crystal = game.Do("click btnClose", "click btnQuickMatch1vs1", "click btnCrystal4", "show");
        // A crystal stake only warns about low combat power; confirming still proceeds to
        // matchmaking.
        Assert.Contains("Recommended combat power: 150000. Play anyway?", crystal);
        Assert.Contains("scene FindMatchMulti", game.Do("click btnOk", "wait 1", "show"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void FullSkillStakeGivesTheSkinsBackOnEveryExit()
    {
        // The player owns ship 10 with its power prefs set and has skin 2 active.
        var prefs = new (string, object)[] { ("Gold", 5000), ("TotalCrystal", 10), ("SpaceShip10", 1), ("PowerUpShip10", 30), ("LimitPower10", 30), ("SkinActive1", 2) };
        using (var game = Player(prefs))
        {
            // The crystal-7 stake opens a Super League room, which is left to expire at 300 s.
            Assert.Contains("champions: Super League", game.Do("click btnMultiplayer", "click btnCreate1vs1", "click btnCrystal7", "wait 1", "show"));
            game.Do("wait 300");
            QuickPlay(game);
            game.Do("wait 5");
            // After the expired room, Bob's dump shows Alice back on ship 1 with skin 2.
            Assert.Contains("Alice: 0 points, ship 1 skin 2", game.Do("peer room Bob"));
        }
        using (var game = Player(prefs))
        {
            QuickPlay(game, "btnCrystal7");
            game.Do("peer quit Bob", "wait 1", "click btnOk", "click btnQuickMatch1vs1", "click btnGold1000", "wait 1", "peer join Carl", "wait 8");
            // An aborted crystal-7 match followed by a normal match also ends on ship 1 with skin
            // 2, and TotalCrystal stays at 10.
            Assert.Contains("Alice: 0 points, ship 1 skin 2", game.Do("peer room Carl"));
            Assert.Equal(10, game.Int("TotalCrystal"));
        }
    }

    [Fact]
    public void ALeadOfSixWavesDefeatsOnceBothHavePlayedThirtySeconds()
    {
        using var game = Player(("Gold", 5000));
        QuickPlay(game);
        // A lead of six waves at 22 s is not yet a defeat.
        Assert.DoesNotContain("Defeat", game.Do("wait 6", "peer wave Bob 7 1", "wait 22", "peer wave Bob 7 22", "show"));
        // At 31 s with Bob still six waves ahead, the match ends in Defeat for Alice.
        Assert.Contains("Defeat", game.Do("wait 9", "peer wave Bob 7 31", "wait 3", "show"));
    }
}
