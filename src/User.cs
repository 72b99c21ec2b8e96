/*
 * Most match setters act as change triggers: they return early on an unchanged value, so only real
 * updates refresh the UI, advance the turn counter or react to an opponent action. FBUserID and
 * CurrentLevelBet do work on every non-empty or any assignment instead. Start fills DB and
 * achievementService from their singletons, and FBUserID and ResetActiveGame call through DB.
 * ResetActiveGame clears the match values both in DB and locally.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using DG.Tweening;
using Facebook.Unity;

/// <summary>
/// Singleton holding the signed-in player's profile, settings and live match state. Several setters
/// push changes straight into the game UI: the DiceRoller's need one in the scene, the
/// GameUIController's only keep the value where there is none.
/// </summary>
public class User : Singleton<User>
{
    /// <summary>
    /// Set in Start from the DBManagementForMain singleton, replacing any inspector value.
    /// FBUserID's setter and ResetActiveGame call through it.
    /// </summary>
    public DBManagementForMain DB;
    public AchievementService achievementService;

    #region Singleton Things

    /// <summary>
    /// _islogin is public as well, so it can be written without going through IsLogin. Both read
    /// the same field.
    /// </summary>
    public bool _islogin;
     public bool IsLogin { get { return _islogin; } set { _islogin = value; } }

    public bool IsOnline = true;
    public bool IsBotOn;
    public bool FakePlayer;
    
    //GameInit
    public string UserID = string.Empty;
    public string FirebaseToken = string.Empty;
    public string UserIDRegistered = string.Empty;
    public string UserIDAnonymous = string.Empty;
    public string UserIDFacebook = string.Empty;
    [CanBeNull] public String UserType;
    [CanBeNull] public String UserName;
    [CanBeNull] public String Email = string.Empty;
    [CanBeNull] public String FBID = string.Empty;
    [CanBeNull] public String _fbuserid = string.Empty;
    public string FBUserID
    {
        get
        {
            return _fbuserid;
        }
        // An empty string is only stored. Any other value, even one equal to the current value,
        // starts DB.GetFBPhoto again.
        set
        {
            _fbuserid = value;
            if (value == string.Empty)
            {
                return;
            }
            // The coroutine runs on this User object, so it stops if this GameObject is
            // deactivated or destroyed.
            StartCoroutine(DB.GetFBPhoto());
        }
    }
    [CanBeNull] public String ActiveScene = "Loading";
    /// <summary>
    /// Defaults to the text "null", not a null reference, so a null check does not detect an unset
    /// token.
    /// </summary>
    [CanBeNull] public string FacebookAccessToken = "null";
    public Texture FacebookAvatar;
    public GameState GameState{ get; set; }

    #endregion

    #region Lucky Scratch

public int LuckyScratchDay;
    [CanBeNull] public String LastLuckyScratchDate ="";
    [CanBeNull] public String NextLuckyScratchDate ="";
    public int LuckyScratchDigit1;
    public int LuckyScratchDigit2;
    public int LuckyScratchDigit3;
    public int LuckyScratchDigit4;
#endregion

    public string LastSpinDate = "";
    public string NextSpinDate = "";
    public int LastSpinDay;
    public int SpinStreak = Constants.defaultSpinstreak;
    public bool SpinUnlocked;
    public bool ScratchUnlocked;
    public bool IsLeftTraining;

    #region UserInit
    private int currentBetMultiplier = 1;
    public int CurrentBetMultiplier{
        get => currentBetMultiplier;
        set{
            // Assigning the same value returns at once, so the GameUIController lookup and the
            // indicator updates happen only on real changes.
            if (currentBetMultiplier == value)
                return;
            currentBetMultiplier = value;
            
            // GameUIController is looked up on every change; outside a game there is none to refresh.
            var gameUIController = FindObjectOfType<GameUIController>();
            if (gameUIController == null) return;
            gameUIController.RefreshBet();
            // When TurnManager.PlayerTurn is true, OppoDoubleIndicator is shown and
            // myDoubleIndicator hidden, otherwise the reverse. In both branches each label gets
            // the same text.
            if(TurnManager.PlayerTurn){
                gameUIController.OppoDoubleIndicator.SetActive(true);
                gameUIController.myDoubleIndicator.SetActive(false);
                
                // The label shows GetBetMultiply applied to the multiplier, not the raw value. It
                // is written to the Text on the indicator's first child.
                gameUIController.OppoDoubleIndicator.transform.GetChild(0).GetComponent<Text>().text = currentBetMultiplier.GetBetMultiply().ToString();
                gameUIController.myDoubleIndicator.transform.GetChild(0).GetComponent<Text>().text = currentBetMultiplier.GetBetMultiply().ToString();
                
            }else{
                gameUIController.OppoDoubleIndicator.SetActive(false);
                gameUIController.myDoubleIndicator.SetActive(true);
                
                gameUIController.OppoDoubleIndicator.transform.GetChild(0).GetComponent<Text>().text = currentBetMultiplier.GetBetMultiply().ToString();
                gameUIController.myDoubleIndicator.transform.GetChild(0).GetComponent<Text>().text = currentBetMultiplier.GetBetMultiply().ToString();
                
            }
        }
    }

    private string _lastDoublePlayerID = "";
    [CanBeNull]
    public string LastDoublePlayerID{
        get => _lastDoublePlayerID;
        set{
            // Same-value writes are ignored, so repeating an offer from the same id does not
            // reactivate the button.
            if (_lastDoublePlayerID == value)
                return;
            _lastDoublePlayerID = value;

            // Only an id different from PlayerID activates the accept button. For example, with
            // PlayerID "PlayerA", setting "PlayerB" activates it, while setting "PlayerA" just
            // stores it.
            if(value != PlayerID){
                GameUIController gameUIController = FindObjectOfType<GameUIController>();
                if (gameUIController == null) return;
                gameUIController.ActivateAcceptDoubleButton();
            }

        }
    }
    public int BoardMaxDouble = 1;
    public int p1Coin;
    public int p2Coin;
    public int p1Bet;
    public int p2Bet;
    public int Elo;
    public int Coins;
    public int Games;
    public int Wins;
    public int Loses;
    public float XP;
    public float Level = 0.0f;
    public float LevelLoop = 1.0f;
    public LevelTiers levelTiers;
    public int TotalCoins;
    public float LevelXP = Constants.defaultLevelXP;
    public float PreWinValue = Constants.defaultPreWinValue;
    public int MyRank;
    public float _currentLevelBet;
    public float CurrentLevelBet{
        get { return _currentLevelBet; }
        // Runs on every assignment, equal values included.
        set{
            _currentLevelBet = value;
            GameObject[] boards = GameObject.FindGameObjectsWithTag("LobbyBoard");

            // FindGameObjectsWithTag returns only active objects. Each one found is set active and
            // gets BoardManager.CheckActivity started.
            foreach(GameObject board in boards){
                board.SetActive(true);
                BoardManager bm = board.GetComponent<BoardManager>();
                // Objects without a BoardManager are skipped. Unity's bool test on components also
                // treats destroyed ones as missing.
                if(bm){
                    // Started on User rather than on the board, so each coroutine's lifetime
                    // follows this object.
                    StartCoroutine(bm.CheckActivity());
                }
            }
        }
    }


    #endregion


    #region GameUIManagement

    [ReadOnlyInspector] public String CreatedTime = "";
    [ReadOnlyInspector] private String lastUpdatedTime = "";

    [ReadOnlyInspector] public String LastUpdatedTime
    {
        get { return lastUpdatedTime; }
        set
        {
           
        }
    }

        public DateTime pauseTime;
        public bool IsCustomer;


        public bool isDiceShown;
        
        public String ActiveRoomID = "";

        public Board activeBoard;
        public int ActiveGameTime;
        public int ActiveGameBet;
        public String IsActiveGameDone = "false";
        
        /// <summary>
        /// The backing fields are public, so writing them directly skips the setters' button
        /// activation.
        /// </summary>
        public int _isP1Surrender;
        public int _isP2Surrender;
        public int IsP1Surrender
        {
            get => _isP1Surrender;
            set
            {
                // Any change, including back to 0, triggers the reaction below. For example, with
                // PlayerID "PlayerB", 0 then 1 activates both buttons, while on "PlayerA" the
                // value is only stored.
                if (_isP1Surrender == value)
                    return;
                _isP1Surrender = value;
                if (PlayerID == "PlayerB")
                {
                  
                    var gameUIController = FindObjectOfType<GameUIController>();
                    if (gameUIController == null) return;
                    gameUIController.ActivateAcceptSurrenderButton();
                    gameUIController.ActivateRejectButton();
                }
            }
        }
        public int IsP2Surrender
        {
            get => _isP2Surrender;
            set
            {
                if (_isP2Surrender == value)
                    return;
                _isP2Surrender = value;
                // Mirror of IsP1Surrender: a change in player 2's value activates the accept and
                // reject buttons only when PlayerID is "PlayerA".
                if (PlayerID == "PlayerA")
                {
                    var gameUIController = FindObjectOfType<GameUIController>();
                    if (gameUIController == null) return;
                    gameUIController.ActivateAcceptSurrenderButton();
                    gameUIController.ActivateRejectButton();
                }
            }
        }
        

        /// <summary>
        /// Public backing field: writing it directly changes the turn without advancing
        /// TurnManager.
        /// </summary>
        public int _activeGameTurn;
        public int ActiveGameTurn
        {
            get => _activeGameTurn;
            set
            {                
                // Each real change, in either direction, adds one to TurnManager.turnNo and calls
                // GetTurn. Writing 0, 1, 1, 0 in turn gives three increments, not four.
                if (_activeGameTurn == value)
                    return;
                _activeGameTurn = value;
                TurnManager.turnNo++;
                TurnManager.GetTurn();
            }
        }
        

        /// <summary>
        /// Private but serialized, so the values show in the inspector while writes still go
        /// through the properties.
        /// </summary>
        [SerializeField] private int _preDice1;
        [SerializeField] private int _preDice2;

        public int PreDice1
        {
            get => _preDice1;
            set
            {
                _preDice1 = value;
                // Fires at most once: with GameState WaitingForStart, a non-zero value and
                // PlayerID "PlayerA", it sets isEnemyDiceRolled before starting the coroutine, so
                // later writes skip it. PreDice2 does the same for "PlayerB".
                if (GameState == GameState.WaitingForStart && value != 0 && PlayerID == "PlayerA" && !isEnemyDiceRolled)
                {
                    isEnemyDiceRolled = true;
                    StartCoroutine(FindObjectOfType<DiceRoller>().FirstDiceRollOpponent());
                }
            }
        }

        public int PreDice2
        {
            get => _preDice2;
            set
            {
                _preDice2 = value;
                if (GameState == GameState.WaitingForStart && value != 0 && PlayerID == "PlayerB" && !isEnemyDiceRolled)
                {
                    Debug.Log("roll opp");
                    isEnemyDiceRolled = true;
                    StartCoroutine(FindObjectOfType<DiceRoller>().FirstDiceRollOpponent());
                }
            }
        }

        /// <summary>
        /// Set true by the PreDice setters. ResetActiveGame leaves it unchanged.
        /// </summary>
        public bool isEnemyDiceRolled;
        
        private int dice1;
        private int dice2;
        public int Dice1
        {
            get => dice1;
            set{
                // Dice1 has no trigger. The display reacts to Dice2 only, so Dice1 is already
                // stored then only if it was written first.
                dice1 = value;
            }
        }

        public int Dice2
        {
            get => dice2;
            set
            {
                dice2 = value;

            // Shows the dice only when TurnManager.Turn differs from PlayerID converted by
            // Extentions.PlayerIdConvert and the value is non-zero. Turn 0 on PlayerA and turn 1
            // on PlayerB are excluded. For example, on PlayerB at turn 2, writing 5 on another
            // player's turn sets isDiceShown and calls PingShowDice.
            if (TurnManager.Turn != Extentions.PlayerIdConvert(PlayerID) && value != 0)
            {
                if (ActiveGameTurn == 0 && PlayerID == "PlayerA")
                {
                    return;
                }else if (ActiveGameTurn == 1 && PlayerID == "PlayerB")
                {
                    return;
                }
                isDiceShown = true;
                    
                FindObjectOfType<DiceRoller>().PingShowDice();
            }
            }
        }

        public bool IsBusy;

        [ReadOnlyInspector] public string OtherPlayerUserID = "";

        /// <summary>
        /// The setters compare against the exact strings "PlayerA" and "PlayerB". Once
        /// ResetActiveGame empties it, the surrender, double and first-roll triggers for a specific
        /// player no longer fire.
        /// </summary>
        [ReadOnlyInspector] public string PlayerID = "PlayerA";
        [ReadOnlyInspector] public string Action = "";
        [ReadOnlyInspector] public string OtherActions = "";
        [ReadOnlyInspector] public string SomeActions = "";

        public bool WaitForOtherPlayer;

        /// <summary>
        /// Game status flags held as strings such as "false", not bools, so comparisons use those
        /// exact texts.
        /// </summary>
        [ReadOnlyInspector] public string IsActiveGameOpen = "";
        [ReadOnlyInspector] public string IsActiveGameReady = "false";
        
        [ReadOnlyInspector] public string ResultPlayer1;
        [ReadOnlyInspector] public string ResultPlayer2;

        #endregion

        #region UserSettings

        [ReadOnlyInspector] public string Avatar = "default";

        [ReadOnlyInspector] public bool Sound = true;
        [ReadOnlyInspector] public bool Music = true;
        [ReadOnlyInspector] public bool AutoRoll = true;

        [ReadOnlyInspector] public bool Chat = true;

        #endregion

        public string ActiveWindow;

        public List<int> achievementIDs = new List<int>();

        #region Shop

        public List<string> IAPIDs = new List<string>();

        #endregion

        public string TransactionScene = "";
        public float TransactionTime = 0.1f;


        /// <summary>
        /// Twelve emoji tokens, each wrapped in double colons.
        /// </summary>
        [SerializeField] public List<string> EmojiTexts = new List<string>
        {
            "::angry::", "::bless::", "::cool::", "::evil::", "::happy::", "::laugh::", "::love::", "::rich::",
            "::sad::", "::silly::", "::sleepy::", "::wow::"
        };

        [SerializeField] public List<String> MaleNames = new List<string>
        {
            "Ahmet", "Alper", "Aybars", "Bahadır", "Berkay", "Burak", "Can", "Cem", "Cihan", "Demir", "Dinçer", "Doğan",
            "Eray", "Erdem", "Emre", "Faruk", "Fehmi", "Fırat", "Genco", "Giray", "Gökhan", "Hakan", "Hakkı", "Hamit",
            "İbrahim", "İlyas", "İsmail",
            "Kadir", "Kaya", "Korhan", "Lemi", "Lokman", "Lütfü", "Mahmut", "Melih", "Muhsin", "Onur", "Oğuzhan",
            "Özkan", "Pamir", "Piri", "Poyraz", "Ragıp", "Ramazan",
            "Rıfat", "Samet", "Serkan", "Süalp", "Tahsin", "Tanser", "Toprak", "Uğur", "Uzay", "Ümit", "Vahit",
            "Veysel", "Vural", "Yalçın", "Yaman", "Yağız", "Zahid", "Zeynel", "Zülfikar"
        };

        [SerializeField] public List<String> FemaleNames = new List<string>
        {
            "Alev", "Aleyna", "Ayşe", "Başak", "Bilge", "Burcu", "Canan", "Cansu", "Ceren", "Damla", "Derya", "Duygu",
            "Elif", "Esma", "Ezgi", "Fatma", "Ferhan", "Funda", "Gamze", "Gizem", "Gül", "Handan", "Hatice", "Hazal",
            "İclal", "İdil", "İpek", "Jale", "Kadriye", "Keriman", "Kübra", "Lale", "Leman", "Lerzan", "Mehtap",
            "Merve", "Mine", "Nebahat", "Nesrin",
            "Nihal", "Öykü", "Özge", "Özlem", "Papatya", "Pelin", "Pınar", "Rahşan", "Refika", "Remziye", "Sıdıka",
            "Suzan", "Şehnaz", "Tülay", "Tuana", "Tuğba", "Übeyde", "Ülfet", "Ünzile", "Veda", "Venüs", "Vuslat",
            "Yeliz", "Yeşim", "Yaprak", "Zehra", "Zuhal", "Zümra"
        };

        /// <summary>
        /// Avatar numbers split into two groups: 15 in AvatarMale and 8 in AvatarFemale. Together
        /// they cover 1 to 25 except 22 and 23.
        /// </summary>
        [SerializeField] public List<int> AvatarMale = new List<int> {1, 2, 6, 7, 8, 9, 10, 11, 12, 14, 15, 17, 18, 19, 25};
        [SerializeField] public List<int> AvatarFemale = new List<int> {3, 4, 5, 13, 16, 20, 21, 24};

        public DynamicLanguage LanguageManager;
        
        public string SupportID;
        public string SupportTitle;
        public string SupportDetail;

        /// <summary>
        /// Runs after every Awake, so until then DB and achievementService hold whatever the
        /// inspector gave them.
        /// </summary>
        private void Start(){
            DB = Singleton<DBManagementForMain>.Instance;
            achievementService = Singleton<AchievementService>.Instance;
        }

        /// <summary>
        /// Clears the match state. Room id, busy flag and player id are written to DB first, then
        /// to the local field. ActiveGameTurn, the surrender values, PreDice and isEnemyDiceRolled
        /// keep their values.
        /// </summary>
        public void ResetActiveGame()
        {
            DB.EditActiveGameRoomID("");
            ActiveRoomID = "";
            DB.EditIsBusy(false);
            IsBusy = false;
            DB.EditPlayerID("");
            // PlayerID is emptied before the dice writes. Dice2 = 0 then goes through its setter,
            // which never shows dice for a zero value.
            PlayerID = "";
            ActiveGameBet = 0;
            ActiveGameTime = 0;
            Action = "";
            OtherActions = "";
            Dice1 = 0;
            Dice2 = 0;
            OtherPlayerUserID = "";
            IsActiveGameReady = "false";
        }
    }
