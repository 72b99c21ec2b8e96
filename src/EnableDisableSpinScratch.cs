/*
 * Each frame while the user is logged in, copies the user's spin and scratch unlock flags onto the
 * lobby controls. A locked feature has its buttons and animations switched off and its image
 * tinted grey, and an unlocked one is switched back on with a white tint. The state is rewritten
 * every frame, so any other script that changes these components is overridden on the next frame.
 * While logged out nothing is touched and the last state stays.
 */
using UnityEngine;
using UnityEngine.UI;
public class EnableDisableSpinScratch : MonoBehaviour
{
    public CronJobManager cronJobManager;
    public bool IsSpin;
    public Text SpinCountdown;
    public GameObject SpinWheel;
    public GameObject LuckyScratch;
    public GameObject scratchimage;
    public GameObject quickSpinText;
    public Text luckyScratchText;
    public GameObject landscapeSpin;

    void Update()
    {
        if (Singleton<User>.Instance.IsLogin)
        {
            //Spin
            if (Singleton<User>.Instance.SpinUnlocked == false) //Spin kilitli ise
            {
                SpinWheel.GetComponent<Button>().enabled = false;
                SpinWheel.GetComponent<Rotating>().enabled = false;
                gameObject.GetComponent<Animator>().enabled = false;
                // Grey at 123 on every channel with full alpha marks the wheel as locked, and the
                // unlocked branch resets it to white.
                SpinWheel.GetComponent<Image>().color = new Color32(123, 123, 123, 255);
                // The quick-spin text and the landscape spin button are changed only when the
                // isIpad preference is 1, so on other devices they keep whatever state the scene
                // gives them.
                if(PlayerPrefs.GetInt("isIpad") == 1)
                {
                    quickSpinText.SetActive(false);
                    landscapeSpin.GetComponent<Button>().enabled = false;
                }
            }
            else
            {
                SpinWheel.GetComponent<Button>().enabled = true;
                gameObject.GetComponent<Animator>().enabled = true;
                SpinWheel.GetComponent<Rotating>().enabled = true;
                SpinWheel.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                if (PlayerPrefs.GetInt("isIpad") == 1)
                {
                    quickSpinText.SetActive(true);
                    landscapeSpin.GetComponent<Button>().enabled = true;
                }
            }
            //Scratch
            if (Singleton<User>.Instance.ScratchUnlocked == false) //Scratch kilitli ise
            {
                // On iPad both the LuckyScratch button and the scratch image button are switched,
                // elsewhere only the scratch image button is, while the LuckyScratch animator is
                // switched on every device.
                if (PlayerPrefs.GetInt("isIpad") == 1)
                {
                    LuckyScratch.GetComponent<Button>().enabled = false;
                    scratchimage.GetComponent<Button>().enabled = false;
                }
                else
                {
                    scratchimage.GetComponent<Button>().enabled = false;
                }
                LuckyScratch.GetComponent<Animator>().enabled = false;
                scratchimage.GetComponent<Image>().color = new Color32(123, 123, 123, 255);
                
            }
            else
            {
                if (PlayerPrefs.GetInt("isIpad") == 1)
                {
                    LuckyScratch.GetComponent<Button>().enabled = true;
                    scratchimage.GetComponent<Button>().enabled = true;
                }
                else
                {
                    scratchimage.GetComponent<Button>().enabled = true;
                }
                scratchimage.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                LuckyScratch.GetComponent<Animator>().enabled = true;
            }
        }
    }

}
