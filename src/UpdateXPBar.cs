/*
 * Fills the XP bar image and its percent label once, after user data is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Auth;
using Firebase.Database;

public class UpdateXPBar : MonoBehaviour
{
    User UserManager;
    public Text xptext;

    private void Start()
    {
        UserManager = Singleton<User>.Instance;
        StartCoroutine(UpdateXP());
    }

    public IEnumerator UpdateXP()
    {
        // Waits until Level is positive, which is taken as the sign that user data has loaded, and
        // then a further 0.5 s.
        yield return new WaitUntil(() => UserManager.Level > 0);
        yield return new WaitForSeconds(0.5f);
        this.gameObject.GetComponent<Image>().fillAmount = UserManager.XP / UserManager.LevelXP;
        // The same XP/LevelXP ratio is scaled to 100 and floored, then shown after a leading "%".
        xptext.text = "%" + Mathf.Floor((UserManager.XP / UserManager.LevelXP) * 100).ToString();
    }
}
