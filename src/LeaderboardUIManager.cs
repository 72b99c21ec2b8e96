/*
 * Rebuilds the leaderboard rows each time this object is enabled. It destroys the existing
 * "RankTag" objects, sorts the shared Leaderboard entries by Elo from highest to lowest, and
 * creates rows for the top entries. If the user ranks below the top ten, it adds a window of rows
 * around the user's own position. rankCounter counts the rows created and sets each row's vertical
 * position and the scroll target, so OnEnable resets it before building.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardUIManager : MonoBehaviour
{
    public GameObject Rank;

    public List<GameObject> RankList;

    public GameObject ContentParent;

    public int rankCounter = 0;

    public User UserManager;

    public Scrollbar rankingScrollbar;

    public void GetOrganizeLeaderboard()
    {
        // Sorts descending by comparing b to a, so index 0 holds the highest Elo and an index plus
        // one is the displayed rank.
        Singleton<Leaderboard>.Instance.LeaderboardParams.Sort((a, b) =>
        {
            return b.LElo.CompareTo(a.LElo);           // Organize the leaderboard parameters by Elo
        });

        int rankLimit = 10;
        int listCounter = 0;
        // FindIndex returns -1 when the user is not in the list. Since -1 is below 10, the loop
        // then switches to the 20-row limit.
        UserManager.MyRank = Singleton<Leaderboard>.Instance.LeaderboardParams.FindIndex(p => p.LUserID == UserManager.UserID);


        foreach (var item in Singleton<Leaderboard>.Instance.LeaderboardParams)  // Add players to the leaderboard one by one
        {
            listCounter++;
            if (listCounter <= rankLimit)
            {
                CreateRankPrefab(listCounter, item.LUserName, item.LElo, item.LUserID == UserManager.UserID);      // Create the leaderboard with players
                rankCounter++;
            }

            if (item.LUserID == UserManager.UserID)   //  Calculate my rank on the readerboard
            {
                UserManager.MyRank = listCounter - 1;
            }

            // rankLimit rises to 20 when the user is in the top ten or absent, and stays 10
            // otherwise. Example: the user at index 3 gets 20 rows, and the user at index 15 gets
            // 10.
            if (UserManager.MyRank < 10)              //  10 people shown on the leaderboard
            {
                rankLimit = 20;
            }
            else
            {
                rankLimit = 10;
            }

        }
    }

    /// <summary>
    /// For a rank index of 10 or more, adds up to four rows above the user, skipping indices under
    /// 10 because those are already shown. Then it adds the user's own row and up to four rows
    /// below, within the list's length. Example: index 12 adds indices 10 and 11, then 12, then 13
    /// to 16 if present.
    /// </summary>
    public void GetMyRankOnTheLeaderboard()
    {
        // People with rankings 10 or below are already shown on the leaderboard so we show my rank if I have 11 or higher
        if (UserManager.MyRank >= 10)
        {
            for (int i = 4; i >= 1; i--)
            {
                if (Singleton<Leaderboard>.Instance.LeaderboardParams[UserManager.MyRank - i].LUserID != string.Empty && UserManager.MyRank - i >= 10)
                {
                    CreateRankPrefab(UserManager.MyRank - i + 1, Singleton<Leaderboard>.Instance.LeaderboardParams[UserManager.MyRank - i].LUserName,
                        Singleton<Leaderboard>.Instance.LeaderboardParams[UserManager.MyRank - i].LElo, UserManager.UserID == Singleton<Leaderboard>.Instance.LeaderboardParams[UserManager.MyRank - i].LUserID);
                    rankCounter++;
                }
            }

            CreateRankPrefab(UserManager.MyRank + 1, Singleton<Leaderboard>.Instance.LeaderboardParams[UserManager.MyRank].LUserName,
                        Singleton<Leaderboard>.Instance.LeaderboardParams[UserManager.MyRank].LElo, UserManager.UserID == Singleton<Leaderboard>.Instance.LeaderboardParams[UserManager.MyRank].LUserID);
            rankCounter++;

            for (int i = 1; i <= 4; i++)
            {
                if (UserManager.MyRank + i < Singleton<Leaderboard>.Instance.LeaderboardParams.Count && Singleton<Leaderboard>.Instance.LeaderboardParams[UserManager.MyRank + i].LUserID != string.Empty)
                {
                    CreateRankPrefab(UserManager.MyRank + i + 1, Singleton<Leaderboard>.Instance.LeaderboardParams[UserManager.MyRank + i].LUserName,
                    Singleton<Leaderboard>.Instance.LeaderboardParams[UserManager.MyRank + i].LElo, UserManager.UserID == Singleton<Leaderboard>.Instance.LeaderboardParams[UserManager.MyRank + i].LUserID);
                    rankCounter++;
                }
            }
        }
    }
    void OnEnable()
    {

        rankCounter = 0;

        var items = GameObject.FindGameObjectsWithTag("RankTag");              // Clear the current leaderboard shown on the screen
        foreach (var item in items)
        {
            Destroy(item);
            
        }
        UserManager = Singleton<User>.Instance;

        GetOrganizeLeaderboard();

        GetMyRankOnTheLeaderboard();
    }

    private void CreateRankPrefab(int Ranking, string UserName, int elo, bool isMe = false)   // Create top players and my ranking on the leaderboard with friends
    {
        GameObject rank = Instantiate(Rank, ContentParent.transform);
        rank.transform.parent = ContentParent.transform;
        // Rows stack 180 units apart from 1730: the first at 1730, the second at 1550, and so on.
        rank.GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x, 1730 - (180 * rankCounter));

        rank.transform.GetChild(0).GetComponent<Text>().text = Ranking.ToString();
        rank.transform.GetChild(1).GetComponent<Text>().text = UserName;
        rank.transform.GetChild(2).GetComponent<Text>().text = elo.ToString();
        if (isMe)
        {
            // Only the user's own row activates its fifth child.
            rank.transform.GetChild(4).gameObject.SetActive(true);

            // Tweens the scrollbar over 0.2 seconds toward 1 - 0.05*(rankCounter+2). Example:
            // rankCounter 3 gives 0.75.
            DOTween.To(() => rankingScrollbar.value, x => rankingScrollbar.value = x, (1f - (0.05f * (rankCounter + 2))), 0.2f);
        }
    }
}
