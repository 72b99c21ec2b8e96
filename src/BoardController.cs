/*
 * Builds the starting board when the scene loads. It finds its collaborators, applies the user's
 * active board skin and creates the initial checkers on each point. Alongside the checkers it
 * builds a summary list of the points for bot logic. Checkers from the first distribution list
 * belong to the local side. That side is PlayerA when the bot is on; otherwise it comes from the
 * user's id. Checkers from the opponent list belong to the reverse side, and light or dark prefabs
 * and sprites are chosen by whether the local side is PlayerA.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BoardController : MonoBehaviour
{
    /// <summary>
    /// Each entry gives a point id and how many checkers start there for one side; entries with a
    /// startCount of zero are skipped.
    /// </summary>
    [HideInInspector]
    public InitHolderNode[] initialDistributionList;
    [HideInInspector]
    public InitHolderNode[] initialOpponentDistributionList;
    public Board gameBoard;
    public GameObject checkerLightPrefab;
    public GameObject checkerDarkPrefab;
    public SpriteRenderer boardRenderer;
    public SpriteRenderer bgRenderer;
    public UnityEngine.UI.Image bgImage;
    public Transform checkersRoot;
    public Transform[] diceMarkers;
    [HideInInspector]
    public List<PointsController> pointsList = new List<PointsController>();
    Vector2 tempCheckerPos;
    GameController gameController;
    User user;
    public int boardIndex;
	/// <summary>
	/// After PopulateBoard this holds one entry per occupied point plus placeholders for every id
	/// from 0 to 23 that is still missing.
	/// </summary>
	public List<PointForBot> pointListForBot = new List<PointForBot>();

	void Awake()
    {
        // GetDependencies must run first: PrepareBoard reads gameBoard and PopulateBoard reads
        // pointsList, and both are assigned there.
        GetDependencies();
        PrepareBoard();
        PopulateBoard();
    }

    void GetDependencies()
    {
        gameController = GetComponent<GameController>();
        user =  Singleton<User>.Instance;
        // Registers this controller on the GameController attached to the same object.
        gameController.boardController = this;

       
        pointsList = FindObjectsOfType<PointsController>().ToList();
        gameBoard = user.activeBoard;

	}

    void PrepareBoard()
    {
        boardRenderer.sprite = gameBoard.boardSprite;
        // Only one background target gets the sprite: the SpriteRenderer when its object is
        // active, otherwise the UI Image.
        if (bgRenderer.gameObject.active)
        {
            bgRenderer.sprite = gameBoard.bgSprite;
        }
        else
        {
            bgImage.sprite = gameBoard.bgSprite;
        }
    }

    void PopulateBoard()
    {
        pointListForBot = new List<PointForBot>();
        PlayerID currentPlayer;
        // With the bot on, the local side is always PlayerA; otherwise it is converted from the
        // user's stored id.
        if (!Singleton<User>.Instance.IsBotOn)
        {
            currentPlayer = Singleton<User>.Instance.PlayerID.PlayerIdConvert();
        }
        else
        {
            currentPlayer = PlayerID.PlayerA;
        }
        foreach (var item in initialDistributionList)
        {
            if (item.startCount > 0)
            {
                for (int i = 0; i < item.startCount; i++)
                {
                    var point = pointsList.Find(x => x.pointId == item.pointId);
                    // Checkers stack away from the point's anchor, one checkerHeight each:
                    // downward on points 0-11 and upward on points 12-23. For example, the third
                    // checker (i = 2) on point 5 sits 2 * checkerHeight below the anchor.
                    tempCheckerPos = new Vector2(point.gameObject.transform.position.x, point.gameObject.transform.position.y + ((int)point.pointId < 12 ? i * -Constants.checkerHeight : i * Constants.checkerHeight));
                    var checkerGo = Instantiate(currentPlayer == PlayerID.PlayerA ? checkerLightPrefab : checkerDarkPrefab, tempCheckerPos, Quaternion.identity, checkersRoot);
                    var checkerController = checkerGo.GetComponent<CheckerController>();
                    var spriteR = checkerGo.GetComponentInChildren<SpriteRenderer>();
                    spriteR.sprite = currentPlayer == PlayerID.PlayerA ? gameBoard.lightChecker : gameBoard.darkChecker;


                    checkerController.owner = point;
                    checkerController.playerOwner = currentPlayer;
                    // Pushed in creation order, so the last checker created is the top of the
                    // stack.
                    point.checkerStack.Push(new Checker(checkerGo, currentPlayer));
                }
                // One summary entry per occupied point, added after all of its checkers are
                // placed.
                pointListForBot.Add(new PointForBot
                {
                    owner = currentPlayer,
                    checkerStackCount = item.startCount,
                    pointId = item.pointId
                });
            }
        }
        // Same placement as the loop above, with the colours swapped and ownership set to the
        // reverse of currentPlayer.
        foreach (var item in initialOpponentDistributionList)
        {
            if (item.startCount > 0)
            {
                for (int i = 0; i < item.startCount; i++)
                {
                    var point = pointsList.Find(x => x.pointId == item.pointId);
                    tempCheckerPos = new Vector2(point.gameObject.transform.position.x, point.gameObject.transform.position.y + ((int)point.pointId < 12 ? i * -Constants.checkerHeight : i * Constants.checkerHeight));
                    var checkerGo = Instantiate(currentPlayer == PlayerID.PlayerA ? checkerDarkPrefab : checkerLightPrefab, tempCheckerPos, Quaternion.identity, checkersRoot);
                    var spriteR = checkerGo.GetComponentInChildren<SpriteRenderer>();
                    spriteR.sprite = currentPlayer == PlayerID.PlayerA ? gameBoard.darkChecker : gameBoard.lightChecker;
                    var checkerController = checkerGo.GetComponent<CheckerController>();
                    checkerController.owner = point;
                    checkerController.playerOwner = currentPlayer.GetReverse();
                    point.checkerStack.Push(new Checker(checkerGo, currentPlayer.GetReverse()));
                }
                pointListForBot.Add(new PointForBot
                {
                    owner = currentPlayer.GetReverse(),
                    checkerStackCount = item.startCount,
                    pointId = item.pointId
                });
            }
        }
        // Fills the gaps so every id from 0 to 23 appears. Placeholders keep the constructor
        // defaults, so their owner is PlayerB and their count is 0.
        for (int i = 0; i < 24; i++)
        {
            if (!pointListForBot.Any(a => (int)a.pointId == i))
            {
                pointListForBot.Add(new PointForBot { pointId = (PointId)i });
            }
        }

    }
}
