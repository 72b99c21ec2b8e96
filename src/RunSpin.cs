using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Turns the spin wheel and grants its reward.</summary>
public class RunSpin : MonoBehaviour
{
    /// <summary>
    /// The wheel turns for three seconds and stops on one of its SpinItems; the reward whose
    /// wheelOfFortuneId is that item's spinId is granted: coins (or XP), doubled per level when
    /// isPowOfTwo, else raised by addition per level, up to maxLevel. A quick spin pays only while
    /// the wheel is unlocked and books the spin at once, which locks it; a spin won by an ad does not.
    /// </summary>
    public IEnumerator GetReward(bool isAd)
    {
        User user = Singleton<User>.Instance;
        if (!isAd)
        {
            if (!user.SpinUnlocked) yield break;
            FindObjectOfType<CronJobManager>().GetQuickSpinReward();
        }
        List<Reward> rewards = Resources.LoadAll("Rewards", typeof(Reward)).Cast<Reward>().ToList();
        rewards.Sort();
        SpinItem[] items = FindObjectsOfType<SpinItem>();
        SpinItem stop = items[Random.Range(0, items.Length)];

        yield return new WaitForSeconds(3f);

        Reward reward = rewards[stop.spinId];
        int level = (int)Mathf.Clamp(user.Level, 1, reward.maxLevel);
        int amount = reward.isPowOfTwo ? reward.coins * level.GetBetMultiply() : reward.coins + reward.addition * (level - 1);
        if (reward.isMoney)
        {
            Singleton<EconomyManager>.Instance.SetCoin(amount);
        }
        else
        {
            user.XP += amount;
            Singleton<DBManagementForMain>.Instance.EditXP(user.XP);
        }
    }
}
