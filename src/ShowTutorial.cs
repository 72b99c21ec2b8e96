/*
 * Plays the tutorial animation only in bot games and only while the IsTutoPlayed PlayerPrefs flag
 * is 0, which GetInt also returns when the key is missing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShowTutorial : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetInt("IsTutoPlayed") == 0 && Singleton<User>.Instance.IsBotOn == true)
        {
            StartCoroutine(TutoAnimation());
            // The flag is saved as soon as the sequence starts, so leaving the scene before the
            // triggers fire still counts as played.
            PlayerPrefs.SetInt("IsTutoPlayed", 1);
        }
        else {
            //do nothing
        }
       
    }
    //return branch animation
    public IEnumerator TutoAnimation()
    {
        // Sets the PlayTuto trigger three times, at 3.15 s, 4.5 s and 5.85 s after start.
        yield return new WaitForSeconds(3.15f);
        gameObject.GetComponent<Animator>().SetTrigger("PlayTuto");
        yield return new WaitForSeconds(1.35f);
        gameObject.GetComponent<Animator>().SetTrigger("PlayTuto");
        yield return new WaitForSeconds(1.35f);
        gameObject.GetComponent<Animator>().SetTrigger("PlayTuto");
    }
}
