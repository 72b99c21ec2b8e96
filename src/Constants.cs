/*
 * Gathers fixed game values: checker and tower sizes, turn and chat timing, the database URL,
 * purchase labels, and starting values for a new player.
 */
using UnityEngine;

public class Constants : ScriptableObject
{
    //Game Constants
    public const float checkerHeight = .82f;
    public const float maxTowerHeight = 4f;
    public const int maxCheckerPerTower = 5;
    public const float turnDuration = 60;

    public const string FirebaseDBURL = "https://your-project-id.firebaseio.com/";
    //Chat cloud show duration
    public const float chatCloudPopup = 5f;

    /// <summary>
    /// The labels are read by position, and the last entry is a pack name rather than a gold
    /// amount.
    /// </summary>
    public static readonly string[] purchaseTexts = new string[]{"5000 Gold", "20000 Gold",
            "60000 Gold", "120000 Gold", "360000 Gold", "900000 Gold", "WelcomePack" };

    /// <summary>
    /// These names match AnonymousUser fields such as coins, elo, levelXP and spinStreak.
    /// </summary>
    public const int defaultBet = 100;
    public const int defaultCoins = 2000;
    public const float defaultLevelXP = 192;
    public const float defaultPreWinValue = 940;
    public const float defaultCurrentLevelBet = 240;
    public const float defaultLevel = 1f;
    public const int defaultSpinstreak = 1;
    public const int defaultElo = 1500;
    public const int defaultLuckyScratchDay = 0;
    public const int defaultLuckyScratchDigit1 = 0;
    public const int defaultLuckyScratchDigit2 = 0;
    public const int defaultLuckyScratchDigit3 = 0;
    public const int defaultLuckyScratchDigit4 = 0;
    public const bool isLogin = true;
    public const bool isOnline = true;
}
