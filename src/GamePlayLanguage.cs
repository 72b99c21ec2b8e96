/*
 * Records on LanguageInitManager that the gameplay scene is active. It then waits for a language
 * code and picks the matching LanguageDictionary table, falling back to English.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Dictionary<string, string> Wiki = new Dictionary<string, string>();
    void Start()
    {
        languageManager = LanguageInitManager.Instance;
        // This is written before the coroutine starts, so the manager has the scene name as soon
        // as Start runs, even if no language has been set yet.
        languageManager.ActiveScene = "Gameplay";
        StartCoroutine(LanguageConfig());
    }
    IEnumerator LanguageConfig()
    {
        yield return new WaitUntil(() => languageManager.Language != string.Empty);
        if (languageManager.Language == "tr") { Wiki = LanguageDictionary.TR; }
        else if (languageManager.Language == "en") { Wiki = LanguageDictionary.EN; }
        else if (languageManager.Language == "de") { Wiki = LanguageDictionary.DE; }
        else if (languageManager.Language == "es") { Wiki = LanguageDictionary.ES; }
        else if (languageManager.Language == "nl") { Wiki = LanguageDictionary.NL; }
        else if (languageManager.Language == "fr") { Wiki = LanguageDictionary.FR; }
        else if (languageManager.Language == "it") { Wiki = LanguageDictionary.IT; }
        else if (languageManager.Language == "ru") { Wiki = LanguageDictionary.RU; }
        else if (languageManager.Language == "po") { Wiki = LanguageDictionary.PO; }
        else { Wiki = LanguageDictionary.EN; }
        TextGenerator();
    }
    /// <summary>
    /// Writes no labels, so after selection the chosen table is only held in Wiki.
    /// </summary>
    private void TextGenerator()
    {

    }
}
