/*
 * Plain data row for a leaderboard: a user id and a user name, both allowed to be null, plus an
 * Elo value. The constructor sets all three.
 */
using Facebook.Unity;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Monetization;

public class LeaderboardParameters
{
    [CanBeNull] public string LUserID;
    [CanBeNull] public string LUserName;
    public int LElo;
    public LeaderboardParameters([CanBeNull] string N_LUserID, [CanBeNull] string N_LUserName, int N_Elo)
    {
        LUserID = N_LUserID;
        LUserName = N_LUserName;
        LElo = N_Elo;
    }
}
