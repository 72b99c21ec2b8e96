/*
 * Online matches are run with one real client while the test acts as the second player by writing
 * that player's database fields. Match lets our client open a room through the lobby, then takes
 * the one key under Rooms into the static room field that Write and Read prefix to every path. It
 * then writes the joining player's fields and waits for the Gameplay scene. Later moves, doubles,
 * chat and results are written the same way, and the client's answers are read back from the room
 * or the user record. Helpers build on one another: Lobby, then HostAMatch or Match, then
 * StartWithoutAutoRoll and End.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One process holds one client: the test plays the other copy of the game by writing to the
/// database what that copy's own code writes.
/// </summary>
public class OnlineTests
{
    /// <summary>
    /// Key of the current room under Rooms. It must be set, by Match or directly, before Write or
    /// Read are called.
    /// </summary>
    static string room;

    static void Write(string path, object value) { Play.Set($"Rooms/{room}/{path}", value); }
    /// <summary>
    /// The node as text, so booleans and numbers read as "true" or "6", and a missing path gives
    /// null.
    /// </summary>
    static string Read(string path) { return Play.Db($"Rooms/{room}/{path}")?.ToString(); }

    /// <summary>
    /// A full user record for the other player, as their own copy would store it: a lobby user at
    /// level 2 with 1500 Elo.
    /// </summary>
    static void Player(string uid, string name)
    {
        Play.Set("Users/" + uid, new Dictionary<string, object>
        {
            ["UserName"] = name, ["FBUserID"] = "", ["ActiveScene"] = "Lobby",
            ["UserSettings"] = new Dictionary<string, object> { ["Avatar"] = "avatar3" },
            ["Progression"] = new Dictionary<string, object> { ["Level"] = 2, ["Elo"] = 1500 }
        });
    }

    static void Lobby()
    {
        // Seeds Unity's generator so random choices in the run repeat the same way each time.
        Random.InitState(5);
        Play.Fresh();
        Play.Do("wait 5", "click AcceptermsofService");
    }

    /// <summary>Our client creates the room; "bob" joins it as the other copy's JoinRoom would.</summary>
    static GameController HostAMatch(bool autoRoll = true)
    {
        Lobby();
        // One click turns Autoroll off; LobbyTests shows AutoRoll false after a single click.
        if (!autoRoll) Play.Do("click OpenOptions", "click Autoroll", "click CloseCurrentWindow", "wait 1");
        return Match();
    }

    /// <summary>From the lobby: a room of our client's that "bob" joins.</summary>
    static GameController Match()
    {
        Play.Do("click BoardClassic", "click Find", "wait 1");
        // Single() requires exactly one room, so any room left from an earlier match would fail
        // here.
        room = Firebase.Store.Read()["db"]["Rooms"].AsObject().Single().Key;
        Player("bob", "Bob");
        // The joining copy's writes: its uid as p2, the room closed and ready, and its coins and
        // bet.
        Write("GamePlay/p2", "bob");
        Write("IsOpen", "false");
        Write("IsReady", "true");
        Write("Double/p2Coin", 2000);
        Write("Double/p2Bet", 100);
        Play.Do("wait 3");
        Assert.Equal("Gameplay", Host.ActiveScene);
        return Object.FindObjectOfType<GameController>();
    }

    /// <summary>
    /// Adds a 6-5 or other pair to the dice roller's list ahead of the roll that should produce it.
    /// </summary>
    static void Load(int a, int b) { Object.FindObjectOfType<DiceRoller>().rolledDiceList.Add(new Dice(a, b)); }

    [Fact]
    public void PlayersMeetInARoom()
    {
        Lobby();
        Play.Do("click BoardClassic", "click Find", "wait 1");
        room = Firebase.Store.Read()["db"]["Rooms"].AsObject().Single().Key;
        Assert.Equal("true", Read("IsOpen"));
        Assert.Equal(Play.Uid, Read("GamePlay/p1"));
        Assert.Contains("window FindRoom", Play.Show());
        // Closing the search window removes the room our client opened, so nothing remains under
        // Rooms.
        Play.Do("click CloseCurrentWindow", "wait 1");
        Assert.Null(Play.Db("Rooms"));

        HostAMatch();
        // The client that creates the room plays as PlayerA.
        Assert.Equal("PlayerA", User.Instance.PlayerID);
        Assert.Contains("OtherUsername: Bob", Play.Show());

        // The other way round: "ann" has an open room and our client joins it.
        Lobby();
        // A room written by hand in the shape another copy creates. It is open with an empty p2,
        // so our Find joins it instead of creating one, and our client becomes PlayerB.
        Player("ann", "Ann");
        room = "1412202612000_ann";
        Write("IsOpen", "true");
        Write("IsReady", "false");
        Write("IsDone", "false");
        Write("GamePlay", new Dictionary<string, object> { ["p1"] = "ann", ["p2"] = "", ["Turn"] = 0, ["PreDice"] = new[] { 0, 0 }, ["LastDice"] = new[] { 0, 0 },
            ["Action"] = "", ["OtherActions"] = "", ["SomeActions"] = "", ["Result"] = new Dictionary<string, object> { ["p1"] = "", ["p2"] = "" }, ["IsP1Surrender"] = 0, ["IsP2Surrender"] = 0 });
        Write("Double", new Dictionary<string, object> { ["CurrentBetMultiplier"] = 1, ["LastDoublePlayerID"] = "", ["BoardMaxDouble"] = 1, ["p1Coin"] = 2000, ["p2Coin"] = 0, ["p1Bet"] = 100, ["p2Bet"] = 0 });
        Play.Do("click BoardClassic", "click Find", "wait 3");
        Assert.Equal(Play.Uid, Read("GamePlay/p2"));
        Assert.Equal("false", Read("IsOpen"));
        Assert.Equal("Gameplay", Host.ActiveScene);
        Assert.Equal("PlayerB", User.Instance.PlayerID);
        Assert.Contains("OtherUsername: Ann", Play.Show());
    }

    [Fact]
    public void TurnsPassBetweenTheBoards()
    {
        var game = HostAMatch();
        // Our client has already written its opening die. Bob's die of 1 then gives us the start,
        // and the loaded 6-5 is our first roll.
        Assert.NotEqual("0", Read("GamePlay/PreDice/0"));
        Write("GamePlay/PreDice/1", 1);
        Load(6, 5);
        Play.Do("wait 6");
        Assert.Equal(PlayerID.PlayerA, TurnManager.Turn);
        Assert.Equal("6", Read("GamePlay/LastDice/0"));
        // Moves of 6 from P16 to P22 and 5 from P16 to P21. Done writes each move as die*from*to/
        // and hands the turn over by setting Turn to 1.
        Play.Do("tap P16", "tap P22", "wait 1", "tap P16", "tap P21", "wait 1", "click DoneButton", "wait 1");
        Assert.Equal("6*P16*P22/5*P16*P21/", Read("GamePlay/Action"));
        Assert.Equal("1", Read("GamePlay/Turn"));

        // Bob plays 6-5 from his 24 point: on this board, from 23 to 12.
        Write("GamePlay/LastDice/0", 6);
        Write("GamePlay/LastDice/1", 5);
        // Bob's moves use his own point numbers. Mirrored with GetReverseId (P0 to P23, P6 to P17,
        // P11 to P12), they show here as 23 to 17 to 12.
        Write("GamePlay/Action", "6*P0*P6/5*P6*P11/");
        Write("GamePlay/Turn", 0);
        Play.Do("wait 3");
        Assert.Contains("P12=6bot", Play.Show());
        Assert.Contains("P23=1bot", Play.Show());
        Assert.Equal(PlayerID.PlayerA, TurnManager.Turn);
    }

    [Fact]
    public void TheEndBooksBothResults()
    {
        // A static starting layout used while the match sets up; it is cleared at once so later
        // matches start without it.
        GameScenes.PlayerLayout = new[] { 22, 1 };
        var game = HostAMatch();
        GameScenes.PlayerLayout = null;
        Write("GamePlay/PreDice/1", 1);
        Load(6, 5);
        // The one tap from P22 onto CollectBar ends the game. Our client writes both sides of the
        // result before the scene changes.
        Play.Do("wait 6", "tap P22", "tap CollectBar", "wait 0.3");
        Assert.Equal("gw", Read("GamePlay/Result/p1"));
        Assert.Equal("gl", Read("GamePlay/Result/p2"));
        Play.Do("wait 3");
        Assert.Equal("Result", Host.ActiveScene);
        // The room is deleted once the result scene is reached.
        Assert.Null(Play.Db("Rooms/" + room));
        string uid = Play.Uid;
        Assert.Equal(1, (int)Play.Db($"Users/{uid}/Progression/Games"));
        Assert.Equal(1, (int)Play.Db($"Users/{uid}/Progression/Wins"));
        // 2200 is the 2000 start plus 200 from the win.
        Assert.Equal(2200, (int)Play.Db($"Users/{uid}/Progression/Coins"));
        Assert.True((int)Play.Db($"Users/{uid}/Progression/Elo") > 1500);

        // The other copy books its side from the same record: here our client is the loser.
        HostAMatch();
        // Bob's copy wrote the result (p1 lost). IsDone is what lets our client book its loss from
        // that record.
        Write("GamePlay/Result", new Dictionary<string, object> { ["p1"] = "l", ["p2"] = "w" });
        Write("IsDone", "true");
        Play.Do("wait 3");
        Assert.Equal("Result", Host.ActiveScene);
        uid = Play.Uid;
        Assert.Equal(1, (int)Play.Db($"Users/{uid}/Progression/Loses"));
        Assert.Equal(1, (int)Play.Db($"Users/{uid}/Progression/Games"));
        Assert.True((int)Play.Db($"Users/{uid}/Progression/Elo") < 1500);
    }

    /// <summary>Bob's result record, as his copy writes it at the end.</summary>
    static void End(string mine, string his)
    {
        // IsDone follows the result so that the result is in place when our client reacts.
        Write("GamePlay/Result", new Dictionary<string, object> { ["p1"] = mine, ["p2"] = his });
        Write("IsDone", "true");
        Play.Do("wait 3");
        Assert.Equal("Result", Host.ActiveScene);
    }

    /// <summary>Our client starts (Bob's opening die is 1) and waits for its roll.</summary>
    static void StartWithoutAutoRoll()
    {
        // Autoroll is off, so our client waits for a roll and the double and surrender buttons can
        // be used first.
        HostAMatch(false);
        Write("GamePlay/PreDice/1", 1);
        Play.Do("wait 6");
    }

    [Fact]
    public void DoublingSurrenderChatAndTheOpponentsClock()
    {
        StartWithoutAutoRoll();
        Assert.Contains("DoubleButton", Play.Show());
        // Our double records PlayerA as the doubler. Bob's acceptance is the multiplier he writes,
        // and 2 shows as a 200 bet.
        Play.Do("click DoubleButton", "wait 1");
        Assert.Equal("PlayerA", Read("Double/LastDoublePlayerID"));
        Write("Double/CurrentBetMultiplier", 2);
        Assert.Contains("betIndicator: 200", Play.Show());

        // Bob's double, seen by the doubler id changing to PlayerB. Accepting writes 3, which
        // GetBetMultiply turns into 4, so the 100 bet shows as 400.
        Write("Double/LastDoublePlayerID", "PlayerB");
        Assert.Contains("window OpponentDouble", Play.Show());
        Play.Do("click AcceptDouble", "wait 1");
        Assert.Equal("3", Read("Double/CurrentBetMultiplier"));
        Assert.Contains("betIndicator: 400", Play.Show());

        // A surrender offer sets this side's flag to 1. Bob's flag opens our answer window, and
        // rejecting it sends the English rejection text as our chat line.
        Play.Do("click SurrenderButton", "wait 1");
        Assert.Equal("1", Read("GamePlay/IsP1Surrender"));
        Write("GamePlay/IsP2Surrender", 1);
        Assert.Contains("window OpponentSurrender", Play.Show());
        Play.Do("click Reject", "wait 1");
        Assert.Equal(LanguageDictionary.EN["RejectSurrender"], Read("Chat/p1"));

        // Bob's message arrives while our chat window is closed.
        Assert.DoesNotContain("window ChatMenu", Play.Show());
        // Bob's chat key is shown translated in the opponent cloud, and the wait lets it arrive.
        Write("Chat/p2", "Chatmsg2");
        Play.Do("wait 1");
        Assert.Contains("OpponentCloud: " + LanguageDictionary.EN["Chatmsg2"], Play.Show());
        // An emoji is sent as its raw code and shown on each side as an EmojiList sprite.
        Play.Do("click OpenChat", "click Chatmsg1", "click ::cool::", "wait 1");
        Assert.Equal("::cool::", Read("Chat/p1"));
        Assert.Contains("MyEmoji: EmojiList1", Play.Show());
        Write("Chat/p2", "::angry::");
        Play.Do("wait 1");
        Assert.Contains("OtherEmoji: EmojiList11", Play.Show());

        // Bob rejects a double: he loses.
        Write("Double/LastDoublePlayerID", "PlayerA");
        Play.Do("wait 1");
        End("w", "l");
        Assert.NotNull(GameObject.Find("Winner(Clone)"));

        // The doubled match's values are reset; a second match in the same run starts and ends too.
        Assert.Equal(1, User.Instance.CurrentBetMultiplier);
        // The end of the match resets the doubled multiplier and the ready flag, so the next Match
        // starts from a plain bet.
        Assert.Equal("false", User.Instance.IsActiveGameReady);
        Play.Do("click Home", "wait 3");
        // Match needs exactly one room, so the finished room must already be gone.
        Match();
        Assert.Contains("OtherUsername: Bob", Play.Show());
        End("l", "w");
        Assert.Equal(2, (int)Play.Db($"Users/{Play.Uid}/Progression/Games"));

        // Our client rejects Bob's double, accepts his surrender; Bob's clock runs out.
        StartWithoutAutoRoll();
        // Rejecting Bob's double makes our client write its own loss at once.
        Write("Double/LastDoublePlayerID", "PlayerB");
        Play.Do("click RejectDouble", "wait 0.3");
        Assert.Equal("l", Read("GamePlay/Result/p1"));

        StartWithoutAutoRoll();
        Write("GamePlay/IsP2Surrender", 1);
        // Accepting Bob's surrender writes our win.
        Play.Do("click Accept", "wait 0.3");
        Assert.Equal("w", Read("GamePlay/Result/p1"));

        StartWithoutAutoRoll();
        Load(6, 5);
        // After our full turn Bob never answers, and the long wait lets his time run out, which
        // ends in a win recorded for player 1 as "gw".
        Play.Do("click RollButton", "wait 2", "tap P16", "tap P22", "wait 1", "tap P16", "tap P21", "wait 1", "click DoneButton");
        Play.Do("wait 70");
        Assert.Equal("Result", Host.ActiveScene);
        Assert.Equal("gw", User.Instance.ResultPlayer1);
    }
}
