/*
 * Base for board places that hold a stack of checkers. The top of the stack is the checker a
 * player can pick. ArrangeCheckers sets every checker's sorting order and position relative to the
 * element's own position. Awake finds the GameControllers object and Start reads GameController
 * and MoveManager from it before arranging, so subclass overrides call the base.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ElementsController : MonoBehaviour
{
    public PointId pointId;
    public bool isOkToMove;

    protected GameObject _root;

    protected GameController gameController;

    public MoveManager moveManager;

    /// <summary>
    /// The top is the last checker pushed; ActivateTopChecker peeks it, which throws on an empty
    /// stack.
    /// </summary>
    public Stack<Checker> checkerStack = new Stack<Checker>();

    protected virtual void Awake()
    {
        _root = GameObject.Find("GameControllers");

    }

    protected virtual void Start()
    {
        gameController = _root.GetComponent<GameController>();
        moveManager = _root.GetComponent<MoveManager>();
        ArrangeCheckers();
    }

    public virtual void ActivateTopChecker()
    {
        checkerStack.Peek().checkerController.Activate();
        gameController.ChangeActiveChecker(checkerStack.Peek());
    }

    protected virtual void MarkAvailablePoints()
    {
        gameController.MarkAvailablePoints((int)pointId);
    }

    /// <summary>
    /// Does nothing here; PointsController overrides it to mark the point as a target.
    /// </summary>
    public virtual void AlertPointforDiceResult()
    {
    }
    public virtual void ArrangeCheckers()
    {
        // i counts position steps, while j and k supply sorting orders.
        int i = 0, j = 0;
        // Up to maxCheckerPerTower, the stack is read from top to bottom. On points 0-11 the top
        // checker gets the highest order, Count, and k counts down to 1 at the bottom. On points
        // 12-23 the top gets 0 and the orders rise toward the bottom.
        if (checkerStack.Count <= Constants.maxCheckerPerTower)
        {
            int k = checkerStack.Count;
            if ((int)pointId < 12)
            {
                foreach (var item in checkerStack)
                {
                    item.checkerObject.GetComponentInChildren<SpriteRenderer>().sortingOrder = k;
                    k--;
                }
            }
            else
            {
                foreach (var item in checkerStack)
                {
                    item.checkerObject.GetComponentInChildren<SpriteRenderer>().sortingOrder = j;
                    j++;
                }
            }
        }
        else
        {
            // Above the limit, orders rise from the bottom checker to the top on both halves of
            // the board.
            foreach (var item in checkerStack.Reverse())
            {
                item.checkerObject.GetComponentInChildren<SpriteRenderer>().sortingOrder = j;
                j++;
            }
        }

        // Positions run from the bottom checker upward: the bottom sits on the anchor and each
        // next checker is one step further, down on points 0-11 and up on points 12-23.
        foreach (var item in checkerStack.Reverse())
        {
            if (checkerStack.Count <= Constants.maxCheckerPerTower)
            {
                item.checkerObject.transform.position = new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y + ((int)pointId < 12 ? -(i * Constants.checkerHeight) : (i * Constants.checkerHeight)));
            }
            else
            {
                // Above the limit the step becomes maxTowerHeight / Count, keeping the tower's
                // total height bounded; with 10 checkers each step is maxTowerHeight / 10.
                item.checkerObject.transform.position = new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y + ((int)pointId < 12 ? -(i * (Constants.maxTowerHeight / checkerStack.Count)) : (i * (Constants.maxTowerHeight / checkerStack.Count))));
            }
            i++;
        }



    }
}
