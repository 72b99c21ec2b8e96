/*
 * Runs a four-card daily scratch board whose revealed digits add up to a coin prize. Start reads
 * the saved day index from the User singleton, marks that card as the open one and places a
 * pointer image on it. Digits are kept on User and saved through DBManagementForMain. GetReward or
 * GetGoldenReward combines them into one number, adds it to the coins, sets the day back to 0 and
 * each digit slot to 10, then runs GetScratchAnim, which closes the window through MenuManager.
 * UnlockAllDays fills every remaining card with a random digit and then pays out straight away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LuckyScratchManager : MonoBehaviour
{
    public Image MousePointerPrefab;
    public Image[] Days;
    /// <summary>
    /// Index of the next card to open, 0 to 3. A value of 4 means all cards are revealed. Start
    /// seeds it from User.LuckyScratchDay and UnlockAllDays advances it.
    /// </summary>
    public int scratchedDays;
    public Sprite LockedImageValue;
    public Sprite OpenImageValue;
    public Image[] ImageNumbers;
    public Sprite[] Numbers;
    public int[] ScratchedNumbers;
    public MenuManager menuManager;
    public GameObject GoldGainAnim;
    public GameObject getRewardButton;
    public GameObject buyAllDaysButton;
    public User userManager;
    public DBManagementForMain dBManagement;
    public CronJobManager cronJobManager;
    public SoundManager soundManager;
    public GameObject GoldenScratchBoard;
    public Image[] GSDays;
    /// <summary>
    /// Ten-thousands place of the golden prize. Only GetGoldenReward reads it.
    /// </summary>
    public int FifthDigit;
    /// <summary>
    /// Pointer instance on the open card, kept so UnlockAllDays can destroy it.
    /// </summary>
    public Image PointerObj;



    void Start()
    {
        userManager = User.Instance;
        dBManagement = DBManagementForMain.Instance;
        scratchedDays = userManager.LuckyScratchDay;
        UpdateDay();
        // After the fourth day no card is left to open until the reward is taken.
        if (userManager.LuckyScratchDay == scratchedDays && scratchedDays < 4)
        {
            PointerObj = Instantiate(MousePointerPrefab, Days[scratchedDays].transform);
        }
        // The guard keeps Days from being indexed at 4 once every card is done.
        if (scratchedDays < 4) Days[scratchedDays].GetComponent<Image>().sprite = OpenImageValue;

        // When only the last card (index 3) is left, the buy-all button is hidden.
        if (userManager.LuckyScratchDay == 3)
        {
            buyAllDaysButton.SetActive(false);
        }

    }
    public void UpdateDay()
    {
        // Sets LuckyScratchAward = 1 on the current card's RunLuckyScratchProgress. It is skipped
        // once scratchedDays reaches 4.
        if (scratchedDays < 4) { Days[scratchedDays].GetComponent<RunLuckyScratchProgress>().LuckyScratchAward = 1; }
    }

    public void GetReward()
    {
        
        // Digit4 is the thousands place and Digit1 the units. For example, Digit4..Digit1 of 4, 7,
        // 2, 9 give 4*1000 + 7*100 + 2*10 + 9 = 4729 coins.
        int reward = userManager.LuckyScratchDigit4 * 1000 + userManager.LuckyScratchDigit3 * 100 + userManager.LuckyScratchDigit2 * 10 + userManager.LuckyScratchDigit1;
        Debug.Log(reward);
        dBManagement.EditCoins(User.Instance.Coins + reward);
        Debug.Log(User.Instance.Coins);
        // Resets the board to day 0 and stores 10 in every digit slot, a value outside the 1 to 9
        // range that UnlockAllDays draws.
        dBManagement.EditLuckyScratchDay(0);
        dBManagement.EditLuckyScratchDigit1(10);
        dBManagement.EditLuckyScratchDigit2(10);
        dBManagement.EditLuckyScratchDigit3(10);
        dBManagement.EditLuckyScratchDigit4(10);
        // Turning off the Button component stops the reward from being claimed again while the
        // animation plays.
        getRewardButton.GetComponent<Button>().enabled = false;
        StartCoroutine(GetScratchAnim());
        cronJobManager.GetLuckyScratchReward();
    }
    public void GetGoldenReward()
    {
        // Same sum as GetReward with FifthDigit in the ten-thousands place, so FifthDigit 3 over
        // 4729 pays 34729. The claim button is not disabled on this path.
        int reward = FifthDigit * 10000 + userManager.LuckyScratchDigit4 * 1000 + userManager.LuckyScratchDigit3 * 100 + userManager.LuckyScratchDigit2 * 10 + userManager.LuckyScratchDigit1;
        Debug.Log(reward);
        dBManagement.EditCoins(User.Instance.Coins + reward);
        Debug.Log(User.Instance.Coins);
        dBManagement.EditLuckyScratchDay(0);
        dBManagement.EditLuckyScratchDigit1(10);
        dBManagement.EditLuckyScratchDigit2(10);
        dBManagement.EditLuckyScratchDigit3(10);
        dBManagement.EditLuckyScratchDigit4(10);
        StartCoroutine(GetScratchAnim());
        cronJobManager.GetLuckyScratchReward();
    }

    public IEnumerator GetScratchAnim()
    {
        GoldGainAnim.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.coins_drop);
        // The gold effect stays for 1.5 seconds before the window's close animation is triggered.
        yield return new WaitForSeconds(1.5f);
        GoldGainAnim.SetActive(false);
        menuManager.CloseCurrentWindow();
    }
    public void UnlockAllDays()
    {
        // Trace with scratchedDays 2: there are two passes. The first flags Days[3] and fills card
        // 2 (Digit3). The second flags Days[2] and fills card 3 (Digit4), leaving scratchedDays at
        // 4. Flags run from the back while digits fill from the front, so both cover indices
        // scratchedDays through 3.
        int daysToUnlock = 4 - scratchedDays;
        for (int i = 0; i < daysToUnlock; i++)
        {

            Debug.Log("unlocking days");

            Days[3 - i].GetComponent<RunLuckyScratchProgress>().isAllDaysUnlocked = true;

            // Unity's integer Random.Range excludes the upper bound, so digit is 1 to 9 and
            // Numbers[digit - 1] picks sprites 0 to 8.
            int digit = Random.Range(1, 10);

            if (scratchedDays == 3)
            {
                Days[3].GetComponent<Image>().sprite = Numbers[digit - 1];
                dBManagement.EditLuckyScratchDigit4(digit);
                userManager.LuckyScratchDigit4 = digit;
            }
            if (scratchedDays == 2)
            {
                Days[2].GetComponent<Image>().sprite = Numbers[digit - 1];
                dBManagement.EditLuckyScratchDigit3(digit);
                userManager.LuckyScratchDigit3 = digit;
            }
            if (scratchedDays == 1)
            {
                Days[1].GetComponent<Image>().sprite = Numbers[digit - 1];
                dBManagement.EditLuckyScratchDigit2(digit);
                userManager.LuckyScratchDigit2 = digit;
            }
            if (scratchedDays == 0)
            {
                Days[0].GetComponent<Image>().sprite = Numbers[digit - 1];
                dBManagement.EditLuckyScratchDigit1(digit);
                userManager.LuckyScratchDigit1 = digit;
            }
            scratchedDays++;
        }
        cronJobManager.GetLuckyScratchReward();
        if (PointerObj != null)
        {
            Destroy(PointerObj.gameObject);
        }
        // Pays out at once with the digits just written to User. That call also resets the board
        // and closes the window.
        GetReward();

    }


    public void BuyGoldenScratch()
    {
        GoldenScratchBoard.SetActive(true);
        // Shows the four stored digits on the golden board, mapping digit d to Numbers[d - 1].
        GSDays[0].sprite = Numbers[userManager.LuckyScratchDigit1 - 1];
        GSDays[1].sprite = Numbers[userManager.LuckyScratchDigit2 - 1];
        GSDays[2].sprite = Numbers[userManager.LuckyScratchDigit3 - 1];
        GSDays[3].sprite = Numbers[userManager.LuckyScratchDigit4 - 1];
        GSDays[4].sprite = OpenImageValue;
        // The fifth slot becomes the open card and gets a new pointer, which replaces any earlier
        // PointerObj reference.
        PointerObj = Instantiate(MousePointerPrefab, GSDays[4].transform);
        buyAllDaysButton.SetActive(false);
    }

    public void BuyActualScratch()
    {
        // Starts consumable purchase 7 through the shared PurchaseManager. This method does not
        // act on the result.
        PurchaseManager.Instance.BuyConsumable(7);
    }
    public void BuyActualGoldenScratch()
    {
        PurchaseManager.Instance.BuyConsumable(8);
    }


}
