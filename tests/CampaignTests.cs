/*
 * xUnit tests that drive a GameRun through the campaign. Each test starts a run seeded with
 * key/value pairs, which Int later reads back. It feeds scripted commands (click, hit target by
 * source, wait seconds, show) to Do and checks the returned screen text, the stored values, and
 * fields reached by reflection through Get and Static. Play takes a run from the main menu into a
 * level and through the kills of Waves1To9, then runs the commands the caller adds. Analytics
 * reads the event log, and FromNow builds a stored quest time relative to now.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class CampaignTests
{
    /// <summary>
    /// The hits that clear waves 1..9 of a campaign level, each enemy dying in one bullet (a Ufo in
    /// two); the kamikazes of waves 3 and 8 (one pooled enemy, used twice) dive and blow up alone.
    /// </summary>
    static readonly string[] Waves1To9 =
    {
        "wait 1.5", "hit Chicken(Clone) bull", "hit Ufo(Clone) bull", "hit Ufo(Clone) bull",
        "wait 1.2", "hit Hairy(Clone) bull", "hit Stone(Clone) bull",
        "wait 8.2",
        "wait 1.2", "hit Chicken(Clone) bull",
        "wait 1.2", "hit Ufo(Clone) bull", "hit Ufo(Clone) bull",
        "wait 1.2", "hit Hairy(Clone) bull",
        "wait 1.2", "hit Chicken(Clone) bull", "hit Stone(Clone) bull",
        "wait 8.2",
        "wait 1.2", "hit Chicken(Clone) bull", "wait 1.5",
    };

    /// <summary>
    /// 447: Everything goes through one Do call in order. The returned text is whatever Do gives
    /// for the whole sequence, so callers end with "show" when they need the screen.
    /// </summary>
    static string Play(GameRun game, string level, params string[] then)
    {
        return game.Do(new[] { "click btnSingleplayer", "click " + level }.Concat(Waves1To9).Concat(then).ToArray());
    }

    static List<string> Analytics(GameRun game)
    {
        // 454: The cast assumes Logged is a List<string>. Entries read as "event Name Key=Value,
        // ...", as the win and loss tests match them.
        return (List<string>)game.Get("Firebase.Analytics.FirebaseAnalytics", "Logged");
    }

    /// <summary>A time as ItemManager stores it.</summary>
    static string FromNow(double hours)
    {
        // 460: FromNow(72) puts the weekly quest end three days ahead. FromNow(1) puts the waiting
        // timer one hour ahead, which the map shows as 00:59: once a moment has passed.
        return DateTime.Now.AddHours(hours).ToBinary().ToString();
    }

    [Fact]
    public void LevelMapShowsReachedLevelsStarsEndlessBestQuestCountdownAndWhyTournamentIsLocked()
    {
        using var game = new GameRun(("Level", 8), ("PassCampaign1", 3), ("PassCampaign2", 1), ("HighWave", 17),
            ("CurrentWeek", 1), ("CurrentWeekyQuest", 2), ("ItemWeekyQuest", 2), ("TimeWeekyQuest", FromNow(72)), ("TimeWaittingQuest", FromNow(1)));
        string map = game.Do("click btnSingleplayer", "show");
        // 469: With Level 8, Level8 is a plain button and Level9 is shown off.
        Assert.Contains("button Level8\n", map);
        Assert.Contains("button Level9 (off)", map);
        // 471: PassCampaign1 = 3 gives level 1 a third star, and PassCampaign2 = 1 gives level 2
        // one star. Level 3 has no pass value and shows no star at all.
        Assert.Contains("text star3: *", map);
        Assert.Contains("text Level2/star1: *", map);
        Assert.DoesNotContain("Level3/star1", map);
        Assert.Contains("button Special1\n", map);
        Assert.Contains("text Special2/lock: locked", map);
        // 476: ItemWeekyQuest 2 shows as 2 of the 5 items the quest needs.
        Assert.Contains("text txtQuest: 2/5", map);
        Assert.Contains("text txtTimeQuest: 00:59:", map);
        string endless = game.Do("click btnEndless", "show");
        Assert.Contains("text txtDataWave: 17", endless);
        Assert.DoesNotContain("button Level8", endless);
        // 481: The tournament asks for 10 cleared levels, and Level 8 is short of that.
        Assert.Contains("text txtMessage: Pass 10 campaign levels first!", game.Do("click btnCampaign", "click btnTournament", "show"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void WinPaysFirstClearGoldRecordsThePassAndOpensTheNextLevel()
    {
        using var game = new GameRun(("Gold", 100));
        // 489: After Waves1To9, two Ufo hits and a chicken finish level 1. The 6 s wait reaches
        // the end screen.
        string end = Play(game, "Level1", "hit Ufo(Clone) bull", "hit Ufo(Clone) bull", "hit Chicken(Clone) bull", "wait 6", "show");
        // 490: The first clear pays 1000, shown on screen. The stored gold is the starting 100
        // plus that: 1100.
        Assert.Contains("text ui/txtGold: 1000", end);
        Assert.Equal(1100, game.Int("Gold"));
        Assert.Equal(1, game.Int("PassCampaign1"));
        // 493: Passing level 1 records PassCampaign1 = 1 and moves Level from 1 to 2. Next then
        // loads scene 2.
        Assert.Equal(2, game.Int("Level"));
        Assert.Contains("event Campaign_NORMAL_Win Level=1, LastSpaceShip=0", Analytics(game));
        Assert.Contains("scene Loading", game.Do("click btnNext", "wait 1", "show"));
        Assert.Equal(2, (int)game.Get("GameManager", "levelScene"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void BossLevelFirstClearPaysTheBossGoldUnderTheSubscriptionAndX2()
    {
        using var game = new GameRun(("Level", 4), ("PowerUpShip1", 9), ("x2Gold", 1), ("Golden_Subscription", 1));
        // 504: At ship power 9, four bullets finish the Boss.
        string end = Play(game, "Level4", "hit Boss bull", "hit Boss bull", "hit Boss bull", "hit Boss bull", "wait 6", "show");
        // 505: 20 is the boss gold shown in txtGoldBoss, and the 1.2 factor and the doubling go
        // with the subscription and x2 named in the test. (1300 + 20) × 1.2 = 1584, and × 2 =
        // 3168.
        Assert.Equal((int)((1300 + 20) * 1.2f) * 2, game.Int("Gold"));
        Assert.Contains("text txtGoldBoss: 20", end);
        Assert.Equal(4, game.Int("LevelBossSee"));
    }

    [Fact]
    public void LossAfterTheReviveOfferPaysTheClearedWavesUnderTheSubscriptionAsShown()
    {
        using var game = new GameRun(("Golden_Subscription", 1));
        // 514: Wave 1 is cleared (one chicken, one Ufo taking two bullets). Then an enemy bullet
        // hits the player in wave 2, which brings the revive offer.
        string offer = game.Do("click btnSingleplayer", "click Level1", "wait 1.5", "hit Chicken(Clone) bull", "hit Ufo(Clone) bull",
            "hit Ufo(Clone) bull", "wait 1.2", "hit Player BullEnemy", "wait 0.3", "show");
        Assert.Contains("button btnRevive", offer);
        string end = game.Do("click btnSkip", "wait 1", "show");
        // 518: The run starts with no gold, so the stored 13 equals the 13 shown. The shown amount
        // already includes any subscription share.
        Assert.Contains("text ui/txtGold: 13", end);
        Assert.Equal(13, game.Int("Gold"));
        Assert.Contains("event Campaign_NORMAL_Lose Level=1", Analytics(game));
        Assert.Contains("scene Home", game.Do("click btnHomeLose", "show"));
    }

    [Fact]
    public void BulletKillDropsABonusThatThePickupApplies()
    {
        using var game = new GameRun();
        string kill = game.Do("click btnSingleplayer", "click Level1", "wait 1.5", "hit Ufo(Clone) bull", "show");
        // 529: A Ufo takes two bullets, so after one it still stands.
        Assert.Contains("text Ufo(Clone)/label", kill);
        string dead = game.Do("hit Ufo(Clone) bull", "show");
        Assert.DoesNotContain("Ufo(Clone)", dead);
        Assert.Contains("text Bonus(Clone)/label: Bonus", dead);
        string picked = game.Do("hit Bonus(Clone) Player", "show");
        Assert.DoesNotContain("Bonus(Clone)", picked);
        // 535: S? lets the text read either Max or SMax.
        Assert.Matches("text txtPowerLevel: S?Max", picked);
    }

    [Fact]
    public void HardReplayRaisesEnemyHp()
    {
        // 541: Level 2 with PassCampaign1 = 1 makes Level1 a replay. There a chicken, which dies
        // to one bullet in a first clear, survives the first bullet and falls to the second.
        using var game = new GameRun(("Level", 2), ("PassCampaign1", 1));
        string shot = game.Do("click btnSingleplayer", "click Level1", "wait 1.5", "hit Chicken(Clone) bull", "show");
        Assert.Contains("Chicken(Clone)", shot);
        Assert.DoesNotContain("Chicken(Clone)", game.Do("hit Chicken(Clone) bull", "show"));
    }

    [Fact]
    public void DroneDropIsAnOwnedDroneThatFightsForItsLifetimeAndPaysOneBossKill()
    {
        using var game = new GameRun(("Level", 4), ("MiniShip5", 1), ("PowerMiniShip5", 6));
        // 551: After the waves, 50 s brings the Boss. The BonusMini picked up next comes after
        // this hit.
        Play(game, "Level4", "wait 50", "hit Boss bull");
        string drone = game.Do("hit BonusMini(Clone) Player", "show");
        Assert.Contains("text Drone5/label: drone 5", drone);
        // 554: Ten more bullets plus the drone's fire kill the Boss. The kill counts once in
        // AchitimesKillboss, and 20 s later the drone is gone.
        for (int i = 0; i < 10; i++) game.Do("hit Boss bull");
        string after = game.Do("wait 2", "show");
        Assert.DoesNotContain("label: Boss", after);
        Assert.Equal(1, game.Int("AchitimesKillboss"));
        Assert.DoesNotContain("drone 5", game.Do("wait 20", "show"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void LaserDroneBurstsOneBeamAtATimeEachTickingEveryFifthOfASecond()
    {
        using var game = new GameRun(("Level", 4), ("MiniShip4", 1));
        Play(game, "Level4", "wait 50", "hit Boss bull");
        Assert.Contains("text Drone4/label: drone 4", game.Do("hit BonusMini(Clone) Player", "show"));
        // 568: The Boss's Enemy component is read after the laser drone joins, so hp is its value
        // before 5.5 s of beams. Through dynamic, boss.hp is read live each time.
        dynamic boss = ((dynamic)game.Static("UnityEngine.GameObject", "Find", "Boss")).GetComponent(game.Type("Enemy"));
        float hp = boss.hp;
        game.Do("wait 5.5");
        Assert.Equal(hp - 13, (float)boss.hp);
    }

    [Fact]
    public void ShipNineBulletTakesAShareOfTheBossHpRaisedByTheDamageCard()
    {
        using var game = new GameRun(("Level", 48), ("PowerUpShip1", 4), ("SpaceShipNew9", 1), ("CardDamage", 2));
        game.Do("click btnSingleplayer", "click Level48");
        // 579: The last three steps of Waves1To9 (wait 1.2, the chicken, wait 1.5) are dropped.
        // Level 48 gets a longer wait, the same kill, and a Bonus pickup before the Boss.
        game.Do(Waves1To9.Take(Waves1To9.Length - 3).Concat(new[] { "wait 9", "hit Chicken(Clone) bull", "hit Bonus(Clone) Player", "wait 2" }).ToArray());
        // 580: Ship type 8 goes with the owned SpaceShipNew9.
        Assert.Equal(8, (int)game.Get("Player", "Instance").GetTypeShip());
        game.Do("hit Boss bull");
        dynamic boss = ((dynamic)game.Static("UnityEngine.GameObject", "Find", "Boss")).GetComponent(game.Type("Enemy"));
        // 583: One bullet takes 5 % of the Boss's 260 hp, raised 15 % with CardDamage 2. That is
        // 260 − 13 × 1.15 = 245.05, compared to two decimal places.
        Assert.Equal(260f - 260f * 0.05f * 1.15f, (float)boss.hp, 2);
    }

    [Fact]
    public void QuestItemDropsFromAKillAndJumpsUpEachTimeItLeavesThePool()
    {
        using var game = new GameRun(("Level", 4), ("CurrentWeek", 1), ("TimeWeekyQuest", FromNow(72)));
        // 590: The static field is set before play, and the drop of the quest item from the kill
        // rests on this setting.
        game.SetStatic("ItemManager", "dropRateQuest", 300);
        game.Do("click btnSingleplayer", "click Level4", "wait 1.5", "hit Chicken(Clone) bull", "wait 3", "hit Ufo(Clone) bull", "hit Ufo(Clone) bull", "wait 0.1");
        dynamic item = game.Static("UnityEngine.Object", "FindObjectOfType", game.Type("ItemQuestController"));
        // 593: Right after leaving the pool the item moves upward, so its vertical velocity is
        // positive.
        Assert.True(item.GetComponent(game.Type("UnityEngine.Rigidbody2D")).velocity.y > 0f);
        Assert.Contains("text txtQuestProgress: 1/3", game.Do("hit BonusQuest(Clone) Player", "wait 1", "show"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void WeeklyQuestClaimPaysTicketsAndGoldAndMovesOn()
    {
        using var game = new GameRun(("Level", 8), ("Gold", 100), ("CurrentWeek", 1), ("ItemWeekyQuest", 3), ("TimeWeekyQuest", FromNow(72)));
        Assert.Contains("text txtRewardCoin: 500", game.Do("click btnSingleplayer", "show"));
        // 603: ItemWeekyQuest 3 makes the claim possible. Claiming pays 500 gold (100 to 600) and
        // one mini-ship ticket, moves CurrentWeekyQuest from 1 to 2 and resets progress to 0/5.
        string claimed = game.Do("click btnClaimQuest", "show");
        Assert.Contains("text txtQuest: 0/5", claimed);
        Assert.Equal(600, game.Int("Gold"));
        Assert.Equal(1, (int)game.Get("ItemManager", "Instance").GetTicketMiniship());
        Assert.Equal(2, game.Int("CurrentWeekyQuest"));
    }

    [Fact]
    public void SpecialMissionFirstWinGrantsItsPrizeOnceEvenWhenAStoneFallsAwayAndNextKeepsTheLock()
    {
        using var game = new GameRun(("Level", 7));
        // 614: The stones of the second wave are never hit; the 15 s wait lets them fall away and
        // the mission still ends in a win.
        string end = game.Do("click btnSingleplayer", "click Special1", "wait 1.5", "hit Chicken(Clone) bull", "hit Chicken(Clone) bull",
            "hit Ufo(Clone) bull", "hit Ufo(Clone) bull", "hit Ufo(Clone) bull", "wait 1.2", "hit Hairy(Clone) bull", "hit Hairy(Clone) bull",
            "wait 15", "show");
        Assert.Contains("text txtAward: 2000", end);
        Assert.Equal(2000, game.Int("Gold"));
        Assert.Equal(1, game.Int("PassLevelSpecial1"));
        // 620: The replay repeats the same kills but adds only 150 gold, so the 2000 prize is paid
        // once.
        game.Do("click btnReplay", "wait 1.5", "hit Chicken(Clone) bull", "hit Chicken(Clone) bull", "hit Ufo(Clone) bull",
            "hit Ufo(Clone) bull", "hit Ufo(Clone) bull", "wait 1.2", "hit Hairy(Clone) bull", "hit Hairy(Clone) bull", "wait 15");
        Assert.Equal(2150, game.Int("Gold"));
        // 623: Next goes back to ChoseLevel rather than into another mission, and the gold stays
        // at 2150.
        Assert.Contains("scene ChoseLevel", game.Do("click btnNext", "wait 1", "show"));
        Assert.Equal(2150, game.Int("Gold"));
    }
}
