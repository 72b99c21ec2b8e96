/*
 * Picks a language code from the device's system language at Start and stores it in Language.
 * Changing Language to a new value reloads the lobby scene, using the landscape lobby when the
 * "isIpad" preference is 1. This reload happens only once ActiveScene is no longer "Loading";
 * setting the same value again does nothing. So the first assignment, made during loading, only
 * records the code.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// This class is to describe language in splash screen
/// </summary>

public class LanguageInitManager : Singleton<LanguageInitManager> {
    public string _language;
    public string ActiveScene= "Loading";
    public string Language //Properties
    {
        get { return _language; }
        set
        {
            if (_language != value)
            {
                _language = value;
                // The check depends on ActiveScene being changed elsewhere; while it stays
                // "Loading", no scene loads.
                if (ActiveScene != "Loading" )
                {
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
        }
    }

    private void Start()
    {

        LanguageInit(); // Start the function.
    }
    /// <summary>
    /// This function is to set language according to the device's settings
    /// </summary>
    public void LanguageInit()
    {
        // Nine system languages map to codes, and any other language falls back to "en".
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Turkish:
                Language = "tr";
                break;
            case SystemLanguage.English:
                Language = "en";
                break;
            case SystemLanguage.German:
                Language = "de";
                break;
            case SystemLanguage.Spanish:
                Language ="es";
                break;
            case SystemLanguage.French:
                Language = "fr";
                break;
            case SystemLanguage.Italian:
                Language ="it";
                break;
            case SystemLanguage.Dutch:
                Language = "nl";
                break;
            case SystemLanguage.Polish:
                Language = "po";
                break;
            case SystemLanguage.Russian:
                Language = "ru";
                break;
            default:
                Language = "en";
                break;
        }
    }

}
