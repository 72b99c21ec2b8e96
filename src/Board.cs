/*
 * Defines a board asset with its sprites, turn time, bet limits and activation level, ordered by
 * ascending id in the same way as Achievement.
 */
using UnityEngine;
using System;

[Serializable]
public class Board : ScriptableObject, IComparable<Board>
{
    public int id;
    public BoardTypes boardTypes;
    public Sprite boardIconSprite;
    public Sprite boardSprite;
    public Sprite bgSprite;
    public Sprite lightChecker;
    public Sprite lightCollectChecker;
    public Sprite darkChecker;
    public Sprite darkCollectChecker;

    public int turnTime;

    public int boardMultiplier;
    public int boardMaxBetLevel;
    public int maxMultiplier;
    public int activationLevel;

    /// <summary>
    /// Only ids are compared, so two boards with the same id sort as equal.
    /// </summary>
    public int CompareTo(Board compare)
    {
        // A null value means that this object is greater.
        if (compare == null)
            return 1;

        else
            return this.id.CompareTo(compare.id);
    }
}
