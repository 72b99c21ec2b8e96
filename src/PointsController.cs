/*
 * A board point the player taps or drags onto. On the local player's turn, a tap moves the active
 * checker here or selects this point's top checker, and a drag start marks the reachable points.
 * marker and markerGreen are the first two children and are hidden at Start. markerGreen together
 * with isOkToMove flags this point as a legal destination.
 */
using UnityEngine;

public class PointsController : ElementsController
{
    public GameObject marker;
    GameObject markerGreen;
    public bool singleCheckerCollectedByBiggerDice;

    protected override void Start()
    {
        marker = this.transform.GetChild(0).gameObject;
        markerGreen = this.transform.GetChild(1).gameObject;
        marker.SetActive(false);
        markerGreen.SetActive(false);

        // Cleared before base.Start arranges the stack, so the point accepts no move until it is
        // marked.
        isOkToMove = false;
        base.Start();
    }

    public void ActivatePoint(bool isDrag)
    {
        if (TurnManager.Turn == gameController.Player)
        {
            if (!isDrag)
            {
                MakeDecision();
            }
            else
            {
                MarkAvailablePoints();
            }
        }
    }

    private void MakeDecision()
    {
        // With a checker already active and this point marked, the tap is a move. Otherwise it
        // selects the top checker if that checker is the local player's and no hit checker is
        // waiting.
        if (gameController.activeChecker != null && isOkToMove)
        {
            if (!gameController.IsHitChecker)
            {
                moveManager.moveWrapper = StartCoroutine(moveManager.Move(this));
            }
            else
            {
                moveManager.PutChecker(this);
            }
        }
        else if (!gameController.IsHitChecker && checkerStack.Count > 0 && checkerStack.Peek().owner == gameController.Player)
        {
            ActivateTopChecker();

            MarkAvailablePoints();
        }
    }

    public void ActivateMarker()
    {
        marker.SetActive(true);
    }

    public void DeactivateMarker()
    {
        // Keeps isOkToMove only while the local player still has hit checkers; if it was false it
        // stays false.
        isOkToMove = isOkToMove ? gameController.hitCheckers.FindAll(x => x.owner == gameController.Player).Count > 0 : false;
        marker.SetActive(false);
    }

    public void DeactivateDestinationMarker()
    {
        isOkToMove = false;
        markerGreen.SetActive(false);
    }

    public override void AlertPointforDiceResult()
    {
        isOkToMove = true;
        // The green marker shows only when the local player has no hit checkers, although the
        // point becomes a target either way.
        if (gameController.hitCheckers.FindAll(x => x.owner == gameController.Player).Count == 0)
        {
            markerGreen.SetActive(true);
        }
        base.AlertPointforDiceResult();
    }
}
