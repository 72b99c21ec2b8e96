/*
 * Loads every Achievement asset at startup, sorted by id, then shows and records unlocks.
 * EarnAchievement finds the first achievement of a given type and spawns its pop-up under the
 * object named Canvas. It fills the pop-up's text and image, plays its animation and destroys it
 * after a delay. It then marks the achievement unlocked and stores its id through the database
 * manager. Start must run first, since it sets both the list and the database reference.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AchievementService : Singleton<AchievementService>
{
    /// <summary>
    /// The path is relative to a Resources folder, and LoadAll collects every Achievement asset
    /// under it.
    /// </summary>
    private string path = "Achievements/";
    public List<Achievement> achievements = new List<Achievement>();
    public List<Achievement> gainedAchievements = new List<Achievement>();

    private DBManagementForMain DB;
    private User user;

    private void Start()
    {
        achievements = ReadAll();
        DB = DBManagementForMain.Instance;
        user = User.Instance;

        AchievementGetter();
    }

    public List<Achievement> ReadAll()
    {
        List<Achievement> achievementList = Resources.LoadAll(path, typeof(Achievement)).Cast<Achievement>().ToList();
        // Sort uses Achievement.CompareTo, so the list is kept in ascending id order.
        achievementList.Sort();
        return achievementList;
    }

    private void AchievementGetter()
    {
    }

    public void EarnAchievement(AchievementType type)
    {
        // Find returns the lowest-id match, or null when no asset has this type.
        Achievement achievement = achievements.Find(f => f.type == type);
        var popUp = Instantiate(achievement.achievementVisual);
        popUp.transform.SetParent(GameObject.Find("Canvas").transform);
        popUp.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -700);
        popUp.transform.localScale = new Vector3(1, 1, 1);
        PopulatePopUp(achievement, popUp);
        StartCoroutine(ShowAndDestroyAchievement(popUp));
        SaveAchievement(achievement);
    }

    private void PopulatePopUp(Achievement achievement, GameObject popUp)
    {
        // The pop-up prefab must hold a Text on its first child and an Image on its second.
        Text txt = popUp.transform.GetChild(0).GetComponent<Text>();
        Image img = popUp.transform.GetChild(1).GetComponent<Image>();
        txt.text = achievement.achievementName;
        img.sprite = achievement.achievementImage;
    }

    private IEnumerator ShowAndDestroyAchievement(GameObject popUp)
    {
        popUp.GetComponent<Animator>().SetTrigger("PlayAchi");
        // The pop-up is removed 2.5 seconds after the animation trigger is set.
        yield return new WaitForSeconds(2.5f);
        Destroy(popUp);
    }

    public void SaveAchievement(Achievement _achievement)
    {
        // The flag is set on the loaded asset itself, which is what GetUnlockedAchievements
        // filters on.
        _achievement.isUnlocked = true;
        DB.AddAchievement(_achievement.id);
    }

    public void AddDependency(Achievement _achievement, AchievementType dependency)
    {
        _achievement.dependencies.Add(dependency);
    }

    public List<Achievement> GetUnlockedAchievements()
    {
        return achievements.FindAll(a => a.isUnlocked);
    }
}
