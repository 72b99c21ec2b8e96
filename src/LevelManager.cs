using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins;

public class LevelManager : MonoBehaviour
{

    public DBManagementForMain DB;

    public User user;

    public float Level;

    public float LevelXP;

    public float LevelLoop;

    public float XP;

    public bool levelUp;

    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        user = Singleton<User>.Instance;
        TierCalculator();
    }


    public void TierCalculator()
    {
        if (user.Level < 6)
        {
            user.levelTiers = LevelTiers.A;
        }
        else if (user.Level >= 6 && user.Level < 11)
        {
            user.levelTiers = LevelTiers.B;
        }
        else if (user.Level >= 11 && user.Level < 16)
        {
            user.levelTiers = LevelTiers.C;
        }
        else if (user.Level >= 16 && user.Level < 26)
        {
            user.levelTiers = LevelTiers.D;
        }
        else if (user.Level >= 26 && user.Level < 41)
        {
            user.levelTiers = LevelTiers.E;
        }
        else if (user.Level >= 41 && user.Level < 61)
        {
            user.levelTiers = LevelTiers.F;
        }
        else if (user.Level >= 61 && user.Level < 81)
        {
            user.levelTiers = LevelTiers.G;
        }
        else if (user.Level >= 81 && user.Level < 101)
        {
            user.levelTiers = LevelTiers.H;
        }
    }


    public void LevelCalculator()
    {

        Level = user.Level;              //Get level, xp and level xp from firebase
        LevelXP = user.LevelXP;
        XP = user.XP;

        if (XP - LevelXP >= 0) //Level calculation with these math formulas
        {
            Level++;
            XP = XP - LevelXP;
            levelUp = true;
            LevelXP = ((Level * 2) / (1 + Mathf.Sqrt(1 + (8 * Level / 50)))) * 100 * 2;
            user.LevelXP = LevelXP;
            user.Level = Level;
            user.XP = XP;
            DB.EditLevel(Level);        //Edit level in firebase
            DB.EditXP(Mathf.Floor(XP));     //Edit xp in firebase
            DB.EditLevelXP(LevelXP);    //Edit level xp in firebase
        }
        else
        {
            levelUp = false;
        }
    }
}
