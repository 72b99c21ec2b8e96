/*
 * Records in the isIpad preference whether the camera aspect is landscape, sets the screen
 * orientation to match, and after 3.5 seconds opens the matching lobby scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Firebase.Database;
using UnityEngine.SceneManagement;

public class LoadingText : MonoBehaviour
{
    public DBManagementForMain DB;
    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        PlayerPrefs.SetInt("IsSignUpRequested", 1);

        // An aspect of 1 or more (width at least height) counts as landscape, so a square screen
        // also gets the landscape lobby.
        if (Camera.main.aspect >= 1f)
        {
            PlayerPrefs.SetInt("isIpad", 1);
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        else 
        {
            PlayerPrefs.SetInt("isIpad", 0);
            Screen.orientation = ScreenOrientation.Portrait;
        }
        StartCoroutine(LoadTheScene());
    }

    IEnumerator LoadTheScene()
    {
        yield return new WaitForSeconds(3.5f);
        if (PlayerPrefs.GetInt("isIpad") != 1)
        {
            SceneManager.LoadScene("Lobby");
        }
        else
        {
            SceneManager.LoadScene("LandScapeLobby");
        }
    }
}
