/*
 * Localizes the lobby interface once the shared language setting becomes available. Start takes
 * LanguageInitManager from its singleton and launches a coroutine. The coroutine waits for a
 * non-empty language code and puts the matching string table in Wiki, using English for unknown
 * codes. It then sets one logo sprite on six logo objects and writes the labels' text from Wiki by
 * key. Wiki has to be chosen before the label pass, because that pass reads nothing else.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
public class LobbyLanguageManager : MonoBehaviour
{
    /// <summary>
    /// Replaced in Start by the singleton instance, so any value assigned in the Inspector is not
    /// kept.
    /// </summary>
    public LanguageInitManager languageManager;
    public Text luckyScratch;
    public Text quickSping;
    public Text training;
    public Text classic;
    public Text ottoman;
    public Text istanbul;
    public Text berlin;
    public Text texas;
    public Text Moscow;
    public Text fast;
    public Text backGammon;
    public Text sellPackage;
    public Text help;
    public Text howToPlay;
    public Text settings;
    public Text NoAccount;
    public Text forgotPassword;
    public Text email;
    public Text password;
    public Text profileTos;
    public Text signUp;
    /// <summary>
    /// Labels for the language choices; each shows that language's name as written in the active
    /// table.
    /// </summary>
    public Text En, Tr, De, Es, Nl, Fr, It, Ru, Po;
    public Text scratchTomorrow;
    public Text getRewardSpin;
    public Text getRewardScratch;
    public Text day1Spin;
    public Text day2Spin;
    public Text day3Spin;
    public Text day4Spin;
    public Text day5Spin;
    public Text day6Spin;
    public Text day7Spin;
    public Text day1Scratch;
    public Text day2Scratch;
    public Text day3Scratch;
    public Text day4Scratch;
    public Text pwNotMatch,notEnoughGold,buyMoreGold,enterUsernameProfile;
    public Text logout,games,wins,percentage,findRoom,username;
    public Text SupporMessagePlaceholder,AcceptTerms, iAcceptTerms,TermsOfService;
    public Text inbox;
    public Text supportMessage;
    public Text passwordChangeForm;
    public Text ForgotPasswordPlaceHolder;
    public Text passwordChangeEmail,passwordChanged,supportMessageSent;
    public Text ComingSoonFast;
    public Text ComingSoonBackgammon,requestSignUp;

    public Text buyAllDaysScratch;
    public Text buyGoldenScratch;
    public Text ClickText;
    public Text LobbyFacebookConnect;
    public Text ProfileFaceBookConnect;

    /// <summary>
    /// All five get the same uppercased "Level" string.
    /// </summary>
    public Text LevelIst, LevelOtto, LevelBer,LevelMos,LevelTex;

    public Text TournamentText,AchiComingSoon;
    public Text iapLobby;
    public Text welcomePackText;
    public Text iapItem1;
    public Text iapItem2;
    public Text iapItem3;
    public Text iapItem4;
    public Text iapItem5;
    public Text iapItem6;
    /// <summary>
    /// Each of these must carry an Image component; LanguageConfig sets its sprite to TrImage for
    /// Turkish and to EnImage otherwise.
    /// </summary>
    public GameObject SupportLogo, InboxLogo, ReadSupportLogo, LoginLogo, SignUpLogo, ForgotPasswordLogo;
    public Sprite TrImage;
    public Sprite EnImage;
    /// <summary>
    /// Active table keyed by label id; it stays empty until LanguageConfig assigns it, so any
    /// lookup made before then finds no keys.
    /// </summary>
    public Dictionary<string, string> Wiki = new Dictionary<string, string>();

    private void Start()
    {
        // A coroutine is needed because the language code may still be empty when Start runs.
        languageManager = Singleton<LanguageInitManager>.Instance;
        StartCoroutine(LanguageConfig());
    }
    private IEnumerator LanguageConfig()
    {
        // WaitUntil checks this every frame; a null Language also passes, and a null switch value
        // falls to the default case, which gives English.
        yield return new WaitUntil(() => languageManager.Language != string.Empty);

        // Default sprite; only the "tr" case replaces it.
        Sprite logoImage = EnImage;

        switch (languageManager.Language)
        {
            case "tr":
                {
                    Wiki = LanguageDictionary.TR;
                    logoImage = TrImage;
                    break;
                }
            case "en":
                {
                    Wiki = LanguageDictionary.EN;
                    break;
                }
            case "de":
                {
                    Wiki = LanguageDictionary.DE;
                    break;
                }
            case "es":
                {
                    Wiki = LanguageDictionary.ES;
                    break;
                }
            case "nl":
                {
                    Wiki = LanguageDictionary.NL;
                    break;
                }
            case "fr":
                {
                    Wiki = LanguageDictionary.FR;
                    break;
                }
            case "it":
                {
                    Wiki = LanguageDictionary.IT;
                    break;
                }
            case "ru":
                {
                    Wiki = LanguageDictionary.RU;
                    break;
                }
            case "po":
                {
                    Wiki = LanguageDictionary.PO;
                    break;
                }
            // Any other code, such as an uppercase "TR", gets the English table, since the case
            // labels compare exactly.
            default:
                {
                    Wiki = LanguageDictionary.EN;
                    break;
                }
        }


            // The sprites are set before the text pass, so a failed lookup there does not leave
            // the logos unset.
            SupportLogo.GetComponent<Image>().sprite = logoImage;
            InboxLogo.GetComponent<Image>().sprite = logoImage;
            ReadSupportLogo.GetComponent<Image>().sprite = logoImage;
            LoginLogo.GetComponent<Image>().sprite = logoImage;
            SignUpLogo.GetComponent<Image>().sprite = logoImage;
            ForgotPasswordLogo.GetComponent<Image>().sprite = logoImage;
        
        // This must follow the Wiki assignment above.
        TextGenerator();
    }
    /// <summary>
    /// Copies strings from Wiki into the labels in a fixed order. A missing key throws
    /// KeyNotFoundException and leaves every later label untranslated, so each table needs all the
    /// keys used here. Several keys feed more than one label: "GetAward" fills both reward buttons,
    /// "Day1" to "Day4" fill both the spin and scratch rows, and "Terms&amp;Conditions", "Username"
    /// and "Comingsoon" each appear more than once.
    /// </summary>
    private void TextGenerator()
    {
        luckyScratch.text = Wiki["LuckyScratch"];
        quickSping.text = Wiki["QuickSpin"];
        training.text = Wiki["SINGLE"];
        classic.text = Wiki["CLASSIC"];
        ottoman.text = Wiki["OTTOMAN"];
        istanbul.text = Wiki["ISTANBUL"];
        berlin.text = Wiki["BERLIN"];
        texas.text = Wiki["TEXAS"];
        Moscow.text = Wiki["MOSCOW"];
        fast.text = Wiki["FAST"];
        help.text = Wiki["Help"];
        howToPlay.text = Wiki["HowToPlay"];
        settings.text = Wiki["WindowUserSettings"];
        NoAccount.text = Wiki["NoAccount"];
        forgotPassword.text = Wiki["ForgotPassword"];
        email.text = Wiki["Email"];
        password.text = Wiki["Password"];
        profileTos.text = Wiki["Terms&Conditions"];
        signUp.text = Wiki["SignUp"];
        En.text = Wiki["English"];
        Tr.text = Wiki["Turkish"];
        De.text = Wiki["Deutsch"];
        Es.text = Wiki["Espanol"];
        Nl.text = Wiki["Dutch"];
        Fr.text = Wiki["French"];
        It.text = Wiki["Italiano"];
        Ru.text = Wiki["Russian"];
        Po.text = Wiki["Polski"];
        scratchTomorrow.text = Wiki["ComeBackNextScratch"];
        getRewardSpin.text = Wiki["GetAward"];
        getRewardScratch.text = Wiki["GetAward"];
        // The spin calendar uses seven day keys, while the scratch calendar below uses only the
        // first four.
        day1Spin.text = Wiki["Day1"];
        day2Spin.text = Wiki["Day2"];
        day3Spin.text = Wiki["Day3"];
        day4Spin.text = Wiki["Day4"];
        day5Spin.text = Wiki["Day5"];
        day6Spin.text = Wiki["Day6"];
        day7Spin.text = Wiki["Day7"];
        day1Scratch.text = Wiki["Day1"];
        day2Scratch.text = Wiki["Day2"];
        day3Scratch.text = Wiki["Day3"];
        day4Scratch.text = Wiki["Day4"];
        pwNotMatch.text = Wiki["CouldNotMatch"];
        notEnoughGold.text = Wiki["NotEnoughGold"];
        buyMoreGold.text = Wiki["BuyMoreGold"];
        enterUsernameProfile.text = Wiki["Username"];
        logout.text = Wiki["Logout"];
        games.text = Wiki["Games"];
        wins.text = Wiki["Wins"];
        percentage.text = Wiki["Percentage"];
        findRoom.text = Wiki["FindRoom"];
        username.text = Wiki["Username"];
        SupporMessagePlaceholder.text = Wiki["SupportMsgPlacehold"];
        AcceptTerms.text = Wiki["MustAccept"];
        iAcceptTerms.text = Wiki["AcceptTerms"];
        TermsOfService.text = Wiki["Terms&Conditions"];

        inbox.text = Wiki["InboxTitle"];
        supportMessage.text = Wiki["SupportMessage"];
        passwordChangeForm.text = Wiki["PasswordChangeForm"];
        passwordChangeEmail.text = Wiki["EmailSent"];
        passwordChanged.text = Wiki["PasswordChange"];


        // Fast and Backgammon show the same "Comingsoon" text; the achievements label further down
        // gets it uppercased.
        ComingSoonFast.text = Wiki["Comingsoon"];
        ComingSoonBackgammon.text = Wiki["Comingsoon"];

        requestSignUp.text = Wiki["SignUpReqText"];

        backGammon.text = Wiki["BACKGAMMON"];
        buyAllDaysScratch.text = Wiki["Scratch4"];
        // ToUpper uses the current culture's casing rules, not those of the selected language.
        buyGoldenScratch.text = Wiki["Scratch5"].ToUpper();

        ClickText.text = Wiki["Click"];
        LobbyFacebookConnect.text = Wiki["fbconnect"];
        ProfileFaceBookConnect.text = Wiki["fbconnect"];


        LevelIst.text = Wiki["Level"].ToUpper();
        LevelOtto.text = Wiki["Level"].ToUpper();
        LevelBer.text = Wiki["Level"].ToUpper();
        LevelMos.text = Wiki["Level"].ToUpper();
        LevelTex.text = Wiki["Level"].ToUpper();

        TournamentText.text = Wiki["Tournament"].ToUpper();
        AchiComingSoon.text = Wiki["Comingsoon"].ToUpper();


    }
}
