/*
 * Fills the gameplay screen's player panels. Start records the scene and, in bot games, picks an
 * opponent name, avatar and level. Update copies the local user's name and level into the UI every
 * frame, along with the opponent's name, level and avatar. The opponent comes from the OtherUser
 * singleton once an opponent ID is set. In bot games the bot values are written over it and also
 * into OtherUser, so later readers of OtherUser see the bot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using UnityEngine.EventSystems;
using Firebase.Database;
using UnityEngine.SceneManagement;

public class GameplayText : MonoBehaviour
{
    public DBManagementForMain DB;
    public User UserManager;
    public Text Username;
    public Text OtherUsername;
    public Text Level;
    public Text OtherLevel;
    public Image OtherAvatar;
    public RawImage OtherFacebookAvatar;
    public List<string> Dictionary;

    public Image MyEmoji;
    public Image OtherEmoji;
    public Sprite[] EmojiList;
    public string BotName;
    public int BotAvatar;
    public int BotLevel;

    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        UserManager = Singleton<User>.Instance;
        UserManager.ActiveScene = "Gameplay";

        // Only a signed-in user (non-empty UserID) has the scene written to the database; a guest
        // changes only the local field.
        if (UserManager.UserID != String.Empty)
        {
            DB.EditActiveScene("Gameplay");
        }

        UserManager.WaitForOtherPlayer = false;

        if (UserManager.IsBotOn)
        {
            if (UserManager.FakePlayer)
            {
                // Integer Random.Range excludes its upper bound, so gender is 0 or 1 with equal
                // odds, and each name or avatar index stays inside its list.
                int gender = UnityEngine.Random.Range(0,2);
                if (gender == 0)
                {
                    BotName = UserManager.MaleNames[UnityEngine.Random.Range(0,UserManager.MaleNames.Count)];
                    BotAvatar = UserManager.AvatarMale[UnityEngine.Random.Range(0,UserManager.AvatarMale.Count)];
                }
                else
                {
                    BotName = UserManager.FemaleNames[UnityEngine.Random.Range(0,UserManager.FemaleNames.Count)];
                    BotAvatar = UserManager.AvatarFemale[UnityEngine.Random.Range(0,UserManager.AvatarFemale.Count)];
                }

                if (UserManager.Level > 1)
                {
                    // Float Random.Range includes both bounds and the cast truncates: for Level 5
                    // it returns 4.0 to 7.0, giving 4, 5 or 6, and 7 only when exactly 7.0 comes
                    // back.
                    BotLevel = (int)UnityEngine.Random.Range(UserManager.Level-1f,UserManager.Level+2f);
                }
                else
                {
                    BotLevel = 1;
                }
                
            }
            else
            {
                BotName = "Master";
                BotLevel = 99;
                BotAvatar = 27;
            }

            // A bot game always puts the local user in the PlayerA seat.
            UserManager.PlayerID = "PlayerA";
        }
    }

    void Update()
    {
        Username.text = UserManager.UserName;
        Level.text = UserManager.Level.ToString();

        if (UserManager.OtherPlayerUserID != String.Empty)
        {
            OtherUsername.text = Singleton<OtherUser>.Instance.UserName;
            OtherLevel.text = Singleton<OtherUser>.Instance.Level.ToString();
            // With no Facebook ID the sprite avatar is shown and the Facebook image is shrunk to
            // zero size, and the reverse otherwise, so only one is visible; the size follows the
            // isIpad preference set by the loading screen.
            if (Singleton<OtherUser>.Instance.FBUserID == String.Empty)
            {
                OtherAvatar.sprite = Resources.Load<Sprite>("Avatars/" + Singleton<OtherUser>.Instance.Avatar.ToLower());
                if (PlayerPrefs.GetInt("isIpad") == 0)
                {
                    OtherAvatar.rectTransform.sizeDelta = new Vector2(154.86f,153.86f);
                }
                else
                {
                    OtherAvatar.rectTransform.sizeDelta = new Vector2(328f,328f);
                }
                OtherFacebookAvatar.rectTransform.sizeDelta = new Vector2(0f,0f);
            }
            else
            {
                OtherFacebookAvatar.texture = Singleton<OtherUser>.Instance.FacebookAvatar;
                if (PlayerPrefs.GetInt("isIpad") == 0)
                {
                    OtherFacebookAvatar.rectTransform.sizeDelta = new Vector2(154.86f,153.86f);
                }
                else
                {
                    OtherFacebookAvatar.rectTransform.sizeDelta = new Vector2(328f,328f);
                }
                OtherAvatar.rectTransform.sizeDelta = new Vector2(0f,0f); 
            }     
        }


        // This block runs after the opponent block, so in bot games its values win over anything
        // copied from OtherUser in the same frame.
        if (Singleton<User>.Instance.IsBotOn)
        {
            OtherUsername.text = BotName;
            OtherLevel.text = BotLevel.ToString();
            // The path matches the "avatar" + number string stored in OtherUser.Avatar, so the
            // lowercase load in the opponent block finds the same sprite.
            OtherAvatar.sprite = Resources.Load<Sprite>("Avatars/avatar" + BotAvatar.ToString());
            Singleton<OtherUser>.Instance.UserName = BotName;
            Singleton<OtherUser>.Instance.Level = BotLevel;
            Singleton<OtherUser>.Instance.Avatar = "avatar" + BotAvatar.ToString();
        }


    }

    
    private void OnApplicationQuit()
    {

    }
}
