/*
 * Pairs a checker's scene object with its CheckerController, fetched once in the constructor, and
 * the side that owns it.
 */
using UnityEngine;

[System.Serializable]
public class Checker
{
    public GameObject checkerObject;
    public CheckerController checkerController;
    public PlayerID owner;

    public Checker(GameObject _checkerObject, PlayerID _playerId)
    {
        this.checkerObject = _checkerObject;
        this.checkerController = _checkerObject.GetComponent<CheckerController>();
        this.owner = _playerId;
    }
}
