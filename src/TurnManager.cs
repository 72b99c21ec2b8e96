/*
 * Holds turn state as static fields shared by TimeManager and other game code, so it survives
 * scene loads until TimeManager.ResetEvents resets it. Turn changes go through EndPlayerTurn: bot
 * games change Turn locally, online games write the new turn to the database, and both then raise
 * the end-turn event.
 */
using UnityEngine;

// Manages turns of player and players
// Turn: if's the player A or player B's turn
// PlayerTurn: if's your turn

public static class TurnManager
{
    /// <summary>
    /// While turnNo is 0, CheckForTurnChange never raises a turn start.
    /// </summary>
    public static int turnNo = 0;
    public static PlayerID Turn = PlayerID.PlayerA;
    public static bool PlayerTurn = false;
    public static bool isCountingForUs = false;
    public static bool isOppoDiceRolled = false;

    public static void GetTurn()
    {
        if (!Singleton<User>.Instance.IsBotOn)
        {
            // Online games only: the stored turn number is cast to PlayerID and checked at once.
            Turn = (PlayerID)Singleton<User>.Instance.ActiveGameTurn;
            CheckForTurnChange();
        }
    }

    
    // Starts players turn
    public static void StartPlayerTurn()
    {
        PlayerTurn = true;
        EventManager.TriggerStartPlayerTurn();
    }

    public static void StartPlayerTurnForSecondPlayer()
    {
        PlayerTurn = false;
        isCountingForUs = false;
    }

    // Ends players turn
    public static void EndPlayerTurn()
    {
        PlayerTurn = false;
        isCountingForUs = false;
        // Acts only on the local player's turn, so a repeated call after Turn has changed does
        // nothing.
        if (Turn == GameObject.Find("GameControllers").GetComponent<GameController>().Player)
        {
            if (!Singleton<User>.Instance.IsBotOn)
            {
                PingOpponentForStart();
            }
            else
            {
                Turn = Turn.GetReverse();
            }
            EventManager.TriggerEndPlayerTurn();
        }        
    }

    private static void PingOpponentForStart()
    {
        Turn = Turn.GetReverse();
        // Uploads turn change status to the DB
        Singleton<DBManagementForMain>.Instance.EditTurn((int)Turn);
    }

    public static void PingOpponentForEnd()
    {
        if (Singleton<User>.Instance.IsBotOn)
        {
            Turn = Turn.GetReverse();
            CheckForTurnChange();
        }
    }

    // Runs every second to check turn changes

    public static void CheckForTurnChange()
    {
        // isCountingForUs latches after the first trigger, so the start event fires once per turn
        // even though TimeManager calls this every tick; EndPlayerTurn and
        // StartPlayerTurnForSecondPlayer clear it.
        if (Turn == Singleton<User>.Instance.PlayerID.PlayerIdConvert() && isCountingForUs == false 
            && !Singleton<User>.Instance.IsBotOn && turnNo != 0)
        {
            isCountingForUs = true;
            EventManager.TriggerStartPlayerTurn();
        }
    }    
}
