/*
 * Ties Firebase Auth, Realtime Database and Messaging to the game's in-memory user and match
 * state. Start caches the peer singletons, and __Initialization sets up the database references
 * and room listener. After the Firebase dependency check, it either resumes the stored session or
 * signs in a new anonymous guest. Each sign-up path writes a full record under Users/<uid> as one
 * replacing write followed by subtree updates, then runs the shared login steps: flag writes, a
 * GetUserInformation listener on that record, GetDB fetches, the auto-login preference and a lobby
 * scene load. Matchmaking scans Rooms to join an open room or create one. GetRoomInformation
 * copies the active room into User, and Update polls those copies to load the gameplay scene when
 * a room becomes closed and ready, and the result scene when it is done. Most single-field reads
 * and writes are passed straight through to AddDB, EditDB and GetDB.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Unity.Editor;
using Firebase;
using Firebase.Messaging;
using System.Collections;

/// <summary>
/// Holds the shared Firebase handles and session flags for the main flow. The async continuations
/// registered below read and write its public fields and the User singleton, so several of them can
/// change the same values one after another.
/// </summary>
public class DBManagementForMain : Singleton<DBManagementForMain>
{
    /***Variables */
    #region Firebase

    public FirebaseAuth auth;
    /// <summary>
    /// Last account returned by DoSignup, DoSignupAfterGuestProcess, LoginWithSignup, DoLogin,
    /// AutoLogin, DoFacebookSignup or LinkFacebookAccount. SignupAnonymous and UnlinkFacebookLogin
    /// declare a local of the same name, so they leave this field as it was.
    /// </summary>
    public FirebaseUser newUser;

    /// <summary>
    /// Reference to the Users node. Each account lives at Users/&lt;uid&gt;, and the login paths
    /// attach GetUserInformation to that child.
    /// </summary>
    public DatabaseReference UserReference;
    /// <summary>
    /// Reference to the Rooms node. Rooms are keyed by the id CreateRoom builds, and
    /// GetRoomInformation is attached either to the whole node or to a single room.
    /// </summary>
    public DatabaseReference RoomReference;
    public DatabaseReference SupportReference;

    #endregion

    #region OtherComponents

    /// <summary>
    /// In-memory copy of the signed-in user's record and match state. The sign-in paths and
    /// listeners fill it, Update polls it, and LogoutProcess resets it.
    /// </summary>
    public User UserManager;
    /// <summary>
    /// Opponent profile, filled by GetOtherUserInformation from the uid that GetRoomInformation
    /// stores in UserManager.OtherPlayerUserID.
    /// </summary>
    public OtherUser OtherUserManager;

    #endregion

    /// <summary>
    /// Used here only by LoginWithSignup, to show the RequiredFields message.
    /// </summary>
    public RemoteWindow WindowManager;
    /// <summary>
    /// Looks up the object named Canvas on every access instead of caching it, so after a scene
    /// load it resolves against the newly loaded scene's objects.
    /// </summary>
    public MenuManager menuManager { get { return GameObject.Find("Canvas").GetComponent<MenuManager>(); } }

    public EmojiManagement EmojiManager;

    /// <summary>
    /// Supplies the language written into new records, and receives the stored language back from
    /// GetUserInformation.
    /// </summary>
    public LanguageInitManager LanguageManager;
    /// <summary>
    /// This class assigns it only in TransferGuestInformation. DoSignupAfterGuestProcess reads its
    /// fields, so the transfer has to run before that signup.
    /// </summary>
    public AnonymousUser AnonymousUserManager;
    public FacebookSingle FacebookManager;

    /// <summary>
    /// Messaging registration token, stored by OnTokenReceived and written into new user records. A
    /// record created before the token event fires gets whatever this field holds at that moment.
    /// </summary>
    public string FirebaseToken;

    #region Others
    /// <summary>
    /// Helpers that perform the single-field adds, edits and reads. Most public methods near the
    /// end of this class only forward to them.
    /// </summary>
    public AddDB _addDB;
    public EditDB _editDB;
    public GetDB _getDB;

    #endregion

    #region UI

    public Button SignupButton;
    public Button LoginButton;

    /// <summary>
    /// Read by DoSignup, and by DoSignupAfterGuestProcess when its arguments are incomplete.
    /// </summary>
    public InputField SignupEmail, SignupUserName, SignupPassword;
    /// <summary>
    /// Read by DoLogin, which requires both to be non-empty.
    /// </summary>
    public InputField LoginEmail, LoginPassword;

    #endregion

    /// <summary>
    /// Scratch text for log output. LoginWithSignup also passes it as the message key to
    /// WindowManager.Run.
    /// </summary>
    public string LogMessage;

    /// <summary>
    /// CheckRoomDouble latches the room-ready branch in Update so the gameplay scene loads once per
    /// match; the results branch sets it back to false. IsResultOpen stops the results branch from
    /// running again while it is true.
    /// </summary>
    public bool CheckRoomDouble, IsResultOpen;
    /// <summary>
    /// TransferStatus turns true once TransferGuestInformation has copied the guest's data. It is
    /// the only condition DeleteUser checks before deleting the auth account.
    /// </summary>
    public bool AutoLoginStatus, TransferStatus;

    /***Start */
    void Start()
    {
        // The peer singletons are cached before __Initialization because it, and the sign-in
        // callbacks it can start, read UserManager and LanguageManager.
        UserManager = User.Instance;
        OtherUserManager = OtherUser.Instance;
        EmojiManager = EmojiManagement.Instance;
        WindowManager = RemoteWindow.Instance;

        _addDB = AddDB.Instance;
        _editDB = EditDB.Instance;
        _getDB = GetDB.Instance;

        LanguageManager = LanguageInitManager.Instance;

        __Initialization();
    }

    /***Initialization */
    public void __Initialization()
    {

        // Sets the database URL used by the default app when running in the editor. It comes
        // before the first FirebaseDatabase.DefaultInstance lookup below.
        FirebaseEditorExtensions.SetEditorDatabaseUrl(FirebaseApp.DefaultInstance, "https://YOUR-PROJECT-ID.firebaseio.com/");


        auth = FirebaseAuth.DefaultInstance;

        // The token handler keeps the latest token in FirebaseToken, where the record-writing
        // methods pick it up.
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;

        UserReference = FirebaseDatabase.DefaultInstance.GetReference("Users");
        SupportReference = FirebaseDatabase.DefaultInstance.GetReference("Support");
        RoomReference = FirebaseDatabase.DefaultInstance.GetReference("Rooms");

        /***Value Change Events */
        if (UserManager.ActiveScene != "Gameplay")
        {
            // Outside the Gameplay scene the handler watches the whole Rooms node, so a change to
            // any room calls GetRoomInformation. The handler returns at once while
            // UserManager.ActiveRoomID is empty, so these events change nothing until a room is
            // created or joined.
            RoomReference.ValueChanged += GetRoomInformation;
        }
        else if (UserManager.ActiveScene == "Gameplay")
        {
            // Inside Gameplay only the active room is watched, which relies on ActiveRoomID
            // already holding that room's key.
            RoomReference.Child(UserManager.ActiveRoomID).ValueChanged += GetRoomInformation;
        }

        // Passing FromCurrentSynchronizationContext runs the continuation on the Unity main
        // thread, which StartCoroutine and the scene loads reached from here require.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            var dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                // IsAutoLogin is set to 1 by LoginWithSignup, DoLogin, AutoLogin, SignupAnonymous
                // and DoFacebookSignup, and to 0 by LogoutProcess. On a fresh install the key is
                // missing, GetInt returns 0, and a new anonymous account is created instead.
                if (PlayerPrefs.GetInt("IsAutoLogin") == 1)
                {
                    // Resumes the previous account once Firebase has restored it; see
                    // GetAutoLoginProcess.
                    StartCoroutine(GetAutoLoginProcess());
                }

                else
                {
                    SignupAnonymous();
                }

            }
            else
            {
                // With dependencies unavailable, no sign-in is attempted and UserManager keeps its
                // current values.
                Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Fires when Firebase Messaging issues or refreshes the registration token; only the latest
    /// value is kept.
    /// </summary>
    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        FirebaseToken = token.Token;
    }

    /// <summary>
    /// Only logs the sender; incoming message data is not acted on.
    /// </summary>
    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("Received a new message from: " + e.Message.From);
    }

    /// <summary>
    /// Coroutine for the auto-login path. WaitUntil re-checks every frame, so AutoLogin runs on the
    /// first frame auth.CurrentUser is set. If it never becomes set, the coroutine keeps waiting
    /// and AutoLogin is never called.
    /// </summary>
    public IEnumerator GetAutoLoginProcess()
    {
        yield return new WaitUntil(() => auth.CurrentUser != null);
        AutoLogin(auth.CurrentUser.UserId);
    }

    /***Signup User */
    public void DoSignup()
    {
        // Values are read at call time. Unlike DoLogin there is no empty-field check, so empty
        // input goes straight to Firebase and a rejection arrives as a faulted task.
        string Email = SignupEmail.text;
        string UserName = SignupUserName.text;
        string Password = SignupPassword.text;

        auth.CreateUserWithEmailAndPasswordAsync(Email, Password).ContinueWith((task) =>
        {
            // Cancel and failure both open the login-failure panel and return before any database
            // write, so a failed creation leaves no Users record.
            if (task.IsCanceled)
            {
                GameObject.Find("Canvas").GetComponent<MenuManager>().OpenLoginFail();
                return;
            }
            if (task.IsFaulted)
            {
                GameObject.Find("Canvas").GetComponent<MenuManager>().OpenLoginFail();
                return;
            }

            newUser = task.Result;
            string userid = newUser.UserId;

            LogMessage = "Firebase user created successfully: " + newUser.DisplayName + "-" + newUser.UserId;
            Debug.Log(LogMessage);

            // SetValueAsync replaces everything at Users/<uid>. The subtree keys are written as
            // empty strings here and filled by the UpdateChildrenAsync calls below. The writes are
            // issued in order without waiting, so this replacing write has to stay first or it
            // would wipe the subtrees.
            Dictionary<string, object> _Email = new Dictionary<string, object>();
            _Email["Email"] = Email;
            _Email["UserName"] = UserName;
            _Email["FBID"] = string.Empty;
            _Email["FBUserID"] = string.Empty;
            _Email["UserType"] = "registered";
            _Email["UserIDAnonymous"] = string.Empty;
            _Email["UserIDFacebook"] = string.Empty;
            _Email["UserIDRegistered"] = userid;
            // Both timestamps are taken back to back, so a new record starts with CreatedTime and
            // LastUpdatedTime at the same moment.
            _Email["CreatedTime"] = Extentions.SetNowTimestamp();
            _Email["LastUpdatedTime"] = Extentions.SetNowTimestamp();
            _Email["ActiveScene"] = "Lobby";
            _Email["IsCustomer"] = false;
            _Email["LuckyScratch"] = string.Empty;
            _Email["Spin"] = string.Empty;
            _Email["Progression"] = string.Empty;
            _Email["ActiveGame"] = string.Empty;
            _Email["UserSettings"] = string.Empty;
            _Email["Achievements"] = string.Empty;
            _Email["IAP"] = string.Empty;
            // IsLogin and IsOnline start false here. LoginWithSignup, called at the end, issues
            // the writes that set them true.
            _Email["IsLogin"] = false;
            _Email["IsOnline"] = false;
            _Email["FirebaseToken"] = FirebaseToken;
            UserReference.Child(userid).SetValueAsync(_Email);

            Dictionary<string, object> _LuckyScratch = new Dictionary<string, object>();
            _LuckyScratch["Day"] = Constants.defaultLuckyScratchDay;
            _LuckyScratch["LastScratchDate"] = string.Empty;
            _LuckyScratch["NextScratchDate"] = string.Empty;
            _LuckyScratch["Digits"] = string.Empty;

            // Same Users node as UserReference, addressed through a fresh GetReference call.
            FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("LuckyScratch").UpdateChildrenAsync(_LuckyScratch);

            // Digits are stored under the keys "0" to "3". GetUserInformation reads them back by
            // the same keys into LuckyScratchDigit1 to LuckyScratchDigit4.
            Dictionary<string, object> _LuckyScratchDigits = new Dictionary<string, object>();
            _LuckyScratchDigits["0"] = Constants.defaultLuckyScratchDigit1;
            _LuckyScratchDigits["1"] = Constants.defaultLuckyScratchDigit2;
            _LuckyScratchDigits["2"] = Constants.defaultLuckyScratchDigit3;
            _LuckyScratchDigits["3"] = Constants.defaultLuckyScratchDigit4;

            FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("LuckyScratch").Child("Digits").UpdateChildrenAsync(_LuckyScratchDigits);

            // LastSpinDay starts at 0 and SpinStreak at the configured default; the dates stay
            // empty until a spin writes them.
            Dictionary<string, object> _Spin = new Dictionary<string, object>();
            _Spin["LastSpinDate"] = string.Empty;
            _Spin["NextSpinDate"] = string.Empty;
            _Spin["LastSpinGift"] = string.Empty;
            _Spin["SpinStreak"] = Constants.defaultSpinstreak;
            _Spin["LastSpinDay"] = 0;

            FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("Spin").UpdateChildrenAsync(_Spin);

            // Counters start at 0. Coins, level, level XP, win value, level bet and Elo take their
            // defaults from Constants.
            Dictionary<string, object> _progress = new Dictionary<string, object>();
            _progress["Coins"] = Constants.defaultCoins;
            _progress["Games"] = 0;
            _progress["Wins"] = 0;
            _progress["Loses"] = 0;
            _progress["XP"] = 0;
            _progress["LevelXP"] = Constants.defaultLevelXP;
            _progress["Level"] = Constants.defaultLevel;
            _progress["LevelLoop"] = 0;
            _progress["TotalCoins"] = 0;
            _progress["PreWinValue"] = Constants.defaultPreWinValue;
            _progress["CurrentLevelBet"] = Constants.defaultCurrentLevelBet;
            _progress["Elo"] = Constants.defaultElo;

            FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("Progression").UpdateChildrenAsync(_progress);

            // An empty RoomID with IsBusy false marks an account that is not in a match.
            // CreateRoom and JoinRoom later fill RoomID and PlayerID, and Update sets IsBusy.
            Dictionary<string, object> _game = new Dictionary<string, object>();
            _game["RoomID"] = string.Empty;
            _game["IsBusy"] = false;
            _game["PlayerID"] = string.Empty;

            FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("ActiveGame").UpdateChildrenAsync(_game);

            // Avatar "default", sound on and music off. The language comes from LanguageManager,
            // so the account keeps the language chosen before signup.
            Dictionary<string, object> _setting = new Dictionary<string, object>();
            _setting["Avatar"] = "default";
            _setting["Language"] = LanguageManager.Language;
            _setting["Sound"] = true;
            _setting["Music"] = false;
            _setting["GamePlay"] = string.Empty;

            FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("UserSettings").UpdateChildrenAsync(_setting);

            // AutoRoll and Chat both start enabled under UserSettings/GamePlay, replacing the
            // empty placeholder written just above.
            Dictionary<string, object> _gameplayPermissions = new Dictionary<string, object>();
            _gameplayPermissions["AutoRoll"] = true;
            _gameplayPermissions["Chat"] = true;

            FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("UserSettings").Child("GamePlay").UpdateChildrenAsync(_gameplayPermissions);

            // The local mirror gets the new id and names before login, so code running before the
            // listener's first reload already sees them.
            UserManager.UserID = userid;
            UserManager.Email = Email;
            UserManager.UserName = UserName;

            Debug.Log("Signup işlemi tamamlandı");
            // Signs in with the same credentials so the shared post-login steps in LoginWithSignup
            // run: flag writes, user listener, achievement and initialization fetches, the
            // auto-login flag and the lobby load.
            LoginWithSignup(Email, Password);
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /***DoSignup After GuestProcess */
    public void DoSignupAfterGuestProcess(string FEmail = "", string FUsername = "", string FPassword = "", string FToken = "", string FUserid = "")
    {
        string Email;
        string UserName;
        string Password;

        // Status carries the outcome across the cancel and fault checks, because here those checks
        // do not return early.
        bool Status = true;

        Debug.Log("guest sonrası ilk signup işlem logu");

        // The arguments are used only when email, user name and password are all non-empty; if any
        // one is empty, all three come from the signup form. For example, FEmail and FUsername set
        // with FPassword empty gives the form's email, name and password.
        if (FEmail != string.Empty && FUsername != string.Empty && FPassword != string.Empty)
        {
            Email = FEmail;
            UserName = FUsername;
            Password = FPassword;
        }
        else
        {
            Email = SignupEmail.text;
            UserName = SignupUserName.text;
            Password = SignupPassword.text;
        }

        auth.CreateUserWithEmailAndPasswordAsync(Email, Password).ContinueWith((task) =>
        {
            // A cancel just abandons the signup.
            if (task.IsCanceled)
            {
                Status = false;
            }
            // On failure the method falls back to Facebook sign-in with the token, Facebook user
            // id, email and name it was given. With the default empty arguments, that call
            // receives empty strings.
            if (task.IsFaulted)
            {
                DoFacebookSignup(FToken, FUserid, FEmail, FUsername);
                Status = false;
            }
            if (Status)
            {
                newUser = task.Result;
                string userid = newUser.UserId;

                LogMessage = "Firebase user created successfully: " + newUser.DisplayName + "-" + newUser.UserId;
                Debug.Log(LogMessage);

                // The record is built from the AnonymousUser copy made by
                // TransferGuestInformation, so the guest's coins, progress, dates and settings
                // move into the registered account. SetValueAsync replaces the node, and this
                // dictionary has no UserIDAnonymous or UserIDFacebook keys, so the new record has
                // neither.
                Dictionary<string, object> _Email = new Dictionary<string, object>();
                _Email["Email"] = Email;
                _Email["UserName"] = UserName;
                _Email["FBID"] = AnonymousUserManager.fbid;
                _Email["FBUserID"] = AnonymousUserManager.fbuserid;
                _Email["UserType"] = "registered";
                _Email["UserIDRegistered"] = userid;
                // CreatedTime keeps the guest's original creation time, while LastUpdatedTime is
                // taken now.
                _Email["CreatedTime"] = AnonymousUserManager.createdTime;
                _Email["LastUpdatedTime"] = Extentions.SetNowTimestamp();
                _Email["ActiveScene"] = "Lobby";
                _Email["IsCustomer"] = AnonymousUserManager.isCustomer;
                _Email["LuckyScratch"] = string.Empty;
                _Email["Spin"] = string.Empty;
                _Email["Progression"] = string.Empty;
                _Email["ActiveGame"] = string.Empty;
                _Email["UserSettings"] = string.Empty;
                _Email["Achievements"] = string.Empty;
                _Email["IAP"] = string.Empty;
                _Email["IsLogin"] = false;
                // Unlike DoSignup, the record starts with IsOnline true. The token comes from the
                // guest copy rather than from FirebaseToken.
                _Email["IsOnline"] = true;
                _Email["FirebaseToken"] = AnonymousUserManager.firebaseToken;
                UserReference.Child(userid).SetValueAsync(_Email);

                Dictionary<string, object> _LuckyScratch = new Dictionary<string, object>();
                _LuckyScratch["Day"] = AnonymousUserManager.luckyScratchDay;
                _LuckyScratch["LastScratchDate"] = AnonymousUserManager.lastLuckyScratchDate;
                _LuckyScratch["NextScratchDate"] = AnonymousUserManager.nextLuckyScratchDate;
                _LuckyScratch["Digits"] = string.Empty;

                FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("LuckyScratch").UpdateChildrenAsync(_LuckyScratch);

                Dictionary<string, object> _LuckyScratchDigits = new Dictionary<string, object>();
                _LuckyScratchDigits["0"] = AnonymousUserManager.luckyScratchDigit1;
                _LuckyScratchDigits["1"] = AnonymousUserManager.luckyScratchDigit2;
                _LuckyScratchDigits["2"] = AnonymousUserManager.luckyScratchDigit3;
                _LuckyScratchDigits["3"] = AnonymousUserManager.luckyScratchDigit4;

                FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("LuckyScratch").Child("Digits").UpdateChildrenAsync(_LuckyScratchDigits);

                Dictionary<string, object> _Spin = new Dictionary<string, object>();
                _Spin["LastSpinDate"] = AnonymousUserManager.lastSpinDate;
                _Spin["NextSpinDate"] = AnonymousUserManager.nextSpinDate;
                // LastSpinGift is not carried over and starts empty.
                _Spin["LastSpinGift"] = string.Empty;
                _Spin["SpinStreak"] = AnonymousUserManager.spinStreak;
                _Spin["LastSpinDay"] = AnonymousUserManager.lastSpinDay;

                FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("Spin").UpdateChildrenAsync(_Spin);

                Dictionary<string, object> _progress = new Dictionary<string, object>();
                _progress["Coins"] = AnonymousUserManager.coins;
                _progress["Games"] = AnonymousUserManager.games;
                _progress["Wins"] = AnonymousUserManager.wins;
                _progress["Loses"] = AnonymousUserManager.loses;
                _progress["XP"] = AnonymousUserManager.xp;
                _progress["LevelXP"] = AnonymousUserManager.levelXP;
                _progress["Level"] = AnonymousUserManager.level;
                _progress["LevelLoop"] = AnonymousUserManager.levelLoop;
                _progress["TotalCoins"] = AnonymousUserManager.totalCoin;
                _progress["PreWinValue"] = AnonymousUserManager.preWinValue;
                _progress["CurrentLevelBet"] = AnonymousUserManager.currentLevelBet;
                _progress["Elo"] = AnonymousUserManager.elo;

                FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("Progression").UpdateChildrenAsync(_progress);

                // Any room the guest was in, with its busy flag and player slot, is carried into
                // the new account.
                Dictionary<string, object> _activeGame = new Dictionary<string, object>();
                _activeGame["RoomID"] = AnonymousUserManager.activeRoomID;
                _activeGame["IsBusy"] = AnonymousUserManager.isBusy;
                _activeGame["PlayerID"] = AnonymousUserManager.playerID;

                FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("ActiveGame").UpdateChildrenAsync(_activeGame);

                Dictionary<string, object> _setting = new Dictionary<string, object>();
                _setting["Avatar"] = AnonymousUserManager.avatar;
                _setting["Language"] = AnonymousUserManager.language;
                _setting["Sound"] = AnonymousUserManager.sound;
                _setting["Music"] = AnonymousUserManager.music;
                _setting["GamePlay"] = string.Empty;
                FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("UserSettings").UpdateChildrenAsync(_setting);

                Dictionary<string, object> _gameplayPermissions = new Dictionary<string, object>();
                _gameplayPermissions["AutoRoll"] = AnonymousUserManager.autoRoll;
                _gameplayPermissions["Chat"] = AnonymousUserManager.chat;
                FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("UserSettings").Child("GamePlay").UpdateChildrenAsync(_gameplayPermissions);

                UserManager.UserID = userid;
                UserManager.Email = Email;
                UserManager.UserName = UserName;


                Debug.Log("Signup işlemi tamamlandı");
                // Same hand-off to LoginWithSignup as DoSignup, with the email and password
                // actually used for creation.
                LoginWithSignup(Email, Password);
            }
        });
    }

    /***Login With Signup */
    public void LoginWithSignup(string GEmail, string GPassword)
    {
        // Both arguments must be non-empty. Otherwise nothing is sent to Firebase and the
        // RequiredFields message is shown on the object named Login(Clone).
        if (GEmail != "" && GPassword != "")
        {
            auth.SignInWithEmailAndPasswordAsync(GEmail, GPassword).ContinueWith((task) =>
            {
                // Any failed sign-in opens the login-failure panel; no local state has changed yet
                // at this point.
                if (task.IsCanceled)
                {

                    GameObject.Find("Canvas").GetComponent<MenuManager>().OpenLoginFail();
                    return;
                }
                if (task.IsFaulted)
                {
                    GameObject.Find("Canvas").GetComponent<MenuManager>().OpenLoginFail();
                    return;
                }

                newUser = task.Result;

                // UserID comes from the signed-in account before any database edit is issued.
                // UserType and UserIDRegistered are fixed to registered because this path only
                // signs in email accounts.
                UserManager.UserID = newUser.UserId;
                EditIsOnline(false);

                UserManager.Email = GEmail;
                UserManager.IsLogin = true;
                UserManager.IsOnline = true;
                UserManager.IsBotOn = false;
                UserManager.UserType = "registered";
                UserManager.UserIDRegistered = newUser.UserId;

                EditIsLogin(true);
                EditIsOnline(true);

                // GetUserName, GetAchievements and GetAllUserInformationForInitialization are
                // forwarded to GetDB.
                GetUserName();

                // From here, each change under Users/<uid> calls GetUserInformation, which
                // re-reads the Users node and copies this user's fields into UserManager.
                UserReference.Child(UserManager.UserID).ValueChanged += GetUserInformation;

                GetAchievements();
                GetAllUserInformationForInitialization();

                // Marks the device so the next launch takes the auto-login path in
                // __Initialization.
                PlayerPrefs.SetInt("IsAutoLogin", 1);

                // isIpad set to 1 selects the landscape scene; a missing key reads as 0 and loads
                // the portrait Lobby.
                if (PlayerPrefs.GetInt("isIpad") != 1)
                {
                    SceneManager.LoadScene("Lobby");
                }
                else
                {
                    SceneManager.LoadScene("LandScapeLobby");
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        else
        {
            Debug.Log("Tüm alanları doldurmanız gerekmektedir.");
            LogMessage = "RequiredFields";
            WindowManager.Run(GameObject.Find("Login(Clone)"), LogMessage, 5);
        }
    }

    /***Login Anonymous */
    public void SignupAnonymous()
    {
        // Creates a brand-new anonymous Firebase account each time it runs, then writes a full
        // guest record and signs the session in as that guest.
        auth.SignInAnonymouslyAsync().ContinueWith(task =>
        {
            if (task.IsCanceled)
            {
                // Failure opens the login-failure panel with no record written.
                GameObject.Find("Canvas").GetComponent<MenuManager>().OpenLoginFail();
                return;
            }
            if (task.IsFaulted)
            {
                GameObject.Find("Canvas").GetComponent<MenuManager>().OpenLoginFail();
                return;
            }

            // Local variable, so the class field newUser is not updated on this path.
            FirebaseUser newUser = task.Result;
            Debug.LogFormat("User signed in successfully: {0} ({1})", newUser.DisplayName, newUser.UserId);

            string userid = newUser.UserId;
            LogMessage = "Firebase user created as a guest successfully: " + newUser.DisplayName + "-" + newUser.UserId;
            Debug.Log(LogMessage);

            // Generated guest name. It is stored in the record and also put into UserManager
            // below.
            string _UserName = Extentions.SetGuestUsername();

            Dictionary<string, object> _Email = new Dictionary<string, object>();
            _Email["Email"] = string.Empty;
            _Email["UserName"] = _UserName;
            _Email["FBID"] = string.Empty;
            _Email["FBUserID"] = string.Empty;
            // UserType is anonymous and the uid goes into UserIDAnonymous. Unlike DoSignup,
            // IsLogin and IsOnline are true from the first write.
            _Email["UserType"] = "anonymous";
            _Email["UserIDAnonymous"] = userid;
            _Email["UserIDFacebook"] = string.Empty;
            _Email["UserIDRegistered"] = string.Empty;
            _Email["CreatedTime"] = Extentions.SetNowTimestamp();
            _Email["LastUpdatedTime"] = Extentions.SetNowTimestamp();
            _Email["ActiveScene"] = "Lobby";
            _Email["IsCustomer"] = false;
            _Email["LuckyScratch"] = string.Empty;
            _Email["Spin"] = string.Empty;
            _Email["Progression"] = string.Empty;
            _Email["ActiveGame"] = string.Empty;
            _Email["UserSettings"] = string.Empty;
            _Email["Achievements"] = string.Empty;
            _Email["IAP"] = string.Empty;
            _Email["IsLogin"] = true;
            _Email["IsOnline"] = true;
            _Email["FirebaseToken"] = FirebaseToken;
            // Same replace-then-fill order as DoSignup: this SetValueAsync must be issued before
            // the subtree updates that follow.
            UserReference.Child(userid).SetValueAsync(_Email);

            Dictionary<string, object> _LuckyScratch = new Dictionary<string, object>();
            _LuckyScratch["Day"] = Constants.defaultLuckyScratchDay;
            _LuckyScratch["LastScratchDate"] = string.Empty;
            _LuckyScratch["NextScratchDate"] = string.Empty;
            _LuckyScratch["Digits"] = string.Empty;

            FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("LuckyScratch").UpdateChildrenAsync(_LuckyScratch);

            Dictionary<string, object> _LuckyScratchDigits = new Dictionary<string, object>();
            _LuckyScratchDigits["0"] = Constants.defaultLuckyScratchDigit1;
            _LuckyScratchDigits["1"] = Constants.defaultLuckyScratchDigit2;
            _LuckyScratchDigits["2"] = Constants.defaultLuckyScratchDigit3;
            _LuckyScratchDigits["3"] = Constants.defaultLuckyScratchDigit4;

            FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("LuckyScratch").Child("Digits").UpdateChildrenAsync(_LuckyScratchDigits);

            Dictionary<string, object> _Spin = new Dictionary<string, object>();
            _Spin["LastSpinDate"] = string.Empty;
            _Spin["NextSpinDate"] = string.Empty;
            _Spin["LastSpinGift"] = string.Empty;
            _Spin["SpinStreak"] = Constants.defaultSpinstreak;
            _Spin["LastSpinDay"] = 0;

            FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("Spin").UpdateChildrenAsync(_Spin);

            Dictionary<string, object> _progress = new Dictionary<string, object>();
            _progress["Coins"] = Constants.defaultCoins;
            _progress["Games"] = 0;
            _progress["Wins"] = 0;
            _progress["Loses"] = 0;
            _progress["XP"] = 0;
            _progress["LevelXP"] = Constants.defaultLevelXP;
            _progress["Level"] = Constants.defaultLevel;
            _progress["LevelLoop"] = 0;
            _progress["TotalCoins"] = 0;
            _progress["PreWinValue"] = Constants.defaultPreWinValue;
            _progress["CurrentLevelBet"] = Constants.defaultCurrentLevelBet;
            _progress["Elo"] = Constants.defaultElo;

            FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("Progression").UpdateChildrenAsync(_progress);

            Dictionary<string, object> _game = new Dictionary<string, object>();
            _game["RoomID"] = string.Empty;
            _game["IsBusy"] = false;
            _game["PlayerID"] = string.Empty;

            FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("ActiveGame").UpdateChildrenAsync(_game);

            Dictionary<string, object> _setting = new Dictionary<string, object>();
            _setting["Avatar"] = "default";
            _setting["Language"] = LanguageManager.Language;
            _setting["Sound"] = true;
            _setting["Music"] = false;
            _setting["GamePlay"] = string.Empty;

            FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("UserSettings").UpdateChildrenAsync(_setting);

            Dictionary<string, object> _gameplayPermissions = new Dictionary<string, object>();
            _gameplayPermissions["AutoRoll"] = true;
            _gameplayPermissions["Chat"] = true;

            FirebaseDatabase.DefaultInstance.GetReference("Users").Child(userid).Child("UserSettings").Child("GamePlay").UpdateChildrenAsync(_gameplayPermissions);

            // The mirror and flags are set here directly because this path does not go through
            // LoginWithSignup. The remaining steps match that method's success branch.
            UserManager.UserName = _UserName;
            Debug.Log("Guest Signup işlemi tamamlandı");

            UserManager.UserID = newUser.UserId;

            EditIsOnline(false);
            UserManager.IsLogin = true;
            UserManager.IsOnline = true;
            UserManager.IsBotOn = false;
            UserManager.UserType = "anonymous";
            // The token is copied into UserManager so TransferGuestInformation can later carry it
            // into a registered account.
            UserManager.FirebaseToken = FirebaseToken;
            UserManager.UserIDAnonymous = newUser.UserId;

            EditIsLogin(true);
            EditIsOnline(true);

            GetUserName();

            UserReference.Child(UserManager.UserID).ValueChanged += GetUserInformation;

            GetAchievements();
            GetAllUserInformationForInitialization();

            // The flag makes the next launch resume this guest through AutoLogin instead of
            // creating another anonymous account.
            PlayerPrefs.SetInt("IsAutoLogin", 1);

            if (PlayerPrefs.GetInt("isIpad") != 1)
            {
                SceneManager.LoadScene("Lobby");
            }
            else
            {
                SceneManager.LoadScene("LandScapeLobby");
            }
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /***If transfer user information register. */
    public void TransferGuestInformation()
    {
        Debug.Log("transfer süreci başlıyor");

        // Copies the live guest state from UserManager into the AnonymousUser singleton, which
        // DoSignupAfterGuestProcess later writes into the new registered account. It has to run
        // while the guest's data is still in UserManager, before LogoutProcess clears it.
        AnonymousUserManager = AnonymousUser.Instance;

        AnonymousUserManager.userId = UserManager.UserID;
        AnonymousUserManager.firebaseToken = UserManager.FirebaseToken;
        AnonymousUserManager.userName = UserManager.UserName;
        AnonymousUserManager.createdTime = UserManager.CreatedTime;
        AnonymousUserManager.fbid = UserManager.FBID;
        AnonymousUserManager.fbuserid = UserManager.FBUserID;
        AnonymousUserManager.facebookAccessToken = UserManager.FacebookAccessToken;
        AnonymousUserManager.luckyScratchDay = UserManager.LuckyScratchDay;
        AnonymousUserManager.lastLuckyScratchDate = UserManager.LastLuckyScratchDate;
        AnonymousUserManager.nextLuckyScratchDate = UserManager.NextLuckyScratchDate;
        AnonymousUserManager.luckyScratchDigit1 = UserManager.LuckyScratchDigit1;
        AnonymousUserManager.luckyScratchDigit2 = UserManager.LuckyScratchDigit2;
        AnonymousUserManager.luckyScratchDigit3 = UserManager.LuckyScratchDigit3;
        AnonymousUserManager.luckyScratchDigit4 = UserManager.LuckyScratchDigit4;
        AnonymousUserManager.lastSpinDate = UserManager.LastSpinDate;
        AnonymousUserManager.nextSpinDate = UserManager.NextSpinDate;
        AnonymousUserManager.spinStreak = UserManager.SpinStreak;
        AnonymousUserManager.lastSpinDay = UserManager.LastSpinDay;
        AnonymousUserManager.elo = UserManager.Elo;
        AnonymousUserManager.coins = UserManager.Coins;
        AnonymousUserManager.games = UserManager.Games;
        AnonymousUserManager.wins = UserManager.Wins;
        AnonymousUserManager.loses = UserManager.Loses;
        AnonymousUserManager.xp = UserManager.XP;
        AnonymousUserManager.level = UserManager.Level;
        AnonymousUserManager.levelLoop = UserManager.LevelLoop;
        AnonymousUserManager.totalCoin = UserManager.TotalCoins;
        AnonymousUserManager.levelXP = UserManager.LevelXP;
        AnonymousUserManager.preWinValue = UserManager.PreWinValue;
        AnonymousUserManager.currentLevelBet = UserManager.CurrentLevelBet;
        AnonymousUserManager.isCustomer = UserManager.IsCustomer;
        AnonymousUserManager.activeRoomID = UserManager.ActiveRoomID;
        AnonymousUserManager.isBusy = UserManager.IsBusy;
        AnonymousUserManager.playerID = UserManager.PlayerID;
        AnonymousUserManager.isActiveGameOpen = UserManager.IsActiveGameOpen;
        AnonymousUserManager.isActiveGameReady = UserManager.IsActiveGameReady;
        AnonymousUserManager.avatar = UserManager.Avatar;
        AnonymousUserManager.sound = UserManager.Sound;
        AnonymousUserManager.music = UserManager.Music;
        AnonymousUserManager.autoRoll = UserManager.AutoRoll;
        AnonymousUserManager.chat = UserManager.Chat;
        // Language comes from LanguageManager, where GetUserInformation stores it, not from
        // UserManager.
        AnonymousUserManager.language = LanguageManager.Language;
        AnonymousUserManager.activeWindow = UserManager.ActiveWindow;
        // The two lists are shared by reference, not cloned. LogoutProcess assigns new lists to
        // UserManager, so the copies here keep the guest's old lists after a logout.
        AnonymousUserManager.achievementIDs = UserManager.achievementIDs;
        AnonymousUserManager.iapIds = UserManager.IAPIDs;

        // Enables DeleteUser, which refuses to delete the auth account until this copy has been
        // made.
        TransferStatus = true;
    }

    /***Login Email and Password */
    public void DoLogin()
    {
        string Email = LoginEmail.text;
        string Password = LoginPassword.text;

        // Both fields must be non-empty; otherwise the login-failure panel opens without
        // contacting Firebase.
        if (Email != "" && Password != "")
        {
            auth.SignInWithEmailAndPasswordAsync(Email, Password).ContinueWith((task) =>
            {
                if (task.IsCanceled)
                {
                    GameObject.Find("Canvas").GetComponent<MenuManager>().OpenLoginFail();
                    return;
                }
                if (task.IsFaulted)
                {
                    GameObject.Find("Canvas").GetComponent<MenuManager>().OpenLoginFail();
                    return;
                }

                // The success path mirrors LoginWithSignup, with the email taken from the form.
                newUser = task.Result;

                UserManager.UserID = newUser.UserId;

                EditIsOnline(false);
                UserManager.Email = Email;
                UserManager.IsLogin = true;
                UserManager.IsOnline = true;
                UserManager.IsBotOn = false;
                UserManager.UserType = "registered";
                UserManager.UserIDRegistered = newUser.UserId;

                EditIsLogin(true);
                EditIsOnline(true);

                GetUserName();

                UserReference.Child(UserManager.UserID).ValueChanged += GetUserInformation;

                GetAchievements();
                GetAllUserInformationForInitialization();

                PlayerPrefs.SetInt("IsAutoLogin", 1);

                if (PlayerPrefs.GetInt("isIpad") != 1)
                {
                    SceneManager.LoadScene("Lobby");
                }
                else
                {
                    SceneManager.LoadScene("LandScapeLobby");
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        else
        {
            Debug.Log("Tüm alanları doldurmanız gerekmektedir.");
            GameObject.Find("Canvas").GetComponent<MenuManager>().OpenLoginFail();
        }
    }

    /// <summary>
    /// Runs once GetAutoLoginProcess sees a restored account. It repeats the login bookkeeping
    /// without a password and, unlike the interactive paths, stays in the current scene.
    /// </summary>
    public void AutoLogin(string UserID)
    {
        newUser = auth.CurrentUser;

        UserManager.UserID = UserID;

        EditIsOnline(false);
        UserManager.IsLogin = true;
        UserManager.IsOnline = true;
        UserManager.IsBotOn = false;
        // UserType is set to registered whichever kind of account was restored. The listener
        // attached below later overwrites it with the stored UserType.
        UserManager.UserType = "registered";
        UserManager.UserIDRegistered = UserID;

        EditIsLogin(true);
        EditIsOnline(true);

        GetUserName();

        // Only this login path stamps LastUpdatedTime.
        EditLastUpdatedTime();

        UserReference.Child(UserManager.UserID).ValueChanged += GetUserInformation;

        GetAchievements();
        GetAllUserInformationForInitialization();

        // Checks the Facebook ids UserManager holds at this moment. The database reload triggered
        // above finishes later, so values it loads are not yet visible here.
        if (UserManager.FBID != string.Empty || UserManager.FBUserID != string.Empty)
        {
            StartCoroutine(GetFBPhoto());
        }

        // Kept at 1 so each later launch auto-logs in again.
        PlayerPrefs.SetInt("IsAutoLogin", 1);
    }

    //Forgot Password
    public void ForgotPassword(string NewPassword)
    {
        // Changes the password of the account currently signed in. With no current user, nothing
        // happens and no panel opens.
        FirebaseUser user = auth.CurrentUser;

        if (user != null)
        {
            user.UpdatePasswordAsync(NewPassword).ContinueWith(task =>
            {
                if (task.IsCanceled)
                {
                    // Any failure is reported with the couldn't-connect panel, whatever the cause.
                    GameObject.Find("Canvas").GetComponent<MenuManager>().OpenCouldntConnect();
                    return;
                }
                if (task.IsFaulted)
                {
                    GameObject.Find("Canvas").GetComponent<MenuManager>().OpenCouldntConnect();
                    return;
                }

                Debug.Log("Password updated successfully.");

                // Uses the menuManager property, which looks up Canvas now, after the async call
                // has returned.
                menuManager.OpenPasswordChanged();

            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }

    /// <summary>
    /// Asks Firebase to email a password reset to the given address. Success opens the email-sent
    /// panel; any failure opens the couldn't-connect panel.
    /// </summary>
    public void ResetPassword(string Email)
    {
        auth.SendPasswordResetEmailAsync(Email).ContinueWith(task =>
        {
            if (task.IsCanceled)
            {
                GameObject.Find("Canvas").GetComponent<MenuManager>().OpenCouldntConnect();
                return;
            }
            if (task.IsFaulted)
            {
                GameObject.Find("Canvas").GetComponent<MenuManager>().OpenCouldntConnect();
                return;
            }

            Debug.Log("Password reset email sent successfully.");
            menuManager.OpenEmailSent();
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /***Facebook Auth and  Login With Firebase */
    public void DoFacebookSignup(string Token, string FBUserID, string Email, string Name)
    {
        bool Status = true;

        // Builds a Firebase credential from the Facebook access token and signs in with it.
        Credential credential = FacebookAuthProvider.GetCredential(Token);
        auth.SignInWithCredentialAsync(credential).ContinueWith((task) =>
        {
            // Failures are only logged; no panel opens and local state is left as it was.
            if (task.IsCanceled)
            {
                Debug.LogError("SignInWithCredentialAsync was canceled.");
                Status = false;
            }
            if (task.IsFaulted)
            {
                Debug.LogError("SignInWithCredentialAsync encountered an error: " + task.Exception);
                Status = false;
            }
            if (Status)
            {
                newUser = task.Result;
                Debug.LogFormat("User signed in successfully with facebook: {0} ({1})",
                    newUser.DisplayName, newUser.UserId);

                UserManager.UserID = newUser.UserId;

                UserManager.UserType = "registered";

                UserManager.UserIDRegistered = newUser.UserId;
                // FBID and FacebookAccessToken both hold the access token, while FBUserID holds
                // the Facebook user id.
                UserManager.FBID = Token;
                UserManager.FBUserID = FBUserID;
                UserManager.FacebookAccessToken = Token;
                UserManager.IsBotOn = false;
                UserManager.IsLogin = true;
                UserManager.IsOnline = true;
                // The user name is taken from the Firebase display name of the signed-in account.
                UserManager.UserName = newUser.DisplayName;

                EditFBID(Token);
                EditFBUserID(FBUserID);
                EditIsLogin(true);
                EditIsOnline(true);
                GetUserName();
                // GetCoins fills UserManager.Coins directly from the database for this uid.
                GetCoins(newUser.UserId);

                UserReference.Child(UserManager.UserID).ValueChanged += GetUserInformation;

                GetAchievements();
                GetAllUserInformationForInitialization();

                PlayerPrefs.SetInt("IsAutoLogin", 1);

                if (PlayerPrefs.GetInt("isIpad") != 1)
                {
                    SceneManager.LoadScene("Lobby");
                }
                else
                {
                    SceneManager.LoadScene("LandScapeLobby");
                }
            }
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Reads the entire Users node and picks Users/&lt;uid&gt;/Progression/Coins from it, so the
    /// download grows with the number of users.
    /// </summary>
    public void GetCoins(string uid)
    {
        FirebaseDatabase reference = FirebaseDatabase.DefaultInstance;

        reference.GetReference("Users").GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                LogMessage = "GetCoins method çalışmadı";
                Debug.Log(LogMessage);
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;

                var _Coins = snapshot.Child(uid).Child("Progression").Child("Coins").Value.ToString();

                // The stored value's text must parse as an int. A stored 5000 gives "5000" and
                // parses, while text such as "5000.5" throws FormatException inside the
                // continuation.
                UserManager.Coins = int.Parse(_Coins);

            }
        });
    }

    //Facebook Link to Account
    public void LinkFacebookAccount(string token, string fbuserid, string email, string name)
    {
        Credential credential = FacebookAuthProvider.GetCredential(token);
        // Attaches the Facebook credential to the account already signed in, so the same uid keeps
        // its data. If linking is cancelled or fails, it signs in with the credential through
        // DoFacebookSignup instead.
        auth.CurrentUser.LinkWithCredentialAsync(credential).ContinueWith(task =>
        {
            if (task.IsCanceled)
            {
                DoFacebookSignup(token, fbuserid, email, name);
                return;
            }
            if (task.IsFaulted)
            {
                DoFacebookSignup(token, fbuserid, email, name);
                return;
            }

            newUser = task.Result;
            Debug.LogFormat("Credentials successfully linked to Firebase user: {0} ({1})",
                newUser.DisplayName, newUser.UserId);

            UserManager.UserID = newUser.UserId;
            // Here the uid goes into UserIDFacebook and UserType is left unchanged, whereas
            // DoFacebookSignup sets registered.
            UserManager.UserIDFacebook = newUser.UserId;
            UserManager.FBID = token;
            UserManager.FacebookAccessToken = token;
            UserManager.IsBotOn = false;
            UserManager.IsLogin = true;
            UserManager.IsOnline = true;
            UserManager.UserName = newUser.DisplayName;
            UserManager.FBUserID = fbuserid;

            EditFBID(token);
            EditFBUserID(fbuserid);
            EditIsLogin(true);
            EditIsOnline(true);

            GetUserName();

            UserReference.Child(UserManager.UserID).ValueChanged += GetUserInformation;

            GetAchievements();
            GetAllUserInformationForInitialization();

            Debug.Log(Extentions.GetFacebookPhotoURL());

            // FBUserID was set just above, so GetFBPhoto's wait ends on its first check.
            StartCoroutine(GetFBPhoto());

            if (PlayerPrefs.GetInt("isIpad") != 1)
            {
                SceneManager.LoadScene("Lobby");
            }
            else
            {
                SceneManager.LoadScene("LandScapeLobby");
            }
        }, TaskScheduler.FromCurrentSynchronizationContext());

    }
    /// <summary>
    /// Coroutine that waits until UserManager.FBUserID is non-empty, downloads the picture from the
    /// URL Extentions builds, and swaps the avatar UI to show it.
    /// </summary>
    public IEnumerator GetFBPhoto()
    {
        yield return new WaitUntil(() => UserManager.FBUserID != string.Empty);

        Debug.Log("foto çekme girildi");

        Debug.Log("foto çekme: " + Extentions.GetFacebookPhotoURL());

        WWW www = new WWW(Extentions.GetFacebookPhotoURL());
        // Yielding the WWW object suspends the coroutine until the download completes.
        yield return www;
        // Shrinking the default avatar image to zero size hides it; the Facebook avatar image is
        // given a 175 by 175 size and the downloaded texture.
        GameObject.FindWithTag("Avatar").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(0f, 0f);
        GameObject.FindWithTag("AvatarFacebook").GetComponent<RawImage>().rectTransform.sizeDelta = new Vector2(175f, 175f);
        GameObject.FindWithTag("AvatarFacebook").GetComponent<RawImage>().texture = www.texture;
        UserManager.FacebookAvatar = www.texture;

        Debug.Log(www.texture.ToString());
    }

    /// <summary>
    /// Same swap for the opponent's avatar, but with no wait: if OtherUserManager.FBUserID is
    /// empty, the coroutine ends at once and the avatar UI is left unchanged.
    /// </summary>
    public IEnumerator GetOtherUserFBPhoto()
    {
        if (OtherUserManager.FBUserID != string.Empty)
        {
            Debug.Log("other foto çekme girildi");

            Debug.Log("other foto çekme: " + Extentions.GetOtherUserFacebookPhotoURL());

            WWW www = new WWW(Extentions.GetOtherUserFacebookPhotoURL());
            yield return www;
            GameObject.FindWithTag("OtherAvatar").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(0f, 0f);
            GameObject.FindWithTag("OtherAvatarFacebook").GetComponent<RawImage>().rectTransform.sizeDelta = new Vector2(175f, 175f);
            GameObject.FindWithTag("OtherAvatarFacebook").GetComponent<RawImage>().texture = www.texture;
            OtherUserManager.FacebookAvatar = www.texture;

            Debug.Log(www.texture.ToString());
        }
    }

    //Facebook UnLink to Account
    public void UnlinkFacebookLogin()
    {
        // The credential is built from the stored FBID only to read its provider id, which
        // UnlinkAsync takes.
        Credential credential = FacebookAuthProvider.GetCredential(UserManager.FBID);
        auth.CurrentUser.UnlinkAsync(credential.Provider).ContinueWith(task =>
        {
            if (task.IsCanceled)
            {
                GameObject.Find("Canvas").GetComponent<MenuManager>().OpenCouldntConnect();
                return;
            }
            if (task.IsFaulted)
            {
                GameObject.Find("Canvas").GetComponent<MenuManager>().OpenCouldntConnect();
                return;
            }

            FirebaseUser newUser = task.Result;
            Debug.LogFormat("Credentials successfully unlinked from user: {0} ({1})",
                newUser.DisplayName, newUser.UserId);

            // After unlinking, the Facebook ids are cleared both in the database and in
            // UserManager, and the lobby is reloaded.
            EditFBID(string.Empty);
            EditFBUserID(string.Empty);
            UserManager.FBID = string.Empty;
            UserManager.FBUserID = string.Empty;

            if (PlayerPrefs.GetInt("isIpad") != 1)
            {
                SceneManager.LoadScene("Lobby");
            }
            else
            {
                SceneManager.LoadScene("LandScapeLobby");
            }
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    //Delete User
    public void DeleteUser()
    {
        // Deletes only the Firebase auth account and does not touch the Users record. It acts only
        // after TransferGuestInformation has set TransferStatus; otherwise it just logs.
        if (TransferStatus)
        {
            Debug.Log("KULLANICI AUTH'TAN SİLİNİYOR");
            // With no signed-in user there is nothing to delete and no message.
            FirebaseUser user = auth.CurrentUser;

            if (user != null)
            {
                user.DeleteAsync().ContinueWith(task =>
                {
                    if (task.IsCanceled)
                    {
                        GameObject.Find("Canvas").GetComponent<MenuManager>().OpenCouldntConnect();
                        return;
                    }
                    if (task.IsFaulted)
                    {
                        GameObject.Find("Canvas").GetComponent<MenuManager>().OpenCouldntConnect();
                        return;
                    }

                    Debug.Log("User deleted successfully.");
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }
        else
        {
            Debug.Log("KULLANICI AUTH'TAN SİLİNEMEZ, ÇÜNKÜ TRANSFER İŞLEMLERİ GERÇEKLEŞTİRİLEMEDİ");
        }
    }

    //Logout
    public void LogoutProcess(bool AuthReset, bool Direction)
    {
        Debug.Log("logout işlemleri başlıyor");

        // With AuthReset, the session is signed out, EditIsLogin(false) and EditIsOnline(false)
        // are issued, and a new anonymous sign-in starts. That sign-in completes in a later
        // main-thread continuation, so the reset of UserManager below runs first and does not wipe
        // the new guest's values.
        if (AuthReset)
        {
            auth.SignOut();
            EditIsLogin(false);
            EditIsOnline(false);
            SignupAnonymous();
        }

        // Locally, IsOnline stays true and IsBotOn turns on.
        UserManager.IsLogin = false;
        UserManager.IsOnline = true;

        UserManager.IsBotOn = true;
        UserManager.UserID = string.Empty;
        UserManager.UserIDRegistered = string.Empty;
        UserManager.UserIDAnonymous = string.Empty;
        UserManager.UserIDFacebook = string.Empty;
        UserManager.UserType = string.Empty;
        UserManager.UserName = string.Empty;
        UserManager.Email = string.Empty;
        UserManager.FBID = string.Empty;
        UserManager.FBUserID = string.Empty;
        UserManager.ActiveScene = string.Empty;
        UserManager.LuckyScratchDay = 0;
        UserManager.LastLuckyScratchDate = string.Empty;
        UserManager.NextLuckyScratchDate = string.Empty;
        UserManager.LuckyScratchDigit1 = 0;
        UserManager.LuckyScratchDigit2 = 0;
        UserManager.LuckyScratchDigit3 = 0;
        UserManager.LuckyScratchDigit4 = 0;
        UserManager.LastSpinDate = string.Empty;
        UserManager.NextSpinDate = string.Empty;
        UserManager.Coins = 0;
        UserManager.Games = 0;
        UserManager.Wins = 0;
        UserManager.Loses = 0;
        UserManager.XP = 0;
        UserManager.Level = 0;
        UserManager.LevelLoop = 0;
        UserManager.TotalCoins = 0;
        UserManager.LevelXP = 0;
        UserManager.CreatedTime = string.Empty;
        UserManager.LastUpdatedTime = string.Empty;
        UserManager.IsCustomer = false;
        UserManager.ActiveRoomID = string.Empty;
        UserManager.ActiveGameTime = 0;
        UserManager.ActiveGameTurn = 0;
        UserManager.Dice1 = 0;
        UserManager.Dice2 = 0;
        UserManager.IsBusy = false;
        UserManager.OtherPlayerUserID = string.Empty;
        UserManager.PlayerID = string.Empty;
        UserManager.Action = string.Empty;
        UserManager.OtherActions = string.Empty;
        // These reset defaults differ from those written for new accounts: music on and AutoRoll
        // and Chat off here, against music off and both permissions on in the signup records.
        UserManager.Avatar = "default";
        UserManager.Sound = true;
        UserManager.Music = true;
        UserManager.AutoRoll = false;
        UserManager.Chat = false;
        // Stored as text, matching the "true" and "false" strings the room fields use.
        UserManager.IsActiveGameReady = "false";
        UserManager.ActiveWindow = string.Empty;
        // Fresh lists replace the old ones, so anything still holding the previous lists, such as
        // the AnonymousUser copy, keeps their contents.
        UserManager.achievementIDs = new List<int>();
        UserManager.IAPIDs = new List<string>();
        _getDB.isIAPready = false;

        // Direction decides whether the lobby is reloaded; without it, the current scene stays.
        if (Direction)
        {
            if (PlayerPrefs.GetInt("isIpad") != 1)
            {
                SceneManager.LoadScene("Lobby");
            }
            else
            {
                SceneManager.LoadScene("LandScapeLobby");
            }
        }

        // Auto-login is turned off. With AuthReset, the anonymous sign-in started above sets it
        // back to 1 when it succeeds, so the next launch resumes the new guest.
        PlayerPrefs.SetInt("IsAutoLogin", 0);

    }

    /// <summary>
    /// Matchmaking: joins the first open room created by someone else; otherwise it clears this
    /// user's stale rooms and creates a new one.
    /// </summary>
    public void FindRoom()
    {
        string UserID = UserManager.UserID;

        // Without a signed-in user id, nothing happens.
        if (UserID != string.Empty)
        {
            FirebaseDatabase reference = FirebaseDatabase.DefaultInstance;

            reference.GetReference("Rooms").GetValueAsync().ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        GameObject.Find("Canvas").GetComponent<MenuManager>().OpenCouldntConnect();
                    }
                    else if (task.IsCompleted)
                    {
                        DataSnapshot snapshot = task.Result;

                        string RoomID = string.Empty;
                        bool Status = false;
                        bool UserSelfStatus = false;

                        foreach (DataSnapshot item in snapshot.Children)
                        {
                            // Each room's value is read as a dictionary, and IsOpen is compared
                            // with the text "true", which is the string CreateRoom stores.
                            IDictionary data = (IDictionary)item.Value;

                            string isOpen = data["IsOpen"].ToString();

                            if (isOpen == "true")
                            {
                                RoomID = item.Key;
                                Status = true;

                                Debug.Log("IsOpen" + data["IsOpen"]);
                                Debug.Log("IsOpen" + isOpen);
                                Debug.Log("Room key" + item.Key);
                                Debug.Log("Room ID" + RoomID);
                                Debug.Log("p1" + snapshot.Child(RoomID).Child("GamePlay").Child("p1").Value);
                                string p1 = snapshot.Child(RoomID).Child("GamePlay").Child("p1").Value.ToString();
                                // The player's own open room is passed over for another.
                                UserSelfStatus = p1 == UserID;
                                // The loop stops at the first open room whose p1 is someone else.
                                // For example, with R1 (open, p1 = self) followed by R2 (open, p1
                                // = other), R2 is chosen; with R1 alone, the scan ends with
                                // UserSelfStatus true and the player creates a room.
                                if (!UserSelfStatus) break;
                            }
                        }

                        // Joins only when an open room was found and the scan did not end on the
                        // player's own room.
                        if (Status && !UserSelfStatus)
                        {
                            JoinRoom(RoomID);
                            Status = false;
                            return;
                        }
                        else
                        {
                            // Both "no open room" and "only own open rooms" lead here. CreateRoom
                            // calls SetGameplayEmpty, which runs CheckUnavailableRooms a second
                            // time.
                            CheckUnavailableRooms();
                            CreateRoom();
                        }
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }

    /***Create Room */
    public void CreateRoom()
    {
        string StrInput = UserManager.UserID;
        if (StrInput != string.Empty)
        {
            // Clears the local and stored room state before the new room is built.
            SetGameplayEmpty();

            string d = System.DateTime.Now.Day.ToString();
            string m = System.DateTime.Now.Month.ToString();
            string y = System.DateTime.Now.Year.ToString();
            string h = System.DateTime.Now.Hour.ToString();
            string mi = System.DateTime.Now.Minute.ToString();
            string s = System.DateTime.Now.Second.ToString();

            // Room key: local day, month, year, hour, minute and second without zero padding, then
            // "_" and the creator's uid. CheckUnavailableRooms splits on '_' and treats the second
            // part as the creator. Without padding, day 1 of month 12 and day 11 of month 2
            // produce the same leading digits.
            string rk = d + m + y + h + mi + s + "_" + StrInput;

            Dictionary<string, object> _Room = new Dictionary<string, object>();
            _Room["BoardKey"] = "Classic";
            // Flags are the strings "true" and "false", not booleans; FindRoom, GetRoomInformation
            // and Update compare them as text.
            _Room["IsOpen"] = "true";
            _Room["GamePlay"] = string.Empty;
            _Room["IsDone"] = "false";
            _Room["IsReady"] = "false";
            _Room["Time"] = UserManager.ActiveGameTime;
            _Room["Chat"] = string.Empty;
            _Room["Double"] = string.Empty;

            // UpdateChildrenAsync merges into the room node, and the next write then fills the
            // GamePlay placeholder.
            RoomReference.Child(rk).UpdateChildrenAsync(_Room);

            Dictionary<string, object> _Gameplay = new Dictionary<string, object>();
            // The creator is p1, and p2 stays empty until JoinRoom writes the second uid.
            _Gameplay["p1"] = StrInput;
            _Gameplay["p2"] = string.Empty;
            _Gameplay["Turn"] = 0;
            _Gameplay["PreDice"] = string.Empty;
            _Gameplay["LastDice"] = string.Empty;
            _Gameplay["Action"] = string.Empty;
            _Gameplay["OtherActions"] = string.Empty;
            _Gameplay["SomeActions"] = string.Empty;
            _Gameplay["Result"] = string.Empty;
            _Gameplay["IsP1Surrender"] = 0;
            _Gameplay["IsP2Surrender"] = 0;

            RoomReference.Child(rk).Child("GamePlay").UpdateChildrenAsync(_Gameplay);

            // Dice pairs are stored under the keys "0" and "1". GetRoomInformation reads them back
            // into PreDice1/PreDice2 and Dice1/Dice2.
            Dictionary<string, object> _PreDice = new Dictionary<string, object>();
            _PreDice["0"] = 0;
            _PreDice["1"] = 0;
            RoomReference.Child(rk).Child("GamePlay").Child("PreDice").UpdateChildrenAsync(_PreDice);

            Dictionary<string, object> _Result = new Dictionary<string, object>();
            _Result["p1"] = string.Empty;
            _Result["p2"] = string.Empty;

            RoomReference.Child(rk).Child("GamePlay").Child("Result").UpdateChildrenAsync(_Result);

            // ActiveRoomID is set here, before any continuation can run. That is what keeps the
            // room scan started by SetGameplayEmpty from deleting this new room, because the scan
            // compares keys with ActiveRoomID only when its result arrives.
            UserManager.ActiveRoomID = rk;
            EditActiveGameRoomID(rk);

            // The creator is PlayerA, which SendChatMessage maps to the p1 chat slot.
            UserManager.PlayerID = "PlayerA";
            EditPlayerID("PlayerA");

            Dictionary<string, object> _ChatSettings = new Dictionary<string, object>();
            _ChatSettings["p1"] = string.Empty;
            _ChatSettings["p2"] = string.Empty;

            RoomReference.Child(rk).Child("Chat").UpdateChildrenAsync(_ChatSettings);

            Dictionary<string, object> _LastDice = new Dictionary<string, object>();
            _LastDice["0"] = 0;
            _LastDice["1"] = 0;
            RoomReference.Child(rk).Child("GamePlay").Child("LastDice").UpdateChildrenAsync(_LastDice);

            Dictionary<string, object> _Double = new Dictionary<string, object>();
            // Betting starts with multiplier 1 and the creator's current coins and bet. The second
            // player's slots stay zero until JoinRoom fills p2Coin and p2Bet.
            _Double["CurrentBetMultiplier"] = 1;
            _Double["LastDoublePlayerID"] = string.Empty;
            _Double["BoardMaxDouble"] = 1;
            _Double["p1Coin"] = UserManager.Coins;
            _Double["p2Coin"] = 0;
            _Double["p1Bet"] = UserManager.ActiveGameBet;
            _Double["p2Bet"] = 0;
            RoomReference.Child(rk).Child("Double").UpdateChildrenAsync(_Double);

            // The creator now waits. The match starts when the joiner's writes make
            // GetRoomInformation report the room as closed and ready.
            UserManager.WaitForOtherPlayer = true;

            // Watches this one room. If __Initialization attached the whole-node listener, it
            // stays attached until Update removes it.
            RoomReference.Child(UserManager.ActiveRoomID).ValueChanged += GetRoomInformation;
        }
    }

    /***Join Created Room */
    public void JoinRoom(string RoomID)
    {
        string StrInput = UserManager.UserID;

        // Needs both the user id and a room key; otherwise it only logs.
        if (StrInput != string.Empty && RoomID != string.Empty)
        {

            Dictionary<string, object> _Room = new Dictionary<string, object>();
            // Only p2 is merged into GamePlay, so p1 and the other play fields stay as the creator
            // wrote them.
            _Room["p2"] = StrInput;

            RoomReference.Child(RoomID).Child("GamePlay").UpdateChildrenAsync(_Room);

            Dictionary<string, object> _RoomOpenSettings = new Dictionary<string, object>();
            // IsOpen "false" with IsReady "true" is the combination Update waits for. Once
            // GetRoomInformation copies it on each client, both clients load the gameplay scene.
            _RoomOpenSettings["IsOpen"] = "false";
            _RoomOpenSettings["IsReady"] = "true";

            RoomReference.Child(RoomID).UpdateChildrenAsync(_RoomOpenSettings);

            Dictionary<string, object> _RoomDouble = new Dictionary<string, object>();
            // The joiner's coins and bet fill the second player's betting slots.
            _RoomDouble["p2Coin"] = UserManager.Coins;
            _RoomDouble["p2Bet"] = UserManager.ActiveGameBet;

            RoomReference.Child(RoomID).Child("Double").UpdateChildrenAsync(_RoomDouble);

            UserManager.ActiveRoomID = RoomID;
            EditActiveGameRoomID(RoomID);

            // The joiner is PlayerB, which SendChatMessage maps to the p2 chat slot.
            UserManager.PlayerID = "PlayerB";
            EditPlayerID("PlayerB");
            LogMessage = "Odaya giriliyor...";

            Debug.Log(LogMessage);


            RoomReference.Child(UserManager.ActiveRoomID).ValueChanged += GetRoomInformation;
        }
        else
        {
            Debug.Log("userid ve roomid boş");
        }
    }

    /***Remove Room */
    public void RemoveRoom()
    {
        string StrInputID = UserManager.UserID;
        string StrInputRoomID = UserManager.ActiveRoomID;

        // Deletes the whole active room node when both ids are set; local room state is left as it
        // is.
        if (StrInputID != string.Empty && StrInputRoomID != string.Empty)
        {
            RoomReference.Child(StrInputRoomID).RemoveValueAsync();
        }
    }

    /***Check if room is available. */
    public void CheckUnavailableRooms()
    {
        // Reads all rooms and deletes each one whose key names this user as creator, except the
        // active room. Example: with keys 1_u, 2_u and 3_v for user u and ActiveRoomID 2_u, only
        // 1_u is removed.
        FirebaseDatabase reference = FirebaseDatabase.DefaultInstance;

        reference.GetReference("Rooms").GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                GameObject.Find("Canvas").GetComponent<MenuManager>().OpenCouldntConnect();
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;

                foreach (DataSnapshot item in snapshot.Children)
                {
                    string key = item.Key;
                    // Keys follow the format CreateRoom builds, so index 1 after splitting on '_'
                    // is the creator's uid.
                    string[] data = key.Split('_');

                    if (data[1] == UserManager.UserID && key != UserManager.ActiveRoomID)
                    {
                        RoomReference.Child(key).RemoveValueAsync();
                    }
                }

            }
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Same scan, but it also deletes the active room, so no room created by this user is left.
    /// </summary>
    public void CheckAllUnavailableRooms()
    {
        FirebaseDatabase reference = FirebaseDatabase.DefaultInstance;

        reference.GetReference("Rooms").GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                GameObject.Find("Canvas").GetComponent<MenuManager>().OpenCouldntConnect();
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;

                foreach (DataSnapshot item in snapshot.Children)
                {
                    string key = item.Key;
                    string[] data = key.Split('_');

                    if (data[1] == UserManager.UserID)
                    {
                        RoomReference.Child(key).RemoveValueAsync();
                    }
                }

            }
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }
    /***Listening Methods */

    //Get User Information  Event
    void GetUserInformation(object sender, ValueChangedEventArgs args)
    {
        // Handler attached to Users/<uid> by the login paths. Once LogoutProcess empties UserID,
        // it does nothing.
        string UserID = UserManager.UserID;

        if (UserID != string.Empty)
        {
            if (args.DatabaseError != null)
            {
                menuManager.OpenCouldntConnect();
                return;
            }

            FirebaseDatabase reference = FirebaseDatabase.DefaultInstance;

            // The event's own snapshot is not used; the handler fetches the Users node again and
            // reads this user's child from that result.
            reference.GetReference("Users").GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    menuManager.OpenCouldntConnect();
                }
                else if (task.IsCompleted)
                {
                    // Every value is read as text from the paths the signup methods write, and the
                    // parses below turn it back into typed fields.
                    DataSnapshot snapshot = task.Result;

                    //user information manage
                    var _UserName = snapshot.Child(UserID).Child("UserName").Value.ToString();
                    var _Email = snapshot.Child(UserID).Child("Email").Value.ToString();
                    var _CreatedTime = snapshot.Child(UserID).Child("CreatedTime").Value.ToString();
                    var _LastUpdatedTime = snapshot.Child(UserID).Child("LastUpdatedTime").Value.ToString();
                    var _ActiveScene = snapshot.Child(UserID).Child("ActiveScene").Value.ToString();
                    var _IsLogin = snapshot.Child(UserID).Child("IsLogin").Value.ToString();
                    var _IsOnline = snapshot.Child(UserID).Child("IsOnline").Value.ToString();
                    var _UserType = snapshot.Child(UserID).Child("UserType").Value.ToString();

                    var _Coins = snapshot.Child(UserID).Child("Progression").Child("Coins").Value.ToString();
                    var _Games = snapshot.Child(UserID).Child("Progression").Child("Games").Value.ToString();
                    var _Wins = snapshot.Child(UserID).Child("Progression").Child("Wins").Value.ToString();
                    var _Loses = snapshot.Child(UserID).Child("Progression").Child("Loses").Value.ToString();
                    var _XP = snapshot.Child(UserID).Child("Progression").Child("XP").Value.ToString();
                    var _Level = snapshot.Child(UserID).Child("Progression").Child("Level").Value.ToString();
                    var _LevelXP = snapshot.Child(UserID).Child("Progression").Child("LevelXP").Value.ToString();
                    var _LoopTime = snapshot.Child(UserID).Child("Progression").Child("LevelLoop").Value.ToString();
                    var _TotalCoins = snapshot.Child(UserID).Child("Progression").Child("TotalCoins").Value.ToString();

                    var _ActiveGameRoomID = snapshot.Child(UserID).Child("ActiveGame").Child("RoomID").Value.ToString();
                    var _ActiveGameIsBusy = snapshot.Child(UserID).Child("ActiveGame").Child("IsBusy").Value.ToString();
                    var _ActiveGamePlayerID = snapshot.Child(UserID).Child("ActiveGame").Child("PlayerID").Value.ToString();

                    var _Avatar = snapshot.Child(UserID).Child("UserSettings").Child("Avatar").Value.ToString();
                    var _Sound = snapshot.Child(UserID).Child("UserSettings").Child("Sound").Value.ToString();
                    var _Language = snapshot.Child(UserID).Child("UserSettings").Child("Language").Value.ToString();
                    var _AutoRoll = snapshot.Child(UserID).Child("UserSettings").Child("GamePlay").Child("AutoRoll").Value.ToString();
                    var _Chat = snapshot.Child(UserID).Child("UserSettings").Child("GamePlay").Child("Chat").Value.ToString();

                    var _PreWinValue = snapshot.Child(UserID).Child("Progression").Child("PreWinValue").Value.ToString();
                    var _CurrentLevelBet = snapshot.Child(UserID).Child("Progression").Child("CurrentLevelBet").Value.ToString();

                    var _LuckyScratchLastDate = snapshot.Child(UserID).Child("LuckyScratch").Child("LastScratchDate").Value.ToString();
                    var _LuckyScratchNextDate = snapshot.Child(UserID).Child("LuckyScratch").Child("NextScratchDate").Value.ToString();

                    var _LastSpinDate = snapshot.Child(UserID).Child("Spin").Child("LastSpinDate").Value.ToString();
                    var _NextSpinDate = snapshot.Child(UserID).Child("Spin").Child("NextSpinDate").Value.ToString();
                    var _SpinStreak = snapshot.Child(UserID).Child("Spin").Child("SpinStreak").Value.ToString();
                    var _LastSpinDay = snapshot.Child(UserID).Child("Spin").Child("LastSpinDay").Value.ToString();

                    var _FBID = snapshot.Child(UserID).Child("FBID").Value.ToString();
                    var _FBUserID = snapshot.Child(UserID).Child("FBUserID").Value.ToString();

                    var _Elo = snapshot.Child(UserID).Child("Progression").Child("Elo").Value.ToString();

                    var _LuckyScratchDay = snapshot.Child(UserID).Child("LuckyScratch").Child("Day").Value.ToString();

                    var _LuckyScratchD1 = snapshot.Child(UserID).Child("LuckyScratch").Child("Digits").Child("0").Value.ToString();
                    var _LuckyScratchD2 = snapshot.Child(UserID).Child("LuckyScratch").Child("Digits").Child("1").Value.ToString();
                    var _LuckyScratchD3 = snapshot.Child(UserID).Child("LuckyScratch").Child("Digits").Child("2").Value.ToString();
                    var _LuckyScratchD4 = snapshot.Child(UserID).Child("LuckyScratch").Child("Digits").Child("3").Value.ToString();

                    //Assignment Method

                    UserManager.UserName = _UserName;
                    // Booleans come back from Firebase as bool, whose text is "True" or "False".
                    // bool.Parse accepts either case, so "True" becomes true.
                    UserManager.Email = _Email;
                    UserManager.CreatedTime = _CreatedTime;
                    UserManager.LastUpdatedTime = _LastUpdatedTime;
                    UserManager.ActiveScene = _ActiveScene;
                    UserManager.IsLogin = bool.Parse(_IsLogin);
                    UserManager.IsOnline = bool.Parse(_IsOnline);
                    UserManager.UserType = _UserType;
                    // Whole numbers come back as long, and their text, such as "500", parses with
                    // int.Parse.
                    UserManager.Games = int.Parse(_Games);
                    UserManager.Coins = int.Parse(_Coins);
                    UserManager.Wins = int.Parse(_Wins);
                    UserManager.Loses = int.Parse(_Loses);
                    UserManager.XP = int.Parse(_XP);
                    UserManager.Level = int.Parse(_Level);
                    UserManager.LevelXP = int.Parse(_LevelXP);
                    UserManager.LevelLoop = int.Parse(_LoopTime);
                    UserManager.TotalCoins = int.Parse(_TotalCoins);

                    UserManager.ActiveRoomID = _ActiveGameRoomID;
                    UserManager.IsBusy = bool.Parse(_ActiveGameIsBusy);
                    UserManager.PlayerID = _ActiveGamePlayerID;

                    UserManager.Avatar = _Avatar;
                    UserManager.Sound = bool.Parse(_Sound);
                    // The stored language goes to LanguageManager rather than UserManager.
                    LanguageManager.Language = _Language;
                    UserManager.AutoRoll = bool.Parse(_AutoRoll);
                    UserManager.Chat = bool.Parse(_Chat);

                    // PreWinValue and CurrentLevelBet are parsed as float.
                    UserManager.PreWinValue = float.Parse(_PreWinValue);
                    UserManager.CurrentLevelBet = float.Parse(_CurrentLevelBet);

                    UserManager.LastLuckyScratchDate = _LuckyScratchLastDate;
                    UserManager.NextLuckyScratchDate = _LuckyScratchNextDate;

                    UserManager.NextSpinDate = _NextSpinDate;
                    UserManager.LastSpinDate = _LastSpinDate;
                    UserManager.SpinStreak = int.Parse(_SpinStreak);
                    UserManager.LastSpinDay = int.Parse(_LastSpinDay);

                    UserManager.FBID = _FBID;
                    UserManager.FBUserID = _FBUserID;

                    UserManager.Elo = int.Parse(_Elo);

                    UserManager.LuckyScratchDay = int.Parse(_LuckyScratchDay);
                    UserManager.LuckyScratchDigit1 = int.Parse(_LuckyScratchD1);
                    UserManager.LuckyScratchDigit2 = int.Parse(_LuckyScratchD2);
                    UserManager.LuckyScratchDigit3 = int.Parse(_LuckyScratchD3);
                    UserManager.LuckyScratchDigit4 = int.Parse(_LuckyScratchD4);
                }

            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

    }

    //Get Room Information  Event
    void GetRoomInformation(object sender, ValueChangedEventArgs args)
    {
        // Handler for both the whole-Rooms and single-room subscriptions. It reads only the room
        // named by ActiveRoomID and returns at once while that is empty.
        string StrInput = UserManager.ActiveRoomID;

        if (StrInput != string.Empty)
        {
            if (args.DatabaseError != null)
            {
                menuManager.OpenCouldntConnect();
                return;
            }

            FirebaseDatabase reference = FirebaseDatabase.DefaultInstance;

            // As in GetUserInformation, the event snapshot is not used and the Rooms node is
            // fetched again.
            reference.GetReference("Rooms").GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    menuManager.OpenCouldntConnect();
                }
                else if (task.IsCompleted)
                {
                    DataSnapshot snapshot = task.Result;

                    //room player information manage
                    var _IsRoomOpen = snapshot.Child(StrInput).Child("IsOpen").Value.ToString();
                    var _IsDone = snapshot.Child(StrInput).Child("IsDone").Value.ToString();
                    var _IsReady = snapshot.Child(StrInput).Child("IsReady").Value.ToString();

                    //room information manage
                    var _Turn = snapshot.Child(StrInput).Child("GamePlay").Child("Turn").Value.ToString();
                    var _Action = snapshot.Child(StrInput).Child("GamePlay").Child("Action").Value.ToString();
                    var _OtherActions = snapshot.Child(StrInput).Child("GamePlay").Child("OtherActions").Value.ToString();
                    var _Action2 = snapshot.Child(StrInput).Child("GamePlay").Child("SomeActions").Value.ToString();
                    var _LastDice1 = snapshot.Child(StrInput).Child("GamePlay").Child("LastDice").Child("0").Value.ToString();
                    var _LastDice2 = snapshot.Child(StrInput).Child("GamePlay").Child("LastDice").Child("1").Value.ToString();
                    var _PreDice1 = snapshot.Child(StrInput).Child("GamePlay").Child("PreDice").Child("0").Value.ToString();
                    var _PreDice2 = snapshot.Child(StrInput).Child("GamePlay").Child("PreDice").Child("1").Value.ToString();
                    var _ResultPlayer1 = snapshot.Child(StrInput).Child("GamePlay").Child("Result").Child("p1").Value.ToString();
                    var _ResultPlayer2 = snapshot.Child(StrInput).Child("GamePlay").Child("Result").Child("p2").Value.ToString();
                    var _Player1Surrender = snapshot.Child(StrInput).Child("GamePlay").Child("IsP1Surrender").Value.ToString();
                    var _Player2Surrender = snapshot.Child(StrInput).Child("GamePlay").Child("IsP2Surrender").Value.ToString();
                    //Double
                    var _LastDoublePlayerID = snapshot.Child(StrInput).Child("Double").Child("LastDoublePlayerID").Value.ToString();
                    var _P1Coin = snapshot.Child(StrInput).Child("Double").Child("p1Coin").Value.ToString();
                    var _P2Coin = snapshot.Child(StrInput).Child("Double").Child("p2Coin").Value.ToString();

                    var _P1Bet = snapshot.Child(StrInput).Child("Double").Child("p1Bet").Value.ToString();
                    var _P2Bet = snapshot.Child(StrInput).Child("Double").Child("p2Bet").Value.ToString();
                    var _CurrentBetMultiplier = snapshot.Child(StrInput).Child("Double").Child("CurrentBetMultiplier").Value.ToString();
                    //Assignment Method

                    UserManager.IsActiveGameOpen = _IsRoomOpen;
                    // Room flags stay strings in UserManager; Update tests IsActiveGameOpen,
                    // IsActiveGameReady and IsActiveGameDone against "true" and "false".
                    UserManager.IsActiveGameReady = _IsReady;
                    UserManager.ActiveGameTurn = int.Parse(_Turn);
                    UserManager.Action = _Action;
                    UserManager.OtherActions = _OtherActions;
                    UserManager.SomeActions = _Action2;
                    UserManager.Dice1 = int.Parse(_LastDice1);
                    // Dice2 is assigned only when the stored value differs from the current one,
                    // while Dice1 is assigned on every event.
                    if (UserManager.Dice2 != int.Parse(_LastDice2))
                    {
                        UserManager.Dice2 = int.Parse(_LastDice2);
                    }
                    UserManager.PreDice1 = int.Parse(_PreDice1);
                    UserManager.PreDice2 = int.Parse(_PreDice2);
                    UserManager.ResultPlayer1 = _ResultPlayer1;
                    UserManager.ResultPlayer2 = _ResultPlayer2;
                    UserManager.IsP1Surrender = int.Parse(_Player1Surrender);
                    UserManager.IsP2Surrender = int.Parse(_Player2Surrender);

                    UserManager.LastDoublePlayerID = _LastDoublePlayerID;
                    UserManager.p1Coin = int.Parse(_P1Coin);
                    UserManager.p2Coin = int.Parse(_P2Coin);

                    UserManager.p1Bet = int.Parse(_P1Bet);
                    UserManager.p2Bet = int.Parse(_P2Bet);
                    UserManager.CurrentBetMultiplier = int.Parse(_CurrentBetMultiplier);
                    // IsDone "true", written by FinishGame, is what sends Update into the results
                    // branch.
                    UserManager.IsActiveGameDone = _IsDone;

                    // Once the room is closed both uids are known, so the opponent is whichever
                    // slot is not this user: p1 = self makes p2 the opponent, otherwise p1.
                    // GetOtherUserInformation relies on this value when Update starts the match.
                    if (_IsRoomOpen == "false")
                    {
                        var _Player1UserID = snapshot.Child(StrInput).Child("GamePlay").Child("p1").Value.ToString();
                        var _Player2UserID = snapshot.Child(StrInput).Child("GamePlay").Child("p2").Value.ToString();

                        if (_Player1UserID == UserManager.UserID)
                        {
                            UserManager.OtherPlayerUserID = _Player2UserID;
                        }
                        else
                        {
                            UserManager.OtherPlayerUserID = _Player1UserID;
                        }

                    }

                }

            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }

    /***Setting Method */
    public void SendChatMessage(string ChatMessage)
    {
        string StrInputID = UserManager.UserID;
        string StrInputRoomID = UserManager.ActiveRoomID;

        // The room fetch only gates the write on a successful read; the fetched data itself is not
        // used.
        if (StrInputID != string.Empty && StrInputRoomID != string.Empty)
        {
            FirebaseDatabase reference = FirebaseDatabase.DefaultInstance;

            reference.GetReference("Rooms").GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    menuManager.OpenCouldntConnect();
                    return;
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> _SendMessage = new Dictionary<string, object>();

                    // PlayerA writes the p1 chat slot and PlayerB the p2 slot. Any other PlayerID
                    // leaves the dictionary empty, so the update changes nothing.
                    if (UserManager.PlayerID == "PlayerA")
                    {
                        _SendMessage["p1"] = ChatMessage;
                    }
                    else if (UserManager.PlayerID == "PlayerB")
                    {
                        _SendMessage["p2"] = ChatMessage;
                    }

                    // Each message overwrites the previous one in the sender's slot, so only the
                    // latest text per player is stored.
                    RoomReference.Child(StrInputRoomID).Child("Chat").UpdateChildrenAsync(_SendMessage);


                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }

    /// <summary>
    /// Marks the active room as done and closed. Each client's GetRoomInformation then copies
    /// IsDone, and Update opens the result scene.
    /// </summary>
    public void FinishGame()
    {
        string StrInputID = UserManager.UserID;
        string StrInputRoomID = UserManager.ActiveRoomID;

        if (StrInputID != string.Empty && StrInputRoomID != string.Empty)
        {
            FirebaseDatabase reference = FirebaseDatabase.DefaultInstance;

            reference.GetReference("Rooms").GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    menuManager.OpenCouldntConnect();
                    return;
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> _FinishRoom = new Dictionary<string, object>();
                    _FinishRoom["IsOpen"] = "false";
                    _FinishRoom["IsReady"] = "false";
                    _FinishRoom["IsDone"] = "true";

                    RoomReference.Child(StrInputRoomID).UpdateChildrenAsync(_FinishRoom);
                    // The local flags are set at once, so this client's Update does not have to
                    // wait for the listener.
                    UserManager.IsActiveGameDone = "true";
                    UserManager.IsActiveGameReady = "false";
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }

    /// <summary>
    /// Writes both players' result text and then calls FinishGame, so the results are issued before
    /// the room is flagged as done.
    /// </summary>
    public void SetWinnerLoser(string Player1Status, string Player2Status)
    {
        string StrInputID = UserManager.UserID;
        string StrInputRoomID = UserManager.ActiveRoomID;

        if (StrInputID != string.Empty && StrInputRoomID != string.Empty)
        {
            FirebaseDatabase reference = FirebaseDatabase.DefaultInstance;

            reference.GetReference("Rooms").GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    menuManager.OpenCouldntConnect();
                    return;
                }
                else if (task.IsCompleted)
                {
                    Dictionary<string, object> _Result = new Dictionary<string, object>();
                    _Result["p1"] = Player1Status;
                    _Result["p2"] = Player2Status;

                    RoomReference.Child(StrInputRoomID).Child("GamePlay").Child("Result").UpdateChildrenAsync(_Result);

                    FinishGame();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }

    /***Add DB */
    public void AddAchievement(int AchievementKey)
    {
        // Forwards to AddDB, as do AddIAP and AddSupport; these methods keep no state of their
        // own.
        _addDB.AddAchievement(AchievementKey);
    }

    public void AddIAP(string IAPKey)
    {
        _addDB.AddIAP(IAPKey);
    }

    public void AddSupport(string Support)
    {
        _addDB.AddSupport(Support);
    }

    /***Get DB */
    public void GetAllUserInformationForInitialization()
    {
        // Forwards to GetDB, as do the other Get methods below except GetOtherUserInformation.
        _getDB.GetAllUserInformationForInitialization();
    }

    /// <summary>
    /// Loads the opponent's name, avatar, level, Elo and Facebook id from
    /// Users/&lt;OtherPlayerUserID&gt;, then starts the opponent photo download. With no opponent
    /// id, it does nothing.
    /// </summary>
    public void GetOtherUserInformation()
    {
        string otherPlayerUserID = UserManager.OtherPlayerUserID;

        if (otherPlayerUserID != string.Empty)
        {
            FirebaseDatabase reference = FirebaseDatabase.DefaultInstance;

            reference.GetReference("Users").GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    GameObject.Find("Canvas").GetComponent<MenuManager>().OpenCouldntConnect();
                }
                else if (task.IsCompleted)
                {
                    DataSnapshot snapshot = task.Result;

                    //user information manage
                    var _UserName = snapshot.Child(otherPlayerUserID).Child("UserName").Value.ToString();
                    var _Avatar = snapshot.Child(otherPlayerUserID).Child("UserSettings").Child("Avatar").Value.ToString();
                    var _Level = snapshot.Child(otherPlayerUserID).Child("Progression").Child("Level").Value.ToString();
                    var _Elo = snapshot.Child(otherPlayerUserID).Child("Progression").Child("Elo").Value.ToString();
                    var _OtherFBUserID = snapshot.Child(otherPlayerUserID).Child("FBUserID").Value.ToString();

                    OtherUserManager.UserID = otherPlayerUserID;
                    OtherUserManager.UserName = _UserName;
                    OtherUserManager.Avatar = _Avatar;
                    // The opponent's level is parsed as float here, while the user's own level is
                    // parsed as int in GetUserInformation.
                    OtherUserManager.Level = float.Parse(_Level);
                    OtherUserManager.Elo = int.Parse(_Elo);
                    OtherUserManager.FBUserID = _OtherFBUserID;

                    // GetOtherUserFBPhoto starts after the fields are set, because it checks
                    // OtherUserManager.FBUserID first.
                    StartCoroutine(GetOtherUserFBPhoto());
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }

    public void GetLeaderboard()
    {
        _getDB.GetLeaderboard();
    }

    public void GetSupport()
    {
        _getDB.GetSupport();
    }

    public void GetAchievements()
    {
        _getDB.GetAchievements();
    }

    public void GetIAPs()
    {
        _getDB.GetIAPs();
    }

    public void GetUserName()
    {
        _getDB.GetUserName();
    }

    public void GetPreBetValues()
    {
        _getDB.GetPreBetValues();
    }

    public void GetSpinStreak()
    {
        _getDB.GetSpinStreak();
    }

    /***Edit DB */
    public void EditDeleteUser()
    {
        // Forwarders to EditDB. Each passes its argument on unchanged, and the write itself
        // happens in EditDB.
        _editDB.EditDeleteUser();
    }

    public void EditTurn(int Turn)
    {
        _editDB.EditTurn(Turn);
    }

    public void EditFirebaseToken(string Token)
    {
        _editDB.EditFirebaseToken(Token);
    }

    public void EditP1Surrender(int p1Surrender)
    {
        _editDB.EditP1Surrender(p1Surrender);
    }

    public void EditP2Surrender(int p2Surrender)
    {
        _editDB.EditP2Surrender(p2Surrender);
    }

    public void EditLastDoublePlayerID(string PlayerID)
    {
        _editDB.EditLastDoublePlayerID(PlayerID);
    }

    public void EditCurrentBetMultiplier(int CurrentBetMultiplier)
    {
        _editDB.EditCurrentBetMultiplier(CurrentBetMultiplier);
    }

    public void EditIsReady(string IsReady)
    {
        _editDB.EditIsReady(IsReady);
    }

    public void EditAction(string Action)
    {
        _editDB.EditAction(Action);
    }

    public void EditOtherActions(string OtherActions)
    {
        _editDB.EditOtherActions(OtherActions);
    }

    public void EditSomeAction(string SomeActions)
    {
        _editDB.EditSomeAction(SomeActions);
    }

    public void EditDice(int Dice1,int Dice2)
    {
        _editDB.EditDice(Dice1,Dice2);
    }

    public void EditPreDice1(int PreDice1)
    {
        _editDB.EditPreDice1(PreDice1);
    }

    public void EditPreDice2(int PreDice2)
    {
        _editDB.EditPreDice2(PreDice2);
    }

    public void EditLanguage(string Language)
    {
        _editDB.EditLanguage(Language);
    }

    public void EditSound(bool Sound)
    {
        _editDB.EditSound(Sound);
    }

    public void EditMusic(bool Music)
    {
        _editDB.EditMusic(Music);
    }

    public void EditChatPermission(bool ChatPermission)
    {
        _editDB.EditChatPermission(ChatPermission);
    }

    public void EditAutoRoll(bool AutoRoll)
    {
        _editDB.EditAutoRoll(AutoRoll);
    }

    public void EditAvatar(string AvatarKey)
    {
        _editDB.EditAvatar(AvatarKey);
    }

    public void EditIsCustomer(bool IsCustomer)
    {
        _editDB.EditIsCustomer(IsCustomer);
    }

    public void EditCoins(int Coins)
    {
        _editDB.EditCoins(Coins);
    }

    public void EditGames(int Games)
    {
        _editDB.EditGames(Games);
    }

    public void EditWins(int Wins)
    {
        _editDB.EditWins(Wins);
    }

    public void EditLoses(int Loses)
    {
        _editDB.EditLoses(Loses);
    }

    public void EditXP(float XP)
    {
        _editDB.EditXP(XP);
    }

    public void EditElo(int Elo)
    {
        _editDB.EditElo(Elo);
    }

    public void EditLevel(float Level)
    {
        _editDB.EditLevel(Level);
    }

    public void LevelLoop(int LevelLoop)
    {
        _editDB.LevelLoop(LevelLoop);
    }

    public void EditTotalCoins(int TotalCoins)
    {
        _editDB.EditTotalCoins(TotalCoins);
    }

    public void EditLevelXP(float LevelXP)
    {
        _editDB.EditLevelXP(LevelXP);
    }

    public void EditLevelLoop(float LevelLoop)
    {
        _editDB.EditLevelLoop(LevelLoop);
    }

    public void EditLastSpinDate(string LastSpinDate)
    {
        _editDB.EditLastSpinDate(LastSpinDate);
    }

    public void EditNextSpinDate(string NextSpinDate)
    {
        _editDB.EditNextSpinDate(NextSpinDate);
    }

    public void EditLastSpinDay(int LastSpinDay)
    {
        _editDB.EditLastSpinDay(LastSpinDay);
    }

    public void EditUserName(string UserName)
    {
        _editDB.EditUserName(UserName);
    }

    public void EditLuckyScratchDay(int LuckyScratchDay)
    {
        _editDB.EditLuckyScratchDay(LuckyScratchDay);
    }

    public void EditLastLuckyScratchDate(string LastLuckyScratchDate)
    {
        _editDB.EditLastLuckyScratchDate(LastLuckyScratchDate);
    }

    public void EditNextLuckyScratchDate(string NextLuckyScratchDate)
    {
        _editDB.EditNextLuckyScratchDate(NextLuckyScratchDate);
    }

    public void EditLuckyScratchDigit1(int D1)
    {
        _editDB.EditLuckyScratchDigit1(D1);
    }

    public void EditLuckyScratchDigit2(int D2)
    {
        _editDB.EditLuckyScratchDigit2(D2);
    }

    public void EditLuckyScratchDigit3(int D3)
    {
        _editDB.EditLuckyScratchDigit3(D3);
    }

    public void EditLuckyScratchDigit4(int D4)
    {
        _editDB.EditLuckyScratchDigit4(D4);
    }

    public void EditActiveGameRoomID(string RoomID)
    {
        _editDB.EditActiveGameRoomID(RoomID);
    }

    public void EditIsBusy(bool IsBusy)
    {
        _editDB.EditIsBusy(IsBusy);
    }

    public void EditPlayerID(string PlayerID)
    {
        _editDB.EditPlayerID(PlayerID);
    }

    public void EditOpponentAction(string OpponentAction)
    {
        _editDB.EditOpponentAction(OpponentAction);
    }

    public void EditMyAction(string MyAction)
    {
        _editDB.EditMyAction(MyAction);
    }

    public void EditIsLogin(bool IsLogin)
    {
        _editDB.EditIsLogin(IsLogin);
    }

    public void EditIsOnline(bool IsOnline)
    {
        _editDB.EditIsOnline(IsOnline);
    }

    public void EditActiveScene(string ActiveScene)
    {
        _editDB.EditActiveScene(ActiveScene);
    }

    public void EditPreWinValue(float PreWinValue)
    {
        _editDB.EditPreWinValue(PreWinValue);
    }

    public void EditCurrentLevelBet(float CurrentLevelBet)
    {
        _editDB.EditCurrentLevelBet(CurrentLevelBet);
    }

    public void EditSpinStreak(int SpinStreak)
    {
        _editDB.EditSpinStreak(SpinStreak);
    }

    public void EditFBID(string FBID)
    {
        _editDB.EditFBID(FBID);
    }

    public void EditFBUserID(string FBUserID)
    {
        _editDB.EditFBUserID(FBUserID);
    }

    public void EditSupportRead(string SupportID, bool Read)
    {
        _editDB.EditSupportRead(SupportID, Read);
    }


    public void EditLastUpdatedTime()
    {
        _editDB.EditLastUpdatedTime();
    }

    /**Quit Aplication */
    public void QuitTheApplication()
    {
        // Starts the stale-room scan, then clears the match state locally and in the database and
        // marks the user offline and logged out. ActiveRoomID is emptied before the scan's result
        // arrives, so the scan also deletes the room that was active.
        CheckUnavailableRooms();

        UserManager.ActiveScene = "Lobby";
        EditActiveScene("Lobby");

        UserManager.ActiveRoomID = string.Empty;
        UserManager.PlayerID = string.Empty;
        UserManager.IsBusy = false;
        EditIsBusy(false);
        EditActiveGameRoomID(string.Empty);
        EditPlayerID(string.Empty);

        EditIsOnline(false);
        EditIsLogin(false);
    }

    public void SetGameplayEmpty()
    {
        // Same room clearing as QuitTheApplication, without touching the login and online flags.
        // When CreateRoom calls this, it sets the new key before the scan's result arrives, so
        // only the older rooms are removed.
        CheckUnavailableRooms();

        UserManager.ActiveScene = "Lobby";
        EditActiveScene("Lobby");

        UserManager.ActiveRoomID = string.Empty;
        UserManager.PlayerID = string.Empty;
        UserManager.IsBusy = false;
        EditIsBusy(false);
        EditActiveGameRoomID(string.Empty);
        EditPlayerID(string.Empty);
    }

    /***Update */
    void Update()
    {
        //Room Double
        //This scene must loaded only 1 player create room or join room

        if (UserManager.IsActiveGameOpen == "false" && UserManager.IsActiveGameReady == "true" && !UserManager.IsBusy && CheckRoomDouble == false && UserManager.ActiveRoomID != string.Empty)
        {
            // Room-ready branch: the room copy says closed and ready, the user is not yet busy,
            // the latch is clear and a room is active. Example: the joiner's JoinRoom writes
            // IsOpen "false" and IsReady "true"; the creator's GetRoomInformation copies them, and
            // on the next frame this branch starts the match. Clearing IsActiveGameOpen makes the
            // test fail until the next room event.
            UserManager.IsActiveGameOpen = string.Empty;
            CheckRoomDouble = true;
            // IsBusy is set true locally and in the database. Together with CheckRoomDouble, it
            // keeps this branch from running again for the same match.
            UserManager.IsBusy = true;
            EditIsBusy(true);

            // OtherPlayerUserID was set by the same GetRoomInformation call that delivered the
            // closed flag, so the opponent lookup already has its id.
            GetOtherUserInformation();

            // Removes the whole-Rooms subscription; the per-room subscription made by CreateRoom
            // or JoinRoom stays attached.
            RoomReference.ValueChanged -= GetRoomInformation;

            if (PlayerPrefs.GetInt("isIpad") != 1)
            {
                SceneManager.LoadScene("Gameplay");
            }
            else
            {
                SceneManager.LoadScene("LandscapeGameplay");
            }
        }

        //Result Window Open
        if (UserManager.IsActiveGameDone == "true" && UserManager.ActiveRoomID != string.Empty)
        {
            // Results branch: it needs the done flag and an active room, and runs while
            // IsResultOpen is false and the user is not already in the Results scene.
            if (UserManager.ActiveScene != "Results" && !IsResultOpen)
            {
                IsResultOpen = true;
                // Clearing the done flag and the room latch lets a later match pass the room-ready
                // branch again.
                UserManager.IsActiveGameDone = "false";
                CheckRoomDouble = false;
                Debug.Log("oyun bitti, geçmiş olsun.");

                EventManager.TriggerResetEvents();

                // The reset events fire either way, but the scene load is skipped when the game
                // state is already ScoreScreen.
                if (UserManager.GameState != GameState.ScoreScreen)
                {
                    SceneManager.LoadScene("Result");
                }
            }
        }
    }
}
