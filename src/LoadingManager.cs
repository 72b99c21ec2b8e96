using UnityEngine;
/// <summary>
/// Only stores the LanguageInitManager singleton; it has no other behaviour.
/// </summary>
public class LoadingManager : MonoBehaviour {
    public LanguageInitManager languageManager;
    void Start()
    {
        languageManager = Singleton<LanguageInitManager>.Instance;  //Get current information of the LanguageInitManager script
    }
}
