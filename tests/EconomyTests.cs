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

    [Fact]
    public void TheLightBehindTheWheelTurnsAtItsSpeed()
    {
        using var game = new GameRun();
        game.Do("click btnSpin");
        dynamic light = ((dynamic)game.Static("UnityEngine.GameObject", "Find", "lightSpin")).transform;
        float before = light.localEulerAngles.z;
        game.Do("wait 2");
        Assert.Equal(before + 30f * 2, light.localEulerAngles.z, 2);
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
            var before = new Dictionary<string, int>();
            foreach (var key in new[] { "Gold", "NumBoom", "NumLife", "NumPower", "NumSuper", "NumShield" }) before[key] = game.Int(key);
            for (int ship = 4; ship <= 8; ship++) before["NumSpaceship" + ship] = game.Int("NumSpaceship" + ship);
            var shown = game.Do("click panelSpin/btnSpin", "wait 5.5", "show");
            spins++;
            string slot = AtPointer(wheel);
            Assert.Equal(slot, Text(shown, "txtReward"));
            var (grantKey, amount) = Grant(slot);
            itemSeen |= itemKeys.ContainsValue(grantKey);
            foreach (var kv in before) Assert.Equal(kv.Value + (kv.Key == grantKey ? amount : 0), game.Int(kv.Key));
            game.Do("click btnReward");
        }
        Assert.Equal(20 - spins, game.Int("NumSpin"));
        Assert.Equal(Math.Min(spins, 3), game.Int("DailyQuest23"));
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

    // ---------- cards ----------

    [Fact]
    public void CardBoughtWithGoldIsOwned()
    {
        using var game = new GameRun(("Gold", 25000), ("Level", 9));
        var shown = game.Do("click btnCard", "wait 0.1", "click CardSheildTime", "show");
        Assert.Equal("10000", Text(shown, "buyGold/cost"));
        Assert.Equal("Locked", Text(shown, "CardSheildTime/locked"));
        shown = game.Do("click buyGold", "show");
        Assert.Equal(15000, game.Int("Gold"));
        Assert.Equal(1, game.Int("CardSheildTime"));
        Assert.Equal("Owned", Text(shown, "CardSheildTimeInfo/owned"));
        Assert.Null(Text(shown, "buyCrystal/cost"));
    }

    [Fact]
    public void CardsAskForStarsAndMoneyAndOnlyBuyButtonsBuy()
    {
        using var low = new GameRun(("Level", 7));
        Assert.DoesNotContain("button CardSheildTime", low.Do("click btnCard", "wait 0.1", "show"));

        using var game = new GameRun(("Level", 8), ("Gold", 50000));
        var shown = game.Do("click btnCard", "wait 0.1", "show");
        Assert.Equal("Owned", Text(shown, "owned"));
        Assert.Equal(1, game.Int("ActiveCard"));
        Assert.Contains("no button named CardDamage/mark", game.Do("click CardDamage/mark"));
        shown = game.Do("click CardDamage", "click buyGold", "show");
        Assert.Equal(0, game.Int("CardDamage"));
        Assert.Equal("Requires 20 stars", Text(shown, "require"));
        Assert.Contains("You need 20 stars", shown);
        shown = game.Do("click btnOk", "click CardSheildTime", "click buyCrystal", "click btnOk", "show");
        Assert.Equal("Crystal", Text(shown, "txtTab"));
        Assert.Equal("Gold 50000  Crystal 0", Text(shown, "txtBalance"));
        Assert.Contains("Coming soon!", game.Do("click DialogInapp/btnClose", "click CardMore", "show"));
        Assert.Equal(50000, game.Int("Gold"));
        Assert.Equal(0, game.Errors);
    }

    // ---------- in-app purchases ----------

    [Fact]
    public void UnpaidPurchasesFailAndGrantNothing()
    {
        using var game = new GameRun(("Level", 9), ("CurrentStartPack", 6), ("StartPack6", 1));
        var shown = game.Do("click btnFirsttime", "click pack2", "show", "click btnOk", "click StartPackController/btnClose",
            "click btnSpin", "click btnGoldSpin", "click btnOk", "click gold2000", "show");
        Assert.Equal(2, Regex.Matches(shown, "txtMessage: Payment failed.").Count);
        shown = game.Do("click btnOk", "click DialogInapp/btnClose", "click btnClose", "click btnCard", "wait 0.1",
            "click CardPower", "click buyInapp", "show");
        Assert.Contains("txtMessage: Payment failed.", shown);
        foreach (var key in new[] { "StartPack2", "Gold", "CardPower", "PointVip", "Vip", "TotalCrystal" }) Assert.Equal(0, game.Int(key));
        Assert.Equal(0, game.Errors);
    }

    static GameRun Paying(params (string, object)[] prefs)
    {
        var game = new GameRun(prefs);
        game.SetStatic("UnityEngine.Purchasing.UnityPurchasing", "Pays", true);
        return game;
    }

    [Fact]
    public void PaidPurchaseGrantsItsProductAndVip()
    {
        using var game = Paying();
        var shown = game.Do("click btnSpin", "click btnGoldSpin", "click btnOk", "click gold2000", "show");
        Assert.Equal(2000, game.Int("Gold"));
        Assert.Equal("Gold x2000", Text(shown, "txtReward"));
        Assert.Equal("You got 1 VIP points!", Text(shown, "txtMessage"));
        Assert.Equal(1, game.Int("PointVip"));
        Assert.Equal(1, game.Int("Vip"));
        Assert.Equal(1, game.Int("TimesPurchase"));
    }

    [Fact]
    public void PaidStartPacksCardsAndSalesGrantWhatTheyShow()
    {
        using var game = Paying(("CurrentStartPack", 6), ("StartPack6", 1), ("Level", 9));
        var shown = game.Do("click btnFirsttime", "click pack2", "show");
        Assert.Equal("Gold x3000 / Crystal x3 / Bomb x1 / Shield x1", Text(shown, "txtReward"));
        Assert.Equal((1, 3000, 3, 1, 1), (game.Int("StartPack2"), game.Int("Gold"), game.Int("TotalCrystal"), game.Int("NumBoom"), game.Int("NumShield")));
        Assert.Equal("Owned", Text(shown, "owned"));
        shown = game.Do("click btnOk", "click StartPackController/btnClose", "click btnCard", "wait 0.1", "click CardPower", "click buyInapp", "show");
        Assert.Equal(1, game.Int("CardPower"));
        Assert.Contains("txtMessage: Done!", shown);

        using var sale = Paying(("Pass3Days", 1), ("ItemSale", 16));
        shown = sale.Do("click btnFirsttime", "click DialogSaleItem/btnBuy", "show");
        Assert.Equal("Spaceship 9 unlocked", Text(shown, "txtReward"));
        Assert.Equal(1, sale.Int("SpaceShipNew9"));
        Assert.Equal(0, game.Errors + sale.Errors);
    }

    [Fact]
    public void RestoreFindsNothingHereAndTheNextPurchaseKeepsItsVip()
    {
        using var game = Paying();
        var shown = game.Do("click btnSpin", "click btnGoldSpin", "click btnOk", "click btnRestore", "show");
        Assert.Equal("Restoring purchases failed.", Text(shown, "txtMessage"));
        game.Do("click btnOk", "click gold2000");
        Assert.Equal(1, game.Int("PointVip"));
    }

    // ---------- subscriptions ----------

    static string Stamp(double days) { return DateTime.Now.AddDays(days).ToBinary().ToString(); }

    [Fact]
    public void SubscriptionGivesItsAwardAndTheFirstDailyOne()
    {
        using var game = Paying();
        var shown = game.Do("click btnSubscription", "click buyGolden", "show");
        Assert.Equal("Gold x7000 / Power Up x1 / Super Power x1", Text(shown, "txtReward"));
        Assert.Equal((7000, 1, 1), (game.Int("Gold"), game.Int("NumPower"), game.Int("NumSuper")));
        Assert.Equal((1, 1), (game.Int("Golden_Subscription"), game.Int("TotalDayInGoldSubscription")));
        Assert.DoesNotContain("popup UiSubscription", shown);
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void SubscriptionGivesADailyAwardOnLaterDaysUntilItEnds()
    {
        using var later = new GameRun(("Golden_Subscription", 1), ("GoldenSubscription", Stamp(28)),
            ("TimeGetGoldenSubscription", Stamp(-1)), ("TotalDayInGoldSubscription", 2), ("NumPower", 4));
        Assert.Equal((1000, 5, 1, 3), (later.Int("Gold"), later.Int("NumPower"), later.Int("NumSuper"), later.Int("TotalDayInGoldSubscription")));

        using var sameDay = new GameRun(("Golden_Subscription", 1), ("GoldenSubscription", Stamp(28)), ("TimeGetGoldenSubscription", Stamp(0)));
        Assert.Equal(0, sameDay.Int("Gold"));

        using var ended = new GameRun(("Crystal_Subcription", 1), ("CrystalSubcription", Stamp(-0.1)),
            ("TimeGetCrystalSubcription", Stamp(-1)), ("TotalDayInCrystalSubscription", 30));
        Assert.Equal((0, 0, 30), (ended.Int("Crystal_Subcription"), ended.Int("TotalCrystal"), ended.Int("TotalDayInCrystalSubscription")));
    }

    // ---------- start packs ----------

    [Fact]
    public void StartPackPopupShowsPacksAndAnOwnedOneSaysSo()
    {
        using var game = new GameRun(("CurrentStartPack", 6), ("StartPack3", 1), ("StartPack5", 1));
        var shown = game.Do("click btnFirsttime", "show");
        Assert.Contains("popup StartPackController", shown);
        Assert.Equal(3, Regex.Matches(shown, "text pack\\d/buy/price").Count);
        Assert.Equal("Owned", Text(shown, "owned"));
        Assert.Single(Regex.Matches(game.Do("click pack3", "click pack5", "show"), "You already have this pack."));
    }
}
