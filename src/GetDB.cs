/*
 * Reads player data from the Firebase Realtime Database into the shared User singleton and related
 * managers. Each public method takes the current UserID and does nothing when it is empty.
 * Otherwise it requests a whole top-level node ("Users" or "Support") with GetValueAsync, and in
 * the continuation walks down to the user's child and copies values into UserManager, the language
 * manager, the leaderboard or the support inbox. Results arrive later, so callers cannot read the
 * copied fields right after a call; isIAPready is the only completion flag set here. Failures are
 * only logged.
 */
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Firebase.Database;
using UnityEngine.SceneManagement;
using Firebase.Auth;

/// <summary>
/// Singleton component holding the cached managers, the last failure message and the IAP readiness
/// flag.
/// </summary>
public class GetDB : Singleton<GetDB>
{
    public DBManagementForMain DB;
    public User UserManager;
    public OtherUser OtherUserManager;
    /// <summary>
    /// Text of the most recent failed request, also written to the Unity log.
    /// </summary>
    public string LogMessage;
    /// <summary>
    /// Set true after GetIAPs has copied the IAP keys; nothing here sets it back to false.
    /// </summary>
    public bool isIAPready;

    /// <summary>
    /// Caches the three singletons; every Get method reads UserManager, so this must have run
    /// before any of them is called.
    /// </summary>
    void Start()
    {
        DB = Singleton<DBManagementForMain>.Instance;
        UserManager = Singleton<User>.Instance;
        OtherUserManager = Singleton<OtherUser>.Instance;
        
    }
    

