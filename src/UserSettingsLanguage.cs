/*
 * Localises the user settings window, including its TextMeshPro title, in the player's language.
 * Start takes the language manager singleton and starts LanguageConfig, which waits for a language
 * code, stores the matching LanguageDictionary table in Wiki and then calls TextGenerator to write
 * every label.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UserSettingsLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Text AutoRoll;
    public Text Chat;
    public Text Help;
    public Text Sound;
    public Text Music;
    public TextMeshProUGUI Settings;
    public Text HowToPlay;
    
    public Dictionary<string, string> Wiki = new Dictionary<string, string>();

    private void Start()
    {
        // Replaces any manager set in the Inspector with the shared instance.
        languageManager = Singleton<LanguageInitManager>.Instance;
        StartCoroutine(LanguageConfig());
    }

    private IEnumerator LanguageConfig()
    {
        // Checked once per frame; an empty code means no label is ever set, and a null code passes
        // and is treated as English.
        yield return new WaitUntil(()=> languageManager.Language != string.Empty);
        if (languageManager.Language == "tr")
        {
            Wiki = LanguageDictionary.TR;
        }
        else if (languageManager.Language == "en")
        {
            Wiki = LanguageDictionary.EN;
        }
        else if (languageManager.Language == "de")
        {
            Wiki = LanguageDictionary.DE;
        }
        else if (languageManager.Language == "es")
        {
            Wiki = LanguageDictionary.ES;
        }
        else if (languageManager.Language == "nl")
        {
            Wiki = LanguageDictionary.NL;
        }
        else if (languageManager.Language == "fr")
        {
            Wiki = LanguageDictionary.FR;
        }
        else if (languageManager.Language == "it")
        {
            Wiki = LanguageDictionary.IT;
        }
        else if (languageManager.Language == "ru")
        {
            Wiki = LanguageDictionary.RU;
        }
        else if (languageManager.Language == "po")
        {
            Wiki = LanguageDictionary.PO;
        }
        else
        {
            // Exact, case-sensitive comparison sends unknown codes such as "Es" to English.
            Wiki = LanguageDictionary.EN;
        }

        TextGenerator();
    }

    private void TextGenerator()
    {
        // Lookups run top to bottom, so a key absent from the chosen table throws
        // KeyNotFoundException and leaves the remaining labels unchanged.
        AutoRoll.text = Wiki["AutoRoll"];
        Chat.text = Wiki["Chat"];
        Help.text = Wiki["Help"];
        Sound.text = Wiki["Sound"];
        Music.text = Wiki["Music"];
        // The window title reads "WindowUserSettings" rather than a key named after the field.
        Settings.text = Wiki["WindowUserSettings"];
        HowToPlay.text = Wiki["HowToPlay"];
    }
}
