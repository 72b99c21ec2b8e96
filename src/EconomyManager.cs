/*
 * Holds the coin, XP and Elo arithmetic for the signed-in user. It reads and changes values on the
 * User singleton and writes each change to the database through DBManagementForMain. Bets scale a
 * board multiplier by the user's level, capped at the board's maximum level. Doubling checks
 * compare coins with four times the bet times the current multiplier. XP comes from fixed hit,
 * result and school-closed amounts. EloCalculation moves the user's rating against the opponent's.
 * Start must run before any method that uses DB or UserManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class EconomyManager : Singleton<EconomyManager> {

    public DBManagementForMain DB;

    public User UserManager;

    public int Ra, Rb, K;

    public float Ea, Eb;

    public double Qa, Qb;

    public int HitPoint = 5,
        SchoolClosedPointNormal = 50,
        SchoolClosedPointFriend = 25,
        SchoolClosedPointBot = 10,
        WinPointNormal = 100,
        WinPointGammon = 100,
        LosePoint = 20;


    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        UserManager = Singleton<User>.Instance;
        
    }
    
    /// <summary>
    /// Uses the user's level, capped at boardMaxBetLevel. Example: multiplier 2, max level 5 and
    /// user level 8 give 2*100*5 = 1000; at user level 3 they give 600.
    /// </summary>
    public int CalculateBoardBet(Board board)
    {
        if (board.boardMaxBetLevel < (int)Singleton<User>.Instance.Level)
        {
            return board.boardMultiplier * 100 * board.boardMaxBetLevel;
        }
        else
        {
            return board.boardMultiplier * 100 * (int)Singleton<User>.Instance.Level;
        }
    }

    /// <summary>
    /// A negative amount is ignored while the user has played three or fewer games, so those games
    /// never take coins. Gains always apply.
    /// </summary>
    public void SetCoin(int LastCoin)
    {
        if (UserManager.Games <= 3 && LastCoin < 0)
            return;

        UserManager.Coins += LastCoin;
        DB.EditCoins(UserManager.Coins);
    }

    /// <summary>
    /// Uses p2's coins and bet when this user is PlayerA, and p1's otherwise. The opponent must
    /// hold more than four times bet times multiplier: a bet of 100 at multiplier 2 needs more than
    /// 800 coins.
    /// </summary>
    public bool CanOpponentPayDouble()
    {

        if (UserManager.PlayerID == "PlayerA")
        {
            if (UserManager.p2Coin > ((UserManager.p2Bet * UserManager.CurrentBetMultiplier.GetBetMultiply()) * 2) * 2)
                return true;
            else
                return false;
        }
        else
        {
            if (UserManager.p1Coin > ((UserManager.p1Bet * UserManager.CurrentBetMultiplier.GetBetMultiply()) * 2) * 2)
                return true;
            else
                return false;
        }
    }



    /// <summary>
    /// Same rule as CanOpponentPayDouble, applied to this user's coins and CurrentLevelBet.
    /// </summary>
    public bool CanIDouble()
    {
        if(UserManager.Coins > ((UserManager.CurrentLevelBet * UserManager.CurrentBetMultiplier.GetBetMultiply()) * 2) * 2)
            return true;
        else
            return false;
    }

    public int CalculateBetForResult()
    {
        return UserManager.ActiveGameBet * UserManager.CurrentBetMultiplier.GetBetMultiply();
    }

    public void SetHitPoint()
    {
        UserManager.XP += HitPoint;
        SendXPData();
    }

    public void RewindHitPointXp()
    {
        UserManager.XP -= HitPoint;
        SendXPData();
    }

    /// <summary>
    /// Result codes: "w", "gw" and "bw" give 100, 200 and 300 XP; "l", "gl" and "bl" give 10; any
    /// other code gives 0. GetWinPoint returns the same table without changing XP.
    /// </summary>
    public void SetWinPoint(string ResultType)
    {
        float winValue = 0;

        switch (ResultType)
        {

            case "w":
                winValue = 100;
                break;
            case "gw":
                winValue = 200;
                break;
            case "bw":
                winValue = 300;
                break;


            case "l":
                winValue = 10;
                break;
            case "gl":
                winValue = 10;
                break;
            case "bl":
                winValue = 10;
                break;
        }

        UserManager.XP += winValue;
        SendXPData();
    }

    public float GetWinPoint(string ResultType)
    {
        float winValue = 0;

        switch (ResultType)
        {

            case "w":
                winValue = 100;
                break;
            case "gw":
                winValue = 200;
                break;
            case "bw":
                winValue = 300;
                break;


            case "l":
                winValue = 10;
                break;
            case "gl":
                winValue = 10;
                break;
            case "bl":
                winValue = 10;
                break;
        }

        return winValue;
    }

    public void SetSchoolClosedPoint()
    {
        // Bot games give SchoolClosedPointBot and all other games give SchoolClosedPointNormal.
        if (UserManager.IsBotOn)
        {
            UserManager.XP += SchoolClosedPointBot;
        }
        else
        {
            UserManager.XP += SchoolClosedPointNormal;
        }
        SendXPData();
    }

    public void SetLosePoint()
    {
        UserManager.XP += 10;
        SendXPData();
    }

    public void SendXPData()
    {
        DB.EditXP(UserManager.XP);
    }

    // ELO reyting sistemi matematiği.
    public void EloCalculation()
    {
        // The K factor shrinks with experience: 40 under 100 games, 32 under 500, and 20 after
        // that.
        if (UserManager.Games < 100) //// Oyuncunun kaç oyunda oldugu hersey buna baglı
        {
            K = 40;
        }
        else if (UserManager.Games < 500)
        {
            K = 32;
        }
        else
        {
            K = 20;
        }

        Ra = UserManager.Elo;

        // Against a FakePlayer opponent, Constants.defaultElo is used as the opponent's rating.
        if (UserManager.FakePlayer)  // Eger karsimizdaki olceklendirilen(scale) bir oyuncu ise
        {
            Rb = Constants.defaultElo;
        }
        else
        {
            Rb = Singleton<OtherUser>.Instance.Elo;
        }
        // Expected score Ea = Qa/(Qa+Qb). Example: Ra 1200 and Rb 1000 give Qa = 1000, Qb ≈ 316.2
        // and Ea ≈ 0.76. With K 40, a win adds (int)(40*0.24) = 9 and a loss adds (int)(-30.4) =
        // -30, since the cast truncates toward zero.
        Qa = Math.Pow(10, Ra / 400.0);
        Qb = Math.Pow(10, Rb / 400.0);
        Ea = (float)(Qa / (Qa + Qb));
        if (UserManager.PlayerID == "PlayerA")   // Eloyu kim kazanmis kim kaybetmis onu buluyor
        {
            // A code containing "w" counts as a win, and that already covers "bw" and "gw". The
            // loss codes "l", "gl" and "bl" fall to the else branch.
            if (UserManager.ResultPlayer1.Contains("w") || UserManager.ResultPlayer1.Contains("bw") || UserManager.ResultPlayer1.Contains("gw"))// Eger kazandiysa
            {
                Ra = Ra + (int)(K * (1 - Ea));
            }
            else //Eger kaybettiyse
            {
                Ra = Ra + (int)(K * (0 - Ea));
            }
        }
        else
        {
            if (UserManager.ResultPlayer2.Contains("w") || UserManager.ResultPlayer2.Contains("bw") || UserManager.ResultPlayer2.Contains("gw"))
            {
                Ra = Ra + (int)(K * (1 - Ea));
            }
            else
            {
                Ra = Ra + (int)(K * (0 - Ea));
            }
        }

        DB.EditElo(Ra);
    }

}
