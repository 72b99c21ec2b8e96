/*
 * Delays the result screen's gold and XP animations, waiting longer when LevelManager reports a
 * level-up, and keeps the home button's SceneLoadManager disabled until gold starts. Start reads
 * the level-up flag and launches the coroutine, which enables the gold animator and the button,
 * then the XP animator half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultSceneManager : MonoBehaviour
{
    public Animator GoldAnim;
    public Animator XPAnim;
    public Animator AchievementAnim;
    public List<GameObject> Achievements;
    public Vector2 [] tweenpos;
    public int achiCounter;
    public Animator LevelUpAnim;
    public bool isLevelUp;
    public GameObject homeButton;
    // Start is called before the first frame update

    void Start()
    {
        homeButton.GetComponent<SceneLoadManager>().enabled = false; 
    isLevelUp = GameObject.Find("UtilityThings").GetComponent<LevelManager>().levelUp;
        StartCoroutine(ResultAnimOrder());
    }

    //do manage coin/xp animation sequence
    public IEnumerator ResultAnimOrder()
    {
        if (isLevelUp)
        {
            // 1.1 s base plus 1.25 s and 0.3 s, so a level-up waits 2.65 s before gold starts.
            yield return new WaitForSeconds(1.1f + 1.25f + 0.3f);
        }
        else
        {
            yield return new WaitForSeconds(1.1f);
        }

        GoldAnim.enabled = true;

        homeButton.GetComponent<SceneLoadManager>().enabled = true;

        yield return new WaitForSeconds(0.5f);
        XPAnim.enabled = true;
    }
}
