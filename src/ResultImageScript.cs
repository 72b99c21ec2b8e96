/*
 * Fills a match result panel with the user's level, a result-type label, and win or lose text, all
 * uppercased. The type label comes from the first set flag among isGame, isGammon and
 * isBackgammon. When LevelManager reports a level-up, the crown and type label are hidden while
 * the animator plays its level-up state. They are shown again after 2.05 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ResultImageScript : MonoBehaviour
{
    public bool isLevelUp;
    public GameObject mycrown;
    public Text myresultTypeText;
    public Text myLevelText;
    public Text MyResultText;


    public bool isGame;
    public bool isGammon;
    public bool isBackgammon;
    public bool isWin;

    void Start()
    {
        // Read before StartCoroutine, because WinLoseImage checks this flag on its first step.
        isLevelUp = GameObject.Find("UtilityThings").GetComponent<LevelManager>().levelUp;
        StartCoroutine(WinLoseImage());

        myLevelText.text = Singleton<User>.Instance.Level.ToString();

        // If none of the three flags is set, the label keeps its existing text.
        if (isGame)
            myresultTypeText.text = Singleton<DynamicLanguage>.Instance.GetLanguageValue("winoyun").ToUpper();
        else if (isGammon)
            myresultTypeText.text = Singleton<DynamicLanguage>.Instance.GetLanguageValue("winmars").ToUpper();
        else if (isBackgammon)
            myresultTypeText.text = Singleton<DynamicLanguage>.Instance.GetLanguageValue("BACKGAMMON").ToUpper();


        if (isWin)
            MyResultText.text = Singleton<DynamicLanguage>.Instance.GetLanguageValue("youwin").ToUpper();
        else
            MyResultText.text = Singleton<DynamicLanguage>.Instance.GetLanguageValue("youlose").ToUpper();
    }

    public IEnumerator WinLoseImage()
    {
        if (isLevelUp)
        {
            mycrown.SetActive(false);
            myresultTypeText.gameObject.SetActive(false);
            gameObject.GetComponent<Animator>().SetBool("isLevelUp", true);
            yield return new WaitForSeconds(2.05f);
            mycrown.SetActive(true);
            myresultTypeText.gameObject.SetActive(true);
        }
    }

}
