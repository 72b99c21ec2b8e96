/*
 * Defines an achievement asset that sorts by ascending id and carries its display text, image,
 * points, unlock flag, pop-up prefab and a list of prerequisite types.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Achievement : ScriptableObject, IComparable<Achievement>
{
    public int id;
    public string achievementName;
    [TextArea()] public string description;
    public int points;
    public Sprite achievementImage;
    public bool isUnlocked;
    /// <summary>
    /// Starts as an empty list, not null, so AchievementService.AddDependency can append to it
    /// directly.
    /// </summary>
    public List<AchievementType> dependencies = new List<AchievementType>();
    public GameObject achievementVisual;
    public AchievementType type;

    public int CompareTo(Achievement compare)
    {
        // A null value means that this object is greater.
        if (compare == null)
            return 1;

        else
            return this.id.CompareTo(compare.id);
    }
}
