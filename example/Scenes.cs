// The scene builders: each makes the objects that the game's code finds by name or tag, the
// components each window carries, the fields the scene would set, and the buttons the code leaves
// to the scene. The tests build the same scenes.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Register maps the game's scene names to builders. Each builder sets or clears ShowExtra, makes
/// the objects the game code looks up by name, tag or field, and relies on SceneKit.Wire to fill
/// what it leaves unset. Lobby builds the most: the menu and its windows, then their contents, then
/// the language labels last.
/// </summary>
public static class SceneBuilders
{
    /// <summary>Extra lines for show (a game's board).</summary>
    public static Func<string> ShowExtra;

    public static void Register()
    {
        Host.RegisterScene("Loading", Loading);
        Host.RegisterScene("Lobby", Lobby);
        // LandScapeLobby uses the same builder, and Lobby passes the name on so Rewards adds the
        // landscape-only buttons.
        Host.RegisterScene("LandScapeLobby", Lobby);
        Host.RegisterScene("Pay", Pay);
        Host.RegisterScene("Benchmark03", Benchmark03);
        // The match scenes are registered by GameScenes.
        GameScenes.Register();
    }

    public static void Camera()
    {
        // A bare camera tagged MainCamera, for scenes that do not call Canvas.
        Obj("Main Camera", (Transform)null, "MainCamera", typeof(Camera));
    }

    static void Loading(string name)
    {
        // Clearing ShowExtra keeps a previous scene's extra lines out of Show.
        ShowExtra = null;
        Camera();
        GameObject canvas = Obj("Canvas", (Transform)null);
        // One object carries all four loading components, and only the language one is wired.
        GameObject loading = Obj("Loading", canvas, null, typeof(Loading), typeof(LoadingManager), typeof(LoadingText), typeof(DynamicWindowLanguage));
        Wire(loading.GetComponent<DynamicWindowLanguage>());
    }

    /// <summary>The camera and the canvas of a scene with windows: the font, and the fit to the screen that letterboxes a narrow one.</summary>
    public static GameObject Canvas()
    {
        // The camera's ForceCameraRatio starts disabled, and Show prints "letterboxed" only once
        // it is turned on. ResolutionManager gets both it and the scaler.
        var ratio = Obj("Main Camera", (Transform)null, "MainCamera", typeof(Camera), typeof(LetterboxCamera.ForceCameraRatio)).GetComponent<LetterboxCamera.ForceCameraRatio>();
        ratio.enabled = false;
        GameObject canvas = Obj("Canvas", (Transform)null, null, typeof(CanvasScaler), typeof(ResolutionManager), typeof(FontController));
        canvas.GetComponent<ResolutionManager>().forceCamera = ratio;
        canvas.GetComponent<ResolutionManager>().canvasScaler = canvas.GetComponent<CanvasScaler>();
        Wire(canvas.GetComponent<FontController>());
        return canvas;
    }

