/*
 * Runs one player's side of a backgammon turn. A dice roll becomes a list of playable die values,
 * the board is scanned to mark points that can move or enter a hit checker, and checkers are borne
 * off until a win is written to the database or the result scene loads. Methods share the dice
 * list, the two marker lists, the active checker and the CanCollect flag. PingDiceRoll starts each
 * turn, and PreResultCheck must run after every change to recompute CanCollect and decide when to
 * offer the Done button.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Firebase;
using Firebase.Database;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class GameController : MonoBehaviour
{

    #region Controller&Modules
    /// <summary>
    /// Currently selected checker; swapped through ChangeActiveChecker so the old one's controller
    /// is deactivated first.
    /// </summary>
    public Checker activeChecker;
    public List<PointsController> pointList;
    public List<PointForBot> pointListForBot;
    /// <summary>
    /// Source points marked as able to move or bear off, as opposed to activatedTargetMarkers,
    /// which holds destination points.
    /// </summary>
    public List<PointsController> activatedPoints;
    public List<PointsController> activatedTargetMarkers;
    public List<HitPointController> hitPointControllers;
    public PlayerID Player { get; set; }

    #endregion

    #region Module
    /// <summary>
    /// Die values still unused this turn: two entries, or four for doubles; each move or collection
    /// removes the values it spends.
    /// </summary>
    public List<int> playableDices;
    public Stack<Played> playedStack;
    public List<Checker> hitCheckers;

    #endregion

    public InputManager inputManager;
    public SoundManager soundManager;
    public BoardController boardController;
    /// <summary>
    /// When true, PingDiceRoll routes to entering a hit checker instead of normal moves.
    /// </summary>
    public bool IsHitChecker { get; set; }
    private MoveManager moveManager;
    public Dice gameDice = new Dice(0,0);
    public GameUIController gameUIController;
    public CollectBarController ourCollectBar;
    public CollectBarController botCollectBar;
    public DBManagementForMain DB;
    public EconomyManager Economy;
    public DiceRoller diceRoller;
    private User user;
    public Queue<Played> botMoveQueue;

    public void Awake()
    {
        // In bot mode the local player is forced to PlayerA and that id is written back to the
        // user, so later string comparisons against "PlayerA" match.
        user = Singleton<User>.Instance;

        if (user.IsBotOn)
        {
            Player = PlayerID.PlayerA;
            user.PlayerID = "PlayerA";
        }
        else 
        { 
            Player = user.PlayerID.PlayerIdConvert();
        }

        // Collections are created in Awake so they exist before any Start method that might touch
        // them.
        pointList = new List<PointsController>();
        activatedPoints = new List<PointsController>();
        activatedTargetMarkers = new List<PointsController>();
        hitPointControllers = new List<HitPointController>();
        playableDices = new List<int>();
        playedStack = new Stack<Played>();
        hitCheckers = new List<Checker>();
        botMoveQueue = new Queue<Played>();
    }

    public void Start()
    {
        hitPointControllers = FindObjectsOfType<HitPointController>().ToList();
        DB = Singleton<DBManagementForMain>.Instance;
        Economy = Singleton<EconomyManager>.Instance;
        // Sorting by pointId lets later code index pointList directly with a numeric point id.
        pointList = boardController.pointsList.OrderBy(o => o.pointId).ToList();
        pointListForBot = boardController.pointListForBot.OrderBy(o => o.pointId).ToList();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        diceRoller = gameObject.GetComponent<DiceRoller>();
        moveManager = GetComponent<MoveManager>();
    }

    /// <summary>
    /// Passing null deselects. Because equal values return early, the null path always has a
    /// non-null activeChecker to deactivate.
    /// </summary>
    public void ChangeActiveChecker(Checker newActive = null)
    {
        if (activeChecker == newActive)
            return;
        if (newActive == null)
        {
            if (activeChecker.checkerController != null)
                activeChecker.checkerController.Deactivate();
            activeChecker = null;
            return;
        }
        if (activeChecker != null)
        {
            if (activeChecker.checkerController != null)
                activeChecker.checkerController.Deactivate();
        }

        ClearTargetMarks();
        activeChecker = newActive;

        // && binds tighter than ||, so this is true on the human's turn in bot mode, or whenever
        // the bot is off; only then does the selection sound play.
        if (user.IsBotOn && TurnManager.Turn == PlayerID.PlayerA || !Singleton<User>.Instance.IsBotOn)
        {
            activeChecker.checkerController.Activate();
            soundManager.PlaySoundEffect(soundManager.down);
        }
        activeChecker.checkerController.Activate();
    }

    /// <summary>
    /// Each roll resets the dice and the played stack. Rolling 3 and 3 gives [3,3,3,3] and flags a
    /// double; rolling 2 and 5 gives [2,5].
    /// </summary>
    public void PingDiceRoll()
    {
        playableDices.Clear();
        playedStack.Clear();

        if (gameDice.roll1 == gameDice.roll2)
        {
            for (int i = 0; i < 4; i++)
            {
                playableDices.Add(gameDice.roll1);
            }
            diceRoller.doubleDice = true;
        }
        else
        {
            playableDices.Add(gameDice.roll1);
            playableDices.Add(gameDice.roll2);
        }

        if (user.IsBotOn && TurnManager.Turn == PlayerID.PlayerA)
        {
            diceRoller.ActivatePlayableMarkers();
        }
        else if (!user.IsBotOn)
        {
            diceRoller.ActivatePlayableMarkers();
        }
        
        gameUIController.isRolled = true;
        // Descending order puts the largest die first, e.g. [2,5] becomes [5,2]; the sum and
        // multiple rules in collecting read playableDices[0] and First().
        if (TurnManager.Turn == Player)
        {
            playableDices.Sort();
            playableDices.Reverse();

            if (!IsHitChecker)
                AlertMovablePoints();
            else
                AlertPointsToPutChecker();
        }        
    }
    /// <summary>
    /// Entering from the bar targets the point whose id is the die minus one, so a die of 3 targets
    /// point 2. The first hit checker owned by Player is selected as the piece to enter.
    /// </summary>
    public void AlertPointsToPutChecker()
    {
        ClearMovableMarks();
        if (playableDices.Count == 0)
            return;
        ChangeActiveChecker(hitCheckers.First(x => x.owner == Player));
        for (int i = 0; i < playableDices.Count; i++)
        {
            if (IsPointAvailable(playableDices[i] - 1))
            {
                PointsController result = pointList.Find(x => (int)x.pointId == playableDices[i] - 1);
                activatedPoints.Add(result);
                result.ActivateMarker();

                pointList[playableDices[i] - 1].AlertPointforDiceResult();
            }

        }
        // No entry point is open, so the remaining dice are dropped, the selection cleared, and
        // PreResultCheck offers Done.
        if (activatedPoints.Count == 0)
        {
            playableDices.Clear();
            ChangeActiveChecker();
            PreResultCheck();
        }
    }

    /// <summary>
    /// Marks each point topped by Player's checker where at least one die lands on an available
    /// point, then refreshes CanCollect and adds bear-off markers when collecting is allowed.
    /// </summary>
    public void AlertMovablePoints()
    {
        ClearMovableMarks();
        if (playableDices.Count == 0)
            return;
        if (IsHitChecker)
        {
            AlertPointsToPutChecker();
            return;
        }
        foreach (PointsController pCon in pointList.Where(a => a.checkerStack.Count > 0 && a.checkerStack.Peek().owner == Player))
        {
            for (int i = 0; i < playableDices.Count; i++)
            {
                if (IsPointAvailable((int)pCon.pointId + playableDices[i]))
                {
                    if (!activatedPoints.Contains(pCon))
                    {
                        activatedPoints.Add(pCon);
                        pCon.ActivateMarker();
                    }

                }
                else continue;

            }
        }
        PreResultCheck();
        if (CanCollect)
            AlertAndMarkCollectablePoints();

    }

    /// <summary>
    /// Marks points whose collect distance equals a die exactly. With no exact match, the furthest
    /// checker may still be marked when the highest die exceeds its distance.
    /// </summary>
    private void AlertAndMarkCollectablePoints()
    {
        if (playableDices.Count == 0)
            return;
        List<PointsController> pointCons = pointList.Where(r => r.checkerStack.Count > 0 && r.checkerStack.Peek().owner == Player).ToList();
        if (pointCons.Count == 0)
            return;
        var exactMatches = 0;
        for (int i = 0; i < playableDices.Count; i++)
        {
            
            if (pointCons.Find(x => x.pointId.GetCollectId() == playableDices[i]) != null)
            {
                PointsController target = pointCons.Find(x => x.pointId.GetCollectId() == playableDices[i]);
                activatedPoints.Add(target);
                target.ActivateMarker();
                exactMatches++;
            }
            
        }
        if (exactMatches == 0)
        {

            try
            {
                // maxVal is the distance of Player's furthest checker: if the lowest occupied id
                // is 20, maxVal is 4, and a 6 may bear it off.
                int maxVal = 24 - pointCons.Min(x => (int)x.pointId);

                if (maxVal < playableDices.Max())
                {
                    Debug.Log(((PointId)maxVal).GetReverseId());
                    PointsController target = pointCons.Find(x => (int)x.pointId.GetReverseId() + 1 == maxVal);
                    Debug.Log(target);
                    activatedPoints.Add(target);
                    target.ActivateMarker();
                }
                
            }
            catch
            {
                Debug.LogError("not supposed to be here");
            }
        }

    }
    /// <summary>
    /// Called for a selected source point id; marks combined-dice destinations first, then each
    /// single-die destination, and adds them to activatedTargetMarkers.
    /// </summary>
    public void MarkAvailablePoints(int intID)
    {
        MarkAvailablePointsForSum(intID);
        for (int i = 0; i < playableDices.Count; i++)
        {
            if (playableDices[i] + intID < pointList.Count)
            {

                if (IsPointAvailable(playableDices[i] + intID))
                {
                    pointList[playableDices[i] + intID].AlertPointforDiceResult();
                    activatedTargetMarkers.Add(pointList[playableDices[i] + intID]);
                }
            }
            else continue;

        }
        if (!inputManager.isDrag)
            ClearMovableMarks();

    }
    /// <summary>
    /// Walks a running total through the dice, e.g. source 4 with [5,2] checks 9 then 11. A blocked
    /// point stops the walk, since later sums would pass through it; totals past the board are
    /// skipped.
    /// </summary>
    private void MarkAvailablePointsForSum(int intID)
    {
        int total = intID;
        for (int i = 0; i < playableDices.Count; i++)
        {
            total += playableDices[i];

            if (total < pointList.Count)
            {

                if (IsPointAvailable(total))
                {
                    pointList[total].AlertPointforDiceResult();
                    activatedTargetMarkers.Add(pointList[total]);
                }
                else break;
            }
            else continue;
        }
        if (!inputManager.isDrag)
            ClearMovableMarks();
    }

    /// <summary>
    /// Besides hiding source markers, point P1 has its isOkToMove flag reset.
    /// </summary>
    public void ClearMovableMarks()
    {
        foreach (PointsController pCon in activatedPoints)
        {
            pCon.DeactivateMarker();
            if (pCon.pointId == PointId.P1)
                pCon.isOkToMove = false;
        }
        activatedPoints.Clear();
    }
    public void ClearTargetMarks()
    {
        foreach (PointsController pCon in activatedTargetMarkers)
        {
            pCon.DeactivateDestinationMarker();
        }
    }

    /// <summary>
    /// A point with zero or one checker is open (a lone checker can be hit); otherwise only
    /// Player's own stack is. Ids beyond the last index count as closed.
    /// </summary>
    private bool IsPointAvailable(int pointId)
    {
        if (pointId > pointList.Count - 1)
            return false;
        PointsController pCon = pointList.Find(x => (int)x.pointId == pointId);
        if (pCon.checkerStack.Count <= 1)
            return true;
        return pCon.checkerStack.Peek().owner == Player;
    }

    /// <summary>
    /// True only if the opponent has a hit checker and points 18–23 each hold two or more checkers
    /// topped by Player. A true result also shows the "+15 XP" popup and records it in the economy,
    /// so every true call repeats those effects.
    /// </summary>
    public bool IsSchoolBreakForOpponent()
    {
        for (int i = 18; i < 24; i++)
        {

            PointsController pCon = pointList.Find(x => (int)x.pointId == i);

            if (!hitCheckers.Any(x => x.owner != Player) || pCon.checkerStack.Count < 2 || pCon.checkerStack.Peek().owner != Player)
                return false;
        }
        GameObject.Find("IngamePopUp").transform.GetChild(0).GetComponent<Text>().text = "+15 XP";
        GameObject.Find("IngamePopUp").GetComponent<Animator>().SetTrigger("Play");
        Economy.SetSchoolClosedPoint();
        return true;
    }

    /// <summary>
    /// True only when Player has a hit checker and each of points 0–5 holds two or more checkers
    /// with the opponent's on top.
    /// </summary>
    public bool IsSchoolBreak()
    {
        if (hitCheckers.Any(x => x.owner == Player))
        {
            for (int i = 0; i < 6; i++)
            {
                PointsController pCon = pointList.Find(x => (int)x.pointId == i);
                if (pCon.checkerStack.Count < 2 || pCon.checkerStack.Peek().owner == Player)
                    return false;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Set by PreResultCheck when every checker Player still has on the board is within 6 of
    /// bearing off.
    /// </summary>
    public bool CanCollect { get; set; }


    /// <summary>
    /// Tries four rules in order: a die equal to the distance; the sum of the two largest dice; for
    /// three or more dice, a multiple of the first die not needing more dice than remain (doubles
    /// [2,2,2,2] and distance 6 give 3); or the furthest checker with a larger die. Any exception
    /// yields false.
    /// </summary>
    public bool IsCheckerAvailableToCollect()
    {
        try
        {
            int collectDistance = activeChecker.checkerController.owner.pointId.GetCollectId();
            if (playableDices.Contains(collectDistance))
                return true;
            else if (playableDices.Count > 1 && collectDistance == playableDices[0] + playableDices[1])
            {
                Debug.Log("total have");
                return true;
            }
            else if (playableDices.Count > 2 && collectDistance % playableDices.First() == 0 && collectDistance / playableDices.First() <= playableDices.Count)
            {
                Debug.LogError(collectDistance / playableDices.First());
                Debug.Log("multi have");
                return true;
            }
            else
            {
                PointsController[] maxOfOurs = pointList.Where(r => r.checkerStack.Count > 0 && r.checkerStack.Peek().owner == Player).ToArray();
                int maxVal = 24 - maxOfOurs.Min(x => (int)x.pointId);
                if (collectDistance == maxVal && playableDices.Max() > maxVal)
                {
                    return true;
                }
                else
                    return false;
            }
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// Checks the bear-off rules against Player's occupied points.
    /// </summary>
    bool IsAnyCheckerToCollect()
    {
        foreach (PointsController pCon in pointList.Where(a => a.checkerStack.Count > 0 && a.checkerStack.Peek().owner == Player))
        {
            if (playableDices.Contains(pCon.pointId.GetCollectId()))
                return true;
            PointsController[] maxOfOurs = pointList.Where(r => r.checkerStack.Count > 0 && r.checkerStack.Peek().owner == Player).ToArray();
            int maxVal = 24 - maxOfOurs.Min(x => (int)x.pointId);
            if (playableDices.Max() > maxVal)
                return true;
            else
                  return false;

        }
        return false;

    }
    /// <summary>
    /// Recomputes CanCollect: a furthest checker at id 18 gives maxVal 6 (true), at 17 gives 7
    /// (false). It then offers Done on Player's turn when no dice are left, or nothing is marked
    /// and nothing can be borne off.
    /// </summary>
    public void PreResultCheck()
    {
        PointsController[] maxOfOurs = pointList.Where(r => r.checkerStack.Count > 0 && r.checkerStack.Peek().owner == Player).ToArray();
        if (maxOfOurs.Length == 0)
            return;
        int maxVal = 24 - maxOfOurs.Min(x => (int)x.pointId);
        if (maxVal <= 6)
            CanCollect = true;
        else
        {
            CanCollect = false;
        }

        if (playableDices.Count == 0 && TurnManager.Turn == Player)
        {
            gameUIController.ActivateDoneButton();
        }
        else if (activatedPoints.Count == 0 && TurnManager.Turn == Player && !CanCollect)
        {
            gameUIController.ActivateDoneButton();
        }
        else if (activatedPoints.Count == 0 && TurnManager.Turn == Player && CanCollect && !IsAnyCheckerToCollect())
        {
            gameUIController.ActivateDoneButton();
        }
    }
    /// <summary>
    /// Applies the first matching rule from IsCheckerAvailableToCollect, spends those dice through
    /// the move manager, then checks for a win before refreshing markers and the Done state.
    /// </summary>
    public void CollectChecker()
    {
        if (CanCollect && IsCheckerAvailableToCollect())
        {
            int collectDistance = activeChecker.checkerController.owner.pointId.GetCollectId();
            if (playableDices.Count > 0)
            {
                if (playableDices.Contains(collectDistance))
                {
                    Debug.Log("bura");
                    playableDices.Remove(collectDistance);
                    moveManager.CollectChecker(collectDistance);
                    activeChecker.checkerController.Collect(activeChecker);
                }
                else if (playableDices.Count > 1 && collectDistance == playableDices[0] + playableDices[1])
                {
                    Debug.Log("total have in");
                    // The spent dice are recorded as [second, first]. Removing by value twice
                    // empties both entries, e.g. [5,2] becomes [].
                    List<int> totalHave = new List<int> { playableDices[1], playableDices[0] };
                    playableDices.Remove(playableDices[1]);
                    playableDices.Remove(playableDices[0]);
                    moveManager.CollectChecker(collectDistance, totalHave);
                    activeChecker.checkerController.Collect(activeChecker);
                }
                else if (playableDices.Count > 2 && collectDistance % playableDices.First() == 0 && collectDistance / playableDices.First() <= playableDices.Count)
                {
                    Debug.Log("multi have in");
                    List<int> multiHave = new List<int>();
                    // With doubles [2,2,2,2] and distance 6 the multiplier is 3, so three values
                    // of 2 are recorded and three entries removed, leaving one die.
                    int multiplier = collectDistance / playableDices.First();
                    Debug.Log(multiplier + "-" + collectDistance + "-" + playableDices.First());
                    for (int i = 0; i < multiplier; i++)
                    {
                        Debug.Log("Removing");
                        multiHave.Add(playableDices.First());
                        playableDices.RemoveAt(playableDices.Count - 1);
                    }
                    moveManager.CollectChecker(collectDistance, multiHave);
                    activeChecker.checkerController.Collect(activeChecker);
                    Debug.LogWarning(playableDices.Count + " remaining");
                }
                else
                {
                    Debug.Log("sura");
                    // Furthest-checker case: the largest die is spent even though it exceeds the
                    // distance.
                    moveManager.CollectChecker(playableDices.Max());
                    activeChecker.checkerController.Collect(activeChecker);
                    playableDices.Remove(playableDices.Max());
                }

                if (playableDices.Count == 0)
                {
                    gameUIController.ActivateDoneButton();
                }
            }
            else
            {
                Debug.Log("playable dice yok");
                gameUIController.ActivateDoneButton();
            }

            if (CheckWinCondition())
            {
                if (!user.IsBotOn)
                {
                    string result = GammonBackgammonCheck();
                    string opponentResult = string.Empty;

                    // Each winner code maps to its loser counterpart; an unmatched code leaves the
                    // opponent result empty.
                    switch (result)
                    {
                        case "w":
                            opponentResult = "l";
                            break;
                        case "gw":
                            opponentResult = "gl";
                            break;
                        case "bw":
                            opponentResult = "bl";
                            break;
                        default:
                            break;
                    }

                    // The database takes PlayerA's result first and PlayerB's second, so the pair
                    // is swapped when the local player is PlayerB.
                    if (user.PlayerID == "PlayerA")
                    {
                        DB.SetWinnerLoser(result, opponentResult);
                    }
                    else if (user.PlayerID == "PlayerB")
                    {
                        DB.SetWinnerLoser(opponentResult, result);
                    }
                }
                else
                {
                    user.ResultPlayer1 = GammonBackgammonCheck();
                    SceneManager.LoadScene("Result");
                }

            }
            // Markers are rebuilt after each collection so the remaining dice show fresh options.
            ClearTargetMarks();
            ClearMovableMarks();
            AlertMovablePoints();
            PreResultCheck();
        }
    }

    /// <summary>
    /// Player has won when no occupied point has Player's checker on top.
    /// </summary>
    public bool CheckWinCondition()
    {
        foreach (PointsController pc in pointList.FindAll(d => d.checkerStack.Count > 0))
        {
            if (pc.checkerStack.Peek().owner == Player)
                return false;
        }
        return true;
    }

    public string GammonBackgammonCheck()
    {
        PointsController[] maxOfOpponents = pointList.Where(r => r.checkerStack.Count > 0 && r.checkerStack.Peek().owner != Player).ToArray();
        int maxVal = maxOfOpponents.Min(x => (int)x.pointId);

        // Returns "gw" when the opponent's collected count is zero, otherwise "w".
        if (gameUIController.collectedNoOpp.CollectNoFixer() == 0)
        {
            Debug.LogError("Gammon");
            return "gw";
        }
        Debug.LogError("/normal win");
        return "w";
    }

    /// <summary>
    /// Rewind is allowed before the bear-off phase, and during it only while Player still has a
    /// checker on the board.
    /// </summary>
    public bool ShouldActivateRewindButton()
    {
        if (!CanCollect)
            return true;

        PointsController[] maxOfOurs = pointList.Where(r => r.checkerStack.Count > 0 && r.checkerStack.Peek().owner == Player).ToArray();
        if (maxOfOurs.Length == 0)
            return false;
        return true;
    }

    /// <summary>
    /// Empties all per-game collections; pointList stays empty until refilled as in Start.
    /// </summary>
    public void ResetForPlay()
    {
        Debug.Log("resetting " );
        pointList.Clear() ;
        activatedPoints.Clear() ;
        activatedTargetMarkers.Clear() ;
        hitPointControllers.Clear() ;
        playableDices.Clear() ;
        playedStack.Clear() ;
        hitCheckers.Clear() ;

        ChangeActiveChecker(null);
        
    }
}
