/*
 * Marks the lobby as the active scene on LanguageInitManager and localizes the three game-mode
 * labels. A coroutine waits for the language code, picks the LanguageDictionary table and writes
 * the labels once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LobbyLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Text QuickSpin;
    public Text LuckyScratch;
    public Text Training;
    public Dictionary<string, string> Wiki = new Dictionary<string, string>();
    void Start()
    {
        languageManager = LanguageInitManager.Instance;
        // This is set before the coroutine so the manager knows the scene even while the language
        // is still empty.
        languageManager.ActiveScene = "Lobby";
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
        // This is reached once per Start, so the labels stay as set if the language changes later.
        TextGenerator();
    }
    private void TextGenerator()
    {
        QuickSpin.text = Wiki["QuickSpin"];
        LuckyScratch.text = Wiki["LuckyScratch"];
        // The Training label reads the "SINGLE" entry. The field name and the key differ, so
        // renaming one does not rename the other.
        Training.text = Wiki["SINGLE"];
    }
}
