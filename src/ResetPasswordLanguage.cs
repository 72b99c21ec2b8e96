/*
 * Localises the password-reset screen, which mixes a UI Text field and a TextMeshPro heading.
 * Start takes the shared language manager and starts LanguageConfig, which waits for a language
 * code, picks the matching LanguageDictionary table into Wiki and then calls TextGenerator to set
 * both texts.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ResetPasswordLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Text Email;
    public TextMeshProUGUI PasswordResetForm;
  
   
    public Dictionary<string, string> Wiki = new Dictionary<string, string>();

    private void Start()
    {
        // The singleton replaces any Inspector-assigned manager.
        languageManager = Singleton<LanguageInitManager>.Instance;
        StartCoroutine(LanguageConfig());
    }

    private IEnumerator LanguageConfig()
    {
        // Re-checked each frame; an empty code leaves both texts unset, and a null code passes and
        // is treated as English.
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
            // Unknown codes and case mismatches get the English table.
            Wiki = LanguageDictionary.EN;
        }

        TextGenerator();
    }

    private void TextGenerator()
    {
        // If "Email" is missing from the chosen table, the indexer throws KeyNotFoundException and
        // the heading below is never set.
        Email.text = Wiki["Email"];
        PasswordResetForm.text = Wiki["PasswordResetForm"];
    }

   
}
