using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

public class EconomyTests
{
    static string Text(string shown, string name)
    {
        var m = Regex.Match(shown, "^text (?:\\S*/)?" + name + ": (.*)$", RegexOptions.Multiline);
        return m.Success ? m.Groups[1].Value.TrimEnd('\r') : null;
    }

    /// <summary>The wheel slot (its art, named after its prize) that stands at the pointer (0 degrees).</summary>
    static string AtPointer(dynamic wheel)
    {
        for (int i = 0; i < wheel.childCount; i++)
        {
            float z = wheel.GetChild(i).eulerAngles.z;
            if (Math.Min(z, 360 - z) < 1) return wheel.GetChild(i).name;
        }
        return null;
    }

    static dynamic Find(GameRun game, string name)
    {
        foreach (dynamic g in (System.Collections.IEnumerable)game.Static("UnityEngine.Engine", "Objects"))
            if (g.name == name) return g.transform;
        return null;
    }

    // ---------- the lucky spin ----------

    [Fact]
    public void GoldSpinTakesItsCostAndSpins()
    {
        using var game = new GameRun(("Gold", 3000));
        game.Do("click btnSpin", "click btnGoldSpin", "wait 5.5");
        Assert.Equal(500, game.Int("Gold") - GoldWon(game));
        Assert.Equal(0, game.Int("NumSpin"));
        Assert.Equal(1, game.Int("AchitimesRollLuckySpin"));
        Assert.Equal(0, game.Errors);
    }

    static int GoldWon(GameRun game)
    {
        var m = Regex.Match(game.Do("show"), "txtReward: Gold x(\\d+)");
        return m.Success ? int.Parse(m.Groups[1].Value) : 0;
    }

    [Fact]
    public void GoldSpinCostsLessAboveVip4AndOpensTheGoldShopWhenShort()
    {
        using var vip = new GameRun(("Gold", 2000), ("Vip", 5), ("vipUpdate1", 1));
        Assert.Equal("2000", Text(vip.Do("click btnSpin", "show"), "txtGoldSpin"));
        vip.Do("click btnGoldSpin", "wait 5.5");
        Assert.Equal(0, vip.Int("Gold") - GoldWon(vip));

        using var game = new GameRun(("Gold", 2499));
        var shown = game.Do("click btnSpin", "click btnGoldSpin", "show");
        Assert.Equal(2499, game.Int("Gold"));
        Assert.Contains("Not enough gold", shown);
        shown = game.Do("click btnOk", "show");
        Assert.Contains("popup DialogInapp", shown);
        Assert.Equal("Gold", Text(shown, "txtTab"));
    }

    static readonly Dictionary<string, string> itemKeys = new Dictionary<string, string>
    {
        ["Bomb"] = "NumBoom", ["Life"] = "NumLife", ["Power Up"] = "NumPower", ["Super Power"] = "NumSuper", ["Shield"] = "NumShield"
    };

    /// <summary>The saved count that a prize named as the wheel shows it raises, and by how much.</summary>
    static (string key, int amount) Grant(string prize)
    {
        var m = Regex.Match(prize, "^(.*) x(\\d+)$");
        string name = m.Groups[1].Value;
        int amount = int.Parse(m.Groups[2].Value);
        if (name == "Gold") return ("Gold", amount);
        if (name.StartsWith("Spaceship ")) return ("NumSpaceship" + name.Substring(10), amount);
        return (itemKeys[name], amount);
    }

