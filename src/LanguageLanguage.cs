/*
 * Fills the language-selection labels, one per supported language, with each language's name taken
 * from the table for the current language. A coroutine started in Start waits until
 * LanguageInitManager has a code, selects the table and writes the nine labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Text En;
    public Text Tr;
    public Text De;
    public Text Es;
    public Text Nl;
    public Text Fr;
    public Text It;
    public Text Ru;
    public Text Po;
    public Dictionary<string, string> Wiki = new Dictionary<string, string>();
    void Start()
    {
        languageManager = LanguageInitManager.Instance;
        StartCoroutine(LanguageConfig());
    }
    IEnumerator LanguageConfig()
    {
        yield return new WaitUntil(() => languageManager.Language != string.Empty);
        // The nine codes here pair with the nine labels below. Adding a language needs a new
        // branch here, a LanguageDictionary table and a label with its key.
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
        // The keys mix English and native names ("Deutsch", "Espanol", "Italiano", "Polski") and
        // must match the table keys exactly.
        En.text = Wiki["English"];
        Tr.text = Wiki["Turkish"];
        De.text = Wiki["Deutsch"];
        Es.text = Wiki["Espanol"];
        Nl.text = Wiki["Dutch"];
        Fr.text = Wiki["French"];
        It.text = Wiki["Italiano"];
        Ru.text = Wiki["Russian"];
        Po.text = Wiki["Polski"];
    }
}
