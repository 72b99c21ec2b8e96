/*
 * Runs once when the results scene opens. It marks the shared User as on the score screen and, for
 * non-bot or fake-player matches, runs the Elo calculation and writes the games count. SetResult
 * then reads this player's outcome code and shows the matching banner and sound, applies the coin
 * change and win points, updates the win or loss count, and calls LevelManager.LevelCalculator.
 * Finish waits 0.75 s, removes the room, and resets every per-match field on User and OtherUser.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Results : MonoBehaviour
{
    /// <summary>
    /// UserManager, DB and Economy are replaced from singletons in Start, and soundManager and
    /// levelManager are found by object name, so Inspector values for these five are overwritten.
    /// </summary>
    public User UserManager; 
    public SoundManager soundManager;
    public DBManagementForMain DB;
    public EconomyManager Economy;
    public LevelManager levelManager;
    /// <summary>
    /// Banner prefabs, one per outcome code (w, l, gw, gl, bw, bl); SetResult instantiates the
    /// matching one under the object named Canvas.
    /// </summary>
    public Image Winner;
    public Image Loser;
    public Image GWinner;
    public Image GLoser;
    public Image BWinner;
    public Image BLoser; 
    /// <summary>
    /// ResultMessage shows the coin change for this match and XPResultMessage the win points read
    /// back from EconomyManager.
    /// </summary>
    public Text ResultMessage;
    public Text XPResultMessage;

    private void Start()
    {
        //sound thingies
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        // GameObject.Find returns null when no object has this name, so the scene needs an active
        // UtilityThings object carrying a LevelManager.
        levelManager = GameObject.Find("UtilityThings").GetComponent<LevelManager>();
        //Rest it self
        UserManager = Singleton<User>.Instance; 
        DB = Singleton<DBManagementForMain>.Instance;
        Economy = Singleton<EconomyManager>.Instance;

        // Scene name and state are set before any result is applied, so other code reading User
        // sees the score screen from the start.
        UserManager.ActiveScene = "Results";
        UserManager.GameState = GameState.ScoreScreen;

        // A bot match without FakePlayer is always resolved as PlayerA and skips Elo; every other
        // match computes Elo, forcing PlayerA only when FakePlayer is set.
        if (UserManager.IsBotOn && !UserManager.FakePlayer)
        {
            UserManager.PlayerID = "PlayerA";
        }
        else
        {
            if (UserManager.FakePlayer)
            {
                UserManager.PlayerID = "PlayerA";
            }

            Economy.EloCalculation();
        }

        // Holds exactly when the else branch above ran, so the games count changes only in matches
        // that also had Elo computed; the new value is User.Games plus one.
        if (UserManager.FakePlayer || !UserManager.IsBotOn)
        {
            DB.EditGames(UserManager.Games + 1);
        }
        
        // SetResult runs synchronously before the coroutine starts, and Finish begins with a wait,
        // so bet and result fields are read before Finish resets them.
        SetResult();
        StartCoroutine(Finish());
    }

    /// <summary>
    /// Picks the outcome string by PlayerID: PlayerA and an empty ID read ResultPlayer1, PlayerB
    /// reads ResultPlayer2. w and l move the bet once, gw and gl twice, bw and bl three times. Any
    /// other ID or code leaves the UI and coins untouched, but LevelCalculator still runs at the
    /// end.
    /// </summary>
    void SetResult()
    {

        if (UserManager.PlayerID == "PlayerA")
        {
            switch (UserManager.ResultPlayer1)
            {
                // Plain win: text and credit both use the bet once, e.g. if CalculateBetForResult
                // returns 100 the text is "100" and SetCoin receives 100.
                case "w":
                    Instantiate(Winner, GameObject.Find("Canvas").transform);
                    soundManager.PlaySoundEffect(soundManager.win);
                    ResultMessage.text = Economy.CalculateBetForResult().ToString();
                    Economy.SetCoin(Economy.CalculateBetForResult());
                    // SetWinPoint runs first and the text then reads GetWinPoint for the same
                    // code.
                    Economy.SetWinPoint("w");
                    XPResultMessage.text = Economy.GetWinPoint("w").ToString();
                    // Wins and losses go to the DB only for non-bot or fake-player matches, as the
                    // User count plus one.
                    if (UserManager.FakePlayer || !UserManager.IsBotOn)
                    {
                        Debug.LogWarning("tttttttttttt");
                        DB.EditWins(UserManager.Wins + 1);
                    }
                  
                    break;
                case "l":
                    Instantiate(Loser, GameObject.Find("Canvas").transform);
                    soundManager.PlaySoundEffect(soundManager.lose);
                    // With a nonzero ActiveGameBet, fewer than 3 games shows the localized "3Free"
                    // text and otherwise "-" plus the bet; with a zero bet the unsigned value is
                    // shown.
                    if (UserManager.ActiveGameBet != 0)
                    {

                        if (UserManager.Games < 3)
                        {
                            ResultMessage.text = "3Free".GetLangValue();
                        }
                        else
                        {
                            ResultMessage.text = "-" + Economy.CalculateBetForResult().ToString();
                        }


                    }
                    else { ResultMessage.text = Economy.CalculateBetForResult().ToString(); }
                    // The negated bet reaches SetCoin whichever message was chosen, e.g. -100 for
                    // a bet of 100.
                    Economy.SetCoin(-1 * Economy.CalculateBetForResult());
                    Economy.SetWinPoint("l");
                    XPResultMessage.text = Economy.GetWinPoint("l").ToString();
                    if (UserManager.FakePlayer || !UserManager.IsBotOn)
                    {
                        DB.EditLoses(UserManager.Loses + 1);
                    }
                 
                    break;
                case "gw":
                    Instantiate(GWinner, GameObject.Find("Canvas").transform);
                    soundManager.PlaySoundEffect(soundManager.win);
                    // Double win: text and credit use twice the bet, e.g. 100 becomes "200" and
                    // SetCoin(200).
                    ResultMessage.text = (2 * Economy.CalculateBetForResult()).ToString();
                    Economy.SetCoin(2 * Economy.CalculateBetForResult());
                    Economy.SetWinPoint("gw");
                    XPResultMessage.text = Economy.GetWinPoint("gw").ToString();
                    if (UserManager.FakePlayer || !UserManager.IsBotOn)
                    {
                        Debug.LogWarning("hhhh gw");
                        DB.EditWins(UserManager.Wins + 1);
                    }
                 
                    break;
                case "gl":
                    Instantiate(GLoser, GameObject.Find("Canvas").transform);
                    soundManager.PlaySoundEffect(soundManager.lose);
                    // Same message rules as a plain loss, but the shown amount and the deduction
                    // are doubled, e.g. "-200" and SetCoin(-200) for a bet of 100.
                    if (UserManager.ActiveGameBet != 0)
                    {
                        if (UserManager.Games < 3)
                        {
                            ResultMessage.text = "3Free".GetLangValue();
                        }
                        else
                        {
                            ResultMessage.text = "-" + (2 * Economy.CalculateBetForResult()).ToString();
                        }
                    }
                    else { ResultMessage.text = Economy.CalculateBetForResult().ToString(); }
                    Economy.SetCoin(-2 * Economy.CalculateBetForResult());
                    Economy.SetWinPoint("gl");
                    XPResultMessage.text = Economy.GetWinPoint("gl").ToString();
                    if (UserManager.FakePlayer || !UserManager.IsBotOn)
                    {
                        DB.EditLoses(UserManager.Loses + 1);
                    }
                  
                    break;
                case "bw":
                    Instantiate(BWinner, GameObject.Find("Canvas").transform);
                    soundManager.PlaySoundEffect(soundManager.win);
                    // Triple win: 100 becomes "300" and SetCoin(300).
                    ResultMessage.text = (3 * Economy.CalculateBetForResult()).ToString();
                    Economy.SetCoin(3 * Economy.CalculateBetForResult());
                    Economy.SetWinPoint("bw");
                    XPResultMessage.text = Economy.GetWinPoint("bw").ToString();
                    if (UserManager.FakePlayer || !UserManager.IsBotOn)
                    {
                        DB.EditWins(UserManager.Wins + 1);
                    } 
     
                    break;
                case "bl":
                    Instantiate(BLoser, GameObject.Find("Canvas").transform);
                    soundManager.PlaySoundEffect(soundManager.lose);
                    // This branch tests CalculateBetForResult instead of ActiveGameBet; when
                    // nonzero it shows the localized text under 3 games, otherwise "-" plus three
                    // times the bet, e.g. "-300" for 100.
                    if (Economy.CalculateBetForResult() != 0)
                    {
                        if (UserManager.Games < 3)
                        {
                            ResultMessage.text = "3Free".GetLangValue();
                        }
                        else
                        {
                            ResultMessage.text = "-" + (3 * Economy.CalculateBetForResult()).ToString();
                        }
                    }
                    else { ResultMessage.text = Economy.CalculateBetForResult().ToString(); }
                    Economy.SetCoin(-3 * Economy.CalculateBetForResult());
                    Economy.SetWinPoint("bl");
                    XPResultMessage.text = Economy.GetWinPoint("bl").ToString();
                    if (UserManager.FakePlayer || !UserManager.IsBotOn)
                    {
                        DB.EditLoses(UserManager.Loses + 1);
                    }
                  
                    break;
            }
            // FakePlayer is cleared only on the PlayerA path, after every DB counter check above
            // has read it.
            UserManager.FakePlayer = false;
        }
        else if (UserManager.PlayerID == "PlayerB")
        {
            // Same codes, banners and multipliers as PlayerA, but a nonzero loss always shows "-"
            // and the multiplied amount, with no fewer-than-3-games text, and FakePlayer is left
            // as it is.
            switch (UserManager.ResultPlayer2)
            {
                case "w":
                    Instantiate(Winner, GameObject.Find("Canvas").transform);
                    soundManager.PlaySoundEffect(soundManager.win);
                    ResultMessage.text = Economy.CalculateBetForResult().ToString();
                    Economy.SetCoin(Economy.CalculateBetForResult());
                    Economy.SetWinPoint("w");
                    XPResultMessage.text = Economy.GetWinPoint("w").ToString();
                    if (UserManager.FakePlayer || !UserManager.IsBotOn)
                    {
                        DB.EditWins(UserManager.Wins + 1);
                    }
              
                    break;
                case "l":
                    Instantiate(Loser, GameObject.Find("Canvas").transform);
                    soundManager.PlaySoundEffect(soundManager.lose);
                    // Sign is added only for a nonzero amount, so a zero bet shows "0" rather than
                    // "-0".
                    if (Economy.CalculateBetForResult() != 0)
                    {
                        ResultMessage.text = "-" + Economy.CalculateBetForResult().ToString();
                    }
                    else
                    { ResultMessage.text = Economy.CalculateBetForResult().ToString(); }
                    Economy.SetCoin(-1 * Economy.CalculateBetForResult());
                    Economy.SetWinPoint("l");
                    XPResultMessage.text = Economy.GetWinPoint("l").ToString();
                    if (UserManager.FakePlayer || !UserManager.IsBotOn)
                    {
                        DB.EditLoses(UserManager.Loses + 1);
                    }
                  
                    break;
                case "gw":
                    Instantiate(GWinner, GameObject.Find("Canvas").transform);
                    soundManager.PlaySoundEffect(soundManager.win);
                    ResultMessage.text = (2 * Economy.CalculateBetForResult()).ToString();
                    Economy.SetCoin(2 * Economy.CalculateBetForResult());
                    Economy.SetWinPoint("gw");
                    XPResultMessage.text = Economy.GetWinPoint("gw").ToString();
                    if (UserManager.FakePlayer || !UserManager.IsBotOn)
                    {
                        DB.EditWins(UserManager.Wins + 1);
                    }
                  
                    break;
                case "gl":
                    Instantiate(GLoser, GameObject.Find("Canvas").transform);
                    soundManager.PlaySoundEffect(soundManager.lose);
                    if (Economy.CalculateBetForResult() != 0)
                    {
                        ResultMessage.text = "-" + (2 * Economy.CalculateBetForResult()).ToString();
                    }
                    else { ResultMessage.text = Economy.CalculateBetForResult().ToString(); }
                    Economy.SetCoin(-2 * Economy.CalculateBetForResult());
                    Economy.SetWinPoint("gl");
                    XPResultMessage.text = Economy.GetWinPoint("gl").ToString();
                    if (UserManager.FakePlayer || !UserManager.IsBotOn)
                    {
                        DB.EditLoses(UserManager.Loses + 1);
                    }
                   
                    break;
                case "bw":
                    Instantiate(BWinner, GameObject.Find("Canvas").transform);
                    soundManager.PlaySoundEffect(soundManager.win);
                    ResultMessage.text = (3 * Economy.CalculateBetForResult()).ToString();
                    Economy.SetCoin(3 * Economy.CalculateBetForResult());
                    Economy.SetWinPoint("bw");
                    XPResultMessage.text = Economy.GetWinPoint("bw").ToString();
                    if (UserManager.FakePlayer || !UserManager.IsBotOn)
                    {
                        DB.EditWins(UserManager.Wins + 1);
                    }
                 
                    break;
                case "bl":
                    Instantiate(BLoser, GameObject.Find("Canvas").transform);
                    soundManager.PlaySoundEffect(soundManager.lose);
                    if (Economy.CalculateBetForResult() != 0)
                    {
                        ResultMessage.text = "-" + (3 * Economy.CalculateBetForResult()).ToString();
                    }
                    else { ResultMessage.text = Economy.CalculateBetForResult().ToString(); }
                    Economy.SetCoin(-3 * Economy.CalculateBetForResult());
                    Economy.SetWinPoint("bl");
                    XPResultMessage.text = Economy.GetWinPoint("bl").ToString();
                    if (UserManager.FakePlayer || !UserManager.IsBotOn)
                    {
                        DB.EditLoses(UserManager.Loses + 1);
                    }
                   
                    break;
            }
        } else if (UserManager.PlayerID == "") {
            
            Debug.Log("result player 2yim" + UserManager.ResultPlayer2);
            
                // An empty PlayerID is resolved from ResultPlayer1 like PlayerA, but with the
                // PlayerB message rules and without clearing FakePlayer.
                switch (UserManager.ResultPlayer1) {
                    case "w":
                        Instantiate(Winner, GameObject.Find("Canvas").transform);
                        soundManager.PlaySoundEffect(soundManager.win);
                        ResultMessage.text = Economy.CalculateBetForResult().ToString();
                        Economy.SetCoin(Economy.CalculateBetForResult());
                        Economy.SetWinPoint("w");
                        XPResultMessage.text = Economy.GetWinPoint("w").ToString();
                        if (UserManager.FakePlayer || !UserManager.IsBotOn)
                        {
                            DB.EditWins(UserManager.Wins + 1);
                        }
                  

                        break;
                    case "l":
                        Instantiate(Loser, GameObject.Find("Canvas").transform);
                        soundManager.PlaySoundEffect(soundManager.lose);
                        if (Economy.CalculateBetForResult() != 0)
                        {
                            ResultMessage.text = "-" + Economy.CalculateBetForResult().ToString();
                        }
                        else
                        { ResultMessage.text = Economy.CalculateBetForResult().ToString(); }
                        Economy.SetCoin(-1 * Economy.CalculateBetForResult());
                        Economy.SetWinPoint("l");
                        XPResultMessage.text = Economy.GetWinPoint("l").ToString();
                        if (UserManager.FakePlayer || !UserManager.IsBotOn)
                        {
                            DB.EditLoses(UserManager.Loses + 1);
                        }
                      

                        break;
                    case "gw":
                        Instantiate(GWinner, GameObject.Find("Canvas").transform);
                        soundManager.PlaySoundEffect(soundManager.win);
                        ResultMessage.text = (2 * Economy.CalculateBetForResult()).ToString();
                        Economy.SetCoin(2 * Economy.CalculateBetForResult());
                        Economy.SetWinPoint("gw");
                        XPResultMessage.text = Economy.GetWinPoint("gw").ToString();
                        if (UserManager.FakePlayer || !UserManager.IsBotOn)
                        {
                            DB.EditWins(UserManager.Wins + 1);
                        }
                      

                        break;
                    case "gl":
                        Instantiate(GLoser, GameObject.Find("Canvas").transform);
                        soundManager.PlaySoundEffect(soundManager.lose);
                        if (Economy.CalculateBetForResult() != 0)
                        {
                            ResultMessage.text = "-" + (2 * Economy.CalculateBetForResult()).ToString();
                        }
                        else { ResultMessage.text = Economy.CalculateBetForResult().ToString(); }
                        Economy.SetCoin(-2 * Economy.CalculateBetForResult());
                        Economy.SetWinPoint("gl");
                        XPResultMessage.text = Economy.GetWinPoint("gl").ToString();
                        if (UserManager.FakePlayer || !UserManager.IsBotOn)
                        {
                            DB.EditLoses(UserManager.Loses + 1);
                        }
                        
                        break;
                    case "bw":
                        Instantiate(BWinner, GameObject.Find("Canvas").transform);
                        soundManager.PlaySoundEffect(soundManager.win);
                        ResultMessage.text = (3 * Economy.CalculateBetForResult()).ToString();
                        Economy.SetCoin(3 * Economy.CalculateBetForResult());
                        Economy.SetWinPoint("bw");
                        XPResultMessage.text = Economy.GetWinPoint("bw").ToString();
                        if (UserManager.FakePlayer || !UserManager.IsBotOn)
                        {
                            DB.EditWins(UserManager.Wins + 1);
                        }
                   

                        break;
                    case "bl":
                        Instantiate(BLoser, GameObject.Find("Canvas").transform);
                        soundManager.PlaySoundEffect(soundManager.lose);
                        if (Economy.CalculateBetForResult() != 0)
                        {
                            ResultMessage.text = "-" + (3 * Economy.CalculateBetForResult()).ToString();
                        }
                        else { ResultMessage.text = Economy.CalculateBetForResult().ToString(); }
                        Economy.SetCoin(-3 * Economy.CalculateBetForResult());
                        Economy.SetWinPoint("bl");
                        XPResultMessage.text = Economy.GetWinPoint("bl").ToString();
                        if (UserManager.FakePlayer || !UserManager.IsBotOn)
                        {
                            DB.EditLoses(UserManager.Loses + 1);
                        }
                      

                        break;
                }
            
        }
        //animate the level bar or level up prizes
        levelManager.LevelCalculator();
    }

    /// <summary>
    /// Clears the finished room and every per-match field on the UserManager and opponent singletons so
    /// the next match starts from defaults.
    /// </summary>
    IEnumerator Finish() {
        // By the time this wait ends, Start has finished SetResult and LevelCalculator, so nothing
        // in this scene's startup still needs the match fields cleared below.
        yield return new WaitForSeconds(0.75f);
        DB.IsResultOpen = false;
        // IsResultOpen is cleared before the room is removed.
        DB.RemoveRoom();
        //clear the opponent
        Singleton<OtherUser>.Instance.UserID = "";
        Singleton<OtherUser>.Instance.UserName = "";
        Singleton<OtherUser>.Instance.Level = 0f;
        Singleton<OtherUser>.Instance.Avatar = "";
        Singleton<OtherUser>.Instance.Elo = 0;
        //clear the finished game
        UserManager.IsActiveGameOpen = "";
        // Room ID, busy flag and player ID are cleared in the DB through the Edit calls and, where
        // a local field exists, on User too, so stored and in-memory state agree.
        DB.EditActiveGameRoomID("");
        UserManager.ActiveRoomID = "";
        DB.EditIsBusy(false);
        UserManager.IsBusy = false;
        DB.EditPlayerID("");
        UserManager.isEnemyDiceRolled = false;
        UserManager.IsP1Surrender = 0;
        UserManager.IsP2Surrender = 0;
        UserManager.LastDoublePlayerID = "";
        UserManager.p1Coin = 0;
        UserManager.p2Coin = 0;
        UserManager.p1Bet = 0;
        UserManager.p2Bet = 0;
        // The two multiplier fields return to 1, while the other numeric match fields return to 0.
        UserManager.BoardMaxDouble = 1;
        UserManager.CurrentBetMultiplier = 1;
        UserManager.ActiveGameBet = 0;
        UserManager.ActiveGameTime = 0;
        UserManager.Action = "";
        UserManager.OtherActions = "";
        UserManager.SomeActions = "";
        UserManager.Dice1 = 0;
        UserManager.Dice2 = 0;
        UserManager.PreDice1 = 0;
        UserManager.PreDice2 = 0;
        UserManager.OtherPlayerUserID = "";
        // IsActiveGameReady is a string flag, so it is reset to the text "false" rather than to an
        // empty string.
        UserManager.IsActiveGameReady = "false";
        DB.IsResultOpen = false;
    }
}
