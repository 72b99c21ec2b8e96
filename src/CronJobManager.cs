/*
 * Tracks two reward timers against a "now" string taken from a web server's Date header, or the
 * device clock if that request fails: a quick spin that unlocks four hours after the last spin
 * date, and a lucky scratch that unlocks from the day after the last scratch date. Start runs
 * Handler, which finishes the spin check before it runs the scratch check. While the spin is
 * locked, CountdownToCheck4Hours lowers SecondsLeftto4Hours by one each second, shows it in
 * countdownText and restarts itself until the time runs out. GetQuickSpinReward and
 * GetLuckyScratchReward lock their reward, update the spin streak and write the new dates through
 * db.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Net;
using UnityEngine;
using UnityEngine.UI;

public class CronJobManager : MonoBehaviour {
    /// <summary>
    /// Seconds until the quick spin unlocks. It is set from nextQuickSpin minus now, and each
    /// countdown tick lowers it by one.
    /// </summary>
    public double SecondsLeftto4Hours { get; private set; }

    GameController gameController;

    public DBManagementForMain db;

    /// <summary>
    /// The date the scratch unlocks: the stored last scratch date plus one day.
    /// </summary>
    public DateTime nextLuckyDate;

    /// <summary>
    /// The time the spin unlocks: the stored last spin date plus four hours.
    /// </summary>
    public DateTime nextQuickSpin;

    /// <summary>
    /// Handle of the running countdown, so StartCountDownForCheck can stop it before starting a new
    /// one and only one keeps ticking.
    /// </summary>
    public Coroutine CountDownForCheck;

    public RewardItem rewardItem;

    public User userManager;

    public Text countdownText;

    /// <summary>
    /// Date string from the last GetDateNow call in a spin or scratch check. The reward methods
    /// parse it and save it as the new last date.
    /// </summary>
    public string now;

    /// <summary>
    /// Handler sets this to false, and GetCountdownForSpin sets it to true once SpinUnlocked is
    /// decided.
    /// </summary>
    bool SpinHandled;

    string hoursStr;

    string minutesStr;

    string secondsStr;

    /// <summary>
    /// Time from the stored last spin date to now. GetQuickSpinReward reads it to decide whether
    /// the streak resets.
    /// </summary>
    public TimeSpan mytimeSpan;

    public int hebebe;

    /// <summary>The web server whose Date header gives today's date.</summary>
    public string TimeServer = "http://www.microsoft.com";


    // Use this for initialization
    void Start()
    {
        db = Singleton<DBManagementForMain>.Instance;
        userManager = Singleton<User>.Instance;
        gameController = GetComponent<GameController>();
        StartCoroutine(Handler());
    }

    private void Update()
    {

    }

    /// <summary>
    /// The scratch check waits for SpinHandled, so the spin check, including its wait for the
    /// user's level, always completes first.
    /// </summary>
    IEnumerator Handler()
    {
        SpinHandled = false;
        StartCoroutine(GetCountdownForSpin());
        yield return new WaitUntil(() => SpinHandled);
        GetCountdownForScratch();
    }

    /// <summary>
    /// Each call replaces any countdown already running. The countdown calls this after every tick
    /// to schedule the next second.
    /// </summary>
    public void StartCountDownForCheck()
    {
        if (CountDownForCheck == null)
            CountDownForCheck = StartCoroutine(CountdownToCheck4Hours);
        else
        {
            StopCoroutine(CountDownForCheck);
            CountDownForCheck = StartCoroutine(CountdownToCheck4Hours);
        }


    }

    void StopCountDownForCheck()
    {
        if (CountDownForCheck == null)
            return;
        StopCoroutine(CountdownToCheck4Hours);
    }

    /// <summary>
    /// On resume, recomputes the remaining seconds from a fresh time reading, so the countdown
    /// includes the time spent paused instead of continuing from the old value.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused)
        {

        }
        else
        {
            var countdown = nextQuickSpin.Subtract(DateTime.Parse(GetDateNow()));

            SecondsLeftto4Hours = countdown.TotalSeconds;
        }
    }

    /// <summary>
    /// Each run waits one second, subtracts one second and formats the rest as hours, minutes and
    /// seconds. Example: 5025 seconds gives hours 1, minutes (5025-3600)/60 = 23 and seconds
    /// 5025-3600-1380 = 45, shown as "01 : 23 : 45".
    /// </summary>
    IEnumerator CountdownToCheck4Hours
    {
        get
        {
            yield return new WaitForSeconds(1);

            SecondsLeftto4Hours--;
            int hours = (int)(SecondsLeftto4Hours / 3600);

            int minutes = (int)((SecondsLeftto4Hours - (hours * 3600)) / 60);

            int seconds = (int)(SecondsLeftto4Hours - ((hours * 3600) + (minutes * 60)));

            if (minutes < 10)
            {
                minutesStr = "0" + minutes.ToString();
            }
            else
            {
                minutesStr = minutes.ToString();
            }

            if (seconds < 10)
            {
                secondsStr = "0" + seconds.ToString();
            }
            else
            {
                secondsStr = seconds.ToString();
            }

            // When hours are zero, "00" stands in for them; when minutes are also zero, "00"
            // stands in for both.
            if (hours > 0)
                countdownText.text = "0" + hours + " : " + minutesStr + " : " + secondsStr;
            else if(minutes>0)
                countdownText.text = "00" + " : " + minutesStr + " : " + secondsStr;
            else
                countdownText.text = "00" + " : 00" + " : " + secondsStr;


            // While time remains, the spin stays locked and a new run is started for the next
            // second. At zero the spin unlocks, the text clears and GetCountdownForSpin reads the
            // last spin date again.
            if (SecondsLeftto4Hours > 0)
            {
                userManager.SpinUnlocked = false;
                StartCountDownForCheck();
            }
            else
            {
                userManager.SpinUnlocked = true;
                countdownText.text = string.Empty;
                StopCoroutine(CountdownToCheck4Hours);
                StartCoroutine(GetCountdownForSpin());
            }
        }

    }

    /// <summary>
    /// Makes a blocking request to TimeServer and parses its Date header as UTC in the "ddd, dd MMM
    /// yyyy HH:mm:ss GMT" form, which gives local time. The result goes back through
    /// DateTime.ToString, so callers read it with DateTime.Parse. If anything fails, the device's
    /// local time is returned.
    /// </summary>
    string GetDateNow()
    {
        try
        {
            HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(TimeServer);
            using HttpWebResponse myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse();
            DateTime serverTime = DateTime.ParseExact(myHttpWebResponse.Headers["date"], "ddd, dd MMM yyyy HH:mm:ss 'GMT'", CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AssumeUniversal);

            return serverTime.ToString();
        }
        catch
        {
            Debug.LogError("hatalı!");
            return DateTime.Now.ToString();
        }
    }

    /// <summary>
    /// Compares year, then month, then day, ignoring the time of day. The scratch unlocks when
    /// nextLuckyDate falls on or before today. Example: a last scratch on the 9th gives the 10th;
    /// on the 10th the equal-day branch unlocks it, and on the 9th the later-day branch keeps it
    /// locked.
    /// </summary>
    public void GetCountdownForScratch()
    {

        now = GetDateNow();
        if (userManager.LastLuckyScratchDate != string.Empty)
        {
            nextLuckyDate = DateTime.Parse(userManager.LastLuckyScratchDate).AddDays(1);
        }
        else
        {
            // With no stored scratch date, a fixed early date is used so the year comparison
            // unlocks the scratch.
            nextLuckyDate = new DateTime(2018, 3, 13);
        }

        if (nextLuckyDate.Year < DateTime.Parse(now).Year)
        {
            userManager.ScratchUnlocked = true;
        }
        else if (nextLuckyDate.Year == DateTime.Parse(now).Year)
        {
            if (nextLuckyDate.Month < DateTime.Parse(now).Month)
            {
                userManager.ScratchUnlocked = true;
            }
            else if (nextLuckyDate.Month == DateTime.Parse(now).Month)   // These check day, month and year of today's date and last lucky scratch date. After check it trigger to true and false Scratchunlocked
            {
                if (nextLuckyDate.Day < DateTime.Parse(now).Day)         // true if the last lucky date scratch is not today
                {
                    userManager.ScratchUnlocked = true;
                }
                else if (nextLuckyDate.Day == DateTime.Parse(now).Day)
                {
                    userManager.ScratchUnlocked = true;
                }
                else
                {
                    userManager.ScratchUnlocked = false;                  // false if there is a scratch for today in firebase database                 
                }
            }
            else
            {
                userManager.ScratchUnlocked = false;
            }
        }
        else
        {
            userManager.ScratchUnlocked = false;
        }
    }

    /// <summary>
    /// Uses the now value set by the most recent date check when saving the last scratch date.
    /// </summary>
    public void GetLuckyScratchReward()
    {
        userManager.ScratchUnlocked = false ;
        db.EditLastLuckyScratchDate(now);    // Edit in Firebase last lucky scratch date on time of take a reward
    }

    /// <summary>
    /// Waits until the user's level has loaded (above zero), then one more second, before reading
    /// the time. With no stored last spin date, it saves now minus two days to the database and
    /// uses a fixed early date, so the spin starts unlocked. A locked spin starts the countdown
    /// from the seconds remaining.
    /// </summary>
    public IEnumerator GetCountdownForSpin()
    {
        yield return new WaitUntil(() => userManager.Level > 0);
        yield return new WaitForSeconds(1);
        now = GetDateNow();
        if (userManager.LastSpinDate != string.Empty)
        {
            nextQuickSpin = DateTime.Parse(userManager.LastSpinDate).AddHours(4);
        }
        else
        {
            db.EditLastSpinDate(DateTime.Parse(now).AddDays(-2).ToString());
            nextQuickSpin = new DateTime(2018, 3, 13);
        }


        if (nextQuickSpin < DateTime.Parse(now))
        {
            userManager.SpinUnlocked = true;
        }
        else
        {
            userManager.SpinUnlocked = false;
            var countdown = nextQuickSpin.Subtract(DateTime.Parse(now));

            SecondsLeftto4Hours = countdown.TotalSeconds;

            StartCountDownForCheck();
        }

        // Set before mytimeSpan is computed, so Handler can continue as soon as the lock state is
        // known.
        SpinHandled = true;
        if (userManager.LastSpinDate != string.Empty)
        {
            mytimeSpan = DateTime.Parse(now) - DateTime.Parse(userManager.LastSpinDate);
        }

    }

    /// <summary>
    /// Streak rule, using only the day of the month: the same day as LastSpinDay leaves the streak
    /// unchanged; yesterday's day number adds one and saves the day; otherwise, if 24 or more hours
    /// have passed since the last spin, the streak resets to 1. Then now becomes the last spin
    /// date, and GetCountdownForSpin locks the spin for four more hours.
    /// </summary>
    public void GetQuickSpinReward()
    {
        Debug.Log(mytimeSpan + "*****");
        userManager.SpinUnlocked = false;
        if (userManager.LastSpinDate == string.Empty)
        {
            userManager.LastSpinDate = DateTime.Parse(now).AddDays(-2).ToString();     // If first spin the last spin date is set to now date - 2 days
        }
        if (userManager.LastSpinDay == DateTime.Parse(now).Day)    //user get spin twice a day
        {
            Debug.Log("normal spin");
        }
        else if (userManager.LastSpinDay == DateTime.Parse(now).AddDays(-1).Day)
        {
            Debug.LogWarning("increase streak");
            Debug.Log("streak sayısı" + userManager.SpinStreak);
            db.EditSpinStreak(++userManager.SpinStreak);
            userManager.LastSpinDay = DateTime.Parse(now).Day;
            db.EditLastSpinDay(DateTime.Parse(now).Day);
        }
        else if (mytimeSpan.TotalHours >= 24)            //user did not get the reward for a day
        {
            Debug.LogWarning("Streak resetted");
            userManager.SpinStreak = 1;
            userManager.LastSpinDay = DateTime.Parse(now).Day;
            db.EditSpinStreak(userManager.SpinStreak);
            db.EditLastSpinDay(DateTime.Parse(now).Day);
        }

        db.EditLastSpinDate(now);
        userManager.LastSpinDate = now;
        StartCoroutine(GetCountdownForSpin());
    }



}
