/*
 * Polls the User singleton's login flag every frame. The branch taken when logged in is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Firebase;
using Firebase.Auth;
using TMPro;
using DG.Tweening;

public class SignupWindow : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Singleton<User>.Instance.IsLogin)
        {
        }
    }
}
