/*
 * Shows and produces dice. Dice holds two face values, and DiceRoller animates the dice objects,
 * rolls random values, shows them as sprites and passes them to GameController. dices[0] and
 * dices[1] are the local pair drawn with diceImages, and dices[2] and dices[3] are the other
 * side's pair drawn with redDiceImages. For the opening roll, dices[1] shows the local value and
 * dices[3] the opponent's. Each side's opening value is stored as PreDice1 or PreDice2, and
 * DecideStartWinner picks the starter or repeats the roll on a tie.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Face values are 1 to 6 once rolled; DiceRollStart leaves roll2 at 0 because the opening roll
/// uses one die.
/// </summary>
[System.Serializable]
public class Dice
{
    public int roll1;
    public int roll2;

    public Dice(int _roll1 = 0, int _roll2 = 0)
    {
        roll1 = _roll1;
        roll2 = _roll2;
    }

}

public class DiceRoller : MonoBehaviour
{
    public Sprite[] diceImages;
    public Sprite[] redDiceImages;
    public GameObject[] dices;
    public bool isDice;
    public Dice diceGame = new Dice(0, 0);
    public DBManagementForMain DB;
    public SoundManager soundManager;
    public MoveManager moveManager;
    GameController gameController;
    TimeManager timeManager;
    public GameObject startingPlayerIndicator;
    /// <summary>
    /// Selects four or two markers in ActivatePlayableMarkers; DeactivatePlayableMarkers and
    /// DiceRollControl(d1, d2) reset it to false.
    /// </summary>
    public bool doubleDice;
    public GameObject[] playableMarkers;
    /// <summary>
    /// Guards DiceRollGame so only one roll is added per turn; the roll coroutines reset it before
    /// rolling.
    /// </summary>
    public bool diceRolled;
    public bool startRollDone;
    /// <summary>
    /// Holds the current roll at index 0 and is emptied at the end of each local or bot roll.
    /// </summary>
    public List<Dice> rolledDiceList;
    public Dice startDice;
    public Text indicator;

    /// <summary>
    /// Filled in Start only when the bot is on. In every pair roll1 is smaller than roll2, so the
    /// two faces never match.
    /// </summary>
    public List<Dice> fakePlayerStart = new List<Dice>();
    /// <summary>
    /// Set when the opponent's opening roll starts; it ends the CountForOpp loop.
    /// </summary>
    bool isOppSendStartDice;
    /// <summary>
    /// Seconds counted by CountForOpp while waiting for the opponent's opening die.
    /// </summary>
    int timeOpp;
    private void Awake()
    {
        gameController = FindObjectOfType<GameController>();
    }

    void Start()
    {
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        moveManager = GameObject.Find("GameControllers").GetComponent<MoveManager>();
        DB = Singleton<DBManagementForMain>.Instance;
        timeManager = GetComponent<TimeManager>();
        rolledDiceList = new List<Dice>();
        if (Singleton<User>.Instance.IsBotOn)
        {
            fakePlayerStart.Add(new Dice(1, 2));
            fakePlayerStart.Add(new Dice(1, 3));
            fakePlayerStart.Add(new Dice(2, 3));
            fakePlayerStart.Add(new Dice(2, 4));
            fakePlayerStart.Add(new Dice(3, 4));
            fakePlayerStart.Add(new Dice(2, 5));
            fakePlayerStart.Add(new Dice(4, 5));
            fakePlayerStart.Add(new Dice(1, 6));
            fakePlayerStart.Add(new Dice(3, 6));
            fakePlayerStart.Add(new Dice(4, 6));
            fakePlayerStart.Add(new Dice(5, 6));
        }

    }

    public IEnumerator DiceRollControl()
    {
        diceRolled = false;

        // The other side's pair is hidden, and the local pair is switched off and on again before
        // its rolling animation is enabled.
        dices[2].SetActive(false);
        dices[3].SetActive(false);

        dices[0].SetActive(false);
        dices[1].SetActive(false);

        dices[0].SetActive(true);
        dices[1].SetActive(true);

        dices[0].GetComponent<Animator>().enabled = true;
        dices[1].GetComponent<Animator>().enabled = true;
        soundManager.PlaySoundEffect(soundManager.roll);

        // The value is rolled before the wait, so it can be stored while the dice are still
        // animating.
        DiceRollGame();
        diceGame = rolledDiceList[0];

        // Only the local player's own roll in an online game is stored; bot games and the other
        // side's turns skip it.
        if (gameController.Player == TurnManager.Turn && !Singleton<User>.Instance.IsBotOn)
        {
            Singleton<DBManagementForMain>.Instance.EditDice(diceGame.roll1, diceGame.roll2);
        }

        yield return new WaitForSeconds(1.35f);

        dices[0].GetComponent<Animator>().enabled = false;
        dices[1].GetComponent<Animator>().enabled = false;

        gameController.gameDice = diceGame;
        ShowDiceResult(diceGame.roll1, diceGame.roll2);

        // GameController is notified before the list is emptied. diceRolled stays true until the
        // next roll coroutine resets it.
        gameController.PingDiceRoll();
        rolledDiceList.Clear();
    }

    public IEnumerator FirstDiceRoll()
    {
        yield return new WaitForSeconds(.5f);

        dices[1].SetActive(false);
        dices[1].SetActive(true);
        dices[1].GetComponent<Animator>().enabled = true;
        soundManager.PlaySoundEffect(soundManager.roll);
        yield return new WaitForSeconds(1.25f);
        dices[1].GetComponent<Animator>().enabled = false;

        // Only roll1 is used for the opening; for example, a roll1 of 4 shows diceImages[3].
        startDice = DiceRollStart();

        // The opening value goes to the first or second slot depending on the local side's id
        // string.
        if (Singleton<User>.Instance.PlayerID == "PlayerA")
        {
            DB.EditPreDice1(startDice.roll1);
        }
        else
        {
            DB.EditPreDice2(startDice.roll1);
        }
        dices[1].GetComponent<SpriteRenderer>().sprite = diceImages[startDice.roll1 - 1];
        // Starts a once-per-second wait for the opponent unless their opening roll has already
        // begun.
        if (!isOppSendStartDice)
        {
            StartCoroutine(CountForOpp());
        }
    }

    public IEnumerator FakeFirstDiceRoll()
    {
        yield return new WaitForSeconds(.5f);

        dices[1].SetActive(false);
        dices[1].SetActive(true);
        dices[1].GetComponent<Animator>().enabled = true;
        soundManager.PlaySoundEffect(soundManager.roll);
        yield return new WaitForSeconds(1.25f);
        dices[1].GetComponent<Animator>().enabled = false;
        // The upper bound is exclusive, so every pair can be drawn.
        startDice = fakePlayerStart[Random.Range(0, fakePlayerStart.Count)];

        // In a bot game the local user is set to PlayerA and takes roll1 as its opening value,
        // while dices[1] is drawn from roll2.
        Singleton<User>.Instance.PlayerID = "PlayerA";
        Singleton<User>.Instance.PreDice1 = startDice.roll1;
        dices[1].GetComponent<SpriteRenderer>().sprite = diceImages[startDice.roll2 - 1];
    }

    IEnumerator CountForOpp()
    {
        yield return new WaitForSeconds(1);
        timeOpp++;
        // From the fifth tick onward the winner/loser pair is set according to the local side on
        // every further tick until the opponent's roll arrives.
        if (timeOpp >= 5)
        {
            if (Singleton<User>.Instance.PlayerID == "PlayerA")
            {
                Singleton<DBManagementForMain>.Instance.SetWinnerLoser("gw", "gl");
            }
            else if (Singleton<User>.Instance.PlayerID == "PlayerB")
            {
                Singleton<DBManagementForMain>.Instance.SetWinnerLoser("gl", "gw");
            }
        }
        // Reschedules itself every second; the chain stops once FirstDiceRollOpponent sets
        // isOppSendStartDice.
        if (!isOppSendStartDice)
        {
            StartCoroutine(CountForOpp());
        }
    }

    public IEnumerator FirstDiceRollOpponent()
    {
        // Set first so an already scheduled CountForOpp stops rescheduling.
        isOppSendStartDice = true;

        dices[3].SetActive(false);
        dices[3].SetActive(true);
        dices[3].GetComponent<Animator>().enabled = true;
        soundManager.PlaySoundEffect(soundManager.roll);
        yield return new WaitForSeconds(1.25f);
        dices[3].GetComponent<Animator>().enabled = false;

        if (!Singleton<User>.Instance.IsBotOn)
        {
            // Online, waits until both opening values are non-zero, then shows the other side's
            // value: PreDice2 when we are PlayerA, PreDice1 otherwise.
            yield return new WaitUntil(() => Singleton<User>.Instance.PreDice2 != 0 && Singleton<User>.Instance.PreDice1 != 0);

            Debug.Log(Singleton<User>.Instance.PreDice2 + "öteki zar" + Singleton<User>.Instance.PreDice1);

            dices[3].GetComponent<SpriteRenderer>().sprite = redDiceImages[Singleton<User>.Instance.PlayerID == "PlayerA" ? Singleton<User>.Instance.PreDice2 - 1 : Singleton<User>.Instance.PreDice1 - 1];
        }
        else
        {
            dices[3].GetComponent<SpriteRenderer>().sprite = redDiceImages[Singleton<User>.Instance.PreDice1 - 1];

        }
        // Runs only after the opponent die has been shown, which online means after both values
        // have arrived.
        DecideStartWinner();
    }

    public IEnumerator ResetDices()
    {
        yield return new WaitForSeconds(1f);
        dices[1].GetComponent<Animator>().enabled = false;
        dices[1].SetActive(false);
        dices[3].GetComponent<Animator>().enabled = false;
        dices[3].SetActive(false);

    }

    /// <summary>
    /// Unlike DiceRollControl, this rolls after the 1.35 s wait and shows the result in red on
    /// dices[2] and dices[3].
    /// </summary>
    public IEnumerator DiceRollControlForBot()
    {
        diceRolled = false;

        dices[0].SetActive(false);
        dices[1].SetActive(false);

        dices[2].SetActive(false);
        dices[3].SetActive(false);

        dices[2].SetActive(true);
        dices[3].SetActive(true);

        dices[2].GetComponent<Animator>().enabled = true;
        dices[3].GetComponent<Animator>().enabled = true;
        soundManager.PlaySoundEffect(soundManager.roll);


        yield return new WaitForSeconds(1.35f);

		DiceRollGame();
		diceGame = rolledDiceList[0];


		dices[2].GetComponent<Animator>().enabled = false;
        dices[3].GetComponent<Animator>().enabled = false;

        gameController.gameDice = diceGame;
        ShowDiceResultForBot(diceGame.roll1, diceGame.roll2);

        // Same storage condition as DiceRollControl; with the bot on it never writes.
        if(gameController.Player == TurnManager.Turn && !Singleton<User>.Instance.IsBotOn)
        {
            Singleton<DBManagementForMain>.Instance.EditDice(diceGame.roll1, diceGame.roll2);
        }
		gameController.PingDiceRoll();
        rolledDiceList.Clear();
    }

    public void ActivatePlayableMarkers()
    {
        // Doubles light all four markers; otherwise only markers 2 and 3 are lit.
        if (doubleDice)
        {
            playableMarkers[0].SetActive(true);
            playableMarkers[1].SetActive(true);
            playableMarkers[2].SetActive(true);
            playableMarkers[3].SetActive(true);
        }
        else
        {
            playableMarkers[2].SetActive(true);
            playableMarkers[3].SetActive(true);
        }
    }

    public void DeactivatePlayableMarkers()
    {
        // Also clears doubleDice, whereas DeactivateAllMarkers only hides the markers.
        doubleDice = false;
        playableMarkers[0].SetActive(false);
        playableMarkers[1].SetActive(false);
        playableMarkers[2].SetActive(false);
        playableMarkers[3].SetActive(false);
    }

    public void DeactivateAllMarkers()
    {
        playableMarkers[0].SetActive(false);
        playableMarkers[1].SetActive(false);
        playableMarkers[2].SetActive(false);
        playableMarkers[3].SetActive(false);

    }

    /// <summary>
    /// Shows the other side's online roll: after the animation it waits until User.Dice1 and
    /// User.Dice2 are both non-zero, then hands them to GameController and shows them in red.
    /// </summary>
    public IEnumerator DiceRollControl(int d1, int d2)
    {
        dices[0].SetActive(false);
        dices[1].SetActive(false);

        dices[2].SetActive(false);
        dices[3].SetActive(false);

        dices[2].SetActive(true);
        dices[3].SetActive(true);

        dices[2].GetComponent<Animator>().enabled = true;
        dices[3].GetComponent<Animator>().enabled = true;
        doubleDice = false;
        soundManager.PlaySoundEffect(soundManager.roll);
        yield return new WaitForSeconds(1.35f);
        dices[2].GetComponent<Animator>().enabled = false;
        dices[3].GetComponent<Animator>().enabled = false;

        yield return new WaitUntil(() => Singleton<User>.Instance.Dice1 != 0 && Singleton<User>.Instance.Dice2 != 0);
        gameController.gameDice = new Dice(Singleton<User>.Instance.Dice1, Singleton<User>.Instance.Dice2);

        ShowDiceResultForBot(Singleton<User>.Instance.Dice1, Singleton<User>.Instance.Dice2);
    }

    public void PingShowDice()
    {
        StartCoroutine(DiceRollControl(Singleton<User>.Instance.Dice1, Singleton<User>.Instance.Dice2));
    }

    public void ShowDiceResult(int d1, int d2)
    {
        dices[0].SetActive(true);
        // Face values 1-6 map to sprite indexes 0-5; for example, a 6 shows diceImages[5].
        dices[0].GetComponent<SpriteRenderer>().sprite = diceImages[d1 - 1];

        dices[1].SetActive(true);
        dices[1].GetComponent<SpriteRenderer>().sprite = diceImages[d2 - 1];
    }

    public void ShowDiceResultForBot(int d1, int d2)
    {

        dices[2].SetActive(true);
        dices[2].GetComponent<SpriteRenderer>().sprite = redDiceImages[d1 - 1];

        dices[3].SetActive(true);
        dices[3].GetComponent<SpriteRenderer>().sprite = redDiceImages[d2 - 1];
    }

    public void DiceRollGame()
    {
        if (!diceRolled)
        {
            // Random.Range with int bounds excludes the upper bound, so each die is 1 to 6.
            rolledDiceList.Add(new Dice(Random.Range(1, 7), Random.Range(1, 7)));
            diceRolled = true;
        }
    }

    public Dice DiceRollStart()
    {
        return new Dice(Random.Range(1, 7), 0);
    }

    public void DecideStartWinner()
    {
        // The higher opening value starts: PreDice1 above PreDice2 gives PlayerA, below gives
        // PlayerB. The starter is stored as the turn and the game state becomes Play.
        if (Singleton<User>.Instance.PreDice1 > Singleton<User>.Instance.PreDice2)
        {
            timeManager.starterPlayer = PlayerID.PlayerA;
            StartCoroutine(MsgForStart());
            Singleton<DBManagementForMain>.Instance.EditTurn((int)PlayerID.PlayerA);
            Singleton<User>.Instance.GameState = GameState.Play;
            startRollDone = true;
        }
        else if (Singleton<User>.Instance.PreDice1 < Singleton<User>.Instance.PreDice2)
        {
            timeManager.starterPlayer = PlayerID.PlayerB;
            StartCoroutine(MsgForStart());
            Singleton<DBManagementForMain>.Instance.EditTurn((int)PlayerID.PlayerB);
            Singleton<User>.Instance.GameState = GameState.Play;
            startRollDone = true;
        }
        else
        {
            // On a tie, isEnemyDiceRolled is cleared and the local opening roll starts again.
            startRollDone = false;
            Singleton<User>.Instance.isEnemyDiceRolled = false;
            StartCoroutine(FirstDiceRoll());
        }
    }

    IEnumerator MsgForStart()
    {
        startingPlayerIndicator.GetComponent<Animator>().enabled = true;
        // Names the local user when the starter is the local side, otherwise the other user,
        // followed by the localized "starts" text.
        indicator.text=     (timeManager.starterPlayer == gameController.Player ? Singleton<User>.Instance.UserName : Singleton<OtherUser>.Instance.UserName) + " " +Singleton<DynamicLanguage>.Instance.GetLanguageValue("starts");

        yield return new WaitForSeconds(2);
        startingPlayerIndicator.SetActive(false);
    }
    public void HideDices()
    {
        foreach (var item in dices)
        {
            item.SetActive(false);
        }
    }

}
