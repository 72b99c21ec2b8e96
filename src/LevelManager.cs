/*
 * Sets the user's level tier and applies at most one level-up per call. Start takes the singletons
 * and sets the tier. LevelCalculator compares XP with the XP needed for the current level; when XP
 * reaches it, the level rises by one, the leftover XP carries over, and the next threshold is
 * computed. All three values are then written to User and the database.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins;

public class LevelManager : MonoBehaviour
{

    public DBManagementForMain DB;

    public User UserManager;

    public float Level;

    public float LevelXP;

    public float LevelLoop;

    public float XP;

    public bool levelUp;

    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        UserManager = Singleton<User>.Instance;
        TierCalculator();
    }


    public void TierCalculator()
    {
        // Tier bands: A below 6, B 6–10, C 11–15, D 16–25, E 26–40, F 41–60, G 61–80, H 81–100.
        // From 101 up no branch matches, and levelTiers keeps its previous value.
        if (UserManager.Level < 6)
        {
            UserManager.levelTiers = LevelTiers.A;
        }
        else if (UserManager.Level >= 6 && UserManager.Level < 11)
        {
            UserManager.levelTiers = LevelTiers.B;
        }
        else if (UserManager.Level >= 11 && UserManager.Level < 16)
        {
            UserManager.levelTiers = LevelTiers.C;
        }
        else if (UserManager.Level >= 16 && UserManager.Level < 26)
        {
            UserManager.levelTiers = LevelTiers.D;
        }
        else if (UserManager.Level >= 26 && UserManager.Level < 41)
        {
            UserManager.levelTiers = LevelTiers.E;
        }
        else if (UserManager.Level >= 41 && UserManager.Level < 61)
        {
            UserManager.levelTiers = LevelTiers.F;
        }
        else if (UserManager.Level >= 61 && UserManager.Level < 81)
        {
            UserManager.levelTiers = LevelTiers.G;
        }
        else if (UserManager.Level >= 81 && UserManager.Level < 101)
        {
            UserManager.levelTiers = LevelTiers.H;
        }
    }


    public void LevelCalculator()
    {

        Level = UserManager.Level;              //Get level, xp and level xp from firebase
        LevelXP = UserManager.LevelXP;
        XP = UserManager.XP;

        // Only one level is gained per call, even if the leftover XP exceeds the new threshold.
        // Example: level 2, LevelXP 500 and XP 700 give level 3 and XP 200. The new LevelXP is
        // 6/(1+√1.48)*200 ≈ 541.4.
        if (XP - LevelXP >= 0) //Level calculation with these math formulas
        {
            Level++;
            XP = XP - LevelXP;
            levelUp = true;
            LevelXP = ((Level * 2) / (1 + Mathf.Sqrt(1 + (8 * Level / 50)))) * 100 * 2;
            UserManager.LevelXP = LevelXP;
            UserManager.Level = Level;
            UserManager.XP = XP;
            DB.EditLevel(Level);        //Edit level in firebase
            // XP is floored only for the database copy, while User keeps the fractional value.
            DB.EditXP(Mathf.Floor(XP));     //Edit xp in firebase
            DB.EditLevelXP(LevelXP);    //Edit level xp in firebase
        }
        else
        {
            levelUp = false;
        }
    }
}
