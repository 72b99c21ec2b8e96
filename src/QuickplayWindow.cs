/*
 * Clears the stored gameplay state through the database manager when the quickplay window starts.
 * It also polls the login state each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Firebase;
using Firebase.Auth;
using TMPro;
using DG.Tweening;

public class QuickplayWindow : MonoBehaviour
{
    public DBManagementForMain DB;
    public bool isOpen;
    void Start()
    {        
        DB = Singleton<DBManagementForMain>.Instance;
        DB.SetGameplayEmpty();
    }

    // Update is called once per frame
    void Update()
    {
        // The branch body is empty, so this check has no effect.
        if (!Singleton<User>.Instance.IsLogin && !isOpen)
        {
        }
        
    }
}
