/*
 * Singleton with public fields for a background image name, bet, board name, order and turn time.
 * Its Start and Update bodies are empty.
 */
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Monetization;
public class Lobby : Singleton<Lobby> {
    [CanBeNull] public string BackgroundImage;
    public int Bet;
    [CanBeNull] public string BoardName;
    public int Order;
    public int TurnTime;

    private void Start()
    {
    }

    private void Update()
    {
    }
}
