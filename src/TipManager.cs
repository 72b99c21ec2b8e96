/*
 * Shows a random tip each time its object is enabled. Slots 0 to 3 are refreshed with localized
 * text before display.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class TipManager : MonoBehaviour
{
    public string[] Tips;
    public Text TipTextObject;
    private void UpdateTipText()
    {
        // The integer overload excludes the upper bound, so index falls in 0..Length-1.
        int index = UnityEngine.Random.Range(0, Tips.Length);
        
        // Indexes above 3 get no lookup and show the inspector string as it stands.
        switch (index)
        {
            case 0:
                // The localized text is written back into Tips, replacing that slot's stored
                // value.
                Tips[index] = Singleton<DynamicLanguage>.Instance.GetLanguageValue("SignUpReqText");
                break;
            case 1:
                Tips[index] = Singleton<DynamicLanguage>.Instance.GetLanguageValue("TipMsg4");
                break;
            case 2:
                Tips[index] = Singleton<DynamicLanguage>.Instance.GetLanguageValue("TipMsg2");
                break;
            case 3:
                Tips[index] = Singleton<DynamicLanguage>.Instance.GetLanguageValue("TipMsg3");
                break;
        }

    
        TipTextObject.text = Tips[index];

    }
    void OnEnable()
    {
        UpdateTipText();
    }
}
