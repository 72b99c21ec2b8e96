/*
 * Singleton holding a list of LeaderboardParameters rows. The list starts empty and the class has
 * no methods of its own.
 */
using System.Collections.Generic;
using Facebook.Unity;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Monetization;

public class Leaderboard : Singleton<Leaderboard>
{
    public List<LeaderboardParameters> LeaderboardParams = new List<LeaderboardParameters>();
}
