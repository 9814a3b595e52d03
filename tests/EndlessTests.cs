/*
 * Plays endless and tournament runs with GameRun commands. "hit X bull" strikes an enemy with a
 * player bullet, "hit Player BullEnemy" strikes the player, and waits let waves and deaths play
 * out. Results are read from printed text, saved PlayerPrefs and the game's static instances.
 */
using System;
using System.Linq;
using Xunit;

public class EndlessTests
{
    /// <summary>The waves of an endless run (one chicken each) cleared until the fourth, then three deaths, each after the shield of the last.</summary>
    static readonly string[] ThreeWavesThenThreeDeaths =
    {
        "click btnSingleplayer", "click btnEndless", "click btnPlayEndless", "click btnPlay", "wait 2.5",
        "hit Chicken(Clone) bull", "wait 2", "hit Chicken(Clone) bull", "wait 2", "hit Chicken(Clone) bull", "wait 2",
        "hit Player BullEnemy", "wait 4", "hit Player BullEnemy", "wait 4", "hit Player BullEnemy", "wait 1",
    };

    [Fact]
    public void EndlessWavesCostALifeADeathAndTheEndPaysTheWaveGoldAndRecordsTheBest()
    {
        using var game = new GameRun();
        // After the third death the run offers a revive before its end.
        string offer = game.Do(ThreeWavesThenThreeDeaths.Concat(new[] { "show" }).ToArray());
        Assert.Contains("button btnRevive", offer);
        // Skipping the revive ends the run. The dialog pays 52 gold for reaching wave 4, and that
        // best wave and the 17-second run time are saved.
        string end = game.Do("click btnSkip", "wait 1", "show");
        Assert.Contains("text txtHighWave: 4", end);
        Assert.Contains("text txtGold: 52", end);
        Assert.Equal(52, game.Int("Gold"));
        Assert.Equal(4, game.Int("HighWave"));
        Assert.Equal(17, game.Int("BestTimeEndless"));
        // Back on the endless tab, the best wave and the time (as hh:mm:ss) are shown.
        string tab = game.Do("key Escape", "click btnSingleplayer", "click btnEndless", "show");
        Assert.Contains("text txtDataWave: 4", tab);
        Assert.Contains("text txtTimeEndless: 00:00:17", tab);
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void EndlessRunLeftFromThePauseGoesOnWhereItStood()
    {
        using var game = new GameRun();
        // Take(9) is the start plus two cleared waves. One death follows, then the run is left
        // from the pause menu.
        game.Do(ThreeWavesThenThreeDeaths.Take(9).Concat(new[] { "hit Player BullEnemy", "wait 1.5", "click btnPause", "click btnHome" }).ToArray());
        Assert.Equal(1, game.Int("SaveGame"));
        Assert.Equal(2, game.Int("SaveLife"));
        string resumed = game.Do("click btnSingleplayer", "click btnEndless", "click btnPlayEndless", "click btnPlay", "wait 2.5", "show");
        // Resuming keeps the score of 20, the lost life and wave 3, and clears the saved-game
        // flag.
        Assert.Contains("text txtScore: 20", resumed);
        Assert.DoesNotContain("life3", resumed);
        Assert.Equal(3, (int)game.Get("LevelManager", "Instance").GetWave());
        Assert.Equal(0, game.Int("SaveGame"));
    }

    [Fact]
    public void TournamentBossRoundsOfTheTopBandNeverDrawAnIgnoredBossLevel()
    {
        using var game = new GameRun();
        // The generator is built on a new GameObject. The CPRange value is made through
        // Enum.ToObject because that enum is only reachable by reflection.
        dynamic generator = game.New("UnityEngine.GameObject", "generator").AddComponent(game.Type("TournamentLevelGenerator"));
        generator.Init((dynamic)Enum.ToObject(game.Type("CPRange"), 5));
        var bosses = Enumerable.Range(0, 500).Select(i => (string)generator.GetNextLevelInfo().path).Where(p => p.StartsWith("DataBossMulti")).ToList();
        // Of 500 draws, exactly 99 are boss levels, and none of them is one of the three excluded
        // boss levels.
        Assert.Equal(99, bosses.Count);
        Assert.DoesNotContain(bosses, p => p.Contains("Boss80-") || p.Contains("Boss104-") || p.Contains("Boss108-"));
    }

    [Fact]
    public void TournamentNeedsALogInThenItsRoundsRunUntilItEndsAndTheResultIsSentWithNoEndlessRecordOnItsEndDialog()
    {
        using var game = new GameRun(("Level", 11));
        // Without a log-in, the tournament button shows the log-in popup. After btnLogin it opens
        // the lobby.
        Assert.Contains("popup PopupLoginFB", game.Do("click btnSingleplayer", "click btnTournament", "show"));
        string lobby = game.Do("click btnLogin", "click btnTournament", "wait 1", "show");
        Assert.Contains("scene Tournament\n", lobby);
        Assert.Contains("text txtState: On Going", lobby);
        string round = game.Do(new[] { "click btnPlay", "wait 2.5" }.Concat(Enumerable.Repeat("hit Chicken(Clone) bull", 9)).Concat(new[] { "show" }).ToArray());
        Assert.Contains("scene TournamentLeague", round);
        Assert.Contains("text label: Chicken", round);
        // Nine hits put the round in TournamentLeague, and the tenth raises the score to 10.
        Assert.Contains("text txtScore: 10", game.Do("hit Chicken(Clone) bull", "show"));
        string dialog = game.Do("wait 2", "hit Player BullEnemy", "wait 4", "hit Player BullEnemy", "wait 4", "hit Player BullEnemy", "wait 1", "click btnSkip", "wait 1", "show");
        // The tournament end dialog pays no gold and shows no endless high wave.
        Assert.Contains("text txtGold: 0", dialog);
        Assert.DoesNotContain("txtHighWave", dialog);
        // Waiting 600 seconds reaches the tournament end and saves its high wave as 2.
        string end = game.Do("wait 600", "show");
        Assert.Contains("text txtMessage: Tournament end!", end);
        Assert.Equal(2, game.Int("HighWaveTournament"));
        // TournamentHandler's instance is read through the generic TSingleton<T>.Instance
        // property, built by reflection.
        dynamic handler = game.Type("TSingleton`1").MakeGenericType(game.Type("TournamentHandler")).GetProperty("Instance").GetValue(null);
        Assert.True((bool)handler.checkUpdate);
        Assert.Contains("text txtState: On Rewarding", game.Do("click btnOk", "wait 1", "show"));
        Assert.Equal(0, game.Errors);
    }
}
