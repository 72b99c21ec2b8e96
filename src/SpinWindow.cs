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
        // Only active SpinItems are found here.
        spinItemList = GameObject.FindObjectsOfType<SpinItem>();

        var ran = new System.Random();
        // Ids 0 to 9 in random order, each used once; this assumes at most ten SpinItems.
        var shuf = Enumerable.Range(0, 10).OrderBy(x => ran.Next()).ToArray();
        for (int x = 0; x < spinItemList.Length; x++)
        {
            spinItemList[x].spinId = shuf[x];
        }
    }
}
