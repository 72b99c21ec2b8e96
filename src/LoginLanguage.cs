/*
 * Localizes the login screen's five legacy Text labels and its TextMeshPro sign-up label. Start
 * gets LanguageInitManager and starts a coroutine that waits for a language code and chooses the
 * matching LanguageDictionary table, with English for unknown codes. It then writes all six
 * labels.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoginLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Text Email;
    public Text Password;
    public Text Terms;
    public Text ForgotPassword;
    public Text NoAccount;
    /// <summary>
    /// This is a TextMeshPro component, filled from the "SignUp" key rather than from a key
    /// matching its name.
    /// </summary>
    public TextMeshProUGUI SignupwithEmail;

    public Dictionary<string, string> Wiki = new Dictionary<string, string>();
    void Start()
    {
        languageManager = LanguageInitManager.Instance;
        StartCoroutine(LanguageConfig());
    }
    IEnumerator LanguageConfig()
    {
        // The condition is polled every frame, and the labels show their scene-authored text until
        // it holds.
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
        Email.text = Wiki["Email"];
        SignupwithEmail.text = Wiki["SignUp"];
        Password.text = Wiki["Password"];
        // The key contains an ampersand and must match the table exactly.
        Terms.text = Wiki["Terms&Conditions"];
        ForgotPassword.text = Wiki["ForgotPassword"];
        NoAccount.text = Wiki["NoAccount"];
    }
}
