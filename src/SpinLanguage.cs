/*
 * Localises the seven day labels and the reward button of the spin screen. Start fetches the
 * language manager singleton and starts LanguageConfig, which waits for a language code, stores
 * the matching LanguageDictionary table in Wiki and then calls TextGenerator to write all eight
 * texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpinLanguage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Text Day1;
    public Text Day2;
    public Text Day3;
    public Text Day4;
    public Text Day5;
    public Text Day6;
    public Text Day7;
    public Text GetReward;
   
    public Dictionary<string, string> Wiki = new Dictionary<string, string>();

    private void Start()
    {
        // The shared instance replaces any manager assigned in the Inspector.
        languageManager = Singleton<LanguageInitManager>.Instance;
        StartCoroutine(LanguageConfig());
    }

    private IEnumerator LanguageConfig()
    {
        // Polled each frame; an empty code leaves every label unset, and a null code passes and is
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
            // Exact, case-sensitive matching sends unknown codes here, so for example "EN" still
            // gets English but through this branch.
            Wiki = LanguageDictionary.EN;
        }

        TextGenerator();
    }

    private void TextGenerator()
    {
        // Each indexer lookup throws KeyNotFoundException on a missing key, stopping the remaining
        // assignments.
        Day1.text = Wiki["Day1"];
        Day2.text = Wiki["Day2"];
        Day3.text = Wiki["Day3"];
        Day4.text = Wiki["Day4"];
        Day5.text = Wiki["Day5"];
        Day6.text = Wiki["Day6"];
        Day7.text = Wiki["Day7"];
        // The key differs from the field name, so the table must contain "GetAward" for this
        // label.
        GetReward.text = Wiki["GetAward"];
    }

  
}
