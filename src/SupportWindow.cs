/*
 * Holds an isOpen flag and polls login state each frame. The branch runs only when logged out and
 * closed, and it is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Firebase;
using Firebase.Auth;
using TMPro;
using DG.Tweening;

public class SupportWindow : MonoBehaviour
{
    public bool isOpen;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!Singleton<User>.Instance.IsLogin && !isOpen)
        {
        }
        
    }
}
