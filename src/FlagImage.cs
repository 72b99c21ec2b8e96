using UnityEngine;
using UnityEngine.UI;

public class FlagImage : MonoBehaviour
{
    public LanguageInitManager languageManager;
    public Sprite[] LanguageImage;
    /// <summary>
    /// The sprite is picked by language code, so LanguageImage needs at least 9 sprites in the
    /// order tr, en, de, es, fr, it, nl, po, ru. A code not listed leaves the Image's current
    /// sprite.
    /// </summary>
    void Start()
    {
        languageManager = Singleton<LanguageInitManager>.Instance;

        // These are separate ifs rather than an else-if chain, but only one code can match at a
        // time.
        if (languageManager.Language == "tr")
        {
            this.gameObject.GetComponent<Image>().sprite = LanguageImage[0];
        }
        if (languageManager.Language == "en")
        {
            this.gameObject.GetComponent<Image>().sprite = LanguageImage[1];
        }
        if (languageManager.Language == "de")
        {
            this.gameObject.GetComponent<Image>().sprite = LanguageImage[2];
        }
        if (languageManager.Language == "es")
        {
            this.gameObject.GetComponent<Image>().sprite = LanguageImage[3];
        }
        if (languageManager.Language == "fr")
        {
            this.gameObject.GetComponent<Image>().sprite = LanguageImage[4];
        }
        if (languageManager.Language == "it")
        {
            this.gameObject.GetComponent<Image>().sprite = LanguageImage[5];
        }
        if (languageManager.Language == "nl")
        {
            this.gameObject.GetComponent<Image>().sprite = LanguageImage[6];
        }
        if (languageManager.Language == "po")
        {
            this.gameObject.GetComponent<Image>().sprite = LanguageImage[7];
        }
        if (languageManager.Language == "ru")
        {
            this.gameObject.GetComponent<Image>().sprite = LanguageImage[8];
        }

    }
    private void Update()
    {
        
    }


}
