/*
 * At start, shows this flag's selection marker only when both the current language code and this
 * GameObject's name equal the name of Lang, compared without regard to case.
 */
using UnityEngine;
using UnityEngine.UI;
public class FlagController : MonoBehaviour
{
    public LanguageInitManager LanguageManager;
    public Image SelectedFlag;
    public Languages Lang;
    public GameObject mySelectedImage;
    
    void Start()
    {
        LanguageManager = Singleton<LanguageInitManager>.Instance;
        if (LanguageManager.Language.ToLower() == Lang.ToString().ToLower() && this.gameObject.name.ToLower() == Lang.ToString().ToLower())
        {
            mySelectedImage.SetActive(true);
        }
        else
        {
            mySelectedImage.SetActive(false);
        }
    }
}
