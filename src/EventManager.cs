/*
 * Static turn events. Listeners subscribe to StartPlayerTurn, EndPlayerTurn or ResetEvents, and
 * the matching Trigger method calls them all, doing nothing when none are attached.
 */
using DG.Tweening;
using UnityEngine;

public static class EventManager
{
   

    public delegate void GameEvent();
    public static event GameEvent StartPlayerTurn;
    public static event GameEvent EndPlayerTurn;
    public static event GameEvent ResetEvents;

    public static void TriggerEndPlayerTurn()
    {
        if (EndPlayerTurn != null)
            EndPlayerTurn();
    }

    public static void TriggerStartPlayerTurn()
    {
        if (StartPlayerTurn != null)
            StartPlayerTurn();
    }

    public static void TriggerResetEvents()
    {
        if (ResetEvents != null)
            ResetEvents();
    }




}
