/*
 * Drives the upgrade screen's drone tab and main-ship panel through GameRun commands. It checks
 * drone selection and stars, unlocking with tickets and gold or with pieces, upgrading up to power
 * 10, the try-now level, renting and the back key. Items and Grant reach ItemManager.Instance to
 * set tickets and pieces the way the game does. Stars counts the lit stars on UIMiniShip's
 * imgStar. Results are read from saved PlayerPrefs, ItemManager and printed text.
 */
using Xunit;

public class HangarTests
{
    /// <summary>The player's drone tickets and pieces, as the game's ItemManager keeps them.</summary>
    static dynamic Items(GameRun game) { return game.Get("ItemManager", "Instance"); }

    /// <summary>Gives the player drone tickets and pieces through ItemManager, as the game grants them.</summary>
    static void Grant(GameRun game, int tickets, int pieces)
    {
        // Each call fetches the Instance again.
        Items(game).SetTicketMiniship(tickets);
        Items(game).AddPiece(pieces);
    }

    static int Stars(GameRun game)
    {
        int lit = 0;
        // A star counts as lit only when its sprite is named sprStarActive.
        foreach (var star in game.Get("UIMiniShip", "instance").imgStar)
            if (star.sprite.name == "sprStarActive") lit++;
        return lit;
    }

