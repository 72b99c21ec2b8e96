// The scene builders of a match: Transaction (the short passage between scenes), Gameplay (and
// LandscapeGameplay) with its board, and Result.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Register maps the match's scene names to builders. Gameplay builds the canvas and menu through
/// SceneBuilders, then the board's points and bars, then one root of controllers whose fields it
/// sets before Wire fills the rest. Last, it hands Show a board summary through
/// SceneBuilders.ShowExtra, which Result clears.
/// </summary>
public static class GameScenes
{
    /// <summary>The starting layout (point, count pairs); null for the standard one. Tests may set their own.</summary>
    public static int[] PlayerLayout, OpponentLayout;

    public static void Register()
    {
        Host.RegisterScene("Transaction", Transaction);
        Host.RegisterScene("Gameplay", Gameplay);
        // The landscape scene is built by the same method.
        Host.RegisterScene("LandscapeGameplay", Gameplay);
        Host.RegisterScene("Result", Result);
    }

    static void Transaction(string name)
    {
        // The passage scene holds only one root object carrying TransactionManager.
        Obj("Transaction", (Transform)null, null, typeof(TransactionManager));
    }

    static GameObject Point(string name, GameObject parent, Type controller, PointId id, Vector3 at, int layer, string tag)
    {
        // The caller picks the controller type, layer and tag. The trigger box is 1 wide and 4.5
        // tall and shifted 2 toward the board's middle, so a top point at y 6 has its box centred
        // at y 4, and a bottom one at y -6 has it at y -4.
        GameObject p = Obj(name, parent, tag, controller, typeof(BoxCollider2D));
        p.layer = layer;
        p.transform.position = at;
        ((ElementsController)p.GetComponent(controller)).pointId = id;
        var box = p.GetComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(1, 4.5f);
        box.offset = new Vector2(0, at.y > 0 ? -2f : 2f);
        return p;
    }

    static GameObject Checker(string name)
    {
        // Checkers go on layer 9, apart from the points' 8 and the collect bars' 10. The Highlight
        // child starts hidden.
        GameObject c = Host.Asset(Obj(name, (Transform)null, "Checkers", typeof(CheckerController), typeof(BoxCollider2D)));
        c.layer = 9;
        c.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        Obj("Sprite", c, null, typeof(SpriteRenderer));
        c.GetComponent<CheckerController>().highlight = Obj("Highlight", c);
        c.GetComponent<CheckerController>().highlight.SetActive(false);
        return c;
    }

    static InitHolderNode[] Layout(params int[] pointAndCount)
    {
        // Entries are read in pairs: { 0, 2, 11, 5 } gives point 0 with 2 checkers and point 11
        // with 5. An odd trailing number is dropped by the integer division.
        return Enumerable.Range(0, pointAndCount.Length / 2)
            .Select(i => new InitHolderNode { pointId = (PointId)pointAndCount[2 * i], startCount = pointAndCount[2 * i + 1] }).ToArray();
    }