    static void Lobby(string name)
    {
        ShowExtra = null;
        // Canvas and Menu come first, because the window objects Menu creates are what the rest of
        // the lobby adds to.
        GameObject canvas = Canvas();
        Obj("EconomyManager", (Transform)null, null, typeof(EconomyManager));
        var menu = Menu(canvas, Sound());
        menu.IsLobbyMenu = true;
        menu.FindRoom.AddComponent<QuickplayWindow>();
        // Find calls the Room that Menu put on the FindRoom window, so Menu must run before this.
        menu.FindRoomButton = Button("Find", menu.FindRoom, menu.createRoom.FindRoom).gameObject;
        MenuButtons(canvas, menu);

        // The player's panel: LobbyText fills every tagged label.
        GameObject profile = Obj("Profile", canvas, null, typeof(LobbyText), typeof(AvatarManager));
        Label("UserName", profile, "UserName");
        Label("Level", profile, "Level");
        Label("Coins", profile, "Coin");
        Label("XP", profile, "XP");
        Label("Games", profile, "Games");
        Label("Wins", profile, "Wins");
        Label("WinPercentage", profile, "WinPercentage");
        Obj("Avatar", profile, "Avatar", typeof(Image));
        Obj("AvatarFacebook", profile, "AvatarFacebook", typeof(RawImage));
        Wire(Obj("XPBar", profile, null, typeof(Image), typeof(UpdateXPBar)).GetComponent<UpdateXPBar>());
        Wire(Obj("Flag", profile, null, typeof(Image), typeof(FlagImage)).GetComponent<FlagImage>());

        // The lobby language manager is made here but wired only after Rewards has set its
        // scratchTomorrow label, since Wire fills only empty fields.
        var lobbyLabels = Obj("Labels", canvas, null, typeof(LobbyLanguageManager)).GetComponent<LobbyLanguageManager>();

        var logout = Obj("LogoutButton", canvas, null, typeof(Logout)).GetComponent<Logout>();
        // A field set before Wire is kept, since Wire fills only empty ones. The guest button's
        // image below works the same way.
        logout.menuManager = menu;
        Wire(logout);
        var guest = Button("GuestLogin", canvas, menu.OpenLoginMenu).gameObject.AddComponent<GuestLogin>();
        guest.guestloginimage = guest.GetComponent<Image>();
        Wire(guest);

        // Windows' contents.
        Wire(menu.SignUpMenu.AddComponent<Signup>());
        Wire(menu.LoginMenu.AddComponent<Login>());
        Wire(menu.ForgotPassword.AddComponent<ForgotPassword>());
        Wire(menu.ResetPassword.AddComponent<ResetPassword>());
        // Four empty tip strings are set before Wire.
        var tips = Obj("Tips", menu.Options, null, typeof(TipManager)).GetComponent<TipManager>();
        tips.Tips = new string[4];
        Wire(tips);
        Wire(menu.HowToPlay.AddComponent<HowToPlayLanguageManager>());
        // One item per Languages value, each with a Tick image as its selected mark.
        foreach (Languages l in Enum.GetValues(typeof(Languages)))
        {
            GameObject item = Obj(l.ToString(), menu.Languages, null, typeof(Image), typeof(LanguageSelection), typeof(FlagController));
            item.GetComponent<LanguageSelection>().Language = l;
            var flag = item.GetComponent<FlagController>();
            flag.Lang = l;
            flag.mySelectedImage = Obj("Tick", item, null, typeof(Image));
            flag.SelectedFlag = item.GetComponent<Image>();
        }

        // UsernameText is skipped by Wire and then given a label tagged UserName, like the profile
        // panel's.
        var profileWindow = Wire(menu.ProfileMenu.AddComponent<ProfileWindow>(), "UsernameText");
        profileWindow.UsernameText = Label("UsernameText", menu.ProfileMenu, "UserName");
        foreach (Avatars a in new[] { Avatars.avatar1, Avatars.avatar2, Avatars.avatar3 })
            Obj(a.ToString(), menu.AvatarMenu, null, typeof(Image), typeof(AvatarWindow)).GetComponent<AvatarWindow>().Avatar = a;
        // One toggle per UserSettings value. Its Toggle child's Animator holds the "On" flag that
        // Show prints.
        foreach (UserSettings u in Enum.GetValues(typeof(UserSettings)))
        {
            var toggle = Obj(u.ToString(), menu.Options, null, typeof(Image), typeof(UserSettingsManager)).GetComponent<UserSettingsManager>();
            toggle.UserSettings = u;
            toggle.mytoggle = Obj("Toggle", toggle.gameObject, null, typeof(Animator));
            Wire(toggle, "DB", "UserManager", "soundManager");
        }

        // Leaderboard: a row prefab with rank, name, Elo, its frame and the player's own mark.
        GameObject rank = Host.Asset(Obj("Rank", (Transform)null, "RankTag", typeof(Image)));
        foreach (var part in new[] { "Ranking", "Name", "Elo" }) Label(part, rank);
        Obj("Frame", rank, null, typeof(Image));
        Obj("Me", rank, null, typeof(Image)).SetActive(false);
        var board = menu.LeaderBoard.AddComponent<LeaderboardUIManager>();
        board.Rank = rank;
        board.ContentParent = Obj("Content", menu.LeaderBoard);
        Wire(board, "RankList", "UserManager");

        // Support: the request form and the inbox in one window, the answer in another.
        Wire(menu.SendSupportMessage.AddComponent<Support>(), "DB", "UserManager");
        var inbox = menu.SendSupportMessage.AddComponent<SupportInbox>();
        // The inbox object sits at y -600 under the support window and is tagged SupportInbox.
        Obj("Inbox", menu.SendSupportMessage, "SupportInbox").transform.position = new Vector3(0, -600);
        GameObject inboxItem = Host.Asset(Obj("InboxItem", (Transform)null, null, typeof(Image), typeof(SupportDetails)));
        Wire(inboxItem.GetComponent<SupportDetails>(), "DB", "UserManager", "SupportIsReadImage");
        // SupportIsReadImage is skipped by Wire and taken from a button, so the item's read mark
        // can be clicked.
        inboxItem.GetComponent<SupportDetails>().SupportIsReadImage = Button("SupportIsReadImage", inboxItem).GetComponent<Image>();
        inbox.InboxItem = inboxItem.GetComponent<Image>();
        Wire(menu.ReadSupportMessage.AddComponent<ReadSupport>(), "DB", "UserManager");

        Rewards(canvas, menu, lobbyLabels, name == "LandScapeLobby");
        Wire(lobbyLabels);

        // Facebook: the connect button shows the state; its window holds FacebookAuth, which prompts when opened.
        GameObject connect = Window("FacebookConnect", canvas);
        var fbAuth = connect.AddComponent<FacebookAuth>();
        Button("FacebookLoginButton", connect, fbAuth.FBlogin);
        Button("FacebookLogoutButton", connect, fbAuth.FBLogout);
        GameObject fbButton = Obj("FacebookLogin", canvas, null, typeof(Image), typeof(Button), typeof(FacebookLogin));
        var fbLogin = fbButton.GetComponent<FacebookLogin>();
        fbLogin.FacebookLoginButton = fbButton.GetComponent<Button>();
        fbLogin.FacebookLoginText = Label("FacebookLoginText", fbButton);
        fbLogin.FacebookLoginButton.onClick.AddListener(() => connect.SetActive(true));
        // The already-connected window gets its own FacebookAuth, used here only by its logout
        // button.
        var connected = menu.FBAlreadyConnected.AddComponent<FacebookAuth>();
        Button("FacebookLogout", menu.FBAlreadyConnected, connected.FBLogout);
        Shop(menu);

        // The dynamic window that RemoteWindow fills.
        GameObject dynamic = Obj("DynamicWindow", canvas, "DynamicWindow", typeof(WindowManager));
        var wm = dynamic.GetComponent<WindowManager>();
        Obj("DynamicWindowContentArea", dynamic, "DynamicWindowContentArea");
        wm.WindowTitle = Label("WindowTitle", dynamic);
        wm.DisabledBackground = menu.DisabledBackground;
        // Six content prefabs, each holding a Message label tagged MessageContent.
        wm.WindowContentPrefabs = new[] { "Login", "SignUp", "ForgotPassword", "ResetPassword", "Support", "Message" }.Select(ContentPrefab).ToArray();
        // The Other button is made inside the Login prefab, so every copy of that prefab has it
        // too.
        var other = Obj("Other", wm.WindowContentPrefabs[0], null, typeof(Button), typeof(OpenOtherWindow)).GetComponent<OpenOtherWindow>();
        other.DeleteWindow = "Login";
        other.OpenWindowID = 5;
        // The Login content is copied into the content area from the start. GameObject.Find
        // reaches the area because it is active.
        wm.DynamicWindowContent = UnityEngine.Object.Instantiate(wm.WindowContentPrefabs[0], GameObject.Find("DynamicWindowContentArea").transform);

        // The training tile: a game against the bot.
        GameObject training = Obj("TrainingTile", canvas, null, typeof(Image), typeof(Button), typeof(SceneLoadManager));
        // The training tile starts the bot match: its click calls TrainingBetAndTime, and its
        // SceneLoadManager names Gameplay.
        training.GetComponent<Button>().onClick.AddListener(menu.TrainingBetAndTime);
        training.GetComponent<SceneLoadManager>().SceneName = "Gameplay";

        // The boards' carousel: one tile a board in Resources/Boards.
        GameObject content = Obj("Boards", canvas);
        // Boards come from Resources sorted by id, one tile each, tagged LobbyBoard.
        var boards = Resources.LoadAll("Boards", typeof(Board)).Cast<Board>().OrderBy(b => b.id).ToList();
        foreach (Board b in boards)
        {
            GameObject tile = Obj("Board" + b.boardTypes, content, "LobbyBoard", typeof(Image), typeof(Button), typeof(BoardManager));
            var bm = tile.GetComponent<BoardManager>();
            bm.boardType = b.boardTypes;
            bm.BoardImage = Obj("BoardImage", tile, null, typeof(Image)).GetComponent<Image>();
            bm.BoardType = Label("BoardType", tile);
            bm.BoardRange = Label("BoardRange", tile);
            bm.LockedIcon = Obj("LockedIcon", tile, null, typeof(Image));
            // A tile whose board type is 0 gets no click actions. The others set the bet and time,
            // then open the find-room window.
            if (b.boardTypes != 0)
            {
                tile.GetComponent<Button>().onClick.AddListener(bm.UpdateBetandTime);
                tile.GetComponent<Button>().onClick.AddListener(menu.OpenFindRoom);
            }
        }
        GameObject bar = Obj("Scrollbar Horizontal", canvas, null, typeof(Scrollbar));
        var slider = Obj("Slider", canvas, null, typeof(ScrollRect), typeof(SliderUtility)).GetComponent<SliderUtility>();
        // The slider's boards are the tiles in the order they were made, so by board id.
        slider.boards = content.transform.Cast<Transform>().Select(t => t.gameObject).ToList();
        slider.scrollRect = slider.GetComponent<ScrollRect>();
        slider.lobbyScrollbar = bar.GetComponent<Scrollbar>();

        // Each window's language labels, made last so that a control sharing a label's name is found first.
        Labels(canvas, typeof(LobbyLanguage), typeof(WelcomeLanguage));
        Labels(menu.PasswordChanged, typeof(ChangePasswordLanguage));
        Labels(menu.EmailSent, typeof(EmailSentLanguage));
        Labels(menu.ForgotPassword, typeof(ForgotPasswordLanguage));
        Labels(menu.Languages, typeof(LanguageLanguage));
        Labels(menu.LeaderBoard, typeof(LeaderboardLanguage));
        Labels(menu.LoginMenu, typeof(LoginLanguage));
        Labels(menu.LuckyScratch, typeof(LuckyScratchLanguage));
        Labels(menu.ProfileMenu, typeof(ProfileLanguage));
        Labels(menu.FindRoom, typeof(QuickplayLanguage));
        Labels(menu.ReadSupportMessage, typeof(ReadSupportLanguage));
        Labels(menu.ResetPassword, typeof(ResetPasswordLanguage));
        Labels(menu.SignUpMenu, typeof(SignupLanguage));
        Labels(menu.GoldSpin, typeof(SpinLanguage));
        Labels(menu.SendSupportMessage, typeof(SupportInboxLanguage));
        Labels(menu.TermsOfService, typeof(TermsofServiceLanguage));
        Labels(menu.Options, typeof(UserSettingsLanguage));
    }

