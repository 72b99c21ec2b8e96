/*
 * Localizes the in-game settings panel once a language is known. Start gets LanguageInitManager,
 * and a coroutine waits for its language code, maps it to a LanguageDictionary table and then
 * hands off to TextGenerator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InGameSettingsLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Text AutoRoll;
    public Text Chat;
    public Text Sound;
    public Text Music;
    public Text LeaveTheGame;
    public Text HowToPlay;
    public Dictionary<string, string> Wiki = new Dictionary<string, string>();
    void Start()
    {
        languageManager = LanguageInitManager.Instance;
        StartCoroutine(LanguageConfig());
    }
    IEnumerator LanguageConfig()
    {
        // Without this wait the code could be read while still empty, and an empty code would fall
        // through to English.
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
    private void TextGenerator()
    {
        // Only the leave-the-game label is written here; the other Text fields keep whatever text
        // they already have.
        LeaveTheGame.text = Wiki["LeaveTheGame"];
    }
}
