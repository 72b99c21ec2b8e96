/*
 * Sets the OppSurrender label from the language table chosen by the shared language manager. Start
 * grabs the singleton and starts LanguageConfig, which waits for a language code, selects a
 * LanguageDictionary table into Wiki and finally calls TextGenerator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OppSurrenderLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;

    public Text OppSurrender;

    public Dictionary<string, string> Wiki = new Dictionary<string, string>();

    private void Start()
    {
        // The singleton overrides whatever manager was assigned in the Inspector.
        languageManager = Singleton<LanguageInitManager>.Instance;
        StartCoroutine(LanguageConfig());
    }

    private IEnumerator LanguageConfig()
    {
        // Polled each frame until the code is set; null also passes and then falls through to
        // English.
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
            // Any code not matched exactly, including "EN" or an empty-but-null case, ends here
            // with the English table.
            Wiki = LanguageDictionary.EN;
        }

        TextGenerator();
    }

    private void TextGenerator()
    {
        // The indexer throws KeyNotFoundException if the chosen table lacks this key.
        OppSurrender.text = Wiki["OppSurrender"];
    }

}