    /// <summary>Language components on a window's (or the canvas') "Labels" object, each field a label there.</summary>
    public static void Labels(GameObject window, params Type[] languages)
    {
        // Transform.Find looks only at direct children, so a window's own "Labels" object is
        // reused when it exists and made otherwise. Several calls on one window therefore stack
        // their components on one object.
        GameObject labels = window.transform.Find("Labels")?.gameObject ?? Obj("Labels", window);
        // Each language component is wired, so its empty fields become children of that Labels
        // object.
        foreach (Type t in languages) Wire(labels.AddComponent(t));
    }

    /// <summary>The Facebook SDK's Pay sample: its menu's field and button are typed into and clicked by their labels.</summary>
    static void Pay(string name)
    {
        // The sample's component type is looked up by its assembly-qualified name in the Game
        // assembly and reached as a MenuBase, so Commands can fill its fields and press its
        // buttons by label.
        var pay = (Facebook.Unity.Example.MenuBase)Obj("Pay", (Transform)null, null, Type.GetType("Facebook.Unity.Example.Pay, Game")).GetComponent(typeof(Facebook.Unity.Example.MenuBase));
        // Show gets the sample's last response as one extra line.
        ShowExtra = () => "  LastResponse: " + pay.LastResponse + "\n";
    }

    /// <summary>TextMesh Pro's Benchmark03 sample, its inspector set from GAME_SPAWNTYPE (0 TextMeshPro, else TextMesh) and GAME_NPC.</summary>
    static void Benchmark03(string name)
    {
        ShowExtra = null;
        Camera();
        var bench = Obj("Benchmark03", (Transform)null, null, typeof(TMPro.Examples.Benchmark03)).GetComponent<TMPro.Examples.Benchmark03>();
        // Both settings go through int.Parse, so a value that is not a number throws. The NPC
        // count defaults to 12.
        bench.SpawnType = int.Parse(Settings.Get("GAME_SPAWNTYPE", "0"));
        bench.NumberOfNPC = int.Parse(Settings.Get("GAME_NPC", "12"));
        Wire(bench);
    }

