/*
 * Puts the day labels and the reward text of the scratch screen into the current language. A
 * coroutine begun in Start waits for LanguageInitManager's code and selects a LanguageDictionary
 * table, with English as the default. It then writes the five labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LuckyScratchLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Text Day1;
    public Text Day2;
    public Text Day3;
    public Text Day4;
    public Text GetReward;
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
        // This is reached only once per component, so the texts are not updated if the language
        // changes while this object lives.
        TextGenerator();
    }
    private void TextGenerator()
    {
        Day1.text = Wiki["Day1"];
        Day2.text = Wiki["Day2"];
        Day3.text = Wiki["Day3"];
        Day4.text = Wiki["Day4"];
        // The GetReward field reads the "GetAward" key; the two names differ.
        GetReward.text = Wiki["GetAward"];
    }
}
