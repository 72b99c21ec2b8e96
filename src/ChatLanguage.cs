/*
 * Fills four chat message labels with text in the player's language. Start takes the
 * LanguageInitManager instance and runs a coroutine that waits for a language code, selects the
 * matching LanguageDictionary table and then writes the labels once. A later change of language
 * does not refresh them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Text ChatMsg1;
    public Text ChatMsg2;
    public Text ChatMsg3;
    public Text ChatMsg4;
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
        // The keys run from Chatmsg1 to Chatmsg4. If a key is missing from the selected table, the
        // indexer throws and the remaining assignments are skipped.
        ChatMsg1.text = Wiki["Chatmsg1"];
        ChatMsg2.text = Wiki["Chatmsg2"];
        ChatMsg3.text = Wiki["Chatmsg3"];
        ChatMsg4.text = Wiki["Chatmsg4"];
    }
}
