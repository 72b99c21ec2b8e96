/*
 * Fills the profile screen's labels with text in the player's language. Start takes the language
 * manager singleton and starts LanguageConfig, which waits until a language code exists, maps it
 * to a LanguageDictionary table held in Wiki and then runs TextGenerator to write each label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileLanguage : MonoBehaviour
{

    public LanguageInitManager languageManager;
    public Text FacebookLogin;
    public Text Games;
    public Text Wins;
    public Text Percentage;
    public Text Logout;
    public Text Username;
   
    public Dictionary<string, string> Wiki = new Dictionary<string, string>();

    private void Start()
    {
        // Replaces any Inspector-assigned manager with the shared instance.
        languageManager = Singleton<LanguageInitManager>.Instance;
        StartCoroutine(LanguageConfig());
    }

    private IEnumerator LanguageConfig()
    {
        // Re-evaluated every frame; a code that never arrives leaves the labels untouched, and a
        // null code passes straight through to English.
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
            // Matching is exact and case-sensitive, so codes outside the nine listed fall back to
            // English.
            Wiki = LanguageDictionary.EN;
        }

        TextGenerator();
    }

    private void TextGenerator()
    {
        // Each lookup uses the dictionary indexer, so a key missing from the chosen table throws
        // KeyNotFoundException and leaves the labels after it unset.
        Games.text = Wiki["Games"];
        Wins.text = Wiki["Wins"];
        Percentage.text = Wiki["Percentage"];
        Logout.text = Wiki["Logout"];
        Username.text = Wiki["Username"];
    }
}