    [Fact]
    public void TabsAndSelectionShowEachDroneAndTheInfo()
    {
        using var game = new GameRun();
        string shown = game.Do("click btnUpgrade", "click tabMiniShip", "click btnNext", "show");
        Assert.Contains("text txtNameMini: Bot ERA-7", shown);
        Assert.Contains("Require unlock <Color=Yellow>Alien Mercenacy</Color>", shown);
        Assert.Contains("text txtTicket: 0/20", shown);
        Assert.DoesNotContain("btnSkin1", shown);
        // The second drone shows two lit stars.
        Assert.Equal(2, Stars(game));
        shown = game.Do("click btnMiniShip5", "show");
        Assert.Contains("text txtNameMini: Thunder Spirit", shown);
        // Drone 5 shows four stars and no Next button.
        Assert.DoesNotContain("button btnNext", shown);
        Assert.Equal(4, Stars(game));
        shown = game.Do("click tabMainShip", "click btnInfoCP", "show");
        Assert.Contains("popup PanelCPInfo", shown);
        Assert.Contains("button btnSkin1", shown);
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void UnlockWithTicketsAndGoldThenWithPieces()
    {
        using var game = new GameRun(("Gold", 3000));
        Grant(game, 12, 25);
        game.Do("click btnUpgrade", "click tabMiniShip", "click btnUnlockTicket");
        Assert.Equal(1, game.Int("MiniShip1"));
        // Unlocking drone 1 with tickets takes 10 of the 12 tickets and 2000 of the 3000 gold.
        Assert.Equal(1000, game.Int("Gold"));
        Assert.Equal(2, Items(game).GetTicketMiniship());
        Assert.True(game.Get("IconPickUpgrade", "Instance").fxUnlock.activeSelf);
        Assert.Contains("text txtCP: " + game.Int("CombatPower"), game.Do("show"));
        int cp = game.Int("CombatPower");
        game.Do("click btnNext", "click btnUnlockPiece");
        Assert.Equal(1, game.Int("MiniShip2"));
        // The piece unlock of drone 2 takes 20 of the 25 pieces, costs no gold and adds 1000
        // combat power.
        Assert.Equal(5, Items(game).GetPiece());
        Assert.Equal(1000, game.Int("Gold"));
        Assert.Equal(cp + 1000, game.Int("CombatPower"));
        Assert.Equal(2, game.Int("AchiownDrone"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void ShortUnlockOpensTheShopOnItsTabAndPiecesUnlockAnyDrone()
    {
        using var game = new GameRun(("Gold", 1000));
        Grant(game, 10, 50);
        string shown = game.Do("click btnUpgrade", "click tabMiniShip", "click btnUnlockTicket", "show");
        Assert.Contains("text txtMessage: Not enough gold. Get more?", shown);
        // Confirming the gold prompt opens the shop on its Gold tab.
        Assert.Contains("text txtTab: Gold", game.Do("click btnOk", "show"));
        game.Do("click DialogInapp/btnClose", "click btnNext", "click btnNext");
        // Two Next clicks select drone 3, which unlocks with pieces.
        game.Do("click btnUnlockPiece");
        Assert.Equal(1, game.Int("MiniShip3"));
        game.Do("click btnBack", "click btnUnlockTicket");
        Assert.Contains("text txtMessage: Not enough drone tickets to unlock this drone. Get more?", game.Do("show"));
        Assert.Contains("text txtTab: Drone Tickets", game.Do("click btnOk", "show"));
        Assert.Equal(0, game.Int("MiniShip2"));
        // The refused ticket unlock leaves drone 2 locked and the gold untouched.
        Assert.Equal(1000, game.Int("Gold"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void UpgradeStopsAtPowerTen()
    {
        using var game = new GameRun(("Gold", 5000), ("MiniShip1", 1), ("PowerMiniShip1", 8));
        Grant(game, 5, 5);
        game.Do("click btnUpgrade", "click tabMiniShip", "click btnUpgradeTicket", "click btnUpgradeTicket");
        Assert.Equal(9, game.Int("PowerMiniShip1"));
        // Two ticket clicks raise power only once, costing 1000 gold and one ticket.
        Assert.Equal(4000, game.Int("Gold"));
        game.Do("wait 1", "click btnUpgradePiece", "wait 1");
        Assert.Equal(10, game.Int("PowerMiniShip1"));
        // One piece brings power to 10, where the MAX label appears.
        Assert.Equal(4, Items(game).GetPiece());
        Assert.Contains("text upgradeMaxTicket: MAX", game.Do("show"));
        game.Do("click btnUpgradeTicket", "click btnUpgradePiece");
        Assert.Equal(10, game.Int("PowerMiniShip1"));
        Assert.Equal(4, Items(game).GetTicketMiniship());
        // At power 10, further upgrade clicks spend nothing and change nothing.
        Assert.Equal(4000, game.Int("Gold"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void TryNowAfterAHardLevelPlaysTheTryLevelWithThatDroneAndComesBack()
    {
        using var game = new GameRun(("SkinActive1", 2), ("Level", 3), ("PassCampaign1", 1));
        // A lost Level1 comes first; only after that does the try-now button start the try level.
        game.Do("click btnSingleplayer", "click Level1", "wait 1.5", "hit Player BullEnemy", "wait 0.5", "click btnSkip", "wait 3", "click btnHomeLose");
        // The gold count is noted so the check after the try level shows it paid nothing.
        int gold = game.Int("Gold");
        string shown = game.Do("click btnUpgrade", "click tabMiniShip", "click btnMiniShip3", "click btnTryNow", "wait 1.5", "show");
        Assert.Contains("scene Loading", shown);
        Assert.Contains("Drone3/label: drone 3", shown);
        Assert.Equal(0, game.Get("GameManager", "levelScene"));
        game.Do("hit Chicken(Clone) bull", "hit Ufo(Clone) bull", "hit Ufo(Clone) bull", "wait 2",
            "hit Hairy(Clone) bull", "hit Stone(Clone) bull", "hit Stone(Clone) bull", "hit Stone(Clone) bull", "wait 30");
        Assert.Contains("scene Upgrade", game.Do("show"));
        // After the try level returns to Upgrade, the ship keeps its active skin 2.
        Assert.Equal(2, game.Get("ItemManager", "indexSkinSpaceship1"));
        Assert.Equal(gold, game.Int("Gold"));
        // Opening the endless help afterwards must still log no errors.
        game.Do("key Escape", "click btnSingleplayer", "click btnEndless", "click btnHelpEndless");
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void RentRaisesTheShipForItsTimeThenPutsItBackAndTheOfferReturns()
    {
        using var game = new GameRun(("PowerUpShip1", 2), ("LimitPower1", 1));
        game.Do("click btnUpgrade");
        // At PowerUpShip1 2 and LimitPower1 1, combat power is 35200.
        Assert.Equal(35200, game.Int("CombatPower"));
        game.Do("click btnRent");
        // Renting raises the ship to 7 and 3, which gives 44100 combat power.
        Assert.Equal(7, game.Int("PowerUpShip1"));
        Assert.Equal(3, game.Int("LimitPower1"));
        Assert.Equal(44100, game.Int("CombatPower"));
        Assert.Contains("text txtCP: 44100", game.Do("show"));
        game.Do("key Escape", "wait 300");
        // About 300 seconds after waiting 300, the remaining time is checked, and IS_RENT is 2
        // while the rent runs.
        Assert.InRange((double)game.Get("Rentmanager", "_time_remaing").TotalSeconds, 290, 305);
        Assert.Equal(2, game.Int("IS_RENT"));
        game.Do("wait 310");
        // Once the time runs out, the ship goes back to 2 and 1, and the rent button returns.
        Assert.Equal(0, game.Int("IS_RENT"));
        Assert.Equal(2, game.Int("PowerUpShip1"));
        Assert.Equal(1, game.Int("LimitPower1"));
        Assert.Contains("button btnRent", game.Do("click btnUpgrade", "show"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void BackClosesAPopupThenASkinPanelThenLeavesForHome()
    {
        using var game = new GameRun();
        game.Do("click btnUpgrade", "click btnSkin4", "click btnInfoCP");
        // The first Escape closes the CP info popup.
        string shown = game.Do("key Escape", "show");
        Assert.DoesNotContain("popup PanelCPInfo", shown);
        Assert.DoesNotContain("button btnSkin1", shown);
        // The second Escape closes the skin panel and shows the Upgrade scene's skin buttons
        // again.
        shown = game.Do("key Escape", "show");
        Assert.Contains("scene Upgrade", shown);
        Assert.Contains("button btnSkin1", shown);
        Assert.Contains("scene Home", game.Do("key Escape", "show"));
        Assert.Equal(0, game.Errors);
    }
}
