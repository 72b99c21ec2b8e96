/*
 * Each time this object is enabled, shows exactly one of nine how-to-play panels, chosen by the
 * current language code, after first hiding all of them.
 */
using UnityEngine;

public class HowToPlayLanguageManager : MonoBehaviour
{
    public LanguageInitManager languageInitManager;
    public GameObject TrHow, EnHow, DeHow, SpHow, RuHow, PlHow, NlHow, ItHow, FrHow;
    private void OnEnable()
    {
        // Hiding every panel first keeps a panel from an earlier language from staying active when
        // the language has changed since the last enable.
        TrHow.gameObject.SetActive(false);
        EnHow.gameObject.SetActive(false);
        DeHow.gameObject.SetActive(false);
        SpHow.gameObject.SetActive(false);
        RuHow.gameObject.SetActive(false);
        PlHow.gameObject.SetActive(false);
        NlHow.gameObject.SetActive(false);
        ItHow.gameObject.SetActive(false);
        FrHow.gameObject.SetActive(false);

        languageInitManager = Singleton<LanguageInitManager>.Instance;

        // Codes map as written: es shows SpHow and po shows PlHow. Any code outside the nine, the
        // empty string included, falls back to EnHow.
        if (languageInitManager.Language == "tr")
        {
            TrHow.gameObject.SetActive(true);
        }
        else if (languageInitManager.Language == "en")
        {
            EnHow.gameObject.SetActive(true);
        }
        else if (languageInitManager.Language == "de")
        {
            DeHow.gameObject.SetActive(true);
        }
        else if (languageInitManager.Language == "es")
        {
            SpHow.gameObject.SetActive(true);
        }
        else if (languageInitManager.Language == "nl")
        {
            NlHow.gameObject.SetActive(true);
        }
        else if (languageInitManager.Language == "fr")
        {
            FrHow.gameObject.SetActive(true);
        }
        else if (languageInitManager.Language == "it")
        {
            ItHow.gameObject.SetActive(true);
        }
        else if (languageInitManager.Language == "ru")
        {
            RuHow.gameObject.SetActive(true);
        }
        else if (languageInitManager.Language == "po")
        {
            PlHow.gameObject.SetActive(true);
        }
        else
        {
            EnHow.gameObject.SetActive(true);
        }
    }
}
