/*
 * Localizes the forgot-password screen: three legacy UI Text labels and one TextMeshPro label
 * receive entries from the table matching LanguageInitManager's language code. Start launches a
 * coroutine that waits for that code and picks the table, using English for unknown codes. It then
 * writes all four labels in one pass.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ForgotPasswordLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Text Password;
    public Text Email;
    public Text NoAccount;
    /// <summary>
    /// This is a TextMeshProUGUI rather than a Text, hence the TMPro using. Both types expose a
    /// text property, so the lookup works the same way.
    /// </summary>
    public TextMeshProUGUI PasswordChangeForm;
    public Dictionary<string, string> Wiki = new Dictionary<string, string>();
    void Start()
    {
        languageManager = LanguageInitManager.Instance;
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
        TextGenerator();
    }
    private void TextGenerator()
    {
        // The assignments run in order, so a missing key stops the ones after it and leaves those
        // labels unchanged.
        Email.text = Wiki["Email"];
        NoAccount.text = Wiki["NoAccount"];
        Password.text = Wiki["Password"];
        PasswordChangeForm.text = Wiki["PasswordChangeForm"];
    }
}
