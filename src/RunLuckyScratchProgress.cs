/*
 * Runs one day's slot of the lucky scratch card: it restores that day's saved digit on start and
 * draws a new one when scratched. Start reads the digit for mydayNumber from the User singleton,
 * where 10 shows a locked or open image and any other non-zero value shows the digit. A finished
 * scratch bumps the manager's scratchedDays, saves the digit and day through the database
 * singletons and the User cache, and opens the reward buttons once four days are scratched.
 */
using UnityEngine;
using UnityEngine.UI;

public class RunLuckyScratchProgress : MonoBehaviour
{
    /// <summary>
    /// Must be above zero for a scratch to register; at zero a slot whose saved digit is 10 shows
    /// LockedImage.
    /// </summary>
    public int LuckyScratchAward;
    public bool isScratchComplete;
    public LuckyScratchManager luckyScratchManager;
    public int scratchedImage;
    public GameObject GetRewardButton;
    /// <summary>
    /// Selects which of the four saved digit slots, 0 to 3, this object reads and writes; other
    /// values leave scratchedImage at its Inspector value in Start and save no digit.
    /// </summary>
    public int mydayNumber;
    public CronJobManager cronJobManager;
    public Sprite LockedImage;
    public Image myNumber;
    public GameObject TwoXReward;
    public GameObject ComeBackTomorrow;
    public bool isAllDaysUnlocked =false;
    public GameObject buyGoldenScratch;
    public GameObject buyAllDaysButton;

    void Start()
    {
        gameObject.GetComponent<DynamicAnimation>().enabled = true;
        gameObject.GetComponent<BoxCollider2D>().enabled = true;

        if(mydayNumber==0)
            scratchedImage = Singleton<User>.Instance.LuckyScratchDigit1;

        else if(mydayNumber==1)
            scratchedImage = Singleton<User>.Instance.LuckyScratchDigit2;

        else if(mydayNumber==2)
            scratchedImage = Singleton<User>.Instance.LuckyScratchDigit3;

        else if(mydayNumber==3)
            scratchedImage = Singleton<User>.Instance.LuckyScratchDigit4;

        if(scratchedImage==10)
        {
            if(LuckyScratchAward==0)
            {
                gameObject.GetComponent<Image>().sprite = LockedImage;
            }
            else
            {
                gameObject.GetComponent<Image>().sprite = luckyScratchManager.OpenImageValue;
            }

        }

        // Daha önce templenmiş reward almamış
        else if(scratchedImage!=0)
        {
            ShowScratchedImage();
        }


    }



    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.name == "HiddenObject" && (LuckyScratchAward >0) && !isScratchComplete){
            Destroy(GameObject.FindWithTag("LuckyScratchMousePointer"));
            gameObject.GetComponent<DynamicAnimation>().StartCoroutine("StepByStep");

            if(gameObject.GetComponent<DynamicAnimation>().Counter==8){
                isScratchComplete = true;

                // The int Random.Range excludes its top, so digits run 1 to 9.
                scratchedImage = Random.Range(1,10);

                // Counted before ShowScratchedImage so the fourth scratch, taking scratchedDays
                // from 3 to 4, opens the reward and also skips ComeBackTomorrow below.
                luckyScratchManager.scratchedDays+=1;

                ShowScratchedImage();

                // The manager's array keeps the digit plus one, so a drawn 5 is stored as 6.
                luckyScratchManager.ScratchedNumbers[mydayNumber] = scratchedImage + 1; 

                // The day saved here and in User.LuckyScratchDay below is the count of days scratched.
                Singleton<DBManagementForMain>.Instance.EditLuckyScratchDay(mydayNumber+1);

                if(mydayNumber==0)
                    Singleton<EditDB>.Instance.EditLuckyScratchDigit1(scratchedImage);
                if(mydayNumber==1)
                    Singleton<EditDB>.Instance.EditLuckyScratchDigit2(scratchedImage);
                if(mydayNumber==2)
                    Singleton<EditDB>.Instance.EditLuckyScratchDigit3(scratchedImage);
                if(mydayNumber==3)
                    Singleton<EditDB>.Instance.EditLuckyScratchDigit4(scratchedImage);

                cronJobManager.GetLuckyScratchReward();

                if(mydayNumber==0)
                    Singleton<User>.Instance.LuckyScratchDigit1 = scratchedImage;
                if(mydayNumber==1)
                    Singleton<User>.Instance.LuckyScratchDigit2 = scratchedImage;
                if(mydayNumber==2)
                    Singleton<User>.Instance.LuckyScratchDigit3 = scratchedImage;
                if(mydayNumber==3)
                    Singleton<User>.Instance.LuckyScratchDigit4 = scratchedImage;
                Singleton<User>.Instance.LuckyScratchDay = mydayNumber + 1;


                if(luckyScratchManager.scratchedDays<4 && !isAllDaysUnlocked)
                {
                    ComeBackTomorrow.SetActive(true);
                }
            }
        }
    }

    public void ShowScratchedImage()
    {
        // Digit d shows Numbers[d - 1], e.g. 5 uses Numbers[4]; marking complete here also stops a
        // restored day from being scratched again.
        gameObject.GetComponent<Image>().sprite = luckyScratchManager.Numbers[scratchedImage - 1];
        isScratchComplete = true;

        if(luckyScratchManager.scratchedDays == 4)
        {
            ShowReward();
            buyAllDaysButton.SetActive(false);
        }
    }

    public void ShowReward()
    {
        GetRewardButton.SetActive(true);
        GetRewardButton.GetComponent<Button>().enabled = true;
        buyGoldenScratch.SetActive(true);

        Debug.Log("Show Reward Process");
    }


}
