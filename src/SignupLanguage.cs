/*
 * Localises the sign-up form's Email, Username and Password labels. Start fetches the shared
 * language manager and runs LanguageConfig, which waits until a language code exists, selects the
 * matching LanguageDictionary table into Wiki and then calls TextGenerator to write the three
 * labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignupLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Text Email;
    public Text Username;
    public Text Password;
  
    
    public Dictionary<string, string> Wiki = new Dictionary<string, string>();

    private void Start()
    {
        // Taken from the singleton, so the Inspector value is replaced.
        languageManager = Singleton<LanguageInitManager>.Instance;
        StartCoroutine(LanguageConfig());
    }

    private IEnumerator LanguageConfig()
    {
        // Evaluated every frame; an empty code keeps the labels unset, while a null code passes
        // and falls to English.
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
            // Reached by any code not exactly equal to one of the nine above, such as "Fr".
            Wiki = LanguageDictionary.EN;
        }

        TextGenerator();
    }

    private void TextGenerator()
    {
        // These lookups run in order, so a key missing from the table throws KeyNotFoundException
        // and leaves the later labels unset.
        Email.text = Wiki["Email"];
        Username.text = Wiki["Username"];
        Password.text = Wiki["Password"];
    }

}
