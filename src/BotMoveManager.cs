/*
 * Plays the computer side of a backgammon game. When the player's turn ends, it rolls the dice,
 * waits a random delay and plans every checker move for the roll before any of them is animated.
 * Planning works on pointListForBot, a per-turn snapshot of each point's checker count and top
 * owner. Each pass of BotTurn picks at most one single-die move, queues it in botMoveQueue as a
 * Played, and folds it into the snapshot on the next pass. Candidate lists come from
 * GetAllPossibleMovesForBot, plus GetAllPossibleBearOffForBot once all bot checkers are home, and
 * feed fixed priority scans that stop at the first queued move. BotMoveFromQueue then replays the
 * queue through MoveManager.MoveBot one move at a time, checks for a bot win and hands the turn
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits beside GameController, MoveManager, DiceRoller and GameUIController, which it fetches with
/// GetComponent. Bot checkers are those whose owner is not gameController.Player, and they move
/// toward lower point ids: home is P0–P5 and bar entry is P18–P23.
/// </summary>
public class BotMoveManager : MonoBehaviour
{
    #region Attributes
    GameController gameController;
    DiceRoller diceRoller;
    /// <summary>
    /// Candidate single moves for the larger die, the smaller die, and both dice on one checker.
    /// Each ExNext pairs a source PointsController with a target, and a null target means bearing
    /// off. The lists are rebuilt each pass and emptied by the Try methods once one entry has been
    /// played.
    /// </summary>
    List<ExNext> possibleMovesfromBiggerDiceList;
    List<ExNext> possibleMovesfromSmallerDiceList;
    List<ExNext> possibleMovesfromTotalDiceList;
    /// <summary>
    /// Points holding exactly one bot checker, collected while the move lists are built. The scans
    /// try to move these blots onto a point that is safe or that hits.
    /// </summary>
    List<PointId> possibleBeHitPoints;
    /// <summary>
    /// Bot checkers on the bar for this plan. It is counted at the start of BotTurn and lowered
    /// when a queued move entered from the bar, because gameController.hitCheckers only changes
    /// when the queue is replayed.
    /// </summary>
    int hitCheckerListCount;
    /// <summary>
    /// 4 while a double is being played (four entries after padding), otherwise 2. It selects the
    /// branch in GetAllPossibleMovesForBot.
    /// </summary>
    int diceCount;
    /// <summary>
    /// Number of planning passes BotTurn makes, fixed from the roll before any die is spent.
    /// </summary>
    int diceCountFor;
    /// <summary>
    /// Result of PreResultCheckForBot. It also decides whether CollectCheckerForBot queues
    /// anything.
    /// </summary>
    bool canCollectForBot;
    /// <summary>
    /// Set by CheckWinConditionForBot so that BotMoveFromQueue does not start the player's turn
    /// after the result scene is loaded.
    /// </summary>
    bool botWon;
    /// <summary>
    /// True when the previous pass queued only the first leg of a two-die move. The next pass then
    /// plays willMoveIt without searching.
    /// </summary>
    bool willMoveNextMove;
    /// <summary>
    /// Once set, the remaining passes of BotTurn queue nothing. It is reset at the start of every
    /// bot turn.
    /// </summary>
    bool botCantMove;
    ExNext willMoveIt;
    /// <summary>
    /// When pipCount exceeds this value, FindBestMoveForBot uses its wider home-board scan ranges.
    /// </summary>
    int threshold = 96;
    /// <summary>
    /// Lowest point id whose top checker is PlayerA's, recomputed by BotTurn starting from 23. A
    /// value of 18 or more enables the early hitting and running scans in FindBestMoveForBot.
    /// </summary>
    int minOppPointId = 23;
    /// <summary>
    /// The most recently queued move. BotTurn applies it to the snapshot on the next pass, and
    /// MakeMoveForBot borrows its checker when a second leg's source stack is still empty on the
    /// real board.
    /// </summary>
    Played lastPlayed;
    /// <summary>
    /// Sum of (point id + 1) times checker count over the bot's points in the snapshot, recomputed
    /// in GetAllPossibleMovesForBot. For example, three checkers on P5 add 18.
    /// </summary>
    int pipCount;
    public Coroutine moveAction;
    MoveManager moveManager;
    /// <summary>
    /// The running MoveManager.MoveBot animation. BotMoveFromQueue yields on it so that queued
    /// moves play one after another.
    /// </summary>
    public Coroutine botCoroutine;
    #endregion
    #region Initialize
    /// <summary>
    /// Caches the sibling components and subscribes to turn events: the end of the player's turn
    /// starts the bot, and the start of the player's turn hands control back.
    /// </summary>
    void Start()
    {
        gameController = GetComponent<GameController>();
        moveManager = GetComponent<MoveManager>();
        diceRoller = GetComponent<DiceRoller>();
        // The lists are created once here and then reused and cleared on every planning pass.
        possibleMovesfromBiggerDiceList = new List<ExNext>();
        possibleMovesfromSmallerDiceList = new List<ExNext>();
        possibleMovesfromTotalDiceList = new List<ExNext>();
        possibleBeHitPoints = new List<PointId>();
        // This one object is reused. The two-leg code writes into its fields, while
        // MakeBlockForEmptyForBot replaces it with an entry taken from the smaller list.
        willMoveIt = new ExNext();
        EventManager.EndPlayerTurn += StartBotTurn;
        EventManager.StartPlayerTurn += EndBotTurn;
        EventManager.ResetEvents += ResetEvents;
    }

    /// <summary>
    /// Detaches all three handlers, including this one, so the instance stops reacting to the
    /// static EventManager once events are reset.
    /// </summary>
    void ResetEvents()
    {
        EventManager.EndPlayerTurn -= StartBotTurn;
        EventManager.StartPlayerTurn -= EndBotTurn;
        EventManager.ResetEvents -= ResetEvents;
    }
    #endregion
    #region Controller
    /// <summary>
    /// Plans the whole turn synchronously, then starts the animated replay. Each pass first folds
    /// the previous pass's queued move into the snapshot. It then plays a pending second leg, bears
    /// off, enters from the bar, or runs the general search. Each of these queues at most one move
    /// and removes its die from playableDices.
    /// </summary>
    public void BotTurn()
    {
        gameController.ClearMovableMarks();
        diceRoller.DeactivatePlayableMarkers();
        // The queue and snapshot are cleared first so nothing planned in an earlier turn is
        // replayed or reused.
        gameController.botMoveQueue.Clear();
        gameController.pointListForBot.Clear();
        // Bot status clear
        botWon = false;
        botCantMove = false;
        // Reset so the loop below can lower it to the smallest point id holding a PlayerA top
        // checker.
        minOppPointId = 23;

        // The snapshot keeps only count and top owner per point. Planning changes the snapshot,
        // while the real checker stacks stay untouched until the queue runs.
        foreach (var item in gameController.pointList)
        {
            PointForBot pfb = new PointForBot();
            pfb.pointId = item.pointId;
            pfb.checkerStackCount = item.checkerStack.Count;
            // An empty point is given gameController.Player as owner. Its count of 0 keeps it out
            // of every check that needs an actual checker.
            if (item.checkerStack.Count > 0)
            {
                pfb.owner = item.checkerStack.Peek().owner;

                if (pfb.owner == PlayerID.PlayerA && minOppPointId > (int)pfb.pointId)
                    minOppPointId = (int)pfb.pointId;
            }
            else
                pfb.owner = gameController.Player;

            gameController.pointListForBot.Add(pfb);
        }
        // Only bar checkers whose owner differs from gameController.Player belong to the bot.
        hitCheckerListCount = gameController.hitCheckers.Count(x => x.owner != gameController.Player);
        // A double gives four passes and any other roll two. The count is fixed here even though
        // padding later changes the length of playableDices.
        diceCountFor = gameController.playableDices.Count == 4 ? 4 : 2;
        // Each pass queues at most one move, and the die it uses is removed from playableDices as
        // soon as the move is queued.
        for (int l = 0; l < diceCountFor; l++)
        {
            // Only a pass that queued a move has one to apply.
            if (gameController.botMoveQueue.Count > 0 && moveManager.BotMoved)
            {
                // dicePlayed 0 marks a bear-off. The checker only leaves its source point, because
                // there is no target point.
                if (lastPlayed.dicePlayed == 0)
                {
                    gameController.pointListForBot.Find(a => a.pointId == lastPlayed.ownerOld.pointId).checkerStackCount--;
                }
                else
                {
                    if (lastPlayed.ownerOld != null)
                        gameController.pointListForBot.Find(a => a.pointId == lastPlayed.ownerOld.pointId).checkerStackCount--; //eski point taşın çıktığı için -- yapılıyor
                    else
                        hitCheckerListCount--; //orta alandaki taşın sayacı var onu bir azaltıyorum

                    // Landing on a point recorded as PlayerA's gives it to PlayerB with a count of
                    // 1, which is how a hit shows in the snapshot. Any other target gains one
                    // checker.
                    if (gameController.pointListForBot.Find(a => a.pointId == lastPlayed.ownerNew.pointId).owner == PlayerID.PlayerA)
                    {
                        gameController.pointListForBot.Find(a => a.pointId == lastPlayed.ownerNew.pointId).owner = PlayerID.PlayerB;
                        gameController.pointListForBot.Find(a => a.pointId == lastPlayed.ownerNew.pointId).checkerStackCount = 1;
                    }
                    else
                        gameController.pointListForBot.Find(a => a.pointId == lastPlayed.ownerNew.pointId).checkerStackCount++;
                }
            }
            // Cleared so that the next pass applies only a move this pass actually queues.
            moveManager.BotMoved = false;
            if (!botCantMove)
            {
                // The stored second leg is played without rechecking the snapshot. MakeMoveForBot
                // derives the die from the distance between the two points.
                if (willMoveNextMove)
                {
                    MakeMoveForBot(willMoveIt.exPoint, willMoveIt.nextPoint);
                    willMoveNextMove = false;
                }
                else if (gameController.playableDices.Any())
                {
                    // Rechecked on every pass, because a move planned earlier in this turn can
                    // bring the last checker home.
                    PreResultCheckForBot();
                    if (canCollectForBot)
                    {
                        CollectForBotProcess();
                    }
                    else
                    {
                        // Bar checkers must enter before any other move. If all six entry points
                        // are blocked, the rest of the turn is given up.
                        if (hitCheckerListCount > 0)
                        {
                            if (!IsSchoolBreakForBot())
                                PutHitCheckerToBoardForBot();
                            else
                                botCantMove = true;
                        }
                        else
                        {
                            // Odd Number case process
                            if (gameController.playableDices.Count % 2 == 1)
                                gameController.playableDices.Add(-1);

                            // playableDices has just been padded to an even length, so indexes 0
                            // and 1 exist in the two-dice branch of the search.
                            BotProcess();
                        }
                    }
                }
            }
        }
        // The replay starts only after planning ends, so the real board does not change while
        // moves are being chosen.
        StartCoroutine(BotMoveFromQueue());
    }
    /// <summary>
    /// Replays the queued moves in order, with a 0.8 second pause before each. Yielding on
    /// botCoroutine waits for the previous MoveBot animation to finish before the next checker is
    /// chosen from the real board.
    /// </summary>
    IEnumerator BotMoveFromQueue()
    {
        foreach (var item in gameController.botMoveQueue)
        {           
            yield return botCoroutine;
            yield return new WaitForSeconds(0.8f);
            if (item.isPutChecker)
            {
                // The entering checker is taken from the bar at replay time (the first bot checker
                // in hitCheckers), not from the checker recorded in Played.
                var removedChecker = gameController.hitCheckers.First(x => x.owner != gameController.Player);
                gameController.hitCheckers.Remove(removedChecker);
                removedChecker.checkerController.owner = item.ownerNew;
                gameController.ChangeActiveChecker(removedChecker);
                gameController.activatedPoints.Clear();
                GetComponent<GameUIController>().ChangeHitTextOpp();
            }
            else if (item.dicePlayed == 0)
            {
                // For a bear-off, the top checker of the source point becomes active and its
                // controller owner is set to that point. MoveBot then runs with a null target.
                gameController.ChangeActiveChecker(item.ownerOld.checkerStack.Peek());
                gameController.activeChecker.checkerController.owner = item.ownerOld;
            }
            else
            {
                // The source stack is read only now, after earlier queued moves have run, so the
                // active checker is whichever one is on top at this moment.
                gameController.ChangeActiveChecker(item.ownerOld.checkerStack.Peek());
            }
            
            // The next iteration waits on this coroutine before starting another move.
            botCoroutine = StartCoroutine(moveManager.MoveBot(item.ownerNew, item.dicePlayed, item.isPutChecker));
        }
        // Pauses after the last move is started, before the dice are cleared and the result is
        // checked.
        yield return new WaitForSeconds(1f);
        // Dice the bot could not use, and their -1 padding, end with its turn.
        gameController.playableDices.Clear();
        CheckWinConditionForBot();
        if (!botWon)
            TurnManager.StartPlayerTurn();
    }

    /// <summary>
    /// Runs on every EndPlayerTurn event, but acts only when it is not the player's turn and the
    /// bot option is on.
    /// </summary>
    void StartBotTurn()
    {
        if (!TurnManager.PlayerTurn && Singleton<User>.Instance.IsBotOn)
        {
            StartCoroutine(StartBotCoroutine());
        }
    }
    /// <summary>
    /// Rolls the dice through DiceRoller, waits a random 0.6 to 3 seconds, then plans the turn.
    /// </summary>
    IEnumerator StartBotCoroutine()
    {
         yield return StartCoroutine(diceRoller.DiceRollControlForBot());
         yield return new WaitForSeconds(Random.Range(0.6f, 3f));
         BotTurn();
    }
    /// <summary>
    /// Handler for StartPlayerTurn. With the bot on, turn ownership goes back to
    /// gameController.Player.
    /// </summary>
    void EndBotTurn()
    {
        if (Singleton<User>.Instance.IsBotOn)
        {
            TurnManager.Turn = gameController.Player;
            TurnManager.PlayerTurn = true;
        }
    }
    #endregion
    #region Bot Algorithm
    /// <summary>
    /// General search for one move when not bearing off. If every candidate list is empty, the bot
    /// stops for the rest of the turn.
    /// </summary>
    void BotProcess()
    {
        GetAllPossibleMovesForBot();
        if (possibleMovesfromBiggerDiceList.Count == 0 && possibleMovesfromSmallerDiceList.Count == 0 && possibleMovesfromTotalDiceList.Count == 0)
            botCantMove = true;
        else
            FindBestMoveForBot();
    }
    /// <summary>
    /// Rebuilds the three candidate lists, the blot list and pipCount from the snapshot. A target
    /// is the source id minus the die. IsPointAvailableForBot rejects off-board targets and points
    /// holding two or more opponent checkers. After sorting, index 0 holds the smaller die (or the
    /// -1 padding) and index 1 the larger.
    /// </summary>
    void GetAllPossibleMovesForBot()
    {
        pipCount = 0;

        // Padding with -1 keeps the count even. A single remaining die becomes [-1, d] after
        // sorting, and three dice left from a double become four.
        if (gameController.playableDices.Count % 2 == 1)
            gameController.playableDices.Add(-1);

        if (gameController.playableDices.Count == 4)
            diceCount = 4;
        else
            diceCount = 2;

        possibleMovesfromBiggerDiceList.Clear();
        possibleMovesfromSmallerDiceList.Clear();
        possibleMovesfromTotalDiceList.Clear();
        possibleBeHitPoints.Clear();
        // Only points whose top owner is not gameController.Player are bot points, and only these
        // contribute to pipCount and candidates.
        foreach (var point in gameController.pointListForBot.Where(a => a.checkerStackCount > 0 && a.owner != gameController.Player)) //saha dolu ve üzerindeki playerB'ye ait taslar
        {
            pipCount += ((int)point.pointId + 1) * point.checkerStackCount;
            // Blots are recorded only while dice remain.
            if (gameController.playableDices.Count != 0)
                if (point.checkerStackCount == 1)
                    if (!possibleBeHitPoints.Contains(point.pointId))
                        possibleBeHitPoints.Add(point.pointId);
            if (gameController.playableDices.Count != 0)
            {


                gameController.playableDices.Sort();
                if (diceCount == 2) //Normal zar 
                {
                    // Example: a checker on P12 with dice 3 and 5 gives P7 in the bigger list and
                    // P9 in the smaller list.
                    if (IsPointAvailableForBot((int)point.pointId - gameController.playableDices[1]))
                    {
                        ExNext enb = new ExNext
                        {
                            exPoint = gameController.pointList.Find(x => x.pointId == point.pointId),
                            nextPoint = gameController.pointList.Find(x => (int)x.pointId == (int)point.pointId - gameController.playableDices[1])
                        };
                        possibleMovesfromBiggerDiceList.Add(enb);
                    }
                    // Skipped when index 0 is padding, because a die of -1 would move the checker
                    // backward.
                    if (IsPointAvailableForBot((int)point.pointId - gameController.playableDices[0]) && gameController.playableDices[0] != -1)
                    {
                        ExNext enb = new ExNext
                        {
                            exPoint = gameController.pointList.Find(x => x.pointId == point.pointId),
                            nextPoint = gameController.pointList.Find(x => (int)x.pointId == (int)point.pointId - gameController.playableDices[0])
                        };
                        possibleMovesfromSmallerDiceList.Add(enb);
                    }
                    // The combined move needs its final point open and at least one of the two
                    // intermediate points open. With 3 and 5 from P12, that means P4, reached
                    // through P9 or P7.
                    if (IsPointAvailableForBot((int)point.pointId - (gameController.playableDices[0] + gameController.playableDices[1])))
                    {
                        if (IsPointAvailableForBot((int)point.pointId - gameController.playableDices[0]) || IsPointAvailableForBot((int)point.pointId - gameController.playableDices[1]))
                        {
                            // Neither die may be padding, because the combined move spends two
                            // real dice.
                            if (gameController.playableDices[0] != -1 && gameController.playableDices[1] != -1)
                            {
                                ExNext enb = new ExNext
                                {
                                    exPoint = gameController.pointList.Find(x => x.pointId == point.pointId),
                                    nextPoint = gameController.pointList.Find(x => (int)x.pointId == (int)point.pointId - (gameController.playableDices[0] + gameController.playableDices[1]))
                                };
                                possibleMovesfromTotalDiceList.Add(enb);
                            }
                        }
                    }
                }
                else if (diceCount == 4) // Doubles
                {
                    // With a double, each die has the same value, so a stack of two or more can
                    // send one checker with each of two dice. The same ExNext goes into both
                    // lists, which is why the Try methods also remove a used entry from the other
                    // list.
                    if (IsPointAvailableForBot((int)point.pointId - gameController.playableDices[1]) && point.checkerStackCount >= 2)
                    {
                        ExNext enb = new ExNext
                        {
                            exPoint = gameController.pointList.Find(x => x.pointId == point.pointId),
                            nextPoint = gameController.pointList.Find(x => (int)x.pointId == (int)point.pointId - gameController.playableDices[1])
                        };
                        possibleMovesfromBiggerDiceList.Add(enb);
                        possibleMovesfromSmallerDiceList.Add(enb);
                    }
                    // An odd stack adds the move to the bigger list once more, so a stack of three
                    // appears there twice.
                    if (IsPointAvailableForBot((int)point.pointId - gameController.playableDices[1]) && point.checkerStackCount % 2 == 1)
                    {
                        ExNext enb = new ExNext
                        {
                            exPoint = gameController.pointList.Find(x => x.pointId == point.pointId),
                            nextPoint = gameController.pointList.Find(x => (int)x.pointId == (int)point.pointId - gameController.playableDices[1])
                        };
                        possibleMovesfromBiggerDiceList.Add(enb);
                    }
                    // The combined entry for a double spends dices[1] + dices[2] and requires the
                    // one-die intermediate point to be open. These indexes hold real dice even
                    // when index 0 is padding.
                    if (IsPointAvailableForBot((int)point.pointId - (gameController.playableDices[1] + gameController.playableDices[2])) && IsPointAvailableForBot((int)point.pointId - gameController.playableDices[1]))
                    {
                        ExNext enb = new ExNext
                        {
                            exPoint = gameController.pointList.Find(x => x.pointId == point.pointId),
                            nextPoint = gameController.pointList.Find(x => (int)x.pointId == (int)point.pointId - (gameController.playableDices[1] + gameController.playableDices[2]))
                        };
                        possibleMovesfromTotalDiceList.Add(enb);
                    }
                }
            }

        }
    }
    /// <summary>
    /// Adds bear-off candidates (target null) to the lists GetAllPossibleMovesForBot already built.
    /// Bot points are walked from highest id down for each die, starting with the last sorted die.
    /// Odd indexes feed the bigger list and even indexes the smaller. A die d bears off exactly
    /// from point d - 1, a higher point counts as a checker behind, and a lower point may be borne
    /// off only once and only when few checkers sit higher.
    /// </summary>
    void GetAllPossibleBearOffForBot()
    {

        gameController.playableDices.Sort();

        List<PointForBot> ownPoints = gameController.pointListForBot.Where(a => a.checkerStackCount > 0 && a.owner != gameController.Player).OrderByDescending(x => x.pointId).ToList(); // dolu hanelerin oldugu list

        bool tryOnceBiggerDice = false;
        // When index 0 is padding there is no smaller die, so the smaller-die overshoot rule is
        // disabled from the start.
        bool tryOnceSmallerDice = gameController.playableDices[0] == -1;
        //Toplam toplanilan taslar;
        int checkersBehind = 0;
        // The running totals and both tryOnce flags are never reset between dice, so counts from
        // the bigger die carry into the smaller die's pass.
        int checkersBehindForBigger = 0;


        // Example with dice 2 and 5: l = 1 handles the 5 for the bigger list, then l = 0 handles
        // the 2 for the smaller list.
        for (int l = gameController.playableDices.Count - 1; l >= 0; l--)
        {
            foreach (var pa in ownPoints) //Bütün sahadaki taşlar
            {
                if (l % 2 == 0)
                {
                    if ((int)pa.pointId > gameController.playableDices[l] - 1)
                    {
                        checkersBehind += pa.checkerStackCount;
                    }
                    else if ((int)pa.pointId == gameController.playableDices[l] - 1)
                    {
                        // A single checker already claimed by the bigger die through overshoot is
                        // not offered to the smaller die as well.
                        if (!pa.singleCheckerCollectedByBiggerDice)
                        {
                            ExNext enb = new ExNext
                            {
                                exPoint = gameController.pointList.Find(x => x.pointId == pa.pointId),
                                nextPoint = null
                            };
                            possibleMovesfromSmallerDiceList.Add(enb);
                            tryOnceSmallerDice = true;
                        }
                    }
                    if ((int)pa.pointId < gameController.playableDices[l] - 1) //Normal şartlar altında zarlardan kucuk rakamlar
                    {
                        // Overshoot with the smaller die. Since ownPoints is sorted highest first,
                        // the first point that qualifies is the highest one below the die's exact
                        // point.
                        if (!tryOnceSmallerDice && checkersBehind < 2 && !pa.singleCheckerCollectedByBiggerDice)
                        {
                            ExNext enb = new ExNext
                            {
                                exPoint = gameController.pointList.Find(x => x.pointId == pa.pointId),
                                nextPoint = null
                            };
                            possibleMovesfromSmallerDiceList.Add(enb);
                            tryOnceSmallerDice = true;
                        }
                    }
                }
                else
                {
                    // Points beyond the die's reach add to both running totals.
                    if ((int)pa.pointId > gameController.playableDices[l] - 1)
                    {
                        checkersBehind += pa.checkerStackCount;
                        checkersBehindForBigger += pa.checkerStackCount;
                    }
                    else if ((int)pa.pointId == gameController.playableDices[l] - 1)
                    {
                        // Exact bear-off with the bigger die, which has no once-only check.
                        ExNext enb = new ExNext
                        {
                            exPoint = gameController.pointList.Find(x => x.pointId == pa.pointId),
                            nextPoint = null
                        };
                        possibleMovesfromBiggerDiceList.Add(enb);
                        tryOnceBiggerDice = true;
                    }
                    if ((int)pa.pointId <= gameController.playableDices[l] - 1)
                    {
                        // Overshoot with the bigger die is allowed only when no bot checker is
                        // counted on a higher point. For example, a 5 whose highest bot checker
                        // sits on P3 bears off from P3.
                        if (!tryOnceBiggerDice && checkersBehindForBigger < 1)
                        {
                            ExNext enb = new ExNext
                            {
                                exPoint = gameController.pointList.Find(x => x.pointId == pa.pointId),
                                nextPoint = null
                            };
                            possibleMovesfromBiggerDiceList.Add(enb);
                            // The flag lives on the snapshot entry, which is rebuilt each turn, so
                            // the mark lasts only for this planning.
                            if (pa.checkerStackCount == 1)
                                pa.singleCheckerCollectedByBiggerDice = true;
                            tryOnceBiggerDice = true;
                        }
                    }
                }
            }

        }
    }
    /// <summary>
    /// Runs a fixed sequence of target scans and returns as soon as one attempt queues a move
    /// (moveManager.BotMoved). Every loop also stops once playableDices is empty. Checks and
    /// candidates come from the snapshot, so they include moves already planned this turn.
    /// </summary>
    void FindBestMoveForBot()
    {
        moveManager.BotMoved = false;
        // Early scans, used when no PlayerA checker is below P18 and the opponent has nothing on
        // the bar. The bot first hits single opponent checkers from P22 down to P18, then takes
        // any move landing from P18 down to P6, even if it breaks a home block.
        if (minOppPointId >= 18 && !gameController.hitCheckers.Any(x => x.owner == gameController.Player))
        {
            for (int i = (int)PointId.P22; i > (int)PointId.P17 && gameController.playableDices.Count != 0; i--)
            {
                if (CanHitOpponentForBot(i))
                {
                    TryInDiceOrder_Bigger_Small_Total(i, false);
                }
                if (moveManager.BotMoved)
                    return;
            }
            for (int i = (int)PointId.P18; i >= (int)PointId.P6 && gameController.playableDices.Count != 0; i--)
            {
                TryInDiceOrder_Bigger_Small_Total(i, true);
                if (moveManager.BotMoved)
                    return;
            }
        }
        // With pipCount above threshold the home scan covers P6 to P2, otherwise P5 to P2. For
        // each point, the bot first adds a second checker to its own blot there, or else brings
        // two checkers at once. Failing both, it moves its blot from that point onto a safe or
        // hitting point.
        if (pipCount > threshold)
        {
            for (int i = (int)PointId.P6; i >= (int)PointId.P2 && gameController.playableDices.Count != 0; i--)
            {
                if (IsMakingBlockForBot(i))
                {
                    TryInDiceOrder_Bigger_Small_Total(i, false);
                }
                else
                {
                    MakeBlockForEmptyForBot(i);
                }
                if (moveManager.BotMoved)
                    return;


                if (possibleBeHitPoints.Any(x => (int)x == i)) // hit seçeneği varsa
                {
                    TryInDiceOrder_Bigger_Small_Total_WithExPoint(i);
                }
                if (moveManager.BotMoved)
                    return;
            }
        }
        else
        {
            for (int i = (int)PointId.P5; i >= (int)PointId.P2 && gameController.playableDices.Count != 0; i--)
            {
                if (IsMakingBlockForBot(i))
                {
                    TryInDiceOrder_Bigger_Small_Total(i, false);
                }
                else
                {
                    MakeBlockForEmptyForBot(i);
                }
                if (moveManager.BotMoved)
                    return;

                if (possibleBeHitPoints.Any(x => (int)x == i)) // hit seçeneği varsa
                {
                    TryInDiceOrder_Bigger_Small_Total_WithExPoint(i);
                }
                if (moveManager.BotMoved)
                    return;
            }
        }
        // The same three attempts for points P17 to P22, scanned upward.
        for (int i = (int)PointId.P17; i <= (int)PointId.P22 && gameController.playableDices.Count != 0; i++)
        {
            if (IsMakingBlockForBot(i))
            {
                TryInDiceOrder_Bigger_Small_Total(i, false);
            }
            else
            {
                MakeBlockForEmptyForBot(i);
            }
            if (moveManager.BotMoved)
                return;

            if (possibleBeHitPoints.Any(x => (int)x == i)) // hit seçeneği varsa
            {
                TryInDiceOrder_Bigger_Small_Total_WithExPoint(i);
            }
            if (moveManager.BotMoved)
                return;
        }
        // Edge points come next. With pipCount above threshold, i_def 0, 1, 2 map to points 0, 1
        // and 7. Otherwise 0, 1, 2, 3 map to 0, 1, 6 and 7.
        if (pipCount > threshold)
        {
            for (int i_def = 0; i_def < 3 && gameController.playableDices.Count != 0; i_def++)
            {
                int i_new = i_def;
                if (i_new == 2)
                    i_new = 7;


                if (IsMakingBlockForBot(i_new))
                {
                    TryInDiceOrder_Bigger_Small_Total(i_new, false);
                }
                else
                {
                    MakeBlockForEmptyForBot(i_new);
                }

                if (moveManager.BotMoved)
                    return;

                if (possibleBeHitPoints.Any(x => (int)x == i_new)) // hit seçeneği varsa
                {
                    TryInDiceOrder_Bigger_Small_Total_WithExPoint(i_new);
                }
                if (moveManager.BotMoved)
                    return;
            }
        }
        else
        {
            for (int i_def = 0; i_def < 4 && gameController.playableDices.Count != 0; i_def++)
            {
                int i_new = i_def;
                if (i_new > 1)
                    i_new += 4;


                if (IsMakingBlockForBot(i_new))
                {
                    TryInDiceOrder_Bigger_Small_Total(i_new, false);
                }
                else
                {
                    MakeBlockForEmptyForBot(i_new);
                }

                if (moveManager.BotMoved)
                    return;

                if (possibleBeHitPoints.Any(x => (int)x == i_new)) // hit seçeneği varsa
                {
                    TryInDiceOrder_Bigger_Small_Total_WithExPoint(i_new);
                }
                if (moveManager.BotMoved)
                    return;
            }
        }

        // Hits any single opponent checker, scanning from P22 down to P6.
        for (int i = (int)PointId.P22; i > (int)PointId.P5 && gameController.playableDices.Count != 0; i--)
        {
            if (CanHitOpponentForBot(i))
            {
                TryInDiceOrder_Bigger_Small_Total(i, false);
            }
            if (moveManager.BotMoved)
                return;
        }
        // Block-building attempts for the middle points P8 to P16.
        for (int i = (int)PointId.P8; i <= (int)PointId.P16 && gameController.playableDices.Count != 0; i++)
        {
            if (IsMakingBlockForBot(i))
            {
                TryInDiceOrder_Bigger_Small_Total(i, false);
            }
            else
            {
                MakeBlockForEmptyForBot(i);
            }
            if (moveManager.BotMoved)
                return;

            if (possibleBeHitPoints.Any(x => (int)x == i)) // hit seçeneği varsa
            {
                TryInDiceOrder_Bigger_Small_Total_WithExPoint(i);
            }
            if (moveManager.BotMoved)
                return;
        }
        // If the opponent has a checker below P6 or on the bar, stacking onto the bot's own blocks
        // and moving its blots come before any move to P7–P11. Otherwise the two scans run in the
        // reverse order.
        if (IsOpponentThere())
        {
            for (int i = (int)PointId.P23; i >= (int)PointId.P0 && gameController.playableDices.Count != 0; i--)
            {
                if (CanMoveToOwnBlockForBot(i))
                {
                    TryInDiceOrder_Bigger_Small_Total(i, false);
                }
                if (moveManager.BotMoved)
                    return;

                if (possibleBeHitPoints.Any(x => (int)x == i)) // hit seçeneği varsa
                {
                    TryInDiceOrder_Bigger_Small_Total_WithExPoint(i);
                }
                if (moveManager.BotMoved)
                    return;
            }
            for (int i = (int)PointId.P7; i <= (int)PointId.P11 && gameController.playableDices.Count != 0; i++)
            {
                TryInDiceOrder_Bigger_Small_Total(i, false);
                if (moveManager.BotMoved)
                    return;
            }
        }
        else
        {
            for (int i = (int)PointId.P7; i <= (int)PointId.P11 && gameController.playableDices.Count != 0; i++)
            {
                TryInDiceOrder_Bigger_Small_Total(i, false);
                if (moveManager.BotMoved)
                    return;
            }
            for (int i = (int)PointId.P23; i >= (int)PointId.P0 && gameController.playableDices.Count != 0; i--)
            {
                if (CanMoveToOwnBlockForBot(i))
                {
                    TryInDiceOrder_Bigger_Small_Total(i, false);
                }
                if (moveManager.BotMoved)
                    return;

                if (possibleBeHitPoints.Any(x => (int)x == i)) // hit seçeneği varsa
                {
                    TryInDiceOrder_Bigger_Small_Total_WithExPoint(i);
                }
                if (moveManager.BotMoved)
                    return;
            }
        }
        // Last resort: the first target from P23 down that any list can reach is taken, even if it
        // breaks a block.
        for (int i = (int)PointId.P23; i >= (int)PointId.P0 && gameController.playableDices.Count != 0; i--)
        {
            TryInDiceOrder_Bigger_Small_Total(i, true);
            if (moveManager.BotMoved)
                return;
        }
    }

    #endregion
    #region Booleans
    /// <summary>
    /// Queues an ordinary move and spends its die, which is the distance between the points: P12 to
    /// P7 spends a 5. The real source stack of a second leg is still empty during planning, so the
    /// moving checker is then taken from lastPlayed.
    /// </summary>
    void MakeMoveForBot(PointsController exPoint, PointsController nextPoint)
    {
        Checker movingChecker;
        if (exPoint.checkerStack.Count == 0)
        {
            movingChecker = lastPlayed.checkerPlayed;
        }
        else
        {
            movingChecker = exPoint.checkerStack.Peek();
        }
        Played played = new Played
        {
            dicePlayed = (int)exPoint.pointId - (int)nextPoint.pointId, //distanceControlForBot  pointler arasi distance, zari bulmak icin
            checkerPlayed = movingChecker,
            ownerOld = exPoint,
            ownerNew = nextPoint,
            checkerHit = null,
            isPutChecker = false
        };
        gameController.botMoveQueue.Enqueue(played);
        moveManager.BotMoved = true;
        lastPlayed = played;
        // Padding is dropped once a real move is made. List.Remove takes only the first match, so
        // a move spends one die of a double.
        if (gameController.playableDices.Contains(-1))
            gameController.playableDices.Remove(-1);
        gameController.playableDices.Remove((int)exPoint.pointId - (int)nextPoint.pointId);
    }
    /// <summary>
    /// Returns false for off-board ids and for points with two or more of gameController.Player's
    /// checkers. A single such checker (a hit), an empty point and a bot point all count as open.
    /// </summary>
    bool IsPointAvailableForBot(int pointId) // sahada olan point durumu uygunsa True birleşecek
    {
        if (pointId > gameController.pointListForBot.Count - 1)
            return false;
        if (pointId < 0)
            return false;
        PointForBot point = gameController.pointListForBot.Find(x => (int)x.pointId == pointId);
        if (point.checkerStackCount == 1)
        {
            if (point.owner == gameController.Player)
            {
                return true;
            }
        }
        if (point.checkerStackCount > 1 && point.owner == gameController.Player)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// True for a single opponent checker, which landing would hit, or for any point already
    /// holding bot checkers. An empty point gives false.
    /// </summary>
    bool IsPointHaveSameCheckerForBot(int pointId) // sahada olan point durumu uygunsa True  birleşecek
    {
        PointForBot point = gameController.pointListForBot.Find(x => (int)x.pointId == pointId);
        if (point.checkerStackCount == 1)
        {
            if (point.owner == gameController.Player)
            {
                return true;
            }
        }
        if (point.checkerStackCount >= 1 && point.owner != gameController.Player)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// True for a bot point with two or more checkers.
    /// </summary>
    bool CanMoveToOwnBlockForBot(int pointId)
    {
        PointForBot point = gameController.pointListForBot.Find(x => (int)x.pointId == pointId);
        if (point.checkerStackCount >= 2 && point.owner != gameController.Player)
            return true;
        return false;
    }
    /// <summary>
    /// True for a bot point with exactly one checker.
    /// </summary>
    bool CanRunawayFromHitForBot(int pointId)
    {
        PointForBot point = gameController.pointListForBot.Find(x => (int)x.pointId == pointId);
        if (point.checkerStackCount == 1 && point.owner != gameController.Player)
            return true;
        return false;
    }
    /// <summary>
    /// True when each entry point from P23 down to P18 holds two or more of gameController.Player's
    /// checkers, so no bar checker can enter.
    /// </summary>
    bool IsSchoolBreakForBot()
    {
        for (int i = (int)PointId.P23; i > (int)PointId.P17; i--)
        {
            PointForBot point = gameController.pointListForBot.Find(x => (int)x.pointId == i);
            if (point.checkerStackCount < 2 || point.owner != gameController.Player)
                return false;
        }
        return true;
    }
    /// <summary>
    /// Limited to P0–P6. True when a bot point has exactly two checkers, so moving one would leave
    /// a blot behind.
    /// </summary>
    bool IsBreakingOwnBlockForBot(int pointId)
    {
        if (pointId >= (int)PointId.P0 && pointId <= (int)PointId.P6)
        {
            PointForBot point = gameController.pointListForBot.Find(x => (int)x.pointId == pointId);
            if (point.checkerStackCount == 2 && point.owner != gameController.Player)
                return true;
        }
        return false;
    }
    /// <summary>
    /// True when the point has one bot checker, so a checker landing there makes a pair.
    /// </summary>
    bool IsMakingBlockForBot(int pointId)
    {
        PointForBot point = gameController.pointListForBot.Find(x => (int)x.pointId == pointId);
        if (point.checkerStackCount == 1 && point.owner != gameController.Player)
            return true;
        return false;
    }
    /// <summary>
    /// True for a single opponent checker, which a landing bot checker would hit.
    /// </summary>
    bool CanHitOpponentForBot(int pointId)
    {
        PointForBot point = gameController.pointListForBot.Find(x => (int)x.pointId == pointId);
        if (point.checkerStackCount == 1 && point.owner == gameController.Player)
            return true;
        return false;
    }
    /// <summary>
    /// True when gameController.Player has a checker on any point below P6 or on the bar.
    /// </summary>
    bool IsOpponentThere()
    {
        if (gameController.pointListForBot.Any(x => (int)x.pointId < (int)PointId.P6 && x.checkerStackCount > 0 && x.owner == gameController.Player) || gameController.hitCheckers.Any(x => x.owner == gameController.Player))
            return true;
        return false;
    }
    #endregion
    #region Calls
    /// <summary>
    /// Brings two checkers to point i, one with each die, when i is empty or holds one opponent
    /// checker. The bigger-die move is queued now and the smaller-die move is stored for the next
    /// pass. All lists are cleared so nothing else is tried in this pass.
    /// </summary>
    void MakeBlockForEmptyForBot(int i)
    {
        if (gameController.playableDices.Count >= 2 && possibleMovesfromBiggerDiceList.Any(x => (int)x.nextPoint.pointId == i) && possibleMovesfromSmallerDiceList.Any(x => (int)x.nextPoint.pointId == i))
        {
            if (gameController.pointListForBot.Find(x => (int)x.pointId == i).checkerStackCount == 0 || CanHitOpponentForBot(i))
            {
                ExNext exNextfromBiggerDice = possibleMovesfromBiggerDiceList.Find(x => (int)x.nextPoint.pointId == i);
                ExNext exNextfromSmallerDice = possibleMovesfromSmallerDiceList.Find(x => (int)x.nextPoint.pointId == i);
                //slidelayarak taşları taşıyorum
                if (exNextfromBiggerDice.exPoint.pointId == exNextfromSmallerDice.exPoint.pointId && gameController.pointListForBot.Find(x => x.pointId == exNextfromBiggerDice.exPoint.pointId).checkerStackCount < 2)
                    return;
                // The first move is skipped if it would break a two-checker home block, and then
                // nothing is queued.
                if (!IsBreakingOwnBlockForBot((int)exNextfromBiggerDice.exPoint.pointId))
                {
                    MakeMoveForBot(exNextfromBiggerDice.exPoint, exNextfromBiggerDice.nextPoint);
                    willMoveIt = possibleMovesfromSmallerDiceList.Find(x => (int)x.nextPoint.pointId == i);
                    willMoveNextMove = true;
                    possibleMovesfromTotalDiceList.Clear();
                    possibleMovesfromBiggerDiceList.Clear();
                    possibleMovesfromSmallerDiceList.Clear();
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Works like MakeBlockForEmptyForBot, but queues both moves in the same pass instead of
    /// storing the second one.
    /// </summary>
    void MakeBlockWithDoubleForEmptyForBot(int i)
    {
        if (possibleMovesfromBiggerDiceList.Any(x => (int)x.nextPoint.pointId == i) && possibleMovesfromSmallerDiceList.Any(x => (int)x.nextPoint.pointId == i))
        {
            if (gameController.pointListForBot.Find(x => (int)x.pointId == i).checkerStackCount == 0 || CanHitOpponentForBot(i))
            {
                ExNext exNextfromBiggerDice = possibleMovesfromBiggerDiceList.Find(x => (int)x.nextPoint.pointId == i);
                MakeMoveForBot(exNextfromBiggerDice.exPoint, exNextfromBiggerDice.nextPoint);
                possibleMovesfromTotalDiceList.Clear();
                possibleMovesfromBiggerDiceList.Clear();
                if (possibleMovesfromSmallerDiceList.Any(x => (int)x.nextPoint.pointId == i))
                {
                    ExNext exNextfromSmallerDice = possibleMovesfromSmallerDiceList.Find(x => (int)x.nextPoint.pointId == i);
                    MakeMoveForBot(exNextfromSmallerDice.exPoint, exNextfromSmallerDice.nextPoint);
                    possibleMovesfromSmallerDiceList.Clear();
                }
                return;
            }
        }
    }
    /// <summary>
    /// Enters one bot checker from the bar. Die d enters on point 23 - (d - 1), so a 6 enters on
    /// P18 and a 1 on P23. Hitting is tried first, using the second die's entry and then the first.
    /// Any open entry is tried next in the same order. Dice are used in list order, not sorted
    /// here. If nothing fits, nothing is queued.
    /// </summary>
    public void PutHitCheckerToBoardForBot()
    {
        //Attention zar sırasına göre butun yönelmeler
        gameController.ClearMovableMarks();
        // dices refers to the same list as playableDices, so the die PutProcess removes is gone
        // from both.
        List<int> dices = gameController.playableDices;

        if (dices.Count > 1 && CanHitOpponentForBot(23 - (dices[1] - 1)))
        {

            PointsController pc = gameController.pointList.Find(x => (int)x.pointId == 23 - (dices[1] - 1));
            PutProcess(pc, dices[1]);
        }
        else if (CanHitOpponentForBot(23 - (dices[0] - 1)))
        {
            PointsController pc = gameController.pointList.Find(x => (int)x.pointId == 23 - (dices[0] - 1));
            PutProcess(pc, dices[0]);
        }
        else if (dices.Count > 1 && IsPointAvailableForBot(23 - (dices[1] - 1)))
        {
            PointsController pc = gameController.pointList.Find(x => (int)x.pointId == 23 - (dices[1] - 1));
            PutProcess(pc, dices[1]);
        }
        else if (IsPointAvailableForBot(23 - (dices[0] - 1)))
        {
            PointsController pc = gameController.pointList.Find(x => (int)x.pointId == 23 - (dices[0] - 1));
            PutProcess(pc, dices[0]);
        }


    }

    /// <summary>
    /// Queues the entry as a Played with no source and isPutChecker set, then spends the die. The
    /// next pass lowers hitCheckerListCount when it folds this move into the snapshot.
    /// </summary>
    private void PutProcess(PointsController pc, int dice)
    {
        Checker movingChecker = gameController.hitCheckers.First(x => x.owner != gameController.Player);

        Played played = new Played
        {
            dicePlayed = dice,
            checkerPlayed = movingChecker,
            ownerOld = null,
            ownerNew = pc,
            checkerHit = null,
            isPutChecker = true
        };
        gameController.botMoveQueue.Enqueue(played);
        moveManager.BotMoved = true;

        lastPlayed = played;
        if (gameController.playableDices.Contains(-1))
            gameController.playableDices.Remove(-1);
        gameController.playableDices.Remove(dice);
    }
    /// <summary>
    /// Plays a move landing on point i, looking in the bigger list first, then the smaller, then
    /// the combined one. Unless MustMove is set, a move whose source is a two-checker home block is
    /// refused. After a one-die move the used list is cleared and the same entry is removed from
    /// the other list, since a double can put one entry in both.
    /// </summary>
    void TryInDiceOrder_Bigger_Small_Total(int i, bool MustMove)
    {
        if (possibleMovesfromBiggerDiceList.Any(x => (int)x.nextPoint.pointId == i))
        {
            ExNext exNextfromBiggerDice = possibleMovesfromBiggerDiceList.Find(x => (int)x.nextPoint.pointId == i);
            if (MustMove)
            {
                MakeMoveForBot(exNextfromBiggerDice.exPoint, exNextfromBiggerDice.nextPoint);
                possibleMovesfromBiggerDiceList.Clear();
                possibleMovesfromSmallerDiceList.Remove(exNextfromBiggerDice);
                possibleMovesfromTotalDiceList.Clear();
            }
            else if (!IsBreakingOwnBlockForBot((int)exNextfromBiggerDice.exPoint.pointId))
            {
                MakeMoveForBot(exNextfromBiggerDice.exPoint, exNextfromBiggerDice.nextPoint);
                possibleMovesfromBiggerDiceList.Clear();
                possibleMovesfromSmallerDiceList.Remove(exNextfromBiggerDice);
                possibleMovesfromTotalDiceList.Clear();
            }
        }
        else if (possibleMovesfromSmallerDiceList.Any(x => (int)x.nextPoint.pointId == i))
        {
            ExNext exNextfromSmallerDice = possibleMovesfromSmallerDiceList.Find(x => (int)x.nextPoint.pointId == i);
            if (MustMove)
            {
                MakeMoveForBot(exNextfromSmallerDice.exPoint, exNextfromSmallerDice.nextPoint);
                possibleMovesfromSmallerDiceList.Clear();
                possibleMovesfromBiggerDiceList.Remove(exNextfromSmallerDice);
                possibleMovesfromTotalDiceList.Clear();
            }
            else if (!IsBreakingOwnBlockForBot((int)exNextfromSmallerDice.exPoint.pointId))
            {
                MakeMoveForBot(exNextfromSmallerDice.exPoint, exNextfromSmallerDice.nextPoint);
                possibleMovesfromSmallerDiceList.Clear();
                possibleMovesfromBiggerDiceList.Remove(exNextfromSmallerDice);
                possibleMovesfromTotalDiceList.Clear();
            }
        }
        else if (possibleMovesfromTotalDiceList.Any(x => (int)x.nextPoint.pointId == i))
        {
            ExNext exNextfromTotalDice = possibleMovesfromTotalDiceList.Find(x => (int)x.nextPoint.pointId == i);
            // For a combined move, the first leg is chosen and queued here. The second leg, from
            // that leg's landing point to the final point, is stored in willMoveIt for the next
            // pass.
            if (MustMove)//ilk önce oynayacağı taş belli daha sonra onun arkasındaki taş clearlear
            {
                bool willMoveafterFirst = false;
                bool tryOnceBiggerDice = false;
                ExNext exNextfromBiggerDice = new ExNext();
                ExNext exNextfromSmallerDice = new ExNext();

                if (possibleMovesfromBiggerDiceList.Any(x => x.exPoint.pointId == exNextfromTotalDice.exPoint.pointId))
                {
                    tryOnceBiggerDice = true;
                    exNextfromBiggerDice = possibleMovesfromBiggerDiceList.Find(x => x.exPoint.pointId == exNextfromTotalDice.exPoint.pointId);
                }
                if (possibleMovesfromSmallerDiceList.Any(x => x.exPoint.pointId == exNextfromTotalDice.exPoint.pointId))
                {
                    exNextfromSmallerDice = possibleMovesfromSmallerDiceList.Find(x => x.exPoint.pointId == exNextfromTotalDice.exPoint.pointId);
                    // The smaller die goes first when its landing point holds one opponent
                    // checker, so the move hits on the way. For example, going from P12 to P5 with
                    // 2 and 5, a lone opponent checker on P10 makes the 2 go first, followed by
                    // P10 to P5.
                    if (CanHitOpponentForBot((int)exNextfromSmallerDice.nextPoint.pointId))
                    {
                        willMoveafterFirst = true;
                    }
                }
                if (willMoveafterFirst)
                {
                    MakeMoveForBot(exNextfromSmallerDice.exPoint, exNextfromSmallerDice.nextPoint);
                    willMoveNextMove = true;
                    willMoveIt.exPoint = exNextfromSmallerDice.nextPoint;
                    willMoveIt.nextPoint = exNextfromTotalDice.nextPoint;
                    possibleMovesfromTotalDiceList.Clear();
                    possibleMovesfromBiggerDiceList.Clear();
                    possibleMovesfromSmallerDiceList.Clear();
                }
                else if (tryOnceBiggerDice)
                {
                    // Otherwise the bigger die goes first when a bigger leg from the same source
                    // exists. The smaller leg is the fallback.
                    MakeMoveForBot(exNextfromBiggerDice.exPoint, exNextfromBiggerDice.nextPoint);
                    willMoveNextMove = true;
                    willMoveIt.exPoint = exNextfromBiggerDice.nextPoint;
                    willMoveIt.nextPoint = exNextfromTotalDice.nextPoint;
                    possibleMovesfromTotalDiceList.Clear();
                    possibleMovesfromBiggerDiceList.Clear();
                    possibleMovesfromSmallerDiceList.Clear();
                }
                else
                {
                    MakeMoveForBot(exNextfromSmallerDice.exPoint, exNextfromSmallerDice.nextPoint);
                    willMoveNextMove = true;
                    willMoveIt.exPoint = exNextfromSmallerDice.nextPoint;
                    willMoveIt.nextPoint = exNextfromTotalDice.nextPoint;
                    possibleMovesfromTotalDiceList.Clear();
                    possibleMovesfromBiggerDiceList.Clear();
                    possibleMovesfromSmallerDiceList.Clear();
                }
            }
            else if (!IsBreakingOwnBlockForBot((int)exNextfromTotalDice.exPoint.pointId))
            {
                // Same leg choice as in the MustMove branch, reached only when the source is not a
                // two-checker home block.
                bool willMoveafterFirst = false;
                bool tryOnceBiggerDice = false;
                ExNext exNextfromBiggerDice = new ExNext();
                ExNext exNextfromSmallerDice = new ExNext();

                if (possibleMovesfromBiggerDiceList.Any(x => x.exPoint.pointId == exNextfromTotalDice.exPoint.pointId))
                {
                    tryOnceBiggerDice = true;
                    exNextfromBiggerDice = possibleMovesfromBiggerDiceList.Find(x => x.exPoint.pointId == exNextfromTotalDice.exPoint.pointId);
                }
                if (possibleMovesfromSmallerDiceList.Any(x => x.exPoint.pointId == exNextfromTotalDice.exPoint.pointId))
                {
                    exNextfromSmallerDice = possibleMovesfromSmallerDiceList.Find(x => x.exPoint.pointId == exNextfromTotalDice.exPoint.pointId);
                    if (CanHitOpponentForBot((int)exNextfromSmallerDice.nextPoint.pointId))
                    {
                        willMoveafterFirst = true;
                    }
                }
                if (willMoveafterFirst)
                {
                    MakeMoveForBot(exNextfromSmallerDice.exPoint, exNextfromSmallerDice.nextPoint);
                    willMoveNextMove = true;
                    willMoveIt.exPoint = exNextfromSmallerDice.nextPoint;
                    willMoveIt.nextPoint = exNextfromTotalDice.nextPoint;
                    possibleMovesfromTotalDiceList.Clear();
                    possibleMovesfromBiggerDiceList.Clear();
                    possibleMovesfromSmallerDiceList.Clear();
                }
                else if (tryOnceBiggerDice)
                {
                    MakeMoveForBot(exNextfromBiggerDice.exPoint, exNextfromBiggerDice.nextPoint);
                    willMoveNextMove = true;
                    willMoveIt.exPoint = exNextfromBiggerDice.nextPoint;
                    willMoveIt.nextPoint = exNextfromTotalDice.nextPoint;
                    possibleMovesfromTotalDiceList.Clear();
                    possibleMovesfromBiggerDiceList.Clear();
                    possibleMovesfromSmallerDiceList.Clear();
                }
                else
                {
                    MakeMoveForBot(exNextfromSmallerDice.exPoint, exNextfromSmallerDice.nextPoint);
                    willMoveNextMove = true;
                    willMoveIt.exPoint = exNextfromSmallerDice.nextPoint;
                    willMoveIt.nextPoint = exNextfromTotalDice.nextPoint;
                    possibleMovesfromTotalDiceList.Clear();
                    possibleMovesfromBiggerDiceList.Clear();
                    possibleMovesfromSmallerDiceList.Clear();
                }
            }
        }
    }
    /// <summary>
    /// Moves a checker away from point i, which is used for bot blots. The target must hold a
    /// single opponent checker or bot checkers. List order, clearing and two-leg handling match
    /// TryInDiceOrder_Bigger_Small_Total, but entries are matched by source point and the
    /// block-breaking check is skipped.
    /// </summary>
    void TryInDiceOrder_Bigger_Small_Total_WithExPoint(int i)
    {
        if (possibleMovesfromBiggerDiceList.Any(x => (int)x.exPoint.pointId == i))
        {
            ExNext exNextfromBiggerDice = possibleMovesfromBiggerDiceList.Find(x => (int)x.exPoint.pointId == i);
            if (IsPointHaveSameCheckerForBot((int)exNextfromBiggerDice.nextPoint.pointId))
            {
                MakeMoveForBot(exNextfromBiggerDice.exPoint, exNextfromBiggerDice.nextPoint);
                possibleMovesfromBiggerDiceList.Clear();
                possibleMovesfromSmallerDiceList.Remove(exNextfromBiggerDice);
                possibleMovesfromTotalDiceList.Clear();
            }
        }
        else if (possibleMovesfromSmallerDiceList.Any(x => (int)x.exPoint.pointId == i))
        {
            ExNext exNextfromSmallerDice = possibleMovesfromSmallerDiceList.Find(x => (int)x.exPoint.pointId == i);
            if (IsPointHaveSameCheckerForBot((int)exNextfromSmallerDice.nextPoint.pointId))
            {
                MakeMoveForBot(exNextfromSmallerDice.exPoint, exNextfromSmallerDice.nextPoint);
                possibleMovesfromSmallerDiceList.Clear();
                possibleMovesfromBiggerDiceList.Remove(exNextfromSmallerDice);
                possibleMovesfromTotalDiceList.Clear();
            }
        }
        else if (possibleMovesfromTotalDiceList.Any(x => (int)x.exPoint.pointId == i))
        {
            ExNext exNextfromTotalDice = possibleMovesfromTotalDiceList.Find(x => (int)x.exPoint.pointId == i);
            // For the combined move, only the final point is checked. The first leg's landing
            // point is not.
            if (IsPointHaveSameCheckerForBot((int)exNextfromTotalDice.nextPoint.pointId))
            {
                bool willMoveafterFirst = false;
                bool tryOnceBiggerDice = false;
                ExNext exNextfromBiggerDice = new ExNext();
                ExNext exNextfromSmallerDice = new ExNext();

                if (possibleMovesfromBiggerDiceList.Any(x => x.exPoint.pointId == exNextfromTotalDice.exPoint.pointId))
                {
                    tryOnceBiggerDice = true;
                    exNextfromBiggerDice = possibleMovesfromBiggerDiceList.Find(x => x.exPoint.pointId == exNextfromTotalDice.exPoint.pointId);
                }
                if (possibleMovesfromSmallerDiceList.Any(x => x.exPoint.pointId == exNextfromTotalDice.exPoint.pointId))
                {
                    exNextfromSmallerDice = possibleMovesfromSmallerDiceList.Find(x => x.exPoint.pointId == exNextfromTotalDice.exPoint.pointId);
                    if (CanHitOpponentForBot((int)exNextfromSmallerDice.nextPoint.pointId))
                    {
                        willMoveafterFirst = true;
                    }
                }
                if (willMoveafterFirst)
                {
                    MakeMoveForBot(exNextfromSmallerDice.exPoint, exNextfromSmallerDice.nextPoint);
                    willMoveNextMove = true;
                    willMoveIt.exPoint = exNextfromSmallerDice.nextPoint;
                    willMoveIt.nextPoint = exNextfromTotalDice.nextPoint;
                    possibleMovesfromTotalDiceList.Clear();
                    possibleMovesfromBiggerDiceList.Clear();
                    possibleMovesfromSmallerDiceList.Clear();
                }
                else if (tryOnceBiggerDice)
                {
                    MakeMoveForBot(exNextfromBiggerDice.exPoint, exNextfromBiggerDice.nextPoint);
                    willMoveNextMove = true;
                    willMoveIt.exPoint = exNextfromBiggerDice.nextPoint;
                    willMoveIt.nextPoint = exNextfromTotalDice.nextPoint;
                    possibleMovesfromTotalDiceList.Clear();
                    possibleMovesfromBiggerDiceList.Clear();
                    possibleMovesfromSmallerDiceList.Clear();
                }
                else
                {
                    MakeMoveForBot(exNextfromSmallerDice.exPoint, exNextfromSmallerDice.nextPoint);
                    willMoveNextMove = true;
                    willMoveIt.exPoint = exNextfromSmallerDice.nextPoint;
                    willMoveIt.nextPoint = exNextfromTotalDice.nextPoint;
                    possibleMovesfromTotalDiceList.Clear();
                    possibleMovesfromBiggerDiceList.Clear();
                    possibleMovesfromSmallerDiceList.Clear();
                }
            }
        }
    }
    #endregion
    #region PreResult
    /// <summary>
    /// Bearing off is allowed only when every bot checker in the snapshot is on P0–P5 and none is
    /// on the bar. In addition, home checkers plus checkers already collected plus bear-offs queued
    /// this turn must make 15.
    /// </summary>
    public void PreResultCheckForBot()
    {
        // Sum of checkers in bot home and bot collected area
        int homeCheckersCountForBot = 0;
        foreach (var point in gameController.pointListForBot.Where(a => a.checkerStackCount > 0 && a.owner != gameController.Player))
        {
            if ((int)point.pointId <= 5)
                homeCheckersCountForBot += point.checkerStackCount;
            if ((int)point.pointId > 5)
            {
                canCollectForBot = false;
                return;
            }
        }

        // Checker off board control
        if (hitCheckerListCount > 0)
        {
            canCollectForBot = false;
            return;
        }

        // Sum of removed checkers from board
        homeCheckersCountForBot += gameController.gameUIController.collectedNoOpp;
        // Queued bear-offs are added back because the snapshot has already removed them from their
        // points.
        homeCheckersCountForBot += gameController.botMoveQueue.Count(x => x.dicePlayed == 0);

        // Example: 12 checkers at home, 2 collected and 1 queued bear-off give 15, so collecting
        // is allowed.
        if (homeCheckersCountForBot != 15)
        {
            canCollectForBot = false;
            return;
        }
        canCollectForBot = true;
    }
    /// <summary>
    /// Builds ordinary moves first, then adds bear-offs to the same lists, so the choice below sees
    /// both kinds.
    /// </summary>
    public void CollectForBotProcess()
    {
        possibleMovesfromBiggerDiceList.Clear();
        possibleMovesfromSmallerDiceList.Clear();
        possibleMovesfromTotalDiceList.Clear();
        possibleBeHitPoints.Clear();
        GetAllPossibleMovesForBot();
        GetAllPossibleBearOffForBot();
        if (possibleMovesfromBiggerDiceList.Count == 0 && possibleMovesfromSmallerDiceList.Count == 0 && possibleMovesfromTotalDiceList.Count == 0)// (iki zardan kücük) kücük zar saha harici buyuk zar sahada
            botCantMove = true;
        else
            FindPreResultBestMoveForBot();
    }
    /// <summary>
    /// Queues a bear-off (dicePlayed 0, no target) only while canCollectForBot holds, but always
    /// spends a die: padding first, then the largest or smallest remaining die. It returns true in
    /// every case, so callers always clear their list.
    /// </summary>
    public bool CollectCheckerForBot(PointsController point, bool biggerDice)
    {
        if (canCollectForBot)
        {
            // The recorded checker is whatever is active now. The replay takes the actual checker
            // from the source stack.
            Played played = new Played
            {
                dicePlayed = 0,
                checkerPlayed = gameController.activeChecker,
                ownerOld = point,
                ownerNew = null,
                checkerHit = null,
                isPutChecker = false
            };
            gameController.botMoveQueue.Enqueue(played);

            lastPlayed = played;
            moveManager.BotMoved = true;
        }
        if (gameController.playableDices.Contains(-1))
            gameController.playableDices.Remove(-1);
        if (biggerDice)
            gameController.playableDices.Remove(gameController.playableDices.Max());
        else
            gameController.playableDices.Remove(gameController.playableDices.Min());
        return true;
    }
    /// <summary>
    /// Picks one move or bear-off while all bot checkers are home. If the opponent still has a
    /// checker in the bot's home or on the bar, the bot first moves its own blots before using the
    /// general rule. Without contact it goes straight to the general rule: bear off from the
    /// highest point the die reaches, else move from the highest point.
    /// </summary>
    private void FindPreResultBestMoveForBot()
    {
        List<int> dices = gameController.playableDices;

        if (IsOpponentThere())
        {
            // The bear-off from the highest candidate point is taken when the largest die reaches
            // it. With dice 2 and 5 and candidates on P4 and P2, 5 >= 4 + 1, so the checker on P4
            // is borne off. If the die is too small, nothing is queued in this call.
            if (possibleMovesfromBiggerDiceList.Any(x => x.nextPoint == null))
            {
                ExNext[] exarray = possibleMovesfromBiggerDiceList.Where(x => x.nextPoint == null).ToArray();
                int maxValtoCollect = exarray.Max(x => (int)x.exPoint.pointId);
                if (dices.Max() >= maxValtoCollect + 1)
                {
                    if (CollectCheckerForBot(possibleMovesfromBiggerDiceList.Find(x => (int)x.exPoint.pointId == maxValtoCollect).exPoint, true))
                    {
                        possibleMovesfromBiggerDiceList.Clear();
                    }
                }
            }
            else
            {
                // Rakibin taşı varsa direk oyna, otur, hit etme şansı varsa hit et  removed !! PRİORİTY BUYUK ZARI OYNAMAK
                bool movedWithBiggerDice = false;
                // The bigger list is cleared after a move, so at most one blot moves here.
                foreach (PointForBot pa in gameController.pointListForBot.Where(a => a.checkerStackCount == 1 && a.owner != gameController.Player && (int)a.pointId < 6))
                {
                    if (possibleMovesfromBiggerDiceList.Any(a => a.exPoint.pointId == pa.pointId))
                    {
                        MakeMoveForBot(possibleMovesfromBiggerDiceList.First(a => a.exPoint.pointId == pa.pointId).exPoint, possibleMovesfromBiggerDiceList.First(a => a.exPoint.pointId == pa.pointId).nextPoint);
                        possibleMovesfromBiggerDiceList.Clear();
                        movedWithBiggerDice = true;
                    }
                }
                // Reached with entries left only when no blot was moved. The move then starts from
                // the highest source point that has a real target.
                if (possibleMovesfromBiggerDiceList.Count > 0)
                {
                    // En buyuk point
                    ExNext[] exarray = possibleMovesfromBiggerDiceList.Where(x => x.nextPoint != null).ToArray();
                    int maxValtoMove = exarray.Max(x => (int)x.exPoint.pointId);
                    MakeMoveForBot(possibleMovesfromBiggerDiceList.Find(x => (int)x.exPoint.pointId == maxValtoMove).exPoint, possibleMovesfromBiggerDiceList.Find(x => (int)x.exPoint.pointId == maxValtoMove).nextPoint);
                    possibleMovesfromBiggerDiceList.Clear();
                }
                else if (!movedWithBiggerDice)
                {
                    // The smaller die is tried only when the bigger list was empty from the start
                    // and a real die remains.
                    if (dices.Count != 0 && dices.Min() != -1)
                    {
                        // Rakibin tası varsa direk oyna, otur, hit etme şansı varsa hit et removed !! PRİORİTY KUCUK ZARI OYNAMAK 
                        foreach (PointForBot pa in gameController.pointListForBot.Where(a => a.checkerStackCount == 1 && a.owner != gameController.Player && (int)a.pointId < 6))
                        {
                            if (possibleMovesfromSmallerDiceList.Any(x => x.nextPoint == null && x.exPoint.pointId == pa.pointId)) // Çıkarma Sa Rakip Tası
                            {
                                if (CollectCheckerForBot(possibleMovesfromSmallerDiceList.First(x => x.nextPoint == null && x.exPoint.pointId == pa.pointId).exPoint, false))
                                    possibleMovesfromSmallerDiceList.Clear();
                            }
                            else if (possibleMovesfromSmallerDiceList.Any(a => a.exPoint.pointId == pa.pointId)) //Oynama sa rakip tası var
                            {
                                MakeMoveForBot(possibleMovesfromSmallerDiceList.First(a => a.exPoint.pointId == pa.pointId).exPoint, possibleMovesfromSmallerDiceList.First(a => a.exPoint.pointId == pa.pointId).nextPoint);
                                possibleMovesfromSmallerDiceList.Clear();
                            }
                            else if (possibleMovesfromSmallerDiceList.Any(a => a.nextPoint != null && a.nextPoint.pointId == pa.pointId)) //Oynama sa rakip âşına varıyor
                            {
                                MakeMoveForBot(possibleMovesfromSmallerDiceList.First(a => a.nextPoint != null && a.nextPoint.pointId == pa.pointId).exPoint, possibleMovesfromSmallerDiceList.First(a => a.nextPoint != null && a.nextPoint.pointId == pa.pointId).nextPoint);
                                possibleMovesfromSmallerDiceList.Clear();
                            }
                        }
                        // Each blot action above clears the list, so these follow-up checks run
                        // only when no blot was handled.
                        if (possibleMovesfromSmallerDiceList.Any(x => x.nextPoint == null))
                        {
                            ExNext[] exarray = possibleMovesfromSmallerDiceList.Where(x => x.nextPoint == null).ToArray();
                            int maxValtoCollectSmaller = exarray.Max(x => (int)x.exPoint.pointId);
                            if (dices.Count != 0 && dices.Min() >= maxValtoCollectSmaller + 1)
                            {
                                if (CollectCheckerForBot(possibleMovesfromSmallerDiceList.Find(x => (int)x.exPoint.pointId == maxValtoCollectSmaller).exPoint, false))
                                {
                                    possibleMovesfromSmallerDiceList.Clear();
                                }
                            }
                        }
                        else if (possibleMovesfromSmallerDiceList.Count > 0)
                        {
                            // En buyuk point
                            ExNext[] exarray = possibleMovesfromSmallerDiceList.Where(x => x.nextPoint != null).ToArray();
                            int maxValtoMoveSmaller = exarray.Max(x => (int)x.exPoint.pointId);
                            MakeMoveForBot(possibleMovesfromSmallerDiceList.Find(x => (int)x.exPoint.pointId == maxValtoMoveSmaller).exPoint, possibleMovesfromSmallerDiceList.Find(x => (int)x.exPoint.pointId == maxValtoMoveSmaller).nextPoint);
                            possibleMovesfromSmallerDiceList.Clear();
                        }
                    }
                }
            }
        }
        else
        {
            // Without contact, the bigger die bears off from the highest candidate point it
            // reaches. If there is no bear-off candidate, it moves from the highest point.
            if (possibleMovesfromBiggerDiceList.Any(x => x.nextPoint == null))
            {
                ExNext[] exarray = possibleMovesfromBiggerDiceList.Where(x => x.nextPoint == null).ToArray();
                int maxValtoCollect = exarray.Max(x => (int)x.exPoint.pointId);
                if (dices.Max() >= maxValtoCollect + 1)
                {
                    if (CollectCheckerForBot(possibleMovesfromBiggerDiceList.Find(x => (int)x.exPoint.pointId == maxValtoCollect).exPoint, true))
                    {
                        possibleMovesfromBiggerDiceList.Clear();
                    }
                }
            }
            else if (possibleMovesfromBiggerDiceList.Any(x => x.nextPoint != null))
            {
                // En buyuk point
                ExNext[] exarray = possibleMovesfromBiggerDiceList.Where(x => x.nextPoint != null).ToArray();
                int maxValtoMove = exarray.Max(x => (int)x.exPoint.pointId);
                MakeMoveForBot(possibleMovesfromBiggerDiceList.Find(x => (int)x.exPoint.pointId == maxValtoMove).exPoint, possibleMovesfromBiggerDiceList.Find(x => (int)x.exPoint.pointId == maxValtoMove).nextPoint);
                possibleMovesfromBiggerDiceList.Clear();
            }
            else
            {
                // The smaller die is used only when the bigger list held no candidate and a real
                // die remains.
                if (dices.Count != 0 && dices.Min() != -1)
                {
                    if (possibleMovesfromSmallerDiceList.Any(x => x.nextPoint == null))
                    {
                        ExNext[] exarray = possibleMovesfromSmallerDiceList.Where(x => x.nextPoint == null).ToArray();
                        int maxValtoCollectSmaller = exarray.Max(x => (int)x.exPoint.pointId);
                        if (dices.Count != 0 && dices.Min() >= maxValtoCollectSmaller + 1)
                        {
                            if (CollectCheckerForBot(possibleMovesfromSmallerDiceList.Find(x => (int)x.exPoint.pointId == maxValtoCollectSmaller).exPoint, false))
                            {
                                possibleMovesfromSmallerDiceList.Clear();
                            }
                        }
                    }
                    else if (possibleMovesfromSmallerDiceList.Any(x => x.nextPoint != null))
                    {
                        // En buyuk point
                        ExNext[] exarray = possibleMovesfromSmallerDiceList.Where(x => x.nextPoint != null).ToArray();
                        int maxValtoMoveSmaller = exarray.Max(x => (int)x.exPoint.pointId);
                        MakeMoveForBot(possibleMovesfromSmallerDiceList.Find(x => (int)x.exPoint.pointId == maxValtoMoveSmaller).exPoint, possibleMovesfromSmallerDiceList.Find(x => (int)x.exPoint.pointId == maxValtoMoveSmaller).nextPoint);
                        possibleMovesfromSmallerDiceList.Clear();
                    }
                }
            }
        }



    }
    /// <summary>
    /// The bot has won when no point's top checker is the bot's and none waits on the bar. Only the
    /// top checker is checked, because a point holds checkers of a single owner.
    /// </summary>
    public void CheckWinConditionForBot()
    {
        int oppCount = 0;
        foreach (PointsController point in gameController.pointList.Where(a => a.checkerStack.Count > 0))
        {
            if (point.checkerStack.Peek().owner != gameController.Player)
                oppCount++;
        }
        //opponent tas yoksa kazandim; a checker of the bot's on the bar is still in play
        if (oppCount == 0 && !gameController.hitCheckers.Any(x => x.owner != gameController.Player))
        {
            //Won
            Singleton<User>.Instance.ResultPlayer1 = "l";
            botWon = true;
            SceneManager.LoadScene("Result");
        }
    }
    #endregion
}
