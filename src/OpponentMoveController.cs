/*
 * Records the local player's moves, checker puts and collections as text and writes them to the
 * database. It also replays the opponent's recorded actions on this board. Each entry ends with
 * '/' and its fields are split by '*': a move is dice*from*to, and a put or collect is
 * player*point. When StartPlayerTurn fires and no bot is on, three coroutines read the opponent's
 * strings from User and drive MoveManager, each point id passed through GetReverseId first. The
 * collect replay waits until MoveManager's collect counter equals the move count parsed by the
 * action replay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpponentMoveController : MonoBehaviour
{
    GameController gameController;
    MoveManager moveManager;
    /// <summary>
    /// Number of moves in the last opponent action string. GetOpponentAction sets it and
    /// GetOpponentCollect waits on it.
    /// </summary>
    int totalMoveNumber;
    public DBManagementForMain DB;
    public Coroutine moveAction;
    public Coroutine putAction;
    public Coroutine collectAction;
    public List<string> moveId = new List<string>();
    public List<string> collectCheckers = new List<string>();
    public List<string> putCheckerIDs = new List<string>();
    private string dicePlayed = string.Empty, from = string.Empty, to = string.Empty, checkerOwner = string.Empty;

    void Awake()
    {
        // The handlers are subscribed in Awake so they exist before any turn starts; ResetEvents
        // removes both.
        EventManager.StartPlayerTurn += StartPlayerTurn;
        EventManager.ResetEvents += ResetEvents;
    }
    void Start()
    {
        gameController = GetComponent<GameController>();
        moveManager = GetComponent<MoveManager>();
        DB = DBManagementForMain.Instance;
    }
    public void MoveIdConversion(Played p)
    {
        if (p.isPutChecker)
        {
            Debug.LogError("we have put");
            // A put stores the local player and the destination point, and it goes into
            // putCheckerIDs rather than moveId.
            putCheckerIDs.Add(gameController.Player.ToString() + "*" + p.ownerNew.pointId.ToString() + "/");
        }
        else
        {
            dicePlayed = p.dicePlayed.ToString();
            from = p.ownerOld.pointId.ToString();
            to = p.ownerNew.pointId.ToString();

            moveId.Add(dicePlayed + "*" + from + "*" + to + "/");
        }
    }
    public void CollectIdConversion(PointsController p)
    {
        collectCheckers.Add(gameController.Player.ToString() + "*" + p.pointId.ToString() + "/");
    }
    public void MoveIdConnector()
    {
        // Resets the MoveManager counter that GetOpponentCollect compares with totalMoveNumber.
        moveManager.moveCounterForCollect = 0;

        DB.EditAction(string.Empty);
        DB.EditDice(0, 0);
        string record = string.Empty;

        // Entries already end with '/', so plain concatenation gives "A/B/" for two moves A and B.
        for (int i = 0; i < moveId.Count; i++)
        {
            record += moveId[i];
        }
        Debug.LogWarning(record);

        DB.EditAction(record);
    }
    public void CollectIdConnector()
    {
        DB.EditOtherActions(string.Empty);
        DB.EditDice(0, 0);
        string record = string.Empty;

        for (int i = 0; i < collectCheckers.Count; i++)
        {
            record += collectCheckers[i];
        }
        DB.EditOtherActions(record);
    }
    public void PutIdConnector()
    {
        DB.EditSomeAction(string.Empty);
        DB.EditDice(0, 0);
        string record = string.Empty;

        for (int i = 0; i < putCheckerIDs.Count; i++)
        {
            record += putCheckerIDs[i];
        }
        DB.EditSomeAction(record);
    }
    public IEnumerator GetOpponentAction()
    {
        // Each replay coroutine clears all three local lists before reading the opponent's data.
        putCheckerIDs.Clear();
        moveId.Clear();
        collectCheckers.Clear();

        yield return new WaitForSeconds(0.3f);

        string record = User.Instance.Action;
        // The trailing '/' leaves an empty last element: "A/B/" splits into three parts, so
        // totalMoveNumber is 2 and the loop runs twice.
        string[] moveArr = record.Split('/');
        totalMoveNumber = moveArr.Length - 1;

        Debug.LogWarning("total move num :" + totalMoveNumber);

        for (int i = 0; i < moveArr.Length - 1; i++)
        {
            // move[0], the dice value, is not used in the replay.
            string[] move = moveArr[i].Split('*');

            PointId from = (PointId)Enum.Parse(typeof(PointId), move[1]);
            PointId to = (PointId)Enum.Parse(typeof(PointId), move[2]);
           
            from = from.GetReverseId();
            to = to.GetReverseId();

            // Yielding the previous Coroutine waits for that move to finish before the next one
            // starts, so moves play one after another.
            yield return moveAction;
            moveAction = StartCoroutine(moveManager.MoveOpponent(from, to));
        }
    }
    /// <summary>
    /// Each Rewind method removes the latest entry of its list and does nothing on an empty list.
    /// </summary>
    public void RewindMove()
    {
        if (moveId.Count > 0)
        {
            moveId.RemoveAt(moveId.Count - 1);
        }
    }
    public void RewindPut()
    {
        if (putCheckerIDs.Count > 0)
        {
            putCheckerIDs.RemoveAt(putCheckerIDs.Count - 1);
        }
    }
    public void RewindCollect()
    {
        if (collectCheckers.Count > 0)
        {
            collectCheckers.RemoveAt(collectCheckers.Count - 1);
        }
    }

    public IEnumerator GetOpponentPut()
    {
        putCheckerIDs.Clear();
        moveId.Clear();
        collectCheckers.Clear();
        
        yield return new WaitForSeconds(0.1f);

        string record = User.Instance.SomeActions;

        // A null record skips all puts.
        if (record != null)
        {
            string[] putArr = record.Split('/');

            for (int i = 0; i < putArr.Length - 1; i++)
            {
                string[] put = putArr[i].Split('*');
                PlayerID owner = (PlayerID)Enum.Parse(typeof(PlayerID), put[0]);
                PointId to = (PointId)Enum.Parse(typeof(PointId), put[1]);

                to = to.GetReverseId();

                // Entries owned by the local player are skipped, and puts are started without
                // waiting for each other.
                if (owner != gameController.Player)
                {
                    putAction = StartCoroutine(moveManager.PutOpponentMove(to));
                }
            }
           
        }
    }
    public IEnumerator GetOpponentCollect()
    {
        putCheckerIDs.Clear();
        moveId.Clear();
        collectCheckers.Clear();

        // The delays stagger the three replays started together: puts begin after 0.1 s, moves
        // after 0.3 s and collects after 0.6 s.
        yield return new WaitForSeconds(0.6f);
        yield return new WaitUntil(() => moveManager.moveCounterForCollect == totalMoveNumber);

        Debug.LogWarning(moveManager.moveCounterForCollect.ToString() + " --- " + totalMoveNumber.ToString());

        string record = User.Instance.OtherActions;

        if (record != null)
        {
            string[] colArr = record.Split('/');

            for (int i = 0; i < colArr.Length - 1; i++)
            {
                // Only col[1], the point, is used; the owner field is ignored.
                string[] col = colArr[i].Split('*');
                PointId collectFrom = (PointId)Enum.Parse(typeof(PointId), col[1]);
                collectFrom = collectFrom.GetReverseId();

                // Collections are chained like moves, each starting after the previous one ends.
                yield return collectAction;
                collectAction = StartCoroutine(moveManager.CollectOpponent(collectFrom));
            }
        }
    }
    private IEnumerator WaitForTurn()
    {
        yield return new WaitForSeconds(0.5f);

        // With a bot on, nothing is replayed from User.
        if (!User.Instance.IsBotOn)
        {
            StartCoroutine(GetOpponentPut());
            StartCoroutine(GetOpponentAction());
            StartCoroutine(GetOpponentCollect());
        }
    }
    private void StartPlayerTurn()
    {
        StartCoroutine(WaitForTurn());
    }
    private void ResetEvents()
    {
        EventManager.StartPlayerTurn -= StartPlayerTurn;
        EventManager.ResetEvents -= ResetEvents;
    }
}
