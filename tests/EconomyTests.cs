/*
 * Checks the lucky-spin wheel, the ship-8 wheel, card buying, in-app purchases, subscriptions and
 * start packs. Each test starts its own GameRun inside a using, so the prefs passed to its
 * constructor are its whole starting state. The test sends typed commands and then reads saved
 * PlayerPrefs counts and the text the "show" command prints. Text, GoldWon and AtPointer read
 * results back from that printed screen or from the wheel's transform. Grant turns a prize label
 * into the PlayerPrefs key it should raise and by how much.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

public class EconomyTests
{
    /// <summary>
    /// Finds a printed line "text [path/]name: value" and returns the value, or null when there is
    /// no such line. Multiline lets ^ and $ match per line, but a '\r' before '\n' stays in the
    /// capture, so it is trimmed. For example, "text panelSpin/txtReward: Gold x500" with name
    /// "txtReward" gives "Gold x500". The name goes into the pattern unescaped, so a path such as
    /// "buyGold/cost" matches literally.
    /// </summary>
    static string Text(string shown, string name)
    {
        var m = Regex.Match(shown, "^text (?:\\S*/)?" + name + ": (.*)$", RegexOptions.Multiline);
        return m.Success ? m.Groups[1].Value.TrimEnd('\r') : null;
    }

    /// <summary>The wheel slot (its art, named after its prize) that stands at the pointer (0 degrees).</summary>
    static string AtPointer(dynamic wheel)
    {
        // Takes the first child whose world z-angle is within 1 degree of 0 on either side. For
        // example, z = 359.4 gives Min(359.4, 0.6) = 0.6, which matches. It returns null when no
        // slot lines up.
        for (int i = 0; i < wheel.childCount; i++)
        {
            float z = wheel.GetChild(i).eulerAngles.z;
            if (Math.Min(z, 360 - z) < 1) return wheel.GetChild(i).name;
        }
        return null;
    }

    static dynamic Find(GameRun game, string name)
    {
        // Walks every object the engine lists and returns the transform of the first one with that
        // name, or null.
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
        // The wheel's own prize is taken out of the gold count, so what is left shows the spin
        // cost: 3000 - cost + won - won = 500, so the cost is 2500. "wait 5.5" lets the wheel
        // stop.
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
        // Expects 30 degrees a second over the 2 seconds waited, compared to 2 decimal places.
        Assert.Equal(before + 30f * 2, light.localEulerAngles.z, 2);
    }

    static int GoldWon(GameRun game)
    {
        // Returns 0 when the prize was not gold, so GoldSpinTakesItsCostAndSpins still subtracts
        // correctly.
        var m = Regex.Match(game.Do("show"), "txtReward: Gold x(\\d+)");
        return m.Success ? int.Parse(m.Groups[1].Value) : 0;
    }

    /// <summary>
    /// Maps each item prize label to its saved count. At the itemSeen step, ContainsValue on these
    /// keys tells an item prize apart from gold or a ship.
    /// </summary>
    static readonly Dictionary<string, string> itemKeys = new Dictionary<string, string>
    {
        ["Bomb"] = "NumBoom", ["Life"] = "NumLife", ["Power Up"] = "NumPower", ["Super Power"] = "NumSuper", ["Shield"] = "NumShield"
    };

    /// <summary>The saved count that a prize named as the wheel shows it raises, and by how much.</summary>
    static (string key, int amount) Grant(string prize)
    {
        // Splits "Name xN". For example, "Spaceship 6 x1" gives name "Spaceship 6", and
        // Substring(10) skips "Spaceship " to give ("NumSpaceship6", 1). A name missing from
        // itemKeys throws, and so does a label with no " xN", because int.Parse gets an empty
        // group.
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
        // && binds before ||, so the loop spins at least twice, then keeps going until an item
        // prize appears. It is capped at the 20 saved spins.
        while (spins < 2 || !itemSeen && spins < 20)
        {
            // Snapshots every count a prize can raise, including ships 4 to 8, so that exactly one
            // change can be checked afterwards.
            var before = new Dictionary<string, int>();
            foreach (var key in new[] { "Gold", "NumBoom", "NumLife", "NumPower", "NumSuper", "NumShield" }) before[key] = game.Int(key);
            for (int ship = 4; ship <= 8; ship++) before["NumSpaceship" + ship] = game.Int("NumSpaceship" + ship);
            // The "panelSpin/" path picks the spin button inside the wheel panel rather than the
            // home screen's btnSpin.
            var shown = game.Do("click panelSpin/btnSpin", "wait 5.5", "show");
            spins++;
            string slot = AtPointer(wheel);
            Assert.Equal(slot, Text(shown, "txtReward"));
            var (grantKey, amount) = Grant(slot);
            itemSeen |= itemKeys.ContainsValue(grantKey);
            // Only the granted key may move, and only by the prize amount. Every other count must
            // stay as it was.
            foreach (var kv in before) Assert.Equal(kv.Value + (kv.Key == grantKey ? amount : 0), game.Int(kv.Key));
            // Closes the reward popup before the next spin.
            game.Do("click btnReward");
        }
        Assert.Equal(20 - spins, game.Int("NumSpin"));
        // Each spin uses one saved spin. DailyQuest23 stops counting at 3, while the achievement
        // counts every spin.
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
        // The range allows for the seconds that pass during "wait 5.5".
        Assert.InRange(left, 3593, 3596);
        // The countdown prints minutes and two-digit seconds. For example, 3594 gives "59:54".
        Assert.Equal($"{left / 60}:{left % 60:00}", Text(shown, "coutDownFree"));
        Assert.Equal(1, game.Int("AchitimesRollLuckySpin"));
        game.Do("click btnReward", "click btnFreeSpin", "wait 5.5");
        // A second free spin while the timer runs adds no roll and uses no saved spin.
        Assert.Equal(1, game.Int("AchitimesRollLuckySpin"));
        Assert.Equal(0, game.Int("NumSpin"));
    }

    // ---------- the ship-8 wheel ----------

    [Fact]
    public void Ship8WheelSellsSpinsForGoldAndSpinsThem()
    {
        using var game = new GameRun(("Gold", 6000), ("TotalCrystal", 40));
        var shown = game.Do("click btnSpin", "click btnTabChest", "show");
        Assert.Equal("Chance: 0%", Text(shown, "chanceGift"));
        // Three purchases from 6000 gold leave 0 gold with two spins bought, and the third
        // purchase shows the gold prompt.
        shown = game.Do("click addSpin", "click addSpin", "click addSpin", "show");
        Assert.Equal(0, game.Int("Gold"));
        Assert.Equal("x2", Text(shown, "coutSpin"));
        Assert.Contains("Not enough gold", shown);
        game.Do("click btnCancel");
        var wheel = Find(game, "circleSpin");
        // Draws of misses at 250 then 160: added to the first stop, the second would end at 50, in the winning quarter.
        game.SetStatic("UnityEngine.Random", "rng", new Random(21));
        for (int i = 0; i < 2; i++)
        {
            shown = game.Do("click SpinNewSpaceShip", "wait 5.5", "show");
            Assert.Equal("Good luck next time!", Text(shown, "txtMessage"));
            float z = wheel.localEulerAngles.z;
            Assert.True(z < 0.5f || z > 359.5f || z > 89.5f, "a miss stops outside the winning quarter, not at " + z);
            // Closes the result so the next spin can start.
            game.Do("click giftSpinObj");
        }
        // Both bought spins are used up and ship 8 is not granted.
        Assert.Equal(0, game.Int("CoutSpinS8"));
        Assert.Equal(0, game.Int("SpaceShip8"));
        Assert.Equal(0, game.Errors);
    }

    // ---------- cards ----------

    [Fact]
    public void CardBoughtWithGoldIsOwned()
    {
        using var game = new GameRun(("Gold", 25000), ("Level", 9));
        // "wait 0.1" lets the card panel open before a card is clicked.
        var shown = game.Do("click btnCard", "wait 0.1", "click CardSheildTime", "show");
        Assert.Equal("10000", Text(shown, "buyGold/cost"));
        Assert.Equal("Locked", Text(shown, "CardSheildTime/locked"));
        shown = game.Do("click buyGold", "show");
        Assert.Equal(15000, game.Int("Gold"));
        Assert.Equal(1, game.Int("CardSheildTime"));
        Assert.Equal("Owned", Text(shown, "CardSheildTimeInfo/owned"));
        // Text returns null once the crystal price is no longer printed for the owned card.
        Assert.Null(Text(shown, "buyCrystal/cost"));
    }

    // ---------- in-app purchases ----------

    [Fact]
    public void UnpaidPurchasesFailAndGrantNothing()
    {
        // Pays is left unset here, so the start pack, gold pack and card purchases all go through
        // the failing payment path.
        using var game = new GameRun(("Level", 9), ("CurrentStartPack", 6), ("StartPack6", 1));
        var shown = game.Do("click btnFirsttime", "click pack2", "show", "click btnOk", "click StartPackController/btnClose",
            "click btnSpin", "click btnGoldSpin", "click btnOk", "click gold2000", "show");
        // Both failures printed in this one output are counted.
        Assert.Equal(2, Regex.Matches(shown, "txtMessage: Payment failed.").Count);
        shown = game.Do("click btnOk", "click DialogInapp/btnClose", "click btnClose", "click btnCard", "wait 0.1",
            "click CardPower", "click buyInapp", "show");
        Assert.Contains("txtMessage: Payment failed.", shown);
        // A failed payment grants neither the product nor any VIP points.
        foreach (var key in new[] { "StartPack2", "Gold", "CardPower", "PointVip", "Vip", "TotalCrystal" }) Assert.Equal(0, game.Int(key));
        Assert.Equal(0, game.Errors);
    }

    static GameRun Paying(params (string, object)[] prefs)
    {
        var game = new GameRun(prefs);
        // Setting Pays before any command makes payments succeed for the whole run.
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
        // One purchase gives one VIP point, VIP level 1 and one counted purchase.
        Assert.Equal(1, game.Int("TimesPurchase"));
    }

    [Fact]
    public void RestoreFindsNothingHereAndTheNextPurchaseKeepsItsVip()
    {
        using var game = Paying();
        var shown = game.Do("click btnSpin", "click btnGoldSpin", "click btnOk", "click btnRestore", "show");
        Assert.Equal("Restoring purchases failed.", Text(shown, "txtMessage"));
        game.Do("click btnOk", "click gold2000");
        // The failed restore neither blocks nor adds VIP: the next purchase still gives exactly
        // one point.
        Assert.Equal(1, game.Int("PointVip"));
    }

    // ---------- subscriptions ----------

    [Fact]
    public void SubscriptionGivesItsAwardAndTheFirstDailyOne()
    {
        using var game = Paying();
        var shown = game.Do("click btnSubscription", "click buyGolden", "show");
        Assert.Equal("Gold x7000 / Power Up x1 / Super Power x1", Text(shown, "txtReward"));
        Assert.Equal((7000, 1, 1), (game.Int("Gold"), game.Int("NumPower"), game.Int("NumSuper")));
        // The first daily award is counted at once, and the subscription popup is not shown again.
        Assert.Equal((1, 1), (game.Int("Golden_Subscription"), game.Int("TotalDayInGoldSubscription")));
        Assert.DoesNotContain("popup UiSubscription", shown);
        Assert.Equal(0, game.Errors);
    }

    // ---------- start packs ----------

    [Fact]
    public void StartPackPopupShowsPacksAndAnOwnedOneSaysSo()
    {
        using var game = new GameRun(("CurrentStartPack", 6), ("StartPack3", 1), ("StartPack5", 1));
        var shown = game.Do("click btnFirsttime", "show");
        Assert.Contains("popup StartPackController", shown);
        // With pack 6 current and packs 3 and 5 owned, three pack prices are printed.
        Assert.Equal(3, Regex.Matches(shown, "text pack\\d/buy/price").Count);
        Assert.Equal("Owned", Text(shown, "owned"));
        // Clicking both owned packs prints the "already have" message exactly once.
        Assert.Single(Regex.Matches(game.Do("click pack3", "click pack5", "show"), "You already have this pack."));
    }
}
