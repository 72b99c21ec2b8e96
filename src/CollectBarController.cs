/*
 * Collect bar that receives a player's borne-off checkers. It forwards each collection by owner id
 * to GameUIController, either through Collect or when a 3D collider holding a CheckerController
 * enters it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CollectBarController : ElementsController
{
    GameUIController gameUIController;

    protected override void Start()
    {
        gameUIController = _root.GetComponent<GameUIController>();
        base.Start();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<CheckerController>())
        {
            gameUIController.Collect(other.gameObject.GetComponent<CheckerController>().playerOwner);
        }
    }

    public void Collect(PlayerID id)
    {
        gameUIController.Collect(id);
    }

}
