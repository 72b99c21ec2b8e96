/*
 * Applies a language choice when its tile is clicked. The Language enum name is stored on the
 * LanguageInitManager singleton and saved through the database manager. After a short delay the
 * lobby scene is loaded, with the layout chosen by a stored device flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Firebase;
using Firebase.Auth;
using TMPro;
using DG.Tweening;

public class LanguageSelection : MonoBehaviour, IPointerClickHandler
{
    public DBManagementForMain DB;
    public LanguageInitManager languageManager;
    public Languages Language;

    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        languageManager = Singleton<LanguageInitManager>.Instance;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Language.ToString() != string.Empty)
        {
            languageManager.Language = Language.ToString();
            DB.EditLanguage(Language.ToString());
            StartCoroutine(WaitForRedirection());
        }
    }

    public IEnumerator WaitForRedirection()
    {
        // Waits 0.1 s of scaled time before leaving the scene.
        yield return new WaitForSeconds(0.1f);
        // PlayerPrefs.GetInt returns 0 for a missing key, so the portrait "Lobby" is the default
        // and only a stored 1 picks "LandScapeLobby".
        if (PlayerPrefs.GetInt("isIpad")!= 1)
        {
            SceneManager.LoadScene("Lobby");
        }
        else
        {
            SceneManager.LoadScene("LandScapeLobby");
        }

    }

}
