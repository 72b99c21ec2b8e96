/*
 * Drives one checker piece during play. It highlights when selected and tracks which accepting
 * point its trigger is over. On release it either hands the move to MoveManager, re-enters a hit
 * checker through PutChecker, or slides back to where it was picked up. Collect pops it off its
 * point into a collect bar. Start picks our bar or the bot's bar by comparing playerOwner with the
 * local player.
 */
using System.Collections;
using UnityEngine;

public class CheckerController : MonoBehaviour
{
    public GameObject highlight;
    public PlayerID playerOwner;
    public PointsController owner;
    /// <summary>
    /// Captured by Activate as the spot to return to; ReturnBase overwrites it with the current
    /// position before sliding.
    /// </summary>
    Vector2 startPos;
    GameObject _root;
    GameController gameController;
	MoveManager moveManager;
    CollectBarController collectBarController;
    /// <summary>
    /// The last point entered that accepted moves; it is cleared only when the checker leaves that
    /// same collider.
    /// </summary>
    PointsController destination;
    Collider2D destinationPointCollider;
    /// <summary>
    /// Once Collect sets this, MoveDestination does nothing for this checker.
    /// </summary>
    public bool isCollecting;

    void Start()
    {
        _root = GameObject.Find("GameControllers");
        gameController = _root.GetComponent<GameController>();
        moveManager = _root.GetComponent<MoveManager>();

        if (playerOwner == gameController.Player)
        {
            collectBarController = gameController.ourCollectBar;
        }
        else
        {
            collectBarController = gameController.botCollectBar;
        }
    }

    public void Activate()
    {
        startPos = this.gameObject.transform.position;
        highlight.SetActive(true);
    }

    public void Deactivate()
    {
        gameController.activeChecker = null;
        highlight.SetActive(false);
    }

    public void Collect(Checker checker)
    {
        // Only the top checker of its point can be collected; any other checker is ignored.
        if (owner.checkerStack.Peek() == checker)
        {
            var poppedChecker = owner.checkerStack.Pop();
            owner.ArrangeCheckers();
            collectBarController.checkerStack.Push(checker);

            collectBarController.Collect(checker.checkerController.playerOwner);
            isCollecting = true;
            // Only the local player's collections are reported to OpponentMoveController.
            if (poppedChecker.owner == gameController.Player)
            {
                FindObjectOfType<OpponentMoveController>().CollectIdConversion(poppedChecker.checkerController.owner);
            }
            Deactivate();
            checker.checkerObject.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Points")
        {
            var point = collision.gameObject.GetComponent<PointsController>();
            // Points not marked as targets are ignored as drop destinations.
            if (point.isOkToMove)
            {
                destinationPointCollider = collision;
                destination = point;
            }
        }
        else if (collision.gameObject.tag == "CollectBar" && gameController.CanCollect)
        {
            gameController.CollectChecker();
        }
    }

	private void OnTriggerExit2D(Collider2D collision)
	{
		// Comparing the collider keeps an exit from a neighbouring point from clearing the current
		// target.
		if (collision.gameObject.tag == "Points" && destinationPointCollider == collision)
		{
			destinationPointCollider = null;
			destination = null;
		}
	}

	public void MoveDestination()
    {
        if (destination && !isCollecting)
        {
            // While a hit checker is pending, the drop re-enters it through PutChecker instead of
            // starting a Move coroutine.
            if (!gameController.IsHitChecker)
            {
                StartCoroutine(moveManager.Move(destination));
            }
            else
            {
				Debug.LogWarning(destination.pointId);
                moveManager.PutChecker(destination);
            }
            // Cleared so a later release without a new trigger falls through to ReturnBase.
            destination = null;
        }
        else if(!isCollecting)
        {
            StartCoroutine(ReturnBase(startPos));
        }

    }

    IEnumerator ReturnBase(Vector2 returnPos)
    {
        Deactivate();
        float duration = 0.5f;
        float startTime = Time.time;
        float overtime = 0;
        startPos = this.gameObject.transform.position;
        while (overtime < duration)
        {
            overtime += Time.deltaTime;
            this.transform.position = Vector2.Lerp(startPos, returnPos, (Time.time - startTime) / (overtime / 1.2f));
            yield return new WaitForEndOfFrame();
        }

        // After sliding back, the target and movable marks are rebuilt so the player can choose
        // again.
        gameController.ClearTargetMarks();
        gameController.ClearMovableMarks();
        gameController.AlertMovablePoints();
    }
}
