/*
 * xUnit tests of the world, country and private chat, the friend list and gold or crystal
 * challenges, seen from the player Ann. A scripted peer, Bob, is driven by "peer" commands (chat,
 * say, tell, befriend, accept, challenge, take, leave, room, inbox) and answers in "peer:" lines.
 * Ann builds a run with NameUser Ann plus any extra saved values, puts Bob in the chat, enters
 * ChatScene through the multiplayer menu and lets 5 s pass. Str reads a saved string back, which
 * FriendListRules uses to carry the friend list into a fresh run.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ChatFriendsTests
{
    /// <summary>Ann, the player, from Home into "ChatScene" by the multiplayer menu's chat button, 5 s on; Bob in the chat.</summary>
    static GameRun Ann(params (string, object)[] prefs)
    {
        var game = new GameRun(prefs.Append(("NameUser", "Ann")).ToArray());
        // 638: Commands run in order, so Bob is in the chat before Ann opens it.
        game.Do("peer chat Bob", "click btnMultiplayer", "click btnChatWorld", "wait 5");
        return game;
    }

    [Fact]
    public void WorldMessagesGoBothWays()
    {
        using var game = new GameRun(("NameUser", "Ann"));
        // 646: Both messages are said before Ann enters, so they must appear as history. The
        // "#country" prefix sends the second to the country channel instead of World.
        game.Do("peer chat Bob", "peer say before", "peer say #country news");
        game.Do("click btnMultiplayer", "click btnChatWorld", "wait 5");
        string shown = game.Do("show");
        Assert.Contains("scene ChatScene", shown);
        Assert.Contains("WorldChannel/content/0/chatMessage:  / before", shown);
        Assert.Contains("CountryChannel/content/0/chatMessage:  / news", shown);
        // 652: Typing into the world input field sends the text. Bob's inbox reports it back.
        Assert.Contains("peer: Ann says on World: hi", game.Do("type WorldChannel/InputFieldChat hi", "peer inbox"));
        game.Do("peer say one", "peer say two");
        shown = game.Do("show");
        // 655: Ann's own line is entry 1, with her name not coloured. Bob's next two messages
        // share entry 2, joined by " / ".
        Assert.Contains("1/chatMessage: hi", shown);
        Assert.DoesNotContain("Ann</color>", shown);
        Assert.Contains("2/chatMessage:  / one / two", shown);
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void SixthMessageInAMinuteWaits()
    {
        using var game = Ann();
        // 665: Five sends 5 s apart span about 25 s. The sixth, still within a minute of the
        // first, must be held, with a shown wait between 20 and 35 s.
        for (int i = 1; i <= 5; i++) game.Do("type WorldChannel/InputFieldChat m" + i, "wait 5");
        game.Do("type WorldChannel/InputFieldChat m6");
        string heard = game.Do("peer inbox", "show");
        Assert.Equal(5, Regex.Matches(heard, "Ann says on World").Count);
        Assert.InRange(int.Parse(Regex.Match(heard, "txtMessage: Please wait (\\d+) seconds").Groups[1].Value), 20, 35);
    }

    [Fact]
    public void PrivateConversation()
    {
        using var game = Ann();
        game.Do("type WorldChannel/InputFieldChat hi", "peer tell Ann psst");
        string shown = game.Do("show");
        // 678: A private message from Bob opens a cloned PrivateChannel with his nickname and a
        // "!" marker.
        Assert.Contains("PrivateChannel(Clone)/content/0/chatMessage:  / psst", shown);
        Assert.Contains("nickNameText: Bob", shown);
        Assert.Contains("notification/number: !", shown);
        Assert.Contains("peer: Ann says privately: hey", game.Do("type PrivateChannel(Clone)/InputFieldChat hey", "peer inbox"));
        Assert.Contains("1/chatMessage: hey", game.Do("show"));
        // 683: Deleting his chat head removes every trace of Bob from the screen. The clicks that
        // follow open his private tab again from a new world line.
        game.Do("click ChatHeads/0/btnDelete");
        Assert.DoesNotContain("Bob", game.Do("show"));
        game.Do("peer say yo", "click WorldChannel/content/1/avartar", "click WorldChannel/content/1/avartar", "click WorldChannel/tab", "click ChatHeads/1/toggle");
        Assert.Contains("toggle PrivateChannel(Clone)/tab (on)", game.Do("show"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void FriendRequestAccepted()
    {
        using var game = Ann();
        game.Do("type WorldChannel/InputFieldChat hi", "peer befriend Ann");
        // 695: One pending request shows as the number 1.
        Assert.Contains("number: 1", game.Do("show"));
        game.Do("click FriendRequests/FriendRequest(Clone)/btnAccept", "wait 1");
        string shown = game.Do("show");
        Assert.Contains("button btnUnfriend", shown);
        Assert.Contains("onlineStateText: Online", shown);
        Assert.DoesNotContain("btnAccept", shown);
        // 701: Once Bob leaves, his friend entry turns Offline, and the saved FriendListB keeps
        // him.
        game.Do("peer accept Ann", "peer leave", "wait 1");
        Assert.Contains("onlineStateText: Offline", game.Do("show"));
        Assert.Contains("Bob", game.Str("FriendListB"));
    }

    [Fact]
    public void ChallengeRaisedAndJoined()
    {
        using var game = Ann(("Level", 5), ("Gold", 5000));
        // 710: Bob's reply names the room code ("in room N"). Joining it sets the match password
        // to that code and the bet to 1000, and the bet leaves 4000 of the 5000 gold.
        string code = Regex.Match(game.Do("peer challenge 1000"), "in room (\\d+)").Groups[1].Value;
        Assert.Contains("bet: PVP 1000", game.Do("show"));
        game.Do("click pwmButton");
        Assert.Contains("scene FindMatchMulti", game.Do("show"));
        Assert.Contains("Ann took the challenge " + code + " on World", game.Do("peer inbox"));
        var config = game.Get("PvPGameFlowHandler", "Instance").Config;
        Assert.Equal(code, config.password);
        Assert.Equal(1000, config.bet);
        Assert.Contains("scene MultiPlayerGame", game.Do("wait 10", "show"));
        Assert.Equal(4000, game.Int("Gold"));
    }

    [Fact]
    public void ChallengeTakenByThePeerStartsTheMatchForBoth()
    {
        using var game = Ann(("Level", 5), ("Gold", 5000));
        game.Do("click WorldChannel/btnPWM", "click btn1000Gold", "wait 1");
        // 727: Ann raises a 1000-gold challenge and Bob takes it. The room reports 2/2, and both
        // players load the match.
        Assert.Matches("took the challenge of Ann and joined room \\d+ \\(2/2\\)", game.Do("peer take Ann"));
        Assert.Contains("scene MultiPlayerGame", game.Do("wait 10", "show"));
        string room = game.Do("peer room Bob");
        Assert.Matches("Ann: .*, loaded", room);
        Assert.Matches("Bob: .*, loaded", room);
        Assert.Equal(4000, game.Int("Gold"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void BackKeyLeavesTheChat()
    {
        using var game = Ann();
        Assert.Contains("peer: Ann is Online", game.Do("type WorldChannel/InputFieldChat hi", "peer accept Ann"));
        // 741: Escape returns to EndLessChose, and Bob sees Ann go Offline. Opening the chat again
        // shows her Online.
        game.Do("key Escape");
        Assert.Contains("scene EndLessChose", game.Do("show"));
        Assert.Contains("peer: Ann is Offline", game.Do("peer inbox"));
        game.Do("click btnChatWorld");
        Assert.Contains("scene ChatScene", game.Do("show"));
        Assert.Contains("peer: Ann is Online", game.Do("peer inbox"));
        Assert.Equal(0, game.Errors);
    }

    [Fact]
    public void FriendListRules()
    {
        string list;
        using (var game = Ann())
        {
            // 756: A denied request leaves Bob off the screen. Ann can still ask him from his chat
            // head, and he gets her request.
            game.Do("type WorldChannel/InputFieldChat hi", "peer befriend Ann", "click btnDeny");
            string shown = game.Do("show");
            Assert.DoesNotContain("Bob", shown);
            Assert.Contains("Ann asks to be friends", game.Do("peer tell Ann hello", "click ChatHeads/0/btnAddFriend", "peer inbox"));
            Assert.Contains("button btnUnfriend", game.Do("show"));
            list = game.Str("FriendListB");
        }
        // 763: A fresh run seeded with the saved list shows Bob Online after 1 s. Unfriending
        // removes him from both the screen and the saved list.
        using (var game = Ann(("FriendListB", list)))
        {
            Assert.Contains("onlineStateText: Online", game.Do("wait 1", "show"));
            game.Do("click btnUnfriend");
            Assert.DoesNotContain("Bob", game.Do("show"));
            Assert.DoesNotContain("Bob", game.Str("FriendListB"));
        }
        // 770: Range(10, 50) builds 50 friends, friend10xx to friend59xx. Accepting Bob then fails
        // with "Reach max friend" and leaves him out of the list.
        string fifty = "{\"friendsList\":[" + string.Join(",", System.Linq.Enumerable.Range(10, 50).Select(i => "{\"id\":\"friend" + i + "xx\",\"name\":\"F\"}")) + "]}";
        using (var game = Ann(("FriendListB", fifty)))
        {
            game.Do("type WorldChannel/InputFieldChat hi", "peer befriend Ann", "click btnAccept");
            Assert.Contains("txtMessage: Reach max friend", game.Do("show"));
            Assert.DoesNotContain("Bob", game.Str("FriendListB"));
        }
    }

    [Fact]
    public void ChallengeChecksLevelAndFunds()
    {
        // 782: Level 4 means three levels cleared (Level becomes 2 after passing level 1), one
        // short of the 4 asked. So both joining and raising are refused.
        using (var game = Ann(("Level", 4), ("Gold", 5000)))
        {
            game.Do("peer challenge 1000", "click pwmButton");
            Assert.Contains("txtMessage: Pass 4 campaign levels first!", game.Do("show"));
            game.Do("click btnOk", "click WorldChannel/btnPWM", "click btn1000Gold");
            Assert.Contains("txtMessage: Pass 4 campaign levels first!", game.Do("show"));
        }
        using (var game = Ann(("Level", 5), ("Gold", 900), ("TotalCrystal", 5)))
        {
            // 791: 900 gold can neither join nor raise a 1000-gold challenge, and no challenge
            // reaches Bob.
            game.Do("peer challenge 1000", "click pwmButton");
            Assert.Contains("txtMessage: Not enough gold to join this room. Get more?", game.Do("show"));
            game.Do("click btnCancel", "click WorldChannel/btnPWM", "click btn1000Gold");
            Assert.Contains("txtMessage: Not enough gold. Get more?", game.Do("show"));
            Assert.DoesNotContain("Ann raised", game.Do("peer inbox"));
            game.Do("click btnCancel", "click WorldChannel/btnPWM", "click btn5Crystal");
            string code = Regex.Match(game.Do("peer inbox"), "Ann raised a challenge on World: 5 Crystal, room (\\d+)").Groups[1].Value;
            Assert.Contains("scene FindMatchMulti", game.Do("show"));
            var config = game.Get("PvPGameFlowHandler", "Instance").Config;
            Assert.Equal(code, config.password);
            // 801: The crystal room's code carries the crystal count in its ten-thousands digit:
            // integer division of a code like 5xxxx by 10000 gives 5. The room holds two players.
            Assert.Equal(5, int.Parse(code) / 10000);
            Assert.Equal(2, config.maxPlayer);
        }
    }
}