    /// <summary>
    /// Loads the full profile of the signed-in user from one read of the Users node.
    /// </summary>
    public void GetAllUserInformationForInitialization()
    {
        // The ID is copied before the request so the continuation uses the ID from call time even
        // if UserManager.UserID changes before the data arrives.
        string UserID = UserManager.UserID;

        if (UserID != String.Empty)
        {
            // GetIAPs is a separate request, so isIAPready may become true before or after the
            // profile fields below arrive.
            GetIAPs();
            FirebaseDatabase dbReference = FirebaseDatabase.DefaultInstance;
            dbReference.GetReference("Users").GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                // Handle the error...
                LogMessage = "GetAllUserInformationForInitialization method çalışmadı";
                Debug.Log(LogMessage);
            }
            else if (task.IsCompleted)
            {
                // Every field read below is required: a missing child has a null Value, so
                // ToString throws and the continuation stops before any UserManager field is
                // assigned.
                DataSnapshot snapshot = task.Result;
                string UserName = snapshot.Child(UserID).Child("UserName").Value.ToString();
                string Email = snapshot.Child(UserID).Child("Email").Value.ToString();
                string ActiveScene = snapshot.Child(UserID).Child("ActiveScene").Value.ToString();
                string IsLogin = snapshot.Child(UserID).Child("IsLogin").Value.ToString();
                string IsOnline = snapshot.Child(UserID).Child("IsOnline").Value.ToString();
                string FBID = snapshot.Child(UserID).Child("FBID").Value.ToString();
                string FBUserID = snapshot.Child(UserID).Child("FBUserID").Value.ToString();
                string Coins = snapshot.Child(UserID).Child("Progression").Child("Coins").Value.ToString();
                string Games = snapshot.Child(UserID).Child("Progression").Child("Games").Value.ToString();
                string Wins = snapshot.Child(UserID).Child("Progression").Child("Wins").Value.ToString();
                // The database key is spelled "Loses"; its value ends up in UserManager.Loses.
                string Losses = snapshot.Child(UserID).Child("Progression").Child("Loses").Value.ToString();
                string XP = snapshot.Child(UserID).Child("Progression").Child("XP").Value.ToString();
                string Level = snapshot.Child(UserID).Child("Progression").Child("Level").Value.ToString();
                string LevelLoop = snapshot.Child(UserID).Child("Progression").Child("LevelLoop").Value.ToString();
                string TotalCoins = snapshot.Child(UserID).Child("Progression").Child("TotalCoins").Value.ToString();
                string IsCustomer = snapshot.Child(UserID).Child("IsCustomer").Value.ToString();
                string ActiveRoomID = snapshot.Child(UserID).Child("ActiveGame").Child("RoomID").Value.ToString();
                string IsBusy = snapshot.Child(UserID).Child("ActiveGame").Child("IsBusy").Value.ToString();
                string PlayerID = snapshot.Child(UserID).Child("ActiveGame").Child("PlayerID").Value.ToString();
                string Avatar = snapshot.Child(UserID).Child("UserSettings").Child("Avatar").Value.ToString();
                string Language = snapshot.Child(UserID).Child("UserSettings").Child("Language").Value.ToString();
                string Sound = snapshot.Child(UserID).Child("UserSettings").Child("Sound").Value.ToString();
                string Music = snapshot.Child(UserID).Child("UserSettings").Child("Music").Value.ToString();
                string AutoRoll = snapshot.Child(UserID).Child("UserSettings").Child("GamePlay").Child("AutoRoll").Value.ToString();
                string Chat = snapshot.Child(UserID).Child("UserSettings").Child("GamePlay").Child("Chat").Value.ToString();
                string PreWinValue = snapshot.Child(UserID).Child("Progression").Child("PreWinValue").Value.ToString();
                string CurrentLevelBet = snapshot.Child(UserID).Child("Progression").Child("CurrentLevelBet").Value.ToString();
                string UserType = snapshot.Child(UserID).Child("UserType").Value.ToString();
                string LastLuckyScratchDate = snapshot.Child(UserID).Child("LuckyScratch").Child("LastScratchDate").Value.ToString();
                string NextLuckyScratchDate = snapshot.Child(UserID).Child("LuckyScratch").Child("NextScratchDate").Value.ToString();
                string LuckyScratchDay = snapshot.Child(UserID).Child("LuckyScratch").Child("Day").Value.ToString();
                // The four digits are stored as children keyed "0" to "3" and map to Digit1
                // through Digit4.
                string LuckyScratchDigit1 = snapshot.Child(UserID).Child("LuckyScratch").Child("Digits").Child("0").Value.ToString();
                string LuckyScratchDigit2 = snapshot.Child(UserID).Child("LuckyScratch").Child("Digits").Child("1").Value.ToString();
                string LuckyScratchDigit3 = snapshot.Child(UserID).Child("LuckyScratch").Child("Digits").Child("2").Value.ToString();
                string LuckyScratchDigit4 = snapshot.Child(UserID).Child("LuckyScratch").Child("Digits").Child("3").Value.ToString();
                string LastSpinDate = snapshot.Child(UserID).Child("Spin").Child("LastSpinDate").Value.ToString();
                string SpinStreak = snapshot.Child(UserID).Child("Spin").Child("SpinStreak").Value.ToString();
                string LastSpinDay = snapshot.Child(UserID).Child("Spin").Child("LastSpinDay").Value.ToString();
                
                // FirebaseToken is the only optional field and is checked with HasChild before it
                // is read.
                if (snapshot.Child(UserID).HasChild("FirebaseToken"))
                {
                    string FirebaseToken = snapshot.Child(UserID).Child("FirebaseToken").Value.ToString();
                    UserManager.FirebaseToken = FirebaseToken;
                }

                // Parsing happens during assignment, so a bad value such as "yes" for a bool or
                // "12.5" for an int throws part way and leaves the earlier fields already updated.
                UserManager.UserName = UserName;
                UserManager.Email = Email;
                UserManager.ActiveScene = ActiveScene;
                UserManager.IsLogin = bool.Parse(IsLogin);
                UserManager.IsOnline = bool.Parse(IsOnline);
                UserManager.FBID = FBID;
                UserManager.FBUserID = FBUserID;
                UserManager.Coins = int.Parse(Coins);
                UserManager.Games = int.Parse(Games);
                UserManager.Wins = int.Parse(Wins);
                UserManager.Loses = int.Parse(Losses);
                UserManager.XP = int.Parse(XP);
                UserManager.Level = int.Parse(Level);
                UserManager.LevelLoop = int.Parse(LevelLoop);
                UserManager.TotalCoins = int.Parse(TotalCoins);
                UserManager.IsCustomer = bool.Parse(IsCustomer);
                UserManager.ActiveRoomID = ActiveRoomID;
                UserManager.IsBusy = bool.Parse(IsBusy);
                UserManager.PlayerID = PlayerID;
                UserManager.Avatar = Avatar;
                // The language goes to the language manager held by DB rather than to UserManager.
                DB.LanguageManager.Language = Language;
                UserManager.Sound = bool.Parse(Sound);
                UserManager.Music = bool.Parse(Music);
                UserManager.AutoRoll = bool.Parse(AutoRoll);
                UserManager.Chat = bool.Parse(Chat);
                UserManager.PreWinValue = float.Parse(PreWinValue);
                UserManager.CurrentLevelBet = float.Parse(CurrentLevelBet);
                UserManager.UserType = UserType;
                UserManager.LastLuckyScratchDate = LastLuckyScratchDate;
                UserManager.NextLuckyScratchDate = NextLuckyScratchDate;
                UserManager.LuckyScratchDay = int.Parse(LuckyScratchDay);
                UserManager.LuckyScratchDigit1 = int.Parse(LuckyScratchDigit1);
                UserManager.LuckyScratchDigit2 = int.Parse(LuckyScratchDigit2);
                UserManager.LuckyScratchDigit3 = int.Parse(LuckyScratchDigit3);
                UserManager.LuckyScratchDigit4 = int.Parse(LuckyScratchDigit4);
                UserManager.LastSpinDate = LastSpinDate;
                UserManager.SpinStreak = int.Parse(SpinStreak);
                UserManager.LastSpinDay = int.Parse(LastSpinDay);

                
            }
        });
        }
    }

    /// <summary>
    /// Merges the keys under the user's Achievements node into achievementIDs as integers, adding
    /// each ID once; IDs already in the list are kept even if they are gone from the database.
    /// </summary>
    public void GetAchievements()
    {
        string UserID = UserManager.UserID;

        if (UserID != String.Empty)
        {
            FirebaseDatabase dbReference = FirebaseDatabase.DefaultInstance;
            dbReference.GetReference("Users").GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                // Handle the error...
                LogMessage = "GetAchievements method çalışmadı";
                Debug.Log(LogMessage);
            }
            else if (task.IsCompleted)
            {
                // Do something with snapshot...
                DataSnapshot snapshot = task.Result;

                foreach (var data in snapshot.Child(UserID).Child("Achievements").Children)
                {
                    // Keys must be integer strings: key "12" adds 12, while a non-numeric key
                    // makes int.Parse throw and ends the loop.
                    if (!UserManager.achievementIDs.Contains(int.Parse(data.Key)))
                    {
                        UserManager.achievementIDs.Add(int.Parse(data.Key));
                    }
                }
            }
        });
        }
    }

    /// <summary>
    /// Refreshes only UserName, using the same whole-node read as the full load.
    /// </summary>
    public void GetUserName()
    {
        string UserID = UserManager.UserID;

        if (UserID != String.Empty)
        {
            FirebaseDatabase dbReference = FirebaseDatabase.DefaultInstance;
            dbReference.GetReference("Users").GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                // Handle the error...
                LogMessage = "GetUserName method çalışmadı";
                Debug.Log(LogMessage);
            }
            else if (task.IsCompleted)
            {
                // Do something with snapshot...
                DataSnapshot snapshot = task.Result;
                string UserName = snapshot.Child(UserID).Child("UserName").Value.ToString();
                UserManager.UserName = UserName;
            }
        });
        }
    }

    /// <summary>
    /// Refreshes PreWinValue and CurrentLevelBet as floats; if either child is missing, the read
    /// throws before both are assigned.
    /// </summary>
    public void GetPreBetValues()
    {
        string UserID = UserManager.UserID;

        if (UserID != String.Empty)
        {
            FirebaseDatabase dbReference = FirebaseDatabase.DefaultInstance;
            dbReference.GetReference("Users").GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                // Handle the error...
                LogMessage = "GetPreBetValues method çalışmadı";
                Debug.Log(LogMessage);
            }
            else if (task.IsCompleted)
            {
                // Do something with snapshot...
                DataSnapshot snapshot = task.Result;
                string PreWinValue = snapshot.Child(UserID).Child("Progression").Child("PreWinValue").Value.ToString();
                string CurrentLevelBet = snapshot.Child(UserID).Child("Progression").Child("CurrentLevelBet").Value.ToString();
                UserManager.PreWinValue = float.Parse(PreWinValue);
                UserManager.CurrentLevelBet = float.Parse(CurrentLevelBet);
            }
        });
        }
    }

    /// <summary>
    /// Sends each support entry stored for the user to the SupportInbox in the scene.
    /// </summary>
    public void GetSupport()
    {
        string UserID = UserManager.UserID;

        if (UserID != String.Empty)
        {
            FirebaseDatabase dbReference = FirebaseDatabase.DefaultInstance;
            // FromCurrentSynchronizationContext runs the continuation on the caller's context, the
            // Unity main thread when called from a script, which FindObjectOfType requires.
            dbReference.GetReference("Support").GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                // Handle the error...
                Debug.Log("GetSupport Çalışmadı");
            }
            else if (task.IsCompleted)
            {
                // Do something with snapshot...
                DataSnapshot snapshot = task.Result;

                // Each child is one entry keyed by its ID and must have Request, Response and
                // IsRead, with IsRead parsing as a bool.
                foreach (var data in snapshot.Child(UserID).Children)
                {
                    string SupportID = data.Key;
                    string Request = data.Child("Request").Value.ToString();
                    string Response = data.Child("Response").Value.ToString();
                    string IsRead = data.Child("IsRead").Value.ToString();

                    // The inbox is looked up again for each entry, and AddSupport is called once
                    // per entry in the snapshot's order.
                    FindObjectOfType<SupportInbox>().AddSupport(SupportID, Request, Response, bool.Parse(IsRead));
                }
            }
        }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }

    /// <summary>
    /// Refreshes only SpinStreak as an integer.
    /// </summary>
    public void GetSpinStreak()
    {
        string UserID = UserManager.UserID;

        if (UserID != String.Empty)
        {
            FirebaseDatabase dbReference = FirebaseDatabase.DefaultInstance;
            dbReference.GetReference("Users").GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                // Handle the error...
                LogMessage = "GetSpinStreak method çalışmadı";
                Debug.Log(LogMessage);
            }
            else if (task.IsCompleted)
            {
                // Do something with snapshot...
                DataSnapshot snapshot = task.Result;
                string SpinStreak = snapshot.Child(UserID).Child("Spin").Child("SpinStreak").Value.ToString();
                UserManager.SpinStreak = int.Parse(SpinStreak);
            }
        });
        }
    }

    /// <summary>
    /// Refreshes only LastSpinDate, kept as the raw string.
    /// </summary>
    public void GetLastSpinDate()
    {
        string UserID = UserManager.UserID;

        if (UserID != String.Empty)
        {
            FirebaseDatabase dbReference = FirebaseDatabase.DefaultInstance;
            dbReference.GetReference("Users").GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                // Handle the error...
                LogMessage = "GetLastSpinDate method çalışmadı";
                Debug.Log(LogMessage);
            }
            else if (task.IsCompleted)
            {
                // Do something with snapshot...
                DataSnapshot snapshot = task.Result;
                string LastSpinDate = snapshot.Child(UserID).Child("Spin").Child("LastSpinDate").Value.ToString();
                UserManager.LastSpinDate = LastSpinDate;
            }
        });
        }
    }

    /// <summary>
    /// Refreshes NextSpinDate from Spin/NextSpinDate, a child the full load does not read.
    /// </summary>
    public void GetNextSpinDate()
    {
        string UserID = UserManager.UserID;

        if (UserID != String.Empty)
        {
            FirebaseDatabase dbReference = FirebaseDatabase.DefaultInstance;
            dbReference.GetReference("Users").GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                // Handle the error...
                LogMessage = "GetNextSpinDate method çalışmadı";
                Debug.Log(LogMessage);
            }
            else if (task.IsCompleted)
            {
                // Do something with snapshot...
                DataSnapshot snapshot = task.Result;
                string NextSpinDate = snapshot.Child(UserID).Child("Spin").Child("NextSpinDate").Value.ToString();
                UserManager.NextSpinDate = NextSpinDate;
            }
        });
        }
    }

    public void GetSupports()
    {
        string UserID = UserManager.UserID;

        if (UserID != String.Empty)
        {
            FirebaseDatabase dbReference = FirebaseDatabase.DefaultInstance;
            dbReference.GetReference("Support").GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                // Handle the error...
                LogMessage = "GetSupports method çalışmadı";
                Debug.Log(LogMessage);
            }
            else if (task.IsCompleted)
            {
                // Do something with snapshot...
                DataSnapshot snapshot = task.Result;

                foreach (var data in snapshot.Child(UserID).Child("Achievements").Children)
                {
                    if (!UserManager.achievementIDs.Contains(int.Parse(data.Key)))
                    {
                        UserManager.achievementIDs.Add(int.Parse(data.Key));
                    }
                }
            }
        });
        }
    }

    /// <summary>
    /// Merges the user's IAP keys into IAPIDs as strings, each once, then raises isIAPready.
    /// </summary>
    public void GetIAPs()
    {
        string UserID = UserManager.UserID;

        if (UserID != String.Empty)
        {
            FirebaseDatabase dbReference = FirebaseDatabase.DefaultInstance;
            dbReference.GetReference("Users").GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                // Handle the error...
                LogMessage = "GetIAP method çalışmadı";
                Debug.Log(LogMessage);
            }
            else if (task.IsCompleted)
            {
                // Do something with snapshot...
                DataSnapshot snapshot = task.Result;

                foreach (var data in snapshot.Child(UserID).Child("IAP").Children)
                {
                    if (!UserManager.IAPIDs.Contains(data.Key))
                    {
                        UserManager.IAPIDs.Add(data.Key);
                    }
                }

                // Reached on any successful read, including one where the IAP node has no
                // children, so an empty purchase list still counts as ready.
                isIAPready = true;
            }
        });
        }
    }

    /// <summary>
    /// Rebuilds the leaderboard list from every user that has both ActiveScene and Progression/Elo.
    /// </summary>
    public void GetLeaderboard()
    {
        string UserID = UserManager.UserID;

        if (UserID != String.Empty)
        {
            FirebaseDatabase dbReference = FirebaseDatabase.DefaultInstance;
            dbReference.GetReference("Users").GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                // Handle the error...
                Debug.Log("GetLeaderboard method Çalışmadı");
            }
            else if (task.IsCompleted)
            {
                // Do something with snapshot...
                DataSnapshot snapshot = task.Result;
                // The list is cleared only after a successful read, so on failure the previous
                // entries stay; like GetSupport, this runs on the caller's context.
                Singleton<Leaderboard>.Instance.LeaderboardParams.Clear();

                foreach (var data in snapshot.Children)
                {
                    IDictionary dictUser = (IDictionary)data.Value;

                    // Users missing either child are skipped; a user with both must also have
                    // UserName and an integer Elo, or the read throws and the rebuild stops with
                    // only the earlier users added.
                    if (snapshot.Child(data.Key).HasChild("ActiveScene") && 
                    snapshot.Child(data.Key).Child("Progression").HasChild("Elo"))
                    {
                        string LeaderUserID = data.Key;
                        string UserName = snapshot.Child(data.Key).Child("UserName").Value.ToString();
                        int Elo = Int32.Parse(snapshot.Child(data.Key).Child("Progression").Child("Elo").Value.ToString());
                        // Entries are added in the snapshot's child order; no sorting happens
                        // here.
                        Singleton<Leaderboard>.Instance.LeaderboardParams.Add(new LeaderboardParameters(LeaderUserID, UserName, Elo));
                    }
                    else
                    {
                    }
                    
                }

            }
        }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
