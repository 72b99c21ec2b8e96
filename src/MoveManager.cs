/*
 * Carries out checker moves for the local player, the bot and the remote opponent: it updates
 * point stacks, the bars and the dice, and animates the checker over a few frames. Each player
 * action (Move, PutChecker, CollectChecker) pushes a Played record onto
 * gameController.playedStack, removes the dice it used and hides their dice markers. RewindMove
 * pops those records and undoes them in reverse order. The marker index, the multi-collect
 * counters and the two flags are shared between the forward methods and RewindMove, so they must
 * change in step. When the bot is off, each player action and each rewind is also passed to
 * OpponentMoveController, and MoveOpponent, PutOpponentMove and CollectOpponent apply the other
 * side's moves.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MoveManager : MonoBehaviour
{
    /// <summary>
    /// The board state this class reads and changes: point lists and their checker stacks, the
    /// bars, hitCheckers, playableDices, the active checker and the undo stack.
    /// </summary>
    private GameController gameController { get; set; }
    private OpponentMoveController opponentMoveController;

    public SoundManager soundManager;
    public EconomyManager Economy;
    public DiceRoller diceRoller;
    /// <summary>
    /// Index into diceRoller.playableMarkers of the next marker to hide when doubles are rolled.
    /// Each used die moves it forward by one and each rewind moves it back. With two different
    /// dice, markers 2 and 3 are addressed directly instead.
    /// </summary>
    public int singleMoveMarkerToRemove;
    public GameObject hitHolder;
    public bool BotMoved;
    /// <summary>
    /// Set when a bear-off used more than one die. RewindMove resets it from the popped record
    /// before reading it.
    /// </summary>
    public bool isMultiMove;
    /// <summary>
    /// Number of markers hidden by multi-die bear-offs under doubles. RewindMove consumes it in
    /// steps of 2, 3 or 4.
    /// </summary>
    public int multiCollectToRewind;
    /// <summary>
    /// Counts two-die bear-offs under doubles. This lets a rewind with multiCollectToRewind at 4 or
    /// 3 restore markers in pairs rather than all at once.
    /// </summary>
    public int multiCollectCount;
    /// <summary>
    /// While true, RewindMove skips its one-marker doubles restore and uses the roll1/roll2 branch
    /// instead. It is cleared at the end of every rewind.
    /// </summary>
    public bool isIgnoreNormalRewind;
    public Coroutine moveWrapper;
    /// <summary>
    /// Popup for the +5 shown on a hit. HitChecker sets the text of its first child and fires the
    /// "Play" trigger on its Animator.
    /// </summary>
    public GameObject InGamePopUp;

    // Other Variables
    public int moveCounterForCollect = 0;

    private void Awake()
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {
        // GameController, OpponentMoveController and DiceRoller must sit on this same GameObject,
        // and an object named "SoundManager" must exist. Every other method uses these references.
        gameController = GetComponent<GameController>();
        opponentMoveController = GetComponent<OpponentMoveController>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        Economy = Singleton<EconomyManager>.Instance;
        diceRoller = GetComponent<DiceRoller>();
        BotMoved = false;
    }
  
    /// <summary>
    /// method to move Bot
    /// </summary>
    /// <param name="targetPoint"></param>
    /// <param name="playedDice"></param>
    /// <param name="isPut"></param>
    /// <returns></returns>
    public IEnumerator MoveBot(PointsController targetPoint, int playedDice, bool isPut)
    {
        // Captured before the owner changes, so the point the checker left can be rearranged after
        // the animation.
        PointsController startPoint = gameController.activeChecker.checkerController.owner;

        // A die value of 0 means a bear-off: Collect handles the checker and the coroutine ends
        // after one frame.
        if (playedDice == 0)
        {
            gameController.activeChecker.checkerController.Collect(gameController.activeChecker);
            yield return null;
        }
        else
        {
            // Only a lone Player checker is hit. A point with two or more checkers is never hit
            // here.
            if (targetPoint.checkerStack.Count == 1)
            {
                if (targetPoint.checkerStack.Peek().owner == gameController.Player)
                {
                    HitChecker(targetPoint);
                }
            }

            float duration = 0.25f;
            float startTime = Time.time;
            float overtime = 0f;
            Checker tempChecker = gameController.activeChecker;
            Transform checkerToMove = tempChecker.checkerObject.transform;
            Vector2 startPos = checkerToMove.position;

            // For a put, the checker leaves the bar's stack; its owner is already the target.
            if (isPut)
            {
                // The bot's checker comes off the hitBot bar. The owner is not reassigned in this
                // branch.
                gameController.hitPointControllers.Find(x => x.pointId == PointId.hitBot).checkerStack.Pop();
            }
            else
            {
                gameController.activeChecker.checkerController.owner.checkerStack.Pop();
                gameController.activeChecker.checkerController.owner = targetPoint;
            }

            // The checker is deactivated before the animation starts.
            gameController.activeChecker.checkerController.Deactivate();

            while (overtime < duration)
            {
                overtime += Time.deltaTime;

                // The destination is the slot just past the current top, because the checker is
                // not pushed until after the loop. Points with id below 12 stack with negative y
                // offsets and the others with positive ones. For example, on point 5 with 2
                // checkers the offset is 2 × -checkerHeight. The Lerp factor divides the time
                // elapsed since startTime by overtime / 1.1, and Vector2.Lerp clamps it to 0..1.
                checkerToMove.position = Vector2.Lerp(startPos, new Vector2(targetPoint.transform.position.x, targetPoint.transform.position.y + ((int)targetPoint.pointId < 12 ? targetPoint.checkerStack.Count * -Constants.checkerHeight : targetPoint.checkerStack.Count * Constants.checkerHeight)), (Time.time - startTime) / (overtime / 1.1f));

                yield return new WaitForEndOfFrame();
            }
            startPoint.ArrangeCheckers();
            // The checker joins the target stack only now, so the slot arithmetic above counted
            // the stack without it.
            targetPoint.checkerStack.Push(tempChecker);
            targetPoint.ArrangeCheckers();
        }
    }
    /// <summary>
    /// method to move player
    /// </summary>
    /// <param name="targetPoint">target Point</param>
    /// <returns></returns>
    public IEnumerator Move(PointsController targetPoint)
    {
        
        // Only points marked as valid targets are accepted; for any other point the coroutine does
        // nothing. playedDice is the distance in point ids, for example 5 for a move from point 3
        // to point 8.
        if (targetPoint.isOkToMove)
        {
            // FOR NORMAL SINGLE MOVES
            int playedDice = (int)targetPoint.pointId - (int)gameController.activeChecker.checkerController.owner.pointId;

            // Filled only when no single playable die equals the distance, and then holds the dice
            // the move consumed.
            List<int> multiDiceList = new List<int>();

            //FOR MULTIPLE DICE MOVES
            bool isMultipleDicesPlayed;
            // With more than two dice left (only after doubles), the distance is split into steps
            // of the first die. For example, dice [4,4,4] and distance 12 give three 4s. Otherwise
            // the two remaining dice count only if they sum to the distance. If neither holds,
            // multiDiceList stays empty.
            if (!gameController.playableDices.Contains(playedDice))
            {
                isMultipleDicesPlayed = true;
                if (gameController.playableDices.Count > 2)
                {
                    int dieValue = gameController.playableDices[0];
                    int steps = playedDice / dieValue;
                    for (int i = 0; i < steps; i++)
                    {
                        multiDiceList.Add(dieValue);
                    }
                }
                else if (gameController.playableDices[0] + gameController.playableDices[1] == playedDice)
                {
                    multiDiceList.Add(gameController.playableDices[0]);
                    multiDiceList.Add(gameController.playableDices[1]);
                }
            }
            else
            {
                isMultipleDicesPlayed = false;
            }

            //IF NORMAL MOVE, NOT A DOUBLE DICE SITUATIION
            if (!isMultipleDicesPlayed)
            {
                //FOR NORMAL MOVE
                Played p;//plays the moves in rewind in exact order
                // A lone checker that is not the Player's is hit. The Played record is built
                // before HitChecker pops that checker, so the record still captures it as
                // checkerHit.
                if (targetPoint.checkerStack.Count == 1 && targetPoint.checkerStack.Peek().owner != gameController.Player)
                {
                    p = new Played(playedDice, gameController.activeChecker, gameController.activeChecker.checkerController.owner, targetPoint, targetPoint.checkerStack.Peek());
                    gameController.playedStack.Push(p);
                    HitChecker(targetPoint);

                    // The record is handed to opponentMoveController only when the bot is off.
                    if (!Singleton<User>.Instance.IsBotOn)
                    {
                        opponentMoveController.MoveIdConversion(p);
                    }

                }
                else
                { 
                    p = new Played(playedDice, gameController.activeChecker, gameController.activeChecker.checkerController.owner, targetPoint);
                    gameController.playedStack.Push(p);

                    if (!Singleton<User>.Instance.IsBotOn)
                    {
                        opponentMoveController.MoveIdConversion(p);
                    }
                }
            }
            else
            {
                //FOR DOUBLE DICE MOVE
                int subId = (int)gameController.activeChecker.checkerController.owner.pointId;

                for (int i = 0; i < multiDiceList.Count; i++)
                {
                    subId += multiDiceList[i];
                    int subOwnerId = subId - multiDiceList[i];
                    PointsController subPoint = gameController.pointList.Find(d => (int)d.pointId == subId);
                    PointsController subOwner = gameController.pointList.Find(d => (int)d.pointId == subOwnerId);
                    Played p;//plays the moves in rewind in exact order
                    // Same hit rule as the single move, applied to each intermediate point.
                    if (subPoint.checkerStack.Count == 1 && subPoint.checkerStack.Peek().owner != gameController.Player)
                    {
                        p = new Played(multiDiceList[i], gameController.activeChecker, subOwner, subPoint, subPoint.checkerStack.Peek());
                        gameController.playedStack.Push(p);
                        HitChecker(subPoint);

                        if (!Singleton<User>.Instance.IsBotOn)
                        {
                            opponentMoveController.MoveIdConversion(p);

                        }

                    }
                    else
                    {
                        p = new Played(multiDiceList[i], gameController.activeChecker, subOwner, subPoint);
                        gameController.playedStack.Push(p);

                        if (!Singleton<User>.Instance.IsBotOn)
                        {
                            opponentMoveController.MoveIdConversion(p);

                        }
                    }
                }

            }

            float duration = 0.25f;
            float startTime = Time.time;
            float overtime = 0f;
            Checker tempChecker = gameController.activeChecker;
            Transform checkerToMove = tempChecker.checkerObject.transform;
            Vector2 startPos = checkerToMove.position;

            // The old point loses the checker and is rearranged before the owner switches to
            // targetPoint. After this line, owner refers to the target.
            gameController.activeChecker.checkerController.owner.checkerStack.Pop();
            gameController.activeChecker.checkerController.owner.ArrangeCheckers();
            gameController.activeChecker.checkerController.owner = targetPoint;

            gameController.activeChecker.checkerController.Deactivate();

            while (overtime < duration)
            {
                overtime += Time.deltaTime;

                // Up to maxCheckerPerTower, the slot is count × checkerHeight from the point. Past
                // that, the offset is clamped to maxTowerHeight so tall stacks stay on the board.
                if (targetPoint.checkerStack.Count <= Constants.maxCheckerPerTower)
                {
                    checkerToMove.position = Vector2.Lerp(startPos, new Vector2(targetPoint.transform.position.x, targetPoint.transform.position.y + ((int)targetPoint.pointId < 12 ? targetPoint.checkerStack.Count * -Constants.checkerHeight : targetPoint.checkerStack.Count * Constants.checkerHeight)), (Time.time - startTime) / (overtime / 1.1f));
                }
                else
                {
                    checkerToMove.position = Vector2.Lerp(startPos, new Vector2(targetPoint.transform.position.x, targetPoint.transform.position.y + ((int)targetPoint.pointId < 12 ? -Constants.maxTowerHeight : Constants.maxTowerHeight)), (Time.time - startTime) / (overtime / 1.1f));
                }
                yield return new WaitForEndOfFrame();
            }

            // The checker is pushed only after the animation, matching the slot computed during
            // it.
            targetPoint.checkerStack.Push(tempChecker);
            targetPoint.ArrangeCheckers();
            gameController.ClearTargetMarks();
            gameController.ClearMovableMarks();
            // Runs after every recorded move, so rewinding stays available.
            gameController.gameUIController.ActivateRewindButton();


            // FOR SINGLE MOVES DICE REMOVAL
            if (!gameController.playableDices.Contains(playedDice))
            {
                // playableDices has not changed since the first check, so this takes the same
                // branch. For doubles, each die used is removed and the marker at
                // singleMoveMarkerToRemove is hidden, advancing the index once per die. For two
                // dice that sum to the distance, the list is emptied and markers 2 and 3 are
                // hidden.
                if (gameController.playableDices.Count > 2)
                {
                    int dieValue = gameController.playableDices[0];
                    int steps = playedDice / dieValue;
                    for (int i = 0; i < steps; i++)
                    {
                        gameController.playableDices.Remove(dieValue);
                        diceRoller.playableMarkers[singleMoveMarkerToRemove].SetActive(false);
                        singleMoveMarkerToRemove++;

                    }
                }
                else if (gameController.playableDices[0] + gameController.playableDices[1] == playedDice)
                {
                    gameController.playableDices.Clear();
                    diceRoller.playableMarkers[2].SetActive(false);
                    diceRoller.playableMarkers[3].SetActive(false);
                    // For doubles, when this sum path is taken, the index still has to skip the
                    // two dice just used.
                    if(diceRoller.doubleDice)
                    {
                        singleMoveMarkerToRemove += 2;
                    }
                }
            }
            else
            {
                //NORMAL SINGLE MOVE
                gameController.playableDices.Remove(playedDice);
            }

            //FOR DOUBLE DIE SITUATION
            if (diceRoller.diceGame.roll1 == playedDice)
            {
                // A single die equal to roll1 hides marker 2 for ordinary dice, or the next
                // indexed marker for doubles. Any other single-die move hides marker 3. Multi-die
                // moves already hid their markers above.
                if (!diceRoller.doubleDice)
                {
                    diceRoller.playableMarkers[2].SetActive(false);
                }
                else
                {
                    diceRoller.playableMarkers[singleMoveMarkerToRemove].SetActive(false);
                    singleMoveMarkerToRemove++;
                }
            }

            else if (!isMultipleDicesPlayed)
            {
                diceRoller.playableMarkers[3].SetActive(false);
            }

            // The target loses its mark, and AlertMovablePoints recomputes the options with the
            // reduced dice list.
            targetPoint.isOkToMove = false;

            gameController.AlertMovablePoints();
            gameController.PreResultCheck();
            soundManager.PlaySoundEffect(soundManager.up);
        }
    }
    /// <summary>
    /// to hit checker
    /// </summary>
    /// <param name="hitPoint">hit Point</param>
    public void HitChecker(PointsController hitPoint)
    {
        // The caller ensures hitPoint has a lone checker. Its top checker is popped and listed in
        // hitCheckers.
        Checker tempHitChecker = hitPoint.checkerStack.Pop();
        gameController.hitCheckers.Add(tempHitChecker);

        HitPointController targetHitPoint;

        // A Player checker goes to the hit bar with its owner cleared, and IsHitChecker is set. An
        // opponent checker goes to the hitBot bar and keeps its owner. In both cases the checker
        // is placed at the bar's position with no animation.
        if (tempHitChecker.owner == gameController.Player)
        {
            gameController.IsHitChecker = true;
            targetHitPoint = gameController.hitPointControllers.Find(x => x.pointId == PointId.hit);
            tempHitChecker.checkerController.owner = null;
            gameController.gameUIController.ChangeHitTextOurs();
        }
        else
        {
            targetHitPoint = gameController.hitPointControllers.Find(x => x.pointId == PointId.hitBot);
            gameController.gameUIController.ChangeHitTextOpp();
        }

        targetHitPoint.checkerStack.Push(tempHitChecker);
        tempHitChecker.checkerObject.transform.position = targetHitPoint.gameObject.transform.position;


        //POPUP +XP ANIMATION FOR EACH CHECKER
        if (TurnManager.Turn == gameController.Player && tempHitChecker.owner != gameController.Player)
        {
            InGamePopUp.transform.GetChild(0).GetComponent<Text>().text = "+5";
            InGamePopUp.GetComponent<Animator>().SetTrigger("Play");
            Economy.SetHitPoint();
        }
    }
    /// <summary>
    /// to put checker from th bar to a move
    /// </summary>
    /// <param name="pController"></param>
    public void PutChecker(PointsController pController)
    {
        // Takes the first Player checker in hitCheckers. The entry die is pointId + 1, so point 0
        // uses a 1 and point 5 uses a 6.
        Checker tempHitChecker = gameController.hitCheckers.First(x => x.owner == gameController.Player);


        // if single, hit, then playable dice + 1
        Played p;
        // The record has a null ownerOld and isPutChecker set. When a lone opponent checker sits
        // on the point, the record keeps it as checkerHit before HitChecker removes it.
        if (pController.checkerStack.Count == 1)
        {
            if(pController.checkerStack.Peek().owner != gameController.Player)
            {
                p = new Played((int)pController.pointId + 1, tempHitChecker, null, pController, pController.checkerStack.Peek(), true);
                gameController.playedStack.Push(p);
                HitChecker(pController);
            }
            else
            {
                p = new Played((int)pController.pointId + 1, tempHitChecker, null, pController, null, true);
                gameController.playedStack.Push(p);
            }
        }
        else
        {
            p = new Played((int)pController.pointId + 1, tempHitChecker, null, pController, null, true);
            gameController.playedStack.Push(p);
        }


        // The position is set before the push, so the count is the slot above the current top,
        // clamped past maxCheckerPerTower as in Move.
        if(pController.checkerStack.Count <= Constants.maxCheckerPerTower)
        {
            tempHitChecker.checkerObject.transform.position = new Vector2(pController.transform.position.x, pController.transform.position.y + ((int)pController.pointId < 12 ? pController.checkerStack.Count * -Constants.checkerHeight : pController.checkerStack.Count * Constants.checkerHeight));
        }
        else
        {
            tempHitChecker.checkerObject.transform.position = new Vector2(pController.transform.position.x, pController.transform.position.y + ((int)pController.pointId < 12 ? -Constants.maxTowerHeight : Constants.maxTowerHeight));
        }

        HitPointController targetHitPoint;

        // The checker was chosen by owner == Player, so this takes the hit bar.
        if (tempHitChecker.owner == gameController.Player)
        {
            targetHitPoint = gameController.hitPointControllers.Find(x => x.pointId == PointId.hit);
        }
        else
        {
            targetHitPoint = gameController.hitPointControllers.Find(x => x.pointId == PointId.hitBot);
        }

        // The bar's top is popped and the checker joins the point with its new owner, leaving
        // hitCheckers.
        targetHitPoint.checkerStack.Pop();
        pController.checkerStack.Push(tempHitChecker);
        pController.DeactivateMarker();
        tempHitChecker.checkerController.owner = pController;
        gameController.hitCheckers.Remove(tempHitChecker);
        gameController.gameUIController.ChangeHitTextOurs();
        gameController.gameUIController.ChangeHitTextOpp();
        // The die equal to pointId + 1 is removed. The markers then follow the same roll1/roll2
        // and doubles rules as Move.
        gameController.playableDices.Remove((int)pController.pointId + 1);

        if (diceRoller.diceGame.roll1 == (int)pController.pointId + 1)
        {
            if (!diceRoller.doubleDice)
            {
                diceRoller.playableMarkers[2].SetActive(false);
            }
            else
            {
                diceRoller.playableMarkers[singleMoveMarkerToRemove].SetActive(false);
                singleMoveMarkerToRemove++;
            }
        }

        else if (diceRoller.diceGame.roll2 == (int)pController.pointId + 1)
        {
            if (!diceRoller.doubleDice)
            {
                diceRoller.playableMarkers[3].SetActive(false);
            }
            else
            {
                diceRoller.playableMarkers[singleMoveMarkerToRemove].SetActive(false);
                singleMoveMarkerToRemove++;
            }
        }

        // No checker stays active after an entry.
        gameController.ChangeActiveChecker(null);


        // IsHitChecker is cleared only once no Player checker remains in hitCheckers.
        if (!gameController.hitCheckers.Any(d => d.owner == gameController.Player))
        {
            gameController.IsHitChecker = false;
        }

        if (!Singleton<User>.Instance.IsBotOn)
        {
            opponentMoveController.MoveIdConversion(p);

        }

        pController.ArrangeCheckers();
        gameController.gameUIController.ActivateRewindButton();
        gameController.ClearTargetMarks();
        gameController.ClearMovableMarks();
        pController.isOkToMove = false;
        gameController.AlertMovablePoints();
        gameController.PreResultCheck();
    }

    /// <summary>
    /// Place Checker to collect
    /// </summary>
    /// <param name="dice"></param>
    /// <param name="multiDice"></param>
    public void CollectChecker(int dice, List<int> multiDice = null)
    {
        // Records a bear-off with a null ownerNew, isCollectChecker set and the optional list of
        // dice used. Only markers, counters and the undo stack change here; playableDices and the
        // checker itself are not touched.
        Played p = new Played(dice, gameController.activeChecker, gameController.activeChecker.checkerController.owner, null, null, false, true, multiDice);
        // Under doubles, a multi-die bear-off hides as many markers as dice used (2 to 4),
        // starting at the index, and adds the same count to multiCollectToRewind. Only two-die
        // bear-offs bump multiCollectCount. For example, two separate two-die bear-offs leave the
        // index 4 higher, multiCollectToRewind at 4 and multiCollectCount at 2.
        if (diceRoller.doubleDice)
        {
            if (p.multiDiceList != null)
            {
                if (p.multiDiceList.Count == 4)
                {

                    diceRoller.playableMarkers[singleMoveMarkerToRemove].SetActive(false);
                    diceRoller.playableMarkers[singleMoveMarkerToRemove + 1].SetActive(false);
                    diceRoller.playableMarkers[singleMoveMarkerToRemove + 2].SetActive(false);
                    diceRoller.playableMarkers[singleMoveMarkerToRemove + 3].SetActive(false);
                    singleMoveMarkerToRemove += 4;
                    multiCollectToRewind += 4;
                    isIgnoreNormalRewind = true;
                    isMultiMove = true;
                }
                else if (p.multiDiceList.Count == 3)
                {
                    diceRoller.playableMarkers[singleMoveMarkerToRemove].SetActive(false);
                    diceRoller.playableMarkers[singleMoveMarkerToRemove + 1].SetActive(false);
                    diceRoller.playableMarkers[singleMoveMarkerToRemove + 2].SetActive(false);
                    singleMoveMarkerToRemove += 3;
                    multiCollectToRewind += 3;
                    isMultiMove = true;
                    isIgnoreNormalRewind = true;
                }
                else if (p.multiDiceList.Count == 2)
                {
                    diceRoller.playableMarkers[singleMoveMarkerToRemove].SetActive(false);
                    diceRoller.playableMarkers[singleMoveMarkerToRemove + 1].SetActive(false);
                    singleMoveMarkerToRemove += 2;
                    multiCollectToRewind += 2;
                    multiCollectCount++;
                    isMultiMove = true;
                    isIgnoreNormalRewind = true;
                }
            }
            else
            {
                diceRoller.playableMarkers[singleMoveMarkerToRemove].SetActive(false);
                singleMoveMarkerToRemove++;
            }
        }
        else
        {
            // With ordinary dice, any multi-die bear-off uses both dice: markers 2 and 3 go and
            // the index moves by 2. multiCollectToRewind is unchanged.
            if (p.multiDiceList != null)
            {
                if (p.multiDiceList.Count > 1)
                {
                    diceRoller.playableMarkers[2].SetActive(false);
                    diceRoller.playableMarkers[3].SetActive(false);
                    singleMoveMarkerToRemove += 2;
                    isMultiMove = true;
                }
            }
            else
            {
                // A single-die bear-off hides marker 2 if the die equals roll1, otherwise marker
                // 3.
                if (diceRoller.diceGame.roll1 == dice)
                {
                    diceRoller.playableMarkers[2].SetActive(false);
                    singleMoveMarkerToRemove++;
                }
                else
                {
                    diceRoller.playableMarkers[3].SetActive(false);
                    singleMoveMarkerToRemove++;
                }
            }

        }
        // Pushed last, so RewindMove sees this bear-off first.
        gameController.playedStack.Push(p);
        gameController.gameUIController.ActivateRewindButton();
    }
    /// <summary>
    /// Used for Undo logic
    /// </summary>
    public void RewindMove()
    {
        // With nothing to undo, the button is turned off and the method returns.
        if (gameController.playedStack.Count == 0)
        {
            gameController.gameUIController.DeactivateRewindButton();
            return;
        }

        Played lastPlayed = gameController.playedStack.Pop();
        // The marker flags follow the move being undone, not the last bear-off made.
        isIgnoreNormalRewind = isMultiMove = lastPlayed.multiDiceList != null;
        // Later steps work through gameController.activeChecker, so the undone checker becomes
        // active first.
        gameController.ChangeActiveChecker(lastPlayed.checkerPlayed);

        if (lastPlayed.isPutChecker)
        {
            Debug.Log(lastPlayed.ownerNew.pointId + " - " + lastPlayed.ownerNew.checkerStack.Count);
            // An entry is undone by hitting the checker back: HitChecker pops it from ownerNew,
            // returns it to the hit bar and hitCheckers, clears its owner and sets IsHitChecker.
            // It grants no XP, because the checker is the Player's.
            HitChecker(lastPlayed.ownerNew);
            Debug.Log(lastPlayed.ownerNew.pointId + " - " + lastPlayed.ownerNew.checkerStack.Count);

        }
        else
        {
            // The checker, shown again if it was borne off, is snapped back to its old point without animation.
            gameController.activeChecker.checkerObject.transform.position = lastPlayed.ownerOld.transform.position;
            gameController.activeChecker.checkerObject.SetActive(true);
            // For moves and bear-offs, the checker rejoins the stack of the point it left.
            lastPlayed.ownerOld.checkerStack.Push(lastPlayed.checkerPlayed);
            lastPlayed.ownerOld.ArrangeCheckers();
        }


        // if is collect, remove collected, SetActive true, isCollecting = false, additional
        if (lastPlayed.isCollectChecker)
        {
            Debug.LogWarning("rewind collect");
            // The borne-off checker is taken from the top of ourCollectBar, shown again and marked
            // as not collecting.
            Checker tempChecker = gameController.ourCollectBar.checkerStack.Pop();
            tempChecker.checkerObject.SetActive(true);
            tempChecker.checkerController.isCollecting = false;

            gameController.gameUIController.DeCollect();

            if (diceRoller.doubleDice)
            {
                // Doubles rewinds reverse CollectChecker's counts. Take two two-die bear-offs:
                // index 4, multiCollectToRewind 4, multiCollectCount 1 or more. The first rewind
                // restores markers 3 and 2 and leaves index 2 and multiCollectToRewind 2. The next
                // rewind hits the "== 2" case and restores markers 1 and 0. A single four-die
                // bear-off (count 0) restores markers 0 to 3 at once.
                if (isMultiMove)
                {
                    if (multiCollectToRewind == 4)
                    {
                        if (multiCollectCount >= 1)
                        {
                            diceRoller.playableMarkers[singleMoveMarkerToRemove - 1].SetActive(true);
                            diceRoller.playableMarkers[singleMoveMarkerToRemove - 2].SetActive(true);
                            multiCollectToRewind -= 2;
                            singleMoveMarkerToRemove -= 2;
                            multiCollectCount--;
                        }
                        else
                        {
                            diceRoller.playableMarkers[0].SetActive(true);
                            diceRoller.playableMarkers[1].SetActive(true);
                            diceRoller.playableMarkers[2].SetActive(true);
                            diceRoller.playableMarkers[3].SetActive(true);
                            multiCollectToRewind -= 4;
                            singleMoveMarkerToRemove -= 4;
                        }
                    }
                    else if (multiCollectToRewind == 3)
                    {
                        if (multiCollectCount >= 1)
                        {
                            // Restores one pair per recorded two-die bear-off, then clears the
                            // count.
                            for (int i = 0; i < multiCollectCount; i++)
                            {
                                diceRoller.playableMarkers[singleMoveMarkerToRemove - 1].SetActive(true);
                                diceRoller.playableMarkers[singleMoveMarkerToRemove - 2].SetActive(true);
                                multiCollectToRewind -= 2;
                                singleMoveMarkerToRemove -= 2;
                            }
                            multiCollectCount = 0;
                        }
                        else
                        {
                            diceRoller.playableMarkers[singleMoveMarkerToRemove - 1].SetActive(true);
                            diceRoller.playableMarkers[singleMoveMarkerToRemove - 2].SetActive(true);
                            diceRoller.playableMarkers[singleMoveMarkerToRemove - 3].SetActive(true);
                            multiCollectToRewind -= 3;
                            singleMoveMarkerToRemove -= 3;
                        }
                    }
                    else if (multiCollectToRewind == 2)
                    {
                        Debug.Log("multi collect rewind");
                        diceRoller.playableMarkers[singleMoveMarkerToRemove - 1].SetActive(true);
                        diceRoller.playableMarkers[singleMoveMarkerToRemove - 2].SetActive(true);
                        multiCollectToRewind -= 2;
                        singleMoveMarkerToRemove -= 2;
                    }
                }

            }
            else
            {
                if (isMultiMove)
                {
                    // An ordinary-dice multi bear-off gives back both markers and moves the index
                    // by 2.
                    diceRoller.playableMarkers[2].SetActive(true);
                    diceRoller.playableMarkers[3].SetActive(true);
                    singleMoveMarkerToRemove -= 2;
                    isMultiMove = false;
                }
                else
                {
                    // The marker hidden here is shown again by the roll1/roll2 restore further
                    // down. The net result is that the marker reappears and the index drops by
                    // one.
                    if (diceRoller.diceGame.roll1 == lastPlayed.dicePlayed)
                    {
                        diceRoller.playableMarkers[2].SetActive(false);
                        singleMoveMarkerToRemove--;
                    }
                    else
                    {
                        diceRoller.playableMarkers[3].SetActive(false);
                        singleMoveMarkerToRemove--;
                    }
                }
            }
        }
        // if is put, we already removed when it is out of bar
        else if (lastPlayed.isPutChecker)
        {
            Debug.Log("we already removed for put rewind");
        }
        // if not, remove the checker from ownerNew
        else
        {
            // For an ordinary move, the checker is taken off its destination, but only if that
            // stack is not empty.
            if(lastPlayed.ownerNew.checkerStack.Count > 0)
            {
                lastPlayed.ownerNew.checkerStack.Pop();
                lastPlayed.ownerNew.ArrangeCheckers();
            }
        }
        // if we have hit, do the hit things in reverse
        if (lastPlayed.checkerHit != null)
        {
            // Every recorded hit is of an opponent checker, so it comes back off the hitBot bar,
            // leaves hitCheckers and returns to ownerNew. It is placed at the point's base
            // position, and the XP is taken back.
            lastPlayed.checkerHit.checkerObject.transform.position = lastPlayed.ownerNew.transform.position;
            gameController.hitCheckers.Remove(lastPlayed.checkerHit);
            gameController.hitPointControllers.Find(x => x.pointId == PointId.hitBot).checkerStack.Pop();
            lastPlayed.ownerNew.checkerStack.Push(lastPlayed.checkerHit);
            Economy.RewindHitPointXp();
        }

        // For an entry, ownerOld is null, which matches the cleared owner left by HitChecker.
        gameController.activeChecker.checkerController.owner = lastPlayed.ownerOld;

        // Returns either the single die or every die in multiDiceList.
        if (lastPlayed.multiDiceList == null)
        {
            gameController.playableDices.Add(lastPlayed.dicePlayed);
        }
        else
        {
            for (int i = 0; i < lastPlayed.multiDiceList.Count; i++)
            {
                gameController.playableDices.Add(lastPlayed.multiDiceList[i]);
            }
        }


        // set diceMarker active again
        if (diceRoller.doubleDice && !isIgnoreNormalRewind)
        {
            diceRoller.playableMarkers[singleMoveMarkerToRemove - 1].SetActive(true);
            singleMoveMarkerToRemove--;
        }
        else
        {
            if (lastPlayed.dicePlayed == diceRoller.diceGame.roll1)
            {
                diceRoller.playableMarkers[2].SetActive(true);
            }
            else
            {
                diceRoller.playableMarkers[3].SetActive(true);
            }
        }

        gameController.activeChecker.checkerController.Deactivate();
        // An entry has no source point to re-mark, so only other moves mark ownerOld as movable
        // again.
        if (!lastPlayed.isPutChecker)
        {
            lastPlayed.ownerOld.isOkToMove = true;

        }

        // The opponent controller gets the rewind that matches the record's type, but only when
        // the bot is off.
        if (!Singleton<User>.Instance.IsBotOn)
        {
            if (lastPlayed.isCollectChecker)
            {
                opponentMoveController.RewindCollect();
            }
            else if (lastPlayed.isPutChecker)
            {
                opponentMoveController.RewindPut();
            }
            else
            {
                opponentMoveController.RewindMove();
            }
        }


        gameController.gameUIController.ChangeHitTextOurs();
        gameController.gameUIController.ChangeHitTextOpp();

        // Sort then Reverse leaves the dice in descending order, e.g. [3,6,3] becomes [6,3,3].
        // Move relies on playableDices[0] when it splits a doubles move.
        gameController.playableDices.Sort();
        gameController.playableDices.Reverse();
        gameController.ClearTargetMarks();
        gameController.ClearMovableMarks();
        gameController.AlertMovablePoints();

        if (gameController.playedStack.Count == 0)
        {
            gameController.gameUIController.DeactivateRewindButton();

        }
        // Cleared here so the flag never carries over to the next rewind.
        isIgnoreNormalRewind = false;
    }
    /// <summary>
    /// Opponent move method
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <returns></returns>
    public IEnumerator MoveOpponent(PointId from, PointId to)
    {
        float duration = .15f;
        float startTime = Time.time;
        float overtime = 0f;

        // The top checker of the source point is popped. Its owner is set to the target before any
        // hit is checked.
        Checker tempChecker = gameController.pointList.Find(d => d.pointId == from).checkerStack.Pop();

        Transform checkerToMove = tempChecker.checkerObject.transform;
        Vector2 startPos = checkerToMove.position;

        PointsController target = gameController.pointList.Find(d => d.pointId == to);

        tempChecker.checkerController.owner = target;

        // A lone Player checker on the target is sent to the hit bar by HitChecker.
        if (target.checkerStack.Count == 1)
        {
            if (target.checkerStack.Peek().owner == gameController.Player)
            {
                HitChecker(target);
            }
        }

        while (overtime < duration)
        {
            overtime += Time.deltaTime;

            // This animation runs for 0.15 s. It uses the same slot rule as Move, including the
            // maxTowerHeight clamp.
            if (target.checkerStack.Count <= Constants.maxCheckerPerTower)
            {
                checkerToMove.position = Vector2.Lerp(startPos, new Vector2(target.transform.position.x, target.transform.position.y + ((int)target.pointId < 12 ? target.checkerStack.Count * -Constants.checkerHeight : target.checkerStack.Count * Constants.checkerHeight)), (Time.time - startTime) / (overtime / 1.1f));
            }
            else
            {
                checkerToMove.position = Vector2.Lerp(startPos, new Vector2(target.transform.position.x, target.transform.position.y + ((int)target.pointId < 12 ? -Constants.maxTowerHeight : Constants.maxTowerHeight)), (Time.time - startTime) / (overtime / 1.1f));
            }

            yield return new WaitForEndOfFrame();
        }

        // The checker is pushed after the animation, then both the source and target points are
        // rearranged.
        target.checkerStack.Push(tempChecker);

        moveCounterForCollect++;
        Debug.LogWarning(moveCounterForCollect);
        gameController.pointList.Find(d => d.pointId == from).ArrangeCheckers();
        target.ArrangeCheckers();
    }
    /// <summary>
    /// Opponent put checker method
    /// </summary>
    /// <param name="putID"></param>
    /// <returns></returns>
    public IEnumerator PutOpponentMove(PointId putID)
    {
        yield return new WaitForSeconds(0.1f);

        PointsController target = gameController.pointList.Find(d => d.pointId == putID);
        // Waits 0.1 s, then takes the first opponent checker in hitCheckers, removes it from the
        // list and the hitBot bar, and gives it the target as owner.
        Checker checker = gameController.hitCheckers.First(x => x.owner != gameController.Player);
        gameController.hitCheckers.Remove(checker);
        gameController.hitPointControllers.Find(x => x.pointId == PointId.hitBot).checkerStack.Pop();
        checker.checkerController.owner = target;

        if (target.checkerStack.Count == 1)
        {
            if (target.checkerStack.Peek().owner == gameController.Player)
            {
                HitChecker(target);
            }
        }

        target.checkerStack.Push(checker);


        // Unlike PutChecker, the position is set after the push, so the count already includes
        // this checker. On an empty point, the offset is one checkerHeight.
        if (target.checkerStack.Count <= Constants.maxCheckerPerTower)
        {
            checker.checkerObject.transform.position = new Vector2(target.transform.position.x, target.transform.position.y + ((int)target.pointId < 12 ? target.checkerStack.Count * -Constants.checkerHeight : target.checkerStack.Count * Constants.checkerHeight));
        }
        else
        {
            checker.checkerObject.transform.position = new Vector2(target.transform.position.x, target.transform.position.y + ((int)target.pointId < 12 ? -Constants.maxTowerHeight : Constants.maxTowerHeight));
        }
        target.ArrangeCheckers();

        gameController.gameUIController.ChangeHitTextOurs();
        gameController.gameUIController.ChangeHitTextOpp();
    }
    /// <summary>
    /// Opponent collect method
    /// </summary>
    /// <param name="collectFrom"></param>
    /// <returns></returns>
    public IEnumerator CollectOpponent(PointId collectFrom)
    {
        yield return new WaitForSeconds(0.1f);
        PointsController target = gameController.pointList.Find(d => d.pointId == collectFrom);
        // The top checker of the given point is passed to Collect, and the point is then
        // rearranged.
        Checker checker = target.checkerStack.Peek();
        checker.checkerController.Collect(checker);
        target.ArrangeCheckers();

        yield return null;
    }
}
