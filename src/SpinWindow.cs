/*
 * Gives every SpinItem in the scene a distinct spin id taken from a random ordering of 0 to 9.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Firebase;
using Firebase.Auth;
using TMPro;
using DG.Tweening;

public class SpinWindow : MonoBehaviour
{
    public SpinItem[] spinItemList;
    private void Awake()
    {
        spinItemList = GameObject.FindObjectsOfType<SpinItem>();

        var random = new System.Random();
        // Ordering by random keys shuffles the ten ids, so a scene with more than ten items runs
        // past the end of this array.
        var shuffledIds = Enumerable.Range(0, 10).OrderBy(x => random.Next()).ToArray();
        for (int i = 0; i < spinItemList.Length; i++)
        {
            spinItemList[i].spinId = shuffledIds[i];
        }
    }
}