    [Fact]
    public void EachSpinGivesThePrizeOfTheSlotItStopsOn()
    {
        using var game = new GameRun(("NumSpin", 20));
        game.Do("click btnSpin");
        var wheel = game.Get("SpinController", "Instance").bgSpin;
        bool itemSeen = false;
        int spins = 0;
        while (spins < 2 || !itemSeen && spins < 20)
        {
            var shown = game.Do("show");
            string slot = null;
            var before = new Dictionary<string, int>();
            foreach (var key in new[] { "Gold", "NumBoom", "NumLife", "NumPower", "NumSuper", "NumShield" }) before[key] = game.Int(key);
            for (int ship = 4; ship <= 8; ship++) before["NumSpaceship" + ship] = game.Int("NumSpaceship" + ship);
            shown = game.Do("click panelSpin/btnSpin", "wait 5.5", "show");
            spins++;
            slot = AtPointer(wheel);
            Assert.Equal(slot, Text(shown, "txtReward"));
            var (grantKey, amount) = Grant(slot);
            itemSeen |= itemKeys.ContainsValue(grantKey);
            foreach (var kv in before) Assert.Equal(kv.Value + (kv.Key == grantKey ? amount : 0), game.Int(kv.Key));
            game.Do("click btnReward");
        }
        Assert.Equal(20 - spins, game.Int("NumSpin"));
        Assert.Equal(spins, game.Int("DailyQuest23"));
        Assert.Equal(spins, game.Int("AchitimesRollLuckySpin"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void FreeSpinRestartsItsTimerWhichCountsDownOnThePopup()
    {
        using var game = new GameRun();
        var shown = game.Do("click btnSpin", "click btnFreeSpin", "wait 5.5", "show");
        int left = game.Int("SecFreeSpinNew");
        Assert.InRange(left, 3593, 3596);
        Assert.Equal($"{left / 60}:{left % 60:00}", Text(shown, "coutDownFree"));
        Assert.Equal(1, game.Int("AchitimesRollLuckySpin"));
        game.Do("click btnReward", "click btnFreeSpin", "wait 5.5");
        Assert.Equal(1, game.Int("AchitimesRollLuckySpin"));
        Assert.Equal(0, game.Int("NumSpin"));
    }

    [Fact]
    public void FreeSpinTimerIsHalfAboveVip1AndFreesTheButtonAtZero()
    {
        using var vip = new GameRun(("Vip", 2), ("vipUpdate1", 1));
        vip.Do("click btnSpin", "click btnFreeSpin", "wait 1");
        Assert.InRange(vip.Int("SecFreeSpinNew"), 1799, 1800);

        using var game = new GameRun(("SecFreeSpinNew", 2), ("IsCountSpin", 1), ("CheckFreeNew", 0));
        Assert.Equal("00:02", Text(game.Do("click btnSpin", "show"), "coutDownFree"));
        var shown = game.Do("wait 2.5", "show");
        Assert.Null(Text(shown, "coutDownFree"));
        Assert.Equal(1, game.Int("CheckFreeNew"));
        game.Do("click btnFreeSpin", "wait 5.5");
        Assert.Equal(1, game.Int("AchitimesRollLuckySpin"));
    }

    [Fact]
    public void VideoSpinFindsNoAdAndGivesNoSpin()
    {
        using var game = new GameRun();
        game.Do("click btnSpin", "click btnVideoAds", "wait 1");
        Assert.Equal(0, game.Int("NumSpin"));
        Assert.Equal(0, game.Int("ClaimVideoNew"));
        Assert.Equal(0, game.Int("AchitimesRollLuckySpin"));
    }

    // ---------- the ship-8 wheel ----------

    [Fact]
    public void Ship8WheelSellsSpinsForGoldAndSpinsThem()
    {
        using var game = new GameRun(("Gold", 6000), ("TotalCrystal", 40));
        var shown = game.Do("click btnSpin", "click btnTabChest", "show");
        Assert.Equal("Chance: 0%", Text(shown, "chanceGift"));
        shown = game.Do("click addSpin", "click addSpin", "click addSpin", "show");
        Assert.Equal(0, game.Int("Gold"));
        Assert.Equal("x2", Text(shown, "coutSpin"));
        Assert.Contains("Not enough gold", shown);
        game.Do("click btnCancel");
        var wheel = Find(game, "circleSpin");
        for (int i = 0; i < 2; i++)
        {
            shown = game.Do("click SpinNewSpaceShip", "wait 5.5", "show");
            Assert.Equal("Good luck next time!", Text(shown, "txtMessage"));
            float z = wheel.localEulerAngles.z;
            Assert.True(z < 0.5f || z > 359.5f || z >= 90, "a miss stops outside the winning quarter, not at " + z);
            game.Do("click giftSpinObj");
        }
        Assert.Equal(0, game.Int("CoutSpinS8"));
        Assert.Equal(0, game.Int("SpaceShip8"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void Ship8WheelWinsByItsChanceAndStopsWhenOwned()
    {
        using var game = new GameRun(("CoutSpinS8", 30), ("TotalCrystal", 500));
        var shown = game.Do("click btnSpin", "click btnTabChest", "show");
        Assert.Equal("Chance: 25%", Text(shown, "chanceGift"));
        var wheel = Find(game, "circleSpin");
        int spins = 0;
        while (game.Int("SpaceShip8") == 0 && spins < 30)
        {
            game.Do("click SpinNewSpaceShip", "wait 5.5", "click giftSpinObj");
            spins++;
            float z = wheel.localEulerAngles.z;
            Assert.Equal(game.Int("SpaceShip8") == 1, z < 90 || z > 359.5f);
        }
        Assert.Equal(1, game.Int("SpaceShip8"));
        shown = game.Do("click SpinNewSpaceShip", "show");
        Assert.Contains("You own Pirate King already!", shown);
        Assert.Equal(30 - spins, game.Int("CoutSpinS8"));
    }
}
