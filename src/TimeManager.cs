/*
 * Runs the per-turn countdown of a two-player match and turns a timeout into a match result. Awake
 * subscribes to the turn events, and Start gathers components and runs DelayedStart, which waits
 * for the opening dice roll before starting the local turn or the opponent's timer. Countdown
 * ticks once a second, re-arming itself through StartCountDown until SecondsLeft reaches 0, and
 * each tick asks TurnManager to check for a turn change. isBufferTime holds the countdown until
 * AddBufferToTurn clears it a second later. Bot games end by writing to User and loading Result;
 * online games report through SendMatchResult.
 */
using System;
using System.Collections;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimeManager : MonoBehaviour
{
    public PlayerID starterPlayer;
    public GameObject mytimer;
    public GameObject opponentTimer;
    public SoundManager soundManager;

    private GameController gameController;
    private DBManagementForMain dB;
    private User user;
    private DiceRoller diceRoller;


    #region Time Counting Variables

    private DateTime timeStamp;

    /// Buffer time variable : prevents to read opponents life at game
    /// start. Updates time counter first so player sees min. and sec.
    public bool isBufferTime;

    /// Delta time counter variable : calculates differences between
    /// app resumes from deeps. Will answer the question: how much time
    /// left when resumes an app. 
    private TimeSpan deltaTime;

    /// <summary>
    /// Counts down by exactly 1 per tick; outside Countdown it is set only through SetTime.
    /// </summary>
    public float SecondsLeft { get; private set; }
    public float minutes, seconds;
    public string TimeLeft
    {
        // Example: SecondsLeft 65 gives minutes 1 and seconds 5, shown as "1:05".
        get { return string.Format("{0:0}:{1:00}", minutes, seconds); }
    }
    /// <summary>
    /// Handle of the running countdown; StartCountDown stops it before starting another, so only
    /// one countdown runs through it.
    /// </summary>
    public Coroutine CountDownShell;

    public DateTime TimeStamp { get { return timeStamp; } set => timeStamp = value; }

    #endregion Time Counting Variables



    // Subscribes corresponding methods to game events
    private void Awake()
    {
        // Handlers are attached to static events, which keep this instance referenced until
        // ResetEvents detaches them.
        EventManager.EndPlayerTurn += EndPlayerTurn;
        EventManager.StartPlayerTurn += StartPlayerTurn;
        EventManager.ResetEvents += ResetEvents;
    }

    // Initializing
    private void Start()
    {
        gameController = GetComponent<GameController>();
        diceRoller = GetComponent<DiceRoller>();
        user = Singleton<User>.Instance;
        dB = Singleton<DBManagementForMain>.Instance;
        user.GameState = GameState.WaitingForStart;
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        opponentTimer.SetActive(false);
        mytimer.SetActive(false);
        // The countdown stays frozen until an AddBufferToTurn run clears this flag.
        isBufferTime = true;
        StartCoroutine(DelayedStart());
    }

    IEnumerator DelayedStart()
    {
        if (!user.IsBotOn)
        {
            StartCoroutine(diceRoller.FirstDiceRoll());
        }
        else
        {
            StartCoroutine(diceRoller.FakeFirstDiceRoll());
        }

        // Game start only when start roll is done
        yield return new WaitUntil(() => diceRoller.startRollDone);

        // Starts game timer
        if (gameController.Player == starterPlayer)
        {
            TurnManager.StartPlayerTurn();
        } else
        {
            // The second player gets the full game time, is marked as not on turn, and sees the
            // opponent's timer after a 1-second buffer.
            SetTime(Singleton<User>.Instance.ActiveGameTime);
            TurnManager.StartPlayerTurnForSecondPlayer();
            StartCoroutine(AddBufferToTurn());
            opponentTimer.SetActive(true);
            opponentTimer.GetComponent<CircleTimer>().ResetTimer();
        }

        // Runs on both paths and restarts any countdown that the turn start already began.
        StartCountDown();
    }

    // Sets game time and converts seconds to min. and sec.
    public void SetTime(float totalSeconds)
    {
        // Example: 75 seconds gives minutes 1 and seconds 15.
        SecondsLeft = totalSeconds;
        minutes = Mathf.Floor(SecondsLeft / 60.0f);
        seconds = SecondsLeft % 60.0f;
    }


    public long GetTimeStamp()
    {
        return TimeStamp.GetLongTimeStamp();
    }

    // Starts turn timer
    public void StartCountDown()
    {
        if (CountDownShell == null)
        {
            // Each read of Countdown creates a new iterator, so every start is a fresh one-tick
            // pass.
            CountDownShell = StartCoroutine(Countdown);
        }
        else
        {
            StopCoroutine(CountDownShell);
            CountDownShell = StartCoroutine(Countdown);
        }
    }

    // Timer
    IEnumerator Countdown
    {
        // One pass is one tick: wait out the buffer, wait a second, decrement, then either end the
        // turn at 0 or start the next pass.
        get
        {
            if (isBufferTime)
            {
                minutes = Mathf.Floor(SecondsLeft / 60.0f);
                // With exactly 60 seconds left, seconds is set to 60 instead of 60 % 60 = 0, so
                // the indicator receives 60.
                seconds = SecondsLeft == 60.0f ? 60 : SecondsLeft % 60.0f;
                UpdateTimerIndicators();
            }
            yield return new WaitUntil(() => isBufferTime == false );
            yield return new WaitForSeconds(1);
            // Called on every tick; this is how online games notice that the turn has come back to
            // the local player.
            TurnManager.CheckForTurnChange();
            SecondsLeft--;
            minutes = Mathf.Floor(SecondsLeft / 60.0f);
            seconds = SecondsLeft % 60.0f;
            // The UI gets truncated whole seconds before the clamp below, so the clamp only
            // affects later reads such as TimeLeft.
            gameController.gameUIController.UpdateTime((int)seconds);
            if (seconds > 59)
            {
                seconds = 59;
            }
            // Exact comparison: the countdown stops only if it started from a whole number of
            // seconds, since each tick subtracts exactly 1.
            if (SecondsLeft == 0)
            {
                // The local player's own time ran out, so the local player loses.
                if (TurnManager.Turn == gameController.Player)
                {
                    Debug.Log("-- PlayerTurnEnd - timer 0");
                    if (user.IsBotOn)
                    {
                        user.ResultPlayer1 = "gl";
                        SceneManager.LoadScene("Result");
                    }
                    else
                    {
                        SendMatchResult(true);
                    }
                    soundManager.PlaySoundEffect(soundManager.timed_out);
                }
                else
                {
                    Debug.Log("-- Opponent Turn End - timer 0");
                    TurnManager.PingOpponentForEnd();
                    // In bot mode PingOpponentForEnd changes Turn first, so this branch runs only
                    // if Turn still differs from the local player afterwards.
                    if (TurnManager.Turn != gameController.Player)
                    {
                        yield return new WaitForSeconds(1);
                        soundManager.PlaySoundEffect(soundManager.timed_out);
                        if (!user.IsBotOn)
                        {
                            SendMatchResult(false);
                        }
                        else
                        {
                            user.ResultPlayer1 = "gw";
                        }
                    }
                }
            }
            else
            {
                // Not yet 0: starts the next one-second pass.
                StartCountDown();
            }
        }
    }

    // Add buffer time to timer at start to prevent reading opponents life
    IEnumerator AddBufferToTurn()
    {
        // Indicators are refreshed first, so the player sees the new time while the countdown is
        // held.
        UpdateTimerIndicators();
        isBufferTime = true;
        yield return new WaitForSeconds(1);
        isBufferTime = false;
    }

    // Apps active status
    private void OnApplicationPause(bool paused)
    {        
        // Pausing stores the time on User; resuming subtracts the elapsed time from the local
        // player's remaining time only.
        if (paused)
        {
            // App pause time
            user.pauseTime = DateTime.Now;
            Debug.LogWarning("paused on: " + user.pauseTime);
        }
        else
        {
            // App active time
            deltaTime =  DateTime.Now - user.pauseTime;

            if(TurnManager.Turn == gameController.Player)
            {                
                // Example: 30 seconds left and 12.4 seconds paused gives 17.6, rounded up to 18. A
                // pause of 30 seconds or more leaves nothing, which is treated as a timeout.
                if (SecondsLeft - (float)deltaTime.TotalSeconds > 0)
                {
                    // Whole seconds, so that the countdown meets 0.
                    SetTime(Mathf.Ceil(SecondsLeft - (float)deltaTime.TotalSeconds));
                    gameController.gameUIController.UpdateTime((int)SecondsLeft);
                }
                else if (user.IsBotOn)
                {
                    // Time ran out while paused in a bot game: handled the same way as a countdown
                    // timeout.
                    user.ResultPlayer1 = "gl";
                    SceneManager.LoadScene("Result");
                }
                else
                {
                    SendMatchResult(true);
                }
            }
        }
    }

    // Uploads match result to database depending on the player's log
    void SendMatchResult(bool isLose)
    {
        // The first argument is always PlayerA's result and the second PlayerB's. Example: PlayerB
        // losing sends ("gw", "gl").
        if (isLose)
        {
            if (gameController.Player == PlayerID.PlayerA)
            {
                dB.SetWinnerLoser("gl", "gw");
            }
            else
            {
                dB.SetWinnerLoser("gw", "gl");
            }
        }
        else    // Is won
        {
            if (gameController.Player == PlayerID.PlayerA)
            {
                dB.SetWinnerLoser("gw", "gl");
            }
            else
            {
                dB.SetWinnerLoser("gl", "gw");
            }
        }
    }

    // Subscribes this method to the game event
    private void StartPlayerTurn()
    {
        if (Singleton<User>.Instance.IsBotOn)
        {
            // Bot games use the fixed Constants.turnDuration; online games use the match's
            // ActiveGameTime and also set PlayerTurn.
            SetTime(Constants.turnDuration);
            opponentTimer.SetActive(false);
            mytimer.SetActive(true);
            mytimer.GetComponent<CircleTimer>().ResetTimer();
            soundManager.PlaySoundEffect(soundManager.begins);
        }
        else
        {
            TurnManager.PlayerTurn = true;
            SetTime(Singleton<User>.Instance.ActiveGameTime);
            soundManager.PlaySoundEffect(soundManager.begins);
            opponentTimer.SetActive(false);
            mytimer.SetActive(true);
            mytimer.GetComponent<CircleTimer>().ResetTimer();
        }
        UpdateTimerIndicators();
        // The buffer starts before the countdown, which then waits until the buffer clears.
        StartCoroutine(AddBufferToTurn());
        StartCountDown();
    }

    // Subscribes this method to the game event
    private void EndPlayerTurn()
    {
        if (Singleton<User>.Instance.IsBotOn)
        {
            // In bot mode no new countdown is started here; the one already running continues from
            // the reset SecondsLeft.
            SetTime(Constants.turnDuration);
            mytimer.SetActive(false);
            opponentTimer.SetActive(true);
            opponentTimer.GetComponent<CircleTimer>().ResetTimer();
            UpdateTimerIndicators();
        }
        else
        {
            SetTime(Singleton<User>.Instance.ActiveGameTime);
            // Cleared so the opponent's next dice roll can be detected again.
            TurnManager.isOppoDiceRolled = false;
            soundManager.PlaySoundEffect(soundManager.begins);
            mytimer.SetActive(false);
            opponentTimer.SetActive(true);
            opponentTimer.GetComponent<CircleTimer>().ResetTimer();
            StartCountDown();
        }
        StartCoroutine(AddBufferToTurn());
    }

    // Resets turns and unsubscribes method from the methods
    private void ResetEvents()
    {
        // TurnManager's fields are static and outlive the scene, so they are put back to their
        // starting values here.
        TurnManager.isCountingForUs = false;
        TurnManager.Turn = PlayerID.PlayerA;
        TurnManager.turnNo = 0;
        TurnManager.PlayerTurn = false;
        // Detaching stops the static events from calling this instance after it is gone.
        EventManager.StartPlayerTurn -= StartPlayerTurn;
        EventManager.EndPlayerTurn -= EndPlayerTurn;
        EventManager.ResetEvents -= ResetEvents;
    }

    // Updates timer indicator on the UI
    private void UpdateTimerIndicators()
    {
        gameController.gameUIController.UpdateTime((int)seconds);
        gameController.gameUIController.UpdateTimeShow();
    }
}
