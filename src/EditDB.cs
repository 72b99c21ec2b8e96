/*
 * Pushes single changes of the signed-in player's data and of the active game room to Firebase
 * Realtime Database, and copies most of them into in-memory state. Every public method follows one
 * pattern. It reads the player's ID from the User singleton (and, for room fields, the active room
 * ID), skips the call when that ID is the empty string, and starts a read of a top-level node. In
 * that read's continuation it sends an UpdateChildrenAsync with a one- or two-key dictionary, then
 * copies the value onto User, onto the DB manager or onto its language manager. DB and UserManager
 * are shared by all methods and are filled in Start, so Start has to run before any edit call. The
 * update's task is never awaited, so local copies are set as soon as a write is issued.
 */
using System.Collections.Generic;
using UnityEngine;
using Firebase.Database;
using System;


/// <summary>
/// Keeps no game data of its own apart from LogMessage. Each method turns its argument into a
/// partial update at a fixed child path, so renaming a key string here changes where the value is
/// stored, and the new name must match the code that reads that path.
/// </summary>
public class EditDB : Singleton<EditDB>
{
    
    #region Objects
    /// <summary>
    /// Cached DBManagementForMain instance. It supplies the UserReference, RoomReference and
    /// SupportReference roots the writes go under, plus LanguageManager and GetPreBetValues.
    /// </summary>
    public DBManagementForMain DB;
    /// <summary>
    /// Cached User instance. It is the source of UserID, ActiveRoomID, OtherPlayerUserID and
    /// UserType for the guards, and the target of the local copies written after each update.
    /// </summary>
    public User UserManager;
    #endregion
    #region Strings
    /// <summary>
    /// Holds the failure text of whichever method's read faulted most recently. All methods share
    /// it, so a later failure overwrites an earlier one.
    /// </summary>
    public string LogMessage;
    #endregion
    #region Constructors
    /// <summary>
    /// Empty; the singleton references are resolved in Start instead.
    /// </summary>
    public EditDB()
    {
    }
    #endregion
    #region Unity Functions
    /// <summary>
    /// Resolves both singletons once. If an Edit method runs before this, UserManager is still null
    /// and reading UserManager.UserID in the guard throws.
    /// </summary>
    void Start()
    {
        DB = DBManagementForMain.Instance;
        UserManager = User.Instance;
    }
    #endregion
    #region Edit Values

