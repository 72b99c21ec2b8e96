/*
 * Fills the gameplay screen's labels with text in the chosen language. Start gets the
 * LanguageInitManager singleton and starts a coroutine that checks each frame until a language
 * code is set. It then puts the matching dictionary into Wiki, with English for an unknown code,
 * and assigns one entry to each label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameplayLanguageManager : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Text PlayerIndicator;
    public Text Double;
    public Text Roll;
    public Text Rewind;
    public Text Done;
    public Text LeaveTheGame;
    public Text HowToPlay;
    public Text Settings;
    public Text QuitMatch;
    //textpack
    public Text textpack1;
    public Text textpack2;
    public Text textpack3;
    public Text textpack4;

    public Text Surrender;
    public Text OpponentSurrender;
    public Text OpponentDouble;
    public Text wantToDouble;

    /// <summary>
    /// Holds the dictionary chosen by LanguageConfig and stays empty until the wait there ends, so
    /// any lookup made earlier finds no keys.
    /// </summary>
    public Dictionary<string, string> Wiki = new Dictionary<string, string>();

    // Start is called before the first frame update
    void Start()
    {
        languageManager = Singleton<LanguageInitManager>.Instance;
        StartCoroutine(LanguageConfig());
    }

    private IEnumerator LanguageConfig()
    {
        // Only the empty string keeps the wait going, and any other value, null included, ends it;
        // a null or unknown code then selects English.
        yield return new WaitUntil(() => languageManager.Language != string.Empty);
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
            Wiki = LanguageDictionary.EN;
        }
        TextGenerator();
    }

    void TextGenerator()
    {
        // Each key is read with the indexer, so a key missing from the chosen dictionary throws
        // KeyNotFoundException and leaves this label and every later one unset.
        Roll.text = Wiki["Roll"];
        Rewind.text = Wiki["Rewind"];
        Done.text = Wiki["Done"];
        LeaveTheGame.text = Wiki["LeaveTheGame"];
        HowToPlay.text = Wiki["HowToPlay"];
        Settings.text = Wiki["WindowUserSettings"];
        QuitMatch.text = Wiki["ConfirmQuit"];
        textpack1.text = Wiki["Chatmsg1"];
        textpack2.text = Wiki["Chatmsg2"];
        textpack3.text = Wiki["Chatmsg3"];
        textpack4.text = Wiki["Chatmsg4"];
        Surrender.text = Wiki["SURRENDER?"];
        OpponentSurrender.text = Wiki["OppSurrender"];
        OpponentDouble.text = Wiki["OppDouble"];
        wantToDouble.text = Wiki["Double?"];
        PlayerIndicator.text = Wiki["starts"];
    }
}
