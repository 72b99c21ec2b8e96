/*
 * Drives the in-game buttons, turn clocks, bar counts, borne-off checker indicators and bet
 * display for a two-player board game. Turn changes come in through EventManager. The start of a
 * turn arms a delayed roll prompt, and the end of a turn hides the turn buttons. Button handlers
 * call into the dice roller, move manager and opponent move controller, and write match results,
 * doubles and surrenders through the DB singleton. The collected counters are shared with the
 * indicator arrays as the next free slot index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class GameUIController : MonoBehaviour
{
    /// <summary>
    /// Sibling components on the same GameObject, fetched in Awake.
    /// </summary>
    private GameController gameController;
    private OpponentMoveController opponentMoveController;
    private MoveManager moveManager;
    public SoundManager soundManager;
    public MenuManager menuManager;
    public User userManager;
    public DBManagementForMain DB;
    public Button rollButton;
    public Button doneButton;
    public Button rewindButton;
    public Button acceptButton, rejectButton, doubleButton;
    public Text secondsClock;
    public Text secondsClockOpponent;
    public Text ourText;
    public Text oppText;
    public GameObject myHitImage;
    public GameObject oppoHitImage;
    public GameObject rollButtonGmo;
    public GameObject doneButtonGmo;
    public GameObject rewindButtonGmo;
    public GameObject acceptButtonGmo;
    public GameObject rejectButtonGmo;
    public GameObject doubleButtonGmo;
    DiceRoller diceRoller;

    public GameObject[] collectIndicators;
    public GameObject[] collectIndicatorsOpp;
    public GameObject collectIndicatorGlow;

    public Text betIndicator;


    /// <summary>
    /// Index of the next own collect indicator to fill. It starts at 15 for PlayerB, so that side
    /// uses the upper half of the arrays.
    /// </summary>
    public int collectedNo;
    public int collectedNoOpp;
    public GameObject myDoubleIndicator;
    public GameObject OppoDoubleIndicator;
    /// <summary>
    /// Handle of the pending delayed roll prompt, kept so a newer turn can cancel it.
    /// </summary>
    Coroutine ActivateRollShell;

    /// <summary>
    /// Cleared in DoneButton only for online games.
    /// </summary>
    public bool isRolled = false;
    private void Awake()
    {
        // These handlers stay subscribed until the ResetEvents event fires.
        EventManager.StartPlayerTurn+= StartPlayerTurn;
        EventManager.EndPlayerTurn += EndPlayerTurn;
        EventManager.ResetEvents += ResetEvents;
        gameController = GetComponent<GameController>();
        opponentMoveController = GetComponent<OpponentMoveController>();
        moveManager = GetComponent<MoveManager>();
        // Registers this component with the GameController so it can reach the UI directly.
        gameController.gameUIController = this;
        userManager = Singleton<User>.Instance;
        DB = Singleton<DBManagementForMain>.Instance;
        // The clocks are found by GameObject name, which overrides any Inspector assignment.
        secondsClock = GameObject.Find("MyCountdownTimer").GetComponent<Text>();
        secondsClockOpponent = GameObject.Find("OpponentCountdownTimer").GetComponent<Text>();
        collectedNo = 0;
        collectedNoOpp = 0;


    }
    public Sprite collectSpriteOurs;
    public Sprite collectSpriteTheirs;

    // Start is called before the first frame update
    void Start()
    {
        diceRoller = GetComponent<DiceRoller>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        // PlayerB's own and opponent counters both start at 15, which flips which sprite Collect
        // picks. If fifteen are collected from there, indices 15 through 29 are used, so each
        // array needs 30 entries.
        if (userManager.PlayerID == "PlayerB")
        {
            collectedNo += 15;
            collectedNoOpp += 15;
        }
        // The starting label is the base bet times the multiplier's factor. RefreshBet uses
        // EconomyManager's calculation instead.
        betIndicator.text = (userManager.ActiveGameBet * userManager.CurrentBetMultiplier.GetBetMultiply()).ToString();
        secondsClock.gameObject.SetActive(false);
        secondsClockOpponent.gameObject.SetActive(false);
        Init();
    }
    public void RefreshBet()
    {
        Debug.Log("refreshing bet - " + ((userManager.ActiveGameBet * userManager.CurrentBetMultiplier.GetBetMultiply()).ToString() + " " + userManager.CurrentBetMultiplier + "  " + userManager.ActiveGameBet));
        betIndicator.text = Singleton<EconomyManager>.Instance.CalculateBetForResult().ToString();
    }

    public void RejectDouble()
    {
        Debug.Log("double rejected");
        // PlayerA passes ("l","w") and PlayerB the reverse, mirroring AcceptSurrender. Any other
        // PlayerID string writes nothing.
        if(Singleton<User>.Instance.PlayerID == "PlayerA")
        {
            DB.SetWinnerLoser("l", "w");
        }
        else if (Singleton<User>.Instance.PlayerID == "PlayerB")
        {
            DB.SetWinnerLoser("w", "l");
        }
        
    }
    void Init()
    {
        rollButtonGmo = rollButton.gameObject;
        doneButtonGmo = doneButton.gameObject;
        rewindButtonGmo = rewindButton.gameObject;

        // Listeners are added once here; Init runs only from Start.
        rollButton.onClick.AddListener(RollButton);
        doneButton.onClick.AddListener(DoneButton);
        rewindButton.onClick.AddListener(RewindButton);
        ourText.gameObject.SetActive(false);
        oppText.gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows only the clock of the side whose turn it is and writes the seconds there. The Unity
    /// null checks mean a missing or destroyed clock makes the call do nothing for that side.
    /// </summary>
    public void UpdateTime(int sec)
    {
        if (secondsClock && TurnManager.PlayerTurn)
        {
            secondsClock.gameObject.SetActive(true);
            secondsClockOpponent.gameObject.SetActive(false);
            secondsClock.text = sec.ToString();
        }
        else if (secondsClockOpponent && !TurnManager.PlayerTurn)
        {
            secondsClockOpponent.gameObject.SetActive(true);
            secondsClock.gameObject.SetActive(false);
            secondsClockOpponent.text = sec.ToString();
        }
    }
    public void UpdateTimeShow()
    {
        if (secondsClock && TurnManager.PlayerTurn)
        {
            secondsClock.gameObject.SetActive(true);   
            secondsClockOpponent.gameObject.SetActive(false);
        }
        else if (secondsClockOpponent && !TurnManager.PlayerTurn)
        {
            secondsClockOpponent.gameObject.SetActive(true);
            secondsClock.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Stopping any earlier coroutine leaves at most one delayed prompt pending. Calling this twice
    /// within two seconds restarts the wait.
    /// </summary>
    public void RollButtonActivate()
    {
        if (ActivateRollShell != null)
        {
            StopCoroutine(ActivateRollShell);
            ActivateRollShell = StartCoroutine(ActivateRollButton);
        }
        else
        {
            ActivateRollShell = StartCoroutine(ActivateRollButton);
        }
    }
    /// <summary>
    /// An iterator property, so each read yields a fresh two-second routine.
    /// </summary>
    private IEnumerator ActivateRollButton
    {
        get
        {
            yield return new WaitForSeconds(2);
            // During a school break there is nothing to roll, so only the done button is offered.
            if (gameController.IsSchoolBreak())
            {
                ActivateDoneButton();

            }
            else
            {
                if (Singleton<User>.Instance.AutoRoll)
                {
                    StartCoroutine(diceRoller.DiceRollControl());
                }
                else
                {
                    // Doubling is offered only in online games when both players can pay and this
                    // player did not make the last double. No checker may be collectable, and the
                    // multiplier must be below the board's maximum.
                    if (userManager.IsBotOn == false && Singleton<EconomyManager>.Instance.CanOpponentPayDouble() && 
                        Singleton<EconomyManager>.Instance.CanIDouble()
                        && userManager.LastDoublePlayerID != userManager.PlayerID
                        && !gameController.CanCollect &&
                      userManager.CurrentBetMultiplier < userManager.activeBoard.maxMultiplier)
                    {
                        ActivateDoubleButton();
                    }
                    rollButtonGmo.SetActive(true);
                }

            }
        }
    }
    public void ActivateRewindButton()
    {
        if (gameController.ShouldActivateRewindButton())
        {
            rewindButtonGmo.SetActive(true);
        }
    }
    public void ActivateDoneButton()
    {
        doneButtonGmo.SetActive(true);
    }
    public void DeactivateRewindButton()
    {
        rewindButtonGmo.SetActive(false);
    }
    private void DeactivateDoneButton()
    {
        doneButtonGmo.SetActive(false);
    }
    private void DeactivateRollButton()
    {
        rollButtonGmo.SetActive(false);
    }
    /// <summary>
    /// Opens the opponent-surrender panel and wires its accept button.
    /// </summary>
    public void ActivateAcceptSurrenderButton()
    {
        menuManager.OpenOpponentSurrender();
        // One AcceptSurrender handler, however many offers come.
        acceptButton.onClick.RemoveListener(AcceptSurrender);
        acceptButton.onClick.AddListener(AcceptSurrender);
    }
    public void ActivateAcceptDoubleButton()
    {
        menuManager.OpenOpponentDouble();
    }
    public void ActivateDoubleButton()
    {
        doubleButtonGmo.SetActive(true);
    }
    /// <summary>
    /// Has an empty body.
    /// </summary>
    public void ActivateRejectButton()
    {
    }
    public void ChangeHitTextOurs()
    {

        ourText.gameObject.SetActive(true);
        // Counts this player's checkers in the hit list. With 2 hit, the image shows and the text
        // reads "2". At zero only the image is hidden, and the text keeps its last value.
        int barCount = gameController.hitCheckers.FindAll(c => c.owner == gameController.Player).Count;
        if (barCount > 0)
        {
            myHitImage.SetActive(true);
            ourText.text = string.Empty + barCount;
        }
        else
        {
            myHitImage.SetActive(false);
        }
    }
    public void ChangeHitTextOpp()
    {

        oppText.gameObject.SetActive(true);
        int barCount = gameController.hitCheckers.FindAll(c => c.owner != gameController.Player).Count;
        if (barCount > 0)
        {
            oppoHitImage.SetActive(true);
            oppText.text = string.Empty + barCount;
        }
        else
        {
            oppoHitImage.SetActive(false);
        }
    }

    /// <summary>
    /// In online games the turn's move, collect and put data go to the opponent move controller
    /// before the turn ends. Bot games skip that and the isRolled reset.
    /// </summary>
    private void DoneButton()
    {
        if(!Singleton<User>.Instance.IsBotOn)
        {
            opponentMoveController.MoveIdConnector();
            opponentMoveController.CollectIdConnector();
            opponentMoveController.PutIdConnector();
            isRolled = false;
            diceRoller.doubleDice = false;

        }
        gameController.IsSchoolBreakForOpponent();
        TurnManager.EndPlayerTurn();
        soundManager.PlaySoundEffect(soundManager.click);
        diceRoller.doubleDice = false;
        diceRoller.DeactivateAllMarkers();
        // Clears the move manager's per-turn rewind counters so the next turn starts from zero.
        moveManager.singleMoveMarkerToRemove = 0;
        moveManager.multiCollectToRewind = moveManager.multiCollectCount = 0;
        doubleButtonGmo.SetActive(false);
    }
    private void RollButton()
    {
        StartCoroutine(diceRoller.DiceRollControl());
        // Hiding the double button with the roll button means a double cannot be offered after
        // rolling.
        rollButtonGmo.SetActive(false);
        doubleButtonGmo.SetActive(false);
    }
    private void RewindButton()
    {
        // Rewind needs at least one played move. The done button is hidden because the undone move
        // must be replayed first.
        if (gameController.playedStack.Count > 0)
        {
            moveManager.RewindMove();
            doneButtonGmo.SetActive(false);
            soundManager.PlaySoundEffect(soundManager.undo);

        }
    }

    public void SurrenderButton()
    {
        // Bot games end at once with a loss and the Result scene. Online games only set this
        // player's surrender flag in the database.
        if(Singleton<User>.Instance.IsBotOn)
        {
            userManager.ResultPlayer1 = "l"; 
            SceneManager.LoadScene("Result");
        }
        else if (gameController.Player == PlayerID.PlayerA)
        {
            DB.EditP1Surrender(1);
        }
        else
        {
            DB.EditP2Surrender(1);
        }
    }
    public void AcceptSurrender()
    {
        if (Singleton<User>.Instance.PlayerID == "PlayerA")
        {
            DB.SetWinnerLoser("w", "l");
        }
        else if (Singleton<User>.Instance.PlayerID == "PlayerB")
        {
            DB.SetWinnerLoser("l", "w");
        }
    }
    public void SendDoubleCheck()
    {
        doubleButtonGmo.SetActive(false);
        // Recording this player as the last doubler stops ActivateRollButton from offering them
        // another double until the other side doubles.
        DB.EditLastDoublePlayerID(gameController.Player.ToString());
    }
    public void AcceptDouble()
    {
        // Steps the multiplier up one level and stores it. GetBetMultiply turns a level into the
        // factor shown on both indicator labels.
        var newMultiplier = userManager.CurrentBetMultiplier + 1;
        DB.EditCurrentBetMultiplier(newMultiplier);
        // The accepting side shows the opponent's double indicator and hides its own.
        OppoDoubleIndicator.SetActive(true);
        myDoubleIndicator.SetActive(false);
        // Both labels show the new multiplier.
        OppoDoubleIndicator.transform.GetChild(0).GetComponent<Text>().text = newMultiplier.GetBetMultiply().ToString();
        myDoubleIndicator.transform.GetChild(0).GetComponent<Text>().text = newMultiplier.GetBetMultiply().ToString();
    }

    public void RejectSurrenderButton()
    {
        DB.SendChatMessage(Singleton<DynamicLanguage>.Instance.GetLanguageValue("RejectSurrender"));
    }

    public void Collect(PlayerID owner)
    {
        if (owner == gameController.Player)
        {
            // Own checkers take the light sprite below index 15 and the dark one from 15 up. The
            // opponent side is the reverse. PlayerA's first own collect fills slot 0 with light,
            // and PlayerB's fills slot 15 with dark.
            collectIndicators[collectedNo].SetActive(true);
            collectIndicators[collectedNo].GetComponent<SpriteRenderer>().sprite = collectedNo < 15 ? userManager.activeBoard.lightCollectChecker : userManager.activeBoard.darkCollectChecker;
            collectedNo++;
        }
        else
        {
            collectIndicatorsOpp[collectedNoOpp].SetActive(true);
            collectIndicatorsOpp[collectedNoOpp].GetComponent<SpriteRenderer>().sprite = collectedNoOpp < 15 ? userManager.activeBoard.darkCollectChecker : userManager.activeBoard.lightCollectChecker;


            collectedNoOpp++;
        }

        // The done button appears once this player has rolled and used every die, which covers a
        // bear-off as the last move.
        if (TurnManager.Turn == gameController.Player&&gameController.playableDices.Count==0&&isRolled)
        {
            ActivateDoneButton();
        }
    }
    /// <summary>
    /// Decrements first, so it hides the most recently shown slot. With collectedNo 3, it becomes 2
    /// and slot 2 is hidden. Only the own side is undone.
    /// </summary>
    public void DeCollect()
    {
        collectedNo--;
        collectIndicators[collectedNo].SetActive(false);
    }
    public void BeforeCollectGlow()
    {
        // Puts the glow over the slot the next own Collect will fill.
        collectIndicatorGlow.transform.position = collectIndicators[collectedNo].transform.position;
        collectIndicatorGlow.SetActive(true);
    }
    public  void EndCollectGlow()
    {
        collectIndicatorGlow.SetActive(false);
    }

   

    private void StartPlayerTurn()
    {
        RollButtonActivate();
    }

    /// <summary>
    /// The double button is not hidden here. DoneButton and RollButton hide it.
    /// </summary>
    private void EndPlayerTurn()
    {
        DeactivateRollButton();
        DeactivateDoneButton();
        DeactivateRewindButton();
    }
    /// <summary>
    /// Unsubscribes all three handlers, including this one, so a reloaded scene does not call into
    /// a destroyed controller.
    /// </summary>
    private void ResetEvents()
    {
        EventManager.StartPlayerTurn -= StartPlayerTurn;
        EventManager.EndPlayerTurn -= EndPlayerTurn;
        EventManager.ResetEvents -= ResetEvents;
    }
}
