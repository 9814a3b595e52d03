/*
 * Drives the game headlessly through GameRun, which starts from the given pref pairs, takes text
 * commands and returns the rendered state. Each test opens the Home scene, acts on it, and then
 * checks the shown text, the stored prefs and the static fields read back from the running game.
 * The tests cover the Home scene, the daily gift, the back key, settings and the analytics sent at
 * startup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;

public class HomeTests
{
    [Fact]
    public void HomeShowsTheLevelAndMusicAndItsButtonsOpenTheirScenes()
    {
        // A Level of 7 must reach the txtLevelMax label unchanged, as "Lv 7".
        using var game = new GameRun(("Level", 7));
        var home = game.Do("show");
        Assert.Contains("scene Home", home);
        Assert.Contains("text txtLevelMax: Lv 7", home);
        // Matches takes a regex, so either MusicMenu1 or MusicMenu2 passes.
        Assert.Matches("music MusicMenu[12]", home);
        Assert.Contains("button btnSingleplayer", home);
        Assert.Contains("scene ChoseLevel", game.Do("click btnSingleplayer", "show"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void ADailyVisitShowsTheNextDaysGiftAndRecordsTheStreak()
    {
        // Setting the last visit to yesterday makes this run count as the next day of a streak.
        var yesterday = DateTime.Now.AddDays(-1);
        using var game = new GameRun(("Level", 3), ("DayNew", yesterday.DayOfYear), ("YearNew", yesterday.Year),
            ("DayReturn", 2), ("AllDayReturn", 4), ("ActiveDay", 7));
        // Opening Home advances each counter by one: DayReturn goes from 2 to 3 and the gift shows
        // "Day 3", AllDayReturn goes from 4 to 5, ActiveDay goes from 7 to 8, and DayNew becomes
        // today.
        var home = game.Do("show");
        Assert.Contains("popup UIDailyGiftNew", home);
        Assert.Contains("text txtDay: Day 3", home);
        Assert.Equal(3, game.Int("DayReturn"));
        Assert.Equal(5, game.Int("AllDayReturn"));
        Assert.Equal(8, game.Int("ActiveDay"));
        Assert.Equal(DateTime.Now.DayOfYear, game.Int("DayNew"));
    }

    [Fact]
    public void TheBackKeyClosesTheOpenPopupElseAsksToQuit()
    {
        using var game = new GameRun();
        Assert.Contains("popup UISetting", game.Do("click btnSetting", "show"));
        // The first Escape only closes the open UISetting popup; with no popup left, the second
        // Escape asks to quit instead.
        Assert.DoesNotContain("popup", game.Do("key Escape", "show"));
        var asked = game.Do("key Escape", "show");
        Assert.Contains("popup DialogConfirm", asked);
        Assert.Contains("Do you want to quit", asked);
        game.Do("click btnOk");
        // Confirming sets the engine's QuitRequested flag, which the test reads back through
        // reflection.
        Assert.True((bool)game.Get("UnityEngine.Engine", "QuitRequested"));
    }

    [Fact]
    public void VipGoesBackToHome()
    {
        using var game = new GameRun();
        Assert.Contains("scene Vip", game.Do("click btnVip", "show"));
        Assert.Contains("scene Home", game.Do("key Escape", "show"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void InviteHandsFacebookTheAppLinkAndPlayOpensTheLevels()
    {
        using var game = new GameRun();
        var console = new StringWriter();
        var error = Console.Error;
        // The invite is only visible as a line written to Console.Error, so the stream is swapped
        // for a StringWriter. The finally block restores it even if the assertion throws, so later
        // tests write to the real stream.
        Console.SetError(console);
        try { Assert.Contains("scene Home", game.Do("click btnInvite", "show")); }
        finally { Console.SetError(error); }
        Assert.Contains("Facebook: invite https://fb.me/", console.ToString());
        Assert.Contains("scene ChoseLevel", game.Do("click btnPlay", "show"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void SettingsTogglesSwitchTheTouchControlAndCheckingTouchFollows()
    {
        using var game = new GameRun();
        dynamic touch = game.Static("UnityEngine.Object", "FindObjectOfType", game.Type("CheckingTouch"));
        // Touch control starts off, so the box button is disabled before any toggle is clicked.
        Assert.False(touch.boxButton.enabled);
        game.Do("click btnSetting", "click toggleDrag", "click togglePositionDrag");
        // Turning on toggleDrag and togglePositionDrag enables the button at full alpha and stores
        // IsTouch=1 and IsBottom=1.
        Assert.True(touch.boxButton.enabled);
        Assert.Equal(1f, touch.clButton.color.a);
        Assert.Equal(1, game.Int("IsTouch"));
        Assert.Equal(1, game.Int("IsBottom"));
        game.Do("click toggleDrag");
        // Turning drag back off dims the button to alpha 0.3 rather than hiding it.
        Assert.Equal(0.3f, touch.clButton.color.a);
        // A fresh run with IsTouch=1 must open Settings with toggleDrag already on, so the toggle
        // reads the stored pref.
        using var saved = new GameRun(("IsTouch", 1));
        Assert.Contains("toggle toggleDrag (on)", saved.Do("click btnSetting", "show"));
    }

    [Fact]
    public void ARunSendsThePlayersPropertiesThenWhatItPlays()
    {
        using var game = new GameRun(("Level", 5), ("Gold", 12000), ("TotalCrystal", 25));
        var logged = (List<string>)game.Get("Firebase.Analytics.FirebaseAnalytics", "Logged");
        // The properties follow Firebase's dependency check, whose answer comes back on another thread.
        for (int i = 0; i < 500 && logged.Count < 7; i++)
        {
            Thread.Sleep(10);
            game.Do("wait 0.02");
        }
        // The run plays level 1, is hit by an enemy bullet and skips, which produces a campaign
        // loss that logs the four events after the properties.
        game.Do("click btnSingleplayer", "click Level1", "wait 1.5", "hit Player BullEnemy", "wait 0.5", "click btnSkip", "wait 2");
        // The logged values are not the raw prefs (Gold 12000 becomes 10, TotalCrystal 25 becomes
        // 20), so this list fixes the game's conversion as well as the order.
        Assert.Equal(new[]
        {
            "user property Level=5", "user property Crystal=20", "user property Gold=10", "user property CP=32", "user property Piece=0",
            "user property Vip=0", "user property DayLastPlay=" + (int)(DateTime.Now - new DateTime(2018, 6, 1)).TotalDays,
            "event PlayMode Mode=Camgpaign", "event Earn_Gold Chanel=Campaign, Value=0", "event Campaign_NORMAL_Lose Level=1",
            "event SpaceshipLoseCampaign Level=1, TypeShip=1",
        }, logged);
    }
}
