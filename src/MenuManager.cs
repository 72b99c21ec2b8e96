/*
 * Shows one popup window at a time over a dimmed background and remembers it in CurrentWindow.
 * Each Open method hides the previous window at once with SetActive(false), turns on
 * DisabledBackground, plays the appear sound, activates its target and records it. Several also
 * switch off the background's Button so it stops responding to clicks. CloseCurrentWindow instead
 * fires the "Close" animator trigger on the window and the background, re-enables that Button and
 * plays the disappear sound. The room search window is routed through CancelFindingRoom so its
 * search state is undone too. Start opens startup prompts based on PlayerPrefs and User flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// The window last opened by an Open method, or null before any has been opened. Closing does
    /// not clear it, so the next Open call deactivates it.
    /// </summary>
    public GameObject CurrentWindow;
    public GameObject Options;
    public GameObject InGameOptions;
    public GameObject ChatMenu;
    public GameObject ProfileMenu;
    public GameObject AvatarMenu;
    public GameObject AvatarChanged;
    public GameObject Languages;
    public GameObject LoginMenu;
    public GameObject SignUpMenu;
    public GameObject LuckyScratch;
    public GameObject GoldSpin;
    public GameObject LoginFail;
    public GameObject LoginSuccess;
    public GameObject PasswordChanged;
    public GameObject FindRoom;
    public GameObject TermsOfService;
    public GameObject HowToPlay;
    public GameObject NotEnoughGold;
    public GameObject InAppPurchase;
    public GameObject QuitConfirmation;
    public GameObject SendSupportMessage;
    public GameObject SupportSend;
    public GameObject ReadSupportMessage;
    public GameObject SupportMessageContent;
    /// <summary>
    /// Dimmed layer behind popups. Its Button is switched off by the login, sign-up, room search,
    /// surrender, double and gold spin windows, and by the Level gates. CloseCurrentWindow and
    /// CancelFindingRoom switch it back on.
    /// </summary>
    public GameObject DisabledBackground;
    public SoundManager soundManager;
    public GameObject FindRoomButton;
    public GameObject ForgotPassword;
    public GameObject ResetPassword;
    public GameObject EmailSent;
    public GameObject WantToSurrender;
    public GameObject OpponentSurrender;
    public GameObject WantToDouble;
    public GameObject OpponentDouble;
    public GameObject RequestSignUp;
    public GameObject GuestLogoutWarning;
    public GameObject FBAvatarLoadingImage;
    public GameObject ChatChatLimit;
    public GameObject CouldntConnect;
    public GameObject FBAlreadyConnected;
    public GameObject LeaderBoard;
    public GameObject SystemMessage;
    public Room createRoom;
    public User userManager;
    public Vector3 WindowSpawnLocation;
    /// <summary>
    /// Open state of the chat panel, flipped by OpenChat. The chat panel is never stored in
    /// CurrentWindow.
    /// </summary>
    public bool isChatOpen;
    /// <summary>
    /// Must be true for Start to offer the sign-up request.
    /// </summary>
    public bool IsLobbyMenu;

    void Start()
    {
        userManager = User.Instance;    

        // PlayerPrefs.GetInt returns 0 for a missing key. So the terms window appears on first
        // launch, and on every launch until AcceptermsofService stores 1.
        if (PlayerPrefs.GetInt("TermsofServiceAccepted") == 0) { OpenTermsOfService(); }
        // All four conditions must hold: the user came back from training (flag set by
        // TrainingBetAndTime), is an anonymous guest, this is the lobby, and IsSignUpRequested is
        // stored as 1.
        if (userManager.IsLeftTraining && userManager.UserType == "anonymous" && IsLobbyMenu && PlayerPrefs.GetInt("IsSignUpRequested") ==1)
        {
            OpenRequestSignUp();
            // Both flags are cleared so the request is shown only once. If the terms window opened
            // above, this window hides it and takes its place as CurrentWindow.
            userManager.IsLeftTraining = false;
            PlayerPrefs.SetInt("IsSignUpRequested", 0);
        }
        // Any non-empty FBID switches on the avatar loading image.
        if(User.Instance.FBID != string.Empty) { FBAvatarLoadingImage.SetActive(true); }
    }

    public void OpenChat()
    {
        Debug.Log("1");
        // Hides the current popup with no close animation and leaves CurrentWindow pointing at it.
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        // Each call flips the chat panel: the first call opens it and the next call shuts it.
        if (!isChatOpen)
        {
            Debug.Log("2");
            ChatMenu.SetActive(true);
            isChatOpen = true;
        }
        else
        {
            Debug.Log("3");
            ChatMenu.SetActive(false);
            isChatOpen = false;
        }
    }

    public void OpenOptions()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        Options.SetActive(true);
        CurrentWindow = Options;
    }
    public void OpenRequestSignUp()
    {
        // Called from Start for guests returning from training. The background Button stays
        // enabled here.
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        RequestSignUp.SetActive(true);
        CurrentWindow = RequestSignUp;
    }
    public void OpenHowToPlay()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        HowToPlay.SetActive(true);
        CurrentWindow = HowToPlay;
    }
    public void OpenInGameOptions()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        InGameOptions.SetActive(true);
        CurrentWindow = InGameOptions;
    }
    public void OpenLoginMenu()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        // With the background Button off, clicking outside the login window does nothing until a
        // later close re-enables it.
        DisabledBackground.GetComponent<Button>().enabled = false;
        soundManager.PlaySoundEffect(soundManager.appears);
        LoginMenu.SetActive(true);
        CurrentWindow = LoginMenu;
    }
    public void OpenProfileMenu()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);

        // A Level of 0 or below sends the user to the login window instead of the profile, with
        // the background locked as in OpenLoginMenu.
        if (userManager.Level <= 0)
        {
            LoginMenu.SetActive(true);
            CurrentWindow = LoginMenu;
            DisabledBackground.GetComponent<Button>().enabled = false;
        }
        else
        {
            ProfileMenu.SetActive(true);
            CurrentWindow = ProfileMenu;
        }
    }
    public void OpenAvatarMenu()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        AvatarMenu.SetActive(true);
        CurrentWindow = AvatarMenu;
    }
    public void OpenLanguages()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        Languages.SetActive(true);
        CurrentWindow = Languages;
    }
    public void OpenSignUp()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        DisabledBackground.GetComponent<Button>().enabled = false;
        soundManager.PlaySoundEffect(soundManager.appears);
        SignUpMenu.SetActive(true);
        CurrentWindow = SignUpMenu;
    }

    public void OpenFindRoom()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        // Room search locks the background. Closing this window through CloseCurrentWindow runs
        // CancelFindingRoom.
        DisabledBackground.GetComponent<Button>().enabled = false;
        soundManager.PlaySoundEffect(soundManager.appears);
        FindRoom.SetActive(true);
        CurrentWindow = FindRoom;
    }
    public void OpenLeaderBoard()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        LeaderBoard.SetActive(true);
        CurrentWindow = LeaderBoard;
    }
    public void OpenSystemMessage()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        SystemMessage.SetActive(true);
        CurrentWindow = SystemMessage;
    }
    public void OpenLuckyScratch()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);

        // Same Level gate as OpenProfileMenu, here placed in front of the scratch board.
        if (userManager.Level <= 0)
        {
            LoginMenu.SetActive(true);
            CurrentWindow = LoginMenu;
            DisabledBackground.GetComponent<Button>().enabled = false;
        }
        else
        {
            LuckyScratch.SetActive(true);
            CurrentWindow = LuckyScratch;
        }
    }
    public void OpenGoldSpin()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        // Unlike the scratch gate, the background Button is off on both branches, so the gold spin
        // window also ignores clicks outside it.
        DisabledBackground.GetComponent<Button>().enabled = false;
        soundManager.PlaySoundEffect(soundManager.appears);

        if (userManager.Level <= 0)
        {
            LoginMenu.SetActive(true);
            CurrentWindow = LoginMenu;
            DisabledBackground.GetComponent<Button>().enabled = false;
        }
        else
        {
            GoldSpin.SetActive(true);
            CurrentWindow = GoldSpin;
        }
    }
    public void OpenLoginFail()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        LoginFail.SetActive(true);
        CurrentWindow = LoginFail;
    }
    public void OpenPasswordChanged()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        PasswordChanged.SetActive(true);
        CurrentWindow = PasswordChanged;
    }

    public void OpenEmailSent()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        EmailSent.SetActive(true);
        CurrentWindow = EmailSent;
    }
    public void OpenCouldntConnect()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        CouldntConnect.SetActive(true);
        CurrentWindow = CouldntConnect;
    }
    public void OpenFBAlreadyConnected()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        FBAlreadyConnected.SetActive(true);
        CurrentWindow = FBAlreadyConnected;
    }

    public void OpenGuestLogoutWarning()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        GuestLogoutWarning.SetActive(true);
        CurrentWindow = GuestLogoutWarning;
    }


    public void OpenWantToSurrender()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        // The surrender and double prompts lock the background, so clicking outside them does
        // nothing.
        DisabledBackground.GetComponent<Button>().enabled = false;
        WantToSurrender.SetActive(true);
        CurrentWindow = WantToSurrender;
    }
    public void OpenOpponentSurrender()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        DisabledBackground.GetComponent<Button>().enabled = false;
        OpponentSurrender.SetActive(true);
        CurrentWindow = OpponentSurrender;
    }

    public void OpenWantToDouble()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        DisabledBackground.GetComponent<Button>().enabled = false;
        WantToDouble.SetActive(true);
        CurrentWindow = WantToDouble;
    }
    public void OpenOpponentDouble()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        DisabledBackground.GetComponent<Button>().enabled = false;
        OpponentDouble.SetActive(true);
        CurrentWindow = OpponentDouble;
    }

    public void OpenAvatarChanged()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        AvatarChanged.SetActive(true);
        CurrentWindow = AvatarChanged;
    }
    public void OpenLoginSucces()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        LoginSuccess.SetActive(true);
        CurrentWindow = LoginSuccess;
    }
    /// <summary>
    /// Opens the same FindRoom window as OpenFindRoom but leaves the background Button enabled.
    /// </summary>
    public void OpenLoginFindRoom()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        FindRoom.SetActive(true);
        CurrentWindow = FindRoom;
    }

    /// <summary>
    /// Any close other than AcceptermsofService leaves the stored key at 0, so this window returns
    /// on the next launch.
    /// </summary>
    public void OpenTermsOfService()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        TermsOfService.SetActive(true);
        CurrentWindow = TermsOfService;
    }
    public void AcceptermsofService()
    {
        // Stores 1 under the key Start checks, then closes the terms window.
        PlayerPrefs.SetInt("TermsofServiceAccepted",(int)1);
        CloseCurrentWindow();
    }
    public void ReadTermsOfService()
    {
        // A language code of "tr" opens the localized terms page. Any other code opens the default
        // page.
        if (LanguageInitManager.Instance.Language == "tr") { Application.OpenURL("http://game-site.example/docs/terms-conditions-tr.html"); }
        else { Application.OpenURL("http://game-site.example/docs/terms-conditions.html"); }
    }


    

    public void OpenNotEnoughGold()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        NotEnoughGold.SetActive(true);
        CurrentWindow = NotEnoughGold;
    }
    public void OpenInAppPurchase()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        InAppPurchase.SetActive(true);
        CurrentWindow = InAppPurchase;
    }
    public void OpenQuitConfirmation()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        QuitConfirmation.SetActive(true);
        CurrentWindow = QuitConfirmation;
    }
    public void OpenSendSupportMessage()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        SendSupportMessage.SetActive(true);
        CurrentWindow = SendSupportMessage;
    }
    public void OpenSupportSend()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        SupportSend.SetActive(true);
        CurrentWindow = SupportSend;
    }
    public void OpenReadSupportMessage()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        ReadSupportMessage.SetActive(true);
        CurrentWindow = ReadSupportMessage;
    }
    public void OpenSuppportMessageContent()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        SupportMessageContent.SetActive(true);
        CurrentWindow = SupportMessageContent;
    }
    public void OpenChatCharLimitContent()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        ChatChatLimit.SetActive(true);
        CurrentWindow = ChatChatLimit;
    }
    public void OpenForgotPasswordContent()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        ForgotPassword.SetActive(true);
        CurrentWindow = ForgotPassword;
    }
    public void OpenResetPasswordContent()
    {
        if (CurrentWindow != null) { CurrentWindow.SetActive(false); }
        DisabledBackground.SetActive(true);
        soundManager.PlaySoundEffect(soundManager.appears);
        ResetPassword.SetActive(true);
        CurrentWindow = ResetPassword;
    }

    /// <summary>
    /// Only a window opened through an Open method can be closed here. With CurrentWindow still
    /// null, the call does nothing.
    /// </summary>
    public void CloseCurrentWindow()
    {
        
        // FindRoom also needs its search undone, so it is routed to CancelFindingRoom, which runs
        // its own close steps.
        if(CurrentWindow != FindRoom && CurrentWindow != null)
        {
            // Nothing is deactivated here; closing is left to each Animator's "Close" trigger. The
            // window and DisabledBackground both need an Animator, and the background needs a
            // Button.
            CurrentWindow.GetComponent<Animator>().SetTrigger("Close");
            DisabledBackground.GetComponent<Animator>().SetTrigger("Close");
            DisabledBackground.GetComponent<Button>().enabled = true;
            soundManager.PlaySoundEffect(soundManager.disappears);
        }
        else if (CurrentWindow != null)
        {  
            CancelFindingRoom(); 
        }
    }

    /// <summary>
    /// Cancels a room search and closes its window. It zeroes the active bet, asks
    /// DBManagementForMain to recheck unavailable rooms, lets createRoom take clicks again, stops
    /// bot search and resets the search button to opaque white (255 on all four channels).
    /// CurrentWindow must be non-null, since it is closed without a check.
    /// </summary>
    public void CancelFindingRoom()
    {
        User.Instance.ActiveGameBet = 0;
        DBManagementForMain.Instance.CheckAllUnavailableRooms(); 
        createRoom.CanClick = true;
        createRoom.isBotSearchActive = false;
        FindRoomButton.GetComponent<Image>().color = new Color32(255, 255, 255, 255);

        CurrentWindow.GetComponent<Animator>().SetTrigger("Close");
        DisabledBackground.GetComponent<Animator>().SetTrigger("Close");
        DisabledBackground.GetComponent<Button>().enabled = true;
        soundManager.PlaySoundEffect(soundManager.disappears);
    }

    /// <summary>
    /// Sets up a training match with bet 0 and time 60, and sets IsLeftTraining. Start later reads
    /// that flag to offer guest sign-up in the lobby.
    /// </summary>
    public void TrainingBetAndTime()
    {
        User.Instance.ActiveGameBet = 0;
        User.Instance.ActiveGameTime = 60;
        User.Instance.IsLeftTraining = true;
    }
}