    /// <summary>
    /// Stores AvatarKey under the user's UserSettings node and copies it to User.Avatar. Nothing is
    /// sent when UserID is the empty string. A null UserID is not stopped by this test, because
    /// null is not equal to string.Empty.
    /// </summary>
    public void EditAvatar(string AvatarKey)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            // The write below sits in this read's continuation, so it is sent only after the read
            // of Users has finished. The snapshot itself is not consulted.
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                // A faulted read logs and returns without writing or changing the local value. A
                // cancelled task is not faulted and its IsCompleted is true, so it takes the write
                // branch.
                if (task.IsFaulted)
                {
                    LogMessage = "EditAvatar method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    // A one-entry dictionary passed to UpdateChildrenAsync replaces only the
                    // Avatar child. Sibling settings such as Language, Sound and Music are left
                    // untouched.
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["Avatar"] = AvatarKey;
                    // The returned task is not awaited, so the next line runs right after the
                    // write is issued, whether or not the server later accepts it.
                    DB.UserReference.Child(UserID).Child("UserSettings").UpdateChildrenAsync(result);
                    UserManager.Avatar = AvatarKey;
                }
            });
        }

    }
    /// <summary>
    /// Same pattern as EditAvatar for the Language key under UserSettings. The local copy goes to
    /// the language manager held by DB rather than to User.
    /// </summary>
    public void EditLanguage(string Language)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditLanguage method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["Language"] = Language;
                    DB.UserReference.Child(UserID).Child("UserSettings").UpdateChildrenAsync(result);
                    // This assignment is what changes the in-memory language; no User field is set
                    // by this method.
                    DB.LanguageManager.Language = Language;
                }
            });
        }

    }
    /// <summary>
    /// Writes the Sound flag under UserSettings as a database boolean, not a string, and copies it
    /// to User.Sound.
    /// </summary>
    public void EditSound(bool Sound)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditSound method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["Sound"] = Sound;
                    DB.UserReference.Child(UserID).Child("UserSettings").UpdateChildrenAsync(result);
                    UserManager.Sound = Sound;
                }
            });
        }
    }
    /// <summary>
    /// Unlike the settings methods, IsCustomer is written directly on the user's root node. It sits
    /// there beside IsLogin, IsOnline, ActiveScene, UserName, FirebaseToken, FBID, FBUserID and
    /// LastUpdatedTime.
    /// </summary>
    public void EditIsCustomer(bool IsCustomer)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditIsCustomer method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["IsCustomer"] = IsCustomer;
                    DB.UserReference.Child(UserID).UpdateChildrenAsync(result);
                    UserManager.IsCustomer = IsCustomer;
                }
            });
        }
    }
    /// <summary>
    /// Writes IsLogin at the user root and copies it to User.IsLogin. Calling it twice with the
    /// same value sends the same update twice, which leaves the stored value unchanged.
    /// </summary>
    public void EditIsLogin(bool IsLogin)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditIsLogin method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["IsLogin"] = IsLogin;
                    DB.UserReference.Child(UserID).UpdateChildrenAsync(result);
                    UserManager.IsLogin = IsLogin;
                }
            });
        }
    }
    /// <summary>
    /// Root-level IsOnline flag, copied to User.IsOnline right after the write is issued.
    /// </summary>
    public void EditIsOnline(bool IsOnline)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditIsOnline method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["IsOnline"] = IsOnline;
                    DB.UserReference.Child(UserID).UpdateChildrenAsync(result);
                    UserManager.IsOnline = IsOnline;
                }
            });
        }
    }
    /// <summary>
    /// Stores the scene name at the user root exactly as given. An empty scene name is written too,
    /// since only UserID is checked.
    /// </summary>
    public void EditActiveScene(string ActiveScene)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditActiveScene method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["ActiveScene"] = ActiveScene;
                    DB.UserReference.Child(UserID).UpdateChildrenAsync(result);
                    UserManager.ActiveScene = ActiveScene;
                }
            });
        }
    }
    /// <summary>
    /// Writes MyAction under the user's ActiveGame node. No local field is updated, so User keeps
    /// its previous value.
    /// </summary>
    public void EditMyAction(string MyAction)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditMyAction method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["MyAction"] = MyAction;

                    // ActiveGame writes land under the caller's own user node, not under Rooms.
                    // Only this player's copy changes.
                    DB.UserReference.Child(UserID).Child("ActiveGame").UpdateChildrenAsync(result);
                }
            });
        }
    }
    /// <summary>
    /// Same ActiveGame write for the OpponentAction key. Only the calling user's node is touched,
    /// and nothing is copied locally.
    /// </summary>
    public void EditOpponentAction(string OpponentAction)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditOpponentAction method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["OpponentAction"] = OpponentAction;

                    DB.UserReference.Child(UserID).Child("ActiveGame").UpdateChildrenAsync(result);
                }
            });
        }
    }
    /// <summary>
    /// Writes PlayerID under the calling user's ActiveGame node, with no local copy.
    /// EditLastDoublePlayerID is the method that writes a player ID into the room.
    /// </summary>
    public void EditPlayerID(string PlayerID)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditPlayerID method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["PlayerID"] = PlayerID;

                    DB.UserReference.Child(UserID).Child("ActiveGame").UpdateChildrenAsync(result);
                }
            });
        }
    }
    /// <summary>
    /// ActiveGame IsBusy flag. Like the other ActiveGame methods, it leaves User unchanged.
    /// </summary>
    public void EditIsBusy(bool IsBusy)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditIsBusy method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["IsBusy"] = IsBusy;
                    DB.UserReference.Child(UserID).Child("ActiveGame").UpdateChildrenAsync(result);
                }
            });
        }
    }
    /// <summary>
    /// Writes PreWinValue under Progression, then asks DB to reload the pre-bet values instead of
    /// setting a User field.
    /// </summary>
    public void EditPreWinValue(float PreWinValue)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditPreWinValue method çalışmadı";

                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Debug.Log("bet ile ilgili yer çalıştı 1!");
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["PreWinValue"] = PreWinValue;
                    DB.UserReference.Child(UserID).Child("Progression").UpdateChildrenAsync(result);
                    // Called without waiting for the update's task, so nothing here orders this
                    // reload after the server has applied the new PreWinValue.
                    DB.GetPreBetValues();
                }
            });
        }
    }
    /// <summary>
    /// Same shape as EditPreWinValue but for CurrentLevelBet. Both end by calling
    /// DB.GetPreBetValues, so changing either key triggers the same reload.
    /// </summary>
    public void EditCurrentLevelBet(float CurrentLevelBet)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditCurrentLevelBet method çalışmadı";

                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Debug.Log("bet ile ilgili yer çalıştı 2!");
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["CurrentLevelBet"] = CurrentLevelBet;
                    DB.UserReference.Child(UserID).Child("Progression").UpdateChildrenAsync(result);
                    // Same unawaited ordering as in EditPreWinValue: the reload starts as soon as
                    // the CurrentLevelBet write is issued.
                    DB.GetPreBetValues();
                }
            });
        }
    }
    /// <summary>
    /// Overwrites Coins under Progression with the absolute value passed in and does not add to the
    /// stored amount. To go from 100 to 150 the caller passes 150, not 50.
    /// </summary>
    public void EditCoins(int Coins)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditCoins method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["Coins"] = Coins;
                    DB.UserReference.Child(UserID).Child("Progression").UpdateChildrenAsync(result);
                    UserManager.Coins = Coins;
                }
            });
        }
    }
    /// <summary>
    /// Absolute overwrite of the Games counter under Progression, copied to User.Games.
    /// </summary>
    public void EditGames(int Games)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditGames method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["Games"] = Games;
                    DB.UserReference.Child(UserID).Child("Progression").UpdateChildrenAsync(result);
                    UserManager.Games = Games;
                }
            });
        }
    }
    /// <summary>
    /// Absolute overwrite of Wins under Progression. Games and Loses are not touched, so keeping
    /// the three counters consistent is up to the caller.
    /// </summary>
    public void EditWins(int Wins)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditWins method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["Wins"] = Wins;
                    DB.UserReference.Child(UserID).Child("Progression").UpdateChildrenAsync(result);
                    UserManager.Wins = Wins;
                }
            });
        }
    }
    /// <summary>
    /// Writes the counter under the key spelled Loses in Progression and copies it to User.Loses.
    /// </summary>
    public void EditLoses(int Loses)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditLoses method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["Loses"] = Loses;
                    DB.UserReference.Child(UserID).Child("Progression").UpdateChildrenAsync(result);
                    UserManager.Loses = Loses;
                }
            });
        }
    }
    /// <summary>
    /// XP is stored as the float given, unrounded. EditLevelXP, by contrast, rounds before writing.
    /// </summary>
    public void EditXP(float XP)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditXP method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["XP"] = XP;
                    DB.UserReference.Child(UserID).Child("Progression").UpdateChildrenAsync(result);
                    UserManager.XP = XP;
                }
            });
        }
    }
    /// <summary>
    /// Integer Elo under Progression, overwritten with the value given and copied to User.Elo.
    /// </summary>
    public void EditElo(int Elo)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditElo method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["Elo"] = Elo;
                    DB.UserReference.Child(UserID).Child("Progression").UpdateChildrenAsync(result);
                    UserManager.Elo = Elo;
                }
            });
        }
    }
    /// <summary>
    /// Level is taken and stored as a float under Progression, and the same value is copied to
    /// User.Level.
    /// </summary>
    public void EditLevel(float Level)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditLevel method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["Level"] = Level;
                    DB.UserReference.Child(UserID).Child("Progression").UpdateChildrenAsync(result);
                    UserManager.Level = Level;
                }
            });
        }
    }
    /// <summary>
    /// Writes the int LevelLoop under Progression. EditLevelLoop further down writes the same key
    /// from a rounded float, so both methods change one stored value and one User field.
    /// </summary>
    public void LevelLoop(int LevelLoop)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "LevelLoop method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["LevelLoop"] = LevelLoop;
                    DB.UserReference.Child(UserID).Child("Progression").UpdateChildrenAsync(result);
                    UserManager.LevelLoop = LevelLoop;
                }
            });
        }
    }
    /// <summary>
    /// TotalCoins is a separate counter from Coins. Each is written only by its own method, so
    /// updating one leaves the other as it was.
    /// </summary>
    public void EditTotalCoins(int TotalCoins)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditTotalCoins method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["TotalCoins"] = TotalCoins;
                    DB.UserReference.Child(UserID).Child("Progression").UpdateChildrenAsync(result);
                    UserManager.TotalCoins = TotalCoins;
                }
            });
        }
    }
    /// <summary>
    /// The database gets LevelXP rounded to an int, while User.LevelXP keeps the unrounded float,
    /// so the two can differ by up to 0.5. For example, 12.7 is stored as 13 but kept locally as
    /// 12.7.
    /// </summary>
    public void EditLevelXP(float LevelXP)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditLevelXP method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    // Mathf.RoundToInt rounds a halfway value to the even neighbour, so 12.5
                    // becomes 12 and 13.5 becomes 14.
                    result["LevelXP"] = Mathf.RoundToInt(LevelXP);
                    DB.UserReference.Child(UserID).Child("Progression").UpdateChildrenAsync(result);
                    UserManager.LevelXP = LevelXP;
                }
            });
        }
    }
    /// <summary>
    /// Float counterpart of LevelLoop, writing the shared LevelLoop key after rounding. For
    /// example, 2.6 is stored as 3 while User.LevelLoop gets the raw 2.6.
    /// </summary>
    public void EditLevelLoop(float LevelLoop)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditLevelLoop method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["LevelLoop"] = Mathf.RoundToInt(LevelLoop);
                    DB.UserReference.Child(UserID).Child("Progression").UpdateChildrenAsync(result);
                    UserManager.LevelLoop = LevelLoop;
                }
            });
        }

    }
    /// <summary>
    /// Stores the string under the user's Spin node as is. No date parsing or format check happens
    /// here, so the caller decides the format.
    /// </summary>
    public void EditLastSpinDate(string LastSpinDate)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditLastSpinDate method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["LastSpinDate"] = LastSpinDate;
                    DB.UserReference.Child(UserID).Child("Spin").UpdateChildrenAsync(result);
                    UserManager.LastSpinDate = LastSpinDate;
                }
            });
        }
    }
    /// <summary>
    /// Same as EditLastSpinDate for NextSpinDate. The two are independent writes, so nothing here
    /// keeps the next date later than the last one.
    /// </summary>
    public void EditNextSpinDate(string NextSpinDate)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditNextSpinDate method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["NextSpinDate"] = NextSpinDate;
                    DB.UserReference.Child(UserID).Child("Spin").UpdateChildrenAsync(result);
                    UserManager.NextSpinDate = NextSpinDate;
                }
            });
        }
    }
    /// <summary>
    /// Integer LastSpinDay under Spin, copied to User.LastSpinDay.
    /// </summary>
    public void EditLastSpinDay(int LastSpinDay)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditLastSpinDay method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["LastSpinDay"] = LastSpinDay;
                    DB.UserReference.Child(UserID).Child("Spin").UpdateChildrenAsync(result);
                    UserManager.LastSpinDay = LastSpinDay;
                }
            });
        }
    }
    /// <summary>
    /// The only user-root write that also rejects an empty argument. An empty UserName sends
    /// nothing and keeps the old name both in the database and in User.
    /// </summary>
    public void EditUserName(string UserName)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty && UserName != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditUserName method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["UserName"] = UserName;
                    DB.UserReference.Child(UserID).UpdateChildrenAsync(result);
                    UserManager.UserName = UserName;
                }
            });
        }
    }
    /// <summary>
    /// Writes the value under the key Day inside LuckyScratch, so the stored key differs from the
    /// method name and from the User field name.
    /// </summary>
    public void EditLuckyScratchDay(int LuckyScratchDay)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditLuckyScratchDay method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["Day"] = LuckyScratchDay;
                    DB.UserReference.Child(UserID).Child("LuckyScratch").UpdateChildrenAsync(result);
                    UserManager.LuckyScratchDay = LuckyScratchDay;
                }
            });
        }
        
    }
    /// <summary>
    /// The stored key is LastScratchDate under LuckyScratch, while the local field is
    /// LastLuckyScratchDate. Code reading the database has to use the shorter key.
    /// </summary>
    public void EditLastLuckyScratchDate(string LastLuckyScratchDate)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditLastLuckyscratchDate method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["LastScratchDate"] = LastLuckyScratchDate;
                    DB.UserReference.Child(UserID).Child("LuckyScratch").UpdateChildrenAsync(result);
                    UserManager.LastLuckyScratchDate = LastLuckyScratchDate;
                }
            });
        }
    }
    /// <summary>
    /// The stored key is NextScratchDate under LuckyScratch; the local field keeps the longer name.
    /// </summary>
    public void EditNextLuckyScratchDate(string NextLuckyScratchDate)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditNextLuckyScratchDate method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["NextScratchDate"] = NextLuckyScratchDate;
                    DB.UserReference.Child(UserID).Child("LuckyScratch").UpdateChildrenAsync(result);
                    UserManager.NextLuckyScratchDate = NextLuckyScratchDate;
                }
            });
        }
    }
    /// <summary>
    /// The four digit methods write to LuckyScratch/Digits under keys "0" to "3", each key one less
    /// than the method's number, so Digit1 goes to "0". Firebase returns consecutive numeric keys
    /// starting at 0 as a list when the Digits node is read.
    /// </summary>
    public void EditLuckyScratchDigit1(int D1)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditLuckyScratchDigit1 method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["0"] = D1;
                    DB.UserReference.Child(UserID).Child("LuckyScratch").Child("Digits").UpdateChildrenAsync(result);
                    UserManager.LuckyScratchDigit1 = D1;
                }
            });
        }
    }
    /// <summary>
    /// Digit2 maps to key "1". The other digit keys are left as they are, since only this one entry
    /// is in the update.
    /// </summary>
    public void EditLuckyScratchDigit2(int D2)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditLuckyScratchDigit2 method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["1"] = D2;
                    DB.UserReference.Child(UserID).Child("LuckyScratch").Child("Digits").UpdateChildrenAsync(result);
                    UserManager.LuckyScratchDigit2 = D2;
                }
            });
        }
    }
    /// <summary>
    /// Digit3 maps to key "2" of the Digits node.
    /// </summary>
    public void EditLuckyScratchDigit3(int D3)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditLuckyScratchDigit3 method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["2"] = D3;
                    DB.UserReference.Child(UserID).Child("LuckyScratch").Child("Digits").UpdateChildrenAsync(result);
                    UserManager.LuckyScratchDigit3 = D3;
                }
            });
        }
    }
    /// <summary>
    /// Digit4 maps to key "3", the last index of the Digits list.
    /// </summary>
    public void EditLuckyScratchDigit4(int D4)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditLuckyScratchDigit4 method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["3"] = D4;
                    DB.UserReference.Child(UserID).Child("LuckyScratch").Child("Digits").UpdateChildrenAsync(result);
                    UserManager.LuckyScratchDigit4 = D4;
                }
            });
        }
    }
    /// <summary>
    /// Writes RoomID into the user's ActiveGame node only. User.ActiveRoomID, which the room
    /// methods below read, is not set here.
    /// </summary>
    public void EditActiveGameRoomID(string RoomID)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditActiveGameRoomID method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["RoomID"] = RoomID;
                    DB.UserReference.Child(UserID).Child("ActiveGame").UpdateChildrenAsync(result);
                }
            });
        }
    }
    /// <summary>
    /// Music flag under UserSettings, next to Sound, copied to User.Music.
    /// </summary>
    public void EditMusic(bool Music)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditMusic method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["Music"] = Music;
                    DB.UserReference.Child(UserID).Child("UserSettings").UpdateChildrenAsync(result);
                    UserManager.Music = Music;
                }
            });
        }
    }
    /// <summary>
    /// Stored under UserSettings/GamePlay with the key Chat, and copied to User.Chat rather than to
    /// a field named after the method.
    /// </summary>
    public void EditChatPermission(bool ChatPermission)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditChatPermission method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["Chat"] = ChatPermission;
                    DB.UserReference.Child(UserID).Child("UserSettings").Child("GamePlay").UpdateChildrenAsync(result);
                    UserManager.Chat = ChatPermission;
                }
            });
        }
    }
    /// <summary>
    /// Also stored under UserSettings/GamePlay. This and EditChatPermission are the only writes at
    /// that depth of the settings tree.
    /// </summary>
    public void EditAutoRoll(bool AutoRoll)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditAutoRoll method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["AutoRoll"] = AutoRoll;
                    DB.UserReference.Child(UserID).Child("UserSettings").Child("GamePlay").UpdateChildrenAsync(result);
                    UserManager.AutoRoll = AutoRoll;
                }
            });
        }
    }


    /// <summary>
    /// Writes Turn into the active room's GamePlay node, but only when that room already has a Turn
    /// child and an opponent ID is known. Both UserID and ActiveRoomID must be non-empty for the
    /// read to start at all.
    /// </summary>
    public void EditTurn(int Turn)
    {
        string UserID = UserManager.UserID;
        string RoomID = UserManager.ActiveRoomID;
        if (UserID != string.Empty && RoomID != string.Empty)
        {
            // Unlike the other methods, this read's snapshot is used below to decide whether the
            // Turn write happens.
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Rooms");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditTurn method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    DataSnapshot snapshot = task.Result;



                    // If room R already has GamePlay/Turn and OtherPlayerUserID is set, Turn is
                    // updated. If R has no Turn child yet, or OtherPlayerUserID is empty, the
                    // database is left alone.
                    if (snapshot.Child(RoomID).Child("GamePlay").HasChild("Turn") &&
                        UserManager.OtherPlayerUserID != string.Empty)
                    {
                        Dictionary<string, object> result = new Dictionary<string, object>();
                        result["Turn"] = Turn;
                        DB.RoomReference.Child(RoomID).Child("GamePlay").UpdateChildrenAsync(result);
                    }
                    // Set whenever the read did not fault, even when the write above was skipped,
                    // so the local turn can differ from the room's stored Turn.
                    UserManager.ActiveGameTurn = Turn;
                }
            });
        }
    }
    /// <summary>
    /// Stores the messaging token at the user root and copies it to User.FirebaseToken.
    /// </summary>
    public void EditFirebaseToken(string FirebaseToken)
    {
        string UserID = UserManager.UserID;
        // An empty token becomes the literal four-letter string "null". That text, not a database
        // null, is what gets written and copied locally.
        if (FirebaseToken == string.Empty)
        {
            
            FirebaseToken = "null";
        }
        // The token test here cannot fail: an empty token was replaced above, and a null token is
        // not equal to string.Empty. Only an empty UserID stops the write.
        if (UserID != string.Empty && FirebaseToken != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditFirebaseToken method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["FirebaseToken"] = FirebaseToken;
                    DB.UserReference.Child(UserID).UpdateChildrenAsync(result);
                    UserManager.FirebaseToken = FirebaseToken;
                }
            });
        }
    }
    /// <summary>
    /// IsReady is a string, not a bool. It is written on the room's root node rather than under
    /// GamePlay, then copied to User.IsActiveGameReady.
    /// </summary>
    public void EditIsReady(string IsReady)
    {
        string UserID = UserManager.UserID;
        string RoomID = UserManager.ActiveRoomID;
        if (UserID != string.Empty && RoomID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Rooms");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditReady method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["IsReady"] = IsReady;
                    DB.RoomReference.Child(RoomID).UpdateChildrenAsync(result);


                    UserManager.IsActiveGameReady = IsReady;
                }

            });
        }
    }
    /// <summary>
    /// Writes Action into the room's GamePlay node and copies it to User.Action.
    /// </summary>
    public void EditAction(string Action)
    {
        string UserID = UserManager.UserID;
        // RoomID is read from User.ActiveRoomID when the method is called. The continuation uses
        // that captured value even if ActiveRoomID changes while the read is in flight.
        string RoomID = UserManager.ActiveRoomID;
        if (UserID != string.Empty && RoomID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Rooms");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditAction method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["Action"] = Action;
                    DB.RoomReference.Child(RoomID).Child("GamePlay").UpdateChildrenAsync(result);
                    UserManager.Action = Action;
                }

            });
        }
    }
    /// <summary>
    /// OtherActions string under the room's GamePlay node, copied to User.OtherActions.
    /// </summary>
    public void EditOtherActions(string OtherActions)
    {
        string UserID = UserManager.UserID;
        string RoomID = UserManager.ActiveRoomID;
        if (UserID != string.Empty && RoomID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Rooms");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditOtherAction method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["OtherActions"] = OtherActions;
                    DB.RoomReference.Child(RoomID).Child("GamePlay").UpdateChildrenAsync(result);
                    UserManager.OtherActions = OtherActions;
                }

            });
        }
    }
    /// <summary>
    /// The stored key is SomeActions, plural, though the method name is singular; the local field
    /// is User.SomeActions.
    /// </summary>
    public void EditSomeAction(string SomeActions)
    {
        string UserID = UserManager.UserID;
        string RoomID = UserManager.ActiveRoomID;
        if (UserID != string.Empty && RoomID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Rooms");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditSomeAction method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["SomeActions"] = SomeActions;
                    DB.RoomReference.Child(RoomID).Child("GamePlay").UpdateChildrenAsync(result);
                    UserManager.SomeActions = SomeActions;
                }

            });
        }
    }
    /// <summary>
    /// Both dice go into one update of GamePlay/LastDice under keys "0" and "1", so a single call
    /// replaces the pair together rather than in two writes.
    /// </summary>
    public void EditDice(int Dice1, int Dice2)
    {
        string UserID = UserManager.UserID;
        string RoomID = UserManager.ActiveRoomID;
        if (UserID != string.Empty && RoomID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Rooms");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditDice method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {

                    // Dice1 maps to "0" and Dice2 to "1". A roll of 3 and 5 stores LastDice as the
                    // two-element list [3, 5].
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["0"] = Dice1;
                    result["1"] = Dice2;
                    DB.RoomReference.Child(RoomID).Child("GamePlay").Child("LastDice").UpdateChildrenAsync(result);
                    UserManager.Dice1 = Dice1;
                    UserManager.Dice2 = Dice2;

                }

            });
        }
    }
    /// <summary>
    /// Unlike EditDice, the PreDice pair is written one element at a time. This sets key "0" of
    /// GamePlay/PreDice and leaves "1" as it was.
    /// </summary>
    public void EditPreDice1(int PreDice1)
    {
        string UserID = UserManager.UserID;
        string RoomID = UserManager.ActiveRoomID;
        if (UserID != string.Empty && RoomID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Rooms");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditPreDice1 method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["0"] = PreDice1;
                    DB.RoomReference.Child(RoomID).Child("GamePlay").Child("PreDice").UpdateChildrenAsync(result);
                    UserManager.PreDice1 = PreDice1;

                }

            });
        }
    }
    /// <summary>
    /// Sets key "1" of PreDice. Calling both pre-dice methods starts two independent reads and
    /// writes, with no order enforced between them.
    /// </summary>
    public void EditPreDice2(int PreDice2)
    {
        string UserID = UserManager.UserID;
        string RoomID = UserManager.ActiveRoomID;
        if (UserID != string.Empty && RoomID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Rooms");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditPreDice2 method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["1"] = PreDice2;
                    DB.RoomReference.Child(RoomID).Child("GamePlay").Child("PreDice").UpdateChildrenAsync(result);
                    UserManager.PreDice2 = PreDice2;

                }

            });
        }
    }
    /// <summary>
    /// SpinStreak lives under Spin with the spin dates and day. It is an int counter overwritten
    /// with the given value.
    /// </summary>
    public void EditSpinStreak(int SpinStreak)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditSpinStreak method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["SpinStreak"] = SpinStreak;
                    DB.UserReference.Child(UserID).Child("Spin").UpdateChildrenAsync(result);
                    UserManager.SpinStreak = SpinStreak;
                }
            });
        }
    }
    /// <summary>
    /// FBID at the user root, with no check on the argument, so an empty string is stored as given.
    /// </summary>
    public void EditFBID(string FBID)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditFBID method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["FBID"] = FBID;
                    DB.UserReference.Child(UserID).UpdateChildrenAsync(result);
                    UserManager.FBID = FBID;
                }
            });
        }
    }
    /// <summary>
    /// FBUserID at the user root. It is a separate key from FBID, and each is written only by its
    /// own method.
    /// </summary>
    public void EditFBUserID(string FBUserID)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditFBUserID method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["FBUserID"] = FBUserID;
                    DB.UserReference.Child(UserID).UpdateChildrenAsync(result);
                    UserManager.FBUserID = FBUserID;
                }
            });
        }
    }


    /// <summary>
    /// The surrender markers are ints, stored as IsP1Surrender and IsP2Surrender under the room's
    /// GamePlay node. Each method touches only its own key.
    /// </summary>
    public void EditP1Surrender(int p1Surrender)
    {
        string UserID = UserManager.UserID;
        string RoomID = UserManager.ActiveRoomID;
        if (UserID != string.Empty && RoomID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Rooms");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditP1Surrender method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["IsP1Surrender"] = p1Surrender;
                    DB.RoomReference.Child(RoomID).Child("GamePlay").UpdateChildrenAsync(result);
                    UserManager.IsP1Surrender = p1Surrender;
                }

            });
        }
    }
    /// <summary>
    /// Same as EditP1Surrender for the IsP2Surrender key and User.IsP2Surrender.
    /// </summary>
    public void EditP2Surrender(int p2Surrender)
    {
        string UserID = UserManager.UserID;
        string RoomID = UserManager.ActiveRoomID;
        if (UserID != string.Empty && RoomID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Rooms");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditP2Surrender method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["IsP2Surrender"] = p2Surrender;
                    DB.RoomReference.Child(RoomID).Child("GamePlay").UpdateChildrenAsync(result);
                    UserManager.IsP2Surrender = p2Surrender;
                }

            });
        }
    }
    /// <summary>
    /// Writes the given player ID into the room's Double node, a sibling of GamePlay, and copies it
    /// to User.LastDoublePlayerID.
    /// </summary>
    public void EditLastDoublePlayerID(string PlayerID)
    {
        string UserID = UserManager.UserID;
        string RoomID = UserManager.ActiveRoomID;
        if (UserID != string.Empty && RoomID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Rooms");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditLastDoublePlayerID method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["LastDoublePlayerID"] = PlayerID;
                    DB.RoomReference.Child(RoomID).Child("Double").UpdateChildrenAsync(result);
                    UserManager.LastDoublePlayerID = PlayerID;
                }

            });
        }
    }
    /// <summary>
    /// Int multiplier stored beside LastDoublePlayerID in the room's Double node. The two keys are
    /// written by separate calls, not one combined update.
    /// </summary>
    public void EditCurrentBetMultiplier(int CurrentBetMultiplier)
    {
        string UserID = UserManager.UserID;
        string RoomID = UserManager.ActiveRoomID;
        if (UserID != string.Empty && RoomID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Rooms");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditCurrentBetMultiplier method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["CurrentBetMultiplier"] = CurrentBetMultiplier;
                    DB.RoomReference.Child(RoomID).Child("Double").UpdateChildrenAsync(result);
                    UserManager.CurrentBetMultiplier = CurrentBetMultiplier;

                }

            });
        }
    }
    /// <summary>
    /// Sets IsRead on one support entry at Support/{UserID}/{SupportID}. SupportID is not checked,
    /// and no local state is updated.
    /// </summary>
    public void EditSupportRead(string SupportID, bool Read)
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            // The read here is of the Support node, where the write goes, but its snapshot is not
            // consulted either.
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Support");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditSupportRead method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["IsRead"] = Read;
                    DB.SupportReference.Child(UserID).Child(SupportID).UpdateChildrenAsync(result);
                }
            });
        }
    }
    /// <summary>
    /// Writes the device's local clock, not server time, as a fourteen-digit string at the user
    /// root. Nothing is copied locally.
    /// </summary>
    public void EditLastUpdatedTime()
    {
        string UserID = UserManager.UserID;
        if (UserID != string.Empty)
        {
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditLastUpdatedTime method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                    #region Get Date
                    // Every part except the year is padded to two digits, so month 3 becomes "03"
                    // and minute 7 becomes "07". With a four-digit year the pieces join at a fixed
                    // width, so string order matches time order.
                    string Day = DateTime.Now.Day.ToString("00");
                    string Month = DateTime.Now.Month.ToString("00");
                    string Year = DateTime.Now.Year.ToString();
                    string Hour = DateTime.Now.Hour.ToString("00");
                    string Minute = DateTime.Now.Minute.ToString("00");
                    string Second = DateTime.Now.Second.ToString("00");
                    string LastUpdatedTime = Year + Month + Day + Hour + Minute + Second;
                    #endregion
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    result["LastUpdatedTime"] = LastUpdatedTime;
                    DB.UserReference.Child(UserID).UpdateChildrenAsync(result);
                }
            });
        }
    }
    /// <summary>
    /// Deletes the anonymous account's whole node. It uses AnonymousUser's userId rather than
    /// User.UserID, and acts only when User.UserType is exactly "anonymous"; any other type, or an
    /// empty anonymous ID, sends nothing.
    /// </summary>
    public void EditDeleteUser()
    {
        Debug.Log("kullanıcı db'den silinme işlemi başlatıldı!");
        // Read from a separate singleton before the guard; User.UserID plays no part in this
        // method.
        string AnonymousUserID = AnonymousUser.Instance.userId;
        string UserType = UserManager.UserType;
        // String == is an ordinal, case-sensitive comparison, so a type of "Anonymous" would not
        // match.
        if (AnonymousUserID != string.Empty && UserType == "anonymous")
        {
            
            DatabaseReference MyReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
            MyReference.GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    LogMessage = "EditDeleteUser method çalışmadı";
                    Debug.Log(LogMessage);
                }
                else if (task.IsCompleted)
                {
                   
                    Debug.Log(AnonymousUserID + " kullanıcısı silinmiş olacak!");
                    // RemoveValueAsync drops the node and every child under it, including the
                    // settings, progression, spin, scratch and active game data written by the
                    // methods above. Its task is not awaited.
                    DB.UserReference.Child(AnonymousUserID).RemoveValueAsync();
                }
            });
        }
    }
    #endregion
}