    static void Gameplay(string name)
    {
        GameObject canvas = SceneBuilders.Canvas();
        var menu = SceneBuilders.Menu(canvas, SceneBuilders.Sound());

        GameObject popUp = Obj("IngamePopUp", canvas, null, typeof(Animator));
        Label("PopUpText", popUp);
        // Wire gives GameplayText a child for each empty field. The opponent's avatar is then
        // retagged so Show prints its sprite.
        var texts = Wire(Obj("Params", canvas, null, typeof(GameplayText)).GetComponent<GameplayText>());
        texts.OtherAvatar.gameObject.tag = "OtherAvatar";
        // The player's own avatar, as in the lobby.
        Obj("Avatar", texts.gameObject, "Avatar", typeof(Image), typeof(AvatarManager));
        Obj("AvatarFacebook", texts.gameObject, "AvatarFacebook", typeof(RawImage));
        // SceneBuilders.Labels finds this "Labels" object again, so the language components added
        // next join it instead of making a second one.
        Wire(Obj("Labels", canvas, null, typeof(GameplayLanguageManager)).GetComponent<GameplayLanguageManager>());
        SceneBuilders.Labels(canvas, typeof(GamePlayLanguage));
        SceneBuilders.Labels(menu.WantToDouble, typeof(DoubleLanguage));
        SceneBuilders.Labels(menu.InGameOptions, typeof(InGameSettingsLanguage));
        SceneBuilders.Labels(menu.OpponentDouble, typeof(OppDoubleLanguage));
        SceneBuilders.Labels(menu.OpponentSurrender, typeof(OppSurrenderLanguage));
        SceneBuilders.Labels(menu.QuitConfirmation, typeof(QuitMatchLanguage));
        SceneBuilders.Labels(menu.WantToSurrender, typeof(SurrenderLanguage));
        // The settings window's buttons that only a game shows, or hides.
        Button("LeaveTheGame", menu.InGameOptions, menu.OpenQuitConfirmation).gameObject.AddComponent<GamePlaySettingButtons>().showOnGameplay = true;
        // Help keeps the component's default showOnGameplay.
        Button("Help", menu.InGameOptions, menu.OpenSendSupportMessage).gameObject.AddComponent<GamePlaySettingButtons>();
        Label("MyCountdownTimer", canvas);
        Label("OpponentCountdownTimer", canvas);
        Obj("Tutorial", canvas, null, typeof(Animator), typeof(ShowTutorial));
        Obj("LeaveTheSession", canvas, null, typeof(Button), typeof(LeaveTheSession));

        // The board: points 0-11 along the top from the right, 12-23 along the bottom from the left.
        GameObject board = Obj("Board", (Transform)null, null, typeof(SpriteRenderer));
        for (int i = 0; i < 24; i++)
        {
            // For example, P0 sits at (11, 6), P11 at (0, 6), P12 at (0, -6) and P23 at (11, -6).
            Vector3 at = i < 12 ? new Vector3(11 - i, 6) : new Vector3(i - 12, -6);
            GameObject p = Point("P" + i, board, typeof(PointsController), (PointId)i, at, 8, "Points");
            // Marker must be made before Target, because Board reads child 0 as the movable mark
            // and child 1 as the target mark.
            Obj("Marker", p);
            Obj("Target", p);
        }
        // Both bars lie far off the board, at y -20 and 20, on layer 0 and untagged.
        Point("Bar", board, typeof(HitPointController), PointId.hit, new Vector3(5.5f, -20), 0, "Untagged");
        Point("BotBar", board, typeof(HitPointController), PointId.hitBot, new Vector3(5.5f, 20), 0, "Untagged");
        // Both collect bars carry PointId.P99 and differ only by position: the player's sits at
        // the bottom right and the opponent's at the top right. GameController holds each by
        // reference.
        var ours = Point("CollectBar", board, typeof(CollectBarController), PointId.P99, new Vector3(14, -6), 10, "CollectBar").GetComponent<CollectBarController>();
        var theirs = Point("BotCollectBar", board, typeof(CollectBarController), PointId.P99, new Vector3(14, 6), 10, "CollectBar").GetComponent<CollectBarController>();

        GameObject root = Obj("GameControllers", (Transform)null);
        var game = root.AddComponent<GameController>();
        var boardController = root.AddComponent<BoardController>();
        var move = root.AddComponent<MoveManager>();
        var dice = root.AddComponent<DiceRoller>();
        var time = root.AddComponent<TimeManager>();
        var ui = root.AddComponent<GameUIController>();
        root.AddComponent<InputManager>();
        root.AddComponent<OpponentMoveController>();
        root.AddComponent<BotMoveManager>();

        game.ourCollectBar = ours;
        game.botCollectBar = theirs;
        // The standard opening: each side's 2, 5, 3 and 5 checkers, the player moving up from point 0.
        boardController.initialDistributionList = Layout(PlayerLayout ?? new[] { 0, 2, 11, 5, 16, 3, 18, 5 });
        // Each side has 2 + 5 + 3 + 5 = 15 checkers. Tests can replace either list through
        // PlayerLayout or OpponentLayout before the scene loads.
        boardController.initialOpponentDistributionList = Layout(OpponentLayout ?? new[] { 23, 2, 12, 5, 7, 3, 5, 5 });
        boardController.checkerLightPrefab = Checker("LightChecker");
        boardController.checkerDarkPrefab = Checker("DarkChecker");
        boardController.boardRenderer = board.GetComponent<SpriteRenderer>();
        boardController.checkersRoot = Obj("Checkers", (Transform)null).transform;
        // The two lists just set are skipped by name, and diceMarkers is skipped so it stays the
        // empty array set next.
        Wire(boardController, "initialDistributionList", "initialOpponentDistributionList", "diceMarkers");
        boardController.diceMarkers = new Transform[0];

        move.InGamePopUp = popUp;
        move.hitHolder = Obj("HitHolder", board);
        Wire(move, "soundManager", "Economy", "diceRoller");

        // Four dice, the player's two and the bot's two, each with a sprite and an Animator, all
        // hidden at first.
        dice.dices = new[] { "Dice1", "Dice2", "BotDice1", "BotDice2" }.Select(n => Obj(n, canvas, null, typeof(SpriteRenderer), typeof(Animator))).ToArray();
        foreach (var d in dice.dices) d.SetActive(false);
        dice.startingPlayerIndicator = Obj("StartingPlayer", canvas, null, typeof(Animator));
        dice.indicator = Label("Indicator", dice.startingPlayerIndicator);
        // Four markers, PlayableMarker1 to PlayableMarker4, start hidden.
        dice.playableMarkers = Enumerable.Range(1, 4).Select(i => Obj("PlayableMarker" + i, canvas)).ToArray();
        foreach (var m in dice.playableMarkers) m.SetActive(false);
        Wire(dice, "DB", "soundManager", "moveManager");

        time.mytimer = Obj("MyTimer", canvas, null, typeof(Image), typeof(CircleTimer));
        time.opponentTimer = Obj("OpponentTimer", canvas, null, typeof(Image), typeof(CircleTimer));

        ui.menuManager = menu;
        GameObject buttons = Obj("GameButtons", canvas);
        ui.rollButton = Button("RollButton", buttons);
        ui.doneButton = Button("DoneButton", buttons);
        ui.rewindButton = Button("UndoButton", buttons);
        ui.doubleButton = Button("DoubleButton", buttons);
        ui.doubleButtonGmo = ui.doubleButton.gameObject;
        // The roll, done, undo and double buttons all start hidden.
        foreach (var b in new[] { ui.rollButton, ui.doneButton, ui.rewindButton, ui.doubleButton }) b.gameObject.SetActive(false);
        // Accepting a surrender only closes the window, while rejecting first tells the UI
        // controller. The double's reject button leaves its window open.
        ui.acceptButton = Button("Accept", menu.OpponentSurrender, menu.CloseCurrentWindow);
        ui.rejectButton = Button("Reject", menu.OpponentSurrender, () => { ui.RejectSurrenderButton(); menu.CloseCurrentWindow(); });
        // The double button gets its listener here, since Button was given no action for it.
        ui.doubleButton.onClick.AddListener(ui.SendDoubleCheck);
        Button("AcceptDouble", menu.OpponentDouble, () => { ui.AcceptDouble(); menu.CloseCurrentWindow(); });
        Button("RejectDouble", menu.OpponentDouble, ui.RejectDouble);

        // Chat: typed text, four quick messages (language keys) and the emoji of User.EmojiTexts; its manager listens while the window is closed.
        var chat = Obj("ChatManager", canvas, null, typeof(ChatManager)).GetComponent<ChatManager>();
        chat.Message = Obj("Message", menu.ChatMenu, null, typeof(InputField)).GetComponent<InputField>();
        chat.SendButton = Button("Send", menu.ChatMenu);
        chat.Texts = new[] { Label("MyCloud", canvas), Label("OpponentCloud", canvas) };
        var quick = menu.ChatMenu.AddComponent<ChatLanguage>();
        for (int i = 1; i <= 4; i++)
        {
            string key = "Chatmsg" + i;
            // key is declared inside the loop, so each button sends its own "Chatmsg1" to
            // "Chatmsg4". Its label goes by reflection into ChatLanguage's field of the same
            // number, spelled "ChatMsg".
            GameObject b = Button(key, menu.ChatMenu, () => chat.Send(key)).gameObject;
            typeof(ChatLanguage).GetField("ChatMsg" + i).SetValue(quick, Label("Label", b));
        }
        chat.Emojis = Obj("Emoji", menu.ChatMenu, null, typeof(Emoji)).GetComponent<Emoji>();
        // Each emoji button sends its own code, since foreach gives each closure its own e.
        foreach (string e in new[] { "::bless::", "::cool::", "::angry::" }) Button(e, chat.Emojis.gameObject, () => chat.Send(e));
        // Thirty borne-off indicators for each side, all hidden at first.
        ui.collectIndicators = Enumerable.Range(1, 30).Select(i => Obj("Collected" + i, canvas, null, typeof(SpriteRenderer))).ToArray();
        ui.collectIndicatorsOpp = Enumerable.Range(1, 30).Select(i => Obj("CollectedOpp" + i, canvas, null, typeof(SpriteRenderer))).ToArray();
        foreach (var c in ui.collectIndicators.Concat(ui.collectIndicatorsOpp)) c.SetActive(false);
        ui.myDoubleIndicator = Obj("MyDouble", canvas);
        Label("Value", ui.myDoubleIndicator);
        ui.OppoDoubleIndicator = Obj("OppoDouble", canvas);
        Label("Value", ui.OppoDoubleIndicator);
        // The listed fields are left empty by Wire.
        Wire(ui, "soundManager", "userManager", "DB", "rollButtonGmo", "doneButtonGmo", "rewindButtonGmo", "acceptButtonGmo", "rejectButtonGmo", "secondsClock", "secondsClockOpponent");
        Button("SurrenderButton", buttons, ui.SurrenderButton);
        SceneBuilders.MenuButtons(canvas, menu);

        // The summary is rebuilt from game and ui each time Show runs, so it follows the match as
        // it changes.
        SceneBuilders.ShowExtra = () => Board(game, ui);
    }

