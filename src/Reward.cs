/*
 * ScriptableObject describing one prize, with ordering defined by its wheelOfFortuneId.
 */
using System;
using UnityEngine;

[Serializable]
public class Reward : ScriptableObject, IComparable<Reward>
{
    public WheelOfFortuneId wheelOfFortuneId;

    public int coins;

    public bool isPowOfTwo;

    public int addition;

    public int maxLevel;

    public bool isMoney;

    public string rewardName;

    public Sprite rewardSprite;

    public int CompareTo(Reward compare)
    {
        // Any reward sorts after null, so a null entry comes first in ascending order.
        if (compare == null)
        {
            return 1;
        }

        // Ordering is delegated entirely to wheelOfFortuneId's own CompareTo. Two rewards with
        // equal ids compare as 0, whatever else differs.
        return wheelOfFortuneId.CompareTo(compare.wheelOfFortuneId);
    }
}
