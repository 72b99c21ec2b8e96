/*
 * Puts the OppDouble label into the player's language once the shared language manager reports a
 * code. Start fetches the manager and runs LanguageConfig, which waits, copies the matching
 * LanguageDictionary table reference into Wiki and then calls TextGenerator to set the label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class OppDoubleLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;

    public Text OppDouble;

    public Dictionary<string, string> Wiki = new Dictionary<string, string>();

    private void Start()
    {
        // Taken from the singleton, so a manager assigned in the Inspector is replaced.
        languageManager = Singleton<LanguageInitManager>.Instance;
        StartCoroutine(LanguageConfig());
    }

    private IEnumerator LanguageConfig()
    {
        // Checked once per frame; if Language stays empty the label is never set, while a null
        // Language passes the check and reaches the English branch.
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
            // Codes are compared exactly, so an unknown or upper-case code such as "TR" gets
            // English.
            Wiki = LanguageDictionary.EN;
        }

        TextGenerator();
    }

    private void TextGenerator()
    {
        OppDouble.text = Wiki["OppDouble"];
    }

}
