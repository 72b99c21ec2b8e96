/*
 * Sets up and refreshes the lobby. On Start, a signed-in user's session fields are cleared both
 * locally and in the database, and the leaderboard and Facebook photo are requested. Bot mode is
 * then turned off for every user. Update copies the user's stats, avatar and name every frame into
 * every object carrying the matching tag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using UnityEngine.EventSystems;
using Firebase.Database;
using UnityEngine.SceneManagement;

public class LobbyText : MonoBehaviour
{
    public DBManagementForMain DB;
    public User UserManager;
    private PurchaseManager purchaseManager;
    public List<string> Dictionary;
    public GameObject LogoutButton;

    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        UserManager = Singleton<User>.Instance;
        purchaseManager = Singleton<PurchaseManager>.Instance;
        DB.IsResultOpen = false;
        
        // Each reset is done both on UserManager and through the matching DB edit, so local state
        // and the stored record agree that the user is in the lobby with no room or seat.
        if (UserManager.UserID != String.Empty)
        {
            DB.GetLeaderboard();
            DB.EditLastUpdatedTime();
            UserManager.ActiveScene = "Lobby";
            DB.EditActiveScene("Lobby");
            UserManager.ActiveRoomID = String.Empty;
            UserManager.PlayerID = String.Empty;
            UserManager.IsBusy = false;
            DB.EditIsBusy(false);
            DB.EditActiveGameRoomID(String.Empty);
            DB.EditPlayerID(String.Empty);
            // IsActiveGameDone holds a string, so "false" is stored as text.
            UserManager.IsActiveGameDone = "false";
            DB.CheckRoomDouble = false;
            // GetFBPhoto is a coroutine, so it is started on this component and only when the user
            // has a Facebook ID.
            if (UserManager.FBUserID != String.Empty)
            {
                StartCoroutine(DB.GetFBPhoto());
            }
            DB.SetGameplayEmpty();
            
        }

        // This check sits outside the signed-in block, so guests leave bot mode too.
        if (UserManager.IsBotOn)
        {
            UserManager.IsBotOn = false;
        }
        
    }

    // Update is called once per frame
    void Update()
    {

        // Nothing updates until IsLogin is true; tagged objects are searched again every frame, so
        // objects that appear later still get the values.
        if (UserManager.IsLogin)
        {
            GameObject[] Levels = GameObject.FindGameObjectsWithTag("Level");
            foreach(GameObject levelObj in Levels)
            {
                levelObj.GetComponent<Text>().text = UserManager.Level.ToString();
            }


            GameObject[] Coin = GameObject.FindGameObjectsWithTag("Coin");
            foreach(GameObject CoinObj in Coin)
            {
                CoinObj.GetComponent<Text>().text = UserManager.Coins.ToString();
            }

            GameObject[] xp = GameObject.FindGameObjectsWithTag("XP");
            foreach(GameObject xpObj in xp)
            {
                xpObj.GetComponent<Text>().text = UserManager.XP.ToString();
            }

            GameObject[] games = GameObject.FindGameObjectsWithTag("Games");
            foreach(GameObject gamesObj in games)
            {
                gamesObj.GetComponent<Text>().text = UserManager.Games.ToString();
            }

            GameObject[] wins = GameObject.FindGameObjectsWithTag("Wins");
            foreach(GameObject winObj in wins)
            {
                winObj.GetComponent<Text>().text = UserManager.Wins.ToString();
            }

            // Integer division: 7 wins in 9 games gives 700 / 9 = 77, shown as "%77"; the Games >
            // 0 check avoids dividing by zero.
            if (UserManager.Games > 0)
            {
                GameObject[] winPercent = GameObject.FindGameObjectsWithTag("WinPercentage");
                foreach(GameObject winObj in winPercent)
                {
                    winObj.GetComponent<Text>().text = "%" + (UserManager.Wins*100/UserManager.Games).ToString();
                }
            }

            // The Facebook picture is used only when both FBID and FBUserID are set; otherwise the
            // sprite named by Avatar is loaded, lowercased, from Resources/Avatars.
            if (UserManager.FBID != String.Empty && UserManager.FBUserID != String.Empty)
            {
                GameObject[] AllPhoto = GameObject.FindGameObjectsWithTag("AvatarFacebook");
                foreach(GameObject AllPhotoObj in AllPhoto)
                {
                    AllPhotoObj.GetComponent<RawImage>().texture = UserManager.FacebookAvatar;
                    AllPhotoObj.GetComponent<RawImage>().rectTransform.sizeDelta = new Vector2(225f,225f);
                }
            }
            else
            {
                GameObject[] Avatar = GameObject.FindGameObjectsWithTag("Avatar");
                foreach(GameObject avatarObj in Avatar)
                {
                    avatarObj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Avatars/" + UserManager.Avatar.ToLower());
                }
            }

            GameObject[] UserName = GameObject.FindGameObjectsWithTag("UserName");
            foreach(GameObject userNameObj in UserName)
            {
                userNameObj.GetComponent<Text>().text = (UserManager.UserName).ToString();
            }
            
        }

        // Releasing the T key deletes the stored IsAutoLogin preference.
        if (Input.GetKeyUp(KeyCode.T))
        {
            PlayerPrefs.DeleteKey("IsAutoLogin");
        }

    }

    
    private void OnApplicationQuit()
    {

    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
		{
			
		
		}
    }
}