    /// <summary>The quick spin and lucky scratch tiles, their windows, the clock that unlocks them and the rewarded ad.</summary>
    static void Rewards(GameObject canvas, MenuManager menu, LobbyLanguageManager labels, bool landscape)
    {
        // The spin tiles, the scratch manager and each scratch day share this CronJobManager, with
        // its countdown label and time server.
        var cron = Obj("CronJobs", canvas, null, typeof(CronJobManager)).GetComponent<CronJobManager>();
        cron.countdownText = Label("Countdown", cron.gameObject);
        cron.TimeServer = TimeServer.Url;

        var tiles = Obj("QuickSpin", canvas, null, typeof(Animator), typeof(EnableDisableSpinScratch)).GetComponent<EnableDisableSpinScratch>();
        tiles.cronJobManager = cron;
        tiles.SpinWheel = Button("SpinWheel", tiles.gameObject, menu.OpenGoldSpin).gameObject;
        tiles.SpinWheel.AddComponent<Rotating>();
        // Only the landscape (iPad) lobby has a scratch tile button and a second spin button.
        tiles.LuckyScratch = landscape ? Button("LuckyScratchTile", tiles.gameObject, menu.OpenLuckyScratch).gameObject : Obj("LuckyScratchTile", tiles.gameObject, null, typeof(Image));
        // Either kind of scratch tile gets an Animator.
        tiles.LuckyScratch.AddComponent<Animator>();
        // ScratchImage opens lucky scratch in both layouts.
        tiles.scratchimage = Button("ScratchImage", tiles.gameObject, menu.OpenLuckyScratch).gameObject;
        tiles.landscapeSpin = landscape ? Button("LandscapeSpin", tiles.gameObject, menu.OpenGoldSpin).gameObject : Obj("LandscapeSpin", tiles.gameObject);
        tiles.quickSpinText = Obj("QuickSpinText", tiles.gameObject);
        Wire(tiles);

        GameObject spin = menu.GoldSpin;
        spin.AddComponent<SpinWindow>();
        var run = spin.AddComponent<RunSpin>();
        // Ten slots, each an Image with SpinItem.
        for (int i = 0; i < 10; i++) Obj("Slot" + i, spin, null, typeof(Image), typeof(SpinItem));
        // Spin starts GetReward(false) as a coroutine on RunSpin, and WatchAd calls
        // AdsManager.ShowAd.
        Button("Spin", spin, () => run.StartCoroutine(run.GetReward(false)));
        var ads = spin.AddComponent<AdsManager>();
        Button("WatchAd", spin, ads.ShowAd);

        // Lucky scratch: four day cards, the golden fifth, and the pointer ("HiddenObject") that scratches.
        GameObject scratch = menu.LuckyScratch;
        scratch.AddComponent<LuckyScratchWindow>();
        var hidden = Obj("HiddenObject", scratch, null, typeof(Image), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>();
        hidden.isTrigger = true;
        // The pointer's trigger box is 10 by 10.
        hidden.size = new Vector2(10, 10);
        // The manager's menu, sound and clock references and its reward, scratch-all and golden
        // buttons are set before Wire. The reward and golden buttons and the come-back label start
        // hidden.
        var manager = scratch.AddComponent<LuckyScratchManager>();
        manager.menuManager = menu;
        manager.cronJobManager = cron;
        manager.soundManager = menu.soundManager;
        manager.MousePointerPrefab = Host.Asset(Obj("MousePointer", (Transform)null, "LuckyScratchMousePointer", typeof(Image))).GetComponent<Image>();
        manager.getRewardButton = Button("GetReward", scratch, manager.GetReward).gameObject;
        manager.getRewardButton.SetActive(false);
        manager.buyAllDaysButton = Button("ScratchAll", scratch, manager.BuyActualScratch).gameObject;
        var golden = Button("GoldenScratch", scratch, manager.BuyActualGoldenScratch).gameObject;
        golden.SetActive(false);
        labels.scratchTomorrow = Label("ComeBackTomorrow", scratch);
        GameObject tomorrow = labels.scratchTomorrow.gameObject;
        tomorrow.SetActive(false);
        manager.ScratchedNumbers = new int[4];
        // The listed fields stay empty, and the loop below fills Days. GoldenScratchBoard is not
        // listed, so Wire makes it a window under LuckyScratch.
        Wire(manager, "userManager", "dBManagement", "PointerObj", "Days", "GSDays", "ImageNumbers");
        manager.Days = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            // Day n sits at (100 n, 500) and its Above marker at (100 n, 400), so Day1 is at x 100
            // and Day4 at x 400.
            Obj("Above" + (i + 1), scratch).transform.position = new Vector3(100 * (i + 1), 400);
            GameObject day = Obj("Day" + (i + 1), scratch, null, typeof(Image), typeof(DynamicAnimation), typeof(BoxCollider2D), typeof(RunLuckyScratchProgress));
            day.transform.position = new Vector3(100 * (i + 1), 500);
            day.GetComponent<BoxCollider2D>().isTrigger = true;
            // Each day has a 60 by 60 trigger box. mydayNumber runs from 0 to 3, while the names
            // run from Day1 to Day4.
            day.GetComponent<BoxCollider2D>().size = new Vector2(60, 60);
            var progress = day.GetComponent<RunLuckyScratchProgress>();
            progress.mydayNumber = i;
            progress.luckyScratchManager = manager;
            progress.cronJobManager = cron;
            progress.GetRewardButton = manager.getRewardButton;
            progress.buyAllDaysButton = manager.buyAllDaysButton;
            progress.buyGoldenScratch = golden;
            progress.ComeBackTomorrow = tomorrow;
            Wire(progress);
            manager.Days[i] = day.GetComponent<Image>();
        }
        // The golden board starts hidden.
        manager.GoldenScratchBoard.SetActive(false);
        // Five golden days, and only the fifth gets the animation, the trigger and
        // FifthDigitScratch.
        manager.GSDays = Enumerable.Range(0, 5).Select(i => Obj("GoldenDay" + (i + 1), manager.GoldenScratchBoard, null, typeof(Image)).GetComponent<Image>()).ToArray();
        GameObject fifth = manager.GSDays[4].gameObject;
        fifth.AddComponent<DynamicAnimation>();
        fifth.AddComponent<BoxCollider2D>().isTrigger = true;
        fifth.AddComponent<FifthDigitScratch>().luckyScratchManager = manager;
    }

