/*
 * Writes the quit-confirmation label in the player's language. Start takes the shared language
 * manager and starts LanguageConfig, which waits until a code is set, stores the matching
 * LanguageDictionary table in Wiki and then calls TextGenerator to fill ConfirmQuit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuitMatchLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Text ConfirmQuit;
   
    public Dictionary<string, string> Wiki = new Dictionary<string, string>();
    

    private void Start()
    {
        // The singleton replaces any manager set on this component in the Inspector.
        languageManager = Singleton<LanguageInitManager>.Instance;
        StartCoroutine(LanguageConfig());
    }

    private IEnumerator LanguageConfig()
    {
        // Checked each frame; an empty code keeps the label unset, while a null code passes and is
        // treated as English.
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
            // Codes are compared exactly, so anything other than the nine listed, lower-case codes
            // falls back to English.
            Wiki = LanguageDictionary.EN;
        }

        TextGenerator();
    }

    private void TextGenerator()
    {
        // The indexer throws KeyNotFoundException if the selected table lacks this key.
        ConfirmQuit.text = Wiki["ConfirmQuit"];
    }

   
}
