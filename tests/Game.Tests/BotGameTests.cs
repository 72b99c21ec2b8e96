/*
 * Plays training games against the bot through taps and clicks, then checks the board, the dice,
 * the turn, XP and the result screen. Start can place custom checker layouts, seeds Random, enters
 * a guest's training game and queues dice for the first rolls; Load queues more dice for later
 * turns. Layouts are flat point-and-count pairs: { 0, 2, 18, 13 } puts two checkers on point 0 and
 * thirteen on 18. The player's checkers run toward 23 and bear off to CollectBar, while the bot
 * runs toward 0.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BotGameTests
{
    /// <summary>A guest's training game; the dice of the first rolls are loaded.</summary>
    static GameController Start(int[] player = null, int[] opponent = null, bool autoRoll = true, params (int, int)[] dice)
    {
        // The layouts are set before Fresh so the board is built from them. They are reset to null
        // once the game has loaded, so later games use the default board.
        GameScenes.PlayerLayout = player;
        GameScenes.OpponentLayout = opponent;
        // With a fixed seed, random draws repeat from run to run.
        Random.InitState(11);
        Play.Fresh();
        Play.Do("wait 5", "click AcceptermsofService");
        // Switching Autoroll off in the options means the player has to press RollButton to roll.
        if (!autoRoll) Play.Do("click OpenOptions", "click Autoroll", "click CloseCurrentWindow", "wait 1");
        Play.Do("click TrainingTile", "wait 3");
        GameScenes.PlayerLayout = GameScenes.OpponentLayout = null;
        Assert.Equal("Gameplay", Host.ActiveScene);
        // Each pair is queued in order onto DiceRoller.rolledDiceList before the wait in which the
        // first rolls happen.
        foreach (var (a, b) in dice) Load(a, b);
        Play.Do("wait 7");
        return Object.FindObjectOfType<GameController>();
    }

    static void Load(int a, int b) { Object.FindObjectOfType<DiceRoller>().rolledDiceList.Add(new Dice(a, b)); }

    static int Count(GameController g, int point) { return g.pointList[point].checkerStack.Count; }
    /// <summary>
    /// Adds up the checkers on every occupied point whose top checker isn't the player's. A result
    /// of 15 means none of the bot's checkers is on the bar or borne off.
    /// </summary>
    static int BotOnBoard(GameController g) { return Enumerable.Range(0, 24).Where(p => Count(g, p) > 0 && !Mine(g, p)).Sum(p => Count(g, p)); }
    /// <summary>
    /// Decides ownership by peeking at the top checker, so it is only meaningful on a non-empty
    /// point; BotOnBoard checks Count first.
    /// </summary>
    static bool Mine(GameController g, int point) { return g.pointList[point].checkerStack.Peek().owner == g.Player; }

    [Fact]
    public void TrainingTileOpensABotGame()
    {
        var game = Start();
        string show = Play.Show();
        Assert.Contains("board: P0=2me P5=5bot P7=3bot P11=5me P12=5bot P16=3me P18=5me P23=2bot", show);
        Assert.Contains("Username: Guest", show);
        Assert.Contains("OtherUsername: Master", show);
        Assert.Contains("OtherAvatar: Avatars/avatar27", show);
        Assert.Contains("turn: me", show);
        // Passes only when at least two playable dice are greater than zero.
        Assert.Equal(2, game.playableDices.Count(d => d > 0) >= 2 ? 2 : 0);
        Assert.Equal(1, PlayerPrefs.GetInt("IsTutoPlayed"));
        Assert.True(GameObject.Find("Tutorial").GetComponent<Animator>().parameters.ContainsKey("PlayTuto"));
    }

    [Fact]
    public void HumanMovesByTapsAndUndoes()
    {
        var game = Start(dice: (6, 5));
        Assert.Contains("movable: P0 P11 P16\n", Play.Show().Replace("\r", ""));
        // Going from 0 with the 5 lands on the bot's five checkers on point 5, so this move is
        // refused and both counts stay the same.
        Play.Do("tap P0", "tap P5");
        Assert.Equal(2, Count(game, 0));
        Assert.Equal(5, Count(game, 5));
        Play.Do("tap P16");
        // From 16, the dice 6 and 5 reach 22 and 21.
        Assert.Contains("targets: P21 P22", Play.Show());
        Play.Do("tap P22", "wait 1");
        Assert.Equal(2, Count(game, 16));
        Assert.Equal(1, Count(game, 22));
        // Moving to 22 used the 6, so only the 5 is left.
        Assert.Equal(new[] { 5 }, game.playableDices);
        // Undo returns the checker to 16 and gives back both dice.
        Play.Do("click UndoButton", "wait 1");
        Assert.Equal(3, Count(game, 16));
        Assert.Equal(0, Count(game, 22));
        Assert.Equal(2, game.playableDices.Count);
        Play.Do("tap P16", "tap P22", "wait 1", "tap P16", "tap P21", "wait 1", "click DoneButton", "wait 1");
        Assert.Equal(PlayerID.PlayerB, TurnManager.Turn);
    }

    [Fact]
    public void HitEarnsXpAndTheBarEntersFirst()
    {
        // Rolling 3-2, the checker on 0 hits the bot's lone blot on 3 with the 3, earning 5 XP. It
        // then moves on from 3 to 5 with the 2.
        var game = Start(new[] { 0, 2, 18, 13 }, new[] { 3, 1, 23, 14 }, true, (3, 2));
        int xp = (int)Play.Db($"Users/{Play.Uid}/Progression/XP");
        Play.Do("tap P0", "tap P3", "wait 1");
        Assert.Equal(1, game.hitCheckers.Count(c => c.owner != game.Player));
        Assert.Equal(xp + 5, (int)Play.Db($"Users/{Play.Uid}/Progression/XP"));
        Play.Do("tap P3", "tap P5", "wait 1", "click DoneButton");
        // The bot's 3-1 has to bring its hit checker in from the bar before anything else.
        Load(3, 1);
        Play.Do("wait 6");
        // The bot enters from the bar before anything else.
        Assert.Equal(0, game.hitCheckers.Count);
        Assert.Equal(15, BotOnBoard(game));
    }

    [Fact]
    public void HumanEntersFromTheBar()
    {
        // The bot hits the player's blot on 22 with a 1; the player must then enter on 0-5.
        var game = Start(new[] { 22, 1, 18, 14 }, new[] { 23, 2, 12, 13 }, true, (1, 1));
        // The player uses 1-1 four times: 18 to 19 twice, then 19 to 20 twice.
        Play.Do("tap P18", "tap P19", "wait 1", "tap P18", "tap P19", "wait 1", "tap P19", "tap P20", "wait 1", "tap P19", "tap P20", "wait 1", "click DoneButton");
        Load(1, 2);
        Play.Do("wait 6");
        Assert.Equal(1, game.hitCheckers.Count(c => c.owner == game.Player));
        Load(4, 4);
        Play.Do("wait 6");
        // With a 4, a checker on the bar enters at point 3, which is the die minus one.
        Assert.Contains("movable: P3", Play.Show());
        Play.Do("tap P3", "wait 1");
        Assert.Equal(0, game.hitCheckers.Count(c => c.owner == game.Player));
        Assert.True(Mine(game, 3));
        // Undo sends that very checker back to the bar and gives the die back.
        Play.Do("click UndoButton", "wait 1");
        Assert.Equal(1, game.hitCheckers.Count(c => c.owner == game.Player));
        Assert.Equal(4, game.playableDices.Count);
        // Every checker's controller must point back to the point that holds it, including the
        // checker that undo returned.
        Assert.All(game.pointList, p => Assert.All(p.checkerStack, c => Assert.Same(p, c.checkerController.owner)));
        Play.Do("tap P3", "wait 1");
        Assert.True(Mine(game, 3));
    }

    [Fact]
    public void BotWithACheckerOnTheBarHasNotWon()
    {
        // The bot's only checker is hit and the player's home is closed: the bot cannot enter, and plays on.
        var game = Start(new[] { 0, 1, 12, 2, 18, 2, 19, 2, 20, 2, 21, 2, 22, 2, 23, 2 }, new[] { 3, 1 }, true, (3, 1));
        Play.Do("tap P0", "tap P3", "wait 1", "tap P12", "tap P13", "wait 1", "click DoneButton");
        Load(1, 2);
        Play.Do("wait 6");
        Assert.Equal("Gameplay", Host.ActiveScene);
        Assert.Equal(PlayerID.PlayerA, TurnManager.Turn);
        Assert.Equal(1, game.hitCheckers.Count(c => c.owner != game.Player));
    }

    [Fact]
    public void BotBearsOffWhenItsBlotCanOnlyBeReached()
    {
        // The player holds the bot's last point: with 5-2 the bot's 5 is blocked, its blot on 2 can't move,
        // and it bears off from 1 with the 2.
        var game = Start(new[] { 0, 2, 21, 13 }, new[] { 5, 12, 2, 1, 1, 2 }, true, (1, 1));
        // Uses the loaded 1-1 to move four checkers from 21 to 22, which gives the bot its turn.
        for (int i = 0; i < 4; i++) Play.Do("tap P21", "tap P22", "wait 1");
        Play.Do("click DoneButton");
        Load(5, 2);
        Play.Do("wait 8");
        Assert.Equal(PlayerID.PlayerA, TurnManager.Turn);
        // The 2 bore one checker off point 1, leaving one there.
        Assert.Equal(1, game.botCollectBar.checkerStack.Count);
        Assert.Equal(1, Count(game, 1));
    }

    [Fact]
    public void UndoOnDoublesShowsTheDiceLeft()
    {
        // 2-2: the 20 bears off with two dice, the 22 with one; undoing the single one gives one die back.
        var game = Start(new[] { 20, 1, 22, 1, 18, 13 }, new[] { 5, 15 }, true, (2, 2));
        // Lit gives one character per dice marker, "1" when the marker is active, so "0011" means
        // two markers are lit.
        var markers = Object.FindObjectOfType<DiceRoller>().playableMarkers;
        string Lit() { return string.Concat(markers.Select(m => m.activeSelf ? "1" : "0")); }
        // With 2-2, bearing off from 20 takes two dice and from 22 one. Undoing the 22 leaves two
        // dice.
        Play.Do("tap P20", "tap CollectBar", "wait 1", "tap P22", "tap CollectBar", "wait 1", "click UndoButton", "wait 1");
        Assert.Equal(2, game.playableDices.Count);
        Assert.Equal("0011", Lit());
        // A move after the two-dice bear-off, undone, then both dice played: no marker stays lit.
        Play.Do("tap P18", "tap P20", "wait 1", "click UndoButton", "wait 1");
        Assert.Equal("0011", Lit());
        Play.Do("tap P18", "tap P20", "wait 1", "tap P18", "tap P20", "wait 1");
        Assert.Empty(game.playableDices);
        Assert.Equal("0000", Lit());
    }

    [Fact]
    public void BearingOffUsesALargerDieAndWinsAGammon()
    {
        // Rolling 6-1, the checker on 21 needs only 3 to bear off. With no checker farther back,
        // the larger die 6 is used for it.
        var game = Start(new[] { 21, 1, 23, 1 }, new[] { 5, 15 }, true, (6, 1));
        int level = (int)Play.Db($"Users/{Play.Uid}/Progression/Level");
        Assert.Contains("movable: P21 P23\n", Play.Show().Replace("\r", ""));
        Play.Do("tap P21", "tap CollectBar", "wait 1");
        Assert.Equal(1, game.ourCollectBar.checkerStack.Count);
        // Undo puts the borne-off checker back on its point.
        Play.Do("click UndoButton", "wait 1");
        Assert.Equal(0, game.ourCollectBar.checkerStack.Count);
        Assert.Equal(1, Count(game, 21));
        Play.Do("tap P21", "tap CollectBar", "wait 1");
        Assert.Equal(1, game.ourCollectBar.checkerStack.Count);
        // Only the 1 is left, which bears off the checker on 23 and ends the game.
        Assert.Equal(new[] { 1 }, game.playableDices);
        Play.Do("tap P23", "tap CollectBar", "wait 2");
        Assert.Equal("Result", Host.ActiveScene);
        // The bot has borne off none of its checkers, so the win is recorded as "gw".
        Assert.Equal("gw", User.Instance.ResultPlayer1);
        Assert.NotNull(GameObject.Find("GWinner(Clone)"));
        // Checks a 200 XP gain, counting 192 XP for each level crossed: after one level up, XP
        // reading 8 gives 8 + 192 = 200.
        Assert.Equal(200, (int)Play.Db($"Users/{Play.Uid}/Progression/XP") % 192 + 192 * ((int)Play.Db($"Users/{Play.Uid}/Progression/Level") - level));
        Assert.Equal(level + 1, (int)Play.Db($"Users/{Play.Uid}/Progression/Level"));
        Play.Do("wait 3", "click Home", "wait 3");
        Assert.Equal("Lobby", Host.ActiveScene);
    }

    [Fact]
    public void BotNeverLandsOnTheHumansPointsAndLeavesNoDice()
    {
        // With 2-1 the bot's blot on 13 could only reach the player's points of two (12, 11): it cannot move.
        var game = Start(new[] { 11, 2, 12, 2, 18, 11 }, new[] { 13, 1, 0, 14 }, false, (1, 1));
        Play.Do("click RollButton", "wait 2");
        Play.Do("tap P18", "tap P19", "wait 1", "tap P18", "tap P19", "wait 1", "tap P19", "tap P20", "wait 1", "tap P19", "tap P20", "wait 1", "click DoneButton");
        Load(2, 1);
        Play.Do("wait 6");
        // The bot's blot on 13 could only land on 12 or 11 with its 2-1, and the player holds
        // both. Its other fourteen sit on 0 and cannot bear off while the blot is out, so the bot
        // makes no move.
        Assert.True(Count(game, 12) == 2 && Mine(game, 12) && Count(game, 11) == 2 && Mine(game, 11));
        Assert.True(Count(game, 13) == 1 && !Mine(game, 13));
        Assert.Equal(15, BotOnBoard(game));
        Assert.Equal(PlayerID.PlayerA, TurnManager.Turn);
        // The bot's unused dice are gone: before rolling, a tap moves nothing.
        Assert.Empty(game.playableDices);
        // With no dice left, tapping 12 then 13 leaves point 12 unchanged.
        Play.Do("tap P12", "tap P13", "wait 1");
        Assert.Equal(2, Count(game, 12));
    }

    [Fact]
    public void BotMovesItsLoneCheckerAndBearsOff()
    {
        // All the bot's checkers are home and the player still sits there: the bot's lone checker on 4 moves with the 4,
        // and the 3 bears one off from 2; then the turn comes back.
        var game = Start(new[] { 5, 1, 21, 14 }, new[] { 0, 9, 1, 2, 2, 3, 4, 1 }, true, (1, 1));
        for (int i = 0; i < 4; i++) Play.Do("tap P21", "tap P22", "wait 1");
        Play.Do("click DoneButton");
        Load(3, 4);
        Play.Do("wait 8");
        Assert.Equal(PlayerID.PlayerA, TurnManager.Turn);
        // The checker on 4 moved to 0 with the 4, and the 3 bore one off point 2, leaving 10, 2
        // and 2.
        Assert.Contains("P0=10bot P1=2bot P2=2bot", Play.Show());
        Assert.Equal(1, game.botCollectBar.checkerStack.Count);
    }

    [Fact]
    public void BotPlaysItsTurnAndGivesItBack()
    {
        var game = Start(dice: (6, 5));
        // Plays the 6 and 5 from 16 to 22 and 21 and ends the turn.
        Play.Do("tap P16", "tap P22", "wait 1", "tap P16", "tap P21", "wait 1", "click DoneButton");
        Load(3, 1);
        Play.Do("wait 6");
        // 3-1 makes the bot's 5 point (index 4) from 7 and 5.
        Assert.Contains("P4=2bot P5=4bot P7=2bot", Play.Show());
        Assert.Equal(15, BotOnBoard(game));
        Assert.Equal(PlayerID.PlayerA, TurnManager.Turn);
    }

    [Fact]
    public void BotBearsOffAndWins()
    {
        // The bot's 15 checkers wait on its last point; with double ones it bears off four a turn.
        var game = Start(new[] { 5, 15 }, new[] { 0, 15 }, true, (1, 1));
        int xp = (int)Play.Db($"Users/{Play.Uid}/Progression/XP");
        // The player moves four checkers a turn: from 5 to 6 on three turns, then from 6 to 7 once
        // only three remain on 5.
        for (int turn = 0; turn < 4; turn++)
        {
            string from = turn < 3 ? "P5" : "P6", to = turn < 3 ? "P6" : "P7";
            for (int i = 0; i < 4; i++) Play.Do("tap " + from, "tap " + to, "wait 1");
            Play.Do("click DoneButton");
            // Queues the bot's 1-1. On the first three turns a second 1-1 is queued and the long
            // wait covers the bot bearing off four and the player's next roll.
            Load(1, 1);
            Play.Do("wait 1.5");
            if (turn < 3)
            {
                Load(1, 1);
                Play.Do("wait 14");
                // Bearing off four a turn leaves 11, 7 and then 3 of the bot's checkers on point
                // 0.
                Assert.Equal(15 - 4 * (turn + 1), Count(game, 0));
            }
        }
        Play.Do("wait 10");
        Assert.Equal("Result", Host.ActiveScene);
        Assert.Equal("l", User.Instance.ResultPlayer1);
        Assert.NotNull(GameObject.Find("Loser(Clone)"));
        // A loss in which the bot bears off all fifteen is recorded as "l" and still adds 10 XP.
        Assert.Equal(xp + 10, (int)Play.Db($"Users/{Play.Uid}/Progression/XP"));
    }

    [Fact]
    public void ClockRunsOutAndLoses()
    {
        Start();
        string before = GameObject.Find("MyCountdownTimer").GetComponent<Text>().text;
        Play.Do("wait 5");
        Assert.True(int.Parse(GameObject.Find("MyCountdownTimer").GetComponent<Text>().text) < int.Parse(before));
        // After five seconds the timer bar is partly drained, with a fill between 0.5 and 0.95.
        Assert.InRange(GameObject.Find("MyTimer").GetComponent<Image>().fillAmount, 0.5f, 0.95f);
        // A pause of some seconds and a half still lets the clock run out.
        Play.Do("pause");
        // Moving pauseTime back by 2.5 seconds makes the pause look that long; the clock keeps
        // running afterwards and runs out within the next minute, which is recorded as "gl".
        User.Instance.pauseTime = User.Instance.pauseTime.AddSeconds(-2.5);
        Play.Do("resume", "wait 60");
        Assert.Equal("Result", Host.ActiveScene);
        Assert.Equal("gl", User.Instance.ResultPlayer1);
        Assert.NotNull(GameObject.Find("GLoser(Clone)"));
    }

    [Fact]
    public void ResumeKeepsTheMinuteAndAPauseTooLongLoses()
    {
        Random.InitState(11);
        Play.Fresh();
        // Waiting 5.5 seconds rather than Start's ten catches the clock while it still shows the
        // full 60.
        Play.Do("wait 5", "click AcceptermsofService", "click TrainingTile", "wait 5.5");
        var clock = Object.FindObjectOfType<TimeManager>();
        Assert.Equal(60, clock.SecondsLeft);
        Play.Do("pause");
        // A two-second pause takes two seconds off both the clock and its label: 60 becomes 58.
        User.Instance.pauseTime = User.Instance.pauseTime.AddSeconds(-2);
        Play.Do("resume", "wait 0.1");
        Assert.Equal(58, clock.SecondsLeft);
        Assert.Equal("58", GameObject.Find("MyCountdownTimer").GetComponent<Text>().text);
        Play.Do("pause");
        // A 70-second pause is longer than the whole minute, so the game is lost right on resume.
        User.Instance.pauseTime = User.Instance.pauseTime.AddSeconds(-70);
        Play.Do("resume", "wait 1");
        Assert.Equal("Result", Host.ActiveScene);
        Assert.Equal("gl", User.Instance.ResultPlayer1);
    }

    [Fact]
    public void SurrenderAndLeavingLose()
    {
        Start();
        // Surrendering is recorded as a plain loss, "l".
        Play.Do("click SurrenderButton", "wait 1");
        Assert.Equal("Result", Host.ActiveScene);
        Assert.Equal("l", User.Instance.ResultPlayer1);
        Assert.NotNull(GameObject.Find("Loser(Clone)"));

        Start(autoRoll: false);
        Play.Do("wait 3");
        // With Autoroll off, the roll button is shown and no dice are in play until it is pressed.
        Assert.Contains("RollButton", Play.Show().Split('\n').Single(l => l.Contains("buttons:")));
        Assert.Empty(Object.FindObjectOfType<GameController>().playableDices);
        // Leaving the session is recorded as "gl", the same result as running out of time.
        Play.Do("click LeaveTheSession", "wait 1");
        Assert.Equal("gl", User.Instance.ResultPlayer1);
        Assert.NotNull(GameObject.Find("GLoser(Clone)"));
    }

    [Fact]
    public void ResultLabelsNameTheKindOfWin()
    {
        Start();
        // Sets the result code "bw" directly and loads Result. That code has to be shown as the
        // BACKGAMMON win type with the you-win text, both upper-cased.
        Host.Run(() => { User.Instance.ResultPlayer1 = "bw"; SceneManager.LoadScene("Result"); });
        Play.Do("wait 3");
        Assert.Contains("myresultTypeText: " + LanguageDictionary.EN["BACKGAMMON"].ToUpper(), Play.Show());
        Assert.Contains("MyResultText: " + LanguageDictionary.EN["youwin"].ToUpper(), Play.Show());
    }
}