    /// <summary>For show: each point's checkers, the bars, the borne-off counts and the dice.</summary>
    static string Board(GameController game, GameUIController ui)
    {
        // Once the controller is destroyed, Unity's null comparison is true and the summary is
        // empty.
        if (game == null) return "";
        var sb = new StringBuilder("  board:");
        // Only occupied points are listed. Each is marked me or bot by the owner of its top
        // checker, as in " P0=2me P23=2bot".
        foreach (var p in game.pointList.Where(p => p.checkerStack.Count > 0))
            sb.Append(" P" + (int)p.pointId + "=" + p.checkerStack.Count + (p.checkerStack.Peek().owner == game.Player ? "me" : "bot"));
        sb.AppendLine();
        // The bar is one list for both sides, split here by owner.
        sb.AppendLine("  bar: me " + game.hitCheckers.Count(c => c.owner == game.Player) + ", opponent " + game.hitCheckers.Count(c => c.owner != game.Player));
        sb.AppendLine("  borne off: me " + game.ourCollectBar.checkerStack.Count + ", opponent " + game.botCollectBar.checkerStack.Count);
        sb.AppendLine("  turn: " + (TurnManager.Turn == game.Player ? "me" : "opponent") + ", dice " + game.gameDice.roll1 + "-" + game.gameDice.roll2 + ", to play [" + string.Join(",", game.playableDices) + "]");
        // A point counts as movable when its Marker child is active and as a target when its
        // Target child is. These lines appear only when at least one point qualifies.
        var marked = game.pointList.Where(p => p.transform.GetChild(0).gameObject.activeSelf).Select(p => "P" + (int)p.pointId).ToList();
        var targets = game.pointList.Where(p => p.transform.GetChild(1).gameObject.activeSelf).Select(p => "P" + (int)p.pointId).ToList();
        if (marked.Count > 0) sb.AppendLine("  movable: " + string.Join(" ", marked));
        if (targets.Count > 0) sb.AppendLine("  targets: " + string.Join(" ", targets));
        return sb.ToString();
    }

