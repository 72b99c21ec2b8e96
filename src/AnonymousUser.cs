/*
 * Holds the current player's profile and session state as one shared instance. This covers
 * identity, daily lucky scratch and spin progress, rating, coins and game counts, linked social
 * account, active room, settings, level progress, earned achievement ids and purchase ids. No
 * behavior is defined here; other code reads and writes the fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnonymousUser : Singleton<AnonymousUser>
{
    public string userId;
    /// <summary>
    /// Token fields start as the literal text "null", not a null reference.
    /// </summary>
    public string firebaseToken = "null";
    public string userName = string.Empty;
    public string createdTime = string.Empty;
    public int luckyScratchDay;
    public int luckyScratchDigit1;
    public int luckyScratchDigit2;
    public int luckyScratchDigit3;
    public int luckyScratchDigit4;
    public string lastLuckyScratchDate = string.Empty;
    public string nextLuckyScratchDate = string.Empty;

    public int spinStreak;
    public int lastSpinDay;
    public string lastSpinDate = string.Empty;
    public string nextSpinDate = string.Empty;
    public int elo;
    public int coins;
    public int games;
    public int wins;
    public int loses;
    public string fbid = string.Empty;
    public string fbuserid = string.Empty;
    public string avatar = "default";
    public string facebookAccessToken = "null";
    public string email = string.Empty;

    public string activeRoomID = string.Empty;
    public string playerID = string.Empty;
    /// <summary>
    /// These game flags are the strings "true" and "false" rather than bools.
    /// </summary>
    public string isActiveGameOpen = "false";
    public string isActiveGameReady = "false";

    public bool sound = true;
    public bool autoRoll = true;
    public bool chat = true;
    public bool music;
    public string language = string.Empty;

    public string activeWindow = string.Empty;

    public float xp;
    public float level;
    public float levelLoop;
    public int totalCoin;
    public float levelXP;
    public float preWinValue;
    public float currentLevelBet;
    public bool isCustomer;
    public bool isBusy;

    /// <summary>
    /// Stored as ints, the same type as Achievement.id.
    /// </summary>
    public List<int> achievementIDs = new List<int>();
    public List<string> iapIds = new List<string>();
}