    /// <summary>The shop window: seven packs with their prices and names.</summary>
    static void Shop(MenuManager menu)
    {
        var shop = menu.InAppPurchase.AddComponent<IAPWindow>();
        // Seven price labels and seven name labels, Price1 to Price7 and Item1 to Item7.
        shop.priceTexts = Enumerable.Range(1, 7).Select(i => Label("Price" + i, menu.InAppPurchase)).ToArray();
        shop.itemNames = Enumerable.Range(1, 7).Select(i => Label("Item" + i, menu.InAppPurchase)).ToArray();
        Wire(shop);
    }

    /// <summary>The "SoundManager" object of every scene after Loading.</summary>
    public static SoundManager Sound()
    {
        // The sound manager is a root object, wired so its empty fields are filled.
        return Wire(Obj("SoundManager", (Transform)null, null, typeof(SoundManager)).GetComponent<SoundManager>());
    }

    /// <summary>The Canvas' MenuManager: its windows, the dimmed background that closes them, the find-room window's Room.</summary>
    public static MenuManager Menu(GameObject canvas, SoundManager sound)
    {
        var menu = canvas.AddComponent<MenuManager>();
        menu.soundManager = sound;
        // Wire makes each empty GameObject field a hidden window under the canvas and each Button
        // field a button. CurrentWindow stays empty, and DisabledBackground is made next.
        Wire(menu, "CurrentWindow", "DisabledBackground");
        menu.FBAvatarLoadingImage.AddComponent<FBLoading>();
        menu.DisabledBackground = Window("DisabledBackground", canvas);
        // Clicking the dimmed background closes the open window. Show leaves it out of its window
        // list by name.
        menu.DisabledBackground.AddComponent<Button>().onClick.AddListener(menu.CloseCurrentWindow);
        // FindRoom's Room is stored as createRoom, which the lobby's Find button calls.
        menu.createRoom = menu.FindRoom.AddComponent<Room>();
        return menu;
    }

    /// <summary>A content prefab of the dynamic window.</summary>
    static GameObject ContentPrefab(string name)
    {
        GameObject p = Host.Asset(Obj(name, (Transform)null));
        Label("Message", p, "MessageContent");
        return p;
    }

    /// <summary>A button for each of the MenuManager's window commands, as the scene's buttons call them.</summary>
    public static void MenuButtons(GameObject canvas, MenuManager menu)
    {
        GameObject panel = Obj("Menu", canvas);
        // Every public instance method that MenuManager declares, takes no parameters and returns
        // void gets a button of its name under "Menu", so "click OpenLoginMenu" calls that method.
        // foreach gives each closure its own m.
        foreach (MethodInfo m in typeof(MenuManager).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            if (m.GetParameters().Length == 0 && m.ReturnType == typeof(void))
                Button(m.Name, panel, () => m.Invoke(menu, null));
    }
}