    static void Result(string name)
    {
        // Clearing ShowExtra keeps the last match's board out of Show.
        SceneBuilders.ShowExtra = null;
        SceneBuilders.Camera();
        SceneBuilders.Sound();
        Obj("UtilityThings", (Transform)null, null, typeof(LevelManager));
        GameObject canvas = Obj("Canvas", (Transform)null, null, typeof(ResultText));
        var results = canvas.AddComponent<Results>();
        // Six images: a win and a loss for each of a plain game, a gammon and a backgammon.
        results.Winner = ResultPrefab("Winner", true, "isGame");
        results.Loser = ResultPrefab("Loser", false, "isGame");
        results.GWinner = ResultPrefab("GWinner", true, "isGammon");
        results.GLoser = ResultPrefab("GLoser", false, "isGammon");
        results.BWinner = ResultPrefab("BWinner", true, "isBackgammon");
        results.BLoser = ResultPrefab("BLoser", false, "isBackgammon");
        Wire(results, "UserManager", "soundManager", "DB", "Economy", "levelManager");
        var scene = canvas.AddComponent<ResultSceneManager>();
        scene.homeButton = Obj("Home", canvas, null, typeof(Button), typeof(SceneLoadManager));
        scene.homeButton.GetComponent<SceneLoadManager>().SceneName = "Lobby";
        Wire(scene, "Achievements", "tweenpos");
    }

    static Image ResultPrefab(string name, bool win, string kind)
    {
        GameObject p = Host.Asset(Obj(name, (Transform)null, null, typeof(Image), typeof(Animator), typeof(ResultImageScript)));
        var script = Wire(p.GetComponent<ResultImageScript>());
        script.isWin = win;
        // kind names one of ResultImageScript's flags and is set by reflection, while isWin picks
        // winner or loser.
        typeof(ResultImageScript).GetField(kind).SetValue(script, true);
        return p.GetComponent<Image>();
    }
}
