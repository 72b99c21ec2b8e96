/*
 * Sets the FindRoom label in the player's language. Start fetches the shared language manager and
 * runs LanguageConfig, which waits for a language code, chooses the matching LanguageDictionary
 * table for Wiki and then calls TextGenerator to write the label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuickplayLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Text FindRoom;
   
    public Dictionary<string, string> Wiki = new Dictionary<string, string>();

    private void Start()
    {
        // Uses the singleton, so the Inspector value of languageManager is overwritten.
        languageManager = Singleton<LanguageInitManager>.Instance;
        StartCoroutine(LanguageConfig());
    }

    private IEnumerator LanguageConfig()
    {
        // Waits frame by frame; an empty code blocks forever, while null passes and ends in the
        // English branch.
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
            // Unlisted codes and any case mismatch, such as "De", get the English table.
            Wiki = LanguageDictionary.EN;
        }

        TextGenerator();
    }

    private void TextGenerator()
    {
        // Throws KeyNotFoundException if the selected table has no "FindRoom" entry.
        FindRoom.text = Wiki["FindRoom"];    
    }
}
