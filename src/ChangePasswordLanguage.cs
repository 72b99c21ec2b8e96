/*
 * Sets the password-changed label to the text for the current language once LanguageInitManager
 * has a language. Start starts a coroutine that waits for the language code, picks one of the
 * LanguageDictionary tables and then fills the label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangePasswordLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Text PasswordChanged;
    /// <summary>
    /// The chosen table replaces this before any lookup, so the empty dictionary created here is
    /// never read.
    /// </summary>
    public Dictionary<string, string> Wiki = new Dictionary<string, string>();
    void Start()
    {
        languageManager = LanguageInitManager.Instance;
        StartCoroutine(LanguageConfig());
    }
    IEnumerator LanguageConfig()
    {
        // WaitUntil checks the condition once per frame. A null code also ends the wait, and then
        // it falls through to the English table.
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
        // If the chosen table lacks the "PasswordChange" key, the indexer throws
        // KeyNotFoundException and the label keeps its old text.
        PasswordChanged.text = Wiki["PasswordChange"];
    }
}
